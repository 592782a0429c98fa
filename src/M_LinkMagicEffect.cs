/*
 * Moves a bullet-style effect along a chain of game objects in turn. Init creates the effect at a
 * start point with the target ID list and the per-hop time. Update lerps the effect toward the
 * current target's reference point, spawns a hit effect on arrival and moves on to the next
 * target. Targets that no longer resolve are skipped, and the object destroys itself after the
 * last one. Init must run before the first Update, and the static m_GameObjectSystem must be set,
 * because IDs are resolved through it.
 */
using UnityEngine;
using System.Collections.Generic;

public class M_LinkMagicEffect : MonoBehaviour {
	public static GameObjectSystem m_GameObjectSystem = null;

	private List<int> m_GameObjIDs;
	private GameObject m_MagicEffectObj = null;
	private string m_RefPointName;

	private List<int> m_EffectID;

	//更新移動點
	private float m_NowUpdateTime = 0;		//每次更新都記錄時間，到了到停留時間就移動到下一個位置
	private Vector3 m_StartPos = Vector3.zero;
	private int m_MoveToGameObjIndex = 0;	//要移動到下一個角色的索引值
	private bool m_CanUpdate = false;
	/// <summary>
	/// Seconds per hop. Init converts its millisecond argument, so 500 becomes 0.5.
	/// </summary>
	private float m_MoveTime = 0;			//移動到衡近時間(ms)

	// Use this for initialization
	void Start () {
	}

	void Update () {
		//已經設定要刪除了，等開始刪除
		if (m_MoveToGameObjIndex >= m_GameObjIDs.Count) {
			GameObject.Destroy(gameObject);
			return;
		}

		if(!m_CanUpdate) {
			return;
		}

		float DeltaTime = Time.deltaTime;

		//檢查當前的生物體是否有效
		GameObjectSprite pSprite = null;
		// Skips targets whose IDs no longer resolve, resetting the hop timer for each, until a
		// live one is found or the list runs out.
		while (true) {
			//已經設定要刪除了，等開始刪除
			if (m_MoveToGameObjIndex >= m_GameObjIDs.Count) {
				m_CanUpdate = false;
				GameObject.Destroy(gameObject);
				return;
			}

			pSprite = m_GameObjectSystem.GetGameObjectSpriteByID(m_GameObjIDs[m_MoveToGameObjIndex]);
			if (pSprite != null) {
				break;
			}

			//若目標無效則跳下一個直到沒有
			m_MoveToGameObjIndex++;
			m_NowUpdateTime = 0;
		}

		if (pSprite == null) {
			m_CanUpdate = false;
			return;
		}

		//取得目的地
		Vector3 EndPos = Vector3.zero;
		if (!pSprite.GetRefPoint_Position(m_RefPointName, ref EndPos)) {
			Debug.LogWarning("連線特效無法取得角色的參考點[" + m_RefPointName + "]");
			EndPos = pSprite.GetPosition();
			// The fallback aims 0.7 units above the sprite's position.
			EndPos.y += 0.7f;
		}

		//計算新的位置
		m_NowUpdateTime += DeltaTime;		//加上經過的線間
		// Progress is elapsed time divided by hop time; with 0.5 s hops, 0.25 s in puts the effect
		// halfway. The start point stays fixed during a hop, while the end point follows the
		// moving target.
		Vector3 NewPos = Vector3.Lerp(m_StartPos, EndPos, m_NowUpdateTime / m_MoveTime);
		m_MagicEffectObj.transform.position = NewPos;

		//若有移動，要改變方向再更新一次
		Vector3 LookAt = NewPos - m_StartPos;
		m_MagicEffectObj.transform.forward = LookAt;

		//檢查是否到了終點!
		float Distance = Vector3.Distance(m_StartPos, NewPos);
		// A hop ends when its time runs out or when the effect has not left the start point. This
		// target's point becomes the next start, and the hit effect is attached to this target.
		if (Distance < 0.001 || m_NowUpdateTime > m_MoveTime) {
			//替換到新的開始點
			m_StartPos = EndPos;
			m_MoveToGameObjIndex++;
			m_NowUpdateTime = 0;

			//取得擊中特效
			string RefPoint = string.Empty;
			GameObject pObj = C_EffectCreator.CreateHitEffect_Target(m_EffectID, ref RefPoint, true);
			if (pObj != null) {
				pSprite.AddEffectGameObjce(pObj);
				pSprite.PlayHitEffect();
			}
		}
	}

	public void Init(Vector3 StartPos, List<int> GameObjIDs, List<int> EffectID, float MoveTime) {
		m_CanUpdate = false;

		//刪除舊的
		DestoryEffect();

		//更新新的
		m_GameObjIDs = GameObjIDs;
		m_EffectID = EffectID;
		m_RefPointName = string.Empty;

		//取得魔法特效物件 
		m_MagicEffectObj = C_EffectCreator.CreateBulletEffect(EffectID, ref m_RefPointName, true);

		if (m_MagicEffectObj == null) {
			Debug.LogWarning("M_LinkMagicEffect初始失敗,無法建立特效元件");
			return;
		}

		m_MagicEffectObj.transform.parent = transform;
		m_MagicEffectObj.transform.position = StartPos;

		//設定移動
		m_MoveToGameObjIndex = 0;
		m_NowUpdateTime = 0;
		m_MoveTime = MoveTime / 1000;

		//設定可更新
		m_CanUpdate = true;
		m_StartPos = StartPos;
	}

	public void DestoryEffect() {
		Object.Destroy(m_MagicEffectObj);
	}
}
