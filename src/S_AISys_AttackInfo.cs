/*
 * Value struct pairing a target AI object ID with an HP damage amount.
 */
using UnityEngine;

public struct S_AISys_AttackInfo
{
      public int Target_AIObjID;
      public int Damage_HP;
}
