/*
 * Builds and drives the equipment-slot buttons of the role screen. Initialize wires eleven buttons
 * to cUIEquipSelectSlot objects keyed by ENUM_EquipSelect, and every later call reads or updates
 * those slots. CheckNewItem clears all slots, then walks the body items from the role system to
 * put at most one icon in each slot and raise new-item marks. It also records which heroes have
 * new gear so the hero-switch panel can mark them. A slot click forwards its select type and the
 * current hero to the item package UI, delayed by a short coroutine when that UI is not
 * initialized yet. The avatar checkbox writes a static flag that GetShowAvatar reads without an
 * instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

//--------------------------------------------------------------------------------
//--------------------------------------------------------------------------------
public class UIRoleItemSelect
{
	//要顯示的按鈕名稱
	public struct EquipSelectBtnSetting
	{
		/// <summary>
		/// Pairs a slot type with the child name of its button under EquipSelectBtns;
		/// Init_EquipSelect builds one for each of the eleven slots.
		/// </summary>
		public ENUM_EquipSelect emEquipSel;
		public string			 EquipBtnName;

		public EquipSelectBtnSetting(ENUM_EquipSelect emValue,string BtnName)
		{
			this.emEquipSel = emValue;
			this.EquipBtnName = BtnName;
		}
	}

	GameObject			m_BaseGUI = null;
	/// <summary>
	/// Slot type of the last clicked button; ForCB_EquipSelectBtn_Click sets it just before handing
	/// it to the item package, and SetSelectType can overwrite it from outside.
	/// </summary>
	ENUM_EquipSelect	m_NowSelectType = ENUM_EquipSelect.Head;

	NGUICheckBox		m_pShowAvatarCheckBox = null;
	/// <summary>
	/// Static, so the checkbox choice survives Release and re-creation of this object and can be
	/// read through GetShowAvatar with no instance; it starts true.
	/// </summary>
	static bool			m_bShowAvatar = true;
	//取得裝備位置
	Dictionary<ENUM_EquipSelect,cUIEquipSelectSlot>	m_EquipSelectSlot = new Dictionary<ENUM_EquipSelect, cUIEquipSelectSlot>();

	//Top
	NGUILabel			m_TitleName2Lab = null;
	//VIP 
	NGUILabel			m_TitleName3Lab = null;

	//===============================================================
	public void Initialize(GameObject BaseGUI)
	{
		// m_BaseGUI must be set before Init_EquipSelect, because every child lookup starts from
		// it.
		m_BaseGUI = BaseGUI;

		Init_EquipSelect();
	}
	//===============================================================
	public void	Release()
	{
		// Only empties the slot map, so CheckNewItem returns at once until Initialize runs again.
		m_EquipSelectSlot.Clear();
	}
	//===============================================================
	void Init_EquipSelect()
	{
		// List order matters: the HeroNewItem template is picked up only when Weapon is reached,
		// so only Weapon and the entries after it get a hero-mark clone. Item is first and never
		// gets one.
		List<EquipSelectBtnSetting> EquipSelectBtns = new List<EquipSelectBtnSetting>();
		EquipSelectBtns.Add(new EquipSelectBtnSetting(ENUM_EquipSelect.Item	 ,"EquipBtn00"));
		EquipSelectBtns.Add(new EquipSelectBtnSetting(ENUM_EquipSelect.Weapon,"EquipBtn01"));
		EquipSelectBtns.Add(new EquipSelectBtnSetting(ENUM_EquipSelect.Head	 ,"EquipBtn02"));
		EquipSelectBtns.Add(new EquipSelectBtnSetting(ENUM_EquipSelect.Clothes,"EquipBtn03"));
		EquipSelectBtns.Add(new EquipSelectBtnSetting(ENUM_EquipSelect.Gloves	,"EquipBtn04"));
		EquipSelectBtns.Add(new EquipSelectBtnSetting(ENUM_EquipSelect.Pants,"EquipBtn05"));
		EquipSelectBtns.Add(new EquipSelectBtnSetting(ENUM_EquipSelect.Shoes,"EquipBtn06"));
		EquipSelectBtns.Add(new EquipSelectBtnSetting(ENUM_EquipSelect.Belt	 ,"EquipBtn07"));
		EquipSelectBtns.Add(new EquipSelectBtnSetting(ENUM_EquipSelect.Necklace,"EquipBtn08"));
		EquipSelectBtns.Add(new EquipSelectBtnSetting(ENUM_EquipSelect.CosHead ,"EquipBtn09"));
		EquipSelectBtns.Add(new EquipSelectBtnSetting(ENUM_EquipSelect.CosClothes ,"EquipBtn10"));

		GameObject	EquipSelectBtns_GameObject = NGUICustomTools.GetGameObject(m_BaseGUI,"EquipSelectBtns");
		
		GameObject	HeroNewItem_GameObject = null;
		Vector3		HeroNewItem_Position = Vector3.zero;

		// Cleared first so that a second Initialize does not hit Dictionary.Add's duplicate-key
		// exception at the end of the loop.
		m_EquipSelectSlot.Clear();
		foreach (EquipSelectBtnSetting Setting in EquipSelectBtns)
		{
			NGUIButton pNGUIBtn = NGUICustomTools.GetChild<NGUIButton>(EquipSelectBtns_GameObject,Setting.EquipBtnName);
			
			cUIEquipSelectSlot pEquipSelSlot = new cUIEquipSelectSlot();
			pEquipSelSlot.Init(pNGUIBtn,Setting.emEquipSel);
			
			// The slot is stored as user data, so the click handler receives it back as UserData
			// and can read its select type.
			pNGUIBtn.OnClickCallBack += new NGUIEventCallBack(OnEquipSelectBtn_Click);
			pNGUIBtn.SetUserData(pEquipSelSlot);
			pNGUIBtn.SetClickSound("sound002");
			pNGUIBtn.OnSelected(false);

			if(Setting.emEquipSel == ENUM_EquipSelect.Weapon)
			{
				// The template is read once, its local position is saved, and it is detached from
				// the button container. Each later slot then gets its own clone at that position
				// through Init_NewItemHeroIcon.
				HeroNewItem_GameObject = NGUICustomTools.GetGameObject(EquipSelectBtns_GameObject,"HeroNewItem");
				HeroNewItem_Position = HeroNewItem_GameObject.transform.localPosition;
				HeroNewItem_GameObject.transform.parent = null;
			}

			//放置Hero頭像
			if(Setting.emEquipSel != ENUM_EquipSelect.Item && HeroNewItem_GameObject != null)
			{
				pEquipSelSlot.Init_NewItemHeroIcon(HeroNewItem_GameObject,HeroNewItem_Position);
			}

			m_EquipSelectSlot.Add(Setting.emEquipSel,pEquipSelSlot);
		}

		NGUICustomTools.SetLabel(m_BaseGUI,"TitleName1Lab",173);
		// The second and third title labels are kept in fields so that Update can hide and show
		// them.
		m_TitleName2Lab = NGUICustomTools.SetLabel(m_BaseGUI,"TitleName2Lab",175);
		m_TitleName3Lab = NGUICustomTools.SetLabel(m_BaseGUI,"TitleName3Lab",174);


		m_pShowAvatarCheckBox = NGUICustomTools.GetChild<NGUICheckBox>(m_BaseGUI,"ShowAvatarCheckbox");
		m_pShowAvatarCheckBox.OnStateChangeCallBack = new NGUIEventCallBack(OnStateChangeBtn_Click);
		// The checkbox starts from the static flag, so a re-created screen shows the last choice.
		m_pShowAvatarCheckBox.SetChecked(m_bShowAvatar);

		EquipSelectBtns.Clear();

		//押下時的裝備圖,用過後就刪除掉 
		if(HeroNewItem_GameObject != null)
		{
			// Only the clones remain after this; the detached template is destroyed once all slots
			// hold their copies.
			UnityEngine.Object.Destroy(HeroNewItem_GameObject);
		}
	}

	/// <summary>
	/// Hides every slot icon and every new-item mark, including both hero marks. The empty icon
	/// name also deselects each button.
	/// </summary>
	void ResetEquipSelectSlot()
	{
		foreach (var item in m_EquipSelectSlot.Values)
		{
			item.SetItemIcon(string.Empty);
			item.SetNewItemVisible(false);
		}
	}
	//=================================================================
	public void SetSelectType(ENUM_EquipSelect emSelectType)
	{
		m_NowSelectType = emSelectType;
	}
	//=================================================================
	//檢查並顯示需提醒的物品
	public void CheckNewItem()
	{
		// Before Initialize, or after Release, the map is empty and nothing is touched.
		if(m_EquipSelectSlot.Count == 0) return;

		// Resetting first leaves every button deselected. The loop below uses the selected state
		// as a "slot already filled" flag, so the first matching item in ItemList wins. Example:
		// with two weapons for the current hero, the first sets the icon and selects the button,
		// and the second sees OnSelected() true and is skipped.
		ResetEquipSelectSlot();

		int iNowHeroID = Project1App.RoleSys().GetNowHeroID();

		//整理更換HeroNewItem的內容
		Dictionary<int,bool> HeroNewItemMapping = new Dictionary<int,bool>();
		
		// One entry per hero template, all starting false; Dictionary.Add throws if two templates
		// share a GUID. HeroDB is read through a shared cursor, so ResetByOrder must come before
		// each full pass.
		int iSize = GameDataDB.HeroDB.GetDataSize();
		GameDataDB.HeroDB.ResetByOrder();
		for(int i = 0;i<iSize;i++)
		{
			S_Hero_Tmp pData = GameDataDB.HeroDB.GetDataByOrder();
			HeroNewItemMapping.Add(pData.GetGUID(),false);
		}

		//檢查每樣裝備的內容
		List<S_ItemData> ItemList = Project1App.RoleSys().GetItemBodyDatas();
		foreach (S_ItemData Item in ItemList)
		{
			if(Item.IsEmpty()) continue;

			S_Item_Tmp pItemTmp = Item.GetItemTmp();
			if(pItemTmp == null) continue;

			ENUM_EquipSelect emItemType = pItemTmp.GetEquipSelectType();
			if(m_EquipSelectSlot[emItemType].OnSelected() == false)
			{
				// Item-type slots show any item. Equipment slots show only pieces whose
				// iEquipHeroID equals the current hero.
				if(emItemType == ENUM_EquipSelect.Item)
				{
					//物品-顯示
					m_EquipSelectSlot[emItemType].SetItemIcon(Item.GetItemSpriteName_WithColor());
				}
				else
				{
					//顯示與 Hero名稱 一致的裝備
					if(iNowHeroID == Item.iEquipHeroID)
					{
						m_EquipSelectSlot[emItemType].SetItemIcon(Item.GetItemSpriteName_WithColor());
					}
				}
			}


			//New Item檢查
			if(Item.bNewItemp == false) continue;

			//物品-顯示
			if(Item.GetItemType() == ENUM_ItemType.Item)
			{
				// An item of item type raises its slot's mark with no hero check and skips the
				// hero bookkeeping below.
				m_EquipSelectSlot[emItemType].SetNewItemVisible(true);
				continue;
			}

			// A negative id gives no hero mark at all. Zero marks every hero in the mapping, and a
			// positive id marks only that hero if the mapping holds it.
			int iEquipHeroID = pItemTmp.GetSuitUpHeroID();
			if(iEquipHeroID<0) continue;

			//狀態顯示更改start------------------
			if(iEquipHeroID == 0)
			{
				//檢查全部Hero
				GameDataDB.HeroDB.ResetByOrder();
				// This nested pass moves the same HeroDB cursor, hence the second ResetByOrder;
				// iSize from the first pass bounds it.
				for(int i = 0;i<iSize;i++)
				{
					S_Hero_Tmp pData = GameDataDB.HeroDB.GetDataByOrder();
					if(HeroNewItemMapping.ContainsKey(pData.GetGUID()))
					{
						HeroNewItemMapping[pData.GetGUID()] = true;
					}
				}
			}
			else if(HeroNewItemMapping.ContainsKey(iEquipHeroID))
			{
				HeroNewItemMapping[iEquipHeroID] = true;
			}
			//狀態顯示更改end--------------------

			//顯示與 Hero名稱 一致的裝備
			if(iEquipHeroID != 0 && iEquipHeroID != iNowHeroID) continue;

			// The slot mark is raised only for gear usable by all heroes or by the current hero,
			// while gear for another hero still counts in the mapping. Example: with current hero
			// 1, a new item for hero 2 sets mapping[2] but leaves the slot mark off.
			m_EquipSelectSlot[emItemType].SetNewItemVisible(true);
		}

		// The hero panel is touched only when it is initialized. All its marks are hidden first,
		// then each hero whose mapping value became true is shown.
		if(UI_RoleChange.Instance.IsInitialize())
		{
			//切換Hero頭像的NewItem顯示
			UI_RoleChange.Instance.SetAllHeroNewItemSpriteVisible(false);//先隱藏
			foreach (KeyValuePair<int,bool> item in HeroNewItemMapping)
			{
				if(item.Value == false) continue;

				UI_RoleChange.Instance.SetHeroNewItemSpriteShow(item.Key);
			}
		}
	}
	//---------------------------------------------------------
	public static ENUM_EquipPosition GetEquipPosition_BySelectType(ENUM_EquipSelect emSelect)
	{
		// Maps each equipment select type to the equip position of the same name; Item and any
		// other value give ENUM_EquipPosition.Null.
		switch(emSelect)
		{
		case ENUM_EquipSelect.Head:
			return ENUM_EquipPosition.Head;
		case ENUM_EquipSelect.Clothes:
			return ENUM_EquipPosition.Clothes;
		case ENUM_EquipSelect.Gloves:
			return ENUM_EquipPosition.Gloves;
		case ENUM_EquipSelect.Pants:
			return ENUM_EquipPosition.Pants;
		case ENUM_EquipSelect.Shoes:
			return ENUM_EquipPosition.Shoes;
		case ENUM_EquipSelect.Necklace:
			return ENUM_EquipPosition.Necklace;
		case ENUM_EquipSelect.Belt:
			return ENUM_EquipPosition.Belt;
		case ENUM_EquipSelect.Weapon:
			return ENUM_EquipPosition.Weapon;
			
		case ENUM_EquipSelect.CosHead:
			return ENUM_EquipPosition.CosHead;
			
		case ENUM_EquipSelect.CosClothes:
			return ENUM_EquipPosition.CosClothes;
		default:
			break;
		}

		return ENUM_EquipPosition.Null;
	}
	//=================================================================
	public static bool GetShowAvatar()
	{
		return m_bShowAvatar;
	}
	//=================================================================
	public void Update()
	{
		// Hides both title labels while the role attribute panel is shown and restores them
		// otherwise. Checking the second label first means SetVisible runs only when the state
		// changes, not on every frame.
		if(UI_RoleInfo.Instance.IsShowRoleAttrUI())
		{
			if(m_TitleName2Lab.GetVisible() == true)
			{
				m_TitleName2Lab.SetVisible(false);
				m_TitleName3Lab.SetVisible(false);
			}
		}
		else
		{
			if(m_TitleName2Lab.GetVisible() == false)
			{
				m_TitleName2Lab.SetVisible(true);
				m_TitleName3Lab.SetVisible(true);
			}
		}

	}
	//=================================================================
	void OnEquipSelectBtn_Click(NGUIElement Element,object UserData)
	{
		// The slot set as user data is wrapped in a list because the common coroutine callback
		// takes a parameter list.
		List<object> ParmList = new List<object>(){UserData};
		
		// When the item package is not initialized, a wait UI is shown and the work is deferred
		// 0.01 seconds through a coroutine; otherwise it runs at once. Either way, the callback
		// hides the wait UI.
		if (UI_ItemPackage.Instance.IsInitialize() == false)
		{
			UI_WaitRespone.Instance.Show();
			Project1App.instance.StartCoroutineForCommon(new CallBackForCommonWithParms(ForCB_EquipSelectBtn_Click),ParmList,0.01f);
		}
		else
		{
			ForCB_EquipSelectBtn_Click(ParmList);
		}
	}
	//--------------------------
	void ForCB_EquipSelectBtn_Click(List<object> parms)
	{
		// parms[0] is the cUIEquipSelectSlot given to SetUserData in Init_EquipSelect.
		if(parms.Count == 0) return;
		
		cUIEquipSelectSlot pEquipSelSlot = (cUIEquipSelectSlot)parms[0];
		m_NowSelectType = pEquipSelSlot.GetEquipSelectType();
		
		// The fade type is set before SetShowItemBody, which receives the clicked select type and
		// the current hero id.
		UI_ItemPackage.Instance.SetFadeInType_NextPage();
		UI_ItemPackage.Instance.SetShowItemBody(m_NowSelectType,Project1App.RoleSys().GetNowHeroID());

		UI_WaitRespone.Instance.Hide();
	}
	//=================================================================
	void OnStateChangeBtn_Click(NGUIElement Element,object UserData)
	{
		// Copies the checkbox into the static flag, then refreshes the lobby avatar only if a
		// lobby hero sprite exists.
		m_bShowAvatar = m_pShowAvatarCheckBox.IsChecked();

		if(Project1App.instance.LobbySystem.GetLobbyHeroSprite() != null)
		{
			Project1App.instance.LobbySystem.RefreshLobbyHeroAvatar();
		}
	}
	//------------------------------------------------
}

/// <summary>
/// Wraps one slot button: its select type, the item icon, the new-item mark and two optional hero
/// marks cloned in by Init_NewItemHeroIcon. The button's selected state doubles as "an icon is
/// shown", which CheckNewItem relies on.
/// </summary>
public class cUIEquipSelectSlot
{
	ENUM_EquipSelect	m_emEquipSelect		= ENUM_EquipSelect.Head;
	NGUIButton			m_Btn				= null;
	//按鈕右上角的標示(有裝備未取下)
	NGUISprite			m_NewItemIcon		= null;

	//按鈕右上角的標示(指定英雄專屬武器)
	NGUISprite			m_NewItem_Hero1		= null;
	NGUISprite			m_NewItem_Hero2		= null;


	/// <summary>
	/// Item picture on the button; it is hidden whenever SetItemIcon gets an empty name.
	/// </summary>
	NGUISprite			m_Icon				= null;
	//-------------------------------------
	public void Init(NGUIButton Button,
	                 ENUM_EquipSelect EquipSelectValue)
	{
		// Init must run before the other members, since they use m_Btn, m_NewItemIcon or m_Icon.
		// The new-item mark starts hidden and the button deselected.
		m_emEquipSelect = EquipSelectValue;

		m_Btn		 = Button;
		m_NewItemIcon	 = NGUICustomTools.GetChild<NGUISprite>(Button.GetGameObject(),"NewItemIcon");
		m_NewItemIcon.SetVisible(false);

		m_Icon			 = NGUICustomTools.GetChild<NGUISprite>(Button.GetGameObject(),"ItemIcon");
		//預設為false
		SetOnSelected(false);
	}
	//----------------------------------
	public void	Init_NewItemHeroIcon(GameObject pGameObject,Vector3 Pos)
	{
		// Clones the template under the button at the given local position; the caller destroys
		// the template afterwards, so only this clone's sprites are kept. Slots that never get
		// this call keep both hero marks null, which the other methods check.
		GameObject pCloneGameObject = UnityEngine.Object.Instantiate(pGameObject) as GameObject;
		NGUICustomTools.AddGameObject(m_Btn.GetGameObject(),pCloneGameObject,Pos);

		m_NewItem_Hero1 = NGUICustomTools.GetChild<NGUISprite>(pCloneGameObject,"NewItemHero1");
		m_NewItem_Hero2	= NGUICustomTools.GetChild<NGUISprite>(pCloneGameObject,"NewItemHero2");

		m_NewItem_Hero1.SetVisible(false);
		m_NewItem_Hero2.SetVisible(false);
	}
	//----------------------------------
	public void SetItemIcon(string IconName)
	{
		// A null or empty name deselects the button and hides the icon. Any other name selects the
		// button and sets the sprite, so the selected state tracks whether an icon is shown.
		if(IconName == null || IconName.Length == 0)
		{
			SetOnSelected(false);
			m_Icon.SetVisible(false);
			return;
		}

		SetOnSelected(true);
		m_Icon.SetVisible(true);
		NGUIGenerator.SetItemIcon(m_Icon,IconName);
	}
	//-------------------------------------
	public void SetOnSelected(bool bValue)
	{
		m_Btn.OnSelected(bValue);
	}
	//-------------------------------------
	public bool OnSelected()
	{
		return m_Btn.OnSelected();
	}
	//-------------------------------------
	public void SetNewItemVisible(bool bValue)
	{
		m_NewItemIcon.SetVisible(bValue);
		
		// Showing the mark leaves the hero marks as they are; hiding it also hides both hero
		// marks.
		if(bValue == false)
		{
			if(m_NewItem_Hero1 != null)	m_NewItem_Hero1.SetVisible(false);
			if(m_NewItem_Hero2 != null)	m_NewItem_Hero2.SetVisible(false);
		}
		
	}
	//-------------------------------------
	public void SetHeroNewItemVisible(int HeroID)
	{
		// Only hero ids 1 and 2 have a mark; any other id logs a warning and changes nothing.
		switch(HeroID)
		{
		case 1:
			if(m_NewItem_Hero1 != null)	m_NewItem_Hero1.SetVisible(true);
			break;
			
		case 2:
			if(m_NewItem_Hero2 != null)	m_NewItem_Hero2.SetVisible(true);
			break;
			
		default:
			Debug.LogWarning("SetHeroNewItem:沒有針對HeroID[" + HeroID + "]設定顯示方式");
			break;
		}
	}
	//-------------------------------------
	public ENUM_EquipSelect GetEquipSelectType()
	{
		return m_emEquipSelect;
	}
}
