/*
 * Moves an object by tween when a set of switches meets a condition. Start registers this manager
 * with each controller in its open and close lists. A controller then calls OnTrigger on every
 * state change. Each list that contains that controller is checked against its condition type and,
 * if the condition is met, plays its tween.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------
// Desc	: 副本內用來管理是 M_TriggerController 條件成立後的事件 ※需搭配 M_TriggerController
//--------------------------------------------------
public class M_TriggerManager : MonoBehaviour
{
    [SerializeField]
    private ENUM_TriggerConditionType m_ConditionTypeForOpen;//條件成立做的條件
    [SerializeField]
    private ENUM_TriggerConditionType m_ConditionTypeForClose;//條件成立做的條件
    [SerializeField]
    private TweenPosition m_TweenPosForOpen;//搖桿四(來源是 TweenPosition )
    [SerializeField]
    private TweenPosition m_TweenPosForClose;//搖桿四(來源是 TweenPosition )
    [SerializeField]
    private List<M_TriggerController> m_TriggerListForOpen = new List<M_TriggerController>();//機關(最多開四個)
    [SerializeField]
    private List<M_TriggerController> m_TriggerListForClose = new List<M_TriggerController>();//機關(最多開四個)
    
    void Start()
    {
        foreach (M_TriggerController item in m_TriggerListForOpen)
        {
            if(item == null)
            {
                continue;
            }
            item.AddTriggerManager(this);
        }

        foreach (M_TriggerController item in m_TriggerListForClose)
        {
            if (item == null)
            {
                continue;
            }
            item.AddTriggerManager(this);
        }
    }

    void Update()
    {
    }

    public void OnTrigger(M_TriggerController Trigger)
    {
        // The open and close checks are independent, so a controller in both lists runs both, open
        // first.
        int findMinibiaDBFID = m_TriggerListForOpen.FindIndex(delegate (M_TriggerController r)
        {
            return Trigger.Equals(r);
        });

        if(findMinibiaDBFID != -1)
        {
            TriggerEvent(m_ConditionTypeForOpen, m_TriggerListForOpen, m_TweenPosForOpen);
        }

        findMinibiaDBFID = m_TriggerListForClose.FindIndex(delegate (M_TriggerController r)
        {
            return Trigger.Equals(r);
        });

        if (findMinibiaDBFID != -1)
        {
            TriggerEvent(m_ConditionTypeForClose, m_TriggerListForClose, m_TweenPosForClose);
        }
    }

    private void TriggerEvent(ENUM_TriggerConditionType ConditionType, List<M_TriggerController> ListTriggerController, TweenPosition Tween)
    {
        // An empty list or a missing tween means nothing happens for that side.
        if (ListTriggerController.Count == 0)
            return;

        if (Tween == null)
            return;

        bool AllOn = true;
        bool OneOn = false;
        bool AllOff = true;
        // Because null entries are left out of the tally, a list holding only nulls counts as both
        // AllOn and AllOff.
        foreach (var item in ListTriggerController)
        {
            // Skips null entries here, as Start does.
            if (item == null)
            {
                continue;
            }
            if (item.GetOn() == true)
            {
                OneOn = true;
                AllOff = false;
            }
            else
            {
                AllOn = false;
            }
        }

        bool IsTrue = false;
        switch (ConditionType)
        {
            // Example with two controllers, one on and one off: AllOn is false, OneOn is true and
            // AllOff is false.
            case ENUM_TriggerConditionType.AllOn:
                if (AllOn == true)
                {
                    IsTrue = true;
                }
                break;
            case ENUM_TriggerConditionType.OneOn:
                if (OneOn == true)
                {
                    IsTrue = true;
                }
                break;
            case ENUM_TriggerConditionType.AllOff:
                if (AllOff == true)
                {
                    IsTrue = true;
                }
                break;
            default:
                break;
        }

        if (IsTrue == true)
        {
            // A tween that is still enabled, or whose to position already equals this manager's
            // own local position, is not restarted.
            if (Tween.enabled == true || Tween.to == transform.localPosition)
            {
                return;
            }

            // With a positive amountPerDelta, the tween is reset to its beginning before being
            // enabled, so it plays from its start again.
            if (Tween.amountPerDelta > 0)
            {
                Tween.ResetToBeginning();
            }
            Tween.enabled = true;
        }
    }

}
