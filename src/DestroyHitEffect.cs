/*
 * Offsets the object by startPosition along its own axes, then destroys the owner (its own object
 * unless setObject ran before Start) after lifeTime seconds, or once its animation stops when
 * lifeTime is zero or less.
 */
using UnityEngine;
using System.Collections;

public class DestroyHitEffect : MonoBehaviour {

	private GameObject owner = null;
	
	public  Vector3 startPosition;
	public  float lifeTime = 0.5f;
	private float waitTime = 0.1f;
	
	
	//---------------------------------
	IEnumerator Start()
	{
		transform.position += transform.TransformDirection(startPosition);
		if (owner==null)
			setObject(gameObject);
		yield return StartCoroutine(DestroyObj());
	}
	
	//---------------------------------
	IEnumerator DestroyObj()
	{
		// handle animation
		if(lifeTime > 0) {
			yield return (new WaitForSeconds(lifeTime));
			Destroy(owner);
		} else {
			// With no animation playing, destruction is immediate.
			while(animation != null  &&  animation.isPlaying) {
				yield return (new WaitForSeconds(waitTime));
			}
			Destroy(owner);
		}
	}
	
	public void setObject(GameObject me)
	{
		owner = me;
	}
}
