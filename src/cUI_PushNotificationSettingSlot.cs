/*
 * Binds one row of the push notification settings list. Init finds the description label and
 * on/off checkbox under the given object and tags the checkbox with the slot position as a
 * notification type. SetGameData shows the title, and toggling the checkbox passes that type and
 * the checked state to UI_PushNotificationSetting.Instance.
 */
using UnityEngine;

using GameFramework;

/// <summary>
/// 推播訊息服務控制項目
/// </summary>
public class cUI_PushNotificationSettingSlot : cUISlotBase
{
    private S_PushNotificationInfo m_PushNotificationInfo;
    private NGUILabel m_InfoLab;

    public NGUICheckBox m_pOnOffCheckBox;

    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        m_SlotPos = SlotPos;
        m_RootGameObj = GameObjectParent;

        m_InfoLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "DescLab");
        m_pOnOffCheckBox = NGUICustomTools.GetChild<NGUICheckBox>(GameObjectParent, "OnOffBtn");

        // The slot position doubles as the notification type, so slot order must follow the enum
        // values; slot 2 reports type 2.
        m_pOnOffCheckBox.SetUserData((ENUM_PushNotificationType)SlotPos);
        m_pOnOffCheckBox.OnStateChangeCallBack = OnPushNotificationOnOffBtn_Click;
    }

    /// <summary>
    /// 設定Slot要顯示的資料
    /// </summary>
    public override void SetGameData(I_GameData pGameData)
    {
        SetPushNotificationInfo(pGameData as S_PushNotificationInfo);
    }

    public override I_GameData GetGameData()
    {
        return m_PushNotificationInfo;
    }

    private void SetPushNotificationInfo(S_PushNotificationInfo pPushNotificationInfo)
    {
        // Null input, including data of another type turned null by the as cast, keeps the earlier
        // data and label.
        if(pPushNotificationInfo == null)
        {
            Debug.LogWarning("SetPushNotificationInfo:傳入的資料是空的");
            return;
        }

        m_PushNotificationInfo = pPushNotificationInfo;

        m_InfoLab.Text = m_PushNotificationInfo.Title;
    }

    public void OnPushNotificationOnOffBtn_Click(NGUIElement Element,object UserData)
    {
        ENUM_PushNotificationType pPushNotificationType = (ENUM_PushNotificationType)((int)UserData);
        NGUICheckBox xCheckBox = Element as NGUICheckBox;

        UI_PushNotificationSetting.Instance.SetPushNotificationOn(pPushNotificationType, xCheckBox.IsChecked());
    }
}
