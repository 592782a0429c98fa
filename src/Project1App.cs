/*
 * Starts the game client and then acts as the hub the rest of the client goes through. initialize
 * picks either the normal startup or one debug unit-test startup. Each startup is a coroutine that
 * reads config, downloads and loads DBF data, prepares the resource system, creates game systems
 * and registers game states, and only then sets InitializeOK. After startup, other code uses the
 * static instance to reach the created systems, to switch scenes through LoadingState, to fetch
 * web text and textures with WWW coroutines, and to drive background music and sound. Music and
 * sound play on AudioSources that InitBackSound adds to this GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using System;

public class Project1App : NetGameApplication
{
	/// <summary>
	/// Stays false until the chosen initialization coroutine reaches its end. A startup that stalls
	/// on a yield leaves it false.
	/// </summary>
	[HideInInspector]
	public bool InitializeOK = false;
	/// <summary>
	/// Created with the component. ReadConfig fills it during startup, and the server, web-server
	/// and status getters below only forward to it.
	/// </summary>
	Project1ConfigReader m_ConfigReader = new Project1ConfigReader();
	/// <summary>
	/// Filled by InitDebugSetting from a component on the same GameObject. While it is null,
	/// initialize always takes the normal-game path.
	/// </summary>
	Project1App_DebugSetting m_DebugSetting;
	
	/// <summary>
	/// Added by InitBackSound. Update_BGMousic replays it when a cooldown is set.
	/// </summary>
	AudioSource AudioSource_BackMusic;
	/// <summary>
	/// Added by InitBackSound and set to loop, so a clip given to SetBGSound repeats until it is
	/// replaced or stopped.
	/// </summary>
	AudioSource AudioSource_BackSound;
	/// <summary>
	/// Seconds of silence between play cycles. Zero or less switches off the replay logic in
	/// Update_BGMousic, and SetBGMusic treats -1 as a looping clip.
	/// </summary>
	float BackMusicCoolDown;
	/// <summary>
	/// Counts down the silence between cycles. Zero means no countdown is running.
	/// </summary>
	float BackMusicCoolDownTimer;
	/// <summary>
	/// Number of plays in the current cycle, either 1 or 2, used by Update_BGMousic to play a clip
	/// twice before it starts the cooldown.
	/// </summary>
	int BackMusicPlayerTimes;
	
	/// <summary>
	/// The as-cast yields null when the base singleton is missing or is not a Project1App, so
	/// static helpers that go through it throw in that case.
	/// </summary>
	public static Project1App instance {get {return NetGameApplication._instance as Project1App;}}
	
	//存放遊戲系統的參考
	public RoleSystem roleSystem {get; private set;}
	public LobbySystem LobbySystem {get; private set;}	
	public DungeonSystem DungeonSystem {get; private set;}	
	public ChatSystem chatSystem {get; private set;}	
	public FriendSystem FriendSys {get; private set;}
	public GameObjectSystem GameObjSystem {get; private set;}
	public MagicObjectSystem MagicObjSystem {get; private set;}
	public ClientMagicSystem ClientMagicSys {get; private set;}
	public DropItemSystem DropItemSys {get; private set;}
	public HealingBallSystem HealingBallSys {get; private set;}
	public CoolDownSystem CoolDownSys {get; private set;}
	public ClientGameObjSystem ClientGameObjSys {get; private set;}
	public PetWeaponSystem PetWeaponSys {get; private set;}
	public ItemSystem ItemSys {get; private set;}
	public HotKeySystem HotKeySys {get; private set;}
	public StoreSystem StoreSys {get; private set;}
	public FacebookSystem FacebookSys {get; private set;}
	//GFT的遊戲設定檔
	public GameDataManager m_GameDataManager{get; private set;}
	
	public DungeonChessSystem DungeonChessSys {get; private set;}
	//本地推播(離線提醒)
	public LocalNotificationSystem LocalNotificationSys {get; private set;} = new LocalNotificationSystem();

	public static RoleSystem RoleSys()
	{
		return instance.roleSystem;
	}
	
	/// <summary>
	/// Reads through m_GameDataManager, which initialize creates. Calls made before initialize run
	/// hit a null manager.
	/// </summary>
	public static GameSystemData GetGameSystemData()
	{
		return instance.m_GameDataManager.m_GameSystemData;
	}
	
	public static void SaveData()
	{
		instance.m_GameDataManager.SaveData();
	}
	
	
	
	
	//遊戲中與觸控物件互動的觸控設定管理介面
	public TouchTriggerMgr TouchTrigger {get; private set;}
	
	
	
	
	/// <summary>
	/// Holds Null until LoadSetting copies the saved language in. It is static, so it survives the
	/// scene reload done by ChangeLanguage.
	/// </summary>
	static ENUM_LanguageType m_currentLanguage = ENUM_LanguageType.Null;
	public static ENUM_LanguageType m_CurrentLanguage
	{
		get{ return m_currentLanguage; }
		set
		{
			
				if(m_currentLanguage != value)
				{
					m_currentLanguage = value;
				}
		}
	}

	
	
	
	public System.DateTime	requestNowTime {get; private set;}
	public void SetRequestNowTime(System.DateTime time)
	{
		requestNowTime = time;
	}
	
	/// <summary>
	/// Set from outside. GetUtcNow and GetServerTimeNow add it to the device's UTC clock to line it
	/// up with the server.
	/// </summary>
	public System.TimeSpan	correctionTime {get; private set;}
	public void SetCorrectionTime(System.TimeSpan time)
	{
		correctionTime = time;
	}
	
	System.DateTime GetUtcNow(){return System.DateTime.UtcNow + correctionTime;}

	/// <summary>
	/// Adds the correction, then the server's hour offset. Example: with correctionTime = 30 s and
	/// m_ServerUTC = 8, a device UtcNow of 00:00:00 gives 08:00:30.
	/// </summary>
	public System.DateTime GetServerTimeNow()
	{
		return System.DateTime.UtcNow + correctionTime + new System.TimeSpan(m_ServerUTC, 0, 0);
	}

	
	/// <summary>
	/// Counted in whole hours only, because it fills the hours argument of the TimeSpan in
	/// GetServerTimeNow.
	/// </summary>
	[HideInInspector]
	public int m_ServerUTC = 0;//格林威治偏移
	[HideInInspector]
	public int m_GameSysDailyResetHour = 0;//遊戲內以此為每日重置時間
	
	
	/// <summary>
	/// Tests the operator type by substring in order, and the first match wins. A type containing
	/// both "TW" and "9U" therefore gets string 1404. Only the "9U" branch converts the text to
	/// simplified Chinese. "BIZ" and any unmatched type reuse the "TW" string.
	/// </summary>
	public string GetGameTileName()
	{
		string tempString = String.Empty;
		if(C_ResourceControl.NowOperatorType.IndexOf("TW")>=0)
		{
			tempString = GameDataDB.StrID(1404);
		}
		else if(C_ResourceControl.NowOperatorType.IndexOf("9U")>=0)
		{
			tempString = GameDataDB.StrID(1405);
			tempString = ChineseConvertor.TCtoSC(tempString);
		}
		else if(C_ResourceControl.NowOperatorType.IndexOf("TT")>=0)
		{
			tempString = GameDataDB.StrID(1406);
		}
		else if(C_ResourceControl.NowOperatorType.IndexOf("BIZ")>=0)//媽的沒台北版
		{
			tempString = GameDataDB.StrID(1404);
		}
		else//外國人都看不懂
		{
			tempString = GameDataDB.StrID(1404);
		}
		
		return tempString;
	}
	
	/// <summary>
	/// Advances the base application first, then scene data, then the background-music replay
	/// timer, once per frame.
	/// </summary>
	public override void Update () {
		base.Update();
		SceneDataGenerator.update();

		Update_BGMousic();
	}


	
	/// <summary>
	/// Disconnects the game, chat and policy servers only when a service exists. The notification
	/// shutdown and GameLog.End run either way.
	/// </summary>
	void OnApplicationQuit () {
		Debug.Log("Quit Game");
		//意外退出還是通知關閉連線
		if (this.serverSevice != null)
        {
			this.serverSevice.DisconnectGameServer();
			this.serverSevice.DisconnectChatServer();
			this.serverSevice.DisconnectPolicyServer();
        }
        //確保把推播服務停止並記錄上線時間
		LocalNotificationSys.OnApplicationQuit();
        GameLog.End();
	}

	/// <summary>
	/// 切換語系
	/// </summary>
	public void ChangeLanguage()
	{
		serverSevice.DisconnectGameServer();

		UI_GMTool.Instance.ClearGMCommand();//清除GM Tool系統指令
		guiManager.ReleaseUIOnChangeScene();//清空UI畫面狀態
		guiManager.DestroyAll();//刪除所有UI tool
		// These static template caches are dropped so the reloaded client rebuilds them from DBF
		// data instead of keeping the old entries.
		S_LevelUp_Tmp.ClearStaitcData();//刪除基礎DB的Cache
		S_PetLevelUp_Tmp.ClearStaitcData();
		S_PetBook_Tmp.ClearStaitcData();
		S_WeaponCardBook_Tmp.ClearStaitcData();
		S_Quest_Tmp.ClearStaitcData();
		S_AvatarCombine_Tmp.ClearStaitcData();

		GameObject tempObject;

		//消掉NGUI
		tempObject = GameObject.Find("UI Root (2D)");
		// InitNGUIRoot marked this root DontDestroyOnLoad. Without destroying it here, the old UI
		// root would survive into the reloaded Start scene.
		Destroy(tempObject);

		//找到App GameObject消除回到State1.0
		tempObject = GameObject.Find("Application");
		Destroy(tempObject);

		// Runs after the UI and Application objects are destroyed, so the assets they referenced
		// count as unused when they are unloaded and collected.
		ResourceMgr.ReleaseAssetBundleAll();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		Application.LoadLevel("Start");
	}


    public override void OnGUI()
    {
        base.OnGUI();
    }

	/// <summary>
	/// 程式初始化
	/// </summary>
	protected override void initialize()
	{	
		base.initialize();
		
		Application.targetFrameRate = 30;
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		// Seeds Unity's random generator from the current tick count, so the sequence differs
		// between launches.
		UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
		Debug.Log("UnityEngine.Random.seed:"+UnityEngine.Random.seed);
		
		m_GameDataManager = new GameDataManager();
		
		
		
		// Each KGF debug object is kept across scene loads only if it exists in the startup scene.
		// A missing one is simply skipped.
		GameObject  KGFDebugBtn = GameObject.Find("KGFDebug");
        if (KGFDebugBtn != null)
        {
			DontDestroyOnLoad(KGFDebugBtn);
		}
		KGFDebugBtn = GameObject.Find("KGFDebugGUI");
        if (KGFDebugBtn != null)
        {
			DontDestroyOnLoad(KGFDebugBtn);
		}
		
		Screen.sleepTimeout = -1;//更新遊戲時不暗屏
		
		//檢查報裝機制
		PackingInfoMgr.Init();
		
		// The debug flags are checked in a fixed order, and only the first one that is set starts
		// its test coroutine. Every branch returns, so the normal game never starts alongside a
		// unit test.
		InitDebugSetting();
		if(m_DebugSetting!=null)
        {
			if(m_DebugSetting.MagicUnitTest)
            {
				StartCoroutine( InitializeMagicUnitTest() );
				return;
            }
			else if(m_DebugSetting.AvatarUnitTest)
            {
				StartCoroutine( InitializeAvatarUnitTest() );
				return;
            }
			else if(m_DebugSetting.AStarUnitTest)
            {
				StartCoroutine( InitializeAStarUnitTest() );
				return;
            }
			else if(m_DebugSetting.NpcSkillUnitTest)
            {
				StartCoroutine( InitializeNpcSkillUnitTest() );
				return;
            }
			else if(m_DebugSetting.DownLoadUnitTest)
            {
				StartCoroutine( InitializeDownLoadUnitTest() );
				return;
            }
        }
		
		StartCoroutine( InitializeNormalGame() );
	}
	
	
	/// <summary>
	/// Writes the current language into the persisted settings and saves them. Nothing is saved
	/// when there is no GameSystemData.
	/// </summary>
	public void SaveSetting()
	{
		GameSystemData data = GetGameSystemData();
		
		if( data == null ) return;
		
		data.languageType = m_CurrentLanguage;
		
		SaveData();
	}
	
	
	/// <summary>
	/// Written as a coroutine so InitializeNormalGame can yield on it. When there is no
	/// GameSystemData it stops early and leaves the language unchanged.
	/// </summary>
	public IEnumerator LoadSetting()
	{
		GameSystemData pGameSystemData = GetGameSystemData();
		
		if( pGameSystemData == null ) yield break;
		
		m_CurrentLanguage = pGameSystemData.languageType;
	   
	    yield return true;
		
	}
	
	
	
	/// <summary>
	/// Each step depends on the one before it. The config must be read before the web paths are
	/// loaded from m_ConfigReader. In RunTime mode the paths come before language and DBF
	/// downloads. DBF data comes before the resource system, and game systems are created before
	/// the states and sound setup that use them.
	/// </summary>
	IEnumerator InitializeNormalGame()
	{
		Debug.Log("Initialize Normal Game Mode");
		
		//初始化NGUI根節點
		InitNGUIRoot();
		//初始化登入UI
		Project1App_UI.InitUI(guiManager);
		//初始化連線資訊
		ResourceMgr.Init();//先找到服務器所在
		
		yield return StartCoroutine(LoadSetting());
		
		yield return StartCoroutine(m_ConfigReader.ReadConfig());
		
		PluginManager.Instance().Init();
		
		CheckUCSystemInit();
		
		ThirdPartySystem.Init(PackingInfoMgr.GetNowPackingInfo().LoginType);
		
		UI_IOnLoading.Instance.Initialize();
		UI_IOnLoading.Instance.Show();
		// A WaitForSeconds yields at least one frame, which gives the loading UI shown just before
		// it a chance to draw.
		yield return new WaitForSeconds(0.01f);
		
		//路徑初始化一定要成功
		if(C_ResourceControl.NowResourceType == ENUM_ResourceType.RunTime)
        {
		    yield return StartCoroutine(ResourceWebPathMgr.LoadAllResourcePath(m_ConfigReader));
        }
		
		//加入文字檔
		yield return StartCoroutine( ReadLanguage() );
		//預先把DBF都下載下來
		//遊戲設定檔
		//讀取DBF檔
		yield return StartCoroutine( ReadGameDB(ENUM_GameDB_Lv.All) );
		//初始化遊戲資源係統
		yield return StartCoroutine( InitResourceSystem() );
		yield return StartCoroutine( ReadNGUI() );
		//初始化訊息
		InitMessageQueue();
		//初始化事件句柄
		InitServerEventHandler();
		//初始化遊戲系統
		InitGameSystem();
		//初始化遊戲狀態
		InitGameState();
		//初始化控制台指令
		InitClientCommand();
		
		//初始化背景音樂的輸出介面
		InitBackSound();
		
		// Set before the loading UI is hidden and before the switch to OpeningState through
		// LoadingState.
		InitializeOK = true;
		
		UI_IOnLoading.Instance.Hide();
		//改變GAME state載入起始動畫
		ChangeStateByLoading("OpeningState");

		//專項遊戲記錄檔開始
		GameLog.Init();
	}
	
	/// <summary>
	/// Test startup that skips UI, language, server handlers and the normal states. It loads DBF
	/// data at the MagicUT level and registers only its own test state. Unlike the normal path, the
	/// config is read before ResourceMgr.Init.
	/// </summary>
	IEnumerator InitializeMagicUnitTest()
	{
		Debug.Log("Initialize Magic Unit Test Mode");
		//初始化連線資訊
		//先找到服務器所在
		yield return StartCoroutine(m_ConfigReader.ReadConfig());
		ResourceMgr.Init();
		//預先把DBF都下載下來
		//遊戲設定檔
		//讀取DBF檔
		yield return StartCoroutine( ReadGameDB(ENUM_GameDB_Lv.MagicUT) );
		//初始化遊戲資源係統
		yield return StartCoroutine( InitResourceSystem() );
		//初始化遊戲系統
		InitGameSystem();
		AddGameState( new UTMagicState("UTMagicState", "MagicSystemTest", this) );
		ChangeState("UTMagicState");
		//讓State1.0開始更新所有的State
		InitializeOK = true;
		yield return true;
	}
	
	IEnumerator InitializeAvatarUnitTest()
	{
		Debug.Log("Initialize Avatar Unit Test Mode");
		//初始化連線資訊
		//先找到服務器所在
		yield return StartCoroutine(m_ConfigReader.ReadConfig());
		ResourceMgr.Init();
		//預先把DBF都下載下來
		//遊戲設定檔
		//讀取DBF檔 (英雄樣版在MagicUT這一級才載入, 成像要用)
		yield return StartCoroutine( ReadGameDB(ENUM_GameDB_Lv.MagicUT) );
		//初始化遊戲資源係統
		yield return StartCoroutine( InitResourceSystem() );
		//初始化遊戲系統
		InitGameSystem();
		AddGameState( new UTAvatarState("UTAvatarState", "AvatarSystemTest", this) );
		ChangeState("UTAvatarState");
		//讓State1.0開始更新所有的State
		InitializeOK = true;
		yield return true;
	}
	
	/// <summary>
	/// Unlike the other test startups, this one never calls InitGameSystem. The system properties
	/// therefore stay null in A* test mode.
	/// </summary>
	IEnumerator InitializeAStarUnitTest()
	{
		Debug.Log("Initialize AStar Unit Test Mode");
		//初始化連線資訊
		//先找到服務器所在
		yield return StartCoroutine(m_ConfigReader.ReadConfig());
		ResourceMgr.Init();
		//預先把DBF都下載下來
		//遊戲設定檔
		//讀取DBF檔
		yield return StartCoroutine( ReadGameDB(ENUM_GameDB_Lv.MagicUT) );
		//初始化遊戲資源係統
		yield return StartCoroutine( InitResourceSystem() );
		
		AddGameState( new UTAStarState("UTAStarState", "AStarSystemTest", this) );
		ChangeState("UTAStarState");
		//讓State1.0開始更新所有的State
		InitializeOK = true;
		yield return true;
	}
	
	/// <summary>
	/// Loads DBF data at the NPCSkillUT level rather than MagicUT before it enters its test state.
	/// </summary>
	IEnumerator InitializeNpcSkillUnitTest()
	{
		Debug.Log("Initialize NpcSkill Unit Test Mode");
		//初始化連線資訊
		//先找到服務器所在
		yield return StartCoroutine(m_ConfigReader.ReadConfig());
		ResourceMgr.Init();
		//預先把DBF都下載下來
		//遊戲設定檔
		//讀取DBF檔
		yield return StartCoroutine( ReadGameDB(ENUM_GameDB_Lv.NPCSkillUT) );
		//初始化遊戲資源係統
		yield return StartCoroutine( InitResourceSystem() );
		//初始化遊戲系統
		InitGameSystem();
		AddGameState( new UTNpcSkillState("UTNpcSkillState", "NpcSkillSystemTest", this) );
		ChangeState("UTNpcSkillState");
		//讓State1.0開始更新所有的State
		InitializeOK = true;
		yield return true;
	}
	
	/// <summary>
	/// Unlike the other test startups, it loads the runtime web resource paths as the normal game
	/// does before downloading DBF data.
	/// </summary>
	IEnumerator InitializeDownLoadUnitTest()
	{
		Debug.Log("Initialize DownLoad Unit Test Mode");
		//初始化連線資訊
		//先找到服務器所在
		yield return StartCoroutine(m_ConfigReader.ReadConfig());
		ResourceMgr.Init();
		
		//路徑初始化一定要成功
		if(C_ResourceControl.NowResourceType == ENUM_ResourceType.RunTime)
        {
		    yield return StartCoroutine(ResourceWebPathMgr.LoadAllResourcePath(m_ConfigReader));
        }
		
		//預先把DBF都下載下來
		//遊戲設定檔
		//讀取DBF檔
		yield return StartCoroutine( ReadGameDB(ENUM_GameDB_Lv.MagicUT) );
		//初始化遊戲資源係統
		yield return StartCoroutine( InitResourceSystem() );
		//初始化遊戲系統
		InitGameSystem();
		AddGameState( new UTDownLoadState("UTDownLoadState", "DownLoadTest", this) );
		ChangeState("UTDownLoadState");
		//讓State1.0開始更新所有的State
		InitializeOK = true;
		yield return true;
	}
	/// <summary>
	/// 取得Server控制器設定
	/// </summary>
	/// <returns></returns>
	public PolicyServerSetting GetPolicyServerSetting()
	{
		return m_ConfigReader.GetPolicyServerSetting();
	}
	
	public ServerSetting GetServerSetting()
	{
		return m_ConfigReader.GetServerConfig();
	}
	
	public WebServerSetting GetWebServerSetting()
	{
		return m_ConfigReader.GetWebServerConfig();
	}
	
	public ServerStatus GetServerStatus()
	{
		return m_ConfigReader.GetServerStatus();
	}
	
	/// <summary>
	/// Resets the DBF store, downloads DBF resources, then parses them at the requested level. The
	/// loading screen is moved to the matching step before each phase.
	/// </summary>
	IEnumerator ReadGameDB(ENUM_GameDB_Lv Lv)
	{
		GameDataDB.InitGameDB();
		
		Debug.Log("載入所有DBF檔");
		UI_IOnLoading.Instance.SetStep(ENUM_ResourceStep.DownLoadDBF);
		yield return StartCoroutine( ResourceMgr.PreLoadResource(ENUM_GameResourceType.DBF) );
		
		UI_IOnLoading.Instance.SetStep(ENUM_ResourceStep.InitDBF);
		yield return StartCoroutine( GameDataDB.LoadDBF(Lv) );
	}
	
	/// <summary>
	/// Language resources have to be downloaded before LoadLanguage parses them.
	/// </summary>
	IEnumerator ReadLanguage()
	{
		Debug.Log("載入所有Language檔");
		yield return StartCoroutine( ResourceMgr.PreLoadResource(ENUM_GameResourceType.Language) );
		GameDataDB.LoadLanguage();
		yield return true;
	}
	
	
	
	IEnumerator ReadNGUI()
	{
		Debug.Log("載入UI特效");
		UI_IOnLoading.Instance.SetStep(ENUM_ResourceStep.UIEffect);
		yield return StartCoroutine( ResourceMgr.PreLoadResource(ENUM_GameResourceType.Effect) );
	}



	
	/// <summary>
	/// Both reload methods re-parse all DBF and language data without resetting GameDataDB or
	/// downloading anything again. They differ only in which of the two runs first.
	/// </summary>
	public void ReloadObjc_FromUrl()
	{
		StartCoroutine( ReloadObjc_Yield() );
	}
	
	IEnumerator ReloadObjc_Yield()
	{
		yield return StartCoroutine( GameDataDB.LoadDBF(ENUM_GameDB_Lv.All) );
		GameDataDB.LoadLanguage();
	}
	
	public void ReloadObjc()
	{
		StartCoroutine( ReloadObjc_FromResource() );
	}
	
	IEnumerator ReloadObjc_FromResource()
	{
		GameDataDB.LoadLanguage();
		yield return StartCoroutine( GameDataDB.LoadDBF(ENUM_GameDB_Lv.All) );
	}
	

	
	/// <summary>
	/// 初始化NGUI的根節點
	/// </summary>
	void InitNGUIRoot()
	{
		GameObject tempObject;
		//找出NGUI的根節點
		tempObject = GameObject.Find("UI Root (2D)");
		if(tempObject!=null)
		{
			//每次loadLevel時不自動消滅Root 
			GameObject.DontDestroyOnLoad(tempObject);
			
			NGUIRoot.InitNGUIRoot(tempObject);
			
			UIRoot temp = tempObject.GetComponent<UIRoot>();
			
			if(temp!=null)
			{
				if(Screen.height==768|| Screen.height==1536)//WXAG ,XGA
				{
					temp.manualHeight = 768;
				}
				
			}
			else
			{
				Debug.LogWarning("UI Root (2D)元件下沒有UIRoot元件");
			}
			
			
			
		}
		else
		{
			Debug.LogWarning("找不到UI Root (2D)");
		}
	}
	
	/// <summary>
	/// 初始化遊戲系統
	/// </summary>
	void InitGameSystem()
	{
		roleSystem = new RoleSystem();
		roleSystem.Initialize(serverSevice);
		
		LobbySystem = new LobbySystem();
		LobbySystem.Initialize();

		DungeonSystem = new DungeonSystem();
		DungeonSystem.Initialize();
		
		chatSystem = new ChatSystem();
		chatSystem.initialize(roleSystem.GetRoleData());
		
		FriendSys = new FriendSystem();
		FriendSys.initialize();
			
		GameObjSystem = new GameObjectSystem();
		GameObjSystem.Initialize();
		
		DropItemSys = new DropItemSystem();
		DropItemSys.Initialize();
		
		HealingBallSys = new HealingBallSystem();
		HealingBallSys.Initialize();
		
		MagicObjSystem = new MagicObjectSystem();
		MagicObjSystem.Initialize();
		
		// Initialize C_MagicSprite
		C_MagicObjSprite.SetGameObjectSystem(GameObjSystem);
		C_MagicObjSprite.SetMagicObjectSystem(MagicObjSystem);
		
		ClientMagicSys = new ClientMagicSystem();
		ClientMagicSys.InitClientMagicSystem();

		CoolDownSys = new CoolDownSystem();
		CoolDownSys.Initialize();

		ClientGameObjSys = new ClientGameObjSystem();
		ClientGameObjSys.Initialize();
		
		PetWeaponSys = new PetWeaponSystem();
		
		TouchTrigger = new TouchTriggerMgr();
		
		ItemSys = new ItemSystem();
		
		HotKeySys = new HotKeySystem();

		StoreSys = new StoreSystem();
		
		FacebookSys = new FacebookSystem();
		
		FacebookLogin.FBInit();
		
		DungeonChessSys = new DungeonChessSystem();
		DungeonChessSys.Initialize();
	}
	
	
	
	
	/// <summary>
	/// 初始化遊戲狀態
	/// </summary>
	bool InitGameState()
	{
		Debug.Log("initGameState");
		AddGameState( new LoadingState("LoadingState", "Loading", this));
		AddGameState( new LoginState("LoginState", "Login", this));
		AddGameState( new SelectRoleState("SelectRoleState", "SelectRole", this));
		AddGameState( new LobbyState("LobbyState", "Lobby", this));
		AddGameState( new DungeonState("DungeonState", "Dungeon", this));
		AddGameState( new DungeonChessState("DungeonChessState", "DungeonChess", this));
		AddGameState( new PetPVPState("PetPVPState", "PetPVP", this));
		AddGameState( new OpeningState("OpeningState", "opening", this));
		AddGameState( new StoryState("StoryState", "story", this));
		
		return true;
	}
	
	/// <summary>
	/// 初始化內部訊息機制
	/// </summary>
	void InitMessageQueue()
	{
		Debug.Log("initMessageQueue");
	}
	
	/// <summary>
	/// 初始化伺服器通訊事件句柄(伺服器主動發送請求處理)
	/// </summary>
	void InitServerEventHandler()
	{
		Debug.Log("initServerEventHandler");
		
		serverReceiveHandlers.Add(new JsonSlot_ClientLogin(this));
		serverReceiveHandlers.Add(new JsonSlot_AccountManager(this));
		serverReceiveHandlers.Add(new JsonSlot_SystemCmd(this));
		serverReceiveHandlers.Add(new JsonSlot_RoleSync(this));
		serverReceiveHandlers.Add(new JsonSlot_ChatRoom(this));
		serverReceiveHandlers.Add(new JsonSlot_Item(this));
		serverReceiveHandlers.Add(new JsonSlot_Equip(this));
		
		serverReceiveHandlers.Add(new JsonSlot_Moving(this));
		
		serverReceiveHandlers.Add(new JsonSlot_Dungeon(this));
		serverReceiveHandlers.Add(new JsonSlot_HealingBall(this));
		serverReceiveHandlers.Add(new JsonSlot_DropItem(this));
		serverReceiveHandlers.Add(new JsonSlot_Magic(this));
		serverReceiveHandlers.Add(new JsonSlot_WeaponCard(this));
		serverReceiveHandlers.Add(new JsonSlot_Social(this));
		serverReceiveHandlers.Add(new JsonSlot_Quest(this));
		serverReceiveHandlers.Add(new JsonSlot_PingCheck(this));
		serverReceiveHandlers.Add(new JsonSlot_Store(this));
		serverReceiveHandlers.Add(new JsonSlot_UseItemMallMoney(this));
		serverReceiveHandlers.Add(new JsonSlot_Reward(this));
		serverReceiveHandlers.Add(new JsonSlot_Pet(this));
		serverReceiveHandlers.Add(new JsonSlot_PVP(this));
		serverReceiveHandlers.Add(new JsonSlot_Friend(this));
		serverReceiveHandlers.Add(new JsonSlot_DungeonChess(this));
	}
	
	/// <summary>
	/// 初始化控制台指令
	/// </summary>
	void InitClientCommand()
	{
		ClientCommand.RegCommand();
	}
	
	void InitQualitySetting()
	{
		string Level = QualitySettings.names[QualitySettings.GetQualityLevel()];
		Debug.Log("Init Quality Level:"+Level);
		
		for(int i=0; i < QualitySettings.names.Length; ++i)
		{
			if(QualitySettings.names[i] == "Fantastic")
			{
				QualitySettings.SetQualityLevel(i);
				break;
			}
		}
		Level = QualitySettings.names[QualitySettings.GetQualityLevel()];
		Debug.Log("Now Quality Level:"+Level);
	}
	
	/// <summary>
	/// Maps 0 to "Fastest", 1 to "Simple", 2 to "Good" and 3 to "Fantastic". Any other value falls
	/// back to "Good". When the name is not among the project's quality levels, the current level
	/// stays and is logged.
	/// </summary>
	public void SetQualitySetting(int Level)
	{
		string levelStr = "Good";
		switch(Level)
        {
		case 0:
			levelStr = "Fastest";
			break;
		case 1:
			levelStr = "Simple";
			break;
		case 2:
			levelStr = "Good";
			break;
		case 3:
			levelStr = "Fantastic";
			break;
        }
		
		for(int i=0; i < QualitySettings.names.Length; ++i)
		{
			if(QualitySettings.names[i] == levelStr)
			{
				QualitySettings.SetQualityLevel(i);
				break;
			}
		}
		
		levelStr = QualitySettings.names[QualitySettings.GetQualityLevel()];
		Debug.Log("Now Quality Level:"+levelStr);
	}
	
	void InitDebugSetting()
	{
		// The component is optional. Its FPS replaces the frame rate of 30 only when it is
		// positive.
		m_DebugSetting = GetComponent<Project1App_DebugSetting>();
		if(m_DebugSetting!=null && m_DebugSetting.FPS>0)
		{
			Application.targetFrameRate = m_DebugSetting.FPS;
		}
	}
	
	/// <summary>
	/// Times the new-resource download with real time, so the logged seconds are not affected by
	/// the time scale.
	/// </summary>
	IEnumerator InitResourceSystem()
	{
		Debug.Log("ResourceSystem init");
		
		ResourceMgr.InitResourceDB();
		
		float startTime = Time.realtimeSinceStartup;
		
		yield return StartCoroutine( DownloadNewResource() );
		
		float elapsedTime = Time.realtimeSinceStartup-startTime;
		Debug.Log("完成下載所有資源(DBF、字串除外)時間: "+elapsedTime+" 秒");
	}
	
	/// <summary>
	/// Builds the download list, shows its size on the loading screen, then runs the same
	/// ResourceMgr download routine in five coroutines at once. Waiting on each coroutine in turn
	/// returns only after all five have finished, whatever order they finish in.
	/// </summary>
	IEnumerator DownloadNewResource()
	{
		ResourceMgr.PrepareDownloadNewResource();
		
		UI_IOnLoading.Instance.SetStep(ENUM_ResourceStep.LoadUpdateResource,ResourceMgr.m_NewElements.Count);
		
		List<Coroutine> MultiCoroutine = new List<Coroutine>();
		
        //測試過多重Coroutine 5會比較穩定
        for(int i=0; i<5; ++i)
		{
			Coroutine coroutine = StartCoroutine( ResourceMgr.DownloadNewResourceWithMultiCoroutine() );
			MultiCoroutine.Add(coroutine);
		}
		
		foreach(Coroutine coroutine in MultiCoroutine)
		{
			yield return coroutine;
		}
		
		yield return true;
	}
	
	/// <summary>
	/// 作業平台初始化
	/// </summary>
	void CheckUCSystemInit()
	{
		if(C_ResourceControl.NowOperatorType.IndexOf("9U")>=0)
		{
			UCSystem.InitAndLogin(false);//與SDK連線
		}
	}
	
	
	/// <summary>
	/// Leaves the UC SDK only when it reports a login, then exits the third-party SDK and ends the
	/// game log before quitting.
	/// </summary>
	public void ExitApplication()
	{
		if(UCSystem.IsLogin())
		{
            UCSystem.ExitSDK();
        }

        ThirdPartySystem.ExitSDK();

        GameLog.End();
        Application.Quit();
	}
	
	
	public string CombineWebServerURL(string URL)
	{
		string strWebServerURL = instance.GetWebServerSetting().ServerURL;
		
		if(strWebServerURL == null || strWebServerURL.Length == 0)
		{
			Debug.LogWarning("LoadDataFromWebServer:沒有WebServer的設定資訊");
			
			return string.Empty;
		}
		
		strWebServerURL += URL;
		string strScheme = strWebServerURL.StartsWith("https://") ? "https://" : (strWebServerURL.StartsWith("http://") ? "http://" : string.Empty);
		strWebServerURL = strScheme + strWebServerURL.Substring(strScheme.Length).Replace("//", "/");
		
		if(strScheme.Length == 0)
        {
			strWebServerURL = "http://"+strWebServerURL;
		}
		
		return strWebServerURL;
	}
	
	
	public void LoadDataFromWebServer(string URL, string PostField, string PostData, LoadUrlDone pCB)
	{
		string strWebServerURL = CombineWebServerURL(URL);
		LoadURL(strWebServerURL ,  PostField,  PostData,  pCB);
	}

	public void LoadURL(string URL, string PostField, string PostData, LoadUrlDone pCB, WWWForm PostForm = null)
	{
		Debug.Log("LoadURL:"+URL);
		StartCoroutine( DoLoadURL(URL,  PostField,  PostData,  pCB, PostForm));
	}
	
	/// <summary>
	/// A supplied form wins. With no field and no data it sends a plain GET. Otherwise it posts a
	/// single field. The callback gets (true, response text) on success or (false, error text) on
	/// failure.
	/// </summary>
	IEnumerator DoLoadURL(string URL, string PostField, string PostData, LoadUrlDone pCB, WWWForm PostForm = null)
	{
		WWW www;
		
		if(PostForm!=null)
		{
			www = new WWW(URL,PostForm);
		}
		else if((PostField == null || PostField.Length == 0) && (PostData == null || PostData.Length == 0))
		{
			www = new WWW(URL);
		}
		else//傳遞參數
		{
			WWWForm form = new WWWForm();
			form.AddField(PostField, PostData);
			www = new WWW(URL,form);
		}
		
		yield return www;
			
		if(www.isDone)
		{
			if(www.error == null)
			{
				if(pCB!=null)
				{
					pCB(true, www.text);
				}
				
			}
			else
			{
				if(pCB!=null)
				{
					pCB(false, www.error);
				}
				
				Debug.LogError("LoadURL ["+URL+"] error =>" + www.error);
			}
		}
		else
		{
			if(pCB!=null)
			{
				pCB(false, "www not done");
			}
		}
	}
	
	
	
	
	public void LoadTextureURL(string URL, LoadTextureUrlDone pCB)
	{
		Debug.Log("LoadTextureURL:"+URL);
		StartCoroutine( DoLoadTextureURL(URL , pCB));
	}
	
	/// <summary>
	/// The wait panel covers the whole request and is hidden only after the callback has run. On
	/// failure the callback gets a null texture. Unused assets are unloaded afterwards, whether the
	/// request succeeded or failed.
	/// </summary>
	IEnumerator DoLoadTextureURL(string URL, LoadTextureUrlDone pCB)
	{
		UI_WaitRespone.Instance.Show();
		WWW www = new WWW(URL);
		
		yield return www;
			
		if(www.isDone)
		{
			if(www.error == null)
			{
				if(pCB!=null)
				{
					pCB(true, www.texture);
				}
				
			}
			else
			{
				if(pCB!=null)
				{
					pCB(false, null);
				}
				
				Debug.LogError("LoadURL error =>" + www.error);
			}
		}
		else
		{
			if(pCB!=null)
			{
					pCB(false, null);
			}
		}
		Resources.UnloadUnusedAssets();
		UI_WaitRespone.Instance.Hide();
	}
	
	/// <summary>
	/// Drops everything before the first '{'. For example, "ok{\"a\":1}" becomes "{\"a\":1}". Text
	/// with no brace gives an empty string.
	/// </summary>
	public string GetJsonString(string Text)
	{
		int index = Text.IndexOf("{");
		
		if(index == -1)
		{
			Debug.LogWarning("傳回的資料非json結構");
			return string.Empty;
		}
		
		return Text.Substring(index);
	}
	
	/// <summary>
	/// The loader's download runs as a coroutine hosted on this component, so it stops if this
	/// object is destroyed.
	/// </summary>
	public void DownloadAssertBundle(AssetBundleLoader pLoader,string Name, string URL,int Version,DownLoadData pLoadData)
	{
		StartCoroutine( pLoader.DoDownLoad_UnityCache(Name,URL,Version,pLoadData) );
	}
	
	public IEnumerator DownloadServerStatus()
	{
		yield return StartCoroutine(m_ConfigReader.DownloadServerStatus());
	}
	
	/// <summary>
	/// Never enters the target state directly. It reads the target's scene name, passes the name
	/// and scene to LoadingState, and switches to LoadingState. If either state is missing, it logs
	/// and the current state stays.
	/// </summary>
	public void ChangeStateByLoading(string StateName)
	{
		Debug.Log("轉換State:"+StateName);
		
		SceneState pState = GetGameStateByName(StateName) as SceneState;
		
		if(pState == null)
		{
			Debug.LogError("指定前往的State["+StateName+"]不存在");
			return;
		}
		
		string sceneName = pState.getSceneName();
		
		LoadingState pLoadingState = GetGameStateByName("LoadingState") as LoadingState;
		
		if(pLoadingState == null)
		{
			Debug.LogError("LoadingState不存在");
			return;
		}
		
		pLoadingState.SetNextSceneState(StateName, sceneName, string.Empty);
		
		ChangeState( "LoadingState" );
	}
	
	/// <summary>
	/// PetPVP dungeons go to PetPVPState and all other dungeons go to DungeonState. Unlike
	/// ChangeStateByLoading, the map name is passed as the scene and the state's own scene name
	/// goes in the third argument.
	/// </summary>
	public void ChangeStateByLoading_ForDungeon( S_Dungeon_Tmp pDungeonTmp )
	{
		if( pDungeonTmp == null )
		{
			Debug.LogWarning("ChangeStateByLoading_ForDungeon:傳入的S_Dungeon_Tmp是空的");
			return;
		}
		
		string DungeonMapName = pDungeonTmp.MapName;
		string DungeonStateName = "Null";
		if(pDungeonTmp.emDungeonType == ENUM_DungeonType.PetPVP)
		{
			DungeonStateName = "PetPVPState";
		}
		else
		{
			DungeonStateName = "DungeonState";
		}
		
		SceneState pState = GetGameStateByName(DungeonStateName) as SceneState;
		
		if(pState == null)
		{
			Debug.LogError("指定前往的State["+DungeonStateName+"]不存在");
			return;
		}
		
		string sceneName = pState.getSceneName();
		
		LoadingState pLoadingState = GetGameStateByName("LoadingState") as LoadingState;
		
		if(pLoadingState == null)
		{
			Debug.LogError("LoadingState不存在");
			return;
		}
		
		pLoadingState.SetNextSceneState(DungeonStateName, DungeonMapName, sceneName);
		
		ChangeState( "LoadingState" );
	}
	
	public void ChangeStateByLoading_ForDungeonChess(string strDungeonMapName)
	{
		string DungeonMapName = strDungeonMapName;
		string DungeonStateName = "DungeonChessState";
		
		SceneState pState = GetGameStateByName(DungeonStateName) as SceneState;
		
		if(pState == null)
		{
			Debug.LogError("指定前往的State["+DungeonStateName+"]不存在");
			return;
		}
		
		string sceneName = pState.getSceneName();
		
		LoadingState pLoadingState = GetGameStateByName("LoadingState") as LoadingState;
		
		if(pLoadingState == null)
		{
			Debug.LogError("LoadingState不存在");
			return;
		}
		
		pLoadingState.SetNextSceneState(DungeonStateName, DungeonMapName, sceneName);
		
		ChangeState( "LoadingState" );
	}
	
	/// <summary>
	/// Each call adds two more AudioSources. Stored volumes run 0–10 and are divided by 10, so a
	/// MusicVol of 7 gives 0.7. With no GameSystemData it returns before setting volumes,
	/// minDistance and loop, and before adding the main-camera source.
	/// </summary>
	public void InitBackSound()
	{
		AudioSource_BackMusic = gameObject.AddComponent<AudioSource>();
		AudioSource_BackSound = gameObject.AddComponent<AudioSource>();
		
		GameSystemData data = instance.m_GameDataManager.m_GameSystemData;
		
		if(data == null) return;
		//用遊戲設定檔設定聲音
		if(data.bMusicMute)
		{
			SetBGMusicVolume(0.0f);
		}
		else
		{
			SetBGMusicVolume(data.MusicVol/10.0f);
		}
		
		if(data.bSoundMute)
		{
			SetBGSoundVolume(0.0f);
		}
		else
		{
			SetBGSoundVolume(data.SoundVol/10.0f);
		}
		
		Camera mainCamera = NGUICustomTools.FindCamera("Main Camera");
		AudioSource sound = mainCamera.gameObject.AddComponent<AudioSource>();
		
		if(data.bMusicMute)
		{
			sound.volume = 0.0f;
		}
		else
		{
			sound.volume = data.MusicVol/10.0f;
		}
		
		AudioSource_BackMusic.minDistance = 500;
		AudioSource_BackMusic.loop = false;
		AudioSource_BackSound.minDistance = 500;
		AudioSource_BackSound.loop = true;
	}
	
	/// <summary>
	/// Plays a clip twice, then waits out the cooldown. Example with CoolDown = 30: SetBGMusic
	/// plays it (count 1), the next stop replays it (count 2), the stop after that starts 30 s of
	/// silence, and when the timer reaches zero the cycle starts again. Clips set with 0 or -1
	/// return early, so they play once or loop on their own.
	/// </summary>
	public void Update_BGMousic()
	{
		if(AudioSource_BackMusic == null|| AudioSource_BackMusic.clip == null) return;
		
		if(BackMusicCoolDown <= 0)return;
		
		if(BackMusicCoolDownTimer>0)
		{
			BackMusicCoolDownTimer -= Time.deltaTime;
			
			if(BackMusicCoolDownTimer <= 0)
			{
				BackMusicCoolDownTimer = 0;
				AudioSource_BackMusic.Play();
				BackMusicPlayerTimes = 1;
			}
			
			return;
		}
		else
		{
			if(AudioSource_BackMusic.isPlaying==false)
			{
				if(BackMusicPlayerTimes == 1)
				{
					AudioSource_BackMusic.Play();
					BackMusicPlayerTimes = 2;
				}
				else
				{
					BackMusicCoolDownTimer = BackMusicCoolDown;
				}
				
			}
		}
	}
	
	
	/// <summary>
	/// Stopping and clearing the cooldown first means a null clip leaves music silent and the
	/// replay logic idle. A CoolDown of -1 makes the source loop.
	/// </summary>
	public void SetBGMusic(AudioClip Clip , float CoolDown)
	{
		Debug.Log("SetBGMusic:"+Clip);
		
		AudioSource_BackMusic.Stop();
		BackMusicCoolDown = 0;
		
		if(Clip == null) return;
		
		//判斷是否為特殊BGM錄音檔
		if(CoolDown == -1)
		{
			AudioSource_BackMusic.loop = true;
		}
		else
		{
			AudioSource_BackMusic.loop = false;
		}
		
		BackMusicCoolDown = CoolDown;
		AudioSource_BackMusic.clip = Clip;
        AudioSource_BackMusic.Play();
        BackMusicPlayerTimes = 1;
	}
	
	/// <summary>
	/// Needs the AudioSource that InitBackSound adds. Called earlier, it would dereference null.
	/// </summary>
	public void SetBGMusicVolume(float vol)
	{
		Debug.Log("設定背景音樂Volume:"+vol);
		AudioSource_BackMusic.volume = vol;
	}
	
	public float GetBGMusicVolume()
	{
		return AudioSource_BackMusic.volume;
	}
	
	public void SetBGSound(AudioClip Clip)
	{
		Debug.Log("SetBGSound:"+Clip);
		AudioSource_BackSound.Stop();
		
		if(Clip == null) return;
		
		AudioSource_BackSound.clip = Clip;
		AudioSource_BackSound.Play();
	}
	
	public void SetBGSoundVolume(float vol)
	{
		Debug.Log("設定背景音效Volume:"+vol);
		AudioSource_BackSound.volume = vol;
	}
	
	/// <summary>
	/// Effect volume is kept in two places, the magic-effect static and the SoundEffect helper, and
	/// both are set together.
	/// </summary>
	public void SetEffectSoundVolume(float vol)
	{
		Debug.Log("設定特效音效Volume:"+vol);
		M_MagicEffect.EffectSoundVolum = vol;
		SoundEffect.SetSoundEffectVolum(vol);
	}
	
	void ShowMessageHandler(Message message)
	{
	}
	
	void MessageIsEmptyHandler(Message message)
	{
		Debug.Log("messageIsEmptyHandler");
		PopState();
	}

	
	
	/// <summary>
	/// With waitTime 0 there is no yield, so the callback runs right away inside StartCoroutine.
	/// </summary>
	public void StartCoroutineForCommon(CallBackForCommon pCB,float waitTime=0.0f)
	{
		StartCoroutine(DoForCommon(pCB, waitTime));
	}
	
	IEnumerator DoForCommon(CallBackForCommon pCB,float waitTime=0.0f)
	{
        if(waitTime>0.0f)
        {
		    yield return new WaitForSeconds(waitTime);
        }
		
		pCB();
	}
	
	/// <summary>
	/// Unlike the overload without parameters, this one defaults to a 0.01 s delay, so by default
	/// the callback runs on a later frame.
	/// </summary>
	public void StartCoroutineForCommon(CallBackForCommonWithParms pCB, System.Collections.Generic.List<object> parms, float waitTime = 0.01f)
	{
		StartCoroutine(DoForCommon(pCB, parms, waitTime));
	}
	
	IEnumerator DoForCommon(CallBackForCommonWithParms pCB, System.Collections.Generic.List<object> parms, float waitTime = 0.01f)
	{
		if( waitTime>0.0f )
		{
			yield return new WaitForSeconds(waitTime);
		}
		
		pCB(parms);
	}
	
	public void InvokeRoadSignAlphaOut()
	{
		NGUIFade.AlphaOut(UI_DungeonState.Instance.GetUIPanelGameObject() , 1, null);
	}
	
	/// <summary>
	/// Calls UpdateTime by name every second, starting after 0.01 s, until CancelInvokeTime is
	/// called. Renaming UpdateTime would silently stop both calls.
	/// </summary>
	public void InvokeRepeatingTime()
	{
		InvokeRepeating("UpdateTime",0.01f, 1.0f);
	}
	
	public void CancelInvokeTime()
	{
		CancelInvoke("UpdateTime");
	}
	
	public void UpdateTime()
	{
		UI_TitleBar.Instance.UpdateTime();
	}
		
//====DEBUG====	
	
	public Project1App_DebugSetting GetDebugSetting()
	{
		return m_DebugSetting;
	}
	
	string debugStr = string.Empty;
	bool isOpenDebug = false;
	
	void ShowClientDebug()
	{
		//離開
		if (GUI.Button(new Rect(Screen.width - 60, 0, 60, 40), "QUIT")) {
			Application.Quit();
		}
		
		string str;
		if (isOpenDebug)
	        str = "-Debug";
	    else
	        str = "+Debug";

	    if (GUI.Button(new Rect(Screen.width - 60, (float)(Screen.height - 200 - 20), 60, 20), str))
	    {
	        isOpenDebug = !isOpenDebug;
	    }

	    if (isOpenDebug) {
			GUI.TextArea(new Rect(Screen.width - 200, Screen.height - 200, 300, 200), debugStr);
	    }
	}
	
	void ShowDebugLogCallback(string condition, string stackTrace, LogType type)
	{
		
		debugStr += "["+type.ToString()+"]"+condition+"\n";
		
		chatSystem.addDebugChat(debugStr);
	}
	
	/// <summary>
	/// Returns the existing component or adds one on first use, so repeated calls share one creator
	/// per GameObject.
	/// </summary>
	public M_GameObjectCreator GetGameObjectCreator()
	{
		M_GameObjectCreator Creator = gameObject.GetComponent<M_GameObjectCreator>();
		if( Creator == null )
		{
			Creator = gameObject.AddComponent<M_GameObjectCreator>();
		}
		return Creator;
	}
	
	/// <summary>
	/// Same get-or-add pattern, so every caller shares a single M_LoadScene on this object.
	/// </summary>
	public M_LoadScene GetLoadScene()
	{
		M_LoadScene Loader = gameObject.GetComponent<M_LoadScene>();
		if( Loader == null )
		{
			Loader = gameObject.AddComponent<M_LoadScene>();
		}
		return Loader;
	}
	
	//記錄Loading State的時間，超過一定秒數就顯示回到登入面板
	public void OnTimeOut()
	{
		UI_IOnLoading.Instance.LoadingTimeOut();
	}
}
