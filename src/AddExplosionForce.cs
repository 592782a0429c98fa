/*
 * Pushes away, once at Start, every rigidbody whose collider lies within radius of this object's
 * position, using power and upwardsModifier.
 */
using UnityEngine;

public class AddExplosionForce : MonoBehaviour {
	
	public float	radius = 5f;
	public float	power = 10f;
	public float	upwardsModifier = 10f;
	
	
	// Use this for initialization
	void Start () {
		//部屬爆炸
		Vector3	tExplosionPos = transform.position;
		Collider[]	tColliders = Physics.OverlapSphere(tExplosionPos, radius);
		
		foreach(Collider tHit in tColliders) {
			if(!tHit) {
				continue;
			}
			// Colliders with no attached rigidbody get no force.
			if(tHit.rigidbody) {
				tHit.rigidbody.AddExplosionForce(power, tExplosionPos, radius, upwardsModifier);
			}
		}
	}
}
