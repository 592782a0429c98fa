/*
 * Plays queued floating text and sprite popups one after another under a root UI object. Init must
 * run first: it finds the template content object, remembers its start position and hides the
 * root. AddEffect and ShowRoleAttrDiff append to a shared queue and, when no chain is running,
 * schedule CB_AddUIEffect. That method clones the template for the first entry, fades and raises
 * the clone, then reschedules itself after that entry's WaitTime until the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
using DG.Tweening;

/// <summary>
/// One queued popup: emType picks label or sprite, strInfo is the text or sprite name, DelayTime
/// delays the fade and WaitTime is the gap before the next popup starts.
/// </summary>
public class UIEffect
{
    public ENUM_UIEFFECT emType;
    public string strInfo;
    public float DelayTime;
    public float WaitTime;

    public UIEffect()
    {
        emType = ENUM_UIEFFECT.Text;
        strInfo = string.Empty;
        WaitTime = 0.0f;
    }
}

public class cUIEffectTools
{
    GameObject m_RootObj;
    GameObject m_Content;
    Vector3 m_ContentOrgPos;

    List<string> m_TextList = new List<string>();
    List<string> m_SpriteList = new List<string>();
    int m_Now;

    List<UIEffect> m_UIEffectList = new List<UIEffect>();
    /// <summary>
    /// True while no CB_AddUIEffect chain is scheduled; the enqueuing methods start a chain only
    /// when it is set.
    /// </summary>
    bool m_UIEffectFinish = true;

    //----------------------------------------------------------------
    public cUIEffectTools()
    {
    }

    public void Init(GameObject BaseGUI, string ContentName)
    {
        m_RootObj = BaseGUI;
        m_Content = NGUICustomTools.GetGameObject(BaseGUI, ContentName, true);
        m_ContentOrgPos = m_Content.transform.localPosition;

        m_RootObj.SetActive(false);
    }

    public void Release()
    {

    }

    public void Hide()
    {
        // Hiding marks the chain finished and hides the root but leaves queued entries, so the
        // next enqueue plays them too.
        m_UIEffectFinish = true;
        if( m_RootObj )
        {
            m_RootObj.SetActive(false);
        }
    }

    //---------------------------------------------------------------
    // ShowRoleAttrDiff
    //---------------------------------------------------------------
    public void ShowRoleAttrDiff(S_RoleAttr OldAttr, S_RoleAttr NewAttr, bool bOnlyShowGood = false, float DelayTime = 0.0f, float WaitTime = 0.0f)
    {
        m_RootObj.SetActive(true);
        List<string> OutInfo = new List<string>();
        // Each attribute difference line from the final attributes becomes its own text popup with
        // the same delay and wait.
        cUIShowInfo.GetRoleAttrFinishInfo(OldAttr.sFinial, NewAttr.sFinial, OutInfo, false, bOnlyShowGood);

        foreach (string s in OutInfo)
        {
            UIEffect ShowEffect = new UIEffect();
            ShowEffect.emType = ENUM_UIEFFECT.Text;
            ShowEffect.strInfo = s;
            ShowEffect.DelayTime = DelayTime;
            ShowEffect.WaitTime = WaitTime;

            m_UIEffectList.Add(ShowEffect);
        }

        if (m_UIEffectFinish == true)
        {
            Project1App.instance.StartCoroutineForCommon(new CallBackForCommon(CB_AddUIEffect), 0.0f);
        }
    }

    public void AddEffect(ENUM_UIEFFECT emType, string strInfo, float DelayTime = 0.0f, float WaitTime = 0.0f)
    {
        m_RootObj.SetActive(true);

        UIEffect ShowEffect = new UIEffect();
        ShowEffect.emType = emType;
        ShowEffect.strInfo = strInfo;
        ShowEffect.DelayTime = DelayTime;
        ShowEffect.WaitTime = WaitTime;

        m_UIEffectList.Add(ShowEffect);

        if (m_UIEffectFinish == true)
        {
            Project1App.instance.StartCoroutineForCommon(new CallBackForCommon(CB_AddUIEffect), 0.0f);
        }
    }

    public void CB_AddUIEffect()
    {
        if (m_UIEffectList.Count == 0) { return; }
        
        // Entries with empty text are discarded before one is taken, so a queue holding only empty
        // entries ends the chain here.
        m_UIEffectList.RemoveAll(item => item.strInfo == string.Empty);
        if (m_UIEffectList.Count == 0) { return; }

        m_UIEffectFinish = false;

        UIEffect Info = m_UIEffectList[0];
        m_UIEffectList.RemoveAt(0);

        // The template is switched on only while it is cloned, so the clone starts active while
        // the template itself is hidden again below.
        m_Content.SetActive(true);        
        GameObject TempObj = NGUITools.AddChild(m_RootObj, m_Content);
        if (TempObj == null)
        {
            return;
        }
        TempObj.name = m_Content.name + m_Now;
        TempObj.transform.localPosition = m_ContentOrgPos;

        // Text entries get a label and sprite entries a pixel-perfect sprite; either fades to
        // alpha 0 over one second after DelayTime. Other types get no visual.
        switch (Info.emType)
        {
            case ENUM_UIEFFECT.Text:
                {
                    //Label
                    NGUILabel TempLab = TempObj.AddComponent<NGUILabel>();
                    TempLab.Init(TempObj);
                    TempLab.Text = Info.strInfo;

                    //Action
                    DOTween.ToAlpha(()=> TempLab.GetUILabel().color, x => TempLab.GetUILabel().color = x, 0.0f, 1.0f).SetDelay(Info.DelayTime).SetEase(Ease.OutCirc);
                }
                break;

            case ENUM_UIEFFECT.Sprite:
                {
                    //Sprite
                    NGUISprite TempSprite = TempObj.AddComponent<NGUISprite>();
                    TempSprite.Init(TempObj);
                    TempSprite.SetSpriteName(Info.strInfo);
                    TempSprite.MakePixelPerfect();

                    //Action
                    DOTween.ToAlpha(()=> TempSprite.GetUISprite().color, x => TempSprite.GetUISprite().color = x, 0.0f, 1.0f).SetDelay(Info.DelayTime).SetEase(Ease.OutCirc);
                }
                break;
        }

        // Every clone rises to local Y 250 over four seconds, snapped to whole units, and is
        // destroyed when the move completes.
        TempObj.transform.DOLocalMoveY(250.0f, 4.0f, true).SetEase(Ease.OutCubic).OnComplete(() => CB_UIEffectFinish(TempObj));
        m_Now++;

        m_Content.SetActive(false);
        // Further entries are shown after this entry's WaitTime; an empty queue marks the chain
        // finished so the next enqueue starts a new one.
        if (m_UIEffectList.Count > 0)
        {
            Project1App.instance.StartCoroutineForCommon(new CallBackForCommon(CB_AddUIEffect), Info.WaitTime);
        }
        else
        {
            m_UIEffectFinish = true;
        }
    }

    private void CB_UIEffectFinish(GameObject TempObj)
    {
        if (TempObj == null)
        {
            return;
        }

        NGUITools.Destroy(TempObj);
    }
}
