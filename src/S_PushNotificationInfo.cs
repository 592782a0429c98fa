/*
 * Holds the title for a push notification box; data with an empty title counts as empty.
 */
using UnityEngine;

/// <summary>
/// UI的訊息框(PushNotificationBox)的資訊
/// </summary>
public class S_PushNotificationInfo : I_GameData
{
    /// <summary>
    /// 標題
    /// </summary>
    public string Title = string.Empty;

    public S_PushNotificationInfo()
    {
    }

    public override bool IsEmpty() { return Title.Length == 0; }
}
