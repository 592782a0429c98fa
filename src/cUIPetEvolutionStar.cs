/*
 * Drives a row of star sprites that shows a pet's evolution count. Init collects the stars by name
 * prefix and records the first star's scale and its parent. ShowPetInfo and Reset pass a count and
 * a scale to UITools, and the success effect plays a scale tween on the shared parent.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;

public class cUIPetEvolutionStar
{
    GameObject          m_ParantObj;
    float               m_OrgX;
    float               m_OrgY;
    List<NGUISprite>    m_Star          = new List<NGUISprite>();
    UIStarType          m_emStarType;
   
	public cUIPetEvolutionStar()
    {
    }

    public void Init(GameObject BaseUI, string StarPreStr, UIStarType emStarType)
    {
        m_emStarType    = emStarType;
        UITools.InitStarSprite(BaseUI, StarPreStr, m_Star);
        // Reads m_Star[0], so InitStarSprite must have added at least one sprite.
        m_ParantObj     = m_Star[0].transform.parent.gameObject;

        m_OrgX          = m_Star[0].transform.localScale.x;
        m_OrgY          = m_Star[0].transform.localScale.y;
    }

    public void Release()
    {
		m_Star.Clear();
        m_ParantObj     = null;
    }

    public void ShowPetInfo(S_PetData pPetData)
    {
        // A pet with no evolutions still shows one star: iEvolutionCount 0 gives 1, and 3 gives 3.
        int PetStar     = Mathf.Max(pPetData.iEvolutionCount, 1);
        UITools.ShowStarSprite_ForPetEvolution(PetStar, m_Star, m_emStarType, m_OrgX, m_OrgY);
    }
    
    public void Reset()
    {
        // A count of 0 with zero scale values is what clears the row.
        UITools.ShowStarSprite_ForPetEvolution(0, m_Star, m_emStarType, 0, 0);
    }

    public void ShowEvolutionSuccessEffect()
    {
        NGUICustomTools.PlayTween<TweenScale>(m_ParantObj);
    }
}
