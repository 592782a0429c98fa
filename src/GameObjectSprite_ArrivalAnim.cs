/*
 * Plays the arrival animation once, shortly after initialisation. Init arms a tiny countdown, and
 * Update counts it down by frame time. When it crosses zero, the sprite plays ENUM_Anim.Arrival
 * and OnPlayerArrival starts returning true.
 */
using UnityEngine;

public class GameObjectSprite_ArrivalAnim : I_GameObjectSprite_FunctionBase {
	//-------------------------------------------------------
	//成員
	//-------------------------------------------------------
	//延遲撥放特效，進入戰場時會撥放新增動作
	protected bool m_bPlayArrival = false;
	protected float m_PlayArrivalAnimTimer = 0.001f;
	protected float m_PlayStandAnimTimer = 0.001f;

	//-------------------------------------------------------
	//函式
	//-------------------------------------------------------
	public GameObjectSprite_ArrivalAnim() {
	}

	public override void Init(GameObjectSprite pSprite) {
		base.Init(pSprite);
		m_PlayArrivalAnimTimer = 0.001f;
	}

	public void Update() {
		// A timer at zero or below is idle, so the arrival animation fires on exactly one frame
		// after each Init.
		if (m_PlayArrivalAnimTimer > 0) {
			m_PlayArrivalAnimTimer -= Time.deltaTime;
			if (m_PlayArrivalAnimTimer <= 0) {
				m_pSprite.PlayAnim(ENUM_Anim.Arrival);
				m_bPlayArrival = true;
			}
		}
	}

	public bool OnPlayerArrival() {
		return m_bPlayArrival;
	}
}
