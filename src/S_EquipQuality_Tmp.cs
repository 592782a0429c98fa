//----------------------------------------------------------------------
//* Class: S_EquipQuality_Tmp
//* Desc: 裝備品質。。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;

//樣版
public class S_EquipQuality_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    public int iPercentStart;
    public int iPercentEnd;

    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_EquipQuality_Tmp()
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
		// Nothing is parsed here; iPercentStart and iPercentEnd are only what was set before this
		// call.
		if (Record is S_EquipQuality_Tmp == false)
		{ return; }
    }
}
