/*
 * Maps registered scene objects to click handlers and dispatches mouse releases to them by
 * raycasting from the main camera. SetMainCamera must be called before
 * CheckClickGameObjectAndTriggerEvent, which otherwise only warns. A separate follow target can be
 * set; each FollowObj call asks it to handle its stored button and, until it does, steers the
 * player controller toward it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchTriggerMgr
{
    Camera m_MainCamera;
    Dictionary<GameObject, M_ClickableObject> m_GameObjs = new Dictionary<GameObject, M_ClickableObject>();
    M_ClickableObject m_FollowObj;
    int m_FollowObj_ClickButton;

    public void SetMainCamera(Camera camera)
    {
        m_MainCamera = camera;
    }



    /// <summary>
    /// Clears the camera and the registrations but keeps any follow target.
    /// </summary>
    public void Reset()
    {
        m_MainCamera = null;
        m_GameObjs.Clear();
    }

    /// <summary>
    /// Registering an object twice replaces its handler rather than adding a second one.
    /// </summary>
    public void AddGameObject(GameObject Target, M_ClickableObject Handler)
    {
        if (Target == null) { return; }

        if (m_GameObjs.ContainsKey(Target))
        {
            m_GameObjs[Target] = Handler;
        }
        else
        {
            m_GameObjs.Add(Target, Handler);
        }
    }

    public void DelGameObject(GameObject Target)
    {
        if (Target == null) { return; }

        if (m_GameObjs.ContainsKey(Target))
        {
            m_GameObjs.Remove(Target);
        }
    }

    public void CheckClickGameObjectAndTriggerEvent()
    {
        if (m_MainCamera == null)
        {
            Debug.LogWarning("TouchTriggerMgr 沒有被設定MainCamera");
            return;
        }

        //Check
        bool bMouseLeftButtonUP = false;
        bool bMouseRightButtonUP = false;
        if( Input.GetMouseButtonUp(0) ) { bMouseLeftButtonUP = true; }
        if( Input.GetMouseButtonUp(1) ) { bMouseRightButtonUP = true; }

        // GetMouseButtonUp is true only in the frame the button is released, so handlers fire once
        // per release; releasing both buttons in one frame sends both clicks.
        if( bMouseLeftButtonUP || bMouseRightButtonUP )
        {
            Ray TouchRay = m_MainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] Ret = Physics.RaycastAll(TouchRay);
            foreach (RaycastHit hit in Ret)
            {
                // Every registered object along the ray gets the calls, not only the nearest hit,
                // and OnMouseOver runs whatever OnClick returned.
                if (m_GameObjs.ContainsKey(hit.transform.gameObject) == true)
                {
                    M_ClickableObject ClickedObj = m_GameObjs[hit.transform.gameObject];

                    if (bMouseLeftButtonUP) { ClickedObj.OnClick(0); }
                    if (bMouseRightButtonUP) { ClickedObj.OnClick(1); }
                    ClickedObj.OnMouseOver();
                }
            }
        }

    }

    public void SetFollowObj(M_ClickableObject FollowObj, int MouseButton)
    {
        if (FollowObj == null) { return; }

        m_FollowObj = FollowObj;
        m_FollowObj_ClickButton = MouseButton;
    }

    public bool FollowObj(M_PlayerController Controller)
    {
        if (m_FollowObj == null)
        {
            return false;
        }

        // A false return means the target has not handled the click yet, so the controller keeps
        // moving to it and true is returned; once handled, the target is dropped and false is
        // returned.
        if (m_FollowObj.OnClick(m_FollowObj_ClickButton) == false)
        {
            Vector3 ObjPos = m_FollowObj.transform.position;
            Controller.SetMoveTo(ObjPos);
            return true;
        }
        else
        {
            DelFollowObj();
            return false;
        }
    }

    public void DelFollowObj()
    {
        m_FollowObj = null;
    }
}
