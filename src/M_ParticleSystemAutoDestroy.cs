using UnityEngine;

//粒子播放完會自動從遊戲中移除的控制類別
public class M_ParticleSystemAutoDestroy : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if (particleSystem) {
			// Duration plus start lifetime covers the last particle emitted at the end.
			Destroy(gameObject, particleSystem.duration + particleSystem.startLifetime);
		}
	}
}
