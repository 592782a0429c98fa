/*
 * Shows a popup telling the player that a game function is either still locked or has just opened,
 * and pauses the game while it is up. The singleton is created on first access to Instance.
 * Initialize wires up the OK button, hides the popup and turns on a scale-in fade.
 * SetShowDisableNotify and SetShowEnableNotify fill the icon and text from the function's switch
 * template. The OK button and the device return button both close through OnDeviceReturnBtnPress,
 * and only the enable path hands off to the user guide afterwards.
 */
using UnityEngine;
using GameFramework;

public class UI_FunctionBarNotify : NGUIChild
{
    private const string GUI_PREFAB_PATH = "FunctionBarNotifyGUI";    
    private static UI_FunctionBarNotify _instance = null;
    /// <summary>
    /// Lazily builds the single instance through the private constructor; Initialize is not called
    /// here.
    /// </summary>
    public static UI_FunctionBarNotify Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_FunctionBarNotify();
            }
            return _instance;
        }
    }

    NGUIButton m_OkBtn;
    NGUILabel m_ContentLab;
    NGUISprite m_FunctionIconSprite;
    /// <summary>
    /// Name of the function just announced as opened; when it is empty, closing the popup starts no
    /// user guide.
    /// </summary>
    private string m_NewFunctionName = string.Empty;

    private UI_FunctionBarNotify() : base(GUI_PREFAB_PATH)
    {

    }
    public override void Initialize()
    {
        // Guard so repeated calls neither look up children again nor add the click handler a
        // second time.
        if (IsInitialize())
            return;

        base.Initialize();

        //設定內容
        m_OkBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "OkBtn");
        m_OkBtn.Text = GameDataDB.StrID(1550);
        m_ContentLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "ContentLab");
        m_FunctionIconSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "FunctionIconSprite");

        // Show locks buttons globally, so the OK button must ignore that lock or the popup could
        // not be dismissed.
        m_OkBtn.SetIgnoreLock(true);
        m_OkBtn.OnClickCallBack += this.OnOkBtn_Click;
        m_OkBtn.SetClickSound("sound002");

        //設定標題
        NGUICustomTools.SetLabel(m_BaseGUI, "TitleLab", 75);

        //隱藏自己
        Hide();

        //開啟關閉特效
        EnalbeFadeEffect(true);
        this.SetFadeInType(ENUM_UIFadeType.ScaleIn);

    }

    public override void Show()
    {
        base.Show();
        // Locks other NGUI buttons and freezes game time with timeScale 0 while the popup is
        // shown; Hide undoes both.
        NGUIButton.SetLockButton(true);
        Time.timeScale = 0.0f;
        SoundEffect.PlaySoundEffect("sound004", 0f);
    }

    public override void Hide()
    {
        // The early return means a Hide on an already closed popup does not unlock buttons or
        // reset timeScale to 1.
        if (IsVisible() == false)
            return;

        base.Hide();

        NGUIButton.SetLockButton(false);
        Time.timeScale = 1.0f;
    }


    /// <summary>
    /// Shared close path for the device return button and the OK button; it returns true in every
    /// case.
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        Hide();

        // Only SetShowEnableNotify sets the name, so a locked-function notice closes without
        // starting a guide.
        if (m_NewFunctionName.Length > 0)
        {
            UI_UserGuide.Instance.ShowUserGuide_ForGameFuncitonOpen(m_NewFunctionName);
        }
        return true;
    }

    public void SetShowDisableNotify(string FunctionName)
    {
        // Clearing the name first keeps this notice from starting a guide left over from an
        // earlier enable notice.
        m_NewFunctionName = string.Empty;
        // If either lookup below fails, the popup stays visible with whatever icon and text it
        // last held.
        Show();
        S_FunctionSwitch_Tmp Data = UI_FunctionBar.GameFunctionSwitchTmp(FunctionName);
        if (Data == null)
        {
            Debug.LogWarning("沒有功能[" + FunctionName + "]對應的樣版");
            return;
        }
        SetIcon(Data);
        S_Dungeon_Tmp DungeonData = GameDataDB.DungeonDB.GetData(Data.DungeonDBFID);
        if (DungeonData == null)
        {
            Debug.LogWarning("無法取得功能[" + FunctionName + "]指定開啟的DungeonID[" + Data.DungeonDBFID + "]的樣版");
            return;
        }        
        //在功能XXX開啟之前,請先進行YYYY副本
        m_ContentLab.Text = string.Format(GameDataDB.StrID(74), Data.FuncName, DungeonData.Name);
    }

    public void SetShowEnableNotify(string FunctionName)
    {
        // Only one opening notice is shown at a time; a second request while visible is logged and
        // dropped, not queued.
        if (IsVisible() == true)
        {
            Debug.LogWarning("警告同時出現兩個功能開啟! 目前已顯示[" + m_NewFunctionName + "]但要求再顯示[" + FunctionName + "]");
            return;
        }

        // A function that the user guide already reports as opened gets no notice at all.
        if (UI_UserGuide.Instance.CheckFunctionHasOpened_ForUserGuide(FunctionName) == true)
            return;

        m_NewFunctionName = FunctionName;
        // Names containing "AutoCheck_" skip the popup and go straight to the close path, which
        // starts the user guide for that name.
        if (FunctionName.IndexOf("AutoCheck_") >= 0)
        {
            OnDeviceReturnBtnPress();
            return;
        }

        Show();
        S_FunctionSwitch_Tmp Data = UI_FunctionBar.GameFunctionSwitchTmp(FunctionName);
        if (Data == null)
        {
            Debug.LogWarning("沒有功能[" + FunctionName + "]對應的樣版");
            return;
        }
        SetIcon(Data);
        m_ContentLab.Text = string.Format(GameDataDB.StrID(71), Data.FuncName);
    }

    //設定Iocn圖片
    private void SetIcon(S_FunctionSwitch_Tmp pTmp)
    {
        // Fallback sprite, used when the template's icon name is null or empty.
        string IconSpriteName = "functionbar_icon_system";
        if (pTmp.IconName != null && pTmp.IconName.Length > 0)
        {
            IconSpriteName = pTmp.IconName;
        }
        m_FunctionIconSprite.SetSpriteName(IconSpriteName);
    }

    //確定鍵被按下
    private void OnOkBtn_Click(NGUIElement Element, System.Object UserData)
    {
        OnDeviceReturnBtnPress();
    }
}
