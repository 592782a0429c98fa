/*
 * Plain value record of an account's login name, password, ID and role limits; init zeroes every
 * field.
 */
using UnityEngine;

public struct S_AccountData
{
    public string AccountName;
    public string password;

    public int AccountID;
    public int MaxRoleCount;
    public int RoleSize;

    public void init()
    {
        AccountName = string.Empty;
        password = string.Empty;
        AccountID = 0;
        MaxRoleCount = 0;
        RoleSize = 0;
    }
}
