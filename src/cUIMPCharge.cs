/*
 * Drives an MP-recharge button: pressing it starts a charge and releasing it stops the charge.
 * While held, Update adds time and, every half second, gives the player a share of max MP that
 * grows along a fixed table. A looping sound, a particle effect on the button and an effect on the
 * player sprite run while charging. Reset clears all charge state and is called on both press and
 * release, and the cached role and sprite are dropped so each press looks them up again.
 */
using UnityEngine;
using GameFramework;

public class cUIMPCharge 
{
    //每次增加魔力
    float[]     m_MPChargeValues = {
                                        0.04f, 0.08f, 0.08f, 0.08f, 0.16f, 0.2f, 0.24f, 0.4f  //魔力濃度(補正後)
                                    };
    /// <summary>
    /// Cached table length; the index stops at the last entry, so charging carries on at 0.4 for as
    /// long as the button is held.
    /// </summary>
    int         m_MPChargeValuesSize = 0;
	private GameObject m_BaseGUI = null;
    private NGUIButton m_MPChargeBtn = null;

	private bool m_bStartCharge = false;     //充藍訊號判定
	private float m_NowCoolDown = 0;        //目前CD時間計數
    private const float MP_CHARGE_TIME = 0.5f;	    //充藍頻率
    private int m_MPChargeValueIndex = 0;    //每次增加魔力索引值

    private bool m_bActive = false; //功能解鎖設定

    private C_GameObjData   m_PlayerRole = null;
    private PlayerSprite    m_PlayerSprite = null;

    #region 充藍音效處理
    private AudioSource m_AudioSource = null;
    private AudioClip m_Clip = null;
    #endregion

    private GameObject m_Effect = null;
    public cUIMPCharge()
	{
        m_MPChargeValuesSize = m_MPChargeValues.Length;
    }

	public void Init(GameObject RootGameObj)
	{
		m_BaseGUI = RootGameObj;

        m_MPChargeBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "MPChargeBtn");
        m_MPChargeBtn.OnPressDownCallBack = OnMPBtnDown_CallBack;
        m_MPChargeBtn.OnPressUpCallBack = OnMPBtnUp_CallBack;

        // Effect 3012 is made a child of the button's object and stays hidden until a charge
        // starts.
        m_Effect = C_ParticleEffect.CreateParticleOnUI(3012, m_MPChargeBtn.GetGameObject());
        if (m_Effect == null){
            Debug.LogWarning("cUIMPCharge.Init:建立選取特效[" + 3012 + "]失敗");
        }else{
            m_Effect.SetActive(false);
        }
        
    }

    public void CheckFunctionOpen()
    {
        // Until this has been called the feature stays locked, and Update and the press callback
        // return early.
        m_bActive = UI_FunctionBar.CheckGameFunctionOpen("DungeonMPCharge", true);
        m_MPChargeBtn.SetVisible(m_bActive);
    }

    public bool IsEnable()
    {
        return m_bActive;
    }

    public void Release()
    {
        m_BaseGUI = null;
    }

 
  
    public void Update()
	{
        if (!m_bActive) return; //功能沒解鎖 不會有充藍功能

        // While the pause or revive UI is up, no time builds up, so the charge timer freezes
        // instead of catching up later.
        if (UI_DungeonPause.Instance.IsVisible() || UI_DungeonRevive.Instance.IsVisible())
        {
            return;
        }

        //如果沒有充藍時
        if(!m_bStartCharge) return;
				
		m_NowCoolDown += Time.deltaTime;
        // The test is strict, so more than 0.5 s must pass. Leftover time is kept: 0.52 s fires a
        // tick and leaves 0.02 s.
        if (m_NowCoolDown <= MP_CHARGE_TIME) return;
		//扣除充藍頻率後重新計數
        m_NowCoolDown = Mathf.Max(0, m_NowCoolDown - MP_CHARGE_TIME);

        SetPlayerRole();
        if (m_PlayerRole == null) return;

        float CurRate = m_MPChargeValues[m_MPChargeValueIndex];
        float MaxMP = m_PlayerRole.GetRoleAttr_DoubleValue(ENUM_RoleAttr.MaxMP);
        //加入玩家魔力
        float Charge = MaxMP * CurRate;

        // With MaxMP 1000 the ticks give 40, 80, 80, 80, 160, 200, 240, then 400 on every later
        // tick. Fractions round up, so 0.04 of 30 gives 2.
        m_PlayerRole.AddMP(Mathf.CeilToInt(Charge));
        
        //加到達最大值
        if (m_MPChargeValueIndex < m_MPChargeValuesSize - 1) m_MPChargeValueIndex++;
    }

    private void SetPlayerRole()
    {
        // Both lookups run only when the cache is empty, and Reset clears that cache.
        if(m_PlayerRole == null)
        {
            int PlayerID = Project1App.RoleSys().GetPlayerGameObjID();
            m_PlayerRole = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(PlayerID);
        }

        if(m_PlayerSprite == null)
        {
            m_PlayerSprite = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
        }
    }

    public void Reset()
    {
        m_bStartCharge = false;
        m_MPChargeValueIndex = 0;
        m_NowCoolDown = 0f;
        // The effect may be missing if creating effect 3012 failed in Init.
        if (m_Effect != null)
            m_Effect.SetActive(false);
        if(m_PlayerSprite != null)
            m_PlayerSprite.DelSpriteEffect(ENUM_SpriteEffect.MP_Charge);
        StopSound();

        m_PlayerRole = null;
        m_PlayerSprite = null;
    }


    public void OnMPBtnDown_CallBack(NGUIElement Element, object UserData)
	{
        Debug.Log("OnMPBtnDown_CallBack");
        if (!m_bActive) return;

        // A fresh press starts from the first rate and a zeroed timer, even if an earlier charge
        // never ended.
        Reset();

        SetPlayerRole();
        if (m_PlayerRole == null) return;

        // A dead player, or one with no HP left, gets no charge and no effects.
        if (m_PlayerRole.IsDead() || m_PlayerRole.GetHP() <= 0)
        {
            Reset();
            return;
        }

        m_bStartCharge = true;
        if (m_Effect != null)
            m_Effect.SetActive(true);
        // Runs after SetPlayerRole, which fills m_PlayerSprite when it was empty.
        m_PlayerSprite.AddSpriteEffect(ENUM_SpriteEffect.MP_Charge, 57);

        PlaySound();
    }

    public void OnMPBtnUp_CallBack(NGUIElement Element, object UserData)
    {
        Debug.Log("OnMPBtnUp_CallBack");
        Reset();
    }

    public bool OnMPCharge()
    {
        return m_bStartCharge;
    }

    public void SetAudioSource(AudioSource pAudioSource)
    {
        m_AudioSource = pAudioSource;
    }

    private void PlaySound()
    {
        if (m_Clip == null)
        {
            // The clip is loaded once and kept; without an AudioSource from SetAudioSource no
            // sound plays.
            m_Clip = SoundClipGenerator.GetClip("sound120");
        }

        if (m_Clip == null || m_AudioSource == null)
        {
            return;
        }

        m_AudioSource.volume = SoundEffect.GetSoundEffectVolum();
        m_AudioSource.clip = m_Clip;
        // Looped so the sound lasts for the whole hold until StopSound.
        m_AudioSource.loop = true;
        m_AudioSource.Play();
    }

    private void StopSound()
    {
        if (m_AudioSource != null)
        {
            m_AudioSource.clip = null;
            m_AudioSource.loop = false;
            m_AudioSource.Stop();
        }
    }
}
