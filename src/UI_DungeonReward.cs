/*
 * Lists a finished dungeon's item and stone rewards in a shared package view, where the player
 * picks which to claim. Callers clear and fill the reward sets through ResetReward and the
 * SetDungeonReward methods before Show, which sorts them by quality and checks every slot. The
 * execute button collects the checked slot positions and, when the app instance exists, checks for
 * free bag and weapon-card space. It then requests the rewards, logs the stones and, in the lobby
 * state, finishes at once. CheckNextStep then steps through hero level-up, pet level-up and friend
 * prompts before returning to the game server.
 */
using UnityEngine;
using System.Collections.Generic;



public class UI_DungeonReward : UI_IPackagebase {
	
	//固定變數
	private const string GUI_PREFAB_PATH = @"";
	
	private static UI_DungeonReward _instance;
	
	//成員
	private SortRule_DungeonReward		m_DefaultSortRule   = new SortRule_DungeonReward(ENUM_DungeonRewardSort.Qaulity);
	/// <summary>
	/// Holds the reward item and card collections, keyed by ItemPos and CardPos, that the package
	/// view shows.
	/// </summary>
	private FilterRule_DungeonReward	m_FilterRule	    = new FilterRule_DungeonReward();
	
	//-- property --
	public static UI_DungeonReward Instance {
		get {
			if (_instance == null) {
				_instance = new UI_DungeonReward();
			}
			return _instance;
		}
	}
	
	//-- 載入&使用&卸載 --
	private UI_DungeonReward():base(string.Empty) {}
	
	public override void Initialize() {	
		if (IsInitialize())
			return;
		
		base.Initialize();
		SetPackageBaseParam();
		Hide();
	}
	
	private void SetPackageBaseParam(){
		m_PackageBaseParam							= new UIPackageBaseParam();
		m_PackageBaseParam.strTitle					= GameDataDB.StrID(391);
		m_PackageBaseParam.ShowSize.bStonePackageSize	= true;
		m_PackageBaseParam.ShowSize.bItemPackageSize	= true;
		m_PackageBaseParam.GameDataOnSelectedCB		= OnPackageBase_GameDataSelected;
		m_PackageBaseParam.PackageSlotOnClickCB		= OnPackageSlot_Click;
		m_PackageBaseParam.bPackageSlotShowCheckBox	= true;
		
		m_PackageBaseParam.BackGroundType			= 0;
		
		m_PackageBaseParam.bShowBackgroundForButton	= false;
		
		//Btn
		m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null, 0, 0);
		m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null, 0, 0);
		m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, false, null, 0, 0);
		m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null, 0, 0);
		// Only the execute button is enabled; the paging and view buttons are turned off.
		m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, true, OnExecuteBtn_Click, 375, 1);
		
	}
	
	public void ResetReward() {
		m_FilterRule.m_RewardItemData.Clear();
		m_FilterRule.m_RewardCardData.Clear();
	}
	
	public void SetDungeonReward_Item(S_ItemData pItemData) {
		m_FilterRule.m_RewardItemData.Add( pItemData.ItemPos, pItemData );
	}
	
	public void SetDungeonReward_Card(S_CardData pCardData) {
		m_FilterRule.m_RewardCardData.Add( pCardData.CardPos, pCardData );
	}
	
	/// <summary>
	/// Sums stack sizes rather than entries; for example, entries with iCount 3 and 1 give 4.
	/// </summary>
	public int GetRewardItemCount() {
		int count = 0;
		foreach (S_ItemData pData in m_FilterRule.m_RewardItemData.Values) {
			count += pData.iCount;
		}
		return count;
	}
	
	public int GetRewardCardCount() {
		return m_FilterRule.m_RewardCardData.Count;
	}
	
	public override void Show() {
		
		base.Show();
		ShowPackageSize();
		ShowDungeonRewardPackage();
		m_PackageBase.SetFocusOnSlot(0);
	}
	
	private void ShowDungeonRewardPackage() {
		
		m_FilterRule.SortRule	= m_DefaultSortRule;
		GameDataShowRule_Item.SetShowCompareItem(false);
		cUIDataViewSlot_StonePart.SetWeaponType(Project1App.RoleSys().GetNowHero_WeaponType());
		m_PackageBase.ShowPackageView( m_FilterRule, true, true );
		m_PackageBase.SetAllSlotChecked( true );
		m_PackageBase.SetSortOption(new List<cSelectOption>());
		
		m_PackageBase.SetHint( GameDataDB.StrID(387) );
		// With no rewards at all the execute button takes the text for string 383, otherwise
		// string 375; the click still runs the same handler.
		if ( Instance.GetRewardItemCount() + Instance.GetRewardCardCount() <= 0 ) {
			m_PackageBase.SetFuncBtn_Text( ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(383) );
		} else {
			m_PackageBase.SetFuncBtn_Text( ENUM_PGBtn.ExecuteBtn, GameDataDB.StrID(375) );
		}
	}
	
	private void ShowPackageSize(){
		if (Project1App.instance == null)
			return;
		
	}
	
	private void SetPackageSlot_CheckState( cUIPackageSlot pSlot ){
		
		if ( pSlot == null ) {
			Debug.LogWarning("SetPackageSlotCheckState:傳入的Slot是空的");
			return;
		}
		
		pSlot.SetChecked( !pSlot.IsChecked() );
	}
	
	
	/// <summary>
	/// Returns an empty array, never null, when nothing is checked or the checked list is null;
	/// empty entries are logged and left out.
	/// </summary>
	private int[] GetSelectedItemDataPos(){
		
		List<int> pSelectedItem = new List<int>();
		
		List<S_ItemData> pCheckedData = m_PackageBase.GetCheckedGameData<S_ItemData>();
		if ( pCheckedData == null ) {
			Debug.LogWarning("取得的CheckedSlot是空的");
			return pSelectedItem.ToArray();
		}
		
		foreach (S_ItemData pData in pCheckedData) {
			if ( pData.IsEmpty() ) {
				Debug.LogWarning("GetSelectedItemDataPos[" + pData.ItemPos + "]上的S_ItemData是空");
			} else {
				pSelectedItem.Add(pData.ItemPos);
			}
		}
		
		return pSelectedItem.ToArray();
	}
	
	
	private int[] GetSelectedCardDataPos(){
		
		List<int> pSelectedCard = new List<int>();
		
		List<S_CardData> pCheckedData = m_PackageBase.GetCheckedGameData<S_CardData>();
		if ( pCheckedData == null ) {
			Debug.LogWarning("取得的CheckedSlot是空的");
			return pSelectedCard.ToArray();
		}
		
		foreach (S_CardData pData in pCheckedData) {
			if ( pData.IsEmpty() ) {
				Debug.LogWarning("GetSelectedCardDataPos[" + pData.CardPos + "]上的S_CardData是空");
			} else {
				pSelectedCard.Add(pData.CardPos);
			}
		}
		
		return pSelectedCard.ToArray();
	}
	
	
	/// <summary>
	/// Handles one step per call, clearing each flag before showing its screen so that the next
	/// call moves to the next step; it returns to the game server only when nothing is pending.
	/// </summary>
	public void CheckNextStep()
	{
		//檢查有沒有角色升級
		if ( UI_DungeonScore.Instance.GetHeroLvChange() )
		{
			UI_DungeonScore.Instance.SetHeroLvChange(false);
			Hide();
			UI_LevelUp.Instance.ShowLevelUp();
			
		} //檢查有沒有寵物升級
		else if ( UI_DungeonScore.Instance.GetPetLvChange() )
		{
			UI_DungeonScore.Instance.SetPetLvChange(false);
			Hide();
			UI_PetLevelUpInfo.Instance.SetShowPetLevelUp(ENUM_Function.DungeonEenter);
			
		}  //檢查有沒有要加的好友 
		else if ( UI_FriendInfo.Instance.AskAddFriend_AfterDungeonFinish() ) 
		{
			Hide();
		} //通知伺服器離開
		else 
		{
			JsonSlot_Dungeon.BackToGameServer();
		}
	}
	
	//-- 事件 --
	private void OnPackageBase_GameDataSelected(int SlotPos, I_GameData pGameData) {
		
	}
	
	public void OnPackageSlot_Click( cUIPackageSlot pSlot ) {
		
		SetPackageSlot_CheckState(pSlot);
		
		bool bChanged	= UI_ItemPackage.Instance.GetSortWithCardEffect();
		UI_ItemPackage.Instance.SetSortWithCardEffect(false);
		// Turns off UI_ItemPackage's card-effect sort flag while centering the slot, then restores
		// the earlier value.
		m_PackageBase.SpritePackageSlotToCenter(pSlot.GetSlotPos());
		UI_ItemPackage.Instance.SetSortWithCardEffect(bChanged);
	}
	
	
	private void OnExecuteBtn_Click(NGUIElement Element, object UserData) {
		
		//收集勾選的裝備禮物箱編號
		int[] SelectItemPos = GetSelectedItemDataPos();
		
		//收集勾選的魔法石編號
		int[] SelectCardPos = GetSelectedCardDataPos();
		
		if ( SelectItemPos == null || SelectCardPos == null ) {
			Debug.LogWarning("取得選取陣列錯誤");
			return;
		}
		
		string text = string.Empty;
		foreach( int idx in SelectItemPos ){
			
			text += string.Format( "{0},", idx);
		}
		Debug.Log("SelectItemPos:" + text);
		
		text = string.Empty;
		foreach( int idx in SelectCardPos ){	
			text += string.Format( "{0},", idx);
		}
		Debug.Log("SelectCardPos:" + text);
		
		//這段只有在unit test模式才特別執行
		if ( Application.loadedLevelName == "NGUITest" )
		{	
			UI_DungeonScore.Instance.UnitTest2();
			return;
		}
		
		// Without an app instance the space checks are skipped and the request is sent directly.
		if ( Project1App.instance != null ) {
			
			int nItemCount = 0;
			foreach( int idx in SelectItemPos ){
				
				S_ItemData pItemData = m_PackageBase.GetPackageSlotGameData<S_ItemData>(idx);
				if (pItemData == null) {
					continue;
				}
				
				S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
				if (pItemTmp == null) {
					continue;
				}
				
				//可堆疊
				if (pItemTmp.NormalTmp.MaxHeap > 1) {
					
					//身上已有
					if (Project1App.RoleSys().GetItemBodyCount_ByDBFID(pItemData.iItemDBFID) > 0)
						continue;
				}
				
				nItemCount++;
				
			}
			
			int nItemEmpty = Project1App.RoleSys().GetItemBodyEmptyCount();
			if ( nItemEmpty < nItemCount ) {
				
				// The hint's second number is the total count of selected items, not nItemCount.
				string Hint = string.Format( GameDataDB.StrID(376), nItemEmpty, SelectItemPos.Length );
				
				Project1App.instance.StoreSys.ShowBuyMoreItemBody( Hint );
				return;
			}
			
			int nWeaponCardEmtry = Project1App.RoleSys().GetWeaponCardEmptyCount();
			// Each selected stone needs its own free weapon-card slot.
			if ( nWeaponCardEmtry < SelectCardPos.Length ) {
				
				string Hint = string.Format( GameDataDB.StrID(377), nWeaponCardEmtry, SelectCardPos.Length );
				Project1App.instance.StoreSys.ShowBuyMoreWeaponPackage( Hint );
				return;
			}
		}
		
		JsonSlot_Dungeon.GetDungeonReward(SelectItemPos, SelectCardPos);
		DoGameLog( SelectCardPos );
		
		// In the lobby the flow moves on at once; otherwise GetDungeonReward_Done is left to other
		// callers.
		if (Project1App.instance.GetCurrentGameState().name == "LobbyState")
		{	
			GetDungeonReward_Done();
		}
	}
	
	/// <summary>
	/// Logs the DBFIDs of the selected stones with the current dungeon ID, skipping positions whose
	/// slot has no card data.
	/// </summary>
	private void DoGameLog(int[] SelectCardPos)
	{
		if (SelectCardPos == null || SelectCardPos.Length == 0) {
			return;
		}
		
		List<int> pList = new List<int>();
		foreach (int SelectIdx in SelectCardPos) {
			
			S_CardData pData = m_PackageBase.GetPackageSlotGameData<S_CardData>(SelectIdx);
			if (pData == null) {
				Debug.LogWarning("DoGameLog:無法取得位置[" + SelectIdx + "]上的魔法石資料");
				continue;
			}
			
			pList.Add(pData.iCardDBFID);
		}
		
		GameLog.StoneGet( ENUM_StoneGet.Dungeon, pList, Project1App.instance.DungeonSystem.GetDungeonDBFID() );
	}
	
	
	/// <summary>
	/// Has an effect only while the reward view is visible, so calls made after it has been hidden
	/// do nothing.
	/// </summary>
	public void GetDungeonReward_Done() {
		
		if (!IsVisible())
			return;
		
		CheckNextStep();
	}
	
	
	private void OnPackageBase_SortBtnSelected( cSelectOption pSlot ){
		
	}
	
}
