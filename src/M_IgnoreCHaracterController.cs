/*
 * At start, makes every enabled collider on this object and its children ignore collisions with
 * this object's CharacterController.
 */
using UnityEngine;

public class M_IgnoreCHaracterController : MonoBehaviour {
	
	CharacterController controller;
	Collider[] colliders;
	
	void Start () {
		controller = GetComponent<CharacterController>();
    	colliders = GetComponentsInChildren<Collider>();
		
		foreach(Collider collider in colliders)
		{
			if(collider.enabled == false)
				continue;
			
			// The CharacterController is itself a Collider found above, so it is skipped.
			if(collider != controller.collider)
			{
				Physics.IgnoreCollision(collider, controller.collider);
			}
		}
	}
}
