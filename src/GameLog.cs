/*
 * Turns game events (purchases, currency gains and spending, item use, dungeon progress, action
 * points, stones and pets) into analytics records. Each method builds a label or a string-keyed
 * dictionary and hands it to TalkingDataSystem, which forwards it to the TalkingData SDK. Init
 * must run before Start, because Init stores the app and channel IDs that Start passes to
 * TalkingDataGA.OnStart. SetAccount must come before SetAccountLevel, which does nothing while no
 * account object exists. Stone and source-pet lists become numbered keys capped at eight, while
 * pet-get IDs are joined with commas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 遊戲的記錄Log
/// </summary>
public static class GameLog
{
	/// <summary>
	/// Scratch list used only by the single-ID StoneGet overload. Each call clears and refills it,
	/// and the list overload reads it before returning, so its contents never carry over between
	/// calls.
	/// </summary>
	static List<int>	m_StoneIDs = new List<int>();


	/// <summary>
	/// Stores the packing info's TalkingData ID as the app ID and the current operator type as the
	/// channel ID. Nothing is sent to TalkingData until Start.
	/// </summary>
	public static void Init()
	{
		S_PackingInfo pPackingInfo = PackingInfoMgr.GetNowPackingInfo();
		Debug.Log( "GameLog.Init:" + pPackingInfo.TalkingDataID );
		
		//TalkingData
		TalkingDataSystem.Init( pPackingInfo.TalkingDataID, C_ResourceControl.NowOperatorType );
	}



	/// <summary>
	/// Opens the TalkingData session with the IDs stored by Init. Calling this before Init would
	/// pass the empty-string defaults.
	/// </summary>
	public static void Start()
	{
		TalkingDataSystem.Start();
	}


	public static void End()
	{
		TalkingDataSystem.End();
	}


	public static void Update()
	{
		TalkingDataSystem.Update();
	}


	/// <summary>
	/// Register
	/// </summary>
	public static void TrackRegister()
	{
		//Facebook
		FacebookLog.TrackRegister();
	}


	/// <summary>
	/// 記錄創造角色
	/// </summary>
	public static void TrackCreateRole()
	{
		//Facebook
		FacebookLog.TrackCreateRole();
	}


	/// <summary>
	/// 設定玩家
	/// AccountID:	若為空字串，則自動建立
	/// </summary>
	public static void SetAccount( string AccountID, 
	                              string RoleName, 
	                              string GameServer )
	{
		// The account object created here is kept inside TalkingDataSystem. When
		// TDGAAccount.SetAccount returns null, the account setup stops and later level updates are
		// skipped.
		TalkingDataSystem.SetAccount( AccountID, RoleName, GameServer );
	}


	/// <summary>
	/// 設定角色等級
	/// </summary>
	public static void SetAccountLevel( int Level )
	{
		// Has no effect unless an earlier SetAccount call produced an account object.
		TalkingDataSystem.SetAccountLevel( Level );
	}


	/// <summary>
	/// 記錄商城購買請求
	/// </summary>
	public static void ItemMallMoneyChargeRequest( string orderId, 		//orderID
	                                       string iapId, 		//商品編號
	                                       double currencyAmount, 		//商品現金金額
	                                       double virtualCurrencyAmount, 	//付多少REAL
	                                       string paymentType  )
	{
		//TalkingData
		TalkingDataSystem.ItemMallMoneyChargeRequest( 
			                                              orderId, 
			                                              iapId, 
			                                              currencyAmount,
			                                              virtualCurrencyAmount, 
			                                              paymentType );
	}

	/// <summary>
	/// Unpacks an IAPOrder into the five-argument form. In TalkingDataSystem, the request is
	/// dropped and a notify box is shown when the packing info's currency code is not exactly three
	/// characters long.
	/// </summary>
	public static void ItemMallMoneyChargeRequest( IAPOrder IAPOrderData )
	{
		//TalkingData
		TalkingDataSystem.ItemMallMoneyChargeRequest( 
			                                              IAPOrderData.orderId, 
			                                              IAPOrderData.iapId, 
			                                              IAPOrderData.currencyAmount,
			                                              IAPOrderData.virtualCurrencyAmount, 
			                                              IAPOrderData.paymentType );
	}


	/// <summary>
	/// 記錄商城購買成功
	/// </summary>
	public static void ItemMallMoneyChargeSuccess( string orderId )
	{
		//TalkingData
		TalkingDataSystem.ItemMallMoneyChargeSuccess( orderId );
	}


	/// <summary>
	/// 記錄商城額外獎勵
	/// </summary>
	public static void ItemMallMoneyReward( ENUM_ItemMallReward emReward, int Param, int CurrencyAmount )
	{
		// Reward types other than the two handled cases are logged with the label "Null". GiftBox
		// appends Param, so Param 5 gives the gift-box label followed by 5.
		string sName = "Null";
		switch( emReward )
		{
		case ENUM_ItemMallReward.GiftBox:
			sName = string.Format( "禮盒{0}", Param );
			break;

		case ENUM_ItemMallReward.DropStone:
			sName = "魔石掉落";
			break;
		}

		//TalkingData
		TalkingDataSystem.ItemMallMoneyReward( CurrencyAmount, sName );
	}


	/// <summary>
	/// 記錄商城消費
	/// </summary>
	public static void ItemMallMoneyUse( ENUM_ItemMallUse emType, int Param, int CurrencyAmount )
	{
		// The label starts as "Null" so the default branch can append the enum's numeric value;
		// for example, an unmapped value 20 gives "Null20" together with a warning.
		string sName = "Null";
		switch( emType )
		{
		case ENUM_ItemMallUse.Store:
			sName = "商城購買商品";
			break;

		case ENUM_ItemMallUse.StonLotto:
			sName = "祈願";
			break;

		case ENUM_ItemMallUse.Revive:
			sName = "戰鬥中復活";
			break;

		case ENUM_ItemMallUse.BuyAP:
			sName = "直接購買行動力";
			break;

		case ENUM_ItemMallUse.BuyMoney:
			sName = "直接購買金";
			break;

		case ENUM_ItemMallUse.ItemPackage:
			sName = "擴充物品背包";
			break;

		case ENUM_ItemMallUse.StonePackage:
			sName = "擴充魔石背包";
			break;
			
		case ENUM_ItemMallUse.PetPackage:
			sName = "擴充寵物背包";
			break;

		case ENUM_ItemMallUse.PetAttrBase:
			sName = "提升強化根基";
			break;

		case ENUM_ItemMallUse.PVPRefresh:
			sName = "競技場刷新次數";
			break;

		case ENUM_ItemMallUse.PVPChangeTarget:
			sName = "競技場更換對手";
			break;

		case ENUM_ItemMallUse.ArmorStrength:
			sName = "時裝強化";
			break;

		case ENUM_ItemMallUse.PetLotto:
			sName = "寵物祈願";
			break;

		case ENUM_ItemMallUse.PetPVPRefresh:
			sName = "寵物競技場刷新次數";
			break;
		case ENUM_ItemMallUse.DungeonRewardUpgrade:
			sName = "直接購買副本寶箱升階道具";
			break;

		default:
			sName += (int)emType;
			Debug.LogWarning( "沒有針對[" + emType + "]設定要記錄的名稱" );
			break;
		}
		
		// A positive Param is appended as digits, so StonLotto with Param 3 logs the wish label
		// followed by 3. A zero or negative Param adds nothing. The purchase is recorded as one
		// item costing CurrencyAmount.
		if( Param > 0 )
		{
			sName += Param.ToString();
		}

		//TalkingData
		TalkingDataSystem.ItemMallMoneyPurchase( sName, 1, CurrencyAmount );
	}


	/// <summary>
	/// 記錄使用道具
	/// </summary>
	public static void ItemUse( int ItemDBFID, int itemNumber )
	{
		// The item name is the fixed prefix plus the item ID, so ID 1201 gives the prefix followed
		// by 1201.
		string sName = string.Format( "使用道具{0}", ItemDBFID );

		//TalkingData
		TalkingDataSystem.ItemUse( sName, itemNumber );
	}


	/// <summary>
	/// 記錄副本寶箱升等發起
	/// </summary>
	public static void DungeonRewardUpgradeTimesBeforeAccept( int DungeonID, int CurrencyAmount )
	{
		// Values are stored as strings under fixed keys. Dictionary.Add throws on a repeated key,
		// so each key is added only once.
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add( "DungeonID", DungeonID.ToString() );
		eventData.Add( "Amount", CurrencyAmount.ToString() ); 

		//TalkingData
		TalkingDataSystem.GameLog( "RewardUpgradeTimesBeforeAccept", eventData ); 
	}


	/// <summary>
	/// 記錄副本寶箱升等實際作用
	/// </summary>
	public static void DungeonRewardUpgradeWhenLv( int DungeonID, int RewardLv )
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add( "DungeonID", DungeonID.ToString() );
		eventData.Add( "RewardLv", RewardLv.ToString() ); 
		
		//TalkingData
		TalkingDataSystem.GameLog( "RewardUpgradeWhenLv", eventData ); 
	}


	/// <summary>
	/// 記錄金錢獎勵
	/// </summary>
	public static void MoneyReward( ENUM_MoneyReward emReward, int Param, int CurrencyAmount )
	{
		// Types outside the four handled cases are logged with subtype "Null". Param is sent as
		// the source ID string.
		string sName = "Null";
		switch( emReward )
		{
		case ENUM_MoneyReward.GiftBox:
			sName = "禮盒";
			break;

		case ENUM_MoneyReward.StoreBuy:
			sName = "商店購買";
			break;

		case ENUM_MoneyReward.SellItem:
			sName = "賣出物品";
			break;

		case ENUM_MoneyReward.Dungeon:
			sName = "關卡取得";
			break;
		}

		//TalkingData
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add( "subtype", sName ); 		//	獎勵子類型	String	
		eventData.Add( "fromid", Param.ToString() ); 		//	来源ID	String	
		eventData.Add( "Amount", CurrencyAmount.ToString() ); 		//	金钱数量	String	
		TalkingDataSystem.GameLog( "MoneyReward", eventData ); 
	}


	/// <summary>
	/// 記錄金錢消費
	/// </summary>
	public static void MoneyUse( ENUM_MoneyUse emType, int Param, int CurrencyAmount )
	{
		// Unhandled types log subtype "Null" with no warning, unlike the default branch in
		// ItemMallMoneyUse.
		string sName = "Null";
		switch( emType )
		{
		case ENUM_MoneyUse.Store:
			sName = "商店購買商品";
			break;

		case ENUM_MoneyUse.StoneEnchance:
			sName = "鑲嵌魔法石";
			break;
			
		case ENUM_MoneyUse.StoneMerger:
			sName = "合成魔法石";
			break;

		case ENUM_MoneyUse.PetMerger:
			sName = "寵物合成";
			break;

		case ENUM_MoneyUse.PetStrength:
			sName = "寵物強化";
			break;

		case ENUM_MoneyUse.ArmorStrength:
			sName = "時裝強化";
			break;
		}

		//TalkingData
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add( "subtype", sName ); 		//	消費子類型	String	
		eventData.Add( "fromid", Param.ToString() ); 		//	来源ID	String	
		eventData.Add( "Amount", CurrencyAmount.ToString() ); 		//	金钱数量	String	
		TalkingDataSystem.GameLog( "MoneyUse", eventData ); 
	}


	/// <summary>
	///【副本】開關，失敗與完成
	/// 統計關卡任務
	/// 記錄關卡須對照CSV的設定檔紀錄，以便分析
	/// </summary>
	public static void Dungeon( ENUM_DungeonLog emType, int DungeonID )
	{
		//TalkingData
		switch( emType )
		{
		// Only these three enum values are forwarded, and any other value logs nothing. The
		// dungeon ID's decimal string is the mission key, so Open, Finish and Failed for one
		// dungeon share the same key.
		case ENUM_DungeonLog.Open:		//開放
			TalkingDataSystem.DungeonOpen( DungeonID.ToString() );
			break;

		case ENUM_DungeonLog.Finish:		//完成
			TalkingDataSystem.DungeonFinish( DungeonID.ToString() );
			break;
			
		case ENUM_DungeonLog.Failed:		//失敗
			// Failures are sent with an empty reason.
			TalkingDataSystem.DungeonFailed( DungeonID.ToString(), string.Empty );
			break;
		}
	}


	/// <summary>
	/// 記錄關卡紀錄
	///【副本】狀態
	/// </summary>
	public static void DungeonState( int DungeonID,
	                                 int FeverCount,
	                                 int DeadCount )
	{
		//TalkingData
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		// dungeonid is stored as a string, while the two counts are stored as boxed ints.
		eventData.Add( "dungeonid", DungeonID.ToString() ); 		//	關卡ID	
		eventData.Add( "fevercount", FeverCount ); 		//	扮裝MORPH次數
		eventData.Add( "deadcount", DeadCount ); 		//	角色死亡次數
		TalkingDataSystem.GameLog( "DungeonState", eventData ); 
	}


	/// <summary>
	/// 記錄行動力取得
	/// </summary>
	public static void ApGet( ENUM_ApGet emType, int Param, int Value )
	{
		// Only DirectBuy and StoreBuy have labels; any other value logs "Null".
		string sName = "Null";
		switch( emType )
		{
		case ENUM_ApGet.DirectBuy:
			sName = "直接購買";
			break;

		case ENUM_ApGet.StoreBuy:
			sName = "商城購買";
			break;
		}

		//TalkingData
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add( "subtype", sName ); 		//	行动力子类型 	1-直接购买  2-商城购买	String	
		eventData.Add( "fromid", Param.ToString() ); 		//	来源ID 	购买行动力的钱数量	String	
		eventData.Add( "value", Value.ToString() ); 		//	行动力数量	String	
		TalkingDataSystem.GameLog( "ApGet", eventData ); 
	}


	/// <summary>
	/// 記錄行動力消耗
	/// </summary>
	public static void ApUse( ENUM_ApUse emType, int Param, int Value )
	{
		// The subtype label is fixed. Param is logged as the source ID and Value as the amount.
		string sName = "進入關卡";
		
		//TalkingData
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add( "subtype", sName ); 		//	使用方式	String	
		eventData.Add( "fromid", Param.ToString() ); 		//	关卡ID	String	
		eventData.Add( "value", Value.ToString() ); 		//	行动力数量	String	
		TalkingDataSystem.GameLog( "ApUse", eventData ); 
	}


	/// <summary>
	/// 記錄魔石成功取得
	/// </summary>
	public static void StoneGet( ENUM_StoneGet emType, int StoneID, int Param )
	{
		// Wraps the single ID in the shared scratch list instead of allocating a new one. The list
		// overload reads it before returning.
		m_StoneIDs.Clear();
		m_StoneIDs.Add( StoneID );

		StoneGet( emType, m_StoneIDs, Param );
	}


	/// <summary>
	/// 記錄魔石成功取得(同時間多個)
	/// StoneIDs:	須與傳入順序相同，不能自行排序
	/// </summary>
	public static void StoneGet( ENUM_StoneGet emType, List<int> StoneIDs, int Param = 0 )
	{
		// A null or empty list logs nothing, so no StoneGet event is sent without stone IDs.
		if( null == StoneIDs ||
			StoneIDs.Count == 0 )
		{
			return;
		}

		string sName = "Null";
		switch( emType )
		{
		case ENUM_StoneGet.Dungeon:
			sName = "關卡";
			break;

		case ENUM_StoneGet.Lotto:
			sName = "鑽石祈願";
			break;

        case ENUM_StoneGet.Lotto_Friend:
			sName = "友情祈願";
			break;

		case ENUM_StoneGet.GiftBox:
			sName = "禮盒";
			break;
		}
		
		//TalkingData
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add( "subtype", sName ); 		//	取得方式	String	
		eventData.Add( "fromid", Param.ToString() ); 		//	来源ID	String	

		// At most eight IDs become keys stoneid1 to stoneid8, numbered by list position. For
		// example, ten IDs log the first eight and drop the last two, which is why callers must
		// keep the order.
		int iCount = StoneIDs.Count;
		iCount = Mathf.Min( 8, iCount );
		for( int i = 0; i < iCount; ++i )
		{
			string sNoticeID = string.Format( "stoneid{0}", i+1 );
			eventData.Add( sNoticeID, StoneIDs[ i ].ToString() ); 		//	魔石ID	String	
		}


		TalkingDataSystem.GameLog( "StoneGet", eventData ); 
	}


	/// <summary>
	/// 記錄魔石操作
	/// </summary>
	public static void StoneOp( ENUM_StoneOpLog emType, int TargetID, List<int> StoneIDs )
	{
		// Same null-or-empty guard as StoneGet: no event is sent without stone IDs.
		if( null == StoneIDs ||
			StoneIDs.Count == 0 )
		{
			return;
		}

		string sName = "Null";
		switch( emType )
		{
		case ENUM_StoneOpLog.Enchange:
			sName = "鑲嵌";
			break;

		case ENUM_StoneOpLog.Merger:
			sName = "融合";
			break;
		}

		//TalkingData
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add( "subtype", sName ); 		//	魔法石操作类型 	1-鑲嵌  2-融合	String	
		eventData.Add( "targetid", TargetID.ToString() ); 		//	操作对象 	被嵌入魔力石的角色- 
		
		// Same cap of eight and the same positional stoneid keys as StoneGet.
		int iCount = StoneIDs.Count;
		iCount = Mathf.Min( 8, iCount );
		for( int i = 0; i < iCount; ++i )
		{
			string sNoticeID = string.Format( "stoneid{0}", i+1 );
			eventData.Add( sNoticeID, StoneIDs[ i ].ToString() ); 		//	魔石ID	String	
		}

		TalkingDataSystem.GameLog( "StoneOp", eventData ); 
	}


	/// <summary>
	/// 記錄寵物操作
	/// </summary>
	public static void PetGet( ENUM_PetLogType emType, int PetID, int Param )
	{
		// Unlike the single-ID StoneGet, this overload allocates a fresh list on every call.
		List< int > petIds = new List<int>();
		petIds.Add( PetID );

		PetGet( emType, petIds, Param );
	}


	/// <summary>
	/// 記錄寵物操作(同時間多個)
	/// </summary>
	public static void PetGet( ENUM_PetLogType emType, List< int > PetID, int Param = 0 )
	{
		string sName = "Null";
		switch( emType )
		{
		case ENUM_PetLogType.GmGive:
			sName = "GM給予";
			break;

		case ENUM_PetLogType.GiftBox:
			sName = "禮盒";
			break;

		case ENUM_PetLogType.UseItem:
			sName = "使用道具";
			break;

		case ENUM_PetLogType.StoreBuy:
			sName = "商店買入";
			break;

		case ENUM_PetLogType.DungeonGive:
			sName = "關卡給予";
			break;
		}

		// IDs are joined with commas into one value, with no cap on count; for example, [3, 7]
		// gives "3,7". A null or empty list gives an empty string, and the event is still sent.
		string sPetIDs = string.Empty;
		if( null != PetID )
		{
			sPetIDs = string.Join( ",", PetID.ConvertAll( id => id.ToString() ).ToArray() );
		}

		//TalkingData
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add( "subtype", sName ); 		//	寵物來源子類型 	1-GM给与  2-礼盒  3-使用道具 4-商店买入	String	
		eventData.Add( "petid", sPetIDs ); 		//	獲得的寵物ID 
		eventData.Add( "fromid", Param.ToString() ); 		//	来源ID 	男主角ID为0/禮盒ID/道具ID/商品ID	String	
		TalkingDataSystem.GameLog( "PetGet", eventData ); 
	}


	/// <summary>
	/// 記錄寵物操作
	/// </summary>
	public static void PetOp( ENUM_PetOp emType, int PetID, List< int > PetIDs = null )
	{
		string sName = "Null";
		switch( emType )
		{
		case ENUM_PetOp.Merger:
			sName = "寵物合成";
			break;

		case ENUM_PetOp.Strength:
			sName = "寵物強化";
			break;

		case ENUM_PetOp.Equip:
			sName = "裝備寵物";
			break;

		case ENUM_PetOp.SetAsset:
			sName = "指定協助寵物";
			break;
		}

		//TalkingData
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add( "subtype", sName ); 		//	寵物操作類型	String	
		eventData.Add( "petid", PetID.ToString() ); 		//	操作的寵物ID 
		// Source pet IDs are optional. When present, at most eight are added as sourcepetid1 to
		// sourcepetid8; for example, three IDs give sourcepetid1 to sourcepetid3.
		if( null != PetIDs &&
		  PetIDs.Count > 0 )
		{
			int iCount = PetIDs.Count;
			iCount = Mathf.Min( 8, iCount );
			for( int i = 0 ; i < iCount; ++i )
			{
				string sNoticeID = string.Format( "sourcepetid{0}", i+1 );
				eventData.Add( sNoticeID, PetIDs[ i ].ToString() ); 		//	来源寵物ID	String	
			}
		}

		TalkingDataSystem.GameLog( "PetOp", eventData ); 
	}


}
