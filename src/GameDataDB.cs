/*
 * Holds every game data table as a static field and fills them from text resources, along with a
 * numeric-ID string table for UI text. InitGameDB must run first to create the tables. The LoadDBF
 * coroutine then loads each resource in a fixed order, yielding between files, and stops at the
 * tier its level argument asks for. Each file goes through LoadFrom_ResourceFile, which splits the
 * text into one-record-per-line strings, hands them to the table, prunes certain keys and destroys
 * the asset. LoadLanguage picks a language file and parses its XML into LanguageDB, which StrID
 * reads; TransStringByLanguageType works from the current language setting instead.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public static class GameDataDB
{
    /// <summary>
    /// Each table stays null until InitGameDB creates it and holds no rows until a loader fills it;
    /// tables in a tier that LoadDBF skipped exist but stay empty.
    /// </summary>
    public static T_GameDB<S_WeaponSkill_Tmp> WeaponSkillDB;
    public static T_GameDB<S_WeaponSkillMapping_Tmp> WeaponSkillMappingDB;
    public static T_GameDB<S_MagicSkillEffect_Tmp> MagicSkillEffectDB;
    public static T_GameDB<S_Buff_Tmp> BuffDB;
    public static T_GameDB<S_LevelUp_Tmp> LevelUpDB;
    public static T_GameDB<S_Hero_Tmp> HeroDB;
    public static T_GameDB<S_RoleAttrPlus_Tmp> RoleAttrPlusDB;
    public static T_GameDB<S_Item_Tmp> ItemDB;
    public static T_GameDB<S_Dungeon_Tmp> DungeonDB;
    public static T_GameDB<S_DungeonDeploy_Tmp> DungeonDeployDB;
    public static T_GameDB<S_DungeonCompaign_Tmp> DungeonCompaignDB;
    public static T_GameDB<S_DungeonDropItem_Tmp> DungeonDropItemDB;
    public static T_GameDB<S_DropItemRate_Tmp> DropItemRateDB;
    public static T_GameDB<S_DropItemRule_Tmp> DropItemRuleDB;
    public static T_GameDB<S_RewardLevelUp_Tmp> RewardLevelUpDB;
    public static T_GameDB<S_EquipQuality_Tmp> EquipQualityDB;
    public static T_GameDB<S_Mob_Tmp> MobDB;
    public static T_GameDB<S_WeaponCard_Tmp> WeaponCardDB;
    public static T_GameDB<S_WeaponCardLv_Tmp> WeaponCardLvDB;
    public static T_GameDB<S_Pet_Tmp> PetDB;
    public static T_GameDB<S_PetLevelUp_Tmp> PetLevelUpDB;
    public static T_GameDB<S_PetStoneLevelUp_Tmp> PetStoneLevelUpDB;
    public static T_GameDB<S_PetBook_Tmp> PetBookDB;
    public static T_GameDB<S_PetTrainingReward_Tmp> PetTrainingRewardDB;
    public static T_GameDB<S_PetEvolution_Tmp> PetEvolutionDB;
    public static T_GameDB<S_Store_Tmp> StoreDB;
    public static T_GameDB<S_GiftBox_Tmp> GiftBoxDB;
    public static T_GameDB<S_RandGiftBox_Tmp> RandGiftBoxDB;
    public static T_GameDB<S_PVPReward_Tmp> PVPRewardDB;
    public static T_GameDB<S_PVPRewardPet_Tmp> PVPRewardPetDB;
    public static T_GameDB<S_Dialogue_Tmp> DialogueDB;
    public static T_GameDB<S_Quest_Tmp> QuestDB;
    public static T_GameDB<S_PvpNpc_Tmp> PvpNpcDB;
    public static T_GameDB<S_OpeningString_Tmp> OpeningStringDB;
    public static T_GameDB<S_UserGuide_Tmp> UserGuideDB;
    public static T_GameDB<S_UserGuideUIMapping_Tmp> UserGuideUIMappingDB;
    public static T_GameDB<S_WeaponCardBook_Tmp> WeaponCardBookDB;
    public static T_GameDB<S_RandRoleName_Tmp> RandRoleNameDB;
    public static T_GameDB<S_NameRule_Tmp> NameRuleDB;
    public static T_GameDB<S_StoryString_Tmp> StoryStringDB;
    public static T_GameDB<S_FunctionSwitch_Tmp> FunctionSwitchDB;
    public static T_GameDB<S_VIPSetting_Tmp> VIPSettingDB;
    public static T_GameDB<S_DTTreasure_Tmp> DTTreasureDB;
    public static T_GameDB<S_Lotto_Tmp> LottoDB;
    public static T_GameDB<S_AvatarCombine_Tmp> AvatarCombineDB;
    public static T_GameDB<S_MsgRule_Tmp> MsgRuleDB;

    /// <summary>
    /// Maps the numeric part of each ID_ element name to its text; null until LoadLanguage first
    /// runs, and rebuilt from scratch on every call.
    /// </summary>
    public static Dictionary<int, string> LanguageDB;
    public static T_GameDB<S_UserNote_Tmp> UserNoteDB = null; 
    private static C_ResourceWebPath m_WebDBFPath;
    private static C_ResourceWebPath m_WebLanguagePath;
    private static C_ResourceWebPath m_WebMapBlockPath;

    /// <summary>
    /// Registrations appended by either AddGameDB overload in call order; null until the first
    /// call.
    /// </summary>
    public static List<S_GameDBInfo> DBInfos;

    /// <summary>
    /// Records a table with its source file name and whether loading should clear it first;
    /// registering the same table twice appends a second entry rather than merging.
    /// </summary>
    public static void AddGameDB(I_GameDB pDB, string FileName, bool ClearData = false) {
        if (DBInfos == null) {
            DBInfos = new List<S_GameDBInfo>();
        }

        var Info = new S_GameDBInfo();
        Info.pDB = pDB;
        Info.FileName = FileName;
        Info.ClearData = ClearData;
        DBInfos.Add(Info);
    }

    /// <summary>
    /// Registers a file name alone, leaving the table reference null and ClearData false.
    /// </summary>
    public static void AddGameDB(string FileName) {
        //向目前遊戲資料庫中添加檢查項
        if (DBInfos == null) {
            DBInfos = new List<S_GameDBInfo>();
        }

        var Info = new S_GameDBInfo();
        Info.FileName = FileName;
        DBInfos.Add(Info);
    }

    /// <summary>
    /// Creates fresh, empty tables, each constructed with the resource name or names that LoadDBF
    /// later loads into it. Calling this again replaces the instances, so every previously loaded
    /// row is discarded. Tables given an array, such as WeaponSkill and Item, draw their rows from
    /// several files.
    /// </summary>
    public static void InitGameDB()
    {
        UserNoteDB = new T_GameDB<S_UserNote_Tmp>("UserNote");
        WeaponSkillDB = new T_GameDB<S_WeaponSkill_Tmp>(new string[]{"WeaponSkill", "WeaponSkill2", "WeaponSkill3"});
        WeaponSkillMappingDB = new T_GameDB<S_WeaponSkillMapping_Tmp>("WeaponSkillMapping");
        MagicSkillEffectDB = new T_GameDB<S_MagicSkillEffect_Tmp>("WeaponSkillEffect");
        BuffDB = new T_GameDB<S_Buff_Tmp>("Buff");
        LevelUpDB = new T_GameDB<S_LevelUp_Tmp>("LevelUp");
        HeroDB = new T_GameDB<S_Hero_Tmp>("Hero");
        RoleAttrPlusDB = new T_GameDB<S_RoleAttrPlus_Tmp>("RoleAttrPlus");
        ItemDB = new T_GameDB<S_Item_Tmp>(new string[]{"Item", "Weapon", "Armor"});
        DungeonDB = new T_GameDB<S_Dungeon_Tmp>("Dungeon");
        DungeonDeployDB = new T_GameDB<S_DungeonDeploy_Tmp>("DungeonDeploy");
        DungeonCompaignDB = new T_GameDB<S_DungeonCompaign_Tmp>("DungeonCompaign");
        DungeonDropItemDB = new T_GameDB<S_DungeonDropItem_Tmp>("DungeonDropItem");
        DropItemRateDB = new T_GameDB<S_DropItemRate_Tmp>("DropItemRate");
        DropItemRuleDB = new T_GameDB<S_DropItemRule_Tmp>("DropItemRule");
        RewardLevelUpDB = new T_GameDB<S_RewardLevelUp_Tmp>("RewardLevelUp");
        EquipQualityDB = new T_GameDB<S_EquipQuality_Tmp>("EquipQuality");
        MobDB = new T_GameDB<S_Mob_Tmp>("Mob");
        WeaponCardDB = new T_GameDB<S_WeaponCard_Tmp>("WeaponCard");
        WeaponCardLvDB = new T_GameDB<S_WeaponCardLv_Tmp>("WeaponCardLv");
        PetDB = new T_GameDB<S_Pet_Tmp>("Pet");
        PetLevelUpDB = new T_GameDB<S_PetLevelUp_Tmp>("PetLevelUp");
        PetStoneLevelUpDB = new T_GameDB<S_PetStoneLevelUp_Tmp>("PetStoneLevelUp");
        PetBookDB = new T_GameDB<S_PetBook_Tmp>("PetBook");
        PetTrainingRewardDB = new T_GameDB<S_PetTrainingReward_Tmp>("PetTrainingReward");
        PetEvolutionDB = new T_GameDB<S_PetEvolution_Tmp>("PetEvolution");
        StoreDB = new T_GameDB<S_Store_Tmp>("Store");
        GiftBoxDB = new T_GameDB<S_GiftBox_Tmp>("GiftBox");
        RandGiftBoxDB = new T_GameDB<S_RandGiftBox_Tmp>("RandGiftBox");
        PVPRewardDB = new T_GameDB<S_PVPReward_Tmp>("PVPReward");
        PVPRewardPetDB = new T_GameDB<S_PVPRewardPet_Tmp>("PVPRewardPet");
        DialogueDB = new T_GameDB<S_Dialogue_Tmp>("Dialogue");
        QuestDB = new T_GameDB<S_Quest_Tmp>("Quest");
        PvpNpcDB = new T_GameDB<S_PvpNpc_Tmp>("PvpNpc");
        OpeningStringDB = new T_GameDB<S_OpeningString_Tmp>("OpeningString");
        UserGuideDB = new T_GameDB<S_UserGuide_Tmp>("UserGuide");
        UserGuideUIMappingDB = new T_GameDB<S_UserGuideUIMapping_Tmp>("UserGuideUIMapping");
        WeaponCardBookDB = new T_GameDB<S_WeaponCardBook_Tmp>("WeaponCardBook");
        RandRoleNameDB = new T_GameDB<S_RandRoleName_Tmp>("RandRoleName");
        StoryStringDB = new T_GameDB<S_StoryString_Tmp>("StoryString");
        NameRuleDB = new T_GameDB<S_NameRule_Tmp>("NameRule");
        MsgRuleDB = new T_GameDB<S_MsgRule_Tmp>("MsgRule");
        FunctionSwitchDB = new T_GameDB<S_FunctionSwitch_Tmp>("FunctionSwitch");
        VIPSettingDB = new T_GameDB<S_VIPSetting_Tmp>("VIPSetting");
        DTTreasureDB = new T_GameDB<S_DTTreasure_Tmp>("DailyTargetTreasure");
        LottoDB = new T_GameDB<S_Lotto_Tmp>("Lotto");
        AvatarCombineDB = new T_GameDB<S_AvatarCombine_Tmp>("AvatarCombine");

    }

    /// <summary>
    /// Coroutine that loads one file per frame: each yield return 0 lets Unity resume it on the
    /// next frame, so other frame updates keep running between files. The base set always loads. Lv
    /// at or above Level3 adds the hero, item and pet tables, and Level4 or above adds the rest, so
    /// a Level4 call loads all three groups. The final yield return true marks completion.
    /// </summary>
    public static IEnumerator LoadDBF(ENUM_GameDB_Lv Lv) {

        float startTime = Time.realtimeSinceStartup;

        LoadFrom_ResourceFile<S_UserNote_Tmp>(UserNoteDB, GetResourcePath_DBF("UserNote"), true); 
        yield return 0;

        LoadFrom_ResourceFile<S_MagicSkillEffect_Tmp>(MagicSkillEffectDB, GetResourcePath_DBF("WeaponSkillEffect"), true);
        yield return 0;
        LoadFrom_ResourceFile<S_Buff_Tmp>(BuffDB, GetResourcePath_DBF("Buff"), true);
        yield return 0;

        LoadFrom_ResourceFile<S_Mob_Tmp>(MobDB, GetResourcePath_DBF("Mob"), true);
        yield return 0;

        // WeaponSkillDB spans three files: only the first load clears the table, and the next two
        // pass false so their rows are appended. Passing true on a later file would wipe the rows
        // of the earlier ones.
        LoadFrom_ResourceFile<S_WeaponSkill_Tmp>(WeaponSkillDB, GetResourcePath_DBF("WeaponSkill"), true);
        yield return 0;
        LoadFrom_ResourceFile<S_WeaponSkill_Tmp>(WeaponSkillDB, GetResourcePath_DBF("WeaponSkill2"), false);
        yield return 0;
        LoadFrom_ResourceFile<S_WeaponSkill_Tmp>(WeaponSkillDB, GetResourcePath_DBF("WeaponSkill3"), false);
        yield return 0;

        LoadFrom_ResourceFile<S_WeaponSkillMapping_Tmp>(WeaponSkillMappingDB, GetResourcePath_DBF("WeaponSkillMapping"), true);
        yield return 0;

        if (Lv >= ENUM_GameDB_Lv.Level3) {
            LoadFrom_ResourceFile<S_Hero_Tmp>(HeroDB, GetResourcePath_DBF("Hero"), true);
            yield return 0;
            // Same pattern for ItemDB: Item clears the table, then Weapon and Armor append to it.
            LoadFrom_ResourceFile<S_Item_Tmp>(ItemDB, GetResourcePath_DBF("Item"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_Item_Tmp>(ItemDB, GetResourcePath_DBF("Weapon"), false);
            yield return 0;
            LoadFrom_ResourceFile<S_Item_Tmp>(ItemDB, GetResourcePath_DBF("Armor"), false);
            yield return 0;
            LoadFrom_ResourceFile<S_AvatarCombine_Tmp>(AvatarCombineDB, GetResourcePath_DBF("AvatarCombine"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_LevelUp_Tmp>(LevelUpDB, GetResourcePath_DBF("LevelUp"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_Pet_Tmp>(PetDB, GetResourcePath_DBF("Pet"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_PetLevelUp_Tmp>(PetLevelUpDB, GetResourcePath_DBF("PetLevelUp"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_PetStoneLevelUp_Tmp>(PetStoneLevelUpDB, GetResourcePath_DBF("PetStoneLevelUp"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_PetBook_Tmp>(PetBookDB, GetResourcePath_DBF("PetBook"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_PetTrainingReward_Tmp>(PetTrainingRewardDB, GetResourcePath_DBF("PetTrainingReward"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_PetEvolution_Tmp>(PetEvolutionDB, GetResourcePath_DBF("PetEvolution"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_RoleAttrPlus_Tmp>(RoleAttrPlusDB, GetResourcePath_DBF("RoleAttrPlus"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_WeaponCard_Tmp>(WeaponCardDB, GetResourcePath_DBF("WeaponCard"), true);
            yield return 0;
        }

        if (Lv >= ENUM_GameDB_Lv.Level4) {
            LoadFrom_ResourceFile<S_WeaponCardLv_Tmp>(WeaponCardLvDB, GetResourcePath_DBF("WeaponCardLv"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_Dungeon_Tmp>(DungeonDB, GetResourcePath_DBF("Dungeon"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_DungeonDeploy_Tmp>(DungeonDeployDB, GetResourcePath_DBF("DungeonDeploy"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_DungeonCompaign_Tmp>(DungeonCompaignDB, GetResourcePath_DBF("DungeonCompaign"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_DungeonDropItem_Tmp>(DungeonDropItemDB, GetResourcePath_DBF("DungeonDropItem"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_DropItemRate_Tmp>(DropItemRateDB, GetResourcePath_DBF("DropItemRate"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_DropItemRule_Tmp>(DropItemRuleDB, GetResourcePath_DBF("DropItemRule"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_RewardLevelUp_Tmp>(RewardLevelUpDB, GetResourcePath_DBF("RewardLevelUp"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_EquipQuality_Tmp>(EquipQualityDB, GetResourcePath_DBF("EquipQuality"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_Dialogue_Tmp>(DialogueDB, GetResourcePath_DBF("Dialogue"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_Store_Tmp>(StoreDB, GetResourcePath_DBF("Store"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_Quest_Tmp>(QuestDB, GetResourcePath_DBF("Quest"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_GiftBox_Tmp>(GiftBoxDB, GetResourcePath_DBF("GiftBox"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_RandGiftBox_Tmp>(RandGiftBoxDB, GetResourcePath_DBF("RandGiftBox"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_PVPReward_Tmp>(PVPRewardDB, GetResourcePath_DBF("PVPReward"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_PVPRewardPet_Tmp>(PVPRewardPetDB, GetResourcePath_DBF("PVPRewardPet"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_StoryString_Tmp>(StoryStringDB, GetResourcePath_DBF("StoryString"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_UserGuide_Tmp>(UserGuideDB, GetResourcePath_DBF("UserGuide"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_UserGuideUIMapping_Tmp>(UserGuideUIMappingDB, GetResourcePath_DBF("UserGuideUIMapping"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_NameRule_Tmp>(NameRuleDB, GetResourcePath_DBF("NameRule"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_MsgRule_Tmp>(MsgRuleDB, GetResourcePath_DBF("MsgRule"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_FunctionSwitch_Tmp>(FunctionSwitchDB, GetResourcePath_DBF("FunctionSwitch"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_PvpNpc_Tmp>(PvpNpcDB, GetResourcePath_DBF("PvpNpc"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_OpeningString_Tmp>(OpeningStringDB, GetResourcePath_DBF("OpeningString"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_WeaponCardBook_Tmp>(WeaponCardBookDB, GetResourcePath_DBF("WeaponCardBook"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_RandRoleName_Tmp>(RandRoleNameDB, GetResourcePath_DBF("RandRoleName"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_VIPSetting_Tmp>(VIPSettingDB, GetResourcePath_DBF("VIPSetting"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_DTTreasure_Tmp>(DTTreasureDB, GetResourcePath_DBF("DailyTargetTreasure"), true);
            yield return 0;
            LoadFrom_ResourceFile<S_Lotto_Tmp>(LottoDB, GetResourcePath_DBF("Lotto"), true);
            yield return 0;
        }

        // Elapsed real time for the whole sequence, including the frames spent waiting between
        // files.
        float LoadTime = Time.realtimeSinceStartup - startTime;

        Debug.Log("LoadDBF_FromResource Finish [" + (int)(LoadTime * 1000f) + "ms]");
        yield return true;
    }

    /// <summary>
    /// Loads only the Mob table: it recreates MobDB, prepares ResourceMgr's DBF resources before
    /// the load, then prepares its Monster resources after.
    /// </summary>
    public static IEnumerator LoadMobDBF_FromResource() {
        MobDB = new T_GameDB<S_Mob_Tmp>("Mob");
        ResourceMgr.Init();
        ResourceMgr.InitResourceDB_ForUnitTest(ENUM_GameResourceType.DBF);

        LoadFrom_ResourceFile<S_Mob_Tmp>(MobDB, GetResourcePath_DBF("Mob"), true);
        yield return 0;

        ResourceMgr.InitResourceDB_ForUnitTest(ENUM_GameResourceType.Monster);

        yield return true;
    }

    /// <summary>
    /// Recreates DialogueDB alone and loads it, leaving every other table as it was.
    /// </summary>
    public static IEnumerator LoadDialogueDBF_FromResource()
    {
        DialogueDB = new T_GameDB<S_Dialogue_Tmp>("Dialogue");

        LoadFrom_ResourceFile<S_Dialogue_Tmp>(DialogueDB, GetResourcePath_DBF("Dialogue"), true);
        yield return 0;

        yield return true;
    }

    public static IEnumerator LoadShowGiftBoxUnityDBF_FromResource()
    {
        Debug.LogWarning("需要重新實作");

        yield return true;
    }

    /// <summary>
    /// Resource names are used unchanged as the lookup key, so the name given here is exactly what
    /// DBFGenerator receives.
    /// </summary>
    private static string GetResourcePath_DBF(string FileName) {
        return FileName;
    }

    /// <summary>
    /// Chooses the language file from the current language type. Both Chinese types share
    /// Client_TC, and simplified text is converted later, entry by entry. English uses Client_EN,
    /// and any other type logs a warning and keeps Client_TC. LanguageDB is emptied before the text
    /// is fetched, so a missing or empty file leaves it empty rather than still holding the
    /// previous language.
    /// </summary>
    public static void LoadLanguage() {
        string LanguageFile = "Client_TC";

        switch (C_ResourceControl.NowLanguageType) {
            case ENUM_LanguageType.TraditionalChinese:
            case ENUM_LanguageType.SimplifiedChinese:
                LanguageFile = "Client_TC";
                break;
            case ENUM_LanguageType.English:
                LanguageFile = "Client_EN";
                break;
            default:
                Debug.LogWarning("沒有針對[" + C_ResourceControl.NowLanguageType + "]設定要載入的語言檔");
                break;
        }

        string PreMsg = "Load Language From [" + LanguageFile + "] Loading ";
        Debug.Log(PreMsg);

        if (LanguageDB == null) {
            LanguageDB = new Dictionary<int, string>();
        }
        LanguageDB.Clear();

        TextAsset TextAsset = LanguageTextGenerator.GetText(LanguageFile);

        if ((TextAsset == null) || (TextAsset.text.Length == 0)) {
            Debug.LogError("無法載入[" + LanguageFile + "]");
            return;
        }
        LoadLanguageFile(PreMsg, TextAsset.text);

        // The asset is released only after its text has been copied into LanguageDB; the early
        // return above skips this.
        GameObject.Destroy(TextAsset);
    }

    /// <summary>
    /// Parses the text as XML and takes each direct child of the root element as one entry,
    /// skipping nodes with an empty name or empty text. The time taken and the final entry count
    /// are logged after PreMsg.
    /// </summary>
    public static void LoadLanguageFile(string PreMsg, string LanguageData) {
        if ((LanguageData == null) || (LanguageData.Length == 0)) {
            Debug.LogError(PreMsg + "Error: Language Node Not Exist");
            return;
        }

        float CovertTime;
        float startTime = Time.realtimeSinceStartup;
        XmlDocument doc = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched while the XML loads.
        doc.XmlResolver = null;
        doc.LoadXml(LanguageData);
        XmlElement xmlElement = doc.DocumentElement;
        XmlNodeList nodeList = xmlElement.ChildNodes;

        foreach (XmlNode node in nodeList) {
            string LanguageName = node.Name;
            string LanguageText = node.InnerText;

            if (LanguageName == null || LanguageName.Length == 0) {
                continue;
            }

            if (LanguageText == null || LanguageText.Length == 0) {
                continue;
            }

            // The prefix may sit anywhere in the name, but the ID is always cut from character 3
            // on. ID_125 yields 125, while a name like XID_5 yields D_5, fails TryParse and is
            // skipped with a warning.
            const string LanguageNamePre = "ID_";
            int langNameIndex = LanguageName.IndexOf(LanguageNamePre);
            if (langNameIndex == -1) {
                continue;
            }

            string sLanguageId = LanguageName.Substring(LanguageNamePre.Length);

            if (sLanguageId == null || sLanguageId.Length == 0) {
                continue;
            }

            int iLanguageID = 0;

            if (!int.TryParse(sLanguageId, out iLanguageID)) {
                Debug.LogWarning(string.Format("語言檔有不正確使用ID: {0}", LanguageName));
                continue;
            }

            // On a duplicate ID the first occurrence is kept and later ones are only logged.
            if (LanguageDB.ContainsKey(iLanguageID)) {
                Debug.LogWarning(string.Format("語言檔有重複使用的ID: {0}", LanguageName));
                continue;
            }

            // Simplified Chinese reuses the traditional file and converts each string once here,
            // so lookups through StrID need no further conversion.
            if (C_ResourceControl.NowLanguageType == ENUM_LanguageType.SimplifiedChinese) {
                LanguageDB.Add(iLanguageID, ChineseConvertor.TCtoSC(LanguageText));
            } else {
                LanguageDB.Add(iLanguageID, LanguageText);
            }
        }
        CovertTime = Time.realtimeSinceStartup - startTime;
        Debug.Log(((((PreMsg + "OK [" + (int)(CovertTime * 1000)) + "ms]") + " size[") + LanguageDB.Count) + "]");
    }

    //由StrID取得語言表內的字串
    public static string StrID(int id) {
        // Requires LoadLanguage to have run, since LanguageDB is read without a null check; an
        // unknown id returns an empty string. When the debug HUD setting is on, the id is
        // prefixed: id 42 with text Start returns (42)Start.
        if (LanguageDB.ContainsKey(id)) {
            Project1App_DebugSetting TheDebugSetting = Project1App.instance.GetDebugSetting();
            if (TheDebugSetting != null && TheDebugSetting.HudSetting.ShowStrNumber == true) {
                return string.Format("({0}){1}", id, LanguageDB[id]);
            }
            return LanguageDB[id];
        }

        return string.Empty;
    }

    //將OrgString依目前系統語言類型來轉換成對應的字串
    public static string TransStringByLanguageType(string OrgString, params object[] OtherString) {
        // Null or empty input is returned as is. Traditional Chinese returns OrgString unchanged
        // and Simplified Chinese returns its converted form, so OrgString is taken to be
        // traditional Chinese text.
        if ((OrgString == null) || (OrgString.Length == 0)) {
            return OrgString;
        }

        switch (C_ResourceControl.NowLanguageType) {
            case ENUM_LanguageType.TraditionalChinese:
            case ENUM_LanguageType.SimplifiedChinese:
                if (C_ResourceControl.NowLanguageType == ENUM_LanguageType.SimplifiedChinese) {
                    return ChineseConvertor.TCtoSC(OrgString);
                }
                return OrgString;
            case ENUM_LanguageType.English:
                // For English the replacement comes from OtherString at the language type's
                // integer value minus two. If OtherString is too short, the method falls back
                // silently; a null or empty entry logs a warning first. Either way OrgString is
                // returned.
                int iIndex = (int)C_ResourceControl.NowLanguageType;
                iIndex -= 2;
                //英文的語系代表是第三個

                if ((OtherString != null) && (OtherString.Length >= iIndex + 1)) {
                    if (OtherString[iIndex] == null) {
                        Debug.LogWarning("字串[" + OrgString + "]提供語系[" + C_ResourceControl.NowLanguageType + "]對應的子串是空的");
                    } else {
                        string retStr = OtherString[iIndex] as string;

                        if (retStr.Length == 0) {
                            Debug.LogWarning("字串[" + OrgString + "]提供語系[" + C_ResourceControl.NowLanguageType + "]對應的子串是空的");
                        } else {
                            return retStr;
                        }
                    }
                }
                break;
            default:
                Debug.LogWarning("未針對[" + C_ResourceControl.NowLanguageType + "]類型設計要轉換的方式");
                break;
        }

        return OrgString;
    }

    /// <summary>
    /// Turns a relative path into one under the folder above Application.dataPath; a path holding a
    /// colon, such as C:\Data, or starting with two backslashes is returned unchanged. For example
    /// Data becomes dataPath\..\Data, and NeedEnd true adds a trailing backslash. Null or empty
    /// input gives an empty string.
    /// </summary>
    private static string MakePath(string Source, bool NeedEnd) {
        if ((Source == null) || (Source.Length == 0)) {
            return string.Empty;
        }

        int TheI = Source.IndexOf(":");
        bool b = Source.StartsWith(@"\\");
        string NewString = Source;

        if ((TheI == -1) && (b == false)) {
            NewString = Application.dataPath + @"\..\" + Source;
            if (NeedEnd) {
                NewString = NewString + @"\";
            }
        }

        return NewString;
    }

    /// <summary>
    /// Loads one resource into GameDB. It returns false, without reporting loading progress, when
    /// the asset is missing or empty. OldCounter lets the log report only the rows this file added,
    /// which matters when several files append to one table: 120 rows before and 200 after logs
    /// size[80].
    /// </summary>
    private static bool LoadFrom_ResourceFile<T>(T_GameDB<T> GameDB, string FileName, bool ClearData) where T : I_BaseDBF {
        if (ClearData) {
            GameDB.Clear();
        }

        string strTypeName = typeof(T).Name;

        string PreMsg = "Load DBF[" + strTypeName + "] From [" + FileName + "] ";

        float CovertTime;
        float LoadCount = 0;
        float startTime = Time.realtimeSinceStartup;
        int OldCounter = GameDB.GetDataSize();

        //利用FileName取得TextAsset
        TextAsset TheTextAsset = DBFGenerator.GetTextAsset(FileName);

        if ((TheTextAsset == null) || (TheTextAsset.text.Length == 0)) {
            Debug.LogError("無法遊戲資料庫[" + FileName + "]的TextAsset");
            return false;
        }

        //load完了，開始處理
        LoadCount = Time.realtimeSinceStartup - startTime;
        // Each non-empty line becomes one string record; turning them into rows is left to the
        // table.
        List<string> DataList = CovertDataToStringList(TheTextAsset.text);
        GameDB.AddDataFromString(DataList);
        // Pruning runs after every file, so for tables fed by several files it repeats after each
        // append.
        ProcessForReviewVersion<T>(GameDB);
        Object.Destroy(TheTextAsset);

        CovertTime = Time.realtimeSinceStartup - startTime;
        // Load is the time taken to fetch the asset; Covert is measured from the same start, so it
        // includes that fetch time too.
        Debug.Log((PreMsg + "OK [Load: " + (int)(LoadCount * 1000) + "ms") + " + Covert: " + (int)(CovertTime * 1000) + "ms] size[" + (GameDB.GetDataSize() - OldCounter) + "]");

        // Each successful file advances the loading UI by its file name.
        UI_IOnLoading.Instance.AddResourceValue(FileName);
        return true;
    }

    /// <summary>
    /// Matches the table by its closed generic type, so StoreDB, QuestDB and FunctionSwitchDB must
    /// already exist from InitGameDB, or calling GetType on them throws. With the flag set to false
    /// here, only the Store table is touched: keys 10005 and 10006 are passed to DelDataFromString.
    /// The Quest and FunctionSwitch branches then do nothing.
    /// </summary>
    private static void ProcessForReviewVersion<T>(T_GameDB<T> GameDB) {
        bool ISReviewVersion = false;

        if (System.Object.ReferenceEquals(StoreDB.GetType(), GameDB.GetType())) {
            if (ISReviewVersion) {
                GameDB.DelDataFromString(10007);
                GameDB.DelDataFromString(10008);
            } else {
                GameDB.DelDataFromString(10005);
                GameDB.DelDataFromString(10006);
            }
        } else
        if (System.Object.ReferenceEquals(QuestDB.GetType(), GameDB.GetType())) {
            if (ISReviewVersion) {
                GameDB.DelDataFromString(20102);
                GameDB.DelDataFromString(20107);
            }
        }
        else
        if (System.Object.ReferenceEquals(FunctionSwitchDB.GetType(), GameDB.GetType()))
        {
            if (ISReviewVersion)
            {
                GameDB.DelDataFromString(20);
                GameDB.DelDataFromString(24);
                GameDB.DelDataFromString(30);
            }
        }
    }

    /// <summary>
    /// Parses text into objects, one JSON record per line, dropping lines that fail to deserialize;
    /// CovertDataToObject logs those. Splitting on CR and LF separately turns each CRLF into an
    /// extra empty element, which the empty check skips.
    /// </summary>
    public static List<object> CovertData<T>(string FileName, string txt) {
        List<object> ListData = new List<object>();
        string delims = "\r\n";
        string[] Lines = txt.Split(delims.ToCharArray());

        foreach (string strLine in Lines) {
            if (strLine == string.Empty) {
                continue;
            }

            object obj = CovertDataToObject<T>(FileName, strLine);
            if (obj == null) {
                continue;
            }

            ListData.Add(obj);
        }

        return ListData;
    }

    public static object CovertDataToObject<T>(string FileName, string str) {
        try {
            // LitJson fills the object first; a type implementing I_BaseDBF then also receives the
            // raw line through ParseJson, with itself as the target.
            T unit = JsonMapper.ToObject<T>(str);

            if (unit is I_BaseDBF) {
                I_BaseDBF Pida = unit as I_BaseDBF;

                Pida.ParseJson(str, Pida);
            }
            return unit;
        } catch (System.Exception e) {
            Debug.LogError(e);
            Debug.LogError("[" + FileName + "]資料反序列化錯誤:" + str);
        }
        return null;
    }

    /// <summary>
    /// Same line split as CovertData, but the raw strings are kept: a CRLF b splits into a, an
    /// empty element and b, and returns a and b.
    /// </summary>
    public static List<string> CovertDataToStringList(string txt) {
        List<string> ListData = new List<string>();
        string delims = "\r\n";
        string[] Lines = txt.Split(delims.ToCharArray());

        foreach (string strLine in Lines) {
            if (strLine.Length == 0) {
                continue;
            }
            ListData.Add(strLine);
        }

        return ListData;
    }
}
