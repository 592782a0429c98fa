/*
 * FEMALE is 0 and MALE is 1, so a default SexType reads as FEMALE.
 */
using UnityEngine;

public enum SexType : int
{
    FEMALE,     
    MALE, 
}
