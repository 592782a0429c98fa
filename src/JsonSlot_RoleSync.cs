/*
 * Applies server role-sync messages to the client and sends a few client requests back.
 * initServerHandler registers one callback per StoC payload class. Each callback casts the object
 * it receives, usually copies the fields into an S_ struct, and passes that to
 * Project1App.RoleSys(), the dungeon, cooldown or friend systems, or UI singletons. Several
 * payloads carry emRoleType, which sends the same data to the player's own role (Null), a PVP
 * dungeon target (PVPDungeon) or a role being viewed (RoleQuery). RoleSync_Done with Null sets the
 * role-sync-done flag, which the cold-down handler checks before it touches the lottery UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GameFramework;

public class JsonSlot_RoleSync : BaseHandler
{
	/// <summary> 建構式
	/// 
	/// </summary>
	/// <param name="gameApplication"></param>
	public JsonSlot_RoleSync(NetGameApplication gameApplication) : base(gameApplication) { }
	
	protected override void initServerHandler()
	{
		// The class named in each registration must match the cast in its callback, because the
		// callbacks use as, which gives null on a mismatch.
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_BaseRoleData, 					typeof(JSONPG_StoC_RoleSync_BaseRoleData),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_BaseRoleData));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_ItemData, 	                 typeof(JSONPG_StoC_RoleSync_ItemData),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_ItemData));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_BindOpenID, 					typeof(JSONPG_StoC_RoleSync_BindOpenID),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_BindOpenID));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_HP, 					            typeof(JSONPG_StoC_RoleSync_HP),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_HP));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_MP, 					            typeof(JSONPG_StoC_RoleSync_MP),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_MP));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_Lv, 					            typeof(JSONPG_StoC_RoleSync_Lv),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_Lv));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_CardData, 	                 typeof(JSONPG_StoC_RoleSync_CardData),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_CardData));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_PlayerAvatar, 	             typeof(JSONPG_StoC_RoleSync_PlayerAvatar),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_PlayerAvatar));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_DungeonData, 					typeof(JSONPG_StoC_RoleSync_DungeonData),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_DungeonData));		
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_Value, 	                                 typeof(JSONPG_StoC_RoleSync_Value),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_Value));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_ItemBuff, 	                 typeof(JSONPG_StoC_RoleSync_ItemBuff),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_ItemBuff));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_StoreBuy, 	                 typeof(JSONPG_StoC_RoleSync_StoreBuy),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_StoreBuy));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_DropWeaponCard, 	             typeof(JSONPG_StoC_RoleSync_DropWeaponCard),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_DropWeaponCard));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_CoolDown, 	                 typeof(JSONPG_StoC_RoleSync_CoolDown),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_CoolDown));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_ClientSetting, 	             typeof(JSONPG_StoC_RoleSync_ClientSetting),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_ClientSetting));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_Hero, 	                         typeof(JSONPG_StoC_RoleSync_Hero),		new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_Hero));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_Hero_Value, 	                 typeof(JSONPG_StoC_RoleSync_Hero_Value),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_Hero_Value));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_Pet, 	                             typeof(JSONPG_StoC_RoleSync_Pet),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_Pet));		
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_RewardData, 	                 typeof(JSONPG_StoC_RoleSync_RewardData),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_RewardData));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_AddHP, 	                         typeof(JSONPG_StoC_RoleSync_AddHP),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_AddHP));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_AddMP, 	                         typeof(JSONPG_StoC_RoleSync_AddMP),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_AddMP));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSyncWeaponCardBook,                typeof(JSONPG_StoC_RoleSyncWeaponCardBook),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSyncWeaponCardBook));		
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSyncWeaponCardBookFlag,            typeof(JSONPG_StoC_RoleSyncWeaponCardBookFlag),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSyncWeaponCardBookFlag));		
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSyncPetBook,                typeof(JSONPG_StoC_RoleSyncPetBook),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSyncPetBook));		
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSyncPetBookFlag,            typeof(JSONPG_StoC_RoleSyncPetBookFlag),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSyncPetBookFlag));		
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSyncGameRefreshEvent,       typeof(JSONPG_StoC_RoleSyncGameRefreshEvent),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSyncGameRefreshEvent));		
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSyncColdDown, 	                     typeof(JSONPG_StoC_RoleSyncColdDown),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSyncColdDown));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSyncPetTraining, 	                 typeof(JSONPG_StoC_RoleSyncPetTraining),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSyncPetTraining));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSyncPetPVP, 	                     typeof(JSONPG_StoC_RoleSyncPetPVP),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSyncPetPVP));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_APCountdown, 	                 typeof(JSONPG_StoC_RoleSync_APCountdown),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_APCountdown));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_GMCommand, 	                     typeof(JSONPG_StoC_GMCommand),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_GMCommand));
		registerServerListener(PacketID.ENUM_JSONPG_StoC_RoleSync_Done, 	                     typeof(JSONPG_StoC_RoleSync_Done),	new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_RoleSync_Done));
	}
    private void _JSONPG_StoC_RoleSync_BaseRoleData(object data)
    {
		// Every field except PKID is copied into a new S_BaseRoleData. UpdateRoleBasicData then
		// receives the full set in one call.
		JSONPG_StoC_RoleSync_BaseRoleData des = data as JSONPG_StoC_RoleSync_BaseRoleData;
		
		S_BaseRoleData Src = new S_BaseRoleData();
		Src.RoleName = des.RoleName;
		Src.NowSelectedHeroID = des.NowSelectedHeroID;
		Src.AP = des.AP;
		Src.SP = des.SP;
		Src.MaxItemBody = des.MaxItemBody;
		Src.MaxWeaponCard = des.MaxWeaponCard;
		Src.MaxPet = des.MaxPet;
		Src.BodyMoney = des.BodyMoney;
		Src.ItemMallMoneyGift = des.ItemMallMoneyGift;
		Src.ItemMallMoney = des.ItemMallMoney;
		Src.ItemMallMoneySum = des.ItemMallMoneySum;
		Src.VIPLevel = des.VIPLevel;
        Src.GMVIPLevel = des.GMVIPLevel;
		Src.PVPScore = des.PVPScore;
		Src.Fame = des.Fame;
        Src.PVPPetPos = des.PVPPetPos;

		Project1App.RoleSys().UpdateRoleBasicData(Src);
    }
    private void _JSONPG_StoC_RoleSync_ItemData(object data)
    {
		JSONPG_StoC_RoleSync_ItemData json = data as JSONPG_StoC_RoleSync_ItemData;

		// DateTime.Parse throws on an empty string. An empty card creation time is therefore
		// replaced with a fixed default date string before the constructors below parse it.
		if(json.C0_iCreateTime.Length==0){
			json.C0_iCreateTime="1900/01/01";
		}
		if(json.C1_iCreateTime.Length==0){
			json.C1_iCreateTime="1900/01/01";
		}
		if(json.C2_iCreateTime.Length==0){
			json.C2_iCreateTime="1900/01/01";
		}
		// The item's bag position is used both as the item's own position and as the last argument
		// of all three cards.
		int 卡片_道具包位置			= json.ItemPos; 
		List<S_CardData> 卡片資料清單	= new List<S_CardData>();
		S_CardData 卡片資料			= null;
		// The arguments are: ENUM_CardType.Null as the bag type, slot index 0, and finally the
		// item position. For example, with ItemPos 5 the three cards are built with slots 0, 1 and
		// 2, each ending in 5.
		卡片資料 = new S_CardData(ENUM_CardType.Null,0,(ENUM_CardType)json.C0_emCardType, json.C0_iCardDBFID, json.C0_iSerial,System.DateTime.Parse(json.C0_iCreateTime), json.C0_iLv, json.C0_iExp, json.C0_iRAPID1, json.C0_iRAPID2,卡片_道具包位置);
		卡片資料清單.Add(卡片資料);
		
		卡片資料 = new S_CardData(ENUM_CardType.Null,1, (ENUM_CardType)json.C1_emCardType, json.C1_iCardDBFID, json.C1_iSerial,System.DateTime.Parse(json.C1_iCreateTime), json.C1_iLv, json.C1_iExp, json.C1_iRAPID1, json.C1_iRAPID2,卡片_道具包位置);
		卡片資料清單.Add(卡片資料);
		
		卡片資料 = new S_CardData(ENUM_CardType.Null,2, (ENUM_CardType)json.C2_emCardType, json.C2_iCardDBFID, json.C2_iSerial,System.DateTime.Parse(json.C2_iCreateTime), json.C2_iLv, json.C2_iExp, json.C2_iRAPID1, json.C2_iRAPID2,卡片_道具包位置);
		卡片資料清單.Add(卡片資料);

		
		DateTime 時間;
		時間 = System.DateTime.Parse(json.iCreateTime);
			
		// The card list is handed to the item here, so the list holds all three slots even when a
		// slot's fields are zero.
		S_ItemData 道具資料 = new S_ItemData(卡片_道具包位置, (ENUM_ItemBagType)json.emType, json.iCoolDown, json.iCount, json.iDurable, json.iLv, json.iEquipHeroID, json.iItemDBFID, json.szName, 時間, json.iStone, 卡片資料清單);

		ENUM_ItemBagType 道具分類 = (ENUM_ItemBagType)json.emType;
		// Body items go to the player's role system. DungeonReward items go to the dungeon reward
		// UI, PVPTarget items to the dungeon system, and OtherRoleEquip items to the role-view UI.
		// Any other bag type is only logged, and the item is dropped.
		switch(道具分類){
		case ENUM_ItemBagType.Body:
			// For example, NewItem 0 passes false, while 1 or any other nonzero value passes true.
			Project1App.RoleSys().SyncItemData(道具資料, (json.NewItem==0)?false:true);
			break;
		case ENUM_ItemBagType.DungeonReward:
			UI_DungeonReward.Instance.SetDungeonReward_Item(道具資料);
			break;
		case ENUM_ItemBagType.PVPTarget:
			Project1App.instance.DungeonSystem.SyncPVPTargetItemEquip(道具資料);
			break;
		case ENUM_ItemBagType.OtherRoleEquip:
			UI_PVPRoleView.Instance.SyncItemData(道具資料);
			break;
		default:
			UnityEngine.Debug.LogWarning("沒有處理此道具分類["+道具分類+"]");
			break;
		}
    }

    /// <summary> 綁定OpenID
	/// 
	/// </summary>
	/// <param name="data"></param>
    private void _JSONPG_StoC_RoleSync_BindOpenID(object data)
    {
		JSONPG_StoC_RoleSync_BindOpenID json = data as JSONPG_StoC_RoleSync_BindOpenID;
		
		// The string is passed to the role system unchanged.
		Project1App.RoleSys().SyncBindOpenID(json.BindOpenID);
    }
    private void _JSONPG_StoC_RoleSync_HP(object data)
    {
		JSONPG_StoC_RoleSync_HP json = data as JSONPG_StoC_RoleSync_HP;
		// The single line below is the body of this if. HP for any object other than the player's
		// own is ignored.
		if(json.GameObjID == Project1App.RoleSys().GetPlayerGameObjID())
		Project1App.RoleSys().SyncHP(json.HP);
    }
    private void _JSONPG_StoC_RoleSync_MP(object data)
    {
		JSONPG_StoC_RoleSync_MP json = data as JSONPG_StoC_RoleSync_MP;
		// As with HP, MP only applies when the object is the player's own.
		if(json.GameObjID == Project1App.RoleSys().GetPlayerGameObjID())
		Project1App.RoleSys().SyncMP(json.MP);
    }
    private void _JSONPG_StoC_RoleSync_Lv(object data)
    {
		JSONPG_StoC_RoleSync_Lv json = data as JSONPG_StoC_RoleSync_Lv;
		// The level is synced, and the level-up effect played, only for the player's own object.
		if(json.GameObjID == Project1App.RoleSys().GetPlayerGameObjID())
		{
			Project1App.RoleSys().SyncLv(json.Lv);
			
			GameObjectSprite 角色遊戲物件 = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(json.GameObjID);
			// If the object has no sprite, only the effect is skipped. The level is already synced
			// by then.
			if(角色遊戲物件 != null)
			{
				角色遊戲物件.PlayLevelUpEffect();
			}				
		}
		
		// This block is outside the player check, so while ClientMagicSys is enabled it receives
		// level changes for every GameObjID.
		if(Project1App.instance.ClientMagicSys.GetEnable())
		{
			Project1App.instance.ClientMagicSys.UpdateRoleData_Lv(json.GameObjID, json.Lv);
		}
    }
	private void _JSONPG_StoC_RoleSync_AddHP(object data)
	{
		JSONPG_StoC_RoleSync_AddHP json = data as JSONPG_StoC_RoleSync_AddHP;
		if(json.GameObjID != Project1App.RoleSys().GetPlayerGameObjID()) { return; }
	}
	private void _JSONPG_StoC_RoleSync_AddMP(object data)
	{
		JSONPG_StoC_RoleSync_AddMP json = data as JSONPG_StoC_RoleSync_AddMP;
		if(json.GameObjID != Project1App.RoleSys().GetPlayerGameObjID()) { return; }
	}
	private void _JSONPG_StoC_RoleSync_CardData(object data)
	{
		// Unlike item cards, a standalone card gets its bag type from emBagType and uses -1 as its
		// final position argument.
		JSONPG_StoC_RoleSync_CardData json = data as JSONPG_StoC_RoleSync_CardData;
		// Empty text is replaced with the same default date used for item cards, so DateTime.Parse
		// has a value it can read.
		if(json.iCreateTime.Length==0){
			json.iCreateTime="1900/01/01";
		}
		S_CardData 卡片資料 = new S_CardData((ENUM_CardType)json.emBagType, json.CardPos, (ENUM_CardType)json.emCardType,
                                                json.iCardDBFID, json.iSerial, System.DateTime.Parse(json.iCreateTime), 
                                                json.iLv, json.iExp, json.iRoleAttrPlusID1,
                                                json.iRoleAttrPlusID2,-1);

		ENUM_CardType 卡片道具分類 = (ENUM_CardType)json.emBagType;
		// Only WeaponCard is stored, with NewCard 0 as false and any other value as true. Cards of
		// other bag types are built and then discarded.
		switch(卡片道具分類){
		case ENUM_CardType.NormalCard:
			break;
		case ENUM_CardType.WeaponCard:
			Project1App.RoleSys().SyncCardData(卡片資料, (json.NewCard==0)?false:true);
			break;
		case ENUM_CardType.StyleCard:
			break;
		default:
			break;
		}
	}
    private void _JSONPG_StoC_RoleSync_PlayerAvatar(object data)
    {
		// The payload is not read. Each time this message arrives, a warning is logged.
		UnityEngine.Debug.LogWarning("Client不用再收到PlayerAvatar的封包");
	}

    private void _JSONPG_StoC_RoleSync_DungeonData(object data)
    {
		JSONPG_StoC_RoleSync_DungeonData json = data as JSONPG_StoC_RoleSync_DungeonData;

		// The six values are passed on in the order they are declared, and nothing is checked
		// here.
		Project1App.RoleSys().SyncDungeonData(json.iD, json.iC, json.iS, json.iR, json.iF, json.iT);
    }
    private void _JSONPG_StoC_RoleSync_Value(object data)
    {
		JSONPG_StoC_RoleSync_Value json = data as JSONPG_StoC_RoleSync_Value;
		
		// Types that have an empty case, and types with no case at all, are dropped without a
		// warning.
		switch(json.emType){
		case ENUM_RoleSyncType.NowSelectedHeroID:
			// Unlike the other cases, this setter is given a second argument, true.
			Project1App.RoleSys().SetNowUsedHeroID(json.IntValue, true);
			break;
		case ENUM_RoleSyncType.AP:
			Project1App.RoleSys().SyncAP(json.IntValue);
			break;
		case ENUM_RoleSyncType.Exp:
			Project1App.RoleSys().SyncExp(json.IntValue);
			break;
		case ENUM_RoleSyncType.BodyMoney:
			Project1App.RoleSys().SyncBodyMoney(json.IntValue);
			break;
		case ENUM_RoleSyncType.PVPPetPos:
			Project1App.RoleSys().SyncPVPPetPos(json.IntValue);
			break;
		case ENUM_RoleSyncType.Fame:
			Project1App.RoleSys().SyncFame(json.IntValue);
			break;
		case ENUM_RoleSyncType.SP:
			Project1App.RoleSys().SyncSP(json.IntValue);
			break;
		case ENUM_RoleSyncType.ItemMallMoney:
			Project1App.RoleSys().SyncItemMallMoney(json.IntValue);
			break;
		case ENUM_RoleSyncType.ItemMallMoneyGift:
			Project1App.RoleSys().SyncItemMallMoneyGift(json.IntValue);
			break;
		case ENUM_RoleSyncType.ItemMallMoneySum:
			Project1App.RoleSys().SyncItemMallMoneySum(json.IntValue);
			break;
		case ENUM_RoleSyncType.MaxItemBody:
			Project1App.RoleSys().SyncMaxItemBody(json.IntValue);
			break;
		case ENUM_RoleSyncType.MaxItemBank:
			break;
		case ENUM_RoleSyncType.VIPLevel:
			Project1App.RoleSys().SyncVIPLv(json.IntValue);
			break;
        case ENUM_RoleSyncType.MaxWeaponCard:
            Project1App.RoleSys().SyncMaxWeaponCard(json.IntValue);
			break;
		case ENUM_RoleSyncType.PVPChallengeCount:
			break;
		case ENUM_RoleSyncType.PVPRefreshCount:
			break;
		case ENUM_RoleSyncType.PVPScore:
			Project1App.RoleSys().SyncPVPScore(json.IntValue);
			break;
		case ENUM_RoleSyncType.DailyQuestCount:
			break;
		case ENUM_RoleSyncType.DailyQuestID:
			break;
		case ENUM_RoleSyncType.DoubleQuestCount:
			break;
		case ENUM_RoleSyncType.DoubleQuestID:
			break;
		case ENUM_RoleSyncType.MaxPet:
			Project1App.RoleSys().SyncMaxPet(json.IntValue);
			break;
        case ENUM_RoleSyncType.GMVIPLevel:
            Project1App.RoleSys().SyncGMVIPLv(json.IntValue);
            break;
		}
    }
    private void _JSONPG_StoC_RoleSync_ItemBuff(object data)
    {
		JSONPG_StoC_RoleSync_ItemBuff json = data as JSONPG_StoC_RoleSync_ItemBuff;
		
		// iBuffID is stored under the name BuffDBFID, and iCount as Count.
		S_ItemBuff Src = new S_ItemBuff();
		Src.Pos = json.iPos;
		Src.BuffDBFID = json.iBuffID;
		Src.Count = json.iCount;
		Project1App.RoleSys().SyncItemBuff(Src);
    }
    private void _JSONPG_StoC_RoleSync_StoreBuy(object data)
    {
		JSONPG_StoC_RoleSync_StoreBuy json = data as JSONPG_StoC_RoleSync_StoreBuy;
		
		// The store position, store ID and remaining count are copied one-to-one.
		S_StoreBuy Src = new S_StoreBuy();
		Src.Pos = json.iPos;
		Src.StoreID = json.iStoreID;
		Src.Count = json.iCount;
		Project1App.RoleSys().SyncStoreBuy(Src);
    }
	private void _JSONPG_StoC_RoleSync_DropWeaponCard(object data)
	{
		JSONPG_StoC_RoleSync_DropWeaponCard json = data as JSONPG_StoC_RoleSync_DropWeaponCard;

		// Pos, Type and Count are copied directly into S_DropWeaponCard.
		S_DropWeaponCard 掉落卡片 = new S_DropWeaponCard();
		掉落卡片.Pos = json.Pos;
		掉落卡片.Type = json.Type;
		掉落卡片.Count = json.Count;
		Project1App.RoleSys().SyncDropWeaponCard(掉落卡片);
	}

    private void _JSONPG_StoC_RoleSync_CoolDown(object data)
	{
		JSONPG_StoC_RoleSync_CoolDown json = data as JSONPG_StoC_RoleSync_CoolDown;
		// This update skips the role system and goes straight to the cooldown system.
		Project1App.instance.CoolDownSys.SetCoolDown(json.Pos, json.CoolDown);
	}
	private void _JSONPG_StoC_RoleSync_ClientSetting(object data)
	{
		JSONPG_StoC_RoleSync_ClientSetting json = data as JSONPG_StoC_RoleSync_ClientSetting;
		// The array reference is passed on as received.
		Project1App.RoleSys().SyncClientSetting(json.ClientSetting);
	}
	private void _JSONPG_StoC_RoleSync_Hero(object data)
	{
		JSONPG_StoC_RoleSync_Hero json = data as JSONPG_StoC_RoleSync_Hero;

		// emRoleType is also stored in S_HeroData as emPVPRoleType before the routing below.
		S_HeroData HeroData = new S_HeroData();
		HeroData.iHeroID = json.iHeroID;
		HeroData.iExp = json.iExp;
		HeroData.iLevel = json.iLevel;
		HeroData.iHP = json.iHP;
		HeroData.iMP = json.iMP;
		HeroData.iPVPGameObjID = json.iPVPGameObjID;
		HeroData.emPVPRoleType = json.emRoleType;

		// PVP roles outside Null, PVPDungeon and RoleQuery are logged, and the hero is not stored.
		switch(json.emRoleType)
		{
		case ENUM_PVPRoleType.Null:
			Project1App.RoleSys().SyncHeroData(HeroData);
			break;

		case ENUM_PVPRoleType.PVPDungeon:
			Project1App.instance.DungeonSystem.SyncPVPTargetHero(HeroData);
			break;

		case ENUM_PVPRoleType.RoleQuery:
			UI_PVPRoleView.Instance.SyncHeroData(HeroData);
			break;

		default:
			UnityEngine.Debug.LogWarning("_JSONPG_StoC_RoleSync_Hero:沒有針對["+json.emRoleType+"]設定同步的方式");			
			break;
		}
	}
	private void _JSONPG_StoC_RoleSync_Hero_Value(object data)
	{
		JSONPG_StoC_RoleSync_Hero_Value json = data as JSONPG_StoC_RoleSync_Hero_Value;
		
		// GetHeroData returns an object that already exists, and the cases below change it in
		// place rather than replacing it.
		S_HeroData HeroData = Project1App.RoleSys().GetHeroData(json.HeroID);
		// An unknown HeroID logs the sync type, value and ID, and then stops without changing
		// anything.
		if(HeroData == null)
		{
			UnityEngine.Debug.LogWarning("同步歷代角色的數值時emType["+json.emHeroSyncType
				+"] Value["+json.IntValue+"],無法取得歷代角色HeroID["+json.HeroID+"]");
			return;
		}
		switch(json.emHeroSyncType)
		{
		case ENUM_HeroSyncType.Lv:
			// The level is set first, so that CalHeroAttr and GetHero_MaxLv below both see the new
			// value.
			HeroData.iLevel = json.IntValue;

			Project1App.RoleSys().CalHeroAttr(json.HeroID);
			
			//如果歷代等級改變影響到玩家,聊天室的對象裡的歷代也要更新
            Project1App.instance.FriendSys.QueryRolePVPData_ForMainPlayer();
			
			//記錄最高等級,與所選歷代無關
			GameLog.SetAccountLevel(Project1App.RoleSys().GetHero_MaxLv());
			break;
		case ENUM_HeroSyncType.Exp:
			// Exp is stored without recalculating attributes. The State type changes nothing.
			HeroData.iExp = json.IntValue;
			break;
		case ENUM_HeroSyncType.State:
			break;
		}
	}
	private void _JSONPG_StoC_RoleSync_Pet(object data)
	{
		JSONPG_StoC_RoleSync_Pet json = data as JSONPG_StoC_RoleSync_Pet;

		bool 判斷有升等 = false;
		S_PetData 升等前的寵物資料 = null;
		// For the player's own pets, the record stored at this position is read before SyncPetData
		// below runs. This lets the level-up check compare against values that are still the old
		// ones.
		if(json.emRoleType == ENUM_PVPRoleType.Null)
		{
			int 升等前的寵物等級 = 0;
			升等前的寵物資料 = Project1App.RoleSys().m_PlayerRoleData.PetData.GetData_ByPos(json.PetPos);
			if(升等前的寵物資料 != null)
			{
				升等前的寵物等級 = 升等前的寵物資料.iExpLv;
				// CheckPetLevelUp compares the stored record with the incoming iExpLv, and its
				// result decides whether the popup below is queued.
				判斷有升等 = Project1App.RoleSys().CheckPetLevelUp(升等前的寵物資料, json.iExpLv);
			}
		}
		
		S_PetData petData = new S_PetData();
		petData.iPos = json.PetPos;
		petData.iPetID = json.iPetID;
		petData.iExp = json.iExp;
		petData.bLocked = json.bLocked;
		petData.iExpLv = json.iExpLv;
		petData.iStoneExp = json.iStoneExp;
		// iStoneExpLv is stored under the name iStoneLv.
		petData.iStoneLv = json.iStoneExpLv;
		petData.iUsedHeroID = json.iUsedHeroID;
		petData.iRefreshAttrCount = json.iRefreshAttrCount;
		petData.iEvolutionCount = json.iEvolutionCount;	
		petData.emPetTrainingState = (ENUM_PetTrainingState)json.emPetTrainingState;

		petData.iAttrBaseValue = json.iAttrBaseValue;	
		petData.iAttack_Sum = json.iAttack_Sum;
 		petData.iAttack_Last = json.iAttack_Last;	
		petData.iFocus_Sum = json.iFocus_Sum;	
 		petData.iFocus_Last = json.iFocus_Last;
		petData.iExplosive_Sum = json.iExplosive_Sum;
 		petData.iExplosive_Last = json.iExplosive_Last;
		petData.iMaxAP_Sum = json.iMaxAP_Sum;
		petData.iDefine_Sum = json.iDefine_Sum;
		petData.iAgility_Sum = json.iAgility_Sum;
		petData.iStamina_Sum = json.iStamina_Sum;
		// The array is assigned, not copied, so json and petData share the same array.
		petData.ElementValue = json.ElementValue;
		
		//寵物的戰鬥資料
		petData.iPVPGameObjID = json.iPVPGameObjID;
               
		// RoleQuery pets go to two views, the role view and the PVP pet team.
		switch(json.emRoleType)
		{
		case ENUM_PVPRoleType.Null:
			Project1App.RoleSys().SyncPetData(petData);
			break;

		case ENUM_PVPRoleType.PVPDungeon:
			Project1App.instance.DungeonSystem.SyncPVPTargetPet(petData);
			break;

		case ENUM_PVPRoleType.RoleQuery:
			UI_PVPRoleView.Instance.SyncPetData(petData);
			UI_PVPPetTeam.Instance.SyncPetData(petData);
			break;

		default:
			UnityEngine.Debug.LogWarning("_JSONPG_StoC_RoleSync_Pet:沒有針對["+json.emRoleType+"]設定同步的方式");
			break;
		}

		// The level-up popup is shown only for the player's own pets. If the pet pickup window is
		// open, it is hidden and the next level-up is shown for the PetPickup function.
		if(json.emRoleType == ENUM_PVPRoleType.Null)
		{
			if(判斷有升等 && 升等前的寵物資料 != null)
			{
				UI_PetLevelUpInfo.Instance.AddLevelUpPetData(petData, 升等前的寵物資料);
				if(UI_PetPickup.Instance.IsVisible())
				{
					UI_PetPickup.Instance.Hide();
					UI_PetLevelUpInfo.Instance.Show_NextLevelUp(ENUM_Function.PetPickup, false);
				}
			}
		}
	}
	private void _JSONPG_StoC_RoleSync_RewardData(object data)
	{
		JSONPG_StoC_RoleSync_RewardData json = data as JSONPG_StoC_RoleSync_RewardData;

		S_RewardData sRewardData = new S_RewardData();
		sRewardData.Pos = json.Pos;
		sRewardData.emRewardType = (ENUM_RewardType)json.Type;
		sRewardData.GiftBoxID = json.GiftBoxID;
		sRewardData.Name = json.Name;
		sRewardData.AddTime = json.AddTime;
		// When AddTime is empty, AddDate keeps its default and parsing empty text is avoided.
		// AddTime itself is still stored as a string.
		if(json.AddTime != string.Empty)
		{
			sRewardData.AddDate = DateTime.Parse(json.AddTime);
		}
		
		// The position is passed separately and also stored inside the struct.
		Project1App.RoleSys().SyncRewardData(json.Pos, sRewardData);
	}
	private void _JSONPG_StoC_RoleSyncWeaponCardBook(object data)
	{
		JSONPG_StoC_RoleSyncWeaponCardBook json = data as JSONPG_StoC_RoleSyncWeaponCardBook;
		// The whole collection array is passed on by reference.
		Project1App.RoleSys().SyncWeaponCardBook(json.WeaponCardBook);
	}
	private void _JSONPG_StoC_RoleSyncWeaponCardBookFlag(object data)
	{
		JSONPG_StoC_RoleSyncWeaponCardBookFlag json = data as JSONPG_StoC_RoleSyncWeaponCardBookFlag;
		// One flag is updated by its ID, separately from the full array sent by the message above.
		Project1App.RoleSys().SyncWeaponCardBookFlag(json.FlagID, json.Value);
	}
	private void _JSONPG_StoC_RoleSyncPetBook(object data)
	{
		JSONPG_StoC_RoleSyncPetBook json = data as JSONPG_StoC_RoleSyncPetBook;
		Project1App.RoleSys().SyncPetBook(json.PetBook);
	}
	private void _JSONPG_StoC_RoleSyncPetBookFlag(object data)
	{
		JSONPG_StoC_RoleSyncPetBookFlag json = data as JSONPG_StoC_RoleSyncPetBookFlag;
		Project1App.RoleSys().SyncPetBookFlag(json.FlagID, json.Value);
	}
	private void _JSONPG_StoC_RoleSyncGameRefreshEvent(object data)
	{
		JSONPG_StoC_RoleSyncGameRefreshEvent json = data as JSONPG_StoC_RoleSyncGameRefreshEvent;

		S_GameRefreshEvent GameRefreshEvent = new S_GameRefreshEvent();
		GameRefreshEvent.Pos = json.Pos;
		// The int codes are cast to enums with no range check.
		GameRefreshEvent.emType = (ENUM_GameRefreshEvent)json.emType;
		GameRefreshEvent.ParamID = json.ParamID;
		GameRefreshEvent.ParamCount = json.ParamCount;
		
		Project1App.RoleSys().SyncGameRefreshEvent(GameRefreshEvent);
	}
	private void _JSONPG_StoC_RoleSyncColdDown(object data)
	{
		JSONPG_StoC_RoleSyncColdDown json = data as JSONPG_StoC_RoleSyncColdDown;

		S_ColdDown ColdDown = new S_ColdDown();
		ColdDown.Pos = json.Pos;
		ColdDown.emType = (ENUM_ColdDownType)json.emType;		
		ColdDown.DeadlineTime = json.DeadlineTime;
		ColdDown.ParamID = json.ParamID;

		// The cold-down is always stored. The lottery UI is reset only once the role-sync-done
		// flag is set, so messages during the initial sync leave that UI alone.
		Project1App.RoleSys().SyncColdDown(ColdDown);

		if(Project1App.RoleSys().GetRoleSyncDone())
		{
			UI_LottoSelectCount.Instance.ResetColdDownData(ColdDown.emType);
		}
	}
	private void _JSONPG_StoC_RoleSyncPetTraining(object data)
	{
		JSONPG_StoC_RoleSyncPetTraining json = data as JSONPG_StoC_RoleSyncPetTraining;

		S_PetTraining sPetTraining = new S_PetTraining();
		sPetTraining.Pos = json.Pos;
		sPetTraining.Type = (ENUM_PetTrainingType)json.Type;
		sPetTraining.State = (ENUM_PetTrainingState)json.State;
		sPetTraining.GiftBoxID = json.GiftBoxID;
		sPetTraining.RefreshCount = json.RefreshCount;
		sPetTraining.PetPos = json.PetPos;
		// FinishTime arrives as an int, and cUIColdDownTimerLab.GetDateTime_ByAddSecond turns it
		// into the value that is stored.
		sPetTraining.FinishTime = cUIColdDownTimerLab.GetDateTime_ByAddSecond(json.FinishTime);
		
		Project1App.RoleSys().SyncPetTraining(sPetTraining);
	}
	private void _JSONPG_StoC_RoleSyncPetPVP(object data)
	{
		JSONPG_StoC_RoleSyncPetPVP json = data as JSONPG_StoC_RoleSyncPetPVP;

		//PVP的角色卡資訊
		S_PetPVPData sPetPVPData = new S_PetPVPData();
		// emRoleType is used only for routing and is not copied into S_PetPVPData.
		sPetPVPData.Pos = json.Pos;
		sPetPVPData.emTeamType = json.emTeamType;
		sPetPVPData.PetPos = json.PetPos;

		switch(json.emRoleType)
		{
		case ENUM_PVPRoleType.Null:
			Project1App.RoleSys().SyncPetPVPData(sPetPVPData);
			break;

		case ENUM_PVPRoleType.PVPDungeon:
			Project1App.instance.DungeonSystem.SyncPVPTargetPetPVPData(sPetPVPData);
			break;

		case ENUM_PVPRoleType.RoleQuery:
			UI_PVPPetTeam.Instance.SyncPetPVPData(sPetPVPData);
			break;

		default:
			UnityEngine.Debug.LogWarning("_JSONPG_StoC_RoleSyncPetPVP:沒有針對["+json.emRoleType+"]設定同步的方式");
			break;
		}
	}
	private void _JSONPG_StoC_RoleSync_APCountdown(object data)
	{
		JSONPG_StoC_RoleSync_APCountdown json = data as JSONPG_StoC_RoleSync_APCountdown;
		// The same number of seconds goes to both the title bar and the local-notification data.
		UI_TitleBar.Instance.SetApCountDown(json.CountdownSecs);
		Project1App.instance.LocalNotificationSys.localNotificationData.SetAPColdDown(json.CountdownSecs);
	}

	private void _JSONPG_StoC_GMCommand(object data)
	{
		JSONPG_StoC_GMCommand json = data as JSONPG_StoC_GMCommand;
		// The GM tool is initialized on the first command that arrives, before it is given the
		// command.
		if(!UI_GMTool.Instance.IsInitialize())
		{
			UI_GMTool.Instance.Initialize();
		}
		UI_GMTool.Instance.SyncServerGMCommand(json.GMCommand);
	}
	private void _JSONPG_StoC_RoleSync_Done(object data)
	{
		JSONPG_StoC_RoleSync_Done json = data as JSONPG_StoC_RoleSync_Done;

		switch(json.emRoleType)
		{
		case ENUM_PVPRoleType.Null:
			// The flag is set before the login setting is saved. From then on, later cold-down
			// messages also reset the lottery UI.
			Project1App.RoleSys().SetRoleSyncDone(true);
			UI_ILogin.Instance.SaveLoginSetting();			
			break;

		case ENUM_PVPRoleType.RoleQuery:
			
			if(UI_PVPRoleView.Instance.IsVisible())
			{
				UI_PVPRoleView.Instance.SyncRoleDataFinish();
			}

			// The pet team is finished when it is visible or when IsOKDoPVPPetEnter returns true.
			// For example, a visible team with the check false resets (true). If the check is
			// true, it does not reset (false), whether or not the team is visible.
			if(UI_PVPPetTeam.Instance.IsVisible() || UI_PVPTargetPet.Instance.IsOKDoPVPPetEnter())
			{
				bool bIsReset = true;
				if(UI_PVPTargetPet.Instance.IsOKDoPVPPetEnter())
				{
					bIsReset = false;
				}
				UI_PVPPetTeam.Instance.SyncRoleDataFinish(bIsReset);
				UI_PVPTargetPet.Instance.CheckDoPVPPetEnter();
			}
			break;

		// PVPDungeon has no case here, so its Done message is only logged.
		default:
			UnityEngine.Debug.LogWarning("_JSONPG_StoC_RoleSync_Done:沒有針對["+json.emRoleType+"]設定同步的方式");
			break;
		}
	}

	/// <summary>
	/// Changes one setting slot. The full settings array comes back through RoleSync_ClientSetting.
	/// </summary>
	public static void SendUpdateClientSetting(int Pos, int Value)
	{
		VeldavelServerService.send(new JSONPG_CtoS_ClientUpdateSetting()
		{
			Pos = Pos,
			Value = Value
		});		
	}
	/// <summary>
	/// Sends the channel number as given.
	/// </summary>
	public static void SendUpdateClientChannelNo(int ChannelNo)
	{
		VeldavelServerService.send(new JSONPG_CtoS_ClientUpdateChannelNo()
		{
			ChannelNo = ChannelNo
		});		
	}
	/// <summary> 向GameServer要求角色資料
	/// 
	/// </summary>
	/// <param name="GameObjID"></param>
	public static void SendQueryRoleInfo(int GameObjID)
	{
		// Asks for the data of the role with this GameObjID.
		VeldavelServerService.send(new JSONPG_CtoS_QueryRoleInfo()
			{
				GameObjID = GameObjID
			});		
	}
	/// <summary>
	/// Sends the event ID.
	/// </summary>
	public static void GetGameRefreshEvent(int GameRefreshEventID)
	{
		VeldavelServerService.send(new JSONPG_CtoS_GetGameRefreshEvent()
			{
				GameRefreshEventID = GameRefreshEventID
			});		
	}
	/// <summary>
	/// Sends the hero ID the client chose.
	/// </summary>
	public static void ClientSetSelectedHeroID(int HeroID)
	{
		VeldavelServerService.send(new JSONPG_CtoS_ClientSetSelectedHeroID()
			{
				HeroID = HeroID
			});		
	}
	/// <summary>
	/// The command text is sent unchanged.
	/// </summary>
	public static void GMCommandLite(string cmd)
	{
		VeldavelServerService.send(new JSONPG_CtoS_GMCommandLite()
			{
				cmd = cmd
			});
	}
}
