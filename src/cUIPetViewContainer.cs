/*
 * Scrollable grid of pet slots built on cUISlotContainerBase. InitSlotContainer names the drag
 * panel, grid and slot template. The base class then calls CreateSlot for each slot and
 * SetSlotData for each entry when ShowData runs. Two optional callbacks are kept: one runs after
 * FocusOnSlot with the focused slot's position and data, and one runs on a slot click and receives
 * the slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class cUIPetViewContainer : cUISlotContainerBase
{
	GameDataOnSelectedCallBack					m_GameDataOnSelectCB;
    PetViewPackageSlotOnClickCallBack           m_PackageSlotOnClickCB;

	public cUIPetViewContainer()
	{	
	}
	
	public void InitSlotContainer (GameObject BaseGUI)
	{	
		CreateSlotContainerParam Param = new CreateSlotContainerParam();
		Param.DraggPanelName = "PetViewPackage(ClippedView)";
		Param.GridName       = "PackageViewGrid";
		Param.SlotName       = "PackageViewSlot";
		InitSlotContainerBase(BaseGUI, Param);
	}

    protected override cUISlotBase CreateSlot(GameObject NewSlotGameObject, int SlotPos)
    {
        cUIPetViewPackageSlot Slot      = new cUIPetViewPackageSlot();
        Slot.Init(NewSlotGameObject, SlotPos);
        // Every slot's click goes through OnPackageSlot_Click, which forwards to the callback only
        // when one is set.
        Slot.Button.OnClickCallBack     = OnPackageSlot_Click;
        return (Slot);
    }

	public void Release()
	{	
		base.Release ();
	}

    public void SetAllSelectedFrameVisible(bool bValue)
    {
        foreach (cUIPetViewPackageSlot Slot in m_Slots)
        {
            Slot.SetSelectedFrameVisible(bValue);
        }
    }

    public void SetSlotSelectedFrameVisible(int SlotPos)
    {
        // An index outside m_Slots throws; a slot of another type becomes null through `as`, and
        // nothing changes.
        cUIPetViewPackageSlot Slot = m_Slots[SlotPos] as cUIPetViewPackageSlot;
        if (Slot == null)
        {
            return;
        }
        // All frames are hidden first, so after this call only the chosen slot shows its frame.
        SetAllSelectedFrameVisible(false);
        Slot.SetSelectedFrameVisible(true);
    }

    /// <summary>
    /// 顯示和所要顯示的資料數量相同大小的Slot
    /// </summary>
    public void ShowGameList(List<I_GameData> GameDatas, bool bFullSlot = true)
    {
        // The items are copied into a List<object> because ShowData takes objects and a List of a
        // derived type cannot be passed as one.
        List<object> ObjectDatas = new List<object>();
        foreach (I_GameData TempGameData in GameDatas)
        {
            ObjectDatas.Add(TempGameData);
        }

        ShowData(ObjectDatas, bFullSlot, true);
    }

    public void ShowGameListT<T>(List<T> GameDatas, bool bFullSlot = true) where T : I_GameData
    {
        List<object> ObjectDatas = new List<object>();
        foreach (T TempGameData in GameDatas)
        {
            ObjectDatas.Add(TempGameData);
        }

        ShowData(ObjectDatas, bFullSlot, true);
    }

	protected override void SetSlotData(cUISlotBase pSlot, object pData)
	{
		if (pSlot == null)
		{
			Debug.LogWarning ("cUISelectBoxContainer.SetSlotData:父類別傳過來的Slot是空的");
			return ;
		}
		cUIPetViewPackageSlot TempSlot = pSlot as cUIPetViewPackageSlot;
		if (TempSlot == null)
		{
			Debug.LogWarning ("SetSlotData:父類別傳過來的Slot型別錯誤");
			return ;
		}

        I_GameData GameData = null;

        if (pData != null)
        {
            // Data that is not an I_GameData becomes null, so the slot is shown as empty.
            GameData = pData as I_GameData;
        }

        TempSlot.SetGameData(GameData);
	}

	protected override void ShowDataComplete()
    {
	}

	/// <summary>
	/// 使得指定的Slot在视图的中央
	/// </summary>
    public override void FocusOnSlot(int SlotPos, bool bSyncDraggPanel)
    {
        base.FocusOnSlot(SlotPos, bSyncDraggPanel);

        if (m_GameDataOnSelectCB != null)
        {
            // m_NowSelectSlot is set by the base FocusOnSlot call above, so the callback gets the
            // slot that was just focused.
            cUIPetViewPackageSlot TempSlot = m_NowSelectSlot as cUIPetViewPackageSlot;
            m_GameDataOnSelectCB(TempSlot.GetSlotPos(), TempSlot.GetGameData());
        }
    }

	public void SetGameDataOnSelectCB(GameDataOnSelectedCallBack pCB)
	{
        m_GameDataOnSelectCB    = pCB;
	}

    public void SetPackageSlotOnClickCB(PetViewPackageSlotOnClickCallBack pCB)
    {
        if (pCB == null)
        {
            // A null callback clears the handler, and slot clicks are then ignored.
            m_PackageSlotOnClickCB = null;
        }
        else
        {
            m_PackageSlotOnClickCB = pCB;
        }
    }

    void OnPackageSlot_Click(NGUIElement Element, object UserData)
    {
        if (m_PackageSlotOnClickCB == null)
        {
            return;
        }

        if (UserData == null)
        {
            Debug.LogWarning("OnPackageSlot_Click:UserData是null");
            return;
        }

        // The slot puts itself in its button's UserData during Init, so the clicked slot comes
        // back here.
        cUIPetViewPackageSlot Slot = UserData as cUIPetViewPackageSlot;

        if (Slot == null)
        {
            Debug.LogWarning("OnPackageSlot_Click:UserData無法轉換成cUIPackageSlot");
            return;
        }

        m_PackageSlotOnClickCB(Slot);
    }
}
