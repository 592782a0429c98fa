/*
 * Builds the row UI for one pet-training bar. A small data wrapper carries a pet position into a
 * pet icon slot, a step slot switches its reward sprite between three looks, and the bar slot
 * picks which of three state panels to show. When bar data arrives, the bar slot hides every panel
 * and checks the bar's index against the VIP bar count. It then shows the lock panel, the
 * description panel or the training panel. All three panels share one command button, whose click
 * goes to the visible panel, and selection, reward and effect calls are passed on to the training
 * panel.
 */
using GameFramework;
using System.Collections.Generic;
using UnityEngine;


//訓練要顯示的資料
public class cUITrainingPetSlotData : I_GameData
{
    /// <summary>
    /// Holds either a pet position for the role's pet lookup or one of the Config markers for a
    /// locked or empty training spot.
    /// </summary>
    public int PetPos;
    public cUITrainingPetSlotData(int PetPos)
    {
        this.PetPos = PetPos;
    }
}

//訓練要顯示的資料
public class cUITrainingPetSlot : cUISlotBase
{
    public NGUIButton Button = null;
    NGUISprite m_PetIcon = null;
    NGUISprite m_LockIcon = null;

    /// <summary>
    /// Stays -1 until data is set. After that it holds the last position or marker passed to
    /// ShowPet.
    /// </summary>
    int m_PetPos = -1;

    /// <summary>
    /// Static, so it must be assigned before Init runs. Init copies the current value into the
    /// button, so later changes do not reach slots already built.
    /// </summary>
    public static NGUIEventCallBack OnClickCallBack = null;
    public override void Init(GameObject pRootObj, int SlotPos)
    {
        m_RootGameObj = pRootObj;
        Button = NGUICustomTools.GetChild<NGUIButton>(pRootObj);
        Button.OnClickCallBack = OnClickCallBack;
        // The slot index becomes the button's user data, which the click handler reads back to
        // learn which pet spot was clicked.
        Button.SetUserData(SlotPos);
        m_PetIcon =  NGUICustomTools.GetChild<NGUISprite>(pRootObj, "PetIcon");
        m_LockIcon = NGUICustomTools.GetChild<NGUISprite>( pRootObj, "LockSprite" );
        SetVisible(false);
    }

    public override void SetGameData(I_GameData pGameData)
    {
        cUITrainingPetSlotData trainingData = pGameData as cUITrainingPetSlotData;
        ShowPet(trainingData.PetPos);
    }

    void ShowPet(int PetPos)
    {
        // Both icons are hidden first so a reused slot does not keep the icon of its previous
        // state. Either lookup failure below then leaves the slot blank.
        m_PetIcon.SetVisible(false);
        m_LockIcon.SetVisible(false);
        // Recorded before the switch, so GetPetPos reports the marker or position even when the
        // pet lookup fails.
        m_PetPos = PetPos;

        switch (PetPos)
        {
            case Config.c_TrainingPetSlotNotOpen:
                m_LockIcon.SetVisible( true );
                break;

            case Config.c_TrainingPetSlotNone:
                break;

            default:
                // Any value that is not one of the two markers is treated as a real pet position,
                // and the pet's template supplies the icon sprite name.
                S_PetData PetData = Project1App.RoleSys().GetPetDataByPos(PetPos);
                if (PetData == null)
                {
                    Debug.LogWarning("無法取得PetPos[" + PetPos + "]上的寵物資訊");
                    break;
                }

                S_Pet_Tmp PetTmp = PetData.GetPetTmp();
                if (PetTmp == null)
                {
                    Debug.LogWarning("無法取得PetID[" + PetData.iPetID + "]的樣版");
                    break;
                }

                m_PetIcon.SetVisible(true);
                m_PetIcon.SetSpriteName(PetTmp.Icon); 
                break;
        }
    }

    public int GetPetPos()
    {
        return m_PetPos;
    }
}

public class cUITrainingStepSlot : cUISlotBase
{
    public NGUISprite m_RewardIconSprite = null;

    public override void Init(GameObject pRootObj, int SlotPos)
    {
        m_RewardIconSprite = NGUICustomTools.GetChild<NGUISprite>(pRootObj, "RewardIconSprite");
    }

    //設為起始狀態
    public void Reset()
    {
        // Each state call swaps the sprite name and then resizes the sprite with MakePixelPerfect
        // to match the new image.
        m_RewardIconSprite.SetSpriteName("Pet_TrainingIcon4");
        m_RewardIconSprite.MakePixelPerfect();
    }

    //顯示寶箱
    public void ShowGiftBox()
    {
        m_RewardIconSprite.SetSpriteName("Pet_TrainingIcon3");
        m_RewardIconSprite.MakePixelPerfect();
    }

    //顯示已完成
    public void ShowFinish()
    {
        m_RewardIconSprite.SetSpriteName("Pet_TrainingIcon5");
        m_RewardIconSprite.MakePixelPerfect();
    }
}

//寵物訓練的Slot
public class cUIPetTrainingSlot : cUISlotBase
{
    /// <summary>
    /// Server data for this bar. It stays null until SetGameData receives an S_PetTraining, and
    /// GetGameData hands back this same reference.
    /// </summary>
    S_PetTraining m_PetTrainingInfo = null;
    public NGUIButton Button = null;
    /// <summary>
    /// One button shared by all three state panels. Each panel receives it in Init, and its clicks
    /// route through OnCmdBtn_Click.
    /// </summary>
    public NGUIButton m_CmdBtn = null;  
    
    //狀態描述
    cUIPetTraining_StateDesc m_StateDesc = new cUIPetTraining_StateDesc();
    cUIPetTraining_StateLock m_StateLock = new cUIPetTraining_StateLock();
    cUIPetTraining_StateTraining m_StateTraining = new cUIPetTraining_StateTraining();

    // 初始化
    public override void Init (GameObject GameObjectParent , int SlotPos)
    {
        m_SlotPos = SlotPos;
        m_RootGameObj = GameObjectParent;
        m_CmdBtn = NGUICustomTools.SetButton(m_RootGameObj, "PetTrainingBtn", OnCmdBtn_Click, null, 0, "sound002");
       
        // Each panel gets the same parent and button but its own child root name, so each one
        // toggles only its own part of the slot.
        m_StateDesc.Init(SlotPos, GameObjectParent, "DescInfo", m_CmdBtn);
        m_StateLock.Init(SlotPos, GameObjectParent, "LockInfo", m_CmdBtn);
        m_StateTraining.Init(SlotPos, GameObjectParent, "TrainingInfo", m_CmdBtn);

        SetVisible(false);
    }

    public override void Release()
    {
        m_StateDesc.Release();
        m_StateLock.Release();
        m_StateTraining.Release();
    }

    public override void SetVisible(bool bValue)
    {
        base.SetVisible(bValue);

        // Hiding the slot also hides every panel. Showing it leaves them as they are, because
        // SetGameData picks which one to show.
        if(bValue == false)
        {
            m_StateDesc.SetVisible(false);
            m_StateLock.SetVisible(false);
            m_StateTraining.SetVisible(false);
        }
    }

    public override void SetGameData(I_GameData pGameData)
    {
        m_PetTrainingInfo = pGameData as S_PetTraining;
        if (m_PetTrainingInfo == null)
        {
            Debug.LogWarning("傳入的不是S_PetTraining");
            return;
        }

        // All panels are hidden first so that at most one, chosen below, is visible.
        // OnCmdBtn_Click relies on that.
        m_StateDesc.SetVisible(false);
        m_StateLock.SetVisible(false);
        m_StateTraining.SetVisible(false);
        
        //顯示的狀態的判定
        //1.先判定是否有解鎖

        if (CheckEnableWithVIPLv() == false)
        {
            return;
        }

        //2.不能為鎖定狀態
        switch (m_PetTrainingInfo.State)
        {
            case ENUM_PetTrainingState.Lock://不能為鎖定狀態
                m_StateDesc.SetVisible(true);
                break;

            // Every state other than Lock is drawn by the training panel, which handles setting
            // pets, training and waiting to finish.
            default:
                m_StateTraining.SetVisible(true);
                m_StateTraining.ShowPetTraining( m_PetTrainingInfo );
                break;
        }        

    }

    public override I_GameData GetGameData()
    {
        return m_PetTrainingInfo;
    }

    //檢查訓練欄位是否可用
    bool CheckEnableWithVIPLv()
    {
        // Example: Pos 2 is the third bar, so with a VIP count of 2 the check 3 <= 2 fails and the
        // bar is closed.
        int iNowTrainingBarCount = m_PetTrainingInfo.Pos + 1;//Pos是索引值所以要+1
        int iSettingTrainingBarCount = Project1App.RoleSys().GetVIPInfo_MaxCount(ENUM_VIPType.PetTrainingBarCount);
        if (iNowTrainingBarCount <= iSettingTrainingBarCount)
        {
            return true;
        }
                
        // The VIP table is read only for closed bars. A missing entry leaves every panel hidden.
        S_VIPSetting_Tmp VIPSetting_Tmp = GameDataDB.VIPSettingDB.GetData((int)ENUM_VIPType.PetTrainingBarCount);        
        if (VIPSetting_Tmp == null)
        {
            Debug.LogWarning("無法取得VIP設定[ENUM_VIPType.PetTrainingBarCount]的樣版");
            return false;
        }

        // The scan stops at the first VIP index whose value reaches the needed bar count, and the
        // lock panel shows that index. Example: VIPInfo {1, 2, 3} with 3 needed gives index 2.
        for (int index = 0; index < VIPSetting_Tmp.VIPInfo.Length; ++index)
        {
            if (VIPSetting_Tmp.VIPInfo[index] < iNowTrainingBarCount)
            {
                continue;
            }

            m_StateLock.SetVisible(true);
            m_StateLock.ShowVIPInfo(index);
            return false;
        }

        // When no VIP index reaches the needed count, the bar stays closed with no panel shown.
        return false;
    }
    

    public void Update()
    {
        // Only the training and waiting states have a countdown or step display to refresh.
        if (m_PetTrainingInfo.State == ENUM_PetTrainingState.Training
            || m_PetTrainingInfo.State == ENUM_PetTrainingState.WaitFinish)
        {
            m_StateTraining.Update();
        }
    }

    //領取最後的獎勵
    public void GetFinishReward()
    {
        // The reward is claimed through the training panel's own button handler, so it follows
        // whatever operation that panel last chose for its button.
        if ( m_StateTraining.GetVisible() )
        {
            m_StateTraining.OnCmdBtnClick();
        }
        else
        {
            Debug.LogWarning("無法領取最後的獎勵,因為不是顯示為Train狀態");
        }        
    }

    void OnCmdBtn_Click(NGUIElement Element, object UserData)
    {
        // SetGameData leaves at most one panel visible, so one of these handlers runs per click,
        // or none.
        if( m_StateDesc.GetVisible() )
        {
            m_StateDesc.OnCmdBtnClick();
        }
        
        if( m_StateLock.GetVisible() )
        {
            m_StateLock.OnCmdBtnClick();
        }
        
        if( m_StateTraining.GetVisible() )
        {
            m_StateTraining.OnCmdBtnClick();
        }
    }    

    //設定要訓練的寵物
    public void SetSelectedPetDatas( List<S_PetData> pPetDatas )
    {
        // Selection applies only once bar data exists and the training panel is visible. Otherwise
        // the list is dropped with a warning.
        if (m_PetTrainingInfo == null)
        {
            Debug.LogWarning("目前不是可以設定的階段,但確設定了資料");
            return;
        }

        if (m_StateTraining.GetVisible() == false)
        {
            Debug.LogWarning("PetTrsingPos[" + m_PetTrainingInfo.PetPos + "]目前不是可以設定的階段,但確設定了資料");
            return;
        }

        m_StateTraining.SetSelectedPetDatas(pPetDatas);
    }

    public bool CanGetReward()
    {
        return m_StateTraining.CanGetReward();
    }
    public void ShowStartTrainingEffect()
    {
        m_StateTraining.ShowStartTrainingEffect();
    }
}
