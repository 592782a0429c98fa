/*
 * Abstract base for every unit in the magic system. It holds the unit's identity (its own ID, its
 * creator, dungeon and group), its state flags, a moving object that carries position, direction
 * and speed, and the creation parameters that tie it to a weapon-skill template. Subclasses
 * implement Initial, Update, AfterUpdate and DoMagicRule, while the base supplies the attack,
 * assist and enemy-bullet predicates plus the filters that rebuild cached target lists from a
 * candidate list. The event handler, magic system and buff system are static and shared by all
 * instances, and the sync methods dereference the magic system, so SetMagicSys must run first. The
 * Get...Effect methods append results to a caller-owned list, choosing chained casts from the
 * skill template and, on hit, a possible knockback.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


//魔法系統單位物件 , 這個函數是拿來流程處理的使用
public abstract class C_MagicObj  {
	/// <summary>
	/// Shared by all instances and assigned only through the static setters below; creator and
	/// target lookups go through m_pMagicSys.
	/// </summary>
	protected static I_MagicSysEventHandler m_pEventHandler;
	protected static C_MagicSys m_pMagicSys;
	protected static C_BuffSys m_pBuffSys;
	protected ENUM_MagicObjType m_emType;       //物件類型
	protected int m_MagicObjID;             //物件ID
	protected int m_CreatorMagicObjID;      //製造者
	protected int m_DungeonID;              //場景ID
	protected int m_GroupID;                //組別
	/// <summary>
	/// Once true, the unit fails every CheckCanAttack, CheckCanAssist and CheckEmenyBullet test, so
	/// no filter picks it up.
	/// </summary>
	protected bool m_bCanDelete;
	/// <summary>
	/// Reset does not clear this, so it keeps its value across a Reset.
	/// </summary>
	protected int m_LastAttackMagicObjID;           //最後攻擊你的人
	/// <summary>
	/// Append-only through SetAttackTarge: duplicates are kept and Reset does not clear it. The
	/// Finish cast reads its count.
	/// </summary>
	protected List<int> m_AttackTarget = new List<int>();   //攻擊過的對象
	/// <summary>
	/// Owned instance; SetCreatorAttr copies fields into it instead of replacing the reference.
	/// </summary>
	protected S_MagicObj_CreatorAttr m_CreatorAttr = new S_MagicObj_CreatorAttr();   //建立魔法物件的角色屬性
	protected bool m_bEnable = true;            //有效性
	protected bool m_bAttackable = true;        //攻擊性
	protected bool m_bCanHitBack = true;        //是否可抗擊退
	protected bool m_bCanStun = true;           //是否可抗暈眩
	protected bool m_bCanFear = true;           //是否可抗衝鋒
	/// <summary>
	/// Reset sets this to false; AddMagicEffect_CastMagic reads it for the Finish case.
	/// </summary>
	protected bool m_bHitTarget = false;                 //是否命中
	/// <summary>
	/// -1 means no database row, so the effect builders fall back to m_pWeaponSkillTmp.
	/// </summary>
	protected int m_MagicDBFID;
	protected S_WeaponSkill_Tmp m_pWeaponSkillTmp;
	protected S_MagicObjCreateParam m_pCreateParam;
	protected C_MovingObj m_MovingObj = new C_MovingObj();
	protected double m_CollisionRadius;                                  //碰撞半徑
	/// <summary>
	/// These three caches are cleared and refilled by the Filter_ helpers; they are only valid
	/// right after the matching filter has run.
	/// </summary>
	protected List<C_MagicObj> m_CanAttakMagicObj = new List<C_MagicObj>();
    protected List<C_MagicObj> m_CanAssistMagicObj = new List<C_MagicObj>();
    protected List<C_MagicObj> m_EmenyBulletMagicObj = new List<C_MagicObj>();
	/// <summary>
	/// The create param starts null, and Reset puts IDs at -1 and flags at their defaults.
	/// </summary>
	public C_MagicObj() {
		m_pCreateParam = null;
		Reset();
	}
	public abstract bool Initial(C_MagicObj pCaster,float Target_X,float Target_Z,S_MagicObjCreateParam CreateParam);
	public abstract void Update(int time_elapsed);
	public abstract void AfterUpdate();
	public abstract void DoMagicRule(List<C_MagicObj> pMagicObjs);
	public abstract void DoClearEmenyBullet(List<C_MagicObj> pMagicObjs);
	public abstract bool CheckCollision(C_MagicObj pTarget);
	/// <summary>
	/// Default effect hooks map each event to a cast-next type: cast maps to Shut, delete to
	/// Finish, hit to Hit, and kill to Kill.
	/// </summary>
	public virtual void GetMagicCastEffect(List<S_MagicSys_Effect> MagicEffect) {
		AddMagicEffect_CastMagic(MagicEffect , ENUM_CastNextType.Shut);
	}
	public virtual void GetMagicDeleteEffect(List<S_MagicSys_Effect> MagicEffect) {
		AddMagicEffect_CastMagic(MagicEffect , ENUM_CastNextType.Finish);
	}
	/// <summary>
	/// The CastMagic entry is appended before any HitBack entry, so consumers see them in that
	/// order.
	/// </summary>
	public virtual void GetMagicHitEffect(List<S_MagicSys_Effect> MagicEffect) {
		AddMagicEffect_CastMagic(MagicEffect , ENUM_CastNextType.Hit);
		AddMagicEffect_HitBack(MagicEffect);
	}
	public virtual void GetMagicKillEffect(List<S_MagicSys_Effect> MagicEffect) {
		AddMagicEffect_CastMagic(MagicEffect , ENUM_CastNextType.Kill);
	}

	public static void SetEventHandler(I_MagicSysEventHandler Handler) {
		m_pEventHandler = Handler;
	}
	public static void SetMagicSys(C_MagicSys pMagicSys) {
		m_pMagicSys = pMagicSys;
	}
	public static void SetBuffSys(C_BuffSys pBuffSys) {
		m_pBuffSys = pBuffSys;
	}
	/// <summary>
	/// Resets only identity, type and flags. Target lists, the last attacker, create param, creator
	/// attributes, collision radius and movement state are left untouched.
	/// </summary>
	public void Reset() {
		m_emType = ENUM_MagicObjType.Null;
		m_MagicObjID = -1;
		m_CreatorMagicObjID = -1;
		m_MagicDBFID = -1;
		m_DungeonID = -1;
		m_GroupID = -1;
		m_bCanDelete = false;
		m_bEnable = true;
		m_bAttackable = true;
		m_bCanHitBack = true;
		m_bCanStun = true;
		m_bCanFear = true;
		m_bHitTarget = false;
	}
	//向建造物件的立方物件進行位置同步
	public void SynPositionWithCaster() {
		// If the creator is no longer registered, the position stays as it is and nothing signals
		// the miss.
		C_MagicObj pCreator = m_pMagicSys.GetMagicObj(m_CreatorMagicObjID);
		if (pCreator == null) {
			return;
		}
		Vector3 CreatorPosition = pCreator.GetPosition();
		Vector3 Position = GetPosition();
		// Writes only when the positions differ, leaving the moving object alone when already
		// aligned.
		if (CreatorPosition != Position) {
			SetPosition(CreatorPosition);
		}
	}
	//向建造物件的立方物件進行方向同步
	public void SynDirectionWithCaster() {
		C_MagicObj pCreator = m_pMagicSys.GetMagicObj(m_CreatorMagicObjID);
		if (pCreator == null) {
			return;
		}
		Vector3 CreatorDirection = pCreator.GetDirection();
		Vector3 Direction = GetDirection();
		if (CreatorDirection != Direction) {
			SetDirection(CreatorDirection);
		}
	}
	/// <summary>
	/// Unlike the creator sync methods, this one reports the lookup result: false when no object
	/// has that ID, true otherwise, even if nothing moved.
	/// </summary>
	public bool SynPositionWithMagicObjID(int MagicObjID) {
		C_MagicObj pTarget = m_pMagicSys.GetMagicObj(MagicObjID);
		if (pTarget == null) {
			return false;
		}
		Vector3 pTargetPos = pTarget.GetPosition();
		Vector3 Position = GetPosition();
		if (pTargetPos != Position) {
			SetPosition(pTargetPos);
		}
		return true;
	}
	//---------------------get/set 開始---------------------
	public void SetMagicObjID(int ID) {
		m_MagicObjID = ID;
	}
	public int GetMagicObjID() {
		return m_MagicObjID;
	}
	public int GetMagicDBFID() {
		return m_MagicDBFID;
	}
	public int GetCreatorMagicObjID() {
		return m_CreatorMagicObjID;
	}
	//設定建立單位的屬性
	public void SetCreatorAttr(S_MagicObj_CreatorAttr CreaorAttr) {
		// Copies three fields so that later changes to the caller's struct or object do not reach
		// this unit through the reference.
		m_CreatorAttr.GameObjID = CreaorAttr.GameObjID;
		m_CreatorAttr.Lv = CreaorAttr.Lv;
		m_CreatorAttr.sRoleAttrFinial = CreaorAttr.sRoleAttrFinial;
	}
	public S_MagicObj_CreatorAttr GetCreatorAttr() {
		return m_CreatorAttr;
	}
	//---------------------get/set 結束---------------------
	public void GetGraphic(S_MagicObjGraphic Graphic) {
		Graphic.emType = m_emType;
		Graphic.MagicObjID = m_MagicObjID;
		Graphic.CreatorMagicObjID = m_CreatorMagicObjID;
		// 1 only when a create param exists and is flagged first cast, otherwise 0.
		Graphic.FirstCast = (m_pCreateParam != null && m_pCreateParam.bFirstCast) ? 1 : 0;
		Graphic.DBFID = m_MagicDBFID;
		Graphic.CollisionRadius = (float)m_CollisionRadius;
		Graphic.Position = m_MovingObj.GetPosition();
		Graphic.Direction = m_MovingObj.GetDirection();
		Graphic.Speed = m_MovingObj.GetSpeed();
		// Without a create param, EffectID keeps whatever value the caller's Graphic already had.
		if (m_pCreateParam != null) {
			Graphic.EffectID = m_pCreateParam.EffectID;
		}
	}

	public override string ToString() {
		// Multi-line dump with one "\n"-prefixed label per field.
		StringBuilder MyString = new StringBuilder("MagicObjID:" + m_MagicObjID);
		MyString.Append("\n CreatorMagicObjID:" + m_CreatorMagicObjID);
		MyString.Append("\n FirstCast:" + m_pCreateParam.bFirstCast);
		MyString.Append("\n DBFID:" + m_MagicDBFID);
		MyString.Append("\n GroupID:" + m_GroupID);
		MyString.Append("\n CollisionRadius:" + m_CollisionRadius);
		MyString.Append("\n Position:" + m_MovingObj.GetPosition().ToString());
		MyString.Append("\n Direction:" + m_MovingObj.GetDirection().ToString());
		MyString.Append("\n Speed:" + m_MovingObj.GetSpeed().ToString());
		return MyString.ToString();
	}
	//---------------------get/set 開始---------------------
	public ENUM_MagicObjType GetMagicObjType() {
		return m_emType;
	}
	public int GetDungeonID() {
		return m_DungeonID;
	}
	public void SetDungeonID(int Value) {
		m_DungeonID = Value;
	}
	public int GetGroupID() {
		return m_GroupID;
	}
	public void SetGroupID(int Value) {
		m_GroupID = Value;
	}
	public bool GetCanDelete() {
		return m_bCanDelete;
	}
	public virtual void SetCanDelete(bool Value) {
		m_bCanDelete = Value;
	}
	//設定單位的移動座標值
	public void SetPosition(Vector3 Value)  {
		m_MovingObj.SetPosition(Value);
	}
	public Vector3 GetPosition()    {
		return m_MovingObj.GetPosition();
	}
	//設定單位的移動方向值
	public void SetDirection(Vector3 Value) {
		m_MovingObj.SetDirection(Value);
	}
	public Vector3 GetDirection()   {
		return m_MovingObj.GetDirection();
	}
	public void SetSpeed(float Value)       {
		m_MovingObj.SetSpeed(Value);
	}
	public double GetSpeed()    {
		return m_MovingObj.GetSpeed();
	}
	public Vector3 GetVelocity()    {
		return m_MovingObj.GetVelocity();
	}
	public void SetLastAttacker(int MagicObjID) {
		m_LastAttackMagicObjID = MagicObjID;
	}
	public int GetLastAttacker() {
		return m_LastAttackMagicObjID;
	}
	public void SetAttackTarge(int MagicObjID) {
		// No duplicate check, so hitting the same ID twice stores it twice; InAttackTarget still
		// just answers yes.
		m_AttackTarget.Add(MagicObjID);
	}
	public bool InAttackTarget(int MagicObjID) {
		// Linear scan, so cost grows with every recorded hit.
		foreach (int iValue in m_AttackTarget) {
			if (iValue == MagicObjID) {
				return true;
			}
		}
		return false;
	}
	public S_MagicObjCreateParam GetCreateParam() {
		return m_pCreateParam;
	}
	public void SetCreateParam(S_MagicObjCreateParam pCreateParam) {
		m_pCreateParam = pCreateParam;
		// Also caches the DBF ID and the inline template, which decides which source the effect
		// builders use later.
		m_MagicDBFID = m_pCreateParam.MagicDBFID;
		m_pWeaponSkillTmp = m_pCreateParam.pWeaponSkillTmp;
	}
	//設定/取得 碰撞半徑
	public double GetCollisionRadius()  {
		return m_CollisionRadius;
	}
	public void SetCollisionRadius(double Value)    {
		m_CollisionRadius = Value;
	}
	/// <summary>
	/// The target must be enabled, attackable, in the same dungeon, a Role, not pending deletion,
	/// and in a different group. Example: same dungeon, groups 1 and 2, gives true; both in group 1
	/// gives false. Two freshly Reset units both have group -1, so they cannot attack each other.
	/// </summary>
	public bool CheckCanAttack(C_MagicObj pTarget) {
		if (pTarget == null) {
			return false;
		}
		if (pTarget.m_bEnable == false) {
			return false;
		}
		if (pTarget.m_bAttackable == false) {
			return false;
		}
		if (this.m_DungeonID != pTarget.m_DungeonID) {
			return false;
		}
		if (pTarget.m_emType != ENUM_MagicObjType.Role) {
			return false;
		}
		if (pTarget.m_bCanDelete) {
			return false;
		}
		if (this.m_GroupID == pTarget.m_GroupID) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Same tests as CheckCanAttack, except it ignores m_bAttackable and requires the same group.
	/// The caller itself passes when it is a Role in the candidate list.
	/// </summary>
	public bool CheckCanAssist(C_MagicObj pTarget) {
		if (pTarget == null) {
			return false;
		}
		if (pTarget.m_bEnable == false) {
			return false;
		}
		if (this.m_DungeonID != pTarget.m_DungeonID) {
			return false;
		}
		if (pTarget.m_emType != ENUM_MagicObjType.Role) {
			return false;
		}
		if (pTarget.m_bCanDelete) {
			return false;
		}
		if (this.m_GroupID != pTarget.m_GroupID) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Mirrors CheckCanAttack but accepts only non-Role units, such as projectiles from another
	/// group.
	/// </summary>
	public bool CheckEmenyBullet(C_MagicObj pTarget) {
		if (pTarget == null) {
			return false;
		}
		if (pTarget.m_emType == ENUM_MagicObjType.Role) {
			return false;
		}
		if (pTarget.m_bEnable == false) {
			return false;
		}
		if (pTarget.m_bAttackable == false) {
			return false;
		}
		if (this.m_DungeonID != pTarget.m_DungeonID) {
			return false;
		}
		if (pTarget.m_bCanDelete) {
			return false;
		}
		if (this.m_GroupID == pTarget.m_GroupID) {
			return false;
		}
		return true;
	}
	public bool GetEnable() {
		return m_bEnable;
	}
	public void SetEnable(bool value) {
		m_bEnable = value;
	}
	public bool GetAttackable() {
		return m_bAttackable;
	}
	public void SetAttackable(bool value) {
		m_bAttackable = value;
	}
	public bool GetCanHitBack() {
		return m_bCanHitBack;
	}
	public void SetCanHitBack(bool value) {
		m_bCanHitBack = value;
	}
	public bool GetCanStun() {
		return m_bCanStun;
	}
	public void SetCanStun(bool value) {
		m_bCanStun = value;
	}
	public bool GetCanFear() {
		return m_bCanFear;
	}
	public void SetCanFear(bool value) {
		m_bCanFear = value;
	}
	public bool CanClearEmenyBullet() {
		// Reads straight from the create param set by SetCreateParam.
		return m_pCreateParam.bClearEmenyBullet;
	}
	public bool GetHitTarget() {
		return m_bHitTarget;
	}
	//---------------------get/set 結束---------------------
	#region 效果相關
	#region 產生魔法效果
	//產生施放魔法效果
	//此魔法物件 執行到 魔法時能獲得的魔法效果
	public void AddMagicEffect_CastMagic(List<S_MagicSys_Effect> MagicEffect , ENUM_CastNextType Type) {
		//取得建立時的技術DBF資料
		S_WeaponSkill_Tmp skillData = null;
		// Template source: with DBF ID -1 the inline template from the create param is used;
		// otherwise the WeaponSkillDB row is looked up.
		if (m_MagicDBFID == -1) {
			skillData = m_pWeaponSkillTmp;
			if (skillData == null) {
				Debug.LogWarning("AddMagicEffect_CastMagic無法取得此技術建立時的組合樣版 S_WeaponSkillTmp");
			}
		} else {
			skillData = GameDataDB.WeaponSkillDB.GetData(m_MagicDBFID);
			if (skillData == null) {
				Debug.LogWarning("AddMagicEffect_CastMagic無法取得S_WeaponSkill_Tmp[" + m_MagicDBFID + "]");
			}
		}
		// When no template resolves, no CastMagic entry is added to the list at all.
		if (skillData == null) {
			return;
		}
		//加入串接的魔法物件
		S_MagicSys_Effect instance = new S_MagicSys_Effect();
		instance.emMagicSysEffect = ENUM_MagicSysEffect.CastMagic;
		instance.MagicIDs = new List<S_Effect_CastMagic>();
		switch (Type) {
			case ENUM_CastNextType.Shut:
				GetCastNextIDs(skillData.ShutCast , instance.MagicIDs);
				break;
			case ENUM_CastNextType.Hit:
				GetCastNextIDs(skillData.HitCast , instance.MagicIDs);
				break;
			case ENUM_CastNextType.Kill:
				GetCastNextIDs(skillData.KillCast , instance.MagicIDs);
				break;
			case ENUM_CastNextType.Finish:
				//判斷 finish 是否要擊中時發動
				if (skillData.FinishCastState == 0) {
					//沒有擊中對象時才發動
					if (m_bHitTarget == false || m_AttackTarget.Count == 0) {
						GetCastNextIDs(skillData.FinishCast , instance.MagicIDs);
					}
				} else {
					GetCastNextIDs(skillData.FinishCast , instance.MagicIDs);
				}
				break;
		}
		MagicEffect.Add(instance);
	}

	/// <summary>
	/// Rolls once per link, independently. The integer Random.Range excludes its maximum, so cRate
	/// is 1..99. A CastRate of 100 always passes, 0 never passes, and 50 passes 50 times out of 99.
	/// </summary>
	private void GetCastNextIDs(List<S_CastLink> CastData , List<S_Effect_CastMagic> MagicIDs) {
		if (CastData == null) {
			Debug.LogWarning("串接資料不存在");
			return;
		}
		foreach (S_CastLink iData in CastData) {
			int cRate = UnityEngine.Random.Range(1 , 100);
			if (cRate <= iData.CastRate) {
				S_Effect_CastMagic temp_MagicID;
				temp_MagicID = new S_Effect_CastMagic();
				temp_MagicID.MagicID = iData.CastSkillID;
				temp_MagicID.CastLv = iData.CastLv;
				MagicIDs.Add(temp_MagicID);
			}
		}

	}
	//產生物理擊退效果
	public void AddMagicEffect_HitBack(List<S_MagicSys_Effect> MagicEffect) {
		S_WeaponSkill_Tmp skillData = null;
		if (m_MagicDBFID == -1) {
			skillData = m_pWeaponSkillTmp;
			if (skillData == null) {
				Debug.LogWarning("AddMagicEffect_HitBack無法取得此技術建立時的組合樣版 S_WeaponSkillTmp");
			}
		} else {
			skillData = GameDataDB.WeaponSkillDB.GetData(m_MagicDBFID);
			if (skillData == null) {
				Debug.LogWarning("AddMagicEffect_HitBack無法取得S_WeaponSkill_Tmp[" + m_MagicDBFID + "]");
			}
		}
		if (skillData == null) {
			return;
		}
		// A knockback needs both a positive distance and a positive rate. Otherwise nothing is
		// appended.
		float HitDistance = skillData.GetSkillValue_Float(ENUM_WeaponSkillID.Common_HitBackDistance);
		int HitRate = skillData.GetSkillValue_Int(ENUM_WeaponSkillID.Common_HitBackRate);
		if (HitRate <= 0 || HitDistance <= 0) {
			return;
		}
		// Random.value spans 0..1 inclusive, so iRate is 0..100. With HitRate 30, rolls 0..30
		// pass, which is 31 of the 101 values.
		int iRate = (int)(UnityEngine.Random.value * 100);
		if (iRate > HitRate) {
			return;
		}
		S_MagicSys_Effect instance = new S_MagicSys_Effect(); ;
		instance.emMagicSysEffect = ENUM_MagicSysEffect.HitBack;
		// The knockback distance travels in dValue; the receiver decides how to apply it.
		instance.dValue = HitDistance;
		MagicEffect.Add(instance);
	}
	#endregion
	#region 輔助函數
	//過濾出可攻擊的魔法單位
	protected void Filter_CanAttackMagicObj(List<C_MagicObj> pMagicObjs) {
		// Clears first, so the cache reflects only this candidate list. Candidate order is
		// preserved.
		m_CanAttakMagicObj.Clear();
		foreach (C_MagicObj iTarget in pMagicObjs) {
			//該魔法物件檢查是否可以攻擊
			if (CheckCanAttack(iTarget) == false) {
				continue;
			}
			//加入敵對對象的魔法物件隊列中
			m_CanAttakMagicObj.Add(iTarget);
		}
	}
	protected void Filter_EmenyBullet(List<C_MagicObj> pMagicObjs) {
		// Same clear-then-refill pattern, using the enemy-bullet test.
		m_EmenyBulletMagicObj.Clear();
		foreach (C_MagicObj iTarget in pMagicObjs) {
			//該魔法物件檢查是否為子彈類型
			if (CheckEmenyBullet(iTarget) == false) {
				continue;
			}
			//加入敵對對象的魔法物件隊列中
			m_EmenyBulletMagicObj.Add(iTarget);
		}
	}
	protected void Filter_CanAssistMagicObj(List<C_MagicObj> pMagicObjs) {
		// Same clear-then-refill pattern, using the assist test.
		m_CanAssistMagicObj.Clear();
		foreach (C_MagicObj iTarget in pMagicObjs) {
			//該魔法物件檢查是否可以協助
			if (CheckCanAssist(iTarget) == false) {
				continue;
			}
			//加入友方對象的魔法物件隊列中
			m_CanAssistMagicObj.Add(iTarget);
		}
	}
	//修正魔法傷害
	protected int GetMagicDamage(int Damage) {
		//無傷扣下修
		if (Damage < 0) {
			// Clamps damage into 0..99999: -5 becomes 0, 120000 becomes 99999, and 500 stays 500.
			return 0;
		}
		//扣傷超過上限這修
		if (Damage > 99999) {
			return 99999;
		}
		return Damage;
	}
	/// <summary>
	/// Builds a fresh, Reset damage record with the param's damage type and iDamage clamped to the
	/// same 0..99999 range.
	/// </summary>
	protected S_MagicSys_DmgInfo GetMagicDamage(S_MagicObjCreateParam pParam) {
		S_MagicSys_DmgInfo DmgInfo = new S_MagicSys_DmgInfo();
		DmgInfo.Reset();
		DmgInfo.emDmgType = pParam.emDmgType;
		if (pParam.iDamage < 0) {
			DmgInfo.iDamage = 0;
		}
		//扣傷超過上限這修
		else if (pParam.iDamage > 99999) {
			DmgInfo.iDamage = 99999;
		} else {
			DmgInfo.iDamage = pParam.iDamage;
		}
		return DmgInfo;
	}
	#endregion
}
#endregion
