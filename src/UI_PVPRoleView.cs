/*
 * Singleton screen that previews another player's PVP role. QueryRole throttles requests, clears
 * the cached data and asks the server for the role. The SyncHeroData, SyncPetData and SyncItemData
 * callbacks fill the caches, and SyncRoleDataFinish spawns hero 1's model and summons the first
 * pet. The spawned model is positioned at the lobby's RoleUI spot, and cosmetic head and clothes
 * buy buttons are filled from its equipment. The equipment and pet package screens and
 * UI_PVPRoleChange all read the current hero and caches from here.
 */
using System;
using UnityEngine;
using GameFramework;
using System.Collections.Generic;

public class UI_PVPRoleView : NGUIChild
{
	const string				GUI_PREFAB_PATH = "PVPRoleViewGUI";
	static UI_PVPRoleView		_instance = null;
	
	cUIPackageTitle m_TitleBar = new cUIPackageTitle();
	
	//Get Data
	Dictionary<int, S_HeroData> m_HeroDatas = new Dictionary<int, S_HeroData>();
	List<S_PetData> m_PetDatas = new List<S_PetData>();
	List<S_ItemData> m_ItemDatas = new List<S_ItemData>();
	/// <summary>
	/// Zero means no query has been made yet, which lets the first query skip the throttle.
	/// </summary>
	float m_LastQueryTime = 0f;

	/// <summary>
	/// Starts at 1; ChangeShowRoleSprite only toggles between heroes 1 and 2.
	/// </summary>
	int m_NowHeroID = 1;

	/// <summary>
	/// Set by QueryRole and used to pick the screen that the back action returns to.
	/// </summary>
	ENUM_Function m_emReturn;

	NGUIButton m_BuyHeadBtn = null;
	NGUIButton m_BuyClothesBtn = null;
	NGUISprite m_HeadIcon = null;
	NGUISprite m_ClothesIcon = null;
	NGUIButton m_ShowAllEquipBtn = null;
	NGUIButton m_ShowAllPetBtn = null;
	NGUILabel m_HeadNameLab = null;
	NGUILabel m_ClothesNameLab = null;

	/// <summary>
	/// Spawned preview model. It is destroyed on Hide and before each respawn.
	/// </summary>
	GameObjectSprite m_TempRole = null;
	
	/// <summary>
	/// Last head and clothes items shown, read by the buy buttons' click handlers.
	/// </summary>
	S_ItemData m_pHeadItemData = null;
	S_ItemData m_pClothesItemData = null;
	
	
	private UI_PVPRoleView():
		base(GUI_PREFAB_PATH)
	{
	}
	
	public static UI_PVPRoleView Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new UI_PVPRoleView();
			}
			return _instance;
		}
	}
	
	public override void Initialize()
	{
		if( IsInitialize() == true )
			return;
		
		base.Initialize();
		
		m_BuyHeadBtn = NGUICustomTools.SetButton( m_BaseGUI, "BuyHeadButton", OnBuyHeadBtn_Click, null, 894, "sound002" );
		m_BuyClothesBtn = NGUICustomTools.SetButton( m_BaseGUI, "BuyClothesButton", OnBuyClothesBtn_Click, null, 895, "sound002" );
		m_ShowAllEquipBtn = NGUICustomTools.SetButton( m_BaseGUI, "ShowAllEquipBtn", OnShowAllEquipBtn_Click, null, 896, "sound002" );
		m_ShowAllPetBtn = NGUICustomTools.SetButton( m_BaseGUI, "ShowAllPetBtn", OnShowAllPetBtn_Click, null, 898, "sound002" );

		m_HeadIcon = NGUICustomTools.GetChild<NGUISprite>( m_BaseGUI, "HeadIcon" );
		m_ClothesIcon = NGUICustomTools.GetChild<NGUISprite>( m_BaseGUI, "ClothesIcon" );

		m_HeadNameLab = NGUICustomTools.GetChild<NGUILabel>( m_BaseGUI, "HeadNameLab" );
		m_ClothesNameLab = NGUICustomTools.GetChild<NGUILabel>( m_BaseGUI, "ClothesNameLab" );
		
		InitTitle();

		EnalbeFadeEffect(true);
	}

	void InitTitle()
	{
		m_TitleBar.Init_ByAutoClone( m_BaseGUI, 893 );
		m_TitleBar.SetPreBtn_CB( OnPreBtn_Click );
	}

	/// <summary>
	/// Resets the hero selector to hero 1, matching the hero that SyncRoleDataFinish shows first.
	/// </summary>
	public override void Show()
	{
		base.Show();

		UI_PVPRoleChange.Instance.Show();
		UI_PVPRoleChange.Instance.Reset();
		UI_RoleInfo.Instance.Show();
	}
	
	/// <summary>
	/// Hide destroyed the model, so coming back respawns the last viewed hero and resummons the pet
	/// from the cached data without a new query.
	/// </summary>
	public void Show_ForReturn()
	{
		SetFadeInType_PrevPage();
		
		UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );

		ShowRoleSprite(m_NowHeroID);
		ShowPet();
	}
	
	public override void Hide()
	{
		base.Hide();

		if( m_TempRole != null )
			m_TempRole.DestroyGameObjectSprite();
		m_TempRole = null;

		UI_PVPRoleChange.Instance.Hide();
		UI_RoleInfo.Instance.Hide();
	}
	
	/// <summary>
	/// The equip button's visibility stands in for the current state, so SetFunBtnVisible runs only
	/// when the attribute panel opens or closes, not on every frame.
	/// </summary>
	public override void Update()
	{
		base.Update();

		if( UI_RoleInfo.Instance.IsShowRoleAttrUI() == true )
		{
			if( m_ShowAllEquipBtn.GetVisible() == true )
				SetFunBtnVisible(false);
		}
		else
		{
			if( m_ShowAllEquipBtn.GetVisible() == false )
				SetFunBtnVisible(true);
		}
	}

	protected override void ChangePackageTitleParentOnUI()
	{
		m_TitleBar.ChangeParentGameObject( true );
	}

	protected override void ChangePackageTitleParentOutUI()
	{
		m_TitleBar.ChangeParentGameObject( false );
	}
	
	public override bool OnDeviceReturnBtnPress()
	{
		switch(m_emReturn)
		{
		case ENUM_Function.PVP_Challenge:
			UI_PVPChallenge.Instance.Show_ForReturn();
			break;
		case ENUM_Function.PVP_Target:
			UI_PVPTarget.Instance.Show_ForReturn();
			break;
		case ENUM_Function.DungeonEenter:
			UI_DungeonEnter.Instance.Show_ForReturn();
			break;
		case ENUM_Function.DungeonList:
			UI_DungeonList.Instance.Show_ForReturn();
			break;
		// Any unlisted source logs a warning and falls back to the dungeon map's function.
		default:
			Debug.LogWarning("沒有針對["+m_emReturn+"]設定返回界面 ");
			UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
			break;
		}
		return true;
	}
	
	/// <summary>
	/// Rejects repeat queries within 5 seconds of real time. Example: a query at 10.0 s followed by
	/// one at 13.2 s gives 3.2 &lt; 5, so a notice appears and nothing else changes. A query at
	/// 15.1 s goes through and becomes the new reference time.
	/// </summary>
	public void QueryRole(int WorldID, int RoleDBID, ENUM_Function emReturn)
	{
		float QueryCurTime = Time.realtimeSinceStartup;
		if (m_LastQueryTime != 0 && (QueryCurTime - m_LastQueryTime) < 5) 
		{
			UI_OkCancelBox.Instance.SetNotifyBox ( GameDataDB.StrID(612), 50 );
			return;
		}
		m_LastQueryTime = QueryCurTime;
			
		m_emReturn = emReturn;

		SetFadeInType_NextPage();
		UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );
		
		UI_WaitRespone.Instance.Show();

		// Clears the caches before the request so the sync callbacks fill them from empty.
		m_HeroDatas.Clear();
		m_PetDatas.Clear();
		m_ItemDatas.Clear();

		JsonSlot_PVP.GetRoleFullData(WorldID, RoleDBID);
	}
	
	public void SyncHeroData(S_HeroData pHeroData)
	{
		if( m_HeroDatas.ContainsKey(pHeroData.iHeroID) == true )
			m_HeroDatas[pHeroData.iHeroID] = pHeroData;
		else
			m_HeroDatas.Add(pHeroData.iHeroID, pHeroData);
	}
	
	/// <summary>
	/// Pets and items are appended without any duplicate check; only the next QueryRole clears
	/// them.
	/// </summary>
	public void SyncPetData(S_PetData pPetData)
	{
		m_PetDatas.Add(pPetData);
	}
	
	public void SyncItemData(S_ItemData pItemData)
	{
		m_ItemDatas.Add(pItemData);
	}
	
	/// <summary>
	/// Always shows hero 1, whichever hero was selected before the query.
	/// </summary>
	public void SyncRoleDataFinish()
	{
		UI_WaitRespone.Instance.Hide();
		
		ShowRoleSprite(1);
		ShowPet();
	}
	
	public int GetNowHeroID()
	{
		return m_NowHeroID;
	}
	
	public S_HeroData GetNowHeroData()
	{
		if( m_HeroDatas.ContainsKey( m_NowHeroID ) == true )
			return m_HeroDatas[m_NowHeroID];
		
		return null;
	}
	
	/// <summary>
	/// The ID becomes current before the lookup, so an unknown ID only logs a warning and still
	/// changes GetNowHeroID. The previous model is destroyed before the new one is spawned.
	/// </summary>
	public void ShowRoleSprite(int HeroID)
	{
		m_NowHeroID = HeroID;
		if( m_HeroDatas.ContainsKey(HeroID) == false )
		{
			Debug.LogWarning("CreateRoleSprite:無法取得HeroID["+HeroID+"]的資訊");
			return;
		}
		
		if (m_TempRole != null)
			m_TempRole.DestroyGameObjectSprite();

		S_HeroData pHeroData = m_HeroDatas[HeroID];
		pHeroData.GetEquipItem(true);
		
		int iObjID = Project1App.instance.ClientGameObjSys.CreateHeroSprite(-1, pHeroData, Vector3.zero, Vector3.forward);
		m_TempRole = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(iObjID);
		if (m_TempRole == null)
		{
			Debug.LogWarning("SetupLobby_CreateHeros:無法取得建部GameObjectSprite[" + iObjID + "]");
			return;
		}
		
		// A missing movement motor only logs a warning; the model is still placed.
		M_MovementMotor pMovementMotor = m_TempRole.GetGameObject().GetComponent<M_MovementMotor>();
		if (pMovementMotor == null)
		{
			Debug.LogWarning("SetupLobby_CreateHeros:無法取得M_MovementMotor");
		}
		else
		{
			pMovementMotor.SetEnable(false);
		}
		
		Vector3 vPos = Vector3.zero;
		Vector3 vDir = Vector3.zero;
		Project1App.instance.LobbySystem.GetLobbyRolePos(ENUM_RolePos.RoleUI, ref vPos, ref vDir);
		
		m_TempRole.SetPositionAndDirection(vPos, vDir, true);
		
		ShowBuyInfo( pHeroData );
		
		// Refreshes the role info panel after m_NowHeroID and the model have changed.
		UI_RoleInfo.Instance.RefreshUI();
	}

	/// <summary>
	/// Rebuilds the local rotation from the current Y angle plus the delta, zeroing X and Z.
	/// Example: Y at 30 with a delta of -10 gives 20.
	/// </summary>
	public void SetPVPRoleRotateY( float RotateY )
	{
		if( m_TempRole == null )
			return;
		Quaternion DeltaRot = Quaternion.identity;
		DeltaRot.eulerAngles = new Vector3(0, m_TempRole.GetGameObject().transform.localEulerAngles.y + RotateY, 0);
		m_TempRole.GetGameObject().transform.localRotation = DeltaRot;
	}
	
	public void ChangeShowRoleSprite()
	{
		if( m_NowHeroID == 1 )
			ShowRoleSprite(2);
		else
			ShowRoleSprite(1);
	}
	
	/// <summary>
	/// Summons only the first pet; an empty list does nothing.
	/// </summary>
	void ShowPet()
	{
		if( m_PetDatas == null || m_PetDatas.Count <= 0 )
			return;
		
		Project1App.instance.PetWeaponSys.SummonFriendPetWeapon( m_PetDatas[0] );
	}
	
	/// <summary>
	/// Skipped while the role attribute panel is open; SetFunBtnVisible(true) calls this again once
	/// that panel closes.
	/// </summary>
	void ShowBuyInfo( S_HeroData pHeroData )
	{
		if( UI_RoleInfo.Instance.IsShowRoleAttrUI() == true )
			return;
		
		m_pHeadItemData = pHeroData.GetEquipItemData_ByHeroIDAndEquipPos( ENUM_EquipPosition.CosHead );
		SetBuyInfo( m_pHeadItemData, m_BuyHeadBtn, m_HeadIcon, m_HeadNameLab );
		
		m_pClothesItemData = pHeroData.GetEquipItemData_ByHeroIDAndEquipPos( ENUM_EquipPosition.CosClothes );
		SetBuyInfo( m_pClothesItemData, m_BuyClothesBtn, m_ClothesIcon, m_ClothesNameLab );
	}
	
	/// <summary>
	/// Null or empty items hide the button, icon and label together. A missing template leaves them
	/// visible with the previous text and icon.
	/// </summary>
	void SetBuyInfo( S_ItemData pItemData, NGUIButton pBtn, NGUISprite pIcon, NGUILabel pNameLab )
	{
		if( pItemData == null || pItemData.IsEmpty() == true )
		{
			pBtn.SetVisible( false);
			pNameLab.SetVisible( false );
			pIcon.SetVisible( false );
			return;
		}

		pBtn.SetVisible( true);
		pNameLab.SetVisible( true );
		pIcon.SetVisible( true );
		
		S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
		if( pItemTmp == null )
		{
			Debug.LogWarning("SetBuyInfo:無法取得道具["+pItemData.iItemDBFID+"]的樣版");
			return;
		}

		pNameLab.Text = pItemTmp.Name;
		
		NGUIGenerator.SetItemIcon(pIcon, pItemData.GetItemSpriteName_WithColor() );
		
	}
	
	/// <summary>
	/// Buys through the lowest-priced store entry for the item ID. When there is no entry, notice
	/// 539 is shown; when CheckCanBuy fails, it returns without any message of its own.
	/// </summary>
	public void BuyItem( S_ItemData pItemData )
	{
		if( pItemData == null )
		{
			Debug.LogWarning("BuyItem:傳入的ItemData是空的無法執行");
			return;
		}
		
		S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
		if( pItemTmp == null )
			return;
		
		S_Store_Tmp pStore_Tmp = S_Store_Tmp.GetLowerPriceID( pItemData.iItemDBFID );
		if( pStore_Tmp == null )
		{
			UI_OkCancelBox.Instance.SetNotifyBox( GameDataDB.StrID(539), 50 );
			return;
		}

		if( Project1App.instance.StoreSys.CheckCanBuy( pStore_Tmp.GUID ) == false )
		{
			return;
		}
		
		Project1App.instance.StoreSys.BuyStoreItem( pStore_Tmp.GUID );
	}

	/// <summary>
	/// Builds a new list of the cached items whose equip hero ID matches, in the order they were
	/// synced.
	/// </summary>
	public List<S_ItemData> GetEquiItem( int iHeroID )
	{
		List<S_ItemData> EquipItemDatas = new List<S_ItemData>();
		
		foreach( S_ItemData pItemData in m_ItemDatas )
		{
			if( pItemData.iEquipHeroID != iHeroID )
				continue;

			EquipItemDatas.Add(pItemData);
		}

		return EquipItemDatas;
	}
	
	/// <summary>
	/// Returns the cached list itself, not a copy, so callers see later syncs and clears.
	/// </summary>
	public List<S_PetData> GetPetData()
	{
		return m_PetDatas;
	}

	/// <summary>
	/// Hiding covers all four buttons. Showing restores the two list buttons and leaves the buy
	/// buttons to ShowBuyInfo for the current hero.
	/// </summary>
	public void SetFunBtnVisible(bool bValue)
	{
		if( bValue == false )
		{
			m_BuyHeadBtn.SetVisible(false);
			m_BuyClothesBtn.SetVisible(false);
			m_ShowAllEquipBtn.SetVisible(false);
			m_ShowAllPetBtn.SetVisible(false);
		}
		else
		{
			m_ShowAllEquipBtn.SetVisible(true);
			m_ShowAllPetBtn.SetVisible(true);
			ShowBuyInfo( GetNowHeroData() );
		}
	}
	
	/// <summary>
	/// The title bar's back button behaves exactly like the device back button.
	/// </summary>
	void OnPreBtn_Click( NGUIElement Element, object UserData )
	{		
		OnDeviceReturnBtnPress();
	}

	void OnBuyHeadBtn_Click( NGUIElement Element, object UserData )
	{		
		BuyItem( m_pHeadItemData );
	}

	void OnBuyClothesBtn_Click( NGUIElement Element, object UserData )
	{		
		BuyItem( m_pClothesItemData );
	}

	void OnShowAllEquipBtn_Click( NGUIElement Element, object UserData )
	{		
		UI_PVPRoleEquipItemPackage.Instance.SetShowEquipItem();
	}

	void OnShowAllPetBtn_Click( NGUIElement Element, object UserData )
	{		
		UI_PVPRolePetPackage.Instance.SetShowPet();
	}
}
