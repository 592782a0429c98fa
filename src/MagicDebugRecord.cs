/*
 * Holds one labelled debug statistic: a display string with count, sum and average.
 */
using UnityEngine;

public class MagicDebugRecord
{
    public string ShowStr = null;
    public int Count = 0;

    public float SumValue = 0.0f;
    public float AverageValue = 0.0f;

    public MagicDebugRecord(string Info)
    {
        ShowStr = Info;        
    }
}
