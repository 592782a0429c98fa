/*
 * Generic slot list that fills a base slot container with I_GameData items. InitContainer packs
 * the panel, grid and slot names into a parameter object for the base setup, which asks CreateSlot
 * for a new SLOT per slot object. The ShowGameList methods box items into a list of objects for
 * ShowData, and each item comes back through SetSlotData to be cast and handed to its slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class T_UISlotContainer<SLOT> : cUISlotContainerBase
        where SLOT : cUISlotBase, new()
{
    public T_UISlotContainer()
    {
    }


    public void InitContainer(GameObject BaseGUI, string DraggPlaneName, string GridName, string SlotName, int DefaultSlotSize = 3)
    {
        CreateSlotContainerParam Param = new CreateSlotContainerParam();
        Param.DraggPanelName = DraggPlaneName;
        Param.GridName = GridName;
        Param.SlotName = SlotName;
        Param.DefaultSlotSize = DefaultSlotSize;

        InitSlotContainerBase(BaseGUI, Param);
    }

    protected override cUISlotBase CreateSlot(GameObject NewSlotGameObject, int SlotPos)
    {
        SLOT NewSlot = new SLOT();                      //產生格子
        NewSlot.Init(NewSlotGameObject, SlotPos);       //初始化格子
        return NewSlot;
    }



    public void Release()
    {
        base.Release();
    }

    public void ShowGameList(List<I_GameData> GameDatas, bool bFullSlot = true)
    {
        List<object> Datas = new List<object>();
        foreach (I_GameData item in GameDatas)
        {
            Datas.Add(item);
        }
        this.ShowData(Datas, bFullSlot, true);
    }

    /// <summary>
    /// Takes a List&lt;T&gt; of any I_GameData type, which cannot be passed as
    /// List&lt;I_GameData&gt; because generic lists are not covariant.
    /// </summary>
    public void ShowGameListT<T>(List<T> GameDatas, bool bFullSlot = true) where T : I_GameData
    {
        List<object> Datas = new List<object>();
        foreach (T item in GameDatas)
        {
            Datas.Add(item);
        }
        this.ShowData(Datas, bFullSlot, true);
    }

    protected override void SetSlotData(cUISlotBase pSlot, object pData)
    {
        if (pSlot == null)
        {
            Debug.LogWarning("cUISelectBoxContainer.SetSlotData:父類別傳過來的Slot是空的");
            return;
        }

        SLOT pTempSlot = pSlot as SLOT;
        if (pTempSlot == null)
        {
            Debug.LogWarning("SetSlotData:父類別傳過來的Slot型別錯誤");
            return;
        }

        // Data that is null or is not an I_GameData reaches the slot as null.
        I_GameData pGameData = null;
        if (pData != null)
        {
            pGameData = pData as I_GameData;
        }

        pTempSlot.SetGameData(pGameData);
    }

    protected override void ShowDataComplete()
    {
    }

    /// <summary>
    /// Returns null for an index outside the slot list or for a slot that is not a SLOT.
    /// </summary>
    public SLOT GetSlot(int Index)
    {
        if (Index < 0 || Index >= m_Slots.Count)
        {
            return null;
        }

        return m_Slots[Index] as SLOT;
    }
}
