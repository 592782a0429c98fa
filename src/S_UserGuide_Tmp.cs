//----------------------------------------------------------------------
//* Class: S_UserGuide_Tmp
//* Desc: 新手教學設定提示。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;

//樣版
public class S_UserGuide_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
    public string Name;

    public string GUIName;

    public string Desc1;
    public string Desc1_EN;

    public string Desc2;
    public string Desc2_EN;

    public string Desc3;
    public string Desc3_EN;

    public string Desc4;
    public string Desc4_EN;

    public string Desc5;
    public string Desc5_EN;

    public string Desc6;
    public string Desc6_EN;

    public string Desc7;
    public string Desc7_EN;

    public string Desc8;
    public string Desc8_EN;

    public string Desc9;
    public string Desc9_EN;

    public string Desc10;
    public string Desc10_EN;

    public int NextID;
    public int UseBG; //點擊和顯示文字是否不在同一個畫面
    public int UseTapLab; //教學文字是否要區分左右側

    public string EndAction;
    public int LinkDelayTime;

    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_UserGuide_Tmp()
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
        // Each of the ten description pairs is localised in place through TransString, so after
        // parsing Desc1 to Desc10 hold the display text with real line breaks.
        TransString(ref Desc1, Desc1_EN);
        TransString(ref Desc2, Desc2_EN);
        TransString(ref Desc3, Desc3_EN);
        TransString(ref Desc4, Desc4_EN);
        TransString(ref Desc5, Desc5_EN);
        TransString(ref Desc6, Desc6_EN);
        TransString(ref Desc7, Desc7_EN);
        TransString(ref Desc8, Desc8_EN);
        TransString(ref Desc9, Desc9_EN);
        TransString(ref Desc10, Desc10_EN);

    }

    /// <summary>
    /// Resolves one description by reference, with OtherString carrying its English alternative.
    /// </summary>
    private void TransString(ref string TargetStr, params object[] OtherString)
    {
        // A null or empty default description is left as it is, and its _EN column is ignored.
        // Such a step therefore stays empty even if the English column has text.
        if (TargetStr == null || TargetStr.Length == 0)
        {
            return;
        }
        TargetStr = GameDataDB.TransStringByLanguageType(TargetStr, OtherString);
        // "[L]" markers become newline characters after the language pick.
        if (TargetStr != null) TargetStr = TargetStr.Replace("[L]", "\n");
    }
}
