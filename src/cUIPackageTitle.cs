/*
 * Drives the title bar shown above package-style screens: it finds the title, navigation, sort,
 * weapon-filter and capacity widgets under a root object, and lets the owning screen switch each
 * one on. Init finds the widgets and hides them. Init_ByAutoClone first clones a template from
 * UI_PackageBase and then calls Init. The Prev and Next buttons become visible when a callback is
 * assigned. Clicking the sort or weapon button opens UI_SelectBox with the stored option list. The
 * choice comes back through CB_SelectOptoin or CB_WeaponOptoin, which relabel the button and
 * forward the choice to the callback the owner registered. Capacity labels read counts from
 * RoleSys and remember the last maximum so they can play a scale tween when it changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class cUIPackageTitle
{
    /// <summary>
    /// Root of the title UI; SetActive toggles it and ChangeParentGameObject re-parents it.
    /// </summary>
    private GameObject m_BaseGUI;
    /// <summary>
    /// Init overwrites this with the root's parent at the moment Init runs, so both init paths end
    /// with the object the title currently sits under.
    /// </summary>
    private GameObject m_ParentGameObject;
    private NGUILabel m_TitleLab;
    private NGUISprite m_TitleSprite;
    private NGUIButton m_PrevBtn;
    private NGUIButton m_NextBtn;
    private NGUIButton m_SortOptionBtn;
    private NGUIButton m_WeaponOptionBtn;

    private NGUIButton m_ItemPackage;
    private NGUIButton m_StonePackage;
    private NGUIButton m_PetPackage;
    private NGUIButton m_FriendPackage;
    private NGUIButton m_FriendApplyPackage;
    private NGUIButton m_RewardPackage;
    private NGUISprite m_BackgroundForButton;
    private List<cSelectOption> m_SortOptions;
    private List<cSelectOption> m_WeaponOptions;

    /// <summary>
    /// Local positions of the item and stone capacity labels as laid out in the prefab, captured in
    /// InitPackageSize; slot 1 is the item label's spot and slot 2 the stone label's.
    /// </summary>
    private Vector3 m_PackageSizePos1 = Vector3.zero;
    private Vector3 m_PackageSizePos2 = Vector3.zero;

    /// <summary>
    /// Optional hooks set by the owner: an extra sort-button click handler, the chosen sort option,
    /// and the chosen weapon type.
    /// </summary>
    private NGUIEventCallBack m_SortBtnClickCB = null;
    private SortChangeCallBack m_SortChangeCB = null;
    private WeaponTypeChangeCallBack m_pWeaponTypeChangeCB = null;

    /// <summary>
    /// AddWeaponOption marks the option with this type as the default, and GetShowWeaponType
    /// returns it.
    /// </summary>
    private ENUM_WeaponType m_emDefaultWeaponType = ENUM_WeaponType.LightBow;
    /// <summary>
    /// Last capacity maxima shown, kept so ShowDiffEffect fires only on change; starting at 0 means
    /// the first call with the effect on and a nonzero maximum plays the tween.
    /// </summary>
    private int m_NowMaxPetSize = 0;
    private int m_NowMaxItemSize = 0;
    private int m_NowMaxStoneSize = 0;
    public cUIPackageTitle()
    {
    }


    public void Init(GameObject BaseUI)
    {
        m_BaseGUI = BaseUI;

        // BaseUI must already have a parent; transform.parent would be null otherwise and reading
        // gameObject from it throws.
        m_ParentGameObject = BaseUI.transform.parent.gameObject;
        
               
        m_TitleLab = NGUICustomTools.GetChild<NGUILabel>(BaseUI, "TitleLab");
        m_TitleSprite = NGUICustomTools.GetChild<NGUISprite>(BaseUI, "TitleSprite");
        // Prev and Next start hidden; SetPreBtn_CB and SetNextBtn_CB show them once a callback is
        // given.
        m_PrevBtn = NGUICustomTools.SetButton(BaseUI, "BackBtn", null, null, 72);
        m_PrevBtn.SetVisible(false);

        m_NextBtn = NGUICustomTools.SetButton(BaseUI, "NextBtn", null, null, 93);
        m_NextBtn.SetVisible(false);
                
        // The object name "WeaonOptionBtn" on the weapon button below must match the prefab
        // exactly as written.
        m_SortOptionBtn = NGUICustomTools.SetButton_withIgnoreLock(BaseUI, "SortOptionBtn", OnSortBtn_Click);
        m_SortOptionBtn.SetVisible(false);
        m_WeaponOptionBtn = NGUICustomTools.SetButton_withIgnoreLock(BaseUI, "WeaonOptionBtn", OnWeaponBtn_Click);
        m_WeaponOptionBtn.SetVisible(false);
        m_BackgroundForButton = NGUICustomTools.GetChild<NGUISprite>(BaseUI, "BackgroundForButton");
        
        // Runs last, so the capacity labels are hidden and their positions recorded before any
        // Show call can move them.
        InitPackageSize(BaseUI);
    }

    /// <summary>
    /// True puts the title back under the stored parent; false lifts it one level higher, under
    /// that parent's own parent. Local position and scale are reset in both cases so no offset from
    /// the old parent carries over. It does nothing until Init or Init_ByAutoClone has stored a
    /// parent.
    /// </summary>
    public void ChangeParentGameObject(bool bOnUI)
    {
        if (m_ParentGameObject == null)
        {
            return;
        }

        if (bOnUI)
        {
            m_BaseGUI.transform.parent = m_ParentGameObject.transform;
            m_BaseGUI.transform.localPosition = Vector3.zero;
            m_BaseGUI.transform.localScale = Vector3.one;
        }
        else
        {
            m_BaseGUI.transform.parent = m_ParentGameObject.transform.parent;
            m_BaseGUI.transform.localPosition = Vector3.zero;
            m_BaseGUI.transform.localScale = Vector3.one;
        }
    }


    public void SetActive(bool isActive)
    {
        m_BaseGUI.SetActive(isActive);
    }


    #region Package相關
    private void InitPackageSize(GameObject BaseUI )
    {
        m_ItemPackage = NGUICustomTools.SetButton(BaseUI, "PackageSizeItem", OnItemPackageBtn_Click, null);
        m_ItemPackage.SetVisible(false);
        // Read before anything moves the labels, because ShowStonePackageSize later overwrites the
        // stone label's localPosition and these fields are then the only record of the layout.
        m_PackageSizePos1 = m_ItemPackage.GetGameObject().transform.localPosition;
        m_StonePackage = NGUICustomTools.SetButton(BaseUI, "PackageSizeStone", OnStonePackageBtn_Click, null);
        m_StonePackage.SetVisible(false);
        m_PackageSizePos2 = m_StonePackage.GetGameObject().transform.localPosition;
        m_PetPackage = NGUICustomTools.SetButton(BaseUI, "PackageSizePet", OnPetPackageBtn_Click, null);
        m_PetPackage.SetVisible(false);
        // The friend, friend-apply and reward labels get no click handler and only display counts.
        m_FriendPackage = NGUICustomTools.SetButton(BaseUI, "PackageSizeFriend", null, null);
        m_FriendPackage.SetVisible(false);
        m_FriendApplyPackage = NGUICustomTools.SetButton(BaseUI, "PackageSizeFriendApply", null, null);
        m_FriendApplyPackage.SetVisible(false);
        m_RewardPackage = NGUICustomTools.SetButton(BaseUI, "PackageSizeReward", null, null);
        m_RewardPackage.SetVisible(false);


    }
    #endregion


    /// <summary>
    /// 自動Clone容器，並且設定他上面的資料
    /// </summary>
    /// <param name="ParentGameObject"></param>
    public void Init_ByAutoClone(GameObject ParentGameObject, int TitleStrID=0)
    {

        this.m_ParentGameObject = ParentGameObject;
        // The clone comes from the template held by the UI_PackageBase singleton and is activated
        // right away, since the template may be inactive.
        GameObject BaseUI = UnityEngine.Object.Instantiate(UI_PackageBase.Instance.GetTitleGameObject()) as GameObject;

        BaseUI.SetActive(true);
        // The prefab's own local position is passed on, so the clone keeps the offset it had in
        // the template.
        Vector3 Pos = BaseUI.transform.localPosition;

        NGUICustomTools.AddGameObject(ParentGameObject, BaseUI, Pos);
        Init(BaseUI);

        // The default TitleStrID of 0, or any negative value, leaves the label with whatever text
        // the template carries.
        if (TitleStrID > 0)
        {
            SetTitle(GameDataDB.StrID(TitleStrID));
        }
    }

    /// <summary>
    /// //將按鈕等重置
    /// </summary>
    public void Reset()
    {
        // Clears the title, the sort state and the Next button and hides every capacity label; the
        // Prev button and the weapon selector are left as they are.
        m_TitleLab.Text = string.Empty;

        m_SortOptionBtn.SetVisible(false);
        m_SortChangeCB = null;
        m_SortOptions = null;

        m_NextBtn.SetVisible(false);

        //隱藏套組容量---------
        HideAllPackageSizeInfo();
    }

    /// <summary>
    /// 自動產生下拉選單的資料
    /// </summary>
    private void CreateWeaponOption()
    {
        // Builds the four weapon options, each filtering by one weapon type. The button label is
        // formatted from string 144 with the first option's name, which is LightBow, the default
        // type.
        m_WeaponOptions = new List<cSelectOption>();

        AddWeaponOption(ENUM_WeaponType.LightBow, 153, m_WeaponOptions);
        AddWeaponOption(ENUM_WeaponType.HeaveBow, 154, m_WeaponOptions);
        AddWeaponOption(ENUM_WeaponType.LightStaff, 155, m_WeaponOptions);
        AddWeaponOption(ENUM_WeaponType.HeaveStaff, 156, m_WeaponOptions);
        cSelectOption pSelectOption = m_WeaponOptions[0];
        m_WeaponOptionBtn.Text = string.Format(GameDataDB.StrID(144), pSelectOption.Name);
    }

    private void AddWeaponOption(ENUM_WeaponType emWeaponType, int NameStrID, List<cSelectOption> Options)
    {
        // Only the option whose type equals m_emDefaultWeaponType gets DefaultOption true, so with
        // four distinct types the list has exactly one default.
        cSelectOption Option = cSelectOption.Create(NameStrID, new SortRule_WeaponType(emWeaponType));
        
        if (emWeaponType == m_emDefaultWeaponType)
        {
            Option.DefaultOption = true;
        }
        else
        {
            Option.DefaultOption = false;
        }

        Options.Add(Option);
    }



    #region Publish功能
    public void SetTitle(String Title)
    {
        m_TitleLab.Text = Title;
    }

    public void SetTitleVisible(bool bValue)
    {
        m_TitleLab.SetVisible(bValue);
        m_TitleSprite.SetVisible(bValue);
    }

    public void SetPreBtn_Visible(bool bValue)
    {
        m_PrevBtn.SetVisible(bValue);
    }
    public void SetPreBtn_Enable(bool bValue)
    {
        m_PrevBtn.enabled = bValue;
    }

    /// <summary>
    /// Visibility follows the callback: passing null both clears the handler and hides the button.
    /// </summary>
    public void SetPreBtn_CB( NGUIEventCallBack pCB)
    {
        m_PrevBtn.OnClickCallBack = pCB;
        m_PrevBtn.SetVisible(pCB != null);
    }

    public void SetPreBtn_IgnoreLock()
    {
        m_PrevBtn.SetIgnoreLock(true);
    }

    public void SetPreBtn_Text(string Text)
    {
        m_PrevBtn.Text = Text;
    }
    /// <summary>
    /// Reports whether a callback is assigned, not the button's enabled flag or its visibility.
    /// </summary>
    public bool IsPreBtnEnable()
    {
        return (m_PrevBtn.OnClickCallBack != null);
    }
    
    /// <summary>
    /// Invokes the handler directly with a null element and null user data, so any handler reached
    /// this way must accept nulls.
    /// </summary>
    public void DoPreBtn()
    {
        if (m_PrevBtn.OnClickCallBack != null)
        {
            m_PrevBtn.OnClickCallBack(null, null);
        }
    }
    public void SetNextBtn_Visible(bool bValue)
    {
        m_NextBtn.SetVisible(bValue);
    }

    public void SetNextBtn_Enable(bool bValue)
    {
        m_NextBtn.SetEnabled(bValue);
    }

    public void SetNextBtn_CB(NGUIEventCallBack pCB)
    {
        m_NextBtn.OnClickCallBack = pCB;
        m_NextBtn.SetVisible(pCB != null);
    }

    public void SetNextBtn_Text(string Text)
    {
        m_NextBtn.Text = Text;
    }

    

    public void SetBackgroundForButton_Visible(bool bValue)
    {
       m_BackgroundForButton.SetVisible(bValue);
    }
    public void SetSortOptionBtnVisible(bool bValue)
    {
        m_SortOptionBtn.SetVisible(bValue);
    }


    /// <summary>
    /// Null or empty input hides the button and keeps the previous m_SortOptions. Otherwise the
    /// label becomes the first option flagged default; for [A, B(default), C(default)] it shows B,
    /// and with no default it is blank.
    /// </summary>
    public void SetSortOption(List<cSelectOption> SortOptions)
    {
        if (SortOptions == null || SortOptions.Count == 0)
        {           
            m_SortOptionBtn.SetVisible(false);
            return;
        }

        m_SortOptionBtn.SetVisible(true);
        m_SortOptions = SortOptions;
        
        foreach (cSelectOption pOption in SortOptions)
        {
            if (pOption.DefaultOption == true)
            {
                m_SortOptionBtn.Text = pOption.Name;
                return;
            }
        }
        m_SortOptionBtn.Text = string.Empty;
    }

    /// <summary>
    /// 設定武器排序的CB資料
    /// </summary>
    /// <param name="pCB"></param>
    public void SetWeaponOptionCB(WeaponTypeChangeCallBack pCB)
    {
        // The weapon option list is built once, on the first non-null callback, and later calls
        // reuse it so the last selection survives. A null callback hides the button.
        m_pWeaponTypeChangeCB = pCB;
        if (m_pWeaponTypeChangeCB != null && m_WeaponOptions == null)
        {
            CreateWeaponOption();
        }
        m_WeaponOptionBtn.SetVisible(m_pWeaponTypeChangeCB != null);
        
    }

    /// <summary>
    /// 取得目前那些UI要顯示武器的類型，讓UI可以決定要顯示哪些武器
    /// </summary>
    /// <returns></returns>
    public ENUM_WeaponType  GetShowWeaponType()
    {
        return m_emDefaultWeaponType;
    }

    public void SetSortChangeCB(SortChangeCallBack pCB)
    {
        m_SortChangeCB = pCB;
    }
    
    public void SetSortBtnClickCB(NGUIEventCallBack pCB)
    {
        m_SortBtnClickCB = pCB;
    }


    public void HideAllPackageSizeInfo()
    {
        m_ItemPackage.SetVisible(false);
        m_StonePackage.SetVisible(false);
        m_PetPackage.SetVisible(false);
        m_FriendPackage.SetVisible(false);
        m_FriendApplyPackage.SetVisible(false);
        m_RewardPackage.SetVisible(false);
    }

    /// <summary>
    /// Only the item and stone labels share positions. With bItemPackageSize false and
    /// bStonePackageSize true, the stone label moves into slot 1 so no gap is left. The pet label
    /// always keeps its prefab position.
    /// </summary>
    public void ShowPackageSize( S_ShowSize pShowSize,bool bShowDiffEffect=false)
    {
        if (pShowSize.bItemPackageSize == true)
        {
            ShowItemPackageSize(bShowDiffEffect);
        }
        if (pShowSize.bStonePackageSize == true)
        {
            Vector3 Pos=Vector3.zero;
            if (pShowSize.bItemPackageSize == true)
            {
                Pos=m_PackageSizePos2;
            }
            else
            {
                Pos = m_PackageSizePos1;
            }

            ShowStonePackageSize(Pos, bShowDiffEffect);
        }
        if (pShowSize.bPetPackageSize == true)
        {
            ShowPetPackageSize(bShowDiffEffect);
        }
    }    
    /// <summary>
    /// The remembered maximum is updated even when bShowDiffEffect is false, so a later call with
    /// the effect on compares against the most recent value. For example, 30 then 30 plays nothing,
    /// while 30 then 40 plays the tween.
    /// </summary>
    public void ShowPetPackageSize(bool bShowDiffEffect=false)
    {
        int MaxPetSize = Project1App.RoleSys().GetMaxPetPackageSize();
        int PetSize = Project1App.RoleSys().GetPetPackageCount();

        if (bShowDiffEffect == true)
        {
            if (MaxPetSize != m_NowMaxPetSize)
            {
                ShowDiffEffect(m_PetPackage);
            }
        }
        m_NowMaxPetSize=MaxPetSize;
        m_PetPackage.SetVisible(true);
        // The label reads "count／max" using a full-width slash, the same format as the other
        // capacity labels.
        m_PetPackage.Text = string.Format("{0}／{1}", PetSize, MaxPetSize);
    }
    public void ShowItemPackageSize(bool bShowDiffEffect )
    {
        int MaxItemSize = Project1App.RoleSys().GetMaxItemBody();
        int ItemSize = Project1App.RoleSys().GetItemBodyCount();

        if (bShowDiffEffect == true)
        {
            if (MaxItemSize != m_NowMaxItemSize)
            {
                ShowDiffEffect(m_ItemPackage);
            }
        }
        m_NowMaxItemSize = MaxItemSize;
        m_ItemPackage.SetVisible(true);

        m_ItemPackage.Text = string.Format( "{0}／{1}" ,ItemSize , MaxItemSize);
    }

    /// <summary>
    /// Same compare-then-remember pattern as the pet and item labels, plus a position that
    /// ShowPackageSize picks.
    /// </summary>
    private void ShowStonePackageSize(Vector3 Pos, bool bShowDiffEffect)
    {
        int CardMax = Project1App.RoleSys().GetMaxWeaponCard();
        int CardSize = Project1App.RoleSys().GetWeaponCardCount();

        if (bShowDiffEffect == true)
        {
            if (CardMax != m_NowMaxStoneSize)
            {
                ShowDiffEffect(m_StonePackage);
            }
        }
        m_NowMaxStoneSize = CardMax;

        m_StonePackage.SetVisible(true);
        m_StonePackage.Text = string.Format( "{0}／{1}" , CardSize , CardMax);

        // The position is applied on every call, so a later call without the item label moves the
        // stone label back to slot 1.
        m_StonePackage.GetGameObject().transform.localPosition = Pos;
    }

    public void ShowFriendCount()
    {
        int RewardSize = Project1App.instance.FriendSys.GetGameFriendCount();
        m_FriendPackage.SetVisible(true);

        // The maximum shown here is a fixed literal rather than a value read from FriendSys; the
        // same holds for the apply and reward labels below.
        m_FriendPackage.Text = string.Format("{0}／{1}", RewardSize, 100);
    }

    public void ShowFriendApplyCount()
    {
        int RewardSize = Project1App.instance.FriendSys.GetApplyFriendCount();
        m_FriendApplyPackage.SetVisible(true);
        m_FriendApplyPackage.Text = string.Format("{0}／{1}", RewardSize, 50);
    }

    public void ShowRewardCount( )
    {
        int RewardSize = Project1App.RoleSys().GetRewardCount();
        m_RewardPackage.SetVisible(true);
        m_RewardPackage.Text = string.Format("{0}／{1}", RewardSize, 200);
    }

    #endregion
    /// <summary>
    /// 顯示物品的數量放大縮小的效果
    /// </summary>
    /// <param name="pBtn"></param>
    private void ShowDiffEffect(NGUIButton pBtn)
    {
        // A null button is ignored; otherwise the TweenScale on the button's object is played.
        if (pBtn == null)
        {
            return;
        }

        NGUICustomTools.PlayTween<TweenScale>(pBtn.GetGameObject());
    }

    #region UI事件
    /// <summary>
    /// 排序按鈕顯示圖片，點下之後會顯示排序的相關選項
    /// </summary>
    /// <param name="Element"></param>
    /// <param name="UserData"></param>
    private void OnSortBtn_Click(NGUIElement Element, object UserData)
    {
        // The selection box opens first and then the owner's extra click handler, if any, receives
        // the original element and user data.
        UI_SelectBox.Instance.ShowOption(m_SortOptions,CB_SelectOptoin);    
        if (m_SortBtnClickCB != null)
        {
            m_SortBtnClickCB(Element,UserData);
        }
    }

    private void OnWeaponBtn_Click(NGUIElement Element, object UserData)
    {
        UI_SelectBox.Instance.ShowOption(m_WeaponOptions, CB_WeaponOptoin);
    }
    


    /// <summary>
    /// Clicking the item, stone or pet capacity label starts the matching purchase through
    /// StoreSys.
    /// </summary>
    private void OnItemPackageBtn_Click(NGUIElement Element, object UserData)
    {      
        Project1App.instance.StoreSys.BuyItemBodyPackage();
    }

    private void OnStonePackageBtn_Click(NGUIElement Element, object UserData)
    {
        Project1App.instance.StoreSys.BuyWeaponCardPackage();
    }

    private void OnPetPackageBtn_Click(NGUIElement Element, object UserData)
    {
        Project1App.instance.StoreSys.BuyPetPackage();
    }
    #endregion









    #region 下拉選單排序功能
    /// <summary>
    /// 下拉選單選完之後，會進到這個CB，這邊會將Btn上面的Text
    /// </summary>
    /// <param name="OptionCB"></param>
    private void CB_SelectOptoin( cSelectOption OptionCB)
    {
        // Options are matched by Name, not by reference, and the first match sets the label. The
        // owner's callback receives the option object that was passed in, and the DefaultOption
        // flags are left unchanged.
        foreach (cSelectOption pOption in m_SortOptions)
        {
            if (pOption.Name == OptionCB.Name)
            {
                m_SortOptionBtn.Text = pOption.Name;
                break;
            }
        }

        if (m_SortChangeCB != null)
        {
            m_SortChangeCB(OptionCB);
        }
    }




    /// <summary>
    /// 武器切到要顯示的類型
    /// </summary>
    /// <param name="OptionCB"></param>
    private void CB_WeaponOptoin(cSelectOption OptionCB)
    {
        // The weapon type is recovered from each option's SortRule. Every option with the chosen
        // type becomes the default and all others are cleared, so the flags record the latest
        // choice. The label is reformatted with string 144 before the owner's callback gets the
        // type.
        ENUM_WeaponType emWeaponType = SortRule_WeaponType.GetSortTypeBySortRule(OptionCB.SortRule);
        foreach (cSelectOption pOption in m_WeaponOptions)
        {
            ENUM_WeaponType LocalWeaponType = SortRule_WeaponType.GetSortTypeBySortRule(pOption.SortRule);
            if (LocalWeaponType == emWeaponType)
            {
                m_WeaponOptionBtn.Text = string.Format(GameDataDB.StrID(144), pOption.Name);
                pOption.DefaultOption = true;
            }
            else
            {
                pOption.DefaultOption = false;
            }
        }

        if (m_pWeaponTypeChangeCB != null)
        {
            m_pWeaponTypeChangeCB(emWeaponType);
        }
    }
    #endregion

}
