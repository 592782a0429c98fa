/*
 * Orders a list of pet entries by one chosen key and then lifts chosen pets to the front. DoSort
 * first sorts with List<T>.Sort, using one private comparison method per key. If UserData holds a
 * non-empty list of pets, an insertion-sort pass with TopPriorityComparer then moves every pet
 * whose position matches one in that list ahead of the rest. The experience and skill getters also
 * set each pet's bShowSkillInfo flag, so sorting by those keys changes a display setting as a side
 * effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

public class SortRule_PetData : I_GameDataSortRule
{
    private ENUM_PetSort m_emPetSort;

    /// <summary>
    /// Overwritten from UserData on every DoSort call, so it holds only the list passed in that
    /// call.
    /// </summary>
    private List<S_PetData> m_PickupPets = new List<S_PetData>();

    public SortRule_PetData(ENUM_PetSort SortType)
    {
        m_emPetSort = SortType;
    }

    public ENUM_PetSort GetSortType()
    {
        return m_emPetSort;
    }

    public override bool IsTheSame(I_GameDataSortRule pSortRule)
    {
        if (pSortRule == null)
            return false;

        SortRule_PetData pSortRule_PetData = pSortRule as SortRule_PetData;
        if (pSortRule_PetData == null)
            return false;

        return (m_emPetSort == pSortRule_PetData.m_emPetSort);
    }

    public override void DoSort(List<I_GameData> pGameDatas, object UserData)
    {
        switch (m_emPetSort)
        {
            case ENUM_PetSort.Name:
                {
                    pGameDatas.Sort(Compar_ByName);
                }
                break;
            case ENUM_PetSort.ExpLv:
                {
                    pGameDatas.Sort(Compar_ExpLv);
                }
                break;
            case ENUM_PetSort.SkillLv:
                {
                    pGameDatas.Sort(Compar_SkillLv);
                }
                break;
            case ENUM_PetSort.PetType:
                {
                    pGameDatas.Sort(Compar_PetType);
                }
                break;
            case ENUM_PetSort.Quality:
                {
                    pGameDatas.Sort(Compar_Quality);
                }
                break;
            case ENUM_PetSort.EvolutionStar:
                {
                    pGameDatas.Sort(Compar_EvolutionStar);
                }
                break;
            default:
                {
                    UnityEngine.Debug.LogWarning("SortRule_PetData:不支援此項排序方式[" + m_emPetSort + "]");
                }
                break;
        }

        //Pickup Pet 置頂
        m_PickupPets = (List<S_PetData>)UserData;
        // The cast accepts null, which skips the pass, but any UserData that is not this list type
        // throws InvalidCastException. This pass runs after the key sort, so the key order
        // survives inside the lifted and unlifted groups only if the pass keeps the order of equal
        // elements.
        if (m_PickupPets != null && m_PickupPets.Count > 0)
        {
            GameFramework.NGUICustomTools.InsertionSort(pGameDatas, new System.Comparison<I_GameData>(new TopPriorityComparer(m_PickupPets).Compare));
        }
    }


    #region 名稱
    /// <summary>
    /// Same length-first rule as the item names: a shorter name ranks first, and equal lengths fall
    /// through to string.Compare.
    /// </summary>
    private int Compar_ByName(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        string x = GetPet_Name(pGameDataX);
        string y = GetPet_Name(pGameDataY);

        if (x == null)
        {
            if (y == null)
                return 0;
            else
                return -1;
        }
        else if (y == null)
            return 1;

        if (x.Length > y.Length)
            return 1;
        else if (x.Length < y.Length)
            return -1;
        else
            return string.Compare(x, y);
    }

    private string GetPet_Name(I_GameData pGameData)
    {
        S_PetData pItemData = pGameData as S_PetData;
        if (pItemData == null)
        {
            UnityEngine.Debug.LogWarning("GetPet_Name:無法將I_GameData轉換為S_PetData");
            return string.Empty;
        }

        S_Pet_Tmp pItemTmp = pItemData.GetPetTmp();
        if (pItemTmp == null)
        {
            UnityEngine.Debug.LogWarning("GetPet_Name:無法取得PetID[" + pItemData.iPetID + "]的樣版");
            return string.Empty;
        }


        // A non-empty template name goes through UITools.GetNameFromColorWord first. If that
        // returns an empty string, the raw template name is used instead.
        if (pItemTmp.Name.Length > 0)
        {
            string Purename = UITools.GetNameFromColorWord(pItemTmp.Name);
            if (Purename != string.Empty)
                return Purename;
        }

        return pItemTmp.Name;
    }
    #endregion
    #region 經驗等級
    private int Compar_ExpLv(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        int x = GetPet_ExpLv(pGameDataX);
        int y = GetPet_ExpLv(pGameDataY);

        return I_GameDataSortRule.CompareValue_DESC(x, y);
    }

    private int GetPet_ExpLv(I_GameData pGameData)
    {
        S_PetData pPetData = pGameData as S_PetData;
        if (pPetData == null)
        {
            UnityEngine.Debug.LogWarning("GetPet_ExpLv:無法將I_GameData轉換為S_PetData");
            return -1;
        }

        // Sorting by experience clears bShowSkillInfo on every pet it compares. The key is the raw
        // iExp value.
        pPetData.bShowSkillInfo = false;
        return pPetData.iExp;
    }
    #endregion
    #region 技能等級
    private int Compar_SkillLv(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        int x = GetPet_SkillLv(pGameDataX);
        int y = GetPet_SkillLv(pGameDataY);

        return I_GameDataSortRule.CompareValue_DESC(x, y);
    }

    private int GetPet_SkillLv(I_GameData pGameData)
    {
        S_PetData pPetData = pGameData as S_PetData;
        if (pPetData == null)
        {
            UnityEngine.Debug.LogWarning("GetPet_ExpLv:無法將I_GameData轉換為S_PetData");
            return -1;
        }

        // Sorting by skill level sets bShowSkillInfo on every pet it compares, and the key is
        // iStoneLv.
        pPetData.bShowSkillInfo = true;
        return pPetData.iStoneLv;
    }
    #endregion
    #region 類型
    private int Compar_PetType(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        int x = GetPet_Type(pGameDataX);
        int y = GetPet_Type(pGameDataY);

        return I_GameDataSortRule.CompareValue_DESC(x, y);
    }

    /// <summary>
    /// A missing template returns -1 without a warning, unlike a failed cast, which logs.
    /// </summary>
    private int GetPet_Type(I_GameData pGameData)
    {
        S_PetData pPetData = pGameData as S_PetData;
        if (pPetData == null)
        {
            UnityEngine.Debug.LogWarning("GetPet_ExpLv:無法將I_GameData轉換為S_PetData");
            return -1;
        }

        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
        if (pPetTmp == null)
        {
            return -1;
        }

        return (int)pPetTmp.emPetType;
    }
    #endregion    
    #region 品質
    private int Compar_Quality(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        ENUM_Quality x = GetPet_Quality(pGameDataX);
        ENUM_Quality y = GetPet_Quality(pGameDataY);

        return I_GameDataSortRule.CompareValue_DESC((int)x, (int)y);
    }

    /// <summary>
    /// Failures map to ENUM_Quality.Null, which is then compared by its integer value.
    /// </summary>
    private ENUM_Quality GetPet_Quality(I_GameData pGameData)
    {
        S_PetData pPetData = pGameData as S_PetData;
        if (pPetData == null)
        {
            UnityEngine.Debug.LogWarning("GetPet_ExpLv:無法將I_GameData轉換為S_PetData");
            return ENUM_Quality.Null;
        }

        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
        if (pPetTmp == null)
        {
            return ENUM_Quality.Null;
        }

        return pPetTmp.emQuality;
    }
    #endregion    
    #region 進化星數
    private int Compar_EvolutionStar(I_GameData pGameDataX, I_GameData pGameDataY)
    {
        int x = GetPet_EvolutionStar(pGameDataX);
        int y = GetPet_EvolutionStar(pGameDataY);

        return I_GameDataSortRule.CompareValue_DESC((int)x, (int)y);
    }

    private int GetPet_EvolutionStar(I_GameData pGameData)
    {
        S_PetData pPetData = pGameData as S_PetData;
        if (pPetData == null)
        {
            UnityEngine.Debug.LogWarning("GetPet_ExpLv:無法將I_GameData轉換為S_PetData");
            return -1;
        }

        S_Pet_Tmp pPetTmp = pPetData.GetPetTmp();
        if (pPetTmp == null)
        {
            return -1;
        }

        // Counts below 1 are raised to 1, so pets with 0 and 1 evolutions tie. A pet without a
        // template scores -1 and ranks apart from both.
        return Mathf.Max(pPetData.iEvolutionCount, 1);
    }
    #endregion



    #region pickup pet 置頂
    /// <summary>
    /// Identifies pickup pets by iPos rather than by reference, so a pet counts as picked when any
    /// list entry shares its position.
    /// </summary>
    public class TopPriorityComparer : IComparer<I_GameData>
    {
        private List<S_PetData> m_Pets;
        public TopPriorityComparer(List<S_PetData> Pets)
        {
            m_Pets = Pets;
        }

        public int Compare(I_GameData x, I_GameData y)
        {
            S_PetData xPetData = x as S_PetData;
            S_PetData yPetData = y as S_PetData;

            if (x != null && x is I_GameData && xPetData != null && y != null && y is I_GameData && yPetData != null)
            {
                int xIndex = m_Pets.FindIndex(r => r.iPos.Equals(xPetData.iPos));
                int yIndex = m_Pets.FindIndex(r => r.iPos.Equals(yPetData.iPos));

                // Two picked pets, or two unpicked pets, compare equal, so the pickup list's own
                // order never ranks picked pets among themselves. Example: with a pet at iPos 3 in
                // the list, comparing iPos 3 with iPos 7 gives -1, and comparing 7 with 3 gives 1.
                if (xIndex != -1 && yIndex != -1)
                {
                    return 0;
                }
                else if (xIndex != -1 && yIndex == -1)
                {
                    return -1;
                }
                else if (xIndex == -1 && yIndex != -1)
                {
                    return 1;
                }

                return 0;
            }

            return 0;
        }
    }
    #endregion
}
