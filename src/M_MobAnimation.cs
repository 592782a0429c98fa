using System;
using UnityEngine;

/// <summary>
/// Animation of monsters: each ENUM_Anim plays the first clip whose name contains its key word
/// ("attack", "dead"...), or the clip named by the caller (a skill's CastAnim). When an action
/// clip ends, the model goes back to its move or idle clip.
/// </summary>
public class M_MobAnimation : M_Animation
{
	protected Animation m_AnimationComponent;

	// The action clip playing now, empty when only idle/move is playing
	protected string m_NowClipName = string.Empty;

	private Vector3 m_LastPosition;
	private float m_Speed;

	protected virtual void Awake()
	{
		m_AnimationComponent = GetComponent<Animation>();
	}

	protected virtual void Start()
	{
		m_LastPosition = transform.position;
	}

	/// <summary>
	/// Key words searched in the clip names, in order, for each animation.
	/// </summary>
	protected static string[] GetClipKeys(ENUM_Anim emAnim)
	{
		switch (emAnim)
		{
			case ENUM_Anim.Stand:			return new string[] { "stand", "idle" };
			case ENUM_Anim.Fight:			return new string[] { "fight", "stand", "idle" };
			case ENUM_Anim.Arrival:			return new string[] { "arrival" };
			case ENUM_Anim.Attack:			return new string[] { "attack" };
			case ENUM_Anim.Skill:			return new string[] { "skill" };
			case ENUM_Anim.Dead:			return new string[] { "dead", "die" };
			case ENUM_Anim.Stun:			return new string[] { "stun" };
			case ENUM_Anim.Fear:			return new string[] { "fear" };
			case ENUM_Anim.EnchanceSuccess:	return new string[] { "success" };
			case ENUM_Anim.EnchanceFail:	return new string[] { "fail" };
		}
		return new string[0];
	}

	protected string FindClipName(params string[] Keys)
	{
		if (m_AnimationComponent == null)
			return string.Empty;

		foreach (string Key in Keys)
		{
			foreach (AnimationState animState in m_AnimationComponent)
			{
				if (animState.name.IndexOf(Key, StringComparison.OrdinalIgnoreCase) >= 0)
					return animState.name;
			}
		}
		return string.Empty;
	}

	public override void PlayAnim(ENUM_Anim emAnim, string AnimName)
	{
		if (m_AnimationComponent == null)
			return;

		if (emAnim == ENUM_Anim.Null)
		{
			StopAnim();
			PlayLoopAnim();
			return;
		}

		// A named clip (a skill's CastAnim, "-1" when unset) wins when the model has it
		string ClipName = string.Empty;
		if (string.IsNullOrEmpty(AnimName) == false && m_AnimationComponent[AnimName] != null)
			ClipName = AnimName;
		else
			ClipName = FindClipName(GetClipKeys(emAnim));

		if (ClipName.Length == 0)
			return;

		if (emAnim == ENUM_Anim.Stand || emAnim == ENUM_Anim.Fight)
		{
			StopAnim();
			m_AnimationComponent.CrossFade(ClipName, 0.1f);
			return;
		}

		StopAnim();
		m_NowClipName = ClipName;
		// The dead clip holds its last pose, other actions end and return to idle/move
		m_AnimationComponent[ClipName].wrapMode = (emAnim == ENUM_Anim.Dead) ? WrapMode.ClampForever : WrapMode.Once;
		m_AnimationComponent.CrossFade(ClipName, 0.1f);
	}

	public override bool IsPlayAnim(ENUM_Anim emAnim)
	{
		if (m_AnimationComponent == null)
			return false;

		string ClipName = FindClipName(GetClipKeys(emAnim));
		if (ClipName.Length == 0)
			return false;

		return m_AnimationComponent.IsPlaying(ClipName);
	}

	/// <summary>
	/// Stops the action clip started by PlayAnim.
	/// </summary>
	public void StopAnim()
	{
		if (m_NowClipName.Length > 0)
			m_AnimationComponent.Stop(m_NowClipName);
		m_NowClipName = string.Empty;
	}

	// Move clip while walking, otherwise idle
	protected void PlayLoopAnim()
	{
		string ClipName = string.Empty;
		if (m_Speed > 0.5f)
			ClipName = FindClipName("run", "walk", "move");
		if (ClipName.Length == 0)
			ClipName = FindClipName(GetClipKeys(ENUM_Anim.Stand));
		if (ClipName.Length == 0)
			return;

		if (m_AnimationComponent.IsPlaying(ClipName) == false)
			m_AnimationComponent.CrossFade(ClipName, 0.2f);
	}

	protected virtual void Update()
	{
		float deltaTime = Time.deltaTime;
		if (deltaTime > 0.0f)
		{
			Vector3 Move = transform.position - m_LastPosition;
			Move.y = 0;
			m_Speed = Move.magnitude / deltaTime;
		}
		m_LastPosition = transform.position;

		if (m_AnimationComponent == null)
			return;

		if (m_NowClipName.Length > 0)
		{
			if (m_AnimationComponent.IsPlaying(m_NowClipName))
				return;
			m_NowClipName = string.Empty;
		}

		PlayLoopAnim();
	}
}
