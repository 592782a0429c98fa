/*
 * Skill-effect template with three effect sections, Shut, Bullet and Hit, each an S_EffectSetting.
 * ParseJson reads the scaling flag and fills each section from keys that start with the section's
 * prefix. GetEffectResourceName and GetSoundResourceName add the sections' non-empty effect and
 * sound names to a caller's list. The static GetAllEffectSetting looks a record up by ID through
 * GameDataDB.MagicSkillEffectDB and collects its sections that name an effect.
 */
using System.Collections.Generic;

public class S_MagicSkillEffect_Tmp : I_BaseDBF
{
	public int GUID;						// 編號(非DB).
	
	public string Group;					// 分類功能用名字.
	public string Name;						// Editor用: 紀錄名字.
	
	public bool bCannotScale;				// 忽略平台，Mob縮放大小的影響.

	public string CastAnim;					// 施放動畫，不設定時為「-1」
	public int CastAnimNotMove;				// 施放動畫時不可移動(若可以的話額外設定：「0=No，1=Yse」)

	public S_EffectSetting ShutEffectSetting;
	
	public int BulletTime;					// 子彈檔期原始時間(秒)
	public S_EffectSetting BulletEffectSetting;	// 子彈現場
	public S_EffectSetting HitEffectSetting;	// 命中特效

	public int GetGUID()
	{
		return GUID;
	}
	
	public void ParseJson(string JsonString, I_BaseDBF Record )
	{
		S_MagicSkillEffect_Tmp BallRecord = Record as S_MagicSkillEffect_Tmp;
		
		if( BallRecord == null )
			return;

		JsonData2 TempData = new JsonData2( JsonString );

		bCannotScale = ParseTools.ParseBool(TempData, "CannotScale");
		
		// Each call builds its keys from the prefix, so the Hit section reads Hit_EffectName,
		// Hit_EfftMaxTime, Hit_EffectSound, Hit_EffectSoundLoop and Hit_EffectRefName.
		GetEffectSetting( TempData, "Shut", ref ShutEffectSetting );
		GetEffectSetting( TempData, "Bullet", ref BulletEffectSetting );
		GetEffectSetting( TempData, "Hit", ref HitEffectSetting );
	}
	
	/// <summary>
	/// The setting is passed by ref so the assignments reach the named field itself.
	/// </summary>
	private void GetEffectSetting( JsonData2 values, string PreString, ref S_EffectSetting EffectSetting )
	{
		EffectSetting.EffectName = ParseTools.ParseString(values, string.Format("{0}_EffectName", PreString));
		EffectSetting.MaxTime = ParseTools.ParseInt(values, string.Format("{0}_EfftMaxTime", PreString));
		EffectSetting.Sound = ParseTools.ParseString(values, string.Format("{0}_EffectSound", PreString));
		EffectSetting.SoundLoop = ParseTools.ParseBool(values, string.Format("{0}_EffectSoundLoop", PreString));
		EffectSetting.RefPointName = ParseTools.ParseString(values, string.Format("{0}_EffectRefName", PreString));
		// The Debug_ values tag the setting with this record's GUID as it stands at parse time and
		// with the section prefix.
		EffectSetting.Debug_EffectGUID = GUID;
		EffectSetting.Debug_EffectSection = PreString;
	}
	
	/// <summary>
	/// Appends non-empty effect names in Shut, Bullet, Hit order into the caller's list; duplicates
	/// are not removed.
	/// </summary>
	public void GetEffectResourceName( List<string> EffectResourceNames )
	{
		string ResName = GetEffectName(ShutEffectSetting);
		if( ResName != null )
			EffectResourceNames.Add( ResName );
		
		ResName = GetEffectName(BulletEffectSetting);
		if( ResName != null )
			EffectResourceNames.Add( ResName );

		ResName = GetEffectName(HitEffectSetting);
		if( ResName != null )
			EffectResourceNames.Add( ResName );
	}
	
	/// <summary>
	/// Maps both null and empty to null, so the callers above test only one case.
	/// </summary>
	private string GetEffectName(S_EffectSetting EffectSetting)
	{
		if( EffectSetting.EffectName == null || EffectSetting.EffectName.Length == 0)
			return null;
		
		return EffectSetting.EffectName;
	}
	
	/// <summary>
	/// Works like GetEffectResourceName, but collects sound names; a section with no sound adds
	/// nothing.
	/// </summary>
	public void GetSoundResourceName( List<string> SoundResourceNames )
	{
		string ResName = GetEffectSount(ShutEffectSetting);
		if( ResName != null )
			SoundResourceNames.Add( ResName );
		
		ResName = GetEffectSount(BulletEffectSetting);
		if( ResName != null )
			SoundResourceNames.Add( ResName );

		ResName = GetEffectSount(HitEffectSetting);
		if( ResName != null )
			SoundResourceNames.Add( ResName );
	}
	
	private string GetEffectSount(S_EffectSetting EffectSetting)
	{
		if( EffectSetting.Sound == null || EffectSetting.Sound.Length == 0)
			return null;
		
		return EffectSetting.Sound;
	}

	/// <summary>
	/// A missing ID returns without a warning and leaves the list as it was.
	/// </summary>
	public static void GetAllEffectSetting( int EffectID, List<S_EffectSetting> EffectSettings )
	{
		S_MagicSkillEffect_Tmp EffectTemp = GameDataDB.MagicSkillEffectDB.GetData( EffectID );
		if( EffectTemp == null )
		{
			return;
		}

		AddEffectSetting( EffectTemp.ShutEffectSetting, EffectSettings );
		AddEffectSetting( EffectTemp.BulletEffectSetting, EffectSettings );
		AddEffectSetting( EffectTemp.HitEffectSetting, EffectSettings );
		
	}
	
	private static void AddEffectSetting( S_EffectSetting pEffectSetting, List<S_EffectSetting> EffectSettings )
	{
		// Only sections that name an effect are added, so a section that holds just a sound is
		// left out.
		if( pEffectSetting.EffectName != null && pEffectSetting.EffectName.Length > 0 )
		{
			EffectSettings.Add( pEffectSetting );
		}
	}
	
}
