/*
 * Runs one spawned magic effect under a root object. InitMagicEffect parents the effect to the
 * root, can start its sound on a new AudioSource there, and hooks a replacement callback if the
 * effect carries M_FakeRecreate. Each frame, Update adds the elapsed milliseconds. Once MaxTime is
 * exceeded, it calls the finish callback and destroys the root, which also removes the parented
 * effect. When the effect is swapped, CB_FakeRecreate reparents the new object and passes the swap
 * on to an optional outside callback.
 */
using UnityEngine;
using System.Collections.Generic;

internal class M_MagicEffect : MonoBehaviour {
	private GameObject m_RootGameObject = null;		//特效根結物件，刪除結物件即完全刪除特效
	private GameObject m_EffectObj = null;			//根結物件下的特效本體
	private bool m_bIsFake = false;					//是否為會被替換掉的特效
	private FakeRecreate_Callback m_FakeRecreateCB = null;
	private S_EffectSetting m_EffectSetting;

	/// <summary>
	/// Both timers are in milliseconds, so they compare directly with S_EffectSetting.MaxTime.
	/// </summary>
	private float m_DeltaTime = 0.0f;				//每偵經過時間
	private float m_NowTime = 0.0f;					//目前特效時間

	//旋轉爛位
	private Vector3 m_Rotate = Vector3.zero;

	//伸縮欄位
	private Vector3 m_Scale;

	//變色爛位
	private Renderer[] m_Renders;
	private Color m_ColorStart;					//起始RGBA
	private Color m_ColorEnd;					//最終RGBA
	private string m_ColorName;					//"_Color"

	//聲音爛位
	private AudioClip m_AudioClip;			//要撥放的聲音(由使用者自行管理)
	private bool m_bAudioLoop;
	public static float EffectSoundVolum = 0.5f;

	//結束通知
	private MagicEffectFinichCallback m_pFinishCB = null;

	public void InitMagicEffect(GameObject Target, GameObject EffectObj, S_EffectSetting Setting, bool bSound) {
		m_RootGameObject = Target;
		m_EffectObj = EffectObj;
		m_EffectSetting = Setting;

		m_EffectObj.transform.parent = m_RootGameObject.transform;

		// Without bSound on a fresh component, m_AudioClip stays null, so InitSetting_Sound adds
		// no AudioSource.
		if (bSound) {
			//初始化音效
			m_AudioClip = SoundClipGenerator.GetClip(Setting.Sound);
			m_bAudioLoop = Setting.SoundLoop;
		}

		InitSetting_Sound();

		

		//是否要替換?
		m_bIsFake = false;
		M_FakeRecreate pRecreate = m_EffectObj.GetComponent<M_FakeRecreate>();
		if (pRecreate != null) {
			m_bIsFake = true;
			//替換時觸發的callback
			pRecreate.SetRecreateCallBack(new FakeRecreate_Callback(CB_FakeRecreate));
		}
	}
	//取得(目前)特效
	public GameObject GetEffectGameObject() {
		return m_EffectObj;
	}

	//取得特效陣列(含子物件)
	public List<Transform> GetEffectList() {
		// GetComponentsInChildren includes the effect's own transform, which the loop filters out
		// so only child transforms are returned.
		Transform[] Effects = m_EffectObj.GetComponentsInChildren<Transform>();
		List<Transform> Return = new List<Transform>();

		foreach (Transform theEffect in Effects) {
			//不要回傳根片結物件，根結物件不會顯示，只會導致任何計算出問題
			//EX:計算掛點位置，會少計算一個Transform坐標
			if (theEffect == m_EffectObj.transform) {
				continue;
			}

			Return.Add(theEffect);
		}

		return Return;
	}

	//是否為抽換特效
	public bool IsFake() { return m_bIsFake; }

	public void CB_FakeRecreate(string name, GameObject NewGameObject) {
		m_bIsFake = true;
		m_EffectObj = NewGameObject;
		m_EffectObj.transform.parent = m_RootGameObject.transform;

		//設定成相關的scale和rotate
		m_EffectObj.transform.localPosition = Vector3.zero;
		// Places the replacement at the root's origin with zero scale, whatever transform the new
		// object had before.
		m_EffectObj.transform.localScale = Vector3.zero;

		//這邊要呼叫外部的函示(若有指定的話)

		if (m_FakeRecreateCB != null) {
			m_FakeRecreateCB(name, NewGameObject);
		}
	}

	public void SetFakeRecreateCB(FakeRecreate_Callback pCB) {
		m_FakeRecreateCB = pCB;
	}

	//結束通知
	public void SetFinishCB(MagicEffectFinichCallback pCB) {
		m_pFinishCB = pCB;
	}

	private void InitSetting_Scale() {
	}

	private void InitSetting_Rotate() {
	}

	private void InitSetting_Color() {
	}

	//初始化聲音，若有設定就播放
	private void InitSetting_Sound() {
		if (m_AudioClip == null) {
			return;	//沒有初始化
		}

		//記得會產生新的AudioSource物件，所以要記得刪除
		AudioSource pSource = m_RootGameObject.AddComponent<AudioSource>();
		if (pSource == null) {
			Debug.Log("無法產生AudioSource");
			return;
		}

		pSource.minDistance = 2.0f;
		pSource.volume = EffectSoundVolum;
		pSource.clip = m_AudioClip;
		pSource.loop = m_bAudioLoop;
		pSource.Play();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Time.deltaTime is in seconds, and times 1000 gives milliseconds; for example, 0.016 s
		// becomes 16.
		m_DeltaTime = Time.deltaTime * 1000.0f;
		m_NowTime += m_DeltaTime;

		Update_LiveTime();
		Update_Roate();
		Update_Scale();
		Update_Color();
	}

	//判斷目前是否要結束
	private void Update_LiveTime() {
		// A MaxTime of zero or less means the effect never ends by itself.
		if (m_EffectSetting.MaxTime <= 0) {
			return;
		}

		// The finish callback runs before the destroy is requested, so the root and the effect
		// still exist while it runs.
		if (m_NowTime > m_EffectSetting.MaxTime) {
			if (m_pFinishCB != null) {
				m_pFinishCB();
			}
			GameObject.Destroy(m_RootGameObject);
		}
	}

	//取得魔法特效時間
	public int GetEffectMaxtime() {
		return m_EffectSetting.MaxTime;
	}

	private void Update_Roate() {
	}

	private void Update_Scale() {
	}

	private void SetScale(float ScaleSize) {
	}

	private void Update_Color() {
	}

	//設定顏色
	private void SetColor(float TimeRate) {
	}
}
