/*
 * A merge animation screen. SetPerformCount keeps the target pet, the IDs of the non-empty source
 * pets and the level-up flag, then builds a scene effect. When the effect is ready, either at once
 * or through the M_FakeRecreate callback, it finds the role and merge cameras and the five merge
 * effect objects. Show then runs ShowPerform: it draws the target and source icons, switches to
 * the merge camera, enables the one effect that matches the source count and starts two timers.
 * Update hides the icons when the first timer fires and hands the result to UI_LottoResult when
 * the second fires. Hide restores the role camera and destroys the scene object.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

public class UI_PetMergerPerform : NGUIChild
{
    public override void Initialize()
    {
        if (IsInitialize() == true)
            return;

        base.Initialize();

        m_TargteIcon = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "Icon0");

        m_PetEffects.Clear();
        // Icon0 is the target's sprite, and Icon1 to Icon5 hold up to five source pets in order.
        for (int i = 1; i <= 5; ++i)
        {
            m_SourceIcons.Add( NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, string.Format("Icon{0}", i)) );
        }

        NGUICustomTools.SetButton(m_BaseGUI, "NextBtn", OnShowResultBtn_Click, null, 0, "sound001");

        base.Hide();
    }

    public override void ReleaseUI()
    {
        m_SourceIcons.Clear();
        m_PetEffects.Clear();
        base.ReleaseUI();
    }

    //-----scene-----------------------------
    private void SetupSceneForStonePetPerform()
    {
        // Any earlier scene object is destroyed first, so repeated performs never stack effects.
        DelOldSceneObj();

        Vector3 sc_pos =  new Vector3(-148.71729f, 3.23504f, -1.60646f);

        m_SceneEffectObj = C_EffectCreator.CreateEffect_Position(3102, sc_pos, false);
        m_FakeScript = m_SceneEffectObj.GetComponentInChildren<M_FakeRecreate>();
        // Without a recreate script the effect counts as ready at once. Otherwise setup waits for
        // the script's callback.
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
        m_Camera_Role = NGUICustomTools.FindCamera("Main Camera");
        m_Camera_MergerPerform = NGUICustomTools.FindCamera("pet_merge Camera");
        // The role camera stays active until ShowPerform switches the cameras.
        ShowPerformScene(false);

        m_PetEffects.Clear();
        for (int i = 1; i <= 5; ++i)
        {
            // The effects are found as "ui_effect_petmerge1" to "ui_effect_petmerge5". Index 0 is
            // the one-source effect.
            m_PetEffects.Add(NGUICustomTools.FindGameObject("ui_effect_petmerge" + i));
        }

        UI_FunctionBar.Instance.OpenFunctionBarUI(GetFunction());
        UI_FunctionBar.Instance.Hide();
    }

    private void DelOldSceneObj()
    {
        if (m_SceneEffectObj != null)
        {
            UnityEngine.Object.DestroyImmediate(m_SceneEffectObj);
            m_SceneEffectObj = null;
            m_FakeScript = null;
        }
    }
    //--------------------

    public override void Show()
    {
        base.Show();
        ShowPerform();
    }

    public override void Hide()
    {
        // The visibility guard keeps repeated Hide calls from repeating the camera and scene
        // cleanup.
        if (IsVisible() == false) return;
        
        base.Hide();
        ShowPerformScene(false);
        DelOldSceneObj();
    }

    public override bool OnDeviceReturnBtnPress()
    {
        return false;
    }

    public void SetPerformCount(S_PetData pTargetPet, List<S_PetData> pSourceCards, bool bLvUp)
    {
        // Initialize is guarded, so calling it here just makes sure the icon sprites exist before
        // Show.
        Initialize();
        m_TargetPet = pTargetPet;
        m_SourcePetIDs.Clear();
        foreach (S_PetData Card in pSourceCards)
        {
            // Only non-empty pets are kept, so 3 filled slots out of 5 give 3 IDs.
            if (Card.IsEmpty() == false)
                m_SourcePetIDs.Add(Card.iPetID);
        }

        m_bLvUp = bLvUp;

        SetupSceneForStonePetPerform();
    }

    //-----------------------------------------------------------
    private const string GUI_PREFAB_PATH = "PetMergerPerformGUI";

    private static UI_PetMergerPerform _instance = null;

    //--private-------------------------
    private Camera m_Camera_Role;
    private Camera m_Camera_MergerPerform;

    private GameObject m_SceneEffectObj;
    private M_FakeRecreate m_FakeScript;

    /// <summary>
    /// Both timers start together in ShowPerform, so their delays of 0.5 and 3.3 seconds are
    /// measured from the same moment.
    /// </summary>
    private C_GameUpdateTimer m_Step1UpdateTime = new C_GameUpdateTimer();
    private C_GameUpdateTimer m_Step2UpdateTime = new C_GameUpdateTimer();
    private List<GameObject> m_PetEffects = new List<GameObject>();

    private S_PetData m_TargetPet;
    private List<int> m_SourcePetIDs = new List<int>();
    private bool m_bLvUp;

    private NGUISprite m_TargteIcon;
    private List<NGUISprite> m_SourceIcons = new List<NGUISprite>();

    //-----------------------------------------------------------
    private UI_PetMergerPerform() : base(GUI_PREFAB_PATH) { }

    public static UI_PetMergerPerform Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_PetMergerPerform();
            }
            return _instance;
        }
    }

    private void ShowPerform()
    {
        if (m_TargetPet == null)
        {
            UnityEngine.Debug.LogWarning("沒有可以顯示的目標寵物");
            return;
        }

        if (m_SourcePetIDs == null || m_SourcePetIDs.Count == 0)
        {
            UnityEngine.Debug.LogWarning("沒有可以顯示的來源寵物");
            return;
        }

        int Count = m_SourcePetIDs.Count;

        HidePetIcon();
        ShowPetIcon(m_TargteIcon, m_TargetPet.iPetID);
        // This needs no more source IDs than there are source icons (five).
        for (int i = 0; i < Count; ++i)
        {
            ShowPetIcon( m_SourceIcons[i], m_SourcePetIDs[i]);
        }


        ShowPerformScene(true);

        // All effects are turned off first, so exactly one count-specific effect ends up active.
        foreach (GameObject Effect in m_PetEffects)
        {
            Effect.SetActive(false);
        }

        PlayParticleResult(Count);

        m_Step1UpdateTime.InitTimer(0.5f);
        m_Step2UpdateTime.InitTimer(3.3f);
    }

    private void HidePetIcon()
    {
        m_TargteIcon.SetVisible(false);
        
        foreach (NGUISprite Sprite in m_SourceIcons)
            Sprite.SetVisible(false);
    }

    /// <summary>
    /// A pet ID with no template leaves that sprite hidden after HidePetIcon.
    /// </summary>
    private void ShowPetIcon(NGUISprite pSprite, int PetID)
    {      
        S_Pet_Tmp pPetInitial = GameDataDB.PetDB.GetData(PetID);
        if (pPetInitial == null)
        {
            UnityEngine.Debug.LogWarning("ShowPetIcon:無法取得樣版");
            return;
        }

        pSprite.SetVisible(true);
        pSprite.SetSpriteName(pPetInitial.Icon);
    }

    private void PlayParticleResult(int Count)
    {
        // The count is 1-based and the list is 0-based: 3 sources enable index 2, the object found
        // as "ui_effect_petmerge3".
        Count--;

        if (Count < 0 || Count >= m_PetEffects.Count)
        {
            UnityEngine.Debug.LogWarning("PlayParticleResult:無法顯示數量為[" + Count + "]的特效");
            return;
        }

        m_PetEffects[Count].SetActive(true);
    }

    public void ShowPerformScene(bool bValue)
    {
        // Both cameras are null-checked because they are found only once the scene effect is
        // ready.
        if (m_Camera_MergerPerform != null)
            m_Camera_MergerPerform.enabled = bValue;

        if (m_Camera_Role != null)
            m_Camera_Role.enabled = !bValue;
    }

    public override void Update()
    {
        base.Update();
        // Each timer is stopped when it fires, so each step runs once per ShowPerform.
        if (m_Step1UpdateTime.UpdateTimer(Time.deltaTime))
        {
            m_Step1UpdateTime.Stop();
            HidePetIcon();
        }

        if (m_Step2UpdateTime.UpdateTimer(Time.deltaTime))
        {
            m_Step2UpdateTime.Stop();
            UI_LottoResult.Instance.SetPetMergerResult(m_TargetPet, m_bLvUp);
        }
    }

    private void OnShowResultBtn_Click(NGUIElement Element, object UserData)
    {
    }
}
