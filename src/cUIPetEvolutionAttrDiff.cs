/*
 * Shows the changes between two attribute sets as text lines that float upward one after another.
 * ShowDiff turns the old and new final attributes into a list of strings. SetFaile builds a
 * one-item list instead. Either way the list goes through a common coroutine to CB_AddShowEffect.
 * Each call of that callback copies the template label for the first non-empty string, moves it up
 * while fading it out, and destroys it when done. It then schedules itself again for the rest of
 * the list. Init must run first, because it caches the template label and its start position.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
using DG.Tweening;

public class cUIPetEvolutionAttrDiff
{
    GameObject                          m_RootObj;
    NGUILabel                           m_Content;
    NGUISlideEffect                     m_Effect = new NGUISlideEffect();
    /// <summary>
    /// Counter appended to each copy's name so that copies get distinct names; it only ever
    /// increases.
    /// </summary>
    int                                 m_Now = 0;
    /// <summary>
    /// Start position of the template; every copy is put back here before its tween starts.
    /// </summary>
    Vector3                             m_ContentOrgPos;

	public cUIPetEvolutionAttrDiff()
    {
    }

    public void Init(GameObject BaseGUI)
    {
        m_RootObj   = BaseGUI;
        m_Content   = NGUICustomTools.GetChild<NGUILabel>(BaseGUI, "AttrDiffLab");
        m_ContentOrgPos = m_Content.GetGameObject().transform.localPosition;

        m_RootObj.SetActive(false);
    }

    public void Release()
    {
    }

    public void Hide()
    {
        m_Effect.Clear();

        if (m_RootObj)
        {
            m_RootObj.SetActive(false);
        }
    }

    public void ShowDiff(S_RoleAttr OldAttr, S_RoleAttr NewAttr, bool bOnlyShowGood = false)
    {
        m_RootObj.SetActive(true);

        List<string> Finals = new List<string>();
        // Fills Finals with one string per compared attribute; bOnlyShowGood is passed through
        // unchanged.
        cUIShowInfo.GetRoleAttrFinishInfo(OldAttr.sFinial, NewAttr.sFinial, Finals, false, bOnlyShowGood);

        List<object> Parms = new List<object>();
        Parms.Add(Finals);

        Project1App.instance.StartCoroutineForCommon(new CallBackForCommonWithParms(CB_AddShowEffect), Parms, 0.01f);
    }

    public void CB_AddShowEffect(List<object> parms)
    {
        if (parms.Count == 0)
        {
            return;
        }

        List<string> Finals = (List<string>)parms[0];
        // Empty entries are removed before the head is taken, so a list that holds only empty
        // strings shows nothing and ends the chain.
        Finals.RemoveAll(item => item == string.Empty);

        if (Finals.Count == 0)
        {
            return;
        }

        string          Content      = Finals[0];
        // The same list object is passed to the next call, so three strings take three calls
        // spaced 0.2 seconds apart.
        Finals.RemoveAt(0);

        // The template is made visible only while it is copied, so the copy starts visible; it is
        // hidden again further down.
        m_Content.SetVisible(true);
        GameObject LabObj           = NGUITools.AddChild(m_RootObj, m_Content.GetGameObject());
        if (LabObj == null)
        {
            return;
        }

        NGUILabel       TempLab     = LabObj.GetComponent<NGUILabel>();
        TempLab.Init(LabObj);

        TweenScale      IconScale = LabObj.GetComponent<TweenScale>();
        

        ++m_Now;
        TempLab.name                = m_Content.name + m_Now;
        TempLab.Text                = Content;
        TempLab.transform.localPosition = m_ContentOrgPos;

        // Moves to local Y 250 over 4 seconds with snapping on; when the move completes, the copy
        // is destroyed.
        TempLab.transform.DOLocalMoveY(250, 4, true).SetEase(Ease.OutCubic).OnComplete(() =>
                                                                                      {
                                                                                          CB_MoveEffectFinish(TempLab);
                                                                                      });
        // The fade to alpha 0 lasts 1 second after a 1-second delay, so the text is invisible at 2
        // seconds while the move runs until 4.
        DOTween.ToAlpha(() => TempLab.GetUILabel().color
                          , x => TempLab.GetUILabel().color = x
                          , 0, 1).SetDelay(1).SetEase(Ease.OutCirc);


        m_Content.SetVisible(false);

        // Continues with the rest of the list only while strings remain.
        if (Finals.Count > 0)
        {
            List<object> Parms = new List<object>();
            Parms.Add(Finals);
            Project1App.instance.StartCoroutineForCommon(new CallBackForCommonWithParms(CB_AddShowEffect), Parms, 0.2f);
        }
    }

    public void SetFaile()
    {
        m_RootObj.SetActive(true);

        List<string> Finals = new List<string>();
        // A single string from the string table goes through the same floating-text path as an
        // attribute diff.
        Finals.Add(GameDataDB.StrID(937));

        List<object> Parms = new List<object>();
        Parms.Add(Finals);

        Project1App.instance.StartCoroutineForCommon(new CallBackForCommonWithParms(CB_AddShowEffect), Parms, 0.01f);
    }

    void CB_MoveEffectFinish(NGUILabel TempLab)
	{
		if(TempLab == null)
		{
            return;
		}

        NGUITools.Destroy(TempLab.GetGameObject());
	}
}
