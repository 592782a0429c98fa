/*
 * Turns this object toward a target set through setTarget, doing nothing while none is set.
 */
using UnityEngine;

public class M_LookAtTarget : MonoBehaviour {
     
    private Transform target;
	
	public void setTarget(Transform target){
		this.target = target;
	}
 
    void Update () {
        if(target==null) return ; 
         
        transform.LookAt( target,transform.up); 
    }
}
