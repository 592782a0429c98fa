/*
 * Singleton window that shows the pet PVP leaderboard and the player's own pet PVP info.
 * SetShowPVPRank asks the server for Pet ranking data. Each returned record passes through
 * UpdateRankData, which stores it in the base class's m_PVPRankData keyed by PetPVPRank, flags the
 * local player's entry and announces the top three. When the end marker or the player's own record
 * arrives, the waiting indicator is hidden and ShowRankContainer turns the stored records into
 * slot rows. UI_PVPPetReward copies this window's target info object, so it relies on this
 * window's Initialize having run.
 */
using GameFramework;
using System;
using System.Collections.Generic;

public class UI_PVPPetRank : UI_PVPRankBase
{
    const string GUI_PREFAB_PATH = "PVPPetRankGUI";
    private static UI_PVPPetRank _instance;
    private T_UISlotContainer<cUIPVPPetRankSlot> m_RankContainer = new T_UISlotContainer<cUIPVPPetRankSlot>();
    cUIPVPTargetPetInfo m_TargetInfo = new cUIPVPTargetPetInfo();
    #region static function
    private UI_PVPPetRank()
        : base(GUI_PREFAB_PATH)
    {            
    }

    public static UI_PVPPetRank Instance
    {
        get
        {
            if (_instance == null)
            {
                // Created lazily on first access; the constructor is private, so this is the only
                // place an instance is made, and Initialize is not called here.
                _instance = new UI_PVPPetRank();          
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
        m_RankContainer.InitContainer(m_BaseGUI, "RankInfoPlane(ClippedView)", "RankInfoGrid", "RankSlot", 3);      
        
        //初始化TargetPlayerInfo
        UnityEngine.GameObject obj = NGUICustomTools.GetGameObject(m_BaseGUI, "TargetInfo");
        // Passes true for the third argument, where UI_PVPRank passes false and hides the detail
        // button.
        m_TargetInfo.Init(obj, ((int)ENUM_TradeTabType.NSCharacterInfoUI), true, GetFunction());

        EnalbeFadeEffect(true);
    }

    public override void ReleaseUI()
    {
        m_RankContainer.Release();
        m_TargetInfo.Release();
        base.ReleaseUI();
    }

    public override void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, (int)ENUM_TradeTabType.PvPRankUI);
        base.InitTitle();
    }  

    public override void SetShowPVPRank()
    {
        //設定預設的顯示效果
        SetFadeInType_NextPage();

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);//取回水晶爆發功能按鈕的正確狀態

        //向Server要求排名資料
        GetRankData(ENUM_PVPType.Pet);
    }


    public override void ShowPlayerInfo()
    {
        m_TargetInfo.ShowTargetInfo(Project1App.RoleSys().GetRolePVPQueryData());
    }

    //顯示排行榜slot的物件
    void ShowRankContainer()
    {
        // An empty table shows notice 618 instead of rows.
        if (m_PVPRankData.Count == 0)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(618), 50);
            return;
        }
        List<I_GameData> datas = new List<I_GameData>();

        // preValue follows the unbroken run of ranks starting at 1. The first rank that breaks the
        // run gets a "......." placeholder row before it, and preValue becomes -1 so no later
        // placeholder is added. Rows follow the order the collection yields its values. For
        // example, ranks 1, 2, 3, 50 give 1, 2, 3, ......., 50, and ranks 5, 6 give ......., 5, 6.
        int preValue = 0;
        foreach (S_RolePVPQueryData pRankData in m_PVPRankData.Values)
        {
            if (preValue >= 0)
            {
                if (pRankData.PetPVPRank == preValue + 1)
                {
                    preValue = pRankData.PetPVPRank;
                }
                else
                {
                    //加入 ....... 像file的省略，避免資料有缺
                    S_RolePVPQueryData omit = new S_RolePVPQueryData();
                    omit.RoleName = ".......";
                    preValue = -1;
                    datas.Add(omit);
                }
            }
            datas.Add(pRankData);
        }

        ContainerShowGameList(datas); //rank資料轉成sloat的顯示方式
    }

    //Container放置顯示資料的function
    public override void ContainerShowGameList(List<I_GameData> datas)
    {
        m_RankContainer.ShowGameList(datas);
    }

    //accept Sever's Packet
    //如果個數抵達MAX, 將會創造Slot顯示Message
    public void UpdateRankData(S_RolePVPQueryData pRoleData)
    {
        // A record with WorldID, RoleDBID and PetPVPRank all equal to -100 marks the end of the
        // list and is not stored.
        if (pRoleData.WorldID == -100)
            if (pRoleData.RoleDBID == -100)
                if (pRoleData.PetPVPRank == -100)
                {
                    UI_WaitRespone.Instance.Hide();
                    ShowRankContainer();      
                    return;
                }

        // A repeated rank is logged and dropped, keeping the first record for that rank; the
        // own-record check below still runs for it.
        if (m_PVPRankData.ContainsKey(pRoleData.PetPVPRank))
        {
            UnityEngine.Debug.LogWarning(UIName() + ".SetRankData:Server傳來的等級資料有重覆等級[" + pRoleData.PetPVPRank + "]");
        }
        else
        {
            C_RoleDataEx role = Project1App.RoleSys().GetRoleData();
            if (role != null)
                if (pRoleData.RoleDBID == role.BaseRoleData.RoleDBID)
                    if (pRoleData.WorldID == role.BaseRoleData.WorldID)
                        pRoleData.bMainPlayer = true;

            m_PVPRankData.Add(pRoleData.PetPVPRank, pRoleData);
            ShowRankGameMessage(pRoleData);//播出跑馬燈消息
        }

        // Receiving the local player's own record also ends the wait and shows the table, even
        // when that record was a duplicate.
        if (pRoleData.RoleDBID == Project1App.RoleSys().GetRoleDBID()) //最後的slot, 收到表示已經全部收到。
        {
            UI_WaitRespone.Instance.Hide();
            ShowRankContainer();
            return;
        }
    }
    void ShowRankGameMessage(S_RolePVPQueryData pRoleData)
    {
        // Only ranks 1 to 3 are announced. Rank 1 uses string 959, rank 2 uses 960 and rank 3 uses
        // 961, each formatted with the role name.
        if (pRoleData.PetPVPRank <= 0 || pRoleData.PetPVPRank > 3)
            return;

        int iStrID = 959 + pRoleData.PetPVPRank - 1;
        string szText = string.Format(GameDataDB.StrID(iStrID), pRoleData.RoleName);
        UI_TitleBar.Instance.AddGameInfo(szText);
    }

    public override void OnGetRewardBtn_Click(NGUIElement Element, System.Object UserData)
    {
        UI_PVPPetReward.Instance.SetShowPVPReward();
    }

    public UnityEngine.GameObject ClonePVPPlayerInfo()
    {
        // Returns a new copy of the target info object; UI_PVPPetReward.Initialize attaches that
        // copy to its own GUI.
        return UnityEngine.GameObject.Instantiate(m_TargetInfo.GetGameObject()) as UnityEngine.GameObject;
    }
}
