/*
 * Shows the hero level-up panel through a lazily created singleton. ShowLevelUp reads the current
 * hero, sets its icon, shows the current level as the new one and the level below it as the old
 * one, then compares attributes recomputed at the lower level with the hero's current final
 * attributes.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

/// <summary>
/// 等級提升介面
/// </summary>
public class UI_LevelUp : UI_ILevelUp
{
    const string GUI_PREFAB_PATH = "LevelUpGUI";
    /// <summary>
    /// Created on the first read of Instance and reused afterwards.
    /// </summary>
    private static UI_LevelUp _instance;
    private NGUISprite m_HeroSprite;

    public static UI_LevelUp Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_LevelUp();
            }
            return _instance;
        }
    }

    private UI_LevelUp()
        : base(GUI_PREFAB_PATH)
    {
    }

    public override void Initialize()
    {
        if (IsInitialize() == true)
            return;

        base.Initialize();
        NGUICustomTools.SetLabel(m_BaseGUI, "AddAPInfoLab", 397); 
        m_HeroSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "HeroIcon");
    }

    public void ShowLevelUp()
    {
        Show();
        //顯示新等及舊等
        S_HeroData m_PackageData = Project1App.RoleSys().GetNowHeroData();
        // The panel is already shown at this point, so with no hero data it stays visible with
        // whatever it last displayed.
        if (m_PackageData == null)
        {
            return;
        }
        m_HeroSprite.SetSpriteName(string.Format("dungeonscore_hero{0}", m_PackageData.iHeroID));
        ShowNewLevel(m_PackageData.iLevel);
        // Assumes exactly one level was gained; a hero at iLevel 10 shows 10 as new and 9 as old.
        ShowOldLevel(m_PackageData.iLevel - 1);
        ShowRoleAttr(m_PackageData);
        //播放音效
        SoundEffect.PlaySoundEffect("sound012", 0f);
    }

    /// <summary>
    /// 顯示AP量。
    /// </summary>
    private void ShowRoleAttr(S_HeroData pHeroData)
    {
        //計算舊等數值
        List<S_ItemData> tEquipData = pHeroData.GetEquipItem(false);
        //逆向轉再轉回數值
        S_RoleAttr tRoleAttr = new S_RoleAttr();
        // Recomputes with the same equipped items at iLevel - 1, so the before/after labels differ
        // only by the level.
        C_RoleValueCal.CalAttr_Hero(pHeroData.iHeroID, pHeroData.iLevel - 1, tEquipData, null, ref tRoleAttr);
        ShowRoleAttrOnLabel(m_AttrBeforeLab, tRoleAttr.sFinial);
        ShowRoleAttrOnLabel(m_AttrAfterLab, pHeroData.sRoleAttr.sFinial);
    }
}
