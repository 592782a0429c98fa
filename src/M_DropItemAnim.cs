using UnityEngine;

/// <summary>
/// Pops a dropped object up and lets it fall back to where it lay, then removes itself. Only the
/// height is changed, so a component that moves the object at the same time keeps working.
/// </summary>
public class M_DropItemAnim : MonoBehaviour
{
	public float JumpHeight = 1.5f;
	public float JumpTime = 0.5f;

	private float m_Time = 0.0f;
	private float m_Offset = 0.0f;

	void Update()
	{
		m_Time += Time.deltaTime;
		float t = Mathf.Clamp01(m_Time / JumpTime);

		// Parabola: 0 at start and end, JumpHeight in the middle
		float Offset = 4.0f * JumpHeight * t * (1.0f - t);
		transform.position += Vector3.up * (Offset - m_Offset);
		m_Offset = Offset;

		if (t >= 1.0f)
			Destroy(this);
	}
}
