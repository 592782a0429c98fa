/*
 * Holds one hero's level, stats and equipment. `emPVPRoleType` chooses where the equipment comes
 * from: the local player, a PVP dungeon target, or a queried role. `GetEquipItem` rebuilds
 * `EquipItem` from that source, records the weapon in `WeaponItemData` and resets the cached skill
 * templates. In this class `WeaponItemData` is set only there, and the three skill getters build
 * and cache their templates from it. `GetPlayerGraph` fills a render description: object type,
 * final HP, MP and move speed, and head, body and weapon item IDs. Head and body prefer whatever
 * the cosplay room or item-enhance screen is showing.
 */
using UnityEngine;
using System.Collections.Generic;


public class S_HeroData : I_GameData
{
    public int iHeroID;
	public int iExp;
	public int iLevel;
	public int iHP;
	public int iMP;
	public int iPVPGameObjID;
	public ENUM_PVPRoleType emPVPRoleType;

	public bool					bAttrNeedUpate = true;			//是否需要更新RoleAttr,如果要得到最新的RoleAttr應該看這個參數
    public int					ClientGameObjID = -1;

    public S_RoleAttr			sRoleAttr = new S_RoleAttr();
    public List<S_ItemData>		EquipItem = new List<S_ItemData>();                   //身上穿著的裝備
	public S_WeaponSkill_Tmp	WeaponSkillTmp = new S_WeaponSkill_Tmp();			//不能做任何修改
	public S_WeaponSkill_Tmp	WeaponSkill_Combo;						
	public S_WeaponSkill_Tmp	WeaponSkill_NoMP_Tmp = new S_WeaponSkill_Tmp();       // MP不足時要使用的魔法
    public S_ItemData			WeaponItemData;                     // 指向EquipItemData集合中的武器,不能更動其數值,所有EquipItemData集合應該都不能動其數值

	public S_HeroData()
	{
	}

	public override bool IsEmpty()
	{
		return (iHeroID <= 0);
	}

    public override int GetID()
    {
        return iHeroID;
    }

	/// <summary>
	/// An unknown role type logs a warning and returns before anything is written, so `PlayerGraph`
	/// is left unchanged.
	/// </summary>
	public void	GetPlayerGraph( S_PlayerGraph PlayerGraph )
	{
		switch( emPVPRoleType )
		{
		case ENUM_PVPRoleType.Null:
		case ENUM_PVPRoleType.RoleQuery:	PlayerGraph.emGameObjType = ENUM_ObjectType.Player;		  break;
		case ENUM_PVPRoleType.PVPDungeon:	PlayerGraph.emGameObjType = ENUM_ObjectType.PVPTargetHero;  break;
		default:
			UnityEngine.Debug.LogWarning( "GetPlayerGraph:無法針對[" + emPVPRoleType + "]設定ENUM_ObjectType類型" );
			return;
		}
		
		// The int cast truncates toward zero, so a `fMaxHP` of 1234.9 becomes 1234.
		PlayerGraph.iMaxHP		= (int)sRoleAttr.sFinial.fMaxHP;
		PlayerGraph.iMaxMP		= (int)sRoleAttr.sFinial.fMaxMP;
		PlayerGraph.dMoveSpeed	= sRoleAttr.sFinial.fMoveSpeed;
		
		PlayerGraph.sAvatar.iHeroID		= iHeroID;
		GetPlayerGraph_FromEquipItem( PlayerGraph );
    }

	public S_Hero_Tmp 	GetHeroTmp()
	{
		return GameDataDB.HeroDB.GetData( iHeroID );
	}

    /// <summary>
    /// Depends on `EquipItem` being filled by an earlier `GetEquipItem` call. If it is empty, only
    /// a warning is logged and the avatar item fields keep whatever they held.
    /// </summary>
    private void GetPlayerGraph_FromEquipItem( S_PlayerGraph PlayerGraph )
    {
        if (EquipItem == null || EquipItem.Count == 0)
        {
			UnityEngine.Debug.LogWarning( "GetPlayerGraph_FromEquipItem:目前沒有裝備資訊可以取得角色PlayerGraph");
            return;
		}
		
		GetAvatarIDFromEquipItem( ENUM_EquipPosition.CosHead, ENUM_EquipPosition.Head, ref PlayerGraph.sAvatar.iHeadItemDBID, ref PlayerGraph.sAvatar.iHeadEnchanceLv );
       	GetAvatarIDFromEquipItem( ENUM_EquipPosition.CosClothes, ENUM_EquipPosition.Clothes, ref PlayerGraph.sAvatar.iBodyItemDBID, ref PlayerGraph.sAvatar.iBodyEnchanceLv );
		S_ItemData ItemData = GetEquipItemData_ByHeroIDAndEquipPos( ENUM_EquipPosition.Weapon );
		if (ItemData != null)
			PlayerGraph.sAvatar.iWeaponItemDBID = ItemData.iItemDBFID;

		return;
    }
	
	/// <summary>
	/// Sources are tried in this order. First, a visible cosplay room's selected item, with the
	/// room's enhancement level. Next, the item-enhance screen's target, if it belongs in the
	/// costume position. Then the costume-slot item, when `UIRoleItemSelect` shows avatars. Last,
	/// the normal-slot item, with enhancement level 0. The `ref` outputs are written only when a
	/// source yields an item.
	/// </summary>
	private void GetAvatarIDFromEquipItem( ENUM_EquipPosition emCosEquipPosition, ENUM_EquipPosition emEquipPosition, ref int ItemDBID, ref int EnchangeLv )
	{
		S_ItemData ItemData = null;

        if (UI_CosplayRoom.Instance.IsVisible())
        {
            int iItemDBFID = -1;
            if( emCosEquipPosition == ENUM_EquipPosition.CosClothes )
				iItemDBFID = UI_CosplayRoom.Instance.GetItemDBFID_Clothes();
			else if (emCosEquipPosition == ENUM_EquipPosition.CosHead)
				iItemDBFID = UI_CosplayRoom.Instance.GetItemDBFID_Head();

			//腳色資料 裁縫店資料裡有dbf
			if (iItemDBFID < 0)
			{
				// Reached only when the room returned a negative ID, which means nothing is
				// selected. An ID of exactly 0 matches neither this branch nor the >0 branch, so
				// it falls through to the later sources.
				ItemData = GetEquipItemData_ByHeroIDAndEquipPos( emEquipPosition );
				if (ItemData != null)
				{
					ItemDBID		= ItemData.iItemDBFID;
					EnchangeLv		= 0;
					return;
				}
			}
			
			//裁縫店資料裡有dbf
			if( iItemDBFID > 0 )
			{
				ItemDBID		= iItemDBFID;
				EnchangeLv		= UI_CosplayRoom.Instance.GetEnchangeLv();
				return;
			}
        }
		
        //道具強化資料,裡面有dbf
        if( UI_ItemEnchance.Instance.IsVisible() )
        {
            S_ItemData EnchanceItemData = UI_ItemEnchance.Instance.GetTargetItem();
            if (EnchanceItemData != null)
            {
                S_Item_Tmp ItemTmp = EnchanceItemData.GetItemTmp();
                // The target item is compared against the costume position, not the normal
                // equipment position.
                if( ItemTmp != null && ItemTmp.GetEquipPosition() == emCosEquipPosition )
                {
					ItemDBID		= EnchanceItemData.iItemDBFID;
                    EnchangeLv      = EnchanceItemData.GetNowArmorEnchangeLv();
                    return;
                }
            }
        }

		if( UIRoleItemSelect.GetShowAvatar() )
		{
            ItemData = GetEquipItemData_ByHeroIDAndEquipPos(emCosEquipPosition);
			if (ItemData != null)
			{
				ItemDBID		= ItemData.iItemDBFID;
				EnchangeLv		= ItemData.GetNowArmorEnchangeLv();
			}
		}
		// `ItemData` is still null either because avatar display is off or because the costume
		// slot is empty. Either way the normal slot is used.
		if (ItemData == null)
		{
            ItemData = GetEquipItemData_ByHeroIDAndEquipPos(emEquipPosition);
			if (ItemData != null)
			{
				ItemDBID		= ItemData.iItemDBFID;
				EnchangeLv		= 0;
			}
		}
	}

    public S_ItemData GetEquipItemData_ByHeroIDAndEquipPos(ENUM_EquipPosition emEquipPos)
    {
		return RoleSystem.GetItemBodyData_ByHeroIDAndEquipPos( EquipItem, iHeroID, emEquipPos );
    }

    /// <summary>
    /// With `bForceUpdate` false, this returns the cached list and leaves the skill caches alone.
    /// Otherwise the caches are reset before the rebuild, so the skill getters recompute from the
    /// new weapon. An unknown role type returns null, and so does a null source list; in that case
    /// `EquipItem` has already been cleared.
    /// </summary>
    public List<S_ItemData> GetEquipItem( bool bForceUpdate = true )
    {
        if( !bForceUpdate )
            return EquipItem;
        
        if( WeaponSkillTmp != null )
            WeaponSkillTmp.Reset();
        if( WeaponSkill_NoMP_Tmp != null )
            WeaponSkill_NoMP_Tmp.Reset();
        WeaponSkill_Combo = null;
        WeaponItemData = null;

        switch( emPVPRoleType )
        {
		case ENUM_PVPRoleType.Null:			return GetEquipItem_FromPlayer();
		case ENUM_PVPRoleType.PVPDungeon:	return GetEquipItem_FromPVPTarget();
		case ENUM_PVPRoleType.RoleQuery:	return GetEquipItem_FromRoleQuery();
		default:
			UnityEngine.Debug.LogWarning( "GetEquipItem:沒有針對[" + emPVPRoleType + "]設計取得裝備的方式" ); 
			break;
		}
		return null;
    }
	
	/// <summary>
	/// Only the player source filters. It skips empty entries and items equipped on other heroes.
	/// If several weapons are found, the last one becomes `WeaponItemData`.
	/// </summary>
	private List<S_ItemData> GetEquipItem_FromPlayer()
	{
		EquipItem.Clear();
		List<S_ItemData> ItemDatas = Project1App.RoleSys().GetItemBodyDatas();
		foreach( S_ItemData Data in ItemDatas )
		{
			if( Data.IsEmpty() )
				continue;
			
			if( Data.iEquipHeroID != iHeroID )
				continue;

			EquipItem.Add( Data );
			S_Item_Tmp Tmp = Data.GetItemTmp();
			if( Tmp != null && Tmp.ItemType == ENUM_ItemType.Weapon )
				WeaponItemData = Data;
		}		
		return EquipItem;
	}
	
	private List<S_ItemData> GetEquipItem_FromPVPTarget()
	{
		EquipItem.Clear();
		List<S_ItemData> ItemDatas = Project1App.instance.DungeonSystem.GetPVPTargetHeroItemEquip_ByHeroID( iHeroID ) ;
		if( ItemDatas == null )
			return null;
		
		foreach( S_ItemData Data in ItemDatas )
		{
			EquipItem.Add( Data );
			S_Item_Tmp Tmp = Data.GetItemTmp();
			if( Tmp != null && Tmp.ItemType == ENUM_ItemType.Weapon )
				WeaponItemData = Data;
		}
		return EquipItem;
	}
	
	
	private List<S_ItemData> GetEquipItem_FromRoleQuery()
	{
		EquipItem.Clear();
		List<S_ItemData> ItemDatas = UI_PVPRoleView.Instance.GetEquiItem( iHeroID ) ;
		if( ItemDatas == null )
			return null;
		
		foreach( S_ItemData Data in ItemDatas )
		{
			EquipItem.Add( Data );
			S_Item_Tmp Tmp = Data.GetItemTmp();
			if( Tmp != null && Tmp.ItemType == ENUM_ItemType.Weapon )
				WeaponItemData = Data;
		}
		return EquipItem;
	}

    public S_ItemData GeWeaponItem()
    {
        return WeaponItemData;
    }

	/// <summary>
	/// The cached template is reused unless the call is forced or its skill type is Null. With no
	/// weapon, the existing object is returned rather than null. A cost of 0 or less is raised to
	/// 1.
	/// </summary>
	public S_WeaponSkill_Tmp GetWeaponSkillTmp( bool bForceUpdate = false, bool bWithCardEffect = true )
	{
		if( !bForceUpdate && WeaponSkillTmp != null && WeaponSkillTmp.emSkillType != ENUM_SkillType.Null )
			return WeaponSkillTmp;
		
		if( WeaponItemData == null )
		{
			return WeaponSkillTmp;
		}

        S_WeaponSkill_Tmp.GetWeaponSkillTmp_ByItemData(iLevel, WeaponItemData, bWithCardEffect, ref WeaponSkillTmp);

		if( WeaponSkillTmp.Cost <= 0 )
		{
			Debug.LogWarning( "GetWeaponSkillTmp:目前使用的法術MPCost<=0" );
			WeaponSkillTmp.Cost = 1;
		}
		return WeaponSkillTmp;
	}
	
	/// <summary>
	/// The weapon type picks a fixed template ID: light bow 51, heavy bow 52, light staff 53, heavy
	/// staff 54, and 0 for anything else. If there is no weapon or no item template, the main
	/// `WeaponSkillTmp` is returned instead. A failed lookup returns null. A successful lookup has
	/// its cost forced to 0.
	/// </summary>
	public S_WeaponSkill_Tmp GetWeaponSkill_NoMP_Tmp()
	{
		if( WeaponSkill_NoMP_Tmp != null && WeaponSkill_NoMP_Tmp.emSkillType != ENUM_SkillType.Null )
			return WeaponSkill_NoMP_Tmp;
		
		if( WeaponItemData == null )
		{
			Debug.LogWarning( "GetWeaponSkill_NoMP_Tmp:英雄角色身上並沒有裝備武器" );
			return WeaponSkillTmp;
		}

		S_Item_Tmp ItemTmp = WeaponItemData.GetItemTmp();
		if( ItemTmp == null )
		{
			Debug.LogWarning( "GetWeaponSkill_NoMP_Tmp:無法取得武器[" + WeaponItemData.iItemDBFID + "]的樣版" );
			return WeaponSkillTmp;
		}
		
		int SkillTmpID = 0;
		switch( ItemTmp.WeaponTmp.emWeaponType )
		{
		case ENUM_WeaponType.LightBow:		SkillTmpID = 51;		break;
		case ENUM_WeaponType.HeaveBow:		SkillTmpID = 52;		break;
		case ENUM_WeaponType.LightStaff:		SkillTmpID = 53;		break;
		case ENUM_WeaponType.HeaveStaff:		SkillTmpID = 54;		break;
		default:
			UnityEngine.Debug.LogWarning( "GetWeaponSkill_NoMP_Tmp:沒有指定[" + ItemTmp.WeaponTmp.emWeaponType + "]無MP時要使用的法術編號" );
			SkillTmpID = 0;
			break;
		}
		
		WeaponSkill_NoMP_Tmp = S_WeaponSkill_Tmp.GetDataWithLvMapping( SkillTmpID, iLevel, true );
		if( WeaponSkill_NoMP_Tmp == null )
		{
			Debug.LogWarning( "無法取得無MP時要使用的法術樣版[" + SkillTmpID + "]" );
			return null;
		}
		if( WeaponSkill_NoMP_Tmp.Cost > 0 )
		{
			Debug.LogWarning( "GetWeaponSkill_NoMP_Tmp:MP不足時所發出的法術,MP應該為0" );
			WeaponSkill_NoMP_Tmp.Cost = 0;
		}
		return WeaponSkill_NoMP_Tmp;
	}
	
	public S_WeaponSkill_Tmp GetWeaponComboSkillTmp()
	{
		if( WeaponSkill_Combo != null && WeaponSkill_Combo.emSkillType != ENUM_SkillType.Null )
			return WeaponSkill_Combo;
			
		if( WeaponItemData == null )
		{
			Debug.LogWarning( "GetWeaponComboSkillTmp:英雄角色身上並沒有裝備武器" );
			return WeaponSkill_Combo;
		}
		
		int NowComboSkillID = WeaponItemData.iStone[ GameDefine.WEAPON_STONE_COMBO_SKILLID ];
		if( NowComboSkillID <= 0 )
		{
			Debug.LogWarning( "GetWeaponComboSkillTmp:目前使用的武器上面沒有指定Combo法術" );
			return WeaponSkill_Combo;
		}
		// A null result is stored in the field, so the next call passes the cache check and tries
		// the lookup again.
		WeaponSkill_Combo = S_WeaponSkill_Tmp.GetDataWithLvMapping( NowComboSkillID, iLevel, true );
		if( WeaponSkill_Combo == null )
			Debug.LogWarning( "GetWeaponComboSkillTmp:無法取得Combo技[" + NowComboSkillID + "]的法術樣版" );
		return WeaponSkill_Combo;
	}
}
