using UnityEngine;

/// <summary>
/// No explicit values. SEEK is 0 and FOLLOWINGPATH is 5, and an unset field holds SEEK.
/// </summary>
public enum ENUM_MovingBehavior
{
	ENUM_MovingBehavior_SEEK,//目標追擊
	ENUM_MovingBehavior_FLEE,//目標逃跑
	ENUM_MovingBehavior_ARRIVE,//接近目標的過程中減速到目的地
	ENUM_MovingBehavior_PURSUIT,//預測目標的位置移動
	ENUM_MovingBehavior_EVADE,//預測目標的位置反方向躲避
	ENUM_MovingBehavior_FOLLOWINGPATH,
	//PATH FOLLOWING
}
