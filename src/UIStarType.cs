/*
 * Enum whose members No1, No2 and No3 take the implicit values 0, 1 and 2.
 */
using UnityEngine;
    
    public enum UIStarType
    {
        No1,
        No2,
        No3
    }
