/*
 * Shows a two-digit combo counter during battle. The panel slides in on the first hit and slides
 * back out once three seconds pass without a new count. Init must run first: it finds the panel
 * and its two digit sprites, reads the slide endpoints from the panel's TweenPosition, and builds
 * the ten digit sprite names. SetComboCount records the count and the real time, redraws the
 * digits and plays a sound for that count; Update, called each frame, resets after the timeout.
 * SetComboCount, Update and the time extension do nothing until CheckFunctionOpen has turned the
 * active flag on.
 */
using UnityEngine;

/** <summery>
  * 戰鬥中的Combo資訊欄
  * </summery>
  */
public class cUIComboInfo
{
	public void Init(GameObject RootGameObj)
	{
		GameObject NowObj = RootGameObj;
		
		GameObject ComboSlot = GameFramework.NGUICustomTools.GetGameObject(NowObj,"ShowComboSlot");
		m_BaseGUI = ComboSlot;
		
		NowObj = m_BaseGUI;
		m_Number1 = GameFramework.NGUICustomTools.GetChild<NGUISprite>(NowObj,"Number1");
		m_Number2 = GameFramework.NGUICustomTools.GetChild<NGUISprite>(NowObj,"Number2");
		
		TweenPosition Tween = m_BaseGUI.GetComponent<TweenPosition>();		
		if(Tween == null)
		{
			Debug.LogWarning("cUIComboInfo.Init:["+ m_BaseGUI.name +"]中無法取得TweenPosition元件");
		}		
		m_FromPos = Tween.from;
		m_ToPos = Tween.to;
		
		for(int i = 0; i < 10 ; i++)
		{
			// Names are stored at the index of their digit, so ShowNumber can look one up directly
			// by digit value.
			m_NumberSprinteName[i] = string.Format("fight_combo_no{0}",i);
		}
	}
	
	public void Release()
	{
		m_BaseGUI = null;
	}
	
	public void CheckFunctionOpen()
	{
		m_bActive = UI_FunctionBar.CheckGameFunctionOpen("DungeonComboFever",true);
	}
	
	public bool IsEnable()
	{
		return m_bActive;
	}
	
	public void SetComboCount(int Count)
	{
		if(m_bActive == false)
			return;
		
		m_ComboCount = Count;
		// realtimeSinceStartup is not affected by Time.timeScale, so the three-second timeout runs
		// in real time even when game time is slowed or paused.
		m_ComboStarTime = Time.realtimeSinceStartup;
		
		SetCombo(m_ComboCount);
		
		//Combo數 音效設定
		PlaySoundEffect(m_ComboCount);
			
		
	}
	
	public int GetComboCount()
	{
		return m_ComboCount;
	}
	
	public void AddComboTime_FormBossWarningTime(float AddTime)
	{
		if(m_bActive == false)
			return;
		
		// Moving the start time forward delays the three-second reset by AddTime seconds.
		m_ComboStarTime += AddTime;
	}
	
	public void ResetComboCount()
	{
		// Slides the panel back to its start position over two seconds. Zeroing the count makes
		// Update stop checking the timeout.
		if(m_BaseGUI != null)
			TweenPosition.Begin(m_BaseGUI,2.0f, m_FromPos);

		m_ComboCount = 0;
		m_ComboStarTime = 0.0f;

		
	}
	
	public void Update()
	{
		if(m_bActive == false)
			return;			

		if(m_ComboCount == 0)
			return;
		
		float NowTime = Time.realtimeSinceStartup;
		// For example, a count set at 10.0 s is reset by the first Update at or after 13.0 s.
		if(NowTime - m_ComboStarTime >= 3.0f)
		{
			ResetComboCount();	
		}				
	}
	
	void SetCombo(int ComboCount)
	{
		//彈出動作    
		if(ComboCount == 1 && m_BaseGUI != null)
		{
			m_BaseGUI.transform.localPosition = m_FromPos;
			TweenPosition.Begin(m_BaseGUI,0.5f, m_ToPos);
		}
        // Tens digit: 27 gives 2 tens and 7 units, and counts below 10 hide the tens sprite. A
        // count of 100 or more gives a tens value of 10 or more, which ShowNumber logs and draws
        // as 0.
        int Number1 = ComboCount / 10;
        if(Number1 == 0)
			m_Number1.SetVisible(false);
		else
		{
	        m_Number1.SetVisible(true);
			ShowNumber(m_Number1,Number1);			
		}
		
		int Number2 = ComboCount %10;
        ShowNumber(m_Number2,Number2);
		
	}
	
	private void ShowNumber(NGUISprite pSprite,int number)
	{
		if(number < 0 || number >= 10)
		{			
			Debug.LogWarning("cUIComboInfo.ShowNumber:傳入的數字不正確[" + number + "]");
			number = 0;
		}
				
		pSprite.SetSpriteName(m_NumberSprinteName[number]);
		
		GameObject ParentGameObj = pSprite.GetGameObject().transform.parent.gameObject;		
		
		// This reads the stored combo count, not the digit. The digit's parent jumps to scale 3
		// from combo 8 upward, or 1.5 below that, and then tweens back to 1 over 0.5 s to make a
		// pop.
		if(m_ComboCount >= 8)
            ParentGameObj.transform.localScale = new Vector3(3, 3, 3);
        else
            ParentGameObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

        TweenScale.Begin(ParentGameObj, 0.5f, Vector3.one);
	}
	
	private void PlaySoundEffect(int ComboCount)
	{
		string MusicSoundName = string.Empty;
		
		// Only counts 2 through 8 have a sound. Any other count leaves the name empty and returns
		// without playing anything.
		switch(ComboCount)
		{
		case 2:
			MusicSoundName ="sound121";
			break;
		case 3:
			MusicSoundName ="sound122";
			break;
		case 4:
			MusicSoundName ="sound123";
			break;
		case 5:
			MusicSoundName ="sound124";
			break;
		case 6:
			MusicSoundName ="sound125";
			break;
		case 7:
			MusicSoundName ="sound126";
			break;
		case 8:
			MusicSoundName ="sound127";
			break;
		}
		
		if(MusicSoundName.Length == 0)
			return;
		
		SoundEffect.PlaySoundEffect(MusicSoundName);
	}
	
	private int m_ComboCount;
	private GameObject m_BaseGUI;
	private NGUISprite m_Number1;
	private NGUISprite m_Number2;
	private bool m_bActive = false;
	
	private float m_ComboStarTime;
	
	private Vector3 m_FromPos = Vector3.zero;
	private Vector3 m_ToPos = Vector3.zero;
	
	private string[] m_NumberSprinteName = new string[10];
	
}
