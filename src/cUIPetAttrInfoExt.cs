/*
 * Binds and shows only the pet name and the three attributes, each with range, plus and final
 * labels. Its Init hides the base Init, so it runs only through a cUIPetAttrInfoExt reference, and
 * the skill, icon and rank fields stay unbound. ShowPetInfo skips those sections to match.
 */
using System.Collections.Generic;
using UnityEngine;

public class cUIPetAttrInfoExt : cUIPetAttrInfo
{
    public cUIPetAttrInfoExt() : base ()
    { 
    }

    //初始化
    public new void Init(GameObject BaseUI)
    {
        //紀錄Base
        this.m_RootUIObj = BaseUI;

        //初始化寵物屬性
        InitPetAttrElem(BaseUI);

        //初始化寵物名稱
        InitPetName(BaseUI);
    } 

    //=========================================================

    protected override void CreatePetAttrElem(List<PetAttrElemInit> PetAttrInit)
    {
        // The extra range and plus names make InitPetAttrElem look up those labels as well, so all
        // three value lines are shown.
        PetAttrInit.Add(new PetAttrElemInit("Attack", 403, "AttackLab", "AttackRangeValueLab", "AttackNewValueLab", "AttackValueLab"));
        PetAttrInit.Add(new PetAttrElemInit("Focus", 404, "FocusLab", "FocusRangeValueLab", "FocusNewValueLab", "FocusValueLab"));
        PetAttrInit.Add(new PetAttrElemInit("Explosive", 405, "ExplosiveLab", "ExplosiveRangeValueLab", "ExplosiveNewValueLab", "ExplosiveValueLab"));
    }


    #region NGUI顯示

    public override void ShowPetInfo(S_PetData pPetData)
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

        //顯示寵物屬性
        ShowPetAttr(pPetData);
    }

    #endregion
}
