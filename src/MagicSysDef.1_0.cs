using UnityEngine;

/// <summary>
/// 法術系統的File定義
/// </summary>
public class MagicSysDef
{
    /// <summary>
    /// Used as a value that means nothing, since normal int values start at 0.
    /// </summary>
    public const int    NULL_VALUE                      = -999999;  //無意義值(因為int通常0~..所以設定負值為無意義值)
    public const float  DEFAULT_PARTICLE_SIZE           = 0.75f;    //預設特效顯示尺寸
    public const int    INVINCIBLE_BUFF_ID              = 50;       //BUFF ID 50 為無敵狀態
    /// <summary>
    /// The smallest collision size a role can have.
    /// </summary>
    public const float  MAGIC_ROLE_SIZE                 = 0.5f;     //角色法術碰撞大小


}
