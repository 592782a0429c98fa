/*
 * Holds three status flags as a value type. Add merges another state by OR, so a flag stays set
 * until Reset, and the Check methods turn the flags into move, cast and be-attacked permissions.
 */
using UnityEngine;

public struct S_Buff_State
{
	public bool	Invincible;	// 無敵狀態
	public bool	Fear;		// 恐懼狀態
	public bool	Stun;		// 暈眩狀態
	
	// 重設狀態
	public void Reset()
	{
		Invincible = false;
		Fear = false;
		Stun = false;
	}
	
	// 加上指定的狀態
	public void Add( S_Buff_State pTarget )
	{
		// Because this is a struct, calling Add on a copy leaves the original unchanged.
		Invincible	|= pTarget.Invincible;
		Fear		|= pTarget.Fear;
		Stun		|= pTarget.Stun;
	}
	
	// 是否能移動，恐懼|暈眩時不能。
	public bool CheckCanMove()
	{
		if( Fear || Stun  )
			return false;

		return true;
	}
	// 是否能施放魔法， 恐懼|暈眩時不能。
	public bool CheckCanCastMagic()
	{
		if( Fear || Stun  )
			return false;

		return true;
	}

	// 是否能被攻擊，無敵時不行。
	public bool CheckBeAttackable()
	{
		if( Invincible )
			return false;
		
		return true;
	}
	
	// 是否有被恐懼、暈眩及無敵其中一個效果
	public bool CheckHasState()
	{
		if( Fear || Stun || Invincible )
			return true;
		
		return false;
	}
}
