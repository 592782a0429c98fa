/*
 * Scans the loaded scene once for marker objects whose names contain group and position keywords,
 * and stores their world positions in per-group lists keyed by the number that follows the group
 * keyword. Position markers are then destroyed, while boss and player markers are only
 * deactivated. Callers ask GetDeployPosByName for positions under a deployment name, and
 * GetDeployPos applies the shared count and shuffle rules to the chosen list. Boss markers are
 * kept as hidden GameObjects so that GetBossDeployPosAndDir can read a random one's position,
 * facing and rotation. SetupDungeon_GetDeployPos must run before any getter returns data, and
 * Release empties every store so the next scan starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 建置位置
/// </summary>
public class DungeonSystem_DeployPos
{
    #region  ========  variable  ====================

    //怪物群的組數
    private Dictionary<int, List<Vector3>> m_MobPos = new Dictionary<int, List<Vector3>>();
    //固定怪物群的組數
    private Dictionary<int, List<Vector3>> m_Regular_MobPos = new Dictionary<int, List<Vector3>>();
    //禮物宝箱的组数
    private Dictionary<int, List<Vector3>> m_GiftBoxPos = new Dictionary<int, List<Vector3>>();
    //宝箱的组数
    private Dictionary<int, List<Vector3>> m_BoxPos = new Dictionary<int, List<Vector3>>();
    //Boss群的组数
    private Dictionary<int, List<GameObject>> m_BossPos = new Dictionary<int, List<GameObject>>();
    //隨機玩家的位置
    private Vector3 m_PlayerPos = Vector3.zero;

    /// <summary>
    /// Pet positions are stored in the order of the numeric suffix on the marker names, starting at
    /// 0. They are filled only when both pet groups exist, and they are shared by every PosGroupID.
    /// </summary>
    private List<Vector3> m_MyPetPos = new List<Vector3>();
    private List<Vector3> m_TargetPetPos = new List<Vector3>();
    #endregion


    /// <summary>
    /// Call this before scanning a new scene. Without it, group IDs that already exist are skipped
    /// with a warning, and pet numbering continues from the old count.
    /// </summary>
    public void Release()
    {
        m_PlayerPos = Vector3.zero;
        m_MobPos.Clear();
        m_Regular_MobPos.Clear();
        m_BossPos.Clear();
        m_BoxPos.Clear();
        m_GiftBoxPos.Clear();
        m_MyPetPos.Clear();
        m_TargetPetPos.Clear();
    }

    /// <summary>
    /// Returns Vector3.zero before setup, after Release, or when the scene has no active object
    /// named "PlayerPos".
    /// </summary>
    public Vector3 GetPlayerDeployPos()
    {
        return m_PlayerPos;
    }

    /// <summary>
    /// 吃配置點
    /// </summary>
    public void SetupDungeon_GetDeployPos()
    {
        // GameObject.Find returns only active objects, and the marker is deactivated below. A
        // second scan therefore finds nothing here, and m_PlayerPos keeps its current value.
        GameObject PlayerPosGroup = GameObject.Find("PlayerPos");
        if (PlayerPosGroup != null)
        {
            m_PlayerPos = PlayerPosGroup.transform.position;
            PlayerPosGroup.SetActive(false);
        }

        // Every active Transform in the scene is sorted into a bucket by a substring test on its
        // name. The tests run in order, so a name is classified by the first keyword it contains.
        Object[] DeployGroups = Object.FindObjectsOfType(typeof(Transform));
        List<Transform> BoxPosGroups = new List<Transform>();
        List<Transform> MobPosGroups = new List<Transform>();
        List<Transform> Regular_MobPosGroups = new List<Transform>();

        // Only one object is kept for each pet group; if several names match, the last one
        // enumerated wins.
        Transform MyPetPosGroup = null;
        Transform TargetPetPosGroup = null;
        foreach (Object Group in DeployGroups)
        {
            if (Group.name.IndexOf("BoxGroup") >= 0)
                BoxPosGroups.Add(Group as Transform);
            else if (Group.name.IndexOf("MobGroup") >= 0)
                MobPosGroups.Add(Group as Transform);
            else if (Group.name.IndexOf("RegularGroup") >= 0)
                Regular_MobPosGroups.Add(Group as Transform);
            else if (Group.name.IndexOf("MyPetGroup") >= 0)
                MyPetPosGroup = Group as Transform;
            else if (Group.name.IndexOf("TargetPetGroup") >= 0)
                TargetPetPosGroup = Group as Transform;
        }

        {
            //BoxGroup
            foreach (Transform BoxGroup in BoxPosGroups)
            {
                string BoxGroupName = "BoxGroup";
                // The ID is read from the text after the keyword's length, counted from the start
                // of the name. "BoxGroup3" gives ID 3, while a bare "BoxGroup" or an unparsable
                // suffix leaves ID 0, the default group that the getters fall back to.
                int Pos = BoxGroup.name.IndexOf(BoxGroupName);
                if (Pos == -1)
                    continue;

                int PosGroupID = 0;
                int.TryParse(BoxGroup.name.Substring(BoxGroupName.Length), out PosGroupID);

                // The first group seen with a given ID wins; a later duplicate is skipped, and its
                // markers are left in the scene.
                if (m_BoxPos.ContainsKey(PosGroupID))
                {
                    Debug.LogWarning("BoxGroup已存在相同PosGroupID: " + PosGroupID);
                    continue;
                }

                List<Vector3> GiftBoxPosList = new List<Vector3>();
                List<Vector3> BoxPosList = new List<Vector3>();
                // Enumerating a Transform yields its direct children only. Destroy is deferred
                // until the end of the frame, so destroying children does not disturb this loop.
                foreach (Transform PosGroup in BoxGroup)
                {
                    if (PosGroup == BoxGroup)
                        continue;

                    // "GiftBoxPos" is tested before "BoxPos" because it contains that text;
                    // reversing the order would file gift boxes as ordinary boxes.
                    if (PosGroup.name.IndexOf("GiftBoxPos") >= 0)
                    {
                        GiftBoxPosList.Add(PosGroup.position);
                        GameObject.Destroy(PosGroup.gameObject);
                    }
                    else if (PosGroup.name.IndexOf("BoxPos") >= 0)
                    {
                        BoxPosList.Add(PosGroup.position);
                        GameObject.Destroy(PosGroup.gameObject);
                    }
                }

                // Both dictionaries receive an entry for every accepted ID, even when one of the
                // lists is empty.
                m_GiftBoxPos.Add(PosGroupID, GiftBoxPosList);
                m_BoxPos.Add(PosGroupID, BoxPosList);
            }

            //MobGroup
            foreach (Transform MobGroup in MobPosGroups)
            {
                string MobGroupName = "MobGroup";
                int Pos = MobGroup.name.IndexOf(MobGroupName);
                if (Pos == -1)
                    continue;
                int PosGroupID = 0;
                int.TryParse(MobGroup.name.Substring(MobGroupName.Length), out PosGroupID);
                if (m_MobPos.ContainsKey(PosGroupID))
                {
                    Debug.LogWarning("MobGroup已存在相同PosGroupID: " + PosGroupID);
                    continue;
                }

                List<Vector3> MobPosList = new List<Vector3>();
                List<GameObject> BossPosList = new List<GameObject>();

                foreach (Transform PosGroup in MobGroup)
                {
                    if (PosGroup == MobGroup)
                        continue;

                    // Mob markers are destroyed once their positions are copied. Boss markers are
                    // kept but deactivated, because GetBossDeployPosAndDir later reads their
                    // transform, not just a position.
                    if (PosGroup.name.IndexOf("MobPos") >= 0)
                    {
                        MobPosList.Add(PosGroup.position);
                        GameObject.Destroy(PosGroup.gameObject);
                    }
                    else if (PosGroup.name.IndexOf("BossPos") >= 0)
                    {
                        BossPosList.Add(PosGroup.gameObject);
                        PosGroup.gameObject.SetActive(false);
                    }
                }
                // m_MobPos and m_BossPos always end up with the same set of keys.
                m_MobPos.Add(PosGroupID, MobPosList);
                m_BossPos.Add(PosGroupID, BossPosList);
            }

            //Regular_MobPosGroup
            foreach (Transform MobGroup in Regular_MobPosGroups)
            {
                string MobGroupName = "RegularGroup";
                int Pos = MobGroup.name.IndexOf(MobGroupName);
                if (Pos == -1)
                    continue;
                int PosGroupID = 0;
                int.TryParse(MobGroup.name.Substring(MobGroupName.Length), out PosGroupID);
                if (m_Regular_MobPos.ContainsKey(PosGroupID))
                {
                    Debug.LogWarning("RegularGroup已存在相同PosGroupID: " + PosGroupID);
                    continue;
                }

                // Transforms are collected first so they can be sorted by name before their
                // positions are copied, which gives regular mobs a fixed order.
                List<Transform> PosList = new List<Transform>();

                foreach (Transform PosGroup in MobGroup)
                {
                    if (PosGroup == MobGroup)
                        continue;

                    if (PosGroup.name.IndexOf("MobPos") >= 0)
                    {
                        PosList.Add(PosGroup);
                    }
                }

                // The comparison is a string comparison, not a numeric one. For example,
                // "MobPos10" sorts before "MobPos2".
                PosList.Sort((x, y) => { return string.Compare(x.name, y.name); });

                List<Vector3> MobPosList = new List<Vector3>();

                foreach (Transform Pos2 in PosList)
                {
                    MobPosList.Add(Pos2.position);
                    GameObject.Destroy(Pos2.gameObject);
                }

                m_Regular_MobPos.Add(PosGroupID, MobPosList);
            }
        }
        //MyPet、TargetPet
        if (MyPetPosGroup != null && TargetPetPosGroup != null)
        {
            //方便処理把多餘的pos去掉
            List<Transform> MyPetPosList = new List<Transform>();
            List<Transform> TargetPetPosList = new List<Transform>();

            foreach (Transform Pos in MyPetPosGroup)
            {
                if (Pos == MyPetPosGroup)
                    continue;
                if (Pos.name.IndexOf("MyPetPos") >= 0)
                {
                    MyPetPosList.Add(Pos);
                }
            }
            foreach (Transform Pos in TargetPetPosGroup)
            {
                if (Pos == TargetPetPosGroup)
                    continue;
                if (Pos.name.IndexOf("TargetPetPos") >= 0)
                {
                    TargetPetPosList.Add(Pos);
                }
            }
            // Each pass looks for the name with the next number, starting from the current count
            // of m_MyPetPos. With MyPetPos0, MyPetPos1 and MyPetPos3, only 0 and 1 are stored.
            // Every later search for "MyPetPos2" fails, so MyPetPos3 is neither stored nor
            // destroyed.
            for (int i = 0; i < MyPetPosList.Count; i++)
            {
                string PosName = string.Format("MyPetPos{0}", m_MyPetPos.Count);
                int Idx = MyPetPosList.FindIndex((r)=>{return r.name.Equals(PosName);});
                if (Idx >= 0)
                {
                    Transform Target = MyPetPosList[Idx];
                    m_MyPetPos.Add(Target.position);
                    GameObject.Destroy(Target.gameObject);
                }
            }

            // Uses the same consecutive-number rule as the MyPetPos loop.
            for (int i = 0; i < TargetPetPosList.Count; i++)
            {
                string PosName = string.Format("TargetPetPos{0}", m_TargetPetPos.Count);
                int Idx = TargetPetPosList.FindIndex((r)=>{return r.name.Equals(PosName);});
                if (Idx >= 0)
                {
                    Transform Target = TargetPetPosList[Idx];
                    m_TargetPetPos.Add(Target.position);
                    GameObject.Destroy(Target.gameObject);
                }
            }
        }
    }


    /// <summary>
    ///回傳目標放置座標，
    ///Count=怪物的随即点数,-1使用全部点 ,0=不设置,1~N指定设置数
    ///PosGroupID == 0 使用预设组
    /// </summary>
    public void GetDeployPosByName(string DeployName, List<Vector3> Pos, int Count, int PosGroupID, bool bRand)
    {
        // Null arguments and unknown names return without adding anything to Pos.
        if (DeployName == null || Pos == null)
            return;

        // Boss positions are never added to Pos here; only the warning is logged.
        if (DeployName == "BossPos")
        {
            Debug.LogWarning("取得Boss佈置位置,請使用GetBossDeployPosAndDir");
        }
        else if (DeployName == "MobPos")
        {
            List<Vector3> List;
            // Falls back to group 0 when the requested ID is missing. If group 0 is also missing,
            // List stays null and GetDeployPos adds nothing.
            m_MobPos.TryGetValue(PosGroupID, out List);

            if (List == null)
            {
                Debug.LogWarning(DeployName + "的PosGroupID:" + PosGroupID + "找不到配置點，設回使用PosGroupID:0");
                m_MobPos.TryGetValue(0, out List);
            }
            GetDeployPos(List, Pos, Count, bRand);
        }
        else if (DeployName == "Regular_MobPos")
        {
            List<Vector3> List;
            m_Regular_MobPos.TryGetValue(PosGroupID, out List);

            if (List == null)
            {
                Debug.LogWarning(DeployName + "的PosGroupID:" + PosGroupID + "找不到配置點，設回使用PosGroupID:0");
                m_Regular_MobPos.TryGetValue(0, out List);
            }
            GetDeployPos(List, Pos, Count, bRand);
        }
        else if (DeployName == "BoxPos")
        {
            List<Vector3> List;
            m_BoxPos.TryGetValue(PosGroupID, out List);

            if (List == null)
            {
                Debug.LogWarning(DeployName + "的PosGroupID:" + PosGroupID + "找不到配置點，設回使用PosGroupID:0");
                m_BoxPos.TryGetValue(0, out List);
            }
            GetDeployPos(List, Pos, Count, bRand);
        }
        else if (DeployName == "GiftBoxPos")
        {
            List<Vector3> List;
            m_GiftBoxPos.TryGetValue(PosGroupID, out List);

            if (List == null)
            {
                Debug.LogWarning(DeployName + "的PosGroupID:" + PosGroupID + "找不到配置點，設回使用PosGroupID:0");
                m_GiftBoxPos.TryGetValue(0, out List);
            }
            GetDeployPos(List, Pos, Count, bRand);
        }
        else if (DeployName == "DestoryObjPos")
        {
            // Uses the BoxPos groups, so boxes and these objects draw from the same points.
            List<Vector3> List;
            //共用使用BoxPos的配置，若有需求可自行再加配置方式
            m_BoxPos.TryGetValue(PosGroupID, out List);

            if (List == null)
            {
                Debug.LogWarning(DeployName + "的PosGroupID:" + PosGroupID + "找不到配置點，設回使用PosGroupID:0");
                m_BoxPos.TryGetValue(0, out List);
            }
            GetDeployPos(List, Pos, Count, bRand);
        }
        else if (DeployName == "MyPetPos")
        {
            // Pet lists ignore PosGroupID.
            GetDeployPos(m_MyPetPos, Pos, Count, bRand);
        }
        else if (DeployName == "TargetPetPos")
        {
            GetDeployPos(m_TargetPetPos, Pos, Count, bRand);
        }
    }
    /// <summary>
    /// Appends to Pos and never clears it. Count 0 adds nothing, Count -1 adds every point, and a
    /// positive Count adds that many points. Any other negative Count adds nothing.
    /// </summary>
    private void GetDeployPos(List<Vector3> Target, List<Vector3> Pos, int Count, bool bRand)
    {
        if (Target == null || Pos == null)
            return;
        if (Count == 0)
            return;

        int PosNum = Target.Count;
        if (PosNum == 0)
        {
            // An empty group yields exactly one Vector3.zero, whatever the non-zero Count is.
            Pos.Add(Vector3.zero);
            return;
        }

        // The copy keeps shuffling from reordering the stored list. Non-random mode reads Target
        // directly.
        List<Vector3> AllList = new List<Vector3>(Target);
        if (bRand)
        {
            int Length = AllList.Count;


            // Each index is swapped with an index chosen from the whole range. The integer form of
            // Random.Range excludes its upper bound, so every index stays valid.
            for (int i = 0; i < Length; ++i)
            {
                int nTargetIndex = Random.Range(0, Length);
                Vector3 tempGO = AllList[i];
                AllList[i] = AllList[nTargetIndex];
                AllList[nTargetIndex] = tempGO;
            }
        }

        if (Count == -1)
        {
            foreach (Vector3 V in AllList)
            {
                Pos.Add(V);
            }
            return;
        }
        //Rand
        else if (bRand)
        {
            // Random mode wraps around when more points are requested than exist. For example,
            // with a shuffle of [B, C, A] and Count 5, the result is B, C, A, B, C.
            for (int i = 0; i < Count; ++i)
            {
                int C = i % AllList.Count;
                Pos.Add(AllList[C]);
            }
            return;
        }

        // Without shuffling, the result is capped at the number of stored points. For example,
        // Count 5 with 3 points adds only the first 3, in stored order.
        for (int i = 0, max = Mathf.Min(Count, PosNum); i < max; ++i)
        {
            Pos.Add(Target[i]);
        }
    }


    /// <summary>
    /// 回傳Boss放置座標和方向
    /// </summary>
    public void GetBossDeployPosAndDir(ref Vector3 Pos, ref Vector3 Dir, ref Vector3 EulerAngles, int PosGroupID)
    {
        // Pos, Dir and EulerAngles are left unchanged on every early return. Callers should set
        // them to usable defaults before calling.
        if (m_BossPos.Count == 0)
        {
            Debug.LogWarning("GetBossDeployPosAndDir:因為場景中沒有設置Boss的位置,無法取得Boss");
            return;
        }

        List<GameObject> obj;
        m_BossPos.TryGetValue(PosGroupID, out obj);

        if (obj == null)
        {
            Debug.LogWarning("BossPos的PosGroupID:" + PosGroupID + "找不到配置點，設回使用PosGroupID:0");
            // An unknown ID falls back to group 0, as the other getters do.
            m_BossPos.TryGetValue(0, out obj);
        }

        if (obj == null || obj.Count == 0)
        {
            Debug.LogWarning("GetBossDeployPosAndDir:因為場景中沒有設置Boss的位置,無法取得Boss");
            return;
        }


        // One boss marker is picked at random from the group. Its position, forward vector and
        // Euler angles all come from that same marker.
        int randomIndex = Random.Range(0, obj.Count);
        Pos = obj[randomIndex].transform.position;
        Dir = obj[randomIndex].transform.forward;
        EulerAngles = obj[randomIndex].transform.eulerAngles;
    }
}
