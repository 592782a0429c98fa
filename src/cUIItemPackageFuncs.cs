/*
 * Static helpers for selling and equipping backpack items from package slots. Selling goes from a
 * confirm box to CB_SellItemOk. A weapon with stones gets a second confirm. DoSellItem then sends
 * the sell request and logs the money gained. Equipping branches by item type: normal items open a
 * batch-use window or are used at once, while armor and weapons are equipped. A weapon replacing
 * one that has inlaid stones asks whether to pay to move the stones (OK) or not (cancel). Every
 * equip path ends in DoEquipItem, which checks the hero level and sends the equip request.
 */
using UnityEngine;
using GameFramework;
using DG.Tweening;

public static class cUIItemPackageFuncs
{
	//販賣物品(物品格上那個.....)
	//傳回false代表販賣失敗
	public static bool SellItem(S_ItemData pItemData)
	{
		// Returns false for a null item or one worn by a hero, and true only means the confirm box
		// was opened, not that the sale happened.
		if(pItemData == null)
		{
			Debug.LogWarning("SellItem:傳入的道具是空的 ");
			return false;
		}
		//穿戴中
		if(pItemData.iEquipHeroID > 0)
		{
			UI_OkCancelBox.Instance.SetNotifyBox( GameDataDB.StrID(108) , 50 , null , null );
			return false;
		}
		// Only the item position travels through the dialog as user data, so the callback casts it
		// back to int and looks the item up again.
		UI_OkCancelBox.Instance.SetOkCancelBox( GameDataDB.StrID(115), 50 , 51, CB_SellItemOk, pItemData.ItemPos );
		return true;
	}
	public static void CB_SellItemOk(NGUIButton btn)
	{
		//連包裡也按下刪除
		int ItemPos = ( int )btn.GetUserData();
		S_ItemData pItemData = Project1App.RoleSys().GetItemBodyData_ByPos(ItemPos);
		if(pItemData == null)
		{
			Debug.LogWarning("CB_SellItemOk:無法取得道具位置[" + ItemPos + "]上的資訊");
			return;
		}
		S_Item_Tmp ItemTmp = pItemData.GetItemTmp();
		if(ItemTmp == null)
		{
			Debug.LogWarning("CB_SellItemOk:無法取得道具樣版[" + pItemData.iItemDBFID + "]");
			return;
		}
		
		//武器有檢查要不要取出寶石
		if(ItemTmp.ItemType == ENUM_ItemType.Weapon && pItemData.StoneIsEmpty() == false)
		{
			
			string Msg = string.Format (GameDataDB.StrID(118), pItemData.GetItemName_WithColor());
			UI_OkCancelBox.Instance.SetOkCancelBox( Msg , 50 , 51, CB_SellWeaponItemWithStoneOk, pItemData.ItemPos );
			UI_OkCancelBox.Instance.SwitchButton();
			return;
		}
		DoSellItem(ItemPos);
	}
	
	
	//採用不取下寶石的方式來出賣武器
	public static void CB_SellWeaponItemWithStoneOk(NGUIButton btn)
	{
		//連包裡也按下刪除
		int ItemPos = ( int )btn.GetUserData();
		DoSellItem(ItemPos);
	}
	
	public static void DoSellItem(int ItemPos)
	{	
		//直接送出封包
		int[] _ItemPosList = new int[]{ItemPos};
		// The request goes out first; if the item or template cannot then be found the money log
		// is skipped but the sell request has already been sent.
		JsonSlot_Store.SellBackpackItem(_ItemPosList);
		
		S_ItemData pItemData = Project1App.RoleSys().GetItemBodyData_ByPos(ItemPos);
		if(pItemData == null)
		{
			return;
		}
		S_Item_Tmp ItemTmp = pItemData.GetItemTmp();
		if(ItemTmp == null)
		{
			return;
		}
		// The template's SellCost is logged as the money gained from the sale.
		GameLog.MoneyReward(ENUM_MoneyReward.SellItem , ItemTmp.GUID , ItemTmp.SellCost);
	}
	
	//點在道具的小包裹上(就是那種帆布揹著的圖案)
	public static void EquipItem_ByPackageslot(cUIPackageSlot pSlot)
	{
		C_RoleDataEx pRoleData = Project1App.RoleSys().GetRoleData();
		if(pRoleData == null) { return; }
		S_ItemData pItemData = pSlot.GetGameData<S_ItemData>();
		if(pItemData == null)
		{
			Debug.LogWarning("EquipItem_ByPackageslot:I_GameObject無法轉換為S_ItemData");
			return;
		}
		
		S_Item_Tmp ItemTmp = pItemData.GetItemTmp();
		if(ItemTmp == null)
		{
			Debug.LogWarning("EquipItem_ByPackageslot:無法取得樣版");
			return;
		}
		switch(ItemTmp.ItemType)
		{
			case ENUM_ItemType.Item:
				//道具(只有普通道具能批次使用)
				//0809 這兩種道具要先選則 連續使用時要幾個
				bool check = true;
				// Only GiftBox and RandGiftBox can pass the check; every other normal item type
				// sets check to false and is used directly through UseItem.
				switch (ItemTmp.NormalTmp.emNormalItemType)
				{
				case ENUM_NormalItemType.GiftBox:
				{
					check = ItemSystem.CheckUse_GiftBox(ItemTmp);
				}break;
				case ENUM_NormalItemType.RandGiftBox:
				{
					check = ItemSystem.CheckUse_RandGiftBox(pRoleData , ItemTmp);
				}break;
				default:
				{
					check = false;
				}break;
				}
				
				int itemCount = Project1App.RoleSys().GetItemBodyCount_ByDBFID(ItemTmp.GetGUID());
				// The batch window opens only when the check passes and the bag holds at least the
				// cost count; for example a count of 1 with a cost of 1 opens it with isOnlyOne
				// set to true.
				if(check && itemCount >= ItemTmp.NormalTmp.GetCostItemCount())
				{
					bool isOnlyOne = false;
					
					//背包中剩餘不到2個此道具
					if(itemCount == 1)
					{
						isOnlyOne = true;
					}
					UI_ItemBatchUse.Instance.ShowCustom(ItemTmp , isOnlyOne);
				}
				else
				{
					Project1App.instance.ItemSys.UseItem(ItemTmp.GUID);
				}
				
				break;
			// Weapon and Armor both go to EquipItem, and any other item type does nothing here.
			case ENUM_ItemType.Weapon:
			case ENUM_ItemType.Armor:
				EquipItem(pItemData);
				break;
		}
		return;
	}
	
	static void EquipItem(S_ItemData pItemData)
	{
		if(pItemData == null)
		{
			return;
		}
		S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
		if(pItemTmp == null)
		{
			return;
		}
		switch(pItemTmp.ItemType)
		{
			case ENUM_ItemType.Item:
				Project1App.instance.ItemSys.UseItem(pItemTmp.GUID);
				break;
			case ENUM_ItemType.Armor:
				// Armor already worn by a hero (non-zero ID) is left alone, and otherwise it is
				// equipped with ChangeWeaponCard set to true.
				if(pItemData.iEquipHeroID != 0)
				{
					return; //已裝備
				}
				DoEquipItem(pItemData.ItemPos , true);
				break;
			case ENUM_ItemType.Weapon:
				EquipWeapon(pItemData);
				break;
		}//switch type
	}
	
	static void EquipWeapon(S_ItemData pItemData)
	{
		if(pItemData == null)
		{
			return;
		}
		if(pItemData.iEquipHeroID != 0)
		{
			return; //已裝備
		}
		//檢查目前裝備是否有鑲嵌寶石
		int NowHeroID = Project1App.RoleSys().GetNowHeroID();
		// The new weapon is compared with the current hero's weapon slot; if that slot is empty or
		// its stones are empty, it is equipped at once with no cost.
		S_ItemData NowEquipItemData = Project1App.RoleSys().GetItemBodyData_ByHeroIDAndEquipPos(NowHeroID , ENUM_EquipPosition.Weapon);
		if(NowEquipItemData == null)
		{
			DoEquipItem(pItemData.ItemPos , true);
			return;
		}
		if(NowEquipItemData.StoneIsEmpty() == true)
		{
			DoEquipItem(pItemData.ItemPos , true);
			return;	
		}
		//有寶石要詢問是否要取下來
		int Cost = pItemData.GetEnchangeCost(); //這次裝備的武器再做 一次代價一樣
		foreach(S_CardData pCardData in NowEquipItemData.sCardData)
		{
			if(pCardData.IsEmpty() != true)
			{
				Cost += pCardData.GetEnchangeCost();
			}
		}
		S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
		S_Item_Tmp NowItemTmp = NowEquipItemData.GetItemTmp();
		if(pItemTmp == null || NowItemTmp == null)
		{
			Debug.LogWarning("取得樣版錯誤");
			return;
		}
		// The same parameter object goes to both buttons: OK moves the stones for Cost, and cancel
		// equips without them.
		WeaponEquipParam p = new WeaponEquipParam();
		p.Cost = Cost;
		p.pItemData = pItemData;
		p.pNowEquipItemData = NowEquipItemData;
		string msg = string.Format(GameDataDB.StrID(147) , Cost , NowItemTmp.Name , pItemData.GetItemName_WithColor());
		UI_OkCancelBox.Instance.SetOkCancelBox( msg , 148 , 149, CB_WeaponEquip_WithStone , p );
  		UI_OkCancelBox.Instance.SetCancelCallback(CB_WeaponEquip_WithoutStone , p);
	}
	public class WeaponEquipParam
	{
		public S_ItemData pItemData;
		public S_ItemData pNowEquipItemData;
		public int Cost;
	}

	static void CB_WeaponEquip_WithStone(NGUIButton btn)
	{
		WeaponEquipParam p = (WeaponEquipParam)btn.GetUserData();
		// If the money check returns false the equip stops here.
		if(Project1App.instance.StoreSys.CheckMoneyEnoughAndShowBuy(p.Cost , string.Empty) == false)
		{
			//不夠錢
			return;
		}
		
		//看看有沒有寶石格數不夠的問題
		int StoneCount = p.pItemData.WeapoonCardCount();
		// The check applies only when the new weapon has slots and needs more than the role's
		// empty card count; for example 3 slots against 2 empty shows the buy window and does not
		// equip.
		if(StoneCount > 0 && StoneCount > Project1App.RoleSys().GetWeaponCardEmptyCount())
		{
			//寶石孔數小於等於0  可以略過了
			//寶石位置不夠
			string Msg = string.Empty;
			S_Item_Tmp ItemTmp = p.pItemData.GetItemTmp();
			if(ItemTmp != null)
			{
				Msg = ItemTmp.Name;
			}
			else
			{
				Msg = p.pItemData.GetItemName_WithColor();
			}
			string Msg2 = string.Format(GameDataDB.StrID(166) , Msg , StoneCount);
			Project1App.instance.StoreSys.ShowBuyMoreWeaponPackage(Msg2);
			return;
		}
		DoEquipItem(p.pItemData.ItemPos , true);	
		// Cost is logged only after the equip request with stones has been sent.
		GameLog.MoneyUse( ENUM_MoneyUse.StoneEnchance,0 ,p.Cost);		
	}
	
	//因為寶石不夠 拿下寶石後在裝備
	static void CB_WeaponEquip_WithoutStone(NGUIButton btn)
	{
		WeaponEquipParam p = (WeaponEquipParam)btn.GetUserData();
		// This path skips the money check and equips with ChangeWeaponCard set to false.
		DoEquipItem(p.pItemData.ItemPos , false);	
	}
	static void DoEquipItem(int ItemPos , bool ChangeWeaponCard)
	{
		//把裝備的icon放過去
		//送出封包
		S_HeroData pHeroData = Project1App.RoleSys().GetNowHeroData();
		if(pHeroData == null)
		{
			Debug.LogWarning("DoEquipItem:目前沒有選取任何Hero");
			return;
		}
		
		S_ItemData pItemData = Project1App.RoleSys().GetItemBodyData_ByPos(ItemPos);
		if(pItemData == null)
		{
			Debug.LogWarning("DoEquipItem:無法取得道具ItemPos[" + ItemPos + "]");
			return;
		}
		
		// A hero whose level is below the item's equip level gets a notice instead, so a level 9
		// hero cannot equip a level 10 item.
		if(pHeroData.iLevel < pItemData.GetEquipLv())
		{
			UI_OkCancelBox.Instance.SetNotifyBox( GameDataDB.StrID(61) , 50 , null , null );
			return;
		}
		
		JsonSlot_Equip.EquipItem(pHeroData.iHeroID , ItemPos , ChangeWeaponCard );
		// The wait panel is shown once the equip request has been sent.
		UI_WaitRespone.Instance.Show();
	}
}
