/*
 * Manages the boss close-up cameras. A default camera named BossCamera is stored under key 0, and
 * numbered children of BossCameraGroup are stored under the number in their names. StartBossCamera
 * picks a camera by position group and switches the view to it. UpdateBossCamera switches back
 * once the boss has spent at least 2 seconds in NORMAL state and is no longer playing Arrival.
 * StartBossDeadCamera adds an M_BossDeadCamera script, and UpdateBossDeadCamera switches back when
 * that script finishes. Switching on hides the player, the player camera and pet weapon visuals;
 * switching off restores them. SetupDungeon_GetBossCamera must run first.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 副本系統 - Boss攝影機
/// </summary>
public class DungeonSystem_BossCamera
{
    #region Var
    /// <summary>
    /// Entry close-up running; IsBossCameraEnable also counts the death camera flag.
    /// </summary>
    bool m_bStartBossCameraEnable = false;      // 是否開啟Boss攝影機
    /// <summary>
    /// The currently selected camera; StartBossCamera replaces it when the requested group has a
    /// camera.
    /// </summary>
    GameObject m_BossCameraObj = null;          // Boss攝影機
    GameObjectSprite m_BossGameObjSprite = null;// Boss成像物件
    /// <summary>
    /// Seconds accumulated during the entry close-up, counted only while the boss is in NORMAL
    /// state.
    /// </summary>
    float m_BossCameraUpdateTimer = 0.0f;       // Boss攝影機更新週期的計時器
    bool m_bDesdBossCameraenable = false;       // 是否開啟Boss死亡時攝影機
    M_BossDeadCamera m_BossDeadCameraScript;    // Boss死亡時攝影機在物件上的Script

    //Boss攝影機物件清單
    Dictionary<int, GameObject> m_BossCameraObjs = new Dictionary<int, GameObject>();

    #endregion

    #region Constructor
    public DungeonSystem_BossCamera()
    {
    }
    #endregion

    #region Function
    /// <summary>
    /// 釋放
    /// </summary>
    public void Release()
    {
        // Only the dictionary is cleared; the current camera reference and the flags remain until
        // the next setup.
        m_BossCameraObjs.Clear();
    }

    /// <summary>
    /// 佈置當前副本時取得Boss攝影機
    /// </summary>
    public void SetupDungeon_GetBossCamera()
    {
	    //Boss攝影機
        GameObject BossCameraObj = GameObject.Find("BossCamera");
	    if (BossCameraObj == null)
	    {
		    Debug.LogWarning("SetupDungeon_GetBossCamera:場景中沒有設定BossCamera");
		    return;
	    }
        m_BossCameraObjs.Add(0, BossCameraObj);
        m_BossCameraObj = BossCameraObj;

        //Boss攝影機目錄
        GameObject BossCameraRoot = GameObject.Find("BossCameraGroup");
        if (BossCameraRoot != null)
        {
            foreach (Transform child in BossCameraRoot.transform)
            {
                int ID = 0;
                // The ID is the part of the child's name after the BossCamera prefix, so
                // BossCamera3 gives 3; when the rest is not an integer, TryParse leaves ID at 0.
                int.TryParse(child.name.Substring("BossCamera".Length), out ID);
                // Group cameras start inactive, and one becomes active only when it is chosen.
                child.gameObject.SetActive(false);
                m_BossCameraObjs.Add(ID, child.gameObject);
            }
        }

        m_bStartBossCameraEnable = false;
        m_BossCameraUpdateTimer = 0.0f;

        m_BossCameraObj.SetActive(false);
        m_bDesdBossCameraenable = false;
    }

    /// <summary>
    /// Boss特寫攝影機 - 開啟
    /// </summary>
    public void StartBossCamera(GameObjectSprite pBossGameObjSprite, int PosGroupID)
    {
        if(m_BossCameraObjs.Count > 0)
        {
            GameObject Obj = null;
            m_BossCameraObjs.TryGetValue(PosGroupID,out Obj);
            // An unknown group keeps the currently selected camera, while a known one deactivates
            // the old camera before replacing it.
            if(Obj == null)
            {
                Debug.LogWarning("StartBossCamera:場景中PosGroupID:" + PosGroupID + "沒有設定BossCamera，設回使用PosGroupID:0");
            }
            else
            {
                m_BossCameraObj.SetActive(false);
                m_BossCameraObj = Obj;
            }
        }

        // Without a boss sprite or a camera, nothing starts and the flags stay unchanged.
        if (pBossGameObjSprite == null || m_BossCameraObj == null)
        {
            return;
        }

        // 更新週期重置為0
        m_BossCameraUpdateTimer     = 0.0f;

        // 設定Boss
        m_BossGameObjSprite = pBossGameObjSprite;

        // 開啟攝影機
        SwitchOnBossCamera();

        // 開啟Boss攝影機
        m_bStartBossCameraEnable    = true;

        // After the view switches, the boss warning time is sent for this boss and the dungeon UI
        // adds combo time for it.
        JsonSlot_Dungeon.DungeonBossWarringTime(pBossGameObjSprite.GetGameObjID());

        UI_DungeonState.Instance.AddComboTime_FormBossWarningTime();
    }

    /// <summary>
    /// Boss特寫攝影機是否開啟中
    /// </summary>
    public bool IsBossCameraEnable()
    {
        return m_bStartBossCameraEnable || m_bDesdBossCameraenable;
    }

    /// <summary>
    /// Boss特寫攝影機 - 更新
    /// </summary>
    public void UpdateBossCamera()
    {
        if(!m_bStartBossCameraEnable || m_BossGameObjSprite == null)
        {
            return;
        }

        //特寫時隱藏主角的魔法物件
        Project1App.instance.MagicObjSystem.HideMagicObjForBossCamera();

        // The timer does not advance while the boss is outside NORMAL state, so the close-up lasts
        // at least 2 seconds of NORMAL time.
        if (m_BossGameObjSprite.CurrentGameObjectState != GameObjectState.NORMAL)
        {
            return;
        }

        //有些特寫需要多播放一下徘徊動畫，所以跑個迴圈跳過結束檢查
        m_BossCameraUpdateTimer += Time.deltaTime;
        if (m_BossCameraUpdateTimer < 2.0f)
        {
            return;
        }

        //Boss特寫播放完畢時隱藏Boss特寫攝影機
        if (m_BossGameObjSprite.IsPlayAnim(ENUM_Anim.Arrival))
        {
            // Even after 2 seconds, the camera stays on while the Arrival animation is still
            // playing.
            return;
        }
        SwitchOffBossCamera();

        // 關閉Boss攝影機
        m_bStartBossCameraEnable = false;
    }

    /// <summary>
    /// Boss怪物 Dead動畫播完時的呼叫函式
    /// 
    /// <remarks>
    /// 製作在目標Boss後面5公尺處加入Boss死亡特寫攝影機
    /// </remarks>
    /// </summary>
    public void StartBossDeadCamera(int BossGameObjID)
    {
        // Cleared first so that UpdateBossDeadCamera does nothing if this call returns early.
        m_BossDeadCameraScript = null;
        if (m_BossCameraObj == null)
        {
            return;
        }
        GameObjectSprite BossGameObjSprite = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(BossGameObjID);
        if (BossGameObjSprite == null)
        {
            Debug.LogWarning("StartBossDeadCamera:無法取得Boss[" + BossGameObjID + "]的成像Sprite");
            return;
        }
        SwitchOnBossCamera();

        m_BossDeadCameraScript = m_BossCameraObj.AddComponent<M_BossDeadCamera>();
        m_BossDeadCameraScript.InitBossDeadCamera(BossGameObjSprite.GetGameObject(),2.0f,0.3f);

        //面對目前的Boss特寫攝影機
        Vector3 vDir = m_BossDeadCameraScript.gameObject.transform.position - BossGameObjSprite.GetPosition();
        // Zeroing y turns the boss only on the horizontal plane to face the camera.
        vDir.y = 0.0f;
        BossGameObjSprite.SetDirection(vDir);

        m_bDesdBossCameraenable = true;
    }

    /// <summary>
    /// 更新 Boss怪物 Dead動畫播完 之後的動畫
    /// </summary>
    public void UpdateBossDeadCamera()
    {
        if(!m_bDesdBossCameraenable || m_BossDeadCameraScript == null)
        {
            return;
        }

        if(!m_BossDeadCameraScript.IsFinished())
        {
            return;
        }
        SwitchOffBossCamera();

        m_bDesdBossCameraenable = false;
    }

    /// <summary>
    /// 開啟Boss攝影機
    /// </summary>
    public void SwitchOnBossCamera()
    {
        // 開啟Boss攝影機
        AudioListener Listener = m_BossCameraObj.GetComponent<AudioListener>();
        // The listener is enabled before activation, and SwitchOffBossCamera does not disable it
        // again.
        if (Listener != null)
        {
            Listener.enabled = true;
        }
        m_BossCameraObj.SetActive(true);

        // Without a main player sprite, the camera stays on but the player, pets and skills are
        // left as they are.
        PlayerSprite pPlayerSprite = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
        if (pPlayerSprite == null)
        {
            Debug.LogWarning("StartBossCamera:無法取PlayerSprite");
            return;
        }

        // 隱藏角色攝影機
        pPlayerSprite.SetPlayerCameraActive(false);

        //取消所有 易容術，記憶水晶 等 替身技能。
        pPlayerSprite.CancelCastSkill();
        Project1App.instance.PetWeaponSys.PetWeapon_CancelSkill();

        // 特寫時隱藏主角的魔法物件
        Project1App.instance.MagicObjSystem.HideMagicObjForBossCamera();
        pPlayerSprite.SetVisible(false);
        Project1App.instance.PetWeaponSys.SetPetGameObjectVisible(false);
    }

    /// <summary>
    /// 關閉Boss攝影機
    /// </summary>
    public void SwitchOffBossCamera()
    {
        //遊戲仍然有可能持續不回來，所以請不要在這加任何檢查
        PlayerSprite pPlayerSprite = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
        // Without a player sprite, nothing is restored and the boss camera object stays active.
        if (pPlayerSprite == null)
        {
            return;
        }

        // 開啟角色攝影機
        pPlayerSprite.SetPlayerCameraActive(true);
        pPlayerSprite.SetVisible(true);
        Project1App.instance.PetWeaponSys.SetPetGameObjectVisible(true);

        Debug.Log("關閉Boss攝影機");
        m_BossCameraObj.SetActive(false);
    }
    #endregion
}
