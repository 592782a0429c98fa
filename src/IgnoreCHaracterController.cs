/*
 * At Start, turns off collisions between this object's CharacterController and every other
 * collider enabled on the object or its children.
 */
using UnityEngine;


public class IgnoreCHaracterController : MonoBehaviour {
	
	private CharacterController controller;
	private Collider[] colliders;

	// Use this for initialization
	void Start () {
		
		controller = GetComponent<CharacterController>();
		colliders = GetComponentsInChildren<Collider>();
		
		foreach( Collider collider in colliders) {
			if(!collider.enabled)
				continue;
			// The search also returns the controller itself, which is skipped here.
			if(collider != controller.collider)
				Physics.IgnoreCollision(collider, controller.collider);
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
