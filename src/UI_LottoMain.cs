/*
 * Builds the four-slot draw board: stone or pet draws, each paid with friendship points (Fame) or
 * item-mall money. Each slot's main button opens the count selection panel for its pair, and its
 * view button opens the info panel with that same handler. Show sets the view buttons, fills in
 * how many draws the current balance pays for, then marks free draws. Update repeats that
 * free-draw check whenever the 10-second timer fires. Slot positions 0 to 3 must keep the same
 * pairing in Show, UpdateFreeLotto and the slot creation order.
 */
using UnityEngine;
using System;
using GameFramework;


//==============================================================================
// 
/// <summary>
/// 轉蛋界面
/// </summary>
// 
//==============================================================================
public class UI_LottoMain : UI_IBoardView
{
    //========================= const =========================
    private const string GUI_PREFAB_PATH = "";
    //=========================== fun ==========================

    //=========================== value ==========================
    private static UI_LottoMain _instance;

    //----------------------
    //免費祈願更新的定時器
    private C_GameUpdateTimer m_pUpdateTimer = new C_GameUpdateTimer(10f);
    //========================= func =========================    
    private UI_LottoMain() : base(string.Empty) { } //只給被繼承用的建構子

    /// <summary>
    /// Lazily creates the single board on first access; the constructor is private, so every caller
    /// shares this object.
    /// </summary>
    public static UI_LottoMain Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_LottoMain();
            }

            return _instance;
        }
    }

    public override void Initialize()
    {
        // Repeat calls return here, so the base setup runs only once.
        if (IsInitialize()) return;
        base.Initialize();
    }

    //建立BoardView要呼叫的各個字段的資料
    protected override void CreateBoardSlotData()
    {
        // Show and UpdateFreeLotto address these slots by position: 0 stone/Fame, 1
        // stone/item-mall money, 2 pet/Fame, 3 pet/item-mall money. Reordering these calls means
        // changing those indices too.
        CreateSlotData(492, 494, "BoardBase_Icon43", new NGUIEventCallBack(OnStoneFriendLotto_Click), null, false, string.Empty);
        CreateSlotData(491, 493, "BoardBase_Icon42", new NGUIEventCallBack(OnStoneDimonLotto_Click), null, false, string.Empty);
        CreateSlotData(656, 658, "BoardBase_Icon47", new NGUIEventCallBack(OnPetFriendLotto_Click), null, false, string.Empty);
        CreateSlotData(655, 657, "BoardBase_Icon46", new NGUIEventCallBack(OnPetDimonLotto_Click), null, false, string.Empty);
    }

    //===========================================================
    public override void Show()
    {
        base.Show();

        //設定檢視按鈕
        m_BoardView.SetSlot_ViewBtnCallBack(0, new NGUIEventCallBack(OnViewStoneFriendLotto_Click));
        m_BoardView.SetSlot_ViewBtnCallBack(1, new NGUIEventCallBack(OnViewStoneDimonLotto_Click));
        m_BoardView.SetSlot_ViewBtnCallBack(2, new NGUIEventCallBack(OnViewPetFriendLotto_Click));
        m_BoardView.SetSlot_ViewBtnCallBack(3, new NGUIEventCallBack(OnViewPetDimonLotto_Click));

        //顯示祈願的數量
        m_BoardView.SetSlot_NumberSprite(0, GetStoneLottoCount_ByFriendPoint());
        m_BoardView.SetSlot_NumberSprite(1, GetStoneLottoCount_ByItemMallMoney());
        m_BoardView.SetSlot_NumberSprite(2, GetPetLottoCount_ByFriendPoint());
        m_BoardView.SetSlot_NumberSprite(3, GetPetLottoCount_ByItemMallMoney());

        //是否為免費的決定
        UpdateFreeLotto();
    }

    //使用友情值相對會轭到的祈願數量
    public int GetStoneLottoCount_ByFriendPoint()
    {
        // Integer division rounds down. For example, a Fame balance of 250 with a cost of 100
        // shows 2, and any balance below the cost shows 0.
        return Project1App.RoleSys().GetFame() / UI_LottoSelectCount.StoneFriendPointCost;
    }
    //使用幻晶石相對會轭到的祈願數量
    public int GetStoneLottoCount_ByItemMallMoney()
    {
        // Same rounding as the Fame count, using the item-mall balance and the stone cost.
        return Project1App.RoleSys().GetItemMallMoney() / UI_LottoSelectCount.StoneItemMallCost;
    }
    //使用友情值相對會轭到的祈願數量
    public int GetPetLottoCount_ByFriendPoint()
    {
        return Project1App.RoleSys().GetFame() / UI_LottoSelectCount.PetFriendPointCost;
    }
    //使用幻晶石相對會轭到的祈願數量
    public int GetPetLottoCount_ByItemMallMoney()
    {
        // Item-mall balance divided by the pet cost, rounded down.
        return Project1App.RoleSys().GetItemMallMoney() / UI_LottoSelectCount.PetItemMallCost;
    }

    //===========================================================
    public override void Update()
    {
        base.Update();

        //更新免費祈願的資訊
        if (m_pUpdateTimer.UpdateTimer(Time.deltaTime))
        {
            UpdateFreeLotto();
        }
    }

    /// <summary>
    /// 告知介面要更新免費祈願的資訊
    /// </summary>
    public bool UpdateFreeLotto()
    {
        // The |= operator, unlike ||, still evaluates every call after a true result, so all four
        // slots are checked and marked. The returned value is true when at least one slot has a
        // free draw.
        bool bEnableFreeLotto = false;
        //更新免費祈願的資訊：武魂友情值
        bEnableFreeLotto |= GetFreeLottoState(0, ENUM_LottoType.Stone, ENUM_MoneyType.Fame);
        //更新免費祈願的資訊：武魂幻晶石
        bEnableFreeLotto |= GetFreeLottoState(1, ENUM_LottoType.Stone, ENUM_MoneyType.ItemMallMoney);
        //更新免費祈願的資訊：寵物友情值
        bEnableFreeLotto |= GetFreeLottoState(2, ENUM_LottoType.Pet, ENUM_MoneyType.Fame);
        //更新免費祈願的資訊：寵物幻晶石
        bEnableFreeLotto |= GetFreeLottoState(3, ENUM_LottoType.Pet, ENUM_MoneyType.ItemMallMoney);

        return bEnableFreeLotto;
    }

    private bool GetFreeLottoState(int SlotPos, ENUM_LottoType emLottoType, ENUM_MoneyType emMoneyType)
    {
        // The free state is read from the selection panel every time. The new icon is set only
        // while this board is visible, but the state is returned either way.
        bool IsFreeEnable = UI_LottoSelectCount.Instance.IsFreedEnable(emLottoType, emMoneyType);
        if (IsVisible() && IsFreeEnable)
        {
            m_BoardView.SetSlot_NewIconName(SlotPos, "BoardBase_IconNew");
        }
        return IsFreeEnable;
    }
    
    //使用友情値祈願
    void OnStoneFriendLotto_Click(NGUIElement Element, System.Object UserData)
    {
        // Opens the selection panel for the stone draw paid with Fame; the other three handlers do
        // the same for their own pair.
        UI_LottoSelectCount.Instance.SetShowSelectCount(ENUM_LottoType.Stone, ENUM_MoneyType.Fame);
    }
    //使用幻晶石祈願
    void OnStoneDimonLotto_Click(NGUIElement Element, System.Object UserData)
    {
        UI_LottoSelectCount.Instance.SetShowSelectCount(ENUM_LottoType.Stone, ENUM_MoneyType.ItemMallMoney);
    }
    //使用友情値祈願
    void OnPetFriendLotto_Click(NGUIElement Element, System.Object UserData)
    {
        UI_LottoSelectCount.Instance.SetShowSelectCount(ENUM_LottoType.Pet, ENUM_MoneyType.Fame);
    }
    //使用幻晶石祈願
    void OnPetDimonLotto_Click(NGUIElement Element, System.Object UserData)
    {
        UI_LottoSelectCount.Instance.SetShowSelectCount(ENUM_LottoType.Pet, ENUM_MoneyType.ItemMallMoney);
    }

    //切換到檢視資訊
    void OnViewStoneFriendLotto_Click(NGUIElement Element, System.Object UserData)
    {
        // The info panel gets the matching draw handler, so starting a draw from it works the same
        // as the slot's main button. It also gets this board's GetFunction() value.
        UI_BoardViewMoreInfo.Instance.SetShowForLotto(ENUM_LottoType.Stone, ENUM_MoneyType.Fame, new NGUIEventCallBack(OnStoneFriendLotto_Click), Instance.GetFunction());
    }
    //切換到檢視資訊
    void OnViewStoneDimonLotto_Click(NGUIElement Element, System.Object UserData)
    {
        UI_BoardViewMoreInfo.Instance.SetShowForLotto(ENUM_LottoType.Stone, ENUM_MoneyType.ItemMallMoney, new NGUIEventCallBack(OnStoneDimonLotto_Click), Instance.GetFunction());
    }
    //切換到檢視資訊
    void OnViewPetFriendLotto_Click(NGUIElement Element, System.Object UserData)
    {
        UI_BoardViewMoreInfo.Instance.SetShowForLotto(ENUM_LottoType.Pet, ENUM_MoneyType.Fame, new NGUIEventCallBack(OnPetFriendLotto_Click), Instance.GetFunction());
    }
    //切換到檢視資訊
    void OnViewPetDimonLotto_Click(NGUIElement Element, System.Object UserData)
    {
        UI_BoardViewMoreInfo.Instance.SetShowForLotto(ENUM_LottoType.Pet, ENUM_MoneyType.ItemMallMoney, new NGUIEventCallBack(OnPetDimonLotto_Click), Instance.GetFunction());
    }
}
