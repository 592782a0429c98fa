/*
 * Turns drags on a scroll-view plane into two callbacks: live horizontal deltas go to the rotate
 * callback, and on release the plane's x offset from where Init found it goes to the change-role
 * callback. Init must run first; an unset callback is skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

//使用者介面工具

public class cUIChangeRolePanel{
    public const float CHANGE_DRAG_DIFF = 10f;
    public const float ROTATE_DRAG_DIFF = 0.01f;

    private NGUIScrollView m_ScrollView;
    private ChangeRoleCB m_ChagenRoleCB;
    private RotateRoleCB m_RotateRoleCB;
    private Vector3 m_ScrollViewOrgPos = Vector3.zero;

    private float m_Timer;

    public cUIChangeRolePanel() {
    }

    public void Init(GameObject BaseUI, string PlaneName)
    {
        this.m_ScrollView = NGUICustomTools.GetChild<NGUIScrollView>(BaseUI, PlaneName);

        this.m_ScrollView.OnDragFinishedCallBack = new NGUIEventCallBack(this.OnDragPlan_DragFinished);
        this.m_ScrollView.OnDragingCallBack = new NGUIEventCallBack(this.OnDragPlan_Draging);

        this.m_ScrollViewOrgPos = this.m_ScrollView.GetGameObject().transform.localPosition;

    }

    public void SetChangeRoleCB(ChangeRoleCB pCB){
        this.m_ChagenRoleCB = pCB;
    }

    public void SetRotateRoleCB(RotateRoleCB pCB){
        this.m_RotateRoleCB = pCB;
    }

    private void OnDragPlan_DragFinished(NGUIElement Element, object UserData)
    {
        float NowTime = Time.realtimeSinceStartup;

        // Drag-finished events less than 0.75 s after the last accepted one are dropped.
        if(NowTime-m_Timer<0.75f){
            return;
        }

        m_Timer=NowTime;

        Vector3 target = this.m_ScrollView.GetGameObject().transform.localPosition;

        // E.g. original x 0 and current x 25 gives 25, above CHANGE_DRAG_DIFF (10), so the
        // callback fires; -5 is ignored.
        float diffValue=target.x - this.m_ScrollViewOrgPos.x;

        if(Mathf.Abs(diffValue)>CHANGE_DRAG_DIFF && this.m_ChagenRoleCB!=null){
            this.m_ChagenRoleCB(diffValue);
        }

    }

    private void OnDragPlan_Draging(NGUIElement Element, object UserData)
    {

        // UserData is unboxed as the Vector2 drag delta; only its x part drives rotation.
        Vector2 target = (Vector2)UserData;

        float diffValue = target.x;

        if(Mathf.Abs(diffValue)>ROTATE_DRAG_DIFF && this.m_RotateRoleCB!=null){

            this.m_RotateRoleCB(diffValue);
        }

    }




}
