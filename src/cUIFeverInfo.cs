/*
 * Runs a ten-second fever mode. StarFever records the start time, fills the progress bar, shows
 * the particle effect, slides the panel in, mutes the background music and adds a buff to the
 * player's role. Update, called each frame during fever, lowers the bar once per whole second.
 * Once ten seconds have passed, it calls ResetFever, which hides the effect, slides the panel out,
 * restores the saved music volume and cancels the buff. A start time of zero means no fever;
 * OnFever and Update both rely on this.
 */
using UnityEngine;

public class cUIFeverInfo
{   
	private const int FEVER_TIME_MAX = 10;
	
	private const int FEVER_HERO1_SKILL_ID = 100134;
	private const int FEVER_HERO2_SKILL_ID = 100135;
	private const int FEVER_END_BUFF_ID = 100136;
	
	public void Init(GameObject RootGameObj)
	{
		GameObject NowObj = RootGameObj;
		
        GameObject FeverSlot = GameFramework.NGUICustomTools.GetGameObject(NowObj, "ShowFeverSlot");
		m_BaseGUI = FeverSlot;
        
		m_FeverProgBar = GameFramework.NGUICustomTools.GetChild<NGUIProgressBar>(m_BaseGUI, "FeverProgressBar");
        // The bar range runs from 1 up to the full ten-second value that StarFever fills it to.
        m_FeverProgBar.SetRange(1, FEVER_TIME_MAX );
        
		
		TweenPosition Tween = m_BaseGUI.GetComponent<TweenPosition>();		
		if(Tween == null)
		{
			Debug.LogWarning("cUIFeverInfo.Init:["+ m_BaseGUI.name +"]中無法取得TweenPosition元件");
		}		
		else
		{
			m_FromPos = Tween.from;
			m_ToPos = Tween.to;
		}
		
		m_Effect = C_ParticleEffect.CreateParticleOnUI(3014,m_FeverProgBar.GetGameObject(),null,null);
		if(m_Effect == null)
		{
			Debug.LogWarning("cUIFeverInfo.Init:建立選取特效["+ 3014 +"]失敗");
		}
		else
		{
			m_Effect.SetActive(false);
		}
	}
	
	public void Release()
	{
		ResetFever();
		
        m_BaseGUI = null;
		m_FeverUsedCount = 0;
	}
	
	public void StarFever()
	{
		m_FeverStarTime = Time.realtimeSinceStartup;
		m_FeverProgBar.SetValue(FEVER_TIME_MAX,false);
        
		if(m_Effect != null)
			m_Effect.SetActive(true);
		if(m_BaseGUI != null)
		{
			m_BaseGUI.transform.localPosition = m_FromPos;
			TweenPosition.Begin(m_BaseGUI,0.5f, m_ToPos);
		}
		
		//===================================
		//加BGM
		//===================================
		m_OldBGMusicVolume = Project1App.instance.GetBGMusicVolume();
		// The volume saved here is what ResetFever restores, and only when it was nonzero.
		if(m_OldBGMusicVolume != 0)
		{
			Project1App.instance.SetBGMusicVolume(0);
		}
		//===================================
		
		AddFeverBuff();
		// The use count survives ResetFever; only Release clears it.
		m_FeverUsedCount++;
	}
	
	public int GetFeverUsedCount()
	{
		return m_FeverUsedCount;
	}
	
	public void ResetFever()
	{
		m_FeverStarTime = 0;
		m_NowDiffTime = 0;
		if(m_Effect != null)
			m_Effect.SetActive(false);
		if(m_BaseGUI != null)
		{
			TweenPosition.Begin(m_BaseGUI,2.0f, m_FromPos);
		}
		//===================================
		if(m_OldBGMusicVolume != 0)
		{
			Project1App.instance.SetBGMusicVolume(m_OldBGMusicVolume);
		}
		//===================================
		RemoveFeverBuff();
	}
	
	public void AddComboTime_FormBossWarningTime(float AddTime)
	{
		// Moving the start time forward makes the fever last AddTime seconds longer.
		m_FeverStarTime += AddTime;
	}
	
	public void Update()
    {
		if(m_FeverStarTime == 0)
            return;

        float Time1 = Time.realtimeSinceStartup;
        float Second = Time1 - m_FeverStarTime;

        // Rounds up: 3.2 s elapsed gives 4, so the bar shows 6. Even at 0.1 s the bar already
        // shows 9.
        int SecondInt = Mathf.CeilToInt(Second);

        // The bar is set only when the whole second changes, so its effect is not restarted every
        // frame.
        if (m_NowDiffTime != SecondInt)
        {
            m_FeverProgBar.SetValue_WithEffect(FEVER_TIME_MAX - SecondInt);
            m_NowDiffTime = SecondInt;
        }

        m_FeverProgBar.Update();    
      
        if(Second >= FEVER_TIME_MAX)
        {
            ResetFever();           
        }
	}

	public bool OnFever()
	{
		return m_FeverStarTime > 0 ;
	}
	
	private void CastFeverSkill()
	{
		int HeroFeverSkillID = GetHeroFeverSkillID();
		if(HeroFeverSkillID <= 0)
			return;
		
		
		PlayerSprite pPlayerSprite = Project1App.RoleSys().GetMainPlayerGameObjectSprite(); 
		if(pPlayerSprite != null)
		{		
			C_MagicRoleSkill.PlayerCastMagic_ForFever(pPlayerSprite.GetPosition(),HeroFeverSkillID);
		}
	}
	
	private int GetHeroFeverSkillID()
	{
		// Only hero IDs 1 and 2 have a fever skill. Any other ID logs a warning and returns 0,
		// which CastFeverSkill treats as no skill.
		switch(Project1App.RoleSys().GetNowHeroID())
		{
		case 1 : return FEVER_HERO1_SKILL_ID;	
		case 2 : return FEVER_HERO2_SKILL_ID;
		}
		
		Debug.LogWarning("GetHeroFeverBuffID:HeroID["+ Project1App.RoleSys().GetNowHeroID() + "]沒有對應的FeverBuffID");		
		return 0;
	}
	
	private void AddFeverBuff()
	{
		int RoleID = Project1App.RoleSys().GetPlayerGameObjID();		
		Project1App.instance.ClientMagicSys.AddBuffToRole(RoleID,FEVER_END_BUFF_ID);
	}
	
	private void RemoveFeverBuff()
	{
		
		int RoleID = Project1App.RoleSys().GetPlayerGameObjID();		
		Project1App.instance.ClientMagicSys.CancelBuff(RoleID,FEVER_END_BUFF_ID);
	}
	
	private GameObject m_Effect;
	
	private GameObject m_BaseGUI;
	
	private NGUIProgressBar m_FeverProgBar;
		
	//======================
	// Fever記錄
	//======================
	private float m_OldBGMusicVolume;
	private float m_FeverStarTime;
	private int m_NowDiffTime;
	private int m_FeverUsedCount = 0;
	
	private Vector3 m_FromPos = Vector3.zero;
	private Vector3 m_ToPos = Vector3.zero;
}
