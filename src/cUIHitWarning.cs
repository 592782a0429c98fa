/*
 * Shows four corner warning sprites when the player is hit or low on health. Init collects the
 * Sprite1 child of each corner and hides all four. Update reads the player's HP rate each frame.
 * Above 25% the sprites appear only while the half-second timer started by ShowHitWarning runs
 * down, at alpha 0.5. At or below 25% they stay visible with an alpha based on HP.
 */
using UnityEngine;
using System.Collections.Generic;

/** <summery>
  * 戰鬥中的受擊警告
  * </summery>
  */
public class cUIHitWarning
{
	public void Init(GameObject RootGameObj)
	{
		GameObject NowObj = RootGameObj;
		//==============================================
		
		//取得UI物件數值
		//==============================================
		m_BaseGUI = NowObj;
		
		NowObj = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI,"HitWarning");
		
		for(int i = 0 ; i < 4 ; i++)
		{
			string SlotName = string.Empty;
			
			switch(i)
			{
			case 0: SlotName = "LeftDown"; break;
			case 1: SlotName = "LeftUp";      break;
			case 2: SlotName = "RightDown"; break;
			case 3: SlotName = "RightUp";   break;
			}
			
			GameObject NowSlotObj = GameFramework.NGUICustomTools.GetGameObject(NowObj,SlotName);			
			
			m_HitWarningSprites.Add(GameFramework.NGUICustomTools.GetChild<NGUISprite>(NowSlotObj,"Sprite1"));			
		}
		
		ResetHitWarning();
	}
	
	public void Release()
	{
		m_HitWarningSprites.Clear();
		
		m_BaseGUI = null;
	}
	
	public void ResetHitWarning()
	{
		int UICount = m_HitWarningSprites.Count;
		
		m_HitWarningAlphaValue = 0.5f;
		
		for(int i = 0; i < UICount;i++)
		{
			m_HitWarningSprites[i].SetVisible(false);				
		}
	}
	
	public void Update()
	{
		float UIHPPercent = UI_RoleInfoBar.Instance.GetHPRate();
		
		//======================================================
		//警告效果
		//======================================================
		bool bIsUIShow = false;		
		// The HP rate is compared as a fraction, so 0.25 is the quarter-health threshold.
		if(UIHPPercent > 0.25)
		{
			if(m_HitWarningTimer > 0)
			{
				// The timer counts down in frame time, so one ShowHitWarning keeps the sprites
				// visible for about half a second.
				m_HitWarningTimer -= Time.deltaTime;
				
				bIsUIShow = true;
			}
					
			m_HitWarningAlphaValue = 0.5f;
		}
		else
		{
			bIsUIShow = true;
			
			//================================
			//計算warning亮度
			//1.總長用0與25%HP先取得0-1的比值
			//2.再以此比值從0.5與1之間取值
			//================================			
			float HPPer = Mathf.InverseLerp(0,0.25f,UIHPPercent);			
			// Alpha runs from 0.5 at 0 HP up to 1 at 25% HP. For example, 12.5% HP gives 0.5 from
			// InverseLerp and an alpha of 0.75.
			m_HitWarningAlphaValue = Mathf.Lerp(0.5f,1f,HPPer);				
		}
		
		int UICount = m_HitWarningSprites.Count;		
		for(int i = 0; i < UICount;i++)
		{
			// Visibility is set on every frame, so the sprites hide on the first frame after the
			// timer runs out.
			m_HitWarningSprites[i].SetVisible(bIsUIShow );
			if(bIsUIShow)
                m_HitWarningSprites[i].SetColor(new Color(1f, 1f, 1f, m_HitWarningAlphaValue));
		}
		
		//======================================================
	}
	
	public void ShowHitWarning()
	{
		m_HitWarningTimer = 0.5f;
	}
	
	private GameObject m_BaseGUI;
	
	private float m_HitWarningTimer = 0;
	private List<NGUISprite> m_HitWarningSprites = new List<NGUISprite>();
	
	private float m_HitWarningAlphaValue = 0.5f;
}
