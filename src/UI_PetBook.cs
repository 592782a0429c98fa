/*
 * Drives the pet collection book screen through one lazily created instance. Initialize runs once:
 * it binds a slot container to the book grid, then removes the tag template, since this book lists
 * every group with no filter. ShowBook gathers all pet book groups and lets the base class pick
 * out the entries for the requested page. It then fills the slots and refreshes the lotto button.
 * A reward claim is checked locally against its gift box template before the wait screen is shown
 * and the request is sent.
 */
using System;
using System.Collections.Generic;
using GameFramework;

public class UI_PetBook : UI_IBook
{
    //實體
    private static UI_PetBook _instance = null;
    /// <summary>
    /// Created on first access; the private constructor keeps other code from making a second
    /// instance.
    /// </summary>
    public static UI_PetBook Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PetBook();
            }
            return _instance;
        }
    }
    //=============================================================================
    private T_UISlotContainer<cUIPetBookSlot> m_PetContainer = new T_UISlotContainer<cUIPetBookSlot>();
    //=============================================================================
    private UI_PetBook()
    {
    }
    //=============================================================================
    //=============================================================================
    public override void Initialize()
    {
        // Returns early so repeated calls neither bind the container again nor look for a tag
        // template that was already destroyed.
        if (IsInitialize() == true)
        {
            return;
        }
        base.Initialize();

        m_PetContainer.InitContainer(m_BaseGUI, "BookInfoPlane", "BookSlotGrid", "BookSlot", 3);

        InitTag();
    }
    private void InitTag()
    {
        // Removes the tag template without cloning it, so no tags appear on this book.
        UnityEngine.GameObject TagSlot = NGUICustomTools.GetGameObject(m_BaseGUI, "TagSlot", true);
        UnityEngine.Object.Destroy(TagSlot);        
    }
    //=============================================================================
    public override void ReleaseUI()
    {
        base.ReleaseUI();
        //清除掉所有的Slot
        m_PetContainer.Release();
    }
    //=============================================================================
    //=============================================================================
    public override void Show()
    {
        base.Show();
        m_TitleLab.Text = GameDataDB.StrID(920);
    }
    //=============================================================================
    //=============================================================================
    public override bool OnDeviceReturnBtnPress()
    {
        // Hands control back to the function bar and pet board; returning true reports the press
        // as handled.
        UI_FunctionBar.Instance.Show();
        UI_PetBoard.Instance.Show_ForReturn();
        return true;
    }
    //=============================================================================
    public void SetShowPetBook()
    {        
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }
    //=============================================================================
    public override void ShowBook(int PageNo)
    {        
        m_NowPage = PageNo;

        List<S_BookGroup> GetList = new List<S_BookGroup>();
        // Collects every group without filtering; GetShowData then selects the entries for PageNo.
        S_PetBook_Tmp.GetAllGroupInfo(GetList);

        List<S_BookData> GetShowList = GetShowData(GetList, PageNo);
        m_PetContainer.ShowGameListT(GetShowList, true);


        ShowLottoBtn(UI_LottoMain.Instance.GetPetLottoCount_ByItemMallMoney(), "BoardBase_Icon49");
    }

    //=============================================================================

    //=============================================================================
    //這邊是收到要拿取寵物圖鑑獎勵
    public void GetPetBookReward(int GroupID, int GiftBoxID)
    {
        //取得GiftBox樣版
        S_GiftBox_Tmp GetTmp = GameDataDB.GiftBoxDB.GetData(GiftBoxID);
        // A missing template is logged and the claim is dropped without reaching the server.
        if (GetTmp == null)
        {
            UnityEngine.Debug.LogWarning("GetPetBookReward:無法取得獎勵指定的禮包[" + GiftBoxID + "]的樣版");
            return;
        }
        //然後判斷是否可領取
        Boolean IsCanReward = GetTmp.GiftBoxNeedSize_ForReward(1);
        // When this check fails nothing is shown or sent; only the group ID goes to the server,
        // and the gift box ID serves just this local check.
        if(IsCanReward == false)
        {
            return;
        }
        UI_WaitRespone.Instance.Show();
        JsonSlot_Quest.GetPetBookReward(GroupID);        
    }
    //=============================================================================

}
