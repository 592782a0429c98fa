using UnityEngine;

public class IgnoreOutsideCollision : MonoBehaviour {
	/// <summary>
	/// Must be assigned before Start; the children's enabled colliders ignore it from then on.
	/// </summary>
	public Collider outsideCollider;
	
	// Use this for initialization
	void Start () {
		ignoreCollision();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Public so it can run again once colliders are added or enabled after Start.
	/// </summary>
	public void ignoreCollision() {
		Collider[] colliders = GetComponentsInChildren<Collider>();
		
		foreach( Collider collider in colliders) {
			if(!collider.enabled)
				continue;
			if(collider != outsideCollider)
				Physics.IgnoreCollision(collider, outsideCollider);
		}
	}
}
