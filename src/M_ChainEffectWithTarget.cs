/*
 * Extends the ribbon into a chain that runs from the first sprite to each of the others and is
 * rebuilt every frame. Positions are taken relative to the first sprite, rotated by its facing,
 * and passed to the base Init, which resubdivides the points and rebuilds the mesh. For each
 * sprite after the first, a hit effect is created when first needed, reused by index, and moved
 * onto that sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class M_ChainEffectWithTarget : M_ChainEffect {

	public int EffectID;
	private List<GameObjectSprite> m_TargetGameObjects;
	private List<Vector2> m_TargetPositions = new List<Vector2>();
	private List<GameObject> m_EffectObj = new List<GameObject>();

	// Use this for initialization
	void Start() {
		base.Start();
	}

	/// <param name="TargetGameObjects">第一個玩家, 第二個目標</param>
	public void Init(List<GameObjectSprite> TargetGameObjects) {
		m_TargetGameObjects = TargetGameObjects;
		Update_ChainWithTarget();
	}

	// Update is called once per frame
	void Update() {
		Update_ChainWithTarget();
		base.Update();

	}

	private void Update_ChainWithTarget() {
		if (m_TargetGameObjects == null || m_TargetGameObjects.Count == 0)
			return;

		m_TargetPositions.Clear();

		//先把特效關掉
		this.ResetHitEffect();

		//表點座標以第一個角色為0,0
		m_TargetPositions.Add(new Vector2(0, 0));

		Vector3 FirstVictimPosition = m_TargetGameObjects[0].GetPosition();
		Vector3 FirstVictimDirection = m_TargetGameObjects[0].GetDirection();
		float Dir = VectorTool.AngleAroundAxis(
				Vector3.forward, 
				FirstVictimDirection, 
				Vector3.up);
		// Rotating by the negative of the first sprite's facing angle around the up axis expresses
		// the other sprites' offsets relative to that facing.
		Quaternion Dir2 = Quaternion.Euler(0f, -Dir, 0f);

		if (m_TargetGameObjects.Count <= 1)
		{
			// With a single sprite, the chain runs 100 units along the second axis from the
			// origin.
			m_TargetPositions.Add(new Vector2(0f, 100f));
		}
		else
		{
			int Size = m_TargetGameObjects.Count;
			for (int i = 1; i < Size; ++i)
			{
				GameObjectSprite Sprite = m_TargetGameObjects[i];
				Vector3 GetPos = Sprite.GetPosition();
				Vector3 PosToFirstGo = GetPos - FirstVictimPosition;
				PosToFirstGo = Dir2 * PosToFirstGo;
				m_TargetPositions.Add(new Vector2(PosToFirstGo.x, PosToFirstGo.z));

				ShowContinueHitEffect(i - 1, Sprite);
			}
		}
		base.Init(m_TargetPositions);
	}

	/// <summary>
	/// 摧毀受擊特效用
	/// </summary>
	public void DestoryHitEffect() {
		foreach (GameObject It in m_EffectObj) {
			GameObject.Destroy(It);
		}
		return;
	}

	/// <summary>
	/// 先清空一次特效
	/// </summary>
	/// <returns></returns>
	private void ResetHitEffect() {
		foreach (GameObject It in m_EffectObj) {

			It.SetActive(false);
		}
	}

	private void ShowContinueHitEffect(int Index, GameObjectSprite pRoleGameObject) {
		if (this.EffectID <= 0)
			return;

		// An effect is only created when the index goes past the list. If creation fails, the list
		// stays short and this target shows no hit effect.
		if (Index >= m_EffectObj.Count) {
			GameObject EffectObj = C_EffectCreator.CreateContinueHitEffectForLaser(this.EffectID, true);

			if (EffectObj != null)
				m_EffectObj.Add(EffectObj);
		}

		if (Index >= m_EffectObj.Count) {
			return;
		}

		//顯示受擊特效
		m_EffectObj[Index].SetActive(true);

		//計算特效的位置
		Vector3 BonePos = Vector3.zero;
		// If the Bip001 lookup leaves the position at zero, the sprite's position is used instead;
		// the height is then matched to this object's.
		pRoleGameObject.GetRefPoint_Position("Bip001", ref BonePos);
		if (BonePos == Vector3.zero)
			BonePos = pRoleGameObject.GetPosition();
		BonePos.y = base.gameObject.transform.position.y;
		m_EffectObj[Index].transform.position = BonePos;
	}

}
