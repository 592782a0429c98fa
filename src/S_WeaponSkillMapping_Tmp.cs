/*
 * Loads a level-to-value table for levels 1 through 100 from JSON keys Lv1 to Lv100. A parsed
 * value of 0 gets no dictionary entry. If `Record` is not this type, nothing is loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class S_WeaponSkillMapping_Tmp : I_BaseDBF 
{
	public int GUID;
	public string Note;
	public Dictionary< int, float > LvValue = new Dictionary< int, float >();

public S_WeaponSkillMapping_Tmp()
{}


public int GetGUID()
{
    return GUID;
}

public void ParseJson( string JsonString, I_BaseDBF Record )
{
	if( !(Record is S_WeaponSkillMapping_Tmp) )
		return;

    JsonData2 jsonData = new JsonData2( JsonString );

    for (int Loop = 1; Loop <= 100; ++Loop)
    {
        float LvX = ParseTools.ParseFloat( jsonData, string.Format( "Lv{0}", Loop ) );
        if (LvX == 0f)
            continue;

        LvValue[Loop] = LvX;
    }
}

}
