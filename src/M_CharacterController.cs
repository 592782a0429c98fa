/*
 * Steers a character motor toward a stored target point and facing. MoveTo and SetPosition set
 * that target, and Update turns the remaining offset into a movement direction each frame.
 */
using UnityEngine;

public class M_CharacterController : M_Controller
{

	private Vector3 m_Target;

	private Vector3 m_Direction;

	void Start()
	{			
		m_Motor.movementDirection    = Vector3.zero;
		m_Motor.facingDirection      = Vector3.zero;
		
		m_Target    =  m_Character.transform.position;
		m_Direction =  m_Character.transform.forward;
	} 

	void Update()
	{
		if(!m_Enable) return;
		
		Vector3 offset = m_Target - m_Character.transform.position;
				
		// Offsets longer than 1 are cut to unit length, so a target 3 units away drives at full
		// speed. An offset under about 0.32 units (squared 0.1) stops the motor.
		if(offset.sqrMagnitude > 1f)
		{
			offset.Normalize();
		}
		
		if(offset.sqrMagnitude < 0.1)
		{
			m_Motor.movementDirection = Vector3.zero;
		}
		else
		{
			m_Motor.movementDirection = offset;
		}
				
		m_Motor.facingDirection =  m_Direction;
		
	}
	
	public override void MoveTo(Vector3 Target , Vector3 Direction)
	{
		m_Target    = Target;
		m_Direction = Direction;
				
	}
	
	public override void SetPosition(Vector3 Target , Vector3 Direction)
	{
		if(m_Character == null)
		{
			return;
		}
	
		m_Character.transform.position = Target;
	
		m_Target    = Target;
		m_Direction = Direction;		
	}
	
}
