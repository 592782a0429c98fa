/*
 * Base panel for a level-up result screen. On first Initialize it fills a name label with eight
 * attribute names from string IDs 200 to 207 and caches the before and after value labels. It also
 * builds number-sprite lists for the new and old level and sets up a title bar whose next button
 * closes the panel. Subclasses fill the values through ShowNewLevel, ShowOldLevel and
 * ShowRoleAttrOnLabel. The value lines must stay in the same order as the name lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ILevelUp : GameFramework.NGUIChild
{
	
	protected NGUILabel		m_AttrBeforeLab;
	protected NGUILabel		m_AttrAfterLab;
	
	protected List<NGUISprite>				m_NewLvSprites = new List<NGUISprite>();
	protected List<NGUISprite>				m_OldLvSprites = new List<NGUISprite>();
	
	protected cUIPackageTitle m_TitleBar = new cUIPackageTitle();
	protected UI_ILevelUp(string GUI_PREFAB_PATH ) : base(GUI_PREFAB_PATH )
	{
	}
	
	//虛擬函式
	public virtual string GetPrefabPath()
	{
		return string.Empty;
	}
	public override void Initialize()
	{
		// The guard makes repeated calls leave the existing labels, sprites and title bar as they
		// are.
		if(IsInitialize()) { return; }
		base.Initialize();
		
		string AttrString = string.Empty;
		//一般是八個屬性
		for(int ii = 0 ; ii < 8 ; ii++)
		{
			// IDs 200 to 207 give the eight names, and no newline follows the last one (ii == 7),
			// so the label has exactly eight lines to line up with the eight values
			// ShowRoleAttrOnLabel writes.
			AttrString += GameDataDB.StrID(200 + ii);
			if(ii != 7)
			{
				AttrString += "\n";
			}
		}
		GameFramework.NGUICustomTools.SetLabel(m_BaseGUI , "AttrNameLab" , AttrString);
		m_AttrBeforeLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI , "AttrBeforeLab");
		m_AttrAfterLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI , "AttrAfterLab");
		
		GameObject pRoot;
		
		//之昰的等級
		pRoot = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI , "RoleLv" , true);
		// The RoleLv child feeds m_NewLvSprites, which ShowNewLevel later writes into; RoleLvOld
		// below feeds the list used by ShowOldLevel.
		UITools.InitNumberSprite(pRoot , "LvNumber" , "Sprite", m_NewLvSprites , 3);
		
		//之前的等級
		pRoot = GameFramework.NGUICustomTools.GetGameObject(m_BaseGUI , "RoleLvOld" , true);
		UITools.InitNumberSprite(pRoot , "LvNumber" , "Sprite", m_OldLvSprites , 3);
		
		//上方的標題
		InitTitle();
		
		EnalbeFadeEffect(true);
	}
	
	public virtual void InitTitle()
	{
		m_TitleBar.Init_ByAutoClone(m_BaseGUI , 0);
		m_TitleBar.SetTitleVisible(false);
		m_TitleBar.SetNextBtn_CB(OnContinueBtn_Click);
	}
	
	public override void ReleaseUI()
	{
		m_NewLvSprites.Clear();
		m_OldLvSprites.Clear();
		base.ReleaseUI();
	}
	protected void ShowNewLevel(int Lv)
	{
		UITools.ShowNumberSprite(Lv, m_NewLvSprites , UINumberType.No1 , UINumberSide.Left);
	}
	protected void ShowOldLevel(int Lv)
	{
		UITools.ShowNumberSprite(Lv, m_OldLvSprites , UINumberType.No1 , UINumberSide.Left);
	}
	
	protected void ShowRoleAttrOnLabel(NGUILabel pLabel , S_RoleAttr_Finial pFinial)
	{
		string ShowString = string.Empty;
		// Each value is cut to an int, so 1234.9 shows as 1234, and the last line has no trailing
		// newline, keeping the count at eight lines in the same order as the names.
		ShowString += string.Format( "{0}\n" , (int)pFinial.fMaxHP );
		ShowString += string.Format( "{0}\n" , (int)pFinial.fMaxMP );
		ShowString += string.Format( "{0}\n" , (int)pFinial.fAttack );
		ShowString += string.Format( "{0}\n" , (int)pFinial.fDefine );
		ShowString += string.Format( "{0}\n" , (int)pFinial.fFocus );
		ShowString += string.Format( "{0}\n" , (int)pFinial.fAgility );
		ShowString += string.Format( "{0}\n" , (int)pFinial.fStamina );
		ShowString += string.Format( "{0}" , (int)pFinial.fExplosive );
		pLabel.Text = ShowString;
	}
	protected override void ChangePackageTitleParentOnUI()
	{
		m_TitleBar.ChangeParentGameObject(true);
	}
	protected override void ChangePackageTitleParentOutUI()
	{
		m_TitleBar.ChangeParentGameObject(false);
	}
	
	protected virtual void OnContinueBtn_Click(NGUIElement Element, object UserData )
	{
		// The panel hides before the dungeon reward flow is told to move on, and subclasses may
		// override this to change what the continue button does.
		Hide();
		UI_DungeonReward.Instance.CheckNextStep();
	}
	
}
