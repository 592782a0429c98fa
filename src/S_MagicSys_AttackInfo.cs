/*
 * Holds one attack's target, damage info, direct-damage flag, experience and chain index; the
 * constructor calls Reset so new and reused objects start alike.
 */
using UnityEngine;

public class S_MagicSys_AttackInfo
{
    public int Target_MagicObjID; //目標技能物件索引值
    public S_MagicSys_DmgInfo DamageInfo; //計算傷害值的資訊
    public bool DirectDmg; //是否直接發送計算傷害
    public int Exp; //取得的經驗值
    public int LinkIndex; //連鎖索引值
    public S_MagicSys_AttackInfo()
    {
        Reset();
    }
    public void Reset()
    {
        // Both index fields use -1 as their reset value.
        Target_MagicObjID = -1;
        DamageInfo = null;
        DirectDmg = false;

        Exp = 0;

        LinkIndex = -1;
    }
}
