/*
 * Once at Start, applies an explosion force centred on this object to the rigidbody of each
 * collider within m_Radius, using m_Power and m_UpwardsModifier; colliders lacking a rigidbody are
 * skipped.
 */
using UnityEngine;

public class M_AddExplosionForce : MonoBehaviour {
	
	public float	m_Radius = 5f;
	public float	m_Power = 10f;
	public float	m_UpwardsModifier = 10f;
	
	
	// Use this for initialization
	void Start () {
		Vector3		o_ExplosionPos = transform.position;
		
		//搜索範圍內的碰撞對象，對其施加爆炸力
		Collider[]	o_Colliders = Physics.OverlapSphere(o_ExplosionPos, m_Radius);
		
		foreach(Collider o_Hit in o_Colliders) {
			if(!o_Hit) {//設置當找不到碰撞對象時，離開
				continue;
			}
			if(!o_Hit.rigidbody) {//設置當找不到碰撞對象身上的rigidbody時，離開
				continue;
			}
			
			o_Hit.rigidbody.AddExplosionForce(m_Power, o_ExplosionPos, m_Radius, m_UpwardsModifier);
		}
	}
}
