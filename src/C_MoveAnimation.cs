using UnityEngine;

/// <summary>
/// A movement clip with the local velocity it stands for; Init derives the speed and the
/// horizontal angle that M_PlayerAnimation scores against the character's real motion.
/// </summary>
public class C_MoveAnimation
{
	public AnimationClip clip;
	public Vector3 velocity;
	public float speed;
	public float angle;

	public void Init()
	{
		speed = velocity.magnitude;
		angle = VectorTool.HorizontalAngle(velocity);
	}
}
