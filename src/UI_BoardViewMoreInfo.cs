/*
 * Singleton info panel that lists the weapon cards or pets that can currently be drawn for a lotto
 * type (Stone or Pet) and a money type (Fame or ItemMallMoney). The names are grouped by quality,
 * and a heading name and icon are added. SetShowForLotto records the lotto type, money type,
 * button callback and return UI, then asks the function bar to open this panel. Show dispatches on
 * the return UI to ShowLottoInfo, which builds the text through SetInfoData,
 * GetInfoQualityDataText and GetInfoQualityData, and these scan LottoDB through GetWeaponCardDatas
 * or GetPetDatas. The back button and the device return key go back to whichever UI was recorded.
 */
using System;
using System.Collections.Generic;

public class UI_BoardViewMoreInfo : GameFramework.NGUIChild
{
    private const string GUI_PREFAB_PATH = "BoardViewMoreInfoGUI";
    private static UI_BoardViewMoreInfo _instance;
    private NGUIScrollView m_InfoScrollView;
    /// <summary>
    /// Chooses both the content that Show builds and the screen that the back action returns to; it
    /// also changes UIName.
    /// </summary>
    private ENUM_Function m_emReturnUI;
    private ENUM_LottoType m_emLottoType;
    private ENUM_MoneyType m_emMoneType;
    /// <summary>
    /// Stored by SetShowForLotto and applied to the board-view button only when ShowLottoInfo runs.
    /// </summary>
    private NGUIEventCallBack m_CallBack;
    private NGUISprite m_BoardViewIconSprite;
    private NGUIButton m_BoardViewBtn;
    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    /// <summary>
    /// Both lists are replaced with a fresh query result each time the text is built; nothing reads
    /// them outside this class.
    /// </summary>
    private List<S_WeaponCard_Tmp> m_WeaponCardDatas = new List<S_WeaponCard_Tmp>();
    private List<S_Pet_Tmp> m_PetDatas = new List<S_Pet_Tmp>();
    private C_TextMapping m_ItemInfoTextMap = new C_TextMapping();

    /// <summary>
    /// Keys into m_ItemInfoTextMap's registered labels, not GameDataDB string IDs.
    /// </summary>
    private enum StrID
    {
        ItemName = 0,
        ItemDesc = 1,
    }

    private UI_BoardViewMoreInfo() : base(GUI_PREFAB_PATH)
    {
    }

    public static UI_BoardViewMoreInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_BoardViewMoreInfo();
            }
            return _instance;
        }
    }

    public override void Initialize()
    {
        if (IsInitialize())
        {
            return;
        }
        base.Initialize();
        m_InfoScrollView = GameFramework.NGUICustomTools.GetChild<NGUIScrollView>(m_BaseGUI, "InfoPlane(ClippedView)");
        // Clears earlier registrations before the two labels are registered under their StrID
        // keys.
        m_ItemInfoTextMap.Release();
        m_ItemInfoTextMap.Register_Label(m_BaseGUI, (int)StrID.ItemName, "NameLab");
        m_ItemInfoTextMap.Register_Label(m_BaseGUI, (int)StrID.ItemDesc, "ItemDescLab");
        m_BoardViewIconSprite = GameFramework.NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "BoardViewIconSprit");
        m_BoardViewBtn = GameFramework.NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "BoardViewBtn");
        m_BoardViewBtn.SetClickSound("sound002");
        InitTitle();
        EnalbeFadeEffect(true);
        // The panel stays hidden after initialization until Show is called.
        Hide();
    }

    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI, 0);
        m_TitleBar.SetTitleVisible(false);
        m_TitleBar.SetPreBtn_CB(new NGUIEventCallBack(OnBackBtn_Click));
    }

    public override String UIName()
    {
        // With a Lotto return UI the name gets the suffix "_Lotto", giving a different UI name
        // than with any other return UI.
        string suffix = string.Empty;
        switch (m_emReturnUI)
        {
            case ENUM_Function.Lotto:
                suffix = "_Lotto";
                break;
        }
        return base.UIName() + suffix;
    }

    public void SetBoardViewBtn_CB(NGUIEventCallBack pCB)
    {
        m_BoardViewBtn.OnClickCallBack = pCB;
        // A null callback hides the button, so the button appears only when there is an action to
        // run.
        m_BoardViewBtn.SetVisible(pCB != null);
    }

    private void SetShowBoardViewMoreInfo(ENUM_Function ReturnUI)
    {
        m_emReturnUI = ReturnUI;
        // Reachable only through SetShowForLotto, so the lotto fields are always set before the
        // function bar opens the panel.
        SetFadeInType_NextPage();
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
    }

    public void SetShowForLotto(ENUM_LottoType emLottoType, ENUM_MoneyType emMonetype, NGUIEventCallBack pCB, ENUM_Function ReturnUI)
    {
        m_emLottoType = emLottoType;
        m_emMoneType = emMonetype;
        m_CallBack = pCB;
        SetShowBoardViewMoreInfo(ReturnUI);
    }

    public void ShowLottoInfo()
    {
        // Initializes on demand, because the button, text map and sprite must exist before they
        // are filled.
        if (!IsInitialize())
        {
            Initialize();
        }
        SetBoardViewBtn_CB(m_CallBack);
        m_BoardViewBtn.Text = GameDataDB.StrID(912);
        SetInfoData();
        // Each lotto and money pair picks a name string and an icon. Money types other than Fame
        // and ItemMallMoney leave the previous name and icon in place.
        if (m_emLottoType == ENUM_LottoType.Stone)
        {
            switch (m_emMoneType)
            {
                case ENUM_MoneyType.Fame:
                    SetCommonData(492, "BoardBase_Icon43");
                    break;
                case ENUM_MoneyType.ItemMallMoney:
                    SetCommonData(491, "BoardBase_Icon42");
                    break;
            }
        }
        else if (m_emLottoType == ENUM_LottoType.Pet)
        {
            switch (m_emMoneType)
            {
                case ENUM_MoneyType.Fame:
                    SetCommonData(656, "BoardBase_Icon47");
                    break;
                case ENUM_MoneyType.ItemMallMoney:
                    SetCommonData(655, "BoardBase_Icon46");
                    break;
            }
        }
    }

    public List<S_WeaponCard_Tmp> GetWeaponCardDatas(ENUM_MoneyType emType)
    {
        List<S_WeaponCard_Tmp> result = new List<S_WeaponCard_Tmp>();
        DateTime now = Project1App.instance.GetServerTimeNow();
        // LottoDB is read through a shared ordered cursor, so it has to be reset before each full
        // pass.
        GameDataDB.LottoDB.ResetByOrder();
        for (int i = 0; i < GameDataDB.LottoDB.GetDataSize(); i++)
        {
            S_Lotto_Tmp lotto = GameDataDB.LottoDB.GetDataByOrder();
            // A lotto is skipped if it has not started or has already ended; a date is checked
            // only when it is set. A begin or end time equal to the current server time also
            // counts as inactive.
            if ((lotto.BeginDate != null && lotto.tBeginDate >= now) || (lotto.EndData != null && lotto.tEndData <= now))
            {
                continue;
            }
            if (lotto.ContentType != ENUM_LottoContentType.WeaponCard)
            {
                continue;
            }
            // Friend-cost lottos match only Fame and ItemMall-cost lottos match only
            // ItemMallMoney; any other combination adds nothing. For example, a Fame query against
            // an active Friend lotto whose LottoInfo lists cards a and b, where a has
            // Friend_Probability 0, returns only b.
            if (lotto.CostType == ENUM_LottoCostType.Friend && emType == ENUM_MoneyType.Fame)
            {
                foreach (int id in lotto.LottoInfo)
                {
                    S_WeaponCard_Tmp card = GameDataDB.WeaponCardDB.GetData(id);
                    // Unknown IDs and cards that cannot be drawn at this cost are left out. A card
                    // listed in two active lottos is added twice.
                    if (card != null && card.Friend_Probability > 0)
                    {
                        result.Add(card);
                    }
                }
            }
            else if (lotto.CostType == ENUM_LottoCostType.ItemMall && emType == ENUM_MoneyType.ItemMallMoney)
            {
                foreach (int id in lotto.LottoInfo)
                {
                    S_WeaponCard_Tmp card = GameDataDB.WeaponCardDB.GetData(id);
                    if (card != null && card.Store_Probability > 0)
                    {
                        result.Add(card);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Same filtering as GetWeaponCardDatas, but it keeps pet lottos and looks up ids in PetDB.
    /// </summary>
    public List<S_Pet_Tmp> GetPetDatas(ENUM_MoneyType emType)
    {
        List<S_Pet_Tmp> result = new List<S_Pet_Tmp>();
        DateTime now = Project1App.instance.GetServerTimeNow();
        GameDataDB.LottoDB.ResetByOrder();
        for (int i = 0; i < GameDataDB.LottoDB.GetDataSize(); i++)
        {
            S_Lotto_Tmp lotto = GameDataDB.LottoDB.GetDataByOrder();
            if ((lotto.BeginDate != null && lotto.tBeginDate >= now) || (lotto.EndData != null && lotto.tEndData <= now))
            {
                continue;
            }
            if (lotto.ContentType != ENUM_LottoContentType.Pet)
            {
                continue;
            }
            if (lotto.CostType == ENUM_LottoCostType.Friend && emType == ENUM_MoneyType.Fame)
            {
                foreach (int id in lotto.LottoInfo)
                {
                    S_Pet_Tmp pet = GameDataDB.PetDB.GetData(id);
                    if (pet != null && pet.Friend_Probability > 0)
                    {
                        result.Add(pet);
                    }
                }
            }
            else if (lotto.CostType == ENUM_LottoCostType.ItemMall && emType == ENUM_MoneyType.ItemMallMoney)
            {
                foreach (int id in lotto.LottoInfo)
                {
                    S_Pet_Tmp pet = GameDataDB.PetDB.GetData(id);
                    if (pet != null && pet.Store_Probability > 0)
                    {
                        result.Add(pet);
                    }
                }
            }
        }
        return result;
    }

    public void SetCommonData(Int32 NameStrID, String Icon)
    {
        // Fills the name label from a GameDataDB string ID and swaps the icon sprite.
        m_ItemInfoTextMap.ShowText((int)StrID.ItemName, GameDataDB.StrID(NameStrID), true);
        m_BoardViewIconSprite.SetSpriteName(Icon);
    }

    public void SetInfoData()
    {
        // For a lotto type other than Stone or Pet no list is built and every quality section
        // comes back empty, so only the heading text from StrID(915) is shown.
        if (m_emLottoType == ENUM_LottoType.Stone)
        {
            m_WeaponCardDatas = GetWeaponCardDatas(m_emMoneType);
        }
        else if (m_emLottoType == ENUM_LottoType.Pet)
        {
            m_PetDatas = GetPetDatas(m_emMoneType);
        }
        string text = GameDataDB.StrID(915);
        text += "\n\n";
        // Sections are added from highest to lowest quality, and empty sections add nothing.
        text += GetInfoQualityDataText(ENUM_Quality.Orange);
        text += GetInfoQualityDataText(ENUM_Quality.Purple);
        text += GetInfoQualityDataText(ENUM_Quality.Blue);
        text += GetInfoQualityDataText(ENUM_Quality.Green);
        text += GetInfoQualityDataText(ENUM_Quality.Normal);
        m_ItemInfoTextMap.ShowText((int)StrID.ItemDesc, text, true);
    }

    public String GetInfoQualityDataText(ENUM_Quality emType)
    {
        string names = string.Empty;
        string text = string.Empty;
        // The header string ID is 310 plus the quality's numeric value, wrapped in angle brackets.
        text += string.Format("<{0}>", GameDataDB.StrID(310 + (int)emType));
        text += "\n";
        names += GetInfoQualityData(emType);
        // Normal, Green and Blue also gather the Soul_1, Soul_2 and Soul_3 names. For example,
        // Blue with no Blue cards but one Soul_3 card still yields its header followed by that one
        // name.
        switch (emType)
        {
            case ENUM_Quality.Normal:
                names += GetInfoQualityData(ENUM_Quality.Soul_1);
                break;
            case ENUM_Quality.Green:
                names += GetInfoQualityData(ENUM_Quality.Soul_2);
                break;
            case ENUM_Quality.Blue:
                names += GetInfoQualityData(ENUM_Quality.Soul_3);
                break;
        }
        // With no names at all, the whole section, header included, is dropped.
        if (names == string.Empty)
        {
            return string.Empty;
        }
        text += names;
        text += "\n\n";
        return text;
    }

    public String GetInfoQualityData(ENUM_Quality emQuality)
    {
        string names = string.Empty;
        if (m_emLottoType == ENUM_LottoType.Stone)
        {
            // The list is rebuilt on every call, so a single SetInfoData scans LottoDB nine times:
            // once itself and once for each of the eight quality queries.
            m_WeaponCardDatas = GetWeaponCardDatas(m_emMoneType);
            foreach (S_WeaponCard_Tmp card in m_WeaponCardDatas)
            {
                if (card.emQuality == emQuality)
                {
                    // Names are joined with the StrID(913) separator, which is placed only between
                    // names and never in front of the first.
                    if (names != string.Empty)
                    {
                        names += GameDataDB.StrID(913);
                    }
                    names += card.GetName_WithColor();
                }
            }
        }
        else if (m_emLottoType == ENUM_LottoType.Pet)
        {
            m_PetDatas = GetPetDatas(m_emMoneType);
            foreach (S_Pet_Tmp pet in m_PetDatas)
            {
                if (pet.emQuality == emQuality)
                {
                    if (names != string.Empty)
                    {
                        names += GameDataDB.StrID(913);
                    }
                    names += pet.GetName_WithColor();
                }
            }
        }
        return names;
    }

    public override void Show()
    {
        base.Show();
        switch (m_emReturnUI)
        {
            case ENUM_Function.Lotto:
                ShowLottoInfo();
                break;
            default:
                // Any other return UI only logs a warning, and the content is not refreshed.
                UnityEngine.Debug.LogWarning(UIName() + ".Show:沒有支援返回界面[" + m_emReturnUI + "]的實作");
                break;
        }
    }

    public override void ReleaseUI()
    {
        base.ReleaseUI();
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
        // A Map return reopens the dungeon map's function and a Lotto return re-shows
        // UI_LottoMain. Any other value logs a warning and falls back to the dungeon map. True is
        // returned in every case.
        switch (m_emReturnUI)
        {
            case ENUM_Function.Map:
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
            case ENUM_Function.Lotto:
                UI_LottoMain.Instance.Show_ForReturn();
                break;
            default:
                UnityEngine.Debug.LogWarning("UI_Role.OnDeviceReturnBtnPress:沒有支援返回界面[" + m_emReturnUI + "]的實作");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }
        return true;
    }

    private void OnBackBtn_Click(NGUIElement Element, Object UserData)
    {
        OnDeviceReturnBtnPress();
    }
}
