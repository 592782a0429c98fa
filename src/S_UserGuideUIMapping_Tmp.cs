//----------------------------------------------------------------------
//* Class: S_UserGuideUIMapping_Tmp
//* Desc: 新手教學關聯玩家行為。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;

//樣版
public class S_UserGuideUIMapping_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    public string Name;
    public int FirstTimeID;
    public int UserGuideID;

    public int CheckDungeonID; //第一次準備進入關卡時發動功能



    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_UserGuideUIMapping_Tmp()
    {
    }

    /// <summary>
    /// 唯一的 GUID
    /// </summary>
    public int GetGUID()
    {
        return GUID;
    }

    /// <summary>
    /// 解析 Tmp
    /// </summary>
    /// <param name="JsonString"></param>
    public void ParseJson(string JsonString, I_BaseDBF Record)
    {
        // Only the record type is checked; the fields are not changed here.
        if (Record is S_UserGuideUIMapping_Tmp == false)
        { return; }
    }
}
