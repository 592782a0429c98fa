/*
 * Shows a detail panel for one selected piece of game data: a normal item, armor or weapon, a
 * magic stone card, a pet, or a VIP level page. A caller first gives the panel a slot template
 * through InitPackageSlotInItemMoreInfo, then passes the data and the function to return to
 * through SetShowGameData. SetShowGameData sorts the data into m_emInfoType, and Show later draws
 * m_NowGameData through ShowGameData. ShowGameData resets the shared widgets and hands off to the
 * renderer for that type, which fills the two package slots and the labels in the text map. The
 * back button, the card-effect checkbox and the VIP page buttons all act on the stored data and
 * the stored return function.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;


public class UI_ItemMoreInfo : NGUIChild
{
    private const string GUI_PREFAB_PATH = "ItemMoreInfoGUI";
    /// <summary>
    /// Built on first read of Instance. Building it does not set up the GUI; that waits for
    /// Initialize, which InitPackageSlotInItemMoreInfo also calls when needed.
    /// </summary>
    private static UI_ItemMoreInfo _instance;
    /// <summary>
    /// Cloned into the base GUI by InitTitle; its previous-page button goes to OnBackBtn_Click.
    /// </summary>
    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    private GameObject m_NormalInfoObj;
    /// <summary>
    /// Slot 1 shows the icon of the shown data, and slot 2 shows a weapon or pet skill and starts
    /// each render hidden. Both stay null until InitPackageSlotInItemMoreInfo runs, and
    /// ShowGameData uses them with no null check.
    /// </summary>
    private cUIPackageSlot m_PackageSlot1;
    private cUIPackageSlot m_PackageSlot2;
    /// <summary>
    /// Set once both slots are built and cleared in ReleaseUI, so a caller can tell whether the
    /// slots need building again.
    /// </summary>
    public bool m_bInitPackageSlot;
    private NGUIScrollView m_InfoScrollView;
    private NGUICheckBox m_WithCardEffectCB;
    private GameObject m_VIPInfoObj;
    private NGUIButton m_BuyBtn;
    /// <summary>
    /// The data last passed to SetShowGameData. Show draws it again, and the checkbox and VIP page
    /// handlers read it back; the VIP handlers change its VIPLevel in place.
    /// </summary>
    private I_GameData m_NowGameData;
    private S_ItemBuff m_NowItemBuff;
    /// <summary>
    /// The function bar entry that the back button reopens; ENUM_Function.Null makes back just hide
    /// this panel.
    /// </summary>
    private ENUM_Function m_emReturnFunction;
    /// <summary>
    /// Both positions are read from placeholder objects in Initialize and later serve as the
    /// anchors for the two package slots.
    /// </summary>
    private Vector3 m_RefPos_Item = Vector3.zero;
    private Vector3 m_RefPos_Skill = Vector3.zero;
    private Project1App_DebugSetting m_pDebugSetting;
    /// <summary>
    /// Digit sprites for the VIP level, filled in Initialize and emptied in ReleaseUI.
    /// </summary>
    private List<NGUISprite> m_VIPLvSprites = new List<NGUISprite>();
    private C_TextMapping m_ItemInfoTextMap = new C_TextMapping();
    /// <summary>
    /// Set by CheckGameDataType; it picks the UIName suffix, the renderer used by ShowGameData and
    /// whether the checkbox is shown.
    /// </summary>
    private ENUM_InfoType m_emInfoType;

    private UI_ItemMoreInfo()
        : base("ItemMoreInfoGUI")
    {  
    }

    public static UI_ItemMoreInfo Instance 
    {  
        get 
        { 
            if (_instance == null)  
            {
                _instance = new UI_ItemMoreInfo();
            }
            return _instance; 
        }  
    }

    /// <summary>
    /// Keys into m_ItemInfoTextMap; each value is cast to int when a label is registered or
    /// written, so the values must stay unique.
    /// </summary>
    enum StrID
    {
        ItemName   = 0,  //名稱
        Level      = 1,  //等級
        ItemDesc   = 2,  //道具介紹
        SkillName  = 3,  //技能名稱
        VIPTitle   = 4,  //VIP
        VIPDesc    = 5,  //VIP敘述
        VIPBuyMore = 6,  //VIP爲了升級再買:
    }

    /// <summary>
    /// Null marks data that CheckGameDataType could not place; VIPInfo gets no UIName suffix.
    /// </summary>
    enum ENUM_InfoType
    {
        Null,       
        Item,
        Armor,
        Weapon,
        Pet,
        Stone,
        VIPInfo,
    }

    /// <summary>
    /// Repeat calls return at once. Later steps depend on this order: labels are registered and
    /// placeholder positions are read before the title bar is built, and the panel ends hidden
    /// until Show.
    /// </summary>
    public override void Initialize()
    {      
        if (IsInitialize() == true)
        {
            return;
        }

        base.Initialize();

        m_NormalInfoObj = NGUICustomTools.GetGameObject(m_BaseGUI, "ItemInfo");
        m_InfoScrollView = NGUICustomTools.GetChild<NGUIScrollView>(m_BaseGUI, "InfoPlane(ClippedView)");

        //是否有顯示自動鑲嵌的核心
        NGUICustomTools.SetButton(m_BaseGUI, "WithCardEffectCheckbox", OnWithCardEffect_Click, null, 330);
        m_WithCardEffectCB = NGUICustomTools.GetChild<NGUICheckBox>(m_BaseGUI, "WithCardEffectCheckbox");

        //道具資訊
        m_ItemInfoTextMap.Release();
        // The map is emptied just above, so labels are not registered twice if the GUI is built
        // again.
        m_ItemInfoTextMap.Register_Label(m_BaseGUI, (int)StrID.ItemName, "NameLab");
        m_ItemInfoTextMap.Register_Label(m_BaseGUI, (int)StrID.Level, "LevelNomberLab");
        m_ItemInfoTextMap.Register_Label(m_BaseGUI, (int)StrID.ItemDesc, "ItemDescLab");
        m_ItemInfoTextMap.Register_Label(m_BaseGUI, (int)StrID.SkillName, "SkillNameLab");
        m_pDebugSetting = Project1App.instance.GetDebugSetting();

        // The placeholder's local position is kept before it is destroyed. After that it is gone
        // from the GUI and only the stored vector remains, so this read cannot be repeated later.
        GameObject pGameObject = NGUICustomTools.GetGameObject(m_BaseGUI, "RefPos_Item");
        m_RefPos_Item = pGameObject.transform.localPosition;
        GameObject.DestroyImmediate(pGameObject);

        pGameObject = NGUICustomTools.GetGameObject(m_BaseGUI, "RefPos_Skill");
        m_RefPos_Skill = pGameObject.transform.localPosition;
        GameObject.DestroyImmediate(pGameObject);

        //VIP資訊
        m_VIPInfoObj = NGUICustomTools.GetGameObject(m_BaseGUI, "VIPInfo");        
        NGUICustomTools.SetButton(m_BaseGUI, "NextPageBtn", OnVIPNextPageBtn_Click, null);
        NGUICustomTools.SetButton(m_BaseGUI, "PrePageBtn", OnVIPPrePageBtn_Click, null);
        // The button is kept because ShowGameData hides it for every type and only ShowVIPInfo
        // shows it again.
        m_BuyBtn = NGUICustomTools.SetButton(m_BaseGUI, "BuyBtn", OnBuyBtn_Click, null, 1051);               
        m_ItemInfoTextMap.Register_Label(m_BaseGUI, (int)StrID.VIPTitle, "VIPTitleLabel");
        m_ItemInfoTextMap.Register_Label(m_BaseGUI, (int)StrID.VIPDesc, "VIPInfoDescLab");
        m_ItemInfoTextMap.Register_Label(m_BaseGUI, (int)StrID.VIPBuyMore, "VIPInfoBuyMoreLab");
        // Prepares two digit sprites under the VIP object, which ShowVIPInfo uses to draw the
        // level.
        UITools.InitNumberSprite(m_VIPInfoObj, "Number", "Sprite", m_VIPLvSprites, 2);
        
        InitTitle();
       
        EnalbeFadeEffect(true);

        Hide();
    }

    //道具包裏的背包棟目初始化
    private void InitTitle()
    {
        // Hides the title text but keeps the bar, so its previous-page button still routes to
        // OnBackBtn_Click.
        m_TitleBar.Init_ByAutoClone(m_BaseGUI);
        m_TitleBar.SetTitleVisible(false);
        m_TitleBar.SetPreBtn_CB(OnBackBtn_Click);
    }
    
    /// <summary>
    /// Initializes the panel first, because the slot anchors come from Initialize. The caller's
    /// object becomes slot 1 at the item anchor and is moved into this GUI, and a copy of it
    /// becomes slot 2 at the skill anchor.
    /// </summary>
    public void InitPackageSlotInItemMoreInfo(GameObject pGameObject)
    {
        if (IsInitialize() == false)
        {
            Initialize();
        }

        // The copy is made before InitPackageSlot changes or moves the original, so slot 2 starts
        // from the same untouched template.
        GameObject pGameObject2 = GameObject.Instantiate(pGameObject) as GameObject;

        m_PackageSlot1 = new cUIPackageSlot();
        InitPackageSlot(pGameObject, m_PackageSlot1, m_RefPos_Item);

        m_PackageSlot2 = new cUIPackageSlot();
        InitPackageSlot(pGameObject2, m_PackageSlot2, m_RefPos_Skill);

        m_bInitPackageSlot = true;
    }

    public void InitPackageSlot(GameObject pGameObject, cUIPackageSlot pPackageSlot, Vector3 RefPos)
    {   
        // Sets up the slot on the given object with its background hidden; AddGameObject then
        // attaches it to the panel at RefPos.
        pPackageSlot.Init(pGameObject, -1);
        pPackageSlot.ShowBackground(false);

        NGUICustomTools.AddGameObject(m_BaseGUI, pGameObject, RefPos);
    }

    /// <summary>
    /// Builds a name per content type: for a weapon it returns the base name plus "_Weapon". Null
    /// and VIPInfo return the base name unchanged.
    /// </summary>
    public override string UIName()
    {
        string emInfoType = string.Empty;

        switch (m_emInfoType)
        {          
            case ENUM_InfoType.Item:
                {
                    emInfoType = "_Item";                  
                }
                break;

            case ENUM_InfoType.Armor:
                {
                    emInfoType = "_Armor";
                }
                break;

            case ENUM_InfoType.Weapon:
                {
                    emInfoType = "_Weapon";          
                }
                break;

            case ENUM_InfoType.Pet:
                {
                    emInfoType = "_Pet";        
                }
                break;

            case ENUM_InfoType.Stone:
                {
                    emInfoType = "_Stone";           
                }
                break;

            default:
                {
                    return base.UIName();
                }
        }

        return base.UIName() + emInfoType;
    }
    //設定準備要顯示的Item,RuneCore返回項目
    public void SetShowGameData(I_GameData pGameData, ENUM_Function emReturnFunction)
    {
        // The data is stored here and not drawn yet; Show draws it later. The result of
        // CheckGameDataType is ignored, so data it cannot place stays Null and ShowGameData then
        // falls back to the dungeon map.
        m_NowGameData = pGameData;
        m_emReturnFunction = emReturnFunction;
        CheckGameDataType(m_NowGameData);

        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    /// <summary>
    /// Returns false on null input without changing m_emInfoType, so the previous type remains.
    /// Otherwise the type is reset to Null first, so a type left from earlier data cannot carry
    /// over.
    /// </summary>
    public bool CheckGameDataType(I_GameData pGameData)
    {
        if (pGameData == null)
        {
            return false;
        }

        m_emInfoType = ENUM_InfoType.Null;

        S_ItemData pItemData = pGameData as S_ItemData;
        if (pItemData != null)
        {
            S_Item_Tmp pItemTmp = pItemData.GetItemTmp();
            if (pItemTmp != null)
            {
                switch (pItemTmp.ItemType)
                {
                    case ENUM_ItemType.Item:
                        {
                            m_emInfoType = ENUM_InfoType.Item;
                        }
                        break;
                    
                    case ENUM_ItemType.Armor:
                        {
                            m_emInfoType = ENUM_InfoType.Armor;
                        }
                        break;

                    case ENUM_ItemType.Weapon:
                        {
                            m_emInfoType = ENUM_InfoType.Weapon;
                        }
                        break;

                    default:
                        {
                            // An item whose type is not Item, Armor or Weapon is logged and left
                            // as Null.
                            Debug.LogWarning("沒有針對[" + pItemTmp.ItemType + "]設定對應的類型");
                        }
                        break;
                }
            }
        }

        // These class checks run after the item check, and a later match overwrites an earlier
        // one.
        if (pGameData is S_CardData)
        {
            m_emInfoType = ENUM_InfoType.Stone;
        }

        if(pGameData is S_PetData)
        {
            m_emInfoType = ENUM_InfoType.Pet;
        }

        if (pGameData is S_VIPInfoData)
        {
            m_emInfoType = ENUM_InfoType.VIPInfo;
        }

        return m_emInfoType != ENUM_InfoType.Null;
    }

    public override void Show()
    {
        //刷新顯示資訊
        ShowGameData(m_NowGameData);
        // The content is drawn before the base Show, so it is ready when the panel becomes
        // visible. In the dungeon state the function bar is hidden afterwards.
        base.Show();

        if (Project1App.instance.GetCurrentGameState().name == "DungeonState")
        {
            UI_FunctionBar.Instance.Hide();
        }     
    }

    public override void ReleaseUI()
    {
        // Clearing the flag tells callers to build the slots again. The digit sprite list is
        // emptied as well, and Initialize fills it again.
        m_bInitPackageSlot = false;
        base.ReleaseUI();
        m_VIPLvSprites.Clear();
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
        // Routes the device back key to the same logic as the back button and returns true to
        // report the key as handled.
        OnBackBtn_Click(null, null);
        //返回處理完畢
        return true;
    }

    /// <summary>
    /// A null input logs a warning and switches to the dungeon map. Otherwise every shared widget
    /// is reset to its default, so widgets left on by the previous type do not show through.
    /// </summary>
    private void ShowGameData(I_GameData pGameData)
    {  
        if (pGameData == null)
        {
            Debug.LogWarning("ShowGameData:沒有可以顯示的GameData");
            UI_DungeonMap.Instance.SetShowDungeonMap();
            return;
        }
        // Slot 2 starts hidden; only SetSkillIcon and ShowPet make it visible again.
        m_PackageSlot2.SetVisible(false);

        m_ItemInfoTextMap.ClearAllText();
        m_WithCardEffectCB.SetVisible(false);
        m_BuyBtn.SetVisible(false);
        m_NormalInfoObj.SetActive(true);
        m_VIPInfoObj.SetActive(false);

        // Item, Armor and Weapon share one renderer; true tells ShowItem to load the checkbox
        // state from the package sort setting.
        switch (m_emInfoType)
        {
            case ENUM_InfoType.Item:
            case ENUM_InfoType.Armor:
            case ENUM_InfoType.Weapon:
                {
                    ShowItem(pGameData as S_ItemData, true);
                }
                break;

            case ENUM_InfoType.Stone:
                {
                    ShowStone(pGameData as S_CardData);
                }
                break;

            case ENUM_InfoType.Pet:
                {
                    ShowPet(pGameData as S_PetData);
                }
                break;

            case ENUM_InfoType.VIPInfo:
                {
                    ShowVIPInfo(pGameData as S_VIPInfoData);
                }
                break;

            default:
                {
                    Debug.LogWarning("沒有針對此種GameData進行顯示設計");
                    UI_DungeonMap.Instance.SetShowDungeonMap();
                }
                break;
        }

        m_InfoScrollView.ResetPosition();
        // Runs after the renderer, so it overrides ShowItem turning the checkbox on. As a result,
        // only weapons show the checkbox.
        m_WithCardEffectCB.SetVisible(m_emInfoType == ENUM_InfoType.Weapon);
    }

    private void ShowItemBuff(S_ItemBuff pItemBuff)
    {
        if (IsInitialize() == false)
        {
            Initialize();
        }

        if (pItemBuff == null)
        {
            Debug.LogWarning("UI_ItemMoreInfo.Show:傳入的ItemBuff資訊為null`");
            return;
        }
    }

    /// <summary>
    /// When bFirstShow is false, as on a checkbox click, the checkbox keeps the user's choice
    /// instead of being loaded again from the package setting.
    /// </summary>
    private void ShowItem(S_ItemData pItemData, bool bFirstShow)
    {
        if (pItemData == null)
        {
            Debug.LogWarning("UI_ItemMoreInfo.ShowItem:傳入的道具資訊為null");
            return;
        }

        m_WithCardEffectCB.SetVisible(true);

        if (bFirstShow)
        {
            m_WithCardEffectCB.SetChecked(UI_ItemPackage.Instance.GetSortWithCardEffect());
        }

        //顯示道具Icon
        ShowIcon(pItemData);
        
        // The icon is already set at this point, so an item with no template still shows its icon
        // but no text.
        S_Item_Tmp pItemTmp = pItemData.GetItemTmp();

        if (pItemTmp == null)
        {
            Debug.LogWarning("UI_ItemMoreInfo.Show:無法取得道具["+ pItemData.iItemDBFID +"]的樣版");
            return;
        }

        m_ItemInfoTextMap.ShowText((int)StrID.ItemName, pItemData.GetItemName_WithColor());

        //顯示人物的等級
        int iHeroID = Project1App.RoleSys().GetNowHeroID();
        // The level string is built for the hero selected now, which may not be the hero wearing
        // the item.
        m_ItemInfoTextMap.ShowText((int)StrID.Level, cUIShowInfo.GetLevelString(pItemData, iHeroID));        

        // The checkbox decides whether magic stone card effects are included in the description.
        bool bWithCardEffect = m_WithCardEffectCB.IsChecked();
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, cUIShowInfo.GetItemInfo(pItemData, "\n", -1, bWithCardEffect));
         
        // Only weapons get a skill icon, and the debug text is added after the main description.
        SetSkillIcon(pItemData, pItemTmp);

        //顯示道具相關Debug資訊 
        if(pItemTmp.ItemType == ENUM_ItemType.Weapon)
        {
            ShowWeaponDebugInfo(pItemData, pItemTmp);
        }

        if (pItemTmp.ItemType == ENUM_ItemType.Armor)
        {
            ShowArmorDebugInfo(pItemData, pItemTmp);
        }
    }
    /// <summary>
    /// Slot 1 draws the data with its name and function button hidden.
    /// </summary>
    private void ShowIcon(I_GameData pGameData)
    {
        m_PackageSlot1.SetGameData(pGameData);
        //武器裝備要隱藏Name,裝備特性需從Package Data移除
        m_PackageSlot1.ShowNameVisible(false);
        m_PackageSlot1.SetFunButtonVisible(false);
    }

    /// <summary>
    /// The skill ID is read from the iStone entry at the StoneID_SmallSkill index. If no template
    /// exists for that ID, slot 2 stays hidden from the reset in ShowGameData.
    /// </summary>
    private void SetSkillIcon(S_ItemData pItemData, S_Item_Tmp pItemTmp)
    {
        if(pItemData == null || pItemTmp == null)
        {
            return;
        }

        //不是武器沒有技能
        if (pItemTmp.ItemType != ENUM_ItemType.Weapon)
        {
            return;
        }

        //取出道具的技能
        int iSkilleID = pItemData.iStone[(int)ENUM_WeaponStoneID.StoneID_SmallSkill];
        S_WeaponSkill_Tmp pSkillTmp = GameDataDB.WeaponSkillDB.GetData(iSkilleID);
        if (pSkillTmp == null)
        {
            Debug.LogWarning("SetSkillIcon:無法取得ComboSkillID["+ iSkilleID +"]的樣版");
            return;
        }

        m_PackageSlot2.SetVisible(true);
        // A new S_SkillData is made from the ID, so slot 2 shows the skill and not the weapon.
        S_SkillData pSkillData = new S_SkillData(iSkilleID);
        m_PackageSlot2.SetGameData(pSkillData);

        //顯示技能名稱
        m_ItemInfoTextMap.ShowText((int)StrID.SkillName, GameDataDB.StrID(234));
    }
    
    private void ShowWeaponDebugInfo(S_ItemData pItemData, S_Item_Tmp pItemTmp)
    {
        // Debug text is written only when the HUD debug setting ShowRoleAttr is on. Each later
        // ShowText passes false, and these calls add to the description built by ShowItem.
        if (m_pDebugSetting == null || m_pDebugSetting.HudSetting.ShowRoleAttr == false)
        {
            return;
        }

        //顯示武器的相關數據
        //------武器本身的大技------
        //------武器其它的技能------
        //------魔法石本身的技能------

        //取出目前武器裝備者的等級,計算技能用
        S_HeroData pHeroData = Project1App.RoleSys().GetHeroData(pItemData.iEquipHeroID);
        // If the hero wearing the weapon is not found, for example when the weapon is unequipped,
        // skills are worked out at level 1.
        int iLevel = 1;
        if (pHeroData != null)
        {
            iLevel = pHeroData.iLevel;
        }

        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, "\n=======Debug資訊=========\n", false);
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, string.Format("\n道具位置:{0}\n", pItemData.ItemPos), false);
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, "\n======武器玄石加乘值=========\n", false);
        
        //玄石加值的設定
        string strDebug = string.Empty;
        // Covers stone indexes below StoneID_SmallSkill and skips values of zero or less. For
        // example, stones [0]=5 and [2]=7 give "[0]:5,[2]:7,".
        for(int i = 0; i < (int)ENUM_WeaponStoneID.StoneID_SmallSkill; i++)
        {
            if (pItemData.iStone[i] <= 0)
            {
                continue;
            }

            strDebug += string.Format("[{0}]:{1},", i, pItemData.iStone[i]); 
        }

        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, strDebug, false);

        //顯示武器大技的ID
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, "\n======武器大技基本ID=========\n", false);
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, string.Format("大技ID:{0}", pItemData.iStone[(int)ENUM_WeaponStoneID.StoneID_SmallSkill]), false);

        //武器技能
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, "\n======武器技能資訊=========\n", false);
        S_WeaponSkill_Tmp pSkillTmp = new S_WeaponSkill_Tmp();

        //把武器的大技取出顯示
        S_WeaponSkill_Tmp.GetWeaponSkillTmp_ByItemData(iLevel, pItemData, true, ref pSkillTmp);
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, pSkillTmp.ToString(), false);

        //把武器的技能取出顯示
        pSkillTmp = GameDataDB.WeaponSkillDB.GetData(pItemTmp.WeaponTmp.WeaponSkillID);
        if (pSkillTmp != null)
        {
            m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, "\n++++武器本身的技能+++++", false);
            m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, pSkillTmp.ToString(), false);
        }

        for (int i = 0; i < (int)ENUM_WeaponStoneID.StoneID_SmallSkill; i++)
        {
            if (pItemData.iStone[i] <= 0)
            {
                continue;
            }

            pSkillTmp = GameDataDB.WeaponSkillDB.GetData(pItemData.iStone[i]);
            if (pSkillTmp != null)
            {
                m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, "\n++++武器玄石"+ i + "的技能+++++\n", false);
                m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, pSkillTmp.ToString(), false);
            }
        }
        
        // Cards that report empty are skipped; a card with no template still prints its skill,
        // just with an empty name.
        foreach(S_CardData cardData in pItemData.sCardData)
        {
            if (cardData.IsEmpty())
            {
                continue;
            }

            string strCardName = string.Empty;
            S_WeaponCard_Tmp weaponCardTmp = GameDataDB.WeaponCardDB.GetData(cardData.iCardDBFID);
            if (weaponCardTmp != null)
            {
                strCardName = weaponCardTmp.GetName_WithColor();
            }

            pSkillTmp = S_WeaponCard_Tmp.GetWeaponSkillTmpOnWeaponCard_ForWeaponItem(pItemData.iItemDBFID, cardData);
            if(pSkillTmp != null)
            {        
                m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, "===魔法石" + strCardName + "的技能====\n", false);
                m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, pSkillTmp.ToString(), false);
            }
        }
    }

    private void ShowArmorDebugInfo(S_ItemData pItemData, S_Item_Tmp pItemTmp)
    {
        // Same debug gate as for weapons; for armor only the stone values are added.
        if (m_pDebugSetting == null || m_pDebugSetting.HudSetting.ShowRoleAttr == false)
        {
            return;
        }

        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, "\n=======Debug資訊=========\n", false);
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, string.Format("\n道具位置:{0}\n", pItemData.ItemPos), false);
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, "\n======裝備玄石加乘值=========\n", false);
        string strDebug = string.Empty;
        for (int i = 0; i < (int)ENUM_WeaponStoneID.StoneID_SmallSkill; i++)
        {
            if (pItemData.iStone[i] <= 0)
            {
                continue;
            }

            strDebug += string.Format("[{0}]:{1},", i, pItemData.iStone[i]);
        }

        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, strDebug, false);
    }

    private void ShowStone(S_CardData pCardData)
    {
        if (pCardData == null)
        {
            Debug.LogWarning("UI_ItemMoreInfo.ShowStone:傳入的道具資訊為null`");
            return;
        }

        //顯示道具Icon
        ShowIcon(pCardData);

        // The icon is drawn before the template lookup, so a card with no template still shows its
        // icon.
        S_WeaponCard_Tmp pCardwTmp = pCardData.GetWeaponCardTmp();
        if (pCardwTmp == null)
        {
            Debug.LogWarning("UI_ItemMoreInfo.Show:無法取得魔法石["+ pCardData.iCardDBFID +"]的樣版");
            return;
        }

        m_ItemInfoTextMap.ShowText((int)StrID.ItemName, pCardwTmp.GetName_WithColor());
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, cUIShowInfo.GetWeaponCardInfo(pCardData));        
    }

    private void ShowPet(S_PetData pPetData)
    {        
        if(pPetData == null)
        {
            Debug.LogWarning("UI_ItemMoreInfo.ShowPet:傳入的道具資訊為null`");
            return;
        }

        //關閉寵物技能的顯示
        bool keepShowSkillInfo = pPetData.bShowSkillInfo;
        // The pet's display flags are turned off just before slot 1 draws it, so the icon has
        // neither skill nor team state.
        pPetData.bShowSkillInfo = false;

        //關閉寵物出陣顯示
        bool keepShowPetTeamState = pPetData.bShowPetTeamState;
        pPetData.bShowPetTeamState = false;
        //顯示道具Icon
        ShowIcon(pPetData);

        //取消缺少寵物的顯示
        m_PackageSlot1.SetPetPart_ShowDisableVisible(false);

        //關閉寵物強化特效顯示
        m_PackageSlot1.SetPetPart_SetStrengthenEffectVisible(false);

        //有顯示技能
        pPetData.bShowSkillInfo = true;

        m_PackageSlot2.SetVisible(true);

        //顯示寵物技能CD
        m_PackageSlot2.SetGameData(pPetData);
        m_PackageSlot2.ShowNameVisible(false);
        m_PackageSlot2.SetPetPart_ShowDisableVisible(false);
        m_PackageSlot2.SetPetPart_SetStrengthenEffectVisible(false);
        // Both flags go back to their saved values, so the shared pet data is left as it was once
        // both slots have drawn it.
        pPetData.bShowSkillInfo = keepShowSkillInfo;
        pPetData.bShowPetTeamState = keepShowPetTeamState;
        //顯示技能名稱
        m_ItemInfoTextMap.ShowText((int)StrID.SkillName, GameDataDB.StrID(420));

        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
        if (pPetTmp == null)
        {
            Debug.LogWarning("UI_ItemMoreInfo.Show:無法取得寵物["+ pPetData.iPetID +"]的樣版");
            return;
        }

        m_ItemInfoTextMap.ShowText((int)StrID.ItemName, pPetTmp.GetName_WithColor());
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, cUIShowInfo.GetPetInfo(pPetData));
    }

    /// <summary>
    /// Switches to the VIP layout, shows the buy button and draws the VIP level as left-aligned
    /// digits.
    /// </summary>
    private void ShowVIPInfo(S_VIPInfoData pVIPData)
    {
        m_NormalInfoObj.SetActive(false);
        m_VIPInfoObj.SetActive(true);

        ShowIcon(pVIPData);
        m_BuyBtn.SetVisible(true);

        m_ItemInfoTextMap.ShowText((int)StrID.VIPTitle, "VIP");
        UITools.ShowNumberSprite(pVIPData.VIPLevel, m_VIPLvSprites, UINumberType.No12, UINumberSide.Left);

        //如果是要顯示一整份數值表的話
        if (pVIPData.emType == ENUM_VIPType.VIPLevelValue)
        {
            // This walks every shown VIP type from VIPLevelValue up to Show_Max and appends one line
            // for each. Types with an empty description are skipped.
            for (ENUM_VIPType emType = ENUM_VIPType.VIPLevelValue;
                emType < ENUM_VIPType.Show_Max; ++emType )
            {
                string strVIPDest = S_VIPSetting_Tmp.GetVIPDest(emType, pVIPData.VIPLevel);
                if (strVIPDest.Length == 0)
                {
                    continue;
                }

                m_ItemInfoTextMap.ShowText((int)StrID.VIPDesc, strVIPDest + "\n", false);
            }
        }
        else
        {
            // Not a full table: the level-value line replaces the old text, then the description
            // for the selected VIP type is added after it.
            string strDest = S_VIPSetting_Tmp.GetVIPDest(ENUM_VIPType.VIPLevelValue, pVIPData.VIPLevel);
            m_ItemInfoTextMap.ShowText((int)StrID.VIPDesc, strDest + "\n", true);

            strDest = S_VIPSetting_Tmp.GetVIPDest(pVIPData);
            m_ItemInfoTextMap.ShowText((int)StrID.VIPDesc, strDest, false);
        }

        ShowVIPInfo_BuyMore(pVIPData);
    }
    
    //顯示升級VIP還要花多少錢
    private void ShowVIPInfo_BuyMore(S_VIPInfoData pVIPData)
    {
        // Nothing is shown when the player's VIP level already reaches the level on the page.
        int nowlv = Project1App.RoleSys().GetVIPLevel();
        if (nowlv >= pVIPData.VIPLevel)
        {
            return;
        }

        // Row 0 of the VIP settings holds the table that VIPInfo is indexed by level.
        S_VIPSetting_Tmp pVIP_Tmp = GameDataDB.VIPSettingDB.GetData(0);
        if (pVIP_Tmp == null)
        {
            return;
        }

        if (pVIPData.VIPLevel >= pVIP_Tmp.VIPInfo.Length + 1)
        {
            return;
        }

        //增加的鑽石 2014/02/14:以前購買過貨幣的道具也要算入(以VIP來説)
        int iMoney = (pVIP_Tmp.VIPInfo[pVIPData.VIPLevel] - Project1App.RoleSys().GetItemMallMoneySum());

        string strBuyText = string.Format(GameDataDB.StrID(1052), iMoney);
        m_ItemInfoTextMap.ShowText((int)StrID.VIPBuyMore, strBuyText);
    }

    // buttons ================================================================

    private void OnBackBtn_Click(NGUIElement Element, object UserData)
    {     
        // In the dungeon state back only hides the panel and does not reopen any other function.
        if (Project1App.instance.GetCurrentGameState().name == "DungeonState")
        {
            Hide();
            return;
        }

        ENUM_Function emFunction = m_emReturnFunction;
        switch (emFunction)
        {           
            // With no return function set, back just hides the panel.
            case ENUM_Function.Null:
                {
                    Hide();
                }
               return;
        }

        m_NowItemBuff = null;

        NGUIChild pChild = UI_FunctionBar.Instance.GetFunctionUI(m_emReturnFunction);
        // If the return function has no UI, the dungeon map is shown instead.
        if (pChild == null)
        {    
            UI_DungeonMap.Instance.SetShowDungeonMap();
            return;
        }

        // Package UIs are told they are being reopened from this panel before the previous-page
        // fade type is set and they are opened.
        if ( pChild is UI_IPackagebase )
        {
            UI_IPackagebase pPackagebase = pChild as UI_IPackagebase;
            pPackagebase.SetReturnFromItemMoreInfo();
        }

        pChild.SetFadeInType_PrevPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(m_emReturnFunction);
    }
    
    private void OnWithCardEffect_Click(NGUIElement Element, object UserData)
    {
        // Draws the current data again as an item with false, so the checkbox keeps the value the
        // user just set.
        S_ItemData pItemData = m_NowGameData as S_ItemData;
        ShowItem(pItemData, false);
    }

    //點下購物按鈕
    private void OnBuyBtn_Click(NGUIElement Element, object UserData)
    {
        // Opens the store list for item mall money.
        UI_StoreList.Instance.SetShowStoreList(ENUM_StoreType.ItemMallMoney, 1);
    }

    /// <summary>
    /// Works only while VIP data is shown. The level stays at or below VIPInfo.Length - 1, so a
    /// table of 11 entries stops at level 10. The data is changed in place and drawn again through
    /// ShowGameData, so m_emInfoType stays VIPInfo.
    /// </summary>
    private void OnVIPNextPageBtn_Click(NGUIElement Element, object UserData)
    {
        S_VIPInfoData pVIPData = m_NowGameData as S_VIPInfoData;
        if (pVIPData == null)
        {
            Debug.LogWarning("目前不是顯示VIP資訊");
            return;
        }

        S_VIPSetting_Tmp pVIP_Tmp = GameDataDB.VIPSettingDB.GetData(0);
        if (pVIP_Tmp == null)
        {
            return;
        }

        if (pVIPData.VIPLevel >= pVIP_Tmp.VIPInfo.Length - 1)
        {
            return;
        }

        pVIPData.VIPLevel++;
        ShowGameData(pVIPData);
    }

    private void OnVIPPrePageBtn_Click(NGUIElement Element, object UserData)
    {   
        S_VIPInfoData pVIPData = m_NowGameData as S_VIPInfoData;
        if (pVIPData == null)
        {            
            Debug.LogWarning("目前不是顯示VIP資訊");
            return;
        }

        // Level 0 is the lowest page; below that the button does nothing.
        if (pVIPData.VIPLevel <= 0)
        {
            return;
        }

        pVIPData.VIPLevel--;
        ShowGameData(pVIPData);
    }
}
