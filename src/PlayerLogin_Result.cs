using UnityEngine;

/// <summary>
/// Outcome codes for login. NULL is 0, so a default-initialized value means no result yet. Success
/// is 1, and codes run up to ConnectionsFull at 13.
/// </summary>
public enum PlayerLogin_Result : int
{
    NULL,
    Success, //成功
    AccountNotExist, //帳號不存在
    AccountError, //帳號格式錯誤
    PasswordError, //密碼錯誤
    LoginDuplicate_DBLock, //資料庫鎖定重複登入
    LoginDuplicate_CliLock, //Client端重複登入
    Banned, //被禁止
    QueryError, //資料庫取回錯誤
    ServerShutdown, //Server關閉
    SIDPasswordNotExist, //SID密碼未初始化
    SIDPasswordError,    //SID密碼錯誤
    LoginDuplicate_AccountLock, //Account鎖定重複登入 
    ConnectionsFull, //連線已滿
    /// <summary>
    /// Pinned at 100, which leaves 14 to 99 free for new outcomes.
    /// </summary>
    GetUCIDError = 100,   //取得UC ID錯誤
};
