//*************************************
// GameObjData.cs
//
// 角色定義：主角與怪物角色都算角色
//*************************************
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-character runtime record: current HP and MP clamped against the final maxima in m_RoleAttr,
/// a ten-slot buff list, buff state and a short post-hit invulnerability countdown driven by
/// Update.
/// </summary>
public class C_GameObjData 
{
    /// <summary>
    /// Type tag read by IsPlayer, IsMob and IsPet; Init sets it to ENUM_ObjectType.NULL, so none of
    /// the three is true until SetObjectType is called.
    /// </summary>
    ENUM_ObjectType m_emObjectType;
    /// <summary>
    /// -1 after Init until SetGameObjID assigns an id.
    /// </summary>
    int             m_GameObjID;

	//可改變的角色三圍指數
	int m_HP;
	/// <summary>
	/// Like m_HP above, kept between 0 and the integer part of the matching final maximum in
	/// m_RoleAttr by the Set and Add methods; the 100 written by Init is not clamped.
	/// </summary>
	int m_MP;
	
    /// <summary>
    /// Level, 1 after Init; SetLevel stores any value without a range check.
    /// </summary>
    int m_Lv;
    int m_RoleTemplateID;   //參考 S_Role_Tmp.cs 裡的內容
 	/// <summary>
 	/// Init leaves this flag and m_RoleTemplateID at their current values.
 	/// </summary>
 	bool m_bBoss;       //怪物是否為BOSS
    
    //結構類實體
    //=====================
    public S_RoleAttr m_RoleAttr = new S_RoleAttr(); //角色五圍 (基礎攻防速度等等)
    //Buff系統
    //=====================
    public List< S_BuffInfo > m_BuffSlot = new List<S_BuffInfo>();            //Buffer欄位
    /// <summary>
    /// Passed whole through SetBuffState and GetBuffState; Init calls Reset on it before building
    /// the buff slots.
    /// </summary>
    S_Buff_State       m_BuffState;                                //Buffer狀態

	//自動恢復能力的計時器
	public C_GameUpdateTimer m_HPMPRestoreTimer = new C_GameUpdateTimer();
	
    /// <summary>
    /// Seconds of invulnerability left after a hit; any positive value counts as invulnerable.
    /// </summary>
    float m_HitInvincibleTimer = 0;
    
    //============================================================
    public C_GameObjData()
    {
        // Delegates to Init so a new object and one reinitialised later start from the same
        // defaults.
        Init();
    }
    //------------------------------------------------------------
    public void Init()
    {
        // Init resets type, id, HP, MP, level, buff state and buff slots; m_RoleAttr,
        // m_RoleTemplateID, m_bBoss and m_HPMPRestoreTimer keep their values, so a reused object
        // needs those set again.
        m_emObjectType = ENUM_ObjectType.NULL;
        m_GameObjID = -1;

        //基礎指數:預設都是 100
        m_HP = 100;
        m_MP = 100;
        m_Lv = 1;
        
        m_BuffState.Reset();
        // InitBuffer clears the list first, so calling Init again keeps exactly ten slots instead
        // of adding ten more.
        InitBuffer();
        
    }
    //------------------------------------------------------------
    public void Update( float DeltaTime )
    {
        // The countdown runs only while positive, so the timer can end slightly below zero and
        // then stays there. Update must be called every frame with elapsed seconds for
        // IsHitInvincible to turn false; at 60 frames per second (about 0.0167 s each) the 0.25 s
        // window lasts about 15 calls.
        if( m_HitInvincibleTimer > 0 )
        {
            m_HitInvincibleTimer -= DeltaTime;
        }
    }
    //------------------------------------------------------------
    public void SetObjectType( ENUM_ObjectType Value )
    {
        m_emObjectType = Value;
    }
    //------------------------------------------------------------
    public ENUM_ObjectType GetObjectType()
    {
        return m_emObjectType;
    }
    //------------------------------------------------------------
    public void SetGameObjID( int Value )
    {
        m_GameObjID = Value;
    }
    //------------------------------------------------------------
    public int GetGameObjID()
    {
        return m_GameObjID;
    }
    
    //------------------------------------------------------------
	public void SetLevel( int Value )
	{
		m_Lv = Value;
	}
	//------------------------------------------------------------
	public int GetLevel()
	{
		return m_Lv;
	}
	
    //------------------------------------------------------------
	public void SetHP( int Value )
	{
		// The upper bound is the final MaxHP truncated to int: with fMaxHP 150.9 the bound is 150,
		// so SetHP(200) stores 150 and SetHP(-5) stores 0. The bound is read at call time, so a
		// later lower MaxHP does not shrink m_HP until the next SetHP or AddHP.
		m_HP = Mathf.Clamp( Value, 0, (int)m_RoleAttr.sFinial.fMaxHP );

	}

	//------------------------------------------------------------
	public void AddHP( int Value )
	{
		// Adds before clamping, so a negative Value deals damage: HP 20 with AddHP(-30) gives -10,
		// clamped to 0, and IsDead becomes true.
		m_HP = Mathf.Clamp( m_HP + Value, 0, (int)m_RoleAttr.sFinial.fMaxHP );
	}
    
	//------------------------------------------------------------
	public int GetHP()
	{
		return m_HP;
	}
    //------------------------------------------------------------
	public void SetMP( int Value )
	{
		// Same clamp as SetHP, against the final MaxMP.
		m_MP = Mathf.Clamp( Value, 0, (int)m_RoleAttr.sFinial.fMaxMP );	
	}
	//------------------------------------------------------------
	public void AddMP( int Value )
	{
		// Mirrors AddHP: MP 5 with AddMP(-8) gives -3, clamped to 0.
		m_MP = Mathf.Clamp( m_MP + Value, 0, (int)m_RoleAttr.sFinial.fMaxMP );
	}
	//------------------------------------------------------------
	public int GetMP()
	{
		return m_MP;
	}
	
    //------------------------------------------------------------
    public void SetRoleTemplateID( int iValue )
    {
        m_RoleTemplateID = iValue;
    }
    //------------------------------------------------------------
    public int GetRoleTmpelateID( )
    {
        return m_RoleTemplateID;
    }
    
    //------------------------------------------------------------
    public bool IsDead()
    {
        // HP 0 counts as dead; the Set and Add clamps keep m_HP from going below 0.
        return m_HP <= 0;
    }
    //------------------------------------------------------------
    public bool IsPlayer()
    {
        return ( m_emObjectType == ENUM_ObjectType.Player );
    }
    //------------------------------------------------------------
    public bool IsMob()
    {
        return ( m_emObjectType == ENUM_ObjectType.Mob );
    }
    //------------------------------------------------------------
    public bool IsPet()
    {
        return ( m_emObjectType == ENUM_ObjectType.Pet );
     }
    //------------------------------------------------------------
    public void SetBoss(bool bValue)
    {
        if ( bValue == true )
        {
            m_bBoss = true;
        }
        else
        {
            m_bBoss = false;
        }
    }
    //------------------------------------------------------------
    public bool IsBoss()
    {
        return m_bBoss;
    }
    //----------------------------------------------------------------------------
    public void  SetRoleAttr( S_RoleAttr NewRoleAttr )
    {
        // A null set is rejected with a warning and the previous set is kept, so m_RoleAttr stays
        // usable by the HP and MP clamps and by the attribute getters.
        if( NewRoleAttr == null )
        {
            Debug.LogWarning("GameObjData.SetRoleAttr:新設定的結構是空的");
            return ;
        }
        m_RoleAttr = NewRoleAttr;
    }
    //------------------------------------------------------------
    public S_RoleAttr  GetRoleAttr()
    {
        return m_RoleAttr;
    }
    
    //------------------------------------------------------------
    public int GetRoleAttr_IntValue( ENUM_RoleAttr emRoleAttr )                 //取得角色屬性 (最後數值)
    {
        // Each cast truncates the float toward zero, so fMoveSpeed 3.7 returns 3. DropItemParam
        // and DropMoneyParam are returned without a cast, so their fields already convert to int.
        // An attribute with no case returns 0, the same as a real 0.
        switch( emRoleAttr )
        {
        case ENUM_RoleAttr.MaxHP       :  return (int)m_RoleAttr.sFinial.fMaxHP       ;
        case ENUM_RoleAttr.MaxMP       :  return (int)m_RoleAttr.sFinial.fMaxMP       ;
        case ENUM_RoleAttr.RestoreHP   :  return (int)m_RoleAttr.sFinial.fRestoreHP   ;
        case ENUM_RoleAttr.RestoreMP   :  return (int)m_RoleAttr.sFinial.fRestoreMP   ;
        case ENUM_RoleAttr.MoveSpeed   :  return (int)m_RoleAttr.sFinial.fMoveSpeed   ;
        case ENUM_RoleAttr.BallDistance:  return (int)m_RoleAttr.sFinial.fBallDistance;
        case ENUM_RoleAttr.Attack      :  return (int)m_RoleAttr.sFinial.fAttack      ;
        case ENUM_RoleAttr.Define      :  return (int)m_RoleAttr.sFinial.fDefine      ;
        case ENUM_RoleAttr.Focus       :  return (int)m_RoleAttr.sFinial.fFocus       ;
        case ENUM_RoleAttr.Agility     :  return (int)m_RoleAttr.sFinial.fAgility     ;
        case ENUM_RoleAttr.Explosive   :  return (int)m_RoleAttr.sFinial.fExplosive   ;
        case ENUM_RoleAttr.Stamina     :  return (int)m_RoleAttr.sFinial.fStamina     ;
        case ENUM_RoleAttr.DropItemRate:  return (int)m_RoleAttr.sFinial.fDropItemRate;
        case ENUM_RoleAttr.DropItemParam: return       m_RoleAttr.sFinial.fDropItemParam;
        case ENUM_RoleAttr.DropMoneyRate: return (int)m_RoleAttr.sFinial.fDropMoneyRate;
        case ENUM_RoleAttr.DropMoneyParam:return       m_RoleAttr.sFinial.fDropMoneyParam;
        case ENUM_RoleAttr.DropBallRate:  return (int)m_RoleAttr.sFinial.fDropBallRate;
        case ENUM_RoleAttr.GiftBoxParam:  return (int)m_RoleAttr.sFinial.fGiftBoxParam;
        case ENUM_RoleAttr.SkillMPCost :  return (int)m_RoleAttr.sFinial.fSkillMPCost;
        case ENUM_RoleAttr.Damage      :  return (int)m_RoleAttr.sFinial.fDamage      ;
        case ENUM_RoleAttr.DamageDecRate: return (int)m_RoleAttr.sFinial.fDamageDecRate;
        case ENUM_RoleAttr.HitRate     :  return (int)m_RoleAttr.sFinial.fHitRate     ;
        case ENUM_RoleAttr.DodgeRate   :  return (int)m_RoleAttr.sFinial.fDodgeRate   ;
        case ENUM_RoleAttr.CritsRate   :  return (int)m_RoleAttr.sFinial.fCritsRate   ;
        case ENUM_RoleAttr.UnCritsRate :  return (int)m_RoleAttr.sFinial.fUnCritsRate ;
        }
        return 0;
    }

    //------------------------------------------------------------
    public float GetRoleAttr_DoubleValue( ENUM_RoleAttr emRoleAttr )                 //取得角色屬性 (最後數值)
    {
        // Same mapping as GetRoleAttr_IntValue but keeps the fractional part; the result is a
        // float, and an attribute with no case returns 0.
        switch( emRoleAttr )
        {
        case ENUM_RoleAttr.MaxHP       :  return m_RoleAttr.sFinial.fMaxHP       ;
        case ENUM_RoleAttr.MaxMP       :  return m_RoleAttr.sFinial.fMaxMP       ;
        case ENUM_RoleAttr.RestoreHP   :  return m_RoleAttr.sFinial.fRestoreHP   ;
        case ENUM_RoleAttr.RestoreMP   :  return m_RoleAttr.sFinial.fRestoreMP   ;
        case ENUM_RoleAttr.MoveSpeed   :  return m_RoleAttr.sFinial.fMoveSpeed   ;
        case ENUM_RoleAttr.BallDistance:  return m_RoleAttr.sFinial.fBallDistance;
        case ENUM_RoleAttr.Attack      :  return m_RoleAttr.sFinial.fAttack      ;
        case ENUM_RoleAttr.Define      :  return m_RoleAttr.sFinial.fDefine      ;
        case ENUM_RoleAttr.Focus       :  return m_RoleAttr.sFinial.fFocus       ;
        case ENUM_RoleAttr.Agility     :  return m_RoleAttr.sFinial.fAgility     ;
        case ENUM_RoleAttr.Explosive   :  return m_RoleAttr.sFinial.fExplosive   ;
        case ENUM_RoleAttr.Stamina     :  return m_RoleAttr.sFinial.fStamina     ;
        case ENUM_RoleAttr.DropItemRate:  return m_RoleAttr.sFinial.fDropItemRate;
        case ENUM_RoleAttr.DropItemParam: return m_RoleAttr.sFinial.fDropItemParam;
        case ENUM_RoleAttr.DropMoneyRate: return m_RoleAttr.sFinial.fDropMoneyRate;
        case ENUM_RoleAttr.DropMoneyParam:return m_RoleAttr.sFinial.fDropMoneyParam;
        case ENUM_RoleAttr.DropBallRate:  return m_RoleAttr.sFinial.fDropBallRate;
        case ENUM_RoleAttr.GiftBoxParam:  return m_RoleAttr.sFinial.fGiftBoxParam;
        case ENUM_RoleAttr.SkillMPCost :  return m_RoleAttr.sFinial.fSkillMPCost;
        case ENUM_RoleAttr.Damage      :  return m_RoleAttr.sFinial.fDamage      ;
        case ENUM_RoleAttr.DamageDecRate: return m_RoleAttr.sFinial.fDamageDecRate;
        case ENUM_RoleAttr.HitRate     :  return m_RoleAttr.sFinial.fHitRate     ;
        case ENUM_RoleAttr.DodgeRate   :  return m_RoleAttr.sFinial.fDodgeRate   ;
        case ENUM_RoleAttr.CritsRate   :  return m_RoleAttr.sFinial.fCritsRate   ;
        case ENUM_RoleAttr.UnCritsRate :  return m_RoleAttr.sFinial.fUnCritsRate ;
        }
        return 0;       
    }
    
    //Buffer系統處理
    //========================================================================
    void InitBuffer()
    {
        m_BuffSlot.Clear();
        // These ten slots are the whole buff capacity: SetBuff and ClearBuff only touch existing
        // indices, and nothing else adds slots.
        for(int i= 0; i < 10 ;i++)
        {
            m_BuffSlot.Add( new S_BuffInfo() );
        }
    }    
	//------------------------------------------------------------
	public int GetBuffSlotSize()
	{
		return m_BuffSlot.Count;
	}

    //------------------------------------------------------------
    public S_BuffInfo GetBuff( int Index )
    {
		int iSize = m_BuffSlot.Count;
        // Slots are never null, since InitBuffer fills them and SetBuff rejects null, so a null
        // return here only means the index was out of range.
        if( Index < 0 || Index >= iSize )
        {
			return null;
        }
		
        return m_BuffSlot[Index];
    }
    //------------------------------------------------------------
    public void SetBuff( int Index, S_BuffInfo BuffInfo )
    {
		int iSize = m_BuffSlot.Count;
        if( Index < 0 || Index >= iSize )
        {
			return;
        }
		// Ignoring null keeps every slot an object that ClearBuff and ClearAllBuff can Reset.
		if( BuffInfo == null )
        {
			return;
        }
		
        // Replaces the slot's object; the list no longer refers to the previous one.
        m_BuffSlot[Index] = BuffInfo;
        
    }
    //------------------------------------------------------------
    public void ClearBuff( int Index )
    {
		int iSize = m_BuffSlot.Count;
        if( Index < 0 || Index >= iSize )
        {
			return;
        }
        // Resets the existing object in place rather than replacing it, so anything that got this
        // object from GetBuff sees the cleared values.
        m_BuffSlot[Index].Reset();
    }
    //------------------------------------------------------------
    public void ClearAllBuff()
    {
		int size = m_BuffSlot.Count;
		for(int i = 0; i < size; ++i )
		{
        	m_BuffSlot[i].Reset();
		}
    }
    //---------------6-------------------------------------------------
    public void SetBuffState( S_Buff_State BuffState )
    {
        m_BuffState = BuffState;
    }
    //------------------------------------------------------------
    public S_Buff_State GetBuffState()
    {
        return m_BuffState;
    }
    //------------------------------------------------------
    public void SetHitInvincible()
    {
        // 0.25 seconds, counted down by Update; calling again during a window restarts it at full
        // length.
        m_HitInvincibleTimer = 0.25f;
    }
    //------------------------------------------------------
    public bool IsHitInvincible()
    {
        return m_HitInvincibleTimer > 0;
    }
}
