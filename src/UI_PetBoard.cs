/*
 * Singleton NGUI screen for a pet board, created lazily on first access. Initialize builds the
 * board container and a left-side title bar on the base GUI, turns on fading, then hides the
 * screen. Each Show refreshes the board. The title bar's back button and the device return button
 * both reopen the function bar with the dungeon map's function.
 */
using UnityEngine;
using GameFramework;


public class UI_PetBoard : NGUIChild
{
	const string GUI_PREFAB_PATH			= "PetBoardViewGUI";

	
	cUIPetBoardContainer	m_BoardContainer	= new cUIPetBoardContainer();
	cUIPackageTitle			m_TitleBar			= new cUIPackageTitle();
	
	static UI_PetBoard			_instance			= null;
	public static UI_PetBoard Instance {
		get {
			// The constructor is private, so this getter is the only way to create the screen.
			if( _instance == null )
				_instance	= new UI_PetBoard();
			return _instance;
		}
	}
	private UI_PetBoard() : base(GUI_PREFAB_PATH)
	{
	}

	override public void Initialize()
	{
		if ( IsInitialize() )
		{	// 다시초기화되서는 안될때!
			return;
		}
		
		// Base class Initialize!
		base.Initialize();

		m_BoardContainer.InitSlotContainer( m_BaseGUI );
		
		InitTitle();
		
		EnalbeFadeEffect(true);
		Hide();
	}
	override public void ReleaseUI()
	{
		m_BoardContainer.Release();
		base.ReleaseUI();
	}
	void InitTitle()
	{
		m_TitleBar.Init_ByAutoClone( m_BaseGUI, (int)PACKAGE_TITLEBAR_POS.eLeft );
		m_TitleBar.SetTitleVisible(false);

		m_TitleBar.SetPreBtn_CB(OnBackBtn_Click);
	}
	public override void Show()
	{
		base.Show();
		//초기화를 해준다.
		m_BoardContainer.ShowPetBoard();	
	}

	public void Show_ForReturn()
	{
		// Use this when coming back to this screen: it sets the previous-page fade and opens this
		// screen's function bar before showing.
		SetFadeInType_PrevPage();
		UI_FunctionBar.Instance.OpenFunctionBarUI( GetFunction(), true );		
		this.Show();
	}

	
    /////////////////////////////////////////////////////////
    override protected void ChangePackageTitleParentOnUI()
    {
		m_TitleBar.ChangeParentGameObject( true );
    }
    override protected void ChangePackageTitleParentOutUI()
    {
    	m_TitleBar.ChangeParentGameObject( false );
    }

	override public bool OnDeviceReturnBtnPress()
	{
		UI_FunctionBar.Instance.OpenFunctionBarUI( UI_DungeonMap.Instance.GetFunction(), true );
		return true;
	}

	void OnBackBtn_Click( NGUIElement Element, object UserData )
	{
		// Routes the back button through the device-return handler so both behave the same.
		OnDeviceReturnBtnPress();
	}
}
