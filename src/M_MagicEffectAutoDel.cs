using UnityEngine;

//改良式的魔法特效，自動判斷是否全部粒子完畢就移除掉自己
public class M_MagicEffectAutoDel : MonoBehaviour {
	private GameObject m_TargetObj;

	public void Init(GameObject Target) {
		m_TargetObj = Target;
	}
	
	// Update is called once per frame
	void Update () {
		//檢查是否只剩自己一個裝飾品，若是到了就把物件離開
		Transform[] trans = m_TargetObj.transform.GetComponentsInChildren<Transform>();
		if (trans.Length == 1) {
			GameObject.Destroy(m_TargetObj);
		}
	}
}
