/*
 * Draws rough debug outlines of characters and skill areas with Debug.DrawLine, which shows each
 * line for one frame in the Scene view, or in the Game view with gizmos on. DrawRole applies a
 * facing direction and then a position to a shape's points and passes them to DrawVectors.
 * DrawVectors joins consecutive points and can close the loop. GetIceVectors builds the points of
 * a cone-shaped area as an outer arc followed by the inner arc in reverse, ready to be drawn as
 * one closed outline.
 */
using System.Collections.Generic;
using UnityEngine;

public class C_MagicDrawTools
{
    //利用世界座標繪製出粗估圖型的角色大小
    //參數
    //Position      角色的位置
    //InVectors     角色的圖型資料(視覺上的位置)
    //Direction     往那個方向(通常會直接傳入角色面向的方向)
    public static void DrawRole( Vector3 Position, List<Vector3> InVectors, Vector3 Direction )
    {
        int count = InVectors.Count;

        // Fewer than two points cannot form a line, so nothing is drawn.
        if( count <= 1 )
        {
            return;
        }

        // Direction is applied before Position, and the same list is then drawn as a closed
        // outline.
        VectorTool.TransformVectors_with_Direction ( InVectors , Direction );
        VectorTool.TransformVectors_with_Position  ( InVectors , Position  );

        DrawVectors( InVectors , true );
    }
    //依據管線繪製出對應的圖型
    //參數
    //Vector            管線，繪製的資料
    //bCloseSharp       是否封閉最後的圖型(最後一點銜接第一點)
    public static void DrawVectors( List<Vector3> Vectors , bool bCloseSharp)
    {
        int Point_count = Vectors.Count;
        // An empty list draws nothing. A single point skips the loop, and closing then draws a
        // zero-length line from that point to itself.
        if( Point_count == 0 )
        {
            return;
        }

        //起始點
        Vector3 Pre  = Vectors[0] ;
        
        //做線段連接
        for( int i = 1 ; i < Point_count ; ++i )
        {
            Vector3 Node = Vectors[i];

            // Each segment runs from the previous point to the current one, so points A, B, C give
            // AB and BC.
            Debug.DrawLine( Pre , Node );

            Pre = Node;
        }

        // Closing adds the segment from the last point back to the first, turning A, B, C into the
        // triangle AB, BC, CA.
        if( bCloseSharp == true )
        {
            Vector3 First = Vectors[0];
            Debug.DrawLine( Pre , First );

        }
    }

    public static void GetArrowVectors( List<Vector3> Vectors , int raduis )
    {
                        
    }

    public static void GetBoxVectors( List<Vector3> Vectors , int raduis )
    {
        
    }

    public static void GetFireVectors( List<Vector3> Vectors , int raduis )
    {
        

    }

    public static void GetIceVectors( List<Vector3> Vectors ,        float PositionY,  
                                      float ViewAngle,  float FarDistance, float NearDistance )
    {
        //CONE - 一個錐 (3、3、3、4)
        //
        //1. 外圓上，由左下至右下的 3 個點
        //2. 外圓上，由右下至左上的 3 個點
        //3. 內圓上，由右上至左下的 3 個點
        //4. 內圓上，由左下至右下的 4 個點，最後會回到第 1 點

        List<float> Angles = new List<float>();
        // Halving centres the arc on angle 0. With ViewAngle 90 the half is 45 and delta is 15, so
        // the first loop adds 315, 330, 345 and the second adds 0, 15, 30, 45: seven angles from
        // -45 to +45, written in the 0..360 range.
        ViewAngle /=2;
        float delta = ViewAngle/3; 
        for( int i = 0 ; i < 3 ; ++i )
        {
            Angles.Add( 360 -(ViewAngle - ( delta * i) ) );
        }
        // Using <= includes the end angle, so this loop adds four entries where the loop above
        // adds three.
        for( int i = 0 ; i <= 3 ; ++i )
        {
            Angles.Add( ( 0 + ( delta * i) ) );
        }

        //a. 在最外圈上，由左下至右下繪製三個點
        //b. 在最外圈上，由右下至左上繪製三個點
        //c. 在內圈上，由右上至左下繪製三個點
        //d. 在內圈上，由左下至右下繪製四個點,最後一點會回到開始點
        List<Vector3> List0 = new List<Vector3>();
        // The same angle list is used at FarDistance and at NearDistance, so both arcs share their
        // directions.
        VectorTool.GetXY_InCycleWithAngle( Angles , FarDistance, List0, PositionY );

        List<Vector3> List1 = new List<Vector3>();
        VectorTool.GetXY_InCycleWithAngle( Angles , NearDistance, List1, PositionY );

        // List1 is read with List0's indices, so both calls must yield the same number of points.
        int lenth = List0.Count;

        // Vectors is appended to, not cleared. The outer arc goes in angle order and the inner arc
        // in reverse, so the points trace the boundary without crossing, and a closed DrawVectors
        // joins the last inner point back to the first outer point.
        for( int i = 0 ; i < lenth ; ++i )
        {
            Vectors.Add( List0[i] );
        }
        for( int i = lenth-1 ; i >= 0 ; --i )
        {
            Vectors.Add( List1[i] );
        }
    }

    public static void GetFireIceVectors( List<Vector3> Vectors , int StarAngle, int raduis )
    {
                
    }

    public static void GetTrackVectors( List<Vector3> Vectors , int raduis )
    {
        
    }

    public static void GetTimerVectors( List<Vector3> Vectors , int raduis ) 
    {

    }


    public static void GetTrapVectors( List<Vector3> Vectors , int raduis )
    {
                
    }

    public static void GetShellVectors( List<Vector3> Vectors , int raduis )
    {
                
    }

}
