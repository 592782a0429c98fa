/*
 * Represents a role as a magic object that attacks can target. SetGraphic attaches a default debug
 * object and places it. Attack and kill calls on a role do nothing.
 */
using UnityEngine;

public class C_MagicObjSprite_Role : C_MagicObjSprite
{
    const string SKILL_PREFAB_PATH = "Characters/Magic/Role";

    S_MagicObjGraphic_Role m_Graphic_Role = null;

    public C_MagicObjSprite_Role(int MagicObjID)
        : base(MagicObjID)
    {

    }

    public override void SetGraphic(S_MagicObjGraphic MagicObjGraphic)
    {
        Initial(MagicObjGraphic, "MagicObjRole");

        m_Graphic_Role = MagicObjGraphic as S_MagicObjGraphic_Role;
        if (m_Graphic_Role == null)
            return;

        CreateDefaultDebugObj();

        SetPosition(MagicObjGraphic.Position);
        SetDirection(MagicObjGraphic.Direction);
    }

    /// <summary>
    /// Reads m_Graphic_Role, so SetGraphic must have run with role data first.
    /// </summary>
    public int GetCreatorGameObjID()
    {
        return m_Graphic_Role.GameObjID;
    }

    public override void AttackMagicObject(C_MagicObjSprite_Role TargetSprite)
    {


    }

    public override void KillMagicObject(C_MagicObjSprite_Role TargetSprite)
    {


    }

}
