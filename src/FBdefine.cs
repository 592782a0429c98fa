/*
 * Data holders for Facebook identities. FacebookRole keeps one person's id, name, picture and two
 * flags. The classes with lowercase fields mirror reply shapes, where each list has a data array
 * and a paging object.
 */
using UnityEngine;

//玩家FaceBookAPP本人資料
public class FacebookRole
{
    public string Id;               //FB的玩家ID
    public string Name;             //FB的玩家Name
    public UnityEngine.Texture Picture;      //FB的玩家圖片
    public bool AppInstalled;       //有沒有裝此App
    public bool bDebugData;          //是不是測試用資料

    public FacebookRole()
    {
    }
    /// <summary>
    /// Sets empty strings, no picture and both flags false. The constructor sets nothing, so Id and
    /// Name stay null until Reset or assignment.
    /// </summary>
    public void Reset()
    {
        Id = string.Empty;
        Name = string.Empty;
        Picture = null;
        AppInstalled = false;
        bDebugData = false;
    }
}

//FB自己的個人資料
public class FB_RoleProfile
{
    public string id;
    public string name;

    public FB_RoleProfile()
    {

    }
    public void Reset()
    {
        id = string.Empty;
        name = string.Empty;
    }
}

//FB好友列表
public class FB_FriendList
{
    public FB_friends_data[] data;
    public FB_friends_paging paging;

    public FB_FriendList()
    {

    }
}

//FB好友的個人App安裝資料
public class FB_AppInstalled
{
    public FB_app_installed_data[] data;
    public FB_app_installed_paging paging;

    public FB_AppInstalled()
    {

    }
}

//FB 邀請(Post)
public class FB_AppRequest
{
    public string request;
    public string [] to;

    public FB_AppRequest()
    {

    }

}
