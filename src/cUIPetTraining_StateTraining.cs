/*
 * Draws and drives the training panel of a pet-training bar: the training type text, a finish
 * countdown, three pet spots, a progress bar with three step icons, and the label and operation
 * for the shared command button. ShowPetTraining redraws everything from the bar data in a fixed
 * order, starting with the countdown deadline that the step and button logic read afterward. While
 * training, Update advances the countdown and progress bar and redraws the steps and button each
 * time the refresh timer fires. Pet-spot clicks open either a paid unlock prompt or the pet pickup
 * window. Pet choices and unlocks go to the server behind a waiting mask.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class cUIPetTraining_StateTraining : cUIPetTraining_StateBase
{
    NGUILabel m_DescLab = null;
    NGUILabel m_FinishTimeLab = null;
    NGUIProgressBar m_StepPrgBar = null;
    /// <summary>
    /// Anchor moved along the bar to its filled end. Particle effects on the bar are created under
    /// it.
    /// </summary>
    GameObject m_StepPrgBarPoint = null;
    /// <summary>
    /// Looping bar effect. It is created the first time it must be shown, reused and toggled after
    /// that, and destroyed in Release.
    /// </summary>
    GameObject m_StepPrgEffectObj = null;
    T_UISlotContainer<cUITrainingPetSlot>
        m_PetSlot = new T_UISlotContainer<cUITrainingPetSlot>();
    T_UISlotContainer<cUITrainingStepSlot>
        m_StepSlot = new T_UISlotContainer<cUITrainingStepSlot>();

    /// <summary>
    /// Counts down to the bar's finish time and writes it into the finish label. Its remaining time
    /// drives both the progress bar and the current step.
    /// </summary>
    cUIColdDownTimerLab m_FinishColdDownTimer = new cUIColdDownTimerLab();
    C_GameUpdateTimer m_RefreshTimer = new C_GameUpdateTimer(10);
   
    
    public override void Init(int SlotPos, GameObject RootObj, string RootName, NGUIButton pCmdBtn)
    {
        base.Init(SlotPos, RootObj, RootName, pCmdBtn );

        //描述label
        m_DescLab = NGUICustomTools.GetChild<NGUILabel>(RootObj, "TrainingLab");
        //完成時間Label
        m_FinishTimeLab = NGUICustomTools.GetChild<NGUILabel>(RootObj, "FinishTimeLab");        
        m_FinishColdDownTimer.Init(m_FinishTimeLab);

        //進度條
        m_StepPrgBar = NGUICustomTools.GetChild<NGUIProgressBar>(RootObj, "TrainingPrgBar");        
        // A placeholder range until ShowStep_PrgBar sets the range to the full training time.
        m_StepPrgBar.SetRange(0, 1);
        m_StepPrgBarPoint = NGUICustomTools.GetGameObject(RootObj, "TrainingProgressBarPoint", true);

        Init_PetSlot();
        Init_StepSlot();
        SetVisible(false);
    }

    public override void Release()
    {
        base.Release();
        m_PetSlot.Release();
        m_StepSlot.Release();
        m_FinishColdDownTimer.Reset();

        // The looping bar effect is held by this panel, not by either slot container, so it is
        // destroyed here.
        if (m_StepPrgEffectObj != null)
        {
            GameObject.Destroy(m_StepPrgEffectObj);
            m_StepPrgEffectObj = null;
        }
    }

    void Init_PetSlot()
    {
        // The callback is static, but each pet slot copies it into its own button as InitContainer
        // makes this panel's three slots, so each panel's pet slots report to that panel.
        cUITrainingPetSlot.OnClickCallBack = OnPetSlot_Click;
        m_PetSlot.InitContainer(m_Root, string.Empty, "PetInfoGrid", "PetInfoSlot", 3);
        m_PetSlot.SetAllSlotVisible(false);
    }

    void Init_StepSlot()
    {
        m_StepSlot.InitContainer(m_Root, string.Empty, "TrainingStepGrid", "TrainingStepSlot", 3);
        m_StepSlot.SetAllSlotVisible(false);
    }

    public override void SetVisible(bool bValue)
    {
        base.SetVisible(bValue);

        //把粒子特效關掉
        if (m_StepPrgEffectObj != null)
        {
            // This runs on show as well as on hide, so a newly shown panel starts with the effect
            // off until ShowStep decides whether training is still running.
            m_StepPrgEffectObj.SetActive(false);
        }
    }

    public override void ShowPetTraining(S_PetTraining pPetTrainingInfo)
    {
        base.ShowPetTraining(pPetTrainingInfo);

        // Order matters: ShowFinishTime sets the countdown deadline that ShowStep and ShowCmdBtn
        // then read through the remaining time and GetNowTrainingStep.
        ShowTrainingType();
        ShowFinishTime();
        ShowPetSlot();
        ShowStep();
        ShowCmdBtn();
    }

    void ShowTrainingType()
    {
        int iStrID = 0;
        // Each training type maps to a text ID that fills the 1157 format string. An unmapped type
        // logs a warning and leaves the label as it was.
        switch (m_PetTrainingInfo.Type)
        {
            case ENUM_PetTrainingType.Vit:
                iStrID = 1153;
                break;
            case ENUM_PetTrainingType.Edx:
                iStrID = 1154;
                break;
            case ENUM_PetTrainingType.Def:
                iStrID = 1155;
                break;
            case ENUM_PetTrainingType.Tou:
                iStrID = 1156;
                break;
            case ENUM_PetTrainingType.Exp: //經驗值訓練
                iStrID = 1188;
                break;

            default:
                Debug.LogWarning("沒有針對[" + m_PetTrainingInfo.Type + "]設計取得字串的方式");
                return;
        }

        m_DescLab.Text = string.Format(GameDataDB.StrID(1157), GameDataDB.StrID(iStrID));
    }

    void ShowFinishTime()
    {
        //先隱藏
        m_FinishTimeLab.SetVisible(false);
        // The finish label is shown only in the Training state; every other state leaves it
        // hidden.
        if (m_PetTrainingInfo.State != ENUM_PetTrainingState.Training)
        {
            return;
        }

        m_FinishTimeLab.SetVisible(true);
        switch (m_PetTrainingInfo.State)
        {
            case ENUM_PetTrainingState.WaitFinish:
                ShowTrainingFinishOnTimeLab();
                break;

            case ENUM_PetTrainingState.Training:
                //Setting
                m_FinishColdDownTimer.SetDeadlineTime(m_PetTrainingInfo.FinishTime, true);

                // If the deadline has already passed, the label shows the finished text instead of
                // a zero countdown.
                if (m_FinishColdDownTimer.GetColdDownTime() <= 0)
                {
                    ShowTrainingFinishOnTimeLab();
                }
                break;
        }
    }

    void ShowTrainingFinishOnTimeLab()
    {
        m_FinishTimeLab.Text = GameDataDB.StrID(1172); ;
    }

    void ShowPetSlot()
    {
        if (m_PetTrainingInfo.PetPos == null)
        {
            Debug.LogWarning("ShowPetSlot:沒有PetPos資訊");
            return;
        }

        List<cUITrainingPetSlotData> PetDataList = new List<cUITrainingPetSlotData>();
        // Creates one slot datum per entry, so the pet slots mirror PetPos in order, markers
        // included.
        foreach (int PetPos in m_PetTrainingInfo.PetPos)
        {            
            PetDataList.Add(new cUITrainingPetSlotData(PetPos));
        }

        m_PetSlot.ShowGameListT(PetDataList);
    }

    void ShowStep()
    {        
        // The bar is zeroed and every step icon reset first, so SettingPet and unknown states show
        // an empty bar and three plain icons.
        m_StepPrgBar.SetValue(0);
        m_StepSlot.SetAllSlotVisible(true);

        for ( int index = 0 ; index < m_StepSlot.GetShowCount() ; ++index )
        {
            cUITrainingStepSlot Slot = m_StepSlot.GetSlot( index );
            if ( Slot != null )
            {
                Slot.Reset();
            }
        }

        switch (m_PetTrainingInfo.State)
        {
            case ENUM_PetTrainingState.Training:

                ShowStep_PrgBar();
                ShowStep_Slot();
                // The looping effect runs only while time remains. Once the countdown reaches zero
                // it is switched off, even though the state is still Training.
                if (m_FinishColdDownTimer.GetColdDownTime() <= 0)//已經訓練完成了
                {
                    ShowOnTrainingEffectOnStepBar(false);
                }
                else
                {
                    ShowOnTrainingEffectOnStepBar(true);
                }
                break;

            case ENUM_PetTrainingState.WaitFinish:
                ShowStep_PrgBar();
                ShowStep_Slot();
                ShowOnTrainingEffectOnStepBar(false);
                break;

            case ENUM_PetTrainingState.SettingPet:
                ShowOnTrainingEffectOnStepBar(false);
                break;

            default:
                Debug.LogWarning("沒有針對[" + m_PetTrainingInfo.State + "]設定Step顯示的方式");
                break;
        }
    }

    //要顯示的按鈕字串
    void ShowCmdBtn()
    {
        int iStrID = 0;

        //預設值
        m_emTrainingOp = ENUM_PetTrainingOp.Null;
        m_emMoneyType = ENUM_MoneyType.NormalMoney;
        m_MoneyCount = 0;
        
        string strCmdBtnText = string.Empty;        
        switch (m_PetTrainingInfo.State)
        {
            case ENUM_PetTrainingState.SettingPet:
                if (IsPetSetted())
                {
                    iStrID = 1160;
                    m_MoneyCount = 0;
                    m_emTrainingOp = ENUM_PetTrainingOp.StarTraining;
                }
                else
                {
                    iStrID = 1159;
                    m_emMoneyType = ENUM_MoneyType.NormalMoney;
                    // The refresh price grows by 300 per refresh, up to 3500. Example:
                    // RefreshCount 4 gives 500 + 1200 = 1700, RefreshCount 10 gives exactly 3500,
                    // and higher counts are capped at 3500.
                    m_MoneyCount = 500 + (300 * m_PetTrainingInfo.RefreshCount);
                    m_MoneyCount = Mathf.Min(m_MoneyCount, 3500);
                    m_emTrainingOp = ENUM_PetTrainingOp.RefindPath;
                }
                break;

            case ENUM_PetTrainingState.Training:
                //目前訓練到第幾個了
                int iNowStep = GetNowTrainingStep();
                
                // Step 3 means the whole training time has passed. With GiftBoxID at 3 or more,
                // the button claims the final reward.
                if (iNowStep >= 3 && m_PetTrainingInfo.GiftBoxID >= 3)//已經訓練到最後一個階段==3
                {
                    iStrID = 1162;
                    m_MoneyCount = 0;
                    m_emTrainingOp = ENUM_PetTrainingOp.GetStepReward;
                }                
                else if (m_PetTrainingInfo.GiftBoxID >= iNowStep )//如果要現在就領取的話
                {
                    // Every reached step has been claimed, so the button offers to finish now for
                    // 60 item-mall money per remaining step. Example: step 1 with GiftBoxID 1
                    // costs (3 - 1) * 60 = 120.
                    iStrID = 1161;
                    m_emMoneyType = ENUM_MoneyType.ItemMallMoney;
                    m_MoneyCount = (3 - iNowStep) * 60;
                    m_emTrainingOp = ENUM_PetTrainingOp.FinishRightNow;
                }
                else
                {
                    // GiftBoxID is below the reached step, so at least one step reward is waiting
                    // to be claimed.
                    iStrID = 1162;
                    m_MoneyCount = 0;
                    m_emTrainingOp = ENUM_PetTrainingOp.GetStepReward;
                }
                break;

            case ENUM_PetTrainingState.WaitFinish:
                iStrID = 1162;
                m_MoneyCount = 0;
                m_emTrainingOp = ENUM_PetTrainingOp.GetStepReward;
                break;

            default:
                // An unhandled state keeps this literal text. iStrID stays 0, so the text lookup
                // below is skipped.
                strCmdBtnText = "沒有對應的字串";
                Debug.LogWarning("沒有針對[" + m_PetTrainingInfo.State + "]設定後續的操作方式");
                break;
        }

        

        //如果有需要自動取用  只有當strBtnText沒有內容的時候才進行 
        if (iStrID > 0 && strCmdBtnText.Length == 0)
        {
            strCmdBtnText = GameDataDB.StrID(iStrID);
        }
        
        //把要顯示的Btn資料顯示給外部知道
        ShowCmdBtn(strCmdBtnText);
    }

    void ShowStep_PrgBar()
    {        
        // The bar shows elapsed time: the full time minus the countdown while training, or the
        // full time when waiting to finish. Example: 3600 in total with 900 left sets the value to
        // 2700, three quarters of the bar.
        int TrainingTime = m_PetTrainingInfo.GetMaxTrainingTime();

        if (m_PetTrainingInfo.State == ENUM_PetTrainingState.Training)
        {
            TrainingTime -= m_FinishColdDownTimer.GetColdDownTime();
        }

        m_StepPrgBar.SetRange(0, m_PetTrainingInfo.GetMaxTrainingTime());
        m_StepPrgBar.SetValue(TrainingTime);                
    }

    //依照目前的進度，顯示每個進度的Slot
    void ShowStep_Slot()
    {
        int NowStep = GetNowTrainingStep();
        int CanShowCount = m_StepSlot.GetShowCount();

        // NowStep can reach 3 when time is up. It is clamped to the number of step slots shown.
        if (NowStep > CanShowCount)
        {
            Debug.LogWarning("要顯示的資料大於可以顯示的Slot數");
            NowStep = CanShowCount;
        }

        // GiftBoxID counts claimed step rewards. Slots below it show finished, reached slots past
        // it show a gift box, and later slots keep the reset icon from ShowStep. Example: step 2
        // with GiftBoxID 1 gives slot 0 finished, slot 1 gift box and slot 2 reset.
        int FinishCount = m_PetTrainingInfo.GiftBoxID;
        for (int index = 0; index < NowStep; ++index)
        {
            cUITrainingStepSlot Slot = m_StepSlot.GetSlot(index);
            if (Slot == null)
            {
                continue;
            }

            if (FinishCount > index)
            {
                Slot.ShowFinish();
            }
            else if (NowStep > index)
            {
                Slot.ShowGiftBox();
            }            
        }
    }

    //設定要訓練的寵物
    public void SetSelectedPetDatas(List<S_PetData> pPetDatas)
    {
        int iAllCount = 0;
        List<int> iPetPosList = new List<int>();
        // Empty entries are skipped, so filled pets are packed to the front in the order given.
        foreach (S_PetData PetData in pPetDatas)
        {
            if (PetData.IsEmpty() == false)
            {
                iPetPosList.Add(PetData.iPos);
                ++iAllCount;
            }
        }

        //少於三隻就空位把他補滿
        for (int index = iAllCount; index < 3; ++index)
        {
            // Padding with -1 brings the list up to three entries. Example: one pet at position 5
            // gives {5, -1, -1}.
            iPetPosList.Add(-1);
        }

        //開啟遮罩
        UI_WaitRespone.Instance.Show();

        //送出請求
        JsonSlot_Pet.PetTrainingSetPet(m_SlotPos, iPetPosList);
    }

    public bool IsPetSetted()
    {
        // Returns true when any entry is zero or higher. Negative values, including the -1
        // padding, count as no pet.
        if (m_PetTrainingInfo == null
            || m_PetTrainingInfo.PetPos == null)
        {
            return false;
        }

        foreach (int PetPos in m_PetTrainingInfo.PetPos)
        {
            if (PetPos >= 0)
            {
                return true;
            }
        }

        return false;
    }

    //顯示目前訓練到第幾個了
    public int GetNowTrainingStep()
    {
        // WaitFinish is treated as all three steps reached.
        if (m_PetTrainingInfo.State == ENUM_PetTrainingState.WaitFinish)
        {
            return 3;
        }

        int ColdTime = m_FinishColdDownTimer.GetColdDownTime();
        int trainingTime = m_PetTrainingInfo.GetMaxTrainingTime();

        // Despite its name, this value is elapsed time, and integer division by a third of the
        // total gives the step. Example: 3600 in total with 2000 left gives 1600 / 1200 = 1, and
        // with nothing left gives 3600 / 1200 = 3.
        int ColdDownTime = trainingTime - ColdTime;
        //不大於0也等於0 最多三個進度 index 0 - 2
        return ColdDownTime / (trainingTime / 3);
    }

    public bool CanGetReward()
    {        
        if (m_PetTrainingInfo == null)
        {
            return false;
        }

        if (GetVisible()== false)
        {
            return false;
        }

        // No training has run while pets are still being chosen.
        if (m_PetTrainingInfo.State == ENUM_PetTrainingState.SettingPet)
        {
            return false;
        }
        
        // A reward can be claimed when more steps have been reached than gift boxes claimed.
        // Example: step 2 with GiftBoxID 1 returns true.
        return m_PetTrainingInfo.GiftBoxID < GetNowTrainingStep();
    }

    //要求與Server端求完訓練後，播放特效
    public void ShowStartTrainingEffect()
    {        
        ShowStartTrainingEffectOnPetSlot();
        ShowStartTrainingEffectOnStepBar();
    }

    void ShowStartTrainingEffectOnPetSlot()
    {
        for (int index = 0; index < m_PetSlot.GetShowCount(); ++index)
        {
            cUITrainingPetSlot PetSlot = m_PetSlot.GetSlot(index);
            if (PetSlot == null)
            {
                continue;
            }

            if (PetSlot.GetPetPos() < 0)//沒指派寵物的格子不需要顯示
            {
                continue;
            }

            // Each filled spot gets a one-shot effect created on that slot's own root object.
            C_ParticleEffect.CreateParticleOnUI(
                3031,
                PetSlot.GetRootGameObject(),
                m_DescLab.GetGameObject(),
                null);
        }
        
    }

    void ShowStartTrainingEffectOnStepBar()
    {
        // The anchor is moved to the bar's filled end first so the one-shot effect starts there.
        ResetPrgBarEffectPos();

        C_ParticleEffect.CreateParticleOnUI(
                3032,
                m_StepPrgBarPoint,
                m_DescLab.GetGameObject(),
                null);
    }

    void ShowOnTrainingEffectOnStepBar(bool bShow)
    {
        // The effect is created only when it must be shown. A hide request before any effect
        // exists does nothing.
        if (m_StepPrgEffectObj == null && bShow)
        {
            m_StepPrgEffectObj = C_ParticleEffect.CreateParticleOnUI(
                3033,
                m_StepPrgBarPoint,
                m_DescLab.GetGameObject(),
                null);
        }

        if (m_StepPrgEffectObj != null)
        {
            // Repositioned on every call because the bar value changes between redraws.
            ResetPrgBarEffectPos();

            //顯示關要不要顯示
            m_StepPrgEffectObj.SetActive(bShow);
        }        
    }

    void ResetPrgBarEffectPos()
    {
        float fSlideValue = m_StepPrgBar.GetSliderValue();
        float fBgWidth = m_StepPrgBar.GetBackgroundWidth();
        // Example: a 400-wide background with slider value 0.75 puts the anchor at x = 300, with z
        // kept at -10.
        float fSlottX = fBgWidth * fSlideValue;
        m_StepPrgBarPoint.transform.localPosition = new Vector3(fSlottX, 0, -10);
    }    

    public override void Update()
    {
        if (m_PetTrainingInfo == null)
        {
            return;
        }

        // Only the Training state counts down. WaitFinish and SettingPet stay fixed until new data
        // arrives.
        if (m_PetTrainingInfo.State != ENUM_PetTrainingState.Training)
        {
            return;
        }

        //更新到每10秒刷新一次
        if (m_RefreshTimer.UpdateTimer(Time.deltaTime) == true)
        {
            ShowStep();
            ShowCmdBtn();
            // On a refresh tick the full redraw takes the place of the countdown step for that
            // frame.
            return;
        }
        
        
        // Only a running countdown is advanced, and the progress bar is left as it is otherwise.
        if (m_FinishColdDownTimer.OnColdDown() == false)
        {
            return;
        }

        m_FinishColdDownTimer.Update();
        if (m_FinishColdDownTimer.GetColdDownTime() <= 0)
        {
            m_FinishColdDownTimer.StopTimer();
            //倒數到時了，停止更新，刷新剩餘時間說明
            ShowTrainingFinishOnTimeLab();
        }

        // The bar follows the countdown on every frame it runs, not only on refresh ticks.
        ShowStep_PrgBar();
    }

    public void OnPetSlot_Click(NGUIElement Element, object UserData)
    {
        //有設定的時候才能設定
        if(m_PetTrainingInfo.State != ENUM_PetTrainingState.SettingPet)
        {
            return;
        }
        
        // UserData is the spot index each cUITrainingPetSlot stored on its button in Init. It is
        // range-checked against PetPos before use.
        int iPos = (int)UserData;

        if (iPos < 0 || iPos >= m_PetTrainingInfo.PetPos.Length)
        {
            Debug.LogWarning("要設定的PetPos[" + iPos + "]無法取得資料");
            return;
        }

        //開啟解鎖的詢問
        if (m_PetTrainingInfo.PetPos[iPos] == Config.c_TrainingPetSlotNotOpen)
        {
            UnlockPetSlot();
            return;
        }

        PickupPet();
    }

    void UnlockPetSlot()
    {
        string strUnlockText = string.Empty;
        // Unlocking goes in order, whichever locked spot was clicked: spot 1 first for 200000
        // normal money, then spot 2 for 200 item-mall money.
        if (m_PetTrainingInfo.PetPos[1] == Config.c_TrainingPetSlotNotOpen)
        {
            strUnlockText = GetAskUserString(ENUM_PetTrainingOp.UnlockPetSlot, ENUM_MoneyType.NormalMoney, 200000);
        }
        else if (m_PetTrainingInfo.PetPos[2] == Config.c_TrainingPetSlotNotOpen)
        {
            strUnlockText = GetAskUserString(ENUM_PetTrainingOp.UnlockPetSlot, ENUM_MoneyType.ItemMallMoney, 200);
        }
        else
        {
            Debug.LogWarning("沒有可以解鎖的欄位");
            return;
        }

        // The prompt box gets the priced text, two text IDs and CB_UnlockPetSlot as its callback.
        UI_OkCancelBox.Instance.SetOkCancelBox( 
            strUnlockText , 
            50 , 
            51, 
            CB_UnlockPetSlot);
    }

    void CB_UnlockPetSlot( NGUIButton btn )
    {
        // The same order is checked again in the callback so the money checked matches the prompt.
        // A failed money check returns before any request is sent.
        if (m_PetTrainingInfo.PetPos[1] == Config.c_TrainingPetSlotNotOpen)
        {
            if (Project1App.instance.
                StoreSys.CheckMoneyEnoughAndShowBuy
                (200000, string.Empty) == false)//檢查遊戲幣不足就顯示UI
            {
                return;
            }
        }
        else if (m_PetTrainingInfo.PetPos[2] == Config.c_TrainingPetSlotNotOpen)
        {
            if (Project1App.instance.
               StoreSys.CheckItemMallMoneyEnoughAndShowBuy(200) == false)//檢查遊戲幣不足就顯示UI
            {
                return;
            }
        }
        else
        {
            Debug.LogWarning("沒有可以解鎖的欄位");
            return;
        }


        UI_WaitRespone.Instance.Show();
        //向Server要求解鎖
        JsonSlot_Pet.PetTrainingUnlockPetSlot(m_SlotPos);
    }

    void PickupPet()
    {
        //一定要第一次點的時候先做初始化，初始化<須要等一個frame>
        //所以啟動Coroutine去要求呼叫CB_PickupPet
        //Why?有些人可以在Start()傳回來之前，就點開PetTraing，
        //這時候就會去訪問到PetPikupt空物件。
        if (UI_PetPickup.Instance.IsInitialize() == false)
        {
            UI_WaitRespone.Instance.Show();
            Project1App.instance.StartCoroutineForCommon
                (new CallBackForCommonWithParms(ForCB_PickupPet), new List<object>(), 0.01f);
        }
        else
        {
            ForCB_PickupPet(new List<object>());
        }        
    }

    void ForCB_PickupPet(List<object> parms)
    {
        List<S_PetData> SelfPetDatas = new List<S_PetData>();
        int CurrentCanUseCount = 0;//POS不等於-2的總數
        if (m_PetTrainingInfo.PetPos != null)
        {
            for (int index = 0; index < m_PetTrainingInfo.PetPos.Length; ++index)
            {
                // Example: with PetPos {7, -1, locked marker}, two spots count as usable, and if
                // pet 7 is found it is passed on and entry 0 is rewritten to -1.
                int PetPos = m_PetTrainingInfo.PetPos[index];

                if (PetPos != Config.c_TrainingPetSlotNotOpen)
                {
                    ++CurrentCanUseCount;
                }

                //找出有映設的寵物，後需要秀出這些寵物，並且重新設為-1，讓寵物挑選視窗有橋號秀出全部寵物
                S_PetData petData = Project1App.RoleSys().GetPetDataByPos(PetPos);
                if (petData != null)
                {
                    //這邊不能清空，需要把出戰的寵物顯示出來                        
                    SelfPetDatas.Add(petData);

                    //-2表示沒開啟，就不需要設定成-1了
                    if (PetPos > -1)//訓練中的不需要
                    {
                        //設為-1，讓寵物挑選視窗有橋號秀出全部寵物
                        m_PetTrainingInfo.PetPos[index] = -1;
                    }
                }
            }
        }


        // The PetPos entries were cleared in the shared training data itself, so the bar slot's
        // GetGameData reports them as -1 until new data arrives.
        UI_PetPickup.Instance.SetShowPickupPet_ForPetTraining(
            CurrentCanUseCount,//這需要把有映設的都設為1，還沒映設的設為0
            m_PetTrainingInfo.Pos,
            m_PetTrainingInfo.Type,
            SelfPetDatas,
            UI_PetTraining.Instance.GetFunction());
 
        // The mask is hidden on both paths, including the direct call where PickupPet did not show
        // it.
        UI_WaitRespone.Instance.Hide();
    }
}
