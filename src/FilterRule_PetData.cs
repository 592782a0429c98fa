/*
 * Builds the pet list for several pet screens from the role system's pets and sets each kept pet's
 * display flags according to emFilterType. FilterPetData fills the static m_FilterPetBody, which
 * is shared across instances and cleared by each DoFilter. DoFilter then copies that list to the
 * output and sorts it with PickupPetsList when SortRule is set. Empty pets, pets without a
 * template and the pet at IgnorePetPos are skipped in every mode.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

public class FilterRule_PetData : I_GameDataFilterRule
{
    /// <summary>
    /// A negative value turns the position skip off.
    /// </summary>
    public int IgnorePetPos = -1;
    public bool bForPetMerger;
    public ENUM_FilterPetType emFilterType;
    public ENUM_PetTrainingType emPetTrainingType = ENUM_PetTrainingType.Null;

    public ENUM_PetPVPTeamType emPetPickupTeamType;
    public int iPickupTeamPos;
    public List<S_PetData> PickupPetsList = new List<S_PetData>();

    /// <summary>
    /// Read only in PetEvolution mode, where it is compared with each pet's iPetID.
    /// </summary>
    public int TargetPetDBFID;

    public FilterRule_PetData()
    {
        IgnorePetPos = -1;
        bForPetMerger = false;
        emFilterType = ENUM_FilterPetType.Normal;
    }

    private static List<S_PetData> m_FilterPetBody = new List<S_PetData>();

    public override void DoFilter(List<I_GameData> pGameDatas)
    {
        m_FilterPetBody.Clear();

        FilterPetData();
        foreach (S_PetData pData in m_FilterPetBody)
            pGameDatas.Add(pData);

        if (null != SortRule)
            SortRule.DoSort(pGameDatas, PickupPetsList);
    }

    private void FilterPetData()
    {
        List<S_PetData> pPetData = Project1App.RoleSys().GetPetData();
        if (null == pPetData)
            return;

        int iPVPPetDatabasePos = Project1App.RoleSys().GetPVPPetPos();

        foreach (var pPet in pPetData) {

            // UI data is cleared for every scanned pet, including pets skipped afterwards.
            pPet.ClearUIData();

            if (pPet.IsEmpty())
                continue;

            var pPetTmp = pPet.GetPetTmp();
            if (null == pPetTmp) {
                Debug.LogWarning("角色身上有無法取得樣版的寵物[" + pPet.iPetID + "]");
                continue;
            }

            if (IgnorePetPos >= 0 && pPet.iPos == IgnorePetPos)
                continue;

            // These are defaults for every mode; PetPVPTeam and AddPetEXP override them.
            pPet.bShowPetTriningState = true;
            pPet.bShowPetEXPState = false;
            switch (emFilterType) {
                case ENUM_FilterPetType.Normal:
                    break;
                case ENUM_FilterPetType.PetTraning:
                    if (emPetTrainingType == ENUM_PetTrainingType.Exp)
                        pPet.bShowPetEXPState = true;
                    // The training-slot state is looked up only when the attribute is not yet at
                    // max; otherwise that flag keeps whatever ClearUIData left.
                    pPet.bAttrMaxValue = ChekcPetAttrValueIsMax(pPet);
                    if (!pPet.bAttrMaxValue)
                        pPet.bOnPetTriningSlot = Project1App.RoleSys().IsPetOnTrainingSlot(pPet.iPos);

                    break;
                case ENUM_FilterPetType.PetMerger:
                    if (!CanDeletePet(pPet, iPVPPetDatabasePos))
                        continue;
                    break;
                // Evolution candidates must be deletable and have an iPetID equal to
                // TargetPetDBFID.
                case ENUM_FilterPetType.PetEvolution:
                    if (!CanDeletePet(pPet, iPVPPetDatabasePos))
                        continue;
                    if (pPet.iPetID != TargetPetDBFID)
                        continue;
                    break;
                case ENUM_FilterPetType.PetPVPTeam:
                    pPet.bShowPetTriningState = false;
                    pPet.bShowPetTeamState = true;
                    pPet.iPickupTeamPos = iPickupTeamPos;
                    pPet.emPickupTeamType = emPetPickupTeamType;
                    break;
                case ENUM_FilterPetType.AddPetEXP:
                    pPet.bShowPetTriningState = false;
                    pPet.bShowPetEXPState = true;
                    // For example, a pet at iExpLv 99 stays and one at 100 is dropped.
                    if (pPet.iExpLv >= 100)
                        continue;
                    break;
                // An unhandled mode is logged, but the pet is still added.
                default:
                    Debug.LogWarning("沒有針對[" + emFilterType + "]設計過濾方式");
                    break;
            }

            m_FilterPetBody.Add(pPet);
        }// end foreach (S_PetData pPet in pPetData)  
    }

    /// <summary>
    /// A pet can be removed only if it is unlocked, has iUsedHeroID of 0 or less, is not at the PVP
    /// pet position and is not in the PVP team.
    /// </summary>
    private bool CanDeletePet(S_PetData pPet, int PVPPetPos)
    {
        if (pPet.IsLocked())
            return false;

        if (pPet.iUsedHeroID > 0)
            return false;

        if (PVPPetPos == pPet.iPos)
            return false;

        if (Project1App.RoleSys().GetPetPVPTeam().CheckPetInPVPTeam(pPet.iPos))
            return false;

        return true;
    }

    /// <summary>
    /// Compares the pet's sum for the current training type with the reward template's MaxValue,
    /// found by the type's integer value. A missing template or an unhandled type returns false, so
    /// the pet counts as not maxed.
    /// </summary>
    private bool ChekcPetAttrValueIsMax(S_PetData pPetData)
    {
        S_PetTrainingReward_Tmp pRewardTmp = GameDataDB.PetTrainingRewardDB.GetData((int)emPetTrainingType);
        if (null == pRewardTmp) {
            Debug.LogWarning("無法取得[" + emPetTrainingType + "]所使用的獎勵樣版");
            return false;
        }

        switch (emPetTrainingType) {
            case ENUM_PetTrainingType.Vit:
                return pPetData.iMaxAP_Sum >= pRewardTmp.MaxValue;
            case ENUM_PetTrainingType.Edx:
                return pPetData.iAgility_Sum >= pRewardTmp.MaxValue;
            case ENUM_PetTrainingType.Def:
                return pPetData.iDefine_Sum >= pRewardTmp.MaxValue;
            case ENUM_PetTrainingType.Tou:
                return pPetData.iStamina_Sum >= pRewardTmp.MaxValue;
            case ENUM_PetTrainingType.Exp:
                return pPetData.iExp >= pRewardTmp.MaxValue;// 等級上限除了以等級判斷外，還有經驗值上限要考慮
            default:
                Debug.LogWarning("無法針對[" + emPetTrainingType + "]決定判斷方式");
                break;
        }
        return false;
    }
}
