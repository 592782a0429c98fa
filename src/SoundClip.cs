/*
 * Registers sound resources and hands out clips for them. SoundClipDB.InitDB asks PackingInfoMgr
 * once for the sound pack state. It then scans the skill-effect, dungeon and mob tables plus a
 * fixed name list, and passes each name to AddResource, which creates and stores one container per
 * distinct name. SoundClipGenerator is the static consumer: it looks containers up through
 * ResourceMgr and serves AudioClip objects from one static cache shared by every caller until
 * ClearAudioClips empties it. Its preload helpers gather the sound names a dungeon needs and push
 * those names into the same cache.
 */
using System.Collections.Generic;
using UnityEngine;


public class SoundClipDB : TResourceDB<ISoundClip>
{
    /// <summary>
    /// Filled by the PackingInfoMgr call in InitDB and passed to every CreateResource call. They
    /// must be set before AddResource runs.
    /// </summary>
    bool m_bInResource; //資源是否美包在程式中
    int m_ResourcePackTime = 0; //整包日時

    public SoundClipDB()
    {
    }

    //初始化,將所有資料庫中含有的料件加入來源列表中
    public override bool InitDB(ENUM_ResourceType RType)
    {
        // If the base setup fails, nothing is scanned and nothing is registered.
        if (!base.InitDB(RType))
            return false;

        //確認資源的打包狀態
        PackingInfoMgr.GetNowPackingInfo(ENUM_GameResourceType.Sound, ref m_bInResource, ref m_ResourcePackTime);

        // Reused for every effect record; cleared before each one.
        List<string> SoundNames = new List<string>(); //音效列表

        #region 魔法技能效果
        // Reads up to size records in sequence after ResetByOrder. A null record ends this whole
        // section with break.
        GameDataDB.MagicSkillEffectDB.ResetByOrder();
        int size = GameDataDB.MagicSkillEffectDB.GetDataSize();
        for (int i = 0; i < size; ++i)
        {
            S_MagicSkillEffect_Tmp data = GameDataDB.MagicSkillEffectDB.GetDataByOrder();
            if (data == null)
                break;

            SoundNames.Clear();
            data.GetSoundResourceName(SoundNames);
            foreach (string SoundName in SoundNames)
                AddResource(RType, SoundName);

        }
        #endregion

        #region 地城音樂
        GameDataDB.DungeonDB.ResetByOrder();
        size = GameDataDB.DungeonDB.GetDataSize();
        for (int i = 0; i < size; ++i)
        {
            S_Dungeon_Tmp data = GameDataDB.DungeonDB.GetDataByOrder();

            if (data == null)
                break;

            // Both background fields are optional. Empty or null values are skipped here, and
            // AddResource would reject them anyway.
            if ((data.BGMusic != null)
                && (data.BGMusic.Length > 0))
            {
                AddResource(RType, data.BGMusic);
            }
            if ((data.BGSound != null)
                && (data.BGSound.Length > 0)
                )
            {
                AddResource(RType, data.BGSound);
            }
        }
        #endregion

        #region 怪物的音效
        GameDataDB.MobDB.ResetByOrder();
        size = GameDataDB.MobDB.GetDataSize();
        for (int i = 0; i < size; ++i)
        {
            S_Mob_Tmp data = GameDataDB.MobDB.GetDataByOrder();

            // Unlike the skill and dungeon loops, a null mob record skips only that record and the
            // scan goes on.
            if (data == null)
                continue;

            if ((data.ShowSound != null)
                && (data.ShowSound.Length > 0)
                )
            {
                AddResource(RType, data.ShowSound);
            }

            if ((data.DeadSound != null)
                && (data.DeadSound.Length > 0)
                )
            {
                AddResource(RType, data.DeadSound);
            }
        }

        #endregion

        #region 先硬增加的音樂
        // These names are registered whatever the data tables hold. Any name already added by the
        // scans above is silently skipped by AddResource.
        AddResource(RType, "music001");
        AddResource(RType, "music007");
        AddResource(RType, "music008");
        AddResource(RType, "music009");

        AddResource(RType, "sound001");
        AddResource(RType, "sound002");
        AddResource(RType, "sound003");
        AddResource(RType, "sound004");
        AddResource(RType, "sound005");
        AddResource(RType, "sound006");
        AddResource(RType, "sound007");
        AddResource(RType, "sound008");
        AddResource(RType, "sound009");
        AddResource(RType, "sound010");
        AddResource(RType, "sound011");
        AddResource(RType, "sound012");
        AddResource(RType, "sound013");
        AddResource(RType, "sound014");
        AddResource(RType, "sound015");
        AddResource(RType, "sound016");
        AddResource(RType, "sound017");
        AddResource(RType, "sound018");
        AddResource(RType, "sound019");
        AddResource(RType, "sound020");
        AddResource(RType, "sound021");
        AddResource(RType, "sound022");
        AddResource(RType, "sound023");
        AddResource(RType, "sound024");
        AddResource(RType, "sound025");
        AddResource(RType, "sound026");
        AddResource(RType, "sound027");
        AddResource(RType, "sound101");
        AddResource(RType, "sound102");
        AddResource(RType, "sound103");
        AddResource(RType, "sound104");
        AddResource(RType, "sound105");
        AddResource(RType, "sound106");
        AddResource(RType, "sound107");
        AddResource(RType, "sound108");
        AddResource(RType, "sound109");
        AddResource(RType, "sound110");
        AddResource(RType, "sound111");
        AddResource(RType, "sound112");
        AddResource(RType, "sound113");
        AddResource(RType, "sound114");
        AddResource(RType, "sound115");
        AddResource(RType, "sound116");
        AddResource(RType, "sound117");
        AddResource(RType, "sound118");
        AddResource(RType, "sound119");
        AddResource(RType, "sound120");
        AddResource(RType, "sound121");
        AddResource(RType, "sound122");
        AddResource(RType, "sound123");
        AddResource(RType, "sound124");
        AddResource(RType, "sound125");
        AddResource(RType, "sound126");
        AddResource(RType, "sound127");
        AddResource(RType, "sound128");
        AddResource(RType, "sound129");
        AddResource(RType, "sound130");
        AddResource(RType, "sound131");
        AddResource(RType, "sound132");

        #endregion

        return true;

    }

    /// <summary>
    /// 將音效加入資源中心
    /// </summary>
    /// <param name="RType">要使用的資源為何種類</param>
    /// <param name="SoundName">Sound檔名</param>
    private void AddResource(ENUM_ResourceType RType, string SoundName)
    {
        // Rejects null, empty and the literal text "null".
        if ((SoundName == null)
            || (SoundName.Length == 0)
            || (SoundName == "null"))
            return;

        // The first registration of a name is kept. Later calls for the same name do nothing.
        if (m_DB.ContainsKey(SoundName))
            return;

        ISoundClip NewSoundClip;
        NewSoundClip = base.CreateResource<ISoundClip, SoundClip_Resource, SoundClip_AssetBundle>(RType, m_bInResource, m_ResourcePackTime, SoundName);

        // A failed creation is logged and not stored, so a later AddResource call with the same
        // name tries again.
        if (NewSoundClip != null)
            m_DB.Add(SoundName, NewSoundClip);
        else
            Debug.LogWarning("SoundClipDB:無法將[" + SoundName + "]加入資源庫");
    }


    /// <summary>
    /// Releases only entries whose location is AssetBundle. Every entry, released or not, stays in
    /// m_DB.
    /// </summary>
    public override void ReleaseAssetBundle()
    {
        foreach (IAssetElement SoundClipContainer in m_DB.Values)
        {
            if (SoundClipContainer.GetAssetLocation() == ENUM_AssetLocation.AssetBundle)
                SoundClipContainer.Release();
        }
    }
}

public static class SoundClipGenerator
{
    static TObjectCache<AudioClip> m_ObjectCache = new TObjectCache<AudioClip>("SoundCache");

    public static AudioClip GetClip(string SoundName)
    {
        if ((SoundName == null)
            || (SoundName.Length == 0))
            return null;

        ISoundClip SoundContainer;
        // A missing container and a container still loading both give null. Callers must handle
        // null and can retry later.
        SoundContainer = ResourceMgr.GetResource<ISoundClip>(ENUM_GameResourceType.Sound, new ResourceQuery(SoundName));

        if (SoundContainer == null)
        {
            // 曾經出現過，理論上不會發生!!
            Debug.LogWarning("資料庫中沒有[" + SoundName + "]料件");
            return null;
        }

        // The clip is not ready yet; a later call may succeed once loading finishes.
        if (!SoundContainer.IsLoaded())
        {
            // AssetBundle需要一點時間才能下載完成
            return null;
        }

        AudioClip NewEffectClip = m_ObjectCache.GetObjectFromCache(SoundName, SoundContainer, false);

        if (NewEffectClip == null)
            return null;

        return NewEffectClip;
    }

    public static void ClearAudioClips()
    {
        m_ObjectCache.Clear();
    }

    /// <summary>
    /// 準備PreLoad的料件，包含聲音
    /// </summary>
    /// <param name="DungeonDBFID"></param>
    /// <param name="EffectIDs"></param>
    /// <param name="MobIDs"></param>
    /// <param name="SoundNames"></param>
    public static void PreparePreLoad_ForStoryDungeon(int DungeonDBFID, List<int> EffectIDs, List<int> MobIDs, List<string> SoundNames)
    {

        // Dungeon names go straight into the list, while the other names pass through the
        // dictionary. So the same name can appear more than once in SoundNames.
        GetDungeonSound(DungeonDBFID, SoundNames);

        //靜態音效，需要先格古來
        Dictionary<string, bool> TmpSoundNames = new Dictionary<string, bool>();
        // Add throws on a duplicate key, so these seeded names must stay distinct. The helpers
        // below use the indexer, so overlap with them is harmless.
        TmpSoundNames.Add("sound129", true);
        TmpSoundNames.Add("sound012", true);
        TmpSoundNames.Add("sound009", true);
        TmpSoundNames.Add("sound008", true);
        TmpSoundNames.Add("music007", true);

        GetSounNameFromEffectID(EffectIDs, TmpSoundNames);

        GetSoundNameFromMobID(MobIDs, TmpSoundNames);

        // Appended in the dictionary's enumeration order, after the dungeon names.
        SoundNames.AddRange(TmpSoundNames.Keys);

        // The success flag is discarded. This call is made for its side effect of filling the
        // cache.
        CheckPreLoadSuccess(SoundNames);
    }

    /// <summary>
    /// 檢查預備下載的料件是否都已經下載
    /// </summary>
    /// <param name="SoundNames"></param>
    /// <returns></returns>
    public static bool CheckPreLoadSuccess(List<string> SoundNames)
    {
        // Only a failed cache add makes the result false. A missing resource is just logged. For
        // example, with ["a","b"], if "a" is missing and "b" caches, the result is true.
        bool bOK = true;

        foreach (string SoundName in SoundNames)
        {
            ISoundClip SoundContainer;
            SoundContainer = ResourceMgr.GetResource<ISoundClip>(ENUM_GameResourceType.Sound, new ResourceQuery(SoundName));

            if (SoundContainer == null)
            {
                Debug.LogWarning("資源[" + SoundName + "]不存在");
                continue;
            }

            if (!m_ObjectCache.AddObjectToCache(SoundName, SoundContainer))
                bOK = false;
        }

        if (bOK)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Public form that removes duplicates through a dictionary before appending the names to the
    /// caller's list.
    /// </summary>
    public static void GetSounNameFromEffectID(List<int> EffectIDs, List<string> SoundNames)
    {
        Dictionary<string, bool> TmpSoundNames = new Dictionary<string, bool>();

        GetSounNameFromEffectID(EffectIDs, TmpSoundNames);

        SoundNames.AddRange(TmpSoundNames.Keys);
    }

    static void GetSounNameFromEffectID(List<int> EffectIDs, Dictionary<string, bool> TmpSoundNames)
    {
        List<S_EffectSetting> TmpEffectSettings = new List<S_EffectSetting>();

        foreach (int EffectID in EffectIDs)
        {
            // Collects the settings of every effect ID into one shared list before any sound is
            // read.
            S_MagicSkillEffect_Tmp.GetAllEffectSetting(EffectID, TmpEffectSettings);
        }

        // Settings without a sound are skipped. The indexer keeps each sound name once.
        foreach (S_EffectSetting EffectSetting in TmpEffectSettings)
        {
            if ((EffectSetting.Sound == null)
                || (EffectSetting.Sound.Length == 0)
                )
                continue;

            TmpSoundNames[EffectSetting.Sound] = true;
        }
    }

    static void GetSoundNameFromMobID(List<int> MobIDs, Dictionary<string, bool> TmpSoundNames)
    {
        //怪物的音效
        foreach (int MobID in MobIDs)
        {
            // Unknown mob IDs are skipped.
            S_Mob_Tmp Mobtmp = GameDataDB.MobDB.GetData(MobID);

            if (Mobtmp == null)
                continue;

            if ((Mobtmp.ShowSound != null)
                && (Mobtmp.ShowSound.Length > 0)
                )
            {
                TmpSoundNames[Mobtmp.ShowSound] = true;
            }

            if ((Mobtmp.DeadSound != null)
                && (Mobtmp.DeadSound.Length > 0)
                )
            {
                TmpSoundNames[Mobtmp.DeadSound] = true;
            }
        }
    }

    /// <summary>
    /// An unknown dungeon adds nothing. Otherwise its BGMusic is added first, then the show and
    /// death sounds of each listed mob, so a mob listed twice contributes its sounds twice.
    /// </summary>
    static void GetDungeonSound(int DungeonDBFID, List<string> SoundNames)
    {
        S_Dungeon_Tmp DungeonInfo = GameDataDB.DungeonDB.GetData(DungeonDBFID);

        if (DungeonInfo == null)
            return;

        SoundNames.Add(DungeonInfo.BGMusic);

        List<int> TmpMobIDs = new List<int>();
        DungeonInfo.GetDungeonMobList(TmpMobIDs);

        foreach (int MobID in TmpMobIDs)
        {
            S_Mob_Tmp Mobtmp = GameDataDB.MobDB.GetData(MobID);

            if (Mobtmp == null)
                continue;

            if ((Mobtmp.ShowSound != null)
                && (Mobtmp.ShowSound.Length > 0)
                )
            {
                SoundNames.Add(Mobtmp.ShowSound);
            }

            if ((Mobtmp.DeadSound != null)
                && (Mobtmp.DeadSound.Length > 0)
                )
            {
                SoundNames.Add(Mobtmp.DeadSound);
            }
        };
    }
}
