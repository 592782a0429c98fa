/*
 * Value struct pairing a magic ID with the level it is cast at.
 */
using UnityEngine;

public struct S_Effect_CastMagic
{
    public int MagicID;
    public int CastLv;
}
