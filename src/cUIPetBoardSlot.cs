/*
 * S_HeroPetData wraps a hero id, and IsEmpty treats zero or negative ids as empty. cUIPetBoardSlot
 * draws one pet board menu entry. Init looks up the child widgets and the star display. SetInfo
 * stores the id as the button's user data and then picks a layout. Id -1 and id 0 show a fixed
 * icon and text with a "new" mark. Ids 1 and 2 show the hero icon and details of that hero's first
 * pet. Each layout sets the visibility of the sprites it depends on, because the same slot object
 * can show a different entry later.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using GameFramework;


/// <summary>
/// 資料用
/// </summary>
public class S_HeroPetData : I_GameData
{
    public int HeroID;

    public S_HeroPetData(int HeroID)
    {
        this.HeroID = HeroID;
    }

    /// <summary>
    /// 是不是空的Item
    /// </summary>
    /// <returns></returns>
    public override bool IsEmpty()
    {
        // The board's own menu ids 0 and -1 therefore count as empty here.
        return (HeroID <= 0);
    }
}







/// <summary>
/// 道具中的物品
/// </summary>
public class cUIPetBoardSlot : cUISlotBase
{   
    /// <summary>
    /// Public so cUIPetBoardContainer can attach its click callback and click sound.
    /// </summary>
    public NGUIButton Button = null;
    private NGUILabel m_NameLab=null;
    private NGUILabel m_DescLab = null;
    private NGUISprite m_HeroIconSprite=null;
    private NGUISprite m_PetIconSprite=null;
    private NGUISprite m_PetQualitySprite = null;
    private NGUISprite m_SkillIconSprite=null;
    private NGUISprite m_AllPetIconSprite = null;
    private NGUISprite m_NewIconSprite = null;
    
    /// <summary>
    /// Created with the slot; Init binds it to the "PetStar" child and Release releases it before
    /// the base release.
    /// </summary>
    cUIPetEvolutionStar m_PetEvolutionStar = new cUIPetEvolutionStar();
    public cUIPetBoardSlot()
    {
        
    }

    public override void Init(GameObject GameObjectParent, int SlotPos)
    {
        m_RootGameObj = GameObjectParent;
        SetSlotPos(SlotPos);
        Button = NGUICustomTools.GetChild<NGUIButton>(GameObjectParent);
        m_DescLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "DescLab");
        // Adds a shadow effect to the description label.
        m_DescLab.SetEffectStyle(UILabel.Effect.Shadow, 0.5f, 0.5f);

        m_NameLab = NGUICustomTools.GetChild<NGUILabel>(GameObjectParent, "NameLab");
        
        m_HeroIconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "HerolIconSprite");
        m_PetIconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "PetIconSprite");
        m_PetQualitySprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "PetQualitySprite");
        m_SkillIconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "SkillIconSprite");
        m_AllPetIconSprite = NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "AllPetIconSprite");
        // Both sprites start hidden; only the pet book and pet board layouts turn them on.
        m_AllPetIconSprite.SetVisible(false);
        m_NewIconSprite= NGUICustomTools.GetChild<NGUISprite>(GameObjectParent, "NewIconSprite");
        m_NewIconSprite.SetVisible(false);
        m_PetEvolutionStar.Init(GameObjectParent, "PetStar", UIStarType.No2);
        
    }
    public override void Release()
    {
        m_PetEvolutionStar.Release();
        base.Release();
    }

    /// <summary>
    /// Left empty; the slot's content is set through SetInfo instead.
    /// </summary>
    public override void SetGameData(I_GameData pGameData)
    { 
	}

    /// <summary>
    /// 根據HeroID顯示對應的：主角名稱，寵物資訊，技能
    /// </summary>
    /// <param name="HeroID"></param>
    public void SetInfo(int HeroID)
    {
        // Set before branching, so even an id with no layout still reaches the container's click
        // handler, which then logs its own warning.
        Button.SetUserData(HeroID);

        switch (HeroID)
        {
            case -1: //寵物圖鑑
                ShowBoardInfo_PetBook();
                break;
            case 0: //寵物顯示
                ShowBoardInfo_PetView();
                break;
            case 1:      //扉雅
            case 2:    //可赫
                ShowBoardInfo_HeroInfo(HeroID);
                break;
            default:
                Debug.LogWarning("cUIPetBoardSlot.沒有針對[" + HeroID + "]設定顯示方式");
                break;

        }
    }

    #region ShowBoardInfo
    private void ShowBoardInfo_PetBook()
    {
        m_NameLab.Text = GameDataDB.StrID(920);
        m_DescLab.Text = GameDataDB.StrID(921);
        m_HeroIconSprite.SetVisible(false);
        m_SkillIconSprite.SetVisible(false);
        m_PetIconSprite .SetVisible(false);
        m_PetQualitySprite.SetVisible(false);
        SetAllPetIconSprite("BoardBase_Icon45");
        m_PetEvolutionStar.Reset();
        // The "new" mark shows only when RoleSys reports a pet book reward that can be collected.
        m_NewIconSprite.SetVisible(Project1App.RoleSys().CheckPetBookAllGroupIDCanGetReward());
        
    }

    private void ShowBoardInfo_PetView()
    {
        m_NameLab.Text = GameDataDB.StrID(417);
        m_DescLab.Text = GameDataDB.StrID(430);

        m_HeroIconSprite.SetVisible(false);
        m_SkillIconSprite.SetVisible(false);
        m_PetIconSprite.SetVisible(false);
        m_PetQualitySprite.SetVisible(false);
        SetAllPetIconSprite("BoardBase_Icon38");
        m_PetEvolutionStar.Reset();
        // The "new" mark shows only when RoleSys reports a new pet.
        m_NewIconSprite.SetVisible(Project1App.RoleSys().CheckNewPet());
       
    }

    /// <summary>
    /// Shows the shared large icon and sets it to the given sprite name.
    /// </summary>
    private void SetAllPetIconSprite(string SpriteName)
    {
        m_AllPetIconSprite.SetVisible(true);
        m_AllPetIconSprite.SetSpriteName(SpriteName);
    }

    /// <summary>
    /// Only the first pet from GetHeroPetData is shown. This branch hides m_AllPetIconSprite
    /// and the new-mark and shows the hero and pet icons, so a reused menu slot is cleared.
    /// </summary>
    private void ShowBoardInfo_HeroInfo(int HeroID)
    {
        m_NameLab.Text = S_Hero_Tmp.GetHeroName(HeroID);
        m_AllPetIconSprite.SetVisible(false);
        m_NewIconSprite.SetVisible(false);
        m_HeroIconSprite.SetVisible(true);
        m_PetIconSprite.SetVisible(true);
        // The sprite name is built from the id; HeroID 2 gives "PetIcon_HeroIcon2".
        m_HeroIconSprite.SetSpriteName(string.Format("PetIcon_HeroIcon{0}", HeroID));
        
        List<S_PetData> PetDatas = new List<S_PetData>();

        Project1App.RoleSys().GetHeroPetData(HeroID, PetDatas);

        // With no pet, the pet icon becomes a placeholder, the quality and skill icons are hidden,
        // the description is cleared and the stars are reset.
        if (PetDatas.Count == 0)
        {
            m_PetIconSprite.SetSpriteName("PetIcon_Empty");
            m_PetQualitySprite.SetVisible(false);
            m_SkillIconSprite.SetVisible(false);
            m_DescLab.Text=string.Empty;

            m_PetEvolutionStar.Reset();
        }
        else
        {
            m_SkillIconSprite.SetVisible(true);
            S_PetData pPetData = PetDatas[0];

            S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
            if (pPetTmp == null)
            {
                Debug.LogWarning("cUIPetBoardSlot.SetInfo:無法取得寵物PetID[" + pPetData.iPetID + "]的樣版 ");
                // Logs the pet id and returns before the icon, quality, stars or description are
                // updated.
                return;
            }

            m_PetIconSprite.SetSpriteName(pPetTmp.Icon);

            m_PetQualitySprite.SetVisible(true);
            UITools.ShowQuality(m_PetQualitySprite, pPetTmp.emQuality, UINumberType.No3);
            m_PetEvolutionStar.ShowPetInfo(pPetData);

            // A null skill template hides the skill icon that was just made visible.
            S_WeaponSkill_Tmp pSkillTmp = pPetData.GetWeaponSkill(true);

            if (pSkillTmp != null)
            {
                m_SkillIconSprite.SetSpriteName(pSkillTmp.Icon);
            }
            else
            {
                m_SkillIconSprite.SetVisible(false);
            }

            // The description starts with the pet's colored name. Two more lines follow, each a
            // label string, a full-width colon and a value: iExpLv, then iStoneLv.
            StringBuilder pSB = new StringBuilder(pPetTmp.GetName_WithColor());
            pSB.Append("\n" + GameDataDB.StrID(419) + "：" + pPetData.iExpLv.ToString());
            pSB.Append("\n" + GameDataDB.StrID(420) + "：" + pPetData.iStoneLv.ToString());
            m_DescLab.Text = pSB.ToString();
        }
    }
    #endregion
}
