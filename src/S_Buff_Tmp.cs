/*
 * Buff template record. ParseJson fills only the localized name and the three state flags read
 * from State_ keys; this class does not write the other public fields. GetValue_Float lets other
 * code read one of nine numeric fields by name as a float, and ToString dumps a subset of the
 * fields for debugging.
 */
using System.Collections.Generic;

public class S_Buff_Tmp : I_BaseDBF
{
	public int GUID;						// 編號(非DB).

	public string	BuffName;				// Buff名子.
	public string	BuffName_EN;			// Buff名子.
	public int		GroupID;				// 群組編號(目前只有: 1== 迴轉陀螺術, 2=旋風陀螺術)

	public int		MaxHeap;				// 最多疊加的數量( 0=不能疊加, 1 以上為可疊加 )
	public int		FollowMagicObj;
	public int		MaxTime;				// Max Time.(Sec)
	
	// --- 魔法能力 ---
	public int		MPCost;					// 魔力消耗值

	// --- 圖示 ---
	public string	BuffIcon;				// Icon
	public int		BuffEffectID;			// 光暈特效ID

	// --- 種類 ---
	public ENUM_BuffType	BuffType;		// Buff類型
	public int				RoleAttrPlusID;	// 角色單純屬性能力加乘ID
	public int				ShellRadius;	// 攻防罩_大小;Mob大小 + 本值
	public int				AttackIntreval;	// 懲罰罩攻擊間隔
	public ENUM_MagicShellType	ShellType;	// 攻防罩_類型
	public int				ShellValue;
	
	public ENUM_TargetType			TargetType;		// 技能影響目標 - Self, Friend, Enemy
	public int				DmgEliminateValue;	// 傷害吸收: 吸收多少點傷害	
	public int				ReflexRate;		// 懲罰罩觸發機率
	public int				ReflexDmg_Per;	// 懲罰罩反射傷害比率(吸收傷害的百分比) - 用在 Slogan_KO技能
	
	public float			MPShell_Per;		// 魔力護盾上限 = Job -> MPMax X 本數值
	public int				TransfShell_Type;	// 轉移屬性類型
	public float			TransfShell_Per;	// 轉移屬性轉換值(百分比)
	
	public int				ExplodeDmg;		// 爆發值反彈
	public int				ExplodeSpeed;	// 加速數度
	public int				ExplodeRange;	// 搜尋範圍
	
	/// <summary>
	/// Filled by ParseJson from the State_Invincible, State_Fear and State_Stun keys.
	/// </summary>
	public S_Buff_State	BuffState;
	
	public S_Buff_Tmp(){}
	
	public int GetGUID()
	{
		return GUID;
	}
	
	public void ParseJson(string JsonString, I_BaseDBF Record )
	{
		S_Buff_Tmp pRecord = Record as S_Buff_Tmp;
		
		// When Record is of another type, parsing stops before any field, the name included, is
		// touched.
		if( pRecord == null )
			return;
		
		// Runs before the JSON is read: it passes the current BuffName and BuffName_EN to
		// GameDataDB.TransStringByLanguageType and stores the result back in BuffName.
		BuffName = GameDataDB.TransStringByLanguageType(BuffName, BuffName_EN);
		JsonData2 TempData = new JsonData2( JsonString );

		BuffState.Invincible = ParseTools.ParseBool(TempData, "State_Invincible");
		BuffState.Fear = ParseTools.ParseBool(TempData, "State_Fear");
		BuffState.Stun = ParseTools.ParseBool(TempData, "State_Stun");
	}
	
	private static Dictionary<string, int>		ValueKeys = null;
	
	public float GetValue_Float( string FieldName )
	{
		// Matching is exact and case-sensitive. For example, "ReflexRate" with ReflexRate 30
		// returns 30f, while "MPCost" or "reflexrate" falls through to the warning below.
		switch( FieldName )
		{
		case "MaxTime":
			return (float)MaxTime;
		case "DmgEliminateValue":
			return (float)DmgEliminateValue;
		case "ReflexRate":
			return (float)ReflexRate;
		case "ReflexDmg_Per":
			return (float)ReflexDmg_Per;
		case "MPShell_Per":
			return (float)MPShell_Per;
		case "TransfShell_Per":
			return (float)TransfShell_Per;
		case "ExplodeDmg":
			return (float)ExplodeDmg;
		case "ExplodeSpeed":
			return (float)ExplodeSpeed;
		case "ExplodeRange":
			return (float)ExplodeRange;
		}
		
		// An unknown name logs a warning and returns 0 instead of throwing, so the only sign of a
		// wrong field name is in the log.
		UnityEngine.Debug.LogWarning( "S_Buff_Tmp.GetValue:無法取得欄位[" + FieldName + "]所對應的值" );;
		return 0;
	}
	
	public override string ToString()
	{
		// Leaves out MPShell_Per, the TransfShell fields, BuffState and the English name.
		System.Text.StringBuilder Info = new System.Text.StringBuilder("GUID:" + GUID );
		Info.Append("\n BuffName:" + BuffName );
		Info.Append("\n GroupID:" + GroupID );
		Info.Append("\n MaxHeap:" + MaxHeap );
		Info.Append("\n MaxTime:" + MaxTime );
		Info.Append("\n MPCost:" + MPCost );
		Info.Append("\n BuffIcon:" + BuffIcon );
		
		Info.Append("\n BuffEffectID:" + BuffEffectID );
		Info.Append("\n emBuffType:" + BuffType );
		
		Info.Append("\n RoleAttrPlusID:" + RoleAttrPlusID );
		Info.Append("\n ShellRadius:" + ShellRadius );
		Info.Append("\n AttackIntreval:" + AttackIntreval );
		
		Info.Append("\n emShellType:" + ShellType );
		Info.Append("\n ShellValue:" + ShellValue );
		Info.Append("\n emTargetType:" + TargetType );

		Info.Append("\n DmgEliminateValue:" + DmgEliminateValue );
		Info.Append("\n ReflexRate:" + ReflexRate );
		Info.Append("\n ReflexDmg_Per:" + ReflexDmg_Per );
		
		Info.Append("\n ExplodeDmg:" + ExplodeDmg );
		Info.Append("\n ExplodeSpeed:" + ExplodeSpeed );
		Info.Append("\n ExplodeRange:" + ExplodeRange );

		return Info.ToString();
	}
	
}
