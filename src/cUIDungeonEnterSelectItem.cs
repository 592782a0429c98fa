/*
 * Runs a two-slot checkbox panel that lets the player pick which of two fixed items to use when
 * entering a dungeon. Init must run first, because it reads the two reference positions that
 * InitPackageSlot later uses to place the slots. RefreshUI fills each slot with a client-side item
 * that carries the player's current count. A click toggles a slot and copies both checked states
 * into the enable flags, which the next RefreshUI reapplies. GetCheckedItemID gathers the IDs of
 * the checked slots into one shared list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework;

public class cUIDungeonEnterSelectItem
{
	private const int DUNGEON_ITEM_ID_1 = 1002019;
	private const int DUNGEON_ITEM_ID_2 = 1002020;

    private Vector3 m_RefPos_Item1;
    private Vector3 m_RefPos_Item2;
    private cUIPackageSlot m_PackageSlot1;
    private cUIPackageSlot m_PackageSlot2;
    private GameObject  m_BaseGUI  = null;

    private S_ItemData m_pItemData1 = null;
    private S_ItemData m_pItemData2 = null;

    private bool m_bItemEnable1 = true;
    private bool m_bItemEnable2 = true;
    private List<int> m_NowSelectItems = new List<int>();

    public cUIDungeonEnterSelectItem()
    {
    }

    public void Init(GameObject BaseGUI)
    {
        m_BaseGUI = BaseGUI;
        NGUICustomTools.SetLabel(BaseGUI, "UserItemLab", (int)Prototype.StringTable.ID.StrID_iPackage_CheckBoxItem);

        GameObject pRefObject = NGUICustomTools.GetGameObject(BaseGUI, "UserItemIconRefPos", true);        
        m_RefPos_Item1 = pRefObject.transform.localPosition;
        // The marker objects are destroyed once their positions are read, so Init cannot be
        // repeated on the same GUI.
        UnityEngine.Object.DestroyImmediate(pRefObject);

        pRefObject = NGUICustomTools.GetGameObject(BaseGUI, "UserItemIconRefPos2", true);        
        m_RefPos_Item2 = pRefObject.transform.localPosition;
        UnityEngine.Object.DestroyImmediate(pRefObject);
        
    }

    public void Release()
    {
    }

    public void InitPackageSlot(GameObject pGameObject)
    {
        // The clone is taken before the template is set up, so the second slot starts from the
        // untouched object while the first slot reuses the passed object itself.
        GameObject pSlotObjC = UnityEngine.Object.Instantiate(pGameObject) as GameObject;
        m_PackageSlot1 = new cUIPackageSlot();
        InitPackageSlot(pGameObject, m_PackageSlot1, m_RefPos_Item1);

        m_PackageSlot2 = new cUIPackageSlot();
        InitPackageSlot(pSlotObjC, m_PackageSlot2, m_RefPos_Item2);        
    }

    public void InitPackageSlot(GameObject pGameObject, cUIPackageSlot pPackageSlot, Vector3 RefPos)
    {
        pPackageSlot.Init(pGameObject, -1);
        pPackageSlot.ShowBackground(false);
        pPackageSlot.Button.OnClickCallBack = OnSlot_Click;
        // Each slot stores itself as its button's user data so OnSlot_Click knows which slot was
        // clicked.
        pPackageSlot.Button.SetUserData(pPackageSlot);

        BoxCollider pBoxCollider = pGameObject.GetComponent<BoxCollider>();
        if (pBoxCollider == null)
        {
            Debug.LogWarning("InitPackageSlot:無法取得BoxCollider");
        }
        else
        {
            Vector3 pBoxSize = pBoxCollider.size;
            // Only the x extent changes, to 130; y and z keep their existing size.
            pBoxSize.x = 130;
            pBoxCollider.size = pBoxSize;
        }
        NGUICustomTools.AddGameObject(m_BaseGUI, pGameObject, RefPos);

    }

    public void RefreshUI()
    {
        ShowBuffItem(DUNGEON_ITEM_ID_1, ref m_pItemData1, m_PackageSlot1, m_bItemEnable1);
        ShowBuffItem(DUNGEON_ITEM_ID_2, ref m_pItemData2, m_PackageSlot2, m_bItemEnable2);
    }

    private void ShowBuffItem(int ItemID, ref S_ItemData pItemData, cUIPackageSlot pPackageSlot, bool bChecked)
    {
        // The placeholder item is created once and kept through the ref parameter, so later
        // refreshes only update its count.
        if (pItemData == null)
        {
            //創造一個假的道具
            pItemData = new S_ItemData(ItemID);
            pItemData.bClientData = true;             
        }
        pItemData.iCount = Project1App.RoleSys().GetItemBodyCount_ByDBFID(ItemID);
        pPackageSlot.SetGameData(pItemData);
        pPackageSlot.ShowNameVisible(false);
        // With a count of 0 the checkbox is hidden, but the checked state below is still applied.
        pPackageSlot.ShowCheckBox(pItemData.iCount > 0);
        pPackageSlot.SetChecked(bChecked);
    }

    public List<int> GetCheckedItemID()
    {
        // The same list instance is cleared and refilled on every call, so a list returned earlier
        // changes too.
        m_NowSelectItems.Clear();
        GetItemID(m_PackageSlot1);
        GetItemID(m_PackageSlot2);
        // Syncs the enable flags so the next RefreshUI keeps the current checks.
        GetCheckBoxState();        
        return m_NowSelectItems;
    }

    private void GetItemID(cUIPackageSlot pPackageSlot)
    {
        if (pPackageSlot.IsChecked() == false)
        {
            return;
        }
        
        S_ItemData pItemData = pPackageSlot.GetGameData<S_ItemData>(); 
        if (pItemData == null)
        {
            Debug.LogWarning("GetItemID:不是S_ItemData");
            return;
        }
        // An ID of zero or below is skipped even when its slot is checked.
        if (pItemData.iItemDBFID> 0)
        {
            m_NowSelectItems.Add(pItemData.iItemDBFID);   
        }
    }

    void OnSlot_Click(NGUIElement Element, object UserData)
    {
        cUIPackageSlot pSlot = UserData as cUIPackageSlot;
        // UserData is the slot registered in InitPackageSlot, and the new state is flipped before
        // the flags are synced.
        pSlot.SetChecked(!pSlot.IsChecked());
        GetCheckBoxState();
    }

    private void GetCheckBoxState()
    {        
        m_bItemEnable1 = m_PackageSlot1.IsChecked();
        m_bItemEnable2 = m_PackageSlot2.IsChecked();
    }
}
