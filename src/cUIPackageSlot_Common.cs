using UnityEngine;
using GameFramework;

/// <summary>
/// 背包中每個單元格可顯示的共同物件
/// </summary>
public class cUIPackageSlot_Common
{
	//=========================================================
	//  Private Member
	//=========================================================
	/// <summary>
	/// 是否是複製物件實體
	/// </summary>
	private bool m_bCloned = false;
	/// <summary>
	/// 是否是新UI
	/// </summary>
	private bool m_bNewUI = false;

	/// <summary>
	/// 按鍵替代物件
	/// </summary>
	public NGUIButton FunBtn = null;
	/// <summary>
	/// 名稱標籤
	/// </summary>
	private NGUILabel m_NameLab = null;
	/// <summary>
	/// 新資料提示圖示
	/// </summary>
	private NGUISprite m_NewIconSprite = null;
	/// <summary>
	/// 勾選區
	/// </summary>
	private NGUICheckBox m_CheckBox = null;
	/// <summary>
	/// 背景圖
	/// </summary>
	private NGUISprite m_Background = null;
	/// <summary>
	/// 選取到的邊框
	/// </summary>
	private NGUISprite m_SelectedFrame = null;
	/// <summary>
	/// 顯示物件Disable時的圖示
	/// </summary>
	private NGUISprite m_DisableSprite = null;

	/// <summary>
	/// 資料排序規則
	/// </summary>
	private I_GameDataSortRule m_GameDataSortRule = null;

	//=========================================================
	//  Public Member
	//=========================================================
	/// <summary>
	/// 初始化（一定要是原始物件）
	/// </summary>
	/// <param name="pTmpObj">原始物件</param>
	public void Init(GameObject pTmpObj)
	{
		this.FunBtn = NGUICustomTools.GetChild<NGUIButton>(pTmpObj, "FunBtn");
		this.m_NameLab = NGUICustomTools.GetChild<NGUILabel>(pTmpObj, "NameLab");
		this.m_NewIconSprite = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "NewItemIconSprite");
		this.m_CheckBox = NGUICustomTools.GetChild<NGUICheckBox>(pTmpObj, "Checkbox");
		// SetChecked runs before the state-change callback is attached, so this initial uncheck
		// plays no sound.
		this.SetChecked(false);
		this.m_Background = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "CommonBG");
		this.m_SelectedFrame = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "SelectedFrame");
		// Init calls methods on every child it looks up, so the template object must contain all
		// of these named children.
		this.m_SelectedFrame.SetVisible(false);
		this.m_DisableSprite = NGUICustomTools.GetChild<NGUISprite>(pTmpObj, "DisableSprite");
		this.m_DisableSprite.SetVisible(false);

		// Any later checkbox state change, including one set from code, plays the click sound.
		this.m_CheckBox.OnStateChangeCallBack = this.OnCheckBox_Change;

		// Reset hides the checkbox and button, so a freshly initialised slot shows nothing until
		// data is set.
		this.Reset();
	}

	/// <summary>
	/// 重置
	/// </summary>
	public void Reset()
	{
		this.FunBtn.SetVisible(false);
		// Reset clears the name text but leaves the label's visibility unchanged; ShowInfo or
		// ShowNameVisible controls it.
		this.m_NameLab.Text = string.Empty;
		this.m_NewIconSprite.SetVisible(false);
		this.m_SelectedFrame.SetVisible(false);
		this.m_DisableSprite.SetVisible(false);
		this.m_CheckBox.SetVisible(false);
	}

	/// <summary>
	/// 設定是否為複製物件實體
	/// </summary>
	/// <param name="bValue">判斷值</param>
	public virtual void SetCloned(bool bValue)
	{
		this.m_bCloned = bValue;
	}

	/// <summary>
	/// 設定是否為新UI
	/// </summary>
	/// <param name="bValue">判斷值</param>
	public virtual void SetNewUI(bool bValue)
	{
		this.m_bNewUI = bValue;
	}

	/// <summary>
	///  設定排序規則
	/// </summary>
	/// <param name="pGameDataSortRule">排序規則</param>
	public virtual void SetGameDataSortRule(I_GameDataSortRule pGameDataSortRule)
	{
		this.m_GameDataSortRule = pGameDataSortRule;
	}

	/// <summary>
	/// 顯示共同資訊
	/// </summary>
	/// <param name="Name">名稱</param>
	/// <param name="bNewItem">是否是新資料</param>
	public void ShowInfo(string Name, bool bNewItem)
	{
		this.m_NameLab.Text = Name;
		// An empty name never hides the label; a label shown earlier stays visible with blank
		// text.
		if (Name != string.Empty)
		{
			this.m_NameLab.SetVisible(true);
		}

		this.m_NewIconSprite.SetVisible(bNewItem);
	}

	/// <summary>
	/// 顯示勾選物件
	/// </summary>
	/// <param name="bValue">是否顯示</param>
	public void ShowCheckBox(bool bValue)
	{
		this.m_CheckBox.SetVisible(bValue);
	}

	/// <summary>
	/// 設定是否勾選
	/// </summary>
	/// <param name="bValue">判斷值</param>
	public void SetChecked(bool bValue)
	{
		this.m_CheckBox.SetChecked(bValue);
	}

	/// <summary>
	/// 是否已經被勾選
	/// </summary>
	/// <returns>判斷值</returns>
	public bool IsChecked()
	{
		return this.m_CheckBox.IsChecked();
	}

	/// <summary>
	/// 勾選區是否可見
	/// </summary>
	/// <returns>判斷值</returns>
	public bool IsCheckBoxVisible()
	{
		return this.m_CheckBox.GetVisible();
	}

	/// <summary>
	/// 設定是否顯示替代按鈕
	/// </summary>
	/// <param name="bValue">是否顯示</param>
	public void SetFunBtnVisible(bool bValue)
	{
		this.FunBtn.SetVisible(bValue);
	}

	/// <summary>
	/// 設定替代按鈕上的文字
	/// </summary>
	/// <param name="strText">文字內容</param>
	public void SetFunBtnText(string strText)
	{
		this.FunBtn.Text = strText;
	}

	/// <summary>
	/// 是否顯示背景圖
	/// </summary>
	/// <param name="bValue">是否顯示</param>
	public void ShowBackground(bool bValue)
	{
		this.m_Background.SetVisible(bValue);
	}

	/// <summary>
	/// 設定是否顯示選取到的物件邊框
	/// </summary>
	/// <param name="bValue">是否顯示</param>
	public void SetSelectedFrameVisible(bool bValue)
	{
		this.m_SelectedFrame.SetVisible(bValue);
	}

	/// <summary>
	/// 設定是否顯示表示「不能使用」的物件
	/// </summary>
	/// <param name="bValue">是否顯示</param>
	public void SetDisableSpriteVisible(bool bValue)
	{
		this.m_DisableSprite.SetVisible(bValue);
	}

	/// <summary>
	/// 顯示名稱
	/// </summary>
	/// <param name="bValue">是否顯示</param>
	public void ShowNameVisible(bool bValue)
	{
		this.m_NameLab.SetVisible(bValue);
	}

	/// <summary>
	/// 設定名稱文字
	/// </summary>
	/// <param name="Name">名稱</param>
	public void SetName(string Name)
	{
		this.m_NameLab.Text = Name;
	}

	/// <summary>
	/// CheckBox的事件處理
	/// </summary>
	/// <param name="Element">NGUI物件</param>
	/// <param name="UserData">使用者資訊</param>
	private void OnCheckBox_Change(NGUIElement Element, object UserData)
	{
		SoundEffect.PlaySoundEffect("sound002", 0f);
	}
}
