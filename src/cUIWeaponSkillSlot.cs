/*
 * Drives the combo weapon skill button: a 30-second cooldown shown as the icon's fill, then a
 * ready state with a highlight sprite, a particle effect and a sound. InitSkillSlot binds the
 * widgets and creates the effect, which stays hidden at first. SetComboSkillTmpToSlot sets the
 * icon and restarts the cooldown. UpdateCoolDown, called with the frame time, counts down and
 * switches to ready. CastSkill fires the skill from in front of the player and restarts the
 * cooldown through ResetCoolDown.
 */
using UnityEngine;
using GameFramework;

public class cUIWeaponSkillSlot
{
    private const float WEAPON_SKILL_COOLDOWN = 30.0f;

    public NGUIButton Button;

    private GameObject m_RootGameObj = null;
    private NGUISprite m_IconSprite = null;
    private NGUISprite m_CanCastSprite = null;
    private GameObject m_UIEffect = null;               // UI特效

    private S_WeaponSkill_Tmp m_pWeaponSkillTmp = null;
    private float m_CoolDown = 0.0f;
    /// <summary>
    /// Set only by UpdateCoolDown and cleared only by ResetCoolDown; while it is set,
    /// UpdateCoolDown does nothing.
    /// </summary>
    private bool m_bCanCast = false;
    private bool m_bActive = true;

    // 初始Slot
    public void InitSkillSlot(GameObject GameObjectParent)
    {
        m_RootGameObj = GameObjectParent;

        // 取得子階層Slot
        Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        m_IconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "IconSprite");
        m_CanCastSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "CanCastSprite");

        m_UIEffect = C_ParticleEffect.CreateParticleOnUI(3001, m_RootGameObj);
        if (m_UIEffect == null)
        {
            Debug.LogWarning("cUIComboSkillSlot:建立粒子特效失敗");
        }
        else
        {
            m_UIEffect.SetActive(false);
        }
    }
    
    // 釋放，進入關卡時沒有載入將釋放
    public void Release()
    {
        m_RootGameObj = null;
    }

    // 重置冷卻秒數，主要是用在死亡時強制重置
    public void ResetCoolDown()
    {
        m_CoolDown = WEAPON_SKILL_COOLDOWN;
        m_bCanCast = false;
        // Zero elapsed time redraws the fill at 0, unless the loading screen is up or the slot is
        // inactive.
        UpdateCoolDown(0.0f);
        m_UIEffect.SetActive(false);
    }

    // 更新冷卻秒數
    public void UpdateCoolDown(float timeDelta)
    {
        // Time does not pass while the loading screen is visible or the slot is inactive.
        if (UI_IOnLoading.Instance.IsVisible())
        {
            return;
        }

        if (m_bActive == false)
        {
            return;
        }

        if (m_bCanCast)
        {
            return;
        }

        // The update in which the countdown reaches zero only fills the icon; the ready state,
        // highlight, effect and sound come on the next call, and only once until the next reset.
        if (m_CoolDown <= 0.0f && m_bCanCast == false)
        {
            m_bCanCast = true;
            m_IconSprite.SetFillAmount(1.0f);
            m_CanCastSprite.SetVisible(true);
            m_UIEffect.SetActive(true);
            SoundEffect.PlaySoundEffect("sound132",0.0f);
            return;
        }

        m_CanCastSprite.SetVisible(false);
        m_UIEffect.SetActive(false);
        m_CoolDown -= timeDelta;
        if (m_CoolDown <= 0.0f)
        {
            m_IconSprite.SetFillAmount(1.0f);
            return;
        }

        // 更新目前比例
        float fillAmount = (WEAPON_SKILL_COOLDOWN - m_CoolDown) / WEAPON_SKILL_COOLDOWN;
        m_IconSprite.SetFillAmount(fillAmount);
    }

    public void SetActive(bool bValue)
    {
        if (m_RootGameObj != null)
        {
            m_RootGameObj.SetActive(bValue);
        }
        m_bActive = bValue;
    }

    public bool IsActive()
    {
        return m_bActive;
    }

    // 設定Weapon Skill到slot上
    public void SetComboSkillTmpToSlot(S_WeaponSkill_Tmp pWeaponSkillTmp)
    {
        m_pWeaponSkillTmp = pWeaponSkillTmp;

        // A null template is stored, but the cooldown is left untouched and the icon keeps its old
        // sprite.
        if (m_pWeaponSkillTmp == null)
        {
            return;
        }

        // 將資料寫到Slot上
        if (m_pWeaponSkillTmp.Icon != null && m_pWeaponSkillTmp.Icon.Length > 0)
        {
            m_IconSprite.SetSpriteName(m_pWeaponSkillTmp.Icon);
        }

        // 重置冷卻秒數
        ResetCoolDown();
    }

    // 施放技能
    public bool CastSkill()
    {
        // 還在冷卻當中
        if (m_CoolDown > 0.0f)
        {
            return false;
        }

        if( UI_DungeonPause.Instance.IsVisible() || UI_DungeonRevive.Instance.IsVisible())
        {
            return false;
        }
        
        if (Project1App.instance.DungeonSystem.IsBossCameraEnable())
        {
            return false;
        }

        Vector3 vCastContinueSkillPos = Vector3.zero;
        PlayerSprite PlayerSpirte = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
        if (PlayerSpirte != null)
        {
            // The skill is aimed one direction vector ahead of the player; with no player sprite
            // it goes to the world origin.
            vCastContinueSkillPos = PlayerSpirte.GetPosition() + PlayerSpirte.GetDirection();
        }
        C_MagicRoleSkill.PlayerCastMagic(vCastContinueSkillPos, ENUM_PlayerCastType.ComboSkill,false,0);
        ResetCoolDown();

        // LOG記錄
        JsonSlot_Dungeon.PlayerCastSkill(1, 0);
        return true;
    }
}
