/*
 * Builds a paged album screen with a base class, UI_IBook, and slot classes for pet and stone
 * (weapon card) groups. Each group holds a reward gift box and a list of target IDs. A subclass's
 * ShowBook calls GetShowData to cut one page of up to ten groups, which also refreshes the page
 * labels. Each slot then receives an S_BookData through SetGameData, which fills its icons first
 * and derives its reward state from them, so that order matters. Slot subclasses supply the icon
 * source, the collected flag, the reward-taken check and the claim or preview action.
 */
using GameFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One reward group: GroupID identifies it for the taken check and the claim, GiftBoxID names the
/// reward, and TargetIDs lists the pets or stones shown as icons in one slot.
/// </summary>
public class S_BookGroup
{
    public int GroupID;
    public int GiftBoxID;
    public List<int> TargetIDs = new List<int>();
}
//關於錄的Slot資料
public class S_BookData : I_GameData
{
    public S_BookGroup pBookGroup;  //群組資料
}

//寵物錄GUI
public class UI_IBook : NGUIChild
{
    private const string GUI_PREFAB_PATH = "BookGUI";

    /// <summary>
    /// Number of groups per page. One page spans a left and a right half in the labels.
    /// </summary>
    protected const int PAGE_SIZE = 10;

    protected NGUILabel m_PageNoLeftLab;
    protected NGUILabel m_PageNoRightLab;
    protected NGUILabel m_TitleLab;

    protected NGUIButton m_PrePageBtn;
    protected NGUIButton m_NextPageBtn;

    protected NGUIButton m_LottoBtn;

    protected NGUISprite m_LottoTypeIcon;

    /// <summary>
    /// Zero-based page index that ShowPageInfo and the page buttons read; ShowBook implementations
    /// are expected to keep it current.
    /// </summary>
    protected int m_NowPage;
    protected int m_MaxPage;

    protected cUIPackageTitle m_TitleBar = new cUIPackageTitle();

    /// <summary>
    /// The prefab path is passed to the base class.
    /// </summary>
    public UI_IBook() : base(GUI_PREFAB_PATH)
    {
        
    }

    public override void Initialize()
    {
        // Guards against a second Initialize, which would look up the children again and bind
        // another set of click handlers.
        if (IsInitialize() == true)
        {
            return;
        }
        base.Initialize();
        m_PageNoLeftLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "PageLeftLab");
        m_PageNoRightLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "PageRightLab");
        m_TitleLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "TitleLab");
        //句柄
        m_PrePageBtn = NGUICustomTools.SetButton(m_BaseGUI, "PrevPageBtn", OnChangePageBtn_Click,-1, 0, "sound002");
        m_NextPageBtn = NGUICustomTools.SetButton(m_BaseGUI, "NextPageBtn", OnChangePageBtn_Click, 1, 0, "sound002");

        m_LottoBtn = NGUICustomTools.SetButton(m_BaseGUI, "LottoBtn", OnStoneLottoBtn_Click, 0, 0, "sound002");
        m_LottoTypeIcon = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "LottoTypeIcon");
        InitTitle();
        //初始化狀態
        EnalbeFadeEffect(true);
    }
    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 0);
        m_TitleBar.SetTitleVisible(false);
        m_TitleBar.SetPreBtn_CB(OnBackBtn_Click);
    }
    public override void Show()
    {
        base.Show();
        UI_TitleBar.Instance.Hide();
        // Redraws whatever page was last shown, so reopening the screen keeps its position.
        ShowBook(m_NowPage);
    }
    public void Refresh_ForServerUpdate()
    {
        ShowBook(m_NowPage);
    }
    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }
    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }
    public override bool OnDeviceReturnBtnPress()
    {
        // Fallback for subclasses that do not override this; returning true reports the key press
        // as handled. The title bar's back button also routes here.
        Debug.LogWarning("UI_IBook的子類別沒有實作OnDeviceReturnBtnPress");
        return true;
    }

    protected void ShowPageInfo(int MaxRecord)
    {
        // Rounds up so a partial page still counts. For example, 23 records give 23/10f = 2.3, so
        // m_MaxPage is 3.
        m_MaxPage = Mathf.CeilToInt(MaxRecord / (float)PAGE_SIZE);
        // Each page is labelled as two half pages. With m_NowPage 1 and m_MaxPage 3, the labels
        // read "3/6" and "4/6".
        m_PageNoLeftLab.Text = string.Format("{0}/{1}", (m_NowPage * 2) + 1, m_MaxPage*2);
        m_PageNoRightLab.Text = string.Format("{0}/{1}", (m_NowPage * 2) + 2, m_MaxPage*2);
    }

    protected void ShowLottoBtn(int Count, string IconName)
    {
        // Counts above 99 are shown as ">99" to keep the label short.
        string ShowCountStr = ">99";
        if (Count <= 99)
        {
            ShowCountStr = Count.ToString();
        }
        // The button is only visible when the StoneLotto game function is open.
        m_LottoBtn.SetVisible(UI_FunctionBar.CheckGameFunctionOpen(EnumGameFunction.StoneLotto.ToString(), false));
        m_LottoBtn.Text = GameDataDB.StrID(654) + ShowCountStr;
        m_LottoTypeIcon.SetSpriteName(IconName);

    }
    public virtual void ShowBook(int PageNo)
    {
        Debug.LogWarning("UI_IBook的子類別沒有實作ShowBoox");
    }


    /// <summary>
    /// Returns the groups for one page, wraps each in a new S_BookData and updates the page labels
    /// as a side effect. An index outside the list falls back to the first page's groups, but
    /// m_NowPage is left unchanged here.
    /// </summary>
    public List<S_BookData> GetShowData<T>(List<T> GroupInfos, int PageNo) where T : S_BookGroup
    {
        int Count = GroupInfos.Count;
        int SIdx = PageNo * PAGE_SIZE;
        if (SIdx < 0 || SIdx >= Count)
        {
            SIdx = 0;
        }
        // EIdx is inclusive. With 23 groups and PageNo 2, SIdx is 20 and EIdx is min(30, 23) - 1 =
        // 22, so three groups are returned. With an empty list, EIdx is -1 and the loop adds
        // nothing.
        int EIdx = SIdx + PAGE_SIZE;
        EIdx = Mathf.Min(EIdx, Count);
        EIdx -= 1;

        ShowPageInfo(Count);

        List<S_BookData> DataList = new List<S_BookData>();
        for (int i = SIdx; i <= EIdx; i++)
        {
            S_BookData BookData = new S_BookData();
            BookData.pBookGroup = GroupInfos[i];
            DataList.Add(BookData);
        }
        return DataList;
    }

    //按了返回
    private void OnBackBtn_Click(NGUIElement Element, System.Object UserData)
    {
        OnDeviceReturnBtnPress();
    }

    private void OnStoneLottoBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // The function bar is shown first so the lotto screen can be opened inside it.
        UI_FunctionBar.Instance.Show();

        UI_FunctionBar.Instance.OpenFunctionBarUI(UI_LottoMain.Instance.GetFunction(), true);
    }

    //按了換頁
    private void OnChangePageBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // UserData is the boxed -1 or +1 bound in Initialize.
        int ChangeNo = (int)UserData;
        int ChangePageNo = m_NowPage + ChangeNo;
        // Valid targets are 0 through m_MaxPage - 1. Stepping past either end is ignored instead
        // of wrapped.
        if (ChangePageNo < 0 || ChangePageNo >= m_MaxPage)
        {
            return;
        }
        ShowBook(ChangePageNo);
    }
}

/// <summary>
/// Base slot for one group row. m_IconBtns and m_IconEnable are parallel lists, so index i in both
/// refers to the same cloned icon. The slot button's selected state means "ready to claim", and the
/// reward button's selected state means "already claimed".
/// </summary>
public class cUIIBookSlot : cUISlotBase
{
    protected S_BookData m_BookData;
    protected NGUIButton Button;
    protected NGUIButton m_RewardBtn;

    protected NGUIButton m_StoneIconBtn;
    protected NGUIButton m_PetIconBtn;

    protected NGUIGrid m_IconGrid;
    protected List<NGUIButton> m_IconBtns = new List<NGUIButton>();
    protected List<NGUISprite> m_IconEnable = new List<NGUISprite>();

    /// <summary>
    /// Number of icon clones built per slot, which is the most targets a slot can display.
    /// </summary>
    protected const int STONE_ICON_MAX = 3;

    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        m_SlotPos = SlotPos;
        m_RootGameObj = GameObjectParent;
        Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        m_RewardBtn = NGUICustomTools.SetButton(GameObjectParent, "GetRewardBtn", OnGetRewardBtn_Click, 0, 0, "sound002");
        m_IconGrid = NGUICustomTools.GetChild<NGUIGrid>(GameObjectParent, "IconGrid");
        m_StoneIconBtn = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent, "StoneIcon");
        m_PetIconBtn = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent, "PetIcon");
    }

    /// <summary>
    /// The slot prefab carries both a stone and a pet icon template. A subclass passes the one it
    /// does not use to be destroyed and the one it uses to be cloned STONE_ICON_MAX times into the
    /// grid. Both templates are deactivated before Destroy so they disappear at once, since Destroy
    /// only takes effect at the end of the frame.
    /// </summary>
    protected void InitButton(GameObject pDestoryObj, GameObject pCloneObj)
    {
        //把伴手在Slot中銷毀
        pDestoryObj.SetActive(false);
        UnityEngine.Object.Destroy(pDestoryObj);
        //產生Grid
        for (int i = 0; i < STONE_ICON_MAX; i++)
        {
            GameObject GirdIconSlot = UnityEngine.Object.Instantiate(pCloneObj) as GameObject;
            NGUICustomTools.AddGameObject(m_IconGrid.GetGameObject(), GirdIconSlot, Vector3.zero);
            // Collects each clone's "IconOnSelected" sprite, whose visibility marks that target as
            // not yet collected.
            m_IconEnable.Add(NGUICustomTools.GetChild<NGUISprite>(GirdIconSlot, string.Format("IconOnSelected",i)));
            NGUIButton IconBtn = NGUICustomTools.GetChild<NGUIButton>(GirdIconSlot);
            IconBtn.OnClickCallBack = OnBookSlotBtn_Click;
            IconBtn.SetClickSound("sound002");
            m_IconBtns.Add(IconBtn);
        }
        pCloneObj.SetActive(false);
        UnityEngine.Object.Destroy(pCloneObj);

        // Lays out the new clones in the grid after all of them have been added.
        m_IconGrid.Reposition();

    }

    public override void Release()
    {
        // Drops this slot's references to the cloned icons before the base release.
        m_IconBtns.Clear();
        m_IconEnable.Clear();
        base.Release();
    }

    public override void SetGameData(I_GameData pGameData)
    {
        // SetBookInfo must run before CheckRewardState, because the reward state is read from the
        // icon sprites it sets.
        SetBookInfo(pGameData as S_BookData);
        CheckRewardState();
    }
    public override I_GameData GetGameData()
    {
        return m_BookData;
    }

    protected virtual void SetBookInfo(S_BookData pStoneData)
    {
        Debug.LogWarning("cUIBookSlot子類別無實作SetBookInfo");
    }

    /// <summary>
    /// Both buttons start unselected. If any icon is still marked uncollected, they stay that way.
    /// Otherwise, a claimed reward selects the reward button, and an unclaimed one selects the slot
    /// button.
    /// </summary>
    private void CheckRewardState()
    {
        Button.OnSelected(false);
        m_RewardBtn.OnSelected(false);

        bool AllClear = true;
        foreach (NGUISprite Sprite in m_IconEnable)
        {
            if (Sprite.GetVisible() == true)
            {
                AllClear = false;
            }
        }
        if (AllClear == false)
        {
            Button.OnSelected(false);
            return;
        }

        bool bRewardTaken = CheckRewardTaken();

        Button.OnSelected(!bRewardTaken);
        m_RewardBtn.OnSelected(bRewardTaken);
    }
    protected virtual bool CheckRewardTaken()
    {
        Debug.LogWarning("cUIIBookSlot的子類別沒有實作CheckCanGetRewar");
        return false;
    }


    protected void OnGetRewardBtn_Click(NGUIElement Element, System.Object UserData)
    {
        if (m_BookData == null || m_BookData.pBookGroup == null)
        {
            Debug.LogWarning("沒有任何圖鑑資訊存在");
            return;
        }
        //If Btn is Selected mean can't reward
        if (m_RewardBtn.OnSelected() == true)
        {
            return;
        }
        // An unselected slot button means the group is not ready to claim, so the gift box is only
        // previewed. A selected one means a real claim is made.
        DoGetReward(!Button.OnSelected());
    }

    protected virtual void DoGetReward(bool bPreview)
    {
        Debug.LogWarning("cUIBookSlot子類別無實作DoGetReward");
    }
    protected virtual void OnBookSlotBtn_Click(NGUIElement Element, System.Object UserData)
    {
        Debug.LogWarning("cUIBookSlot子類別無實作OnBookSlotBtn_Click");
    }
}

public class cUIPetBookSlot : cUIIBookSlot
{
    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        base.Init(GameObjectParent, SlotPos);
        // A pet slot discards the stone icon template and clones the pet one.
        InitButton(m_StoneIconBtn.GetGameObject(), m_PetIconBtn.GetGameObject());
    }

    protected override void SetBookInfo(S_BookData pStoneData)
    {
        // On null data, m_BookData and the icons keep their previous values.
        if (pStoneData == null || pStoneData.pBookGroup == null)
        {
            Debug.LogWarning("SetStoneInfo:要設定的獎勵資訊是空的");
            return;
        }
        m_BookData = pStoneData;
        ShowIcon();
    }
    private void ShowIcon()
    {
        // Idx walks the icon lists in step with TargetIDs, so the n-th target fills the n-th icon.
        int Idx = 0;
        for (int i = 0; i < m_IconBtns.Count; i++)
        {
            // Clears every icon and marks it uncollected first, so icons left over from a previous
            // group do not carry over.
            m_IconBtns[i].SetSpriteName(string.Empty);
            m_IconEnable[i].SetVisible(true);
        }
        foreach (int IconPetID in m_BookData.pBookGroup.TargetIDs)
        {
            //資料表資訊
            string Icon = string.Empty;
            S_Pet_Tmp PetTmp = GameDataDB.PetDB.GetData(IconPetID);
            if (PetTmp == null)
            {
                Debug.LogWarning("設定寵物圖鑑群組[" + m_BookData.pBookGroup.GroupID + "]時,無法取得寵物["+IconPetID+"]的樣版");
                // A pet missing from PetDB still takes an icon position, with an empty sprite.
                Icon = string.Empty;
            }
            else
            {
                Icon = PetTmp.Icon;
            }

            m_IconBtns[Idx].SetSpriteName(Icon);
            // Stores the pet ID on the button so OnBookSlotBtn_Click can read it back from
            // UserData.
            m_IconBtns[Idx].SetUserData(IconPetID);
            // The uncollected marker shows while the pet's book flag is false.
            m_IconEnable[Idx].SetVisible(S_PetBook_Tmp.GetPetFlagValue(IconPetID) == false);
            Idx++;
        }
    }

    protected override bool CheckRewardTaken()
    {
        // A group's reward is taken once the role system holds a quest pack for it.
        return Project1App.RoleSys().GetQuestPack_ByPetBookGroup(m_BookData.pBookGroup.GroupID) != null;
    }
    protected override void DoGetReward(bool bPreview)
    {
        if (bPreview == true)
        {
            // Preview only: this opens the gift box contents tagged with the pet atlas return
            // type, using the same display call as the stone book.
            UI_ShowGiftBox.Instance.ShowGiftBox_ForStoneBook((int)ENUM_ServerReturnType.PetAtlasReward, m_BookData.pBookGroup.GiftBoxID, true);
        }
        else
        {
            UI_PetBook.Instance.GetPetBookReward(m_BookData.pBookGroup.GroupID, m_BookData.pBookGroup.GiftBoxID);
        }
    }
    protected override void OnBookSlotBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // UserData is the pet ID stored on the icon in ShowIcon. It is wrapped in S_PetData for
        // the item info panel.
        int PetID = (int)UserData;
        S_PetData PetData = new S_PetData(PetID);
        UI_ItemMoreInfo.Instance.SetShowGameData(PetData, UI_PetBook.Instance.GetFunction());
    }
}


/// <summary>
/// Group variant that also carries a quality value.
/// </summary>
public class S_WeaponCardBookGroup : S_BookGroup
{
    public ENUM_Quality emQuality;
}

public class cUIStoneBookSlot : cUIIBookSlot
{
    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        base.Init(GameObjectParent, SlotPos);
        // A stone slot discards the pet icon template and clones the stone one, the reverse of
        // cUIPetBookSlot.
        InitButton(m_PetIconBtn.GetGameObject(), m_StoneIconBtn.GetGameObject());
    }

    protected override void SetBookInfo(S_BookData pStoneData)
    {
        if (pStoneData == null || pStoneData.pBookGroup == null)
        {
            Debug.LogWarning("SetStoneInfo:要設定的獎勵資訊是空的");
            return;
        }
        m_BookData = pStoneData;
        ShowIcon();
    }
    /// <summary>
    /// Same icon fill as the pet slot, but sprites come from WeaponCardDB's IconNo and the
    /// collected check uses the weapon card book flag.
    /// </summary>
    private void ShowIcon()
    {
        int Idx = 0;
        for (int i = 0; i < m_IconBtns.Count; i++)
        {
            m_IconBtns[i].SetSpriteName(string.Empty);
            m_IconEnable[i].SetVisible(true);
        }
        foreach (int IconStoneID in m_BookData.pBookGroup.TargetIDs)
        {
            //資料表資訊
            string Icon = string.Empty;
            S_WeaponCard_Tmp WeaponCardTmp = GameDataDB.WeaponCardDB.GetData(IconStoneID);
            if (WeaponCardTmp == null)
            {
                Debug.LogWarning("設定魔法石圖鑑群組[" + m_BookData.pBookGroup.GroupID + "]時,無法取得魔法石[" + IconStoneID + "]的樣版");
                Icon = string.Empty;
            }
            else
            {
                Icon = WeaponCardTmp.IconNo;
            }
            
            m_IconBtns[Idx].SetSpriteName(Icon);
            m_IconBtns[Idx].SetUserData(IconStoneID);
            m_IconEnable[Idx].SetVisible(S_WeaponCardBook_Tmp.GetWeaponCardFlagValue(IconStoneID) == false);
            Idx++;
        }
    }

    protected override bool CheckRewardTaken()
    {
        // The reward counts as taken once the role system returns a quest pack for this stone book
        // group.
        return Project1App.RoleSys().GetQuestPack_ByStoneBookGroup(m_BookData.pBookGroup.GroupID) != null;
    }
    protected override void DoGetReward(bool bPreview)
    {
        if (bPreview == true)
        {
            UI_ShowGiftBox.Instance.ShowGiftBox_ForStoneBook((int)ENUM_ServerReturnType.WeaponCardAtlasReward, m_BookData.pBookGroup.GiftBoxID, true);
        }
        else
        {
            // The real claim goes through UI_StoneBook with the group and gift box IDs.
            UI_StoneBook.Instance.GetStoneBookReward(m_BookData.pBookGroup.GroupID, m_BookData.pBookGroup.GiftBoxID);
        }
    }
    protected override void OnBookSlotBtn_Click(NGUIElement Element, System.Object UserData)
    {
        int StoneID = (int)UserData;
        // The info panel is given a single card of the clicked stone ID.
        const int StoneCount = 1;
        S_CardData CardData = new S_CardData(StoneID,StoneCount);
        UI_ItemMoreInfo.Instance.SetShowGameData(CardData, UI_StoneBook.Instance.GetFunction());
    }
}
