/*
 * Defines seven login screens derived from UI_ILogin, an account registration screen and a
 * role-name screen, each a lazily created singleton built from its own prefab path. The seven
 * UI_ILogin screens differ only in prefab and hide themselves as soon as they initialize. The
 * registration screen checks the account, then the password, before handing both to
 * LoginState.CreateAccount, and its back button returns to UI_ILogin.Instance. The role-name
 * screen takes its OK handler from the caller through SetShowGetRoleName, lets the caller read or
 * set the typed name, and hides UI_ILogin.Instance whenever it updates.
 */
using UnityEngine;
using GameFramework;

// ------------------ UI_ILogin
public class UI_LoginTest : UI_ILogin
{
    private const string GUI_PREFAB_PATH = "LoginTestGUI";
    /// <summary>
    /// Created on first access to Instance; the constructor is private, so Instance is the only way
    /// to get an object of this class.
    /// </summary>
    private static UI_LoginTest _instance;
    private UI_LoginTest() : base(GUI_PREFAB_PATH) {}
    public static UI_LoginTest Instance
    {
        get
        {
            if(_instance == null)
                _instance = new UI_LoginTest();
            return _instance;
        }
    }
    /// <summary>
    /// Unlike the two screens below, there is no IsInitialize guard here, so every call runs
    /// base.Initialize and then hides the screen again.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        Hide();
    }
}
public class UI_LoginTW : UI_ILogin
{
    private const string GUI_PREFAB_PATH = "LoginTWGUI";
    private static UI_LoginTW _instance;
    private UI_LoginTW() : base(GUI_PREFAB_PATH) {}
    public static UI_LoginTW Instance
    {
        get
        {
            if(_instance == null)
                _instance = new UI_LoginTW();
            return _instance;
        }
    }
    public override void Initialize()
    {
        base.Initialize();
        Hide();
    }
}
public class UI_LoginCNQH : UI_ILogin
{
    private const string GUI_PREFAB_PATH = "LoginCNQHGUI";
    private static UI_LoginCNQH _instance;
    private UI_LoginCNQH() : base(GUI_PREFAB_PATH) {}
    public static UI_LoginCNQH Instance
    {
        get
        {
            if(_instance == null)
                _instance = new UI_LoginCNQH();
            return _instance;
        }
    }
    public override void Initialize()
    {
        base.Initialize();
        Hide();
    }
}
public class UI_LoginCN9U : UI_ILogin
{
    private const string GUI_PREFAB_PATH = "LoginCN9UGUI";
    private static UI_LoginCN9U _instance;
    private UI_LoginCN9U() : base(GUI_PREFAB_PATH) {}
    public static UI_LoginCN9U Instance
    {
        get
        {
            if(_instance == null)
                _instance = new UI_LoginCN9U();
            return _instance;
        }
    }
    public override void Initialize()
    {
        base.Initialize();
        Hide();
    }
}
public class UI_LoginCN4399 : UI_ILogin
{
    private const string GUI_PREFAB_PATH = "LoginCN4399GUI";
    private static UI_LoginCN4399 _instance;
    private UI_LoginCN4399() : base(GUI_PREFAB_PATH) {}
    public static UI_LoginCN4399 Instance
    {
        get
        {
            if(_instance == null)
                _instance = new UI_LoginCN4399();
            return _instance;
        }
    }
    public override void Initialize()
    {
        base.Initialize();
        Hide();
    }
}
public class UI_LoginENTT : UI_ILogin
{
    private const string GUI_PREFAB_PATH = "LoginENTTGUI";
    private static UI_LoginENTT _instance;
    private UI_LoginENTT() : base(GUI_PREFAB_PATH) {}
    public static UI_LoginENTT Instance
    {
        get
        {
            if(_instance == null)
                _instance = new UI_LoginENTT();
            return _instance;
        }
    }
    public override void Initialize()
    {
        base.Initialize();
        Hide();
    }
}
public class UI_LoginENAU : UI_ILogin
{
    private const string GUI_PREFAB_PATH = "LoginENAUGUI";
    private static UI_LoginENAU _instance;
    private UI_LoginENAU() : base(GUI_PREFAB_PATH) {}
    public static UI_LoginENAU Instance
    {
        get
        {
            if(_instance == null)
                _instance = new UI_LoginENAU();
            return _instance;
        }
    }
    public override void Initialize()
    {
        base.Initialize();
        Hide();
    }
}



// ------------------ UI_LoginAccountRegister
public class UI_LoginAccountRegister : NGUIChild
{
	private const string GUI_PREFAB_PATH = "LoginAccountRegisterGUI";
	private static UI_LoginAccountRegister _instance;
    /// <summary>
    /// These three fields are only set in Initialize, so the checks and the click handlers below
    /// need Initialize to have run first.
    /// </summary>
    private NGUIInput m_AccountInput;
    private NGUIInput m_PasswordInput;
    private NGUIInput m_PasswordCheckInput;
	private UI_LoginAccountRegister() : base(GUI_PREFAB_PATH) {}
	public static UI_LoginAccountRegister Instance
	{
		get
        {
            if(_instance == null)
                _instance = new UI_LoginAccountRegister();
            return _instance;
        }
	}
	public override void Initialize()
	{
		// Repeated calls return here, so the buttons and inputs are bound only once.
		if(IsInitialize())
			return;
		base.Initialize();

        // The numbers passed here and to SetLabel are string or setting IDs used by
        // NGUICustomTools; the last argument is the sound name.
        NGUICustomTools.SetButton(m_BaseGUI,"OkBtn",OnRegisterBtn_Click,null,50,"sound002");
        NGUICustomTools.SetButton(m_BaseGUI,"BackBtn",OnBackBtn_Click,null,72,"sound002");
        NGUICustomTools.SetLabel(m_BaseGUI,"TitleLab",1001);
        NGUICustomTools.SetLabel(m_BaseGUI,"AccountLab",1002);
        NGUICustomTools.SetLabel(m_BaseGUI,"PasswordLab",1003);
        NGUICustomTools.SetLabel(m_BaseGUI,"PasswordCheckLab",1004);
        m_AccountInput = NGUICustomTools.GetChild<NGUIInput>(m_BaseGUI,"AccountInput");
        // The account input accepts up to 64 characters; both password fields accept up to 32.
        m_AccountInput.SetCharacterLimit(64);
        m_PasswordInput = NGUICustomTools.GetChild<NGUIInput>(m_BaseGUI,"PasswordInput");
        m_PasswordInput.SetCharacterLimit(32);
        m_PasswordCheckInput = NGUICustomTools.GetChild<NGUIInput>(m_BaseGUI,"PasswordCheckInput");
        m_PasswordCheckInput.SetCharacterLimit(32);
	}
	/// <summary>
	/// The account is checked before the password, so at most one notify box appears per click, and
	/// it reports the account problem first.
	/// </summary>
	private bool CheckInput()
	{
        if(!CheckInput_Account())
            return false;
        if(!CheckInput_Password())
            return false;
        return true;
	}
    private bool CheckInput_Account()
    {
        // An empty or null account shows message 1025, the same one used for empty password
        // fields; a non-empty one that fails IsValidEmail or is longer than 250 characters shows
        // 1005.
        string Account = m_AccountInput.Text;
        if(Account == null || Account.Length == 0)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(1025),50,null,null);
            return false;
        }
        if(!IsValidEmail(Account) || Account.Length > 250)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(1005),50,null,null);
            return false;
        }
        return true;
    }
    public static bool IsValidEmail(string strIn) 
    {    
        return System.Text.RegularExpressions.Regex.IsMatch(strIn,@"^(?(\"")(\"".+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$");
    }  
    private bool CheckInput_Password()
    {
        string Password = m_PasswordInput.Text;
        string PasswordCheck = m_PasswordCheckInput.Text;
        // Either field being null or empty shows message 1025 before the two are compared.
        if(Password == null || Password.Length == 0 || PasswordCheck == null || PasswordCheck.Length == 0)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(1025),50,null,null);
            return false;
        }
        // String == is an ordinal, case-sensitive comparison, so "abc" and "ABC" count as a
        // mismatch and show message 1006.
        if(Password != PasswordCheck)
        {
            UI_OkCancelBox.Instance.SetNotifyBox(GameDataDB.StrID(1006),50,null,null);
            return false;
        }
        return true;
    }
	private void OnRegisterBtn_Click(NGUIElement Element, object UserData)
	{
        if(!CheckInput())
            return;
        // Only the account and the first password are sent; by this point the confirm field is
        // known to match it.
        LoginState.CreateAccount(m_AccountInput.Text,m_PasswordInput.Text);
	}
	private void OnBackBtn_Click(NGUIElement Element, object UserData)
	{
        // Hides this screen before showing the UI_ILogin singleton, so the user goes back to the
        // login screen.
        Hide();
        UI_ILogin.Instance.Show();
	}
}



// ------------------ UI_LoginSetName
public class UI_LoginSetName : NGUIChild
{
	private const string GUI_PREFAB_PATH = "LoginSetNameGUI";
	private static UI_LoginSetName _instance;
	private UI_LoginSetName() : base(GUI_PREFAB_PATH) {}
    private NGUIButton m_OkBtn;
    private NGUIInput m_Input;
	public static UI_LoginSetName Instance
	{
		get
        {
            if(_instance == null)
                _instance = new UI_LoginSetName();
            return _instance;
        }
	}
	public override void Initialize()
	{
		if(IsInitialize())
			return;
		base.Initialize();

        // The OK button gets no click handler here; the handler is supplied later through
        // SetShowGetRoleName.
        m_OkBtn = NGUICustomTools.SetButton(m_BaseGUI,"OkButton",null,null,1018,"sound002");
        NGUICustomTools.SetButton(m_BaseGUI,"RandNameButton",OnRandNameBtn_Click,null,1020,"sound002");
        m_Input = NGUICustomTools.GetChild<NGUIInput>(m_BaseGUI,"NameInput");
        // This limit is set on the underlying UIInput directly, and caps the name at 16
        // characters.
        m_Input.GetUIInput().characterLimit = 16;
        NGUICustomTools.SetLabel(m_BaseGUI,"TitleLab",1014);
        NGUICustomTools.SetLabel(m_BaseGUI,"NameLab",1015);
        NGUICustomTools.SetLabel(m_BaseGUI,"NameDescLab",1016);
	}
    /// <summary>
    /// The screen is shown first and then the caller's handler is attached to OK. m_OkBtn is only
    /// assigned in Initialize, so Initialize must have run by this point. Each call replaces the
    /// previous handler.
    /// </summary>
    public void SetShowGetRoleName(NGUIEventCallBack pCB)
    {
        Show();
        m_OkBtn.OnClickCallBack = pCB;
    }
    public string GetRoleName()
    {
        return m_Input.Text;
    }
    public void SetRoleName(string Name)
    {
        m_Input.Text = Name;
    }
    /// <summary>
    /// Every time this screen updates, UI_ILogin.Instance is hidden again, so it stays hidden while
    /// the name screen is active.
    /// </summary>
    public override void Update()
    {
        base.Update();
        UI_ILogin.Instance.Hide();
    }
    public void OnRandNameBtn_Click(NGUIElement Element, object UserData)
    {
        // Overwrites whatever the user typed with a generated name, which can still be edited
        // before pressing OK.
        SetRoleName(S_RandRoleName_Tmp.GetRaneRoleName());
    }
}
