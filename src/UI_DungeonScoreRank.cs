/*
 * Shows a friends' score ranking for one dungeon as a single, lazily created object. ShowScoreRank
 * checks that the dungeon exists and that the player has friends, then either reuses cached rows
 * from m_DungeonScoreRanks or asks the web server for new ones. GetDungeonScoreRank builds the
 * request, CB_GetDungeonScoreRank parses the JSON reply into the cache under the dungeon ID the
 * reply carries, and ShowDungeonScoreRankContainer turns the cached rows into slot list entries.
 * Cached rows are reused for 300 seconds of real time unless ResetDungeonScore clears their time
 * stamp.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class UI_DungeonScoreRank : NGUIChild
{
    private UI_DungeonScoreRank()
        : base(GUI_PREFAB_PATH)
    {
    }

    public static UI_DungeonScoreRank Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UI_DungeonScoreRank();

            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize() == true)
            return;

        base.Initialize();

        m_TitleLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "TitleLab");
        // The title text is set once, at initialization.
        m_TitleLab.Text = GameDataDB.StrID(602);

        m_ScoreRankContainer.InitContainer(m_BaseGUI, "DungeonScoreInfoPlane(ClippedView)", "DungeonScoreInfoGrid", "DungeonScoreInfoSlot", 3);

        EnalbeFadeEffect(true);
    }

    public override void ReleaseUI()
    {
        // The slot container is released before the base UI is.
        m_ScoreRankContainer.Release();
        base.ReleaseUI();
    }

    public void ShowScoreRank(int DungeonDBFID)
    {
        if (IsInitialize() == false)
            Initialize();

        //===
        // 如果DB沒有關卡救不顯示
        //===
        S_Dungeon_Tmp TmpData = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        // A dungeon ID not found in the dungeon table leaves the screen as it is.
        if (TmpData == null)
        {
            return;
        }

        //===
        // 沒好友就不顯示了
        //===
        int Count = Project1App.instance.FriendSys.GetGameFriendCount() + Project1App.instance.FriendSys.GetFacebookFriendCount();
        // Game friends and Facebook friends together must number at least one; otherwise the
        // screen is hidden.
        if (Count == 0)
        {
            Hide();
            return;
        }

        //===
        // 如果當前關卡相同,不Reload
        //===
        if (m_NowDungeonDBFID == DungeonDBFID && m_DungeonScoreRanks.ContainsKey(DungeonDBFID) == true && m_DungeonScoreRanks[DungeonDBFID].UpdateTime != 0)
        {
            ShowDungeonScoreRankContainer();
            return;
        }
        m_NowDungeonDBFID = DungeonDBFID;

        //===
        // 5分鐘內就不RELOAD
        //===
        bool bNeedLoad = true;
        if (m_DungeonScoreRanks.ContainsKey(m_NowDungeonDBFID) == true)
        {
            float NowTime = Time.realtimeSinceStartup;
            float OldTime = m_DungeonScoreRanks[m_NowDungeonDBFID].UpdateTime;
          
            if (OldTime != 0)
            {
                // Uses 300 seconds of real time; for example, data stamped at 100 is reused until
                // 400.
                if ((NowTime - OldTime) < 300f)
                {
                    //還沒到時間可以Reload
                    bNeedLoad = false;
                }
            }
        }

        //資料已經過期,重新要資料
        if (bNeedLoad == true)
        {
            GetDungeonScoreRank(m_NowDungeonDBFID);
        }
        else
        {
            ShowDungeonScoreRankContainer();
        }
    }

    /// <summary>
    /// The next ShowScoreRank for this stage reloads it, even while it is still m_NowDungeonDBFID.
    /// </summary>
    public void ResetDungeonScore(int DungeonDBFID)
    {
        if(m_DungeonScoreRanks.ContainsKey(DungeonDBFID) == false)
            return;

        m_DungeonScoreRanks[DungeonDBFID].UpdateTime = 0;
        m_DungeonScoreRanks[DungeonDBFID].RandkDatas.Clear();
    }


    private void ShowDungeonScoreRankContainer()
    {
        // Nothing is shown until a reply has filled this dungeon's entry.
        if (m_DungeonScoreRanks.ContainsKey(m_NowDungeonDBFID) == false)
        {
            Debug.Log("ShowDungeonScoreRankContainer:沒有關卡[" + m_NowDungeonDBFID + "]的排行資料1");
            return;
        }

        S_DungeonScoreRankDatas DungeonScoreRank = m_DungeonScoreRanks[m_NowDungeonDBFID];
        if (DungeonScoreRank.RandkDatas.Count == 0)
        {
            Debug.Log("ShowDungeonScoreRankContainer:沒有關卡[" + m_NowDungeonDBFID + "]的排行資料2");
            return;
        }

        Show();

        //以下做成有空檔的時候的顯示
        List<I_GameData> gameDatas = new List<I_GameData>();

        // SkipCount tracks the last rank in an unbroken run from 1. At the first gap it inserts
        // one placeholder row with rank -1 and sets SkipCount to -1, so later rows are added
        // without checking; for example, ranks 1,2,3,7,9 become 1,2,3,-1,7,9.
        int SkipCount = 0;
        foreach (S_DungeonScoreRank_Data vData in DungeonScoreRank.RandkDatas)
        {
            if (SkipCount >= 0)
            {
                //如果有跳號
                if (vData.Rank == (SkipCount + 1))
                {
                    SkipCount = vData.Rank;
                }
                else
                {
                    S_DungeonScoreRank_Data Star = new S_DungeonScoreRank_Data();
                    Star.Rank = -1;
                    SkipCount = -1;
                    gameDatas.Add(Star);
                }
            }

            gameDatas.Add(vData);
        }

        m_ScoreRankContainer.ShowGameList(gameDatas, true);
    }

    public void GetDungeonScoreRank(int DungeonDBFID)
    {
        C_RoleDataEx RoleData = Project1App.RoleSys().GetRoleData();
        int iSceneID = RoleData.BaseRoleData.WorldID;
        int iRoleID = RoleData.BaseRoleData.RoleDBID;

        // The world ID is read into iSceneID and sent as worldid, along with the role and dungeon
        // IDs.
        string strURL = string.Format("/dungeonscore/getdungeonscore.php?worldid={0}&roleid={1}&dungeonid={2}", iSceneID, iRoleID, DungeonDBFID);
        // The reply is handled by CB_GetDungeonScoreRank.
        Project1App.instance.LoadDataFromWebServer(strURL, string.Empty, string.Empty, CB_GetDungeonScoreRank);
    }

    //===
    // 參照 UI_GachaBoss
    //===    
    public void CB_GetDungeonScoreRank(bool bSuccess, string Text)
    {
        if (bSuccess == false)
        {
            Debug.LogWarning("取得關卡分數失敗");
            return;
        }
        // The reply text is reduced to its JSON part before LitJson maps it.
        Text = Project1App.instance.GetJsonString(Text);

        dungeonscorerank_data Data = LitJson.JsonMapper.ToObject<dungeonscorerank_data>(Text);
        if (Data == null)
        {
            return;
        }

        if (Data.data == null)
        {
            Debug.Log("關卡排行的data欄位是空的");
            return;
        }

        int Count = Data.data.Length;
        // Rows are stored under the dungeon ID from the reply, while the display below reads
        // m_NowDungeonDBFID.
        int DungeonDBFID = Data.DungeonDBFID;

        Debug.Log("收到關卡[" + DungeonDBFID + "]的排行資料[" + Count + "]筆");

        if (m_DungeonScoreRanks.ContainsKey(DungeonDBFID) == false)
        {
            m_DungeonScoreRanks.Add(DungeonDBFID, new S_DungeonScoreRankDatas());
        }

        m_DungeonScoreRanks[DungeonDBFID].SetDungeonScoreData(Data.data);

        //顯示ScoreRank
        ShowDungeonScoreRankContainer();
    }

    private const string GUI_PREFAB_PATH = "DungeonScoreRankGUI";
    private static UI_DungeonScoreRank _instance;

    private NGUILabel m_TitleLab;

    private T_UISlotContainer<cUIDungeonScoreRankSlot> m_ScoreRankContainer = new T_UISlotContainer<cUIDungeonScoreRankSlot>();
   
    private int m_NowDungeonDBFID = 0;

    private Dictionary<int, S_DungeonScoreRankDatas> m_DungeonScoreRanks = new Dictionary<int, S_DungeonScoreRankDatas>();

}
