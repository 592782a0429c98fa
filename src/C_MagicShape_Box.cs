/*
 * Axis-aligned rectangular collision area on the XZ plane. Initial sets its two side lengths,
 * CheckCollision collects objects inside the rectangle centred on Position, and GetRandPosition
 * samples a point within an area of the same size.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_MagicShape_Box : C_MagicShape
{
    private float m_Length_x;

    public float GetLengthX()
    {
        return m_Length_x;
    }

    public float GetLengthZ()
    {
        return m_Length_z;
    }

    private float m_Length_z;

    #region Fun.

    public C_MagicShape_Box()
    {
        m_Length_x = 0.0f;
        m_Length_z = 0.0f;
        m_emMagicShape = ENUM_MagicShape.Box;
    }

    public void Initial(float Length_x, float Length_z)
    {
        m_Length_x = Length_x;
        m_Length_z = Length_z;
    }

    public override void CheckCollision(Vector3 Position, Vector3 Direction, List<C_MagicObj> InMagicObjs, List<C_MagicObj> OutMagicObjs)
    {
        // Direction and the objects' collision radius are ignored, and the bounds are inclusive.
        // Example: Position (10,0,5) with lengths 4 and 2 gives x from 8 to 12 and z from 4 to 6.
        float xLeft = Position.x - m_Length_x / 2.0f;
        float xRight = Position.x + m_Length_x / 2.0f;
        float zTop = Position.z + m_Length_z / 2.0f;
        float zBottom = Position.z - m_Length_z / 2.0f;
        foreach (C_MagicObj pMagic in InMagicObjs)
        {
            Vector3 TargetPosition = pMagic.GetPosition();

            if ( TargetPosition.x < xLeft  //左邊
              || TargetPosition.x > xRight //右邊
              || TargetPosition.z < zBottom//下方
              || TargetPosition.z > zTop)  //上方
            {
                continue;
            }

            OutMagicObjs.Add( pMagic );
        }
    }

    public override Vector3 GetRandPosition(Vector3 OffsetPos)
    {
        // Sampling runs from 0 to each length, so OffsetPos acts as a corner of the area, not its
        // centre as in CheckCollision.
        float x = Mathf.Lerp( 0,m_Length_x,UnityEngine.Random.value);
        float z = Mathf.Lerp( 0,m_Length_z,UnityEngine.Random.value);
        Vector3 Pos = new Vector3(x, 0, z);
        Pos += OffsetPos;
        return  Pos;
    }
    #endregion Fun.

}
