/*
 * Drives a UI slot with an experience bar, its text label and a level number drawn with sprites.
 * InitExpLvSlot must run first to bind the root object and find the child widgets. After that,
 * either show method fills the bar, label and number from the current hero or from that hero's
 * first pet. It does nothing when that data is missing.
 */
using UnityEngine;
using System.Collections.Generic;


public class cUIExpLvSlot
{
    GameObject m_Root;

    NGUIProgressBar m_ExpProgressBar;
    NGUILabel m_ExpDescLab;

    List<NGUISprite> m_NumberSprites = new List<NGUISprite>();

    public cUIExpLvSlot()
    {

    }

    public void SetVisible(bool bValue)
    {
        m_Root.SetActive(bValue);
    }

    public void InitExpLvSlot(GameObject GameObjectParent)
    {
        m_Root = GameObjectParent;

        m_ExpProgressBar = GameFramework.NGUICustomTools.GetChild<NGUIProgressBar>(GameObjectParent);
        m_ExpDescLab = GameFramework.NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "ExpDescLab");

        // Fills m_NumberSprites, which both show methods later pass to UITools.ShowNumberSprite to
        // draw the level.
        UITools.InitNumberSprite(GameObjectParent, "LvNumber", "Sprite", m_NumberSprites, 3);
    }

    public void ShowHeroDataOnExpLvSlot()
    {

        S_HeroData herodata = Project1App.RoleSys().GetNowHeroData();

        if (herodata == null)
        {
            return;
        }

        UI_IRoleInfo.ShowRoleExpOnProgressBar(herodata, m_ExpProgressBar, m_ExpDescLab);

        UITools.ShowNumberSprite(herodata.iLevel, m_NumberSprites, UINumberType.No1, UINumberSide.Left);
    }

    public void ShowPetDataOnExpLvSlot()
    {

        S_HeroData herodata = Project1App.RoleSys().GetNowHeroData();
        if (herodata == null)
        {
            return;
        }

        // GetHeroPetData fills this list for the current hero; only its first pet is shown.
        List<S_PetData> petdatas = new List<S_PetData>();

        Project1App.RoleSys().GetHeroPetData(herodata.iHeroID, petdatas);
        if (petdatas.Count == 0)
        {
            return;
        }

        S_PetData petdata = petdatas[0]; ;

        cUIDataViewSlot_PetPart.ShowSkillLv(petdata, m_ExpProgressBar, m_ExpDescLab);

        UITools.ShowNumberSprite(petdata.iExpLv, m_NumberSprites, UINumberType.No1, UINumberSide.Left);
    }
}
