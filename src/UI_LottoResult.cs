/*
 * Shows the results of stone and pet lotto draws and of stone and pet merges in one shared screen,
 * built from a prefab that is found by name and then reused for every kind of result. Lotto
 * results are queued by SetStoneLottoResult or SetPetLottoResult and played one at a time after
 * ShowStoneLottoResult or ShowPetLottoResult. Each one plays a quality effect, then Update waits
 * 1.5 seconds before filling in the info panel and fading it in. The Next button and the device
 * return button both call OnDeviceReturnBtnPress, which moves to the next lotto result or closes a
 * merge result. m_emResultType decides which path both Update and that handler take.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class UI_LottoResult : GameFramework.NGUIChild
{
	#region 介面元件

    /// <summary>
    /// Prefab name passed to the base constructor; Initialize looks up every widget below by child
    /// name inside this prefab.
    /// </summary>
    private const string GUI_PREFAB_PATH = "StoneLottoResultGUI";
    #endregion

    #region public Static函式
    /// <summary>
    /// Created on first access of Instance; the constructor is private, so this is the only way to
    /// get the screen.
    /// </summary>
    private static UI_LottoResult _instance;
    public static UI_LottoResult Instance
    {
        get
        {
            if (_instance == null)
            {
                // No lock is taken, so this lazy creation expects to be called only from the Unity
                // main thread.
                _instance = new UI_LottoResult();
            }
            return _instance;
        }
    }
    #endregion

    #region private的成員

    //正在顯示那種結果
    private ENUM_ShowResultType m_emResultType;
    //要顯示的魔法石
    private S_CardData m_TargetCardData;
    //要顯示的寵物
    private S_PetData m_TargetPetData;

    //目前正在顯示魔法石第幾個結果
    private int m_NowShowStoneIndex;
    //目前正在顯示的魔法石樣版
    private S_WeaponCard_Tmp m_pNowStoneTmp;
    //所有的魔法石結果
    private List<S_WeaponCard_Tmp> m_StoneTmps = new List<S_WeaponCard_Tmp>();

    //目前正在顯示寵物第幾個結果
    private int m_NowShowPetIndex;
    //目前正在顯示的寵物樣版
    private S_Pet_Tmp m_pNowPetTmp;
    //所有寵物結果
    private List<S_Pet_Tmp> m_PetTmps = new List<S_Pet_Tmp>();

    //背底
    private NGUISprite m_StonBackground;

    //魔法石的資訊
    private NGUIPanel m_StonInfoPanel;
    /// <summary>
    /// Widgets named for stones also serve the pet views: the pet paths write to the same name and
    /// description labels, fade the same background and panel, and place their effect at the stone
    /// icon's position.
    /// </summary>
    private NGUIButton m_NextBtn;
    private NGUISprite m_StoneIconSprite;
    private NGUILabel m_StoneNameLab;
    private NGUILabel m_StoneDescLab;
    private NGUISprite m_PetIconSprite;

    //魔法石資訊節
    private NGUISprite m_QualitySprite;
    /// <summary>
    /// Filled in Initialize with one star sprite for each of the five StarSlot children, so a stone
    /// can show between one and five stars.
    /// </summary>
    private List<NGUISprite> m_StoneQualitys = new List<NGUISprite>();
    private GameObject m_StartObjBase;
    private GameObject m_ExpObjBase;
    private NGUIProgressBar m_ExpProgressBar;
    private NGUILabel m_ExpLab;
    /// <summary>
    /// Digit sprites filled by UITools.InitNumberSprite and written by ShowNumberSprite to draw the
    /// stone level or pet stone level.
    /// </summary>
    private List<NGUISprite> m_LvSprites = new List<NGUISprite>();
    private NGUISprite m_LvOrRankIconSprite;

    //顯示資料的狀態
    private ENUM_EffectState m_emState;
    //Timer
    private float m_Timer;
    //粒子特效
    private GameObject m_ParticlEffect;

    //Class建構式
    private UI_LottoResult()
        : base(GUI_PREFAB_PATH)
    {
    }

    #endregion

    #region 实作虚函数

    //初始化
    public override void Initialize()
    {
        //已經初始化過了
        if (IsInitialize())
        {
            // Initialize can be reached more than once; this guard keeps it from adding a second
            // set of star sprites or rebinding the button.
            return;
        }

        // The base call must run before the lookups below, since they all search m_BaseGUI.
        base.Initialize();

        //背底
        m_StonBackground = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "StoneBackground");

        //魔法石的資訊
        m_StonInfoPanel = NGUICustomTools.GetChild<NGUIPanel>(m_BaseGUI, "Infos");
        // Clicking Next goes to OnNextBtn_Click, which runs the same logic as the device return
        // button.
        m_NextBtn = NGUICustomTools.SetButton(m_BaseGUI, "NextBtn", OnNextBtn_Click, null);
        NGUICustomTools.SetLabel(m_BaseGUI, "ClickToContinueLab", 653);
        m_StoneIconSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "StoneIconSprite");
        m_StoneNameLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "StoneNameLab");
        m_StoneDescLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "StoneDescLab");

        m_StartObjBase = NGUICustomTools.GetGameObject(m_BaseGUI, "Stars", true);
        m_StoneQualitys.Clear();            
        // The slots are numbered 1 to 5 in the prefab, and list index 0 holds StarSlot1.
        for (int nIdex = 1; nIdex <= 5; nIdex++)
        {            
            GameObject pSatartObj = NGUICustomTools.GetGameObject(m_BaseGUI, string.Format("StarSlot{0}", nIdex), true);
            m_StoneQualitys.Add(NGUICustomTools.GetChild<NGUISprite>(pSatartObj, "StarSprite"));
        }

        m_ExpObjBase = NGUICustomTools.GetGameObject(m_BaseGUI, "Exp", true);
        m_ExpProgressBar = NGUICustomTools.GetChild<NGUIProgressBar>(m_BaseGUI, "LvExpBar");
        m_ExpLab = NGUICustomTools.GetChild<NGUILabel>(m_BaseGUI, "LvExpLab");
        UITools.InitNumberSprite(m_BaseGUI, "Number", "Sprite", m_LvSprites, 2);
        m_LvOrRankIconSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "LvSprite");

        m_PetIconSprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "PetIconSprite");
        m_QualitySprite = NGUICustomTools.GetChild<NGUISprite>(m_BaseGUI, "QualitySprite");

        // Both icons start hidden; each info method turns on only the icon it fills, so a stone
        // result never shows a leftover pet icon.
        HideAllIcon();
    }

    //釋放UI介面
    public override void ReleaseUI()
    {
        // Both lists hold references into the released GUI; clearing them lets a later Initialize
        // rebuild them from the new instance.
        m_StoneQualitys.Clear();
        m_LvSprites.Clear();

        base.ReleaseUI();
    }

    //關閉顯示
    public override void Hide()
    {
        // The particle is a separate GameObject and is not a child of the panel, so hiding the GUI
        // alone would leave it on screen.
        base.Hide();

        if (m_ParticlEffect != null)
        {
            GameObject.Destroy(m_ParticlEffect);
            m_ParticlEffect = null;
        }

        HideAllIcon();
    }

    //隱藏所有Icon
    private void HideAllIcon()
    {
        m_StoneIconSprite.SetVisible(false);
        m_PetIconSprite.SetVisible(false);
    }

    //手機的返回按鈕是否有被按下
    public override bool OnDeviceReturnBtnPress()
    {
        // The same call moves through a lotto queue or leaves a merge result, depending on which
        // Set method last set m_emResultType.
        switch (m_emResultType)
        {
            case ENUM_ShowResultType.StoneLotto:
                // A lotto result does not hide the screen here; ShowNextStone either shows the
                // next result or, past the end, opens the package screen.
                ShowNextStone();
                break;
            case ENUM_ShowResultType.PetLotto:
                ShowNextPet();
                break;
            case ENUM_ShowResultType.Stone:
                Hide();
                // Leaving a merge result closes both this screen and the merge animation screen,
                // then opens the function bar on the merge function.
                UI_StoneMergerPerform.Instance.Hide();
                UI_FunctionBar.Instance.Show();
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_StoneMerger.Instance.GetFunction(), true);
                break;
            case ENUM_ShowResultType.Pet:
                Hide();
                UI_PetMergerPerform.Instance.Hide();
                UI_FunctionBar.Instance.Show();
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_PetMerger.Instance.GetFunction(), true);
                break;
            default:
                Debug.LogWarning("沒有針對顯示[" + m_emResultType + "]返回的方式");
                // The warning only appears if a value is added to the enum without a matching
                // branch; the player is then sent to the dungeon map function bar.
                UI_FunctionBar.Instance.OpenFunctionBarUI(UI_DungeonMap.Instance.GetFunction(), true);
                break;
        }

        // Always returns true, so the return press counts as handled in every case.
        return true;
    }

    //更新
    public override void Update()
    {
        base.Update();

        // Merge results are shown in full by their Set methods, so only the two lotto types need
        // per-frame work.
        switch (m_emResultType)
        {
            case ENUM_ShowResultType.StoneLotto:
                Update_StoneLottoResult();
                break;
            case ENUM_ShowResultType.PetLotto:
                Update_PetLottoResult();
                break;
        }
    }

    //魔法石祈願結果的更新
    private void Update_StoneLottoResult()
    {
        // A small state machine: ShowNextStone sets PlayEffect3D, which counts down; it then moves
        // to ShowInfo for one frame and rests at Null until the next result.
        switch (m_emState)
        {
            case ENUM_EffectState.PlayEffect3D:
                // Example: m_Timer starts at 1.5, so at 60 fps about 90 frames pass before the
                // state moves on.
                m_Timer -= Time.deltaTime;
                if (m_Timer > 0.0f)
                {
                    return;
                }

                // Switching state and waiting one frame before filling the info puts the info step
                // on the next Update, not on this one.
                m_emState = ENUM_EffectState.ShowInfo;
                break;
            case ENUM_EffectState.ShowInfo:
                // Uses the template that ShowNextStone stored, so the info always matches the
                // effect that just played.
                SetStoneInfo_ForLottoResult(m_pNowStoneTmp);
                TweenAlpha.Begin(m_StonInfoPanel.GetGameObject(), 0.5f, 1.0f);
                // Null matches no case, so nothing more happens until Next or return calls
                // ShowNextStone.
                m_emState = ENUM_EffectState.Null;
                break;
        }
    }

    //寵物祈願結果的更新
    private void Update_PetLottoResult()
    {
        switch (m_emState)
        {
            // Same timing as the stone path, but the info step is filled from m_pNowPetTmp.
            case ENUM_EffectState.PlayEffect3D:
                m_Timer -= Time.deltaTime;
                if (m_Timer > 0.0f)
                {
                    return;
                }

                m_emState = ENUM_EffectState.ShowInfo;
                break;
            case ENUM_EffectState.ShowInfo:
                SetPetInfo_ForLottoResult(m_pNowPetTmp);
                TweenAlpha.Begin(m_StonInfoPanel.GetGameObject(), 0.5f, 1.0f);
                m_emState = ENUM_EffectState.Null;
                break;
        }
    }

    #endregion

    #region 公開

    //指定要顯示的魔法石祈願結果
    public void SetStoneLottoResult(int[] WeaponCardIDs)
    {
        // A null or empty array leaves the last queue and result type unchanged.
        if (WeaponCardIDs == null || WeaponCardIDs.Length == 0)
        {
            Debug.LogWarning("ShowStoneLottoResult:Server傳來的資訊錯誤");
            return;
        }

        Debug.Log("祈願結果:" + WeaponCardIDs);

        // Each call replaces the whole queue; results from an earlier draw are dropped.
        m_StoneTmps.Clear();

        List<int> allID = new List<int>();

        // IDs with no template are skipped and logged, so both the queue and allID can be shorter
        // than the input array, and the game log records only the IDs that resolved.
        foreach (int iCardId in WeaponCardIDs)
        {
            S_WeaponCard_Tmp pStoneTmp = GameDataDB.WeaponCardDB.GetData(iCardId);
            if (pStoneTmp == null)
            {
                Debug.LogWarning("SetStoneLottoResult:無法取得魔法石ID[" + iCardId + "]的樣版 ");
                continue;
            }

            m_StoneTmps.Add(pStoneTmp);
            allID.Add(iCardId);
        }

        // This only stores the results; nothing is shown until ShowStoneLottoResult is called.
        m_emResultType = ENUM_ShowResultType.StoneLotto;
        m_NowShowStoneIndex = 0;

        GameLog.StoneGet(ENUM_StoneGet.Lotto, allID);
    }

    //開始顯示魔法石祈願結果
    public void ShowStoneLottoResult()
    {
        // Needs a prior SetStoneLottoResult; without one the queue is empty and ShowNextStone goes
        // to the dungeon map.
        Show();

        // Sets the weapon type before any stone note is built for this run.
        cUIDataViewSlot_StonePart.SetWeaponType(Project1App.RoleSys().GetNowHero_WeaponType());

        ShowNextStone();
    }

    //顯示下一個魔法石祈願結果
    private void ShowNextStone()
    {
        // Reached when every ID failed to resolve, or when no results were set.
        if (m_StoneTmps.Count == 0)
        {
            Debug.LogWarning("沒有任何祈願結果要顯示");
            UI_DungeonMap.Instance.SetShowDungeonMap();
            return;
        }

        // Example with three results: calls show indices 0, 1 and 2, and the fourth call finds
        // index 3 equal to the count, so the full list goes to the package screen.
        if (m_NowShowStoneIndex >= m_StoneTmps.Count)
        {
            UI_LottoStonePackage.Instance.SetShowStoneLottoPackage(m_StoneTmps);
            return;
        }

        // Zero-duration tweens hide the background and panel at once, so the old info is gone
        // while the new effect plays.
        TweenAlpha.Begin(m_StonBackground.GetGameObject(), 0.0f, 0.0f);
        TweenAlpha.Begin(m_StonInfoPanel.GetGameObject(), 0.0f, 0.0f);

        m_pNowStoneTmp = m_StoneTmps[m_NowShowStoneIndex];
        // The index is moved past the shown item here, so it always points at the next result to
        // show.
        m_NowShowStoneIndex++;

        SetStoneEffect(m_pNowStoneTmp);

        //給定時間
        m_Timer = 1.5f;
        // Update picks this up on the next frame and starts the countdown.
        m_emState = ENUM_EffectState.PlayEffect3D;
    }

    //指定魔法石品質的特效
    private void SetStoneEffect(S_WeaponCard_Tmp pStoneTmp)
    {
        // -1 stays only if the switch hits its default, which returns early.
        int iEffectID = -1;
        string strSoundType = string.Empty;
        switch (pStoneTmp.emQuality)
        {
            case ENUM_Quality.Normal:
                // Normal quality gets ID 0, so the check below spawns no particle; only the sound
                // and background fade run.
                iEffectID = 0;
                strSoundType = "sound018";
                break;
            case ENUM_Quality.Green:
                //綠
                iEffectID = 3007;
                strSoundType = "sound019";
                break;
            case ENUM_Quality.Blue:
                //藍
                iEffectID = 3008;
                strSoundType = "sound020";
                break;
            case ENUM_Quality.Purple:
                //紫
                iEffectID = 3009;
                strSoundType = "sound021";
                break;
            case ENUM_Quality.Orange:
                //橘
                iEffectID = 3010;
                strSoundType = "sound022";
                break;
            default:
                Debug.LogWarning("沒有指定[" + pStoneTmp.emQuality + "]要使用的特效");
                return;
        }

        // Any earlier particle is destroyed just before a new one is made, so at most one exists
        // at a time.
        if (iEffectID > 0)
        {
            if (m_ParticlEffect != null)
            {
                GameObject.Destroy(m_ParticlEffect);
                m_ParticlEffect = null;
            }

            //顯示新的特效
            m_ParticlEffect = C_EffectCreator.CreateEffect_Position(iEffectID, Vector3.zero, false);
            if (m_ParticlEffect == null)
            {
                Debug.LogWarning("OnGameDataOnSelected:建立選取特效[" + iEffectID + "]失敗");
            }
            else
            {
                // Placed at the stone icon's world position, so the effect sits over the icon
                // area.
                m_ParticlEffect.transform.position = m_StoneIconSprite.gameObject.transform.position;
            }
        }
        // Fades the background in over one second, after the instant hide in ShowNextStone.
        TweenAlpha.Begin(m_StonBackground.GetGameObject(), 1.0f, 1.0f);

        if (strSoundType.Length > 0)
        {
            SoundEffect.PlaySoundEffect(strSoundType);
        }
    }

    //顯示魔法石祈願結果的資訊
    private void SetStoneInfo_ForLottoResult(S_WeaponCard_Tmp pStoneTmp)
    {
        m_StoneNameLab.Text = pStoneTmp.GetName_WithColor();

        m_StoneIconSprite.SetVisible(true);
        m_StoneIconSprite.SetSpriteName(pStoneTmp.IconNo);

        UITools.ShowQuality(m_QualitySprite, pStoneTmp.emQuality, UINumberType.No3);
        m_QualitySprite.MakePixelPerfect();

        // A card is built from the template with a value of 1, only so GetStoneNote has card data
        // to describe.
        S_CardData pTempCard = new S_CardData(pStoneTmp.GUID, 1);
        m_StoneDescLab.Text = cUIDataViewSlot_StonePart.GetStoneNote(pTempCard, pStoneTmp);

        // One star more than the quality's enum value; the quality value must stay below 5, since
        // the loop below reads that many of the five slots. Example: an enum value of 2 lights
        // three stars.
        int iStarTmp = 1 + (int)(pStoneTmp.emQuality);
        string strStarSprite = string.Format("StoneLotto_Star{0}", iStarTmp);
        m_StartObjBase.SetActive(true);
        m_ExpObjBase.SetActive(false);
        // All stars are hidden first so a lower-quality result does not keep stars lit from an
        // earlier one.
        foreach (NGUISprite pStartSprite in m_StoneQualitys)
        {
            pStartSprite.SetVisible(false);
        }

        for (int nIndex = 0; nIndex < iStarTmp; nIndex++)
        {
            NGUISprite pStartSprite = m_StoneQualitys[nIndex];
            pStartSprite.SetVisible(true);
            pStartSprite.SetSpriteName(strStarSprite);
        }
    }

    //指定要顯示的寵物祈願結果
    public void SetPetLottoResult(int[] PetIDs)
    {
        // Works the same way as SetStoneLottoResult: bad input is ignored, missing templates are
        // skipped, and the queue and index are reset.
        if (PetIDs == null || PetIDs.Length == 0)
        {
            Debug.LogWarning("ShowStoneLottoResult:Server傳來的資訊錯誤");
            return;
        }

        Debug.Log("祈願結果:" + PetIDs);

        m_PetTmps.Clear();

        List<int> allID = new List<int>();

        foreach (int iPetId in PetIDs)
        {
            S_Pet_Tmp pPetTmp = GameDataDB.PetDB.GetData(iPetId);
            if (pPetTmp == null)
            {
                Debug.LogWarning("SetStoneLottoResult:無法取得寵物ID[" + iPetId + "]的樣版 ");
                continue;
            }

            m_PetTmps.Add(pPetTmp);
            allID.Add(iPetId);
        }

        m_emResultType = ENUM_ShowResultType.PetLotto;
        m_NowShowPetIndex = 0;

        GameLog.PetGet(ENUM_PetLogType.Lotto, allID);
    }

    //開始顯示寵物祈願結果
    public void ShowPetLottoResult()
    {
        // Needs a prior SetPetLottoResult. Unlike the stone path, no weapon type is set first.
        Show();

        ShowNextPet();
    }

    //顯示下一個寵物祈願結果
    private void ShowNextPet()
    {
        // Mirrors ShowNextStone; past the last result the pet list goes to the pet package screen.
        if (m_PetTmps.Count == 0)
        {
            Debug.LogWarning("沒有任何祈願結果要顯示");
            UI_DungeonMap.Instance.SetShowDungeonMap();
            return;
        }

        if (m_NowShowPetIndex >= m_PetTmps.Count)
        {
            UI_LottoPetPackage.Instance.SetShowPetLottoPackage(m_PetTmps);
            return;
        }

        TweenAlpha.Begin(m_StonBackground.GetGameObject(), 0.0f, 0.0f);
        TweenAlpha.Begin(m_StonInfoPanel.GetGameObject(), 0.0f, 0.0f);

        m_pNowPetTmp = m_PetTmps[m_NowShowPetIndex];
        m_NowShowPetIndex++;

        SetPetEffect(m_pNowPetTmp);

        //給定時間
        m_Timer = 1.5f;
        m_emState = ENUM_EffectState.PlayEffect3D;
    }

    //指定寵物品質的特效
    private void SetPetEffect(S_Pet_Tmp pPetTmp)
    {
        // Same quality-to-effect and sound table as SetStoneEffect, and Normal quality spawns no
        // particle here either.
        int iEffectID = -1;
        string strSoundType = string.Empty;
        switch (pPetTmp.emQuality)
        {
            case ENUM_Quality.Normal:
                iEffectID = 0;
                strSoundType = "sound018";
                break;
            case ENUM_Quality.Green:
                //綠
                iEffectID = 3007;
                strSoundType = "sound019";
                break;
            case ENUM_Quality.Blue:
                //藍
                iEffectID = 3008;
                strSoundType = "sound020";
                break;
            case ENUM_Quality.Purple:
                //紫
                iEffectID = 3009;
                strSoundType = "sound021";
                break;
            case ENUM_Quality.Orange:
                //橘
                iEffectID = 3010;
                strSoundType = "sound022";
                break;
            default:
                Debug.LogWarning("沒有指定[" + pPetTmp.emQuality + "]要使用的特效");
                return;
        }

        if (iEffectID > 0)
        {
            if (m_ParticlEffect != null)
            {
                GameObject.Destroy(m_ParticlEffect);
                m_ParticlEffect = null;
            }

            //顯示新的特效
            m_ParticlEffect = C_EffectCreator.CreateEffect_Position(iEffectID, Vector3.zero, false);
            if (m_ParticlEffect == null)
            {
                Debug.LogWarning("OnGameDataOnSelected:建立選取特效[" + iEffectID + "]失敗");
            }
            else
            {
                // The pet effect is also placed at the stone icon's position, which both views
                // share as the effect anchor.
                m_ParticlEffect.transform.position = m_StoneIconSprite.gameObject.transform.position;
            }
        }
        TweenAlpha.Begin(m_StonBackground.GetGameObject(), 1.0f, 1.0f);

        if (strSoundType.Length > 0)
        {
            SoundEffect.PlaySoundEffect(strSoundType);
        }
    }

    //顯示寵物祈願結果的資訊
    private void SetPetInfo_ForLottoResult(S_Pet_Tmp pPetTmp)
    {
        // A pet is built from the template GUID, and the merge display path is reused with
        // bLottoResult true, so the icon comes from the pet template and not the skill.
        S_PetData pPetData = new S_PetData(pPetTmp.GUID);
        SetPetInfo_ForMergerResult(pPetData, true);
    }

    //指定要顯示的魔法石與升降級效果
    public void SetStoneMergerResult(S_CardData pTargetCard, bool bLvUp)
    {
        // A null card is logged but still stored and shown; SetStoneInfo_ForMergerResult then
        // returns early, so the labels keep their old text.
        if (pTargetCard == null)
        {
            Debug.LogWarning("SetStoneMergerResult:顯示的魔法石是空的");
        }

        m_TargetCardData = pTargetCard;
        m_emResultType = ENUM_ShowResultType.Stone;

        //show GUI
        Show();
        // The instant fade-outs reset alpha before the fade-ins below: the background over one
        // second and the panel over half a second.
        TweenAlpha.Begin(m_StonBackground.GetGameObject(), 0.0f, 0.0f);
        TweenAlpha.Begin(m_StonInfoPanel.GetGameObject(), 0.0f, 0.0f);
        TweenAlpha.Begin(m_StonBackground.GetGameObject(), 1.0f, 1.0f);
        TweenAlpha.Begin(m_StonInfoPanel.GetGameObject(), 0.5f, 1.0f);

        SetStoneInfo_ForMergerResult(pTargetCard);

        //show 強化特效
        if (!bLvUp)
        {
            // The effect ID depends on bLvUp; the particle is made on the background object, not
            // kept in m_ParticlEffect, so Hide does not destroy it.
            C_ParticleEffect.CreateParticleOnUI(3017, m_StonBackground.GetGameObject());

        }
        else
        {
            C_ParticleEffect.CreateParticleOnUI(3018, m_StonBackground.GetGameObject());
        }
    }

    //顯示魔法石合成結果的資訊
    private void SetStoneInfo_ForMergerResult(S_CardData pTargetCard)
    {
        if (pTargetCard == null)
        {
            Debug.LogWarning("SetStoneInfo_ForMerberResult:顯示的魔法石是空的");
            return;
        }

        S_WeaponCard_Tmp pTargetStoneTmp = pTargetCard.GetWeaponCardTmp();
        if (pTargetStoneTmp == null)
        {
            Debug.LogWarning("SetStoneInfo_ForMerberResult:顯示的魔法石樣版是空的");
            return;
        }
        ENUM_Quality emQuality = pTargetStoneTmp.emQuality;

        m_StoneNameLab.Text = pTargetStoneTmp.GetName_WithColor();
        m_StoneIconSprite.SetVisible(true);
        m_StoneIconSprite.SetSpriteName(pTargetStoneTmp.IconNo);
        m_StoneDescLab.Text = cUIDataViewSlot_StonePart.GetStoneNote(pTargetCard, pTargetStoneTmp);

        //取消顯示品質
        m_StartObjBase.SetActive(false);

        //顯示品質
        UITools.ShowQuality(m_QualitySprite, emQuality, UINumberType.No3);
        m_QualitySprite.MakePixelPerfect();
        m_ExpObjBase.SetActive(true);

        // The lower bound is the experience value for the current level and the upper bound is the
        // one for the next level; the card's iExp is drawn between them.
        int iNeedExp = S_WeaponCardLv_Tmp.GetCardLvExp(pTargetCard.iLv, emQuality);
        int iMaxExp = S_WeaponCardLv_Tmp.GetCardLvExp(pTargetCard.iLv + 1, emQuality);
        UITools.ShowProgressBar(m_ExpProgressBar, m_ExpLab, iNeedExp, iMaxExp, pTargetCard.iExp, ENUM_ShowExpMode.Now);

        UITools.ShowNumberSprite(pTargetCard.iLv, m_LvSprites, UINumberType.No9, UINumberSide.Left);
        // The same icon slot shows "lv" for stones and "rank" for pets, next to the shared digit
        // sprites.
        m_LvOrRankIconSprite.SetSpriteName("StoneLotto_lv");
    }

    //指定要顯示的寵物與升降級效果
    public void SetPetMergerResult(S_PetData pTargetPet, bool bLvUp)
    {
        if (pTargetPet == null)
        {
            // As with stones, a null pet is stored and the info step returns early without
            // clearing the labels.
            Debug.LogWarning("SetPetMergerResult:顯示的寵物是空的");
        }

        m_TargetPetData = pTargetPet;
        m_emResultType = ENUM_ShowResultType.Pet;

        //show GUI
        Show();
        TweenAlpha.Begin(m_StonBackground.GetGameObject(), 0.0f, 0.0f);
        TweenAlpha.Begin(m_StonInfoPanel.GetGameObject(), 0.0f, 0.0f);
        TweenAlpha.Begin(m_StonBackground.GetGameObject(), 1.0f, 1.0f);
        TweenAlpha.Begin(m_StonInfoPanel.GetGameObject(), 0.5f, 1.0f);

        SetPetInfo_ForMergerResult(pTargetPet, false);

        //show 強化特效
        if (!bLvUp)
        {
            // Level-up and plain merge use different effect IDs from the stone ones.
            C_ParticleEffect.CreateParticleOnUI(3022, m_StonBackground.GetGameObject());
        }
        else
        {
            C_ParticleEffect.CreateParticleOnUI(3019, m_StonBackground.GetGameObject());
        }
    }

    //顯示寵物合成結果的資訊
    private void SetPetInfo_ForMergerResult(S_PetData pTargetPet, bool bLottoResult)
    {
        if (pTargetPet == null)
        {
            Debug.LogWarning("SetStoneInfo_ForMerberResult:顯示的寵物是空的");
            return;
        }

        S_Pet_Tmp pTargetPetTmp = pTargetPet.GetPetTmp();
        if (pTargetPetTmp == null)
        {
            Debug.LogWarning("SetStoneInfo_ForMerberResult:顯示的寵物樣版是空的");
            return;
        }
        ENUM_Quality emQuality = pTargetPetTmp.emQuality;

        m_StoneNameLab.Text = pTargetPetTmp.GetName_WithColor();

        // The passed flag's meaning comes from the pet class; if no skill is found, a fixed text
        // is shown and the icon falls back to the pet template.
        S_WeaponSkill_Tmp pPetSkillTmp = pTargetPet.GetWeaponSkill(true);
        if (pPetSkillTmp == null)
        {
            m_StoneDescLab.Text = "沒有技能資料";
        }
        else
        {
            m_StoneDescLab.Text = pPetSkillTmp.DescStr;
        }

        m_PetIconSprite.SetVisible(true);
        // A merge result shows the skill icon when there is one; a lotto result always shows the
        // pet's own icon.
        if (bLottoResult == false && pPetSkillTmp != null)
        {
            m_PetIconSprite.SetSpriteName(pPetSkillTmp.Icon);
        }
        else
        {
            m_PetIconSprite.SetSpriteName(pTargetPetTmp.Icon);
        }

        //取消顯示魔法石品質
        m_StartObjBase.SetActive(false);

        //顯示寵物品質
        UITools.ShowQuality(m_QualitySprite, emQuality, UINumberType.No3);
        m_QualitySprite.MakePixelPerfect();
        m_ExpObjBase.SetActive(true);

        // Bounds come from the pet's stone level and the next level, the same way as the stone
        // path's card level.
        int iNeedExp = S_PetStoneLevelUp_Tmp.GetPetStoneLevelExp(pTargetPet.iPetID, pTargetPet.iStoneLv);
        int iMaxExp = S_PetStoneLevelUp_Tmp.GetPetStoneLevelExp(pTargetPet.iPetID, pTargetPet.iStoneLv + 1);

        //如果玩家手上的寵物強化等級一級時不能顯示最小經驗值
        if(pTargetPet.iStoneLv == 1)
        {
            // At stone level 1 the lower bound is forced to 0, so the bar counts from empty and
            // not from the level-1 table value.
            iNeedExp = 0;
        }

        UITools.ShowProgressBar(m_ExpProgressBar, m_ExpLab, iNeedExp, iMaxExp, pTargetPet.iStoneExp, ENUM_ShowExpMode.Now);

        UITools.ShowNumberSprite(pTargetPet.iStoneLv, m_LvSprites, UINumberType.No9, UINumberSide.Left);
        m_LvOrRankIconSprite.SetSpriteName("StoneLotto_rank");
    }

    //點到下一步按鈕
    private void OnNextBtn_Click(NGUIElement Element, object UserData)
    {
        // The button and the device return key share one handler, so both give the same result.
        OnDeviceReturnBtnPress();
    }

    #endregion

    #region 內部enum

    //要顯示什麼結果
    private enum ENUM_ShowResultType
    {
        /// <summary>
        /// StoneLotto and PetLotto go through Update and a queue; Stone and Pet are single merge
        /// results closed by return.
        /// </summary>
        StoneLotto,//魔法石祈願
        Stone,//魔法石
        PetLotto,//寵物祈願
        Pet,//寵物
    }

    //顯示魔法石效果的狀態
    public enum ENUM_EffectState
    {
        /// <summary>
        /// Null is the resting state after the info is shown; Update does nothing in it.
        /// </summary>
        Null,
        PlayEffect3D,
        ShowInfo,
    }
    #endregion

}
