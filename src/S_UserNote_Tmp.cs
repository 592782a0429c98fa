//----------------------------------------------------------------------
//* Class: S_UserNote_Tmp
//* Desc: 玩家提示。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;

//樣版
public class S_UserNote_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    public string Icon;
    public string Note;
    public string Note_EN;

    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_UserNote_Tmp()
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
		// There is no record-type check; only the note is localised, without "[L]" expansion.
		Note = GameDataDB.TransStringByLanguageType(Note, Note_EN);	
    }
}
