/*
 * Shows one board entry. Init finds the child widgets once and hides the optional ones. SetInfo,
 * also reached through SetGameData, first hides every optional part and then fills the slot from a
 * cBoardSlotData, wiring the main button to the data's callback and user data. The owner calls
 * Update each frame to advance the limit-time countdown that ShowLimitTime starts, and when that
 * countdown runs out the label switches to the expired text.
 */
using GameFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//Board中的Slot
public class cUIBoardViewSlot : cUISlotBase
{
    private NGUIButton m_Button;
    private NGUILabel m_NameLab;
    private NGUILabel m_DescLab;
    private NGUILabel m_TitleLab;
    private NGUIButton m_ViewBtn;
    private NGUISprite m_IconSprite;
    private NGUISprite m_LightBGSprite;
    private NGUISprite m_TitleIconSprite;
    private NGUISprite m_ExtIconSprite;
    private NGUISprite m_NewIconSprite;
    private NGUISprite m_CostSprite;
    private NGUILabel m_CostLab;
    private List<NGUISprite> m_Numbers = new List<NGUISprite>();
    private cUIColdDownTimerLab m_LimitTimeColdDownTimer = new cUIColdDownTimerLab();
    private GameObject m_LimitTime;
    private NGUILabel m_LimitTimeLab;

    /// <summary>
    /// On any frame where this timer's UpdateTimer returns true, Update skips the countdown work.
    /// </summary>
    private C_GameUpdateTimer m_RefreshTimer = new C_GameUpdateTimer(10);

    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        m_RootGameObj = GameObjectParent;
        SetSlotPos(SlotPos);
        m_Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        m_NameLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "NameLab");
        m_DescLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "DescLab");
        m_TitleLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "TitleLab");
        m_ViewBtn = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent, "ViewBtn");
        m_ViewBtn.SetClickSound("sound002");
        // The view button stays hidden until a caller supplies a callback through SetViewBtn_CB.
        SetViewBtn_CB(null);
        m_IconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "IconSprite");
        m_LightBGSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "LightBGSprite");
        m_TitleIconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "TitleIconSprite");
        m_ExtIconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "ExtIconSprite");
        m_ExtIconSprite.SetVisible(false);
        m_NewIconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "NewIconSprite");
        m_NewIconSprite.SetVisible(false);
        m_CostSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "CostSprite");
        m_CostLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "CostLab");
        // Fills m_Numbers with the sprites for two digits; SetNumberSprite caps its value at 99 so
        // that it fits.
        UITools.InitNumberSprite(GameObjectParent, "Number", "Sprite", m_Numbers, 2);
        m_LimitTime = NGUICustomTools.GetGameObject(GameObjectParent, "LimitTime", true);
        m_LimitTimeLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "LimitTimeLab");
        m_LimitTimeColdDownTimer.Init(m_LimitTimeLab);
        // The limit-time group stays hidden until ShowLimitTime receives a non-empty EndTime.
        m_LimitTime.SetActive(false);
    }
    public override void Release()
    {
        m_LimitTimeColdDownTimer.Reset();
        base.Release();
    }
    /// <summary>
    /// Data that is not a cBoardSlotData arrives as null, so SetInfo only logs a warning and the
    /// slot keeps its previous contents.
    /// </summary>
    public override void SetGameData(I_GameData pGameData)
    {
        SetInfo(pGameData as cBoardSlotData);
    }

    public void Update()
    {
        if (m_RefreshTimer.UpdateTimer(Time.deltaTime) == true)
        {
            return;
        }
        // Without a running deadline, such as a slot with no EndTime, there is nothing to count
        // down.
        if (m_LimitTimeColdDownTimer.OnColdDown() == false)
        {
            return;
        }
        m_LimitTimeColdDownTimer.Update();
        // Stopping the timer makes this branch run once, and the expired string then replaces the
        // countdown text.
        if (m_LimitTimeColdDownTimer.GetColdDownTime() <= 0)
        {
            m_LimitTimeColdDownTimer.StopTimer();
            ShowExpiredOnTimeLab();
        }
    }

    private void ShowExpiredOnTimeLab()
    {
        const int 商城_時間到 = 760;
        m_LimitTimeLab.Text = GameDataDB.StrID(商城_時間到);
    }


    public void SetInfo(cBoardSlotData pSlotData)
    {
        if (pSlotData == null)
        {
            Debug.LogWarning("設定的BoardSlotData是空的");
            return;
        }
        // Slots are reused for different entries, so the cost, title, icons, number display, limit
        // time and view button are all reset first; otherwise the previous entry's parts would
        // stay visible.
        m_CostSprite.SetVisible(false);
        m_CostLab.SetVisible(false);
        m_TitleLab.SetVisible(false);
        m_TitleIconSprite.SetVisible(false);
        m_ExtIconSprite.SetVisible(false);
        m_NewIconSprite.SetVisible(false);
        UITools.ShowNumberSprite(-1, m_Numbers, UINumberType.No10, UINumberSide.Left);
        m_LimitTime.SetActive(false);
        SetViewBtn_CB(null);


        m_NameLab.Text = pSlotData.Name;
        m_TitleLab.Text = pSlotData.TitleStr;
        // The title shows only when TitleStr is non-empty, while SetTitleString shows it
        // regardless of its text.
        if ((m_TitleLab.Text != null) && (m_TitleLab.Text.Length > 0))
        {
            m_TitleLab.SetVisible(true);
        }
        m_DescLab.Text = pSlotData.Desc;
        m_IconSprite.SetSpriteName(pSlotData.Icon);
        m_LightBGSprite.SetVisible(pSlotData.bLightBG);
        if ((pSlotData.Cost != null) && (pSlotData.Cost.Length > 0))
        {
            SetCost(pSlotData);
        }
        if ((pSlotData.TitleIcon != null) && (pSlotData.TitleIcon.Length > 0))
        {
            SetTitleIcon(pSlotData);
        }
        // Every SetInfo overwrites the click callback and user data, so the button acts on the
        // latest entry.
        m_Button.OnClickCallBack = pSlotData.CallBack;
        m_Button.SetUserData(pSlotData.UserData);
        m_Button.SetClickSound("sound003");
        ShowLimitTime(pSlotData);
    }

    private void SetCost(cBoardSlotData pSlotData)
    {
        m_CostLab.SetVisible(true);
        m_CostLab.Text = pSlotData.Cost;
        m_CostSprite.SetVisible(true);
        // Only three money types have an icon. Any other type keeps the cost text visible but
        // hides the sprite and logs a warning.
        switch (pSlotData.emCostType)
        {
            case ENUM_MoneyType.ItemMallMoney: m_CostSprite.SetSpriteName("BoardBase_IconCost"); break;
            case ENUM_MoneyType.APSP: m_CostSprite.SetSpriteName("BoardBase_IconAPSP"); break;
            case ENUM_MoneyType.Fame: m_CostSprite.SetSpriteName("BoardBase_IconFriendPoint"); break;
            default:
                m_CostSprite.SetVisible(false);
                Debug.LogWarning("cUIBoardViewSlot.SetInfo:沒有針對類型[" + pSlotData.emCostType + "]設定要顯示的Icon圖示");
                break;
        }
    }

    private void SetTitleIcon(cBoardSlotData pSlotData)
    {
        m_TitleIconSprite.SetVisible(true);
        m_TitleIconSprite.SetSpriteName(pSlotData.TitleIcon);
        m_TitleIconSprite.MakePixelPerfect();
    }

    public void SetTitleString(string Msg)
    {
        m_TitleLab.SetVisible(true);
        m_TitleLab.Text = Msg;
    }

    public void SetViewBtn_CB(NGUIEventCallBack pCB)
    {
        m_ViewBtn.OnClickCallBack = pCB;

        m_ViewBtn.SetVisible(pCB != null);
    }

    public void SetExtIconSpriteName(string IconSpriteName)
    {
        // An empty name hides the icon, and a non-empty name sets and sizes it.
        m_ExtIconSprite.SetVisible(IconSpriteName.Length > 0);
        if (IconSpriteName.Length > 0)
        {
            m_ExtIconSprite.SetSpriteName(IconSpriteName);
            m_ExtIconSprite.MakePixelPerfect();
        }
    }
    public void SetNewIconSpriteName(string IconSpriteName)
    {
        m_NewIconSprite.SetVisible(IconSpriteName.Length > 0);
        if (IconSpriteName.Length > 0)
        {
            m_NewIconSprite.SetSpriteName(IconSpriteName);
            m_NewIconSprite.MakePixelPerfect();
        }
    }
    public void SetNumberSprite(int Number)
    {
        // Values above 99 are shown as 99, so for example 150 displays as 99.
        UITools.ShowNumberSprite(Mathf.Min(99, Number), m_Numbers, UINumberType.No10, UINumberSide.Right);
    }
    private void ShowLimitTime(cBoardSlotData pSlotData)
    {
        // With a non-empty EndTime, the string is parsed by DateTime.Parse and handed to the
        // countdown as its deadline, which Update then advances.
        if (pSlotData.EndTime == string.Empty) { return; }       //說明沒有數有效的結束時間                
        m_LimitTime.SetActive(true);
        DateTime vCurTime = DateTime.Parse(pSlotData.EndTime);
        m_LimitTimeColdDownTimer.SetDeadlineTime(vCurTime, true, true);       
    }

}
