//----------------------------------------------------------------------
//* Class: S_Dialogue_Tmp
//* Desc: 對話樣版。
//* Note:
//*----------------------------------------------------------------------

using UnityEngine;


//樣版
public class S_Dialogue_Tmp : I_BaseDBF
{
    //基本資訊
    public int GUID;
	public string Name;
	public string Name_EN;
    public string Note;
    public string Note_EN;
    public int Position; //目前文字放於哪裡 0:左上 1:右下
    public string ShowName;
    public string ShowName_EN;


    public string HeadImage; //大頭貼
    public ENUM_FadeInType emHeadImageFadeInType; //露出方式
    public float FadeInParam; //時間

    public ENUM_FadeInType emHeadImageFadeOutType; //消失方式
    public float FadeOutParam; //時間

    public string BGImage; //背景圖

    public float WaitTime; //本段文字最多顯示幾秒
    public int NextID; //底下不能再有文字了
    
    public string SpeechContent;
    public string SpeechContent_EN;

    public string SoundEffect; //音效
    public ENUM_DialogueEffect emEffectType; //大頭貼特效類型
    public string EffectParam;

    public float     fEffectParam_Time;
    public Color     fEffectParam_Color;
   
    //*--------------------------------------------------------------
    //No. : 建構子
    //Desc :
    //*--------------------------------------------------------------
    public S_Dialogue_Tmp()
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
		// Each display string is replaced by the pick between its default and _EN column. After
		// parsing, only Name, Note, ShowName and SpeechContent are meant to be read for display.
		Name = GameDataDB.TransStringByLanguageType(Name, Name_EN);
		Note = GameDataDB.TransStringByLanguageType(Note, Note_EN);
        ShowName = GameDataDB.TransStringByLanguageType(ShowName, ShowName_EN);
        SpeechContent = GameDataDB.TransStringByLanguageType(SpeechContent, SpeechContent_EN);
		// The "[L]" marker in table text becomes a real line break. Only SpeechContent gets this
		// conversion here.
		if (SpeechContent!=null) SpeechContent = SpeechContent.Replace ("[L]", "\n");


        // EffectParam is a raw string whose meaning depends on the effect type. It is decoded once
        // here into either fEffectParam_Time or fEffectParam_Color, and other effect types leave
        // both untouched.
        switch (emEffectType)
        {
            case ENUM_DialogueEffect.ImageIcon_Shark:
            case ENUM_DialogueEffect.Screen_Shark:
                // A non-numeric EffectParam makes TryParse set fEffectParam_Time to 0 instead of
                // failing.
                float.TryParse(EffectParam, out fEffectParam_Time);
                break;

            case ENUM_DialogueEffect.ImageIcon_Color:
            case ENUM_DialogueEffect.Screen_Color:
                //EffectParam 參數他也是色碼或色名
                string iEn = EffectParam.ToLower();
                // White is the fallback. Only the eight listed names, compared lower-cased, change
                // it, so "Red" gives red but any other text stays white.
                fEffectParam_Color = Color.white;
                if (iEn == "black")   fEffectParam_Color = Color.black;
                if (iEn == "blue")    fEffectParam_Color = Color.blue;
                if (iEn == "cyan") fEffectParam_Color = Color.cyan;
                if (iEn == "gray") fEffectParam_Color = Color.gray;
                if (iEn == "green") fEffectParam_Color = Color.green;
                if (iEn == "grey")    fEffectParam_Color = Color.grey;
                if (iEn == "red")     fEffectParam_Color = Color.red;
                if (iEn == "yellow")  fEffectParam_Color = Color.yellow;             
                break;
        }
    }
}
