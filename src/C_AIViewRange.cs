/*
 * Filters a list of AI objects down to those within a set distance of a point. The view angle is
 * stored and returned, but selection uses distance alone.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AI可視範圍
/// </summary>
public class C_AIViewRange 
{
	// 視角
	private float m_ViewAngle;

	// 可視距離
	private float m_Distance;

	// 建構
	public C_AIViewRange()
	{
		m_ViewAngle = 0.0f;
		m_Distance = 0.0f;
	}

	/// <summary>
	/// 尋找可視範圍內的AIObj
	/// </summary>
	public void CheckInViewRange(Vector3 Position, Vector3 Direction, List<C_AIObj> InAIObjs, List<C_AIObj> OutAIObjs)
	{
		// 清空輸出陣列
		OutAIObjs.Clear();

		Vector3 dirVec = Direction;

		// 檢查所有陣列中的AIObj
		foreach (C_AIObj pAIObj in InAIObjs)
		{
			// Objects at exactly the given position, such as the viewer itself, are included even
			// when the distance is 0.
			if (pAIObj.GetPosition() == Position)
			{
				OutAIObjs.Add(pAIObj);
			}
			else
			{
				// 判斷距離
				Vector3 disVec = pAIObj.GetPosition() - Position;
				float dis = disVec.magnitude;
				// The comparison is strict: with distance 8, an object exactly 8 away is left out.
				if (dis < m_Distance)
				{
					OutAIObjs.Add(pAIObj);					
				}
			}
		}
	}
	
	// 初始化
	public void Initial(float ViewAngle, float Distance)
	{
		m_ViewAngle = ViewAngle;
		m_Distance = Distance;
	}
	
	/// <summary>
	/// 設定視野角度
	/// </summary>
	public void SetViewAngle(float ViewAngle)
	{
		m_ViewAngle = ViewAngle;
	}
	
	/// <summary>
	/// 設定距離值
	/// </summary>
	public void SetDistance(float Distance)
	{
		// Negative distances are ignored here, while Initial stores any value.
		if (Distance < 0.0f)
			return;
		
		m_Distance = Distance;
	}
	
	/// <summary>
	/// 取得視野角度
	/// </summary>
	public float GetViewAngle()
	{
		return m_ViewAngle;
	}
	
	/// <summary>
	/// 取得視野距離
	/// </summary>
	public float GetDistance()
	{
		return m_Distance;
	}
}
