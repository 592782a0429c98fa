/*
 * Plays the stone merge animation and then hands off to the result screen. SetPerformCount stores
 * the target, the offering list and the level-up flag, and builds a scene effect; once that effect
 * is ready, InitSceneObjAndOpenUI finds the two cameras and the five per-count effect objects and
 * opens this screen through the function bar. Show runs ShowPerform, which fills the icons,
 * switches to the merge camera, turns on the effect that matches the offering count and starts two
 * timers. Update hides the icons when the first timer fires and passes the result to
 * UI_LottoResult when the second fires; Hide brings back the main camera and destroys the scene
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

/// <summary>
/// 魔法石合併演出界面
///     1.合併的主目標顯示
///     2.合併消耗的目標顯示
///     3.閃白
///     4.呼叫合併結果界面
/// </summary>
public class UI_StoneMergerPerform : NGUIChild
{
    private const string GUI_PREFAB_PATH = "StoneMergerPerformGUI";    
    
    private static UI_StoneMergerPerform _instance;

    /// <summary>
    /// Target icon (Icon0); the source icons follow in m_SourceIcons as Icon1 onward.
    /// </summary>
    private NGUISprite m_TargteIcon;
    private List<NGUISprite> m_SourceIcons = new List<NGUISprite>();
    private GameObject m_SceneEffectObj;
    private M_FakeRecreate m_FakeScript;
    /// <summary>
    /// Main and merge cameras; once both are found, ShowPerformScene keeps exactly one of them
    /// enabled.
    /// </summary>
    private Camera m_Camera_Role;    private Camera m_Camera_MergerPerform;
    /// <summary>
    /// Effect objects ui_effect_merge1 to ui_effect_merge5 in that order, so index N-1 belongs to N
    /// offerings.
    /// </summary>
    private List<GameObject> m_StoneEffects = new List<GameObject>();
    private const int MAX_CARD_COUNT = 5;
    private const int MERGER_PERFORM_EFFECT_ID = 3101;
    /// <summary>
    /// Step 1 hides the icons after 0.5 seconds and step 2 opens the result after 3.3 seconds;
    /// ShowPerform starts both.
    /// </summary>
    private C_GameUpdateTimer m_Step1UpdateTime = new C_GameUpdateTimer();
    private C_GameUpdateTimer m_Step2UpdateTime = new C_GameUpdateTimer();
    private S_CardData m_TargetCard;         //被合併的目標
    private List<S_CardData> m_SourceCards;    //要被合併消耗的子卡
    private bool m_bLvUp = false;            //是否有升級 

    private UI_StoneMergerPerform()
        : base(GUI_PREFAB_PATH)
    {
        
    }

    /// <summary>
    /// 取得UI_StoneMergerPerform，如果還沒有，則初始化一個新的
    /// </summary>
    public static UI_StoneMergerPerform Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_StoneMergerPerform();
            }
            return _instance;
        }
    }


    public override void Initialize()
    {
        if (IsInitialize())
        {
            return;
        }
        base.Initialize();

        m_TargteIcon = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "Icon0");
        m_SourceIcons.Clear();
        for (int i = 1; i <= GameString.FIVE; ++i)
        {
            m_SourceIcons.Add(NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, string.Format("Icon{0}", i)));
        }
        NGUICustomTools.SetButton(m_BaseGUI, "NextBtn", OnShowResultBtn_Click, null, 0, "sound001");

        // The screen starts hidden once its elements are bound.
        base.Hide();
    }

    public override void ReleaseUI()
    {
        m_SourceIcons.Clear();
        m_StoneEffects.Clear();
        base.ReleaseUI();
    }

    private void SetupSceneForStoneMergerPerform()
    {
        //移除以前的場景物件
        DelOldSceneObj();

        //建立背景
        Vector3 EffectPosition = new Vector3(-48.71728f, 3.23504f, -1.60646f);

        m_SceneEffectObj = C_EffectCreator.CreateEffect_Position(MERGER_PERFORM_EFFECT_ID, EffectPosition, false);
        // If the effect carries an M_FakeRecreate component, setup waits for its recreate
        // callback; otherwise it goes on at once.
        m_FakeScript = m_SceneEffectObj.GetComponentInChildren<M_FakeRecreate>();
        if (m_FakeScript == null)
        {
            CB_CreateEffectSuccess("Success", m_SceneEffectObj);
        }
        else
        {
            m_FakeScript.SetRecreateCallBack(CB_CreateEffectSuccess);
        }
    }

    public void CB_CreateEffectSuccess(string Name, GameObject NewGameObject)
    {
        InitSceneObjAndOpenUI();
    }

    private void InitSceneObjAndOpenUI()
    {
        //尋找場景上的攝影機與燈光
        m_Camera_Role = NGUICustomTools.FindCamera("Main Camera"); 
        m_Camera_MergerPerform = NGUICustomTools.FindCamera("merge Camera");

        //先沒有切換畫面
        ShowPerformScene(false);

        m_StoneEffects.Clear();
        // Looked up by name each time the scene is rebuilt, replacing the previous list.
        for (int i = 1; i <= MAX_CARD_COUNT; ++i)
        {
            m_StoneEffects.Add(NGUICustomTools.FindGameObject("ui_effect_merge" + i));
        }

        // Opens this screen through the function bar, then hides the bar itself.
        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction(), true);
        //再丟下去顯示合併的畫面
        UI_FunctionBar.Instance.Hide();
    }

    private void DelOldSceneObj()
    {
        if (m_SceneEffectObj != null)
        {
            // DestroyImmediate removes the effect right away, and both references are cleared so
            // the next setup starts fresh.
            GameObject.DestroyImmediate(m_SceneEffectObj);
            m_SceneEffectObj = null;
            m_FakeScript = null;
        }
    }

    public void SetPerformCount(S_CardData pTargetCard, List<S_CardData> pSourceCards, bool bLvUp)
    {
        // Initialize runs first, so the icons and the button exist before the scene callback can
        // open the screen.
        Initialize();
        m_TargetCard = pTargetCard;
        m_SourceCards = pSourceCards;
        m_bLvUp = bLvUp;
        SetupSceneForStoneMergerPerform();        
    }

    public override void Show()
    {
        base.Show();
        ShowPerform();
    }

    public override void Hide()
    {
        // A second Hide while already hidden is skipped, leaving the cameras and scene untouched.
        if (!IsVisible())
        {
            return;
        }
        base.Hide();

        ShowPerformScene(false);
        DelOldSceneObj();
    }

    public override bool OnDeviceReturnBtnPress()
    {
        return false;
    }

    private void ShowPerform()
    {
        if (m_TargetCard == null)
        {
            Debug.LogWarning("沒有可以顯示的目標魔法石");
            return;
        }
        if (m_SourceCards == null || m_SourceCards.Count == 0)
        {
            Debug.LogWarning("沒有可以顯示的來源魔法石1");
            return;
        }
        // Only non-empty offerings are counted; with none, nothing is shown.
        int EffectCount = GameString.ZERO;
        foreach (S_CardData pCardData in m_SourceCards)
        {
            if (pCardData.IsEmpty())
            {
                continue;
            }

            EffectCount++;
        }
        if (EffectCount == GameString.ZERO)
        {
            Debug.LogWarning("沒有可以顯示的來源魔法石2");
            return;
        }

        HideStoneIcon();
        ShowStoneIcon(m_TargteIcon, m_TargetCard);
        // Source icons are filled from the first EffectCount entries of the list.
        for (int Count = 0; Count < EffectCount; ++Count)
        {
            ShowStoneIcon(m_SourceIcons[Count], m_SourceCards[Count]);
        }
        //顯示場景一定要放在正確顯示了道具裝備之後
        ShowPerformScene(true);
        
        //顯示特效
        foreach (var StoneEffect in m_StoneEffects)
        {
            // Every effect is switched off first, so only the one for this count ends up active.
            StoneEffect.SetActive(false);
        }
        
        PlayParticleResult(EffectCount);
        
        m_Step1UpdateTime.InitTimer(0.5f);
        m_Step2UpdateTime.InitTimer(3.3f);
    }
    
    private void HideStoneIcon()
    {
        m_TargteIcon.SetVisible(false);
        foreach (NGUISprite pSprite in m_SourceIcons)
        {
            pSprite.SetVisible(false);
        }
    }

    private void ShowStoneIcon(NGUISprite pSprite, S_CardData pCardData)
    {
        if (pCardData == null)
        {
            Debug.LogWarning("ShowStoneIcon:傳入的資料是空的"); 
            return;
        }
        S_WeaponCard_Tmp pTmp = pCardData.GetWeaponCardTmp(); 
        if (pTmp == null)
        { 
            Debug.LogWarning("ShowStoneIcon:無法取得樣版"); 
            return; 
        } 
        pSprite.SetVisible(true); 
        pSprite.SetSpriteName(pTmp.IconNo); 
    } 

    /// <summary> 
    /// 顯示合成的成功特效 
    /// </summary> 
    /// <param name="Count">有參與收成等級的數量</param> 
    private void PlayParticleResult(int Count) 
    {
        // The count becomes an index: 3 offerings turn on m_StoneEffects[2], which is
        // ui_effect_merge3, while 0 offerings or more than five are only logged.
        Count--; 
        if (Count < 0 || Count >= m_StoneEffects.Count)
        {
            Debug.LogWarning("PlayParticleResult:無法顯示數量為[" + Count + "]的特效");
            return;
        }

        m_StoneEffects[Count].SetActive(true);
    }
    /// <summary>
    /// 顯示合併的場景
    /// </summary>
    /// <param name="bValue"></param>
    public void ShowPerformScene(bool bValue)
    {
        // The null checks let this run before the cameras are found.
        if (m_Camera_MergerPerform != null)
            m_Camera_MergerPerform.enabled = bValue;
        if (m_Camera_Role != null)
            m_Camera_Role.enabled = !bValue;        
    }

	public override void Update()
	{
        base.Update();
        //為了讓玩家看到石頭都是滿的,第一秒先讓系統全部顯示,為了避免特效出來的時候會連特效一起消失,加一個特效的顯示時間
        if (m_Step1UpdateTime.UpdateTimer(Time.deltaTime))
        {
            // Each timer is stopped once it reports done, so its step runs once per performance.
            m_Step1UpdateTime.Stop();
            HideStoneIcon();
        }
        if (m_Step2UpdateTime.UpdateTimer(Time.deltaTime))
        {
            m_Step2UpdateTime.Stop();
            //合併魔法石演出   
            UI_LottoResult.Instance.SetStoneMergerResult(m_TargetCard, m_bLvUp);
        }
	}

    private void OnShowResultBtn_Click(NGUIElement Element, object UserData)
    {

    }
}
