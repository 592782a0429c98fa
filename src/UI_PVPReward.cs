/*
 * Lazily created singleton screen that lists the PVP rank rewards and lets the player claim one.
 * Initialize builds a reward slot container and clones the player info panel from UI_PVPRank into
 * this GUI. CrateRankData fills the inherited m_pRewardDatas from PVPRewardDB in the table's
 * iteration order, and ShowPVPRewardInfo draws that list. The claim button runs a chain of checks
 * and then sends a claim request, leaving a wait panel up until the server answers.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;

public class UI_PVPReward : UI_PVPRewardBase
{
	const string				GUI_PREFAB_PATH = "PVPRewardGUI";
	static UI_PVPReward			_instance = null;
	
	T_UISlotContainer<cUIPVPRewardSlot> m_RewardContainer = new T_UISlotContainer<cUIPVPRewardSlot>();
	cUIPVPTargetInfo m_TargetInfo = new cUIPVPTargetInfo();
	
	private UI_PVPReward():
		base(GUI_PREFAB_PATH)
	{
	}
	
	public static UI_PVPReward Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new UI_PVPReward();
			}
			return _instance;
		}
	}
	
	public override void Initialize()
	{
		if( IsInitialize() == true )
			return;
		
		base.Initialize();

		// The numeric argument 3 is passed through to the container unchanged.
		m_RewardContainer.InitContainer(m_BaseGUI, "RewardInfoPlane(ClippedView)", "RewardInfoGrid", "RewardSlot", 3);

		// The clone is activated and parented under this GUI at its own local position, so it
		// appears where it sat in the rank screen's layout.
		GameObject TargetInfoUI = UI_PVPRank.Instance.ClonePVPPlayerInfo();
		NGUICustomTools.SetActiveAll(TargetInfoUI, true);
		NGUICustomTools.AddGameObject(m_BaseGUI, TargetInfoUI, TargetInfoUI.transform.localPosition);

		m_TargetInfo.Init(TargetInfoUI, 648, false, GetFunction());

		EnalbeFadeEffect(true);
	}
	
	public override void ShowPlayerInfo()
	{
		m_TargetInfo.ShowTargetInfo(Project1App.RoleSys().GetRolePVPQueryData());
		m_TargetInfo.SetDetailBtnVisible(false);
	}
	
	public override void ShowPVPRewardInfo()
	{
		base.ShowPVPRewardInfo();

		m_RewardContainer.ShowGameList(m_pRewardDatas, true);
	}

	/// <summary>
	/// Each reward row wraps one PVPRewardDB template, in the table's iteration order. The list is
	/// rebuilt from scratch on every call, so repeated calls do not add duplicates.
	/// </summary>
	public override void CrateRankData()
	{
		m_pRewardDatas = new List<I_GameData>();
		int iDataSize = GameDataDB.PVPRewardDB.GetDataSize();
		int iCompareRank = 0;
		
		// Rewinds the table's ordered cursor so the loop reads every entry from the first.
		// GetBestRankRewardTmp walks the same cursor.
		GameDataDB.PVPRewardDB.ResetByOrder();
		for( int i = 0; i < iDataSize; i++)
		{
			S_PVPReward_Tmp pData = GameDataDB.PVPRewardDB.GetDataByOrder();
			
			iCompareRank = pData.GetGUID();
			
			S_PVPRewardData PVPRewardData = new S_PVPRewardData();
			PVPRewardData.RewardTmp = pData;
			m_pRewardDatas.Add(PVPRewardData);
		}
	}
	
	/// <summary>
	/// The device back button always leads back to the PVP rank screen.
	/// </summary>
	public override bool OnDeviceReturnBtnPress()
	{
		UI_PVPRank.Instance.Show_ForReturn();
		return true;
	}
	
	/// <summary>
	/// Returns the first template in table order whose GUID is at or above the given rank, so the
	/// GUID acts as a rank ceiling. Example: rank 7 with entries 1, 5, 10 in that order returns 10.
	/// Returns null when the rank is above every GUID.
	/// </summary>
	public S_PVPReward_Tmp GetBestRankRewardTmp(int iPVPRank)
	{
		S_PVPReward_Tmp RewardTmp = null;
		
		int iDataSize = GameDataDB.PVPRewardDB.GetDataSize();
		GameDataDB.PVPRewardDB.ResetByOrder();
		S_PVPReward_Tmp pData = null;
		for( int i = 0; i < iDataSize; i++)
		{
			pData = GameDataDB.PVPRewardDB.GetDataByOrder();
			if( pData == null )
				continue;
			
			if( iPVPRank <= pData.GUID )
			{
				RewardTmp = pData;
				break;
			}
		}
		return RewardTmp;
	}
	
	/// <summary>
	/// The checks run in this order: a negative rank (string 625), a reward already claimed (624),
	/// no matching tier (598), a missing gift box template (warning log only), then a failed space
	/// check for one box. Each failure stops the claim.
	/// </summary>
	public override void OnGetRewardBtn_Click( NGUIElement Element, object UserData )
	{
		int iPVPRank = Project1App.RoleSys().GetRolePVPQueryData().Rank;
		if( iPVPRank < 0 )
		{
			UI_OkCancelBox.Instance.SetNotifyBox( GameDataDB.StrID(625), 50 );
			return;
		}

		if( m_bPVPRewardState == true )
		{
			UI_OkCancelBox.Instance.SetNotifyBox( GameDataDB.StrID(624), 50 );
			return;
		}
			
		S_PVPReward_Tmp RewardTmp = GetBestRankRewardTmp( iPVPRank );
		if( RewardTmp == null )
		{
			UI_OkCancelBox.Instance.SetNotifyBox( GameDataDB.StrID(598), 50 );
			return;
		}
		
		S_GiftBox_Tmp pGiftBox = GameDataDB.GiftBoxDB.GetData( RewardTmp.GiftBoxID );
		if( pGiftBox == null )
		{
			Debug.LogWarning( "OnGetRewardBtn_Click:PVP獎勵GUID["+RewardTmp.GUID+"]中設定的GiftBoxID["+RewardTmp.GiftBoxID+"]沒有對應的樣版" );
			return;
		}
		
		if( pGiftBox.GiftBoxNeedSize_ForReward( 1 ) == false )
			return;

		// The wait panel stays up until the server replies to this request.
		UI_WaitRespone.Instance.Show();
		JsonSlot_PVP.GetPVPRankReward();
	}
}
