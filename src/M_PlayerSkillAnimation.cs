/*
 * Plays a character's skill-cast clip. Init finds the Animation component, takes a clip whose
 * state name contains "_skill" in any letter case, and enables it on layer 1. PlayAnim cross-fades
 * to that clip when ENUM_Anim.Skill is requested and does nothing for the other listed requests.
 */
using System;
using UnityEngine;

/// <summary>
/// 玩家使用技術施法的管理類別
/// </summary>
public class M_PlayerSkillAnimation : M_Animation
{
    public Animation            m_AnimationComponent;

    public AnimationClip        m_SkillAnimClip;

    void Start()
    {
    }

    /// <summary>
    /// Must be called explicitly, since Start does nothing.
    /// </summary>
    public void Init()
    {
        AutoSetup_AnimClips();

        if (m_SkillAnimClip != null)
        {
            m_AnimationComponent[m_SkillAnimClip.name].layer   = 1;
            m_AnimationComponent[m_SkillAnimClip.name].enabled = true;
        }
        else
        {
            Debug.LogWarning("角色施展技能[" + gameObject.name + "]沒有施法動態");
        }
    }

    /// <summary>
    /// 自動檢查角色結構中包含的特殊動態,通常為技能類動態,結尾結構為 _skill
    /// </summary>
    private void AutoSetup_AnimClips()
    {
        // With a component already assigned, no search runs, so m_SkillAnimClip must be set some
        // other way.
        if (m_AnimationComponent != null)
            return;

        m_AnimationComponent = GetComponent("Animation") as Animation;
        if (m_AnimationComponent == null)
            return;

        foreach (AnimationState animState in m_AnimationComponent)
        {
            if (animState.name.IndexOf("_skill", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // With several matches, the last state enumerated wins.
                m_SkillAnimClip = animState.clip;
            }
        }
    }

    /// <summary>
    /// 播放角色技能施法動態
    /// </summary>
    /// <param name="emAnim"></param>
    public override void PlayAnim(ENUM_Anim emAnim, string AnimName)
    {
        switch (emAnim)
        {
            case ENUM_Anim.Null:
                break;
            case ENUM_Anim.Attack:
                break;
            case ENUM_Anim.Arrival:
                break;
            case ENUM_Anim.Skill:
                PlayOtherAnim(m_SkillAnimClip);
                break;
            case ENUM_Anim.Dead:
                break;
            case ENUM_Anim.Stun:
                break;
            case ENUM_Anim.Fear:
                break;
        }
    }

    /// <summary>
    /// 演出其他的動態
    /// </summary>
    /// <param name="clip"></param>
    private void PlayOtherAnim(AnimationClip clip)
    {
        if (clip == null)
        {
            return;
        }

        m_AnimationComponent[clip.name].enabled = true;
        // Default cross-fade of 0.3 seconds, fading out other clips on the same layer.
        m_AnimationComponent.CrossFade(clip.name);
    }

}
