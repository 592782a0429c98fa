using System.Collections.Generic;

/// <summary>
/// The player's settings on this device: language, sound, push notifications, the saved login and
/// auto-created accounts, and whether the opening story was seen. Volumes are steps of 0 to 10.
/// </summary>
public class GameSystemData
{
    public ENUM_LanguageType languageType = ENUM_LanguageType.Null;

    public bool bMusicMute;
    public int MusicVol = 5;
    public bool bSoundMute;
    public int SoundVol = 5;

    public bool bPushNotificationOn = true;
    public Dictionary<string, bool> PushNotificationTypeOn = new Dictionary<string, bool>();

    public bool StoryBegin_Played;

    public ENUM_LoginType emLoginType = ENUM_LoginType.Normal;
    public string AccountName = string.Empty;
    public string Password = string.Empty;

    /// <summary>
    /// Accounts the policy server created for this device, keyed by the two numbers given.
    /// </summary>
    public Dictionary<string, string> AutoCreateAccounts = new Dictionary<string, string>();

    private static string AutoCreateKey(int Group, int Index)
    {
        return Group + "_" + Index;
    }

    public string GetAutoCreateAccount(int Group, int Index)
    {
        string Account;
        if (AutoCreateAccounts.TryGetValue(AutoCreateKey(Group, Index), out Account) && Account != null)
        {
            return Account;
        }
        return string.Empty;
    }

    public void AddAutoCreateAccount(int Group, int Index, string Account)
    {
        AutoCreateAccounts[AutoCreateKey(Group, Index)] = Account;
    }

    public void DelAutoCreateAccount(int Group, int Index)
    {
        AutoCreateAccounts.Remove(AutoCreateKey(Group, Index));
    }
}
