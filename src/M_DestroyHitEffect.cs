/*
 * Moves a spawned hit effect by a local-space offset and later destroys it. Destruction comes
 * after a fixed lifetime or, when the lifetime is not positive, once its Animation stops playing.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// HitEffect應用摧毀特效，將不必要elements消除，以利優化GPU速度
/// </summary>
public class M_DestroyHitEffect : MonoBehaviour {
 	
	/// DestoryObj : LifeTime > 0
	public float m_LifeTime = 0.5f;
	/// 發射特效位置
	public Vector3 m_StartPosition;
	private float m_DelayTime = 0.1f;// 間格時間
	
	private IEnumerator Start()
	{
		// The offset is rotated by the object's orientation, so (0,0,1) moves it one unit along
		// its forward axis.
		transform.position += transform.TransformDirection(m_StartPosition);
		yield return StartCoroutine(DestroyObj());
	}
	
	private IEnumerator DestroyObj()
	{
		if(m_LifeTime > 0)
		{
			yield return new WaitForSeconds(m_LifeTime);
			Destroy(gameObject);
		}
		else
		{
			// Without an Animation component, this script never destroys the object.
			if(!animation)
			{
				StopAllCoroutines();
				yield break;
			}
			
			while(animation.isPlaying)
				yield return new WaitForSeconds(m_DelayTime); 
			
			Destroy(gameObject);
		}
	}
}
