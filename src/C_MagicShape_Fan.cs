/*
 * Tests which magic objects fall inside a fan-shaped area and picks random points inside it.
 * CheckCollision turns each target into the fan's own frame, where the fan faces +z. It then drops
 * targets behind the apex and compares x with the fan's half-width at that depth, allowing for the
 * collision radius. Last, it keeps targets whose distance lies between the near and far limits.
 * Initial or SetViewAngle must run first: with m_tan_value still 0, every target is skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_MagicShape_Fan : C_MagicShape
{
    private float m_ViewAngle; //觀看夾角
    private float m_FarDistance; //遠平面距離
    private float m_NearDistance; //近平明距離
    /// <summary>
    /// Tangent of half the view angle, so the fan's half-width at local depth z is m_tan_value * z.
    /// </summary>
    private float m_tan_value;

    public C_MagicShape_Fan()
    {
        m_emMagicShape = ENUM_MagicShape.Fan;

        m_ViewAngle = 0f;
        m_FarDistance = 0f;
        m_NearDistance = 0f;
        m_tan_value = 0f;
        ++DebugValue;
    }

    //----------------------------------------------------------------

    static int DebugValue = 0;

    override
    public void CheckCollision(Vector3 Position, Vector3 Direction, List<C_MagicObj> InMagicObjs, List<C_MagicObj> OutMagicObjs)
    {
        // Angle of Direction around the up axis, measured from forward; the rotation below uses it
        // negated to bring the fan back to face +z.
        float angle_offset = VectorTool.AngleAroundAxis(Vector3.forward, Direction, Vector3.up); //扇型向量相對於單位向量的角度
        
        bool bCircle = true;
        foreach(C_MagicObj TargetObj in InMagicObjs)
        {
            Vector3 TargetPosition = TargetObj.GetPosition() - Position;
            Quaternion rot = Quaternion.Euler(0, -angle_offset, 0);
            TargetPosition = rot * TargetPosition;

            //第一階段確認,Circle可以簡單的直接忽略任何遠大於角度的對象
            float SqureLong = m_tan_value * TargetPosition.z;
            // With a positive tangent this is true only when z <= 0, so targets beside or behind
            // the apex are skipped.
            if(SqureLong <= 0)
            {
                continue;
            }

            if(bCircle)
            {
                //第二階段,簡單識別,因為Target很多可能只碰到線而已,所以可以直接忽略
                float fRadius = (float)TargetObj.GetCollisionRadius();
                
                bool bInIt = false;
                // Only the side the centre is on is tested, with the radius added as slack. With a
                // 90° fan (tan 45° = 1), a target at z=4, x=4.5, radius 1 gives 4.5-1=3.5 < 4, so
                // it is kept because its edge crosses the side line.
                if (TargetPosition.x >= 0)
                {
                    if (TargetPosition.x - fRadius < SqureLong)
                    {
                        bInIt = true;

                    }

                }
                else
                {
                    if (TargetPosition.x + fRadius > -SqureLong)
                    {
                        bInIt = true;
                    }

                }

      

                if (bInIt)
                {
                    //第三階段確認
                    float dis = TargetPosition.magnitude;
                    // Both limits are strict and use the centre distance, so the radius does not
                    // count here; a target exactly at near or far is left out.
                    if (dis > m_NearDistance && dis < m_FarDistance)
                    {
                        OutMagicObjs.Add(TargetObj);
                    }
                }

            }else
            {
                if (TargetPosition.x < SqureLong && TargetPosition.x > -SqureLong)
                {
                    //第三階段確認
                    float dis = TargetPosition.magnitude;
                    if (dis > m_NearDistance && dis < m_FarDistance)
                    {
                        OutMagicObjs.Add(TargetObj);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Single-point debug check: logs the half-width and local x, then logs "I Am In" if the point
    /// is inside, with no radius allowance.
    /// </summary>
    public void CheckCollision_Test(Vector3 Position, Vector3 Direction, Vector3 pObj)
    {
        float angle_offset = VectorTool.AngleAroundAxis(Vector3.forward, Direction, Vector3.up);
        Vector3 TargetPosition = pObj - Position;
        Quaternion rot = Quaternion.Euler(0, -angle_offset, 0);
        TargetPosition = rot * TargetPosition;

        float SqureLong = m_tan_value * TargetPosition.z;
        Debug.Log("X[" + SqureLong + "] TargetPosition.x[" + TargetPosition.x+"]");
        if (TargetPosition.x < SqureLong && TargetPosition.x > -SqureLong)
        {
            //第二階段確認
            float dis = TargetPosition.magnitude;
            if (dis > m_NearDistance && dis < m_FarDistance)
            {
                Debug.Log("I Am In");
            }
        }
    }

    public void Initial(float ViewAngle , float FarDistance , float NearDistance)
    {
        SetViewAngle(ViewAngle);
        SetDistance(FarDistance , NearDistance);
    }

    public void SetViewAngle(float ViewAngle)
    {
        m_ViewAngle = ViewAngle;
        // The clamp changes only the tangent; m_ViewAngle keeps the value passed in. For example,
        // 60 gives tan(30°) ≈ 0.577.
        if( ViewAngle >= 180 )
        {
            Debug.LogWarning("扇型參數:ViewAngle[" + ViewAngle + "]大於180,會無法正常運作,系統自動改回175");
            ViewAngle = 175;
        }

        m_tan_value = Mathf.Tan((ViewAngle/2f) / 180f * Mathf.PI);
    }

    public void SetDistance(float FarDistance, float NearDistance)
    {
        // Rejected input returns silently and keeps the previous distances.
        if (FarDistance < 0 || NearDistance < 0)
        {
            return;
        }

        if( FarDistance < NearDistance )
        {
            return;
        }

        m_FarDistance = FarDistance;
        m_NearDistance = NearDistance;
    }


    public float GetViewAngle()
    {
        return m_ViewAngle;
    }

    public float GetFarDistance()
    {
        return m_FarDistance;
    }

    public float GetNearDistance()
    {
        return m_NearDistance;
    }

    override
    public Vector3 GetRandPosition(Vector3 OffsetPos)
    {
        //隨機長度
        float TargetDis = Mathf.Lerp(m_NearDistance,m_FarDistance,Random.value);
        //隨機角度
        float Angle = m_ViewAngle/2f;
        float TargetAngle = Mathf.Lerp(-Angle, Angle, Random.value);

        // Sin gives x and cos gives z, so angle 0 points along +z. For example, distance 5 at 30°
        // gives (2.5, 0, 4.33).
        float movex = TargetDis * Mathf.Sin(TargetAngle * Mathf.Deg2Rad);

        float movey = TargetDis * Mathf.Cos(TargetAngle * Mathf.Deg2Rad);

        Vector3 TargetPos = new Vector3(movex, 0, movey);
        // Only the offset is added; no rotation for a facing direction is applied.
        TargetPos += OffsetPos;

        return TargetPos;
    }

}
