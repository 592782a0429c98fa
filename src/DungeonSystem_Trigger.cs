/*
 * Collects the scene's trigger controllers into two ID-keyed tables and serves lookups from them.
 * SetupDungeon_GetTrigger scans for objects whose name contains TriggerGearGroup. It registers
 * their direct children named TriggerToGear_<n> or TriggerFromGear_<n> that carry an
 * M_TriggerController. GetTrigger then reads the table picked by trigger type. Release empties
 * both tables and is needed before scanning again, since the scan adds to whatever is already
 * there.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------
// Desc	: 控制副本中內會用到的物件(機關), 劇本事件, 副本通關事件等等
//--------------------------------------------------
public class DungeonSystem_Trigger
{
    private Dictionary<int, M_TriggerController> m_TriggerToGears = new Dictionary<int, M_TriggerController>();
    private Dictionary<int, M_TriggerController> m_TriggerFromGears = new Dictionary<int, M_TriggerController>();

    //離開副本時的Release
    public void Release()
    {
        m_TriggerToGears.Clear();
        m_TriggerFromGears.Clear();
    }

    //從場景上撈出與Trigger有關的物件存起來做控制
    public void SetupDungeon_GetTrigger()
    {
        //先取出場景上所有物件
        Object[] ObjSce = GameObject.FindObjectsOfType(typeof(Transform));
        List<Transform> ListTriggerGearGroup = new List<Transform>();
        foreach (Object oScene in ObjSce)
        {
            //先找出所有Name內有TriggerGearGroup的物件
            int Index1 = oScene.name.IndexOf("TriggerGearGroup");
            if (Index1 != -1)
            {
                Transform pTempTransform = oScene as Transform;
                if (pTempTransform != null)
                {
                    ListTriggerGearGroup.Add(pTempTransform);
                }
            }
        }
        //找出TriggerGearGroup底下的機關
        foreach (Transform TriggerGearGroup in ListTriggerGearGroup)
        {
            // Iterating a Transform yields its direct children only, so gears nested deeper are
            // not registered.
            foreach (Transform Gear in TriggerGearGroup)
            {
                string IDString = "TriggerToGear_";
                if (Gear.name.IndexOf(IDString) >= 0)
                {
                    // If the suffix fails to parse, ID is set to -1 and the gear is not
                    // registered.
                    int ID = 0;
                    // The number is read from a fixed offset equal to the prefix length, so the
                    // prefix must start the name. TriggerToGear_7 gives 7, while
                    // Door_TriggerToGear_7 reads Gear_7 and fails.
                    if (!int.TryParse(Gear.name.Substring(IDString.Length), out ID))
                        ID = -1;
                    if (ID != -1)
                    {
                        M_TriggerController pGear = Gear.GetComponent<M_TriggerController>();
                        if (pGear != null)
                        {
                            // On a duplicate ID, the first controller found stays registered and
                            // the later one is only logged.
                            if (m_TriggerToGears.ContainsKey(ID))
                            {
                                Debug.LogWarning("TriggerToGear已存在相同ID: " + ID);
                            }
                            else
                            {
                                m_TriggerToGears.Add(ID, pGear);
                            }
                        }
                    }
                }
                else
                {
                    // A name that contains the TriggerToGear_ prefix is never checked for this
                    // one.
                    IDString = "TriggerFromGear_";
                    if (Gear.name.IndexOf(IDString) >= 0)
                    {
                        int ID = 0;
                        if (!int.TryParse(Gear.name.Substring(IDString.Length), out ID))
                            ID = -1;
                        if (ID != -1)
                        {
                            M_TriggerController pGear = Gear.GetComponent<M_TriggerController>();
                            if (pGear != null)
                            {
                                if (m_TriggerFromGears.ContainsKey(ID))
                                {
                                    Debug.LogWarning("TriggerFromGears已存在相同ID: " + ID);
                                }
                                else
                                {
                                    m_TriggerFromGears.Add(ID, pGear);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    #region DungeonSystem_Trigger 操作 與 對外開放Perbit : 回傳1個 Trigger MiniGear
    public M_TriggerController GetTrigger(ENUM_TriggerType TriggerType, int TriggerID)
    {
        // Returns null for a negative ID without a lookup, and also for a missing ID or an
        // unhandled type.
        if (TriggerID < 0)
        {
            return null;
        }

        M_TriggerController pGear = null;

        switch (TriggerType)
        {
            case ENUM_TriggerType.TriggerToGear:
                m_TriggerToGears.TryGetValue(TriggerID, out pGear);
                break;

            case ENUM_TriggerType.TriggerFromGear:
                m_TriggerFromGears.TryGetValue(TriggerID, out pGear);
                break;

            default:
                break;
        }

        return pGear;
    }
    #endregion
}
