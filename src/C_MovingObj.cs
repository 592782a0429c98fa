/*
 * Simulates a point that moves by its velocity plus a set of added forces, with elapsed time given
 * in milliseconds and converted to seconds. Direction and speed are stored separately, and
 * velocity is rebuilt from them lazily through a dirty flag. Three update paths share the position
 * step: Update moves straight; Update_ForMagicObj_MultiBall first turns toward a target at a
 * capped rate; Update_ForAIObj accelerates velocity with a steering force from C_MovingDirector.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_MovingObj
{
    //===========================================================================
    private const float m_MinAngle = 1f;

    //===========================================================================
    private int m_ID;
    /// <summary>
    /// Set by CreateObj, SetDirection and SetSpeed; ReCal then normalizes direction and recomputes
    /// velocity as direction times speed.
    /// </summary>
    private bool m_bNeedReCal;
    private Vector3 m_pos;
    private Vector3 m_direction;
    private Vector3 m_velocity;
    private float m_InitSpeed;
    private float m_Speed;
    private float m_MaxSpeed;
    /// <summary>
    /// Added forces persist across updates until ClearEffectForce and are summed into velocity on
    /// each step.
    /// </summary>
    private List<Vector3> m_effect_force = new List<Vector3>();

    //===========================================================================
    public C_MovingObj()
    {
        m_pos = Vector3.zero;
        m_direction = Vector3.forward;
        m_velocity = Vector3.zero;
        m_bNeedReCal = true;
        m_Speed = 0.0f;
        m_ID = -1;
    }

    //===========================================================================
    public void CreateObj(Vector3 Positon, Vector3 Direction,float Speed)
    {
        m_pos = Positon;
        m_direction = Direction;
        m_Speed = Speed;
        m_bNeedReCal = true;
        ReCal();  
    }

    public float Update(int time_elapsed, bool bCheckPosition = false)
    {
        ReCal();

        Vector3 EffectForce = Vector3.zero;
        GetEffectForce(ref EffectForce);
        
        Vector3 CachePos = m_pos;
        // Forces are added to velocity as units per second, with no mass: velocity (0,0,5), one
        // force (1,0,0) and 200 ms move by (0.2,0,1), returning about 1.02.
        CachePos += (m_velocity + EffectForce) * time_elapsed / 1000f;           //化成秒!
        float fDeltaMove = Vector3.Distance(CachePos, m_pos);

        m_pos = CachePos;
        return fDeltaMove;
    }

    public float Update_ForMagicObj_MultiBall(int time_elapsed, Vector3 Target, float MaxTurnAngle, bool bCheckPosition = false)
    {
        Vector3 TargetDir = Target - m_pos;
        TargetDir.Normalize();
       
        // A zero Target disables homing, and unit directions closer than 0.01 are treated as
        // already aligned.
        if (Target != Vector3.zero && Vector3.Distance(TargetDir, m_direction) > 0.01f)
        {
            float Angle = VectorTool.AngleAroundAxis(TargetDir, m_direction, Vector3.up);
            // A zero elapsed time becomes 1 ms; the adjusted value is also passed to Update, so
            // the object still moves one millisecond's worth.
            if (time_elapsed == 0)
            {
                time_elapsed = 1;
            }

            // The angle from AngleAroundAxis is negated before use, and its sign picks the turn
            // direction; MaxTurnAngle caps it, and multiplying by seconds makes the cap a rate in
            // degrees per second.
            float TempAngle = -Angle;
            if (Mathf.Abs(TempAngle) > MaxTurnAngle)
            {
                if (TempAngle >= 0)
                {
                    TempAngle = MaxTurnAngle;
                }
                else
                {
                    TempAngle = -MaxTurnAngle;
                }
            }

            // With a 90 degree error and MaxTurnAngle 180, a 20 ms step turns 1.8 degrees; a 5 ms
            // step gives 0.45, which is raised to 1 below.
            float _rotate = TempAngle * time_elapsed / 1000f;           //換成秒!

            //避免量測角度過小所造成Fliker (小於1度則層級至1度)
            if (Mathf.Abs(_rotate) < m_MinAngle)
            {
                // When the full error exceeds 1 degree, the step is raised to 1; otherwise it is
                // set to the whole error, so a 0.5 degree error is closed in one step.
                if (Mathf.Abs(TempAngle) > m_MinAngle)
                {
                    if (_rotate >= 0)
                    {
                        _rotate = m_MinAngle;
                    }
                    else
                    {
                        _rotate = -m_MinAngle;
                    }
                }
                else
                {
                     if (_rotate >= 0)
                     {
                         _rotate = Mathf.Abs(TempAngle);
                     }
                     else
                     {
                         _rotate = -Mathf.Abs(TempAngle);
                     }
                }
            }

            Vector3 newDirection = m_direction;

            Quaternion ent = Quaternion.Euler(0, _rotate, 0);
            newDirection = ent * newDirection;
            SetDirection(newDirection);
        }

        return Update(time_elapsed, bCheckPosition);
    }

    public double Update_ForAIObj(int time_elapsed, C_MovingDirector pMovingDirector, Vector3 TargetPos, bool bCheckPosition)
    {
        if(pMovingDirector == null)
            return 0.0;

        // The director is pointed at this object before Seek, which reads its position, velocity
        // and max speed.
        pMovingDirector.SetMovingObject(this);

        Vector3 steeringForce = pMovingDirector.Seek(TargetPos);

        //Acceleration = Force / Mass
        Vector3 acceleration = steeringForce / 1.0f;

        //update velocity
        m_velocity += acceleration * time_elapsed / 1000f;

        //make sure vehicle does not exceed max velocity
        if (m_velocity.magnitude > GetMaxSpeed())
        {
            // Velocity above max speed is rescaled to exactly max speed, keeping its heading.
            m_velocity.Normalize();
            m_velocity *= GetMaxSpeed();
        }

        //////===========================================
        Vector3 EffectForce = Vector3.zero;
        GetEffectForce(ref EffectForce);

        Vector3 CachePos = m_pos;
        CachePos += (m_velocity + EffectForce) * time_elapsed / 1000f;           //換成秒!
        float fDeltaMove = Vector3.Distance(CachePos, m_pos);
        m_pos = CachePos;

        // Heading follows velocity only when its squared length exceeds 1e-8, so a near-stopped
        // object keeps its last direction; this path does not call ReCal, so velocity carries over
        // between calls.
        if (m_velocity.sqrMagnitude > 0.00000001)
        {
            m_direction = Vector3.Normalize(m_velocity);
        }
        return fDeltaMove;
    }

    public void SetInitSpeed(float Value)
    {
        m_InitSpeed = Value;
    }

    public float GetInitSpeed()
    {
        return m_InitSpeed;
    }
 
    public void SetPosition(Vector3 Value)
    { 
        m_pos = Value;
    }
    
    public Vector3 GetPosition()
    {
        return m_pos;
    }

    public void SetDirection(Vector3 Value)
    {
        // A zero vector is ignored, so the last direction set this way is kept.
        if (Value == Vector3.zero)
        {
            return;
        }
        m_direction = Value;
        m_bNeedReCal = true;
    }

    public Vector3 GetDirection()
    {
        return m_direction;
    }

    public void PushEffectForce(Vector3 Value)
    {
        m_effect_force.Add(Value);
    }

    /// <summary>
    /// Adds the pending forces onto the caller's value rather than replacing it, so callers start
    /// from Vector3.zero.
    /// </summary>
    public void GetEffectForce(ref Vector3 EffectForce)
    {
        foreach (Vector3 ve3 in m_effect_force)
        {
            EffectForce = EffectForce + ve3;
        }
    }

    public void ClearEffectForce()
    {
        m_effect_force.Clear();
    }

    public int GetEffectForceSize()
    {
        return m_effect_force.Count;
    }

    public void SetSpeed(float Speed)
    {
        m_Speed = Speed;
        m_bNeedReCal = true;
    }

    public float GetSpeed()
    {
        return m_Speed;
    }

    public Vector3 GetVelocity()
    {
        return m_velocity;
    }

    public void SetMaxSpeed(float Speed)
    {
        m_MaxSpeed = Speed;
    }

    public float GetMaxSpeed()
    {
        return m_MaxSpeed;
    }

    public void SetID(int ID)
    {
        m_ID = ID;
    }

    public int GetID()
    {
        return m_ID;
    }

    //===========================================================================
    private void ReCal()
    {
        // Skipped when nothing has changed, so a velocity changed by the AI path is not rebuilt
        // until direction or speed is set again.
        if (!m_bNeedReCal)
        {
            return;
        }

        m_direction.Normalize();
        m_velocity = m_direction * m_Speed;
        m_bNeedReCal = false;
    }
}
