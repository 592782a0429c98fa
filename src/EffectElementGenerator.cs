/*
 * Produces effect GameObjects and warms their cache before a story dungeon. CreateEffectGameObject
 * looks an effect up in ResourceMgr. If the effect is not loaded yet, it returns a placeholder
 * copy carrying M_FakeRecreate; otherwise it clones the inactive prototype held in a shared
 * TObjectCache. PreparePreLoad_ForStoryDungeon gathers effect template IDs from fixed lists, the
 * dungeon map, monster skills, hero skills and pets, and CheckPreLoadSuccess turns those IDs into
 * effect names and pushes each one into the cache. All state is static, and ClearCreatedEffectData
 * resets the cache and the creator.
 */
using UnityEngine;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////////////////////////////////////
//Effect
///////////////////////////////////////////////////////////////////////////////////////////////////////
public class EffectElementGenerator
{
    public EffectElementGenerator()
    {
    }

    /// <summary>
    /// Holds one inactive prototype per effect name. CreateEffectGameObject and CheckPreLoadSuccess
    /// share it, and ClearCreatedEffectData empties it.
    /// </summary>
    static TObjectCache<GameObject> m_ObjectCache = new TObjectCache<GameObject>("EffectCache");
    /// <summary>
    /// Fetched lazily on the first create and set back to null on clear, so the next create fetches
    /// it again.
    /// </summary>
    static M_GameObjectCreator      m_GameObjectCreator = null;

    //產生特效在FakeGameObject底下
    //如果bRebuildFromFake是true代表正在重建子物件,出現的型態的會不同
    static GameObject               m_FakeGameObject = null;
    static public GameObject CreateEffectGameObject(string EffectName , bool bRebuildFromFake = false)
    {
        if (m_GameObjectCreator == null)
        {
            m_GameObjectCreator = Project1App.instance.GetGameObjectCreator();
        }

        //檢查有沒有此元件
        IEffectElement pEffectElement = ResourceMgr.GetResource<IEffectElement>(ENUM_GameResourceType.Effect , new ResourceQuery(EffectName));
        if (pEffectElement == null)
        {
            Debug.LogWarning("資源[" + EffectName + "]不存在");
            return null;
        }

        if (pEffectElement.IsLoaded() == false)
        {
            //如果是重建子物件不需要下下Fake的子物件
            if (bRebuildFromFake)
            {
                return null;
            }

            //取得假的角色
            GameObject pFakeObj = CreateFakeGameObject();
            if (pFakeObj != null)
            {
                //掛上重建元件
                M_FakeRecreate pRecreate = pFakeObj.AddComponent<M_FakeRecreate>();
                pRecreate.Init(pEffectElement, pFakeObj);
            }
            return pFakeObj;
        }

        // The prototype is fetched, or built and cached on first use. A cached name is returned
        // even if its resource was released afterwards.
        GameObject pObj = m_ObjectCache.GetObjectFromCache(EffectName, pEffectElement);
        if (pObj == null)
        {
            Debug.LogWarning("MonsterGenerator:無法從暫存器中取得[" + EffectName + "]");
            return null;
        }

        // The cached prototype is inactive. It is switched on only while it is cloned, so the copy
        // starts active, and is switched back off right after.
        pObj.SetActive(true);

        //產生一個元件
        GameObject obj = null;
        if (m_GameObjectCreator != null)
        {
            obj = m_GameObjectCreator.CreateGameObject(pObj);
        }
        else
        {
            // Without a creator, which happens when GetGameObjectCreator returned null, the
            // prototype is cloned directly.
            obj = UnityEngine.Object.Instantiate(pObj) as GameObject;
        }

        if (obj == null)
        {
            Debug.LogWarning("無法產生[" + EffectName + "]GameObject");
            return null;
        }

        obj.transform.localPosition = Vector3.zero;
        pObj.SetActive(false);

        return obj;
    }

    //產生一個假的Effect
    static GameObject CreateFakeGameObject()
    {
        // The first call loads and instantiates the template, and later calls reuse it. If loading
        // fails, each later call retries and logs again.
        if (m_FakeGameObject == null)
        {
            GameObject obj = Resources.Load("Characters/FakeGameObject/FakeEffect") as GameObject;
            if (obj == null)
            {
                Debug.LogWarning("載入FakePet元件失敗");
                return null;
            }
            m_FakeGameObject = UnityEngine.Object.Instantiate(obj) as GameObject;
        }
        if (m_FakeGameObject == null)
        {
            Debug.LogWarning("FakeEffect不存在");
            return null;
        }
        // A clone of the template is returned, so the template itself is never handed out or given
        // a M_FakeRecreate component.
        return UnityEngine.Object.Instantiate(m_FakeGameObject) as GameObject;
    }

    static public void ClearCreatedEffectData() 
    {
        // Clearing destroys the cache root together with every prototype parented under it. The
        // creator is dropped so it is fetched again on the next create.
        m_ObjectCache.Clear();
        m_GameObjectCreator = null;
    }

    /// <summary>
    /// Appends to EffectIDs the distinct effect template IDs that the dungeon needs, then preloads
    /// them. IDs already in the list stay there and are preloaded too. When the dungeon template is
    /// missing, nothing is appended.
    /// </summary>
    static public void PreparePreLoad_ForStoryDungeon(int DungeonDBFID, List<S_PetData> AllPetDatas, List<int> EffectIDs)
    {
        S_Dungeon_Tmp pTmp_Dungeon = GameDataDB.DungeonDB.GetData(DungeonDBFID);
        if (pTmp_Dungeon == null)
        {
            Debug.LogWarning("無法取得開啟副本[" + DungeonDBFID + "]的樣版");
            return;
        }

        // Used as a set keyed by effect template ID, so an ID reached from several sources is kept
        // once. The Add calls below would throw on a repeated key, while the later steps use the
        // indexer, which accepts repeats.
        Dictionary<int, bool> pEffectIDs = new Dictionary<int, bool>();

        #region 固定需要的特效
        pEffectIDs.Add(56, true); //開始副本前的演出 原文量大砲
        pEffectIDs.Add(57, true); //砲彈砸下來的效果

        pEffectIDs.Add(3001, true);
        pEffectIDs.Add(3002, true);
        pEffectIDs.Add(3003, true);
        pEffectIDs.Add(3004, true);

        pEffectIDs.Add(3012, true);
        pEffectIDs.Add(3013, true);
        pEffectIDs.Add(3014, true);
        pEffectIDs.Add(3015, true);
        pEffectIDs.Add(3016, true);
        #endregion

        #region 在地圖中的特效
        // Extra effects are added only for this map name. These keys do not overlap the fixed set
        // above, so Add does not throw here.
        if (pTmp_Dungeon.MapName == "Map_009") //燃燒地獄
        {
            pEffectIDs.Add(3034, true);
            pEffectIDs.Add(3035, true);
            pEffectIDs.Add(3036, true);
            pEffectIDs.Add(3037, true);
            pEffectIDs.Add(3038, true);
            pEffectIDs.Add(3039, true);
            pEffectIDs.Add(3040, true);
        }
        #endregion

        #region 收集副本中的怪物使用的技能需要的Effect

        // The map step above uses Add, so it has to run before this and the following steps, which
        // insert with the indexer and might already hold the same IDs.
        GetMobSkillEffectID(pTmp_Dungeon , pEffectIDs);

        #endregion 

        #region 收集主角技能的Effect編號
        GetHeroEffectID(pEffectIDs);
        #endregion

		#region 收集主角的寵物
		List<S_PetData> pHeroPetDatas = new List<S_PetData>();
		// The hero's own pets come from the role system for the current hero ID, separately from
		// the partner pets that are passed in.
		Project1App.RoleSys().GetHeroPetData(Project1App.RoleSys().GetNowHeroID(), pHeroPetDatas);
		foreach (S_PetData data in pHeroPetDatas)
		{
			GetPetEffectID(data, pEffectIDs);
		}
		#endregion

        #region 收集夥伴的寵物
        foreach (S_PetData data in AllPetDatas)
        {
            GetPetEffectID(data, pEffectIDs);
        }
        #endregion

        // Dictionary key order is unspecified, so the order of the appended IDs and of the preload
        // should not be relied on.
        EffectIDs.AddRange(pEffectIDs.Keys);
        CheckPreLoadSuccess(EffectIDs);
    }

    /// <summary>
    ///  檢查是不是爆掉了
    /// </summary>
    /// <returns>false代表爆掉了</returns>
    static public bool CheckPreLoadSuccess(List<int> EffectIDs)
    {
        // Every effect setting is tried even after one cache add fails. The result is false if any
        // add failed.
        bool bOverflow = false;

        List<S_EffectSetting> pList = new List<S_EffectSetting>();
        foreach (int EffectTmpID in EffectIDs)
        {
            S_MagicSkillEffect_Tmp.GetAllEffectSetting(EffectTmpID, pList);
        }

        foreach (S_EffectSetting pEffectSetting in pList)
        {
            //檢查必須設定
            if (pEffectSetting.EffectName == null || pEffectSetting.EffectName.Length == 0)
            {
                continue;
            }

            string Name = pEffectSetting.EffectName;
            //檢查有沒有此元件
            IEffectElement pEffectElement = ResourceMgr.GetResource<IEffectElement>(ENUM_GameResourceType.Effect, new ResourceQuery(Name));
            // A missing resource is only logged and does not count as overflow; only a failed
            // cache add makes the result false.
            if (pEffectElement == null)
            {
                Debug.LogWarning("資源[" + Name + "]不存在");
            }
            else if (!m_ObjectCache.AddObjectToCache(Name , pEffectElement))
            {
                bOverflow = true;
            }
        }

        return !bOverflow;
    }

    #region 計算所有怪物用到的技能

    //取得副本用到的怪物類型
    static private void GetMobSkillEffectID(S_Dungeon_Tmp pDungeonTmp, Dictionary<int, bool> EffectIDs)
    {
        if (pDungeonTmp == null)
        {
            return;
        }

        // Gathers effects for every skill of every monster in the dungeon, plus each monster's
        // entrance and death effects.
        List<int> DungeonMobIDList = new List<int>();
        pDungeonTmp.GetDungeonMobList(DungeonMobIDList);

        // Skill IDs are collected into a set across all monsters, so the effects of a skill shared
        // by several monsters are gathered once.
        Dictionary<int, bool> AllSkillID = new Dictionary<int, bool>();
        foreach (int MobTmpID in DungeonMobIDList)
        {
            S_Mob_Tmp.GetMobSkill(MobTmpID, AllSkillID);
        }

        //計算所有技能資訊
        foreach (int SkillTmpID in AllSkillID.Keys)
        {
            S_WeaponSkill_Tmp pSkillTmp = GameDataDB.WeaponSkillDB.GetData(SkillTmpID);
            if (pSkillTmp == null)
            {
                continue;
            }

            GetEffectID_ByTmp(0, pSkillTmp, EffectIDs);
        }

        //怪物上場與死亡特效
        foreach (int MobTmpID in DungeonMobIDList)
        {
            S_Mob_Tmp pTmp = GameDataDB.MobDB.GetData(MobTmpID);
            if (pTmp == null)
            {
                continue;
            }

            // Zero or negative IDs mean the monster has no such effect and are skipped.
            if (pTmp.ShowEffectID > 0)
            {
                EffectIDs[pTmp.ShowEffectID] = true;
            }
            if (pTmp.DeadEffectID > 0)
            {
                EffectIDs[pTmp.DeadEffectID] = true;
            }
        }
    }

    #endregion

    #region 收集主角用到的技能 
	static private void GetHeroEffectID(Dictionary<int, bool> EffectIDs)
    {
        // Each of the five skill templates below may be null. GetEffectID_ByTmp ignores a null
        // template, so a hero missing one of them still contributes the rest.
        S_HeroData HeroData = Project1App.RoleSys().GetNowHeroData();
        if (HeroData == null)
        {
            Debug.LogWarning("GetHeroSkillID 取得目前使用的英雄角色失敗");
            return;
        }

         S_WeaponSkill_Tmp pSkillTmp = null;
         pSkillTmp = HeroData.GetWeaponSkillTmp(false, true); //近戰攻擊
         GetEffectID_ByTmp(HeroData.iLevel, pSkillTmp, EffectIDs);

         pSkillTmp = HeroData.GetWeaponSkill_NoMP_Tmp(); //沒有次數需求的技能
         GetEffectID_ByTmp(HeroData.iLevel, pSkillTmp, EffectIDs);

         pSkillTmp = HeroData.GetWeaponComboSkillTmp(); //連擊技
         GetEffectID_ByTmp(HeroData.iLevel, pSkillTmp, EffectIDs);

		 pSkillTmp = S_Item_Tmp.GetItemCastWeaponSkillTmp(cUISkillInfo.ITEM_SKILL_ID_1); //道具技能1
		 GetEffectID_ByTmp(HeroData.iLevel, pSkillTmp, EffectIDs);

		 pSkillTmp = S_Item_Tmp.GetItemCastWeaponSkillTmp(cUISkillInfo.ITEM_SKILL_ID_2); //道具技能2
		 GetEffectID_ByTmp(HeroData.iLevel, pSkillTmp, EffectIDs);
    }
	#endregion

    #region 收集夥伴用到的技能
    static private void GetPetEffectID(S_PetData pPetData, Dictionary<int, bool> EffectIDs)
    {
        // A null pet is ignored. Otherwise both of the pet's skill slots go through
        // GetEffectID_ByTmp, which skips a null template.
        if (pPetData == null)
        {
            return;
        }

        S_WeaponSkill_Tmp pSkillTmp = null;
        pSkillTmp = pPetData.GetWeaponSkill(true); //探索技能
        GetEffectID_ByTmp(pPetData.iExpLv, pSkillTmp, EffectIDs);

        pSkillTmp = pPetData.GetWeaponSkill(false); //夥伴技能
        GetEffectID_ByTmp(pPetData.iExpLv, pSkillTmp, EffectIDs);
    }
    #endregion

    #region 計算技能用到的特效
    static private void GetEffectID_ByTmp(int Lv, S_WeaponSkill_Tmp pWeaponSkillTmp, Dictionary<int, bool> EffectIDs)
    {
        if (pWeaponSkillTmp == null|| EffectIDs == null)
        {
            return;
        }

        //收集所有技能
        Dictionary<int, bool> SkillIDs = new Dictionary<int, bool>();
        SkillIDs[pWeaponSkillTmp.GUID] = true;

        List<int> Link = new List<int>();
        pWeaponSkillTmp.GetAllCastLinkSkillID(Link);
        foreach (int SkillID in Link)
        {
            // The top-level skill is already in the set, so a link back to itself is ignored, and
            // each direct link is expanded at most once.
            if (SkillIDs.ContainsKey(SkillID) == false)
            {
                SkillIDs[SkillID] = true;
                GetSkill_LinkSkillID(SkillID, SkillIDs);
            }
        }

        //收集特效

        //技能特效
        int EffectID = pWeaponSkillTmp.GetSkillEffectTmp_EffectID();
        if (EffectID > 0)
        {
            EffectIDs[EffectID] = true;
        }

        //連結技的特效
        foreach (int SkillID in SkillIDs.Keys)
        {
            // The top-level skill is looked up again here through its GUID, by ID rather than
            // through the template instance used above.
            EffectID = S_WeaponSkill_Tmp.GetSkillEffectTmp_EffectID(SkillID);
            EffectIDs[EffectID] = true;
        }
    }

    static private void GetSkill_LinkSkillID(int SkillID, Dictionary<int, bool> SkillIDs)
    {
        if(SkillID == 0)
        {
            return;
        }

        S_WeaponSkill_Tmp pWeaponSkillTmp = GameDataDB.WeaponSkillDB.GetData(SkillID);
        if (pWeaponSkillTmp == null)
        {
            return;
        }

        List<int> Link = new List<int>();
        pWeaponSkillTmp.GetAllCastLinkSkillID(Link);
        foreach (int InSkillID in Link)
        {
            // Each ID is inserted before recursing into it, so every skill is expanded at most
            // once and a cycle of links ends. Zero or negative IDs are not followed.
            if (InSkillID > 0 && SkillIDs.ContainsKey(InSkillID) == false)
            {
                SkillIDs[InSkillID] = true;
                GetSkill_LinkSkillID(InSkillID , SkillIDs);
            }
        }
    }

    static private void GetEffectID_InBuffSkill(int Lv, int SkillID, Dictionary<int, bool> EffectIDs)
    {
        if (SkillID == 0)
        {
            return;
        }

        S_WeaponSkill_Tmp pSkillTmp = GameDataDB.WeaponSkillDB.GetData(SkillID);
        if (pSkillTmp == null)
        {
            return;
        }

        if (pSkillTmp.emSkillType != ENUM_SkillType.Buff)
        {
            return;
        }

        //如果Lv的大於0建立等級參考
        if (Lv > 0)
        {
            pSkillTmp = S_WeaponSkill_Tmp.GetDataWithLvMapping(SkillID, Lv);
            if (pSkillTmp == null || pSkillTmp.emSkillType != ENUM_SkillType.Buff)
            {
                return;
            }
        }

        //先加入訂閱特效
        int BuffTmpID = pSkillTmp.GetSkillValue_Int(ENUM_WeaponSkillID.Buff_BuffID);
        S_Buff_Tmp pBuffTmp = GameDataDB.BuffDB.GetData(BuffTmpID);
        if (pBuffTmp == null)
        {
            return;
        }

        EffectIDs[pBuffTmp.BuffEffectID] = true;

        //有乙個Buff的型態是執行技能代表是放技能的特效
        if (pBuffTmp.BuffType != ENUM_BuffType.CastShell)
        {
            return;
        }

        switch (pBuffTmp.ShellType)
        {
            case ENUM_MagicShellType.Buff:
                {
                    S_Buff_Tmp pTmp = GameDataDB.BuffDB.GetData(pBuffTmp.ShellValue);
                    if (pTmp != null)
                    {
                        EffectIDs[pTmp.BuffEffectID] = true;
                    }
                }
                break;
            case ENUM_MagicShellType.CastMagic:
                {
                    int EffectTmpID = S_WeaponSkill_Tmp.GetSkillEffectTmp_EffectID(pBuffTmp.ShellValue);
                    if (EffectTmpID > 0)
                    {
                        EffectIDs[EffectTmpID] = true;
                    }
                }
                break;
        }
    }

    #endregion
}
