//----------------------------------------------------------------------
//* Class: S_GiftBox_Tmp
//* Desc: 禮物包設定。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;
using System.Collections.Generic;

//樣版
public class S_GiftBox_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
	public string Name;
	public string Name_EN;
    public string Desc;
    public string Desc_EN;
    /// <summary>
    /// Holds one entry per gift column whose type is not NULL, in column order 0 to 9.
    /// </summary>
    public List<S_GiftBoxData> Gifts = new List<S_GiftBoxData>();

 
    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_GiftBox_Tmp()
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
        if (Record is S_GiftBox_Tmp == false)
        { return; }

		Name = GameDataDB.TransStringByLanguageType(Name, Name_EN);
        Desc = GameDataDB.TransStringByLanguageType(Desc, Desc_EN);
        //轉成物件
        JsonData2 iJsonObj = new JsonData2(JsonString);
        // Gift columns come in numbered triples emGiftType_i, ID_i and Count_i, for i from 0 to 9.
        // A slot whose type is NULL is skipped entirely, so Gifts can hold fewer than ten entries
        // and its indexes need not match the column numbers.
        for (int i = 0; i < 10; ++i)
        {
            S_GiftBoxData iGiftsData;
            iGiftsData = new S_GiftBoxData();
            iGiftsData.emGiftType = (ENUM_GiftType)ParseTools.ParseInt(iJsonObj, string.Format("emGiftType_{0}", i));
            if (iGiftsData.emGiftType == ENUM_GiftType.NULL)
            {
                continue;
            }

            iGiftsData.ID = ParseTools.ParseInt(iJsonObj, string.Format("ID_{0}", i));            
            iGiftsData.Count = ParseTools.ParseInt(iJsonObj, string.Format("Count_{0}", i));


            // More than 99 of one item only logs a warning; the entry is still kept.
            if (iGiftsData.emGiftType== ENUM_GiftType.Item && iGiftsData.Count > 99)
            {
                Debug.LogWarning("禮包樣版[" + GUID + "]中,第[" + i + "]筆的道具數量設定過高[" + iGiftsData.Count + "]");
            }

            Gifts.Add(iGiftsData);
        }
    }
   
    /// <summary>
    /// Debug text listing the box name and each gift's type, ID and count.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder ISB = new System.Text.StringBuilder("禮物包設定:");

        ISB.Append("\n Name:" + Name);
        ISB.Append("\n Gifts Size:" + Gifts.Count);
        for (int i = 0; i < Gifts.Count; i++)
        {
            ISB.Append("\n emGiftType[" + i + "]:" + Gifts[i].emGiftType);
            ISB.Append("\n ID[" + i + "]:" + Gifts[i].ID);
            ISB.Append("\n Count[" + i + "]:" + Gifts[i].Count);
        }

        return ISB.ToString();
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

        // The computed sizes are discarded here; the caller only learns whether everything fits.
        int ItemBodySize = 0;
        int WeaponCardSize = 0;
        int PetSize = 0;

        return GiftBoxNeedSize(pRole, ref ItemBodySize, ref WeaponCardSize, ref PetSize);
    }

    /// <summary>
    /// 取得獎勵禮包需要幾格背包
    /// </summary>
    /// <param name="GiftCount">獎勵禮包累積數量</param>
    /// <returns></returns>
    public bool GiftBoxNeedSize_ForReward(int GiftCount=1)
    {
		// Passes three fixed string-table IDs, which become the shortage messages in the overload
		// below.
		return GiftBoxNeedSize( 560 ,561 ,588,GiftCount );
    }

    /// <summary>
    /// Works on the current player's role. When something does not fit, it shows the store prompt
    /// for the first short bag, checking item, then weapon card, then pet. The three IDs select the
    /// prompt text through GameDataDB.StrID.
    /// </summary>
    public bool GiftBoxNeedSize(int ItemBodyFailStrID, int WeaponCardFailStrID, int PetFailStrID , int GiftCount = 1)
    {
        C_RoleDataEx pRole = Project1App.RoleSys().GetRoleData();
        if (pRole == null)
        {
            Debug.LogWarning("GiftBoxNeedSize:無法取角色資料");
            return false;
        }

        int ItemBodySize = 0;
        int WeaponCardSize = 0;
        int PetSize = 0;
      
        // The sizes filled by the inner overload are reused below to find out which bag is short.
        bool Value=GiftBoxNeedSize(pRole, ref ItemBodySize, ref WeaponCardSize, ref PetSize, GiftCount);

        if ( Value == false )
        {
            if (pRole.GetItemBodyEmptyCount() < ItemBodySize)
            {
                //顯示背包不足訊息
                Project1App.instance.StoreSys.ShowBuyMoreItemBody(GameDataDB.StrID(ItemBodyFailStrID));
                return false;
            }

            if (pRole.GetWeaponCardEmptyCount() < WeaponCardSize)
            {
                //顯示背包不足訊息
                Project1App.instance.StoreSys.ShowBuyMoreWeaponPackage(GameDataDB.StrID(WeaponCardFailStrID));
                return false;
            }

            if (pRole.GetPetPackageEmptyCount() < PetSize)
            {
                //顯示背包不足訊息
                Project1App.instance.StoreSys.ShowBuyMorePetPackage(GameDataDB.StrID(PetFailStrID));
                return false;
            }

            // Reached when the inner check failed but none of the three comparisons here finds a
            // shortage, so false is returned without any prompt.
            return false;
        }

        return true;
    }
    /// <summary>
    /// Sums the bag space this box needs for each kind, scales it by GiftCount and compares it with
    /// the role's empty slots. Sizes are added onto the ref values passed in, so callers start them
    /// at 0.
    /// </summary>
    public bool GiftBoxNeedSize(C_RoleDataEx pRole, ref int ItemBodySize, ref int WeaponCardSize, ref int PetSize, int GiftCount = 1)
    {
        if (pRole == null)
        {
            return false;
        }

        //道具
		foreach( S_GiftBoxData iGiftsData in Gifts )
		{
			switch(iGiftsData.emGiftType)
        	{
            	case ENUM_GiftType.Item:
					{
						S_Item_Tmp iItem=GameDataDB.ItemDB.GetData( iGiftsData.ID );
						if(iItem!=null)
						{
							int Slot=0;
							// The item slot count comes from the item template's own check for
							// this count, so stacking rules are applied there, not here.
							iItem.CheckCanGiveToPlayer(pRole,iGiftsData.Count,ref Slot);
							ItemBodySize+=Slot;
						}
					}
                    break;

                case ENUM_GiftType.WeaponCard:
					{
						S_WeaponCard_Tmp iPackage=GameDataDB.WeaponCardDB.GetData(iGiftsData.ID);
						if(iPackage!=null)
						{
							// Each weapon card takes one slot, so Count is added directly.
							WeaponCardSize +=iGiftsData.Count;
						}
					}
                    break;

                case ENUM_GiftType.Pet:
					{
						S_Pet_Tmp iPet=GameDataDB.PetDB.GetData(iGiftsData.ID);
						if(iPet!=null)
						{
							// A pet gift reserves one slot whatever its Count.
							PetSize+=1;
						}
					}
                    break;
			}
		}
        // For example, one item needing 2 slots, 1 weapon card and 1 pet with GiftCount 3 gives 6,
        // 3 and 3.
        if (GiftCount > 1)
        {
            ItemBodySize = ItemBodySize * GiftCount;
            WeaponCardSize = WeaponCardSize * GiftCount;
            PetSize = PetSize * GiftCount;
        }

        // Bags are checked in the order item, weapon card, pet, and the first shortage returns
        // false.
        if (pRole.GetItemBodyEmptyCount() < ItemBodySize)
        {
            return false;            
        }            

        if (pRole.GetWeaponCardEmptyCount() < WeaponCardSize)
        {
            return false;
        }

        if (pRole.GetPetPackageEmptyCount() < PetSize)
        {
            return false;
        }
		
        return true;
    }
}
