/*
 * Drives the stone collection book, which filters groups by quality through a row of tag check
 * boxes. Initialize binds the slot container and builds one tag per quality from a template. The
 * selected quality lives in m_emQuality and is shared by ShowBook, ShowStoneBook and the tag
 * callback. Paging therefore keeps the current tag, while a tag change resets to page 0. A reward
 * claim is checked locally against its gift box template before the wait screen is shown and the
 * request is sent.
 */
using System;
using System.Collections.Generic;
using GameFramework;

public class UI_StoneBook : UI_IBook
{
    /// <summary>
    /// Quality whose groups are shown; it holds the enum's default value until ShowStoneBook sets
    /// it, and InitTag checks the matching tag.
    /// </summary>
    private ENUM_Quality m_emQuality;
    //實體
    private static UI_StoneBook _instance = null;
    public static UI_StoneBook Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_StoneBook();
            }
            return _instance;
        }
    }
    //=============================================================================
    private T_UISlotContainer<cUIStoneBookSlot> m_StoneContainer = new T_UISlotContainer<cUIStoneBookSlot>();
    //=============================================================================
    private UI_StoneBook()
    {        
    }
    //=============================================================================
    public override void Initialize()
    {
        // Guard keeps the tags from being built a second time on repeated calls.
        if (IsInitialize() == true)
        {
            return;
        }
        base.Initialize();

        m_StoneContainer.InitContainer(m_BaseGUI, "BookInfoPlane", "BookSlotGrid", "BookSlot", 3);

        //塞入Tag
        InitTag();
    }
    private void InitTag()
    {
        UnityEngine.GameObject TagSlot = NGUICustomTools.GetGameObject(m_BaseGUI, "TagSlot", true);

        NGUIGrid m_TagGrid = NGUICustomTools.GetChild<NGUIGrid>(m_BaseGUI, "TagGrid");


		// Makes one tag per quality, from Normal up to the value whose integer is 4; each tag
		// carries its quality as user data for OnTagBtn_Change.
		for (ENUM_Quality emQuality = ENUM_Quality.Normal; (int)emQuality <= 4; emQuality++)
        {
            UnityEngine.GameObject GetNewObj = UnityEngine.Object.Instantiate(TagSlot) as UnityEngine.GameObject;
            NGUICustomTools.AddGameObject(m_TagGrid.GetGameObject(), GetNewObj, UnityEngine.Vector3.zero);

            NGUICheckBox GetBox = NGUICustomTools.GetChild<NGUICheckBox>(GetNewObj);
            GetBox.SetUserData(emQuality);
            GetBox.OnStateChangeCallBack = new NGUIEventCallBack(this.OnTagBtn_Change);
            // Only the tag matching the current quality starts checked.
            if (emQuality == m_emQuality)
            {
                GetBox.SetChecked(true);
            }
            else
            {
                GetBox.SetChecked(false);
            }

            NGUIButton GetUggBtn = NGUICustomTools.GetChild<NGUIButton>(GetNewObj);
            GetUggBtn.SetClickSound("sound002");

			NGUISprite GetImageSprite = NGUICustomTools.GetChild<NGUISprite>(GetNewObj, "StartIcon");
			// The star sprite index is the quality's integer plus one, so a quality with integer
			// value 2 shows StoneLotto_Star3.
			GetImageSprite.SetSpriteName(string.Format("StoneLotto_Star{0}", (int)emQuality + 1));
        }
        // The template is destroyed immediately rather than at frame end, so it is already gone
        // when the grid repositions its children.
        UnityEngine.Object.DestroyImmediate(TagSlot);


        m_TagGrid.Reposition();
    }
    //=============================================================================
    public override void ReleaseUI()
    {
        base.ReleaseUI();
        //清除掉所有的Slot
        m_StoneContainer.Release();
    }
    //=============================================================================





    //=============================================================================
    public override void Show()
    {
        base.Show();
        m_TitleLab.Text = GameDataDB.StrID(398);
    }
    //=============================================================================


    //=============================================================================
    public override bool OnDeviceReturnBtnPress()
    {
        UI_FunctionBar.Instance.Show();
        // Returns to the stone main screen and function bar; true marks the press as handled.
        UI_StoneMain.Instance.Show_ForReturn();
        return true;
    }
    //=============================================================================
    public void SetShowStoneBook()
    {        
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }
    //=============================================================================
    public override void ShowBook(int PageNo)
    {
		// Reuses the stored quality so paging stays within the selected tag.
		ShowStoneBook(m_emQuality, PageNo);        
    }
    //=============================================================================
    private void ShowStoneBook(ENUM_Quality emQuality, int PageNo)
    {
        m_emQuality = emQuality;
        m_NowPage = PageNo;

        List<S_WeaponCardBookGroup> GetList = new List<S_WeaponCardBookGroup>();
        // Only groups of the current quality are fetched; GetShowData then picks out the entries
        // for PageNo.
        S_WeaponCardBook_Tmp.GetGroupInfo_ByQuality(m_emQuality, GetList);

        List<S_BookData> GetShowList = GetShowData(GetList, PageNo);
        m_StoneContainer.ShowGameListT(GetShowList, true);

        ShowLottoBtn(UI_LottoMain.Instance.GetStoneLottoCount_ByItemMallMoney(), "BoardBase_Icon14");
    }
    //=============================================================================


    //=============================================================================
    public void GetStoneBookReward(int GroupID, int GiftBoxID)
    {
        //取得GiftBox樣版
        S_GiftBox_Tmp GetTmp = GameDataDB.GiftBoxDB.GetData(GiftBoxID);
        // A missing template is logged and the claim is dropped without a request.
        if (GetTmp == null)
        {
            UnityEngine.Debug.LogWarning("GetStoneBookReward:無法取得獎勵指定的禮包[" + GiftBoxID + "]的樣版");
            return;
        }
        //然後判斷是否可領取        
        Boolean IsCanReward = GetTmp.GiftBoxNeedSize_ForReward(1);
        // When this check fails nothing is shown or sent; the server request carries only the
        // group ID.
        if (IsCanReward == false)
        {
            return;
        }
        UI_WaitRespone.Instance.Show();
        JsonSlot_Quest.GetStoneBookReward(GroupID);
    }
    //=============================================================================


    //=============================================================================
    //tag切換
    private void OnTagBtn_Change(NGUIElement Element, object UserData)
    {
        // Unboxes the quality stored by InitTag; a change on the tag that is already selected is
        // ignored.
        ENUM_Quality GetQualityID = (ENUM_Quality)(int)UserData;
        if (GetQualityID == m_emQuality)
        {
            return;
        }

        NGUICheckBox GetBox = Element as NGUICheckBox;
        if (GetBox == null)
        {
            UnityEngine.Debug.LogWarning("OnTagBtn_Change:無法將Tag轉換為CheckBox");
            return;
        }

        Boolean GetBool = GetBox.IsChecked();
        // Only a tag becoming checked switches the quality, and the book then restarts at page 0.
        if (GetBool == true)
        {
            ShowStoneBook(GetQualityID, 0);
        }
    }
    //=============================================================================
}
