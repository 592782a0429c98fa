/*
 * Fills a scrolling list with the entries of the pet board menu and sends clicks to the matching
 * screens. InitSlotContainer names the panel, grid and slot template for cUISlotContainerBase.
 * CreateSlot builds a cUIPetBoardSlot for each slot and attaches the click handler. ShowPetBoard
 * passes four boxed integer ids to ShowData, and SetSlotData unboxes each one and hands it to the
 * slot's SetInfo, which also stores it as the button's user data. OnPetBoardBtn_Click reads that
 * id back to choose the screen to open.
 */
using System.Collections.Generic;
using UnityEngine;



public class cUIPetBoardContainer : cUISlotContainerBase
{
    public cUIPetBoardContainer()
    {
        
    }

    public void InitSlotContainer(GameObject BaseGUI)
    {
        CreateSlotContainerParam InitParam = new CreateSlotContainerParam();
        InitParam.DraggPanelName = "PetBoardViewPlane(ClippedView)";
        InitParam.GridName = "PetBoardViewGrid";
        InitParam.SlotName = "PetBoardViewSlot";

        InitSlotContainerBase(BaseGUI, InitParam);
    }
    protected override cUISlotBase CreateSlot(GameObject NewSlotGameObject, int SlotPos)
    {
        cUIPetBoardSlot MyItemInfoSlot = new cUIPetBoardSlot();
        MyItemInfoSlot.Init(NewSlotGameObject, SlotPos);


        // The user data read in OnPetBoardBtn_Click is set later by cUIPetBoardSlot.SetInfo.
        MyItemInfoSlot.Button.OnClickCallBack = OnPetBoardBtn_Click;
        MyItemInfoSlot.Button.SetClickSound("sound003");
        return MyItemInfoSlot;
    }

    public void Release()
    {
        base.Release();
    }

    /// <summary>
    /// 顯示選單選項： 圖鑑，寵物列表，主角布告欄
    /// </summary>
    public void ShowPetBoard()
    {
        // The list order sets the entry order: hero entries 1 and 2, then the pet board entry 0,
        // then the pet book entry -1. Each value is a boxed int, which SetSlotData casts back.
        List<object> ShowDatas = new List<object>();
        
        ShowDatas.Add(1);
        ShowDatas.Add(2);
        ShowDatas.Add(0);
        ShowDatas.Add(-1);
        ShowData(ShowDatas);
    }

    protected override void SetSlotData(cUISlotBase pSlot, object pData)
    {
        if (pSlot == null)
        {
            Debug.LogWarning("cUIBoardViewContainer.SetSlotData:父類別傳過來的Slot是空的");
            return;
        }

        cUIPetBoardSlot pMySlot = pSlot as cUIPetBoardSlot;
        if (pMySlot == null)
        {
            Debug.LogWarning("cUIBoardViewContainer.SetSlotData:父類別傳過來的Slot型別錯誤");
            return;
        }

        // The unboxing cast needs a boxed int exactly; any other data type throws
        // InvalidCastException.
        int HeroID = (int)(pData);

        pMySlot.SetInfo(HeroID);
       
    }

    protected override void ShowDataComplete()
    {
    }

    #region CB
    private void OnPetBoardBtn_Click(NGUIElement Element, object UserData)
    {
        int HeroID = (int)(UserData);
        switch (HeroID)
        {
            case -1:    //寵物圖鑑
                UI_PetBook.Instance.SetShowPetBook();
                break;
            case 0:     //寵物布告欄
                // If the pet package screen is already initialized it opens at once. Otherwise a
                // wait indicator is shown and the same callback runs after a 0.01 second delay
                // through StartCoroutineForCommon. The callback hides the indicator on both paths.
                if (UI_PetPackage.Instance.IsInitialize() == true)
                {
                    CB_PetBoardBtn_Click( new List<object>());
                }
                else
                {
                    UI_WaitRespone.Instance.Show();
                    Project1App.instance.StartCoroutineForCommon(CB_PetBoardBtn_Click, new List<object>(), 0.01f);
                }
                break;
            case 1: //可赫的寵物
            case 2:
                UI_PetView.Instance.SetFadeInType_NextPage();
                UI_PetView.Instance.SetShowPet(HeroID, null, ENUM_Function.PetBoard, false);
                break;
            default:
                Debug.LogWarning("OnPetBoardBtn_Click:並未針對HeroID[" + HeroID + "]設計開啟對應的界面");
                break;

        }
    }

    private void CB_PetBoardBtn_Click(List<object> parms)
    {   
        
        UI_PetPackage.Instance.SetShowPetPackage(ENUM_Function.PetBoard);
        UI_WaitRespone.Instance.Hide();
    }
    #endregion
}
