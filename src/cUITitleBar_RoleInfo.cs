/*
 * Drives a title bar that shows the role's name, AP, two money amounts and VIP level, and plays a
 * scale tween on each value that changed since the last refresh. Init binds labels, buttons and
 * sprites on the given GUI root, and it must run before Refresh or UpdateApCount. Refresh reads
 * the role data and caches it. UpdateApCount ticks the AP countdown label, and the buy buttons
 * hand off to the store system.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class cUITitleBar_RoleInfo
{
	/// <summary>
	/// NUGI 的 Prefab名稱.
	/// </summary>
	const string GUI_PREFAB_PATH = "TitleBarGUI";

	NGUIButton m_VIPBtn = null;
	NGUIButton m_ApBtn = null;
	NGUIButton m_BodyMoneyBtn = null;
	NGUIButton m_ItemMallMoneyBtn = null;

	/// <summary>
	/// A value of -1 means nothing has been seen yet, so the first Refresh only caches the values
	/// and plays no change effects.
	/// </summary>
	int m_AP = -1;
	int m_BodyMoney = -1;
	int m_ItemMallMoney = -1;
	int m_VIPLv = -1;		//是不是VIP，-1指的是尚未初始化

	C_TextMapping m_UIText = new C_TextMapping();

	int m_ApCountDown = -1;
	C_GameUpdateTimer m_ApCountDownTimer = new C_GameUpdateTimer( 1 );
	GameObject m_VIPEffectObj = null;

	cUIColdDownTimerLab m_pApCountDown = new cUIColdDownTimerLab();

    List<NGUISprite> m_VIPLvSprites = new List<NGUISprite>();

    public cUITitleBar_RoleInfo()
    {
    }

	/// <summary>
	/// These are the integer keys registered with m_UIText in Init. ShowText finds each label or
	/// button text by its key.
	/// </summary>
	enum StrID : int
	{
		Name = 0,
		AP,
		APCountDown,
		BodyMoney,
		ItemMallMoney,
	}

	/// <summary>
	/// 初始化.
	/// </summary>
	/// <param name="m_BaseGUI">M_ base GU.</param>
	public void Init( GameObject m_BaseGUI )
	{
		// Existing mappings are released before the five text slots are registered, and
		// ClearAllText blanks them until the first Refresh fills them.
		m_UIText.Release();
		m_UIText.Register_Label( m_BaseGUI, (int)StrID.Name,			"AccountNameLab" );
		m_UIText.Register_Button( m_BaseGUI, (int)StrID.AP,			"ApBtn" );
		m_UIText.Register_Label( m_BaseGUI, (int)StrID.APCountDown,	"CountDownLab" );
		m_UIText.Register_Button( m_BaseGUI, (int)StrID.BodyMoney,		"CoinBtn" );
		m_UIText.Register_Button( m_BaseGUI, (int)StrID.ItemMallMoney, "DiamondBtn" );
		m_UIText.ClearAllText();

		// The countdown writes through the APCountDown slot, so that slot has to be registered
		// before this call.
		m_pApCountDown.Init( m_UIText, (int)StrID.APCountDown );

		m_VIPBtn			= m_BaseGUI.GetChild<NGUIButton>( "VIPBtn" );
		m_ApBtn				= m_BaseGUI.GetChild<NGUIButton>( "ApBtn" );
		m_BodyMoneyBtn		= m_BaseGUI.GetChild<NGUIButton>( "CoinBtn" );
		m_ItemMallMoneyBtn	= m_BaseGUI.GetChild<NGUIButton>( "DiamondBtn" );

		m_BaseGUI.SetButton( "VIPBtn",			OnBuyVIP_Click, SoundKey : "sound002" );
		m_BaseGUI.SetButton( "ApBuyBtn",		OnBuyAP_Click, SoundKey : "sound002" );
		m_BaseGUI.SetButton( "CoinBuyBtn",		OnBuyMoney_Click, SoundKey : "sound002" );
		m_BaseGUI.SetButton( "DiamondBuyBtn",	OnBuyItemMallMoney_Click, SoundKey : "sound002" );

		m_VIPEffectObj		= m_BaseGUI.GetGameObject( "VIPScaleEffect", true );

        // Collects the VIP level number sprites into m_VIPLvSprites, which Refresh draws with
        // ShowNumberSprite and Clear empties.
        UITools.InitNumberSprite( m_BaseGUI, "Number", "Sprite", m_VIPLvSprites, 2 );

        m_BaseGUI.SetButton("HelpBtn",            OnHelpBtn_Click, SoundKey: "sound001");
    }

    public void Clear()
    {
        m_VIPLvSprites.Clear();
    }

	/// <summary>
	/// 刷新.
	/// </summary>
	public void Refresh()
	{
		C_RoleDataEx RoleData = Project1App.RoleSys().GetRoleData();
		// Without role data, nothing is shown and the caches keep their old values.
		if( RoleData == null )
			return;

		m_UIText.ShowText( (int)StrID.Name, RoleData.GetRoleName(), true );

		// Each check compares the cached value with the fresh data before the cache is overwritten
		// below. For example, a cached AP of 30 and a fresh 31 flash the AP button, while a cached
		// -1 never does.
		if( m_AP >= 0 && m_AP != RoleData.GetAPSP() )
		{
			ShowDiffEffect( m_ApBtn );
		}
		if( m_BodyMoney >= 0 && m_BodyMoney != RoleData.GetBodyMoney() )
		{
			ShowDiffEffect( m_BodyMoneyBtn );
		}
		if( m_ItemMallMoney >= 0 && m_ItemMallMoney != RoleData.GetItemMallMoney() )
		{
			ShowDiffEffect( m_ItemMallMoneyBtn );
		}
		if( m_VIPLv >= 0 && m_VIPLv != RoleData.GetVIPLevel() )
		{
			m_VIPEffectObj.PlayTween<TweenScale>();
		}

		m_AP			= RoleData.GetAPSP();
		m_BodyMoney		= RoleData.GetBodyMoney();
		m_ItemMallMoney = RoleData.GetItemMallMoney();
		m_VIPLv			= RoleData.GetVIPLevel();

		m_UIText.ShowText( (int)StrID.AP,				m_AP.ToString(),			true );
		m_UIText.ShowText( (int)StrID.BodyMoney,		m_BodyMoney.ToString(),		true );
		m_UIText.ShowText( (int)StrID.ItemMallMoney,	m_ItemMallMoney.ToString(), true );

        UITools.ShowNumberSprite(m_VIPLv, m_VIPLvSprites, UINumberType.No11, UINumberSide.Left );
	}

	/// <summary>
	/// A null button is ignored, so a child that was not found in Init does not throw here.
	/// </summary>
	public static void ShowDiffEffect( NGUIButton pBtn )
	{
		if( pBtn == null )
			return;

		pBtn.GetGameObject().PlayTween<TweenScale>();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void UpdateApCount()
	{
		// At 100 AP or more, the countdown text is blanked and m_pApCountDown is not updated.
		if( Project1App.RoleSys().GetRoleAPSP() >= 100 )
		{
			m_UIText.ShowText( (int)StrID.APCountDown, string.Empty, true );
			return;
		}

		m_pApCountDown.Update();
	}

	public void SetApCountDown( int ApCountDown )
	{
		// The new value goes to m_pApCountDown, which UpdateApCount then ticks while AP stays
		// below 100.
		m_pApCountDown.SetColdDown( ApCountDown, false, false );
	}

	private void ShowApCountDown()
	{
	}

    private void OnHelpBtn_Click(NGUIElement Element, System.Object UserData)
    {
        UI_UserGuide.Instance.ShowUserGuide_ForUIOpen(false);
    }

	private void OnBuyVIP_Click( NGUIElement Element, System.Object UserData )
	{
		S_VIPInfoData VIPData = S_VIPInfoData.GetVIPInfoData( ENUM_VIPType.VIPLevelValue );
		// When no VIP info is found, only a warning is logged and no detail window opens.
		if( VIPData == null )
		{
			UnityEngine.Debug.LogWarning( "cUITitleBar_RoleInfo:OnBuyVIP_Click:無法取得VIP資訊" );
			return;
		}

		UI_ItemMoreInfo.Instance.SetShowGameData( VIPData, UI_StoreList.Instance.GetFunction() );
	}

	private void OnBuyAP_Click( NGUIElement Element, System.Object UserData )
	{
		Project1App.instance.StoreSys.BuyAP();
	}

	private void OnBuyMoney_Click( NGUIElement Element, System.Object UserData )
	{
		Project1App.instance.StoreSys.BuyMoney();

	}

	private void OnBuyItemMallMoney_Click( NGUIElement Element, System.Object UserData )
	{
		Project1App.instance.StoreSys.CB_BuyMoreItemMallMoney( null );

	}
}
