using UnityEngine;

/// <summary>
/// 怪物類別
/// </summary>
/// MessageInfo, 怪物類別
public enum ENUM_MobType
{
	///MessageInfo, 無設定
	Null = 0,
	///MessageInfo, 一般怪
	Normal = 1,
	///MessageInfo, 菁英怪
	Elite = 2,
	///MessageInfo, BOSS
	Boss = 3,
	///MessageInfo, 集火目標
	DestoryObj = 4,
	///MessageInfo, 無法破壞
	Unbreakable = 5,
}

/// <summary>
/// 怪物類別
/// </summary>
/// MessageInfo, 怪物類別
public enum ENUM_MobStateFlagType
{
    ///MessageInfo, 被攻擊時是否忽視擊退效果
    IgnoreHitBack = 0,
    ///MessageInfo, 被攻擊時是否忽視暈眩效果
    IgnoreStun = 1,
    ///MessageInfo, 被攻擊時是否忽視恐懼效果
    IgnoreFear = 2,
    /// <summary>
    /// MAX counts the three flags. Flags are indices 0 to 2, not powers of two, so they cannot be
    /// combined with bitwise OR.
    /// </summary>
    MAX = 3,
}
