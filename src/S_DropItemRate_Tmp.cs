//----------------------------------------------------------------------
//* Class: S_DropItemRate_Tmp
//* Desc: 掉寶物品率表。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;
using System.Collections.Generic;

//樣版
public class S_DropItemRate_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    /// <summary>
    /// ParseJson appends five values in column order, entry i coming from column QualityRate_i.
    /// </summary>
    public List<int> QualityRate = new List<int>();
    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_DropItemRate_Tmp()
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
        if (Record is S_DropItemRate_Tmp == false)
        { return; }
        //轉成物件
        JsonData2 iJsonObj = new JsonData2(JsonString);

        // Reads columns QualityRate_0 through QualityRate_4 from the raw JSON row, because these
        // numbered columns have no field of their own.
        GetDataByType(iJsonObj, "QualityRate", 5, QualityRate);
    }

    private void GetDataByType(JsonData2 values, string Prefix, int Count, List<int> IDs)
    {
        for (int i = 0; i < Count; i++)
        {
            // Column names are built as Prefix_index, e.g. "QualityRate_3". Each parsed value is
            // appended after whatever IDs already holds.
            int iID = ParseTools.ParseInt(values, string.Format("{0}_{1}", Prefix, i));
            IDs.Add(iID);
          
        }
    }
}
