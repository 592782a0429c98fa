/*
 * Plain value records for gift box contents: a gift type, ID and count, or an ID with a rate.
 */
using UnityEngine;

public struct S_GiftBoxData
{
    public ENUM_GiftType emGiftType;
    public int ID;
    public int Count;
}

public struct S_RandGiftBoxData
{
    public int ID;
    public int Rate;
}
