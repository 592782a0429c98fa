/*
 * Temporarily swaps the materials on a model's skinned mesh renderers to show a hit or targeted
 * highlight, then restores them. InitModelShowEffect caches each skinned renderer's original
 * material array, plus copies with a hit or target material appended. ShowHitEffect and
 * ShowOnTarget apply those copies and start a timer, and Update puts the originals back when it
 * runs out. All three lists are indexed by the order of skinned renderers in m_Renderers, so Init
 * must run before either Show call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 物體的外光點滅效果
/// </summary>
public class M_ModelShowEffect : MonoBehaviour
{
	private GameObject m_Character3dModel;
	private Renderer[] m_Renderers;
	/// <summary>
	/// One entry per SkinnedMeshRenderer in m_Renderers order; the Show methods and Update walk the
	/// renderers the same way so the indexes line up.
	/// </summary>
	private List<Material[]> m_Materials_Org = new List<Material[]>();
	private List<Material[]> m_Materials_Hit = new List<Material[]>();
    private List<Material[]> m_Materials_OnTarget = new List<Material[]> ();
	
	/// <summary>
	/// Seconds left before the originals are restored; zero means no effect is showing.
	/// </summary>
	private float m_Timer = 0;
	
	/// <summary>
	/// 物件初始化，讓物件可以被受傷動畫等方式呼叫
	/// </summary>
	public void InitModelShowEffect(GameObject pObject, bool HitEffect, bool OnTargetEffect)
	{
		if (pObject == null)
		{
			return;
		}
		
        if (!HitEffect && !OnTargetEffect)
        {
            return;
        }

		m_Character3dModel = pObject;
        m_Renderers = m_Character3dModel.GetComponentsInChildren<Renderer>();
		
		foreach (var r in m_Renderers)
		{
			// 只處理SkinnedMeshRenderer
			if (!(r is SkinnedMeshRenderer))
			{
				continue;
			}
			
			if (r == null)
			{
				Debug.LogWarning ("[" + m_Character3dModel.name + "]" + "M_HitEffect 加入受擊材質時無法取得Renderer");
				return;
			}
			
			Material[] Org = r.materials;
			
			// 記錄原本的材質
			m_Materials_Org.Add( Org );
			int OrgLen = Org.Length;
			
            // 產生被攻擊時的效果
			if (HitEffect)
			{
				string pathMatBall = "Characters/Material/Material_HitEffect";
				Material HitMat = Resources.Load(pathMatBall) as Material;
				if (HitMat == null)
				{
                    Debug.LogWarning("M_HitEffect 無法載入材質球:" + pathMatBall);
					return;
				}
				
                // 轉存一個受擊時的材質
                Material[] dest = new Material[OrgLen + 1];
                for (int i = 0; i < OrgLen; i++)
                {
                    dest[i] = Org[i];
                }

                // Example: with 2 original materials, dest has 3 slots, with indexes 0 and 1
                // copying the originals and index 2 holding the hit material.
                dest[OrgLen] = HitMat;
                m_Materials_Hit.Add(dest);
			}
            
            if (OnTargetEffect)
            {
                string pathMatBall = "Characters/Material/Material_OnTarget";
                Material OnTargetMat = Resources.Load(pathMatBall) as Material;
                if (OnTargetMat == null)
                {
                    Debug.LogWarning("M_HitEffect 無法載入材質球:" + pathMatBall);
                    return;
                }

                // 轉存一個被鎖定時的材質
                Material[] dest = new Material[OrgLen + 1];
                for (int i = 0; i < OrgLen; i++)
                {
                    dest[i] = Org[i];
                }

                dest[OrgLen] = OnTargetMat;
                m_Materials_OnTarget.Add(dest);
            }
		}
	}
	
	/// <summary>
	/// 顯示物件產生受擊產生的效果
	/// </summary>
	public void ShowHitEffect(float fShowTime)
	{
		// Empty when Init did not request a hit effect, so there is nothing to apply.
		if (m_Materials_Hit.Count == 0)
		{
			return ;
		}
		
		// Calling again while an effect is showing restarts the countdown rather than adding to
		// it.
		m_Timer = fShowTime;
		
        int idx = 0;
        foreach (var r in m_Renderers)
        {
            if (!(r is SkinnedMeshRenderer))
            {
                continue;
            }

            r.materials = m_Materials_Hit[idx];
            idx++;
        }
	}
    
    /// <summary>
	/// 物件被鎖定
	/// </summary>
    public void ShowOnTarget()
    {
        if (m_Materials_OnTarget.Count == 0)
        {
            return;
        }
        // Fixed 0.2 s, so the highlight drops unless ShowOnTarget is called again before it
        // expires.
        m_Timer = 0.2f;

        int idx = 0;
        foreach (var r in m_Renderers)
        {
            if (!(r is SkinnedMeshRenderer))
            {
                continue;
            }

            r.materials = m_Materials_OnTarget[idx];
            idx++;
        }
    }
	
	/// <summary>
	/// 定時恢復材質設定
	/// </summary>
	void Update()
	{
		// Counts down by frame time; on the frame it reaches zero or below, each skinned renderer
		// gets its original array back and the timer is clamped to zero.
		if (m_Timer > 0)
		{
			m_Timer -= Time.deltaTime;
			if (m_Timer <= 0)
			{
                int idx = 0;
                foreach (var r in m_Renderers)
                {
                    if (!(r is SkinnedMeshRenderer))
                    {
                        continue;
                    }

                    r.materials = m_Materials_Org[idx];
                    idx++;
                }

				m_Timer = 0;
			}
		}
	}
}
