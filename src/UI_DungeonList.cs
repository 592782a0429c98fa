/*
 * One lazily made instance keeps the chapter, mode and focus slot between visits:
 * SetShowDungeonList stores them, and Show_ForReturn reopens the list with them unchanged. Show
 * titles the view by mode, fills it through FilterRule_DungeonList and centres the remembered
 * slot; RefreshUI refills it only while it is visible. A slot click must pass IsDungeonUnlock and
 * UI_DungeonMap.CheckDungeonCost before UI_DungeonEnter opens. Each refill also asks the server to
 * unlock elite stages that slots put in cUIPackageSlot_DungeonPart.NeedUnlockEliteDungeon and that
 * the role has no data for yet.
 */
using UnityEngine;
using GameFramework;

/// <summary>
/// The list of the stages of one chapter, normal (Main) or elite, shown in the shared package
/// view. Picking an unlocked stage opens UI_DungeonEnter, which comes back here; a locked one
/// shows its lock info.
/// </summary>
public class UI_DungeonList : UI_IPackagebaseNew
{
    private static UI_DungeonList _instance = null;

    private int m_ChNo = 0;
    private ENUM_DungeonType m_emDungeonType = ENUM_DungeonType.Main;
    private int m_FocusSlotPos = 0;

    private UI_DungeonList() : base(string.Empty)
    {
    }

    public static UI_DungeonList Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_DungeonList();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();

        // Only the previous-page button is shown, leading back to the map; every other package
        // button is turned off.
        m_PackageBaseParam = new UIPackageBaseParam();
        m_PackageBaseParam.PackageSlotOnClickCB = OnPackageSlot_Click;
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnUp, false, null, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PackageViewBtnDown, false, null, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.PrevPageBtn, true, OnPrevBtn_Click, 72);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.NextPageBtn, false, null, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.ExecuteBtn, false, null, 0);
        m_PackageBaseParam.SetFunBtn(ENUM_PGBtn.Execute2Btn, false, null, 0);
    }

    /// <summary>
    /// 顯示章節ChNo的關卡列表(一般或噩夢), FocusSlotPos為要置中的欄位
    /// </summary>
    public void SetShowDungeonList(int ChNo, ENUM_DungeonType emDungeonType, int FocusSlotPos)
    {
        m_ChNo = ChNo;
        m_emDungeonType = emDungeonType;
        m_FocusSlotPos = FocusSlotPos;

        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    /// 由其他介面返回時, 顯示上次的列表
    /// </summary>
    public void Show_ForReturn()
    {
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public override void Show()
    {
        // Initialised on demand because m_PackageBaseParam, made in Initialize, is written just
        // below.
        if (!IsInitialize())
            Initialize();

        // 1200 一般 / 1201 噩夢, the texts of the map's stage type buttons
        m_PackageBaseParam.strTitle = GameDataDB.StrID(m_emDungeonType == ENUM_DungeonType.Elite ? 1201 : 1200);

        base.Show();

        // The list is filled before the centring, so m_FocusSlotPos picks a slot of the new list.
        // After a click, it holds that slot's position.
        ShowDungeonList();
        m_PackageBase.SpritePackageSlotToCenter(m_FocusSlotPos);
    }

    /// <summary>
    /// 關卡資料更新時重畫列表
    /// </summary>
    public void RefreshUI()
    {
        // A hidden list is left alone; the next Show refills it anyway.
        if (!IsVisible())
            return;

        ShowDungeonList();
    }

    /// <summary>
    /// 噩夢關卡剛解鎖時, 顯示解鎖資訊
    /// </summary>
    public void NotifyEliteDungeonUnlock(int DungeonDBFID)
    {
        // The entry is removed first, so later refills skip this stage even before its role data
        // arrives.
        cUIPackageSlot_DungeonPart.NeedUnlockEliteDungeon.Remove(DungeonDBFID);
        UI_DungeonLockInfo.Instance.SetShowUnLockInfo(DungeonDBFID);
    }

    private void ShowDungeonList()
    {
        FilterRule_DungeonList FilterRule = new FilterRule_DungeonList();
        FilterRule.ChNo = m_ChNo;
        FilterRule.bEliteMode = (m_emDungeonType == ENUM_DungeonType.Elite);
        m_PackageBase.ShowPackageView(FilterRule, false, true);

        // 噩夢關卡的解鎖條件達成時(列表的欄位記下), 請伺服器解鎖; 解鎖後的關卡資料帶出解鎖資訊
        foreach (int DungeonDBFID in new System.Collections.Generic.List<int>(cUIPackageSlot_DungeonPart.NeedUnlockEliteDungeon.Keys))
            if (Project1App.RoleSys().GetDungeonData_ByDungeonID(DungeonDBFID) == null)
                JsonSlot_Dungeon.UnlockEliteDungeon(DungeonDBFID);
    }

    /// <summary>
    /// 玩家有資料的關卡已開放; 一般關卡在前置關卡有資料後開放, 噩夢關卡由伺服器解鎖
    /// </summary>
    private bool IsDungeonUnlock(S_Dungeon_Tmp pDungeonTmp)
    {
        // Example: a normal stage with PreDungeonID 5 opens once the role has data for stage 5,
        // and one with PreDungeonID 0 or less opens at once. An elite stage with no data of its
        // own stays locked whatever its PreDungeonID.
        if (Project1App.RoleSys().GetDungeonData_ByDungeonID(pDungeonTmp.GUID) != null)
            return true;

        if (pDungeonTmp.emDungeonType == ENUM_DungeonType.Elite)
            return false;

        return pDungeonTmp.PreDungeonID <= 0 ||
               Project1App.RoleSys().GetDungeonData_ByDungeonID(pDungeonTmp.PreDungeonID) != null;
    }

    private void OnPackageSlot_Click(cUIPackageSlot pSlot)
    {
        S_DungeonListData pListData = pSlot.GetGameData<S_DungeonListData>();
        // A slot without list data, or an empty one, ignores the click.
        if (pListData == null || pListData.IsEmpty())
            return;

        S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData(pListData.DungeonDBFID);
        if (pDungeonTmp == null)
        {
            Debug.LogWarning("UI_DungeonList:無法取得關卡[" + pListData.DungeonDBFID + "]的樣版");
            return;
        }

        // Saved before the lock and cost checks, so returning to this list centres the clicked
        // slot even when entry was refused.
        m_FocusSlotPos = pSlot.GetSlotPos();

        if (IsDungeonUnlock(pDungeonTmp) == false)
        {
            UI_DungeonLockInfo.Instance.SetShowLockInfo(pDungeonTmp.GUID);
            return;
        }

        // A failed cost check ends the click without opening the enter view.
        if (UI_DungeonMap.CheckDungeonCost(pDungeonTmp.GUID) == false)
            return;

        UI_DungeonEnter.Instance.SetShowEnterdungeon(pDungeonTmp.GUID, ENUM_Function.DungeonList);
    }

    private void OnPrevBtn_Click(NGUIElement Element, object UserData)
    {
        UI_DungeonMap.Instance.SetShowDungeonMap();
    }
}
