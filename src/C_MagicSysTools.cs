/*
 * Geometry helpers for the magic system: ordering magic objects by distance, building
 * nearest-neighbour chains for linked attacks, and producing fan or random spreads of bullet
 * directions rotated about the vertical axis. All methods are static and write into
 * caller-supplied lists without clearing them, so results are appended to whatever the list
 * already holds. The distance sorts use ComparByDistance. The direction helpers turn the angle
 * lists from the angle helpers into rotated copies of a normalized reference direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_MagicSysTools
{
    //===========================================================================
    public C_MagicSysTools()
    {
    }

    //===========================================================================
    public static void SortMagicObjByDistance(List<C_MagicObj> Source, List<S_MagicObj_Distance> SortResult, Vector3 Position)
    {
        foreach (C_MagicObj MagicObj in Source)
        {
            S_MagicObj_Distance TempData = new S_MagicObj_Distance();
            TempData.pMagicObj = MagicObj;
            TempData.Distance = Vector3.Distance(MagicObj.GetPosition(), Position);
            SortResult.Add(TempData);
        }
        // The whole result list is sorted, so entries already in SortResult are reordered together
        // with the new ones; List.Sort is not stable, so equal distances may come out in any
        // order.
        SortResult.Sort(ComparByDistance);
    }

    public static void SortMagicObjByDistance(List<C_MagicObj> Source, List<C_MagicObj> SortResult, Vector3 Position)
    {
        List<S_MagicObj_Distance> temp = new List<S_MagicObj_Distance>();
        foreach (C_MagicObj MagicObj in Source)
        {
            S_MagicObj_Distance TempData = new S_MagicObj_Distance();
            TempData.pMagicObj = MagicObj;
            TempData.Distance = Vector3.Distance(MagicObj.GetPosition(), Position);
            temp.Add(TempData);
        }
        // Only the new entries are sorted and then appended, so anything already in SortResult
        // stays ahead of them.
        temp.Sort(ComparByDistance);

        foreach (S_MagicObj_Distance data in temp)
        {
            SortResult.Add(data.pMagicObj);
        }
    }

    /// <summary>
    /// Builds a chain greedily: each step takes the unused object nearest to the last one taken,
    /// starting from Position. The stop test measures from the original Position, not from the
    /// previous link, so the chain ends at the first pick at or beyond FarDistance from the start.
    /// Example: objects at x=1, 5 and 2, start at 0, FarDistance 4. The method picks 1, then 2; the
    /// next nearest is 5, which lies 5 from the start, so the result is [1, 2].
    /// </summary>
    public static void SortMagicObjForLinkAttack(List<C_MagicObj> Source, List<C_MagicObj> SortResult, Vector3 Position, float FarDistance)
    {
        // Parallel flags mark objects already placed in the chain, 1 meaning used.
        List<int> listSortFlag = new List<int>();
        int SourceSize = Source.Count;
        for (int i = 0; i < SourceSize; ++i)
        {
            listSortFlag.Add(0);
        }

        Vector3 temp_Position = Position;
        // At most 100 links are produced, and objects 9999999 or more from the current point are
        // never chosen.
        for (int SortCount = 0; SortCount < 100; ++SortCount)
        {
            int NearestIdx = -1;
            C_MagicObj pMinDistanceObj = null;
            float MinDistance = 9999999.0f;

            for (int i = 0; i < SourceSize; ++i)
            {
                if (listSortFlag[i] == 1)
                {
                    continue;
                }
                C_MagicObj MagicObj = Source[i];
                float Distance = Vector3.Distance(MagicObj.GetPosition(), temp_Position);
                if (Distance < MinDistance)
                {
                    NearestIdx = i;
                    pMinDistanceObj = MagicObj;
                    MinDistance = Distance;
                }
            }

            if (NearestIdx == -1 || NearestIdx >= SourceSize || pMinDistanceObj == null)
            {
                break;
            }

            float JudgeDist = Vector3.Distance(pMinDistanceObj.GetPosition(), Position);
            if(JudgeDist >= FarDistance)
            {
                break;
            }

            SortResult.Add(pMinDistanceObj);
            temp_Position = pMinDistanceObj.GetPosition();
            listSortFlag[NearestIdx] = 1;
        }
    }

    /// <summary>
    /// Here the first source object always starts the chain, and each hop is measured from the
    /// previous link, so the chain ends at the first gap of NodeDistance or more. With nodes at
    /// x=0, 2, 3 and 9 and NodeDistance 4, the result is [0, 2, 3], because the hop to 9 is 6. Up
    /// to 101 objects can be returned: the seed plus 100 loop picks.
    /// </summary>
    public static void SortMagicObjForLinkAttack2(List<C_MagicObj> Source, List<C_MagicObj> SortResult, float NodeDistance)
    {
        int SourceSize = Source.Count;
        if (SourceSize == 0)
        {
            return;
        }

        List<int> listSortFlag = new List<int>();
        for (int i = 0; i < SourceSize; ++i)
        {
            listSortFlag.Add(0);
        }

        listSortFlag[0] = 1;
        SortResult.Add(Source[0]);

        Vector3 temp_Position = Source[0].GetPosition();
        for (int SortCount = 0; SortCount < 100; ++SortCount)
        {
            int NearestIdx = -1;
            C_MagicObj pMinDistanceObj = null;
            float MinDistance = 9999999.0f;

            for (int i = 0; i < SourceSize; ++i)
            {
                if (listSortFlag[i] == 1)
                {
                    continue;
                }

                C_MagicObj MagicObj = Source[i];
                float Distance = Vector3.Distance(MagicObj.GetPosition(), temp_Position);
                if (Distance < MinDistance)
                {
                    NearestIdx = i;
                    pMinDistanceObj = MagicObj;
                    MinDistance = Distance;
                }
            }

            if (NearestIdx == -1 || NearestIdx >= SourceSize || pMinDistanceObj == null)
            {
                break;
            }

            if (MinDistance >= NodeDistance)
            {
                break;
            }

            SortResult.Add(pMinDistanceObj);
            temp_Position = pMinDistanceObj.GetPosition();
            listSortFlag[NearestIdx] = 1;
        }
    }

    public static void GetAngle_ForMultiBullet(int BulletCounts, float AngleInterval, List<float> Angles)
    {
        // Total fan width in degrees, truncated to an int; one bullet, a zero interval or a width
        // under one degree yields no angles at all.
        int AngleCounts = (int)((BulletCounts - 1) * AngleInterval);
        if (AngleCounts <= 0)
        {
            return;
        }

        // Starting half the width below 360 and stepping by the interval gives a fan centred on
        // zero: 3 bullets at 15 degrees give 345, 360 and 15, the last wrapped from 375.
        float Angle = 360f - AngleCounts / 2f;
        Angles.Add(Angle);

        for (int i = 1; i < BulletCounts; ++i)
        {
            Angle += AngleInterval;
            if (Angle > 360f)
            {
                Angle -= 360f;
            }
            Angles.Add(Angle);
        }
    }

    public static void GetDirectionVector_ForMultiBullet(Vector3 RefDir, int BulletCounts, float AngleInterval, List<Vector3> DirVectors)
    {
        // RefDir is a value-type copy, so normalizing it leaves the caller's vector untouched.
        RefDir.Normalize();
        // A single bullet gets the normalized reference direction itself; with several bullets but
        // no angles from the helper (for example interval 0), nothing is added.
        if (BulletCounts <= 1)
        {
            DirVectors.Add(RefDir);
            return;
        }

        List<float> Angles = new List<float>();
        GetAngle_ForMultiBullet(BulletCounts, AngleInterval, Angles);

        foreach (float Angle in Angles)
        {
            Vector3 Temp = RefDir;

            // Each angle is applied as a yaw about the world up axis, so only the horizontal
            // heading changes.
            Quaternion ent = Quaternion.Euler(0, Angle, 0);
            Temp = ent * Temp;
            DirVectors.Add(Temp);
        }
    }

    public static void GetRandAngle_ForMultiBullet(int BulletCounts, float BeginAngle, float EndAngle, List<float> Angles)
    {
        for (int i = 0; i < BulletCounts; ++i)
        {
            // The float overload of Random.Range can return either end of the range.
            float Angle = UnityEngine.Random.Range(BeginAngle, EndAngle);
            Angles.Add(Angle);
        }
    }

    public static void GetRandDirectionVector_ForMultiBullet(Vector3 RefDir, int BulletCounts, float BeginAngle, float EndAngle, List<Vector3> DirVectors)
    {
        RefDir.Normalize();

        List<float> Angles = new List<float>();
        GetRandAngle_ForMultiBullet(BulletCounts, BeginAngle, EndAngle, Angles);

        // Angles are shifted by half the range width before rotating: with BeginAngle 0 and
        // EndAngle 60, the offsets fall between -30 and 30 around RefDir.
        float center = (EndAngle - BeginAngle) / 2;

        foreach (float Angle in Angles)
        {
            Vector3 Temp = RefDir;

            Quaternion ent = Quaternion.Euler(0, Angle - center, 0);
            Temp = ent * Temp;
            DirVectors.Add(Temp);
        }
    }

    /// <summary>
    /// Orders by ascending distance, with null entries placed before any non-null one.
    /// </summary>
    private static int ComparByDistance(S_MagicObj_Distance x, S_MagicObj_Distance y)
    {
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (y == null)
            {
                return 1;
            }
            else
            {
                if (x.Distance > y.Distance)
                {
                    return 1;
                }
                else if (x.Distance < y.Distance)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
