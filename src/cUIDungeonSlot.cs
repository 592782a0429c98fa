/*
 * Wraps one stage node on the dungeon map. InitDungeonSlot records the stage ID and slot type and,
 * for every type except Root, finds the node's button, stores caller data on it and applies
 * type-specific visuals from the stage template. The container then drives the slot through
 * visibility, selection, alpha and star updates. Root slots keep only their GameObject and have no
 * button, so calls that use the button check it for null first.
 */
using UnityEngine;
using GameFramework;
using static GameDataDB;

public class cUIDungeonSlot
{
    private GameObject m_RootGameObj = null;
    private int m_DungeonDBFID = 0;//關卡在DB中的ID
    private ENUM_DungeonSlotType m_emDungeonSlotType = ENUM_DungeonSlotType.Invalid;
    private GameObject m_UserGuideObj = null;//教學對應的GameObject

    /// <summary>
    /// Null for Root slots and whenever initialization stops before the lookup; the container
    /// attaches the click callback to this button for Elite and Achievement slots.
    /// </summary>
    public NGUIButton Button = null;//紀錄副本自身的按鈕
    //星數專用
    private NGUILabel m_StarLab = null;
    private NGUIProgressBar m_StarPrgBar = null;

    public cUIDungeonSlot()
    {
    }

    ////////////////////////////////////////////////////////////////
    //public
    //////////////////////////////////////////////////////////////// 
    public void InitDungeonSlot(GameObject GameObjectParent, ENUM_DungeonSlotType emDungeonSlotType,
                        int DungeonDBFID, object UserData)
    {
        // Type and ID are stored before the null check, so GetDungeonType and GetDungeonDBFID
        // still answer for a slot whose parent was null.
        m_emDungeonSlotType = emDungeonSlotType;
        m_DungeonDBFID = DungeonDBFID;

        if (GameObjectParent == null)
        {
            Debug.LogWarning("InitDungeonSlot:傳入的GameObjectParam是null");
            return;
        }
        m_RootGameObj = GameObjectParent;
        // Root slots stop here, before the button lookup, so their Button stays null.
        if (m_emDungeonSlotType == ENUM_DungeonSlotType.Root)
        {
            return;
        }

        Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        // The container passes the slot itself here, and its click handler casts the value back to
        // cUIDungeonSlot.
        Button.SetUserData(UserData);

        S_Dungeon_Tmp _DungeonTmp = DungeonDB.GetData(m_DungeonDBFID);
        // A missing template leaves the button in place but skips the sprite change and the
        // MakePixelPerfect call.
        if (_DungeonTmp == null)
        {
            return;
        }

        switch (m_emDungeonSlotType)
        {
            case ENUM_DungeonSlotType.Normal:
            case ENUM_DungeonSlotType.Root:
                {
                }
                break;
            case ENUM_DungeonSlotType.Achievement:
                {
                    // A null or empty MapIcon keeps the prefab's own sprite.
                    if (_DungeonTmp.MapIcon != null && _DungeonTmp.MapIcon.Length > 0)
                    {
                        Button.SetSpriteName(_DungeonTmp.MapIcon);
                    }
                }
                break;
            case ENUM_DungeonSlotType.Elite:
                {
                    // Elite slots cache the star label and bar for UpdateEliteInfo; the label
                    // stays blank until that method runs.
                    m_StarLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "StarLab");
                    m_StarLab.Text = string.Empty;
                    m_StarPrgBar = NGUICustomTools.GetChild<NGUIProgressBar>(GameObjectParent, "StarPrgBar");
                }
                break;
            case ENUM_DungeonSlotType.Active:
                {
                    if (_DungeonTmp.MapIcon != null && _DungeonTmp.MapIcon.Length > 0)
                    {
                        Button.SetSpriteName(_DungeonTmp.MapIcon);
                    }
                }
                break;
        }
        Button.MakePixelPerfect();
    }

    /// <summary>
    /// Refreshes the star display from the role system, keyed by the template's chapter number; it
    /// does nothing for non-Elite slots or when either star widget is missing.
    /// </summary>
    public void UpdateEliteInfo()
    {
        if (m_emDungeonSlotType != ENUM_DungeonSlotType.Elite)
        {
            return;
        }

        if (m_StarLab == null || m_StarPrgBar == null)
        {
            return;
        }

        S_Dungeon_Tmp _DungeonTmp = DungeonDB.GetData(m_DungeonDBFID);
        if (_DungeonTmp == null)
        {
            Debug.LogWarning("cUIDungeonSlot.Update:無法取得關卡[" + m_DungeonDBFID + "]的樣版");
            return;
        }

        int StarMax = 0;
        int StarRecord = 0;
        Project1App.RoleSys().GetDungeonData_StarInfo(_DungeonTmp.ChNo, ref StarMax, ref StarRecord);

        m_StarLab.SetVisible(true);
        // Uses an NGUI colour tag: with 7 of 9 stars the text is "[f0b000]7[-]/9", so only the
        // record is coloured. The bar below spans 0 to StarMax.
        m_StarLab.Text = string.Format("{0}{1}[-]/{2}", "[f0b000]", StarRecord, StarMax);
        m_StarPrgBar.SetRange(0, StarMax);
        m_StarPrgBar.SetValue(StarRecord, false);
    }

    public void SetStarLabVisible(bool bValue)
    {
        if (m_StarLab != null)
        {
            m_StarLab.SetVisible(bValue);
        }
    }

    public int GetDungeonDBFID()
    {
        return m_DungeonDBFID;
    }

    public ENUM_DungeonSlotType GetDungeonType()
    {
        return m_emDungeonSlotType;
    }

    public void SetVisible(bool bValue)
    {
        m_RootGameObj.SetActive(bValue);
    }

    public void OnSelected(bool bValue)
    {
        if (Button != null)
        {
            Button.OnSelected(bValue);
        }
    }

    public void SetAlpha(float fValue)
    {
        if (Button != null)
        {
            Button.SetAlpha(fValue);
        }
    }

    public Vector3 GetPostion()
    {
        return m_RootGameObj.transform.position;
    }

    public GameObject GetGameObject()
    {
        return m_RootGameObj;
    }

    public bool IsUserGuideGameObjectExist()
    {
        return (m_UserGuideObj != null);
    }

    /// <summary>
    /// Attaches a guide object under the slot root at zero offset. Only the first non-null object
    /// is kept and later calls are ignored; IsUserGuideGameObjectExist reports whether one is
    /// attached.
    /// </summary>
    public void SetUserGuideGameObject(GameObject UserGuideObj)
    {
        if (UserGuideObj == null)
        {
            Debug.LogWarning("SetUserGuideGameObject:要加入的教學GameObject是空的");
            return;
        }

        if (m_UserGuideObj != null)
        {
            return;
        }
        m_UserGuideObj = UserGuideObj;
        NGUICustomTools.AddGameObject(m_RootGameObj, m_UserGuideObj, Vector3.zero);
    }
}
