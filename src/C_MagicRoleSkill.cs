/*
 * Drives the main player's skill casting through static shared state. It picks a skill template: a
 * debug override, the hero's weapon skill or its no-MP fallback, the combo skill, or an item
 * skill. It then fills one reused CastMagicParam and hands it to the magic system. SetMagicSys and
 * SetGameObjMgr must be called before casting, because the cast paths use both references without
 * null checks. Update must run every frame so the cooldown timer advances. While a continuous
 * skill is held, PlayerUpdateCastMagic watches the player's MP and cancels and recasts to swap
 * between the normal and no-MP skill variants.
 */
using UnityEngine;

public static class C_MagicRoleSkill
{
	public static void SetMagicSys( C_MagicSys MagicSys )
	{
		m_MagicSys = MagicSys;
	}
	
	public static void SetGameObjMgr( C_GameObjMgr theGameObjMgr )
	{
		GameObjMgr = theGameObjMgr;
	}	
	
    /// <summary>
    /// Reports ready once the magic system is set; the game object manager reference is not checked
    /// here.
    /// </summary>
    public static bool IsReady() 
    { 
        return (m_MagicSys == null) ? (false) : (true); 
    }
	
	static C_MagicSys			m_MagicSys = null;
	static C_GameObjMgr 		GameObjMgr = null;
	
	private static int				m_DebugDmg = 0;
	
    /// <summary>
    /// Advances both timers by the frame time; the cooldown check in PlayerCastMagic relies on this
    /// being called every frame.
    /// </summary>
    public static void Update()
    {
        m_CoolDownTimer += Time.deltaTime;
        m_UpdateCastTimer += Time.deltaTime;
    }
    #region 玩家施法
    /// <summary>
    /// Returns false when the cooldown, role, hero or template lookup fails. Returns true once a
    /// template is found, even if the magic system rejects the cast. MP is deducted only when the
    /// magic system reports success.
    /// </summary>
    public static bool PlayerCastMagic(Vector3 Target, ENUM_PlayerCastType emCastSkillType, bool bCheckCoolDown, int ItemSkillID)
	{
        //玩家寵物用的武器
        Project1App.instance.PetWeaponSys.PetWeapon_CastSkill();

        // The cooldown gate applies only to weapon skills and only when the caller asks for it;
        // combo and item skills always pass it.
        if (bCheckCoolDown)
		{
			if (emCastSkillType == ENUM_PlayerCastType.WeaponSkill)
			{
				// Compares the time since the last cast start with the cooldown of the previously
				// used skill, which was stored after that skill's template was found.
				if (!CheckCoolDown()) { return false; }
			}
		}
		
		// The timer restarts here, before the role, hero and template lookups, so a cast that
		// fails below still begins a new cooldown period.
		ResetCoolDown();

        // Marks casting as active with no skill type yet; the type is set only after a template is
        // found.
        m_OnCastMagic = true;
        m_OnUseSkillType = ENUM_SkillType.Null;
        m_UpdateCastTimer = 0.0f;

        C_GameObjData pRole = GameObjMgr.GetRoleExByGameObjID(ClientMagicSystem.MainPlayerGameObjID);
        if (pRole == null)
        {
            Debug.LogWarning("PlayerCastMagic 主玩家角色[" + ClientMagicSystem.MainPlayerGameObjID + "]取得失敗");
            return false;
        }

        S_HeroData pHeroData = Project1App.RoleSys().GetNowHeroData();
        if (pHeroData == null)
        {
            Debug.LogWarning("PlayerCastMagic 取得目前使用的英雄角色失敗");
            return false;
        }

        S_WeaponSkill_Tmp pWeaponSkillTmp = null;
		switch( emCastSkillType )
		{
		case ENUM_PlayerCastType.WeaponSkill:
			{
				// Normal weapon skill; this may come back as the no-MP variant when MP is short.
				pWeaponSkillTmp = GetHeroWeaponSkill(pRole, pHeroData, false);
				}
			break;
		// Combo skills cancel the sprite's current cast, play the skill effect and pass 1.5 to the
		// camera zoom before the cast itself.
		case ENUM_PlayerCastType.ComboSkill:
			{
				pWeaponSkillTmp = GetHeroWeaponSkill(pRole, pHeroData, true);
				PlayerSprite pPlayerSprite = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
				if( pPlayerSprite != null )
				{
					pPlayerSprite.CancelCastSkill();
					pPlayerSprite.PlaySkillEffect();
					pPlayerSprite.BeginCamerZoomInOut( 1.5f );				
				}
			}
			break;
		case ENUM_PlayerCastType.ItemSkill:
			{
				// Item skills read the template directly by ID, with no MP check.
				pWeaponSkillTmp = GameDataDB.WeaponSkillDB.GetData( ItemSkillID );
			}
			break;
		}
		

        // Any cast type not handled by the switch also ends here with a null template.
        if (pWeaponSkillTmp == null)
        {
            return false;
        }

        m_OnUseSkillType = pWeaponSkillTmp.emSkillType;
        // Stored so the next weapon-skill cooldown check uses this skill's cooldown.
        m_OnUseSkillCoolDown = pWeaponSkillTmp.GetSkillCoolDown();

		// The hero's final attack is passed as extra damage on top of the template.
		float Dmg = pHeroData.sRoleAttr.sFinial.fAttack;
		
        //---- Cast

		m_pMagicParam.bFirst = true;
		// m_pMagicParam is a single shared instance; every cast path overwrites all of its fields
		// before use.
		m_pMagicParam.GameObjID = ClientMagicSystem.MainPlayerGameObjID;
		m_pMagicParam.pWeaponSkillTmp = pWeaponSkillTmp;
		m_pMagicParam.AddDmg = Dmg;
		m_pMagicParam.AttackerPos = Vector3.zero;
		m_pMagicParam.TargetPos = Target;
		m_pMagicParam.IgnoreMagicObjID = -1;
			
        if( m_MagicSys.CastMagic_ByWeaponSkillTmp( m_pMagicParam ) )
        {
            // AddMP is given the negated cost, for example -20 for a skill costing 20.
            pRole.AddMP(-pWeaponSkillTmp.Cost);
        }

        return true;
    }

    /// <summary>
    /// Casts the skill template with ID 55 at Pos with no extra damage; the cooldown, cast state
    /// and MP are left untouched.
    /// </summary>
    public static void PlayerCastMagic_ForRevive( Vector3 Pos )
    {
        S_WeaponSkill_Tmp pSkillTemp = GameDataDB.WeaponSkillDB.GetData(55);
        if (pSkillTemp == null) { Debug.LogWarning( "無法取得角色復活時要施展的技能[55]樣版" ); return; }

        m_pMagicParam.bFirst = true;
        m_pMagicParam.GameObjID = ClientMagicSystem.MainPlayerGameObjID;
        m_pMagicParam.pWeaponSkillTmp = pSkillTemp;
		m_pMagicParam.AddDmg = 0.0f;
		m_pMagicParam.AttackerPos = Pos;
		m_pMagicParam.TargetPos = Pos;
		m_pMagicParam.IgnoreMagicObjID = -1;
        m_MagicSys.CastMagic_ByWeaponSkillTmp( m_pMagicParam );
    }
	
    /// <summary>
    /// Works like the revive cast but with a caller-chosen skill ID, cast at Pos with no extra
    /// damage.
    /// </summary>
    public static void PlayerCastMagic_ForFever( Vector3 Pos, int SkillID )
    {
        S_WeaponSkill_Tmp pSkillTemp = GameDataDB.WeaponSkillDB.GetData( SkillID );
        if (pSkillTemp == null) { Debug.LogWarning( "無法取得角色Fever時要施展的技能[" + SkillID + "]樣版" ); return; }

        m_pMagicParam.bFirst = true;
        m_pMagicParam.GameObjID = ClientMagicSystem.MainPlayerGameObjID;
        m_pMagicParam.pWeaponSkillTmp = pSkillTemp;
		m_pMagicParam.AddDmg = 0.0f;
		m_pMagicParam.AttackerPos = Pos;
		m_pMagicParam.TargetPos = Pos;
		m_pMagicParam.IgnoreMagicObjID = -1;
        m_MagicSys.CastMagic_ByWeaponSkillTmp( m_pMagicParam );
    }

    /// <summary>
    /// 取得某位玩家角色目前使用英雄的武器技能
    /// </summary>
    /// <param name="pRole"></param>
    /// <param name="pHeroData"></param>
    /// <returns></returns>
    private static S_WeaponSkill_Tmp GetHeroWeaponSkill(C_GameObjData pRole, S_HeroData pHeroData, bool bComboSkill)
    {
        if( pRole == null || pHeroData == null ) { return null; }

        //直接點法師技能要能施放,即使沒魔力了, 所以先前的面版不符合現實

        S_WeaponSkill_Tmp pWeaponSkillTmp = null;
        
        //測試 法師第1~4技
        pWeaponSkillTmp = GetWeaponSkillTmp_FromDebug();

        // A configured debug template replaces the hero's own skill for both normal and combo
        // casts.
        if( pWeaponSkillTmp == null )
        {
	        if( bComboSkill == true ) //連擊技
	        {
	            pWeaponSkillTmp = pHeroData.GetWeaponComboSkillTmp();
	        }
	        else
	        {
	            pWeaponSkillTmp = pHeroData.GetWeaponSkillTmp(false, true);
	        }
		}

        if (pWeaponSkillTmp == null) { Debug.Log("無法取得法術技能樣版S_WeaponSkill_Tmp"); return null; }

		// Only normal skills are MP-checked; combo skills are returned without an MP check and
		// without changing m_NowMPCost.
		if( bComboSkill == false )
		{
	        // m_NowMPCost keeps the normal skill's cost even when the no-MP variant is chosen
	        // below, so PlayerUpdateCastMagic can tell when MP has recovered enough.
	        m_NowMPCost = pWeaponSkillTmp.Cost;

	        // Example: a cost of 30 with 20 MP switches to the hero's no-MP template.
	        if (PlayerMPReady(pRole,m_NowMPCost) == false)
	        {
	            pWeaponSkillTmp = pHeroData.GetWeaponSkill_NoMP_Tmp();
	        }

	        if (pWeaponSkillTmp == null) { Debug.Log("無法取得法術技能樣版S_WeaponSkill_Tmp"); return null; }
		}

        return pWeaponSkillTmp;
    }

    /// <summary>
    /// Builds a combined template from debug settings when the magic unit test is on and a weapon
    /// skill ID above zero is set. Otherwise it returns null, so the hero's own skills are used.
    /// </summary>
    private static S_WeaponSkill_Tmp GetWeaponSkillTmp_FromDebug()
    {
        Project1App_DebugSetting pSetting = Project1App.instance.GetDebugSetting();
        if (pSetting != null && pSetting.MagicUnitTest == true && pSetting.MagicSetting.WeaponSkillID > 0)
        {
            S_WeaponSkill_Tmp pWeaponSkillTmp = new S_WeaponSkill_Tmp();

            UTMagicState.Prepare_Skill();

            System.Collections.Generic.List<S_SkillIDAndLv> pList = new System.Collections.Generic.List<S_SkillIDAndLv>();

            S_SkillIDAndLv SkillIDAndLv = new S_SkillIDAndLv();
            SkillIDAndLv.SkillID = Project1App.instance.GetDebugSetting().MagicSetting.WeaponSkillID;
            SkillIDAndLv.Level = Project1App.instance.GetDebugSetting().MagicSetting.HeroLv;
            pList.Add(SkillIDAndLv);

            //加選技能

            int iMax = pSetting.MagicSetting.AddWeaponSkillIDs.Length;
            // Extra IDs of zero or below are skipped; every added skill uses the same debug hero
            // level.
            for (int i = 0; i < iMax; ++i)
            {
                if( pSetting.MagicSetting.AddWeaponSkillIDs[i] > 0 )
                {
                    SkillIDAndLv = new S_SkillIDAndLv();
		            SkillIDAndLv.SkillID = pSetting.MagicSetting.AddWeaponSkillIDs[i];
		            SkillIDAndLv.Level = Project1App.instance.GetDebugSetting().MagicSetting.HeroLv;
		            pList.Add(SkillIDAndLv);
                }
            }


            // Fills the freshly created template from the list of IDs and levels.
            S_WeaponSkill_Tmp.GetWeaponSkillTmp_BySkillIDs(pList, ref pWeaponSkillTmp);

            return pWeaponSkillTmp;
        }

        return null;
    }

    #endregion

    /// <summary>
    /// The pet weapon is cancelled even when no player cast is active.
    /// </summary>
    public static void PlayerCancelCastMagic()
    {
        //玩家寵物用的武器
        Project1App.instance.PetWeaponSys.PetWeapon_CancelSkill();

        if( m_OnCastMagic == false ) { return; }

        m_OnCastMagic = false;
        // Cancelling restores normal MP mode, so a caller that switches to no-MP mode must set
        // m_bMPReady after calling this.
        m_bMPReady = true;
        m_OnUseSkillType = ENUM_SkillType.Null;

        m_MagicSys.CancelCastMagic( ClientMagicSystem.MainPlayerGameObjID );
    }

    /// <summary>
    /// Per-frame update for a held cast that handles only continuous skills. When MP crosses
    /// m_NowMPCost it swaps between the normal and no-MP templates, cancelling and starting a fresh
    /// weapon cast without the cooldown check.
    /// </summary>
    public static void PlayerUpdateCastMagic( Vector3 Target )
    {
        if ( m_OnCastMagic == false){ return; }

        //檢查目前施放的技能是否是可連續施放的
        if ( IsContinueMagic(m_OnUseSkillType) == false){ return; }

        // Looks up the role through ClientMagicSys, not through the GameObjMgr used by
        // PlayerCastMagic.
        C_GameObjData pRole = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(ClientMagicSystem.MainPlayerGameObjID);
        if ( pRole == null )
        {
            Debug.Log("MagicCommand_ClientUT.UpdateCastMagic 無法玩家的角色資訊C_RoleDataEx GameObjID[" + ClientMagicSystem.MainPlayerGameObjID + "]");
            return;
        }

        //檢查MP是否符合施術條件,使用法師技能使MP低於限定值,改變施放後不需進冷卻, 使用常規技能造成MP足夠則停施該技刷新

		S_WeaponSkill_Tmp pWeaponSkillTmp = null;
        S_HeroData pHeroData = null;
        // True means the normal skill is in use. For example, with m_NowMPCost 10 and MP dropping
        // to 8, the cast restarts and GetHeroWeaponSkill picks the no-MP template.
        if (m_bMPReady == true)
        {
            if ( PlayerMPReady(pRole, m_NowMPCost) == false)
            {
                PlayerCancelCastMagic();

                pHeroData = Project1App.RoleSys().GetNowHeroData();
        	    if( pHeroData == null )
        	    {
        	        return;
        	    }

                pWeaponSkillTmp = pHeroData.GetWeaponSkill_NoMP_Tmp();
                // Set after PlayerCancelCastMagic, because that call resets it to true.
                m_bMPReady = false;

                PlayerCastMagic(Target, ENUM_PlayerCastType.WeaponSkill, false, 0);
                return;
            }
        }
        else
        {
            // In no-MP mode, the normal skill is cast again once MP reaches m_NowMPCost.
            if (PlayerMPReady(pRole, m_NowMPCost) == true)
            {
                PlayerCancelCastMagic();

                pHeroData = Project1App.RoleSys().GetNowHeroData();
                if (pHeroData == null)
                {
                    return;
                }

                pWeaponSkillTmp = pHeroData.GetWeaponSkillTmp(false, true);
                m_bMPReady = true;

                PlayerCastMagic(Target, ENUM_PlayerCastType.WeaponSkill, false, 0);
                return;
            }
        }

        //---- Cast

        if( pWeaponSkillTmp != null && pHeroData != null)
        {
            float Dmg = pHeroData.sRoleAttr.sFinial.fAttack;

            m_pMagicParam.bFirst = true;
			m_pMagicParam.GameObjID = ClientMagicSystem.MainPlayerGameObjID;
            m_pMagicParam.pWeaponSkillTmp = pWeaponSkillTmp;
			m_pMagicParam.AddDmg = Dmg;
			m_pMagicParam.AttackerPos = Vector3.zero;
			m_pMagicParam.TargetPos = Target;
			m_pMagicParam.IgnoreMagicObjID = -1;
    
			m_MagicSys.CastMagic_ByWeaponSkillTmp( m_pMagicParam );

            //玩家寵物用的武器
            Project1App.instance.PetWeaponSys.PetWeapon_CastSkill();
        }

    }

    public static bool IsNowContinueMagic()
    {
        return IsContinueMagic(m_OnUseSkillType);
    }

    /// <summary>
    /// Only the Laser type counts as continuous.
    /// </summary>
    public static bool IsContinueMagic(ENUM_SkillType emType)
    {
        if (emType == ENUM_SkillType.Laser) { return true; }

        return false;
    }

    /// <summary>
    /// Example: a 0.5 s cooldown with 0.3 s elapsed returns false, and with 0.5 s elapsed returns
    /// true.
    /// </summary>
    public static bool CheckCoolDown()
    {
           if (m_CoolDownTimer < m_OnUseSkillCoolDown) { return false; }

        return true;
    }

    private static void ResetCoolDown()
    {
        m_CoolDownTimer = 0.0f;
    }

    /// <summary>
    /// A cost equal to the current MP passes, so cost 10 with 10 MP returns true; a null role
    /// returns false.
    /// </summary>
    public static bool PlayerMPReady(C_GameObjData pRole,int MP_Cost)
    {
        if ( pRole == null )
        {
            return false;
        }

        int RoleMP = pRole.GetMP();
        if (MP_Cost > RoleMP)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Lets the pet check whether the main player can afford the last recorded normal skill cost;
    /// returns false when the role is not found.
    /// </summary>
    public static bool IsPlayerMPReady_ForPetCastQuery()
    {
        //確認玩家角色MP

        C_GameObjData pRole = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(ClientMagicSystem.MainPlayerGameObjID);
        if (pRole == null)
        {
            return false;
        }

        int RoleMP = pRole.GetMP();
        if (m_NowMPCost > RoleMP) { return false; }

        return true;
    }

    #region 變數

    /// <summary>
    /// Seconds since the last cast start; it is reset only in PlayerCastMagic.
    /// </summary>
    private static float m_CoolDownTimer = 0.0f;
    private static float m_UpdateCastTimer = 0.0f;

    /// <summary>
    /// True while the normal skill is in use, false while the no-MP variant is.
    /// </summary>
    private static bool		m_bMPReady = true;
    private static int      m_NowMPCost = 0;        //對應技能目前消耗的MP
    /// <summary>
    /// Set when a player cast starts and cleared on cancel; PlayerUpdateCastMagic does nothing
    /// while it is false.
    /// </summary>
    private static bool     m_OnCastMagic = false;
    private static ENUM_SkillType m_OnUseSkillType = ENUM_SkillType.Null;
    private static float    m_OnUseSkillCoolDown = 0.0f;
	
	/// <summary>
	/// Single parameter object reused by every cast path in this class.
	/// </summary>
	private static CastMagicParam	m_pMagicParam = new CastMagicParam();
	#endregion
}
