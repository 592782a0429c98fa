/*
 * Creates client-side sprites in the shared GameObjectSystem for hero models, pets and summoned
 * mobs, giving each an ID from a local counter. Heroes created with ID -1 are remembered as UI
 * roles. update drops the ones GameObjectSystem has already removed, and ClearUIRole deletes the
 * rest. Pets and mobs always get a fresh counter ID and are not tracked here, so they are cleared
 * only through GameObjectSystem. Every graph starts with current HP and MP equal to its maxima.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 由客戶端自己產生的遊戲物件(英雄模型、寵物、技能召喚的怪物), 編號由 CLIENT_GAMEOBJID_BEGIN 往上配發,
/// 不會與伺服器的編號重疊。產生的 GameObjectSprite 都放在 GameObjectSystem 裡。
/// </summary>
public class ClientGameObjSystem
{
	const int CLIENT_GAMEOBJID_BEGIN = 1000000;

	int m_NextGameObjID = CLIENT_GAMEOBJID_BEGIN;
	// 以 -1 建立的英雄模型(大廳、選角、檢視用), ClearUIRole 時移除
	List<int> m_UIRoleIDs = new List<int>();

	public void Initialize()
	{
		// Restarts numbering, so IDs handed out before this call can be issued again.
		m_NextGameObjID = CLIENT_GAMEOBJID_BEGIN;
		m_UIRoleIDs.Clear();
	}

	/// <summary>
	/// 拿掉已經被 GameObjectSystem 清除的模型編號
	/// </summary>
	public void update()
	{
		GameObjectSystem GameObjSys = Project1App.instance.GameObjSystem;
		// Keeps the list to sprites that still exist, so models removed elsewhere do not pile up
		// here.
		m_UIRoleIDs.RemoveAll(ID => GameObjSys.GetGameObjectSpriteByID(ID) == null);
	}

	public void ClearUIRole()
	{
		foreach (int ID in m_UIRoleIDs)
		{
			Project1App.instance.GameObjSystem.RemoveGameObjectSprite(ID);
		}
		m_UIRoleIDs.Clear();
	}

	int NewGameObjID()
	{
		return m_NextGameObjID++;
	}

	/// <summary>
	/// 建立英雄模型; GameObjID 為 -1 時由客戶端配發編號並當作UI角色管理。失敗傳回 -1
	/// </summary>
	public int CreateHeroSprite(int GameObjID, S_HeroData HeroData, Vector3 Pos, Vector3 Dir)
	{
		if (HeroData == null)
		{
			Debug.LogWarning("CreateHeroSprite:傳入的S_HeroData是null");
			return -1;
		}

		bool bUIRole = (GameObjID == -1);
		if (bUIRole)
		{
			// The ID is taken before the sprite is built, so a failed AddNewGameObjectData still
			// uses up that number.
			GameObjID = NewGameObjID();
		}

		S_PlayerGraph Graph = new S_PlayerGraph();
		HeroData.GetPlayerGraph(Graph);
		Graph.iRoleTemplateID = HeroData.iHeroID;
		Graph.iLv = HeroData.iLevel;
		// Current HP and MP start at whatever maxima the graph holds after GetPlayerGraph.
		Graph.iHP = Graph.iMaxHP;
		Graph.iMP = Graph.iMaxMP;

		GameObjectSprite Sprite = Project1App.instance.GameObjSystem.AddNewGameObjectData(GameObjID, Graph, Pos, Dir, 0.0f);
		if (Sprite == null)
		{
			return -1;
		}
		// 呼叫端建立後立刻取用模型, 不等第一次 Update
		Sprite.CreateInstance();
		if (bUIRole)
		{
			// Only client-numbered models are tracked; a hero created with a caller's ID is never
			// removed by ClearUIRole.
			m_UIRoleIDs.Add(GameObjID);
		}
		return GameObjID;
	}

	/// <summary>
	/// 建立跟隨 OwnerGameObjID 的寵物(FollowPos 為 GetFollowPos_ForHero 的站位, -1 不跟隨)。失敗傳回 -1
	/// </summary>
	public int CreatePetGameobjSprite(int OwnerGameObjID, S_PetData PetData, int FollowPos, Vector3 Pos, Vector3 Dir, bool bFriendPet, bool bUIObj)
	{
		ENUM_ObjectType emType = bFriendPet ? ENUM_ObjectType.FriendPet : ENUM_ObjectType.Pet;
		return CreatePetSprite(emType, OwnerGameObjID, PetData, FollowPos, Pos, Dir, bUIObj);
	}

	/// <summary>
	/// 寵物競技用的寵物 (emObjType 為 PetPVP 或 PVPTargetPet)。失敗傳回 -1
	/// </summary>
	public int CreatePetGameobjSprite_ForPetPVP(ENUM_ObjectType emObjType, S_PetData PetData, Vector3 Pos, Vector3 Dir)
	{
		return CreatePetSprite(emObjType, -1, PetData, -1, Pos, Dir, false);
	}

	int CreatePetSprite(ENUM_ObjectType emObjType, int OwnerGameObjID, S_PetData PetData, int FollowPos, Vector3 Pos, Vector3 Dir, bool bUIObj)
	{
		if (PetData == null)
		{
			Debug.LogWarning("CreatePetSprite:傳入的S_PetData是null");
			return -1;
		}

		S_RoleAttr Attr = new S_RoleAttr();
		// Stats come from the pet data alone; the float results are truncated to ints below, e.g.
		// a max HP of 120.9 becomes 120.
		C_RoleValueCal.CalAttr_PetWeapon(PetData, null, ref Attr);

		S_PlayerGraph Graph = new S_PlayerGraph();
		Graph.emGameObjType = emObjType;
		Graph.iRoleTemplateID = PetData.iPetID;
		Graph.iParentGameObjID = OwnerGameObjID;
		Graph.iLv = PetData.iExpLv;
		Graph.iMaxHP = (int)Attr.sFinial.fMaxHP;
		Graph.iHP = Graph.iMaxHP;
		Graph.iMaxMP = (int)Attr.sFinial.fMaxMP;
		Graph.iMP = Graph.iMaxMP;
		Graph.dMoveSpeed = Attr.sFinial.fMoveSpeed;
		Graph.FollowPos = FollowPos;
		Graph.PetWeaponPos = PetData.iPos;
		Graph.sAvatar.bUIObj = bUIObj;

		int GameObjID = NewGameObjID();
		if (Project1App.instance.GameObjSystem.AddNewGameObjectData(GameObjID, Graph, Pos, Dir, 0.0f) == null)
		{
			return -1;
		}
		return GameObjID;
	}

	/// <summary>
	/// 技能召喚怪物: 在 Pos 產生 Count 隻 MobDBFID, 同一召喚者身上同種怪物最多 MaxCount 隻。
	/// LifeTime 為存活秒數, -1 不限
	/// </summary>
	public void SummonMobBySkill(int OwnerGameObjID, int MobDBFID, int Count, int MaxCount, bool bAttackable, int LifeTime, Vector3 Pos)
	{
		S_Mob_Tmp MobTmp = GameDataDB.MobDB.GetData(MobDBFID);
		if (MobTmp == null)
		{
			Debug.LogWarning("SummonMobBySkill:無法取得Mob[" + MobDBFID + "]的樣版");
			return;
		}

		GameObjectSprite Owner = Project1App.instance.GameObjSystem.GetGameObjectSpriteByID(OwnerGameObjID);
		int NowCount = (Owner != null) ? Owner.GetSummonRoleCount(MobDBFID) : 0;

		S_RoleAttr Attr = new S_RoleAttr();
		// Attributes are worked out once and shared by every mob spawned in this call.
		C_RoleValueCal.CalAttr_Mob(MobDBFID, null, ref Attr);

		// NowCount starts at the owner's current count of this mob and rises per spawn, so the cap
		// holds within one call: with 2 alive, MaxCount 3 and Count 5, only one mob is made.
		// Without an owner it starts at 0.
		for (int i = 0; i < Count && NowCount < MaxCount; ++i, ++NowCount)
		{
			S_PlayerGraph Graph = new S_PlayerGraph();
			Graph.emGameObjType = ENUM_ObjectType.Mob;
			Graph.iRoleTemplateID = MobDBFID;
			Graph.iParentGameObjID = (Owner != null) ? OwnerGameObjID : -1;
			Graph.strRoleName = MobTmp.Name;
			Graph.iLv = MobTmp.iLevel;
			Graph.iMaxHP = (int)Attr.sFinial.fMaxHP;
			Graph.iHP = Graph.iMaxHP;
			Graph.iMaxMP = (int)Attr.sFinial.fMaxMP;
			Graph.iMP = Graph.iMaxMP;
			Graph.dMoveSpeed = Attr.sFinial.fMoveSpeed;
			Graph.iAttackabled = bAttackable ? 1 : 0;
			Graph.iLifeTime = LifeTime;

			// All summons appear at Pos, facing the owner's direction, or +z when the owner is
			// gone, in which case they also have no parent.
			Vector3 Dir = (Owner != null) ? Owner.GetDirection() : Vector3.forward;
			Project1App.instance.GameObjSystem.AddNewGameObjectData(NewGameObjID(), Graph, Pos, Dir, 0.0f);
		}
	}

	/// <summary>
	/// 寵物跟隨英雄時的站位(以英雄為原點、面向+z的區域座標): 左後、正後、右後
	/// </summary>
	public static void GetFollowPos_ForHero(List<Vector3> FollowPos)
	{
		// The list is cleared first, so it always ends with exactly these three entries, and a
		// pet's FollowPos indexes into it.
		FollowPos.Clear();
		FollowPos.Add(new Vector3(-1.5f, 0.0f, -1.5f));
		FollowPos.Add(new Vector3(0.0f, 0.0f, -2.0f));
		FollowPos.Add(new Vector3(1.5f, 0.0f, -1.5f));
	}
}
