/*
 * Counts down DelayTime seconds of frame time and then destroys the target object. A delay of zero
 * or less, or a missing target, does nothing.
 */
using UnityEngine;

public class M_MagicObjSprite_DelayDestory : MonoBehaviour 
{
	GameObject	m_TargetGameObj;
	float		m_DelayTime;

	public M_MagicObjSprite_DelayDestory()
	{

	}

	public void Setup(GameObject TargetGameObjSprite,float DelayTime)
	{
		m_TargetGameObj	= TargetGameObjSprite;
		m_DelayTime		= DelayTime;
	}

	void  Update()
	{
		if(m_DelayTime <= 0 || m_TargetGameObj == null)
			return;
		
		m_DelayTime	= m_DelayTime - Time.deltaTime;
		
		if(m_DelayTime <= 0 )
			Destroy(m_TargetGameObj);
	}
}
