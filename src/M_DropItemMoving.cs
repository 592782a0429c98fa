using UnityEngine;

/// <summary>
/// Like M_HealingBallMoving for drop items: waits until the target comes within MovingRange,
/// flies toward it, and hands the item to the player on contact.
/// </summary>
public class M_DropItemMoving : MonoBehaviour
{
    public DropItemSprite Owner;
    public float MovingRange;
    public float CollisionRadius;
    public GameObjectSprite TargetGameObjSprite;
    public float Speed;

    private bool m_OnMoving;

    void Update()
    {
        if (TargetGameObjSprite == null || Owner == null || Owner.IsPicked())
            return;

        Vector3 TargetPos = TargetGameObjSprite.GetPosition();
        Vector3 MyPos = this.transform.position;
        float fDistance = Vector3.Distance(MyPos, TargetPos);

        if (fDistance <= CollisionRadius)
        {
            Owner.PlayerPick();
            return;
        }

        if (m_OnMoving == false)
        {
            if (fDistance >= MovingRange)
                return;
            m_OnMoving = true;
        }

        this.transform.position = Vector3.MoveTowards(MyPos, TargetPos, Speed * Time.deltaTime);
    }
}
