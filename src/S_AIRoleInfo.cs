/*
 * Value struct carrying three integers: HP, MP and level.
 */
using UnityEngine;


public struct S_AIRoleInfo
{
    public int iHP;
    public int iMP;
    public int iLv;
}
