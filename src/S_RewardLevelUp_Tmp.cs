//----------------------------------------------------------------------
//* Class: S_RewardLevelUp_Tmp
//* Desc: 獎勵等級升級樣版。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;


//樣版
public class S_RewardLevelUp_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    public int iMaxExp;

    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_RewardLevelUp_Tmp()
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
		// Only the type check runs here; iMaxExp is not read from the JSON in this method.
		if (Record is S_RewardLevelUp_Tmp == false)
		{ return; }
    }
}
