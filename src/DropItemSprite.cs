using UnityEngine;

/// <summary>
/// The object of one item dropped in a dungeon, built like HealingBallSprite: it pops out of the
/// ground and, once the main player comes within the moving range, flies to the player and asks
/// the server for the pickup. Pets take items through SetPetPick.
/// </summary>
public class DropItemSprite
{
    /// <summary>
    /// Shared by every drop item; it must be set before items are created, because each item reads
    /// it once when it is built.
    /// </summary>
    private static float m_fMovingRange;

    protected GameObject m_DropItemGameObject;
    protected S_DropItemObjGrpahic m_DropItemGraphic;
    protected bool m_bPicked = false;

    public static void SetMovingRange(float fValue)
    {
        m_fMovingRange = fValue;
    }
    //-----------------------------------------------------------------
    public bool Initial(S_DropItemObjGrpahic DropItemGraphic)
    {
        m_DropItemGraphic = DropItemGraphic;
        if (m_DropItemGraphic == null)
        {
            Debug.LogWarning("DropItemSprite.Initial 設定的DropItemGraphic是null");
            return false;
        }

        return CreateUnityGameObject();
    }

    /// <summary>
    /// bPicked: the item disappears because it was picked up, not because the dungeon is cleared.
    /// </summary>
    public void DestroyDropItemSprite(bool bPicked)
    {
        m_bPicked = m_bPicked || bPicked;
        if (m_DropItemGameObject != null)
        {
            UnityEngine.Object.Destroy(m_DropItemGameObject);
            m_DropItemGameObject = null;
        }
    }

    protected bool CreateUnityGameObject()
    {
        // One prefab per drop type, e.g. Characters/DropItem/item_Money
        string strDropItemName = "Characters/DropItem/item_" + m_DropItemGraphic.emType.ToString();

        GameObject ResultPrefab = Resources.Load(strDropItemName) as GameObject;
        if (ResultPrefab == null)
        {
            Debug.LogWarning("DropItemSprite建立時,資源[" + strDropItemName + "]不存在");
            return false;
        }

        m_DropItemGameObject = (GameObject)GameObject.Instantiate(ResultPrefab);
        if (m_DropItemGameObject == null)
        {
            Debug.LogWarning("DropItemSprite建立時,無法產生[" + strDropItemName + "]GameObject");
            return false;
        }

        m_DropItemGameObject.name = "DropItem[" + m_DropItemGraphic.DropItemObjID + "]";
        m_DropItemGameObject.transform.position = m_DropItemGraphic.Position;

        // Items fly to the main player only while the magic system is enabled, like healing balls
        if (Project1App.instance.ClientMagicSys.GetEnable())
        {
            M_DropItemMoving pMoving = m_DropItemGameObject.AddComponent<M_DropItemMoving>();
            pMoving.Owner = this;
            pMoving.MovingRange = m_fMovingRange;
            pMoving.CollisionRadius = 0.5f;
            pMoving.Speed = 7.0f;
            pMoving.TargetGameObjSprite = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
        }

        m_DropItemGameObject.AddComponent<M_DropItemAnim>();
        return true;
    }

    public int GetDropItemID()
    {
        return m_DropItemGraphic.DropItemObjID;
    }

    /// <summary>
    /// Where the item lies; after the object is gone, where it was dropped.
    /// </summary>
    public Vector3 GetPosition()
    {
        if (m_DropItemGameObject != null)
            return m_DropItemGameObject.transform.position;

        return m_DropItemGraphic.Position;
    }

    /// <summary>
    /// Whether a pickup was already asked for, so no one else goes for this item.
    /// </summary>
    public bool IsPicked()
    {
        return m_bPicked;
    }

    public void SetPetPick(bool bValue)
    {
        m_bPicked = bValue;
    }

    /// <summary>
    /// Called by M_DropItemMoving when the item reaches the main player.
    /// </summary>
    public void PlayerPick()
    {
        if (m_bPicked)
            return;

        m_bPicked = true;
        Project1App.instance.DropItemSys.PickupDropItem(GetDropItemID(), -1);
    }
}
