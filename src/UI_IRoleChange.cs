/*
 * Builds a role-selection screen from the RoleChangeGUI prefab. Initialize finds one check box per
 * hero record (HeroBtn1, HeroBtn2, …), tags each with its 1-based hero ID, and routes hero clicks,
 * both arrow buttons and panel rotation drags to virtual handlers whose base versions only log a
 * warning. The per-hero new-item icons are stored in check-box order, so a list index equals hero
 * ID minus one. The last fighting hero sits in a static field shared by every instance and is
 * persisted through PlayerPrefs; SetFightHeroID loads it lazily and passes it on only when it
 * differs from the current hero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

//角色選擇介面之實作
public class UI_IRoleChange : NGUIChild{
	const string GUI_PREFAB_PATH = "RoleChangeGUI";

    protected NGUIButton m_ArrowLeftBtn;
	protected NGUIButton m_ArrowRightBtn;
    protected List<NGUICheckBox> m_HeroCheckBoxs = new List<NGUICheckBox>();
    protected List<NGUISprite> m_HeroNewItemSprite = new List<NGUISprite>();
    //左右選擇切換放置的區域
    protected cUIChangeRolePanel m_ChangeRolePanel = new cUIChangeRolePanel();

    protected List<int> m_LimitChooseHeroID = new List<int>();


    /// <summary>
    /// -1 means not yet read from PlayerPrefs; because it is static, the value outlives ReleaseUI
    /// and any single instance.
    /// </summary>
    protected static int m_LastFightHeroID = -1;


    public UI_IRoleChange() : base(GUI_PREFAB_PATH){
    }



    public override void Initialize(){
		// Repeated calls return here, so the lists below are filled once per initialization.
		if(this.IsInitialize()) {
			return;
		}

		base.Initialize();

        this.m_ChangeRolePanel.Init(this.m_BaseGUI, "ChangeRoleDragPlane");
        this.m_ChangeRolePanel.SetRotateRoleCB(new RotateRoleCB(this.RotateRoleCB));  


        int ItemCount = GameDataDB.HeroDB.GetDataSize();

        // Clear
        m_HeroCheckBoxs.Clear();


        // Loop index i maps to hero ID i+1, e.g. i=0 binds HeroBtn1 with user data 1 and puts its
        // icon at index 0.
        for (int i = 0; i < ItemCount; ++i){

            int ID=i+1;

            string HeroBtnName = string.Format("HeroBtn{0}", ID);

            NGUICheckBox Btn = NGUICustomTools.GetChild<NGUICheckBox>(m_BaseGUI, HeroBtnName);

            Btn.SetUserData(ID);

            m_HeroCheckBoxs.Add(Btn);

            NGUICustomTools.SetButton(m_BaseGUI, HeroBtnName, new NGUIEventCallBack(this.OnSelectRoleBtn_Click), ID, 0, "sound001");

            NGUISprite Sp = NGUICustomTools.GetChild<NGUISprite>(Btn.GetGameObject(), "NewItemIcon");

            Sp.SetVisible(false);

            m_HeroNewItemSprite.Add(Sp);

        }

        m_ArrowLeftBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "ArrowLeftBtn");
        m_ArrowRightBtn = NGUICustomTools.GetChild<NGUIButton>(m_BaseGUI, "ArrowRightBtn");

        NGUICustomTools.SetButton(m_BaseGUI, "ArrowLeftBtn", new NGUIEventCallBack(this.OnChangeHeroBtn_Click), null, 0, "sound002");
        NGUICustomTools.SetButton(m_BaseGUI, "ArrowRightBtn", new NGUIEventCallBack(this.OnChangeHeroBtn_Click), null, 0, "sound002");
        
    }
	
    public override void ReleaseUI(){
        this.m_HeroCheckBoxs.Clear();
        this.m_HeroNewItemSprite.Clear();
        base.ReleaseUI();
    }	

    public override void Hide(){
        base.Hide();
    }
    //回傳是否已經處理完畢? 不需要繼續往下傳遞
    public override bool OnDeviceReturnBtnPress(){
        return false;
    }


    public void SetAllHeroNewItemSpriteVisible(bool value){

        int ItemCount = GameDataDB.HeroDB.GetDataSize();

        for (int i = 0; i < ItemCount; ++i) {
            this.m_HeroNewItemSprite[i].SetVisible(value);
        }

    }


    public void SetHeroNewItemSpriteShow(int HeroID){

        // Hero 3 uses index 2; an ID of 0 or less is clamped to index 0.
        int Index = HeroID-1;

        Index = Mathf.Max(Index,0);

        this.m_HeroNewItemSprite[Index].SetVisible(true);
    }


    public void SetLastFightHeroID(int HeroID){

        UI_IRoleChange.m_LastFightHeroID=HeroID;

        this.SaveSetting();
    }



    //加入之前先設定上一個角色為出戰角色
    public void SetFightHeroID(){

        // Reads PlayerPrefs only on first use; with no saved value LoadSetting yields hero 1.
        if(UI_IRoleChange.m_LastFightHeroID==-1){
            this.LoadSetting();
        }

        //不用設定 已經是一樣的對戰角色了
        if(UI_IRoleChange.m_LastFightHeroID==Project1App.RoleSys().GetNowHeroID()){
            return;
        }
        
        JsonSlot_RoleSync.ClientSetSelectedHeroID(UI_IRoleChange.m_LastFightHeroID);
    }



    private void SaveSetting(){

        PlayerPrefs.SetInt("UIRoleChange_LastFightHeroID", UI_IRoleChange.m_LastFightHeroID);

    }

    private void LoadSetting(){

        UI_IRoleChange.m_LastFightHeroID = PlayerPrefs.GetInt("UIRoleChange_LastFightHeroID", 1);

    }

	/// <summary>
	/// The hero buttons, arrows and drag panel wired in Initialize reach these handlers; the base
	/// versions only log.
	/// </summary>
	public virtual void OnSelectRoleBtn_Click(NGUIElement Element, object UserData) {
		Debug.LogWarning("沒有實作");
	}	

	public virtual void ChangeRoleCB(float DiffValue) { 
		Debug.LogWarning("沒有實作");
	}
	public virtual void RotateRoleCB(float DiffValue) { 
		Debug.LogWarning("沒有實作");
	}

	public virtual void OnChangeHeroBtn_Click(NGUIElement Element, object UserData) { 
		Debug.LogWarning("沒有實作");
	}	
}
