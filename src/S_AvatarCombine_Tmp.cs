//----------------------------------------------------------------------
//* Class: S_AvatarCombine_Tmp
//* Desc: 角色組合樣版。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;
using System.Collections.Generic;

//樣版
public class S_AvatarCombine_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    public string Name;
    public string RefName;

    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_AvatarCombine_Tmp()
    {
    }

    /// <summary>
    /// Static table from avatar Name to RefName, shared by every record of this type. ParseJson
    /// fills it, GetRefName reads it, and ClearStaitcData empties it.
    /// </summary>
    static private Dictionary<string, string> m_NameMapping = new Dictionary<string, string>();
    
    /// <summary>
    /// 唯一的 GUID
    /// </summary>
    public int GetGUID()
    {
        return GUID;
    }

    static public void ClearStaitcData()
    {
        m_NameMapping.Clear();
    }

    /// <summary>
    /// 解析 Tmp
    /// </summary>
    /// <param name="JsonString"></param>
    public void ParseJson(string JsonString, I_BaseDBF Record)
    {
        // Rows missing either name are skipped, so they never enter the mapping.
        if (Name == null || Name.Length == 0 || RefName == null || RefName.Length == 0)
        {
            return;
        }

        // Dictionary.Add throws if an earlier row already registered the same Name, so Name must
        // be unique across the table.
        m_NameMapping.Add(Name, RefName);
    }

    /// <summary>
    /// 取得對應的Key
    /// </summary>
    /// <param name="AvatarName"></param>
    /// <returns></returns>
    static public string GetRefName(string AvatarName)
    {
        GameDataDB.AvatarCombineDB.ResetByOrder();

        // An unknown avatar name yields string.Empty rather than null.
        if (m_NameMapping.ContainsKey(AvatarName))
        {
            return m_NameMapping[AvatarName];
        }

        return string.Empty;
    }
}
