/*
 * Shows a modal panel listing the possible drops of a dungeon, titled with the dungeon name,
 * through a lazily created singleton. Initialize binds the button and title and builds a slot grid
 * from a cloned package slot. SetShowEliteDropInfoInfo shows the panel and gathers items from the
 * dungeon's drop template in two passes: weapons and armor at their base IDs, then armor again
 * with 100000 added. It then fills the grid. Show locks buttons globally and Hide unlocks them.
 * Both the OK button and the device back button hide the panel and reopen the dungeon list.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

/// <summary>
/// 進入菁英關卡的ui
/// </summary>
public class UI_DungeonEliteInfo : NGUIChild
{
    private const string GUI_PREFAB_PATH = "DungeonEliteInfoGUI";
    private static UI_DungeonEliteInfo _instance;
    private NGUIButton m_OkBtn;
    private NGUILabel m_TitleLab;   
    /// <summary>
    /// Created with the object, set up in InitDropItemSlot and released in ReleaseUI.
    /// </summary>
    private T_UISlotContainer<cUIPackageSlot> m_DropItemSlot = new T_UISlotContainer<cUIPackageSlot>();

    private UI_DungeonEliteInfo()
        : base(GUI_PREFAB_PATH)
    {
    }

    /// <summary>
    /// 單例
    /// </summary>
    public static UI_DungeonEliteInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_DungeonEliteInfo();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();

        m_OkBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "OkBtn");
        m_OkBtn.Text = GameDataDB.StrID(1550);

        m_TitleLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "TitleLab");


        //按鈕設定
        m_OkBtn.SetIgnoreLock(true);
        m_OkBtn.OnClickCallBack = OnOkBtn_Click;
        m_OkBtn.SetClickSound("sound002");


        //文字內容
        GameFramework.NGUICustomTools.SetLabel(m_BaseGUI, "TitleLab", 75);

        //初始化掉落物欄位
        InitDropItemSlot();

        //播放淡入
        EnalbeFadeEffect(true);
        SetFadeInType(ENUM_UIFadeType.ScaleIn);

    }

    /// <summary>
    /// 初始化掉落物欄位
    /// </summary>
    public void InitDropItemSlot()
    {
        //複製欄位
        GameObject newSlot = UI_PackageBase.Instance.ClonePacageSlotGameObject();
        // The name must match the slot name given to InitContainer below, which finds the template
        // by name under DropInfoGrid.
        newSlot.name = "DropInfoSlot";

        //加到顯示區
        GameObject ShowItemGrid = NGUICustomTools.GetGameObject(m_BaseGUI, "DropInfoGrid", true);
        NGUICustomTools.AddGameObject(ShowItemGrid, newSlot, Vector3.zero);

        // After the container is built from the template, the clone is destroyed.
        m_DropItemSlot.InitContainer(m_BaseGUI, string.Empty, "DropInfoGrid", "DropInfoSlot", 10);

        //顯示上已加好，將本身物件清除
        Object.Destroy(newSlot);
    }

    public override void Show()
    {
        base.Show();

        NGUIButton.SetLockButton(true);

    }

    public override void Hide()
    {
        base.Hide();

        NGUIButton.SetLockButton(false);
    }

    public override void ReleaseUI()
    {
        base.ReleaseUI();

        m_DropItemSlot.Release();
    }    

    /// <summary>
    /// Returns true after hiding this panel and showing the dungeon list.
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        Hide();
        UI_DungeonList.Instance.Show();

        return true;
    }

    /// <summary>
    /// 顯示關卡掉落物
    /// </summary>
    /// <param name="DungeonID"></param>
    public void SetShowEliteDropInfoInfo(int DungeonID)
    {
        //畫面開啟
        Show();

        //-------------------
        //關卡
        S_Dungeon_Tmp DungeonData = GameDataDB.DungeonDB.GetData(DungeonID);

        // Returning here leaves the panel open with the slots and title from the previous call.
        if (DungeonData == null)
        {
            Debug.LogWarning("SetShowEliteDropInfoInfo:無法取得關卡樣版[" + DungeonID + "]");
            return;
        }

        List<S_ItemData> DropItems = new List<S_ItemData>();

        // First pass adds weapon and armor IDs as stored, for example a head ID of 2001 adds item
        // 2001.
        GetDropInfo( DropItems, DungeonData.DungeonDropID, 0 );

        // Second pass skips weapons and offsets each armor ID, so the same head entry adds item
        // 102001.
        GetDropInfo(DropItems, DungeonData.DungeonDropID, 100000);

        //顯示欄位
        m_DropItemSlot.ShowGameListT(DropItems, true);
        //TitleTxt
        m_TitleLab.Text = DungeonData.Name + GameDataDB.StrID(1212);
    }

    /// <summary>
    /// Appends to the caller's list; a missing drop template logs a warning and adds nothing.
    /// </summary>
    public static void GetDropInfo(List<S_ItemData> DropItems, int DungeonDropID, int PlusID)
    {
        //掉落樣版
        S_DungeonDropItem_Tmp DropTmpData = GameDataDB.DungeonDropItemDB.GetData(DungeonDropID);

        if (DropTmpData == null)
        {
            Debug.LogWarning("SetShowEliteDropInfoInfo:無法取得掉落樣版[" + DungeonDropID + "]");
            return;
        }


        // Weapon fields are read only on the unshifted pass.
        if (PlusID == 0)
        {
            AddDropItem(DropTmpData.DropWeapon_LightBow, PlusID, DropItems);

            AddDropItem(DropTmpData.DropWeapon_HeaveBow, PlusID, DropItems);

            AddDropItem(DropTmpData.DropWeapon_LightStaff, PlusID, DropItems);

            AddDropItem(DropTmpData.DropWeapon_HeaveStaff, PlusID, DropItems);
        }


        AddDropItem(DropTmpData.DropArmor_Head, PlusID, DropItems);

        AddDropItem(DropTmpData.DropArmor_Clothes, PlusID, DropItems);

        AddDropItem(DropTmpData.DropArmor_Gloves, PlusID, DropItems);

        AddDropItem(DropTmpData.DropArmor_Pants, PlusID, DropItems);

        AddDropItem(DropTmpData.DropArmor_Shoes, PlusID, DropItems);

        AddDropItem(DropTmpData.DropArmor_Necklace, PlusID, DropItems);

        AddDropItem(DropTmpData.DropArmor_Belt, PlusID, DropItems);
    }

    private static void AddDropItem(int ItemID, int PlusID, List<S_ItemData>DropItems)
    {
        // IDs of zero or below are skipped before the offset is added, so an empty field never
        // turns into a shifted item ID.
        if (ItemID <= 0)
            return;

        ItemID = ItemID + PlusID;

        S_Item_Tmp ItemTmpData = GameDataDB.ItemDB.GetData(ItemID);

        // An ID with no item template is logged and left out of the list.
        if (ItemTmpData == null)
        {
            Debug.LogWarning("AddDropItem:無法取得掉落物[" + ItemID + "]的樣版");
            return;
        }

        S_ItemData ItemData = new S_ItemData(ItemID);
        ItemData.bClientData = true;
        DropItems.Add(ItemData);
    }

    /// <summary>
    /// 點選返回按鈕
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnOkBtn_Click( NGUIElement Element , object UserData )
    {
        // Reuses the back-button path so both routes close the panel the same way.
        OnDeviceReturnBtnPress();
            
    }
}
