/*
 * Orbits the camera around a target. Holding the right mouse button changes yaw and pitch, and the
 * scroll wheel changes distance. Each LateUpdate places the object at that distance behind the
 * rotation around the target. Pitch is clamped to the Y limits, and distance to its min and max.
 */
using UnityEngine;

/// <summary>
/// Mouse orbit improved.
/// + Add ZoomFOV
/// + Add YPositionLimit
/// </summary>
[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class M_MouseOrbitImproved : MonoBehaviour
{
	public Transform m_Target;
	public float m_YPositionLimit = 0.005f; // Y於指定距離會DelayTime (越小越會停止_0.5breakPoint)
	public float m_Distance = 5.0f;
	public float m_XSpeed = 120.0f;
	public float m_YSpeed = 120.0f;
	public float m_YMinLimit = -20f;
	public float m_YMaxLimit = 80f;
	public float m_DistanceMin = .5f;
	public float m_DistanceMax = 15f;
	
	float m_XAngle = 0.0f;
	float m_YAngle = 0.0f;
	
	
	void Start ()
	{
		// Starting from the current orientation keeps the camera from jumping on the first frame.
		Vector3 angles = transform.eulerAngles;
		m_XAngle = angles.y;
		m_YAngle = angles.x;
		
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
	
	void LateUpdate ()
	{
		if ( m_Target )
		{
			// Mouse group press
			if (Input.GetMouseButton(1)) 
		    {
				// The yaw change grows with the current distance; doubling m_Distance doubles the
				// turn per unit of mouse movement.
				m_XAngle += Input.GetAxis("Mouse X") * m_XSpeed * m_Distance * 0.02f;
				m_YAngle -= Input.GetAxis("Mouse Y") * m_YSpeed * 0.02f;
			}
			m_YAngle = ClampAngle(m_YAngle, m_YMinLimit, m_YMaxLimit);
			
			Quaternion rotation = Quaternion.Euler (m_YAngle, m_XAngle, 0);

			
			// Mouse scroll Zoom
			m_Distance = Mathf.Clamp(m_Distance - Input.GetAxis("Mouse ScrollWheel") *5 , m_DistanceMin, m_DistanceMax);
			
			
			Vector3 negDistance = new Vector3 (0.0f, 0.0f, -m_Distance);
			Vector3 position = rotation * negDistance + m_Target.position;
			// Height changes smaller than m_YPositionLimit keep the current height, so small
			// vertical moves are not applied.
			if (Mathf.Abs(position.y - transform.position.y) < m_YPositionLimit)
			{
				position.y = transform.position.y;
			}
			
			transform.rotation = rotation;
			transform.position = position;

		}
	}			
		
	/// <summary>
	/// Shifts the angle by one turn only when it is beyond ±360, then clamps it; 370 becomes 10
	/// before clamping.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max)
	{
		if (angle < -360) angle += 360;
		if (angle > 360) angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
	
	
}
