/*
 * Keeps magic object sprites in a map keyed by magic object ID and routes lifecycle and combat
 * events to them. Creation picks a sprite subclass from the graphic's type, applies the graphic,
 * adds GM debug info where relevant, then registers the sprite. Later calls look the sprite up by
 * ID and return quietly when it or a role target is missing. An attack list counts as a group when
 * its first entry has a non-negative LinkIndex; otherwise each entry is a separate single hit.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;

public class MagicObjectSystem
{
    /// <summary>
    /// Holds one sprite per ID. A creation with an ID already present still builds and configures
    /// the new sprite but does not store it, so lookups keep returning the first one.
    /// </summary>
    Dictionary<int, C_MagicObjSprite> m_MagicObjIDtoSprite = new Dictionary<int, C_MagicObjSprite>();

    public MagicObjectSystem()
    {

    }


    public void Initialize()
    {


    }


    public void CreateMagicObjSprite(S_MagicObjGraphic Graphic)
    {
        if (Graphic == null)
            return;

        // SetGraphic runs only after the factory has produced a sprite.
        C_MagicObjSprite MagicObjSprite = CreateMagicObjSprite_Factory(Graphic.emType, Graphic.MagicObjID);
        if (MagicObjSprite == null)
        {
            Debug.LogWarning("無法產生對應的Sprite");
            return;
        }
        MagicObjSprite.SetGraphic(Graphic);

        //是否掛載Debug資訊
        if (UI_GMTool.Instance.IsGM())
        {
            // GM clients get a debug info component tagged with the magic object ID.
            M_MagicObj_DebugInfo pMagicSeachInfo = MagicObjSprite.GetGameObject().AddComponent<M_MagicObj_DebugInfo>();
            pMagicSeachInfo.Init(Graphic.MagicObjID);
        }

        if (!m_MagicObjIDtoSprite.ContainsKey(Graphic.MagicObjID))
            m_MagicObjIDtoSprite.Add(Graphic.MagicObjID, MagicObjSprite);
    }

    /// <summary>
    /// Maps each of the seven handled types to its sprite class. Any other type yields null, and
    /// CreateMagicObjSprite logs a warning and stops.
    /// </summary>
    C_MagicObjSprite CreateMagicObjSprite_Factory(ENUM_MagicObjType Type, int MagicObjID)
    {
        switch (Type)
        {
            case ENUM_MagicObjType.Bullet:
                return new C_MagicObjSprite_Bullet(MagicObjID);
            case ENUM_MagicObjType.Laser:
                return new C_MagicObjSprite_Laser(MagicObjID);
            case ENUM_MagicObjType.Explode:
                return new C_MagicObjSprite_Explode(MagicObjID);
            case ENUM_MagicObjType.Ground:
                return new C_MagicObjSprite_Ground(MagicObjID);
            case ENUM_MagicObjType.Combat:
                return new C_MagicObjSprite_Combat(MagicObjID);
            case ENUM_MagicObjType.Shell:
                return new C_MagicObjSprite_Shell(MagicObjID);
            case ENUM_MagicObjType.Role:
                return new C_MagicObjSprite_Role(MagicObjID);
        }

        return null;
    }

    /// <summary>
    /// The sprite tears down its own objects before its entry is removed; unknown IDs are ignored.
    /// </summary>
    public void DeleteMagicObjSprite(int MagicObjID)
    {
        if (m_MagicObjIDtoSprite.ContainsKey(MagicObjID))
        {
            C_MagicObjSprite pSprite = m_MagicObjIDtoSprite[MagicObjID];
            pSprite.DestroyMagicObjSprite();

            m_MagicObjIDtoSprite.Remove(MagicObjID);
        }
    }

    /// <summary>
    /// Destroys each sprite's GameObject directly instead of calling DestroyMagicObjSprite, then
    /// empties the map.
    /// </summary>
    public void ClearMagicObjSprite()
    {
        foreach(C_MagicObjSprite pSprite in m_MagicObjIDtoSprite.Values)
        {
            GameObject.Destroy(pSprite.GetGameObject());
        }

        m_MagicObjIDtoSprite.Clear();
    }

    public C_MagicObjSprite GetMagicObjSprite(int MagicObjID)
    {
        if (m_MagicObjIDtoSprite.ContainsKey(MagicObjID))
        {
            return m_MagicObjIDtoSprite[MagicObjID];
        }
        
        return null;
    }


    //BossCamera時全部隱藏Sprite
    public void HideMagicObjForBossCamera()
    {
        foreach (C_MagicObjSprite pSprite in m_MagicObjIDtoSprite.Values)
        {
            pSprite.SetVisible(false);
        }
    }

    public void UpdateMagicObjSprite_Position(int MagicObjID, Vector3 Position, Vector3 Direction)
    {
        C_MagicObjSprite Sprite = GetMagicObjSprite(MagicObjID);
        if (Sprite == null)
            return;
        
        Sprite.SetPosition(Position);
        Sprite.SetDirection(Direction);
    }

    /// <summary>
    /// Only explode sprites take a ring distance; unknown IDs and other sprite types are ignored.
    /// </summary>
    public void UpdateMagicObjSprite_Explode(int MagicObjID, float RingDist)
    {
        C_MagicObjSprite Sprite = GetMagicObjSprite(MagicObjID);
        if (Sprite == null)
            return;

        C_MagicObjSprite_Explode SpriteExplode = Sprite as C_MagicObjSprite_Explode;
        if (SpriteExplode == null)
            return;

        SpriteExplode.SetRingDist(RingDist);
    }

    public void UpdateMagicObjSprite_Timer(int MagicObjID, int NowTime)
    {

    }

    /// <summary>
    /// The first entry's LinkIndex picks the mode for the whole list. LinkIndex values [0, 1] take
    /// the group path. Values [-1, 2] go through single hits and log a warning for the 2.
    /// </summary>
    public void PreAttack(int Attacker_MagicObjID, List<S_MagicSys_AttackInfo> AttackInfos)
    {
        C_MagicObjSprite Sprite = GetMagicObjSprite(Attacker_MagicObjID);
        if (Sprite == null)
        {
            Debug.LogWarning("攻擊資訊中取不到攻擊者[" + Attacker_MagicObjID + "]");
            return;
        }

        // An empty list is rejected before AttackInfos[0] is read.
        if (AttackInfos.Count == 0)
        {
            Debug.LogWarning("沒有任何攻擊資訊存在");
            return;
        }

        if (AttackInfos[0].LinkIndex >= 0)
        {
            PreAttack_Group(Attacker_MagicObjID, AttackInfos);
        }
        else
        {
            foreach (S_MagicSys_AttackInfo AttackInfo in AttackInfos)
            {
                if (AttackInfo.LinkIndex >= 0)
                {
                    Debug.LogWarning("單體型法術不應該出現LinkIndex: AttackInfo.LinkIndex:" + AttackInfo.LinkIndex);
                }
                PreAttack_Single(Attacker_MagicObjID, AttackInfo.Target_MagicObjID);
            }
        }
    }

    /// <summary>
    /// Uses the same dispatch as PreAttack, but its group and single paths also record the last hit
    /// target and trigger hit visuals.
    /// </summary>
    public void UnderAttack(int Attacker_MagicObjID, List<S_MagicSys_AttackInfo> AttackInfos)
    {
        C_MagicObjSprite Sprite = GetMagicObjSprite(Attacker_MagicObjID);
        if (Sprite == null)
        {
            Debug.LogWarning("攻擊資訊中取不到攻擊者[" + Attacker_MagicObjID + "]");
            return;
        }

        if (AttackInfos.Count == 0)
        {
            Debug.LogWarning("沒有任何攻擊資訊存在");
            return;
        }

        if (AttackInfos[0].LinkIndex >= 0)
        {
            UnderAttack_Group(Attacker_MagicObjID, AttackInfos);
        }
        else
        {
            foreach (S_MagicSys_AttackInfo AttackInfo in AttackInfos)
            {
                if (AttackInfo.LinkIndex >= 0)
                {
                    Debug.LogWarning("單體型法術不應該出現LinkIndex: AttackInfo.LinkIndex:" + AttackInfo.LinkIndex);
                }
                UnderAttack_Single(Attacker_MagicObjID, AttackInfo.Target_MagicObjID);
            }
        }
    }

    /// <summary>
    /// Keeps only targets that resolve to role sprites and passes the list on even if none
    /// resolved.
    /// </summary>
    void PreAttack_Group(int Attacker_MagicObjID, List<S_MagicSys_AttackInfo> AttackInfos)
    {
        C_MagicObjSprite pSprite = GetMagicObjSprite(Attacker_MagicObjID);
        if (pSprite == null)
            return;

        List<C_MagicObjSprite_Role> Targets = new List<C_MagicObjSprite_Role>();
        int LastTargetMagicObjID = -1;
        foreach (S_MagicSys_AttackInfo AttackInfo in AttackInfos)
        {
            LastTargetMagicObjID = AttackInfo.Target_MagicObjID;

            C_MagicObjSprite_Role Target = GetMagicObjSprite(AttackInfo.Target_MagicObjID) as C_MagicObjSprite_Role;
            if(Target != null)
                Targets.Add(Target);
        }

        pSprite.PreAttackMagicObject_Set(Targets);
    }

    void PreAttack_Single(int Attacker_MagicObjID, int Targer_MagicObjID)
    {
        C_MagicObjSprite pSprite = GetMagicObjSprite(Attacker_MagicObjID);
        C_MagicObjSprite_Role pTarget = GetMagicObjSprite(Targer_MagicObjID) as C_MagicObjSprite_Role;
        if (pSprite == null || pTarget == null)
            return;

        pSprite.PreAttackMagicObject(pTarget);
    }

    void UnderAttack_Group(int Attacker_MagicObjID, List<S_MagicSys_AttackInfo> AttackInfos)
    {
        C_MagicObjSprite pSprite = GetMagicObjSprite(Attacker_MagicObjID);
        if (pSprite == null)
            return;

        List<C_MagicObjSprite_Role> Targets = new List<C_MagicObjSprite_Role>();
        int LastTargetMagicObjID = -1;
        foreach (S_MagicSys_AttackInfo AttackInfo in AttackInfos)
        {
            LastTargetMagicObjID = AttackInfo.Target_MagicObjID;

            C_MagicObjSprite_Role Target = GetMagicObjSprite(AttackInfo.Target_MagicObjID) as C_MagicObjSprite_Role;
            if (Target != null)
                Targets.Add(Target);
        }

        // The ID recorded is the last one in the list, even if it did not resolve to a role. With
        // targets [5, 9] and 9 missing, 9 is recorded while the list holds only 5.
        pSprite.SetLastHitMagicObjID(LastTargetMagicObjID);
        pSprite.AttackMagicObject_Set(Targets);
    }

    void UnderAttack_Single(int Attacker_MagicObjID, int Targer_MagicObjID)
    {
        C_MagicObjSprite pSprite = GetMagicObjSprite(Attacker_MagicObjID);
        C_MagicObjSprite_Role pTarget = GetMagicObjSprite(Targer_MagicObjID) as C_MagicObjSprite_Role;
        if (pSprite == null || pTarget == null)
            return;

        // The target is recorded before the attack call, so the sprite has it during
        // AttackMagicObject.
        pSprite.SetLastHitMagicObjID(Targer_MagicObjID);
        pSprite.AttackMagicObject(pTarget);
    }

    public void AttackMiss(int Attacker_MagicObjID)
    {
        C_MagicObjSprite pSprite = GetMagicObjSprite(Attacker_MagicObjID);
        if (pSprite == null)
            return;

        // Misses carry no target, so only the attacker is looked up.
        pSprite.AttackMiss();
    }

    public void KillTarget(int Attacker_MagicObjID, int Target_MagicObjID)
    {
        C_MagicObjSprite pSprite = GetMagicObjSprite(Attacker_MagicObjID);
        C_MagicObjSprite_Role pTarget = GetMagicObjSprite(Target_MagicObjID) as C_MagicObjSprite_Role;
        // Both sprites must resolve, and the target must be a role, before the kill is forwarded.
        if (pSprite == null || pTarget == null)
            return;

        pSprite.KillMagicObject(pTarget);
    }
}
