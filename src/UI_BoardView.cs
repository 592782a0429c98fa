/*
 * Singleton panel that lists board slots in a grid held by a T_UISlotContainer. ShowBoardView
 * shows the panel and fills the container from a list of cBoardSlotData. Callers can then adjust
 * single slots by position through the SetSlot_* methods. Each of these goes through
 * GetBoardViewSlot, which logs a warning and does nothing when the slot is missing, hidden, or not
 * a cUIBoardViewSlot. Update passes the per-frame update on to every shown slot, and the caller
 * supplies the back-button action.
 */
using System;
using System.Collections.Generic;

public class UI_BoardView : GameFramework.NGUIChild
{
    private const string GUI_PREFAB_PATH = "BoardViewGUI";
    private static UI_BoardView _instance;
    /// <summary>
    /// Holds the cUIBoardViewSlot instances and decides how many are shown.
    /// </summary>
    private T_UISlotContainer<cUIBoardViewSlot> m_BoardContainer = new T_UISlotContainer<cUIBoardViewSlot>();
    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();

    private UI_BoardView() : base(GUI_PREFAB_PATH)
    {
    }

    public static UI_BoardView Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_BoardView();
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
        // The container is built from the clipped view, grid and slot template named here; the 3
        // is passed through unchanged.
        m_BoardContainer.InitContainer(m_BaseGUI, "BoardViewPlane(ClippedView)", "BoardViewGrid", "BoardViewSlot", 3);
        InitTitle();
        EnalbeFadeEffect(true);
    }

    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 0);
        m_TitleBar.SetTitleVisible(false);
    }

    public override void ReleaseUI()
    {
        // The container's slots are released before the base class releases the panel's GUI.
        m_BoardContainer.Release();
        base.ReleaseUI();
    }

    public override void Update()
    {
        base.Update();
        // Only the first GetShowCount slots are updated, and null entries are skipped, so hidden
        // pooled slots get no update.
        for (int count = m_BoardContainer.GetShowCount(), i = 0; i < count; i++)
        {
            cUIBoardViewSlot slot = m_BoardContainer.GetSlot(i);
            if (slot == null)
            {
                continue;
            }
            slot.Update();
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

    /// <summary>
    /// Returns false without navigating, unlike the back handlers of the other panels.
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        return false;
    }

    /// <summary>
    /// Show runs first, and then the container is filled. SetSlot_* calls only affect slots that
    /// are visible, and any other call just logs a warning.
    /// </summary>
    public void ShowBoardView(List<cBoardSlotData> SlotDatas)
    {
        Show();
        m_BoardContainer.ShowGameListT<cBoardSlotData>(SlotDatas, true);
    }

    /// <summary>
    /// SlotPos is the slot's index in the container. An invalid or hidden position only logs a
    /// warning.
    /// </summary>
    public void SetSlot_ExtIconName(Int32 SlotPos, String SpriteName)
    {
        cUIBoardViewSlot slot = GetBoardViewSlot(SlotPos);
        if (slot == null)
        {
            return;
        }
        slot.SetExtIconSpriteName(SpriteName);
    }

    public void SetSlot_NewIconName(Int32 SlotPos, String SpriteName)
    {
        cUIBoardViewSlot slot = GetBoardViewSlot(SlotPos);
        if (slot == null)
        {
            return;
        }
        slot.SetNewIconSpriteName(SpriteName);
    }

    public void SetSlot_TitleString(Int32 SlotPos, String Msg)
    {
        cUIBoardViewSlot slot = GetBoardViewSlot(SlotPos);
        if (slot == null)
        {
            return;
        }
        slot.SetTitleString(Msg);
    }

    /// <summary>
    /// Number is passed straight to the slot, which decides how to draw it.
    /// </summary>
    public void SetSlot_NumberSprite(Int32 SlotPos, Int32 Number)
    {
        cUIBoardViewSlot slot = GetBoardViewSlot(SlotPos);
        if (slot == null)
        {
            return;
        }
        slot.SetNumberSprite(Number);
    }

    public void SetSlot_ViewBtnCallBack(Int32 SlotPos, NGUIEventCallBack pCallBack)
    {
        cUIBoardViewSlot slot = GetBoardViewSlot(SlotPos);
        if (slot == null)
        {
            return;
        }
        slot.SetViewBtn_CB(pCallBack);
    }

    /// <summary>
    /// Two checks guard each slot: the slot must exist and be visible, and it must cast to
    /// cUIBoardViewSlot. Either failure logs its own warning and returns null.
    /// </summary>
    private cUIBoardViewSlot GetBoardViewSlot(Int32 SlotPos)
    {
        cUISlotBase slotBase = m_BoardContainer.GetSlot(SlotPos);
        if (slotBase == null || !slotBase.IsVisible())
        {
            UnityEngine.Debug.LogWarning("無法取得SlotPos[" + SlotPos + "]的Slot,或其目前不顯示的");
            return null;
        }
        cUIBoardViewSlot slot = slotBase as cUIBoardViewSlot;
        if (slot == null)
        {
            UnityEngine.Debug.LogWarning("SlotPos[" + SlotPos + "]的Slot無法轉換成cUIBoardViewSlot");
            return null;
        }
        return slot;
    }

    /// <summary>
    /// InitTitle binds no previous-button callback, so the title's back button does only what is
    /// passed here.
    /// </summary>
    public void SetBackBtnCallBack(NGUIEventCallBack pCallBack)
    {
        m_TitleBar.SetPreBtn_CB(pCallBack);
    }
}
