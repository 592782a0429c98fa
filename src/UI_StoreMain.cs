/*
 * Builds the store's entry board, with one slot per store section; each slot opens UI_StoreList
 * for a store type or for the limited-time store. A click runs the matching CB_ handler
 * immediately when the store list is already initialized. Otherwise the wait dialog is shown and
 * the handler runs after a 0.01 second delay through the common coroutine; each handler hides that
 * dialog again. Show also sends a QueryItemMallMoney request, at most once every 10 seconds of
 * real time.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_StoreMain : UI_IBoardView
{
    private const string GUI_PREFAB_PATH = "";

    private static UI_StoreMain _instance;

    //試寫用
    private float m_LastUpdateTimer = 0;

    private UI_StoreMain()
        : base(string.Empty)
    {
    }

    public static UI_StoreMain Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_StoreMain();
            }
            return _instance;
        }
    }



    public override void Initialize()
    {
        if (IsInitialize())
        {
            return;
        }
        base.Initialize();
    }

    protected override void CreateBoardSlotData()
    {
        //判斷是否有限時商品
        if (StoreSystem.CheckHasLimitTimeItem())
        {
            CreateSlotData(1110, 1111, "BoardBase_Icon51", OnLimitTimeStore_Click, null, true, string.Empty);
        }

        CreateSlotData(501, 527, "BoardBase_Icon9", OnItemMallStore_Click, null, false, string.Empty);
        CreateSlotData(500, 526, "BoardBase_Icon7", OnNormalStore_Click, null, true, string.Empty);
        CreateSlotData(499, 525, "BoardBase_Icon15", OnSpecialStore_Click, null, true, string.Empty);


    }

    /// <summary>
    /// 打開商城
    /// </summary>
    public override void Show()
    {
        base.Show();

        //試寫更新道具商城幣數量
        float DeltaTime = Time.realtimeSinceStartup;
        // A value of 0 means no query yet, so the first Show always queries. Times are real time
        // since startup, unaffected by timeScale. For example, shows at 5 s, 12 s and 16 s: 12 − 5
        // = 7 skips the query, and 16 − 5 = 11 queries again.
        if ((m_LastUpdateTimer == 0) || DeltaTime - m_LastUpdateTimer >= 10.0f)
        {
            m_LastUpdateTimer = DeltaTime;

            //模式一:使用UseItemMallMoney形式             
            JsonSlot_UseItemMallMoney.UseItemMallMoney(
                ENUM_UseMoney.QueryItemMallMoney, 0, 0, 0);
        }
    }
    //-------------------------------------

    /// <summary>
    /// 限時道具商城
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnLimitTimeStore_Click(NGUIElement Element, object UserData)
    {
        // If UI_StoreList is not initialized yet, the wait dialog covers the short delay before
        // the callback runs; otherwise the callback runs at once. The other store buttons follow
        // the same pattern.
        if (!UI_StoreList.Instance.IsInitialize())
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(CB_LimitTimeStore_Click, new List<object>(), 0.01f);
        }
        else
        {
            CB_LimitTimeStore_Click(new List<object>());
        }
    }
    private void CB_LimitTimeStore_Click(List<object> parms)
    {
        // The bool overload also resets the store type to Normal and clears any preselection.
        UI_StoreList.Instance.SetShowStoreList(true);

        UI_WaitRespone.Instance.Hide();
    }

    /// <summary>
    /// CASH Shop
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnItemMallStore_Click(NGUIElement Element, object UserData)
    {
        if (!UI_StoreList.Instance.IsInitialize())
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(CB_ItemMallStore_Click, new List<object>(), 0.01f);
        }
        else
        {
            CB_ItemMallStore_Click(new List<object>());
        }
    }
    private void CB_ItemMallStore_Click(List<object> parms)
    {
        // The item-mall type makes the list single-choice through ShowMaxSelect.
        UI_StoreList.Instance.SetShowStoreList(ENUM_StoreType.ItemMallMoney);

        UI_WaitRespone.Instance.Hide();
    }

    /// <summary>
    /// 經驗/金幣商城
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnNormalStore_Click(NGUIElement Element, object UserData)
    {
        if (!UI_StoreList.Instance.IsInitialize())
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(CB_NormalStore_Click, new List<object>(), 0.01f);
        }
        else
        {
            CB_NormalStore_Click(new List<object>());
        }
    }
    private void CB_NormalStore_Click(List<object> parms)
    {
        // The Normal type has no selection cap.
        UI_StoreList.Instance.SetShowStoreList(ENUM_StoreType.Normal);

        UI_WaitRespone.Instance.Hide();
    }

    /// <summary>
    /// 寵物商城
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnPetStore_Click(NGUIElement Element, object UserData)
    {
        if (!UI_StoreList.Instance.IsInitialize())
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(CB_PetStore_Click, new List<object>(), 0.01f);
        }
        else
        {
            CB_PetStore_Click(new List<object>());
        }
    }
    private void CB_PetStore_Click(List<object> parms)
    {
        // The Pet type has no selection cap, and the list's title switch gives it its own title.
        UI_StoreList.Instance.SetShowStoreList(ENUM_StoreType.Pet);

        UI_WaitRespone.Instance.Hide();
    }

    /// <summary>
    /// Cosplay商城
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnSpecialStore_Click(NGUIElement Element, object UserData)
    {
        if (!UI_StoreList.Instance.IsInitialize())
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon(CB_SpecialStore_Click, new List<object>(), 0.01f);
        }
        else
        {
            CB_SpecialStore_Click(new List<object>());
        }
    }
    private void CB_SpecialStore_Click(List<object> parms)
    {
        // The Cosplay type shows its title; selecting one of its cosplay items reveals the cosplay
        // room button in the list.
        UI_StoreList.Instance.SetShowStoreList(ENUM_StoreType.Cosplay);

        UI_WaitRespone.Instance.Hide();
    }
    //-------------------------------------
}
