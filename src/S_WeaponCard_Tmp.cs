//----------------------------------------------------------------------
//* Class: S_WeaponCard_Tmp
//* Desc: 魔法石。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;

//樣版
public class S_WeaponCard_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    public string Name;
    public string Name_EN;
    public int emWeaponCardType;
    public ENUM_Quality emQuality;
    public ENUM_CardAttr emCardAttr;
    public string IconNo;
    /// <summary>
    /// Skill IDs per weapon type. GetSkillIDOnWeaponCard_ForWeaponItem picks one according to the
    /// weapon's type.
    /// </summary>
    public int LightBowSkillID;
    public int HeaveBowSkillID;
    public int LightStaffSkillID;
    public int HeaveStaffSkillID;
    /// <summary>
    /// Base skill level for a level-1 card; higher card levels add on top of it.
    /// </summary>
    public int SkillIDMappingLv;
    public string Note;
    public int Store_Probability;
    public int Friend_Probability;

    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_WeaponCard_Tmp()
    {
    }

    /// <summary>
    /// 唯一的 GUID
    /// </summary>
    public int GetGUID()
    {
        return GUID;
    }

    /// <summary>
    /// 解析 Tmp
    /// </summary>
    /// <param name="JsonString"></param>
    public void ParseJson(string JsonString, I_BaseDBF Record)
    {
        Name = GameDataDB.TransStringByLanguageType(Name, Name_EN);
    }

    /// <summary>
    /// Returns the name wrapped as "[tag]Name[-]", with the tag chosen by emQuality. When Name is
    /// empty, it logs a warning and returns a fixed placeholder text.
    /// </summary>
    public string GetName_WithColor()
    {
        if (Name == null || Name == string.Empty)
        {
            Debug.LogWarning("GetName_WithColor:無法取得樣版的名稱");
            return "樣版的名稱不存在";
        }

        // Fallback tag for any quality not handled below; those qualities also log a warning.
        string Color = "[ffffff]";

        switch ((ENUM_Quality)emQuality)
        {
            case ENUM_Quality.Orange:
                Color = "[FFE26C]";
                break;

            case ENUM_Quality.Purple:
                Color = "[CF8DE8]";
                break;

            case ENUM_Quality.Blue:
                Color = "[2FBAF3]";
                break;

            case ENUM_Quality.Green:
                Color = "[A7E229]";
                break;


            // Normal and the three Soul qualities all share this one tag.
            case ENUM_Quality.Normal:
                //白色
                Color = "[E5D8D5]";
                break;

            case ENUM_Quality.Soul_1:
                Color = "[E5D8D5]";
                break;

            case ENUM_Quality.Soul_2:
                Color = "[E5D8D5]";
                break;

            case ENUM_Quality.Soul_3:
                Color = "[E5D8D5]";
                break;


            default:
                Debug.LogWarning("沒有針對品質[" + emQuality + "]設定色碼");
                break;

        }

        return string.Format("{0}{1}[-]", Color, Name);
    }
    //CombineWithOtherCard
    public static bool CheckCanMearge(int FromCardDBID, int ToCardDBID)
    {
        // Merging is allowed whenever both card IDs exist in the table; no other attribute is
        // compared.
        S_WeaponCard_Tmp FromTmp = GameDataDB.WeaponCardDB.GetData(FromCardDBID);
        S_WeaponCard_Tmp ToTmp = GameDataDB.WeaponCardDB.GetData(ToCardDBID);

        if (FromTmp == null || ToTmp == null)
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// 取得指定魔法石所附加的技能以及等級
    /// </summary>
    /// <returns></returns>
    public static void GetSkillIDOnWeaponCard_ForWeaponItem(int WeaponItemDBFID, S_CardData pCardData, ref int SkillID, ref int Lv)
    {
        // Outputs are reset first, so every early return leaves SkillID and Lv at 0.
        SkillID = 0;
        Lv = 0;

        if (pCardData == null) return;

        //武器DBFID
        S_Item_Tmp pItemTmp = GameDataDB.ItemDB.GetData(WeaponItemDBFID);
        // Only weapon items carry a weapon type that can pick a skill column.
        if (pItemTmp == null || pItemTmp.ItemType != ENUM_ItemType.Weapon)
        {
            return;
        }

        S_WeaponCard_Tmp pWeaponCardTmp = GameDataDB.WeaponCardDB.GetData(pCardData.iCardDBFID);
        if (pWeaponCardTmp == null)
        {
            return;
        }

        // A weapon type outside these four leaves SkillID at 0, but Lv is still computed below.
        // The level is SkillIDMappingLv plus the card level minus one, so a mapping of 3 and card
        // level 4 give 6.
        switch (pItemTmp.WeaponTmp.emWeaponType)
        {
            case ENUM_WeaponType.LightBow: SkillID = pWeaponCardTmp.LightBowSkillID; break;
            case ENUM_WeaponType.HeaveBow: SkillID = pWeaponCardTmp.HeaveBowSkillID; break;
            case ENUM_WeaponType.LightStaff: SkillID = pWeaponCardTmp.LightStaffSkillID; break;
            case ENUM_WeaponType.HeaveStaff: SkillID = pWeaponCardTmp.HeaveStaffSkillID; break;
        }

        //等參照對應的技能等級
        Lv = pWeaponCardTmp.SkillIDMappingLv +(pCardData.iLv - 1);
    }

    /// <summary>
    /// Resolves the card's skill ID and level for this weapon, then looks up the skill template for
    /// that pair. If any step above failed, the lookup receives SkillID 0 and Lv 0.
    /// </summary>
    public static S_WeaponSkill_Tmp GetWeaponSkillTmpOnWeaponCard_ForWeaponItem(int WeaponItemDBFID, S_CardData pCardData)
    {
        int SkillID = 0;
        int Lv = 0;
        GetSkillIDOnWeaponCard_ForWeaponItem(WeaponItemDBFID, pCardData, ref SkillID, ref Lv);
        //技能
        return S_WeaponSkill_Tmp.GetDataWithLvMapping(SkillID, Lv, true);        
    }
        
}
