/*
 * Hides the sprite on Setup and shows it once DelayTime milliseconds have passed. A delay of zero
 * or less leaves the sprite hidden.
 */
using UnityEngine;

public class M_MagicObjSprite_DelayShowUp : MonoBehaviour 
{
	private C_MagicObjSprite	m_pMagicObjSprite;
	private int					m_DelayTime;

	public M_MagicObjSprite_DelayShowUp()
	{

	}

	public void Setup(C_MagicObjSprite pMagicObjSprite,int DelayTime)
	{
		m_pMagicObjSprite	= pMagicObjSprite;
		m_DelayTime			= DelayTime;
		
		if(m_pMagicObjSprite != null)
			m_pMagicObjSprite.SetVisible(false);
	}

	void  Update()
	{
		if(m_DelayTime <= 0 || m_pMagicObjSprite == null)
			return;

		// Frame time is truncated to whole milliseconds, so a 16.7 ms frame counts as 16.
		int PassTime	= (int) ( Time.deltaTime * 1000.0f );
		m_DelayTime = m_DelayTime - PassTime;
		
		if(m_DelayTime <= 0 )
			m_pMagicObjSprite.SetVisible(true);
	}
}
