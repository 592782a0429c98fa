/*
 * Owns one role manager, magic system, AI system and buff system and wires them together through
 * static setters, so the static helpers in C_BuffSys, C_MagicEffect and the skill classes act on
 * these instances. A role is keyed by its GameObjID in all of them: CreateRole adds role data, a
 * magic object and an AI object, and the delete and reset methods take them down again. Wrappers
 * keep the copies in step, such as mirroring HP into the AI object or AI moves into the magic
 * object. Update does nothing until InitClientMagicSystem and SetEnable(true) have both run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 客戶端的法術系統: 把角色資料(C_GameObjMgr)、法術(C_MagicSys)、AI(C_AISys)與Buff(C_BuffSys)接在一起,
/// 並以角色的GameObjID對外提供操作。
/// </summary>
public class ClientMagicSystem
{
	// 主玩家的GameObjID, 由伺服器(JsonSlot_Moving)設定; 單元測試時使用此預留值
	public static int MainPlayerGameObjID = 1;

	// 客戶端只有一個副本, 所有物件都在同一個DungeonID
	const int DUNGEON_ID = 0;

	C_GameObjMgr	m_GameObjMgr;
	C_MagicSys		m_MagicSys;
	C_AISys			m_AISys;
	C_BuffSys		m_BuffSys;

	bool m_bEnable = false;
	bool m_bEnableAI = true;

	/// <summary>
	/// 建立(或重建)所有子系統, 之前的角色、法術與AI物件都會被丟棄
	/// </summary>
	public void InitClientMagicSystem()
	{
		// The subsystems are created before the setters below run, since each setter is handed
		// these new objects; a second call repoints all of them.
		m_GameObjMgr = new C_GameObjMgr();
		m_GameObjMgr.InitGameObjMgr();

		m_MagicSys = new C_MagicSys();
		m_MagicSys.Initialize();
		m_MagicSys.SetEventHandler(new C_MagicSysEventHandler());

		m_AISys = new C_AISys();
		m_AISys.SetEventHandler(new C_AISysEventHandler());
		C_AIObj.SetAISys(m_AISys);

		m_BuffSys = new C_BuffSys();
		C_MagicObj.SetBuffSys(m_BuffSys);

		C_BuffSys.SetGameObjMgr(m_GameObjMgr);
		C_BuffSys.SetClientMagicSystem(this);
		C_BuffSys.SetMagicSys(m_MagicSys);
		C_BuffSys.SetAISys(m_AISys);
		C_MagicEffect.SetMagicSys(m_MagicSys);
		C_MagicEffect.SetGameObjMgr(m_GameObjMgr);
		C_MagicNpcSkill.SetMagicSys(m_MagicSys);
		C_MagicNpcSkill.SetGameObjMgr(m_GameObjMgr);
		C_MagicRoleSkill.SetMagicSys(m_MagicSys);
		C_MagicRoleSkill.SetGameObjMgr(m_GameObjMgr);
	}

	public void Update()
	{
		// Does nothing before InitClientMagicSystem or while disabled.
		if (!m_bEnable || m_MagicSys == null)
		{
			return;
		}

		// Milliseconds, truncated: a 0.0167 s frame gives 16.
		int ElapsedTime = (int)(Time.deltaTime * 1000);
		m_MagicSys.Update(ElapsedTime);
		// AI can be paused with SetEnableAI while magic, buffs and role data keep ticking.
		if (m_bEnableAI)
		{
			m_AISys.Update(ElapsedTime);
		}
		m_BuffSys.Update(ElapsedTime);
		m_GameObjMgr.Update();
	}

	public bool GetEnable() { return m_bEnable; }
	public void SetEnable(bool bEnable) { m_bEnable = bEnable; }
	public void SetEnableAI(bool bEnable) { m_bEnableAI = bEnable; }

	/// <summary>
	/// 副本結束: 停止更新並移除所有法術與AI物件
	/// </summary>
	public void SetDisableForDungeonFinish()
	{
		m_bEnable = false;
		// Role data and buffs are left in place; only magic and AI objects go.
		m_MagicSys.RemoveAllMagicObj();
		m_AISys.RemoveAllAIObj();
	}

	/// <summary>
	/// 寵物競技一場結束: 清除所有角色、法術與AI物件, 以便建立下一場
	/// </summary>
	public void ResetForPetPVPStageFinish()
	{
		// Buffs are cancelled while the roles are still listed, before role data is deleted last.
		foreach (C_GameObjData pRole in m_GameObjMgr.GetAllRoleEx())
		{
			C_BuffSys.CancelAllBuff(pRole.GetGameObjID());
		}
		m_MagicSys.RemoveAllMagicObj();
		m_AISys.RemoveAllAIObj();
		m_GameObjMgr.DelAllRoleData();
	}

	//---------------- 角色資料 ----------------
	public C_GameObjData GetRoleExByGameObjID(int GameObjID)
	{
		// Only this getter tolerates a call before InitClientMagicSystem; the other wrappers use
		// the subsystems directly.
		if (m_GameObjMgr == null) return null;
		return m_GameObjMgr.GetRoleExByGameObjID(GameObjID);
	}

	public void UpdateRoleData_Attr(int GameObjID, S_RoleAttr NewRoleAttr) { m_GameObjMgr.UpdateRoleData_Attr(GameObjID, NewRoleAttr); }
	public void UpdateRoleData_Lv(int GameObjID, int Lv) { m_GameObjMgr.UpdateRoleData_Lv(GameObjID, Lv); }
	public void UpdateRoleData_MP(int GameObjID, int MP) { m_GameObjMgr.UpdateRoleData_MP(GameObjID, MP); }

	public void UpdateRoleData_HP(int GameObjID, int HP)
	{
		m_GameObjMgr.UpdateRoleData_HP(GameObjID, HP);
		// The AI object keeps its own HP, so every HP change is copied to it.
		m_AISys.UpdateAIObjectHP_ForRoleData(GameObjID, HP);
	}

	public void UpdateRoleData_AddHP(int GameObjID, int HP)
	{
		C_GameObjData pRole = GetRoleExByGameObjID(GameObjID);
		if (pRole == null) return;
		pRole.AddHP(HP);
		// The AI gets the role's HP after AddHP, not the amount added.
		m_AISys.UpdateAIObjectHP_ForRoleData(GameObjID, pRole.GetHP());
	}

	public void UpdateRoleData_AddMP(int GameObjID, int MP)
	{
		C_GameObjData pRole = GetRoleExByGameObjID(GameObjID);
		if (pRole == null) return;
		// MP is not mirrored into the AI object.
		pRole.AddMP(MP);
	}

	/// <summary>
	/// 角色復活: HP、MP回滿並重新啟用其法術與AI
	/// </summary>
	public void SetRoleData_Revive(int GameObjID)
	{
		C_GameObjData pRole = GetRoleExByGameObjID(GameObjID);
		if (pRole == null) return;
		// Goes through UpdateRoleData_HP so the AI's HP copy is refilled too; MP is set directly.
		UpdateRoleData_HP(GameObjID, pRole.GetRoleAttr_IntValue(ENUM_RoleAttr.MaxHP));
		pRole.SetMP(pRole.GetRoleAttr_IntValue(ENUM_RoleAttr.MaxMP));
		SetGameObjEnable(GameObjID, true);
		m_GameObjMgr.PlayerReviveSuccess();
	}

	/// <summary>
	/// 玩家自己移動時, 同步角色的法術與AI物件位置
	/// </summary>
	public void UpdatePosition_ForRoleData(int GameObjID, Vector3 Pos, Vector3 Dir)
	{
		m_MagicSys.UpdateMagicObjPosAndDir_ForRoleData(GameObjID, Pos, Dir);
		m_AISys.UpdateAIObjPosition_ForRoleData(GameObjID, Pos, Dir);
	}

	public void SetGameObjEnable(int GameObjID, bool bEnable)
	{
		m_MagicSys.SetMagicObjEnable_ForRoleData(GameObjID, bEnable);
		m_AISys.SetAIObjEnable_ForRoleData(GameObjID, bEnable);
	}

	//---------------- Buff ----------------
	public void AddBuffToRole(int GameObjID, int BuffID)
	{
		// The role is both caster and target.
		C_BuffSys.CastBuff(GameObjID, GameObjID, BuffID, -1);
	}

	public void AddBuffToRole(int GameObjID, List<int> BuffIDs)
	{
		foreach (int BuffID in BuffIDs)
		{
			AddBuffToRole(GameObjID, BuffID);
		}
	}

	public void CancelBuff(int GameObjID, int BuffID) { C_BuffSys.CancelBuff(GameObjID, BuffID); }
	public void CancelAllBuff(int GameObjID) { C_BuffSys.CancelAllBuff(GameObjID); }

	public void DeleteMagicObj_ForBuffShell(int MagicObjID)
	{
		// Negative IDs are ignored.
		if (MagicObjID < 0) return;
		m_MagicSys.DeleteMagicObj_ForCast(MagicObjID);
	}

	/// <summary>
	/// 單元測試: 以主玩家承受Dmg點法術傷害, 印出Buff的反應結果
	/// </summary>
	public void UT_CheckBuffRespone_forMagicDmg(int Dmg)
	{
		C_GameObjData pRole = GetRoleExByGameObjID(MainPlayerGameObjID);
		if (pRole == null) return;
		// DmgAfter starts at the raw damage and the rest at 0, so a printed value equal to its
		// start was not changed by CheckBuffRespone_forMagicDmg.
		int DmgAfter = Dmg, DmgReflex = 0, DmgTaken = 0, MPShell = 0, TransfHP = 0, TransfMP = 0;
		C_BuffSys.CheckBuffRespone_forMagicDmg(pRole, Dmg, ref DmgAfter, ref DmgReflex, ref DmgTaken, ref MPShell, ref TransfHP, ref TransfMP);
		Debug.Log("UT_CheckBuffRespone_forMagicDmg Dmg[" + Dmg + "] After[" + DmgAfter + "] Reflex[" + DmgReflex + "] Taken[" + DmgTaken
			+ "] MPShell[" + MPShell + "] TransfHP[" + TransfHP + "] TransfMP[" + TransfMP + "]");
	}

	//---------------- 法術物件 ----------------
	public C_MagicObj GetMagicObj(int MagicObjID) { return m_MagicSys.GetMagicObj(MagicObjID); }
	public C_MagicObj_Role GetMagicObj_ForRoleData(int GameObjID) { return m_MagicSys.GetMagicObj_ForRoleData(GameObjID); }
	public List<C_MagicObj_Role> GetAllMagicObj_Role() { return m_MagicSys.GetAllMagicObj_Role(); }

	public void UpdateMagicObjPos_ForMagicEffectSys(int MagicObjID, Vector3 Pos)
	{
		C_MagicObj pObj = m_MagicSys.GetMagicObj(MagicObjID);
		if (pObj == null) return;
		pObj.SetPosition(Pos);
	}

	/// <summary>
	/// 刪除角色的法術與AI物件, 以及角色資料
	/// </summary>
	public void DelMagicObj_ForRoleData(int GameObjID)
	{
		// Buffs go first and role data last, so the role is still known while its buffs, magic
		// object and AI object are removed.
		C_BuffSys.CancelAllBuff(GameObjID);
		m_MagicSys.DeleteMagicObj_ForRoleData(GameObjID);
		m_AISys.DeleteAIObj(GameObjID);
		m_GameObjMgr.DelRoleData(GameObjID);
	}

	public void CreateMagicObj_ForMainPlayRoleData(Vector3 Pos)
	{
		int GameObjID = Project1App.RoleSys().GetPlayerGameObjID();
		S_HeroData HeroData = Project1App.RoleSys().GetNowHeroData();
		if (HeroData == null)
		{
			Debug.LogWarning("CreateMagicObj_ForMainPlayRoleData:無法取得主玩家的英雄資料");
			return;
		}
		// The main player is on team 0 and the PVP target hero below on team 1, so they are
		// opponents.
		CreateRole(GameObjID, 0, ENUM_ObjectType.Player, ENUM_AIObjType.Player, HeroData.iHeroID, HeroData.iLevel, HeroData.sRoleAttr, 0, false, Pos);
	}

	public void CreateMagicObj_ForPVPTargetHero(S_HeroData pHeroData, Vector3 Pos)
	{
		CreateRole(pHeroData.iPVPGameObjID, 1, ENUM_ObjectType.PVPTargetHero, ENUM_AIObjType.PVPTargetHero, pHeroData.iHeroID, pHeroData.iLevel, pHeroData.sRoleAttr, 0, false, Pos);
	}

	public void CreateMagicObj_ForMob(int GameObjID, int TeamID, int MobDBFID, Vector3 Pos, bool bBoss)
	{
		S_Mob_Tmp pMobTmp = GameDataDB.MobDB.GetData(MobDBFID);
		if (pMobTmp == null)
		{
			Debug.LogWarning("CreateMagicObj_ForMob:無法取得Mob[" + MobDBFID + "]的樣版");
			return;
		}
		S_RoleAttr Attr = new S_RoleAttr();
		C_RoleValueCal.CalAttr_Mob(MobDBFID, null, ref Attr);
		// Mobs take AI type, level and collision size from the template; heroes and pets use
		// collision size 0.
		CreateRole(GameObjID, TeamID, ENUM_ObjectType.Mob, pMobTmp.emAIType, MobDBFID, pMobTmp.iLevel, Attr, pMobTmp.iCollisionSize, bBoss, Pos);
	}

	public void CreateMagicObj_ForPetWeapon(int GameObjID, int TeamID, S_PetData PetData, Vector3 Pos)
	{
		CreatePet(GameObjID, TeamID, ENUM_ObjectType.Pet, ENUM_AIObjType.Pet, PetData.iPetID, PetData, Pos);
	}

	public void CreateMagicObj_ForPetPVP(int GameObjID, int TeamID, S_PetData PetData, Vector3 Pos)
	{
		// Unlike CreateMagicObj_ForPetWeapon, the AI parameter here is the pet's iPos, not iPetID;
		// PVP target pets share the PetPVP AI type.
		CreatePet(GameObjID, TeamID, ENUM_ObjectType.PetPVP, ENUM_AIObjType.PetPVP, PetData.iPos, PetData, Pos);
	}

	public void CreateMagicObj_ForPVPTargetPet(int GameObjID, int TeamID, S_PetData PetData, Vector3 Pos)
	{
		CreatePet(GameObjID, TeamID, ENUM_ObjectType.PVPTargetPet, ENUM_AIObjType.PetPVP, PetData.iPos, PetData, Pos);
	}

	void CreatePet(int GameObjID, int TeamID, ENUM_ObjectType emObjType, ENUM_AIObjType emAIType, int AIParamID, S_PetData PetData, Vector3 Pos)
	{
		S_RoleAttr Attr = new S_RoleAttr();
		C_RoleValueCal.CalAttr_PetWeapon(PetData, null, ref Attr);
		CreateRole(GameObjID, TeamID, emObjType, emAIType, AIParamID, PetData.iExpLv, Attr, 0, false, Pos);
	}

	/// <summary>
	/// 建立一個角色: 角色資料(HP、MP為最大值)、角色法術物件與AI物件, TeamID相同的角色互為同伴
	/// </summary>
	void CreateRole(int GameObjID, int TeamID, ENUM_ObjectType emObjType, ENUM_AIObjType emAIType, int ParamID, int Lv, S_RoleAttr Attr, float CollisionSize, bool bBoss, Vector3 Pos)
	{
		CM_CreateParam Param = new CM_CreateParam();
		Param.emGameObjType = emObjType;
		Param.iParamID = ParamID;
		// Float maxima are truncated, e.g. 250.7 becomes 250; the AI object starts with that same
		// max HP.
		Param.iMaxHP = (int)Attr.sFinial.fMaxHP;
		Param.iMaxMP = (int)Attr.sFinial.fMaxMP;
		Param.iLv = Lv;
		Param.fCollisionSize = CollisionSize;
		Param.bBoss = bBoss;
		Param.sRoleAttr = Attr;
		// Role data is added before the magic and AI objects are created under the same GameObjID.
		m_GameObjMgr.AddRoleData_ByCreateParam(GameObjID, Param);

		m_MagicSys.CreateMagicObj_ForRoleData(GameObjID, DUNGEON_ID, TeamID, Pos.x, Pos.y, Pos.z, CollisionSize);
		m_AISys.CreateAIObj(GameObjID, emAIType, ParamID, DUNGEON_ID, TeamID, Pos.x, Pos.y, Pos.z, Param.iMaxHP);
		// AI物件以角色的移動速度行動
		m_AISys.UpdateAIObjectSpeed_ForRoleData(GameObjID, Attr.sFinial.fMoveSpeed);
	}

	//---------------- AI ----------------
	public C_AIObj GetAIObj(int AIObjID) { return m_AISys.GetAIObj(AIObjID); }
	public C_AIObj GetAIObjByGameObjID(int GameObjID) { return m_AISys.GetAIObjByGameObjID(GameObjID); }

	/// <summary>
	/// AI移動了角色: 同步到角色的法術物件
	/// </summary>
	public void UpdateAIObj_Position(int AIObjID, Vector3 Pos, Vector3 Dir)
	{
		C_AIObj pObj = m_AISys.GetAIObj(AIObjID);
		if (pObj == null) return;
		// AI objects have their own IDs; the GameObjID is looked up so the matching magic object
		// moves too.
		m_MagicSys.UpdateMagicObjPosAndDir_ForRoleData(pObj.GetGameObjID(), Pos, Dir);
	}

	public void SetAIObjUnderAttack(int GameObjID, int AttackerGameObjID)
	{
		C_AIObj pObj = m_AISys.GetAIObjByGameObjID(GameObjID);
		C_AIObj pAttacker = m_AISys.GetAIObjByGameObjID(AttackerGameObjID);
		if (pObj == null || pAttacker == null) return;
		// Both roles need an AI object; the target is told the attacker's AI ID, not its
		// GameObjID.
		pObj.SetUnderAttack(pAttacker.GetAIObjID());
	}

	public void SetAIObjDeath(int GameObjID)
	{
		C_AIObj pObj = m_AISys.GetAIObjByGameObjID(GameObjID);
		if (pObj == null) return;
		pObj.SetAIObjDeath();
	}

	public void SetAIObjDirection(int GameObjID, Vector3 Dir)
	{
		C_AIObj pObj = m_AISys.GetAIObjByGameObjID(GameObjID);
		if (pObj == null) return;
		pObj.SetDirection(Dir);
	}

	public void SetAIObjEffectForce(int AIObjID, Vector3 EffectForce)
	{
		// Takes an AI object ID, unlike the neighbouring setters that take a GameObjID.
		C_AIObj pObj = m_AISys.GetAIObj(AIObjID);
		if (pObj == null) return;
		pObj.SetAIObjEffectForce(EffectForce);
	}
}
