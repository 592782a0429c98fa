/*
 * Spawns particle effects for NGUI screens under one shared, lazily created root, so all can be
 * destroyed together. CreateParticleOnUI builds the effect, binds a follow component to the
 * target, hands the finish callback to M_MagicEffect and can make each effect transform sort
 * against a given UIWidget. ClearEffect destroys the root and resets the count, so the next effect
 * makes a fresh root.
 */
using UnityEngine;
using System.Collections.Generic;
public static class C_ParticleEffect  {
	
	private static int m_Count = 0;
	private static GameObject m_Root = null;
	
	private static void CreateRoot(){
		//如果已經有了就不再製作
		if(m_Root != null)
			return;
		
		m_Root = new GameObject();
	}
	private static void AddRoot(GameObject pTmpObj){
		
		CreateRoot();
		
		m_Count += 1;
		
		pTmpObj.transform.parent = m_Root.transform;		
		// The name shows effects added since the last clear; the third renames the root
		// "ParticleEffect[3]".
		m_Root.gameObject.name = string.Format("ParticleEffect[{0}]", m_Count); 
	}
	
	public static GameObject CreateParticleOnUI(int EffectID,GameObject FollowGameObj,GameObject widgetParticleEffectSort = null, MagicEffectFinichCallback pCB = null){
		
		GameObject pTmpObj = C_EffectCreator.CreateEffect_Position(EffectID,Vector3.zero,false);
		
		if(pTmpObj != null){
			AddRoot(pTmpObj);
			
			M_ParticleFollow pPF = pTmpObj.GetComponent<M_ParticleFollow>();
			if(pPF == null){
				// An existing follow component on the effect is reused rather than duplicated.
				pPF = pTmpObj.AddComponent<M_ParticleFollow>();
			}
			pPF.Init(FollowGameObj);
			
			M_MagicEffect pME = pTmpObj.GetComponent<M_MagicEffect>();
			if(pME == null){
				Debug.LogWarning("CreateParticleOnUI:無法取得特效上的M_MagicEffect元件");
			}else{
				pME.SetFinishCB(pCB);
				
				if(widgetParticleEffectSort != null){
				UIWidget pSortUI = widgetParticleEffectSort.GetComponent<UIWidget>();
				if(pSortUI != null){					
					//因為是用NGUI來顯示，所以特效必須依照與原本UI的相對位置來陳列先後順序
					List<Transform> pList = pME.GetEffectList();
					foreach(Transform pTF in pList){
						NGUIParticleEffectSort pEffectSort = pTF.gameObject.AddComponent<NGUIParticleEffectSort>();
						if(pEffectSort != null){
							pEffectSort.widgetInFrontOfMe = pSortUI;
						}	
					}
					
				}	
				}
			}
			
		}else{
			Debug.LogWarning("CreateParticleOnUI:無法產生EffectID[" + EffectID + "]的特效元件");
		}
		
		// This is null when the effect could not be created.
		return pTmpObj;
	}
	
	//清除特效
	public static void ClearEffect(){
		if(m_Root != null)
			Object.Destroy(m_Root);
		
		m_Root = null;
		m_Count = 0;
	}
	
}
