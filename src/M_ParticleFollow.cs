/*
 * Snaps this object's position to a target's position in LateUpdate, after the frame's movement. A
 * null or destroyed target stops the following.
 */
using UnityEngine;

//(客戶端)粒子的跟隨腳本
//需要掛在粒子上
public class M_ParticleFollow : MonoBehaviour {
	private GameObject m_TargetObj = null;

	//初始化
	public void Init(GameObject TargetObj) {
		if (TargetObj == null) {
			Debug.LogWarning("M_ParticleFollow:要Follow的TargetObj是空的");
		}
		m_TargetObj = TargetObj;
	}

	void LateUpdate() {
		if (m_TargetObj == null) {
			return;
		}
		gameObject.transform.position = m_TargetObj.transform.position;
	}
}
