/*
 * Plays the draw animation as a step machine that Update advances by at most one step per frame.
 * SetPerformCount stores the request and builds the scene effect; cameras, particles and result
 * effects are looked up only once that effect is ready. Show resets the controls and waits in Null
 * until a drag on the scroll view finishes, which starts DropStone. After the drop particle stops,
 * the request goes to the server and the machine waits until SetLottoResult moves it to
 * ShowResult. A timed glow then opens the result panel and the machine parks in ShowResultPackage.
 * Throughout, ShowPerformScene keeps exactly one of the main and fountain cameras enabled.
 */
using UnityEngine;
using GameFramework;

using System.Collections.Generic;

//============================================================
// <T>祈願的演出介面</T>
//============================================================
public class UI_LottoPerform : NGUIChild
{
    //===================================
    private const string GUI_PREFAB_PATH = "StoneLottoPerformGUI";
    /// <summary>
    /// Listed in the order Update walks them. Update does no work in WaitServerResult or
    /// ShowResultPackage; only SetLottoResult and ShowPerform move the step out of those.
    /// </summary>
    public enum ENUM_PerformStep
    {
        Null,                   //啥都沒做~
        DropStone,              //觸發丟石頭
        WaitDropStoneFinish,    //等待丟石頭的粒子系統丟完
        SendCommandToServer,    //丟完後通知Server要祈願
        WaitServerResult,       //等待Server祈願的結果
        ShowResult,             //顯示祈願結果
        WaitShowResult,         //等待顯示祈願結果的時間
        ShowResultPackage,      //顯示祈願後要轉育背包
    }

    //由小到大
    enum ENUM_PerformGameObj
    {
          Single
        , Multi
        , DropObj
    }

    //=============================================
    //記錄執行的類型
    private ENUM_LottoType m_emLottoType = ENUM_LottoType.Stone;
    //記錄演出的次數
    private int m_ShowCount = 1;
    private ENUM_MoneyType m_emMoneyType;
    //those value is result from server
    private int m_ResultCount;
    private bool m_bFree;
    private static UI_LottoPerform _instance;
    private ENUM_PerformStep m_emState = ENUM_PerformStep.Null;
    /// <summary>
    /// Seconds left in WaitShowResult, set when ShowResult runs.
    /// </summary>
    private float m_Timer;
    private NGUIScrollView m_ScrollView;
    /// <summary>
    /// Saved in Initialize and restored by ShowPerform, so the drag control starts from the same
    /// spot every run.
    /// </summary>
    private Vector3 m_ScrollView_OrgPos = Vector3.zero;
    private NGUIButton m_ShowResultUIBtn;
    private Camera m_Camera_Role;
    private Camera m_Camera_LottoPerform;
    private ParticleSystem m_Particle_Single;
    private ParticleSystem m_Particle_Multi;
    private ParticleSystem m_Particle_Target;
    private GameObject m_ArrowObject;
    private GameObject m_SceneEffectObj;
    private string m_SoundEffectName = string.Empty;

    /// <summary>
    /// Keys 1 to 4: 1 stone single, 2 stone multi, 3 pet single, 4 pet multi. The map is refilled
    /// by InitSceneObjAndOpenUI and read by PlayParticleResult.
    /// </summary>
    private Dictionary<int, GameObject> m_ResultEffects = new Dictionary<int, GameObject>();

    /// <summary>
    /// When the scene effect has one of these, scene setup waits for its recreate callback.
    /// </summary>
    private M_FakeRecreate m_FakeScript;
    private int m_DebugCount;

    //=========== func =================
    private UI_LottoPerform() : base(GUI_PREFAB_PATH) { }
    /// <summary>
    /// Lazily creates the single instance; the private constructor keeps every caller on this
    /// object.
    /// </summary>
    public static UI_LottoPerform Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_LottoPerform();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initialize()
    {
        // Skips the lookups after the first call, so the drag callback is attached only once.
        if (IsInitialize()) return;
        else base.Initialize();

        //找下例Child
        m_ScrollView = NGUICustomTools.GetChild<NGUIScrollView>(m_BaseGUI, "DropStone(ClippedView)");
        // Finishing a drag on this scroll view is the only event that starts the animation.
        m_ScrollView.OnDragFinishedCallBack = new NGUIEventCallBack(OnDropStoneBtn_DragFinished);
        m_ScrollView_OrgPos = ((Component)m_ScrollView).transform.localPosition;
        m_ShowResultUIBtn = NGUICustomTools.SetButton(m_BaseGUI, "NextBtn", new NGUIEventCallBack(OnShowResultBtn_Click), null, 0, "sound001");

        //一開始先隱藏
        base.Hide();
    }

    //============================================
    private void SetupSceneForLottoPerform()//看什麼樣武魂
    {
        // Removes the previous run's effect first, so repeated draws do not stack scene objects.
        DelOldSceneObj();

        Vector3 SceneEffectPos = new Vector3(-248.71729f, 3.23504f, -1.60646f);
        m_SceneEffectObj = C_EffectCreator.CreateEffect_Position(3100, SceneEffectPos, false);

        m_FakeScript = m_SceneEffectObj.GetComponentInChildren<M_FakeRecreate>();
        // Without an M_FakeRecreate child, setup continues at once. Otherwise it waits for that
        // script's callback, so the lookups below run only after the effect has been recreated.
        if (m_FakeScript == null)
        {
            CB_CreateEffectSuccess("Success", m_SceneEffectObj);
        }
        else
        {
            m_FakeScript.SetRecreateCallBack(new FakeRecreate_Callback(CB_CreateEffectSuccess));
        }

    }

    public void CB_CreateEffectSuccess(string Name, GameObject NewGameObject)
    {
        // Both arguments are ignored; only the moment of the call matters.
        InitSceneObjAndOpenUI();
    }

    private void InitSceneObjAndOpenUI()
    {
        //找幾個攝影機
        m_Camera_Role = NGUICustomTools.FindCamera("Main Camera");
        m_Camera_LottoPerform = NGUICustomTools.FindCamera("fountain Camera");
        // Starts on the main camera; ShowPerform switches to the fountain camera.
        ShowPerformScene(false);

        //設定演出方式
        SetPerformObj();

        // The map is cleared first because Dictionary.Add throws on an existing key, and this runs
        // on every SetPerformCount.
        m_ResultEffects.Clear();
        m_ResultEffects.Add(1, NGUICustomTools.FindGameObject("ui_effect_prayerdiamond1"));
        m_ResultEffects.Add(2, NGUICustomTools.FindGameObject("ui_effect_prayerdiamond10"));
        m_ResultEffects.Add(3, NGUICustomTools.FindGameObject("ui_effect_prayeregg1"));
        m_ResultEffects.Add(4, NGUICustomTools.FindGameObject("ui_effect_prayeregg10"));
        //functionBar
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
        UI_FunctionBar.Instance.Hide();
    }

    /// <summary>
    /// Any money type other than the two cases leaves nChoice at 0. The Choice helpers treat every
    /// value except 1 as the heart (Fame) variant.
    /// </summary>
    private void SetPerformObj()
    {
        int nChoice = 0;
        switch (m_emMoneyType)
        {
            case ENUM_MoneyType.ItemMallMoney:
                //鑽石
                nChoice = 1;
                break;

            case ENUM_MoneyType.Fame:
                //愛心
                nChoice = 2;
                break;
        }

        m_Particle_Single = ChoiceParticleObj("Launcher_singlediamond", "Launcher_singleheart", nChoice);
        m_Particle_Multi = ChoiceParticleObj("Launcher_pluraldiamond", "Launcher_pluralheart", nChoice);
        m_ArrowObject = ChoiceGameObj("ui_effect_arrowdiamond", "ui_effect_arrowheart", nChoice);
    }

    /// <summary>
    /// 選取出要哪個演出物件
    /// </summary>
    private ParticleSystem ChoiceParticleObj(string ObjName1, string ObjName2, int WhichOne)
    {
        // Keeps one of the two scene objects and destroys the other. For example, WhichOne 1
        // destroys the heart object named by ObjName2 and returns the diamond one named by
        // ObjName1.
        if (WhichOne == 1)
        {
            GameObject.Destroy(NGUICustomTools.FindParticle(ObjName2));
            return NGUICustomTools.FindParticle(ObjName1);
        }

        GameObject.Destroy(NGUICustomTools.FindParticle(ObjName1));
        return NGUICustomTools.FindParticle(ObjName2);
    }

    /// <summary>
    /// 選取出要哪個演出物件
    /// </summary>
    private GameObject ChoiceGameObj(string ObjName1, string ObjName2, int WhichOne)
    {
        if (WhichOne == 1)
        {
            GameObject.Destroy(NGUICustomTools.FindGameObject(ObjName2));
            return NGUICustomTools.FindGameObject(ObjName1);
        }

        GameObject.Destroy(NGUICustomTools.FindGameObject(ObjName1));
        return NGUICustomTools.FindGameObject(ObjName2);
    }

    //===============================
    private void DelOldSceneObj()
    {
        // DestroyImmediate removes the object at once rather than at frame end, so the next effect
        // and the name lookups cannot pick up the old copy. The cached script is cleared with it.
        if (m_SceneEffectObj != null)
        {
            GameObject.DestroyImmediate(m_SceneEffectObj);
            m_SceneEffectObj = null;
            m_FakeScript = null;
        }
    }

    /// <summary>
    /// 顯示介面
    /// </summary>
    public override void Show()
    {
        base.Show();

        //演出
        ShowPerform(m_ShowCount);
    }
    /// <summary>
    /// 隱藏介面
    /// </summary>
    public override void Hide()
    {
        // Returns early when already hidden, so the teardown runs only once per show.
        if (IsVisible() == false) return;

        //隱藏介面
        base.Hide();
        ShowPerformScene(false);
        DelOldSceneObj();
        UI_LottoResult.Instance.Hide();

    }

    public override bool OnDeviceReturnBtnPress()
    {
        return false;
    }

    /// <summary>
    /// 提供UI_StoneLotto給這個介面指定演出的次數
    /// </summary>
    public void SetPerformCount(ENUM_LottoType emLottoType, int StoneCount, ENUM_MoneyType emMoneytype, bool bFree)
    {
        // Initialize must run first so the scroll view and button exist. The money type is stored
        // before SetupSceneForLottoPerform because SetPerformObj reads it to pick diamond or heart
        // objects.
        Initialize();
        m_ShowCount = StoneCount;

        //更新目标
        m_emMoneyType = emMoneytype;
        m_emLottoType = emLottoType;
        m_bFree = bFree;

        SetupSceneForLottoPerform();
        ResourcePreLoad.PreloadUIFunction(ENUM_Function.Lotto_Perform);
    }

    /// <summary>
    /// 設定祈願結果
    /// </summary>
    public void SetLottoResult(int ResultCount)
    {
        // Hides the waiting indicator that SendCommandToServer showed.
        UI_WaitRespone.Instance.Hide();
        m_ResultCount = ResultCount;

        // The step changes whatever the count is, so even a result of 0 is played on the next
        // frame after the warning.
        m_emState = ENUM_PerformStep.ShowResult;
        if (m_ResultCount == 0)
        {
            Debug.LogWarning("祈願的結果有問題,Server回傳0");
        }

        // Exactly 1 gets the single-result sound; any other value, including 0, gets the multi
        // one.
        if (m_ResultCount == 1)
        {
            SoundEffect.PlaySoundEffect("sound016", 0f);
        }
        else
        {
            SoundEffect.PlaySoundEffect("sound017", 0f);
        }
    }

    //================================
    #region Perform
    //更新此次演出的UI表現
    private void ShowPerform(int StoneCount)
    {
        // A count of 0 or less logs and returns before switching cameras or resetting the step.
        if (StoneCount <= 0)
        {
            Debug.LogWarning("UI_LottoPerform.ShowPerform:提定顯示的StoneCount[" + StoneCount + "]錯誤");
            return;
        }

        //切換到祈願場景
        ShowPerformScene(true);

        //更新狀態
        m_emState = ENUM_PerformStep.Null;
        m_Particle_Target = null;
        m_ScrollView.SetVisible(true);
        ((Component)m_ScrollView).transform.localPosition = m_ScrollView_OrgPos;
        m_ArrowObject.SetActive(true);

        // Hides every result effect left on from a previous run.
        foreach(GameObject Item in m_ResultEffects.Values)
        {
            Item.SetActive(false);
        }
        m_ShowResultUIBtn.SetVisible(false);
    }

    private void ShowLottoResult()
    {
        //顯示亮得效果
        PlayParticleResult(m_ResultCount);
    }

    /// <summary>
    /// Maps the draw type and count to an effect key. For example, Pet with Count 10 gives key 4,
    /// the ten-egg effect. An unhandled draw type keeps key 1, and a key missing from the map falls
    /// back to key 1.
    /// </summary>
    GameObject PlayParticleResult(int Count)
    {
        GameObject ResultObj=null;
        int EffectType = 1;
        switch (m_emLottoType)
        {
            case ENUM_LottoType.Stone:
                EffectType = (Count == 1 ? 1 : 2);
                break;

            case ENUM_LottoType.Pet:
                EffectType = (Count == 1 ? 3 : 4);
                break;

            default:
                Debug.LogWarning("沒有針對[" + m_emLottoType + "]設定特效取得方式");
                break;
        }

        if (m_ResultEffects.ContainsKey(EffectType))
        {
            ResultObj = m_ResultEffects[EffectType];
        }
        else
        {
            Debug.LogWarning("祈願特效中不包含結果為[" + EffectType + "]的特效");
            ResultObj = m_ResultEffects[1];
        }

        ResultObj.SetActive(true);
        return ResultObj;
    }

    public void ShowPerformScene(bool bValue)
    {
        // Both cameras are checked for null because they are only found once the scene effect is
        // ready.
        if (m_Camera_LottoPerform != null)
        {
            m_Camera_LottoPerform.enabled = bValue;
        }

        if (m_Camera_Role != null)
        {
            m_Camera_Role.enabled = !bValue;
        }
    }

    #endregion

    //================================
    public override void Update()
    {
        base.Update();

        // Each case advances at most one step per frame; steps without a case or work leave the
        // state unchanged.
        switch (m_emState)
        {
            //投石演出
            case ENUM_PerformStep.DropStone:
                // A count of 1 plays the single particle with sound014; any other count uses the
                // multi particle with sound015.
                if (m_ShowCount == 1)
                {
                    m_Particle_Target = m_Particle_Single;
                    m_SoundEffectName = "sound014";
                }
                else
                {
                    m_Particle_Target = m_Particle_Multi;
                    m_SoundEffectName = "sound015";
                }

                m_Particle_Target.Play();
                SoundEffect.PlaySoundEffect(m_SoundEffectName, 0f);

                m_emState = ENUM_PerformStep.WaitDropStoneFinish;
                break;

            //等待投石的粒子系統播玩
            case ENUM_PerformStep.WaitDropStoneFinish:
                // Waits until the drop particle has fully stopped before contacting the server.
                if (m_Particle_Target.isStopped)
                {
                    m_emState = ENUM_PerformStep.SendCommandToServer;
                }
                break;

            //送祈願的封包給Server
            case ENUM_PerformStep.SendCommandToServer:
                Debug.Log("通知Server祈願[" + m_ShowCount + "]顆");

                //透過控制插單給Server
                if (m_emLottoType == ENUM_LottoType.Stone)
                {
                    JsonSlot_WeaponCard.WeaponCardLotto(m_ShowCount, m_emMoneyType, m_bFree);
                }
                else
                {
                    JsonSlot_Pet.PetLotto(m_ShowCount, m_emMoneyType, m_bFree);
                }

                UI_WaitRespone.Instance.Show();
                m_emState = ENUM_PerformStep.WaitServerResult;
                break;

            //等待Server抽完的結果
            case ENUM_PerformStep.WaitServerResult:
                // Stays here until SetLottoResult sets ShowResult.
                break;

            //顯示演出結果
            case ENUM_PerformStep.ShowResult:
                ShowLottoResult();
                m_emState = ENUM_PerformStep.WaitShowResult;
                // Hold times: 1 draw 1.5 s, 3 draws 2 s, 5 or 10 draws 3 s, any other count 2 s
                // with a warning.
                switch (m_ShowCount)
                {
                    case 1:
                        m_Timer = 1.5f;
                        break;

                    case 3:
                        m_Timer = 2f;
                        break;

                    case 5:
                        m_Timer = 3f;
                        break;

                    case 10:
                        m_Timer = 3f;
                        break;

                    default:
                        Debug.LogWarning("沒有指定m_ShowStoneCount[" + m_ShowCount + "]要結束的時間");
                        m_Timer = 2f;
                        break;
                }
                break;


            //等待顯示結果結束
            case ENUM_PerformStep.WaitShowResult:
                // For example, 1.5 s at 60 frames per second runs out after about 90 frames.
                m_Timer -= Time.deltaTime;
                if (m_Timer <= 0)
                {
                    // The step moves on before the panel is opened, so this branch runs only once.
                    m_emState = ENUM_PerformStep.ShowResultPackage;

                    switch (m_emLottoType)
                    {
                        //呼叫這個結果的介面來顯示畫面
                        case ENUM_LottoType.Stone:
                            UI_LottoResult.Instance.ShowStoneLottoResult();
                            break;

                        case ENUM_LottoType.Pet:
                            UI_LottoResult.Instance.ShowPetLottoResult();
                            break;

                        default:
                            Debug.LogWarning("沒有針對[" + m_emLottoType + "]設計演出的方式");
                            break;
                    }
                }
                break;

            //顯示轉蛋背包
            case ENUM_PerformStep.ShowResultPackage:
                break;
        }
    }

    //==========================================
    //顯示拖曳丟石頭動畫結束
    private void OnDropStoneBtn_DragFinished(NGUIElement Element, System.Object UserData)
    {
        // Drags are ignored once a run has started; only the Null step reacts.
        if (m_emState != ENUM_PerformStep.Null) return;

        m_emState = ENUM_PerformStep.DropStone;
        m_ScrollView.SetVisible(false);
        m_ArrowObject.SetActive(false);
    }
    //按下顯示結果按鈕
    private void OnShowResultBtn_Click(NGUIElement Element, System.Object UserData)
    {
        // Only hides the button; the step is not changed.
        m_ShowResultUIBtn.SetVisible(false);
    }
}
