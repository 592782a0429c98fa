/*
 * Binds an NGUI panel's pet labels and sprites by child name, then fills them from a pet's data
 * and plays a UI particle effect on attribute labels whose shown value changed. Init must run
 * first: it calls the virtual CreatePetAttrElem to get label names for each attribute, looks those
 * labels up and stores them in m_PetAttrs keyed by attribute name. ShowPetInfo then writes the
 * name, skill name, icons, rank and the Attack, Focus and Explosive attributes. Each attribute
 * label remembers the value it last showed, so the next refresh can decide whether to play the
 * effect, and m_bFirstShow suppresses effects for one attribute pass.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

/// <summary>
/// 寵物屬性
/// </summary>
public class cUIPetAttrInfo
{
    /// <summary>
    /// Labels for one attribute, plus the truncated integer each label last showed; the stored
    /// values are compared on the next refresh to decide whether that label's effect plays.
    /// </summary>
    public class PetAttrElem
    {
        //攻擊範圍, 還有焦距最小值, 爆發最小值
        public NGUILabel RangeValue;
        /// <summary>
        /// Holds only the truncated minimum of the range, so a refresh where only the maximum
        /// changes still counts as unchanged.
        /// </summary>
        public float RangeValueMin;

        //新屬性(原始[] + 強化[])
        public NGUILabel PlusValue;
        public float NowPlusValue;

        //屬性值(最後屬性)
        public NGUILabel FinialValue;
        public float NowFinialValue;
    }

    /// <summary>
    /// Child object names used to find one attribute's labels; Name is also the m_PetAttrs key and
    /// must be Attack, Focus or Explosive for ShowPetAttr_ByAttrEnum to find it.
    /// </summary>
    public class PetAttrElemInit
    { 
        public string Name;
        public int StrID;

        public string AttrName;     //原始數值
        public string RangeName;    //範圍值
        public string PlusName;     //增加值
        public string FinialName;   //最後數值

        /// <summary>
        /// Leaves RangeName and PlusName null, so InitPetAttrElem looks up no range or plus label
        /// and those are skipped when showing.
        /// </summary>
        public PetAttrElemInit(string Name, int StrID, string Attr, string Finial)
        { 
            this.Name = Name;  
            this.StrID = StrID;

            this.AttrName = Attr;  
            this.FinialName = Finial;
        }

        public PetAttrElemInit(string Name, int StrID, string Attr, string Range, string Plus, string Finial)
        {
            this.Name = Name;
            this.StrID = StrID;

            this.AttrName = Attr;
            this.RangeName = Range;
            this.PlusName = Plus;
            this.FinialName = Finial;
        }
    }

    protected GameObject m_RootUIObj;

    //寵物名稱
    protected NGUILabel m_PetName;

    //寵物會的技能名
    protected NGUILabel m_PetSkillName;  

    #region 寵物Icon

    //寵物圖片
    protected NGUISprite m_PetIconSprite;
    protected NGUISprite m_PetQualitySprite;

    //技能圖示
    protected NGUISprite m_SkillIconSprite;
    /// <summary>
    /// Read by ShowPetIcon on every show, so a change takes effect on the next ShowPetInfo.
    /// </summary>
    protected bool m_bShowPetQualitySprite = true;

    #endregion

    #region 寵物屬性

    //屬性
    protected Dictionary<string, PetAttrElem> m_PetAttrs = new Dictionary<string, PetAttrElem>();
    #endregion

    //Rank(星星)
    protected GameObject m_RankRootObj;
    /// <summary>
    /// Filled by UITools.InitNumberSprite in InitRank and drawn from the pet's iStoneLv by
    /// ShowPetRank.
    /// </summary>
    protected List<NGUISprite> m_RankLvSprites = new List<NGUISprite>();

    //經驗
    protected NGUIProgressBar m_ExpPrgBar;
    protected NGUILabel m_ExpDescLab;

    //UI是否第一次打開
    protected bool m_bFirstShow = false;

    public cUIPetAttrInfo()
    { 
        
    }

    //初始化
    public void Init(GameObject BaseUI)
    {
        //紀錄Base
        m_RootUIObj = BaseUI;

        //初始化寵物屬性
        InitPetAttrElem(BaseUI);

        //初始化寵物名稱
        InitPetName(BaseUI);

        //初始化寵物技能
        InitPetSkillName(BaseUI);

        //初始化星級
        InitRank(BaseUI);

        //初始化圖片
        InitIcon(BaseUI);
    }

    /// <summary>
    /// Empties the attribute map and the rank sprite list; until Init runs again, the dictionary
    /// lookup in ShowPetAttr_ByAttrEnum throws.
    /// </summary>
    public void Release()
    {
        m_PetAttrs.Clear();
        m_RankLvSprites.Clear();
    }

    public UnityEngine.GameObject GetRootGameObject()
    {
        return m_RootUIObj;
    }

    #region NGUI初始化
    /// <summary>
    /// The list only lives for this call; the labels it names are kept in m_PetAttrs.
    /// </summary>
    protected void InitPetAttrElem(GameObject BaseUI)
    {
        List<PetAttrElemInit> PetAttrs = new List<PetAttrElemInit>();
        CreatePetAttrElem(PetAttrs); 

        InitPetAttrElem(BaseUI, PetAttrs);

        PetAttrs.Clear();
    }

    /// <summary>
    /// 創建要顯示屬性元素
    /// </summary>
    /// <param name="PetAttrInit"></param>
    protected virtual void CreatePetAttrElem(List<PetAttrElemInit> PetAttrInit)
    {
        // Each entry pairs an m_PetAttrs key with a string ID for the attribute's title label and
        // the child names of its title label and final value label.
        PetAttrInit.Add(new PetAttrElemInit("Attack", 403, "AttackLab", "AttackValueLab"));
        PetAttrInit.Add(new PetAttrElemInit("Focus", 404, "FocusLab", "FocusValueLab"));
        PetAttrInit.Add(new PetAttrElemInit("Explosive", 405, "ExplosiveLab", "ExplosiveValueLab"));
    }

    /// <summary>
    /// 初始化寵物屬性元素
    /// </summary>
    /// <param name="BaseGUI"></param>
    /// <param name="PetAttrInits"></param>
    protected void InitPetAttrElem(GameObject BaseGUI, List<PetAttrElemInit> PetAttrInits)
    {
        // Clearing first lets Init run again without Dictionary.Add throwing on a duplicate key.
        m_PetAttrs.Clear();

        foreach (var pInit in PetAttrInits)
        {
            //Get
            PetAttrElem elem = new PetAttrElem();

            InitPetAttrElem(BaseGUI, pInit, elem);

            //Add
            m_PetAttrs.Add(pInit.Name, elem);
        } 
    }

    /// <summary>
    /// Sets the title label from the string ID and stores the found labels in the element; a range
    /// or plus label is looked up only when its name is non-empty, otherwise it stays null.
    /// </summary>
    protected void InitPetAttrElem(GameObject BaseGUI, PetAttrElemInit PetAttrInit, PetAttrElem PetAttrElem)
    {
        //Init AttrName
        NGUICustomTools.SetLabel(BaseGUI, PetAttrInit.AttrName, PetAttrInit.StrID);
         
        //Final
        PetAttrElem.FinialValue = NGUICustomTools.GetChild<NGUILabel>(BaseGUI, PetAttrInit.FinialName);

        //RangeValue
        if (PetAttrInit.RangeName != null && PetAttrInit.RangeName.Length > 0)
        {
            PetAttrElem.RangeValue = NGUICustomTools.GetChild<NGUILabel>(BaseGUI, PetAttrInit.RangeName);
        }

        //PlusValue
        if (PetAttrInit.PlusName != null && PetAttrInit.PlusName.Length > 0)
        {
            PetAttrElem.PlusValue = NGUICustomTools.GetChild<NGUILabel>(BaseGUI, PetAttrInit.PlusName);
        }
    }

    protected void InitPetName(GameObject BaseUI)
    {
        m_PetName = NGUICustomTools.GetChild<NGUILabel>(BaseUI, "PetNameLab");
    }
     
    protected void InitPetSkillName(GameObject BaseUI)
    {
        m_PetSkillName = NGUICustomTools.GetChild<NGUILabel>(BaseUI, "PetSkillNameLab");
    }

    protected void InitRank(GameObject BaseUI)
    {
        m_RankRootObj = NGUICustomTools.GetGameObject(BaseUI, "RankPlane", true);
        // Fills m_RankLvSprites with the rank number sprites that ShowPetRank later draws into.
        UITools.InitNumberSprite(
                BaseUI,
                "Number",
                "Sprite",
                m_RankLvSprites,
                3
            );


        m_ExpPrgBar = NGUICustomTools.GetChild<NGUIProgressBar>(BaseUI, "ProgressBar");
        m_ExpDescLab = NGUICustomTools.GetChild<NGUILabel>(BaseUI, "ExpDescLab");
    }

    public void SetRankVisible(bool value)
    {
        // Needs Init to have found RankPlane first.
        m_RankRootObj.SetActive(value); 
    }

    protected void InitIcon(GameObject BaseUI)
    {
        m_PetIconSprite = NGUICustomTools.GetChild<NGUISprite>(BaseUI, "PetIconSprite");
        m_PetQualitySprite = NGUICustomTools.GetChild<NGUISprite>(BaseUI, "PetQualitySprite");
        m_SkillIconSprite = NGUICustomTools.GetChild<NGUISprite>(BaseUI, "SkillIconSprite");
    }

    public void SetIsShowPetQualitySprite(bool value)
    {
        m_bShowPetQualitySprite = value;
    }

    #endregion

    /// <summary>
    /// Setting true before ShowPetInfo makes that pass update labels and stored values without
    /// effects; ShowPetAttr sets it back to false once all three attributes are shown.
    /// </summary>
    public void SetFirstShow(bool bValue)
    {
        m_bFirstShow = bValue;
    }

    #region NGUI顯示

    /// <summary>
    /// Returns quietly on a null pet and with a warning when the pet's template is missing;
    /// otherwise fills each section in order. It is virtual so a smaller panel can show only some
    /// sections.
    /// </summary>
    public virtual void ShowPetInfo(S_PetData pPetData)
    {
        if (pPetData == null)
            return;

        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();

        if (pPetTmp == null)
        {
            Debug.LogWarning("ShowPetInfo:取得的PetID[" + pPetData.iPetID + "]樣版是空的");
            return;
        }

        //顯示寵物名稱
        ShowPetName(pPetData, pPetTmp);

        //顯示寵物類型        
        ShowPetType(pPetData, pPetTmp); 

        //顯示寵物Icon 技能Icon 品質Icon
        ShowPetIcon(pPetData, pPetTmp);

        //顯示Rank和經驗條
        ShowPetRank(pPetData, pPetTmp);

        //顯示寵物屬性
        ShowPetAttr(pPetData);   
    }

    /// <summary>
    /// Builds a fresh S_RoleAttr and has C_RoleValueCal add the pet's bonuses into it, since the
    /// role's own attributes do not include them; its sFinial values become the final numbers
    /// shown.
    /// </summary>
    protected virtual void ShowPetAttr(S_PetData pPetData)
    {
        //取得前端顯示屬性
        S_RoleAttr pUIFinalAttr = new S_RoleAttr();
        pUIFinalAttr.ResetTable();

        //取得寵物加成值(角色Buff未將寵物相關數值加進玩家身上,需要自行計算)
        C_RoleValueCal.CalAttr_PetWeapon(pPetData, null, ref pUIFinalAttr, true);
        
        //重新整理Lv 要用刷新值 不然會是裡面正在使用的數值
        S_PetLevelUp_Tmp pPetLvUpTmp = pPetData.GetRefreshAttrLv_Tmp();

        // The refresh level template is only checked here; if it is missing, no attribute is shown
        // and m_bFirstShow is not reset.
        if (pPetLvUpTmp == null)
        {
            Debug.LogWarning("無法取得刷新等級樣版");
            return;
        }

        //顯示攻擊屬性
        ShowPetAttr_ByAttrEnum(pPetData, pUIFinalAttr, ENUM_RoleAttr.Attack);

        //顯示焦距屬性
        ShowPetAttr_ByAttrEnum(pPetData, pUIFinalAttr, ENUM_RoleAttr.Focus);

        //顯示爆發屬性
        ShowPetAttr_ByAttrEnum(pPetData, pUIFinalAttr, ENUM_RoleAttr.Explosive);

        //已經不是第一次顯示了
        SetFirstShow(false);
    }

    /// <summary>
    /// 顯示寵物某項屬性 (Lv.INT) (Lv.Float)
    /// </summary>
    /// <param name="pPetData"></param>
    /// <param name="NewAttr"></param>
    /// <param name="emRoleAttr"></param>
    protected void ShowPetAttr_ByAttrEnum(S_PetData pPetData, S_RoleAttr NewAttr, ENUM_RoleAttr emRoleAttr)
    {
        //顯示資訊
        PetAttrElem AttrElem = null;

        float NowValue = 0f;
        float LastValue = 0f;

        string AttrName = string.Empty;

        //取得要改變的值
        switch (emRoleAttr)
        {
            case ENUM_RoleAttr.Attack:

                AttrName = "Attack";

                // The indexer throws if CreatePetAttrElem did not add this name, so every subclass
                // must register all three attributes.
                AttrElem = m_PetAttrs[AttrName];

                NowValue = NewAttr.sFinial.fAttack;
                // The pet's stored last value, shown on the plus label; the int converts to float.
                LastValue = pPetData.iAttack_Last;
                break;

            case ENUM_RoleAttr.Focus:

                AttrName = "Focus";

                AttrElem = m_PetAttrs[AttrName];

                NowValue = NewAttr.sFinial.fFocus;
                LastValue = pPetData.iFocus_Last;
                break;

            case ENUM_RoleAttr.Explosive:

                AttrName = "Explosive";

                AttrElem = m_PetAttrs[AttrName];

                NowValue = NewAttr.sFinial.fExplosive;
                LastValue = pPetData.iExplosive_Last;
                break;

            default:
                Debug.LogWarning("ShowPetAttr_ByAttrEnum:未針對型別[" + emRoleAttr + "]設定取得方式");
                return;

        }


        //取得範圍值
        int iMax = 0;
        int iMin = 0; 

        // Fills iMax and iMin with the attribute's random value range for the range label.
        pPetData.GetRandValueMaxMin(emRoleAttr, ref iMax, ref iMin, false);


        //進行顯示--------------
        DoShowPetAttr(AttrElem, NowValue, LastValue, iMin, iMax, AttrName);
    }

    /// <summary>
    /// The final label gets the computed value, the plus label the pet's last value and the range
    /// label "(min~max)". Only the final and range labels skip the effect when their value is
    /// unchanged, so the plus label's effect plays on every non-first show unless the attribute is
    /// locked or maxed.
    /// </summary>
    protected void DoShowPetAttr(PetAttrElem AttrElemt, float BaseVal, float PlusVal, int MinVal, int MaxVal, string AttrName)
    {
        if (AttrElemt == null)
            return;  

        //原始值
        DoShowPetAttrAndPlayEffect(AttrElemt.FinialValue, BaseVal, 0f, ref AttrElemt.NowFinialValue, 0, AttrName, true);

        //增加值
        DoShowPetAttrAndPlayEffect(AttrElemt.PlusValue, PlusVal, 0f, ref AttrElemt.NowPlusValue, 0, AttrName, false);

        //範圍值
        DoShowPetAttrAndPlayEffect(AttrElemt.RangeValue, MinVal, MaxVal, ref AttrElemt.RangeValueMin, 1, AttrName, true);
    }

    /// <summary>
    /// ShowType 0 writes Val1 truncated to an int; any other value writes the range Val1~Val2. In
    /// both cases the truncated Val1 is what gets stored in SetTargetValue and compared on the next
    /// call.
    /// </summary>
    protected void DoShowPetAttrAndPlayEffect(NGUILabel pLabel, float Val1, float Val2, ref float SetTargetValue, int ShowType, string AttrName, bool bCheckShowEffect)
    {
        if (pLabel == null)
            return;

        int iVal = 0;

        //顯示
        switch (ShowType)
        { 
            //單一數值
            case 0:
                //顯示數值
                iVal = (int)Val1;
                pLabel.Text = iVal.ToString();
                break;


            //數值區間
            default:
            // Unknown show types fall through to the range format.
            case 1:

                iVal = (int)Val1;
                // Formats the float values directly; for example, min 10 and max 25 show as
                // (10~25).
                pLabel.Text = string.Format("({0}~{1})", Val1, Val2);
                break;
        }

        if (m_bFirstShow == false)
        {
            // Example: the final label last stored 10 and the new value is 12.7, so it shows 12;
            // 12 differs from 10, so the effect plays unless UI_PetAttrRefresh reports the
            // attribute locked or maxed. The value is stored even on a first show, so the next
            // refresh compares against 12.
            bool bPlayEffect = true;

            //檢查數值是否有增加
            if (bCheckShowEffect && SetTargetValue == iVal)
            {
                bPlayEffect = false;
            }

            //如果Lock 或 Max了 則數值不做改變
            if (UI_PetAttrRefresh.Instance.GetAttrIsLockOrMax(AttrName) == true)
            { 
                bPlayEffect = false;
            }

            //播出特效
            if (bPlayEffect)
            {
                // Spawns the UI particle effect with ID 3020 on the label's object.
                C_ParticleEffect.CreateParticleOnUI(3020, pLabel.GetGameObject(), null, null);
            }
        }

        //設定目前顯示的值
        SetTargetValue = iVal;  
    }

    /// <summary>
    /// 顯示寵物名稱
    /// </summary>
    /// <param name="pPetTmp"></param>
    protected void ShowPetName(S_PetData pPetData, S_Pet_Tmp pPetTmp)
    {
        m_PetName.Text = pPetTmp.GetName_WithColor();

        // GM users also see the pet's iPos in parentheses after the name.
        if (UI_GMTool.Instance.IsGM())
        {
            m_PetName.Text += string.Format("({0})", pPetData.iPos);
        }
    }

    /// <summary>
    /// 顯示寵物類型
    /// </summary>
    /// <param name="pPetTmp"></param>
    protected void ShowPetType(S_PetData pPetData, S_Pet_Tmp pPetTmp)
    {
        //顯示屬性
        S_WeaponSkill_Tmp pEquipSkilTmp = pPetData.GetWeaponSkill(true);  

        //沒有對應的技能則Return
        if (pEquipSkilTmp == null)
        {
            // A missing skill shows this fixed text instead of a skill name.
            m_PetSkillName.Text = "無法取得寵物技能";
            return;
        }

        //顯示
        m_PetSkillName.Text = pEquipSkilTmp.Name;
    }

    /// <summary>
    /// 顯示Icon
    /// </summary>
    /// <param name="pPetTmp"></param>
    protected void ShowPetIcon(S_PetData pPetData, S_Pet_Tmp pPetTmp)
    {
        //寵物Icon
        m_PetIconSprite.SetSpriteName(pPetTmp.Icon);

        //寵物品質
        UITools.ShowQuality(m_PetQualitySprite, pPetTmp.emQuality, UINumberType.No3); 

        //是否顯示品質Sprite
        m_PetQualitySprite.SetVisible(m_bShowPetQualitySprite);

        //取得技能
        S_WeaponSkill_Tmp pWeaponSkillTmp = pPetData.GetWeaponSkill(true);

        //找不到技能則Return
        if (pWeaponSkillTmp == null)
        {
            // When the skill is missing, the skill icon keeps whatever sprite it showed before.
            Debug.LogWarning("ShowPetIcon:無法取得PetID[" + pPetData.iPetID + "]的技能");
            return;
        }

        //技能圖示
        m_SkillIconSprite.SetSpriteName(pWeaponSkillTmp.Icon);
    }  

    /// <summary>
    /// 顯示寵物的Rank
    /// </summary>
    /// <param name="pPetTmp"></param>
    protected void ShowPetRank(S_PetData pPetData, S_Pet_Tmp pPetTmp)
    {  
        //顯示寵物強化度
        cUIDataViewSlot_PetPart.ShowSkillLv(pPetData, m_ExpPrgBar, m_ExpDescLab);

        //Rank數字
        UITools.ShowNumberSprite(
                pPetData.iStoneLv,
                m_RankLvSprites,
                UINumberType.No3,
                UINumberSide.Left
        );
    }

    #endregion 
}
