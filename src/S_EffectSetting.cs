/*
 * Value struct describing an effect with its sound and reference point, plus two debug fields.
 */
using UnityEngine;

public struct S_EffectSetting
{
    public string EffectName;
    public int MaxTime;
    public string Sound;
    public bool SoundLoop;
    public string RefPointName;
    public int Debug_EffectGUID;
    public string Debug_EffectSection;
}
