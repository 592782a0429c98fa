/*
 * Shows, on a singleton NGUI panel, the entry conditions of a dungeon's prerequisite.
 * ShowDungeonCondition looks up the dungeon, follows its ConditionDungeonID to a second dungeon,
 * and turns that dungeon's three check id and value pairs into S_DungeonCondition rows for the
 * slot container. m_NowDungeonDBFID caches the id on screen so a repeat call for it does nothing;
 * Hide resets the cache, so the next call rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class UI_DungeonCondition : NGUIChild
{
    private const string GUI_PREFAB_PATH = "DungeonConditionGUI";

    private static UI_DungeonCondition _instance;
    public static UI_DungeonCondition Instance
    {
        get
        {

            if (_instance == null)
            {
                _instance = new UI_DungeonCondition();
            }

            return _instance;
        }
    }

    private T_UISlotContainer<cUIDungeonConditionSlot> m_DungeonConditionContainer = new T_UISlotContainer<cUIDungeonConditionSlot>();

    NGUILabel m_TitleLab;

    /// <summary>
    /// Id last shown; it is 0 after Hide, so only a repeat request for the shown id returns early.
    /// </summary>
    int m_NowDungeonDBFID;

    List<S_DungeonCondition> m_DungeonConditions = new List<S_DungeonCondition>();
    //建構式
    UI_DungeonCondition()
        : base(GUI_PREFAB_PATH)
    {

    }
    //初始化
    public override void Initialize()
    {
        if (IsInitialize())
        {
            return;
        }
        //初始化一些NGUI元件
        base.Initialize();

        #region 初始化一些NGUI元件
        m_TitleLab = m_BaseGUI.GetChild<NGUILabel>("TitleLab");
        m_TitleLab.Text = GameDataDB.StrID(1502);

        m_DungeonConditionContainer.InitContainer(m_BaseGUI, "DungeonConditionInfoPlane(ClippedView)", "DungeonConditionInfoGrid",
        "DungeonConditionInfoSlot", 3);
        #endregion

        SetFadeInType(ENUM_UIFadeType.LeftToRight);
        EnalbeFadeEffect(true);
    }
    //釋放
    public override void ReleaseUI()
    {
        // The slot container is released before the base panel.
        m_DungeonConditionContainer.Release();

        base.ReleaseUI();
    }

    public override void Hide()
    {
        ResetNowDungeonDBFID();

        base.Hide();
    }

    public void ResetNowDungeonDBFID()
    {
        m_NowDungeonDBFID = 0;
    }

    public void ShowDungeonCondition(int DungeonDBFID)
    {
        // Initializes on demand, so this can be called before the panel was ever opened.
        if (!IsInitialize())
        {
            Initialize();
        }

        S_Dungeon_Tmp pDungeonDBF = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        if (pDungeonDBF == null)
        {
            Hide();
            return;
        }

        // A repeat request for the id already shown keeps the panel as it is. The cache is set
        // before the checks below, and a Hide from them resets it to 0.
        if (m_NowDungeonDBFID == DungeonDBFID)
        {
            return;
        }
        m_NowDungeonDBFID = DungeonDBFID;

        S_Dungeon_Tmp pConditionDungeonDBF = GameDataDB.DungeonDB.GetData(pDungeonDBF.ConditionDungeonID);
        if (pConditionDungeonDBF == null)
        {
            Hide();
            return;
        }
        // Hidden when the prerequisite has no check type or none of its three check ids is above
        // 0.
        if (pConditionDungeonDBF.emEnterCheckType == ENUM_EnterChecktype.Null || (pConditionDungeonDBF.CheckID1 <= 0 && pConditionDungeonDBF.CheckID2 <= 0 && pConditionDungeonDBF.CheckID3 <= 0) )
        {
            Hide();
            return;
        }

        m_DungeonConditions.Clear();

        // All three pairs are added, including those whose id is 0 or less. Example: CheckID1 101
        // with CheckValue1 3 and the rest 0 gives three rows, one of them for 101.
        AddDungeonConditionData(pConditionDungeonDBF, pConditionDungeonDBF.CheckID1, pConditionDungeonDBF.CheckValue1);
        AddDungeonConditionData(pConditionDungeonDBF, pConditionDungeonDBF.CheckID2, pConditionDungeonDBF.CheckValue2);
        AddDungeonConditionData(pConditionDungeonDBF, pConditionDungeonDBF.CheckID3, pConditionDungeonDBF.CheckValue3);

        // Copied into a list of the interface type, since a List<S_DungeonCondition> does not
        // convert to List<I_GameData>.
        List<I_GameData> pList = new List<I_GameData>();
        foreach (S_DungeonCondition pData in m_DungeonConditions)
        {
            pList.Add(pData);
        }
        m_DungeonConditionContainer.ShowGameList(pList, true);
        
        Show();
    }

    void AddDungeonConditionData(S_Dungeon_Tmp pDungeonTmp, int m_CheckID, int m_CheckValue)
    {
        S_DungeonCondition pData = new S_DungeonCondition();
        // Every row carries the prerequisite dungeon's id and check type; only the check id and
        // value differ between rows.
        pData.m_DungeonDBFID = pDungeonTmp.GetGUID();
        pData.m_emEnterCheckType = pDungeonTmp.emEnterCheckType;
        pData.m_CheckID = m_CheckID;
        pData.m_CheckValue = m_CheckValue;

        m_DungeonConditions.Add(pData);
    }
}
