/*
 * Handles transitions between scenes. A caller sets the target state, the main scene and an
 * optional additive scene with SetNextSceneState before the state machine enters this state. begin
 * downloads and loads this state's own scene, and only then downloads every requested scene,
 * tracking each one in a SceneLoadingData keyed by scene name. When all of them report done, the
 * main scene is loaded along with at most one additive scene. update waits until the downloads are
 * done and Unity has finished loading, then posts an asynchronous CHANGE_STATE message; the
 * handler registered in the constructor sets music volume on the main camera and switches to the
 * next state.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

/// <summary>
/// Loading過場動畫的狀態
/// </summary>

public class LoadingStateMessage : Message
{
    public LoadingStateMessage(ENUM_MessageID emMessageID, object sender) : base(emMessageID,sender)
    {
    }

    public static string CHANGE_STATE = "LoadingStateMessageChangeState";
}


public class LoadingRequest
{
    /// <summary>
    /// progress starts at 0 and bFinish at false until the download callbacks update them.
    /// </summary>
    public LoadingRequest( string loadingName)
    {
        this.loadingName = loadingName;
        bFinish = false;
    }

    public string loadingName
    {
        get;
        private set;
    }

    public float progress
    {
        get;
        private set;
    }
    
    public bool bFinish
    {
        get;
        private set;
    }

    public bool Isfinish()
    {
        return bFinish;
    }

    public void SetProgress( float progress)
    {
        this.progress = progress;
    }

    /// <summary>
    /// Sets the finished flag; SceneLoadingData.SetSceneDone always passes true.
    /// </summary>
    public void SetDown(bool value)
    {
        bFinish = value;
    }
}

//讀取場景資料
public class SceneLoadingData
{
    public SceneLoadingData()
    {
        scenes = new Dictionary<string, LoadingRequest>();
    }

    public Dictionary<string, LoadingRequest> scenes
    {
        get;
        private set;
    }

    /// <summary>
    /// An empty dictionary counts as finished, because the loop finds no unfinished request.
    /// </summary>
    public bool IsAllLoadingFinish()
    {
        foreach (var request in scenes.Values)
        {
            if (request.Isfinish() == false)
            {
                return false;
            }
        }

        return true;
    }

    //把Package下載的名稱放入即可
    public void AddSceneLoadingRequest(string loadingName)
    {
        var request = new LoadingRequest(loadingName);
        // Dictionary.Add throws ArgumentException on a duplicate key, so giving the same name for
        // the main and the additive scene fails here.
        scenes.Add(request.loadingName, request);
    }

    public void SetSceneProgress(string loadingName, float progress)
    {
        // Unknown names are ignored, so callbacks for scenes that were not requested change
        // nothing.
        if (scenes.ContainsKey(loadingName))
        {
            scenes[loadingName].SetProgress(progress);
        }
    }

    public void SetSceneDone(string loadingName)
    {
        if (scenes.ContainsKey(loadingName))
        {
            scenes[loadingName].SetDown(true);
        }
    }
}

//場景之間切換時,顯示的Loading畫面,

public class LoadingState : SceneState
{
    const string TEMP_DUNGEON_LEVEL_NAME = "ST";

    //切換到下一個狀態後執行的狀態名稱
    private string m_NextStateName;
    private string m_NextSceneName;
    private SceneLoadingData m_CurrentLoadingData;  
    private M_LoadScene m_LoadSceneScript;

    //加入建構子時處理message
    public LoadingState(string name, string sceneName, GameApplication gameApplication)
        : base( name,sceneName,gameApplication)
    {
	    // Registered once per instance; ChangeStateHandler then runs for every CHANGE_STATE
	    // message sent.
	    GetGameApplication().messageService.RegisterListener(ENUM_MessageID.CHANGE_STATE,this.ChangeStateHandler);
    }

    public void SetNextSceneState(string NextStateName, string NextSceneName,string AdditiveSceneName)
    {
        m_NextStateName		        = NextStateName;
        m_NextSceneName		        = NextSceneName;
        // A new SceneLoadingData per call drops earlier requests; begin and update dereference it,
        // so this must be called before the state is entered.
        m_CurrentLoadingData        = new SceneLoadingData();

	    //加入主場景
        m_CurrentLoadingData.AddSceneLoadingRequest( NextSceneName );

	    //如果有下一個狀態是進入副本時，需要也把那個副本載入
        if (AdditiveSceneName != null && AdditiveSceneName.Length>0)
        {
            m_CurrentLoadingData.AddSceneLoadingRequest( AdditiveSceneName );
        }
    }

    //stetemachine切到這個狀態時
    public override void begin()
    {
        // Fetched on the first begin and reused on later entries.
        if (m_LoadSceneScript == null)
        {
            m_LoadSceneScript = Project1App.instance.GetLoadScene();
        }

        UI_IOnLoading.Instance.Initialize();
        UI_IOnLoading.Instance.Show();

        StartDownload_LoadingScene();
    }

    //loading不會通知場景載入完成，必須依靠loading的level是否已經載入完成，轉場景判定
    public override void update()
    {
        base.update();

        //切換狀態
        if (CheckIsLoadOver() == true)
        {            
            Debug.Log("切換State:" + m_NextStateName);
            GetGameApplication().messageService.SendAsynMessage
                (new LoadingStateMessage(ENUM_MessageID.CHANGE_STATE,this));
        }

        // Every unfinished scene writes its percentage, so the bar shows the last one enumerated;
        // progress 0.42 becomes 42.
        foreach (var scene in m_CurrentLoadingData.scenes.Values)
        {
            if (scene.Isfinish() == false)
            {
                UI_IOnLoading.Instance.SetProgress((int)(scene.progress * 100));
            }
        }
    }

    //stetemachine離開這個狀態時
    public override void end()
    {
        if (m_NextStateName != "DungeonState") 
        {
            //副本的Loading在UI_DungeonState裡面關,因為副本的Loading會等怪物產生完才會關閉
            UI_IOnLoading.Instance.Hide();
        }

        base.end();

        // Cleared after base.end, so a new SetNextSceneState call is needed before the next entry.
        m_NextStateName = string.Empty;
        m_NextSceneName = string.Empty;
    }

    private void StartDownload_LoadingScene()
    {
        SceneDataGenerator.DownLoadScene(m_SceneName, CB_UpdateDownload_LoadingScene_Progress);
    }

    private void CB_UpdateDownload_LoadingScene_Progress(string name, bool isDone, float progress, object data)
    {
        // Only completion of this state's own scene triggers the level load and the next
        // downloads; the downloads of the requested scenes start only after it.
        if (isDone && name == m_SceneName)
        {
            //為了要得到較少的時間,直接呼叫
            Application.LoadLevel(m_SceneName);

            //當loadingscene下載完成後進行next scene的下載  
            StartDownload_NextScene();
        }
    }

    private void StartDownload_NextScene()
    {
        // One download is started for each requested scene, and each callback updates that scene's
        // entry by name.
        foreach (var request in m_CurrentLoadingData.scenes.Values)
        {
            SceneDataGenerator.DownLoadScene(request.loadingName, CB_UpdateDownload_NextScene_Progress);
        }
    }

    private void CB_UpdateDownload_NextScene_Progress(string name, bool isDone, float progress, object data)
    {
        m_CurrentLoadingData.SetSceneProgress(name, progress);

        if (isDone)
        {
            m_CurrentLoadingData.SetSceneDone(name);
        }

        //切換場景
        if (m_CurrentLoadingData.IsAllLoadingFinish())
        {
            Load_NextLevel();
        }
    }

    private void Load_NextLevel()
    {
	    Debug.Log("載入主場景:"+ m_NextSceneName);
        // The main scene is loaded first, and any additive scene is layered on top of it.
        m_LoadSceneScript.LoadLevel(m_NextSceneName);

	    //把所有副本的場景都打開，排除main場景，main已經載入
        if (m_CurrentLoadingData.scenes.Count > 1)
        {
            foreach (var key in m_CurrentLoadingData.scenes.Keys)
            {
			    if(m_NextSceneName==key)
				    continue;

			    Debug.Log("要載入的副本場景:"+ key);
                m_LoadSceneScript. LoadLevelAdditive(key);
                break;
            }
        }
    }

    private void ChangeStateHandler(Message m)
    {
	    //切換到下一個stata需要做的事情
	
	    //音效的設定
	    GameSystemData gameSystemData = Project1App.instance.m_GameDataManager.m_GameSystemData;
	    // If the settings, the main camera or its AudioSource is missing, the volume step is
	    // skipped, but the state still changes below.
	    if( gameSystemData!=null)
	    {
		    Camera miCamera = Camera.main;
		    if( miCamera!=null)
		    {
			    AudioSource miAs = miCamera.gameObject.GetComponent<AudioSource>();
			    if( miAs!=null)
			    {
				    if(gameSystemData.bMusicMute)
				    {
					    miAs.volume = 0;
				    }
				    else
				    {
					    //為了配合音效可以大於1 ,實際上只會播出1
					    miAs.volume = gameSystemData.MusicVol/10 ;	
				    }

			    }
		    }
	    }
	   
	    fc.ChangeState(m_NextStateName);
    }

    private bool CheckIsLoadOver()
    {
        //檢查副本場景的讀取進度						
        if (m_CurrentLoadingData.IsAllLoadingFinish() == false)
            return false;

        // Even with all downloads done, the switch waits while Unity still reports a level
        // loading.
        if (Application.isLoadingLevel)
        {
            return false;
        }

        return true;
    }

    private Project1App GetGameApplication()
    {
        return this.fc as Project1App;
    }
}
