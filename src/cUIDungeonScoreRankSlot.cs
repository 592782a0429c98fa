/*
 * Fills one row of the tower score leaderboard from an S_DungeonScoreRank_Data and opens that
 * player's role view when the row is tapped. Init binds the labels, sprites, texture and button
 * under the slot's root and hides the slot until data arrives. SetGameData stores the record and
 * runs four display steps: rank, score, name and portrait. Each step treats a rank of zero or less
 * as an empty row. The stored record is what both GetGameData and the click handler later read.
 */
using UnityEngine;
using GameFramework;

//一個斜塔排行榜的Slot
public class cUIDungeonScoreRankSlot : cUISlotBase
{
    NGUIButton m_Button;                    // 色塊
    NGUILabel m_NameLab;                    // 角色名稱
    NGUILabel m_ScoreLab;                   // 斜塔分數
    NGUILabel m_RankLab;                    // 名次數字
    NGUISprite m_RankIcon;                  // 名次前3排行的Icon
    NGUISprite m_RoleIcon;
    NGUITexture m_RoleTexture;              // 可以放置Facebook的貼圖
    /// <summary>
    /// Last record accepted by SetGameData; it stays null until valid data arrives, and the click
    /// handler does nothing while it is null.
    /// </summary>
    S_DungeonScoreRank_Data m_TargetRankData;

    // 初始化。
    public override void Init( GameObject GameObjectParent , int SlotPos )
    {
        m_RootGameObj = GameObjectParent;

        SetSlotPos(SlotPos);

        m_NameLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "RoleNameLab");
        m_ScoreLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "ScoreLab");
        m_RankLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "RankLab");
        m_RankIcon = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "RankIcon");
        m_RoleIcon = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "FriendIcon");
        m_RoleTexture = NGUICustomTools.GetChild<NGUITexture>(GameObjectParent, "FriendTexture");

        // The button is looked up without a name, so it is the one found on the slot root itself.
        m_Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);

        m_Button.OnClickCallBack = OnSlot_Click;
        m_Button.SetClickSound("sound002");

        SetVisible(false);
    }

    // 設定遊戲資料。
    public override void SetGameData( I_GameData pGameData )
    {
        // Data of any other type casts to null, which is rejected with a warning, so the row keeps
        // its previous record and display.
        SetDungonScroeRank(pGameData as S_DungeonScoreRank_Data);
    }

    // 取得遊戲資料。
    public override I_GameData GetGameData()
    {
        return m_TargetRankData;
    }

    // 設定斜塔分數排行榜資訊
    private void SetDungonScroeRank(S_DungeonScoreRank_Data pRankData)
    {
        if (pRankData == null)
        {
            Debug.LogWarning("SetDungonScroeRank:傳入的資料是空的");
            return;
        }

        m_TargetRankData = pRankData;

        ShowRank(pRankData);
        ShowScore(pRankData);
        ShowRoleName(pRankData);
        ShowFriendIcon(pRankData);
    }

    // 顯示名次資料
    private void ShowRank(S_DungeonScoreRank_Data pRankData)
    {
        // Both rank widgets start hidden, so an empty row (rank 0 or less) shows neither.
        m_RankLab.SetVisible(false);
        m_RankIcon.SetVisible(false);

        if (pRankData == null)
        {
            return;
        }

        if (pRankData.Rank <= 0)
        {
            return;
        }

        // Ranks 1 to 3 use a medal sprite whose name ends in the rank, so rank 2 selects
        // "DungeonscoreRank_Rank_Icon2"; rank 4 and above show the number as text.
        if (pRankData.Rank > 3)
        {
            m_RankLab.SetVisible(true);
            m_RankLab.Text = pRankData.Rank.ToString();
        }
        else
        {
            m_RankIcon.SetVisible(true); 
            m_RankIcon.SetSpriteName( string.Format("DungeonscoreRank_Rank_Icon{0}",pRankData.Rank));
        }
    }

    // 顯示斜塔分數資料
    private void ShowScore(S_DungeonScoreRank_Data pRankData)
    {
        m_ScoreLab.SetVisible(false);

        if (pRankData == null || pRankData.Rank <= 0)
        {
            return;
        }

        m_ScoreLab.SetVisible(true);
        m_ScoreLab.Text = pRankData.DungeonScore.ToString();
    }

    /// <summary>
    /// 顯示角色資訊
    /// 如果是自己就顯示自己, 如果是好友就顯示、目前也沒有其他角色資訊可以顯示...
    /// </summary>
    private void ShowRoleName(S_DungeonScoreRank_Data pRankData)
    {
        if (pRankData == null)
        {
            return;
        }

        // Empty rows show a dotted placeholder instead of a name.
        if (pRankData.Rank <= 0)
        {
            m_NameLab.Text = ".......";
            return;
        }
        // The local player's own row uses the current role name; other rows need friend data, and
        // strangers without it show the literal "Empty".
        if (pRankData.RoleDBID == Project1App.RoleSys().GetRoleDBID())
        {
            m_NameLab.Text = Project1App.RoleSys().GetRoleData().GetRoleName();
        }
        else if (pRankData.FrienData != null)
        {
            m_NameLab.Text = pRankData.FrienData.GetFriendName();
        }
        else
        {
            m_NameLab.Text = "Empty";
        }
    }

    // 顯示角色頭像
    private void ShowFriendIcon(S_DungeonScoreRank_Data pRankData)
    {
        m_RoleIcon.SetVisible(false);
        m_RoleTexture.SetVisible(false);

        if (pRankData == null || pRankData.Rank <= 0)
        {
            return;
        }

        // The downloaded picture is used only for Facebook friends whose profile and picture are
        // both present; in every other case the generic sprite icon is shown instead.
        if (pRankData.FrienData != null 
            && pRankData.FrienData.GetFriendType() == ENUM_FriendType.Facebook 
            && pRankData.FrienData.GetFacebookRole() != null
            && pRankData.FrienData.GetFacebookRole().Picture != null)
        {
            m_RoleTexture.SetVisible(true);
            m_RoleTexture.SetTexture(pRankData.FrienData.GetFacebookRole().Picture);               
            return;
        }

	    m_RoleIcon.SetVisible(true);
    }

    // 色塊被碰觸到執行函式
    private void OnSlot_Click(NGUIElement Element, object UserData)
    {
        if (m_TargetRankData == null)
        {
            return;
        }

        // The world ID is always passed as 0.
        int wWorldID = 0;
        int dwRoleDBID = 0;
        // The ID from the friend's PVP query data wins over the record's own RoleDBID when both
        // are present.
        if( m_TargetRankData.FrienData != null && m_TargetRankData.FrienData.GetRolePVPQueryData() != null)
        {
            dwRoleDBID = m_TargetRankData.FrienData.GetRolePVPQueryData().RoleDBID;
        }
        else
        {
            dwRoleDBID = m_TargetRankData.RoleDBID;
        }

        // Tapping your own row opens nothing.
        if (dwRoleDBID == Project1App.RoleSys().GetRoleDBID())
        {
            return;
        }


        // The function passed on defaults to Map; a visible dungeon list overrides it, and a
        // visible dungeon entry window overrides both, since it is checked last.
        ENUM_Function FuncRet = ENUM_Function.Map;
        if (UI_DungeonList.Instance.IsVisible()) { FuncRet = UI_DungeonList.Instance.GetFunction(); }
        if (UI_DungeonEnter.Instance.IsVisible()) { FuncRet = UI_DungeonEnter.Instance.GetFunction(); }
        UI_PVPRoleView.Instance.QueryRole(wWorldID, dwRoleDBID, FuncRet);
    }
}
