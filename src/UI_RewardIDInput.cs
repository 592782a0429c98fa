/*
 * Lets the player type a serial code and claim its reward. The OK button upper-cases the text,
 * then checks for a free reward slot and a ten-second gap since the last query. If both pass, it
 * hides the input, shows a searching indicator and sends the code through JsonSlot_Reward.
 * ReceiveSerialRewardResult reports success or failure in a notify box and shows the input again.
 * Device back and the title's previous button both return to the reward main screen.
 */
using UnityEngine;
using GameFramework;

public class UI_RewardIDInput : NGUIChild
{
    private const string GUI_PREFAB_PATH = "RewardIDInputGUI";
    private static UI_RewardIDInput _instance;

    //UI Obj
    private NGUIInput m_RewardIDInput;
    private GameObject m_OnSearching;

    /// <summary>
    /// Real-time seconds of the last sent query; it starts at 0 and is updated only when a query
    /// actually goes out.
    /// </summary>
    private float m_LastQueryTimer = 0;

    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();

    #region OnCreate
    UI_RewardIDInput()
        :
    base(GUI_PREFAB_PATH)
    {

    }

    public static UI_RewardIDInput Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_RewardIDInput();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();

        m_RewardIDInput = m_BaseGUI.GetChild<NGUIInput>("RewardIDInput");
        m_OnSearching = m_BaseGUI.GetGameObject("OnSearching", true);

        m_BaseGUI.SetLabel("InputIDDescLab", 665);
        m_BaseGUI.SetLabel("OnSearchingLab", 666);

        m_BaseGUI.SetButton("OkBtn", OnOkBtn_Click, null, 50, "sound002");
        InitTitle();

        EnalbeFadeEffect(true);
    }

    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 662);
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
    }
    #endregion

    public void SetShowRewardIDInput()
    {
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);

        ShowReweardIDInput();
    }

    public void ShowReweardIDInput()
    {
        m_RewardIDInput.SetVisible(true);
        m_OnSearching.SetActive(false);
    }

    private void HideReweardIDInput()
    {
        m_RewardIDInput.SetVisible(false);
        m_OnSearching.SetActive(true);
    }

    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }

    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

    public override bool OnDeviceReturnBtnPress()
    {
        UI_RewardMain.Instance.Show_ForReturn();        
        return true;
    }

    private void ReceiveSerialReward(string SerialNO)
    {
        // With no empty reward slot, the code is not sent and the cooldown timer is left
        // unchanged.
        if(Project1App.RoleSys().GetRewardEmptyCount() == 0)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(2801), 50);
            return;
        }

        float currTime = Time.realtimeSinceStartup;
        // A query at 105.5 after one at 100.0 gives a gap of 5.5, which is under 10, so it is
        // refused with a notice.
        if(currTime - m_LastQueryTimer < 10)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(667), 50);
            return;
        }

        // The timer is stamped before sending, so the cooldown runs whatever result comes back.
        m_LastQueryTimer = currTime;

        HideReweardIDInput();
        JsonSlot_Reward.ReceiveSerialReward(SerialNO);
    }

    public void ReceiveSerialRewardResult(ENUM_GetSerialRewardResult Result, string SerialNo, int GiftBoxID)
    {
        string DisplayMessage = string.Empty;

        if (Result == ENUM_GetSerialRewardResult.Success)
        {
            DisplayMessage = string.Format(GameDataDB.StrID(2820), SerialNo);
            // Only a successful claim clears the typed code; on failure it stays in the field for
            // editing.
            m_RewardIDInput.Text = string.Empty;
        }
        else
        {
            DisplayMessage = string.Format(GameDataDB.StrID(2821), SerialNo, (int)Result);
            // Appends a reason string chosen by the result's value: a result of 3 reads string 3 -
            // 2 + 2822 = 2823.
            DisplayMessage += GameDataDB.StrID((int)Result - 2 + 2822);
        }

        UI_OkCancelBox.Instance.SetNotifyBox(DisplayMessage, 50);
        ShowReweardIDInput();
    }

    private void OnOkBtn_Click(NGUIElement Element, object UserData)
    {
        string RewardID = m_RewardIDInput.Text.ToUpper();
        ReceiveSerialReward(RewardID);
    }

    private void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }    
}
