/*
 * Orders effect stages from NotReady -2 up to End 2; an unset EffectStep reads as Begin, which is
 * 0.
 */
using UnityEngine;


public enum EffectStep
{
    NotReady = -2,
    Ready = -1,
    Begin = 0,
    Casting = 1,
    End = 2,
}
