/*
 * A single shared NGUI panel that shows game data in a target slot and an optional mirrored
 * compare slot. It works like the older data view, but Initialize also reads a hidden
 * "PackageViewSlotPos" marker whose local position and scale are applied to every package view the
 * panel attaches. ShowGameData passes data through two display rules in order until one accepts
 * it. Single-slot layout centres the target, and two-slot layout restores its prefab position.
 * Clones for outside use place their package view at a fixed position rather than at the marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class UI_GameDataViewNew : NGUIChild
{
	private const string GUI_PREFAB_PATH = "GameDataViewNewGUI";
	
	/// <summary>
	/// Created lazily by Instance; the private constructor makes this the only instance.
	/// </summary>
	private static UI_GameDataViewNew _instance;
	private cUIGameDataViewNewSlot m_TargetSlot;					//物品在這個欄位顯示資料
	private cUIGameDataViewNewSlot m_CompareSlot;					//比較物品在這個欄位顯示資料
	private Vector3 m_TargetSlotOrgPos = Vector3.zero;
    /// <summary>
    /// The marker's local position, passed to InitPackageSlot for both of the panel's slots.
    /// </summary>
    private Vector3 m_PackageViewSlotForPos = Vector3.zero;
    /// <summary>
    /// The marker's local scale, copied onto each package view object handed to the panel's slots.
    /// </summary>
    private Vector3 m_PackageViewSlotForSize = Vector3.zero;
	/// <summary>
	/// The rules are tried in insertion order and the first that returns true ends the search.
	/// </summary>
	private List<I_GameDataShowRule_Base> m_GameDataShowRules = new List<I_GameDataShowRule_Base>();

    public static UI_GameDataViewNew Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UI_GameDataViewNew();
            }
            return _instance;
        }
    }
	
	private UI_GameDataViewNew() : base(GUI_PREFAB_PATH)
	{ 
	}
	
	override public void Initialize()
	{
		// This guard stops slots, rules and marker values from being set up twice.
		if(IsInitialize() == true)
			return;
		
		base.Initialize();
		
        //抓套件位置
        GameObject PackageSlotPos = NGUICustomTools.GetGameObject(m_BaseGUI, "PackageViewSlotPos");
        // The marker only provides placement and size, so it is hidden and never shown itself.
        PackageSlotPos.SetActive(false);
        // Both vectors start as zero; calling InitPackageSlotInGameDataViewSlot before Initialize
        // would use a zero position and a zero scale.
        m_PackageViewSlotForPos = PackageSlotPos.transform.localPosition;
        m_PackageViewSlotForSize = PackageSlotPos.transform.localScale;
        //取得自己的程式資源
        InitGameDataViewSlot();
        InitGameDataShowRule();
	}
	
	override public void ReleaseUI()
	{
		m_TargetSlot.Release();
		m_CompareSlot.Release();
		base.ReleaseUI();
    }
	
	/// <summary>
	/// The original goes to the target slot and an Instantiate copy to the compare slot. Both get
	/// the marker's position and scale.
	/// </summary>
	public void InitPackageSlotInGameDataViewSlot(GameObject pGameObject)
	{
		//複製一個設定給比較
        GameObject pGameObject00 = (UnityEngine.GameObject)GameObject.Instantiate(pGameObject);
		
		//Slot背包--開啟
		m_TargetSlot.InitPackageSlot(pGameObject, m_PackageViewSlotForPos);
        pGameObject.transform.localScale = m_PackageViewSlotForSize;
        m_CompareSlot.InitPackageSlot(pGameObject00, m_PackageViewSlotForPos);
        pGameObject00.transform.localScale = m_PackageViewSlotForSize;
	}
	
	private void InitGameDataViewSlot()
	{
		GameObject tempGameObject = NGUICustomTools.GetGameObject(m_BaseGUI, "DataViewSlot");
		m_TargetSlotOrgPos = tempGameObject.transform.localPosition;
		
		//複製一個比較用的Slot
		GameObject tempCompareGameObject = (UnityEngine.GameObject)GameObject.Instantiate(tempGameObject);
		// The mirror is taken across x, so the prefab position (120, 40, 0) puts the compare slot
		// at (-120, 40, 0).
		NGUICustomTools.AddGameObject(m_BaseGUI, tempCompareGameObject, new Vector3(-m_TargetSlotOrgPos.x, m_TargetSlotOrgPos.y, m_TargetSlotOrgPos.z));
		
		//初始化Slot
		m_TargetSlot = new cUIGameDataViewNewSlot();
		m_TargetSlot.Init(tempGameObject);
		// Type 1 marks the target and type 2 the compare slot; ShowGameData applies both again on
		// every call.
		m_TargetSlot.SetBGType(1);
		
		m_CompareSlot = new cUIGameDataViewNewSlot();
		m_CompareSlot.Init(tempCompareGameObject);
		m_CompareSlot.SetBGType(2);
	}

	private void InitGameDataShowRule()
	{
		m_GameDataShowRules.Add(new GameDataShowRule_Item(this));
		m_GameDataShowRules.Add(new GameDataShowRule_General(this));
	}
	
	public void ResetUI()
	{
		ShowTargetSlot();
		m_TargetSlot.ShowEmpty();
	}
	
	public override void Hide()
	{
		base.Hide();
		
		// The null checks allow Hide before Initialize has created the slots.
		if (m_TargetSlot != null)
		{
            m_TargetSlot.SetVisible(false);
		}
		
		if(m_CompareSlot != null)
		{
			m_CompareSlot.SetVisible(false);
		}
	}
	
	public override bool OnDeviceReturnBtnPress()
	{
		return false;
	}
	
	//********顯示IGameData********//
	public void ShowGameData(I_GameData pGameData, bool bForceUpdate)
	{
        // Backgrounds are reset before the null check, so a null input still undoes
        // SetTargetSlotBGType.
        m_TargetSlot.SetBGType(1);
		m_CompareSlot.SetBGType(2);
		if(pGameData == null)
		{
			ResetUI();
			return;
		}
		
        foreach (I_GameDataShowRule_Base temp in m_GameDataShowRules)
        {
            // If no rule accepts the data, a warning is the only result and the slots stay
            // unchanged.
            if (temp.ShowData(pGameData, bForceUpdate)){ return;}
        }
        Debug.LogWarning("UI_GameDataViewNew.ShowGameData:沒有設計適合資料的顯示規則");
	}

    //Slot顯示參數化設定
    public void ShowGameDataOnSlot(cUIGameDataViewSlotParam pTargetSlotParam)
    {
        ShowTargetSlot();
        m_TargetSlot.ShowGameDataByParam(pTargetSlotParam);
    }

    public void ShowGameDataOnSlot(cUIGameDataViewSlotParam pTargetSlotParam, cUIGameDataViewSlotParam pCompareSlotParam)
    {
        ShowTargetAndCompareSlot();
        m_TargetSlot.ShowGameDataByParam(pTargetSlotParam);
        m_CompareSlot.ShowGameDataByParam(pCompareSlotParam);
        // This runs after the compare param is applied, so the string with id 146 extends the
        // title as left by that call.
        string Title = m_CompareSlot.GetTitle();
        m_CompareSlot.SetTitle(Title + GameDataDB.StrID(146));
    }

    //********顯示用的Slot********//
	//顯示單一Slot
	private void ShowTargetSlot()
	{
		
		m_CompareSlot.SetVisible(false);
		// Single-slot layout keeps only y from the original, so (120, 40, 5) becomes (0, 40, 0).
		m_TargetSlot.SetPosition(new Vector3(0, m_TargetSlotOrgPos.y, 0));
	}
	
	//顯示兩個Slot
	private void ShowTargetAndCompareSlot()
	{
		m_CompareSlot.SetVisible(true);
		// Two-slot layout returns the target to its prefab spot, opposite the mirrored compare
		// slot.
		m_TargetSlot.SetPosition(m_TargetSlotOrgPos);
	}

    public void SetTargetSlotBGType(int Type)
    {
        m_TargetSlot.SetBGType(Type);
    }

	//*******額外功能********//
	//複製一份Slot回傳出去讓外面可以使用(用在合成)
	//RootObj : 把生出來的物件連結在哪個物件上
	//Pos : 生出來的物件位置
	public cUIGameDataViewNewSlot CloneGameDataViewSlot(GameObject RootObj, Vector3 Pos)
	{
		//先把目標顯示隱藏起來
		m_TargetSlot.ShowEmpty();
		
		//生成Slot給外面的套件
		GameObject pGameObject00 = (UnityEngine.GameObject)GameObject.Instantiate(m_TargetSlot.GetRootGameObject());
		// The copy comes from the emptied target; all children are activated so hidden parts of
		// the target show on the clone.
		NGUICustomTools.SetActiveAll(pGameObject00, true);
		NGUICustomTools.AddGameObject(RootObj, pGameObject00, Pos);

        //關閉外掛道具物件(某些類型會有特效，所以只在最後顯示才開啟)
        GameObject ItemObj = NGUICustomTools.GetGameObject(pGameObject00, "PackageViewSlot(Clone)");
        // The child is found under Unity's "(Clone)" name, so the package view must have been
        // instantiated into the slot.
        ItemObj.SetActive(false);

        //重新顯示目標
        cUIGameDataViewNewSlot pCompareSlot = new cUIGameDataViewNewSlot();
        pCompareSlot.Init(pGameObject00);
        // Type -1 separates clones from the panel's own slots, which use 1 and 2.
        pCompareSlot.SetBGType(-1);

        //開啟道具給外面使用
        ItemObj.SetActive(true);
        // Clones use this fixed local position, not the marker position, and no marker scale is
        // applied to them.
        Vector3 pp = new Vector3(-252.51f, -9.38f, 0.0f);
        pCompareSlot.InitPackageSlot(ItemObj, pp);

		// The caller owns the returned slot; the panel keeps no reference to it.
		return pCompareSlot;
	}
	
	public cUIGameDataViewNewSlot GetGameDataViewSlot()
	{
		return m_TargetSlot;
	}
	
	//加入UIEffect到TargetSlot上
	public void AddUIEffect_OnTargetSlot(GameObject EffectGameObject, Vector3 Pos)
    {
        // The effect is parented under the target root, so it follows the slot's position and
        // visibility.
        NGUICustomTools.AddGameObject(m_TargetSlot.GetRootGameObject(), EffectGameObject, Pos);
    }
	
	//取得目標Slot的位置
	public Vector3 GetTargetSlotPosition()
	{
		// This returns the world-space position, while layout here works in local positions.
		return m_TargetSlot.GetRootGameObject().transform.position;
	}
	
	public GameObject GetTargetSlotGameObject()
	{
		return m_TargetSlot.GetRootGameObject();
	}
	
	public GameObject GetTargetSlotIconGameObject()
	{
		return m_TargetSlot.GetIcomGameObject();
	}
	
	void OnHelloBtn_Click (NGUIElement Element, System.Object UserData)
    {
        Debug.Log("我被按下");
    }
}
