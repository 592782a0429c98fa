/*
 * Monster template record, plus two small row types for drops and HP-triggered skills. ParseJson
 * localizes the name, unpacks the stateFlag bit field into the three Ignore flags, and appends the
 * numbered drop, skill and HP-skill columns into lists. GetMobSkill looks a monster up through
 * GameDataDB.MobDB and adds every skill ID it can use to a caller's set. ToString dumps the AI and
 * skill settings for debugging.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One drop slot; ParseJson creates six of these per monster, one for each numbered slot.
/// </summary>
public class MobDropItem_Tmp
{
	public int		iItemDBFID;
	public int		iCount;
	public float	iDropRate;
}

/// <summary>
/// One HP-triggered skill; ParseJson creates three of these from the iSkillID_HP_n and
/// iSkillID_HP_Rate_n keys.
/// </summary>
public class S_MobSkill_HP
{
	public int HPRate; // 百分比
	public int iSkillID;
}

public class S_Mob_Tmp : I_BaseDBF
{
	public int GUID;						// 編號(非DB).

	public string	Name;					// Mob名子.
	public string	Name_EN;				// Mob名子.
	public string	AvatarID;				// 模型代號的ID.
	
	public int iLevel;						// 等級.
	
	public string	strIcon;				// 頭像.
	
	public float iModelScale;				// 模型縮放大小
	public float iEffectScale;				// 特效縮放大小
	
	public float	iCollisionSize;			// 碰撞大小
	
	public int			ShowEffectID;		// 出現特效ID
	public string		ShowSound;			// 出現音效
	public int			DeadEffectID;		// 死亡特效ID
	public string		DeadSound;			// 死亡音效

	public ENUM_MobType	emType;				// Mob類型.

	public bool			IgnoreHitBack;		// 是否無法被擊退
	public bool			IgnoreStun;			// 是否無法被暈眩
	public bool			IgnoreFear;			// 是否無法被恐懼(視為0)
	
	

	public float	fPoint;					// 分數
	
	public int		iAttack;				// 攻擊力: 角色基本屬性: 值越高, 造成的破壞力越強
	public int		iDefine;				// 防御力: 角色基本屬性: 值越高, 受到的傷害值越低
	public int		iFocus;					// 專注力: 角色基本屬性: 值越高, 攻擊的準確性越佳
	public int		iAgility;				// 敏捷力: 角色基本屬性: 值越高, 受到攻擊的閃避能力越好
	public int		iExplosive;				// 爆發力: 角色基本屬性: 值越高, 戰鬥爆氣的效果越佳
	public int		iStamina;				// 體力值: 角色基本屬性: 值越高, 對於防禦值都有一定幫助
	
	public int		iMaxHP;					// 最大生命值
	public int		iMaxMP;					// 最大魔力值
	public int		iRestoreHP;				// 自動回復生命值(每秒)
	public float	fMoveSpeed;				// 移動速度

	public List<MobDropItem_Tmp>	DropItem		= new List<MobDropItem_Tmp>();// / iDropItemDBFID_1~6 / 掉落道具表格
	public int		iDropMoney;				// 掉落金錢

	public int		iExp;					// 怪物獲得經驗

	public ENUM_AIObjType	emAIType;		// 要啟用的AI型態
	
	public int		iSearchRange;			// 追蹤目標時的Player最大距離(參考AStar Grid)

	public int		iSkillTimer;			// 技能冷卻秒數
	public int		iSkillRandTimer;		// 技能冷卻秒數隨機加成範圍
	public int		iSkillID_Begin;			// 戰場出現技能ID,
	
	public int		iSkillID_UnderAttack;		// 受傷時的技能ID
	public int		iSkillID_UnderAttack_Rate;	// 發動技能的機率

	public int		iHitSummon_Rate;		// 受擊要機率召喚小怪的機率
	public int		iHitSummon_MobID1;		// 召喚小怪1
	public int		iHitSummon_MobID2;		// 召喚小怪2

	public int		iSkillID_Dead;			// 死亡技能ID(不受遮擋)
	
	public List<int>				vSkillID		= new List<int>();		// 技能1~10合併的List
	public List<S_MobSkill_HP>		vSkill_HP		= new List<S_MobSkill_HP>();	// HP超過百分之幾時要放的技能

	public S_Mob_Tmp()
	{
		// Matches the six drop slots ParseJson adds, so the list's storage does not grow while
		// parsing.
		DropItem.Capacity = 6;
	}
	
	public int GetGUID()
	{
		return GUID;
	}
	
	public void ParseJson(string JsonString, I_BaseDBF Record )
	{
		S_Mob_Tmp MobRecord = Record as S_Mob_Tmp;
		
		if( MobRecord == null )
			return;

		Name = GameDataDB.TransStringByLanguageType(Name, Name_EN);
		JsonData2 TempData = new JsonData2( JsonString );
		
		//State
		int StateFlag = ParseTools.ParseInt(TempData, "stateFlag");

		// BitArray reads the int from its lowest bit as index 0, so stateFlag 5 (binary 101) sets
		// IgnoreHitBack and IgnoreFear but not IgnoreStun.
		BitArray Flag = new BitArray( new int[]{StateFlag} );
		
		IgnoreHitBack = Flag.Get( 0 );
		IgnoreStun = Flag.Get( 1 );
		IgnoreFear = Flag.Get( 2 );
		
		// Keys are numbered from 0. Each call appends, so after one ParseJson the lists hold 6
		// drops, 10 skill IDs and 3 HP skills, zero IDs included.
		for( int Index = 0; Index < 6; ++Index )
		{
			MobDropItem_Tmp pItem = new MobDropItem_Tmp();
			pItem.iItemDBFID = ParseTools.ParseInt(TempData, string.Format("iDropItemDBFID_{0}", Index )); // 掉落道具表格
			pItem.iCount = ParseTools.ParseInt(TempData, string.Format("iDropItemCount_{0}", Index )); // 掉落道具數量
			pItem.iDropRate = ParseTools.ParseFloat(TempData, string.Format("iDropItemRate_{0}", Index )); // 掉落機率
			DropItem.Add( pItem );
		}
		
		for( int Index = 0; Index < 10; ++Index )
		{
			int iSkillID = ParseTools.ParseInt(TempData, string.Format("iSkillID_{0}", Index));
			vSkillID.Add( iSkillID );
		}

		for( int Index = 0; Index < 3; ++Index )
		{
			S_MobSkill_HP MobSkill = new S_MobSkill_HP();
			MobSkill.iSkillID = ParseTools.ParseInt( TempData, string.Format("iSkillID_HP_{0}", Index ) );
			MobSkill.HPRate = ParseTools.ParseInt( TempData, string.Format("iSkillID_HP_Rate_{0}", Index ) );
			vSkill_HP.Add( MobSkill );
		}

	}
	
	/// <summary>
	/// Uses the dictionary as a set: assigning true instead of calling Add lets an ID that is
	/// already present, from this or another monster, be written again without an exception.
	/// </summary>
	public static void GetMobSkill( int MobID, Dictionary<int, bool> SkillIDs )
	{
		S_Mob_Tmp pRecord = GameDataDB.MobDB.GetData( MobID );
		if( pRecord == null )
		{
			// When the template is missing, this only logs a warning and leaves SkillIDs
			// unchanged.
			UnityEngine.Debug.LogWarning( "GetMobSkill:無法取得[" + MobID + "]的樣版" );
			return;
		}
		
		// 戰場技能.
		foreach( int iSkillID in pRecord.vSkillID )
		{
			// IDs of zero or below in the list columns are not added.
			if( iSkillID > 0 )
				SkillIDs[iSkillID] = true;
		}
		
		// += Hp % 技能
		foreach( S_MobSkill_HP MobSkill in pRecord.vSkill_HP )
		{
			if( MobSkill.iSkillID > 0 )
				SkillIDs[MobSkill.iSkillID] = true;
		}
		
		//戰鬥中 出現技能
		SkillIDs[ pRecord.iSkillID_Begin ] = true;
		
		// 戰鬥中 受傷技能
		SkillIDs[ pRecord.iSkillID_UnderAttack ] = true;

		// 戰鬥中 死亡技能
		SkillIDs[ pRecord.iSkillID_Dead ] = true;

	}
	
	public override string ToString()
	{
		// Lists only AI and skill settings; drops, stats and the Ignore flags are left out.
		StringBuilder Info = new StringBuilder("Mob設定:");
		Info.Append("\n emAIType:" + emAIType );
		Info.Append("\n iSearchRange:" + iSearchRange );
		Info.Append("\n iSkillTimer:" + iSkillTimer );
		Info.Append("\n iSkillID_Begin:" + iSkillID_Begin );
		
		Info.Append("\n iSkillID_UnderAttack:" + iSkillID_UnderAttack );
		Info.Append("\n iSkillID_UnderAttack_Rate:" + iSkillID_UnderAttack_Rate );
		
		Info.Append("\n iSkillID_Dead:" + iSkillID_Dead );
		
		Info.Append("\n vSkillID Size:" + vSkillID.Count );
		for( int Index = 0; Index < vSkillID.Count; ++Index )
		{
			Info.Append("\n vSkillID[" + Index + "]:" + vSkillID[Index] );
		}

		Info.Append("\n vSkill_HP Size:" + vSkill_HP.Count );
		for( int Index = 0; Index < vSkill_HP.Count; ++Index )
		{
			Info.Append("\n vSkill_HP_Rate[" + Index + "]:" + vSkill_HP[Index].HPRate );
			Info.Append("\n vSkillID_HP[" + Index + "]:" + vSkill_HP[Index].iSkillID );
		}

		return Info.ToString();
	}
	
}
