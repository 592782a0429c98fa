/*
 * Indexes level-up rows per hero. Each row's ParseJson maps the JSON into sAttrTable and registers
 * the row in the shared static HeroLevelUpDB under the iHeroID and iLevel it already holds.
 * GetHeroLevelupTmp and GetHeroLv_ByExp only see rows parsed so far, and ClearStaitcData empties
 * the index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;


public class S_LevelUp_Tmp : I_BaseDBF
{
	public int	GUID = 0;				// 編號(非DB).

	public int	iLevel					= 0;	// 等級
	public int	iHeroID					= 0; 	// 英雄ID
	public int	iMaxExp					= 0;	// 升級經驗
	public S_RoleAttr_Table sAttrTable;
	
	// Key:英雄ID, Value:HeroLv -> 升級表 
	public static Dictionary<int, SortedList<int, S_LevelUp_Tmp>>		HeroLevelUpDB = new Dictionary<int, SortedList<int, S_LevelUp_Tmp>>();

	
	public int GetGUID()
	{
		return GUID;
	}
	
	public void ParseJson(string JsonString, I_BaseDBF Record )
	{
		S_LevelUp_Tmp LevelUpTmp = Record as S_LevelUp_Tmp;
		if( LevelUpTmp == null )
			return;

		sAttrTable=LitJson.JsonMapper.ToObject<S_RoleAttr_Table>( JsonString );
		
		if (!HeroLevelUpDB.ContainsKey (iHeroID)) 
		{
			HeroLevelUpDB.Add(iHeroID, new SortedList<int, S_LevelUp_Tmp>());
		}
		
		// The key iLevel - 1 keeps each list in level order; a second row with the same hero and
		// level makes SortedList.Add throw.
		HeroLevelUpDB[iHeroID].Add (iLevel - 1, this);
	}

	public static void ClearStaitcData()
	{
		HeroLevelUpDB.Clear ();
	}

	public static S_LevelUp_Tmp GetHeroLevelupTmp(int HeroID,int Level)
	{
		GameDataDB.LevelUpDB.ResetByOrder ();
		
		if( HeroLevelUpDB.ContainsKey( HeroID ) == false )
		{
			return null;
		}

		// Valid levels run from 1 to Count, and the key lookup expects the hero's levels to start
		// at 1 with no gaps.
		if( Level <= 0 || Level > HeroLevelUpDB[HeroID].Count )
		{
			return null;
		}
		
		return HeroLevelUpDB[HeroID][Level-1];
		
	}


	
	
	//-------- 算經驗值的函式 ----------
	
	public static int GetHeroLv_ByExp(int HeroID, int Exp )
	{
		GameDataDB.LevelUpDB.ResetByOrder ();
		
		if( HeroLevelUpDB.ContainsKey( HeroID ) == false )
		{
			return 0;
		}
		
		// check if Exp available.
		SortedList<int, S_LevelUp_Tmp> LvUpList = HeroLevelUpDB[HeroID];
		foreach( KeyValuePair<int,S_LevelUp_Tmp> keyItem in LvUpList )
		{
			
			// Walks the rows in ascending level and returns one below the first level whose
			// iMaxExp reaches Exp. With level 1 at 100 and level 2 at 250: Exp 50 gives 0, Exp 150
			// gives 1, and Exp 300 falls through and gives 2.
			if( Exp <= keyItem.Value.iMaxExp )
			{
				// 當Exp < MaxExp時，表示當所以的第一名，MaxExp超過Exp的表格.
				int ThisLv = keyItem.Value.iLevel - 1;
				
				
				return ThisLv;
			}
		}

		// Exp above every row's iMaxExp falls through to the highest row's level.
		return LvUpList.Values[LvUpList.Count - 1].iLevel;
		
		
	}
	
	
	

}
