/*
 * Drives a healing ball toward its target sprite each frame. Once within MovingRange it starts a
 * C_MovingObj along the direction to the target, re-aims it every frame and copies its position to
 * the transform. Within CollisionRadius it asks the healing-ball system to collect the ball.
 */
using UnityEngine;
using DG.Tweening;

public class M_HealingBallMoving : MonoBehaviour
{
    public int BallObjID;
    public float MovingRange;
    public float CollisionRadius;
    public GameObjectSprite TargetGameObjSprite;
    public float Speed;

    private bool m_OnMoving;
    
    private C_MovingObj m_MovingObj = new C_MovingObj();

    void Start()
    {
        
    }

    void Update()
    {
        if (TargetGameObjSprite == null)
        {
            Debug.LogWarning("M_HealingBallMoving中沒有指定目標");
            return;
        }
        Vector3 TargetPos = TargetGameObjSprite.GetPosition();
        Vector3 MyPos = this.transform.position;

        Vector3 Dir = TargetPos - MyPos;
        Dir.Normalize();

        float fDistance = Vector3.Distance(MyPos, TargetPos);

        if (m_OnMoving == false)
        {
            if (fDistance < MovingRange)
            {
                m_OnMoving = true;
                m_MovingObj.CreateObj(this.transform.position, Dir, Speed);
            }
        }

        // This runs before the moving-flag check, so a target inside CollisionRadius collects the
        // ball even if the ball never started moving.
        if (fDistance <= CollisionRadius)
        {
            Project1App.instance.HealingBallSys.DeleteBallAndHealing(BallObjID);
            m_OnMoving = false;
            return;
        }

        if (m_OnMoving == false)
        {
            return;
        }
        
        m_MovingObj.SetDirection(Dir);
        // C_MovingObj takes milliseconds: a 0.016 second frame passes 16.
        m_MovingObj.Update((int)(Time.deltaTime * 1000), false);
        this.transform.position = m_MovingObj.GetPosition();
    }

}
