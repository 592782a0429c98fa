/*
 * Role-attribute bonus record. ParseJson maps the whole JSON row onto an S_RoleAttr_Plus with
 * LitJson and then calls FixValue on it. Other code reads the result either whole through
 * GetRoleAttr or one value at a time through GetValue_Float by member name. Most attributes come
 * in pairs, a flat value and a _Per variant.
 */
using System.Collections.Generic;
using LitJson;

public class S_RoleAttrPlus_Tmp : I_BaseDBF
{
	public int GUID;						// 編號(非DB).

	public string	Name;					// 名字.

	public S_RoleAttr_Plus	RoleAttr_Plus;	// 屬性的基本辭典
	
	public S_RoleAttrPlus_Tmp(){}
	
	public int GetGUID()
	{
		return GUID;
	}
	
	public void ParseJson(string JsonString, I_BaseDBF Record )
	{
		S_RoleAttrPlus_Tmp pRecord = Record as S_RoleAttrPlus_Tmp;
		
		// When Record is of another type, this returns before RoleAttr_Plus is assigned.
		if( pRecord == null )
			return;
		
		// JsonMapper.ToObject matches JSON property names to S_RoleAttr_Plus members, so the row's
		// column names must match those member names.
		RoleAttr_Plus = LitJson.JsonMapper.ToObject<S_RoleAttr_Plus>( JsonString );
		
		// FixValue runs right after mapping, so GetRoleAttr and GetValue_Float see the values it
		// leaves.
		RoleAttr_Plus.FixValue();
		
	}
	
	public S_RoleAttr_Plus GetRoleAttr()
	{
		return RoleAttr_Plus;
	}
	
	private static Dictionary<string, int>		ValueKeys = null;
	
	public float GetValue_Float( string FieldName )
	{
		// Exact, case-sensitive match on the member name: "fAttack_Per" returns
		// RoleAttr_Plus.fAttack_Per, but "fattack_per" or "Attack" falls through to the warning
		// and returns 0.
		switch( FieldName )
		{
		case "fMaxHP":
			return RoleAttr_Plus.fMaxHP;
		case "fMaxHP_Per":
			return RoleAttr_Plus.fMaxHP_Per;
		case "fMaxMP":
			return RoleAttr_Plus.fMaxMP;
		case "fMaxMP_Per":
			return RoleAttr_Plus.fMaxMP_Per;
		case "fRestoreHP":
			return RoleAttr_Plus.fRestoreHP;
		case "fRestoreHP_Per":
			return RoleAttr_Plus.fRestoreHP_Per;
		case "fRestoreMP":
			return RoleAttr_Plus.fRestoreMP;
		case "fRestoreMP_Per":
			return RoleAttr_Plus.fRestoreMP_Per;
		case "fMoveSpeed":
			return RoleAttr_Plus.fMoveSpeed;
		case "fMoveSpeed_Per":
			return RoleAttr_Plus.fMoveSpeed_Per;
		case "fBallDistance":
			return RoleAttr_Plus.fBallDistance;
		case "fBallDistance_Per":
			return RoleAttr_Plus.fBallDistance_Per;
		case "fAttack":
			return RoleAttr_Plus.fAttack;
		case "fAttack_Per":
			return RoleAttr_Plus.fAttack_Per;
		case "fDefine":
			return RoleAttr_Plus.fDefine;
		case "fDefine_Per":
			return RoleAttr_Plus.fDefine_Per;
		case "fFocus":
			return RoleAttr_Plus.fFocus;
		case "fFocus_Per":
			return RoleAttr_Plus.fFocus_Per;
		case "fAgility":
			return RoleAttr_Plus.fAgility;
		case "fAgility_Per":
			return RoleAttr_Plus.fAgility_Per;
		case "fExplosive":
			return RoleAttr_Plus.fExplosive;
		case "fExplosive_Per":
			return RoleAttr_Plus.fExplosive_Per;
		case "fStamina":
			return RoleAttr_Plus.fStamina;
		case "fStamina_Per":
			return RoleAttr_Plus.fStamina_Per;
		case "fDropItemRate":
			return RoleAttr_Plus.fDropItemRate;
		case "fDropItemRate_Per":
			return RoleAttr_Plus.fDropItemRate_Per;
		case "fDropItemParam":
			return RoleAttr_Plus.fDropItemParam;
		case "fDropMoneyRate":
			return RoleAttr_Plus.fDropMoneyRate;
		case "fDropMoneyRate_Per":
			return RoleAttr_Plus.fDropMoneyRate_Per;
		case "fDropMoneyParam":
			return RoleAttr_Plus.fDropMoneyParam;
		case "fDropBallRate":
			return RoleAttr_Plus.fDropBallRate;
		case "fDropBallRate_Per":
			return RoleAttr_Plus.fDropBallRate_Per;
		case "fGiftBoxParam":
			return RoleAttr_Plus.fGiftBoxParam;
		
		}  // switch( FieldName )
		
		// Returning 0 keeps callers running after an unknown name; the warning is the only sign of
		// the mismatch.
		UnityEngine.Debug.LogWarning( "S_RoleAttrPlus_Tmp.GetValue:沒有對應[" + FieldName + "]的屬性值" );
		return 0;
	}
}
