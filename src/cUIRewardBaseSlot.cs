/*
 * Base for the buttons in the reward grid. Init binds the root object and the grid, finds the
 * button and sets its text and click sound, and hides the new-icon. Subclasses override Init and
 * Update to add their own click handling and periodic checks.
 */
using UnityEngine;
using GameFramework;

public class cUIRewardBaseSlot
{
	//==============================================================
	#region 變數宣告
	protected GameObject m_BaseGUI;
	protected NGUIButton m_Btn;
	protected NGUISprite m_NewIcon;
	protected NGUIGrid m_Grid;
	
	protected NGUILabel m_Label;
	#endregion

	//==============================================================
	#region 函數宣告
	public void SetVisible(bool bValue)
	{
		// Guards calls made before Init has assigned the root.
		if(m_BaseGUI == null)
			return;

		m_BaseGUI.SetActive(bValue);
	}
	
	protected void ShakeButton()
	{
		// Shakes the button by up to 0.05 on x and y for one second to draw attention.
		iTween.ShakePosition(m_Btn.GetGameObject(), new Vector3(0.05f, 0.05f, 0.0f), 1.0f);
	}
	#endregion

	//==============================================================
	#region Virtual函數宣告
	public virtual void Init(GameObject RootObj, int StrID, NGUIGrid pGrid)
	{
		m_BaseGUI = RootObj;
		m_Grid = pGrid;
		m_Btn = GameFramework.NGUICustomTools.GetChild<NGUIButton>(RootObj);
		m_Btn.Text = GameDataDB.StrID(StrID);
		m_Btn.SetClickSound("sound002");
		m_NewIcon = GameFramework.NGUICustomTools.GetChild<NGUISprite>(RootObj, "NewIcon");
		m_NewIcon.SetVisible(false);
	}
	
	public virtual void Update()
	{
		
	}
	#endregion
}
