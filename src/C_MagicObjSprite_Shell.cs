/*
 * Builds the visual for a shell magic object. After base initialisation it looks up the graphic's
 * buff record. Only if that record exists does it create the shut and bullet effects and place the
 * object. Hits pass the target role's creator ID to the shared hit-effect routine.
 */
using UnityEngine;

public class C_MagicObjSprite_Shell : C_MagicObjSprite
{
    const string SKILL_PREFAB_PATH = "Characters/Magic/Shell";

    S_MagicObjGraphic_Shell   m_Graphic_Shell = null;

    public C_MagicObjSprite_Shell(int MagicObjID)
        : base(MagicObjID)
    {

    }

    public override void SetGraphic(S_MagicObjGraphic MagicObjGraphic)
    {
        Initial(MagicObjGraphic, "MagicObjShell");

        m_Graphic_Shell = MagicObjGraphic as S_MagicObjGraphic_Shell;
        if (m_Graphic_Shell == null)
            return;

        //RangeTemp
        S_Buff_Tmp pBuffTemp = GameDataDB.BuffDB.GetData(m_Graphic_Shell.BuffDBFID);
        if (pBuffTemp == null)
            return;

        //特效(吸起來的法術特效)
        CreateShutEffect(true);

        //飛行特效
        CreateBulletEffect(true);

        SetPosition(MagicObjGraphic.Position);
        SetDirection(MagicObjGraphic.Direction);
    }

    public override void AttackMagicObject(C_MagicObjSprite_Role TargetSprite)
    {
        if (TargetSprite == null)
            return;

        //直接執行下面那個
        AnimEventParam AnimParam = new AnimEventParam(TargetSprite.GetCreatorGameObjID());
        AnimEventTrigger_AttackMagicObject(AnimParam);
    }

    public override void AnimEventTrigger_AttackMagicObject(AnimEventParam Param)
    {
        if (Param == null)
            return;

        //掛載命中特效
        CreateAllHitEffect(Param.TargetGameObjectSpriteID);
    }

    public override void KillMagicObject(C_MagicObjSprite_Role TargetSprite)
    {


    }

}
