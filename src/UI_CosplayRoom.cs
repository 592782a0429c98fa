/*
 * Runs a singleton screen that previews a costume item on its hero at one of three levels.
 * SetShowCosplayRoom has to come first. It keeps the selection list used to return to the store
 * list, checks the item and stores its ID as clothes or head. It then remembers the current hero,
 * switches to the item's suit-up hero and opens the function bar. Show starts at level 1, and the
 * level buttons and arrows move between levels 1 and 3 through ShowCosplayRoom, which sets the
 * lobby state and refreshes the hero avatar. Hide puts the remembered hero back and clears both
 * item IDs.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

public class UI_CosplayRoom : NGUIChild
{
    private static UI_CosplayRoom _instance;
    private const int MIN_LV = 1;
    private const int MAX_LV = 3;
    private List<int> m_StoreSelectPos;

    private const string GUI_PREFAB_PATH = "CosplayRoomGUI";
    private UI_CosplayRoom()
        : base(GUI_PREFAB_PATH)
    {
    }

    /// <summary>
    /// Created lazily on first access, and the constructor is private, so this is the only
    /// instance, built on the CosplayRoomGUI prefab.
    /// </summary>
    public static UI_CosplayRoom Instance { get { if (_instance == null) { _instance = new UI_CosplayRoom(); } return _instance; } }

    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    protected cUIChangeRolePanel m_ChangeRolePanel = new cUIChangeRolePanel();
    private List<NGUIButton> m_LvBtn = new List<NGUIButton>();
    /// <summary>
    /// -1 means no clothes item is being previewed; each SetShowCosplayRoom call sets only one of
    /// this and the head ID, and Hide resets both to -1.
    /// </summary>
    private int m_ItemDBFID_Clothes = -1;
    private int m_ItemDBFID_Head = -1;
    /// <summary>
    /// Hero in use before the preview switched heroes; 0 means Hide has nothing to restore.
    /// </summary>
    private int m_OrgHeroID = 0;

    /// <summary>
    /// Current level, -1 until the first ShowCosplayRoom; GetEnchangeLv maps it to a value.
    /// </summary>
    private int m_NowLv = -1;
    public override void Initialize()
    {
        // Guards against a second Initialize registering the buttons and the rotate callback
        // again.
        if (IsInitialize())
        {
            return;
        }

        base.Initialize();

        m_ChangeRolePanel.Init(m_BaseGUI, "ChangeRoleDragPlane");
        m_ChangeRolePanel.SetRotateRoleCB(RotateRoleCB);

        // Cleared first so rebuilding after ReleaseUI does not add duplicates; each button gets
        // its level n as UserData, which OnLvBtn_Click casts back to int, and list index 0 holds
        // level 1.
        m_LvBtn.Clear();
        for (int n = MIN_LV; n <= MAX_LV; n++)
        {
            string ObjPath = string.Format("Lv{0}Btn", n);
            NGUIButton pLvBtn = NGUICustomTools.SetButton(m_BaseGUI, ObjPath, OnLvBtn_Click, n, 0, "sound002");
            m_LvBtn.Add(pLvBtn);
        }

        NGUICustomTools.SetButton(m_BaseGUI, "ArrowLeftBtn", OnArrowLeftBtn_Click, null, 0, "sound002");
        NGUICustomTools.SetButton(m_BaseGUI, "ArrowRightBtn", OnArrowRightBtn_Click, null, 0, "sound002");

        InitTitle();

        EnalbeFadeEffect(true);
    }

    public override void ReleaseUI()
    {
        m_LvBtn.Clear();
        base.ReleaseUI();
    }

    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone( this.m_BaseGUI,538);
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
    }

    public override void Show()
    {
        base.Show();

        ShowCosplayRoom(1);
    }

    public override void Hide()
    {
        base.Hide();

        // Restores the hero saved in SetShowCosplayRoom, passing false where the switch to the
        // suit-up hero passed true.
        if (m_OrgHeroID > 0)
        {
            Project1App.RoleSys().SetNowUsedHeroID(m_OrgHeroID, false);
        }
        m_OrgHeroID = 0;
        m_ItemDBFID_Clothes = -1;
        m_ItemDBFID_Head = -1;
    }

    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }

    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

    public override bool OnDeviceReturnBtnPress()
    {
        // Goes back to the store list, handing over the selection positions saved by
        // SetShowCosplayRoom.
        UI_StoreList.Instance.Show_ForReturn(m_StoreSelectPos);
        return true;
    }

    public void SetShowCosplayRoom( int ItemDBFID , List<int> NowSelectPos )
    {
        m_StoreSelectPos = NowSelectPos;
        // Each failed check below logs a warning and returns before any item ID is stored or the
        // hero is switched; only the saved positions have already changed.
        S_Item_Tmp ItemTmp = GameDataDB.ItemDB.GetData(ItemDBFID);
        if (ItemTmp == null)
        {
            Debug.LogWarning("SetShowCosplayRoom:沒有樣版[" + ItemDBFID + "]");
            return;
        }
        if (ItemTmp.IsCosplayItem() == false)
        {
            Debug.LogWarning("SetShowCosplayRoom:顯示的不是時裝" );
            return;
        }

        if( ItemTmp.ArmorTmp.emArmorType == ENUM_ArmorType.CosClothes)
        {
            m_ItemDBFID_Clothes = ItemDBFID;
        }
        else if (ItemTmp.ArmorTmp.emArmorType == ENUM_ArmorType.CosHead)
        {
            m_ItemDBFID_Head = ItemDBFID;
        }
        else
        {
            Debug.LogWarning("SetShowCosplayRoom:不支援類別[" + ItemTmp.ArmorTmp.emArmorType + "]顯示時裝");
            return;
        }

        // The current hero must be read before SetNowUsedHeroID replaces it, or Hide would restore
        // the suit-up hero instead.
        m_OrgHeroID = Project1App.RoleSys().GetNowHeroID();
        Project1App.RoleSys().SetNowUsedHeroID(ItemTmp.GetSuitUpHeroID(), true);
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);

    }

    private void SetBtnLvSelected(int Lv )
    {
        int iCount = m_LvBtn.Count;
        for (int n = 0; n < iCount; n++)
        {
            // Exactly one button is marked selected: for Lv 2 only index 1 gets true.
            m_LvBtn[n].OnSelected(n == (Lv-1));
        }
    }

    private void ShowCosplayRoom(int Lv)
    {
        // Clamps to 1..3, e.g. 0 becomes 1 and 5 becomes 3, so m_NowLv and the button index stay
        // in range.
        Lv = Mathf.Max(MIN_LV, Lv);
        Lv = Mathf.Min(MAX_LV, Lv);
        m_NowLv = Lv;
        SetBtnLvSelected(Lv);
        Project1App.instance.LobbySystem.SetLobbyState(ENUM_LobbyState.CosplayRoom, false);

        // The avatar is refreshed only when a lobby hero sprite exists.
        if (Project1App.instance.LobbySystem.GetLobbyHeroSprite() != null)
        {
            Project1App.instance.LobbySystem.RefreshLobbyHeroAvatar();
        }
    }

    public int GetItemDBFID_Clothes()
    {
        return m_ItemDBFID_Clothes;
    }

    public int GetItemDBFID_Head()
    {
        return m_ItemDBFID_Head;
    }

    public int GetEnchangeLv()
    {
        // Level 1 gives 0, level 2 gives 3 and level 3 gives 8; any other value, such as the -1
        // before the first ShowCosplayRoom, logs a warning and also gives 0.
        switch (m_NowLv)
        {
            case 1:
                return 0;
            case 2:
                return 3;
                case 3:
                return 8;
        }

        Debug.LogWarning("GetEnchangeLv:沒有可以對應的階");
        return 0;
    }

    #region 事件處理

    private void OnPreBtn_Click(NGUIElement Element, object UserData)			// 背包標題列按下「</」按鈕的事件函數
    {
        OnDeviceReturnBtnPress();
    }

    /// <summary>
    /// 轉動角色模型的回呼事件
    /// </summary>
    /// <param name="DiffValue">The diff value.</param>
    public void RotateRoleCB(float DiffValue)                                         // 轉角色回呼事件
    {
        // The drag difference is negated before it becomes the lobby role's Y rotation, e.g. a
        // diff of 10 sets -10.
        float NewAngle = -DiffValue;
        Project1App.instance.LobbySystem.SetLobbyRoleRotateY(NewAngle);
    }

    private void OnLvBtn_Click(NGUIElement Element, object UserData)
    {
        int SelLv = (int) UserData;
        // Clicking the current level does nothing, so the lobby state is not set again and the
        // avatar is not refreshed.
        if (SelLv == m_NowLv)
        {
            // 選到自己了
            return;
        }
        ShowCosplayRoom(SelLv);
    }

    private void OnArrowLeftBtn_Click(NGUIElement Element, object UserData)
    {
        // Stops at level 1 here rather than relying on the clamp in ShowCosplayRoom.
        if (m_NowLv == MIN_LV) return;

        ShowCosplayRoom(m_NowLv - 1);
    }

    private void OnArrowRightBtn_Click(NGUIElement Element, object UserData)
    {
        // Stops at level 3, the mirror of the left arrow.
        if (m_NowLv == MAX_LV) return;
        ShowCosplayRoom(m_NowLv + 1);
    }
    #endregion

}
