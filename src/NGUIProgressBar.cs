/*
 * Drives a UISlider from an integer value inside a set range, either at once through SetValue or
 * animated over half a second: SetValue_WithEffect restarts the timer, and each Update while
 * visible lerps from the start to the target value and passes it to SetValue. SetRange should be
 * called before values are set, since both bounds start at 0.
 */
using UnityEngine;

public class NGUIProgressBar : NGUIElement
{
	private UISlider m_pSlider;

	private int m_MinValue = 0;
	private int m_MaxValue = 0;
	private int m_NowValue = 0;
	
	private float m_StartValue	= 0.0f;
	private float m_TargetValue	= 0.0f;
	
	private const float UPDATE_TIMER_MAX = 0.5f;
	/// <summary>
	/// Starting at the maximum means no animation runs until SetValue_WithEffect sets the timer to
	/// 0.
	/// </summary>
	private float m_UpdateTime = UPDATE_TIMER_MAX;

	public NGUIEventCallBack	OnSliderChangeCallBack;

	//================================================================
	// Function
	//================================================================
	public override bool Init(GameObject pGameObject)
	{
		base.Init(pGameObject);
		
		m_pSlider = pGameObject.GetComponent<UISlider>();
		
		if( null == m_pSlider )
		{
			Debug.LogWarning("NGUIProgressBar.Init : 無法取得UISlider");
			return false;
		}
		
		return true;
	}
	
	public void SetRange( int Min, int Max )
	{
		m_MaxValue = Max;
		m_MinValue = Min;
	}
	
	public void SetValue( int Value, bool bStopEffect = false )
	{
		//由外部設定數值時,必須將此更新計時器關閉
		if( bStopEffect )
		{
			m_UpdateTime = UPDATE_TIMER_MAX;
		}
		
		// Clamp keeps the stored value in range, and InverseLerp maps it to 0..1, so Value 50 with
		// range 0..200 gives 0.25.
		m_NowValue = Mathf.Clamp(Value, m_MinValue, m_MaxValue);
		m_pSlider.sliderValue = Mathf.InverseLerp(m_MinValue, m_MaxValue, Value);
	}
	
	public void AddValue(int Value)
	{
		SetValue(m_NowValue + Value);
	}
	
	public int GetMaxValue()
	{
		return m_MaxValue;
	}
	
	public int GetMinValue()
	{
		return m_MinValue;
	}
	
	public int GetValue()
	{
		return m_NowValue;
	}
	
	public float GetSliderValue()
	{
		return m_pSlider.sliderValue;
	}
	
	public float GetBackgroundWidth()
	{
		//找出背景物件
		GameObject BackgroundObj = GameFramework.NGUICustomTools.GetGameObject(GetGameObject(), "Background", false);
		
		if ( null == BackgroundObj)
		{
			return 0.0f;
		}
		
		UISprite Sprite = BackgroundObj.GetComponent<UISprite>();
		
		return Sprite.localSize.x;
	}
	
	public void SetValue_WithEffect( int iValue )
	{
		m_StartValue = GetValue();
		m_TargetValue = iValue;
		
		m_UpdateTime = 0.0f;
	}
	
	public void Update()
	{
		if( !GetVisible() )
		{
			return;
		}
		
		if( m_UpdateTime >= UPDATE_TIMER_MAX )
		{
			return;
		}
		
		m_UpdateTime += Time.deltaTime;
		if(m_UpdateTime >= UPDATE_TIMER_MAX)
		{
			m_UpdateTime = UPDATE_TIMER_MAX;
		}
		
		// The elapsed fraction picks the shown value: from 100 to 200, 0.25 s in gives 150, and
		// the cast truncates toward zero.
		float value = Mathf.Lerp(m_StartValue , m_TargetValue , m_UpdateTime /UPDATE_TIMER_MAX);
		SetValue((int)value);
	}
	
	private void OnSliderChange()
	{
		if( null != OnSliderChangeCallBack )
		{
			OnSliderChangeCallBack( this, m_UserData );
		}
	}
}
