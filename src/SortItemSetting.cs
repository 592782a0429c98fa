/*
 * Delegate types for a changed sort option and a changed weapon type.
 */
using UnityEngine;

public delegate void SortChangeCallBack(cSelectOption pOption);
public delegate void WeaponTypeChangeCallBack(ENUM_WeaponType emWeaponType);
