/*
 * Collision strip along a direction with a set width. Initial or SetWidth stores the width and
 * caches half of it. CheckCollision then keeps objects close to the line through Position and
 * roughly in front of it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 線段
/// </summary>
public class C_MagicShape_Line : C_MagicShape
{
    private float m_Width;
    private float m_HalfWidth;

    #region Fun.

    public C_MagicShape_Line()
    {
        m_emMagicShape = ENUM_MagicShape.Line;
        m_Width = 0.0f;
        m_HalfWidth = 0.0f;
    }

    public override void CheckCollision(
          Vector3 Position
        , Vector3 Direction
        , List<C_MagicObj> InMagicObjs
        , List<C_MagicObj> OutMagicObjs
    )
    {
        Position.y = 0.0f;
        Direction.y = 0.0f;

        foreach (C_MagicObj pMagic in InMagicObjs)
        {
            #region 畢氏定理說明

            // C : 技能距離
            // Vs : 從技能起始點到目標的向量 
            // Vt : Vs投影到Line的結果向量 (從 技能起始點 到垂直交點)
            // Vh : Vs減掉Vt的結果

            // C＝((X1-X2)^2＋(Y1-Y2)^2)^0.5

            #endregion 畢氏定理說明
            Vector3 Vs = pMagic.GetPosition() - Position;
            Vs.y = 0.0f;
            Vector3 Vt = Vector3.Project(Vs, Direction);
            Vt.y = 0.0f;
            float VhDistance = Vector3.Distance(Vs, Vt);

            // Vh is the perpendicular offset from the line, and it must be strictly below half the
            // width plus the object's collision radius; for example, width 2 and radius 0.5
            // require less than 1.5. No length limit is applied.
            if (VhDistance >= (m_HalfWidth + pMagic.GetCollisionRadius()))
            {
                continue;
            }
            
            float Angle = VectorTool.AngleAroundAxis( Direction, Vs, Vector3.up );
            // Objects whose angle from Direction around the up axis is 45 degrees or more either
            // way are rejected, which also excludes objects behind Position.
            if (Angle >= 45.0f || Angle <= -45.0f)
            {
                continue;
            }

            OutMagicObjs.Add(pMagic);
        }
    }

    public void Initial(float Width)
    {
        SetWidth(Width);
    }

    public void SetWidth(float Width)
    {
        m_Width = Width;
        m_HalfWidth = m_Width / 2.0f;
    }

    public float GetWidth()
    {
        return m_Width;
    }

    public override Vector3 GetRandPosition(Vector3 OffsetPos)
    {
        // Returns the origin, ignoring OffsetPos.
        return Vector3.zero;
    }
    #endregion Fun.
}
