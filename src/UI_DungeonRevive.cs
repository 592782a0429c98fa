/*
 * Drives the dungeon death and failure popup: a revive offer paid in mall currency, a paid offer
 * to continue an active dungeon, and a PVP loss notice. The two deferred paths, active-dungeon
 * failure and PVP failure, set a wait flag, and ForceUpdate then opens the popup or notice only
 * once UI_DungeonEffect's failure effect is no longer visible. While the popup is up, LockUI
 * freezes game time and locks other buttons, and Hide undoes both. The continue button is reused:
 * each entry point assigns its own click handler and text. Confirm dialogs disable both buttons,
 * and the OK, cancel and notify callbacks re-enable them.
 */
using UnityEngine;
using GameFramework;



public class UI_DungeonRevive : NGUIChild {
	//-- 宣告 --
	private enum StrID
	{
		Title				= 0,
		GiftBox			= 1,
		Stone				= 2,
		Money				= 3,
		ItemMallMoney		    = 4,
		Warrning			    = 5,
	}
	
	private const string GUI_PREFAB_PATH = @"DungeonReviveGUI";
	private const int CONTINUE_COMPAIGN_COST = 10;

	private static UI_DungeonRevive _instance;
	//成員
	private NGUIButton				m_FinishBtn;
	private NGUIButton				m_ContinueBtn;
	private bool						m_WaitToShow;
	private bool						m_WaitToShowNotify;
	private int						m_DeadCount	        = 0;
	/// <summary>
	/// Six labels are registered under the StrID keys in Initialize and filled per case by
	/// ShowText.
	/// </summary>
	private C_TextMapping 			m_TextMapping	    = new C_TextMapping();
	/// <summary>
	/// Realtime stamps for a 0.5 s click debounce; 0 means the button has not been clicked yet.
	/// </summary>
	private float						m_LastFinishBtnTime;
	private float						m_LastContinueBtnTime;
	
	//-- property --
	public static UI_DungeonRevive Instance {
		get {
			if (_instance == null) {
				_instance = new UI_DungeonRevive();
			}
			return _instance;
		}
	}
	
	//-- 載入&使用&卸載 --
	private UI_DungeonRevive():base(GUI_PREFAB_PATH) {
		
	}
	
	public override void Initialize() {
		
		if (IsInitialize())
			return;
		
		base.Initialize();
		
		m_FinishBtn		   = NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "FinishBtn", OnFinishBtn_Click, null, 363, "sound002");
		// Registered with no click handler; ShowRevive or ShowActiveDungeonFail assigns one before
		// the popup is used.
		m_ContinueBtn	   = NGUICustomTools.SetButton_withIgnoreLock(m_BaseGUI, "ContinueBtn", null, null, 364, "sound002");
		
		m_TextMapping.Release();
		m_TextMapping.Register_Label(m_BaseGUI, (int)StrID.Title, "TitleLab");
		m_TextMapping.Register_Label(m_BaseGUI, (int)StrID.GiftBox, "DropItemLab");
		m_TextMapping.Register_Label(m_BaseGUI, (int)StrID.Stone, "DropStoneLab");
		m_TextMapping.Register_Label(m_BaseGUI, (int)StrID.Money, "DropMoneyLab");
		m_TextMapping.Register_Label(m_BaseGUI, (int)StrID.ItemMallMoney, "DiamondLab");
		m_TextMapping.Register_Label(m_BaseGUI, (int)StrID.Warrning, "WarningLab");
		m_TextMapping.ClearAllText();
		
		NGUICustomTools.SetLabel(m_BaseGUI, "NotifyTitleLab", 670);
		NGUICustomTools.SetButton(m_BaseGUI, "Button0", null, null, 671, string.Empty);
		NGUICustomTools.SetButton(m_BaseGUI, "Button1", null, null, 672, string.Empty);
		NGUICustomTools.SetButton(m_BaseGUI, "Button2", null, null, 673, string.Empty);
		Hide();
	}
	
	public override void Show()
	{
		base.Show();
		UI_RoleInfoBar.Instance.SetHP( 0, true );
		LockUI();
	}
	
	private void LockUI()
	{
		// Pauses the game under the popup; the button debounce uses realtimeSinceStartup, which
		// keeps running at time scale 0.
		Time.timeScale = 0.0f;
		C_EffectCreator.StopShakeCamera();
		NGUIButton.SetLockButton(true);
	}
	
	public override void Hide()
	{
		base.Hide();
		Time.timeScale = 1f;
		NGUIButton.SetLockButton(false);
		UI_WaitRespone.Instance.Hide();
		// Restores the buttons that the confirm dialogs disabled, including after a successful
		// revive request, which leaves them off.
		SetButtomEnable(true);
	}
	
	public override void ForceUpdate()
	{
		base.ForceUpdate();
		
		if (m_WaitToShow) {
			// Returning here also skips the notify check below for this update.
			if ( UI_DungeonEffect.Instance.IsVisible() ) return;
			
			Show();
			m_WaitToShow		    = false;
		}
		
		if(m_WaitToShowNotify){
			if ( UI_DungeonEffect.Instance.IsVisible() ) return;
			
			UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(649), 50, CB_PVPFailOK, null);
			m_WaitToShowNotify	= false;
			LockUI();
		}
		
	}
	
	private void CB_PVPFailOK(NGUIButton btn){
		JsonSlot_Dungeon.BackToGameServer();
	}
	/// <summary>
	/// Shows the popup at once and points the continue button at the revive flow; m_DeadCount
	/// counts only calls to this method.
	/// </summary>
	public void ShowRevive( int GiftBoxCount, int StoneCount, int Money )
	{
		Show();
		
		m_TextMapping.ShowText((int)StrID.Title, 366, true);
		m_ContinueBtn.Text				= GameDataDB.StrID(364);
		m_ContinueBtn.OnClickCallBack	= OnReviveBtn_Click;
		
		SetDungeonRewardInfo( GiftBoxCount, StoneCount, Money );
		
		C_RoleDataEx pRoleData = Project1App.RoleSys().GetRoleData();
		if ( pRoleData != null ) {
			//復活鑽石
			m_TextMapping.ShowText((int)StrID.ItemMallMoney, string.Format("x{0}", pRoleData.GetReviveCost()), true);
			//警訊
			string Warnning = GameDataDB.StrID(361) + '\n' + GameDataDB.StrID(396) + '\n';
			Warnning += string.Format(GameDataDB.StrID(362), pRoleData.GetItemMallMoney());
			m_TextMapping.ShowText((int)StrID.Warrning, Warnning, true);
		}
		
		++m_DeadCount;
	}
	
	public int GetDeadCount() { return m_DeadCount; }
	
	public void ResetDeadcount() {
		m_DeadCount	    = 0;
	}
	
	
	/// <summary>
	/// Initializes on demand because it can run before the popup has ever been shown; the popup
	/// itself opens later in ForceUpdate after the failure effect ends.
	/// </summary>
	public void ShowActiveDungeonFail( int GiftBoxCount, int StoneCount, int Money )
	{
		if(!IsInitialize())
			Initialize();
		
		m_TextMapping.ShowText((int)StrID.Title, 370, true);
		m_ContinueBtn.Text				= GameDataDB.StrID(383);
		m_ContinueBtn.OnClickCallBack	= OnContinueCompaignBtn_Click;
		
		SetDungeonRewardInfo(GiftBoxCount, StoneCount, Money);
		
		C_RoleDataEx pRoleData = Project1App.RoleSys().GetRoleData();
		if ( pRoleData != null ) {
			m_TextMapping.ShowText((int)StrID.ItemMallMoney, string.Format("x{0}", CONTINUE_COMPAIGN_COST), true);
			//警訊
			string Warnning = GameDataDB.StrID(361) + '\n';
			Warnning += string.Format(GameDataDB.StrID(757), CONTINUE_COMPAIGN_COST);
			m_TextMapping.ShowText((int)StrID.Warrning, Warnning, true);
		}
		
		UI_DungeonEffect.Instance.ShowEffect(ENUM_DungeonUIEffect.Failed);
		m_WaitToShow		= true;
	}
	
	public void ShowPVPDungeonFail(){
		if(!IsInitialize())
			Initialize();
		UI_DungeonEffect.Instance.ShowEffect(ENUM_DungeonUIEffect.Failed);
		m_WaitToShowNotify	= true;
	}	
	
	private void SetDungeonRewardInfo( int GiftBoxCount, int StoneCount , int Money )
	{	
		m_TextMapping.ShowText((int)StrID.GiftBox, GiftBoxCount.ToString(), true);
		m_TextMapping.ShowText((int)StrID.Stone, StoneCount.ToString(), true);
		m_TextMapping.ShowText((int)StrID.Money, Money.ToString(), true);
	}
	
	private void SetButtomEnable( bool value ){
		m_FinishBtn.SetEnabled(value);
		m_ContinueBtn.SetEnabled(value);
	}
	
	//-- 事件 --
	private void OnFinishBtn_Click(NGUIElement Element, object UserData)
	{	
		float fTime = Time.realtimeSinceStartup;
		// Example: clicks at 10.0 s and 10.3 s differ by 0.3 s, under 0.5, so the second is
		// ignored; a click at 10.6 s goes through.
		if (m_LastFinishBtnTime != 0.0f && fTime - m_LastFinishBtnTime < 0.5f)
			return;
		m_LastFinishBtnTime = fTime;
		
		string strText	    = GameDataDB.StrID(361);
		
		UI_OkCancelBox.Instance.SetOkCancelBox( strText, 50, 51, CB_FinishOK, null);
		UI_OkCancelBox.Instance.SetCancelCallback( CB_FinishCancel, null );
		
		SetButtomEnable(false);
	}
	
	private void CB_FinishOK(NGUIButton btn)
	{
		
		Hide();
		JsonSlot_Dungeon.PlayerRequestRevive( ENUM_ReviveType.ExitDungeon );
		// Restamps so a click that lands right after the dialog closes is debounced too.
		m_LastFinishBtnTime = Time.realtimeSinceStartup;
		SetButtomEnable(true);
	}
	
	private void CB_FinishCancel(NGUIButton btn)
	{
		m_LastFinishBtnTime = Time.realtimeSinceStartup;
		SetButtomEnable(true);
	}
	
	private void OnReviveBtn_Click(NGUIElement Element, object UserData)
	{
		float fTime = Time.realtimeSinceStartup;
		if (m_LastContinueBtnTime != 0.0f && fTime - m_LastContinueBtnTime < 0.5f)
			return;
		m_LastContinueBtnTime = fTime;
		
		C_RoleDataEx pRoleData = Project1App.RoleSys().GetRoleData();
		if ( pRoleData == null ) {
			Debug.LogWarning("OnReviveBtn_Click:捉不到角色");
			return;
		}
		
		string strText	    = string.Format(GameDataDB.StrID(368), pRoleData.GetReviveCost());
		UI_OkCancelBox.Instance.SetOkCancelBox( strText, 50, 51, CB_ReviceOK, null );
		UI_OkCancelBox.Instance.SetCancelCallback( CB_ReviceCancel, null );
		
		// Both buttons stay disabled until a cancel, notify or OK callback, or Hide, re-enables
		// them.
		m_FinishBtn.SetEnabled(false);
		m_ContinueBtn.SetEnabled(false);
	}
	
	private void CB_ReviceOK(NGUIButton btn)
	{
		
		C_RoleDataEx pRoleData = Project1App.RoleSys().GetRoleData();
		if ( pRoleData == null ) {
			SetButtomEnable(true);
			Debug.LogWarning("CB_ReviceOK:捉不到角色");
			return;
		}
		
		// When the player is short of currency, a notice replaces the request, and the buttons
		// stay disabled until CB_NotifyBoxOK.
		if ( Project1App.RoleSys().CheckItemMallMoneyEnough( pRoleData.GetReviveCost() ) == false ) {
			UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(392), 50, CB_NotifyBoxOK, null );
			return;
		}
		
		JsonSlot_Dungeon.PlayerRequestRevive( ENUM_ReviveType.InDeadPlace );
		GameLog.ItemMallMoneyUse( ENUM_ItemMallUse.Revive, 0, pRoleData.GetReviveCost() );
		
		// The wait indicator stays until Hide, which hides it and re-enables the buttons.
		UI_WaitRespone.Instance.Show();
		m_LastContinueBtnTime = Time.realtimeSinceStartup;
	}
	
	private void CB_NotifyBoxOK(NGUIButton btn)
	{
		m_LastContinueBtnTime = Time.realtimeSinceStartup;
		SetButtomEnable(true);
	}
	
	private void CB_ReviceCancel(NGUIButton btn)
	{
		m_LastContinueBtnTime = Time.realtimeSinceStartup;
		SetButtomEnable(true);
	}
	
	
	/// <summary>
	/// Unlike the revive and finish clicks, this handler has no debounce; the cost shown is the
	/// fixed CONTINUE_COMPAIGN_COST.
	/// </summary>
	private void OnContinueCompaignBtn_Click(NGUIElement Element, object UserData)
	{
		C_RoleDataEx pRoleData = Project1App.RoleSys().GetRoleData();
		if ( pRoleData == null ) {
			return;
		}
		
		string strText	    = string.Format(GameDataDB.StrID(758), CONTINUE_COMPAIGN_COST);
		
		UI_OkCancelBox.Instance.SetOkCancelBox( strText, 50, 51, CB_ContinueOK, null);
		UI_OkCancelBox.Instance.SetCancelCallback( CB_ContinueCancel, null );
		
		SetButtomEnable(false);
	}
	
	public void CB_ContinueOK(NGUIButton btn)
	{
		
		// The buttons stay disabled here; only Hide re-enables them after this request.
		JsonSlot_Dungeon.PlayerContinueDungeon( true );
		UI_WaitRespone.Instance.Show();
	}
	
	public void CB_ContinueCancel(NGUIButton btn)
	{
		m_LastContinueBtnTime = Time.realtimeSinceStartup;
		SetButtomEnable(true);
	}
}
