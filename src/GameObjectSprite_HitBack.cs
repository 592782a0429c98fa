/*
 * Pushes a sprite back along a direction. HitBackTo asks the sprite for a nav end point, tweens
 * the game object there with iTween and sets the hit-back flag. Update ends the state, and turns
 * the nav agent off again, once the elapsed time passes the computed limit or the distance from
 * the start exceeds the requested distance.
 */
using UnityEngine;

/*
 * 角色衝退功能
 */
public class GameObjectSprite_HitBack : I_GameObjectSprite_FunctionBase {
	//-------------------------------------------------------
	//成員
	//-------------------------------------------------------
	protected bool m_OnHitBack = false;

	//衝退要的數值
	protected float m_HitBackMaxTime = 0.0f;			//開始衝退的時間
	protected float m_HitBackNowTime = 0.0f;			//衝退的時間
	protected float m_HitBackDistance = 0.0f;			//衝退的距離
	protected Vector3 m_HitBackStartPos = Vector3.zero;	//衝退開始點
	protected Vector3 m_HitBackDestPos = Vector3.zero;	//衝退的結束點

	//-------------------------------------------------------
	//函式
	//-------------------------------------------------------
	public GameObjectSprite_HitBack() {
	}

	public override void Init(GameObjectSprite pSprite) {
		base.Init(pSprite);
	}

	//判斷角色是否在衝退動作中
	public bool OnHitBack() {
		return m_OnHitBack;
	}

	public void SetOnHitBack(bool bValue) {
		m_OnHitBack = bValue;
	}

	//說一下執行過程，執行前已經判斷過魔法是否要造成對象的擊退，至於技能的Status是否可以ByPass有交給對方的類別管理
	//若是攻擊者當前正被衝退中，那受擊者就不在衝退清單，因為攻擊者不在受到攻擊時會搜尋到的狀態中(攻擊者已經在衝退中)
	public void HitBackTo(float Distance, Vector3 HitBackDir) {
		if (Distance <= 0.0f) {
			return;		//若被擊退距離是0就沒有執行擊退的必要
		}
		
		//取得當前的角色坐標
		m_HitBackDistance = Distance;
		m_HitBackStartPos = m_pSprite.GetPosition();
		m_HitBackNowTime = 0.0f;
		
		m_pSprite.EnablePlayerNavAgen(true);		//開啟自動表格導航

		// If no end point is found, the destination is the start point. The tween then keeps the
		// sprite in place, and the state ends by time.
		if (m_pSprite.GetPathByNavAgent_ForHitBack(m_HitBackStartPos, HitBackDir, Distance, ref m_HitBackDestPos) == false) {
			m_HitBackDestPos = m_HitBackStartPos;
		}

		//計算撞退速度和要撞退的最大移動時間，依距離來計算
		float DeadAttackDistance = 10;
		// The push speed is fixed at 10 units per second. For example, a distance of 5 gives a 0.5
		// second tween and the same time limit in Update.
		m_HitBackMaxTime = Distance / DeadAttackDistance;
		
		
		//注意，強制移動的結束點可能會被移動到障礙物之內
		//強制移動
		iTween.MoveTo(m_pSprite.GetGameObject(), m_HitBackDestPos, m_HitBackMaxTime);
		
		SetOnHitBack(true);
	}

	public void Update() {
		// Either limit closes the push. The distance check can end it before the time limit if the
		// sprite has already moved further than asked.
		bool bClose = false;

		//檢查是否到時間結束或距離已經到了
		m_HitBackNowTime += Time.deltaTime;
		if (m_HitBackNowTime > m_HitBackMaxTime) {
			bClose = true;
		}

		float Distance = Vector3.Distance(m_HitBackStartPos, m_pSprite.GetPosition());
		if (Distance > m_HitBackDistance) {
			bClose = true;
		}

		if (bClose) {
			SetOnHitBack(false);
			m_pSprite.EnablePlayerNavAgen(false);	//關閉自動表格導航
		}
	}
}
