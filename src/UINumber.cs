/*
 * Members take implicit values: No1 through No12 are 0 to 11, and Left is 0 and Right is 1.
 */
using UnityEngine;

public enum UINumberType
{
    No1,
    No2,
    No3,
    No4,
    No5,
    No6,
    No7,
    No8,
    No9,
    No10,
    No11,
    No12,
}

public enum UINumberSide
{
    Left,
    Right
}
