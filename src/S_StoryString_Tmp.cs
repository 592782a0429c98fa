//----------------------------------------------------------------------
//* Class: S_StoryString_Tmp
//* Desc: 劇情字串。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;

//樣版
public class S_StoryString_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    public string Name; //名稱
    public string Story; 

    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_StoryString_Tmp()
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
    }
}
