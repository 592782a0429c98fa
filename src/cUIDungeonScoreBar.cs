/*
 * Shows the dungeon score as a progress bar with five star markers placed along it at the
 * template's star thresholds. Init clones the StarPoint template five times into the Score grid,
 * destroys the template, and creates a hidden particle effect on the bar. ResetScoreBar, called
 * once at dungeon start, reads the current dungeon template. It then places the stars, sets the
 * bar range to the five-star score and resets the score. UpdateDungeonScore adds the VIP bonus,
 * checks off any stars earned and moves the bar. Update forwards each frame to the progress bar's
 * own Update.
 */
using UnityEngine;
using System.Collections.Generic;

/** <summery>
  * 戰鬥中的進度度資訊欄
  * </summery>
  */
public class cUIDungeonScoreBar
{
	public void Init(GameObject RootGameObject)
	{
		GameObject NowObj = RootGameObject;

		NowObj = GameFramework.NGUICustomTools.GetGameObject(RootGameObject,"ScoreInfo");
		m_BaseGUI = NowObj;
		
		m_ScoreBar = GameFramework.NGUICustomTools.GetChild<NGUIProgressBar>(m_BaseGUI,"ScoreProgressBar");
		// The background width is cached so SetStarPos can turn each threshold fraction into a
		// local X offset.
		m_ScoreBarWidth = m_ScoreBar.GetBackgroundWidth();
				
		GameObject ScoreGridObj = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI,"Score");
		
		NowObj = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI,"StarPoint");
		
		float PosY = NowObj.transform.localPosition.y;
		
		for(int i= 0 ; i< 5; i++)
		{
			// Each clone keeps the template's Y and starts at X 0; SetStarPos moves it along the
			// bar later.
			GameObject GameObj1 = GameObject.Instantiate(NowObj) as GameObject;
			
			GameFramework.NGUICustomTools.AddGameObject(ScoreGridObj,GameObj1,new Vector3(0,PosY,0));
			m_Stars.Add(GameFramework.NGUICustomTools.GetChild<NGUICheckBox>(GameObj1));
		}
		
		// The template is destroyed so that only the five clones remain under the grid.
		GameObject.DestroyImmediate(NowObj);
		
		//===============================================================
		//設定等待Fever
		//===============================================================
		m_BarEffect = C_ParticleEffect.CreateParticleOnUI(3015,m_ScoreBar.GetGameObject(),null,null);
		if(m_BarEffect == null)
		{
			Debug.LogWarning("cUIFeverInfo.Init:建立選取特效["+ 3015 +"]失敗");
		}
		else
		{
			m_BarEffect.SetActive(false);
		}
		//===============================================================
	}
	
	public void Release()
	{
		if(m_BarEffect != null)
		{
			GameObject.Destroy(m_BarEffect);
			m_BarEffect = null;
		}
		
		ResetScoreBar();
		m_Stars.Clear();
		m_BaseGUI = null;
	}
	
	//當關卡開始時呼叫１次
	public void ResetScoreBar()
	{
		//======================================================
		//取得關卡資訊
		//======================================================
		int DungeonID = Project1App.instance.DungeonSystem.GetDungeonDBFID();
		S_Dungeon_Tmp DungeonTmp = GameDataDB.DungeonDB.GetData(DungeonID);
		
		if(DungeonTmp == null)
		{
			Debug.LogWarning("cUIDungeonScroeBar.ResetScoreBar:無法取得關卡["+ DungeonID +"]的樣版");
			return;
		}
		//======================================================
        //設定星星位置
        //======================================================		
       ResetScoreBar_Star(DungeonTmp);
      //======================================================	
        
		//設定進度條上限
		m_ScoreBar.SetRange(0,DungeonTmp.StarScore_5);
		
		// This is score 0 plus the VIP bonus just computed, so stars covered by the bonus are
		// checked right away.
		UpdateDungeonScore(0);
        
		//======================================================
        //隱藏特效
        //======================================================
        if(m_BarEffect != null)
			m_BarEffect.SetActive(false);
	}
	
	public void Update()
	{		
		m_ScoreBar.Update();
	}
	
	public void UpdateDungeonScore(int Score)
	{
		UpdateDungeonScore_Star(Score + m_VIPScore);		
		m_ScoreBar.SetValue_WithEffect(Score + m_VIPScore);
	}
	
	public void ShowFeverEffect(bool bValue)
	{
		if(m_BarEffect != null)			
			m_BarEffect.SetActive(bValue);
	}
	
	
	private void ResetScoreBar_Star(S_Dungeon_Tmp pDungeonTmp)
	{
	    // The VIP count minus one is the index of the star given for free. A count of 0 gives -1,
	    // which is clamped to star 0, whose threshold is 0, so the bonus is then 1.
	    int VipStarIndex = Project1App.RoleSys().GetVIPInfo_MaxCount(ENUM_VIPType.DungeonStarRate) - 1;
		if(VipStarIndex < 0)
			VipStarIndex = 0;
		
		//======================================================
		//設定星星位置
		//======================================================
		m_VIPScore = 0;
        int FullStarScore = pDungeonTmp.StarScore_5;
		m_StarScore.Clear();
		
        // Thresholds by star index are 0, StarScore_2, StarScore_3, StarScore_4 and StarScore_5.
        // The switch handles only indexes 0 to 4, matching the five clones.
        for(int i = 0 , Length = m_Stars.Count; i < Length;i++)
        {
			int ScoreValue = 0;
			
			switch(i)
			{
			case 0: ScoreValue = 0; break;
			case 1: ScoreValue = pDungeonTmp.StarScore_2; break;
			case 2: ScoreValue = pDungeonTmp.StarScore_3; break;
			case 3: ScoreValue = pDungeonTmp.StarScore_4; break;
			case 4: ScoreValue = pDungeonTmp.StarScore_5; break;
			}
			
            SetStarPos(m_Stars[i],ScoreValue,FullStarScore);
			m_StarScore.Add(ScoreValue);
			
			if(VipStarIndex == i)
			{
				// The bonus is the threshold plus one because UpdateDungeonScore_Star counts a
				// star only when the score is strictly above its threshold. For example, VIP count
				// 3 gives index 2 and a bonus of StarScore_3 + 1.
				m_VIPScore = ScoreValue + 1; //要多1點才能取得星星
			}
        }   
       //======================================================
	}
	
	private void SetStarPos(NGUICheckBox pCheckBox, int Score ,int MaxScore)
	{
		// InverseLerp clamps to 0 to 1. For example, width 400, max 1000 and score 500 give 0.5,
		// then X 200, then 0 after centring.
		float Per = Mathf.InverseLerp(0,MaxScore ,Score);
		float XPos = m_ScoreBarWidth * Per;
		//================================
		//使用者看到的位置的中央點為X = 0
		//================================
		XPos -= m_ScoreBarWidth / 2.0f;
		float YPos = pCheckBox.transform.localPosition.y;
		pCheckBox.SetPosition(new Vector2(XPos,YPos));
		pCheckBox.SetChecked(false);
	}
	
	private void UpdateDungeonScore_Star(int Score)
	{
		int Length = m_StarScore.Count;
		int index = 0;
		// Stops at the first threshold the score does not exceed; every star before it is earned.
		// With thresholds 0, 100, 200, 300, 400, a score of 250 stops at index 3, so stars 0 to 2
		// are checked. A score of 0 still checks star 0, and a score above 400 checks all five.
		for(index = 0; index < Length; index++)
		{
			if(Score <= m_StarScore[index])
				break;
		}
		
		int CheckBoxIndex = Mathf.Max(0,index - 1);
		
		for(index = 0; index <= CheckBoxIndex; index++)
		{
			// Only newly earned stars get the tween, particle effect and sound. The previous star
			// effect is destroyed first, so at most one star effect exists at a time.
			if(m_Stars[index].IsChecked() == false)
			{
				
				m_Stars[index].SetChecked(true);
				GameFramework.NGUICustomTools.PlayTween<TweenScale>(m_Stars[index].gameObject);
				
				if(m_StarEffect != null)
				{
					GameObject.DestroyImmediate(m_StarEffect);
				}
				
				m_StarEffect = C_ParticleEffect.CreateParticleOnUI(3016,m_Stars[index].gameObject,null,null);
				
				if(m_StarEffect == null)
				{
					Debug.LogWarning("cUIFeverInfo.UpdateDungeonScore_Star:建立選取特效["+ 3016 +"]失敗");
				}
				
				// Star 0 gets the effect but no sound.
				if(index == 0)
					continue;
				
				SoundEffect.PlaySoundEffect("sound130");
			}
		}
	}

	private GameObject m_BaseGUI;
	private NGUIProgressBar m_ScoreBar;
	private float m_ScoreBarWidth;
	
	private List<NGUICheckBox> m_Stars = new List<NGUICheckBox>();	
	private List<int> m_StarScore = new List<int>();
	
	private GameObject m_StarEffect;
	private GameObject m_BarEffect;
	
	private int m_VIPScore;
	
	private int m_DebugScore;
}
