/*
 * Plays one animation on the sprite after a delay. SetDelayPlayAnim arms it, and
 * UpdateDelayPlayAnim, called each frame, counts the delay down and then plays the animation once.
 */
using UnityEngine;

/*
 * 延遲撥放動畫
 */

public class GameObjectSprite_DelayPlayAnim : I_GameObjectSprite_FunctionBase {
	//-------------------------------------------------------
	//成員
	//-------------------------------------------------------
	protected bool m_bPlayDelay;	//延遲播放
	protected ENUM_Anim m_emAnim;
	protected float m_DealTime;

	//-------------------------------------------------------
	//函式
	//-------------------------------------------------------


	public GameObjectSprite_DelayPlayAnim() {
	}

	public override void Init(GameObjectSprite pSprite) {
		base.Init(pSprite);
	}

	/// <summary>
	/// A new call replaces any pending animation and restarts the delay.
	/// </summary>
	public void SetDelayPlayAnim(ENUM_Anim emAnim, float DelayTime) {
		m_bPlayDelay = true;
		m_emAnim = emAnim;
		m_DealTime = DelayTime;
	}

	public void UpdateDelayPlayAnim() {
		if (!m_bPlayDelay) {
			return;
		}

		m_DealTime -= Time.deltaTime;
		// A delay of zero or less plays on the next update.
		if (m_DealTime > 0) {
			return;
		}

		m_bPlayDelay = false;
		m_pSprite.PlayAnim(m_emAnim);
	}
}
