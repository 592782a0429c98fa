/*
 * Shows a per-sprite overlay for the magic debug tool. Init instances a prefab under HUDRoot, keys
 * it to the sprite's game object id, attaches a UIFollowTarget so the label tracks the sprite, and
 * starts it hidden. Refresh rebuilds the label from C_MagicDebugMgr's lines for that id, then
 * appends HP and role attributes when ClientMagicSys finds the object. Show and Hide set both the
 * GameObject and m_bActive, and Refresh skips all work while hidden. If the prefab fails to load
 * or instance, Init returns early and m_BaseGUI stays unset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework;

/// <summary>
/// UI_MagicDebugMobInfo
/// 癡呆魔法書debug工具的mob資訊介面
/// </summary>
public class UI_MagicDebugMobInfo : I_GameObjectSprite_FunctionBase
{
    private const string GUI_PREFAB_PATH = "Characters/NGUI/MagicDebugMobInfoGUI";

    private GameObject m_BaseGUI;
    private NGUILabel m_MobInfo;
    private bool m_bActive;
    /// <summary>
    /// Holds -1 until Init reads the sprite's id, and it is the key for both debug and role
    /// lookups.
    /// </summary>
    private int m_GameObjID = -1;
    /// <summary>
    /// This buffer is reused and cleared on each Refresh so lines from earlier calls do not pile
    /// up.
    /// </summary>
    private List<string> m_ShowInfo = new List<string>();

    public override void Init(GameObjectSprite pSprite)
    {
        base.Init(pSprite);

        //載入prefab
        UnityEngine.Object Prefab = Resources.Load(GUI_PREFAB_PATH);

        if (Prefab == null)
        {
            Debug.LogWarning("載入NGUI Prefab["+ GUI_PREFAB_PATH +"]錯誤");
            return;
        }

        m_BaseGUI = NGUITools.AddChild(HUDRoot.go, Prefab as GameObject);

        if (m_BaseGUI == null)
        {
            Debug.LogWarning("NGUI["+ GUI_PREFAB_PATH +"]生成失敗");
            return;
        }

        m_GameObjID = m_pSprite.GetGameObjID();
        // Appending the id keeps instances apart, so the object for id 42 gets a name ending in
        // 42.
        m_BaseGUI.name += m_GameObjID.ToString();
        m_MobInfo = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "MobInfoLab");
        // Set true here but turned false by the Hide call at the end of Init.
        m_bActive = true;

        //物件UI跟隨功能,直接Hook住FollowTarget
        UIFollowTarget FollowTarget = m_BaseGUI.AddComponent<UIFollowTarget>();

        //設定跟隨,攝影機,UIUIRoot
        FollowTarget.gameCamera = GameObjectSprite.GetPlayerCameraForHud();
        // Falls back to the main camera when no HUD player camera is available.
        if (FollowTarget.gameCamera == null)
        {
            FollowTarget.gameCamera = Camera.mainCamera;            
        }
        
        FollowTarget.uiCamera = NGUIRoot.GetUICamera();
        FollowTarget.target = m_pSprite.GetGameObject().transform;

        Hide();
    }

    public void Destory()
    {
        if (m_BaseGUI)
        {
            GameObject.Destroy(m_BaseGUI);
        }
    }

    public void Refresh()
    {
        if (!m_bActive)
        {
            return;
        }

        // Clearing first means a failed lookup below leaves an empty label instead of stale text.
        m_MobInfo.Text = string.Empty;
        MagicDebugInfo Info = C_MagicDebugMgr.Instance.GetDebugInfo(m_GameObjID);

        if (Info == null)
        {
            Debug.LogWarning("UI_MagicDebugModeInfo.Refresh:無法取得GameObjID["+ m_GameObjID +"]的MagicDebugInfo");
            return;
        }

        m_ShowInfo.Clear();
        Info.GetDebugInfo(m_ShowInfo);
        foreach (string Text in m_ShowInfo)
        {
            // Each debug line becomes one label line, so three entries give three newline-ended
            // rows.
            m_MobInfo.Text += string.Format("{0}\n", Text);
        }

        // A separator divides the debug lines from the HP and attribute block that follows it.
        m_MobInfo.Text += "============================\n";
        C_GameObjData ObjData = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(m_GameObjID);
        if (ObjData != null)
        {
            m_MobInfo.Text += string.Format("HP:{0}\n", ObjData.GetHP());
            m_MobInfo.Text += ObjData.GetRoleAttr().GetInfo_ForMob();
        }

    }

    public void Show()
    {
        m_BaseGUI.SetActive(true);
        m_bActive = true;
    }

    public void Hide()
    {
        m_BaseGUI.SetActive(false);
        m_bActive = false;
    }


}
