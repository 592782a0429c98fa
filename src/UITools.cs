/*
 * Static helpers that drive NGUI widgets from game values: digit sprites for numbers, star sprites
 * for ranks, quality colour tags, names and icons, progress bars with a text line, and colour tags
 * stripped from names. The Init methods fill sprite lists by child name under a container. The
 * matching Show methods hide every sprite in the list before making only the needed ones visible,
 * so a list filled once can be redrawn with new values any number of times.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public static class UITools
{
    /// <summary>
    /// Clears the list and fills it with NumberCount sprites looked up by the name PreStr + i +
    /// EndStr for i from 1 to NumberCount. With PreStr "Num", an empty EndStr and a count of 3, it
    /// looks up Num1, Num2 and Num3 in that order.
    /// </summary>
    public static void InitNumberSprite(GameObject BaseGUI, string PreStr, string EndStr, List<NGUISprite> NumberSprites, int NumberCount)
    {
        NumberSprites.Clear();
        for (int i = 1; i <= NumberCount; i++)
        {
            string TempStr = string.Format("{0}{1}{2}", PreStr, i, EndStr);
            NGUISprite pSprite = NGUICustomTools.GetChild<NGUISprite>(BaseGUI, TempStr);
            NumberSprites.Add(pSprite);
        }

    }

    public static void ShowNumberSprite(int Number, List<NGUISprite> NumberSprites, UINumberType UIType, UINumberSide Side = UINumberSide.Left)
    {
        // A null list is ignored; every sprite is hidden first so digits from an earlier, longer
        // number do not stay on screen.
        if (NumberSprites == null) { return; }

        int count = NumberSprites.Count;
        foreach (NGUISprite pSprite in NumberSprites)
        {
            pSprite.SetVisible(false);
        }

        // Negative numbers leave all sprites hidden.
        if (Number < 0)
        {
            return;
        }

        List<int> NumberList = new List<int>();
        // Digits are stored most significant first, one per entry, for values 0 to 9999: 305
        // becomes 3, 0, 5 and 7 becomes just 7.
        if (Number >= 1000)
        {
            NumberList.Add(Number / 1000);
            Number = Number % 1000;
            NumberList.Add(Number / 100);
            Number = Number % 100;
            NumberList.Add(Number / 10);
            NumberList.Add(Number % 10);
        }
        else if (Number >= 100)
        {
            NumberList.Add(Number / 100);
            Number = Number % 100;
            NumberList.Add(Number / 10);
            NumberList.Add(Number % 10);
        }
        else if (Number >= 10)
        {
            NumberList.Add(Number / 10);
            NumberList.Add(Number % 10);
        }
        else
        {
            NumberList.Add(Number);
        }

        if (Side == UINumberSide.Left)
        {
            ShowNumberOnNumberSprite_LeftSide(NumberList, NumberSprites, UIType);
        }
        else
        {
            ShowNumberOnNumberSprite_RightSide(NumberList, NumberSprites, UIType);
        }
    }

    private static void ShowNumberOnNumberSprite_LeftSide(List<int> NumberList, List<NGUISprite> NumberSprites, UINumberType UIType)
    {
        // Left alignment fills sprites from index 0, so 305 on four sprites uses sprites 0 to 2
        // and leaves sprite 3 hidden. When there are more digits than sprites, only the leading
        // digits that fit are drawn.
        int ContentCount = NumberList.Count;
        int TotalCount = NumberSprites.Count;

        if (ContentCount > TotalCount)
        {
            Debug.LogWarning("ShowNumberOnNumberSprite_ASC:一共要顯示[" + ContentCount + "]位數,但只有[" + TotalCount + "]可以顯示");
            ContentCount = TotalCount;
        }

        for (int i = 0; i < ContentCount; i++)
        {
            ShowNumber(NumberSprites[i], NumberList[i], UIType);
        }
    }

    private static void ShowNumberOnNumberSprite_RightSide(List<int> NumberList, List<NGUISprite> NumberSprites, UINumberType UIType)
    {
        int ContentCount = NumberList.Count;
        int TotalCount = NumberSprites.Count;

        if (ContentCount > TotalCount)
        {
            Debug.LogWarning("ShowNumberOnNumberSprite_ASC:一共要顯示[" + ContentCount + "]位數,但只有[" + TotalCount + "]可以顯示");
            ContentCount = TotalCount;
        }

        // Right alignment offsets by the number of unused sprites: 305 on four sprites gives an
        // offset of 1, so 3, 0 and 5 go to sprites 1, 2 and 3. If the digits exceed the sprites,
        // the offset is 0 and the leading digits are drawn.
        int SpriteIndexDiff = TotalCount - ContentCount;
        for (int i = 0; i < ContentCount; i++)
        {
            ShowNumber(NumberSprites[i + SpriteIndexDiff], NumberList[i], UIType);
        }
    }

    private static void ShowNumber(NGUISprite pSprite, int number, UINumberType UIType)
    {
        // Any value outside 0 to 9 is logged and replaced by 0, so a sprite is still shown.
        if (number < 0 || number >= 10)
        {
            Debug.LogWarning("UITools.ShowNumber:傳入的數字不正確[" + number + "]");
            number = 0;
        }

        pSprite.SetVisible(true);

        // Each number style has its own sprite name prefix with the digit appended; a style not
        // listed here leaves the sprite visible with its previous sprite name.
        switch (UIType)
        {
            case UINumberType.No1:
                pSprite.SetSpriteName(string.Format(@"dungeonscore_no0{0}", number));
                break;
            case UINumberType.No2:
                pSprite.SetSpriteName(string.Format(@"fight_rolelv_no{0}", number));
                break;
            case UINumberType.No3:
                pSprite.SetSpriteName(string.Format(@"pet_petlv_no{0}", number));
                break;
            case UINumberType.No4:
                pSprite.SetSpriteName(string.Format(@"dungeonmap_no_0{0}", number));
                break;
            case UINumberType.No5:
                pSprite.SetSpriteName(string.Format(@"fight_combo_no{0}", number));
                break;
            case UINumberType.No6:
                pSprite.SetSpriteName(string.Format(@"ItemIcon_no_{0}", number));
                break;
            case UINumberType.No7:
                pSprite.SetSpriteName(string.Format(@"StoneIcon_no_{0}", number));
                break;
            case UINumberType.No8:
                pSprite.SetSpriteName(string.Format(@"pvp_rolelv_no_{0}", number));
                break;
            case UINumberType.No9:
                pSprite.SetSpriteName(string.Format(@"StoneLotto_no{0}", number));
                break;
            case UINumberType.No10:  //購買數量
                pSprite.SetSpriteName(string.Format(@"BoardBase_no{0}", number));
                break;
            case UINumberType.No11:
                pSprite.SetSpriteName(string.Format(@"PackageView_VIP_Lv{0}", number));
                break;
            case UINumberType.No12:
                pSprite.SetSpriteName(string.Format(@"Common_VIP_Lv{0}", number));
                break;
        }
    }

    //-------------------------------------------------------------------
    // 指定品質字色
    //-------------------------------------------------------------------
    public static string GetQualityColorCode(ENUM_Quality emQuality)
    {
        // Returns an NGUI colour tag in square brackets for the quality. The default tag is also
        // used for Normal and the Soul qualities, and any unlisted quality logs a warning and gets
        // the default.
        string ColorCode = "[E5D8D5]";

        switch (emQuality)
        {
            case ENUM_Quality.Orange:
                ColorCode = "[FFE26C]";
                break;
            case ENUM_Quality.Purple:
                ColorCode = "[CF8DE8]";
                break;
            case ENUM_Quality.Blue:
                ColorCode = "[2FBAF3]";
                break;
            case ENUM_Quality.Green:
                ColorCode = "[A7E229]";
                break;
            case ENUM_Quality.Normal:
                ColorCode = "[E5D8D5]";
                break;
            case ENUM_Quality.Soul_1:
                ColorCode = "[E5D8D5]";
                break;
            case ENUM_Quality.Soul_2:
                ColorCode = "[E5D8D5]";
                break;
            case ENUM_Quality.Soul_3:
                ColorCode = "[E5D8D5]";
                break;
            default:
                Debug.LogWarning("沒有針對品質[" + emQuality + "]設定色碼");
                break;
        }

        return ColorCode;
    }

    public static string GetQualityString(ENUM_Quality emQuality)
    {
        // Quality names come from the string table. The entry used for Normal is also used for the
        // Soul qualities and for any unlisted quality, which logs a warning.
        string strQuality = GameDataDB.StrID(1610);

        switch (emQuality)
        {
            case ENUM_Quality.Orange:
                strQuality = GameDataDB.StrID(1614);
                break;
            case ENUM_Quality.Purple:
                strQuality = GameDataDB.StrID(1613);
                break;
            case ENUM_Quality.Blue:
                strQuality = GameDataDB.StrID(1612);
                break;
            case ENUM_Quality.Green:
                strQuality = GameDataDB.StrID(1611);
                break;
            case ENUM_Quality.Normal:
                strQuality = GameDataDB.StrID(1610);
                break;
            case ENUM_Quality.Soul_1:
                strQuality = GameDataDB.StrID(1610);
                break;
            case ENUM_Quality.Soul_2:
                strQuality = GameDataDB.StrID(1610);
                break;
            case ENUM_Quality.Soul_3:
                strQuality = GameDataDB.StrID(1610);
                break;
            default:
                Debug.LogWarning("沒有針對品質[" + emQuality + "]設定顯示文字");
                break;
        }

        return strQuality;
    }

    public static void ShowQuality(NGUISprite pSprite, ENUM_Quality emQuality, UINumberType UIType)
    {
        if (pSprite == null) { return; }

        pSprite.SetVisible(true);

        // Unlisted qualities keep icon number 0 after the warning and still get a sprite name.
        int QualityNo = 0;
        switch (emQuality)
        {
            case ENUM_Quality.Normal:
            case ENUM_Quality.Green:
            case ENUM_Quality.Blue:
            case ENUM_Quality.Purple:
            case ENUM_Quality.Orange:
                // The five basic qualities use their enum value directly as the icon number.
                QualityNo = (int)emQuality;
                break;
            case ENUM_Quality.Soul_1:
            case ENUM_Quality.Soul_2:
            case ENUM_Quality.Soul_3:
                // Soul qualities use their enum value modulo 100 minus one, so a value such as 102
                // would give icon number 1.
                QualityNo = ((int)emQuality % 100) - 1;
                break;
            default:
                Debug.LogWarning("無法根據[" + emQuality + "]決定顯示的品質");
                break;
        }

        // Only styles No3 and No7 have quality icons; for other styles the sprite is shown and
        // resized with its current sprite name.
        switch (UIType)
        {
            case UINumberType.No3:
                pSprite.SetSpriteName(string.Format(@"PetIcon_Quality_{0}", QualityNo));
                break;
            case UINumberType.No7:
                pSprite.SetSpriteName(string.Format(@"StoneIcon_Quality_{0}", QualityNo));
                break;
        }

        pSprite.MakePixelPerfect();
    }

    public static void ShowProgressBar(NGUIProgressBar pProgressBar, NGUILabel pLabel, int MinValue, int MaxValue, int NowValue, ENUM_ShowExpMode ShowExpMode = ENUM_ShowExpMode.Need)
    {
        // pProgressBar must not be null; the label is optional and is only updated when given.
        pProgressBar.SetRange(MinValue, MaxValue);                          //Range
        pProgressBar.SetValue(NowValue, false);                             //Value
        if (pLabel != null)
        {
            string ProgressBarText = string.Empty;
            switch (ShowExpMode)
            {
                // Need mode shows the remaining amount clamped at 0: with MaxValue 100 and
                // NowValue 130, the label shows the text entry followed by 0 rather than -30.
                case ENUM_ShowExpMode.Need:
                    int Diff = MaxValue - NowValue;
                    ProgressBarText = string.Format("{0}{1}", GameDataDB.StrID(105), Mathf.Max(0, Diff));
                    break;
                case ENUM_ShowExpMode.Now:
                    ProgressBarText = string.Format("{0}{1}", GameDataDB.StrID(97), NowValue);
                    break;
            }
            // Modes other than Need and Now clear the label.
            pLabel.Text = ProgressBarText;
        }
    }

    //------------------------------------------------------------------
    // 星等Sprite用
    //------------------------------------------------------------------
    public static void InitStarSprite(GameObject BaseGUI, string PreStr, List<NGUISprite> StarSprites)
    {
        // Appends exactly five sprites named PreStr0 to PreStr4 without clearing the list, so the
        // list should start empty for ShowStar's indexes 0 to 4 to line up with those sprites.
        for (int i = 0; i < 5; i++)
        {
            NGUISprite pSprite = NGUICustomTools.GetChild<NGUISprite>(BaseGUI, string.Format(@"{0}{1}", PreStr, i));
            StarSprites.Add(pSprite);
        }
    }

    public static void ShowStarSprite(int StarCount, List<NGUISprite> StarSprites, UIStarType emStarType)
    {
        foreach (NGUISprite pSprite in StarSprites)
        {
            pSprite.SetVisible(false);
        }

        // A count of 0 leaves every star hidden; negative counts also show nothing because the
        // loop below does not run.
        if (StarCount == 0)
        {
            return;
        }

        if (StarCount > 5)
        {
            StarCount = 5;
        }

        // Counts above five are cut to five, matching the five star sprites and the StarNo range
        // ShowStar accepts.
        for (int i = 0; i < StarCount; i++)
        {
            // Every star gets the same StarNo, the total count, so the icon name tells how many
            // stars are shown: three stars each use the name ending in 3.
            ShowStar(i, StarCount, StarSprites, emStarType, 0.0f, 0.0f);
        }
    }

    public static void ShowStarSprite_ForPetEvolution(int StarCount, List<NGUISprite> StarSprites, UIStarType emStarType, float OrgX = 0.0f, float OrgY = 0.0f)
    {
        foreach (NGUISprite pSprite in StarSprites)
        {
            pSprite.SetVisible(false);
        }

        if (StarCount == 0)
        {
            return;
        }

        // Two-row display. Counts up to four show that many stars; 5 to 9 put a five-star icon at
        // sprite 0 and then StarCount - 5 icons of that count from sprite 1; 10 or more show two
        // five-star icons. For example, 7 gives sprite 0 the ending 5 and sprites 1 and 2 the
        // ending 2.
        if (StarCount >= 10)
        {
            ShowStar(0, 5, StarSprites, emStarType, OrgX, OrgY);
            ShowStar(1, 5, StarSprites, emStarType, OrgX, OrgY);
        }
        else if (StarCount < 5)
        {
            //顯示星星的數量少於5顆
            for (int i = 0; i < StarCount; i++)
            {
                ShowStar(i, StarCount, StarSprites, emStarType, OrgX, OrgY);
            }
        }
        else
        {
            //顯示星星的數量多於5顆(雙行)
            ShowStar(0, 5, StarSprites, emStarType, OrgX, OrgY);    //在第一行要顯示滿星的時候，都先填該行顯示滿星
            for (int i = 1; i <= (StarCount - 5); i++)
            {
                ShowStar(i, (StarCount - 5), StarSprites, emStarType, OrgX, OrgY);
            }
        }
    }

    private static void ShowStar(int StarIndex, int StarNo, List<NGUISprite> StarSprites, UIStarType emStarType, float OrgX, float OrgY)
    {
        string StarIconName = string.Empty;
        switch (emStarType)
        {
            case UIStarType.No1:
                StarIconName = "Pet_Star";
                break;
            case UIStarType.No2:
                StarIconName = "PetIcon_Star";
                break;
            case UIStarType.No3:
                StarIconName = "StoneIcon_Star";
                break;
            default:
                Debug.LogWarning("沒有針對[" + emStarType + "]設計要顯示星等Sprite");
                return;
        }

        // StarNo must be 1 to 5; anything else logs and leaves the sprite hidden, as does an
        // unknown star type.
        if (StarNo < 1 || StarNo > 5)
        {
            Debug.LogWarning("沒有針對星等[" + StarNo + "]設計要顯示的StarIconName");
            return;
        }
        // The icon name is the type prefix plus StarNo, for example StoneIcon_Star3.
        StarIconName = string.Format("{0}{1}", StarIconName, StarNo);

        StarSprites[StarIndex].SetVisible(true);
        StarSprites[StarIndex].SetSpriteName(StarIconName);

        // Scaling happens only when both original sizes are positive, so the default of 0 keeps
        // the current scale. Five-star icons get the full size and others 80 percent, so OrgX 40
        // gives 32.
        if (OrgX > 0.0f && OrgY > 0.0f)
        {
            Vector3 NewScale = Vector3.one;
            if (StarNo >= 5)
            {
                NewScale = new Vector3(OrgX, OrgY, 1.0f);
            }
            else
            {
                NewScale = new Vector3(OrgX * 0.8f, OrgY * 0.8f, 1.0f);
            }
            StarSprites[StarIndex].transform.localScale = NewScale;
        }
    }
    //------------------------------------------------------------------
    // 從傳入的字串判斷是否有包含<[色碼]名字[-]>這種字色，如果有的話，去掉這兩個Tag返回純文字名字
    //------------------------------------------------------------------
    public static string GetNameFromColorWord(string ColorWord)
    {
        // ColorWord must not be null; an empty string returns empty.
        if (ColorWord.Length == 0) { return string.Empty; }

        string BeginStr = ColorWord.Substring(0, 1);

        // Strips a leading tag and everything from the next '[': "[abc]Sword[-]" becomes "Sword".
        // Without a leading '[' or without any ']', the input comes back unchanged; with no later
        // '[', the rest after the tag is returned.
        if (BeginStr == @"[")
        {
            int StopIndex = ColorWord.IndexOf(@"]");

            if( StopIndex >= 0 && ColorWord.Length > StopIndex )
            {
                string SubString = ColorWord.Substring(StopIndex + 1);

                int NameEndIndex = SubString.IndexOf(@"[");
                if( NameEndIndex >= 0 && SubString.Length > NameEndIndex)
                {
                    return SubString.Substring(0, NameEndIndex);
                }
                else
                {
                    return SubString;
                }
            }
        }

        return ColorWord;
    }
}
