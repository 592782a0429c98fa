/*
 * A singleton NGUI popup that explains why a dungeon or campaign is locked or unlocked, using
 * labels, three requirement slots (items, stones, heroes or pets) and, for each slot, per-hero
 * icons. Initialize binds the child widgets once and records the slot anchor positions.
 * InitPackageSlotInDungeonLockInfo must then run before any Show…Info call, because the slot array
 * stays null until it does. The public SetShow… methods look up templates in GameDataDB, then fill
 * in the title and content labels, choose the buttons by dungeon type, and fill the slots. Show
 * locks other buttons globally and Hide unlocks them, while the four buttons on this panel ignore
 * that lock; Enter and Edit read the campaign ID that SetShowLockInfoForActive stores as their
 * user data.
 */
using UnityEngine;
using System;
using GameFramework;
using System.Collections.Generic;


//鎖定資訊面板
public class UI_DungeonLockInfo : NGUIChild
{
    /// <summary>
    /// Prefab name handed to the NGUIChild base constructor, which loads the panel from it.
    /// </summary>
    private const string GUI_PREFAB_PATH = "DungeonLockInfoGUI";
    /// <summary>
    /// Both slot arrays are sized by this constant, and ShowItemInfo also indexes m_HeroEquip by
    /// it, so the three HeroContent rows built in Initialize must be at least this many.
    /// </summary>
    private const int GUI_SLOT_COUNT = 3;   //插槽數量
    /// <summary>
    /// Created lazily by Instance; every caller shares this one panel.
    /// </summary>
    private static UI_DungeonLockInfo _instance = null;
    #region Variable
    NGUIButton m_OkBtn;
    NGUIButton m_CancelBtn;
    NGUIButton m_EnterBtn;
    NGUIButton m_EditBtn;

    NGUILabel m_ContentLab;
    NGUILabel m_DungeonContentLab;
    NGUILabel m_TitleLab;

    //插槽
    public bool m_bInitPackageSlot = false; //插槽是否初始化
    /// <summary>
    /// Entries stay null until InitPackageSlotInDungeonLockInfo creates them, and ShowItemInfo
    /// dereferences every entry without checking.
    /// </summary>
    private cUIPackageSlot[] m_PackageSlot = new cUIPackageSlot[GUI_SLOT_COUNT];
    /// <summary>
    /// Filled in Initialize from the local positions of ItemOkIcon1..3; each slot object is placed
    /// at the matching position.
    /// </summary>
    private Vector3[] m_RefPos = new Vector3[GUI_SLOT_COUNT];

    /// <summary>
    /// One HeroContent row under a slot, with one icon per hero; m_Index is the same as the index
    /// of the matching package slot.
    /// </summary>
    public class S_HeroEquip
    {
        public GameObject m_BaseGUI = null;
        public NGUISprite m_Hero1Sprite = null;
        public NGUISprite m_Hero2Sprite = null;
        public int m_Index = -1;

        public S_HeroEquip()
        {
        }

        public void SetAllVisible(bool bVisible)
        {
            m_Hero1Sprite.SetVisible(bVisible);
            m_Hero2Sprite.SetVisible(bVisible);
        }

        /// <summary>
        /// Only hero IDs 1 and 2 map to sprites. IDs of zero or less are ignored, and any other ID
        /// logs a warning and leaves both icons as they were.
        /// </summary>
        public void SetHeroVisible(int HeroID, bool bVisible)
        {
            if (HeroID <= 0)
            {
                return;
            }
            switch (HeroID)
            {
                case 1: m_Hero1Sprite.SetVisible(bVisible); break;
                case 2: m_Hero2Sprite.SetVisible(bVisible); break;
                default:
                    Debug.LogWarning(string.Format("UI_DungeonLockInfo:SetHeroVisible()有新英雄ID:{0} 需新增處理:", HeroID));
                    break;
            }
        }
    }

    /// <summary>
    /// Parallel to m_PackageSlot: entry i holds the hero icons for slot i. The list is rebuilt from
    /// scratch in Initialize.
    /// </summary>
    List<S_HeroEquip> m_HeroEquip = new List<S_HeroEquip>();
    #endregion

    /// <summary>
    /// Private, so the only way to get the panel is through Instance.
    /// </summary>
    private UI_DungeonLockInfo() : base(GUI_PREFAB_PATH)
    {
    }

    /// <summary>
    /// Only constructs the object; widgets are not bound until Initialize runs.
    /// </summary>
    public static UI_DungeonLockInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_DungeonLockInfo();
            }
            return _instance;
        }
    }

    //-----------------------------------------------------------------------------------------------------------
    public override void Initialize()
    {
        // Guard so a second call does not bind the widgets again or add the click handlers a
        // second time, which += would otherwise do.
        if (IsInitialize() == true)
        {
            return;
        }
        base.Initialize();

        //Content
        m_OkBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "OkBtn");
        // Button captions come from the string table by ID; the Edit caption is set per check type
        // in SetButtonLabForActive.
        m_OkBtn.Text = GameDataDB.StrID(1550);
        m_CancelBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "CancelBtn");
        m_CancelBtn.Text = GameDataDB.StrID(51);
        m_EnterBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "EnterBtn");
        m_EnterBtn.Text = GameDataDB.StrID(395);
        m_EditBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "EditBtn");

        m_TitleLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "TitleLab");
        m_ContentLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "ContentLab");
        m_DungeonContentLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "DungeonContentLab");

        //Event
        m_OkBtn.SetIgnoreLock(true);
        // Show calls NGUIButton.SetLockButton(true), so these four buttons must ignore the lock or
        // the panel could never be closed.
        m_CancelBtn.SetIgnoreLock(true);
        m_EnterBtn.SetIgnoreLock(true);
        m_EditBtn.SetIgnoreLock(true);
        m_OkBtn.OnClickCallBack += OnOkBtn_Click;
        m_OkBtn.SetClickSound("sound002");
        m_CancelBtn.OnClickCallBack += OnCancelBtn_Click;
        m_CancelBtn.SetClickSound("sound002");
        m_EnterBtn.OnClickCallBack += OnEnterBtn_Click;
        m_EnterBtn.SetClickSound("sound002");
        m_EditBtn.OnClickCallBack += OnEditBtn_Click;
        m_EditBtn.SetClickSound("sound002");

        //預設設定文字
        NGUICustomTools.SetLabel(m_BaseGUI, "TitleLab", 75);

        //設定插槽參考位置
        GameObject pGameObject = null;
        // Each ItemOkIcon object is used only as an anchor: its position is saved and the object
        // is hidden, because the real slots are placed there later.
        for (int i = 0; i < GUI_SLOT_COUNT; ++i)
        {
            pGameObject = NGUICustomTools.GetGameObject(m_BaseGUI, string.Format("ItemOkIcon{0}", i + 1), true);
            m_RefPos[i] = pGameObject.transform.localPosition;
            pGameObject.SetActive(false);
        }

        m_HeroEquip.Clear();
        // Literal 3 rows, one for each package slot.
        GameObject[] aObject = new GameObject[3];
        for (int i = 0; i < 3; ++i)
        {
            aObject[i] = NGUICustomTools.GetGameObject(m_BaseGUI, string.Format("HeroContent{0}", i + 1), true);
            aObject[i].transform.localPosition = new Vector3(aObject[i].transform.localPosition.x,
                                                              aObject[i].transform.localPosition.y,
                                                              aObject[i].transform.localPosition.z);


            S_HeroEquip pNewHeroEquip = new S_HeroEquip();
            pNewHeroEquip.m_Index = i;
            pNewHeroEquip.m_BaseGUI = aObject[i];
            pNewHeroEquip.m_Hero1Sprite = NGUICustomTools.GetChild<NGUISprite>(aObject[i], "Hero1Icon");
            pNewHeroEquip.m_Hero2Sprite = NGUICustomTools.GetChild<NGUISprite>(aObject[i], "Hero2Icon");
            m_HeroEquip.Add(pNewHeroEquip);

            // All hero icons start hidden; ShowHeroHaveStone and ShowHeroHavePet switch on only
            // the heroes that meet the requirement.
            pNewHeroEquip.SetAllVisible(false);
        }

        // Starts hidden, and Hide also clears the global button lock.
        Hide();
        EnalbeFadeEffect(true);
        SetFadeInType(ENUM_UIFadeType.ScaleIn);
    }

    //釋放UI
    public override void ReleaseUI()
    {
        // Cleared so that the slots are set up again once the UI has been released and loaded
        // again.
        m_bInitPackageSlot = false;
        base.ReleaseUI();
    }

    //初始化插槽
    public void InitPackageSlotInDungeonLockInfo(GameObject pGameObject)
    {
        // Initialize must run first, since m_BaseGUI and m_RefPos are read below.
        if (IsInitialize() == false)
        {
            Initialize();
        }

        // The passed object becomes slot 0 and two clones of it become slots 1 and 2, each
        // attached under m_BaseGUI at its anchor position.
        GameObject[] obj = new GameObject[GUI_SLOT_COUNT];
        obj[0] = pGameObject;
        for (int i = 1; i < GUI_SLOT_COUNT; ++i)
        {
            obj[i] = UnityEngine.Object.Instantiate(pGameObject) as GameObject;
        }
        for (int i = 0; i < GUI_SLOT_COUNT; ++i)
        {
            m_PackageSlot[i] = new cUIPackageSlot();
            InitPackageSlot(obj[i], m_PackageSlot[i], m_RefPos[i]);
        }

        m_bInitPackageSlot = true;
    }

    public void InitPackageSlot(GameObject pGameObject, cUIPackageSlot pPackageSlot, Vector3 RefPos)
    {
        // Binds the slot to its object and hides its background before attaching it to the panel.
        pPackageSlot.Init(pGameObject, -1);
        pPackageSlot.ShowBackground(false);
        NGUICustomTools.AddGameObject(m_BaseGUI, pGameObject, RefPos);
    }

    /// <summary>
    /// Opening plays a sound and locks all other NGUI buttons until Hide is called.
    /// </summary>
    public override void Show()
    {
        base.Show();
        NGUIButton.SetLockButton(true);
        SoundEffect.PlaySoundEffect("sound004", 0f);
    }

    //顯示鎖定部分資訊
    //參數:DungeonDB.FID
    public void SetShowLockInfo(int DungeonDBFID)
    {
        // Shows only the OK button before the lookup, so if the template is missing the panel can
        // still be closed; on success SetButtonVisible picks the final set.
        m_OkBtn.SetVisible(true);
        m_CancelBtn.SetVisible(false);
        m_EnterBtn.SetVisible(false);
        m_EditBtn.SetVisible(false);

        // The panel is shown before the template lookup, so a missing template leaves it open with
        // labels and slots from the previous showing.
        Show();

        S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        if (pDungeonTmp == null)
        {
            Debug.LogWarning("無法取得DungeonDBFID[" + DungeonDBFID + "]的樣版");
            return;
        }
        // Buttons first, then labels for Elite dungeons, then the three requirement slots.
        SetButtonVisible(pDungeonTmp);
        SetLabForElite(pDungeonTmp);
        ShowItemInfo(pDungeonTmp);
    }

    /// <summary>
    /// Campaign version: resolves the campaign to its dungeon, shows the lock info for it, then
    /// replaces the title and content for Active dungeons.
    /// </summary>
    public void SetShowLockInfoForActive(int CompaignDBFID)
    {

        S_DungeonCompaign_Tmp pCompaignTmp = GameDataDB.DungeonCompaignDB.GetData(CompaignDBFID);
        if (pCompaignTmp == null)
        {
            // A missing campaign returns here before Show, so the panel is not opened at all.
            Debug.LogWarning("OnBoard_Click:無法取得活動ID[" + CompaignDBFID + "]的樣版");
            return;
        }
        //設置資料
        int DungeonDBFID = pCompaignTmp.DungeonDBFID;
        // If the dungeon template is missing, this shows the panel with only OK, and
        // SetButtonLabForActive then logs the same warning and returns.
        SetShowLockInfo(DungeonDBFID);
        //設置標題內容
        SetButtonLabForActive(pCompaignTmp);
        //設置 Button 內容
        m_EnterBtn.SetUserData(CompaignDBFID);
        // OnEnterBtn_Click and OnEditBtn_Click cast UserData straight to int, so both buttons need
        // the campaign ID stored here.
        m_EditBtn.SetUserData(CompaignDBFID);
    }

    /// <summary>
    /// Only Elite dungeons change the labels here; for other types the title and content keep
    /// whatever was set before.
    /// </summary>
    private void SetLabForElite(S_Dungeon_Tmp pDungeonTmp)
    {
        switch (pDungeonTmp.emDungeonType)
        {
            case ENUM_DungeonType.Elite:
                {
                    m_TitleLab.Text = GameDataDB.StrID(1203);
                    // For a Dungeon check, CheckID1 is the ID of the dungeon that has to be
                    // cleared first; its name and description are shown under a fixed heading.
                    if (pDungeonTmp.emEnterCheckType == ENUM_EnterChecktype.Dungeon)
                    {
                        S_Dungeon_Tmp pNewTmp = GameDataDB.DungeonDB.GetData(pDungeonTmp.CheckID1);
                        if (pNewTmp == null)
                        {
                            // Both labels are cleared so that no text from an earlier showing
                            // remains.
                            m_ContentLab.Text = "";
                            m_DungeonContentLab.Text = "";
                            Debug.LogWarning("無法取得開啟副本[" + pDungeonTmp.CheckID1 + "]的樣版");
                        }
                        else
                        {
                            m_ContentLab.Text = "";
                            m_DungeonContentLab.Text = GameDataDB.StrID(1222) + "\n" + pNewTmp.Name + pNewTmp.Desc;
                        }
                    }
                    else
                    {
                        m_ContentLab.Text = GameDataDB.StrID(1202);
                        m_DungeonContentLab.Text = "";
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Only Active dungeons are handled. Each check type picks its own format string, filled with
    /// the campaign name and the difficulty word.
    /// </summary>
    private void SetButtonLabForActive(S_DungeonCompaign_Tmp pCompaignTmp)
    {
        //取得副本 ID
        int DungeonDBFID = pCompaignTmp.DungeonDBFID;
        S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        if (pDungeonTmp == null)
        {
            Debug.LogWarning("無法取得DungeonDBFID[" + DungeonDBFID + "]的樣版");
            return;
        }

        //副本難度文字處理
        string DifficultString = GetDifficultString(pCompaignTmp.emLevel);

        //設置標題資訊
        switch (pDungeonTmp.emDungeonType)
        {
            case ENUM_DungeonType.Active:
                {
                    m_TitleLab.Text = GameDataDB.StrID(75);
                    m_DungeonContentLab.Text = "";
                    switch (pDungeonTmp.emEnterCheckType)
                    {
                        // ArmonWeapon does not set the Edit caption; its Edit button is hidden by
                        // SetButtonVisible unless limited-time heroes exist, and then Enter is
                        // shown rather than Edit.
                        case ENUM_EnterChecktype.ArmonWeapon: m_ContentLab.Text = string.Format(GameDataDB.StrID(1215), pCompaignTmp.Name, DifficultString); break;
                        case ENUM_EnterChecktype.Stone:
                            {
                                m_ContentLab.Text = string.Format(GameDataDB.StrID(1216), pCompaignTmp.Name, DifficultString);
                                // Stone, Hero and Pet each give the Edit button its own caption.
                                m_EditBtn.GetLabel().Text = GameDataDB.StrID(1219);
                            } break;
                        case ENUM_EnterChecktype.Hero:
                            {
                                m_ContentLab.Text = string.Format(GameDataDB.StrID(1217), pCompaignTmp.Name, DifficultString);
                                m_EditBtn.GetLabel().Text = GameDataDB.StrID(1220);
                            } break;
                        case ENUM_EnterChecktype.Pet:
                            {
                                m_ContentLab.Text = string.Format(GameDataDB.StrID(1218), pCompaignTmp.Name, DifficultString);
                                m_EditBtn.GetLabel().Text = GameDataDB.StrID(1221);
                            } break;
                    }
                }
                break;
        }
    }


    /// <summary>
    /// Turns the level into a fixed English word, for example Hard gives "HARD"; values not listed
    /// give "Undefined".
    /// </summary>
    public string GetDifficultString(ENUM_DungeonCompaignLevel emLevel)
    {
        string Difficult = "";
        switch (emLevel)
        {
            case ENUM_DungeonCompaignLevel.Rookie: Difficult = "ROOKIE"; break;
            case ENUM_DungeonCompaignLevel.Easy: Difficult = "EASY"; break;
            case ENUM_DungeonCompaignLevel.Normal: Difficult = "NORMAL"; break;
            case ENUM_DungeonCompaignLevel.Hard:Difficult = "HARD"; break;
            case ENUM_DungeonCompaignLevel.Expert:Difficult = "EXPERT"; break;
            default: Difficult = "Undefined"; break;
        }

        return Difficult;
    }

    /// <summary>
    /// Hides every button first, so a dungeon type other than Elite or Active ends with no visible
    /// buttons.
    /// </summary>
    void SetButtonVisible(S_Dungeon_Tmp pDungeonTmp)
    {
        m_OkBtn.SetVisible(false);
        m_CancelBtn.SetVisible(false);
        m_EnterBtn.SetVisible(false);
        m_EditBtn.SetVisible(false);

        switch (pDungeonTmp.emDungeonType)
        {
            case ENUM_DungeonType.Elite:
                {
                    m_OkBtn.SetVisible(true);
                }
                break;

            case ENUM_DungeonType.Active:
                {
                    // A non-empty list of limited-time heroes shows Cancel and Enter, and Enter
                    // can then switch the selected hero before entering.
                    List<int> HeroIDs = pDungeonTmp.GetLimitTimeCompaignUnlockHeroIDs();
                    //如果是限制時段活動,顯示取消與進入按鈕
                    if (HeroIDs.Count > 0)
                    {
                        m_CancelBtn.SetVisible(true);
						m_EnterBtn.SetVisible(true);
                    }
                    else
                    {
                        //如果技能不是限制時段活動,且需求是神器與武將,直接顯示按鈕
                        if (pDungeonTmp.emEnterCheckType == ENUM_EnterChecktype.ArmonWeapon || pDungeonTmp.emEnterCheckType == ENUM_EnterChecktype.Hero)
                        {
                            // Without limited-time heroes, ArmonWeapon and Hero checks only get
                            // OK. Any other check type gets Cancel and Edit, and Edit does
                            // something only for Stone and Pet.
                            m_OkBtn.SetVisible(true);
                        }
                        else
                        {
                            m_CancelBtn.SetVisible(true);
                            m_EditBtn.SetVisible(true);
                        }
                    }
                }
                break;
        }
    }

    //顯示解鎖部分資訊
    //參數:DungeonDB.FID
    public void SetShowUnLockInfo(int DungeonDBFID)
    {
        // Unlock version: shows the panel, sets the unlock title, names the dungeon in the content
        // label, then shows the same buttons and slots as the lock view.
        Show();

        m_TitleLab.Text = GameDataDB.StrID(1204);

        S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        if (pDungeonTmp == null)
        {
            Debug.LogWarning("無法取得DungeonDBFID[" + DungeonDBFID + "]的樣版");
            return;
        }
        // The content label is cleared so that text from an earlier lock view does not remain next
        // to the unlock message.
        m_ContentLab.Text = "";
        m_DungeonContentLab.Text = string.Format(GameDataDB.StrID(1205), pDungeonTmp.Name);
        SetButtonVisible(pDungeonTmp);
        ShowItemInfo(pDungeonTmp);
    }

    //顯示道具解鎖或鎖定項目
    private void ShowItemInfo(S_Dungeon_Tmp pDungeonTmp)
    {
        // Resets every slot to visible and every hero icon to hidden, then each per-slot helper
        // hides its own slot if its ID is zero or less.
        for (int i = 0; i < GUI_SLOT_COUNT; ++i)
        {
            m_PackageSlot[i].SetVisible(true);
            m_HeroEquip[i].SetAllVisible(false);
        }

        List<int> HeroIDs = new List<int>();

        switch (pDungeonTmp.emEnterCheckType)
        {
            // With no check type the three slots stay visible with whatever data they held before.
            case ENUM_EnterChecktype.Null: break;
            case ENUM_EnterChecktype.ArmonWeapon:
                {
                    // For ArmonWeapon, each CheckValue is read as the quality needed for the item
                    // in CheckID of the same number.
                    ShowItemInfo(m_PackageSlot[0], pDungeonTmp, pDungeonTmp.CheckID1, (ENUM_Quality)pDungeonTmp.CheckValue1);
                    ShowItemInfo(m_PackageSlot[1], pDungeonTmp, pDungeonTmp.CheckID2, (ENUM_Quality)pDungeonTmp.CheckValue2);
                    ShowItemInfo(m_PackageSlot[2], pDungeonTmp, pDungeonTmp.CheckID3, (ENUM_Quality)pDungeonTmp.CheckValue3);
                } break;
            case ENUM_EnterChecktype.Stone:
                {
                    ShowStoneInfo(m_PackageSlot[0], pDungeonTmp, pDungeonTmp.CheckID1, (ENUM_Quality)pDungeonTmp.CheckValue1);
                    ShowStoneInfo(m_PackageSlot[1], pDungeonTmp, pDungeonTmp.CheckID2, (ENUM_Quality)pDungeonTmp.CheckValue2);
                    ShowStoneInfo(m_PackageSlot[2], pDungeonTmp, pDungeonTmp.CheckID3, (ENUM_Quality)pDungeonTmp.CheckValue3);

                    ShowHeroHaveStone(m_HeroEquip[0], pDungeonTmp, pDungeonTmp.CheckID1, (ENUM_Quality)pDungeonTmp.CheckValue1);
                    ShowHeroHaveStone(m_HeroEquip[1], pDungeonTmp, pDungeonTmp.CheckID2, (ENUM_Quality)pDungeonTmp.CheckValue2);
                    ShowHeroHaveStone(m_HeroEquip[2], pDungeonTmp, pDungeonTmp.CheckID3, (ENUM_Quality)pDungeonTmp.CheckValue3);

                    // When limited-time heroes exist, the checked mark is forced on for all three
                    // stone slots, whatever the per-slot result.
                    HeroIDs = pDungeonTmp.GetLimitTimeCompaignUnlockHeroIDs();
                    if (HeroIDs.Count > 0)
                    {
                        for (int i = 0; i < GUI_SLOT_COUNT; ++i)
                        {
                            m_PackageSlot[i].SetStonePart_ShowCheckedVisible(true);
                        }
                    }
                } break;
            case ENUM_EnterChecktype.Hero:
                {
                    ShowHeroInfo(m_PackageSlot[0], pDungeonTmp, pDungeonTmp.CheckID1, pDungeonTmp.CheckValue1);
                    ShowHeroInfo(m_PackageSlot[1], pDungeonTmp, pDungeonTmp.CheckID2, pDungeonTmp.CheckValue2);
                    ShowHeroInfo(m_PackageSlot[2], pDungeonTmp, pDungeonTmp.CheckID3, pDungeonTmp.CheckValue3);
                } break;
            case ENUM_EnterChecktype.Pet:
                {
                    ShowPetInfo(m_PackageSlot[0], pDungeonTmp, pDungeonTmp.CheckID1, pDungeonTmp.CheckValue1);
                    ShowPetInfo(m_PackageSlot[1], pDungeonTmp, pDungeonTmp.CheckID2, pDungeonTmp.CheckValue2);
                    ShowPetInfo(m_PackageSlot[2], pDungeonTmp, pDungeonTmp.CheckID3, pDungeonTmp.CheckValue3);

                    ShowHeroHavePet(m_HeroEquip[0], pDungeonTmp, pDungeonTmp.CheckID1, pDungeonTmp.CheckValue1);
                    ShowHeroHavePet(m_HeroEquip[1], pDungeonTmp, pDungeonTmp.CheckID2, pDungeonTmp.CheckValue2);
                    ShowHeroHavePet(m_HeroEquip[2], pDungeonTmp, pDungeonTmp.CheckID3, pDungeonTmp.CheckValue3);

                    // The same rule as for stones: limited-time heroes force the checked mark on
                    // every pet slot.
                    HeroIDs = pDungeonTmp.GetLimitTimeCompaignUnlockHeroIDs();
                    if (HeroIDs.Count > 0)
                    {
                        for (int i = 0; i < GUI_SLOT_COUNT; ++i)
                        {
                            m_PackageSlot[i].SetPetPart_ShowCheckedVisible(true);
                        }
                    }
                } break;
            case ENUM_EnterChecktype.Dungeon:
                {
                    // A prerequisite dungeon needs no slots; the requirement is shown in the label
                    // by SetLabForElite instead.
                    for (int i = 0; i < GUI_SLOT_COUNT; ++i)
                    {
                        m_PackageSlot[i].SetVisible(false);
                    }
                } break;
        }
    }

    /// <summary>
    /// Shows, for each of the player's heroes with an ID above zero, whether that hero meets the
    /// stone requirement, using the CheckWeaponCard overload that takes a hero ID.
    /// </summary>
    public void ShowHeroHaveStone(S_HeroEquip pHeroEquip, S_Dungeon_Tmp pDungeonTmp, int emWeaponCardType, ENUM_Quality emQuality)
    {
        if (emWeaponCardType <= 0)
        {
            pHeroEquip.SetAllVisible(false);
            return;
        }
        // Quality must be above NEGATIVE and at most LEGEND, the same range that ShowStoneInfo
        // accepts.
        if (emQuality <= ENUM_Quality.NEGATIVE || emQuality > ENUM_Quality.LEGEND)
        {
            pHeroEquip.SetAllVisible(false);
            return;
        }

        List<S_HeroData> pHeroDatas = Project1App.RoleSys().GetHeroDatas();
        foreach (S_HeroData pHeroData in pHeroDatas)
        {
            if (pHeroData.iHeroID <= 0)
            {
                continue;
            }

            pHeroEquip.SetHeroVisible(pHeroData.iHeroID, pDungeonTmp.CheckWeaponCard(emWeaponCardType, emQuality, pHeroData.iHeroID));
        }
    }

    /// <summary>
    /// The pet version of ShowHeroHaveStone: each hero's icon is shown only when CheckPet passes
    /// for that hero with the given pet and level.
    /// </summary>
    public void ShowHeroHavePet(S_HeroEquip pHeroEquip, S_Dungeon_Tmp pDungeonTmp, int PetID, int iExpLv)
    {
        if (PetID <= 0)
        {
            pHeroEquip.SetAllVisible(false);
            return;
        }

        List<S_HeroData> pHeroDatas = Project1App.RoleSys().GetHeroDatas();
        foreach (S_HeroData pHeroData in pHeroDatas)
        {
            if (pHeroData.iHeroID <= 0)
            {
                continue;
            }

            pHeroEquip.SetHeroVisible(pHeroData.iHeroID, pDungeonTmp.CheckPet(PetID, iExpLv, pHeroData.iHeroID));
        }
    }

    //顯示道具
    //參數: 
    //	1) pPackageSlot 要顯示的道具框
    private void ShowItemInfo(cUIPackageSlot pPackageSlot, S_Dungeon_Tmp pDungeonTmp, int ItemID, ENUM_Quality emQuality)
    {
        if (ItemID <= 0)
        {
            pPackageSlot.SetVisible(false);
            return;
        }

        S_ItemData pItem = new S_ItemData();
        pItem.iItemDBFID = ItemID;
        pItem.sCardData = new List<S_CardData>();
        pItem.m_emQulaity = emQuality;
        pItem.bClientData = true;
        pPackageSlot.SetGameData(pItem);

        // The checked mark shows when CheckEliteItem reports that the requirement is met.
        pPackageSlot.SetItemPart_ShowCheckedVisible(pDungeonTmp.CheckEliteItem(ItemID, emQuality));
    }

    //顯示護石
    private void ShowStoneInfo(cUIPackageSlot pPackageSlot, S_Dungeon_Tmp pDungeonTmp, int emWeaponCardType, ENUM_Quality emQuality)
    {
        if (emWeaponCardType <= 0)
        {
            pPackageSlot.SetVisible(false);
            return;
        }
        if (emQuality <= ENUM_Quality.NEGATIVE || emQuality > ENUM_Quality.LEGEND)
        {
            pPackageSlot.SetVisible(false);
            return;
        }

        //由護石類型與護石品質,搜尋護石ID
        int CardID = 0;
        // Resets the order cursor so GetDataByOrder starts from the first entry; the loop stops
        // early on a null entry.
        GameDataDB.WeaponCardDB.ResetByOrder();
        int iDBSize = GameDataDB.WeaponCardDB.GetDataSize();
        for (int i = 0; i < iDBSize; ++i)
        {
            S_WeaponCard_Tmp pWeaponCard = GameDataDB.WeaponCardDB.GetDataByOrder();
            if (pWeaponCard == null)
            {
                break;
            }

            if (pWeaponCard.emWeaponCardType != emWeaponCardType)
            {
                continue;
            }

            if (pWeaponCard.emQuality == emQuality)
            {
                CardID = pWeaponCard.GUID;
                break;
            }
        }

        // With no matching card, the slot is left as it was and only a warning is logged.
        if (CardID == 0)
        {
            Debug.LogWarning("無法取得WeaponCard的emWeaponCardType=[" + emWeaponCardType + "]且emQuality=[" + emQuality + "]的樣版");
            return;
        }

        // Makes a card with count 1 to show in the slot.
        S_CardData pCardData = new S_CardData(CardID, 1);
        pPackageSlot.SetGameData(pCardData);
        // Unlike items and heroes, stones show a disabled overlay when the requirement is not met,
        // so the check result is negated.
        pPackageSlot.SetStonePart_ShowDisableVisible(!pDungeonTmp.CheckWeaponCard(emWeaponCardType, emQuality));
    }

    //顯示英雄
    private void ShowHeroInfo(cUIPackageSlot pPackageSlot, S_Dungeon_Tmp pDungeonTmp, int HeroID, int iLv)
    {
        if (HeroID <= 0)
        {
            pPackageSlot.SetVisible(false);
            return;
        }

        // A placeholder hero with only its ID and the required level, used for display.
        S_HeroData pHeroData = new S_HeroData();
        pHeroData.iHeroID = HeroID;
        pHeroData.iLevel = iLv;
        pPackageSlot.SetGameData(pHeroData);

        // The checked mark shows when CheckHero reports that the hero at this level is owned.
        pPackageSlot.SetHeroPart_ShowCheckedVisible(pDungeonTmp.CheckHero(HeroID, iLv));
    }

    //顯示寵物
    private void ShowPetInfo(cUIPackageSlot pPackageSlot, S_Dungeon_Tmp pDungeonTmp, int PetID, int iExpLv)
    {
        if (PetID <= 0)
        {
            pPackageSlot.SetVisible(false);
            return;
        }

        // A placeholder pet carrying the required experience level.
        S_PetData pNewPetData = new S_PetData(PetID);
        pNewPetData.iExpLv = iExpLv;
        pPackageSlot.SetGameData(pNewPetData);

        // Like stones, pets show a disabled overlay when CheckPet fails.
        pPackageSlot.SetPetPart_ShowDisableVisible(!pDungeonTmp.CheckPet(PetID, iExpLv));
    }

    //隱藏
    public override void Hide()
    {
        // Releases the global button lock that Show set.
        base.Hide();
        NGUIButton.SetLockButton(false);
    }

    /// <summary>
    /// The device back button closes the panel and returns true; the OK and Cancel clicks also come
    /// through here.
    /// </summary>
    public override bool OnDeviceReturnBtnPress()
    {
        Hide();
        return true;
    }

    void OnOkBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }

    void OnCancelBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }

    void OnEnterBtn_Click(NGUIElement Element, object UserData)
    {
        // UserData must be the campaign ID that SetShowLockInfoForActive set, and Enter is shown
        // only for Active dungeons.
        int DungeonCompaignFID = (int)UserData;

        //取得活動的樣版資料
        S_DungeonCompaign_Tmp pCompaignTmp = GameDataDB.DungeonCompaignDB.GetData(DungeonCompaignFID);
        if (pCompaignTmp == null)
        {
            Debug.LogWarning("OnBoard_Click:無法取得活動ID[" + DungeonCompaignFID + "]的樣版");
            return;
        }

        //取得副本 ID
        int DungeonDBFID = pCompaignTmp.DungeonDBFID;
        S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        if (pDungeonTmp == null)
        {
            Debug.LogWarning("無法取得DungeonDBFID[" + DungeonDBFID + "]的樣版");
            return;
        }

        // The campaign's limited-time hero IDs; an empty list returns at once and leaves the panel
        // open.
        List<int> idAry = pDungeonTmp.GetLimitTimeCompaignUnlockHeroIDs();

        //當前武將為限定英雄? 
        if (idAry.Count == 0)
        {
            //不是限定英雄,不處理
            return;
        }

        //是限定英雄,判斷是否為當前武將
        int nCurHeroID = Project1App.RoleSys().GetNowHeroID();
        // If the current hero is not in the list, the first listed hero is selected. For example,
        // with the list [2] and current hero 1, IndexOf gives -1, so hero 2 is selected before
        // entering.
        int nContainHeroLocalID = idAry.IndexOf(nCurHeroID);
        if (nContainHeroLocalID == -1)
        {
            int nFirstHeroID = idAry[0];
            JsonSlot_RoleSync.ClientSetSelectedHeroID(nFirstHeroID);
        }

        // The panel closes before the dungeon entry screen opens as a Day campaign.
        Hide();
        UI_DungeonEnter.Instance.SetShowCompaignDungeon(ENUM_DungeonCompaignType.Day, DungeonCompaignFID);
    }


    void OnEditBtn_Click(NGUIElement Element, object UserData)
    {
        // Same lookup as Enter: the campaign ID comes from the button user data, then the campaign
        // is resolved to its dungeon template.
        int DungeonCompaignFID = (int)UserData;

        //取得活動的樣版資料
        S_DungeonCompaign_Tmp pCompaignTmp = GameDataDB.DungeonCompaignDB.GetData(DungeonCompaignFID);
        if (pCompaignTmp == null)
        {
            Debug.LogWarning("OnBoard_Click:無法取得活動ID[" + DungeonCompaignFID + "]的樣版");
            return;
        }

        //取得副本 ID
        int DungeonDBFID = pCompaignTmp.DungeonDBFID;
        S_Dungeon_Tmp pDungeonTmp = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        if (pDungeonTmp == null)
        {
            Debug.LogWarning("無法取得DungeonDBFID[" + DungeonDBFID + "]的樣版");
            return;
        }

        // Only Stone and Pet open another screen; the other check types do nothing and the panel
        // stays open.
        switch (pDungeonTmp.emEnterCheckType)
        {
            case ENUM_EnterChecktype.Null: break;
            case ENUM_EnterChecktype.ArmonWeapon:
                break;
            case ENUM_EnterChecktype.Stone:
                {
                    Hide();
                    // Stone requirements open the weapon pickup screen for campaigns, after this
                    // panel is hidden.
                    UI_PickupWeaponItem.Instance.SetShowPickupWeapon(null, ENUM_Function.Compaign_List);
                } break;
            case ENUM_EnterChecktype.Hero:
                break;
            case ENUM_EnterChecktype.Pet:
                {
                    Hide();
                    // Pet requirements open the pet view for the current hero.
                    UI_PetView.Instance.SetShowPet(Project1App.RoleSys().GetNowHeroID(), null, ENUM_Function.Compaign_List);
                } break;
        }
    }

}
