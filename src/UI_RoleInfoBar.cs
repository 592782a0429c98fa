/*
 * Shows the in-game HP and MP bars, the hero icon, the level digits and up to two item-buff icons.
 * Initialize finds the widgets, creates a hidden MP particle effect and shows the bar. Show and
 * Hide clear the cached hero, so the next Update reloads the icon and level and force-sets both
 * bars. Each later Update reads HP and MP from the client magic system's record for the player
 * object and redraws a bar only when its value changed. While MP charging is active, the effect
 * follows the end of the MP fill.
 */
using System.Collections.Generic;

using UnityEngine;

using GameFramework;

//角色血柱魔力條 UI
public class UI_RoleInfoBar : NGUIChild
{
    private const string			GUI_PREFAB_PATH = "RoleInfoBarGUI";

    //設定魔力條特效的Y位移
    private const float m_MPEffectPosY = -2.0f;

    private static UI_RoleInfoBar		_instance;

    private NGUIProgressBar                 m_HPBar;
    private NGUIProgressBar                 m_MPBar;
    private NGUISprite                      m_IconSprite;
    List<NGUISprite>			            m_NumberSprites = new List<NGUISprite>();
    private GameObject                      m_MPEffect;
    /// <summary>
    /// Anchor under which the MP effect is created; its local X is moved to the end of the MP fill.
    /// </summary>
    private GameObject                      m_MPProgressBarPoint;



    /// <summary>
    /// Hero in use, cached by Update; null means the next Update must reload it. SetHP and SetMP
    /// read max values from it, so it must be set before they run.
    /// </summary>
    S_HeroData                              m_pHeroData;
    /// <summary>
    /// Last values applied to the bars; a bar is redrawn only when the incoming value differs or a
    /// forced set is requested.
    /// </summary>
    int                                     m_NowHPValue = 0;
    int                                     m_NowMPValue = 0;
    /// <summary>
    /// Current HP divided by max HP: 450 of 600 gives 0.75. It is left unchanged when max HP is
    /// zero.
    /// </summary>
    float                                   m_NowHPRate = 0;
    private List<NGUIButton> m_ItemBuffBtn = new List<NGUIButton>();

    //紀錄是否首次設定數值(若是，不做比例演示，否則原始UI只有得到血量上的條狀設定值遠比生命值大時，才會演示遊戲載入時的加血效果)
    bool                                    m_bFirstSet = true;

    // Helper class
    //Singleton:
    private UI_RoleInfoBar()
        : base(GUI_PREFAB_PATH)
    {
        
    }

    public static UI_RoleInfoBar Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_RoleInfoBar();
            }

            return _instance;
        }
    }

    // Functions
    //override:GameCharacter

    //override:NGUIChild

    //實例化(Awake也會使用)
    public override void Initialize()
    {
        // Repeat calls return at once, so the effect and buff buttons are not created twice.
        if (IsInitialize() == true)
        {
            return;
        }

        base.Initialize();

        m_HPBar = NGUICustomTools.GetChild<NGUIProgressBar>(m_BaseGUI, "HPProgressBar");
        m_MPBar = NGUICustomTools.GetChild<NGUIProgressBar>(m_BaseGUI, "MPProgressBar");
        m_MPProgressBarPoint = NGUICustomTools.GetGameObject(m_BaseGUI, "MPProgressBarPoint", true);
        m_IconSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "RoleIconSprite");
        
        UITools.InitNumberSprite(m_BaseGUI, "RoleLvNumber", "Sprite", m_NumberSprites, 3);

        //產生選取特效
        m_MPEffect = C_ParticleEffect.CreateParticleOnUI(3013, m_MPProgressBarPoint, null, null);
        if (m_MPEffect == null)
        {
            Debug.LogWarning("cUIMPCharge.Init:" + "建立選取特效[" + 3013 + "]失敗");
        }
        else
        {
            // The effect starts hidden and appears only while MP is charging.
            m_MPEffect.SetActive(false);
        }

        //Item Buff
        m_ItemBuffBtn.Clear();     

        // Buttons are looked up as ItemIcon1 and ItemIcon2.
        const int MaxBuffIconCount = 2;

        for (int i = 0; i < MaxBuffIconCount; ++i)
        {
            string sItemPath = string.Format("ItemIcon{0}", i + 1);
            NGUIButton pBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, sItemPath);

            m_ItemBuffBtn.Add(pBtn);
        }

        Show();
    }

    //清除UI實作(預設GameFrameOwner:ReleaseUI會執行)
    public override void ReleaseUI()
    {
        m_NumberSprites.Clear();

        m_ItemBuffBtn.Clear();

        base.ReleaseUI();
    }

    //override:NGUIChild
    //顯示
    public override void Show()
    {
        base.Show();

        //Item Buff
        ShowItemBuffIcon();

        // The next Update reloads the hero and sets the bars without the fill animation.
        m_bFirstSet = true;
        m_pHeroData = null;
    }

    //隱藏
    public override void Hide()
    {
        base.Hide();

        // Clearing the cached hero makes the next Update reload the icon, level and bar values.
        m_pHeroData = null;
        if (m_MPEffect != null)
        {
            m_MPEffect.SetActive(false);
        }
    }

    //返回鍵發生時
    //return:true/false(攔截/繼續下傳)
    public override bool OnDeviceReturnBtnPress()
    {
        // The return key is never intercepted here and is passed on.
        return false;
    }

    //顯示Item Buff
    private void ShowItemBuffIcon()
    {

        int iCount = m_ItemBuffBtn.Count;

        for (int i = 0; i < iCount; i++)
        {
            // Each button is hidden first and shown again only when a buff sits at that position
            // and its template is found.
            m_ItemBuffBtn[i].SetVisible(false);

            S_ItemBuff sItemBuff = Project1App.RoleSys().GetItemBuff_ByPos(i);

            if (sItemBuff == null || sItemBuff.IsEmpty())
            {
                continue;
            }

            //取得BUFF模板
            S_Buff_Tmp sBuffTmp = sItemBuff.GetBuffTmp();
            if (sBuffTmp == null)
            {
                Debug.LogWarning("ShowItemBuffIcon:" + "無法取得 BuffID[" + sItemBuff.BuffDBFID + "]的樣版");
                continue;
            }

            m_ItemBuffBtn[i].SetVisible(true);
            m_ItemBuffBtn[i].SetSpriteName(sBuffTmp.BuffIcon);
        }
    }

    //時間更新
    public override void Update()
    {
        if (m_pHeroData == null)
        {
            m_pHeroData = Project1App.RoleSys().GetNowHeroData();
            if (m_pHeroData == null)
            {
                return;
            }

            string IconSpriteName = string.Format("fight_role_hero{0}", m_pHeroData.iHeroID);

            m_IconSprite.SetSpriteName(IconSpriteName);

            UITools.ShowNumberSprite(m_pHeroData.iLevel, m_NumberSprites, UINumberType.No2, UINumberSide.Left);

            // On the first load after Show or Hide, both bars are force-set, then m_bFirstSet is
            // cleared so later changes animate.
            SetHeroHPMP(true);
            m_bFirstSet = false;
        }

        if (m_pHeroData != null)
        {
            UpdateHeroHPMP();
        }
    }

    //設定HP MP演示值為已取得的HP MP
    public void SetHPMPFull()
    {
        
    }

    //更新
    private void UpdateHeroHPMP()
    {
        SetHeroHPMP(false);
    }

    //設定角色血柱魔力條
    private void SetHeroHPMP(bool bForceUpdate)
    {
        // Bar values come from the client magic system's record for the player's game object;
        // without that record, the bars keep their last values.
        int iPlayerUID = Project1App.RoleSys().GetPlayerGameObjID();

        //先取得伺服器端紀錄的資訊
        C_GameObjData magicExData = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(iPlayerUID);

        if (magicExData == null)
        {
            return;
        }

        int NowHP = magicExData.GetHP();
        int NowMP = magicExData.GetMP();

        //角色死亡
        if (magicExData.IsDead())
        {
            // A dead role is drawn with zero HP whatever the record holds.
            NowHP = 0;
        }

        //先儲存起來
        SetHP(NowHP, bForceUpdate);
        SetMP(NowMP, bForceUpdate);
    }

    //設定HP為指定資料
    public void SetHP(int NowHP, bool bForceSet = false)
    {
        if (NowHP != m_NowHPValue || bForceSet)
        {
            //血量上限還是要取得實際的資料
            m_HPBar.SetRange(0, (int)m_pHeroData.sRoleAttr.sFinial.fMaxHP);

            // Jumps straight to the value on a first set, a forced set or zero HP; other changes
            // use the animated set.
            if (m_bFirstSet || NowHP <= 0 || bForceSet)
            {
                m_HPBar.SetValue(NowHP, true);
            }
            else
            {
                m_HPBar.SetValue_WithEffect(NowHP);
            }

            m_NowHPValue = NowHP;

            if (m_pHeroData.sRoleAttr.sFinial.fMaxHP > 0)
            {
                // Integer HP divided by the float maximum gives a fractional rate.
                m_NowHPRate = NowHP / m_pHeroData.sRoleAttr.sFinial.fMaxHP;
            }
        }

        m_HPBar.Update();
    }

    //設定MP為指定資料
    public void SetMP(int NowMP, bool bForceSet = false)
    {
        //伺服器的數值都是整數，所以不影響倍數值

        if (NowMP != m_NowMPValue || bForceSet)
        {
            //魔力上限還是要取得實際的資料
            m_MPBar.SetRange(0, (int)m_pHeroData.sRoleAttr.sFinial.fMaxMP);

            if (m_bFirstSet || NowMP <= 0 || bForceSet)
            {
                m_MPBar.SetValue(NowMP,true);
            }
            else
            {
                m_MPBar.SetValue_WithEffect(NowMP);
            }

            m_NowMPValue = NowMP;
        }

        m_MPBar.Update();
        // The MP effect is updated after the bar, so it follows the newest slider value.
        Update_MPEffect();
    }

    //===================================
    //更新魔力條特效
    private void Update_MPEffect()
    {
        //只有角色按下按鈕時可以顯示魔力條特效
        if (UI_DungeonState.Instance.OnMPCharge())
        {
            // The effect's X is the background width times the slider fraction, so width 200 at
            // 0.4 gives 80; m_MPEffectPosY is applied as the local Z.
            float SliderValue = m_MPBar.GetSliderValue();
            float ProgressBarSize = m_MPBar.GetBackgroundWidth() * SliderValue;
            m_MPProgressBarPoint.transform.localPosition = new Vector3(ProgressBarSize, 0, m_MPEffectPosY);

            if (m_MPEffect != null)
            {
                m_MPEffect.SetActive(true);
            }
        }
        else if (m_MPEffect != null)
        {
            m_MPEffect.SetActive(false);
        }


    }

    //取得血量與最大血量百分比
    public float GetHPRate()
    {
        // Rate from the last HP change; it stays 0 until HP has been set with a max HP above zero.
        return m_NowHPRate;
    }

    //地城結算UI顯示時隱藏
    public void HideForDungeonScoreUI()
    {
        Hide();
    }

    private void OnHelloBtn_Click(NGUIElement Element, object UserData)
    {
    
    }

} //end of class UI_RoleInfoBar
