/*
 * Enums naming a lotto draw's cost source and content kind; NULL is zero.
 */
using UnityEngine;

public enum ENUM_LottoCostType
{
    NULL = 0,
    Friend = 1,
    ItemMall = 2,
}


public enum ENUM_LottoContentType
{
    NULL=0,
    Pet=1,
    WeaponCard=2,
}
