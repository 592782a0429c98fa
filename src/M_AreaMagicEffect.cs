/*
 * Spawns area effects. After Init, every 0.5 seconds of frame time it builds one combined,
 * time-limited bullet effect from the stored IDs, parents it to the given object, and places it at
 * a local position drawn from the magic shape plus the offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class M_AreaMagicEffect : MonoBehaviour
{
	private List<GameObject> m_MagicEffectObjSet = new List<GameObject>();
	private GameObject  m_Parent;
	private List<int>	m_EffectID;
	private float		m_UpdateTime ;
	private C_MagicShape m_MagicSharp ;
	private Vector3 m_OffsetPos;
	
	public void Init( GameObject Parent, List<int> EffectID , C_MagicShape MagicSharp , Vector3 OffsetPos )
	{
		// Destroying whatever m_MagicEffectObjSet tracks first lets Init be called again.
		DestoryEffect();
		m_Parent			=	Parent ;
		m_UpdateTime		=	0.0f;
		m_EffectID			=	EffectID ;
		m_MagicSharp		=	MagicSharp;
		m_OffsetPos			=	OffsetPos;
		if (m_EffectID.Count == 0)
			Debug.LogWarning("沒有指定特效ID,所以無法建立區域特效");
	}

	public void DestoryEffect()
	{
		if (m_MagicEffectObjSet != null)
		{
			foreach (GameObject It in m_MagicEffectObjSet)
			{
				Object.Destroy(It);
			}
			m_MagicEffectObjSet.Clear();
		}
	}
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// Update relies on Init having set m_EffectID; an empty list disables spawning.
		if (m_EffectID.Count == 0)
			return;
		m_UpdateTime += Time.deltaTime;

		float G_MAX_TIME = 0.5f;
		// The timer resets to zero rather than subtracting 0.5, so leftover time from a long frame
		// is dropped.
		if (m_UpdateTime < G_MAX_TIME)
			return;
		else
			m_UpdateTime = 0.0f;

		string RefPointName = string.Empty;
		//隨機產生一個特效
		GameObject MagicEffectObj = C_EffectCreator.CreateBulletEffect_WithTime(m_EffectID, ref RefPointName, true);
		if (MagicEffectObj != null)
		{
			MagicEffectObj.transform.parent = m_Parent.transform;
			Vector3 RandPos = m_MagicSharp.GetRandPosition(m_OffsetPos);
			MagicEffectObj.transform.localPosition = RandPos;
		}
	}
}
