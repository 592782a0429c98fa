/*
 * Keeps the last buff state pushed to a sprite and reacts to changes in it. UpdateBuffState
 * compares the incoming stun and fear flags with the stored ones, and on each switch drives
 * animation, navigation and fear movement. It then stores the new state, which the query methods
 * read.
 */
using UnityEngine;

public class GameObjectSprite_BuffState : I_GameObjectSprite_FunctionBase {
	//-------------------------------------------------------
	//成員
	//-------------------------------------------------------
	private S_Buff_State m_BuffState;

	//-------------------------------------------------------
	//函式
	//-------------------------------------------------------
	public GameObjectSprite_BuffState() {
	}

	public override void Init(GameObjectSprite pSprite) {
		base.Init(pSprite);
	}

	public void Reset() {
		m_BuffState.Reset();
	}

	public bool IsOnFear() {
		return m_BuffState.Fear;
	}

	public bool IsOnStun() {
		return m_BuffState.Stun;
	}

	public bool CheckCanMove() {
		return m_BuffState.CheckCanMove();
	}

	public bool CheckCanCastMagic() {
		return m_BuffState.CheckCanCastMagic();
	}

	//更新Buff
	public void UpdateBuffState(S_Buff_State BuffState) {
		//暈眩有切換
		if (m_BuffState.Stun != BuffState.Stun) {
			// When stun starts, movement stops before the stun animation plays. When stun ends,
			// the fear animation is restored if fear is still on; otherwise the Null animation
			// plays.
			if (BuffState.Stun) {
				m_pSprite.StopNavAgentMove();

				m_pSprite.PlayAnim(ENUM_Anim.Stun);
			} else {
				m_pSprite.PlayAnim(BuffState.Fear ? ENUM_Anim.Fear : ENUM_Anim.Null);
			}
		}

		//恐懼有切換
		if (m_BuffState.Fear != BuffState.Fear) {
			// Movement is stopped on any fear switch. Entering fear primes the wander timer and
			// turns the nav agent on; leaving fear turns it off.
			m_pSprite.StopNavAgentMove();

			if (BuffState.Fear) {
				m_pSprite.StartFear();
				m_pSprite.PlayAnim(ENUM_Anim.Fear);
				m_pSprite.EnablePlayerNavAgen(true);	//開啟自動表格導航
			} else {
				m_pSprite.PlayAnim(BuffState.Stun ? ENUM_Anim.Stun : ENUM_Anim.Null);
				m_pSprite.EnablePlayerNavAgen(false);	//關閉自動表格導航
			}
		}

		
		//把狀態量寫回狀態流
		m_BuffState = BuffState;
	}
}
