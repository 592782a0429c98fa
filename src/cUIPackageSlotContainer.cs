/*
 * Drives a scrolling grid of cUIPackageSlot objects on top of cUISlotContainerBase and turns their
 * button events into the caller's callbacks. CreateSlot builds each slot, wires its buttons back
 * to this container and applies the name, background and new-UI settings, so those settings must
 * be made before slots are created. SetSlotData then gives each slot its sort rule, data and
 * check-box visibility. ShowGameData keeps the full list in m_DynamicDatas, and
 * OnPackageSlot_PressUp calls ShowData again with that list when the pressed slot is near the end
 * of the shown slots. Update and the press handlers form a long-press detector that also drops the
 * click that ends a long press or a drag.
 */
using UnityEngine;
using System.Collections.Generic;

public class cUIPackageSlotContainer : cUISlotContainerBase
{
    /// <summary>
    /// Receives the position and data of a slot whenever FocusOnSlot or ShowSlotData runs.
    /// </summary>
    GameDataOnSelectedCallBack m_GameDataOnSelectCB;

    PackageSlotOnClickCallBack m_PackageSlotOnClickCB;
    PackageSlotOnLongPressCallBack m_PackageSlotOnLongPressCB;
    FunBtnOnClickCallBack      m_FunBtnOnClickCB;

    DefaultDatasSelectCallBack m_DefaultDatasSelectCB;

    /// <summary>
    /// Slot pressed at the last press down; cleared on press up or when dragging cancels the long
    /// press.
    /// </summary>
    cUIPackageSlot             m_LongPressSlot;

    bool m_bShowCheckBox;
    /// <summary>
    /// Set once a long press has fired or been cancelled by dragging. The next click handler
    /// consumes it and drops that click, and Update does nothing more until the next press down
    /// clears it.
    /// </summary>
    bool m_bLoingPressExecute;
    /// <summary>
    /// Set and cleared within the same OnPackageSlot_PressUp call, between the threshold test and
    /// the reload.
    /// </summary>
    bool m_bDynamicAddSlot;
    bool m_bNewUI;
    bool m_bCloneOnlyIcon;
    I_GameDataSortRule m_GameDataSortRule;

    const float LONG_PRESS_MAX_TIME = 1.0f;
    const float LONG_PRESS_DRAG_IGNORE_DISTANCE_THRESHOLD = 10.0f;
    /// <summary>
    /// Drag tolerance scaled to screen height, with 720 as the reference height. For example, a
    /// screen 1080 pixels high gives 1080 / 720 * 10 = 15. It is computed once, when the container
    /// is constructed.
    /// </summary>
    float LONG_PRESS_DRAG_IGNORE_DISTANCE = Screen.height / 720.0f * LONG_PRESS_DRAG_IGNORE_DISTANCE_THRESHOLD;
    bool m_bAutoSelectSlot = true;
    bool m_bNeedUpdate = true;

    /// <summary>
    /// A negative value means no press is being timed; press down sets it to 0.
    /// </summary>
    float m_LongPressTimer = -1.0f;
    /// <summary>
    /// Drag panel position at press down; Update compares the current position with it to tell a
    /// scroll from a hold.
    /// </summary>
    Vector2 m_DragPanelLocalPos = Vector2.zero;

    //會根據這個決定跟新時機的商品
    List<object> m_DynamicDatas = new List<object>();

    bool m_bShowName = true;
    bool m_bShowBackground = true;

    public cUIPackageSlotContainer()
    {

    }

    public void InitSlotContainer(GameObject BaseGUI)
    {
        CreateSlotContainerParam tmpCreateSlotContainerParam = new CreateSlotContainerParam();

        tmpCreateSlotContainerParam.DraggPanelName = "PackageViewPlane(ClippedView)";
        tmpCreateSlotContainerParam.GridName = "PackageViewGrid";
        tmpCreateSlotContainerParam.SlotName = "PackageViewSlot";

        InitSlotContainerBase(BaseGUI, tmpCreateSlotContainerParam);
    }

    public void Release()
    {
        base.Release();
    }

    protected override cUISlotBase CreateSlot(GameObject NewSlotGameObject,int SlotPos)
    {
        cUIPackageSlot tmpPackageSlot = new cUIPackageSlot();

        //save pos
        tmpPackageSlot.Init(NewSlotGameObject,SlotPos);

        //Button
        tmpPackageSlot.Button.OnClickCallBack = OnPackageSlot_Click;
        tmpPackageSlot.Button.OnPressDownCallBack = OnPackageSlot_PressDown;
        tmpPackageSlot.Button.OnPressUpCallBack = OnPackageSlot_PressUp;
        // The slot itself is the user data, so every handler below can recover which slot raised
        // the event.
        tmpPackageSlot.Button.SetUserData(tmpPackageSlot);

        //FunButton
        tmpPackageSlot.FunButton.OnClickCallBack = OnFunBtn_Click;
        tmpPackageSlot.FunButton.SetUserData(tmpPackageSlot);

        // These three settings are read only here, so changing them later affects only slots
        // created afterwards.
        tmpPackageSlot.SetNewUI(m_bNewUI);
        tmpPackageSlot.ShowNameVisible(m_bShowName);
        tmpPackageSlot.ShowBackground(m_bShowBackground);

        return tmpPackageSlot;
    }
    
    public void Update()
    {
        if (m_PackageSlotOnLongPressCB == null)
        {
            return;
        }

        if (m_bLoingPressExecute)
        {
            return;
        }

        // For each frame of an armed press, the panel is first checked for scrolling and then the
        // timer advances. Example: with LONG_PRESS_MAX_TIME at 1.0 and 60 frames per second, the
        // callback fires on about the sixtieth frame of a press that does not move.
        if (m_LongPressTimer >= 0)
        {
            // Moving the panel past the tolerance cancels the press; setting m_bLoingPressExecute
            // also makes the click that ends this drag be ignored.
            if (Vector2.Distance(m_DragPanelLocalPos, GetDraggPanelLocalPos()) >= LONG_PRESS_DRAG_IGNORE_DISTANCE)
            {
                m_LongPressTimer = -1;
                m_bLoingPressExecute = true;
                m_LongPressSlot = null;
            }

            m_LongPressTimer += Time.deltaTime;

            //判斷timer
            if (m_LongPressTimer >= LONG_PRESS_MAX_TIME)
            {
                // The timer is disarmed and the flag set before the callback is called, so the
                // callback runs once per press and the release click is then dropped.
                m_LongPressTimer = -1;
                m_bLoingPressExecute = true;
                m_PackageSlotOnLongPressCB(m_LongPressSlot);
            }
        }
    }

    public void ShowGameData(List<I_GameData> pGameDatas, bool bAutoSelectSlot, bool bFullSlot = true)
    {
        // Stored for ShowDataComplete, which selects the default slot only when this is true.
        m_bAutoSelectSlot = bAutoSelectSlot;

        //一定要用List<object>型態才能丟到ShowSlotData去, 轉型時才不會又Alloc Memory
        List<object> pGameDatasConvert = new List<object>();
        foreach (I_GameData var in pGameDatas)
        {
            pGameDatasConvert.Add(var);
        }

        ShowData(pGameDatasConvert, bFullSlot);
        // Kept as the source list for later reloads in OnPackageSlot_PressUp and for
        // SetAllDataNewFalse.
        m_DynamicDatas = pGameDatasConvert;
    }

    protected override void SetSlotData(cUISlotBase pSlot, object pData)
    {
        if (pSlot == null)
        {
            Debug.LogWarning("cUIPackageSlotContainer.SetSlotData:父類別傳過來的Slot是空的");
            return;
        }

        cUIPackageSlot pPackageSlot = pSlot as cUIPackageSlot;
        if (pPackageSlot == null)
        {
            Debug.LogWarning("cUIPackageSlotContainer.SetSlotData:父類別傳過來的Slot型別錯誤");
            return;
        }
        
        // The sort rule is passed to the slot before its data, so the parts already hold it when
        // SetGameData runs.
        pPackageSlot.SetGameDataSortRule(m_GameDataSortRule);

        //處理其他資料的轉型
        I_GameData pGameData = null;
        // Data that is not an I_GameData becomes null here, which makes the slot hide itself.
        if (pData != null)
        {
            pGameData = pData as I_GameData;
        }

        pPackageSlot.SetGameData(pGameData);
        // The container-wide flag is applied when data is set, so ShowCheckBox takes effect at the
        // next data refresh.
        pPackageSlot.ShowCheckBox(m_bShowCheckBox);
    }

    protected override void ShowDataComplete()
    {
        if (m_bAutoSelectSlot)
        {
            SelectDefaultSlot();
        }
    }

    public override void FocusOnSlot(int SlotPos, bool bSyncDraggPanel)
    {
        base.FocusOnSlot(SlotPos, bSyncDraggPanel);

        if (m_GameDataOnSelectCB != null)
        {
            // m_NowSelectSlot comes from the base, so the position and data are reported only
            // after the base has moved the focus.
            cUIPackageSlot packageSlot = m_NowSelectSlot as cUIPackageSlot;
            m_GameDataOnSelectCB(packageSlot.GetSlotPos(), packageSlot.GetGameData());
        }
    }

    public void ShowSlotData(int SlotPos)
    {
        // Reports a slot's data without changing the focus or the selected frame.
        if (m_GameDataOnSelectCB != null)
        {
            cUIPackageSlot packageSlot = m_Slots[SlotPos] as cUIPackageSlot;
            m_GameDataOnSelectCB(packageSlot.GetSlotPos(), packageSlot.GetGameData());
        }        
    }

    public void SetAllSelectedFrameVisible(bool bValue)
    {
        foreach (cUIPackageSlot var in m_Slots)
        {
            var.SetSelectedFrameVisible(bValue);
        }
    }

    public void SetSlotSelectedFrameVisible(int SlotPos)
    {
        cUIPackageSlot tmpPackageUISlot = m_Slots[SlotPos] as cUIPackageSlot;

        if (tmpPackageUISlot == null)
        {
            return;
        }

        // Clearing every frame first leaves at most one selected frame visible.
        SetAllSelectedFrameVisible(false);
        tmpPackageUISlot.SetSelectedFrameVisible( true );
    }

    public void ShowCheckBox(bool bValue)
    {
        m_bShowCheckBox = bValue;
    }

    public void SetAllSlotChecked(bool bValue)
    {
        foreach (cUIPackageSlot var in m_Slots)
        {
            var.SetChecked(bValue);
        }
    }

    public void SetSlotChecked(int SlotPos, bool bValue)
    {
        // Positions outside 0 to GetShowCount() - 1 are ignored; with 10 shown slots, position 10
        // does nothing.
        if (SlotPos < 0 || SlotPos >= GetShowCount())
        {
            return;
        }

        cUIPackageSlot tmpPackageUISlot = m_Slots[SlotPos] as cUIPackageSlot;

        if (tmpPackageUISlot == null)
        {
            return;
        }

        tmpPackageUISlot.SetChecked(bValue);
    }

    public bool IsSlotChecked(int SlotPos)
    {
        if (SlotPos < 0 || SlotPos >= GetShowCount())
        {
            return false;
        }

        cUIPackageSlot tmpPackageUISlot = m_Slots[SlotPos] as cUIPackageSlot;

        if (tmpPackageUISlot == null)
        {
            return false;
        }

        return tmpPackageUISlot.IsChecked();
    }

    public void SetSlotChecked(List<int> CheckedSlots)
    {
        // Every slot is reset first, so the list replaces the current checks instead of adding to
        // them. Positions out of range are skipped, and repeated positions just check the same
        // slot again.
        foreach (cUIPackageSlot var in m_Slots)
        {
            var.SetChecked(false);
        }

        int CheckCount = GetShowCount();

        foreach (int var in CheckedSlots)
        {
            if (var < 0 || var >= CheckCount)
            {
                continue;
            }

            cUIPackageSlot tmpPackageUISlot = m_Slots[var] as cUIPackageSlot;

            if (tmpPackageUISlot == null)
            {
                continue;
            }

            tmpPackageUISlot.SetChecked(true);
        }
    }

    public List<int> GetCheckedSlots()
    {
        List<int> CheckedSlots = new List<int>();

        foreach (cUIPackageSlot var in m_Slots)
        {
            // Hidden slots are skipped even if they are still checked, so only shown slots are
            // reported, in m_Slots order.
            if (var.IsVisible() == false)
            {
                continue;
            }

            if( var.IsChecked() )
            {
                CheckedSlots.Add(var.GetSlotPos());
            }
        }

        return CheckedSlots;
    }

    public void SetCheckBoxFull(bool bValue)
    {
        foreach (cUIPackageSlot var in m_Slots)
        {
            if (var.IsVisible() == false)
            {
                continue;
            }

            // With bValue true, every visible unchecked slot shows the disable sprite; checked
            // slots never show it.
            if (var.IsChecked())
            {
                var.SetDisableSpriteVisible(false);
            }
            else
            {
                var.SetDisableSpriteVisible(bValue);
            }
        }
    }

    public void SetNewUI(bool bValue)
    {
        m_bNewUI = bValue;
    }

    public void ShowName(bool bValue)
    {
        m_bShowName = bValue;
    }
    public void ShowBackground(bool bValue)
    {
        m_bShowBackground = bValue;
    }

    public void SetCloneOnlyIcon(bool bValue)
    {
        m_bCloneOnlyIcon = bValue;
    }

    public void SetGameDataSortRule(I_GameDataSortRule pGameDataSortRule)
    {
        m_GameDataSortRule = pGameDataSortRule;
    }

    public cUIPackageSlot GetPackageSlot(int SlotPos)
    {
        cUISlotBase pSlot = GetSlot(SlotPos);
        if (pSlot == null)
        {
            return null;
        }

        return pSlot as cUIPackageSlot;
    }

    public List<object> GetDynamicDatas()
    {
        return m_DynamicDatas;
    }

    public void SetAllDataNewFalse()
    {
        // Each stored entry is cast back to I_GameData, and null entries are skipped.
        foreach (I_GameData var in m_DynamicDatas)
        {
            if (var == null)
            {
                continue;
            }

            var.CheckNewData();
        }
    }

    #region 設定事件
    public void SetGameDataOnSelectCB(GameDataOnSelectedCallBack pCB)
    {
        m_GameDataOnSelectCB = pCB;
    }
    public void SetPackageSlotOnClickCB(PackageSlotOnClickCallBack pCB)
    {
        if (pCB == null) { m_PackageSlotOnClickCB = null; }

        m_PackageSlotOnClickCB = pCB;
    }
    public void SetPackageSlotOnLongPressCB(PackageSlotOnLongPressCallBack pCB)
    {
        if (pCB == null) { m_PackageSlotOnLongPressCB = null; }

        m_PackageSlotOnLongPressCB = pCB;
    }
    public void SetFunBtnOnClickCB(FunBtnOnClickCallBack pCB)
    {
        m_FunBtnOnClickCB = pCB;
    }
    public void SetDefaultDatasSelectCB(DefaultDatasSelectCallBack pCB)
    {
        m_DefaultDatasSelectCB = pCB;
    }
    #endregion

    #region 事件
    void OnPackageSlot_Click(NGUIElement Element, object UserData)
    {
        // The click that ends a long press or a drag is dropped here and the flag is cleared, so
        // the next plain click goes through.
        if (m_bLoingPressExecute)
        {
            m_bLoingPressExecute = false;
            return;
        }

        if (m_PackageSlotOnClickCB == null)
        {
            return;
        }

        // The long-press timer is disarmed here only when a click callback is set.
        m_LongPressTimer = -1;

        if (UserData == null)
        {
            Debug.LogWarning("OnPackageSlot_Click:UserData是null");
            return;
        }

        cUIPackageSlot slot = UserData as cUIPackageSlot;

        if (slot == null)
        {
            Debug.LogWarning("OnPackageSlot_Click:UserData無法轉換成cUIPackageSlot");
            return;
        }

        m_PackageSlotOnClickCB(slot);
    }
    void OnPackageSlot_PressDown(NGUIElement Element, object UserData)
    {
        if (m_PackageSlotOnLongPressCB == null)
        {
            return;
        }

        // The timer is armed only when a long-press callback exists; otherwise presses are not
        // tracked at all.
        m_LongPressTimer = 0.0f;
        m_bLoingPressExecute = false;
        m_DragPanelLocalPos = GetDraggPanelLocalPos();

        m_LongPressSlot = UserData as cUIPackageSlot;

        if (m_LongPressSlot == null)
        {
            Debug.LogWarning("OnPackageSlot_PressDown:UserData無法轉換成cUIPackageSlot");
            return;
        }
    }

    void OnPackageSlot_PressUp(NGUIElement Element, object UserData)
    {
        cUIPackageSlot pPackageSlot = (cUIPackageSlot)UserData;

        m_LongPressTimer = -1;
        m_LongPressSlot = null;

        // Once there are as many slots as data entries, there is nothing left to add.
        int currItems = m_Slots.Count;

        //斷開動態判斷條件,因為已經判斷過了
        if (currItems >= m_DynamicDatas.Count)
        {
            return;
        }

        int testPos = pPackageSlot.GetSlotPos();
        int CurrentSlotCount = testPos ;

        //每一行多少Slot
        int MaxPerLine = m_Grid.GetMaxPerLine();

        int CurrentLine = 1;

        //如果得到的MaxPerLine 為 0, 代表有問題會除以0的錯誤, 
        //因為延後TestPos ,
        if (MaxPerLine > 0)
        {
            //已使用行數。(判斷到多一行就表示 ,目前在第幾行。return currentLine
            CurrentLine = testPos / MaxPerLine;
            
            int m_Remainder = testPos % MaxPerLine;
            
            //除到餘數為多行代新己的行數
            if (m_Remainder > 0)
            {
                CurrentLine += 1;
            }

            //尚未滿行的Slot當作滿行格子來判斷
            CurrentSlotCount = CurrentLine * MaxPerLine;
        }

        // Kept at least 1 so the threshold stays positive when MaxPerLine is 0. Example: with 20
        // slots, CurrentSlotCount 12 and 4 per row, a reload happens when m_DynamicUpdateNeedCount
        // is 2 or more, since 20 - 12 = 8 <= 2 * 4.
        int MinSlot = Mathf.Max(1, MaxPerLine);

        //設定判斷條件
        if(currItems - CurrentSlotCount <= m_DynamicUpdateNeedCount * MinSlot)
        {
            m_bDynamicAddSlot = true;
        }

        //條件判斷, 並設定跟新
        if (m_bDynamicAddSlot)
        {
            // Clearing auto-select makes ShowDataComplete skip SelectDefaultSlot during this
            // reload; ShowData receives the whole stored list again.
            m_bAutoSelectSlot = false;
            ShowData(m_DynamicDatas, false, false);
            m_bDynamicAddSlot = false;

            // Called after each reload so the owner can react to the new slots.
            if (m_DefaultDatasSelectCB != null)
            {
                m_DefaultDatasSelectCB();
            }
        }
    }

    void OnFunBtn_Click(NGUIElement Element, object UserData)
    {
        // Works like OnPackageSlot_Click but has no long-press check.
        if (m_FunBtnOnClickCB == null)
        {
            return;
        }

        if (UserData == null)
        {
            Debug.LogWarning("OnPackageSlot_Click:UserData是null");
            return;
        }

        cUIPackageSlot slot = UserData as cUIPackageSlot;

        if (slot == null)
        {
            Debug.LogWarning("OnPackageSlot_Click:UserData無法轉換成cUIPackageSlot");
            return;
        }

        m_FunBtnOnClickCB(slot);
    }
    #endregion
}
