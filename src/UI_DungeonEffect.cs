/*
 * Plays one full-screen particle effect for a dungeon event and records which events have been
 * shown, through a lazily created singleton panel. ShowEffect looks up the particle ID for the
 * event and sets its visible flag. It shows the panel and creates the particle at the
 * CenterPointer object. For Victory and Failed it also resets fever on UI_DungeonState, and Failed
 * writes a dungeon log entry. When any particle finishes, the callback hides the panel, and Hide
 * clears every flag. Initialize must run before an effect is placed, because CreateEffect reads
 * the center object it finds.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 關卡內特效UI
/// </summary>
public class UI_DungeonEffect : GameFramework.NGUIChild
{
    private const string GUI_PREFAB_PATH = "DungeonEffectGUI";
    private static UI_DungeonEffect _instance;
    private GameObject m_CenterObj;
    /// <summary>
    /// Holds the particle ID and visible flag for each supported event; ShowEffect and IsShowEffect
    /// warn about any event not added in the constructor and do nothing else with it.
    /// </summary>
    private Dictionary<ENUM_DungeonUIEffect, EffectSetting> m_EffectSetting = new Dictionary<ENUM_DungeonUIEffect, EffectSetting>();

    private class EffectSetting
    {
        /// <summary>
        /// Set by ShowEffect and cleared for all entries by Hide, so it reports whether the effect
        /// was started since the last Hide.
        /// </summary>
        public bool bVisible;
        public int EffectID;
        public EffectSetting(int EffectID)
        {
            this.EffectID = EffectID;            
        }
    }

    /// <summary>
    /// Fills the table once per instance; Dictionary.Add throws if the same event is added twice.
    /// </summary>
    private UI_DungeonEffect()
        : base(GUI_PREFAB_PATH)
    {
        m_EffectSetting.Add(ENUM_DungeonUIEffect.Warning, new EffectSetting(3004));
        m_EffectSetting.Add(ENUM_DungeonUIEffect.Victory, new EffectSetting(3002));
        m_EffectSetting.Add(ENUM_DungeonUIEffect.Failed, new EffectSetting(3003));
        m_EffectSetting.Add(ENUM_DungeonUIEffect.Starge1, new EffectSetting(3034));
        m_EffectSetting.Add(ENUM_DungeonUIEffect.Starge2, new EffectSetting(3035));
        m_EffectSetting.Add(ENUM_DungeonUIEffect.Starge3, new EffectSetting(3036));
        m_EffectSetting.Add(ENUM_DungeonUIEffect.PetPVPStageWin, new EffectSetting(3037));
        m_EffectSetting.Add(ENUM_DungeonUIEffect.PetPVPStageLose, new EffectSetting(3038));
        m_EffectSetting.Add(ENUM_DungeonUIEffect.PetPVPFinialWin, new EffectSetting(3039));
        m_EffectSetting.Add(ENUM_DungeonUIEffect.PetPVPFinialLose, new EffectSetting(3040));
                
    }

    /// <summary>
    /// 單例
    /// </summary>
    public static UI_DungeonEffect Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_DungeonEffect();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initialize()
    {
        if (IsInitialize())
            return;

        base.Initialize();

        // CreateEffect uses this object's world position to place every particle.
        m_CenterObj = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI, "CenterPointer", true);

        //非debug模式要手動Show
        if (Application.loadedLevelName != "NGUITest")
            Hide();
    }

    /// <summary>
    /// 關閉gui
    /// </summary>
    public override void Hide()
    {
        base.Hide();

        // Clears every flag, not just the one that finished, because CB_EffectFinish calls Hide
        // for any effect.
        foreach (EffectSetting data in m_EffectSetting.Values)
        {
            data.bVisible = false;            
        }
        
    }

    public void ShowEffect( ENUM_DungeonUIEffect emEffect )
    {
        if (!m_EffectSetting.ContainsKey(emEffect))
        {
            Debug.LogWarning("ShowEffect 特效[" + emEffect + "]不存在");
            return;
        }

        Show();

        // The flag is set before the particle is created, so it stays true until the next Hide
        // even when creation returns null.
        m_EffectSetting[emEffect].bVisible = true;
        CreateEffect(m_EffectSetting[emEffect].EffectID);
        switch (emEffect)
        {
            case ENUM_DungeonUIEffect.Warning:
            case ENUM_DungeonUIEffect.Starge1:
            case ENUM_DungeonUIEffect.Starge2:
            case ENUM_DungeonUIEffect.Starge3:                
            case ENUM_DungeonUIEffect.PetPVPStageWin:
            case ENUM_DungeonUIEffect.PetPVPStageLose:
            case ENUM_DungeonUIEffect.PetPVPFinialWin:
            case ENUM_DungeonUIEffect.PetPVPFinialLose:                
                break;

            case ENUM_DungeonUIEffect.Victory:

                //勝利效果結束
                UI_DungeonState.Instance.ResetFever();
                
                break;

            case ENUM_DungeonUIEffect.Failed:

                //失敗效果結束
                UI_DungeonState.Instance.ResetFever();
                
                GameLog.Dungeon(ENUM_DungeonLog.Failed, Project1App.instance.DungeonSystem.GetDungeonDBFID());

                break;

            // Every event added in the constructor has a case above, so this branch is reached
            // only for events added to the table later.
            default:
                Debug.LogWarning("沒有針對[" + emEffect +"]設定特效開啟之後的特別處理");
                break;
        }
    }

    /// <summary>
    /// Returns false with a warning for events not in the table, otherwise the flag kept by
    /// ShowEffect and Hide.
    /// </summary>
    public bool IsShowEffect(ENUM_DungeonUIEffect emEffect)
    {
        if (!m_EffectSetting.ContainsKey(emEffect))
        {
            Debug.LogWarning("IsShowEffect 特效[" + emEffect + "]不存在");
            return false;
        }

        return m_EffectSetting[emEffect].bVisible;
    }

    /// <summary>
    /// 產生特效，並放到畫面中央
    /// </summary>
    /// <param name="EffectID"></param>
    private void CreateEffect( int EffectID )
    {
        //特效
        GameObject EffectObj = C_ParticleEffect.CreateParticleOnUI(EffectID, null, null, new MagicEffectFinichCallback(CB_EffectFinish));

        if (EffectObj == null)
            return;

        // Keeps the x and y of CenterPointer and replaces z with -1.5 before moving the particle
        // there.
        Vector3 vPos = m_CenterObj.transform.position;
        vPos.z = -1.5f;
        EffectObj.transform.position = vPos;
        
    }

    /// <summary>
    /// 特效結束
    /// </summary>
    private void CB_EffectFinish()
    {        
        // Passed to CreateParticleOnUI as the finish callback, so each finished particle hides the
        // whole panel.
        Hide();
    }
}
