using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// TalkingData系統
/// </summary>
public static class TalkingDataSystem  
{
	/// <summary>
	/// 目前玩家
	/// GameObj
	/// </summary>
	static TDGAAccount m_pAccount;
	
	/// <summary>
	/// TalkingData AppID
	/// </summary>
	static string	m_AppID			= string.Empty;
	
	/// <summary>
	/// TalkingDat Channel
	/// </summary>
	static string	m_ChannelId		= string.Empty;	


	public static void Init( string AppID, 
	                         string ChannelID )
	{
		m_AppID 	= AppID;
		m_ChannelId = ChannelID;
	}



	/// <summary>
	/// 開始
	/// </summary>
	public static void Start()
	{
		TalkingDataGA.OnStart( m_AppID, m_ChannelId );
	}


	/// <summary>
	/// 結束
	/// </summary>
	public static void End()
	{
		TalkingDataGA.OnEnd();
	}


	public static void Update()
	{
	}


	/// <summary>
	/// 設定玩家
	/// AccountID:	若為空字串，則自動建立
	/// </summary>
	public static void SetAccount( string AccountID, 
	                              string RoleName, 
	                              string GameServer )
	{
		// A null result leaves m_pAccount null, so later SetAccountLevel calls are skipped
		// silently.
		m_pAccount = TDGAAccount.SetAccount( AccountID );	
		if( null == m_pAccount )
		{
			return; //TalkingData 有設安卓才會有作用
		}
		
		// The account type is always anonymous, whatever AccountID holds.
		m_pAccount.SetAccountType( AccountType.ANONYMOUS );
		  
		m_pAccount.SetAccountName( RoleName );
		
		m_pAccount.SetGameServer( GameServer );
	}


	/// <summary>
	/// 設定角色等級
	/// </summary>
	public static void SetAccountLevel( int Level )
	{
		// The level is only recorded once SetAccount has produced an account object.
		if( null == m_pAccount )
		{
			return;
		}
		
		//TD 2.0
		m_pAccount.SetLevel( Level );
	}


	/// <summary>
	/// 信用卡付款
	/// </summary>
	public static void ItemMallMoneyChargeRequest( string orderId, 		//orderID
	                                              string iapId, 		//商品編號
	                                              double currencyAmount, 		//商品現金金額
	                                              double virtualCurrencyAmount, 	//付多少REAL
	                                              string paymentType  )
	{
		// The currency code must be exactly 3 characters, e.g. "USD"; otherwise a notice box is
		// shown and the charge request is not sent, and a null code throws here.
		string sCurrency = PackingInfoMgr.GetNowPackingInfo().CurrencyType;
		if( 3 != sCurrency.Length )
		{
			string message = string.Format( "設定的幣別["+sCurrency+"]錯誤" );
			UI_OkCancelBox.Instance.SetNotifyBox( message, 50 );
			return;
		}

		//TalkingData
		TDGAVirtualCurrency.OnChargeRequest( orderId, 			// 充值訂單號，不能為空
		                                     iapId, 			// 充值物品 (所能購買的物品ID，第三方應用的充值貨幣的編號,不能為空)
		                                     currencyAmount, 			//8 單位為元。譬如將10.00元按0.1的比率兌換成1.0虛擬幣的話，那這個要賦值的真實貨幣金額就是10.00。
		                                     sCurrency, 			//3  真實付款貨幣類型,不能為空 ("CNY", "USD")
		                                     virtualCurrencyAmount, 	//16 充值的虛擬貨幣數量,不能為負數
		                                     paymentType  );			//5
	}


	/// <summary>
	/// 信用卡付款結束
	/// </summary>
	public static void ItemMallMoneyChargeSuccess( string orderId )
	{
		//TalkingData
		TDGAVirtualCurrency.OnChargeSuccess( orderId 		// 充值訂單號，不能為空
	                                        );	
	}


	/// <summary>
	/// 獎勵的漏洞控制
	/// </summary>
	public static void ItemMallMoneyReward( double virtualCurrencyAmount, string reason )
	{
		//TalkingData
		TDGAVirtualCurrency.OnReward( virtualCurrencyAmount,	// 整数值 不能为null 赠送的虚拟币数量
		                              reason				// 不能为null 该虚拟币的赠送原因
		                              );  
	}


	/// <summary>
	/// 商品的使用漏洞控制
	/// </summary>
	public static void ItemMallMoneyPurchase( string item, int itemNumber, double priceInVirtualCurrency )
	{
		//TalkingData
		TDGAItem.OnPurchase( item, 		// 道具名 不能为null
		                    itemNumber, 	// 物品数目 不能为null
		                    priceInVirtualCurrency		// 大于0的整数 不能为null 虚拟货币形式 记录花费
		                    );  
	}


	/// <summary>
	/// 使用道具
	/// </summary>
	public static void ItemUse( string item, int itemNumber )
	{
		//TalkingData
		TDGAItem.OnUse( item, 			// 物品名
		               itemNumber 		// 物品数目
		               );  
	}


	/// <summary>
	/// 副本開放接受漏洞控制
	/// </summary>
	public static void DungeonOpen( string DungeonDBFID )
	{
		//TalkingData
		TDGAMission.OnBegin( DungeonDBFID		// 任务的标示 不能为空
		                     ); 
	}


	/// <summary>
	/// 副本完成
	/// </summary>
	public static void DungeonFinish( string DungeonDBFID )
	{
		
		//TalkingData
		TDGAMission.OnCompleted( DungeonDBFID		// 任务的标示 不能为空
		                         );  
	}


	/// <summary>
	/// 副本失敗
	/// reason:	不用漏洞控制
	/// </summary>
	public static void DungeonFailed( string DungeonDBFID, string reason )
	{
		//TalkingData
		TDGAMission.OnFailed( DungeonDBFID, 	// 任务的标示 不能为空
		                     reason			// 原因
		                     );  
	}


	/// <summary>
	/// 記錄遊戲操作
	/// </summary>
	public static void GameLog( string eventId, Dictionary<string, object> eventData )
	{
		// All custom events go through this one call; the event ID and key names are what the
		// service groups on, so renaming them splits the data.
		TalkingDataGA.OnEvent( eventId, eventData );
	}





}
