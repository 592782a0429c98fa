/// <summary>
/// AI states numbered 0 to 13 in declaration order; Null is 0, and Max, 13, follows the twelve real
/// states.
/// </summary>
public enum ENUM_AIState
{
	ENUM_AIState_Null,
	ENUM_AIState_Stay,
	ENUM_AIState_Pursuit,
	ENUM_AIState_Follow,
	ENUM_AIState_WaitReturn,
	ENUM_AIState_Return,
	ENUM_AIState_ReturnNTurn,
	ENUM_AIState_ReturnNAttack,
	ENUM_AIState_Attack,
	ENUM_AIState_Assist,
	ENUM_AIState_Flee,
	ENUM_AIState_Death,
	ENUM_AIState_TargetDied,
	ENUM_AIState_Max
}
