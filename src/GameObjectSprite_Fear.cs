/*
 * Makes a feared sprite wander. StartFear primes the timer so the next Update moves at once. After
 * that, every 1.5 seconds the sprite is sent by nav agent to a random nearby point at its own
 * height and turned to face it.
 */
using UnityEngine;

public class GameObjectSprite_Fear : I_GameObjectSprite_FunctionBase {
	//-------------------------------------------------------
	//成員
	//-------------------------------------------------------
	private const float FEAR_UPDATE_TIME = 1.5f;
	protected float m_FearNowTime = 0.0f;

	//-------------------------------------------------------
	//函式
	//-------------------------------------------------------
	public GameObjectSprite_Fear() {
	}

	public override void Init(GameObjectSprite pSprite) {
		base.Init(pSprite);
	}

	public void StartFear() {
		m_FearNowTime = FEAR_UPDATE_TIME;
	}

	public void Update() {
		m_FearNowTime += Time.deltaTime;
		if (m_FearNowTime < FEAR_UPDATE_TIME) {
			return;
		}
		m_FearNowTime = 0.0f;
		
		//恐懼狀態
		Vector3 Pos = m_pSprite.GetPosition();
		float y = Pos.y;
		// A random unit direction scaled by 3.5 and then by 1.5 has length 5.25. Once y is
		// flattened to the sprite's height, the horizontal offset is at most 5.25 units.
		Vector3 MovePos = Random.onUnitSphere * 3.5f;

		//移動到目標地點，表格動畫式
		MovePos *= FEAR_UPDATE_TIME;
		MovePos += Pos;
		MovePos.y = y;

		m_pSprite.StartPathcSearch_ByNavAgent(MovePos);

		//旋轉方向到目標地點
		Vector3 DirTo = MovePos - Pos;
		DirTo.Normalize();
		m_pSprite.SetDirection(DirTo);
	}
}
