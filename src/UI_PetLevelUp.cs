/*
 * Shows a pet's level-up panel as a lazily created singleton: new and old level digits, the pet's
 * attribute info and the pet model on the UI. Callers queue pending level-ups with
 * AddLevelUpPetData, and Show_NextLevelUp takes one at a time from the front of the queue. The
 * return button works through that queue before hiding and going back to the screen recorded in
 * m_emReturn. The last pet, old level and origin shown are kept so Show_ForReturn can display them
 * again. Initialize must run before showing, since it fills the digit sprite lists, the attribute
 * info and the title bar callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class UI_PetLevelUp : NGUIChild
{
    /// <summary>
    /// One pending level-up: the pet and the level it had before leveling.
    /// </summary>
    class S_PetLevelUp
    {
        public S_PetData PetData;
        public int PetOldLv;
    }

    const string GUI_PREFAB_PATH = "PetLevelUpGUI";
    private static UI_PetLevelUp _instance;

    /// <summary>
    /// Also read by Show_ForReturn and OnPetRefreshBtn_Click.
    /// </summary>
    private S_PetData m_NowShowPetData;//顯示中的PetData 只有顯示才能按升級介面
    private int m_PetOldLv;
    private cUIPetAttrInfoExt m_PetAttrInfo = new cUIPetAttrInfoExt();
    private cUIPackageTitle m_TitleBar = new cUIPackageTitle();
    private List<NGUISprite> m_NewLvSprites = new List<NGUISprite>();
    private List<NGUISprite> m_OldLvSprites = new List<NGUISprite>();

    /// <summary>
    /// Screen the panel was opened from; it decides which title buttons appear and where the return
    /// button leads.
    /// </summary>
    private ENUM_Function m_emReturn = ENUM_Function.Null;

    /// <summary>
    /// Pending level-ups, shown in the order they were added.
    /// </summary>
    Queue<S_PetLevelUp> m_LevelUpPetDatas = new Queue<S_PetLevelUp>();

    public static UI_PetLevelUp Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PetLevelUp();
            }
            return _instance;
        }
    }

    private UI_PetLevelUp()
        : base(GUI_PREFAB_PATH)
    {
    }

    public override void Initialize()
    {
        if (IsInitialize() == true)
            return;

        base.Initialize();
        InitPetAttrInfo();

        //新等刺激
        GameObject oGroup = NGUICustomTools.GetGameObject(m_BaseGUI, "RoleLv");
        // The new-level and old-level groups are filled the same way with the same count of 3, so
        // both displays have matching digit slots.
        UITools.InitNumberSprite(oGroup, "LvNumber", "Sprite", m_NewLvSprites, 3);
        //舊等刺激
        oGroup = NGUICustomTools.GetGameObject(m_BaseGUI, "RoleLvOld");
        UITools.InitNumberSprite(oGroup, "LvNumber", "Sprite", m_OldLvSprites, 3);
        InitTitle();
        EnalbeFadeEffect(true);
    }

    public override void ReleaseUI()
    {
        m_PetAttrInfo.Release();
        // Emptied so a later Initialize starts from empty lists.
        m_NewLvSprites.Clear();
        m_OldLvSprites.Clear();
        base.ReleaseUI();
    }

    private void InitTitle()
    {
        m_TitleBar.Init_ByAutoClone(m_BaseGUI);
        m_TitleBar.SetTitleVisible(false);
        // Next leads on to the dungeon reward flow and Prev behaves like the device return button.
        m_TitleBar.SetNextBtn_CB(OnContinueBtn_Click);
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
        
    }

    private void InitPetAttrInfo()
    {
        GameObject oPos = NGUICustomTools.GetGameObject(m_BaseGUI, "PetAttrInfoPos");
        Vector3 vPos = oPos.transform.localPosition;
        // Only the placeholder's position is kept, with z forced to -1, before the placeholder is
        // destroyed and the cloned attribute info is placed there.
        vPos.z = -1f;
        GameObject.Destroy(oPos);
        GameObject PetAttrInfo = UI_PetAttrRefresh.Instance.ClonePetAttrInfoGameObject();
        NGUICustomTools.SetActiveAll(PetAttrInfo, true);
        //改變位置C
        NGUICustomTools.AddGameObject(m_BaseGUI, PetAttrInfo, vPos);
        m_PetAttrInfo.Init(PetAttrInfo);
        //隱藏不用的物件 
        GameObject oChose = NGUICustomTools.GetGameObject(m_BaseGUI, "AttackCheckbox");
        GameObject.Destroy(oChose);
        oChose = NGUICustomTools.GetGameObject(m_BaseGUI, "FocusCheckbox");
        GameObject.Destroy(oChose);
        oChose = NGUICustomTools.GetGameObject(m_BaseGUI, "ExplosiveCheckbox");
        GameObject.Destroy(oChose);
        GameObject oLab = NGUICustomTools.GetGameObject(m_BaseGUI, "AttackMaxLab");
        GameObject.Destroy(oLab);
        oLab = NGUICustomTools.GetGameObject(m_BaseGUI, "FocusMaxLab");
        GameObject.Destroy(oLab);
        oLab = NGUICustomTools.GetGameObject(m_BaseGUI, "ExplosiveMaxLab");
        GameObject.Destroy(oLab);

    }


    public void SetShowPetLevelUp(S_PetData pPetData, int PetOldLv, ENUM_Function emUIOpenFrom)
    {
        // Entry for a forward transition; Show_ForReturn uses the previous-page fade instead.
        SetFadeInType_NextPage();
        ShowPetLevelUp(pPetData ,PetOldLv, emUIOpenFrom);
    }
    //-------------------------------------------------    
    public void ShowPetLevelUp(S_PetData pPetData, int PetOldLv, ENUM_Function emUIOpenFrom)
    {

        m_emReturn = emUIOpenFrom;
        Show();
        //隱藏前後按鈕
        m_TitleBar.SetNextBtn_Visible(false);
        m_TitleBar.SetPreBtn_Visible(false);
        switch (emUIOpenFrom)
        {
            case ENUM_Function.Null:
                break;
            case ENUM_Function.DungeonEenter:
                m_TitleBar.SetNextBtn_Visible(true);
                break;

            case ENUM_Function.PetTraining:
                m_TitleBar.SetPreBtn_Visible(true);
                break;

            case ENUM_Function.PetPickup:
                m_TitleBar.SetPreBtn_Visible(true);
                break;

            default:
                Debug.LogWarning("沒有針對[" + m_emReturn.ToString() + "]設定要顯示的方式");
                break;
        }



        // Checked only after Show, so with a null pet the panel is visible, BackToGameServer is
        // called and the stored pet and old level stay as they were.
        if (pPetData == null)
        {
            Debug.LogWarning("ShowPetLevelUp:取得使用中的寵物");
            JsonSlot_Dungeon.BackToGameServer();
            return;
        }
        m_NowShowPetData = pPetData;
        m_PetOldLv = PetOldLv;
        ShowNewLevel(pPetData.iExpLv);
        ShowOldLevel(PetOldLv);
        m_PetAttrInfo.ShowPetInfo(pPetData);
        Project1App.instance.LobbySystem.CreatePetOnUI(pPetData);
        //播放音效
        SoundEffect.PlaySoundEffect("sound012", 0f);
    }

    public override void Show()
    {
        //隱藏抽屜
        if (UI_FunctionBar.Instance.IsVisible())
        {
            UI_FunctionBar.Instance.Hide();
        }
        base.Show();
        //讓攻擊顯示不要Tween動畫
        m_PetAttrInfo.SetFirstShow(true);
    }

    public bool HasLevelUpPetData()
    {
        if (m_LevelUpPetDatas.Count > 0)
        {
            return true;
        }
        return false;
    }

    public void AddLevelUpPetData(S_PetData pPetData, int PetOldLv)
    {
        // Null or empty pets are dropped, so they never reach the queue.
        if (pPetData == null || pPetData.IsEmpty() == true)
        {
            return;
        }
        S_PetLevelUp oPetLevelUp = new S_PetLevelUp();
        oPetLevelUp.PetData = pPetData;
        oPetLevelUp.PetOldLv = PetOldLv;
        m_LevelUpPetDatas.Enqueue(oPetLevelUp);
    }

    public S_PetData GetNowUsedPet()
    {
        // Returns the first pet listed for the current hero, or null if the hero has none.
        int iHeroID = Project1App.RoleSys().GetNowHeroID();
        List<S_PetData> tPetDatas = new List<S_PetData>();
        Project1App.RoleSys().GetHeroPetData(iHeroID, tPetDatas);
        if (tPetDatas.Count > 0)
        {
            return tPetDatas[0];
        }
        return null;
    }
    
    private void ShowNewLevel(int Lv)
    {
        UITools.ShowNumberSprite(Lv, m_NewLvSprites, UINumberType.No1, UINumberSide.Left);
    }
    
    private void ShowOldLevel(int Lv)
    {
        UITools.ShowNumberSprite(Lv, m_OldLvSprites, UINumberType.No1, UINumberSide.Left);
    }

    public void Show_ForReturn()
    {
        // Replays the stored pet, old level and origin; if nothing was shown yet the stored pet is
        // null and ShowPetLevelUp takes its null branch.
        SetFadeInType_PrevPage();
        ShowPetLevelUp(m_NowShowPetData , m_PetOldLv , m_emReturn);
    }

    public void Show_NextLevelUp(ENUM_Function emUIOpenFrom , bool bPrevPage)
    {
        // With an empty queue nothing changes, including the fade type and stored state.
        if (m_LevelUpPetDatas.Count == 0)
        {
            return;
        }
        S_PetLevelUp oPetLevelUp = m_LevelUpPetDatas.Dequeue();
        if (oPetLevelUp == null)
        {
            return;
        }
        m_NowShowPetData = oPetLevelUp.PetData;
        m_PetOldLv = oPetLevelUp.PetOldLv;
        m_emReturn = emUIOpenFrom;
        // bPrevPage only picks the fade direction; the content comes from the front of the queue
        // either way.
        if (bPrevPage)
        {
            SetFadeInType_PrevPage();
        }
        else
        {
            SetFadeInType_NextPage();
        }
        ShowPetLevelUp(m_NowShowPetData, m_PetOldLv, m_emReturn);
    }
    

    /// <summary>
    /// /修改PackageTitle陣亡的父容器
    /// </summary>
    protected override void ChangePackageTitleParentOnUI()
    {
        m_TitleBar.ChangeParentGameObject(true);
    }

    /// <summary>
    /// /修改PackageTitle陣亡的父容器
    /// </summary>
    protected override void ChangePackageTitleParentOutUI()
    {
        m_TitleBar.ChangeParentGameObject(false);
    }

    public override bool OnDeviceReturnBtnPress()
    {
        
        // While level-ups are pending, return shows the next one with the previous-page fade and
        // the panel stays open.
        if (HasLevelUpPetData())
        {
            Show_NextLevelUp(m_emReturn , true);
            return true;
        }
        //隱藏
        Hide();
        switch (m_emReturn)
        {
            case ENUM_Function.PetTraining:
                UI_PetTraining.Instance.Show_ForReturn();
                break;

            case ENUM_Function.PetPickup:
                UI_ItemPackage.Instance.Show_ForReturn();
                break;

            // Null and DungeonEenter also end up here, reopening the function bar on the dungeon
            // map's function.
            default:
                Debug.LogWarning("返回功能沒有針對[" + m_emReturn.ToString() + "]實作");
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }
        UI_FunctionBar.Instance.Show();
        // Always reports the press as handled.
        return true;
    }
    /// <summary>
    /// 回決定還有沒有下一個
    /// </summary>
    private void OnContinueBtn_Click(NGUIElement Element, object UserData)
    {
        // Leaves the queue untouched and hands control to the dungeon reward flow.
        Hide();
        UI_DungeonReward.Instance.CheckNextStep();
    }
    /// <summary>
    /// 回返回
    /// </summary>
    private void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        OnDeviceReturnBtnPress();
    }
    //---------強化寵物-----------
    /// <summary>
    /// 強化寵物按鈕
    /// </summary>
    private void OnPetRefreshBtn_Click(NGUIElement Element, object UserData)
    {
        //強化寵物
        S_PetData PetData = m_NowShowPetData;
        if (PetData == null)
        {
            Debug.LogWarning("目前沒有使用中的Pet");
            return;
        }
        Hide();
        // Hides this panel and opens the attribute refresh panel for the pet on display, passing 2
        // as its second argument.
        UI_PetAttrRefresh.Instance.SetShowPetData(PetData, 2);
        UI_PetAttrRefresh.Instance.Show();
    }
}
