/*
 * Circular collision area on the XZ plane whose radius stays 1 until Initial sets it.
 * CheckCollision tests objects by horizontal distance, and GetRandPosition samples a point inside
 * the circle.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_MagicShape_Circle : C_MagicShape
{
    private float m_Raduis;

    public float GetRaduis()
    {
        return m_Raduis;
    }

    #region Fun.

    public C_MagicShape_Circle()
    {
        m_emMagicShape = ENUM_MagicShape.Circle;
        m_Raduis = 1.0f;
    }

    public void Initial(float CircleRadius)
    {
        m_Raduis = CircleRadius;
    }

    public override void CheckCollision(Vector3 Position, Vector3 Direction, List<C_MagicObj> InMagicObjs, List<C_MagicObj> OutMagicObjs)
    {
        // Heights are flattened so only horizontal distance counts; Direction is not used
        // afterwards.
        Position.y = 0.0f;
        Direction.y = 0.0f;

        foreach (C_MagicObj pMagic in InMagicObjs)
        {
            Vector3 TargetPosition = pMagic.GetPosition();
            TargetPosition.y = 0.0f;

            double Distance = Vector3.Distance(Position, TargetPosition);
            // The object's own collision radius widens the test: with radius 2 and object radius
            // 0.5, a hit needs a distance of 2.5 or less.
            if (Distance <= m_Raduis + pMagic.GetCollisionRadius())
            {
                // 範圍內
                OutMagicObjs.Add( pMagic );
            }
        }
    }

    public override Vector3 GetRandPosition(Vector3 OffsetPos)
    {
        // A unit-circle sample is scaled by the radius, and its y becomes world z.
        Vector2 Pos = UnityEngine.Random.insideUnitCircle * m_Raduis;
        Vector3 Pos2 = new Vector3(Pos.x, 0, Pos.y);
        Pos2 += OffsetPos;
        return Pos2;
    }

    #endregion Fun.

}
