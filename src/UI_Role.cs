/*
 * Drives the role equipment screen. While open, it hosts the shared UI_RoleChange and UI_RoleInfo
 * panels inside its own GUI, and on hide it hands them back to the UI root. It owns the item
 * selection list, the title bar and the attribute-difference popup used by one-tap equipping. A
 * one-tap equip snapshots the current hero's attributes, equips the best item per slot for every
 * owned hero, and records how many items the current hero received; repeated CheckAutoEquipDone
 * calls then show the before/after difference once enough have arrived. The return button leads to
 * the screen recorded through SetShowRole.
 */
using System.Collections.Generic;
using UnityEngine;

using GameFramework;

//角色裝備 或 點我 小精靈會講話 UI
public class UI_Role : NGUIChild
{
    private const string			GUI_PREFAB_PATH             = "RoleGUI";

    /// <summary>
    /// Created on first access to Instance and reused afterward.
    /// </summary>
    private static UI_Role			_instance;

    private UI_RoleInfo             m_RoleInfo;
    private UI_RoleChange           m_RoleChange;
    private UIRoleItemSelect		m_ItemSelect = new UIRoleItemSelect();
    private cUIPackageTitle         m_TitleBar = new cUIPackageTitle();
    /// <summary>
    /// Popup that displays attribute totals and differences after a one-tap equip; it is hidden
    /// whenever this screen hides.
    /// </summary>
    private cUIPetEvolutionAttrDiff m_AutoEquipAttrDiff = new cUIPetEvolutionAttrDiff();

    //檢查一鍵裝備完成的檢查用
    private S_RoleAttr              m_OldRoleAttr = new S_RoleAttr();
    /// <summary>
    /// Number of items the one-tap equip queued for the hero currently in use; while it is zero,
    /// CheckAutoEquipDone does nothing.
    /// </summary>
    private int                     m_LastEquipCount = 0;
    /// <summary>
    /// Counts CheckAutoEquipDone calls since the last one-tap equip; it is reset together with
    /// m_LastEquipCount on each button press.
    /// </summary>
    private int                     m_CheckEquipCount = 0;

    //紀錄由哪個界面呼叫過來
    private ENUM_Function           m_emReturnUI;

    // Helper class
    //Singleton:
    private UI_Role()
        : base(GUI_PREFAB_PATH)
    {

    }

    /// <summary>
    /// Lazily creates the single instance through the private constructor.
    /// </summary>
    public static UI_Role Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_Role();
            }

            return _instance;
        }
    }
    
    // Functions
    //override:GameCharacter
    //實例化(Awake也會使用)
    public override void Initialize()
    {
        // Repeat calls return early, so the buttons, selection list and title bar are wired only
        // once.
        if(IsInitialize())
        {
            return;
        }

        base.Initialize();

        m_RoleInfo = UI_RoleInfo.Instance;

        //------------------------------
        //Init 背包
        m_ItemSelect.Initialize(m_BaseGUI);
        m_AutoEquipAttrDiff.Init(NGUICustomTools.GetGameObject(m_BaseGUI, "AutoEquipInfo", true));

        //------------------------------
        //Init 玩家選項
        NGUICustomTools.SetButton(m_BaseGUI, "DelItemBtn", OnDetItemBtn_Click, null, 1250, "sound002");
        NGUICustomTools.SetButton(m_BaseGUI, "AutoEquipBtn", OnAutoEquipBtn_Click, null, 1255, "sound002");

        //------------------------------
        Init_SelectRole();
        InitTitle();

        // Hide returns at once when the screen is not visible, so this only acts if
        // base.Initialize left it visible; the screen stays closed until Show.
        Hide();

        //關閉UI預設的淡入淡出
        EnalbeFadeEffect(true);
    }

    public override void ReleaseUI()
    {
        // The helper objects created by this class are released before the base tears down the
        // GUI.
        m_ItemSelect.Release();
        m_AutoEquipAttrDiff.Release();

        base.ReleaseUI();
    }

    //初始化角色選擇的部分
    private void Init_SelectRole()
    {
        m_RoleChange = UI_RoleChange.Instance;
    }

    //初始化標題列
    private void InitTitle()
    {
        // Clones the title bar into this GUI, routes its back button to the same handler as the
        // device return key, and enables only the item package size display.
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 99);
        m_TitleBar.SetPreBtn_CB(OnBackBtn_Click);

        S_ShowSize sShowSize = new S_ShowSize();
        sShowSize.bItemPackageSize = true;
        m_TitleBar.ShowPackageSize(sShowSize, true);
    }


    //
    // override:NGUIChild
    //顯示
    public override void Show()
    {
        // Both shared panels are reparented into this GUI before base.Show so they appear as part
        // of this screen; Hide moves them back to the UI root.
        if (m_RoleChange != null)
        {
            NGUICustomTools.AddGameObject(m_BaseGUI, m_RoleChange.GetGameObject(), new Vector3(0, 0, 0));
        }

        if (m_RoleInfo != null)
        {
            m_RoleInfo.JoinToUI(m_BaseGUI);
        }

        base.Show();

        // V1.3, ShowRole State
        Project1App.instance.LobbySystem.SetLobbyState(ENUM_LobbyState.ShowRole, true);

        if (m_RoleChange != null)
        {
            m_RoleChange.Show();
        }

        // RefreshUI runs after base.Show, so its visibility check passes and the info panel, role
        // selector and package size get filled.
        RefreshUI();
    }

    public void SetShowRole(ENUM_Function ReturnUI)
    {
        // The recorded function decides where OnDeviceReturnBtnPress and the title bar back button
        // lead; the screen itself is opened through the function bar.
        m_emReturnUI = ReturnUI;
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    //隱藏
    public override void Hide()
    {
        // Repeated Hide calls, including the one at the end of Initialize, do nothing while the
        // screen is already hidden.
        if (IsVisible() == false)
        {
            return;
        }

        base.Hide();

        m_AutoEquipAttrDiff.Hide();

        UI_RoleInfo.Instance.Hide();        

        if (m_RoleChange != null && m_RoleChange.IsVisible())
        {
            m_RoleChange.Hide();
        }

        // Only initialized panels are returned to the UI root, undoing the reparenting done in
        // Show.
        if (m_RoleChange != null && m_RoleChange.IsInitialize())
        {
            //離開UI
            m_RoleChange.JoinUIRoot();
        }

        if (m_RoleInfo != null && m_RoleInfo.IsInitialize())
        {
            //離開UI
            m_RoleInfo.JoinUIRoot();
        }
    }


    //取得一鍵穿裝前的角色數據
    public void GetRoleAttrBeforeAutoEquip()
    {
        // The snapshot comes from the hero currently in use; with no such hero, the previous
        // snapshot is kept and a warning is logged.
        S_HeroData sHeroData = Project1App.RoleSys().GetNowHeroData();
        if (sHeroData == null)
        {
            Debug.LogWarning("UI_Role.GetRoleAttrBeforeAutoEquip:" + "無法取得目前使用中的Hero角色");
            return;
        }

        this.m_OldRoleAttr = new S_RoleAttr();
        // Attributes are computed from the hero's ID, level and equipped items, with null for the
        // fourth argument, into a fresh struct.
        C_RoleValueCal.CalAttr_Hero(sHeroData.iHeroID, sHeroData.iLevel, sHeroData.GetEquipItem(false), null, ref this.m_OldRoleAttr);
    }

    //檢查自動穿裝備動作是否已經結束
    public void CheckAutoEquipDone()
    {
        // No items were queued for the current hero, so there is nothing to wait for.
        if (m_LastEquipCount <= 0)
        {
            return;
        }

        S_HeroData sPlayerData = Project1App.RoleSys().GetNowHeroData();
        if (sPlayerData == null)
        {
            Debug.LogWarning("UI_Role.CheckAutoEquipDone:" + "無法取得目前使用中的Hero資料");
            return;
        }

        m_CheckEquipCount++;
        // The diff is shown once the call count reaches twice the number of queued items, and
        // again on every later call: with 3 items queued, it appears from the sixth call on.
        if (m_CheckEquipCount >= (m_LastEquipCount * 2))
        {
            S_RoleAttr sAttrAfter = new S_RoleAttr();
            C_RoleValueCal.CalAttr_Hero(sPlayerData.iHeroID, sPlayerData.iLevel, sPlayerData.GetEquipItem(false), null, ref sAttrAfter);

            // sAttrDiff is computed the same way as sAttrAfter and then has the pre-equip snapshot
            // subtracted, leaving the gain or loss per attribute.
            S_RoleAttr sAttrDiff = new S_RoleAttr();
            C_RoleValueCal.CalAttr_Hero(sPlayerData.iHeroID, sPlayerData.iLevel, sPlayerData.GetEquipItem(false), null, ref sAttrDiff);
            sAttrDiff.MinusTarget(m_OldRoleAttr);

            m_AutoEquipAttrDiff.ShowDiff(sAttrAfter, sAttrDiff, true);
        }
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
        // Map and any unsupported value both reopen the dungeon map through the function bar, and
        // unsupported values also log a warning; the key press is always reported as handled.
        switch(this.m_emReturnUI)
        {
            case ENUM_Function.Map:
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
            case ENUM_Function.Compaign_List:
                UI_CompaignList.Instance.Show_ForReturn();
                break;
            default:
                Debug.LogWarning("UI_Role.OnDeviceReturnBtnPress:" + "沒有支援返回界面[" + m_emReturnUI + "]的實作");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }
        
        return true;
    }


    public void Show_ForReturn()
    {
        // Sets the previous-page fade-in before opening this screen through the function bar
        // again.
        SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }


    // -------------------------------------------
    //  Public Function
    // -------------------------------------------
    //更新UI裡的內容(若當前UI已為開啟)
    public void RefreshUI()
    {
        // New-item marks are checked even while the screen is hidden.
        SelectTypeCheckNewItem();

        //info比較特別，隱藏時可能會執行到它的show UI
        if (m_RoleInfo.IsVisible())
        {
            m_RoleInfo.RefreshUI();
        }

        // Everything below runs only while this screen is open.
        if (IsVisible() == false)
        {
            return;
        }

        if (m_RoleInfo != null)
        {
            m_RoleInfo.Show();
        }
        
        if (m_RoleChange != null)
        {
            m_RoleChange.Refresh();
        }

        m_TitleBar.ShowItemPackageSize(true);
    }

    //更新UI角色屬性裡的內容(若當前UI已為開啟)
    public void RefreshUI_RoleAttr()
    {
        if (m_RoleInfo != null)
        {
            m_RoleInfo.RefreshUI();
        }
    }

    //更新UI道具增益裡的內容(若當前UI已為開啟)
    public void RefreshUI_RoleItemBuff()
    {
        if (m_RoleInfo != null)
        {
            m_RoleInfo.RefreshUI_ItemBuff();
        }
    }

    //設定選擇類型
    public void SetSelectType(ENUM_EquipSelect emSelectType)
    {
        m_ItemSelect.SetSelectType(emSelectType);
    }

    public void SelectTypeCheckNewItem()
    {
        m_ItemSelect.CheckNewItem();
    }

    //時間更新
     public override void Update()
     {
         base.Update();
         // The item selection list is ticked every frame along with the base update.
         m_ItemSelect.Update();
     }


    //-----------------------------------------
    // Event Callback
    //-----------------------------------------
    //UI點擊回呼
    private void OnBackBtn_Click(NGUIElement Element, object UserData)
    {
        // The title bar back button behaves exactly like the device return key.
        OnDeviceReturnBtnPress();
    }

    //垃圾桶icon 垃圾桶 按鈕
    private void OnDetItemBtn_Click(NGUIElement Element, object UserData)
    {
        //取得可以刪除道具的數量
        int iCount=0;
        int iSell=0;
        // Fills the number of deletable items and their total sell value through the ref
        // arguments, both of which start at zero.
        UI_ItemPackageCanDel.Instance.GetCanDelItemInfo(ref iCount,ref iSell);

        //有道具可以刪除，詢問玩家是否要刪除
        if(iCount>0)
        {
            //取得提示訊息字串
            string szMessage = string.Format(GameDataDB.StrID(1253), iCount, iSell);

            // Confirming calls CB_DelItem; the checkbox under the message starts unchecked and
            // decides whether items are deleted right away or listed first.
            UI_OkCancelBox.Instance.SetOkCancelBox(szMessage, 50, 51, CB_DelItem, null);
            UI_OkCancelBox.Instance.SetCheckBox(false, GameDataDB.StrID(1254));
        }
        else
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(1257), 50, null, null);
        }
    }

    //刪除道具時的回呼
    private void CB_DelItem(NGUIButton btn)
    {
        //詢問玩家是否要刪除
        if (UI_OkCancelBox.Instance.GetCheckBox_Checked() == false)
        {
            // With the box unchecked, the deletable items are deleted at once without showing the
            // list.
            UI_ItemPackageCanDel.Instance.DoDelItem(null);
        }
        else
        {
            // With the box checked, the deletable item list is shown. If that UI is not
            // initialized yet, a waiting indicator appears and ForCB_DelItem runs after a 0.01
            // second delay; otherwise it runs immediately.
            if (false == UI_ItemPackageCanDel.Instance.IsInitialize())
            {
                UI_WaitRespone.Instance.Show();
                Project1App.instance.StartCoroutineForCommon(ForCB_DelItem, new List<object>(), 0.01f);//預留時間
            }
            else
            {
                this.ForCB_DelItem(new List<object>());
            }
        }
    }

    // 延後執行的刪除道具
    private void ForCB_DelItem(List<object> parms)
    {
        // Hides the waiting indicator shown on the deferred path.
        UI_ItemPackageCanDel.Instance.SetShowItemCanDel();
        UI_WaitRespone.Instance.Hide();
    }

    //一鍵裝備 按鈕
    private void OnAutoEquipBtn_Click(NGUIElement Element, object UserData)
    {
        //清除上一次檢查完成的紀錄
        m_LastEquipCount = 0;
        m_CheckEquipCount = 0;

        //取得一鍵穿裝前的角色數據
        GetRoleAttrBeforeAutoEquip();

        List<int> EquipCountIDs = new List<int>();

        // 全部 Hero 的身上套裝清空
        var heroSize = GameDataDB.HeroDB.GetDataSize();
        // heroSize HeroDB records are read in order after ResetByOrder; null templates and heroes
        // without role data are skipped and add nothing to the total.
        GameDataDB.HeroDB.ResetByOrder();
        S_Hero_Tmp heroTmp;
        for (int i = 0; i < heroSize; i++)
        {
            heroTmp = GameDataDB.HeroDB.GetDataByOrder();
            if (heroTmp == null)
            {
                continue;
            }

            // 取得身上的角色資料
            S_HeroData heroData = Project1App.RoleSys().GetHeroData(heroTmp.GetGUID());
            if (heroData == null)
            {
                continue;
            }
            int iHeroID = heroData.iHeroID;

            // Each owned hero gets its own best-item pass, and the returned count feeds the total
            // shown to the player.
            EquipCountIDs.Add(DoAutoEquip( iHeroID ));
        }

        int EquipCount = 0;
        foreach (var item in EquipCountIDs)
        {
            EquipCount += item;
        }

        // The total is the sum over heroes: one hero with 2 items and another with 3 gives 5 in
        // the message.
        string sMsg = string.Format(GameDataDB.StrID(1256), EquipCount);
        UI_OkCancelBox.Instance.SetNotifyBox(sMsg, 50, null, null);
    }


    private int DoAutoEquip(int HeroID)
    {
        List<int> PosIDs = new List<int>();
        // Every enum value from Head to Pants inclusive is tried. A negative position means no item
        // was picked for that slot.
        for (ENUM_EquipSelect emSelectType = ENUM_EquipSelect.Head; emSelectType <= ENUM_EquipSelect.Pants; emSelectType++)
        {
            // Gets the position of the highest-value item for this slot and hero from the item
            // package.
            int ItemPos = UI_ItemPackage.GetEquipItemPos_ByMaxValue(emSelectType, HeroID);

            if (ItemPos < 0)
            {
                continue;
            }

            PosIDs.Add(ItemPos);
        }

        S_HeroData heroData = Project1App.RoleSys().GetNowHeroData();
        //如是目前玩家身上的
        if (heroData != null && heroData.iHeroID == HeroID)
        {
            // Only the current hero's count is recorded, and this happens before the equip
            // requests go out, so CheckAutoEquipDone has its threshold; other heroes leave
            // m_LastEquipCount unchanged.
            m_LastEquipCount = PosIDs.Count;
        }

        foreach (var pos in PosIDs)
        {
            // One equip request is sent per chosen position, in slot order from Head to Pants.
            JsonSlot_Equip.EquipItem(HeroID, pos, false);
        }

        // Returns the number of slots that received an item, or zero if none did.
        return PosIDs.Count;
    }
} //end of class UI_Role
