/// <summary>
/// Facebook 朋友列表数据
/// </summary>
public struct FB_friends_data
{
    /// <summary>
    /// Each entry in a Facebook friends page holds a display name and an id.
    /// </summary>
    public string name;
    public string id;
}

/// <summary>
/// Facebook朋友分页数据
/// </summary>
public struct FB_friends_paging
{
    /// <summary>
    /// 获取下一份数据的URL
    /// </summary>
    public string next;
}

/// <summary>
/// Facebook APP 是否安装
/// </summary>
public struct FB_app_installed_data
{
    /// <summary>
    /// APP ID
    /// </summary>
    public string id;

    /// <summary>
    /// APP Name
    /// </summary>
    public string name;

    /// <summary>
    /// 是否安装
    /// </summary>
    public bool installed;
}

/// <summary>
/// Facebook APP列表的分页数据
/// </summary>
public struct FB_app_installed_paging
{
    /// <summary>
    /// 获取下一份数据的URL
    /// </summary>
    public string next;
}
