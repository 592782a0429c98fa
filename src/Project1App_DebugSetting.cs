/*
 * Collects debug switches and test inputs as inspector fields: Project1App_DebugSetting holds an
 * FPS value, one bool per feature test and an instance of each serializable settings class here,
 * which Unity shows nested under the component. Its Star, Update and OnGUI bodies are empty, so
 * the component does nothing on its own.
 */
using System;
using System.Xml.XPath;
using UnityEngine;
using GameFramework;


/// <summary>
/// Without Serializable, Unity would neither save these nested fields nor show them in the
/// inspector.
/// </summary>
[Serializable]
public class CHudSetting
{
	public bool ShowHud;
	public bool ShowRoleAttr;
	public bool ShowStrNumber;
}

[Serializable]
public class CMagicSetting
{
	public bool MagicDebugObj;
	public int  WeaponSkillID;
	public int  MobSkillID;
	public string  ShutEffectName;
	public string  BulletEffectName;
	public string  HitEffectName;
	/// <summary>
	/// Defaults like this apply when the component is first added; values saved in a scene or
	/// prefab replace them.
	/// </summary>
	public int MobMaxHP = 100;
	public int[] AddWeaponSkillIDs;
	
	public int HeroID = 1;
	public int HeroLv = 1;
	public float MobSpeed = 3.5f;
}


[Serializable]
public class CPetWeaponSetting
{
	public int PetID1;
	public int PetID2;
	public int PetID3;
	public int Pet1_SkillID;
	public int Pet2_SkillID;
	public int Pet3_SkillID;
}


[Serializable]
public class CAvatarSetting
{
	public int HeroID;
	public string Headarmor;
	public string Bodyarmor;
	public string Weapon;
}


[Serializable]
public class CNpcSkillSetting
{
	public int MobDBID;
	public int SkillID;
}

[Serializable]
public class CDownLoadSetting
{
	public int PlayerHeadItemDBID;
	public int PlayerBodyItemDBID;
	public int PlayerWeaponItemDBID;
	
	public int MobDBID;
	
	public int HeroDBID;
	public int PetDBFID;
	public int EffectID;
}

public class Project1App_DebugSetting : MonoBehaviour {
	
	
	public int FPS;
	
	public bool MagicUnitTest;
	public bool BattlefieldTest;
	public bool PetWeaponUnitTest;
	public bool AIUnitTest;
	public bool AvatarUnitTest;
	public bool AStarUnitTest;
	public bool NpcSkillUnitTest;
	public bool DownLoadUnitTest;
	
	
	
	public CHudSetting HudSetting = new CHudSetting();
	public CMagicSetting MagicSetting = new CMagicSetting();
	public CPetWeaponSetting PetWeaponSetting = new CPetWeaponSetting();
    public CAvatarSetting AvatarSetting = new CAvatarSetting();
	public CNpcSkillSetting NpcSkillSetting = new CNpcSkillSetting();
	public CDownLoadSetting DownLoadSetting = new CDownLoadSetting();
	
	
	void Star () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	void OnGUI()
	{}

}
