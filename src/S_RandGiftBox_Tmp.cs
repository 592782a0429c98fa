//----------------------------------------------------------------------
//* Class: S_RandGiftBox_Tmp
//* Desc: 開啟會despawn禮物包物品。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;
using System.Collections.Generic;

//樣版
public class S_RandGiftBox_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    public string Name;
    public string Name_EN;
    public string Icon;
    public int Count;
    /// <summary>
    /// Holds ten entries after parsing, one per ID/Rate column pair.
    /// </summary>
    public List<S_RandGiftBoxData> Gifts = new List<S_RandGiftBoxData>();

    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_RandGiftBox_Tmp()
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
        if (Record is S_RandGiftBox_Tmp == false)
        { return; }
        
        Name = GameDataDB.TransStringByLanguageType(Name, Name_EN);
        //轉成物件
        JsonData2 iJsonObj = new JsonData2(JsonString);        
        // Columns are numbered 1 to 10 with no underscore (ID1, Rate1 and so on). Unlike
        // S_GiftBox_Tmp, every pair is added, even when its ID and Rate parse to 0.
        for (int i = 1; i <= 10; ++i)
        {
            S_RandGiftBoxData iGiftsData;
            iGiftsData = new S_RandGiftBoxData();            
            iGiftsData.ID = ParseTools.ParseInt(iJsonObj, string.Format("ID{0}", i));     
            iGiftsData.Rate = ParseTools.ParseInt(iJsonObj, string.Format("Rate{0}", i));
            Gifts.Add(iGiftsData);
        }              
    }

    /// <summary>
    /// 檢查角色背包是否可以容納
    /// </summary>
    /// <param name="pRole"></param>
    /// <returns></returns>
    public bool CheckBackpackSpece(C_RoleDataEx pRole)
    {
        if (pRole == null)
        {            
            return false;
        }

        int ItemBodySize = 0;
        // The computed size is discarded; the caller only learns whether it fits.
        return GiftBoxNeedSize(pRole, ref ItemBodySize);
    }
    /// <summary>
    /// Needed space is Count item slots, the fixed number of items one opening produces, whichever
    /// gifts are picked. For example, Count 3 with 2 empty item slots returns false. Weapon card
    /// and pet bags are not checked here.
    /// </summary>
    public bool GiftBoxNeedSize(C_RoleDataEx pRole, ref int ItemBodySize)
    {
        if (pRole == null)
        {
            return false;
        }
        
        //* 每次開啟包庫生成物品數量固定
        ItemBodySize = Count;
        if (pRole.GetItemBodyEmptyCount() < ItemBodySize)
        {
            return false;            
        }            
        return true;
    }
}
