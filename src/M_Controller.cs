using UnityEngine;

public class M_Controller : MonoBehaviour 
{

	// refer to
	public GameObjectSprite  m_GameObjectSprite;                        // Script ref
	public GameObject        m_Character;                               // Game Object ref
	public M_MovementMotor	 m_Motor;                                   // Script ref
	public M_Animation	     m_Animation;                               // Script ref
	public M_AnimationEvent	 m_AnimationEvent;                          // Script ref
	
	public bool m_Enable = true;
	
	////////////////////////////////////////////////////////
	///
	/// 開關啟用
	/// 
	public void SetControllerEnable(bool bValue)
	{
		m_Enable = bValue;
	}
	
	
	////////////////////////////////////////////////////////
	///
	/// 追蹤玩家
	/// 
	public virtual void MoveTo(Vector3 Target, Vector3 Direction)
	{
		// The base versions only log a warning and do nothing, so subclasses that move, position
		// or cast must override these.
		Debug.LogWarning("M_Controller的子類別未實裝 MoveTo");
	}
	
	public virtual void SetPosition(Vector3 Target, Vector3 Direction)
	{
		Debug.LogWarning("M_Controller的子類別未實裝 SetPosition");
	}

	//動畫事件
	public virtual void AnimEventTrigger_CastMagic(AnimEventParam Param)
	{
		Debug.LogWarning("M_Controller的子類別未實裝 AnimEventTrigger_CastMagic");
	}
	
	////////////////////////////////////////////////////////
	///
	/// 動畫控制
	/// 
    public void PlayAnim(ENUM_Anim emAnim, string SkillAnimName)
    {
        // A missing m_Animation makes this a silent no-op, with no warning logged.
        if (m_Animation != null)
            m_Animation.PlayAnim(emAnim, SkillAnimName);
    }
	
	/// <summary>
	/// 是否正在撥放Anim（precondition：撥放完一次切回Idle）
	/// </summary>
	/// <param name="emAnim">Em anim.</param>
	public bool IsPlayAnim(ENUM_Anim emAnim)
	{
		// Without an M_Animation this reports false, meaning nothing is playing, rather than
		// failing on the missing reference.
		if(m_Animation != null)
			return m_Animation.IsPlayAnim (emAnim);
		
		return false;
	}
	
	/// <summary>
	/// 直接取得目前動畫實際撥放狀況
	/// </summary>
	/// <returns><c>true</c>, if play anim was ised, <c>false</c> otherwise.</returns>
	/// <param name="strAnim">String animation.</param>
	public bool IsPlayAnim(string strAnim)
	{
		// Same null rule as the enum overload: false when no M_Animation is linked.
		if(m_Animation != null)
			return m_Animation.IsPlayAnim (strAnim);
		
		return false;
	}
}
