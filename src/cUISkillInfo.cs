/*
 * Manages the dungeon skill buttons: one weapon-combo slot and two item-skill slots with fixed
 * item-skill IDs. Init finds the button objects under the root, builds the slots and wires their
 * click handlers, which cast only if the main player sprite exists and is alive. Update passes
 * each frame's delta time to every slot's cooldown. CheckFunctionOpen shows or hides the weapon
 * slot and the item slots using separate unlock keys.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

//角色技能
public class cUISkillInfo
{
    #region MEMBER
    private GameObject  m_BaseGUI = null;

    //武器技能顯示的地方
    private cUIWeaponSkillSlot    m_WeaponSkillSlot = new cUIWeaponSkillSlot();
    private GameObject    m_WeaponSkillBackground2 = null;

    //道具技能顯示地方
    public static int ITEM_SKILL_ID_1 = 1030012; //S_ItemSkill_Tmp
    public static int ITEM_SKILL_ID_2 = 1030013; //S_ItemSkill_Tmp
    List<cUIItemSkillSlot>  m_ItemSkillSlots = new List<cUIItemSkillSlot>();
    #endregion
    
	#region INIT
    public cUISkillInfo()
	{
	}
	
	public void Init(GameObject RootGameObj)
	{
		//選地台Root
		m_BaseGUI = RootGameObj;

        GameObject WeaponSkillBtn = NGUICustomTools.GetGameObject(m_BaseGUI, "WeaponSkillBtn", true);
        if(WeaponSkillBtn != null)
        {
            // Looks for a child also called "WeaponSkillBtn" inside the weapon button; it stays
            // null if the outer button is missing.
            m_WeaponSkillBackground2 = NGUICustomTools.GetGameObject(WeaponSkillBtn, "WeaponSkillBtn", true);
        }

        InitWeaponSkillSlot();

		InitItemSkillSlot();
	}

    public void Release()
    {
        // Refreshes the slots and resets the weapon cooldown before the item slot list is emptied.
        Reset();
        m_ItemSkillSlots.Clear();
        m_BaseGUI = null;
    }

    public void Update()
    {
        foreach (cUIItemSkillSlot pUIItemSkillSlot in m_ItemSkillSlots)
        {
            pUIItemSkillSlot.UpdateCoolDown(Time.deltaTime);
        }

        m_WeaponSkillSlot.UpdateCoolDown(Time.deltaTime);
    }

    public void CheckFunctionOpen()
    {
        m_WeaponSkillSlot.SetActive(UI_FunctionBar.CheckGameFunctionOpen("DungeonWeaponSkill", true));

        // One unlock check covers both item slots, so they are always shown or hidden together.
        bool bActive = UI_FunctionBar.CheckGameFunctionOpen("DungeonItemSkill", true);

        foreach (cUIItemSkillSlot pUIItemSkillSlot in m_ItemSkillSlots)
        {
            pUIItemSkillSlot.SetActive(bActive);
        }
    }
    #endregion

    #region 處理道具技能
    private void InitItemSkillSlot()
    {
        GameObject SkillRootObject = NGUICustomTools.GetGameObject(m_BaseGUI, "DropItemSkill", true);
        int TmpID = 0;
        // Builds exactly two slots, named DropItemSkillBtn1 and DropItemSkillBtn2, given
        // ITEM_SKILL_ID_1 and ITEM_SKILL_ID_2 in that order.
        for (int i = 1; i <= 2; ++i)
        {
            string ObjectName = string.Format("DropItemSkillBtn{0}", i);
            GameObject SkillObject = NGUICustomTools.GetGameObject(SkillRootObject, ObjectName, true);

            if(i == 1)
            {
                TmpID = ITEM_SKILL_ID_1;
            }else{
                TmpID = ITEM_SKILL_ID_2;
            }
        
            cUIItemSkillSlot pUIItemSkillSlot = new cUIItemSkillSlot();
            pUIItemSkillSlot.InitItemSkillSlot(SkillObject, pUIItemSkillSlot, TmpID);
            // Both item buttons share one handler, which tells them apart by the user data it
            // receives.
            pUIItemSkillSlot.Button.OnClickCallBack = OnItemSkillBtn_Click;
            pUIItemSkillSlot.Button.SetClickSound("sound002");

            m_ItemSkillSlots.Add(pUIItemSkillSlot);
        }
    }

    /// <summary>
    /// 按下技能按鈕_施放此技能
    /// </summary>
    private void OnItemSkillBtn_Click(NGUIElement Element, object UserData)
    {
        PlayerSprite pSprite = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
        if (pSprite == null) return;

        if (pSprite.IsDead()) return;

        // UserData is cast straight to the slot type, so each button must carry its own slot as
        // user data.
        cUIItemSkillSlot pUIItemSkillSlot = (cUIItemSkillSlot)UserData;
        pUIItemSkillSlot.CastItemSkill();
    }

    public void Reset()
    {
        RefreshSkillItemSlot();
        // Item slots are refreshed, while the weapon slot only has its cooldown reset.
        m_WeaponSkillSlot.ResetCoolDown();
    }

    public void RefreshSkillItemSlot()
    {
        foreach (cUIItemSkillSlot pUIItemSkillSlot in m_ItemSkillSlots)
        {
            pUIItemSkillSlot.RefreshSlot();
        }
    }
    #endregion

    #region 技能用的Icon底圖 Item
    public GameObject GetWeaponSkillBackground2()
    {
        return m_WeaponSkillBackground2;
    }

    #endregion

    #region 武器Combo技能
    private void InitWeaponSkillSlot()
    {
        GameObject ObjectName = NGUICustomTools.GetGameObject(m_BaseGUI, "WeaponSkillBtn", true);
        m_WeaponSkillSlot.InitSkillSlot(ObjectName);
        m_WeaponSkillSlot.Button.OnClickCallBack = OnWeaponSkillBtn_Click;
        m_WeaponSkillSlot.Button.SetClickSound("sound002");
    }

    public void SetWeaponSkillTmp(S_WeaponSkill_Tmp pTmp)
    {
        // Passes the combo skill template straight to the weapon slot, which owns what the button
        // shows.
        m_WeaponSkillSlot.SetComboSkillTmpToSlot(pTmp);
    }

    /// <summary>
    /// 按下技能按鈕_施放此技能
    /// </summary>
    private void OnWeaponSkillBtn_Click(NGUIElement Element, object UserData)
    {
        PlayerSprite pSprite = Project1App.RoleSys().GetMainPlayerGameObjectSprite();
        if (pSprite == null) return;

        if (pSprite.IsDead()) return;

        // Casting goes to the slot, so any cooldown checks happen there.
        m_WeaponSkillSlot.CastSkill();
    }
    #endregion
}
