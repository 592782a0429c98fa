/*
 * Value struct pairing a skill ID with its level.
 */
using UnityEngine;

public struct S_SkillIDAndLv
{
    public int SkillID;
    public int Level;
}
