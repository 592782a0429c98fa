/*
 * Drives the stages of a pet PVP dungeon as a state machine ticked by Update. Init stores the
 * stage object and starts stage 0. Each stage shows its banner, waits for the UI effect to close,
 * and then hands updates to the stage object until StageFinish reports the server's result.
 * StageFinish records the win counts and picks either the next stage or the end sequence, which
 * shows the final win or lose effect and then the finish-wait UI. InitCamera must run before the
 * camera methods, since they use the M_PVPCamera it attaches.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonSystem_State_PetPVP
{
    private float m_StateTimer = 0f;

    //目前架設副本中dungeon
    private ENUM_DungeonState m_emDungeonState = ENUM_DungeonState.CreateDungeon;

    private DungeonStage_PetPVP m_DungeonStage;

    //關卡順序Trigger
    private DungeonPVPTarget m_DungeonPVPTarget;

    //PVP轉跳到後端後，會傳回來的資料狻
    private int m_MyWinCount = 0;              // 我方勝出場次
    private int m_TargetWinCount = 0;          // 敵方勝出場次

    //Camera
    private M_PVPCamera m_CameraScript;
    private GameObject m_CameraTarget;          // PVP開場動畫需要的控制點
    private Transform m_OpeningPosPathOrigin;   // PVP開場動畫路徑Tnsfm
    private Transform m_LookAtTarget;           // 攝影機走到位後準備對著的LookTarget Tnsfm

    // PVP副本State初始化
    public void Init(int DungeonDBFID, DungeonStage_PetPVP pDungeonStage, DungeonPVPTarget pDungeonPVPTarget)
    {
        //取得副本資料
        S_Dungeon_Tmp pDungeonDBData = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        // When the template is missing, the method returns before storing the stage object, so no
        // stage is started and the stage object stays unset.
        if (pDungeonDBData == null)
        {
            Debug.LogWarning("無法取得開啟副本[" + DungeonDBFID + "]的樣版");
            return;
        }

        m_DungeonStage = pDungeonStage;
        m_DungeonPVPTarget = pDungeonPVPTarget;
        m_StateTimer = 0f;

        //開始第一個Stage
        StartStage(0);
    }

    // 初始化 PVP副本內攝影機
    public void InitCamera()
    {
        Camera mainCamera = Camera.main;
        if (mainCamera == null)
        {
            Debug.LogWarning("PetPVPState:InitCamera: 捉不到Cameras");
            return;
        }

        // 透過 CameraPVPOpeningPosPath 取得 開場動畫所需要的路徑,
        // 根據PVP需求 這邊目前捉到_OpeningPosPathOrigin 後以子物件的方式搜尋所需路徑參考
        // 還設立好一個 LookAtTarget 參考點, 讓攝影機走到位後會對著 LookAtTarget
        m_CameraTarget = GameObject.Find("CameraTarget");
        // Each lookup below stops the setup on failure and leaves the later fields unset.
        // LookAtTarget and CameraOpeningPosPathOrigin are found by Transform.Find as direct
        // children of CameraTarget.
        if (m_CameraTarget == null)
        {
            Debug.LogError("PetPVPState:InitCamera: 找不到PVP開場動畫要用的 CameraTarget 參考點");
            return;
        }

        m_LookAtTarget = m_CameraTarget.transform.Find("LookAtTarget");
        if (m_LookAtTarget == null)
        {
            Debug.LogError("PetPVPState:InitCamera: 找不到PVP開場動畫要用的 CameraTarget 參考點");
            return;
        }
        
        mainCamera.transform.LookAt(m_LookAtTarget);

        m_OpeningPosPathOrigin = m_CameraTarget.transform.Find("CameraOpeningPosPathOrigin");
        if (m_OpeningPosPathOrigin == null)
        {
            Debug.LogError("PetPVPState:CameraOpeningAni: 找不到PVP開場動畫要用的 CameraTarget 參考點");
            return;
        }

        mainCamera.transform.position = m_OpeningPosPathOrigin.position;
        // The look-at is applied again after the move, because the first one was taken from the
        // camera's old position.
        mainCamera.transform.LookAt(m_LookAtTarget);

        // 掛Script (後續如有要調整，要去改script
        m_CameraScript = mainCamera.gameObject.AddComponent<M_PVPCamera>();
        if (m_CameraScript)
        {
            m_CameraScript.SetLookAtTarget(m_LookAtTarget);
        }
        else
        {
            Debug.LogError("PetPVPState:InitCamera: 無法掛入 m_CameraScript 到PVP攝影機上");
            return;
        }
    }

    //PVP開場動畫: Camera
    // 並以  m_CameraScripts控制 M_PVPCamera的移動路徑
    public void CameraOpeningAni()
    {
        if (m_CameraTarget == null)
        {
            Debug.LogError("PetPVPState:CameraOpeningAni: 找不到PVP開場動畫要用的 CameraTarget 參考點");
            return;
        }

        // 依編號CameraOpeningPosPathX找到此次開場所需路徑
        List<Vector3> listCameraPos = new List<Vector3>();
        // Looks only at children named CameraOpeningPosPath0 and CameraOpeningPosPath1, and a
        // missing one is skipped. If only Path0 exists, the count is 1 and the check below rejects
        // the path, so the camera does not move.
        for (int i = 0, n = 2; i < n; i++)
        {
            Transform Pathtemp = m_CameraTarget.transform.Find("CameraOpeningPosPath" + i);
            if (Pathtemp != null)
            {
                listCameraPos.Add(Pathtemp.position);
            }
        }

        if (listCameraPos.Count > 1)
        {
            // Uses the M_PVPCamera attached in InitCamera, so InitCamera must have completed
            // first.
            m_CameraScript.DoMoveToPath(listCameraPos.ToArray(), 26f);
        }
        else
        {
            Debug.LogError("PetPVPState:CameraOpeningAni: 找不到PVP開場動畫要用的 CameraTarget 參考點 或 路徑要大於1，不然就要改MoveTo");
            return;
        }

    }

    //PVP結束動畫: Camera 拉開圓圈繞轉
    public void CameraWinEndingAni(Transform survivalPet)
    {
        // 如果沒捉到寵物，則不做拉近特寫動作，直接離開
        if (survivalPet == null)
        {
            return;
        }

        //1.將攝影機角度調成低角度 pos.y = 7.5f， 
        m_CameraScript.SetPosY(7.5f);

        //2.FOV拉近為20
        m_CameraScript.SetFOV(20);

        //3.對著參戰寵物做環繞動畫 (Ｃinemactic RotateAround)
        float sTime = 15f;
        m_CameraScript.DoRotateAround(survivalPet, Vector3.up, sTime);
    }

    //離開副本時的Release
    public void Release()
    {
        m_emDungeonState = ENUM_DungeonState.Null;
    }

    //開始副本中的stage
    private void StartStage(int StageID)
    {
        m_DungeonStage.SetNowStage(StageID);
        // Update then shows the banner for this stage ID, and only IDs 0, 1 and 2 have one.
        m_emDungeonState = ENUM_DungeonState.PetPVPStageBeginEffect;
    }

    //注意! 這邊承接 Server上回傳的結果, 因此取用後續接收到WinCount()傳來資料
    public void StageFinish(int StageID, int MyWinCount, int TargetWinCount, int WinnerRoleDBID)
    {
        Debug.Log("Starge[" + StageID + "]結束 MyWinCount[" + MyWinCount + "] TargetWinCount[" + TargetWinCount + "] WinnerRoleDBID[" + WinnerRoleDBID + "]");

        //PVP大會最後結算的時候,竟然要特別拿參戰寵物丟入動畫
        Transform survivalPet = UI_DungeonPetPVP.Instance.GetSurvivalPet();
        // With two own wins and a surviving pet, the camera orbits the pet and GameObjSystem
        // sprites are left in place; otherwise those sprites are cleared as well. Magic state and
        // magic object sprites are cleared in both branches.
        if (MyWinCount >= 2 && survivalPet != null)
        {
            CameraWinEndingAni(survivalPet);
            Project1App.instance.ClientMagicSys.ResetForPetPVPStageFinish();
            Project1App.instance.MagicObjSystem.ClearMagicObjSprite();
        }
        else
        {
            //清除遊戲物件
            Project1App.instance.ClientMagicSys.ResetForPetPVPStageFinish();
            Project1App.instance.GameObjSystem.ClearAllGameObjectSprite();
            Project1App.instance.MagicObjSystem.ClearMagicObjSprite();
        }

        //判斷是否玩家勝利
        bool PlayerWin = false;
        // The per-stage win or lose banner follows the winner's role DB ID, not the win counts.
        if (Project1App.RoleSys().GetRoleDBID() == WinnerRoleDBID)
        {
            PlayerWin = true;
        }

        //記錄最後雙方勝利場次
        m_MyWinCount = MyWinCount;
        m_TargetWinCount = TargetWinCount;

        //繼續Stage or 結束PVP的副本
        if (MyWinCount >= 2 || TargetWinCount >= 2)
        {

            m_emDungeonState = ENUM_DungeonState.PetPVPEndEffect;
        }
        else
        {
            m_emDungeonState = ENUM_DungeonState.PetPVPStageEndEffect;
        }

        //顯示勝利或失敗結果
        if (PlayerWin)
        {
            UI_DungeonEffect.Instance.ShowEffect(ENUM_DungeonUIEffect.PetPVPStageWin);
        }
        else
        {
            UI_DungeonEffect.Instance.ShowEffect(ENUM_DungeonUIEffect.PetPVPStageLose);
        }
    }

    // 持續更新PVP副本中的狀態
    public void Update()
    {
        // 副本中狀態機
        switch (m_emDungeonState)
        {
            // 進行關卡前所需要的動畫
            case ENUM_DungeonState.PetPVPStageBeginEffect:

                // 前置動畫
                switch (m_DungeonStage.GetNowStage())
                {
                    case 0:
                        UI_DungeonEffect.Instance.ShowEffect(ENUM_DungeonUIEffect.Starge1);
                        break;
                    case 1:
                        UI_DungeonEffect.Instance.ShowEffect(ENUM_DungeonUIEffect.Starge2);
                        break;
                    case 2:
                        UI_DungeonEffect.Instance.ShowEffect(ENUM_DungeonUIEffect.Starge3);
                        break;
                    default:
                        Debug.LogWarning("出現無法處理的StageID[" + m_DungeonStage.GetNowStage() + "]");
                        break;
                }

                //副本模式改為Dungeon創建
                m_emDungeonState = ENUM_DungeonState.CreateDungeon;
                break;

            // 關卡結束狀態, 轉換到下一個關卡
            case ENUM_DungeonState.PetPVPStageEndEffect:
                // 檢查動畫是否已經撥完
                if (UI_DungeonEffect.Instance.IsVisible() == false)
                {
                    //開始下一個漏
                    StartStage(m_DungeonStage.GetNowStage() + 1);
                }
                break;

            // PVP結束狀態
            case ENUM_DungeonState.PetPVPEndEffect:
                if (UI_DungeonEffect.Instance.IsVisible() == false)
                {
                    //判斷最後結果，顯示不同Effect
                    if (m_MyWinCount >= 2)
                    {
                        UI_DungeonEffect.Instance.ShowEffect(ENUM_DungeonUIEffect.PetPVPFinialWin);
                    }
                    else
                    {
                        UI_DungeonEffect.Instance.ShowEffect(ENUM_DungeonUIEffect.PetPVPFinialLose);
                    }

                    m_emDungeonState = ENUM_DungeonState.PetPVPWaitReturnServer;
                }
                break;

             // PVP等待 Server 
            case ENUM_DungeonState.PetPVPWaitReturnServer:
                // 檢查動畫是否已經撥完
                if (UI_DungeonEffect.Instance.IsVisible() == true)
                {
                    break;
                }

                //如果已經不顯示等待，則顯示
                if (UI_DungeonFinishWait.Instance.IsVisible() == false)
                {
                    UI_DungeonFinishWait.Instance.ShowWaitFinish(false, true);
                }

                break;

            // 創建副本狀態，設置副本內容
            case ENUM_DungeonState.CreateDungeon:
                // 檢查動畫是否已經撥完
                if (UI_DungeonEffect.Instance.IsVisible() == true)
                {
                    break;
                }

                // 副本模式改為Stage
                m_emDungeonState = ENUM_DungeonState.Stage;
                break;

            // 副本內狀態
            case ENUM_DungeonState.Stage:
                // Stays in this state, forwarding each tick to the stage object, until StageFinish
                // changes the state.
                m_DungeonStage.Update();
                break;

            // 完成離開副本狀態
            case ENUM_DungeonState.Finish:
                break;

            default:
                Debug.LogWarning("Update:沒有針對[" + m_emDungeonState + "]要更新的方式");
                break;
        }

    }
}
