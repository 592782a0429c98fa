/*
 * Holds the local player's account and role state on the client and keeps it in step with server
 * pushes. Each Sync method writes one field or one slot collection of the shared C_RoleDataEx,
 * then refreshes whichever UI panels are visible. The m_RoleSyncDone flag separates the initial
 * bulk load from later live updates, and several Sync methods gate their new-item marking, hero
 * recalculation and panel refreshes on it. Login runs from UpdateAccountData and
 * AddSelectRoleBasicData to SendLoginRole, and SetRoleSyncDone(true) ends the load by moving to
 * the lobby. Getters read the same role data, and VIP limits come from template tables minus
 * per-event use counts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

//角色系統
public class RoleSystem
{
    private VeldavelServerService m_ServerService;
    /// <summary>
    /// Initialize and ResetData replace this object outright, so a caller that kept the reference
    /// from GetRoleData still holds the old object after a reset.
    /// </summary>
    public C_RoleDataEx m_PlayerRoleData      { get; private set; }
    /// <summary>
    /// Role summaries collected during character selection. AddSelectRoleBasicData fills the list,
    /// and RefreshSelectRoleData empties it once it has logged in the first entry.
    /// </summary>
    public List<S_RoleData> m_SelectRoleBasicDatas { get; private set; }

    private String m_AccountName;
    private String m_Password;
    private String m_SID;
    /// <summary>
    /// Stays false until SetRoleSyncDone(true). While false, the Sync methods skip new-pet and
    /// new-quest detection, skip hero recalculation on item changes and skip many panel refreshes.
    /// </summary>
    private bool m_RoleSyncDone = false;
    /// <summary>
    /// Real time of the last accepted hero switch in ChangeHeroByUIEvent, used for its one-second
    /// throttle.
    /// </summary>
    private float m_ChangeHeroTimer = 0;
    /// <summary>
    /// Select-box options built from the hero table on the first ShowHeroSelectBox call and reused
    /// on every later call.
    /// </summary>
    private List<cSelectOption> m_HeroOptions = null;
    /// <summary>
    /// Item-mall money total captured at base-data load or just before the latest SyncItemMallMoney
    /// change. SyncItemMallMoneyGift compares against it to announce gains and losses.
    /// </summary>
    private int m_TempOriginalItemMallMoney = 0;

    /// <summary>
    /// Last PVP query result from the server. GetRolePVPQueryData writes the current PVP score into
    /// it on every read.
    /// </summary>
    public S_RolePVPQueryData m_PVPQueryData;

    /// <summary>
    /// Must run before the Sync and getter calls, since nearly all of them dereference
    /// m_PlayerRoleData, which is null until it is set here.
    /// </summary>
    public void Initialize(VeldavelServerService serverService)
    {
        m_ServerService = serverService;
        m_SelectRoleBasicDatas = new List<S_RoleData>();
        m_PlayerRoleData = new C_RoleDataEx();
        m_PlayerRoleData.emObjectType = ENUM_ObjectType.Player;
        m_SelectRoleBasicDatas.Clear();
    }

    /// <summary>
    /// Drops all role and selection data by allocating new objects. m_RoleSyncDone, the cached hero
    /// options, the money baseline and the stored account name and password keep their current
    /// values.
    /// </summary>
    public void ResetData()
    {
        Debug.Log("角色系統ResetData");
        m_PlayerRoleData = new C_RoleDataEx();
        m_PlayerRoleData.emObjectType = ENUM_ObjectType.Player;
        m_SelectRoleBasicDatas = new List<S_RoleData>();
    }

    /// <summary>
    /// Per-frame hook that drives the main player's controller by hand. It does nothing while no
    /// PlayerSprite has the stored game-object ID, or while that sprite's object lacks an
    /// M_PlayerController.
    /// </summary>
    public void Update()
    {
        PlayerSprite PlayerObj = this.GetMainPlayerGameObjectSprite();
        if (PlayerObj == null)
        {
            return;
        }
        M_PlayerController PlayerController = PlayerObj.GetGameObject().GetComponent<M_PlayerController>();
        if (PlayerController == null)
        {
            return;
        }
        PlayerController.DoUpdate();

    }

    public C_RoleDataEx GetRoleData()
    {
        return m_PlayerRoleData;
    }

    public string GetRoleName()
    {
        return m_PlayerRoleData.GetRoleName();
    }

    public int GetRoleDBID()
    {
        return m_PlayerRoleData.GetRoleDBID();
    }

    public int GetRoleAPSP()
    {
        return m_PlayerRoleData.GetAPSP();
    }
    public void SyncRoleAttr(S_RoleAttr_Plus roleAttrPlus, S_RoleAttr_Finial roleAttr_Finial)
    {
        UpdateAllRoleUI();
    }

    /// <summary>
    /// GetMainPlayerGameObjectSprite, and through it Update, look the player up by the ID stored
    /// here.
    /// </summary>
    public void SetPlayerGameObjID(int PlayerGameObjID)
    {
        m_PlayerRoleData.SetGameObjID(PlayerGameObjID);
    }

    public int GetPlayerGameObjID()
    {
        return m_PlayerRoleData.GetGameObjID();
    }

    /// <summary>
    /// Ends the initial load when called with true. It recalculates every hero's attributes, leaves
    /// the select or login state for the lobby, and reports account, role name, world and highest
    /// hero level to logging and SDK systems. The loading-step display runs for true and false
    /// alike.
    /// </summary>
    public void SetRoleSyncDone(bool bValue)
    {
        UI_IOnLoading.Instance.ShowForLoginServer(ENUM_ShowLoginStep.GameServer_RoleDataFinish);
        m_RoleSyncDone = bValue;
        if (m_RoleSyncDone)
        {
            // A negative ID means no hero filter in CalHeroAttr, so every hero is recomputed now
            // that items and heroes have all arrived.
            CalHeroAttr(-1);
            string sCurStateName = Project1App.instance.GetCurrentGameState().name;
            // Only these two states switch to the lobby. A sync that completes while another state
            // is active leaves that state running.
            if (sCurStateName == "SelectRoleState" || sCurStateName == "LoginState")
            {
                Project1App.instance.ChangeStateByLoading("LobbyState");
            }

            GameLog.SetAccount(m_PlayerRoleData.AccountData.AccountName,
                                m_PlayerRoleData.BaseRoleData.RoleName,
                                m_PlayerRoleData.BaseRoleData.WorldID.ToString());

            GameLog.SetAccountLevel(GetHero_MaxLv());

            // The UC submission needs an active UC login, while the third-party submission below
            // runs either way.
            if (UCSystem.IsLogin())
            {
                UCSystem.SubmitRoleData();
            }
            ThirdPartySystem.SubmitRoleData();
        }
    }

    public bool GetRoleSyncDone()
    {
        return m_RoleSyncDone;
    }

    /// <summary>
    /// Uses an as-cast, so the result is null both when no object has this ID and when that object
    /// is not a PlayerSprite.
    /// </summary>
    public PlayerSprite GetMainPlayerGameObjectSprite()
    {
        return Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(this.GetPlayerGameObjID()) as PlayerSprite;
    }

    /// <summary>
    /// Copies the server's base fields one at a time instead of replacing BaseRoleData. Fields not
    /// listed here, such as WorldID and RoleDBID written by SendLoginRole, keep their values.
    /// </summary>
    public void UpdateRoleBasicData(S_BaseRoleData BaseRoleData)
    {
        m_PlayerRoleData.emObjectType = ENUM_ObjectType.Player;
        m_PlayerRoleData.BaseRoleData.RoleName = BaseRoleData.RoleName;
        m_PlayerRoleData.BaseRoleData.NowSelectedHeroID = BaseRoleData.NowSelectedHeroID;
        m_PlayerRoleData.BaseRoleData.AP = BaseRoleData.AP;
        m_PlayerRoleData.BaseRoleData.SP = BaseRoleData.SP;
        m_PlayerRoleData.BaseRoleData.MaxItemBody = BaseRoleData.MaxItemBody;
        m_PlayerRoleData.BaseRoleData.MaxWeaponCard = BaseRoleData.MaxWeaponCard;
        m_PlayerRoleData.BaseRoleData.MaxPet = BaseRoleData.MaxPet;
        m_PlayerRoleData.BaseRoleData.BodyMoney = BaseRoleData.BodyMoney;

        m_PlayerRoleData.BaseRoleData.ItemMallMoneyGift = BaseRoleData.ItemMallMoneyGift;
        m_PlayerRoleData.BaseRoleData.ItemMallMoney = BaseRoleData.ItemMallMoney;
        m_PlayerRoleData.BaseRoleData.ItemMallMoneySum = BaseRoleData.ItemMallMoneySum;
        m_PlayerRoleData.BaseRoleData.VIPLevel = BaseRoleData.VIPLevel;
        m_PlayerRoleData.BaseRoleData.GMVIPLevel = BaseRoleData.GMVIPLevel;

        m_PlayerRoleData.BaseRoleData.PVPScore = BaseRoleData.PVPScore;
        m_PlayerRoleData.BaseRoleData.Fame = BaseRoleData.Fame;

        m_PlayerRoleData.BaseRoleData.PVPPetPos = BaseRoleData.PVPPetPos;

        Debug.Log("更新角色基本資料:" + m_PlayerRoleData.BaseRoleData);
        UI_IOnLoading.Instance.ShowForLoginServer(ENUM_ShowLoginStep.GameServer_RoleBaseData);

        // Sets the baseline for SyncItemMallMoneyGift to the freshly loaded total, so the first
        // later gift sync compares against server state.
        m_TempOriginalItemMallMoney = m_PlayerRoleData.GetItemMallMoney();
        this.UpdateAllRoleUI();
    }

    public void SyncBindOpenID(string OpenID)
    {
        Debug.Log("綁定的OpenID:" + OpenID);
        m_PlayerRoleData.BindOpenID = OpenID;

        // Facebook setup and friend loading run only when the ID starts with FB_. The IndexOf test
        // ensures the string has at least three characters before Substring(0, 3) reads them.
        if (OpenID.IndexOf("FB_") >= 0)
        {
            string sPre = OpenID.Substring(0, 3);
            if (sPre == "FB_")
            {
                Project1App.instance.FacebookSys.Initialize();
                Project1App.instance.FriendSys.LoadOpenIDFriendData();
            }
        }

        // The account info panel is refreshed only for binds that arrive after the initial load.
        if (m_RoleSyncDone)
        {
            UI_SystemAccountSetting.Instance.ShowAccountInfo();
        }
    }

    public string GetBindOpenID()
    {
        return m_PlayerRoleData.BindOpenID;
    }

    public void SyncAP(int AP)
    {
        m_PlayerRoleData.BaseRoleData.AP = AP;
        this.UpdateAllRoleUI();
    }

    public void SyncSP(int SP)
    {
        m_PlayerRoleData.BaseRoleData.SP = SP;
        this.UpdateAllRoleUI();
    }

    public void SyncHP(int HP)
    {
        // HP is forwarded to the client magic system only while that system is enabled. The value
        // itself is not stored in the role data by this method.
        if (Project1App.instance.ClientMagicSys.GetEnable())
        {
            Project1App.instance.ClientMagicSys.UpdateRoleData_HP(this.GetPlayerGameObjID(), HP);
        }

        this.UpdateAllRoleUI();
    }

    public void SyncMP(int MP)
    {
        if (Project1App.instance.ClientMagicSys.GetEnable())
        {
            Project1App.instance.ClientMagicSys.UpdateRoleData_MP(this.GetPlayerGameObjID(), MP);
        }

        this.UpdateAllRoleUI();
    }

    public void FullHPMP()
    {
    }

    public void SyncExp(int Exp)
    {
    }

    public void SyncLv(int Lv)
    {
    }

    public void SyncBodyMoney(int Money)
    {
        // Compares against the stored amount before overwriting it, in order to post a gain or
        // loss chat line. For example, stored 500 and new 650 posts the gain text with 150, new
        // 400 posts the loss text with 100, and an equal amount posts nothing. This runs during
        // the initial load too.
        if (m_PlayerRoleData.GetBodyMoney() < Money)
        {
            int iAppend = Money - m_PlayerRoleData.GetBodyMoney();
            Project1App.instance.chatSystem.addNewSystemChat(GameDataDB.StrID(1759) + iAppend + GameDataDB.StrID(1761) + "。");
        }
        else if (m_PlayerRoleData.GetBodyMoney() > Money)
        {
            int iAppend = m_PlayerRoleData.GetBodyMoney() - Money;
            Project1App.instance.chatSystem.addNewSystemChat(GameDataDB.StrID(1760) + iAppend + GameDataDB.StrID(1761) + "。");
        }
        m_PlayerRoleData.BaseRoleData.BodyMoney = Money;
        this.UpdateAllRoleUI();
    }

    public void SyncItemMallMoney(int Money)
    {
        // The baseline is the total before this change, and SyncItemMallMoneyGift reads it later.
        // Calling this first is what lets the gift sync tell a rise from this sync apart from a
        // gift-only change.
        m_TempOriginalItemMallMoney = m_PlayerRoleData.GetItemMallMoney();
        m_PlayerRoleData.BaseRoleData.ItemMallMoney = Money;
        this.UpdateAllRoleUI();

        // A positive difference, for example 100 to 160 giving 60, goes to the store system to
        // match against payment orders. Decreases and unchanged values are ignored.
        int offset = Money - m_TempOriginalItemMallMoney;
        if (offset > 0)
        {
            Project1App.instance.StoreSys.CheckOtherPaymentOrder(offset);
        }
    }

    public void SyncItemMallMoneyGift(int Money)
    {
        // Reads the baseline stored by the last SyncItemMallMoney or UpdateRoleBasicData, not the
        // total just before this call.
        int OriginalItemMallMoney = m_TempOriginalItemMallMoney;
        bool IncludeMoneyGifted = false;
        // True when the preceding ItemMallMoney sync already raised the total above the baseline.
        // This selects the formatted StrID(70) message instead of the plain gain line.
        if (m_PlayerRoleData.GetItemMallMoney() > OriginalItemMallMoney)
        {
            IncludeMoneyGifted = true;
        }

        m_PlayerRoleData.BaseRoleData.ItemMallMoneyGift = Money;
        int currMoney = m_PlayerRoleData.GetItemMallMoney();

        // Example: the baseline is 100, the money sync raised GetItemMallMoney to 120, and after
        // this gift sync it reports 130. IncludeMoneyGifted is then true, iAppend is 30, and the
        // sound plays with the formatted message.
        if (OriginalItemMallMoney < currMoney)
        {
            SoundEffect.PlaySoundEffect("sound106");
            int iAppend = currMoney - OriginalItemMallMoney;
            if (IncludeMoneyGifted)
            {
                string sText = GameDataDB.StrID(70);
                string sContent = string.Format(sText, iAppend);
                Project1App.instance.chatSystem.addNewSystemChat(sContent);
            }
            else
            {
                Project1App.instance.chatSystem.addNewSystemChat(GameDataDB.StrID(1759) + iAppend + GameDataDB.StrID(54) + "。");
            }
        }
        else if (OriginalItemMallMoney > currMoney)
        {
            // The loss sound is suppressed while the lotto performance panel is visible, but the
            // chat line is posted either way.
            if (!UI_LottoPerform.Instance.IsVisible())
            {
                SoundEffect.PlaySoundEffect("sound106");
            }
            int iAppend = OriginalItemMallMoney - currMoney;
            Project1App.instance.chatSystem.addNewSystemChat(GameDataDB.StrID(1760) + iAppend + GameDataDB.StrID(54) + "。");
        }
        this.UpdateAllRoleUI();
    }

    public void SyncItemMallMoneySum(int Money)
    {
        m_PlayerRoleData.BaseRoleData.ItemMallMoneySum = Money;
        this.UpdateAllRoleUI();
    }

    public int GetItemMallMoneySum()
    {
        return m_PlayerRoleData.BaseRoleData.ItemMallMoneySum;
    }

    public void SyncFame(int Fame)
    {
        Debug.Log("角色SyncFame:" + Fame);
        int iOffset = Fame - m_PlayerRoleData.BaseRoleData.Fame;
        m_PlayerRoleData.BaseRoleData.Fame = Fame;
    }

    public int GetFame()
    {
        return m_PlayerRoleData.BaseRoleData.Fame;
    }

    public void SyncVIPLv(int lv)
    {
        Debug.Log("更新VIP等級:" + lv);
        m_PlayerRoleData.BaseRoleData.VIPLevel = lv;
    }

    public void SyncGMVIPLv(int lv)
    {
        Debug.Log("更新GMVIP等級:" + lv);
        m_PlayerRoleData.BaseRoleData.GMVIPLevel = lv;
    }

    public void SyncGuildIDandName(int GuildID, String GuildName)
    {
        Debug.Log("同步公會[" + GuildID + "]:" + GuildName);
    }

    public void SyncPosition(Vector3 Position)
    {
        Debug.Log("同步玩家的位置:" + Position);
    }

    public void SyncDungeonBornPos(Vector3 Position)
    {
        Debug.Log("同步玩家在Dungeon的位置:" + Position);
    }

    public Vector3 GetDungeonBornPos()
    {
        return m_PlayerRoleData.sTempRoleData.DungeonBornPos;
    }

    public void SyncLobbyBornPos(Vector3 Position)
    {
        m_PlayerRoleData.sTempRoleData.LobbyBornPos = Position;
    }

    public Vector3 GetLobbyBornPos()
    {
        return m_PlayerRoleData.sTempRoleData.LobbyBornPos;
    }

    /// <summary>
    /// Negative costs are rejected outright, while a cost equal to the balance passes. For example,
    /// balance 300 with cost 300 returns true and cost 301 returns false.
    /// </summary>
    public bool CheckBodyMoneyEnough(int CostMoney)
    {
        if (m_PlayerRoleData.GetBodyMoney() < CostMoney || CostMoney < 0)
        {
            return false;
        }
        return true;
    }

    public int GetItemMallMoney()
    {
        return m_PlayerRoleData.GetItemMallMoney();
    }

    /// <summary>
    /// Same rule as CheckBodyMoneyEnough, applied to the total from GetItemMallMoney.
    /// </summary>
    public bool CheckItemMallMoneyEnough(int CostMoney)
    {
        if (m_PlayerRoleData.GetItemMallMoney() < CostMoney || CostMoney < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A negative requirement returns false. Otherwise the result is true when the current VIP
    /// level is at least VIPLv.
    /// </summary>
    public bool CheckVIPLvEnough(int VIPLv)
    {
        if (this.GetVIPLevel() < VIPLv || VIPLv < 0)
        {
            return false;
        }
        return true;
    }

    public void SyncRolePVPQueryData(S_RolePVPQueryData pQueryData)
    {
        m_PVPQueryData = pQueryData;
    }

    /// <summary>
    /// Writes the live PVP score into the stored query data before returning it, so later
    /// SyncPVPScore calls show up even without a new query.
    /// </summary>
    public S_RolePVPQueryData GetRolePVPQueryData()
    {
        m_PVPQueryData.PVPScore = this.GetPVPScore();
        return m_PVPQueryData;
    }

    public void SyncQuestPackage(int QuestPos, int QuestID, int Count, bool bFinish)
    {
        S_QuestPack pTempQuestPack = new S_QuestPack();
        pTempQuestPack.QuestPos = QuestPos;
        pTempQuestPack.QuestID = QuestID;
        pTempQuestPack.Count = Count;
        pTempQuestPack.bFinish = bFinish;

        // The finish notice fires when a slot goes from unfinished to finished. It also fires when
        // a slot not seen before arrives finished after the initial load. During the load, an
        // unknown slot never triggers it.
        bool bFinishNotify = false;
        S_QuestPack pOrgQuestPack = m_PlayerRoleData.QuestPacks.GetData_ByPos(QuestPos);
        if (pOrgQuestPack != null)
        {
            if (pOrgQuestPack.bFinish == false && pTempQuestPack.bFinish == true)
            {
                bFinishNotify = true;
            }
        }
        else if (m_RoleSyncDone)
        {
            if (pTempQuestPack.bFinish == true)
            {
                bFinishNotify = true;
            }
        }

        //針對簽到的處理
        S_Quest_Tmp pQuest = GameDataDB.QuestDB.GetData(QuestID);
        // For sign-in quests, Count is treated as a number of seconds and turned into a deadline
        // time through cUIColdDownTimerLab.
        if (pQuest != null && pQuest.emQuestType == ENUM_QuestType.SignIn)
        {
            pTempQuestPack.DeadlineTime = cUIColdDownTimerLab.GetDateTime_ByAddSecond(Count);
        }

        // The old pack must be read before this write, which stores the new pack at QuestPos.
        m_PlayerRoleData.QuestPacks.SyncData(pTempQuestPack.QuestPos, pTempQuestPack);

        if (bFinishNotify)
        {
            UI_QuestPackage.Instance.AddNewFinishQuest(QuestID);
        }

        if (UI_QuestPackage.Instance.IsVisible())
        {
            UI_QuestPackage.Instance.RefreshUI();
        }

        if (UI_FunctionBar.Instance.IsVisible())
        {
            UI_FunctionBar.Instance.CheckNewItem();
        }

		if (UI_QuestBar.Instance.IsVisible())
		{
			UI_QuestBar.Instance.Show();
		}
    }

    public List<S_QuestPack> GetQuestPackage()
    {
        return m_PlayerRoleData.QuestPacks.GetDatas();
    }

    public S_QuestPack GetQuestPackage_ByPos(int Pos)
    {
        return m_PlayerRoleData.QuestPacks.GetData_ByPos(Pos);
    }

    public S_QuestPack GetQuestPackage_ByQuestID(int QuestID)
    {
        return m_PlayerRoleData.QuestPacks.GetData_ByDBFID(QuestID);
    }

    /// <summary>
    /// The quest ID comes from the DoubleQuest refresh event's ParamID. It is -1 when that event
    /// record is missing.
    /// </summary>
    public int GetDoubleQuestID()
    {
        return Project1App.RoleSys().GetGameRefreshEventID(ENUM_GameRefreshEvent.DoubleQuest);
    }

    /// <summary>
    /// Returns the first non-empty pack with QuestID -10000 whose Count equals GroupID.
    /// CheckStoneBookAllGroupIDCanGetReward counts a null result as a group that can still report
    /// true.
    /// </summary>
    public S_QuestPack GetQuestPack_ByStoneBookGroup(int GroupID)
    {
        List<S_QuestPack> lDatas = m_PlayerRoleData.QuestPacks.GetDatas();
        foreach (var pQuestPack in lDatas)
        {
            if (pQuestPack.IsEmpty())
            {
                continue;
            }
            if (pQuestPack.QuestID != -10000)
            {
                continue;
            }
            if (pQuestPack.Count != GroupID)
            {
                continue;
            }
            return pQuestPack;
        }
        return null;
    }

    /// <summary>
    /// Same scan as GetQuestPack_ByStoneBookGroup but with QuestID -10001.
    /// CheckPetBookAllGroupIDCanGetReward uses it.
    /// </summary>
    public S_QuestPack GetQuestPack_ByPetBookGroup(int GroupID)
    {
        List<S_QuestPack> lDatas = m_PlayerRoleData.QuestPacks.GetDatas();
        foreach (var pQuestPack in lDatas)
        {
            if (pQuestPack.IsEmpty())
            {
                continue;
            }
            if (pQuestPack.QuestID != -10001)
            {
                continue;
            }
            if (pQuestPack.Count != GroupID)
            {
                continue;
            }
            return pQuestPack;
        }
        return null;
    }

    public void SyncPVPScore(int PVPScore)
    {
        Debug.Log("同步PVP分數:" + PVPScore);
        m_PlayerRoleData.BaseRoleData.PVPScore = PVPScore;
    }

    public int GetPVPScore()
    {
        return m_PlayerRoleData.BaseRoleData.PVPScore;
    }

    /// <summary>
    /// A fixed cap of 5 minus the used count. If the event record is missing the used count reads
    /// 99999, which gives -99994.
    /// </summary>
    public int GetPVPChallengeCount()
    {
        return 5 - GetGameRefreshEventCount(ENUM_GameRefreshEvent.PVPChallengeCount);
    }

    /// <summary>
    /// The VIP-table maximum for the current level minus uses so far, so a maximum of 3 with 1 used
    /// leaves 2. A missing VIP template makes the maximum -1, and the result goes negative.
    /// </summary>
    public int GetPVPRefreshCount()
    {
        int MaxCount = GetVIPInfo_MaxCount(ENUM_VIPType.PVPRefreshCount);
        return MaxCount - GetGameRefreshEventCount(ENUM_GameRefreshEvent.PVPRefreshCount);
    }

    public int GetPetPVPChallengeCount()
    {
        return 5 - GetGameRefreshEventCount(ENUM_GameRefreshEvent.PetPVPChallengeCount);
    }

    public int GetPetPVPRefreshCount()
    {
        int MaxCount = GetVIPInfo_MaxCount(ENUM_VIPType.PetPVPRefreshCount);
        return MaxCount - GetGameRefreshEventCount(ENUM_GameRefreshEvent.PetPVPRefreshCount);
    }

    public int GetDungeonRewardUpgradeCount()
    {
        int MaxCount = GetVIPInfo_MaxCount(ENUM_VIPType.DungeonRewardUpgradeCount);
        return MaxCount - GetGameRefreshEventCount(ENUM_GameRefreshEvent.DungeonRewardUpgradeCount);
    }

    #region 選角
    /// <summary>
    /// Storing RoleSize here lets RefreshSelectRoleData decide when all role summaries have
    /// arrived. Summaries received earlier, while AccountID was still 0, can trigger the login
    /// right away.
    /// </summary>
    public void UpdateAccountData(int AccountID, int MaxRoleCount, int RoleSize)
    {
        m_PlayerRoleData.AccountData.AccountID = AccountID;
        m_PlayerRoleData.AccountData.MaxRoleCount = MaxRoleCount;
        m_PlayerRoleData.AccountData.RoleSize = RoleSize;
        this.RefreshSelectRoleData();
    }

    public void SetRoleNameAndPassword(string name, string password)
    {
        Debug.Log("開始登入");
        m_AccountName = name;
        m_Password = password;
        m_PlayerRoleData.AccountData.AccountName = m_AccountName;
        m_PlayerRoleData.AccountData.password = m_Password;
    }

    public string GetAccountName()
    {
        return m_AccountName;
    }

    public int GetWorldID()
    {
        return m_PlayerRoleData.BaseRoleData.WorldID;
    }

    public void DeleteRole(int roleDBID, DeleteRoleResultType result)
    {
        if (result == DeleteRoleResultType.Success)
        {
            foreach (var item in m_SelectRoleBasicDatas)
            {
                if (item.BaseRoleData.RoleDBID == roleDBID)
                {
                    // The break after Remove is needed because continuing a foreach over a list it
                    // has just modified throws InvalidOperationException. Only the first entry
                    // with the ID is removed.
                    m_SelectRoleBasicDatas.Remove(item);
                    break;
                }
            }
            this.RefreshSelectRoleData();
        }
        else
        {
            Debug.LogWarning("刪角失敗:" + result);
        }
    }

    /// <summary>
    /// Logs into the first role once the account is known (AccountID not 0) and the collected
    /// summary count equals RoleSize. For example, with RoleSize 2 the first summary leaves Count
    /// at 1 and nothing happens, and the second makes Count 2 and logs in entry 0. The RoleSize
    /// &lt;= 0 return ensures Count is at least 1 when index 0 is read.
    /// </summary>
    public void RefreshSelectRoleData()
    {
        if (m_PlayerRoleData.AccountData.AccountID != 0 && m_PlayerRoleData.AccountData.RoleSize <= 0)
        {
            return;
        }
        if (m_PlayerRoleData.AccountData.AccountID != 0 && m_PlayerRoleData.AccountData.RoleSize == m_SelectRoleBasicDatas.Count)
        {
            UI_IOnLoading.Instance.ShowForLoginServer(ENUM_ShowLoginStep.GameServer_AccountInfo);
            Debug.Log("帳號RoleSize:" + m_PlayerRoleData.AccountData.RoleSize);
            Debug.Log("選擇基本角色資料Count:" + m_SelectRoleBasicDatas.Count);

            int iWorldID = m_SelectRoleBasicDatas[0].BaseRoleData.WorldID;
            int iRoleDBID = m_SelectRoleBasicDatas[0].BaseRoleData.RoleDBID;
            String sRoleName = m_SelectRoleBasicDatas[0].BaseRoleData.RoleName;
            Debug.Log("登入[" + iRoleDBID + "][" + sRoleName + "]");
            Project1App.RoleSys().SendLoginRole(iWorldID, iRoleDBID, sRoleName);
            // Clearing resets the count, so another login fires only after RoleSize summaries have
            // been collected again.
            m_SelectRoleBasicDatas.Clear();
        }
    }

    public void AddSelectRoleBasicData(S_BaseRoleData roleBasicData)
    {
        S_RoleData roleData = new S_RoleData();
        roleData.BaseRoleData = roleBasicData;
        m_SelectRoleBasicDatas.Add(roleData);
        this.RefreshSelectRoleData();
    }

    public int GetSelectRoleBasicDataSize(S_BaseRoleData roleBasicData)
    {
        return m_SelectRoleBasicDatas.Count;
    }

    /// <summary>
    /// Records world, role ID and name locally, then sends the login request with the account ID
    /// from UpdateAccountData. GameLog.SetAccount in SetRoleSyncDone later reads these fields.
    /// </summary>
    public void SendLoginRole(int WorldID, int RoleDBID, String RoleName)
    {
        m_PlayerRoleData.BaseRoleData.WorldID = WorldID;
        m_PlayerRoleData.BaseRoleData.RoleDBID = RoleDBID;
        m_PlayerRoleData.BaseRoleData.RoleName = RoleName;
        JsonSlot_AccountManager.LoginRole(this.m_PlayerRoleData.AccountData.AccountID, RoleDBID, RoleName);
    }

    public void SendDeleteRole(int roleDBID, string password)
    {
        Debug.Log("roleDBID=" + roleDBID);

        JsonSlot_AccountManager.DeleteRole(this.m_PlayerRoleData.AccountData.AccountID, password, roleDBID);
    }
    #endregion
    #region 角色資訊
    /// <summary>
    /// Stores the hero under its iHeroID. Attributes are not recalculated here; CalHeroAttr does
    /// that.
    /// </summary>
    public void SyncHeroData(S_HeroData HeroData)
    {
        m_PlayerRoleData.HeroData.SyncData(HeroData.iHeroID, HeroData);
    }

    /// <summary>
    /// IDs of zero or below return null without a lookup. ChangeHeroByUIEvent uses a null result to
    /// reject a hero the account does not have.
    /// </summary>
    public S_HeroData GetHeroData(int HeroID)
    {
        if (HeroID <= 0)
        {
            return null;
        }
        return m_PlayerRoleData.HeroData.GetData_ByDBFID(HeroID);
    }

    public List<S_HeroData> GetHeroDatas()
    {
        return m_PlayerRoleData.HeroData.GetDatas();
    }

    public int GetNowHeroID()
    {
        return m_PlayerRoleData.GetNowUsedHeroID();
    }

    public S_HeroData GetNowHeroData()
    {
        return m_PlayerRoleData.GetNowUsedHeroData();
    }

    /// <summary>
    /// Applies the chosen hero. It hides the wait box that ChangeHeroByUIEvent showed, refreshes
    /// the visible role and dungeon-enter panels, and by default rebuilds the lobby heroes. Passing
    /// false for bCreateHero skips the rebuild.
    /// </summary>
    public void SetNowUsedHeroID(int Value, bool bCreateHero = true)
    {
        m_PlayerRoleData.SetNowUsedHeroID(Value);
        UI_WaitRespone.Instance.Hide();

        if (UI_Role.Instance.IsVisible())
        {
            UI_Role.Instance.RefreshUI();
        }

        if (UI_DungeonEnter.Instance.IsVisible())
        {
            UI_DungeonEnter.Instance.RefreshUI();
        }

        if (bCreateHero)
        {
            Project1App.instance.LobbySystem.SetupLobby_CreateHeros();
        }
    }

    /// <summary>
    /// A negative HeroID recalculates every hero, and a non-negative ID limits the pass to that
    /// hero. Entries with iHeroID 0 are skipped. Each result is written back by ref into the hero's
    /// sRoleAttr, computed from its level and equipped items.
    /// </summary>
    public void CalHeroAttr(int HeroID)
    {
        List<S_HeroData> Datas = m_PlayerRoleData.HeroData.GetDatas();
        foreach (var Data in Datas)
        {
            if (HeroID >= 0 && Data.iHeroID != HeroID)
            {
                continue;
            }
            if (Data.iHeroID == 0)
            {
                continue;
            }
            C_RoleValueCal.CalAttr_Hero(Data.iHeroID, Data.iLevel, Data.GetEquipItem(), null, ref Data.sRoleAttr);
        }
    }

    public int GetNowHero_Level()
    {
        S_HeroData HeroData = m_PlayerRoleData.GetNowUsedHeroData();
        if (HeroData != null)
        {
            return HeroData.iLevel;
        }
        return 0;
    }

    /// <summary>
    /// The highest iLevel across heroes, or 0 when the account has none. SetRoleSyncDone reports
    /// this value as the account level.
    /// </summary>
    public int GetHero_MaxLv()
    {
        int Ret = 0;
        List<S_HeroData> Datas = m_PlayerRoleData.HeroData.GetDatas();
        foreach (var Data in Datas)
        {
            if (Data.iLevel > Ret)
            {
                Ret = Data.iLevel;
            }
        }
        return Ret;
    }

    /// <summary>
    /// Integer division truncates, so levels 3 and 4 give 7 / 2 = 3.
    /// </summary>
    public int GetHero_AvgLevel()
    {
        int Level = 0;
        List<S_HeroData> Datas = m_PlayerRoleData.HeroData.GetDatas();
        foreach (var Data in Datas)
        {
            Level += Data.iLevel;
        }
        return Level / Datas.Count;
    }


    public int GetNowHero_Exp()
    {
        S_HeroData HeroData = m_PlayerRoleData.GetNowUsedHeroData();
        if (HeroData != null)
        {
            return HeroData.iExp;
        }
        return 0;
    }



    public ENUM_WeaponType GetNowHero_WeaponType()
    {
        return this.GetHero_WeaponType(m_PlayerRoleData.GetNowUsedHeroID());
    }

    /// <summary>
    /// The weapon item checked first belongs to the currently used hero, whatever HeroID is passed.
    /// Only when that hero has no weapon item does HeroID's template weapon type decide. If the
    /// hero record or its template is missing, the result is Null.
    /// </summary>
    public ENUM_WeaponType GetHero_WeaponType(int HeroID)
    {
        //先判別是否有裝備左手的隨身武器
        S_ItemData pItemData = GetHero_WeaponItemData();
        if (pItemData != null)
        {
            return pItemData.GetWeaponType();
        }

        S_HeroData roleHeroData = m_PlayerRoleData.HeroData.GetData_ByDBFID(HeroID);
        if (roleHeroData == null)
        {
            return ENUM_WeaponType.Null;
        }

        S_Hero_Tmp heroData = GameDataDB.HeroDB.GetData(roleHeroData.iHeroID);
        if (heroData == null)
        {
            return ENUM_WeaponType.Null;
        }
        return heroData.WeaponType;
    }

    /// <summary>
    /// The weapon item of the currently used hero, or null when that hero has no record.
    /// </summary>
    public S_ItemData GetHero_WeaponItemData()
    {
        S_HeroData roleHeroData = m_PlayerRoleData.HeroData.GetData_ByDBFID(m_PlayerRoleData.GetNowUsedHeroID());
        if (roleHeroData == null)
        {
            return null;
        }

        return roleHeroData.GeWeaponItem();
    }

    /// <summary>
    /// Sex comes from the hero template and is cast to ENUM_EquipSex. The result is Null when the
    /// hero record or the template is missing.
    /// </summary>
    public ENUM_EquipSex GetNowHero_SexType()
    {
        S_HeroData roleHeroData = m_PlayerRoleData.GetNowUsedHeroData();
        if (roleHeroData == null)
        {
            return ENUM_EquipSex.Null;
        }

        S_Hero_Tmp heroData = GameDataDB.HeroDB.GetData(roleHeroData.iHeroID);
        if (heroData == null)
        {
            return ENUM_EquipSex.Null;
        }
        return (ENUM_EquipSex)heroData.Sex;
    }

    public void ChangeHeroByUIEvent(List<int> LimitChooseHeroDatas, bool bCheckTime = true)
    {
        // Calls less than one real-time second after the last accepted call are dropped, unless
        // bCheckTime is false. The timer is updated before the checks below, so a switch rejected
        // later still restarts the window.
        float currentTimer = Time.realtimeSinceStartup;
        if (bCheckTime && (currentTimer - m_ChangeHeroTimer < 1.0f))// 暫時sleep 1秒解決
        {
            return;
        }
        m_ChangeHeroTimer = currentTimer;

        S_HeroData roleHeroData = this.GetNowHeroData();
        if (roleHeroData == null)
        {
            Debug.LogWarning("RoleSystem.ChangeHeroByUIEvent :無法取得目前使用的HeroData");
            return;
        }
        // With no limit list, the choice toggles between heroes 1 and 2: current 1 goes to 2, and
        // any other hero goes to 1.
        int nextHeroID = 1;
        if (LimitChooseHeroDatas.Count <= 0)
        {
            if (roleHeroData.iHeroID == 1)
            {
                nextHeroID = 2;
            }
        }
        else
        {
            // Cycles through the limit list. With [2, 5, 7], current 5 picks 7 and current 7 wraps
            // to 2. A current hero not in the list gives IndexOf -1, which becomes 0 and picks the
            // first entry.
            int curDataIndex = LimitChooseHeroDatas.IndexOf(roleHeroData.iHeroID);
            curDataIndex++;
            if (curDataIndex >= LimitChooseHeroDatas.Count)
            {
                curDataIndex = 0;
            }
            nextHeroID = LimitChooseHeroDatas[curDataIndex];
        }

        S_HeroData pHeroData = this.GetHeroData(nextHeroID);
        if (pHeroData == null)
        {
            Debug.LogWarning("RoleSystem.ChangeHeroByUIEvent:帳號沒有HeroID[" + nextHeroID + "]的資料");
            return;
        }

        // Only a request is sent here. The switch is applied by SetNowUsedHeroID, which hides this
        // wait box.
        UI_WaitRespone.Instance.Show();
        JsonSlot_RoleSync.ClientSetSelectedHeroID(nextHeroID);
    }

    #endregion
    #region 寵物資訊
    /// <summary>
    /// Refreshes the title bars of the visible panels that show pet capacity.
    /// </summary>
    public void SyncMaxPet(int MaxPet)
    {
        m_PlayerRoleData.BaseRoleData.MaxPet = MaxPet;
        if (UI_LottoPetPackage.Instance.IsVisible())
        {
            UI_LottoPetPackage.Instance.Refresh_TitleBar ();
        }
        if (UI_PetPackage.Instance.IsVisible())
        {
            UI_PetPackage.Instance.Refresh_TitleBar();
        }
        if (UI_PetView.Instance.IsVisible())
        {
            UI_PetView.Instance.Refresh_TitleBar();
        }
        if (UI_DungeonReward.Instance.IsVisible())
        {
            UI_DungeonReward.Instance.Refresh_TitleBar();
        }
        if (UI_StoreList.Instance.IsVisible())
        {
            UI_StoreList.Instance.Refresh_TitleBar();
        }
    }

    public void SyncPVPPetPos(int PVPPetPos)
    {
        Debug.Log("角色SyncPVPPetPos:" + PVPPetPos);
        m_PlayerRoleData.BaseRoleData.PVPPetPos = PVPPetPos;
        if (UI_PetView.Instance.IsVisible())
        {
            UI_PetView.Instance.RefreshUI_ForServerUpdate();
        }
    }

    public int GetPVPPetPos()
    {
        return m_PlayerRoleData.BaseRoleData.PVPPetPos;
    }

    /// <summary>
    /// True only for an existing, non-empty pet whose old iExpLv is below NewExpLv. A null or empty
    /// original returns false.
    /// </summary>
    public bool CheckPetLevelUp(S_PetData pOrgPetData, int NewExpLv)
    {
        if (pOrgPetData != null && pOrgPetData.IsEmpty() == false)
        {
            if (pOrgPetData.iExpLv < NewExpLv)
            {
                return true;
            }
        }
        return false;
    }

    public void SyncPetData(S_PetData pPetData)
    {
        // After the initial load, a pet that lands in a slot that was empty or absent gets bNewPet
        // set, which CheckNewPet then reports. During the load, no pet is flagged.
        if (m_RoleSyncDone)
        {
            S_PetData pOrgPetData = m_PlayerRoleData.PetData.GetData_ByPos(pPetData.iPos);
            if (pOrgPetData != null)
            {
                if (pOrgPetData.IsEmpty() && pPetData.IsEmpty() == false)
                {
                    pPetData.bNewPet = true;
                }
            }
            if (pOrgPetData == null)
            {
                if (pPetData.IsEmpty() == false)
                {
                    pPetData.bNewPet = true;
                }
            }
        }
        m_PlayerRoleData.PetData.SyncData(pPetData.iPos, pPetData);

        // Panel refreshes are skipped during the load, so bulk pet syncs do not redraw open
        // windows.
        if (m_RoleSyncDone)
        {
            if (UI_PetMerger.Instance.IsVisible())
            {
                UI_PetMerger.Instance.RefreshUI_ForServerUpdate(pPetData);
            }

            if (UI_PetPackage.Instance.IsVisible())
            {
                UI_PetPackage.Instance.RefreshUI_ForServerUpdate();
            }

            if (UI_PetView.Instance.IsVisible())
            {
                UI_PetView.Instance.RefreshUI_ForServerUpdate();
            }

            if (UI_PetAttrRefresh.Instance.IsVisible())
            {
                UI_PetAttrRefresh.Instance.Refresh_ForServerData();
            }

            if (UI_FunctionBar.Instance.IsVisible())
            {
                UI_FunctionBar.Instance.CheckNewItem();
            }
        }
    }

	/// <summary>
	/// Returns 0 when the position holds no pet record.
	/// </summary>
	public int GetPetIDByPos(int PetPos){

		S_PetData petData = GetPetDataByPos (PetPos);

		if(petData != null){

			return petData.iPetID;	
		}

		return 0;
	}

	/// <summary>
	/// Positions with no record are skipped, so the result can be shorter than the input and
	/// indexes need not line up. Null or empty input gives an empty list.
	/// </summary>
	public List<int> GetPetIDsByPoss(List<int> PetPoss){

		List<int> petIDs = new List<int> ();

		if (PetPoss != null && PetPoss.Count > 0) {

			foreach(var PetPos in PetPoss){

				S_PetData petData = GetPetDataByPos (PetPos);

				if(petData != null){

					petIDs.Add(petData.iPetID);
				}
			}
		}

		return petIDs;
	}

    public S_PetData GetPetDataByPos(int PetPos)
    {
        return m_PlayerRoleData.PetData.GetData_ByPos(PetPos);
    }

    public List<S_PetData> GetPetData()
    {
        return m_PlayerRoleData.PetData.GetDatas();
    }

    public List<S_PetData> GetNowHero_PetData()
    {
        List<S_PetData> Ret = new List<S_PetData>();
        this.GetHeroPetData(m_PlayerRoleData.GetNowUsedHeroID(), Ret);
        return Ret;
    }

    /// <summary>
    /// Appends into the caller's list without clearing it, so repeated calls accumulate entries. A
    /// null list does nothing.
    /// </summary>
    public void GetHeroPetData(int HeroID, List<S_PetData> pPetDatas)
    {
        if (pPetDatas == null)
        {
            return;
        }
        List<S_PetData> Datas = this.GetPetData();
        foreach (var Data in Datas)
        {
            if (Data.iUsedHeroID == HeroID)
            {
                pPetDatas.Add(Data);
            }
        }
    }

    public int GetMaxPetPackageSize()
    {
        return m_PlayerRoleData.BaseRoleData.MaxPet;
    }

    public int GetPetPackageEmptyCount()
    {
        return m_PlayerRoleData.GetPetPackageEmptyCount();
    }

    public int GetPetPackageCount()
    {
        return m_PlayerRoleData.PetData.GetData_NotEmptyCount();
    }

    /// <summary>
    /// True as soon as any non-empty pet still carries bNewPet.
    /// </summary>
    public bool CheckNewPet()
    {
        List<S_PetData> Datas = this.GetPetData();
        if (Datas == null)
        {
            return false;
        }
        foreach (var Data in Datas)
        {
            if (Data.IsEmpty())
            {
                continue;
            }
            if (Data.bNewPet == false)
            {
                continue;
            }
            return true;
        }
        return false;
    }

    public bool CheckPetBookAllGroupIDCanGetReward()
    {
        Dictionary<int, List<S_PetBook_Tmp>> GroupPetBooks = new Dictionary<int, List<S_PetBook_Tmp>>();
        List<S_PetBook_Tmp> pTempGroupPetBooks = null;
        int Count = GameDataDB.PetBookDB.GetDataSize();
        // ResetByOrder rewinds the table's ordered cursor, and each GetDataByOrder call then
        // yields the next entry, so the loop reads each of the GetDataSize entries once.
        GameDataDB.PetBookDB.ResetByOrder();
        for (int i = 0; i < Count; ++i)
        {
            S_PetBook_Tmp Data = GameDataDB.PetBookDB.GetDataByOrder();
            if (Data == null)
            {
                continue;
            }
            int GroupID = Data.GroudID;
            // TryGetValue sets the out variable to null when the group is absent, so the else
            // branch starts a new list for that group.
            GroupPetBooks.TryGetValue(GroupID, out pTempGroupPetBooks);
            if (pTempGroupPetBooks != null)
            {
                pTempGroupPetBooks.Add(Data);
            }
            else
            {
                List<S_PetBook_Tmp> pPetBook = new List<S_PetBook_Tmp>();
                pPetBook.Add(Data);
                GroupPetBooks.Add(GroupID, pPetBook);
            }
        }

        foreach (var pGroup in GroupPetBooks)
        {
            int NowCount = 0;
            // Counting stops at the first unset flag, so NowCount reaches the group size only when
            // every book in the group is set. For example, flags set, unset, set in a group of 3
            // stop at 1.
            foreach (var pPetBook in pGroup.Value)
            {
                if (S_PetBook_Tmp.GetPetFlagValue(pPetBook.PetGUID))
                {
                    NowCount++;
                }
                else
                {
                    break;
                }
            }
            if (NowCount <= 0)
            {
                continue;
            }
            int NeedCount = pGroup.Value.Count;
            // A fully collected group reports true only while no pet-book quest pack exists for
            // its group ID.
            if (NeedCount > 0 && NowCount >= NeedCount)
			{
                if (Project1App.RoleSys().GetQuestPack_ByPetBookGroup(pGroup.Key) == null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 試著檢查道具是否可以裝備(不判別此hero能不能裝備)
    /// </summary>
    public bool CheckLvCanEquip(S_ItemData itemData)
    {
        // The result is true whenever role data and the item's template are found. No level or
        // hero comparison is made here.
        C_RoleDataEx role = Project1App.RoleSys().GetRoleData();
        if (role == null)
        {
            return false;
        }
        S_Item_Tmp pItem = GameDataDB.ItemDB.GetData(itemData.iItemDBFID );
        if (pItem == null)
        {
            return false;
        }

        return true;
    }

    public void SendDeleteItemBody(int ItemPos)
    {
        JsonSlot_Item.DeleteItemBody(ItemPos);
    }

    /// <summary>
    /// Stores one item slot. After the initial sync, a change to a body item also recalculates the
    /// hero it was equipped on and the hero it is equipped on now. This keeps both the unequip and
    /// the equip cases up to date.
    /// </summary>
    public void SyncItemData(S_ItemData roleItemData, bool NewItem)
    {
        int iOrgHeroBodyCount = 0;
        if (roleItemData.emType == ENUM_ItemBagType.Body)
        {
            iOrgHeroBodyCount = m_PlayerRoleData.ItemBody.Count;
        }
        // Only non-empty body items flagged as new get bNewItemp, which CheckItemBodyNewItem
        // reports.
        if (NewItem && roleItemData.emType == ENUM_ItemBagType.Body && roleItemData.IsEmpty() == false)
        {
            Debug.Log("收到新的道具:" + roleItemData);
            roleItemData.bNewItemp = true;
        }

        // Stays 0 during the initial load, or when the slot was empty before. In that case the
        // hero from the incoming data is used below.
        int iOrgHeroID = 0;
        if (m_RoleSyncDone && roleItemData.emType == ENUM_ItemBagType.Body)
        {//獲取資料要在SyncData前,不然資料會被取代
            S_ItemData pOrgItemData = m_PlayerRoleData.ItemBody.GetData_ByPos(roleItemData.ItemPos);
            if (pOrgItemData != null)
            {
                if (pOrgItemData.IsEmpty() == false)
                {
                    iOrgHeroID = pOrgItemData.iEquipHeroID;
                }
            }
        }

        switch (roleItemData.emType)
        {
            case ENUM_ItemBagType.Body:
                m_PlayerRoleData.ItemBody.SyncData(roleItemData.ItemPos, roleItemData);
                if (m_RoleSyncDone)
                {
                    // Example: an item moving from hero 3 to hero 5 recalculates hero 3, and since
                    // 5 differs, hero 5 too. An item equipped on hero 5 into an empty slot makes
                    // iOrgHeroID 5, so only one pass runs.
                    if (iOrgHeroID == 0)
                    {
                        iOrgHeroID = roleItemData.iEquipHeroID;
                    }
                    //同步用的道具還是要檢查一次Hero的資訊是否有變動
                    if (iOrgHeroID != 0)
                    {
                        this.SyncItemData_AboutHero(iOrgHeroID, roleItemData);
                    }
                    if (roleItemData.iEquipHeroID != 0 && roleItemData.iEquipHeroID != iOrgHeroID)
                    {
                        this.SyncItemData_AboutHero(roleItemData.iEquipHeroID, roleItemData);
                    }
                    if (UI_ItemPackage.Instance.IsVisible())
                    {
                        UI_ItemPackage.Instance.RefreshUI_ForServerUpdate(roleItemData.ItemPos);
                    }
                    if (UI_StoneOnWeapon.Instance.IsVisible())
                    {
                        UI_StoneOnWeapon.Instance.RefreshUI_ForServerUpdate();
                    }
                    if (UI_PickupWeaponItem.Instance.IsVisible())
                    {
                        UI_PickupWeaponItem.Instance.RefreshUI_ForServerUpdate();
                    }
                    if (UI_StoneMerger.Instance.IsVisible())
                    {
                        UI_StoneMerger.Instance.RefreshUI_ForServerUpdate(roleItemData.ItemPos);
                    }
                    if (UI_DungeonState.Instance.IsVisible())
                    {
                        UI_DungeonState.Instance.RefreshSkillItemSlot();
                    }
                    if (UI_FunctionBar.Instance.IsVisible())
                    {
                        UI_FunctionBar.Instance.CheckNewItem();
                    }
                    if (UI_Role.Instance.IsVisible())
                    {
                        UI_Role.Instance.RefreshUI();
                    }
                }
                break;
            // Redeem items, like any other non-Body type, are not stored by this method.
            case ENUM_ItemBagType.Redeem:
                break;
        }
    }

    private void SyncItemData_AboutHero(int HeroID, S_ItemData pItemData)
    {
        if (pItemData == null)
        {
            return;
        }

        //道具資訊改變後,影響角色基礎資訊
        this.CalHeroAttr(HeroID);

        if (this.GetNowHeroID() != HeroID)
        {
            //如果改變資料的Hero不是主角資訊
            return;
        }

        // The role panel's auto-equip check runs before the template lookup, so it happens even
        // for an item whose template is missing.
        if (UI_Role.Instance.IsVisible())
        {
            UI_Role.Instance.CheckAutoEquipDone();
        }

        S_Item_Tmp pItem_Tmp = pItemData.GetItemTmp();
        if (pItem_Tmp == null)
        {
            return;
        }

        //武器和衣服的變動要通知大廳的角色更新
        bool NeedUpdateHero = false;
        // Among armor, only head costume, costume clothes and clothes qualify. Other armor types
        // and all other item types return without touching the lobby.
        switch (pItem_Tmp.ItemType)
        {
            case ENUM_ItemType.Weapon:
                NeedUpdateHero = true;
                break;
            case ENUM_ItemType.Armor:
                switch (pItem_Tmp.ArmorTmp.emArmorType)
                {
                    case ENUM_ArmorType.CosHead:
                    case ENUM_ArmorType.CosClothes:
                    case ENUM_ArmorType.Clothes:
                        NeedUpdateHero = true;
                        break;
                }
                break;
        }
        if (NeedUpdateHero == false)
        {
            return;
        }
        Project1App.instance.LobbySystem.RefreshLobbyHeroAvatar();
    }

    public void SyncMaxItemBody(int MaxNum)
    {
        m_PlayerRoleData.BaseRoleData.MaxItemBody = MaxNum;

        if (UI_ItemPackage.Instance.IsVisible())
        {
            UI_ItemPackage.Instance.Refresh_TitleBar();
        }
        if (UI_DungeonReward.Instance.IsVisible())
        {
            UI_DungeonReward.Instance.Refresh_TitleBar();
        }
        if (UI_StoreList.Instance.IsVisible())
        {
            UI_StoreList.Instance.Refresh_TitleBar();
        }
    }

    private void RefreshTitleBarUI()
    {

    }

    public int GetMaxItemBody()
    {
        return m_PlayerRoleData.GetMaxItemBody();
    }

    public List<S_ItemData> GetItemBodyDatas()
    {
        return m_PlayerRoleData.ItemBody.GetDatas();
    }

    public S_ItemData GetItemBodyData_ByPos(int Pos)
    {
        return m_PlayerRoleData.ItemBody.GetData_ByPos(Pos);
    }

    public S_ItemData GetItemBodyData_ByHeroIDAndEquipPos(int HeroID, ENUM_EquipPosition emEquipPos)  //取得身體上的道具,依照玩家和裝備部位
    {
        List<S_ItemData> Datas = m_PlayerRoleData.ItemBody.GetDatas();
        return GetItemBodyData_ByHeroIDAndEquipPos(Datas, HeroID, emEquipPos);
    }

    /// <summary>
    /// Returns the first non-empty item equipped on HeroID that fits the slot. Weapon matches by
    /// item type, and each listed armor position matches by the armor type
    /// GetArmorType_EquipPosition maps it to. Positions not listed never match and give null.
    /// Because the method is static, it can search any item list.
    /// </summary>
    public static S_ItemData GetItemBodyData_ByHeroIDAndEquipPos(List<S_ItemData> datas, int HeroID, ENUM_EquipPosition emEquipPos)
    {
        foreach (var pItemData in datas)
        {
            if (pItemData.IsEmpty())
            {
                continue;
            }
            if (pItemData.iEquipHeroID != HeroID)
            {
                continue;
            }
            S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
            if (pItemTmp == null)
            {
                continue;
            }

            switch (emEquipPos)
            {
                case ENUM_EquipPosition.Weapon:
                    if (pItemTmp.ItemType == ENUM_ItemType.Weapon)
                    {
                        return pItemData;
                    }
                    break;
                case ENUM_EquipPosition.Head:
                case ENUM_EquipPosition.Clothes:
                case ENUM_EquipPosition.Gloves:
                case ENUM_EquipPosition.Pants:
                case ENUM_EquipPosition.Shoes:
                case ENUM_EquipPosition.Necklace:
                case ENUM_EquipPosition.Belt:
                case ENUM_EquipPosition.CosHead:
                case ENUM_EquipPosition.CosClothes:
                    {
                        ENUM_ArmorType emArmorType = S_Item_Tmp.GetArmorType_EquipPosition(emEquipPos);
                        if (pItemTmp.ItemType == ENUM_ItemType.Armor && pItemTmp.ArmorTmp.emArmorType == emArmorType)
                        {
                            return pItemData;
                        }
                    }
                    break;
            }
        }
        return null;
    }

    public int GetItemBodyEmptyCount()
    {
        return m_PlayerRoleData.GetItemBodyEmptyCount();
    }

    public int GetItemBodyCount()
    {
        return m_PlayerRoleData.ItemBody.GetData_NotEmptyCount();
    }

    public int GetItemBodyCount_ByDBFID(int itemDBFID)
    {
        return m_PlayerRoleData.GetItemBodyCount_ByDBFID(itemDBFID);
    }

    /// <summary>
    /// True as soon as any non-empty body item still carries bNewItemp.
    /// </summary>
    public bool CheckItemBodyNewItem()
    {
        List<S_ItemData> Datas = m_PlayerRoleData.ItemBody.GetDatas();
        foreach (var Data in Datas)
        {
            if (Data.IsEmpty())
            {
                continue;
            }
            if (Data.bNewItemp == false)
            {
                continue;
            }
            return true;
        }
        return false;
    }
    #endregion
    #region 關卡資訊
    public void SyncDungeonData(int DungeonDBFID, int Class, int Score, int RewardID, int FullStarRewardID, int ConqureTimes)
    {
        S_DungeonData pDungeonData = new S_DungeonData();
        pDungeonData.Pos = 0;
        pDungeonData.DungeonDBFID = DungeonDBFID;
        pDungeonData.Class = Class;
        pDungeonData.Score = Score;
        pDungeonData.RewardID = RewardID;
        pDungeonData.FullStarRewardID = FullStarRewardID;
        pDungeonData.ConqureTimes = ConqureTimes;

        // Set only when a new Elite dungeon record with an unlock rule arrives after the load. The
        // list panel is told only if it is visible.
        bool bEliteDungeonUnlocked = false;
        if (m_RoleSyncDone)
        {
            // After the load this hides the wait box; before the load the box is left as it is.
            UI_WaitRespone.Instance.Hide();

            S_DungeonData pOrgDungeonData = m_PlayerRoleData.DungeonDatas.GetData_ByDBFID(DungeonDBFID);
            if (pOrgDungeonData != null)
            {
                // An existing record keeps its slot position, so SyncData overwrites it instead of
                // adding another.
                pDungeonData.Pos = pOrgDungeonData.Pos;
            }
            else
            {
                S_Dungeon_Tmp pTempDungeon = GameDataDB.DungeonDB.GetData(DungeonDBFID);
                if (pTempDungeon != null)
                {
                    // The first record for a dungeon after the load announces its linked quest as
                    // newly finished. A missing quest template only logs a warning when QuestID is
                    // positive.
                    S_Quest_Tmp pTempQuest = GameDataDB.QuestDB.GetData(pTempDungeon.QuestID);
                    if (pTempQuest == null)
                    {
                        if (pTempDungeon.QuestID > 0)
                        {
                            Debug.LogWarning("關卡資料DungeonDBFID[" + DungeonDBFID + "]中對應的任務編號[" + pTempDungeon.QuestID + "]樣版不存在");
                        }
                    }
                    else
                    {
                        UI_QuestPackage.Instance.AddNewFinishQuest(pTempDungeon.QuestID);
                    }

                    if (pTempDungeon.emDungeonType == ENUM_DungeonType.Elite)
                    {
                        if (pTempDungeon.HaveEliteDungeUnlockRule())
                        {
                            bEliteDungeonUnlocked = true;
                        }
                    }

                    if (pTempDungeon.emDungeonType == ENUM_DungeonType.Main)
                    {
                        if (pTempDungeon.bChFinish)
                        {
                            // Recording a chapter-final main dungeon for the first time marks that
                            // chapter cleared on the map.
                            UI_DungeonMap.Instance.SetChapterClear(pTempDungeon.ChNo);
                        }
                    }
                }

                // A new record is appended at position DungeonDatas.Count, so with 12 records
                // stored it goes to position 12.
                if (pDungeonData.Pos == 0)
                {
                    pDungeonData.Pos = m_PlayerRoleData.DungeonDatas.Count;
                }
            }
        }
        else
        {
            // During the initial load Pos is still 0 from above, so every record is placed at the
            // current count, in arrival order, with no lookup of an existing entry.
            if (pDungeonData.Pos == 0)
            {
                pDungeonData.Pos = m_PlayerRoleData.DungeonDatas.Count;
            }
        }
      
        m_PlayerRoleData.DungeonDatas.SyncData(pDungeonData.Pos, pDungeonData);
        if (UI_DungeonMap.Instance.IsVisible())
        {
            UI_DungeonMap.Instance.Refresh_DungeonInfo();
        }
        if (UI_QuestPackage.Instance.IsVisible())
        {
            UI_QuestPackage.Instance.RefreshUI();
        }
        if (UI_DungeonList.Instance.IsVisible())
        {
            UI_DungeonList.Instance.RefreshUI();

            if (bEliteDungeonUnlocked)
            {
                UI_DungeonList.Instance.NotifyEliteDungeonUnlock(DungeonDBFID);
            }
        }

        // Runs on every sync, whatever panels are visible.
        UI_DungeonScoreRank.Instance.ResetDungeonScore(DungeonDBFID);
    }

    public List<S_DungeonData> GetDungeonDatas()
    {
        return m_PlayerRoleData.DungeonDatas.GetDatas();
    }

    public int GetDungeonData_NormalStars()
    {
        // Sums the Class values of the player's records for Main and Elite template dungeons.
        // Dungeons without a record add nothing.
        int NormalStars = 0;
        int Count = GameDataDB.DungeonDB.GetDataSize();
        GameDataDB.DungeonDB.ResetByOrder();
        for (int i = 0; i < Count; ++i)
        {
            S_Dungeon_Tmp Data = GameDataDB.DungeonDB.GetDataByOrder();
            if (Data == null)
            {
                continue;
            }
            if (Data.emDungeonType != ENUM_DungeonType.Main && Data.emDungeonType != ENUM_DungeonType.Elite)
            {
                continue;
            }
            S_DungeonData pDungeonData = this.GetDungeonData_ByDungeonID(Data.GetGUID());
            if (pDungeonData == null)
            {
                continue;
            }
            NormalStars += pDungeonData.Class;
            continue;
        }
        return NormalStars;
    }

    public void GetDungeonData_StarInfo(int ChNo, ref int MaxStars, ref int NowStars)
    {
        // Both outputs are reset first. Each template dungeon in chapter ChNo adds 5 to MaxStars
        // and its record's Class to NowStars. For example, 4 dungeons with two records of Class 3
        // and 5 give MaxStars 20 and NowStars 8.
        MaxStars = 0;
        NowStars = 0;
        int Count = GameDataDB.DungeonDB.GetDataSize();
        GameDataDB.DungeonDB.ResetByOrder();
        for (int i = 0; i < Count; ++i)
        {
            S_Dungeon_Tmp Data = GameDataDB.DungeonDB.GetDataByOrder();
            if (Data == null)
            {
                continue;
            }
            if (Data.ChNo != ChNo)
            {
                continue;
            }
            MaxStars = MaxStars + 5;
            S_DungeonData pDungeonData = this.GetDungeonData_ByDungeonID(Data.GetGUID());
            if (pDungeonData == null)
            {
                continue;
            }
            NowStars = NowStars + pDungeonData.Class;
        }
    }

    public S_DungeonData GetDungeonData_ByDungeonID(int DungeonDBFID)
    {
        return m_PlayerRoleData.DungeonDatas.GetData_ByDBFID(DungeonDBFID);
    }

    public List<S_DungeonData> GetDungeonDatas_NoReward()   //取得尚未領取獎勵的關卡資訊
    {
        // Elite dungeons are left out, and the rest are returned when RewardID is 0. The result is
        // null only when the store returns no list.
        List<S_DungeonData> datas = m_PlayerRoleData.DungeonDatas.GetDatas();
        if (datas == null)
        {
            return null;
        }

        List<S_DungeonData> ret = new List<S_DungeonData>();
        foreach(var data in datas)
		{
			if(S_Dungeon_Tmp.IsEliteDungeon(data.DungeonDBFID))
			{
				continue;
			}
            if (data.RewardID == 0)
            {
                ret.Add(data);
            }
        }
        return ret;
    }

    public int GetMaxPassedNormalDungeonDBFID()
    {
        return GetMaxPassedDungeonDBFID(ENUM_DungeonType.Main);
    }

    public int GetMaxPassedEliteDungeonDBFID()
    {
        return GetMaxPassedDungeonDBFID(ENUM_DungeonType.Elite);
    }

    private int GetMaxPassedDungeonDBFID(ENUM_DungeonType dungeonType)
    {
        List<S_DungeonData> datas = m_PlayerRoleData.DungeonDatas.GetDatas();
        if (datas == null)
        {
            return -1;
        }

        // Takes the numerically largest DungeonDBFID among records whose template has the given
        // type, not the latest record. The result is 0 when nothing matches and -1 only when the
        // store returns no list.
        int iMaxPassed = 0;
        foreach (var data in datas)
        {
            int iDBFID = data.DungeonDBFID;
            S_Dungeon_Tmp pTempDungeon = GameDataDB.DungeonDB.GetData(iDBFID);
            if (pTempDungeon == null)
            {
                continue;
            }
            if (pTempDungeon.emDungeonType != dungeonType)
            {
                continue;
            }
            if (iMaxPassed < iDBFID)
            {
                iMaxPassed = iDBFID;
            }
        }
        return iMaxPassed;
    }

    public bool IsDungeonPassed(int DungeonDBID)
    {
        // Any record at all counts as passed, whatever its Class or reward state.
        S_DungeonData pData = m_PlayerRoleData.DungeonDatas.GetData_ByDBFID(DungeonDBID);
        return pData != null;
    }
    #endregion
    #region 卡牌資訊
    public void SyncCardData(S_CardData CardData, bool NewCard)
    {
        // bNewCard is set whenever NewCard is true, even during the initial load. Only WeaponCard
        // bag entries are stored; other card types are not kept.
        if (NewCard)
        {
            Debug.Log("收到新卡片:" + CardData);
            CardData.bNewCard = true;
        }
        ENUM_CardType CardBagType = CardData.CardBagType;
        switch (CardBagType)
        {
            case ENUM_CardType.WeaponCard:
                m_PlayerRoleData.WeaponCard.SyncData(CardData.CardPos, CardData);
                if (m_RoleSyncDone)
                {
                    if (UI_StonePackage.Instance.IsVisible())
                    {
                        UI_StonePackage.Instance.RefreshUI();
                    }
                    if (UI_StoneMerger.Instance.IsVisible())
                    {
                        UI_StoneMerger.Instance.RefreshUI_ForServerUpdate(-1, CardData.CardPos);
                    }
                    if (UI_FunctionBar.Instance.IsVisible())
                    {
                        UI_FunctionBar.Instance.CheckNewItem();
                    }
                }
                break;
        }
    }

    public List<S_CardData> GetWeaponCardDatas()
    {
        return m_PlayerRoleData.WeaponCard.GetDatas();
    }

    public List<S_CardData> GetWeaponCardDatasOnWeapons()   //取得武器上的卡牌  (需要循環並去除已經空掉的卡牌)
    {
        // Collects the non-empty cards socketed in weapon items of the body bag. Items without a
        // template are logged and skipped.
        List<S_CardData> ret = new List<S_CardData>();
        List<S_ItemData> Datas = Project1App.RoleSys().GetItemBodyDatas();
        foreach (var Data in Project1App.RoleSys().GetItemBodyDatas())
        {
            if (Data.IsEmpty())
            {
                continue;
            }
            S_Item_Tmp ItemData = Data.GetItemTmp();
            if (ItemData == null)
            {
                Debug.LogWarning("角色身上有無法取得樣版的道具ItemDBFID[" + Data.iItemDBFID + "]");
                continue;
            }

            if (ItemData.ItemType != ENUM_ItemType.Weapon)
            {
                continue;
            }

            foreach (var pCardData in Data.sCardData)
            {
                if (pCardData.IsEmpty())
                {
                    continue;
                }
                ret.Add(pCardData);
            }
        }
        return ret;
    }

    public S_CardData GetWeaponCardDatas_ByPos(int Pos)
    {
        return m_PlayerRoleData.WeaponCard.GetData_ByPos(Pos);
    }

    public int GetWeaponCardEmptyCount()
    {
        return m_PlayerRoleData.GetWeaponCardEmptyCount();
    }

    public int GetWeaponCardCount()
    {
        return m_PlayerRoleData.WeaponCard.GetData_NotEmptyCount();
    }

    public int GetMaxWeaponCard()
    {
        return m_PlayerRoleData.BaseRoleData.MaxWeaponCard;
    }

    public void SyncMaxWeaponCard(int MaxNum)
    {
        m_PlayerRoleData.BaseRoleData.MaxWeaponCard = MaxNum;
        if (UI_StonePackage.Instance.IsVisible())
        {
            UI_StonePackage.Instance.Refresh_TitleBar();
        }
        if (UI_DungeonReward.Instance.IsVisible())
        {
            UI_DungeonReward.Instance.Refresh_TitleBar();
        }
        if (UI_StoreList.Instance.IsVisible())
        {
            UI_StoreList.Instance.Refresh_TitleBar();
        }
    }

    public bool CheckNewWeaponCard()
    {
        List<S_CardData> Cards = m_PlayerRoleData.WeaponCard.GetDatas();
        int MaximumNum = m_PlayerRoleData.BaseRoleData.MaxWeaponCard;
        int NewCardsCount = 0;      
        // Only slots below both MaxWeaponCard and the list length are checked. For example, a
        // maximum of 20 with 25 entries scans slots 0 to 19, so flagged cards past capacity are
        // ignored.
        for (int iIdx = 0, iCount = Mathf.Min(MaximumNum, Cards.Count); iIdx < iCount; iIdx++)
        {
            if (Cards[iIdx].IsEmpty())
            {
                continue;
            }
            if (Cards[iIdx].bNewCard)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckStoneBookAllGroupIDCanGetReward()
    {
        // Uses the same grouping and all-flags-in-order test as
        // CheckPetBookAllGroupIDCanGetReward, but with weapon-card book flags and stone-book quest
        // packs.
        Dictionary<int, List<S_WeaponCardBook_Tmp>> GroupWeaponCardBooks = new Dictionary<int, List<S_WeaponCardBook_Tmp>>();
        List<S_WeaponCardBook_Tmp> pTempGroupWeaponCardBooks = null;
        int Count = GameDataDB.WeaponCardBookDB.GetDataSize();
        GameDataDB.WeaponCardBookDB.ResetByOrder();
        for (int i = 0; i < Count; ++i)
        {
            S_WeaponCardBook_Tmp Data = GameDataDB.WeaponCardBookDB.GetDataByOrder();
            if (Data == null)
            {
                continue;
            }
            int GroupID = Data.GroudID;
            GroupWeaponCardBooks.TryGetValue(GroupID, out pTempGroupWeaponCardBooks);
            if (pTempGroupWeaponCardBooks != null)
            {
                pTempGroupWeaponCardBooks.Add(Data);
            }
            else
            {
                List<S_WeaponCardBook_Tmp> pWeaponCardBook = new List<S_WeaponCardBook_Tmp>();
                pWeaponCardBook.Add(Data);
                GroupWeaponCardBooks.Add(GroupID, pWeaponCardBook);
            }
        }

        foreach (var pGroup in GroupWeaponCardBooks)
        {
            int NowCount = 0;
            foreach (var pWeaponCardBook in pGroup.Value)
            {
                if (S_WeaponCardBook_Tmp.GetWeaponCardFlagValue(pWeaponCardBook.WeaponCardGUID))
                {
                    NowCount++;
                }
                else
                {
                    break;
                }
            }
            if (NowCount <= 0)
            {
                continue;
            }
            int NeedCount = pGroup.Value.Count;
            if (NeedCount > 0 && NowCount >= NeedCount)
			{
				if (Project1App.RoleSys().GetQuestPack_ByStoneBookGroup(pGroup.Key) == null)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion
    #region Buff & Cold Down
    public void SyncItemBuff(S_ItemBuff ItemBuff)
    {
        m_PlayerRoleData.ItemBuff.SyncData(ItemBuff.Pos, ItemBuff);
        if (UI_Role.Instance.IsVisible())
        {
            UI_Role.Instance.RefreshUI_RoleItemBuff();
        }
    }

    public List<S_ItemBuff> GetItemBuffDatas()
    {
        return m_PlayerRoleData.ItemBuff.GetDatas();
    }

    public S_ItemBuff GetItemBuff_ByGroudID(int GroupID)
    {
        // Returns the first non-empty buff whose template GroupID matches. Buffs without a
        // template are skipped.
        List<S_ItemBuff> Datas = this.GetItemBuffDatas();
        foreach (var ItemBuff in Datas)
        {
            if (ItemBuff.IsEmpty())
            {
                continue;
            }
            S_Buff_Tmp pTempData = GameDataDB.BuffDB.GetData(ItemBuff.BuffDBFID);
            if (pTempData == null)
            {
                continue;
            }
            if (pTempData.GroupID == GroupID)
            {
                return ItemBuff;
            }
        }
        return null;
    }

    public S_ItemBuff GetItemBuff_ByPos(int Pos)
    {
        return m_PlayerRoleData.ItemBuff.GetData_ByPos(Pos);
    }

    public S_ItemBuff GetItemBuff_Empty()
    {
        int Pos = m_PlayerRoleData.ItemBuff.GetData_EmptyPos();
        return m_PlayerRoleData.ItemBuff.GetData_ByPos(Pos);
    }

    public int GetItemBuff_MaxCount()
    {
        // Returns the number of non-empty buff slots.
        return m_PlayerRoleData.ItemBuff.GetData_NotEmptyCount();
    }

    public void GetItemBuffID(List<int> BuffIDs)
    {
        // Appends the BuffDBFIDs of non-empty buffs to the caller's list without clearing it. A
        // null list does nothing.
        if (BuffIDs == null)
        {
            return;
        }
        List<S_ItemBuff> Datas = this.GetItemBuffDatas();
        if (Datas.Count == 0)
        {
            return;
        }
        foreach (var Data in Datas)
        {
            if (Data.IsEmpty() == false)
            {
                BuffIDs.Add(Data.BuffDBFID);
            }
        }
    }

    public void SyncStoreBuy(S_StoreBuy StoreBuy)
    {
        m_PlayerRoleData.StoreBuy.SyncData(StoreBuy.Pos, StoreBuy);
        if (UI_Commercial.Instance.IsVisible())
        {
            UI_Commercial.Instance.UpdateStoreBuy_FromServer(StoreBuy);
        }
    }

    public S_StoreBuy GetStoreBuy_ByStoreID(int StoreID)
    {
        return m_PlayerRoleData.StoreBuy.GetData_ByDBFID(StoreID);
    }
    #endregion
    #region 關卡掉落
    public void SyncDropWeaponCard(S_DropWeaponCard DropWeaponCard)
    {
        m_PlayerRoleData.DropWeaponCard.SyncData(DropWeaponCard.Pos, DropWeaponCard);
    }

    public List<S_DropWeaponCard> GetDropWeaponCard()
    {
        return m_PlayerRoleData.DropWeaponCard.GetDatas();
    }
    #endregion
    //設定開關的部分
    public void SyncClientSetting(int[] ClientSetting)
    {
        int PraseSize = ClientSetting.Length;
        // Replaces the whole setting list with the array's values, keeping their order.
        m_PlayerRoleData.ClientSetting.Clear();
        for (int i = 0; i < PraseSize; ++i)
        {
            m_PlayerRoleData.ClientSetting.Add(ClientSetting[i]);
        }
    }

    //掉落資料
    public void SyncRewardData(int Pos, S_RewardData newRewardData)
    {
        m_PlayerRoleData.RewardDatas.SyncData(Pos, newRewardData);
        if (UI_RewardList.Instance.IsVisible())
        {
            UI_RewardList.Instance.RefreshUI();
        }
    }

    public S_RewardData GetRewarData_ByPos(int Pos)
    {
        return m_PlayerRoleData.RewardDatas.GetData_ByPos(Pos);
    }

    public List<S_RewardData> GetRewardData()
    {
        return m_PlayerRoleData.RewardDatas.GetDatas();
    }

    public int GetRewardCount()
    {
        return m_PlayerRoleData.RewardDatas.GetData_NotEmptyCount();
    }

    public int GetRewardEmptyCount()
    {
        return m_PlayerRoleData.RewardDatas.GetData_EmptyCount(0);
    }

    //UI Update
    public void UpdateAllRoleUI()
    {
        if (UI_Role.Instance.IsVisible())
        {
            UI_Role.Instance.RefreshUI_RoleAttr();
        }
        if (UI_TitleBar.Instance.IsVisible())
        {
            UI_TitleBar.Instance.Refresh();
        }
        if (UI_DungeonRewardUpgrade.Instance.IsVisible())
        {
            UI_DungeonRewardUpgrade.Instance.Refresh();
        }
    }

    //關卡相關
    public void PlayerRoldDead()
    {
        m_PlayerRoleData.AddPlayerDeadCount();
        Debug.Log("角色死亡:" + m_PlayerRoleData.GetPlayerDeadCount());
    }

    public void PlayerRevive(ENUM_ReviveType emReviveType)
    {
        PlayerSprite pRolePlayer = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
        if (pRolePlayer == null)
        {
            Debug.LogWarning("PlayerRevive 無法取得主玩家資料");
            return;
        }
        // Revive order: hide the revive panel, revive the sprite, re-enable client magic and call
        // SetRoleData_Revive, apply buff 50 from the player to itself, play the revive effect,
        // then recast the stored item buffs.
        UI_DungeonRevive.Instance.Hide();

        pRolePlayer.PlayerRevive(emReviveType);

        //重新裝上技能物品
        Project1App.instance.ClientMagicSys.SetEnable(true);
        Project1App.instance.ClientMagicSys.SetRoleData_Revive(m_PlayerRoleData.GameObjID);
        C_BuffSys.CastBuff(m_PlayerRoleData.GameObjID, m_PlayerRoleData.GameObjID, 50);
        //角色復活播放的特效

        C_MagicRoleSkill.PlayerCastMagic_ForRevive(pRolePlayer.GetPosition());
        Project1App.instance.DungeonSystem.CastItemBuffToPlayer();
        switch (emReviveType)
        {
            case ENUM_ReviveType.InDeadPlace:   //死亡地點
            case ENUM_ReviveType.StartRoom:     //關卡開始地點
                break;
            // Leaving the dungeon still runs every revive step above, then switches client magic
            // off again.
            case ENUM_ReviveType.ExitDungeon:   //離開(設定)
                Project1App.instance.ClientMagicSys.SetEnable(false);
                break;
        }
    }

    public void PlayerContinueCompaign()
    {
        PlayerSprite pRolePlayer = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
        if (pRolePlayer == null)
        {
            Debug.LogWarning("PlayerRevive 無法取得主玩家資料");
            return;
        }
        UI_DungeonRevive.Instance.Hide();

        // Shares the buff and effect with PlayerRevive, but neither revives the sprite nor touches
        // client magic or item buffs.
        C_BuffSys.CastBuff(m_PlayerRoleData.GameObjID, m_PlayerRoleData.GameObjID, 50);
        //角色復活播放的特效
        C_MagicRoleSkill.PlayerCastMagic_ForRevive(pRolePlayer.GetPosition());
    }

    public void SyncWeaponCardBook(int[] UpdateWeaponCardBook)
    {
        m_PlayerRoleData.WeaponCardBook.ConverFromIntArray(UpdateWeaponCardBook);
    }

    public void SyncWeaponCardBookFlag(int FlagID, int Value)
    {
        // Only Value 1 sets the flag; any other value clears it.
        m_PlayerRoleData.WeaponCardBook.SetFlagValue(FlagID, Value == 1);
    }

    public bool GetWeaponCardBookFlagValue(int FlagID)
    {
        return m_PlayerRoleData.WeaponCardBook.GetFlagValue(FlagID);
    }

    public void SyncPetBook(int[] UpdatePetBook)
    {
        m_PlayerRoleData.PetBook.ConverFromIntArray(UpdatePetBook);
    }

    public void SyncPetBookFlag(int FlagID, int Value)
    {
        // Only Value 1 sets the flag; any other value clears it.
        m_PlayerRoleData.PetBook.SetFlagValue(FlagID, Value == 1);
    }

    public bool GetPetFlagValue(int FlagID)
    {
        return m_PlayerRoleData.PetBook.GetFlagValue(FlagID);
    }

    public void ShowHeroSelectBox(OnSelectedOptionCallback SelectCB)
    {
        // The option list is built from the hero table on the first call only. Later calls reuse
        // it, so hero table changes after that are not reflected.
        if (this.m_HeroOptions == null)
        {
            m_HeroOptions = new List<cSelectOption>();
            int Count = GameDataDB.HeroDB.GetDataSize();
            GameDataDB.HeroDB.ResetByOrder();
            for (int i = 0; i < Count; ++i)
            {
                S_Hero_Tmp Data = GameDataDB.HeroDB.GetDataByOrder();
                cSelectOption NewOption = cSelectOption.Create(Data.Name, null, Data.GUID);
                m_HeroOptions.Add(NewOption);
            }
        }
        UI_SelectBox.Instance.ShowOption(m_HeroOptions, SelectCB);
    }

    public void SyncGameRefreshEvent(S_GameRefreshEvent pGameRefreshEvent)
    {
        // m_RoleSyncDone is passed through to the store's SyncData. PVP challenge events refresh
        // their panel without a visibility check, while FriendAPGift, DungeonRewardUpgradeCount
        // and unlisted types are only stored.
        m_PlayerRoleData.GameRefreshEvent.SyncData(pGameRefreshEvent.Pos, pGameRefreshEvent, m_RoleSyncDone);

        switch (pGameRefreshEvent.emType)
        {
            case ENUM_GameRefreshEvent.PVPChallengeCount:
            case ENUM_GameRefreshEvent.PVPRefreshCount:
                UI_PVPChallenge.Instance.RefreshUI();
                break;
            case ENUM_GameRefreshEvent.DailyQuest:
                if (UI_QuestPackage.Instance.IsVisible())
                {
                    UI_QuestPackage.Instance.RefreshUI();
                }
                break;
            case ENUM_GameRefreshEvent.DoubleQuest:
                if (UI_QuestBar.Instance.IsVisible())
                {
                    UI_QuestBar.Instance.RefreshUI();
                }
                break;
            case ENUM_GameRefreshEvent.FriendAPGift:
                break;
            case ENUM_GameRefreshEvent.PetRestCount:
                if (UI_PetPickup.Instance.IsVisible())
                {
                    UI_PetPickup.Instance.Refresh_UI();
                }
                break;
            case ENUM_GameRefreshEvent.PetTrainingRefresh:
                if (UI_PetTraining.Instance.IsVisible())
                {
                    UI_PetTraining.Instance.RefreshUI();
                }
                break;
            case ENUM_GameRefreshEvent.PetPVPChallengeCount:
            case ENUM_GameRefreshEvent.PetPVPRefreshCount:
                if (UI_PVPTargetPet.Instance.IsVisible())
                {
                    UI_PVPTargetPet.Instance.RefreshUI();
                }
                break;
            case ENUM_GameRefreshEvent.DungeonRewardUpgradeCount:
                break;
            case ENUM_GameRefreshEvent.DailyTargetQuest:
                if (UI_QuestBar.Instance.IsVisible())
                {
                    UI_QuestBar.Instance.RefreshUI();
                }
                break;
        }
    }

    public int GetGameRefreshEventCount(ENUM_GameRefreshEvent emType)
    {
        // Event records sit at the position equal to the enum value. A missing record logs a
        // warning and returns 99999, which makes every "maximum minus used" getter negative and
        // fails CheckVIPCanUsed for any maximum up to 99999.
        int Pos = (int)emType;
        S_GameRefreshEvent pGameRefreshEvent = m_PlayerRoleData.GameRefreshEvent.GetData_ByPos(Pos);
        if (pGameRefreshEvent == null)
        {
            Debug.LogWarning("無法取得ENUM_GameRefreshEvent[" + emType + "]Pos[" + Pos + "]所記得的資料");
            return 99999;
        }
        return pGameRefreshEvent.ParamCount;
    }

    public int GetGameRefreshEventID(ENUM_GameRefreshEvent emType)
    {
        int Pos = (int)emType;
        S_GameRefreshEvent pGameRefreshEvent = m_PlayerRoleData.GameRefreshEvent.GetData_ByPos(Pos);
        if (pGameRefreshEvent == null)
        {
            // Unlike the count getter, a missing record returns -1 without a warning.
            return -1;
        }
        return pGameRefreshEvent.ParamID;
    }

    public void SyncColdDown(S_ColdDown pColdDown)
    {
        m_PlayerRoleData.ColdDown.SyncData(pColdDown.Pos, pColdDown);
    }

    public S_ColdDown GetColdDown_ByType(ENUM_ColdDownType emType)
    {
        // Cooldowns are also stored at the position equal to the enum value.
        int Pos = (int)emType;
        return m_PlayerRoleData.ColdDown.GetData_ByPos(Pos);
    }

    public int GetVIPLevel()
    {
        return m_PlayerRoleData.GetVIPLevel();
    }

    public int GetVIPInfo_MaxCount(ENUM_VIPType emType)
    {
        int VIPLev = this.GetVIPLevel();
        // A negative level logs a warning and returns -1. Otherwise the template lookup for that
        // level decides.
        if (VIPLev < 0)
        {
            Debug.LogWarning("GetVIPInfo_MaxCount:VIP等級[" + VIPLev + "]錯誤");
            return -1;
        }
        return this.GetVIPInfo_MaxCountWithVIPLevel(emType, VIPLev);
    }

    public int GetVIPInfo_MaxCountWithVIPLevel(ENUM_VIPType emType, int VIPLevel)
    {
        S_VIPSetting_Tmp pTempVIPData = GameDataDB.VIPSettingDB.GetData((int)emType);
        if (pTempVIPData == null)
        {
            Debug.LogWarning("GetVIPInfo_MaxCount:無法取得[" + emType + "]使用的VIP樣版");
            return -1;
        }
        if (pTempVIPData.VIPInfo.Length == 0)
        {
            Debug.LogWarning("GetVIPInfo_MaxCount:VIP樣版[" + emType + "]沒有設定任何資料");
            return -1;
        }
        if (VIPLevel < 0)
        {
            Debug.LogWarning("GetVIPInfo_MaxCount:要求查詢的VIPLevel錯誤[" + VIPLevel + "]");
            return -1;
        }
        // Levels past VIPCostCountMaxIndex or past the array clamp to the entry at
        // VIPCostCountMaxIndex when that index is valid. For example, with VIPInfo length 16 and
        // maximum index 12, level 5 returns VIPInfo[5] and level 14 returns VIPInfo[12]. If the
        // maximum index is itself out of range, the result is -1.
        if (VIPLevel > pTempVIPData.VIPCostCountMaxIndex || VIPLevel >= pTempVIPData.VIPInfo.Length)
        {
            if (pTempVIPData.VIPCostCountMaxIndex >= 0 && pTempVIPData.VIPCostCountMaxIndex < pTempVIPData.VIPInfo.Length)
            {
                return pTempVIPData.VIPInfo[pTempVIPData.VIPCostCountMaxIndex];
            }
            Debug.LogWarning("GetVIPInfo_MaxCount:VIP樣版[" + emType + "]中,沒有針對VIPLv[" + VIPLevel + "]設定數值");
            return -1;
        }
        return pTempVIPData.VIPInfo[VIPLevel];
    }

    public int GetVIPInfo_NowCount(ENUM_VIPType emType)
    {
        // Maps each VIP type to the refresh event that holds its used count. Unmapped types log a
        // warning and return 99999, so CheckVIPCanUsed treats them as used up for any maximum up
        // to 99999.
        switch (emType)
        {
            case ENUM_VIPType.BuyNormalMoneyCount:
                return this.GetGameRefreshEventCount(ENUM_GameRefreshEvent.BuyNormalMoney);
            case ENUM_VIPType.BuyAPCount:
                return this.GetGameRefreshEventCount(ENUM_GameRefreshEvent.BuyAP);
            case ENUM_VIPType.PVPRefreshCount:
                return this.GetGameRefreshEventCount(ENUM_GameRefreshEvent.PVPRefreshCount);
            case ENUM_VIPType.PetPVPRefreshCount:
                return this.GetGameRefreshEventCount(ENUM_GameRefreshEvent.PetPVPRefreshCount);
            case ENUM_VIPType.PetTrainingRefreshCount:
                return this.GetGameRefreshEventCount(ENUM_GameRefreshEvent.PetTrainingRefresh);
            case ENUM_VIPType.PetTrainingRestCount:
                return this.GetGameRefreshEventCount(ENUM_GameRefreshEvent.PetRestCount);
            case ENUM_VIPType.RefreshEliteDungeon:
                return this.GetGameRefreshEventCount(ENUM_GameRefreshEvent.EliteRefreshCount);
            case ENUM_VIPType.ExtensionCount:
                return this.GetGameRefreshEventCount(ENUM_GameRefreshEvent.ExtensionCount);
            case ENUM_VIPType.DungeonRewardUpgradeCount:
                return this.GetGameRefreshEventCount(ENUM_GameRefreshEvent.DungeonRewardUpgradeCount);
            default:
                Debug.LogWarning("GetVIPInfo_NowCount沒有針對[" + emType + "]設計相關資訊取得方式");
                break;
        }
        return 99999;
    }

    public bool CheckVIPCanUsed(ENUM_VIPType emType, bool bShowNotifyBoxWhenFailed = false)
    {
        // Allowed while the maximum is strictly greater than the uses, so a maximum of 3 passes
        // with 2 used and fails with 3 used. An error maximum of -1 fails whenever uses are 0 or
        // more.
        int VIPCount = this.GetVIPInfo_MaxCount(emType);
        int NowCount = this.GetVIPInfo_NowCount(emType);
        if (VIPCount > NowCount)
        {
            return true;
        }

        if (bShowNotifyBoxWhenFailed)
        {
            this.ShowVIPNotifyBoxWhenFailed(emType);
        }

        return false;
    }

    public void ShowVIPNotifyBoxWhenFailed(ENUM_VIPType emType)
    {
        string sContent = this.GetVIPInfo_NowCountString(emType);
        UI_OkCancelBox.Instance.SetOkCancelBox(sContent, 50, 51,
                    this.CB_UpdateVIPOK, emType);
    }

    private void CB_UpdateVIPOK(NGUIButton btn)
    {
        UI_StoreList.Instance.SetShowStoreList(ENUM_StoreType.ItemMallMoney, 1);
    }

    public string GetVIPInfo_NowCountString(ENUM_VIPType emType)
    {
        int MaxCount = this.GetVIPInfo_MaxCount(emType);
        int NowCount = this.GetVIPInfo_NowCount(emType);
        int StrID = 0;
        // Computed before NowCount is overwritten with the remaining count. For example, a maximum
        // of 5 with 5 used gives bNowCountEnough true and 0 remaining, and with 2 used gives false
        // and 3 remaining.
        bool bNowCountEnough = NowCount >= MaxCount;
        NowCount = MaxCount - NowCount;
        // Level 15 or above selects the third message variant for the types that have one.
        bool bVipMaxLv = this.GetVIPLevel() >= 15;
        switch (emType)
        {
            case ENUM_VIPType.BuyNormalMoneyCount:
            case ENUM_VIPType.BuyAPCount:
                StrID = 1053;
                if (bNowCountEnough)
                {
                    StrID = 1054;
                    if (bVipMaxLv)
                    {
                        StrID = 1055;
                    }
                }
                break;
            case ENUM_VIPType.RefreshEliteDungeon:
            case ENUM_VIPType.PetTrainingRefreshCount:
            case ENUM_VIPType.PVPRefreshCount:
            case ENUM_VIPType.PetPVPRefreshCount:
                StrID = 1056;
                if (bNowCountEnough)
                {
                    StrID = 1057;
                    if (bVipMaxLv)
                    {
                        StrID = 1058;
                    }
                }
                break;
            case ENUM_VIPType.PetTrainingRestCount:
                StrID = 1059;
                if (bNowCountEnough)
                {
                    StrID = 1060;
                    if (bVipMaxLv)
                    {
                        StrID = 1061;
                    }
                }
                break;
            case ENUM_VIPType.ExtensionCount:
                StrID = 1063;
                if (bNowCountEnough)
                {
                    StrID = 1062;
                    if (bVipMaxLv)
                    {
                        StrID = 1065;
                    }
                }
                break;
            case ENUM_VIPType.DungeonRewardUpgradeCount:
                // 對於此功能，不管VIP等級是否已達上限，VIP訊息一概是顯示「請儲值來提升VIP等級」
                StrID = 1066;
                if (bNowCountEnough)
                {
                    StrID = 1067;
                }
                break;

            default:
                Debug.LogWarning("GetVIPInfo_NowCountString沒有針對[" + emType + "]設計相關資訊取得方式");
                break;
        }
        // Types without a case keep StrID 0 and get the fixed fallback text. Otherwise the string
        // is formatted with the remaining count as {0} and the maximum as {1}.
        if (StrID == 0)
        {
            return "無法取得對應的說明字串";
        }
        return string.Format(GameDataDB.StrID(StrID), NowCount, MaxCount);
    }

    public int GetVIPInfo_CostCount(ENUM_VIPType emType)
    {
        int NowCount = this.GetVIPInfo_NowCount(emType);
        ENUM_VIPType emCostCountKey = ENUM_VIPType.VIPLevelValue;
        switch (emType)
        {
            case ENUM_VIPType.BuyNormalMoneyCount:
                emCostCountKey = ENUM_VIPType.BuyNormalMoney_CostCount;
                break;
            case ENUM_VIPType.BuyAPCount:
                emCostCountKey = ENUM_VIPType.BuyAP_CostCount;
                break;
            case ENUM_VIPType.RefreshEliteDungeon:
                emCostCountKey = ENUM_VIPType.RefreshEliteDungeon_CostCount;
                break;
            case ENUM_VIPType.PetTrainingRefreshCount:
                emCostCountKey = ENUM_VIPType.PetTrainingRefresh_CostCount;
                break;
            case ENUM_VIPType.PetTrainingRestCount:
                emCostCountKey = ENUM_VIPType.PetTrainingRes_CostCount;
                break;
            case ENUM_VIPType.PVPRefreshCount:
                emCostCountKey = ENUM_VIPType.PVPRefresh_CostCount;
                break;
            case ENUM_VIPType.PetPVPRefreshCount:
                emCostCountKey = ENUM_VIPType.PetPVPRefresh_CostCount;
                break;
            case ENUM_VIPType.DungeonRewardUpgradeCount:
                emCostCountKey = ENUM_VIPType.DungeonRewardUpgrade_CostCount;
                break;
            default:
                Debug.LogWarning("GetVIPInfo_CostCount:沒有針對[" + emType + "]設計對應的類型");
                return 0;
        }
        S_VIPSetting_Tmp pTempVIPData = GameDataDB.VIPSettingDB.GetData((int)emCostCountKey);
        if (pTempVIPData == null)
        {
            Debug.LogWarning("GetVIPInfo_CostCount:無法取得VIPSetting[" + (int)emCostCountKey + "]的版樣設計對應的類型");
            return 0;
        }
        int TargetIndex = 0;
        // The price index is uses plus one, capped at VIPCostCountMaxIndex. With a maximum index
        // of 5, 2 uses read VIPInfo[3] and 5 or more uses read VIPInfo[5]. The 99999 from a
        // missing event also lands on the cap.
        if (NowCount + 1 > pTempVIPData.VIPCostCountMaxIndex)
        {
            TargetIndex = pTempVIPData.VIPCostCountMaxIndex;
        }
        else
        {
            TargetIndex = NowCount + 1;
        }
        // An index past the array logs a warning and returns 0, as do unmapped types and a missing
        // template.
        if (TargetIndex >= pTempVIPData.VIPInfo.Length)
        {
            Debug.LogWarning("GetVIPInfo_CostCount:無法取得VIPCostCountMaxIndex[" + TargetIndex + "]上的值");
            return 0;
        }
        return pTempVIPData.VIPInfo[TargetIndex];
    }

    /// 複用檢查每日次數用函數
    public bool CheckCanRefreshVIPFuntionAndShowCheckBox(ENUM_VIPType emVIPtype, int CheckStrID, string AppendMsg, MouseEventCallbackDelegate pCB)
    {
        // Returns false after showing the VIP failure box when no uses remain. Otherwise it shows
        // a confirm box whose text is the formatted cost line, then AppendMsg if it is not empty,
        // then the remaining-count line, and it passes CostCount to the box together with pCB.
        if (!Project1App.RoleSys().CheckVIPCanUsed(emVIPtype, true))
        {
            return false;
        }

        int CostCount = Project1App.RoleSys().GetVIPInfo_CostCount(emVIPtype);
        string sText = string.Format(GameDataDB.StrID(CheckStrID), CostCount);
        if (AppendMsg.Length > 0)
        {
            sText += AppendMsg;
        }
        sText += "\n";
        sText += Project1App.RoleSys().GetVIPInfo_NowCountString(emVIPtype);
        UI_OkCancelBox.Instance.SetOkCancelBox(sText, 50, 51,
            pCB,
            CostCount);
        return true;
    }


    #region 寵物訓練
    public void SyncPetTraining(S_PetTraining tempData)
    {
        bool bStartTraining = false;
        if (m_RoleSyncDone)
        {
            //檢查是否剛剛發起訓練
            S_PetTraining pOrgTraining = m_PlayerRoleData.PetTraining.GetData_ByPos(tempData.Pos);
            // A start is detected only when an existing slot moves from a non-Training state into
            // Training after the load. A slot seen for the first time never counts as a start.
            if (pOrgTraining != null && pOrgTraining.State != ENUM_PetTrainingState.Training
                    && tempData.State == ENUM_PetTrainingState.Training)
            {
                bStartTraining = true;
            }
        }

        m_PlayerRoleData.PetTraining.SyncData(tempData.Pos, tempData);
        if (m_RoleSyncDone)
        {
            if (UI_PetTraining.Instance.IsVisible())
            {
                UI_WaitRespone.Instance.Hide();
                // The panel refresh is skipped while GetFinding reports true, but the wait box is
                // still hidden and the start effect can still play.
                if (!UI_PetTraining.Instance.GetFinding())
                {
                    UI_PetTraining.Instance.RefreshUI();
                }
                if (bStartTraining)
                {
                    UI_PetTraining.Instance.ShowStartTrainingEffect(tempData.Pos);
                }
            }
        }
    }

    public List<S_PetTraining> GetPetTrainingDatas()
    {
        return m_PlayerRoleData.PetTraining.GetDatas();
    }

    public S_PetTraining GetPetTrainingDataByPos(int Pos)
    {
        return m_PlayerRoleData.PetTraining.GetData_ByPos(Pos);
    }

    public bool IsPetOnTrainingSlot(int CheckPetPos)
    {
        // Walks training slots by position from 0 to Count-1 and every pet position inside each
        // one, returning true on the first match.
        int Count = m_PlayerRoleData.PetTraining.Count;
        for (int i = 0; i < Count; ++i)
        {
            S_PetTraining pTempData = m_PlayerRoleData.PetTraining.GetData_ByPos(i);
            if (pTempData == null)
            {
                continue;
            }
            foreach (var TempData in pTempData.PetPos)
            {
                if (TempData == CheckPetPos)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public int GetPetTrainingDayCount()
    {
        // A fixed cap of 3 minus the PetTrainingDayMax count. The 99999 from a missing record
        // drives the result negative.
        return 3 - this.GetGameRefreshEventCount(ENUM_GameRefreshEvent.PetTrainingDayMax);
    }
    #endregion
    #region 寵物PVP隊伍
    public void SyncPetPVPData(S_PetPVPData tempData)
    {
        m_PlayerRoleData.PetPVP.SyncData(tempData.Pos, tempData);
        if (m_RoleSyncDone)
        {
            // After the load, the dungeon PVP team is rebuilt from the current pets and pet PVP
            // data even when the team panel is hidden.
            UI_PVPPetTeam.Instance.UpdateDungeonPVPTeam(this.GetPetPVPTeam());

            if (UI_PVPPetTeam.Instance.IsVisible())
            {
                UI_PVPPetTeam.Instance.RefreshUI();
            }
        }
    }

    public DungeonPVPTeam GetPetPVPTeam()
    {
        // Builds a new team object on each call from the role's pet list and pet PVP list.
        // GetPetPVPTeamByPetData does the same with lists the caller supplies.
        DungeonPVPTeam pRet = new DungeonPVPTeam();
        pRet.CreateTeam(m_PlayerRoleData.PetData.GetDatas(), m_PlayerRoleData.PetPVP.GetDatas());
        return pRet;
    }

    public DungeonPVPTeam GetPetPVPTeamByPetData(List<S_PetData> Pets, List<S_PetPVPData> PetPVPDatas)
    {
        DungeonPVPTeam pRet = new DungeonPVPTeam();
        pRet.CreateTeam(Pets, PetPVPDatas);
        return pRet;
    }
    #endregion


    /// <summary>
    /// 取得目標寶箱的進度百分比 (如：10%、100%)
    /// </summary>
    public int GetDailyTargetTreasureFinishPercent()
    {
        int doneWeight = 0;
        int totalWeight = 0;

        int Count = GameDataDB.QuestDB.GetDataSize();
        GameDataDB.QuestDB.ResetByOrder();
        for (int i = 0; i < Count; ++i)
        {
            S_Quest_Tmp Data = GameDataDB.QuestDB.GetDataByOrder();
            if (Data.emQuestType != ENUM_QuestType.DailyTarget)
            {
                continue;
            }

            // A DailyTarget quest with no pack counts as done. One with a pack counts only when it
            // is a SignIn daily target whose Count has reached TargetQuestCount.
            S_QuestPack pack = GetQuestPackage_ByQuestID(Data.GUID);
            totalWeight += Data.DailyTargetWeight;
            if (pack == null)
            {
                doneWeight += Data.DailyTargetWeight;
            }
            else if (Data.emDailyTargetType == ENUM_QuestDailyTargetType.SignIn
                && pack.Count >= Data.TargetQuestCount)
            {
                doneWeight += Data.DailyTargetWeight;
            }
        }
        // A zero total weight returns 0 instead of dividing.
        if (totalWeight == 0)
        {
            return 0;
        }

        // Example: 11 of 30 total weight done gives 36.67, which rounds to 37.
        double precisePercent = (double)doneWeight / totalWeight * 100;
        // 5.5 -> 6, -5.5 -> -6
        int completePercent =
                (int)Math.Round(
                    precisePercent,
                    0,
                    MidpointRounding.AwayFromZero);

        return completePercent;
    }

    public bool IsDailyTargetTreasureReceived(int index)
    {
        // index selects bit 2^index of the DailyTargetQuest event's ParamID. Index 2 tests 4, and
        // a ParamID of 5 (binary 101) gives true. A missing event yields -1, whose bits are all
        // set, so every index from 0 to 30 reads as received.
        int flag = (int)Math.Pow(2, index);
        int lastReceived = GetGameRefreshEventID(ENUM_GameRefreshEvent.DailyTargetQuest);
        return (flag & lastReceived) > 0;
    }

    public void RequestDailyTargetTreasure(int index)
    {
        // An index already received only logs. Otherwise the request is sent, and nothing is
        // marked locally here.
        if (IsDailyTargetTreasureReceived(index))
        {
            Debug.Log(string.Format("This treasure has already received. index = {0}", index));
            return;
        }

        VeldavelServerService.send(new JSONPG_CtoS_GetDailyTargetTreasure()
        {
            iIndex = index
        });
    }
}
