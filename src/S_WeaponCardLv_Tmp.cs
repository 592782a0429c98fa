//----------------------------------------------------------------------
//* Class: S_WeaponCardLv_Tmp
//* Desc: 魔法石等級。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;

//樣版
public class S_WeaponCardLv_Tmp : I_BaseDBF
{

    //基本資訊
    public int GUID;
    /// <summary>
    /// Each column holds the experience value for this level at one quality.
    /// </summary>
    public int White; //白
    public int Green; //綠
    public int Blue; //藍
    public int Purple; //紫
    public int Orange; //橙
    public int Soul_1; //魂1
    public int Soul_2; //魂2
    public int Soul_3; //魂3

    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_WeaponCardLv_Tmp()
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
    }
    /// <summary>
    /// 取得魔法石指定等級的經驗值
    /// </summary>
    public static int GetCardLvExp(int Lv, ENUM_Quality emQuality)
    {
        // The level number is used directly as the table GUID.
        S_WeaponCardLv_Tmp iTmp = GameDataDB.WeaponCardLvDB.GetData(Lv);
        if (iTmp == null)
        {
            // A missing level logs a warning and counts as 0 experience.
            Debug.LogWarning("無法取得魔法石等級升級樣版[" + Lv + "]");
            return 0;
        }

        // Quality selects the column; for example, level 5 with Purple returns row 5's Purple
        // value. Any quality not listed returns 0.
        switch (emQuality)
        {
            case ENUM_Quality.Normal: return iTmp.White;
            case ENUM_Quality.Green: return iTmp.Green;
            case ENUM_Quality.Blue: return iTmp.Blue;
            case ENUM_Quality.Purple: return iTmp.Purple;
            case ENUM_Quality.Orange: return iTmp.Orange;
            case ENUM_Quality.Soul_1: return iTmp.Soul_1;
            case ENUM_Quality.Soul_2: return iTmp.Soul_2;
            case ENUM_Quality.Soul_3: return iTmp.Soul_3;
            default:
                return 0;
        }
    }
}
