/*
 * Shows a before/after pet level-up panel as a lazily created singleton built on UI_ILevelUp.
 * Callers queue pairs of old and new pet data. Each ShowPetLevelUp call removes one pair from the
 * front of the queue and shows its levels, model and attributes. Because Show_ForReturn,
 * SetShowPetLevelUp and Show_NextLevelUp all go through ShowPetLevelUp, every entry path takes the
 * next pair. With an empty queue the panel is shown with its title buttons set but keeps its last
 * contents. The return button works through the queue before going back to the screen stored in
 * m_emReturn.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_PetLevelUpInfo : UI_ILevelUp
{
    /// <summary>
    /// A snapshot of the pet before and after leveling, used to compute both attribute sets.
    /// </summary>
    class S_PetLevelUpInfo
    {
        public S_PetData OldPetData;
        public S_PetData NewPetData;
    }

    const string GUI_PREFAB_PATH = "PetLevelUpInfoGUI";
    private static UI_PetLevelUpInfo _instance;

    /// <summary>
    /// Screen the panel was opened from; it sets the title buttons and where return leads.
    /// </summary>
    private ENUM_Function m_emReturn = ENUM_Function.Null;

    Queue<S_PetLevelUpInfo> m_LevelUpPetDatas = new Queue<S_PetLevelUpInfo>();

    public static UI_PetLevelUpInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PetLevelUpInfo();
            }
            return _instance;
        }
    }

    private UI_PetLevelUpInfo()
        : base(GUI_PREFAB_PATH)
    {
    }

    public override void Initialize()
    {
        if (IsInitialize() == true)
            return;

        base.Initialize();
    }

    public override void InitTitle()
    {
        base.InitTitle();
        // Keeps the base title setup and routes Prev to the same handling as the device return
        // button.
        m_TitleBar.SetPreBtn_CB(OnPreBtn_Click);
    }

    public void SetShowPetLevelUp(ENUM_Function emUIOpenFrom)
    {
        SetFadeInType_NextPage();
        ShowPetLevelUp(emUIOpenFrom);
    }

    public void Show_ForReturn()
    {
        // This goes through ShowPetLevelUp, so it shows the next queued pair rather than
        // redisplaying the previous one, or keeps the old contents if none is queued.
        SetFadeInType_PrevPage();
        ShowPetLevelUp(m_emReturn);
    }

    //-------------------------------------------------    
    public void ShowPetLevelUp(ENUM_Function emUIOpenFrom)
    {

        m_emReturn = emUIOpenFrom;
        Show();
        //隱藏前後按鈕
        m_TitleBar.SetNextBtn_Visible(false);
        // Button rules match UI_PetLevelUp: Next only for DungeonEenter, Prev for PetTraining and
        // PetPickup, neither otherwise.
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

        //Queue
        if (m_LevelUpPetDatas.Count == 0)
        {
            return;
        }

        S_PetLevelUpInfo oPetLevelUpInfo = m_LevelUpPetDatas.Dequeue();
        if (oPetLevelUpInfo == null)
        {
            return;
        }

        Project1App.instance.LobbySystem.CreatePetOnUI(oPetLevelUpInfo.NewPetData);
        ShowOldLevel(oPetLevelUpInfo.OldPetData.iExpLv);
        ShowNewLevel(oPetLevelUpInfo.NewPetData.iExpLv);
        // For example, old iExpLv 4 and new iExpLv 5 show 4 as old and 5 as new, with the
        // attributes of each snapshot beside them.
        ShowPetAttr(oPetLevelUpInfo.OldPetData, oPetLevelUpInfo.NewPetData, m_emReturn);

        //播放音效
        SoundEffect.PlaySoundEffect("sound012", 0f);
    }

    /// <summary>
    /// 顯示AP量
    /// </summary>
    private void ShowPetAttr(S_PetData pOldPetData, S_PetData pNewPetData, ENUM_Function emUIOpenFrom)
    {
        m_emReturn = emUIOpenFrom;
        //計算舊等數值
        S_RoleAttr tOldRoleAttr = new S_RoleAttr();
        // Both snapshots go through CalAttr_PetWeapon with the same null and true arguments, so
        // the before and after values differ only by the pet data.
        C_RoleValueCal.CalAttr_PetWeapon(pOldPetData, null, ref tOldRoleAttr, true);

        S_RoleAttr tNewRoleAttr = new S_RoleAttr();
        C_RoleValueCal.CalAttr_PetWeapon(pNewPetData, null, ref tNewRoleAttr, true);        
        //逆向轉再轉回數值
        ShowRoleAttrOnLabel(m_AttrBeforeLab, tOldRoleAttr.sFinial);
        ShowRoleAttrOnLabel(m_AttrAfterLab, tNewRoleAttr.sFinial);
    }

    public void Show_NextLevelUp(ENUM_Function emUIOpenFrom, bool bPrevPage)
    {
        // The queue is not checked here; ShowPetLevelUp handles the empty case.
        m_emReturn = emUIOpenFrom;

        if ( bPrevPage )
        {
            SetFadeInType_PrevPage();
        }
        else
        {
            SetFadeInType_NextPage();
        }

        ShowPetLevelUp(emUIOpenFrom);
    }


    public bool HasLevelUpPetData()
    {
        if (m_LevelUpPetDatas.Count > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The new data comes first in the parameters; if either snapshot is null or empty, the pair is
    /// dropped.
    /// </summary>
    public void AddLevelUpPetData(S_PetData pNewPetData, S_PetData pOldPetData)
    {
        if (pNewPetData == null || pNewPetData.IsEmpty() == true)
        {
            return;
        }
        if (pOldPetData == null || pOldPetData.IsEmpty() == true)
        {
            return;
        }
        S_PetLevelUpInfo oPetLevelUpInfo = new S_PetLevelUpInfo();
        oPetLevelUpInfo.NewPetData = pNewPetData;
        oPetLevelUpInfo.OldPetData = pOldPetData;
        m_LevelUpPetDatas.Enqueue(oPetLevelUpInfo);
    }    

    public override bool OnDeviceReturnBtnPress()
    {
        // While pairs remain, return shows the next one with the previous-page fade and keeps the
        // panel open.
        if (HasLevelUpPetData())
        {
            Show_NextLevelUp(m_emReturn, true);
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

            default:
                Debug.LogWarning("返回功能沒有針對[" + m_emReturn.ToString() + "]實作");
                // Null and DungeonEenter also fall through to reopening the function bar on the
                // dungeon map's function.
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }
        UI_FunctionBar.Instance.Show();
        // Always reports the press as handled.
        return true;
    }
    /// <summary>
    /// 回返回
    /// </summary>
    private void OnPreBtn_Click(NGUIElement Element, object UserData)
    {
        // Prev on the title bar behaves exactly like the device return button.
        OnDeviceReturnBtnPress();
    }
}
