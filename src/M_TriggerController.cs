/*
 * A scene switch that holds an on or off state and tells every registered M_TriggerManager
 * whenever the state is set. When the main player enters its trigger collider, it either flips the
 * state or forces it on, depending on m_CanToggleOff. Managers add themselves through
 * AddTriggerManager in their own Start.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------
// Desc	: 副本內用來控制MiniGear開關的Controller, ※需搭配 M_TriggerManager
//--------------------------------------------------
public class M_TriggerController : MonoBehaviour
{
    [SerializeField]
    private bool m_On;
    [SerializeField] 
    private bool m_CanToggleOff;
    [SerializeField]
    private List<M_TriggerManager> m_TriggerManager = new List<M_TriggerManager>();

    void Start()
    {
    }

    void Update()
    {
    }

    public void AddTriggerManager(M_TriggerManager TriggerManager)
    {
        int findMinibiaDBFID = m_TriggerManager.FindIndex(delegate (M_TriggerManager r)
        {
            return r.Equals(TriggerManager);
        });

        // A manager already present is not added again, so a manager that lists this controller in
        // both of its lists is notified once per SetOn.
        if (findMinibiaDBFID != -1)
            return;

        m_TriggerManager.Add(TriggerManager);
    }


    public bool GetOn()
    {
        return m_On;
    }
    public void SetOn(bool value)
    {
        m_On = value;
        // Managers are notified even when the value does not change, such as SetOn(true) on a
        // switch that is already on.
        foreach (M_TriggerManager item in m_TriggerManager)
        {
            if (item != null)
            {
                item.OnTrigger(this);
            }
        }
    }

    void OnTriggerEnter(Collider PlayerCollider)
    {
        //取得玩家角色之碰撞框
        PlayerSprite pPlayer = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
        // Compares against the main player's GameObject, so any other collider entering does
        // nothing.
        if (pPlayer != null && pPlayer.GetGameObject() == PlayerCollider.gameObject)
        {
            Debug.Log("玩家進去觸發區域!!");

            if (m_CanToggleOff == true)
            {
                //開關現在狀態
                SetOn(!m_On);
            }
            else
            {
                SetOn(true);
            }
        }
    }
    void OnTriggerExit(Collider PlayerCollider)
    {
        //取得玩家角色之碰撞框
        PlayerSprite pPlayer = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
        if (pPlayer != null && pPlayer.GetGameObject() == PlayerCollider.gameObject)
        {
            Debug.Log("玩家離開觸發區域!!");
        }
    }
}
