/*
 * Base for sort rules, with shared comparison helpers. Subclasses override DoSort to reorder a
 * list in place, and IsTheSame to tell whether another rule sorts the same way. The base versions
 * only warn, and IsTheSame returns false. The static helpers treat -1 as a marker placed first in
 * ascending order and last in descending order.
 */
using UnityEngine; 
using System.Collections.Generic;

public class I_GameDataSortRule
{
    public virtual bool IsTheSame(I_GameDataSortRule pSortRule)
    {
        Debug.LogWarning("I_GameDataSortRule的子類沒有實作IsTheSame函式");
        return false;
    }

    public virtual void DoSort(List<I_GameData> pGameDatas, object UserData = null)
    {
        Debug.LogWarning("I_GameDataSortRule的子類沒有實作DoSort函式");
    }


    /// <summary>
    /// Sorts ascending with -1 first, even against smaller numbers: (-1, -3) gives -1, (4, -1)
    /// gives 1, and (2, 5) gives -1.
    /// </summary>
    public static int CompareValue_ASC(float x, float y)
    {
        if (x == -1)
        {
            if (y == -1)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else if (y == -1)
        {
            return 1;
        }

     
        if (x > y)
            return 1;
        else if (x < y)
            return -1;
        else
            return 0;
    }

    /// <summary>
    /// Same rule as CompareValue_ASC, applied to longs.
    /// </summary>
    public static int CompareLongValue_ASC(long x, long y)
    {
        if (x == -1)
        {
            if (y == -1)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else if (y == -1)
        {
            return 1;
        }



        if (x > y)
            return 1;
        else if (x < y)
            return -1;
        else
            return 0;
    }


    /// <summary>
    /// Sorts descending with -1 last: (-1, 5) gives 1, so 5 comes first; (3, 5) gives 1, so 5
    /// precedes 3; and (-1, -1) gives 0.
    /// </summary>
    public static int CompareValue_DESC(float x, float y)
    {
        if (x == -1)
        {
            if (y == -1)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else if (y == -1)
        {
            return -1;
        }
        else
        {

            if (x < y)
                return 1;
            else if (x > y)
                return -1;
            else
                return 0;

        }
    }
    public static int CompareLongValue_DESC(long x, long y)
    {
        if (x == -1)
        {
            if (y == -1)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else if (y == -1)
        {
            return -1;
        }
        else
        {

            if (x < y)
                return 1;
            else if (x > y)
                return -1;
            else
                return 0;

        }
    }
}
