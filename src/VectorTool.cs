using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 向量與角度的計算工具。水平角度以 +z 為 0 度, 往 +x 為正 (與 Quaternion.Euler(0, 角度, 0) 一致)
/// </summary>
public static class VectorTool
{
	/// <summary>
	/// 方向在水平面(XZ)上的角度(度)
	/// </summary>
	public static float HorizontalAngle(Vector3 Direction)
	{
		return Mathf.Atan2(Direction.x, Direction.z) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// 方向在XY平面上的角度(度), 以 +y 為 0 度, 往 +x 為正
	/// </summary>
	public static float XYAngle(Vector3 Direction)
	{
		return Mathf.Atan2(Direction.x, Direction.y) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// 由 DirA 轉到 DirB 繞 Axis 的角度(度, -180~180), 兩個方向都先投影到與 Axis 垂直的平面
	/// </summary>
	public static float AngleAroundAxis(Vector3 DirA, Vector3 DirB, Vector3 Axis)
	{
		DirA = DirA - Vector3.Project(DirA, Axis);
		DirB = DirB - Vector3.Project(DirB, Axis);
		float Angle = Vector3.Angle(DirA, DirB);
		return (Vector3.Dot(Axis, Vector3.Cross(DirA, DirB)) < 0) ? -Angle : Angle;
	}

	/// <summary>
	/// 半徑 Radius 的圓上角度 Angle(弳度) 的點: x 為橫向, y 為正前方
	/// </summary>
	public static void GetXY_InCycleWithAngle(float Angle, float Radius, out float x, out float y)
	{
		x = Radius * Mathf.Sin(Angle);
		y = Radius * Mathf.Cos(Angle);
	}

	/// <summary>
	/// 依每個角度(弳度)在 XZ 平面的圓上取點加入 Result, 高度為 PosY
	/// </summary>
	public static void GetXY_InCycleWithAngle(List<float> Angles, float Radius, List<Vector3> Result, float PosY)
	{
		foreach (float Angle in Angles)
		{
			float x, z;
			GetXY_InCycleWithAngle(Angle, Radius, out x, out z);
			Result.Add(new Vector3(x, PosY, z));
		}
	}

	/// <summary>
	/// 把以 +z 為正前方的向量轉到 Direction 的面向 (直接修改清單)
	/// </summary>
	public static void TransformVectors_with_Direction(List<Vector3> Vectors, Vector3 Direction)
	{
		Quaternion Rotate = Quaternion.Euler(0, HorizontalAngle(Direction), 0);
		for (int i = 0; i < Vectors.Count; ++i)
		{
			Vectors[i] = Rotate * Vectors[i];
		}
	}

	/// <summary>
	/// 把向量平移到 Position (直接修改清單)
	/// </summary>
	public static void TransformVectors_with_Position(List<Vector3> Vectors, Vector3 Position)
	{
		for (int i = 0; i < Vectors.Count; ++i)
		{
			Vectors[i] = Vectors[i] + Position;
		}
	}

	/// <summary>
	/// 螢幕座標打到平面上的世界座標; 射線與平面平行時傳回射線起點
	/// </summary>
	public static Vector3 ScreenPointToWorldPointOnPlane(Vector3 ScreenPoint, Plane TargetPlane, Camera TargetCamera)
	{
		Ray ray = TargetCamera.ScreenPointToRay(ScreenPoint);
		float Distance;
		TargetPlane.Raycast(ray, out Distance);
		return ray.GetPoint(Distance);
	}
}
