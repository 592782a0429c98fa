/*
 * Keeps at most one effect object per ENUM_SpriteEffect slot for a sprite. Adding destroys and
 * replaces the slot's current effect, deleting destroys it and clears the slot, and getting
 * returns the current object or null.
 */
using UnityEngine;
using System.Collections.Generic;

//角色特效元件
public class GameObjectSprite_SpriteEffect : I_GameObjectSprite_FunctionBase
{
    private Dictionary<ENUM_SpriteEffect , GameObject> m_SpriteEffect = new Dictionary<ENUM_SpriteEffect,GameObject>();

    public GameObjectSprite_SpriteEffect()
    {
    }

    public override void Init(GameObjectSprite pSprite)
    {
        base.Init(pSprite);
    }

    //創建指定類別的特效
    public void AddSpriteEffect(ENUM_SpriteEffect emSpriteEffect , int EffectID)
    {
        GameObject pEffect = null;
        if (m_SpriteEffect.ContainsKey(emSpriteEffect) == false)
        {
            // The first use of a type creates an empty slot so the indexing below is valid.
            m_SpriteEffect.Add(emSpriteEffect, null);
        }

        if (m_SpriteEffect[emSpriteEffect] != null)
        {
            GameObject.Destroy(m_SpriteEffect[emSpriteEffect]);
        }
        m_SpriteEffect[emSpriteEffect] = null;

        // If creation fails, the slot stays null; the previous effect has already been destroyed.
        pEffect = C_EffectCreator.CreateEffect_GameObjectSprite(EffectID , m_pSprite, false);
        if (pEffect == null)
        {
            return;
        }

        
        // The new effect is registered with the sprite as well as stored in the slot.
        m_pSprite.AddEffectGameObjce(pEffect);
        m_SpriteEffect[emSpriteEffect] = pEffect;
    }

    //關閉指定類型的特效
    public void DelSpriteEffect(ENUM_SpriteEffect emSpriteEffect)
    {
        if (m_SpriteEffect.ContainsKey(emSpriteEffect)
            &&m_SpriteEffect[emSpriteEffect] != null)
        {
            GameObject.Destroy(m_SpriteEffect[emSpriteEffect]);
            // The key stays in the map with a null value, so a later add reuses the slot.
            m_SpriteEffect[emSpriteEffect] = null;
        }
    }

    public GameObject GetSpriteEffect(ENUM_SpriteEffect emSpriteEffect)
    {
        if (m_SpriteEffect.ContainsKey(emSpriteEffect))
        {
            return m_SpriteEffect[emSpriteEffect];
        }
        return null;
    }
}
