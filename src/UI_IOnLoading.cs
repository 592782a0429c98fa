/*
 * Drives a loading screen through resource-load steps and login steps using two progress bars,
 * their hint labels, a user-note label and a login-step label. Initialize must run first to bind
 * these widgets from the base GUI; SetStep and AddResourceValue return early while the UI is not
 * initialized. SetStep sets the overall stage on bar 1 and resets bar 2's range and counter for
 * that step, then each AddResourceValue call advances bar 2 by one and writes a percent or raw
 * count. ShowForLoadDungeon and ShowForLoginServer hide both bars and instead show a random user
 * note or a login-step string.
 */
using UnityEngine;

public class UI_IOnLoading : GameFramework.NGUIChild
{
	NGUIProgressBar		m_ProgressBar1 = null;

	NGUIProgressBar		m_ProgressBar2 = null;	// 載入資源

	NGUILabel			m_ProgressHint1 = null;

	NGUILabel			m_ProgressHint2 = null;

	NGUILabel			m_UserNote = null;

	NGUILabel			m_LoginStepLab = null;
   
	int m_NowResourceValue = 0;

	ENUM_ResourceStep m_NowStep = ENUM_ResourceStep.DownLoadDBF;

	int m_MaxValue = 0;

	protected UI_IOnLoading(string GUI_PREFAB_PATH) : base(GUI_PREFAB_PATH)
	{
	}

    /// <summary>
    /// Resolved on every access through the current packing info, so it returns whatever loading UI
    /// that packing info holds at the time.
    /// </summary>
    public static UI_IOnLoading Instance
    {
        get
        {
            S_PackingInfo pPackingInfo = PackingInfoMgr.GetNowPackingInfo();
            return pPackingInfo.OnLoadingUI;
        }
    }
    /// <summary>
    /// 初始化介面
    /// </summary>
    public override void Initialize()
    {
        // The guard makes repeated calls harmless: a second call neither looks up the children
        // again nor clears their texts.
        if (IsInitialize()) return;

        // 載入元件
        base.Initialize();

		InitProgressBar("ProgressBar1", ref this.m_ProgressBar1, ref this.m_ProgressHint1);

		InitProgressBar("ProgressBar2", ref this.m_ProgressBar2, ref this.m_ProgressHint2);

		m_UserNote = GameFramework.NGUICustomTools.GetChild<NGUILabel>(this.m_BaseGUI, "UserNoteLab");
		m_UserNote.Text = string.Empty;

		m_LoginStepLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(this.m_BaseGUI, "LoginStepLab");
        // Stays hidden until ShowForLoginServer shows it; SetStep hides it again.
        m_LoginStepLab.SetVisible(false);

	}

	/// <summary>
	/// Looks the bar up by name under the base GUI, resets it to 0 within 0-100, and finds the
	/// "Hint" label under the bar's own object, so each hint belongs to its bar; both results go
	/// back through ref into the caller's fields.
	/// </summary>
	private void InitProgressBar(string Name, ref NGUIProgressBar pProgressBar, ref NGUILabel pHint)
	{
		pProgressBar = GameFramework.NGUICustomTools.GetChild<NGUIProgressBar>(this.m_BaseGUI, Name);
        pProgressBar.SetRange(0, 100);
		pProgressBar.SetValue(0, false);

		pHint = GameFramework.NGUICustomTools.GetChild<NGUILabel>(pProgressBar.GetGameObject(), "Hint");
		pHint.Text = string.Empty;
	}

    // 更新畫面
    public void CheckUpdate()
    {
        // GetKeyUp is true only on the frame the key is released, so this must be polled every
        // frame to catch Escape.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            UI_ILogin.Instance.CheckLogout(true);
        }
    }

	/// <summary>
    /// 設置載入動畫的狀態 
    /// </summary>
	public void SetStep(ENUM_ResourceStep Step, int MaxValue = 0)
    {
		// 界面有可能被清掉
        if (!IsInitialize()) return;

		// 設置文字說明
		int StrID = 0;
        // An unlisted step keeps text id 0 and logs a warning, but the method still goes on to
        // apply the step.
        switch (Step)
        {
			case ENUM_ResourceStep.DownLoadDBF:
				StrID = 2; break;

			case ENUM_ResourceStep.InitDBF:
				StrID = 3; break;
        
			case ENUM_ResourceStep.LoadUpdateResource:
				StrID = 4; break;
          
			case ENUM_ResourceStep.UIEffect:
				StrID = 6; break;
    
            default:
                UnityEngine.Debug.LogWarning("UI_OnLoading.SetStep:有未知的Step[" + Step + "]");
				break;
        }

		// MaxValue comes from the dbf resource size for RunTime and from the DB info count
		// otherwise; LoadUpdateResource keeps the caller's MaxValue in both branches, and UIEffect
		// uses the effect preload size in both.
		if (C_ResourceControl.NowResourceType ==  ENUM_ResourceType.RunTime)
		{
			switch (Step)
	        {
				case ENUM_ResourceStep.DownLoadDBF:
					MaxValue = ResourceWebPathMgr.GetResourceSize("dbf"); break;

				case ENUM_ResourceStep.InitDBF:
	                MaxValue = ResourceWebPathMgr.GetResourceSize("dbf"); break;
	        
				case ENUM_ResourceStep.LoadUpdateResource:
					break;

				case ENUM_ResourceStep.UIEffect:
					MaxValue = ResourceMgr.GetPreLoadAssetSize(ENUM_GameResourceType.Effect);
	                break;

				default:
					UnityEngine.Debug.LogWarning("UI_OnLoading.SetStep:有未知的Step[" + Step + "]");
					break;
			}
		}
        else
        {
        	switch (Step)
	        {
				case ENUM_ResourceStep.DownLoadDBF:
					MaxValue = GameDataDB.DBInfos.Count; break;

				case ENUM_ResourceStep.InitDBF:
	                MaxValue = GameDataDB.DBInfos.Count; break;
	        
				case ENUM_ResourceStep.LoadUpdateResource:
					break;

				case ENUM_ResourceStep.UIEffect:
					MaxValue = ResourceMgr.GetPreLoadAssetSize(ENUM_GameResourceType.Effect);
	                break;

				default:
					UnityEngine.Debug.LogWarning("UI_OnLoading.SetStep:有未知的Step[" + Step + "]");
					break;
			}
        }
        
		// 進入下一階段
		m_NowStep = Step;
		// Kept for AddResourceValue, which uses it as the percent denominator.
		m_MaxValue = MaxValue;

		this.m_ProgressBar1.SetVisible( true ); 	//整體Bar是否可視

		this.m_ProgressBar2.SetVisible( true ); 	//整體Bar是否可視

		this.m_ProgressHint1.SetVisible( true ); 	//整體Bar是否可視

		this.m_ProgressHint2.SetVisible( true ); 	//整體Bar是否可視

		this.m_LoginStepLab.SetVisible( false ); 	//整體Bar是否可視
		
		// Bar 1 shows the overall stage: the step's enum integer is placed within 0-5, so the
		// order of the enum members decides how far it fills.
		this.m_ProgressBar1.SetRange(0,5);				//Bar數值的界線

		this.m_ProgressBar1.SetValue((int)Step, false); 	//繪圖

		this.m_ProgressHint1.Text = GameDataDB.StrID(StrID);

		// With MaxValue 0 the range collapses to 0-0, and AddResourceValue falls back to showing a
		// raw count.
		this.m_ProgressBar2.SetRange(0,MaxValue);				//Bar數值的界線

		this.m_ProgressBar2.SetValue(0, false); 	//繪圖

		this.m_ProgressHint2.Text = string.Empty;

		// Counting restarts so the first AddResourceValue of this step shows 1.
		m_NowResourceValue = 0;
	 }

	/// <summary>
	/// 加入已經完成的項目
	/// </summary>
	public void AddResourceValue(string Name)
    {
		// 界面有可能被清掉
        if (!IsInitialize()) return;

        // The counter is not clamped, so it can pass m_MaxValue if more items finish than
        // expected.
        this.m_NowResourceValue ++;
		this.m_ProgressBar2.SetValue(m_NowResourceValue, false); // 繪圖

        // Example: with m_MaxValue 40, the 10th call gives 10/40 = 0.25 and shows "25%"; 1 of 3
        // shows "33%" because {0:0} rounds to a whole number. With m_MaxValue 0 the count is shown
        // instead, which avoids a division by zero.
        if (m_MaxValue > 0)
        {
            float Percent = (float)this.m_NowResourceValue / (float)m_MaxValue;
            this.m_ProgressHint2.Text = string.Format("{0:0}%", Percent * 100f);
        }
        else
        {
            this.m_ProgressHint2.Text = string.Format("{0}", this.m_NowResourceValue);
        }

        // 进入Database后刷提示性的讯息
        if( m_NowStep == ENUM_ResourceStep.InitDBF && Name.IndexOf("UserNote") >= 0 )
        {
            // Only reached during InitDBF for finished items whose Name contains "UserNote"; Name
            // must not be null, since IndexOf is called on it.
            int userNoteSize = GameDataDB.UserNoteDB.GetDataSize();
            // Ids run from 1 to size, so the excluded upper bound is size + 1. If the id is
            // missing, id 1 is used, and if that is missing too the old text stays.
            int randomUserNote = Random.Range(1, userNoteSize + 1);

            S_UserNote_Tmp userNote = GameDataDB.UserNoteDB.GetData(randomUserNote);
            if( userNote == null )
            {
                userNote = GameDataDB.UserNoteDB.GetData(1);
            }

            if( userNote == null )
            {
                return;
            }

            m_UserNote.Text = userNote.Note;
        }
	 }
    
    /// <summary>
    /// Shows the panel with both bars, both hints and the login label hidden, then picks a random
    /// user note the same way AddResourceValue does.
    /// </summary>
    public void ShowForLoadDungeon()
    {
		Show();
        
        m_ProgressBar1.SetVisible( false ); 

		m_ProgressBar2.SetVisible( false ); 

		m_ProgressHint1.SetVisible( false ); 	

		m_ProgressHint2.SetVisible( false ); 	

		m_LoginStepLab.SetVisible( false ); 	

        int userNoteSize = GameDataDB.UserNoteDB.GetDataSize();
        // Example: with 5 notes, Random.Range(1, 6) returns 1 to 5, since the int overload
        // excludes its upper bound.
        int randomUserNote = Random.Range(1, userNoteSize + 1);
        
        S_UserNote_Tmp userNote = GameDataDB.UserNoteDB.GetData(randomUserNote);
        if( userNote == null  ) userNote = GameDataDB.UserNoteDB.GetData(1);

        if( userNote == null )
        {
            return;
        }

        m_UserNote.Text = userNote.Note;
    }

    public void ShowForLoginServer(ENUM_ShowLoginStep emStep, object Param = null)
    {
        // Calls made in any game state other than "LoginState" are ignored.
        if (Project1App.instance.GetCurrentGameState().name != "LoginState")
            return;

        if (IsVisible() == false) this.Show();
        
        // 中心的兩個進度條是否可視
        this.m_ProgressBar1.SetVisible( false ); 
		this.m_ProgressBar2.SetVisible( false ); 
		// 指示文字是否可視
		this.m_ProgressHint1.SetVisible( false ); 	
		this.m_ProgressHint2.SetVisible( false ); 	
		// 顯示登入文字
		this.m_LoginStepLab.SetVisible( true ); 

		// 78 also covers any step not listed below.
		int StrId = 78;
		switch ( emStep )
		{
        case ENUM_ShowLoginStep.BeginLogin:
            StrId = 78; break;

        case ENUM_ShowLoginStep.Policy_Connect:
            StrId = 79; break;

        case ENUM_ShowLoginStep.Policy_Success:
            StrId = 80; break;

        case ENUM_ShowLoginStep.Policy_Version:
            StrId = 81; break;
        case ENUM_ShowLoginStep.Policy_WorldInfo:
            StrId = 82; break;

        case ENUM_ShowLoginStep.GameServer_Connect:
            StrId = 83; break;

        case ENUM_ShowLoginStep.GameServer_Success:
            StrId = 84; break;

        case ENUM_ShowLoginStep.GameServer_AccountInfo:
            StrId = 85; break;
        case ENUM_ShowLoginStep.GameServer_GameObjID:
            StrId = 86; break;

        case ENUM_ShowLoginStep.GameServer_RoleBaseData:
            StrId = 87; break;

        case ENUM_ShowLoginStep.GameServer_RoleDataFinish:
            StrId = 88; break;
		}
		
		this.m_LoginStepLab.Text = GameDataDB.StrID(StrId);
    }

	/// <summary>
	/// Writes into bar 1's current range, which is 0-100 after Initialize but 0-5 after any
	/// SetStep.
	/// </summary>
	public void SetProgress(int iValue)
	{
	    // 中心的兩個進度條是否可視
        this.m_ProgressBar1.SetVisible( true ); 
		this.m_ProgressBar1.SetValue(iValue, false); 	//繪圖
	}

	public void LoadingTimeOut()
	{
	}
}
