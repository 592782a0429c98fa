/*
 * Holds a reference to one moving object and computes steering forces for it; the AI update path
 * registers the object through SetMovingObject and then calls Seek.
 */
using UnityEngine;

public class C_MovingDirector
{
    //===========================================================================
    private C_MovingObj m_MovingObject;

    //===========================================================================
    public C_MovingDirector()
    {
        ClearMovingDirector();
    }

    public void ClearMovingDirector()
    {

    }

    public void SetMovingObject(C_MovingObj pMovingObj)
    {
        m_MovingObject = pMovingObj;
    }

    //===========================================================================
    public Vector3 Calculate()
    {
        return Vector3.zero;
    }

    /// <summary>
    /// The force is the desired velocity (full max speed straight at the target) minus the current
    /// velocity. At the origin, moving (0,0,1) with max speed 2 toward target (4,0,0), it returns
    /// (2,0,-1). A target at the object's own position normalizes to zero and yields just the
    /// negated velocity.
    /// </summary>
    public Vector3 Seek(Vector3 TargetPos)
    {
        Vector3 TargetDir = TargetPos - m_MovingObject.GetPosition();
        TargetDir.Normalize();

        Vector3 DesiredVelocity = TargetDir * m_MovingObject.GetMaxSpeed();
        return (DesiredVelocity - m_MovingObject.GetVelocity());
    }

    public Vector3 Flee(Vector3 TargetPos)
    {
        return Vector3.zero;
    }

    public Vector3 Arrive(Vector3 TargetPos, int deceleration)
    {
        return Vector3.zero;
    }

    public Vector3 Pursuit(C_MovingObj evader)
    {
        return Vector3.zero;
    }

    public Vector3 Evade(C_MovingObj pursuer)
    {
        return Vector3.zero;
    }
}
