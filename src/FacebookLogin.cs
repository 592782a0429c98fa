/// <summary>
/// FBLogin用
/// </summary>

using UnityEngine;
using Facebook;
using LitJson;
using System;
using System.Collections.Generic;

/// <summary>
/// Logs each tracked app event to Facebook at most once per device. The first call stores a
/// PlayerPrefs flag, and later calls see the flag and return.
/// </summary>
public static class FacebookLog
{
    /// <summary>
    /// Keys are this prefix plus the event name, e.g. TrackOnce(REGISTER) reads and writes the key
    /// FacebookLog_Register.
    /// </summary>
    private static readonly string PREFIX_NAME = "FacebookLog_";

    private static readonly string REGISTER = "Register";
    private static readonly string CREATE_ROLE = "CreateRole";

    //註冊完成
    public static void TrackRegister()
    {
        // Before the SDK is initialized nothing is stored, so a later call made after FB.Init has
        // finished can still log the event.
        if (!FB.IsInitialized)
            return;

        TrackOnce(REGISTER);
    }

    //創角色
    public static void TrackCreateRole()
    {
        if (!FB.IsInitialized)
            return;

        TrackOnce(CREATE_ROLE);
    }

    private static void TrackOnce(string trackName)
    {
        string key = string.Format("{0}{1}", PREFIX_NAME, trackName);
        // GetInt yields 0 for a key never set, so only a stored 1 skips the event.
        if (PlayerPrefs.GetInt(key) == 1)
            return;

        // The flag is written and saved before LogEvent is called, so later calls skip the event
        // whatever LogEvent does.
        PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.Save();

        FB.AppEvents.LogEvent(trackName);
    }
}

/// <summary>
/// Static wrapper over Facebook SDK calls. It caches the player's and friends' profiles and reports
/// each outcome through one finish callback tagged with an ENUM_FaceBookCmd, plus a message
/// callback for debug text.
/// </summary>
public static class FacebookLogin
{
    /// <summary>
    /// Set only by OnInitComplete. Once it is true, FBInit skips FB.Init and reports success
    /// directly.
    /// </summary>
    private static bool m_isFBInit = false;
    private static FacebookRole m_pPlayerProfile = new FacebookRole();                                          //存我本人的名字與照片
    /// <summary>
    /// Keyed by Facebook id. An id is added once, and later requests only change its AppInstalled
    /// flag or Picture.
    /// </summary>
    private static Dictionary<string, FacebookRole> m_pFriendProfile = new Dictionary<string, FacebookRole>();  //存FB好友名字與照片
    private static FBResultMessage m_pMsgCB = null;                                                             //Debug訊息回到
    private static FBFunctionFinish m_pFinishCB = null;                //功能完成返回

    #region 公開變數
    /// <summary>
    /// Both callbacks are optional. While one is unset, DebugMsg or FunctionFinish just skips it.
    /// </summary>
    public static void SetFBResultMessageCB(FBResultMessage pMsgCB)
    {
        m_pMsgCB = pMsgCB;
    }

    public static void SetFBFunctionFinishCB(FBFunctionFinish pFinishCB)
    {
        m_pFinishCB = pFinishCB;
    }
    #endregion

    #region FB功能
    //FB初始化
    public static void FBInit()
    {
        // Clears both caches on every call, so profiles and pictures are fetched again afterwards.
        // Call this before FBGetPlayerProfile, which reads Id.Length and needs Reset to have
        // replaced the initial null Id.
        m_pPlayerProfile.Reset();
        m_pFriendProfile.Clear();

        // On repeat calls OnInitComplete runs synchronously, so the Init finish callback fires
        // before FBInit returns.
        if (m_isFBInit)
        {
            OnInitComplete();
            return;
        }

        FB.Init(OnInitComplete, OnHideUnity);
    }

    private static void OnInitComplete()
    {
        string strMsg = "FB.Init 成功 : 使用者是否登入 " + FB.IsLoggedIn;
        m_isFBInit = true;

        DebugMsg(strMsg, true);
        FunctionFinish(ENUM_FaceBookCmd.Init, true);
    }

    private static void OnHideUnity(bool isGameShown)
    {
        DebugMsg("FB.Init 通知遊戲是否顯示:" + isGameShown, true);
    }

    public static bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }
    //FB登出
    public static void FBLogout()
    {
        // Logout leaves the cached player and friend profiles in place; only the next FBInit
        // clears them.
        FB.Logout();
    }

    //FB登入,這個會看到授權通知
    public static void FBLogin()
    {
        // A logged-in user gets a Login success at once, and FB.Login below is not called.
        if (IsLoggedIn())
        {
            Debug.Log("FBLogin:已經登入過了");
            FunctionFinish(ENUM_FaceBookCmd.Login, true);
            return;
        }
        Debug.Log("FBLogin:執行登入");
        // Requests read permissions. The outcome arrives in OnLoginCallback and is reported as
        // ENUM_FaceBookCmd.Login.
        FB.Login("public_profile,email,user_friends", OnLoginCallback);
    }

    //有可能使用方式不同.只有玩對戰時或遊戲中才拿取
    private static void CallFBLoginForPublish()
    {
        FB.Login("publish_actions", OnLoginCallback);
    }

    //登入後的動作
    private static void OnLoginCallback(FBResult result)
    {
        string strMsg = string.Empty;
        bool isSuccess = false;
        // Success depends only on whether the SDK returned an error; result.Text is logged but not
        // parsed.
        if (result.Error != null)
        {
            strMsg = "登入錯誤:" + result.Error;
            isSuccess = false;
        }
        else
        {
            strMsg = "登入成功:" + result.Text + "\n";
            isSuccess = true;
        }

        DebugMsg(strMsg, true);
        FunctionFinish(ENUM_FaceBookCmd.Login, isSuccess);
    }
    //取得我玩家的基本資料:名字,ID和照片
    public static void FBGetPlayerProfile()
    {
        Debug.Log("FBGetPlayerProfile是否已經登入:" + IsLoggedIn());
        // Info and picture are handled independently, so the finish callback fires twice, once for
        // GetPlayerInfo and once for GetPlayerPicture, in whatever order the answers arrive.
        // Cached values are reported at once without a request.
        if (m_pPlayerProfile.Id.Length > 0)
        {
            FunctionFinish(ENUM_FaceBookCmd.GetPlayerInfo, true);
        }
        else
        {
            FB.API("/me?fields=id,name", Facebook.HttpMethod.GET, OnGetPlayerProfileCallback);
        }

        //玩家本人照片
        if (m_pPlayerProfile.Picture != null)
        {
            FunctionFinish(ENUM_FaceBookCmd.GetPlayerPicture, true);
        }
        else
        {
            FB.API(GetPictureURL("me", 128, 128), Facebook.HttpMethod.GET, OnPlayerPictureCallback);
        }
    }

    private static void OnGetPlayerProfileCallback(FBResult result)
    {
        if (result.Error != null)
        {
            DebugMsg("取得玩家本身資料錯誤:" + result.Error, true);
            FunctionFinish(ENUM_FaceBookCmd.GetPlayerInfo, false);
            return;
        }

        DebugMsg("玩家Profile:" + result.Text, true);

        // JsonMapper fills FB_RoleProfile through its lowercase id and name fields from the /me
        // reply.
        FB_RoleProfile pFBPlayerProfile = JsonMapper.ToObject<FB_RoleProfile>(result.Text);

        m_pPlayerProfile.Reset();
        m_pPlayerProfile.Id = pFBPlayerProfile.id;
        m_pPlayerProfile.Name = pFBPlayerProfile.name;
        // The player's own entry is marked as using the app.
        m_pPlayerProfile.AppInstalled = true;

        FunctionFinish(ENUM_FaceBookCmd.GetPlayerInfo, true);
    }

    private static void OnPlayerPictureCallback(FBResult result)
    {
        if (result.Error != null)
        {
            DebugMsg("取得玩家照片錯誤:" + result.Error, true);
            FunctionFinish(ENUM_FaceBookCmd.GetPlayerPicture, false);
            return;
        }

        DebugMsg("玩家照片:" + result.Text, false);

        // Replaces any earlier texture. The result is reported as GetPlayerPicture even when
        // FBGetFriendPicture made the request for the player's own id.
        m_pPlayerProfile.Picture = result.Texture;

        FunctionFinish(ENUM_FaceBookCmd.GetPlayerPicture, true);
    }

    /// <summary>
    /// Returns the shared cached instance, not a copy, so later callbacks change the object callers
    /// hold.
    /// </summary>
    public static FacebookRole GetPlayerProfile()
    {
        return m_pPlayerProfile;
    }

    //取得玩家的好友邀請列表
    public static void FBGetFriendList(int Limit)
    {
        // Only the returned page of up to Limit friends is read. The paging object is parsed but
        // not followed, so e.g. Limit 25 adds at most 25 entries per call.
        string query = string.Format("/me/friends?fields=id,name&limit={0}", Limit);
        FB.API(query, Facebook.HttpMethod.GET, OnGetFriendListCallback);
    }

    private static void OnGetFriendListCallback(FBResult result)
    {
        if (result.Error != null)
        {
            DebugMsg("取得玩家好友列表錯誤:" + result.Error, true);
            FunctionFinish(ENUM_FaceBookCmd.GetFriendList, false);
            return;
        }

        DebugMsg("取得玩家好友列表:" + result.Text, false);

        FB_FriendList pFBFriendList = JsonMapper.ToObject<FB_FriendList>(result.Text);
        if (pFBFriendList == null)
        {
            DebugMsg("轉換玩家好友列表失敗", true);
            FunctionFinish(ENUM_FaceBookCmd.GetFriendList, false);
            return;
        }

        if (pFBFriendList.data == null)
        {
            DebugMsg("轉換玩家好友列表失敗,data為空", true);
            FunctionFinish(ENUM_FaceBookCmd.GetFriendList, false);
            return;
        }

        int total = pFBFriendList.data.Length;
        for (int i = 0; i < total; ++i)
        {
            FB_friends_data pFriend = pFBFriendList.data[i];
            // Friends already cached keep their stored data, including AppInstalled and Picture.
            // New ones start with AppInstalled false until FBGetAppInstalledFriend updates them.
            if (m_pFriendProfile.ContainsKey(pFriend.id) == false)
            {
                AddNewFriendProfile(pFriend.id, pFriend.name, false);
            }
        }
        FunctionFinish(ENUM_FaceBookCmd.GetFriendList, true);
    }

    /// <summary>
    /// Ignores an id already present, so the first data stored for an id is kept. bForDebug marks
    /// entries added through the debug entry point.
    /// </summary>
    private static void AddNewFriendProfile(string ID, string Name, bool AppInstalled, bool bForDebug = false)
    {
        if (m_pFriendProfile.ContainsKey(ID))
            return;

        FacebookRole pFriendProfile = new FacebookRole();
        pFriendProfile.Id = ID;
        pFriendProfile.Name = Name;
        pFriendProfile.Picture = null;
        pFriendProfile.AppInstalled = AppInstalled;
        pFriendProfile.bDebugData = bForDebug;

        m_pFriendProfile.Add(ID, pFriendProfile);
    }

    /// <summary>
    /// Adds an entry marked with bDebugData. Like real entries, it is dropped by the next FBInit.
    /// </summary>
    public static void AddNewFriendProfile_ForDebug(string ID, string Name, bool AppInstalled)
    {
        Debug.Log("加入Debug用FriendProfile:ID[" + ID + "] Name[" + Name + "] AppInstalled[+AppInstalled+]");
        AddNewFriendProfile(ID, Name, AppInstalled, true);
    }

    //取得好友列表數量
    public static int GetFriendListCount()
    {
        return m_pFriendProfile.Count;
    }

    //取得好友列表ID
    public static List<string> GetFriendID(string id)
    {
        // Builds a new list holding the Id of every cached friend, in dictionary enumeration
        // order.
        List<string> adaptiveFriendIdList = new List<string>();
        foreach (var item in m_pFriendProfile.Values)
        {
            adaptiveFriendIdList.Add(item.Id);
        }
        return adaptiveFriendIdList;
    }


    //取得自己的好友資訊
    public static Dictionary<string, FacebookRole> GetFriendProfile()
    {
        // Returns the live cache, so changes made by callers alter what later lookups see.
        return m_pFriendProfile;
    }

    //取得自己好友profile
    public static FacebookRole GetFriendProfileByID(string id)
    {
        // Returns null when the id is not cached, e.g. before any friend list has been loaded.
        if (m_pFriendProfile.ContainsKey(id))
        {
            return m_pFriendProfile[id];
        }
        return null;
    }

    //取得某個好友圖片
    public static void FBGetFriendPicture(string FriendID)
    {
        // An id missing from the cache is served only when it is the player's own id. The picture
        // then goes to the player profile and finishes as GetPlayerPicture; otherwise
        // GetFriendPicture fails at once.
        if (!m_pFriendProfile.ContainsKey(FriendID))
        {
            if (FriendID == m_pPlayerProfile.Id)
            {
                FB.API(GetPictureURL("me", 128, 128), Facebook.HttpMethod.GET, OnPlayerPictureCallback);
            }
            else
            {
                DebugMsg("FriendProfile中沒有這位好友:" + FriendID, true);
                FunctionFinish(ENUM_FaceBookCmd.GetFriendPicture, false, FriendID);
            }
            return;
        }

        // A cached picture reports success without a request. Every GetFriendPicture finish
        // carries FriendID as Param, so callers can tell replies apart.
        if (m_pFriendProfile[FriendID].Picture != null)
        {
            FunctionFinish(ENUM_FaceBookCmd.GetFriendPicture, true, FriendID);
            return;
        }


        //取得好友頭貼
        string pictureURL = GetPictureURL(FriendID, 128, 128);
        DebugMsg("取得好友照片URL:" + pictureURL, true);

        FB.API(pictureURL, Facebook.HttpMethod.GET, delegate (FBResult pictureResult)
        {
            if (pictureResult.Error != null)
            {
                DebugMsg("取得好友照片錯誤:" + pictureResult.Error, true);
                FunctionFinish(ENUM_FaceBookCmd.GetFriendPicture, false, FriendID);
                return;
            }

            m_pFriendProfile[FriendID].Picture = pictureResult.Texture;

            FunctionFinish(ENUM_FaceBookCmd.GetFriendPicture, true, FriendID);
        });
    }
    #endregion

    //取得安裝此App的好友
    public static void FBGetAppInstalledFriend(int Limit)
    {
        // Asks for each friend's installed field. The callback updates AppInstalled on cached
        // entries and adds friends not yet cached.
        string query = string.Format("/me/friends?fields=name,installed&limit={0}", Limit);
        FB.API(query, HttpMethod.GET, OnGetAppInstalledFriendCallback);
    }
    private static void OnGetAppInstalledFriendCallback(FBResult result)
    {
        if (result.Error != null)
        {
            DebugMsg("取得安裝同樣App的好友錯誤:" + result.Error, true);
            FunctionFinish(ENUM_FaceBookCmd.GetAppInstalledFriend, false);
            return;
        }

        DebugMsg("取得安裝同樣App的好友:" + result.Text, false);

        FB_AppInstalled pFBAppInstalled = JsonMapper.ToObject<FB_AppInstalled>(result.Text);

        if (pFBAppInstalled == null)
        {
            DebugMsg("取得安裝同樣App的好友錯誤", true);
            FunctionFinish(ENUM_FaceBookCmd.GetAppInstalledFriend, false);
            return;
        }
        if (pFBAppInstalled.data == null)
        {
            DebugMsg("轉換安裝同樣App的好友失敗,data為空", true);
            FunctionFinish(ENUM_FaceBookCmd.GetAppInstalledFriend, false);
            return;
        }

        // Counts friends reported as installed, e.g. three friends with installed true, false,
        // true give 2. Entries with installed false still update the cache.
        int AppInstalledCount = 0;

        int total = pFBAppInstalled.data.Length;
        for (int i = 0; i < total; ++i)
        {
            FB_app_installed_data pFriend = pFBAppInstalled.data[i];
            if (pFriend.installed)
                ++AppInstalledCount;

            if (m_pFriendProfile.ContainsKey(pFriend.id))
            {
                m_pFriendProfile[pFriend.id].AppInstalled = pFriend.installed;
            }
            else
            {
                AddNewFriendProfile(pFriend.id, pFriend.name, pFriend.installed);
            }
        }
        // The count travels as Param, while failures above send no Param.
        FunctionFinish(ENUM_FaceBookCmd.GetAppInstalledFriend, true, AppInstalledCount);
    }

    //App request
    public static void FBAppRequest(string Title, string Message, string FriendSelectorExcludeIds = "")
    {
        // With no recipient list given, the SDK shows a friend selector. The app_non_users filter
        // limits it to friends not using the app, and at most 100 can be picked.
        List<object> filters = new List<object> { "app_non_users" };

        // A comma list such as "1,2" gives two ids to hide from the selector. The default empty
        // value sends no exclusions, and the argument must be a string, since any other non-empty
        // value reaches Split.
        string[] ExcludeIds = FriendSelectorExcludeIds == string.Empty ? null : FriendSelectorExcludeIds.Split(',');

        FB.AppRequest(Message, null, filters, ExcludeIds, 100, "{}", Title, OnAppRequestCallback);
    }

    private static void OnAppRequestCallback(FBResult result)
    {
        if (result.Error != null)
        {
            DebugMsg("邀請好友錯誤:" + result.Error, true);
            FunctionFinish(ENUM_FaceBookCmd.AppRequest, false);
            return;
        }

        DebugMsg("邀請好友:" + result.Text, false);

        // Param is the to array from the reply, the ids the request was sent to.
        FB_AppRequest pFBAppRequest = JsonMapper.ToObject<FB_AppRequest>(result.Text);
        FunctionFinish(ENUM_FaceBookCmd.AppRequest, true, pFBAppRequest.to);
    }

    /// <summary>
    /// Forwards to the SDK's app activation event.
    /// </summary>
    public static void ActivateApp()
    {
        FB.ActivateApp();
    }

    /// <summary>
    /// Only messages flagged true reach the Unity console. The message callback, when set, receives
    /// every message, so e.g. picture and list replies reach only the callback.
    /// </summary>
    private static void DebugMsg(string Msg, bool bShowOnUnityDebug)
    {
        if (bShowOnUnityDebug)
        {
            Debug.Log(Msg);
        }
        if (m_pMsgCB != null)
        {
            m_pMsgCB(Msg);
        }
    }

    /// <summary>
    /// Param depends on the command. It is the friend id string for GetFriendPicture, an int count
    /// for a successful GetAppInstalledFriend, and the recipient string array for a successful
    /// AppRequest; otherwise it is null.
    /// </summary>
    private static void FunctionFinish(ENUM_FaceBookCmd emCmd, bool bResult, object Param = null)
    {
        if (m_pFinishCB != null)
        {
            m_pFinishCB(emCmd, bResult, Param);
        }
    }

    //取得照片
    private static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
    {
        // Each given option appends "&name=value", and a non-empty query is attached after "?g".
        // E.g. ("me", 128, 128) gives "/me/picture?g&width=128&height=128", while no options give
        // "/me/picture".
        string url = string.Format("/{0}/picture", facebookID);
        string query = string.Empty;

        query = width != null ? "&width=" + width.ToString() : string.Empty;
        query += height != null ? "&height=" + height.ToString() : string.Empty;
        query += type != null ? "&type=" + type : string.Empty;
        if (query != string.Empty) url = url + "?g" + query;

        return url;
    }

    private static void FB_PaserExample()
    {
        string jsonstring = "{\n\t\t\t\t\t\t\t\t\"id\": \"100000000000001\", \n\t  \t\t\t\t\t\t\t\"friends\": \n\t  \t\t\t\t\t\t\t{\n\t    \t\t\t\t\t\t\"data\": [\n\t      \t\t\t\t\t\t\t\t{\n\t        \t\t\t\t\t\t\t\t\"name\": \"BBB\",\n\t        \t\t\t\t\t\t\t\t\"id\": \"100000002\"\n\t      \t\t\t\t\t\t\t\t}, \n\t      \t\t\t\t\t\t\t\t{\n\t        \t\t\t\t\t\t\t\t\"name\": \"XXX\",\n\t        \t\t\t\t\t\t\t\t\"id\": \"100000003\"\n\t      \t\t\t\t\t\t\t\t}\n\t    \t\t\t\t\t\t\t\t]\n\t  \t\t\t\t\t\t\t}\n\t\t\t\t\t\t\t}";
        JsonData jsonVale = JsonMapper.ToObject(jsonstring);

        if (jsonVale["friends"].ToString().Length > 0 && jsonVale["friends"]["data"].ToString().Length > 0)
        { //朋友中有裝此遊戲的
            int total = jsonVale["friends"]["data"].Count;

            for (int i = 0; i < total; ++i)
            {
                string id = (string)jsonVale["friends"]["data"][i]["id"];
                string name = (string)jsonVale["friends"]["data"][i]["name"];
            }
        }
    }
}
