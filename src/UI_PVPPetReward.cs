/*
 * Singleton window that lists pet PVP rewards and lets the player claim the reward for their
 * current pet rank. CrateRankData fills m_pRewardDatas from PVPRewardPetDB in table order, and
 * ShowPVPRewardInfo shows that list in the slot container. Initialize copies the target info panel
 * from UI_PVPPetRank instead of finding one in its own prefab. The device return button goes back
 * to that rank window. A claim checks the rank, the reward state, the reward bracket, the gift box
 * template and the bag space before showing the waiting indicator.
 */
using GameFramework;
using System;
using System.Collections.Generic;
public class UI_PVPPetReward : UI_PVPRewardBase
{
    const string GUI_PREFAB_PATH = "PVPRewardGUI";
    private static UI_PVPPetReward _instance;
    private T_UISlotContainer<cUIPVPPetReweadSlot> m_RewardContainer = new T_UISlotContainer<cUIPVPPetReweadSlot>();
    cUIPVPTargetPetInfo m_TargetInfo = new cUIPVPTargetPetInfo();

    #region static function
    private UI_PVPPetReward()
        : base(GUI_PREFAB_PATH)
    {            
    }

    public static UI_PVPPetReward Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PVPPetReward();          
            }
            return _instance;
        }
    }
    #endregion

    public override void Initialize()
    {
        if (IsInitialize())  //目前UI沒有 Release 的機制, 如果發現有載入的調用時會不做重新Initialize動作
        {
            return;
        }
        base.Initialize();

        //初始化slot用的container
        m_RewardContainer.InitContainer(m_BaseGUI, "RewardInfoPlane(ClippedView)", "RewardInfoGrid", "RewardSlot", 3);

        //初始化TargetPlayerInfo
        UnityEngine.GameObject obj = UI_PVPPetRank.Instance.ClonePVPPlayerInfo();
        // The copy is activated, then attached to this GUI at the copy's own local position before
        // Init binds it.
        NGUICustomTools.SetActiveAll(obj, true);  //複製rank用的Info
        NGUICustomTools.AddGameObject(m_BaseGUI, obj, obj.transform.localPosition);
        m_TargetInfo.Init(obj, ((int)ENUM_TradeTabType.NSCharacterInfoUI), true, GetFunction());
        EnalbeFadeEffect(true);
    }

    public override void ShowPlayerInfo()
    {
        m_TargetInfo.ShowTargetInfo(Project1App.RoleSys().GetRolePVPQueryData());
    }

    public override void ShowPVPRewardInfo()
    {
        base.ShowPVPRewardInfo();
        m_RewardContainer.ShowGameList(m_pRewardDatas);
    }

    public override void CrateRankData()
    {
        // Rebuilt on every call. ResetByOrder rewinds the table cursor so that iSize calls to
        // GetDataByOrder return the rows in order, one wrapper per row.
        m_pRewardDatas = new List<I_GameData>();

        int iSize = GameDataDB.PVPRewardPetDB.GetDataSize();
        GameDataDB.PVPRewardPetDB.ResetByOrder();
        for (int i = 0; i < iSize; ++i)
        {
            S_PVPRewardPet_Tmp pRewardTmp = GameDataDB.PVPRewardPetDB.GetDataByOrder();

            S_PVPRewardPetData pRewardData = new S_PVPRewardPetData();

            pRewardData.RewardTmp = pRewardTmp;
            m_pRewardDatas.Add(pRewardData);
        }

    }

    public override bool OnDeviceReturnBtnPress()
    {
        // Re-shows the pet rank window through its return path.
        UI_PVPPetRank.Instance.Show_ForReturn();
        return true;
    }

    public S_PVPRewardPet_Tmp GetBestRankRewardTmp(int iPVPRank)
    {
        // Returns the first row in table order whose GUID is at least the given rank, so each GUID
        // works as the upper rank of a bracket. Null rows are skipped. For example, rows with GUID
        // 1, 3 and 10 give the row with GUID 10 for rank 5, and null for rank 11.
        S_PVPRewardPet_Tmp pRankRewardTmp = null;
        int iSize = GameDataDB.PVPRewardPetDB.GetDataSize();
        GameDataDB.PVPRewardPetDB.ResetByOrder();

        S_PVPRewardPet_Tmp pRewardTmp = null;
        for (int i = 0; i < iSize; ++i)
        {
            pRewardTmp = GameDataDB.PVPRewardPetDB.GetDataByOrder();
            if (pRewardTmp == null)
                continue;

            if (iPVPRank <= pRewardTmp.GUID)
            {
                pRankRewardTmp = pRewardTmp;
                break;
            }
        }

        return pRankRewardTmp;
    }

    public override void OnGetRewardBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // Checks run in order, and the first failure stops the claim: a negative rank shows notice
        // 625, a set m_bPVPRewardState shows 624, and a rank with no bracket shows 598.
        int iRank = Project1App.RoleSys().GetRolePVPQueryData().PetPVPRank;
        if (iRank < 0)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(625), 50);
            return;
        }

        if (m_bPVPRewardState)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(624), 50);
            return;
        }

        S_PVPRewardPet_Tmp pBestRewardTmp = GetBestRankRewardTmp(iRank);
        if (pBestRewardTmp == null)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(598), 50);
            return;
        }
        S_GiftBox_Tmp pGiftBoxTmp = GameDataDB.GiftBoxDB.GetData(pBestRewardTmp.GiftBoxID);
        // A bracket that points at a missing gift box template is only logged; the player sees no
        // notice.
        if (pGiftBoxTmp == null)
        {
            UnityEngine.Debug.LogWarning("OnGetRewardBtn_Click:PVP獎勵GUID[" + pBestRewardTmp.GUID + "]中設定的GiftBoxID[" + pBestRewardTmp.GiftBoxID + "]沒有對應的樣版");
            return;
        }

        // When GiftBoxNeedSize_ForReward(1) returns false, the claim ends with no message from
        // this method.
        if (pGiftBoxTmp.GiftBoxNeedSize_ForReward(1) == false) //不夠
            return;

        // All checks passed, so the waiting indicator is shown.
        UI_WaitRespone.Instance.Show();
    }
}
