/*
 * Shows the end-of-dungeon score screen as a single, lazily created object and plays its staged
 * reveal. A result comes in through SetDungeonScore, which stores the score, rank and clear time
 * and resets the reward panel. SetDungeonReward then records the money and exp rewards and
 * snapshots the current hero and first pet levels. SetDungeonReward_Done shows the screen, hides
 * other HUD parts and queues the slide, text and scale effects in PlayUIEffect. The rank sets how
 * many stars pop and which bonus percent the reward texts use, and comparing the level snapshots
 * with current levels decides whether level-up sprites appear. The press button or
 * SetDungeonReward_RealDropItem_Done then passes control to UI_DungeonReward or
 * UI_DungeonRewardUpgrade, depending on the dungeon entry type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework;




/// <summary>
/// Every widget lookup below searches under m_BaseGUI, the root inherited from NGUIChild, which is
/// built from the prefab path.
/// </summary>
public class UI_DungeonScore : NGUIChild
{
    /// <summary>
    /// Private so that only Instance creates the screen; the prefab path is passed to the base
    /// constructor.
    /// </summary>
    private UI_DungeonScore()
            : base(GUI_PREFAB_PATH)
    {
    }

    public static UI_DungeonScore Instance
    {
        get
        {
            // Created on first access; every later access returns the same object.
            if (_instance == null)
                _instance = new UI_DungeonScore();

            return _instance;
        }
    }

    public override void Initialize()
    {
        // The early return keeps the widget lookups and InitUIEffect from running twice; a second
        // run would append five more entries to m_BoxSetting.
        if (IsInitialize() == true)
            return;

        base.Initialize();

        m_Page1Obj = NGUICustomTools.GetGameObject(m_BaseGUI, "Page1");

        m_HeroSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "HeroIconSprite");
        m_PetSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "PetIconSprite");
        m_PetExpGameObject = NGUICustomTools.GetGameObject(m_BaseGUI, "PetExp");

        // 角色經驗值顯示
        GameObject OBJ = NGUICustomTools.GetGameObject(m_BaseGUI, "HeroExpProgressBar");
        // Binds the hero exp/level slot to its progress bar object; the slot is refilled later by
        // ShowHeroDataOnExpLvSlot.
        m_HeroExpLvSlot.InitExpLvSlot(OBJ);
        m_HeroExpLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "HeroExpLabel");
        m_HeroLevelUpSprite = NGUICustomTools.GetGameObject(m_BaseGUI, "HeroLevelUpSprite");

        // 戰寵經驗值顯示
        OBJ = NGUICustomTools.GetGameObject(m_BaseGUI, "PetExpProgressBar");
        m_PetExpLvSlot.InitExpLvSlot(OBJ);
        m_PetExpLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "PetExpLabel");
        m_PetLevelUpSprite = NGUICustomTools.GetGameObject(m_BaseGUI, "PetLevelUpSprite");

        // Pressing the button plays its sound and routes through OnPressHereBtn_Click.
        NGUICustomTools.SetButton(m_BaseGUI, "PressHereBtn", this.OnPressHereBtn_Click, null, 0, "sound002");

        // Must run before any PlayUIEffect or GetRewardText call, since both index m_BoxSetting by
        // rank.
        InitUIEffect();

        //======
        // 因為無法正常Load資料,開發時先在此自己測試資料
        //======
        if (Application.loadedLevelName == "NGUITest")
            UnitTest();

        // Starts hidden; the screen is shown only by SetDungeonReward_Done.
        Hide();
    }

    public override void Show()
    {
        //======
        // 因為關卡評分畫面是有可能破關的評價比較高
        // 所以要以新開啟為主
        // 否則是有可能關卡結算畫面在評價比較低的
        // 而且擊殺資料時間過短造成破關畫面看不到了
        //======
        m_bDungeonRewardLvExpPerRankEnd = false;

        // Because the flag is cleared before opening, the press button routes to the upgrade
        // screen only if SetDungeonRewardLvExpPerRankEnd(true) is called after this opening.
        base.Show();
    }

    /// <summary>
    /// Sets fields directly and skips SetDungeonScore and SetDungeonReward, so pet exp, item and
    /// card counts keep whatever values they had before.
    /// </summary>
    private void UnitTest()
    {
        m_Rank = 5;
        m_Score = 100;
        m_ConqureTime = 100;

        m_RewardMoney = 100;
        m_RewardExp = 100;

        UI_DungeonReward.Instance.ResetReward();

        int[] ItemID = new int[]
        {
            1003006,
            1003402,
            100004,
            120001,
            130003,
        };

        // Positions count from 0 in list order, so each entry takes the next slot.
        int Pos = 0;
        foreach (int vItemID in ItemID)
        {
            S_ItemData ItemData = new S_ItemData(vItemID);
            ItemData.ItemPos = Pos;
            Pos++;
            UI_DungeonReward.Instance.SetDungeonReward_Item(ItemData);
        }

        int[] CardID = new int[]
        {
            1,
            2,
            3,
        };

        Pos = 0;
        foreach (int vCardID in CardID)
        {
            S_CardData CardData = new S_CardData(vCardID, 1);
            CardData.CardPos = Pos;
            Pos++;
            UI_DungeonReward.Instance.SetDungeonReward_Card(CardData);
        }

        SetDungeonReward_Done();
    }

    /// <summary>
    /// Calling SetDungeonScore first runs initialization and the reward reset as a real result
    /// would; the score and rank it stores are then overwritten with rank-3 values.
    /// </summary>
    public void UnitTest2()
    {
        SetDungeonScore(0, 0, 0, 0);

        m_Rank = 3;
        m_Score = 200;
        m_ConqureTime = 200;

        m_RewardMoney = 200;
        m_RewardExp = 200;

        UI_DungeonReward.Instance.ResetReward();

        int[] ItemID = new int[]
        {
            1003006,
            1003402,
            100004,
            120001,
            130003,
        };

        int Pos = 0;
        foreach (int vItemID in ItemID)
        {
            S_ItemData ItemData = new S_ItemData(vItemID);
            ItemData.ItemPos = Pos;
            Pos++;
            UI_DungeonReward.Instance.SetDungeonReward_Item(ItemData);
        }

        int[] CardID = new int[]
        {
            1,
            10,
            12,
            30,
        };

        Pos = 0;
        foreach (int vCardID in CardID)
        {
            S_CardData CardData = new S_CardData(vCardID, 1);
            CardData.CardPos = Pos;
            Pos++;
            UI_DungeonReward.Instance.SetDungeonReward_Card(CardData);
        }

        SetDungeonReward_Done();
    }

    public void SetDungeonScore(int DungeonDBFID, int Score, int Rank, int ConqureTime)
    {
        if (IsInitialize() == false)
        {
            Initialize();
            Hide();
        }

        // Logs the raw incoming values before any clamping or per-type override.
        Debug.Log("收到副本結算資料 DeungeonDBFID[" + DungeonDBFID +
                                    "] Score[" + Score +
                                    "] Rank[" + Rank +
                                    "] ConqureTime[" + ConqureTime + "]");

        UI_DungeonReward.Instance.ResetReward();
        // Cleared for the new result; only CB_AllEffectPlayDone sets it back to true.
        m_EffectPlayDone = false;

        m_DungeonDBFID = DungeonDBFID;
        m_ConqureTime = ConqureTime;

        // The entry type is read from UI_DungeonEnter, so that screen must already hold the
        // current run's type. A type that matches none of the cases leaves m_Score and m_Rank as
        // they were.
        ENUM_EnterDungeonType Type = UI_DungeonEnter.Instance.GetEnterDungeonType();

        switch (Type)
        {
            case ENUM_EnterDungeonType.Normal:
            case ENUM_EnterDungeonType.Compaign:
                m_Score = Score;
                // Rank counts stars and indexes m_BoxSetting, so it is kept within 1..5; for
                // example, a rank of 7 shows 5 stars and a rank of 0 shows 1.
                m_Rank = Mathf.Clamp(Rank, 1, 5);
                break;

            case ENUM_EnterDungeonType.PVP:
                {
                    // PVP ignores the passed score and rank and always shows score 10 with five
                    // stars.
                    m_Score = 10;
                    m_Rank = 5;
                }
                break;

            case ENUM_EnterDungeonType.Practice_MySelf:
            case ENUM_EnterDungeonType.Practice_Friend:
                {
                    // Practice runs show five stars, but with score 0 every step of the score text
                    // reads 0.
                    m_Score = 0;
                    m_Rank = 5;
                }
                break;
        }
    }

    /// <summary>
    /// Must follow SetDungeonScore, because the log calls below use the m_DungeonDBFID it stored.
    /// The hero and pet levels read here are the before-reward snapshots that CheckLvChange
    /// compares against later.
    /// </summary>
    public void SetDungeonReward(int Money, int Exp, int PetExp, int ItemCount, int CardCount)
    {
        m_RewardMoney = Money;
        m_RewardExp = Exp;
        m_RewardPetExp = PetExp;
        m_RewardItemCount = ItemCount;
        m_RewardWeapenCardCount = CardCount;

        // 取得目前英雄等級
        S_HeroData HeroData = Project1App.RoleSys().GetNowHeroData();
        if (HeroData != null)
        {
            m_OldHeroLv = HeroData.iLevel;

            // 為了紀錄要先開啟要顯示經驗條
            m_HeroExpLvSlot.ShowHeroDataOnExpLvSlot();
        }

        // 出戰戰寵的等級
        List<S_PetData> HeroPetData = new List<S_PetData>();
        // Only the first pet in the returned list is treated as the active pet, here as well as in
        // SetDungeonReward_Done and CheckLvChange.
        Project1App.RoleSys().GetHeroPetData(HeroData.iHeroID, HeroPetData);
        if (HeroPetData.Count > 0)
        {
            m_OldPetLv = HeroPetData[0].iExpLv;

            // 為了紀錄要先開啟要顯示經驗條
            m_PetExpLvSlot.ShowPetDataOnExpLvSlot();
        }

        // Money reward and finish events are logged under the stored dungeon ID.
        GameLog.MoneyReward(ENUM_MoneyReward.Dungeon, m_DungeonDBFID, m_RewardMoney);
        GameLog.Dungeon(ENUM_DungeonLog.Finish, m_DungeonDBFID);

        // Fever and death counts are taken from the dungeon state and revive screens as they stand
        // when rewards arrive.
        GameLog.DungeonState(m_DungeonDBFID, UI_DungeonState.Instance.GetFeverCount(), UI_DungeonRevive.Instance.GetDeadCount());
    }

    /// <summary>
    /// Last step of the result sequence: it relies on the rank, rewards and level snapshots set
    /// earlier by SetDungeonScore and SetDungeonReward.
    /// </summary>
    public void SetDungeonReward_Done()
    {
        Show();

        // Other HUD screens and the monster direction arrows are changed only when an app instance
        // exists.
        if (Project1App.instance != null)
        {
            UI_DungeonState.Instance.HideForDungeonScoreUI();
            UI_RoleInfoBar.Instance.HideForDungeonScoreUI();

            // 副本結束就隱藏怪物方位
            GameObject hud = GameObject.Find("HUD");
            if (hud != null)
            {
                Transform[] ts = hud.GetComponentsInChildren<Transform>();
                foreach (var v in ts)
                {
                    // Matches any Transform whose name contains MobArrow anywhere, including the
                    // HUD object itself, because GetComponentsInChildren also returns the object's
                    // own Transform.
                    if (v.name.IndexOf("MobArrow") >= 0)
                        v.gameObject.SetActive(false);
                }
            }
        }

        // 如果沒有資料的話就不Load
        if (Project1App.instance != null)
        {
            int HeroDBID = Project1App.RoleSys().GetNowHeroID();

            // 設定Sprite
            string SpriteName = string.Format("dungeonscore_heroicon{0}", HeroDBID);
            m_HeroSprite.SetSpriteName(SpriteName);

            // 出戰戰寵的名子
            List<S_PetData> HeroPetData = new List<S_PetData>();
            Project1App.RoleSys().GetHeroPetData(HeroDBID, HeroPetData);

            // PlayUIEffect and CB_CanHowExpChange read m_bWithPet, so it must be set before
            // PlayUIEffect below. Without an app instance it keeps its earlier value, which starts
            // as true.
            m_bWithPet = false;
            if (HeroPetData.Count > 0)
            {
                m_bWithPet = true;
                S_Pet_Tmp PetTmp = HeroPetData[0].GetPetTmp();

                // 設定Sprite
                if (PetTmp != null)
                    m_PetSprite.SetSpriteName(PetTmp.Icon);
            }

            m_PetExpGameObject.SetActive(m_bWithPet);
        }

        PlayUIEffect();
    }

    /// <summary>
    /// Runs once the real drop results are in: it closes this screen and the upgrade screen, then
    /// moves on to the reward screen. For PVP and practice runs with no items or cards, the reward
    /// screen is shown and hidden at once, and CheckNextStep moves past it.
    /// </summary>
    public void SetDungeonReward_RealDropItem_Done()
    {

        UI_DungeonRewardUpgrade.Instance.Hide();
        Hide();

        ENUM_EnterDungeonType Type = UI_DungeonEnter.Instance.GetEnterDungeonType();
        switch (Type)
        {
            case ENUM_EnterDungeonType.Normal:
            case ENUM_EnterDungeonType.Compaign:
                UI_DungeonReward.Instance.Show();
                break;

            case ENUM_EnterDungeonType.PVP:
            case ENUM_EnterDungeonType.Practice_MySelf:
            case ENUM_EnterDungeonType.Practice_Friend:
                {
                    // 有獎勵就顯示
                    if ((UI_DungeonReward.Instance.GetRewardItemCount() + UI_DungeonReward.Instance.GetRewardCardCount()) > 0)
                    {
                        UI_DungeonReward.Instance.Show();
                    }
                    else
                    {
                        UI_DungeonReward.Instance.Show();
                        UI_DungeonReward.Instance.Hide();
                        UI_DungeonReward.Instance.CheckNextStep();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Read by OnPressHereBtn_Click to decide whether to open the upgrade screen; Show resets it to
    /// false.
    /// </summary>
    public void SetDungeonRewardLvExpPerRankEnd(bool value)
    {
        m_bDungeonRewardLvExpPerRankEnd = value;
    }

    /// <summary>
    /// For normal and campaign runs, the upgrade screen opens only when the flag is true; otherwise
    /// this handler only hides the screen.
    /// </summary>
    private void OnPressHereBtn_Click(NGUIElement Element, System.Object UserData)
    {
        Hide();

        ENUM_EnterDungeonType Type = UI_DungeonEnter.Instance.GetEnterDungeonType();
        switch (Type)
        {
            case ENUM_EnterDungeonType.Normal:
            case ENUM_EnterDungeonType.Compaign:
                {
                    // 如果等級有變換的話要顯示功能開啟(PVP,有限副本...)
                    if (m_bDungeonRewardLvExpPerRankEnd == true)
                    {
                        UI_DungeonRewardUpgrade.Instance.SetShowDungeonRewardUpgrade(GetFunction());
                    }
                }
                break;

            case ENUM_EnterDungeonType.PVP:
            case ENUM_EnterDungeonType.Practice_MySelf:
            case ENUM_EnterDungeonType.Practice_Friend:
                {
                    // 有獎勵就顯示
                    if ((UI_DungeonReward.Instance.GetRewardItemCount() + UI_DungeonReward.Instance.GetRewardCardCount()) > 0)
                    {
                        UI_DungeonReward.Instance.Show();
                    }
                    else
                    {
                        UI_DungeonReward.Instance.Show();
                        UI_DungeonReward.Instance.Hide();
                        UI_DungeonReward.Instance.CheckNextStep();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The five entries are added in rank order, and the last argument is the bonus percent used by
    /// GetRewardText; for example, rank 3 gives 40%. Only the star object is looked up, and a star
    /// that is not found leaves StartGameObj unset.
    /// </summary>
    private void InitUIEffect()
    {
        m_BoxSetting.Add(new BoxStarName("Star1", "Box1", "Box1Open", 10));
        m_BoxSetting.Add(new BoxStarName("Star2", "Box2", "Box2Open", 25));
        m_BoxSetting.Add(new BoxStarName("Star3", "Box3", "Box3Open", 40));
        m_BoxSetting.Add(new BoxStarName("Star4", "Box4", "Box4Open", 65));
        m_BoxSetting.Add(new BoxStarName("Star5", "Box5", "Box5Open", 100));

        GameObject OBJ = null;
        Vector3 TopLeftPivot = Vector3.zero;

        foreach (BoxStarName voBoxStar in m_BoxSetting)
        {
            OBJ = NGUICustomTools.GetGameObject(m_BaseGUI, voBoxStar.StarName);
            if (OBJ != null)
            {
                voBoxStar.StartGameObj = OBJ;
            }
        }
    }

    private void PlayUIEffect()
    {
        // Clears effects queued by an earlier showing so that a replay does not stack them.
        m_Effect1.Clear();

        m_Effect1.SetTimeRate(0.4f);

        m_Page1Obj.SetActive(true);

        // 問題,因為要能正確播放Effect順序,所以GameObj要放在mv之前
        m_Effect1.AddMoveIn(1, m_BaseGUI, "LevelComplete", ENUM_MoveType.DtoU, 1000, 1.0f);

        // Steps 1 to 4 are the title, the clear time, the item and card counts, then the score
        // label and the money/exp panel; the star steps start at ID 5.
        NGUICustomTools.SetLabel(m_BaseGUI, "TimeLabel", 371);
        // The clear time is inserted into the format string looked up by string ID.
        NGUICustomTools.SetLabel(m_BaseGUI, "LevelTimeLabel", string.Format(GameDataDB.StrID(385), m_ConqureTime));
        m_Effect1.AddMoveIn(2, m_BaseGUI, "LevelTimeLabel", ENUM_MoveType.DtoU, 0);

        NGUICustomTools.SetLabel(m_BaseGUI, "Page1GetItemCountLabel", string.Format("x {0}", m_RewardItemCount));
        NGUICustomTools.SetLabel(m_BaseGUI, "Page1GetStoneCountLabel", string.Format("x {0}", m_RewardWeapenCardCount));
        m_Effect1.AddMoveIn(3, m_BaseGUI, "ShowItem1", ENUM_MoveType.RtoL, 200);

        NGUICustomTools.SetLabel(m_BaseGUI, "ScoreLabel", 372);
        m_Effect1.AddMoveIn(4, m_BaseGUI, "LevelScoreLabel", ENUM_MoveType.DtoU, 0, 1.0f, 0, false);
        m_Effect1.AddMoveIn(4, m_BaseGUI, "MoneyAndExp", ENUM_MoveType.DtoU, 1000);


        //======
        // 五個星星一併打開
        //======
        foreach (BoxStarName voBoxStar in m_BoxSetting)
        {
            // All stars start visible; those above the rank are hidden again below.
            voBoxStar.SetVisible(true);
        }

        //=======
        // 根據 Ranking 做Visible
        //=======
        if (m_Rank <= 0)
            Debug.LogWarning("InitUIEffect,目前星等0無法正確顯示");

        int nEffectID = 5;
        float TotalTime = 0.7f;
        Vector3 Start = new Vector3(0.5f, 0.5f, 0.5f);
        Vector3 End = new Vector3(1.0f, 1.0f, 1.0f);

        m_HeroExpLab.SetVisible(true);
        m_PetExpLab.SetVisible(true);
        // Each star i+1 up to the rank sets the labels to that rank's text, so the numbers rise
        // with each star. For example, with rank 3 the score label shows m_Score/3, then
        // 2*(m_Score/3), then m_Score.
        for (int i = 0; i < m_Rank; i++)
        {
            m_Effect1.AddText(nEffectID, m_BaseGUI, "LevelScoreLabel", GetRewardText(0, (i + 1)), TotalTime, 0);
            m_Effect1.AddText(nEffectID, m_BaseGUI, "HeroExpLabel", GetRewardText(1, (i + 1)), TotalTime, 0);
            if (m_bWithPet == true)
                m_Effect1.AddText(nEffectID, m_BaseGUI, "PetExpLabel", GetRewardText(2, (i + 1)), TotalTime, 0);
            m_Effect1.AddText(nEffectID, m_BaseGUI, "MoneyLabel", GetRewardText(3, (i + 1)), TotalTime, 0);
            

            string Name = m_BoxSetting[i].StarName;
            // The last star's pop ends the stars: the exp bars then take the labels' place.
            m_Effect1.AddScale(nEffectID, m_BaseGUI, Name, Start, End, TotalTime, 0, true, UITweener.Method.BounceIn, "sound008", (i == m_Rank - 1) ? CB_OpenBoxPlayDone : (NGUIEffectCallBack)null);

            // After the loop nEffectID is 5 plus the rank; for example, rank 3 leaves it at 8 for
            // the level-up steps.
            nEffectID++;
        }

        // Stars and boxes above the rank are hidden; for example, rank 3 hides entries 3 and 4,
        // which are stars 4 and 5.
        for (int i = m_Rank; i < 5; i++)
        {
            m_BoxSetting[i].SetStartAndBoxVisible(false);
        }

        //====
        // 先放到開啟為止才Visible
        //===
        m_HeroExpLvSlot.SetVisible(false);
        m_PetExpLvSlot.SetVisible(false);

        // Must run after SetDungeonReward has taken its snapshots and before the two level-up
        // checks below.
        CheckLvChange();

        if (GetHeroLvChange() == true)
        {
            m_HeroLevelUpSprite.SetActive(true);
            m_Effect1.AddMoveIn(nEffectID, m_BaseGUI, "HeroLevelUpSprite", ENUM_MoveType.DtoU, 100, 1.0f);
            nEffectID++;
        }
        else
        {
            m_HeroLevelUpSprite.SetActive(false);
        }

        if (GetPetLvChange() == true)
        {
            m_PetLevelUpSprite.SetActive(true);
            m_Effect1.AddMoveIn(nEffectID, m_BaseGUI, "PetLevelUpSprite", ENUM_MoveType.DtoU, 100, 1.0f);
            nEffectID++;
        }
        else
        {
            m_PetLevelUpSprite.SetActive(false);
        }

        // The button takes the last effect ID; with rank 3 and both level-ups it is step 10.
        m_Effect1.AddMoveIn(nEffectID, m_BaseGUI, "PressHereBtn", ENUM_MoveType.DtoU, 0);
        nEffectID++;

        m_Effect1.RunSlideEffectAll();
    }

    /// <summary>
    /// Swaps the plain exp labels for the exp bars, changing pet widgets only when a pet is out.
    /// Without an app instance it stops after this swap; otherwise it refills the bars from the
    /// current role data.
    /// </summary>
    public void CB_CanHowExpChange(int ID)
    {
        m_HeroExpLvSlot.SetVisible(true);
        m_HeroExpLab.SetVisible(false);

        if (m_bWithPet == true)
        {
            m_PetExpLab.SetVisible(false);
            m_PetExpLvSlot.SetVisible(true);
        }

        if (Project1App.instance == null)
            return;

        m_HeroExpLvSlot.ShowHeroDataOnExpLvSlot();
        if (m_bWithPet == true)
            m_PetExpLvSlot.ShowPetDataOnExpLvSlot();
    }

    public void CB_OpenBoxPlayDone(int ID)
    {
        // Attached to the last star's scale effect; the ID is passed through unchanged.
        CB_CanHowExpChange(ID);
    }

    // 指全部演出結束
    public void CB_AllEffectPlayDone(int ID)
    {
        m_EffectPlayDone = true;
    }

    /// <summary>
    /// Type 0 is score, 1 hero exp, 2 pet exp and 3 money, and any other type returns an empty
    /// string. Rank is 1-based and selects the bonus percent; for example, rank 2 (25%) with exp
    /// 200 gives "200 + 50(25%)".
    /// </summary>
    private string GetRewardText(int Type, int Rank)
    {
        int Rate = m_BoxSetting[Rank - 1].AddRate;
        float fRateTmp = Rate / 100.0f;
        string StrTmp = string.Empty;

        switch (Type)
        {
            case 0:
                {
                    int iScoreTmp = m_Score;

                    if (m_Rank != Rank)
                    {
                        // Stars before the final one show an even share of the score using integer
                        // division; for example, score 200 at rank 3 gives 66, then 132, then 200.
                        iScoreTmp = Rank * (m_Score / m_Rank);
                    }

                    StrTmp = string.Format("{0}", iScoreTmp);
                }
                break;

            case 1:
                {
                    // The cast truncates; for example, 45 exp at 25% gives 11.
                    int iVal = (int)(m_RewardExp * fRateTmp);
                    StrTmp = string.Format("{0} + {1}({2}%)", m_RewardExp, iVal, Rate);
                }
                break;

            case 2:
                {
                    int iVal = (int)(m_RewardPetExp * fRateTmp);
                    StrTmp = string.Format("{0} + {1}({2}%)", m_RewardPetExp, iVal, Rate);
                }
                break;

            case 3:
                {

                    // Each VIP unit adds 100 percentage points to the shown rate and 1.0 to the
                    // factor. For example, with a 40% box, VIP 1 and money 100, the factor is 1.4
                    // and the text is "$100 + 140(140%)".
                    int iVipRate = Project1App.RoleSys().GetVIPInfo_MaxCount(ENUM_VIPType.DungeonMoneyRate);
                    Rate = Rate + (iVipRate * 100);
                    fRateTmp = fRateTmp + iVipRate;

                    int iVal = (int)(m_RewardMoney * fRateTmp);
                    StrTmp = string.Format("${0} + {1}({2}%)", m_RewardMoney, iVal, Rate);
                }
                break;
        }

        return StrTmp;
    }


    /// <summary>
    /// Compares the current levels with the snapshots taken in SetDungeonReward. Without an app
    /// instance both flags are set true, and a snapshot of 100 or more is never reported as a level
    /// change.
    /// </summary>
    private void CheckLvChange()
    {
        if (Project1App.instance == null)
        {
            SetHeroLvChange(true);
            SetPetLvChange(true);
            return;
        }

        // 等級變化
        SetHeroLvChange(false);
        if (m_OldHeroLv < 100)
        {
            //等級有變化

            S_HeroData HeroData = Project1App.RoleSys().GetNowHeroData();
            if (HeroData != null && HeroData.iLevel > m_OldHeroLv)
            {
                SetHeroLvChange(true);
            }
        }

        // 等級變化
        int HeroDBID = Project1App.RoleSys().GetNowHeroID();
        SetPetLvChange(false);
        if (m_OldPetLv < 100)
        {
            //等級有變化

            // 出戰戰寵的等級
            List<S_PetData> HeroPetData = new List<S_PetData>();
            Project1App.RoleSys().GetHeroPetData(HeroDBID, HeroPetData);
            if (HeroPetData.Count > 0 && HeroPetData[0].iExpLv > m_OldPetLv)
            {
                SetPetLvChange(true);
            }
        }
    }

    public bool GetHeroLvChange()
    {
        return m_bHeroLvChange;
    }

    public void SetHeroLvChange(bool bValue)
    {
        m_bHeroLvChange = bValue;
    }

    public bool GetPetLvChange()
    {
        return m_bPetLvChange;
    }

    public void SetPetLvChange(bool bValue)
    {
        m_bPetLvChange = bValue;
    }

    public int GetPetOldLv()
    {
        // Returns the snapshot taken in SetDungeonReward, not the pet's current level.
        return m_OldPetLv;
    }


    private const string GUI_PREFAB_PATH = "DungeonScoreGUI";
    private static UI_DungeonScore _instance;

    /// <summary>
    /// Stored by SetDungeonScore and used only for logging.
    /// </summary>
    private int m_DungeonDBFID;
    private int m_Score;
    /// <summary>
    /// SetDungeonScore keeps this within 1..5 for the listed entry types; it is the star count and
    /// the index into m_BoxSetting.
    /// </summary>
    private int m_Rank;
    private int m_ConqureTime;
    private int m_RewardMoney;
    private int m_RewardExp;
    private int m_RewardPetExp;
    private int m_RewardItemCount;
    private int m_RewardWeapenCardCount;

    private NGUISprite         m_HeroSprite;
    private NGUISprite         m_PetSprite;
    private GameObject         m_PetExpGameObject;
    



    /// <summary>
    /// One effect queue is reused for every showing, and PlayUIEffect clears it first.
    /// </summary>
    private NGUISlideEffect m_Effect1 = new NGUISlideEffect();

    private int m_EffectShowItem2ID = 1000;

    // 如果全部演出結束才能顯示離開鈕
    private bool m_EffectPlayDone = false;

    // GameObjectSetting 控制 NGUI 開啟
    private GameObject m_Page1Obj;

    //======
    // 觀念:
    // 在副本完成時,抓到了當時的"經驗"狀態,負責計算
    // 在完成時讓使用者看到"經驗增加"演出
    // 但在我們還沒最後按下離開時,Client會得到真的
    // "道具"經驗傳送回來,看到是否 Lv 有變化
    //======
    private int m_OldHeroLv;
    /// <summary>
    /// Both snapshots are 0 until SetDungeonReward runs, and a pet snapshot is taken only when a
    /// pet exists.
    /// </summary>
    private int m_OldPetLv;
    private bool m_bHeroLvChange;
    private bool m_bPetLvChange;

    // 英雄有無升級,並顯示狀態
    private GameObject         m_HeroLevelUpSprite;   // 升級文字
    private NGUILabel          m_HeroExpLab;          // 沒有升級,並只有粗體白色數字

    // 寵物有無升級,並顯示狀態
    private GameObject         m_PetLevelUpSprite;    // 升級文字
    private NGUILabel          m_PetExpLab;           // 沒有升級,並只有粗體白色數字

    //======
    // 觀念:有寵物,兩條,沒有寵物,一條的問題
    // 讓演出看起來很怪,要把經驗條放置變化
    //======
    private bool m_bWithPet = true;


    // 要加大的星與寶箱物件
    private List<BoxStarName> m_BoxSetting = new List<BoxStarName>();

    //====
    // 等級可有變化
    //====
    private cUIExpLvSlot m_HeroExpLvSlot = new cUIExpLvSlot();
    /// <summary>
    /// Hidden by PlayUIEffect and shown again by CB_CanHowExpChange.
    /// </summary>
    private cUIExpLvSlot m_PetExpLvSlot = new cUIExpLvSlot();

    /// <summary>
    /// Cleared by Show and set by SetDungeonRewardLvExpPerRankEnd.
    /// </summary>
    private bool m_bDungeonRewardLvExpPerRankEnd = false;
}
