using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hit-shape base; shapes test targets on the XZ plane and append hits to the output list without
/// clearing it.
/// </summary>
public abstract class C_MagicShape
{
    protected ENUM_MagicShape m_emMagicShape;

    /// <summary>
    /// 依據目前Shape產生的碰撞體計算 位置/方向/對其他生物與法師距離 來判斷是否有碰撞發生
    /// </summary>
    /// <param name="Position"></param>
    /// <param name="Direction"></param>
    /// <param name="InMagicObjs"></param>
    /// <param name="OutMagicObjs"></param>
    public abstract void CheckCollision(Vector3 Position, Vector3 Direction, List<C_MagicObj> InMagicObjs, List<C_MagicObj> OutMagicObjs);

    /// <summary>
    /// 依據目前Shape產生的碰撞體 隨機產生一個位置
    /// </summary>
    public abstract Vector3 GetRandPosition( Vector3 OffsetPos );


    public C_MagicShape()
    {
        m_emMagicShape = ENUM_MagicShape.NULL;
    }

    /// <summary>
    /// 取得碰撞器的類別
    /// </summary>
    /// <returns></returns>
    public ENUM_MagicShape GetShapeType()
    {
        return m_emMagicShape;
    }
}
