/*
 * Singleton UI panel built from a prefab path; Initialize finds a button and label under the base
 * GUI and wires the button so a click writes a greeting into the label.
 */
using UnityEngine;
using GameFramework;

public class TestUI_Beginer : NGUIChild
{

    #region 私有成员
    private const string GUI_PREFAB_PATH = "TestGUI/BeginerTestUI";			//UI文件存放路径
    private static TestUI_Beginer _instance = null;
    private NGUIButton m_HelloBtn;
    private NGUILabel m_ShowMsg;
    /// <summary>
    /// Private, so the panel is only reached through Instance.
    /// </summary>
    private TestUI_Beginer()
        : base(GUI_PREFAB_PATH)
    {
    }

    public static TestUI_Beginer Instance
    {
        get
        {
            // Created on first access; later reads return the same object.
            if (_instance == null)
            {
                _instance = new TestUI_Beginer();
            }
            return _instance;
        }
    }
    #endregion

    public override void Initialize()
    {
        // Repeat calls return early, so the click handler is subscribed only once.
        if (IsInitialize())
        {
            return;
        }
        base.Initialize();

        m_HelloBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "Button");
        m_ShowMsg = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "Label");

        m_HelloBtn.OnClickCallBack += OnHelloBtn_Click;
    }

    public override void ReleaseUI()
    {
        base.ReleaseUI();
    }

    public override bool OnDeviceReturnBtnPress()
    {
        // Always answers false for the device return button.
        return false;
    }

    private void OnHelloBtn_Click(NGUIElement Element, System.Object UserData)
    {
        Debug.Log("我被按下");
        m_ShowMsg.Text = "Hello World";

    }
}
