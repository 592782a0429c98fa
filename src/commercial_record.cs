/*
 * Value struct with a title, an image URL, string times, a store ID and show-condition integers.
 */
using UnityEngine;

public struct commercial_record
{
    public string Title;
    public string ImageURL;
    public string BeginTime;
    public string EndTime;
    public int StoreID;
    public int ShowCondition;
    public int ShowConditionVal;
}
