/*
 * Assembles a character from avatar parts in three stages. PrepareData turns a player's hero,
 * weapon, head and body choices into part names. PrepareData_ByElementString then resolves those
 * names through ResourceMgr into m_AvatarElements, one element per slot. Generate is polled until
 * every element reports loaded. It then instantiates the Root skeleton, merges the skinned parts
 * into one SkinnedMeshRenderer on it and attaches any other parts as prefabs under a bone.
 * GenerateFake supplies a cached placeholder character, which Generate destroys once a real one is
 * built.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerGenerator : IResourceCenerator
{
    //原型角色
    GameObject m_FakeGameObject;
    int m_Sex;
    /// <summary>
    /// Holds at most one element per slot. It is filled by PrepareData_ByElementString, read by
    /// IsFinishLoading and both Generate stages, and cleared before each preparation.
    /// </summary>
    Dictionary<AvatarType, IAvatarElement> m_AvatarElements = new Dictionary<AvatarType, IAvatarElement>();

    #region 產生角色
    //根據傳入的PlayerAvatar準備各部件需要的資料
    public void PrepareData(int RoleObjDBFID, S_PlayerAvatar PlayerAvatar)
    {
        m_AvatarElements.Clear();
        string Weapon = string.Empty;

        // A missing hero template, or one without an avatar ID, returns before any part is set and
        // leaves m_AvatarElements empty. Generate then reports no Root and returns null.
        S_Hero_Tmp HeroTmp = GameDataDB.HeroDB.GetData(PlayerAvatar.iHeroID);
        if (HeroTmp == null)
        {
            Debug.LogWarning("英雄角色[" + PlayerAvatar.iHeroID + "]樣版不存在,無法進行成像");
            return;
        }
        if (HeroTmp.AvatarID == null || HeroTmp.AvatarID.Length == 0)
        {
            Debug.LogWarning("英雄角色[" + HeroTmp.Name + "]的成像資訊不存在,無法進行成像");
            return;
        }
        // Despite its name, this local holds the Root skeleton part and is passed as the Root
        // argument below. The weapon's ID travels in WeaponAvatarID.
        Weapon = "motion";

        string WeaponAvatarID = string.Empty;
        // A missing weapon item, or one without an avatar ID, leaves WeaponAvatarID empty, and no
        // Weapon slot is set later.
        S_Item_Tmp pItem = GameDataDB.ItemDB.GetData(PlayerAvatar.iWeaponItemDBID);
        if (pItem != null && pItem.AvatarID != null && pItem.AvatarID.Length != 0)
        {
            WeaponAvatarID = pItem.AvatarID;
        }

        // Starts from the default head for the hero's Sex: 1 gives the ma1 name and any other
        // value the wa1 name. It is replaced only when the head item has an avatar ID.
        string HeadAvatarID = PlayerAvatarDB.GetDefaultHead(HeroTmp.Sex);
        pItem = GameDataDB.ItemDB.GetData(PlayerAvatar.iHeadItemDBID);
        // Enhance level picks the look: 8 or more uses Avatar3ID, 3 to 7 uses Avatar2ID, and lower
        // levels use the base AvatarID.
        if (pItem != null && pItem.AvatarID != null && pItem.AvatarID.Length != 0)
        {
            //有指定頭部不一定是防具的Avatar，有可能是時裝也有可能是強化後的外觀顯示
            if (PlayerAvatar.iHeadEnchanceLv >= 8)
            {
                HeadAvatarID = pItem.ArmorTmp.Avatar3ID;
            }
            else if (PlayerAvatar.iHeadEnchanceLv >= 3)
            {
                HeadAvatarID = pItem.ArmorTmp.Avatar2ID;
            }
            else
            {
                HeadAvatarID = pItem.AvatarID;
            }

            // An empty variant falls back to the base AvatarID. For example, level 5 with no
            // Avatar2ID shows the base look and logs a warning.
            if (HeadAvatarID == null || HeadAvatarID.Length == 0)
            {
                HeadAvatarID = pItem.AvatarID;
                Debug.LogWarning("道具有強化到第[" + PlayerAvatar.iHeadEnchanceLv + "]階,但沒有對應的Avatar可以更換");
            }
        }
        // Same default-then-enhance rule as the head, using the body item and iBodyEnchanceLv.
        string BodyAvatarID = PlayerAvatarDB.GetDefaultBody(HeroTmp.Sex);
        pItem = GameDataDB.ItemDB.GetData(PlayerAvatar.iBodyItemDBID);
        if (pItem != null && pItem.AvatarID != null && pItem.AvatarID.Length != 0)
        {
            //有指定身體不一定是防具的Avatar，有可能是時裝也有可能是強化後的外觀顯示
            if (PlayerAvatar.iBodyEnchanceLv >= 8)
            {
                BodyAvatarID = pItem.ArmorTmp.Avatar3ID;
            }
            else if (PlayerAvatar.iBodyEnchanceLv >= 3)
            {
                BodyAvatarID = pItem.ArmorTmp.Avatar2ID;
            }
            else
            {
                BodyAvatarID = pItem.AvatarID;
            }

            if (BodyAvatarID == null || BodyAvatarID.Length == 0)
            {
                BodyAvatarID = pItem.AvatarID;
                Debug.LogWarning("道具有強化到第[" + PlayerAvatar.iBodyEnchanceLv + "]階,但沒有對應的Avatar可以更換");
            }

        }

        PrepareData_ByElementString(Weapon, WeaponAvatarID, HeadAvatarID, BodyAvatarID);
    }
    //當需預覽不同的物件組合時使用
    public void PrepareData_ByElementString(string Root, string Weapon, string Heararmor, string Bodyarmor)
    {
        // Clearing first keeps SetAvatarElements from hitting a duplicate slot key when the same
        // generator is prepared again.
        m_AvatarElements.Clear();

        SetAvatarElements(AvatarType.Root, Root);

        // Weapon is optional, while Root, head and body are always requested. Any of them that
        // can't be found is left out of m_AvatarElements.
        if (Weapon != null && Weapon.Length > 0)
        {
            SetAvatarElements(AvatarType.Weapon, Weapon);
        }

        SetAvatarElements(AvatarType.Head, Heararmor);
        SetAvatarElements(AvatarType.Body, Bodyarmor);
    }
    void SetAvatarElements(AvatarType Type, string Name)
    {
        // Goes through ResourceMgr to PlayerAvatarDB.GetResource, so in developer mode an unknown
        // name may be registered on the spot.
        IAvatarElement pElement = ResourceMgr.GetResource<IAvatarElement>(ENUM_GameResourceType.Player, new PlayerResourceQuery(Type, Name));

        if (pElement == null)
        {
            Debug.LogWarning("重新加入失敗 PlayerAvatarDB[" + Type + "]此部位下未包含料件[" + Name + "]資訊");
            return;
        }
        m_AvatarElements.Add(Type, pElement);
    }
    /// <summary>
    /// 將零件組合成角色
    /// 原理是將骨架及組合的Mesh全部結合以SkinnedMeshRenderer方式產生
    /// 使用MarvelousMesh則使用Prefab方式產生
    /// </summary>
    /// <returns>
    /// null 尚未載入完成 
    /// GameObject 成功組合的物件
    /// </returns>
    public GameObject Generate()
    {
        // Returns null while any part is still loading, so callers retry until it yields an
        // object.
        if (IsFinishLoading() == false)
        {
            return null;
        }
        IAvatarElement pRootModelName = null;
        if (m_AvatarElements.ContainsKey(AvatarType.Root) == true)
        {
            pRootModelName = m_AvatarElements[AvatarType.Root];
        }
        if (pRootModelName == null)
        {
            Debug.LogWarning("無法取得玩家角色主體AvatarType.Root");
            return null;
        }
        GameObject RootObj = pRootModelName.GetGameObjectAsset();
        if (RootObj == null)
        {
            Debug.LogWarning("無法取得玩家角色主體[" + pRootModelName.GetName() + "]的GameObjectAsset");
            return null;
        }

        GameObject RootGameObj = GameObject.Instantiate(RootObj) as GameObject;
        if (RootGameObj == null)
        {
            Debug.LogWarning("無法產生玩家角色主體[" + pRootModelName.GetName() + "]");
            return null;
        }
        // The skeleton prefab's own skinned meshes are emptied so they draw nothing. A new
        // SkinnedMeshRenderer is then added on the root object for Generate_CombineSkinMesh to
        // fill.
        SkinnedMeshRenderer[] RootRendererList = RootGameObj.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer pRenderer in RootRendererList)
        {
            //把Root主體的Mesh整個否定掉
            pRenderer.sharedMesh = null;
        }
        //再自己加入SkinedMeshRenderer
        RootGameObj.AddComponent<SkinnedMeshRenderer>();

        //非Prefab模式時需要把各部位組成一個部件
        GameObject MeshComponent = Generate_CombineSkinMesh(RootGameObj);
        // A failed merge destroys the half-built instance so nothing is left in the scene.
        if (MeshComponent == null)
        {
            GameObject.Destroy(RootGameObj);
            return null;
        }

        GameObject PrefabComponent = Generate_PrefabPart(MeshComponent);
        // The placeholder from GenerateFake is destroyed only after a real character exists.
        if (PrefabComponent != null && m_FakeGameObject != null)
        {
            //當成功產生物件時釋放原型物件
            GameObject.Destroy(m_FakeGameObject);
            m_FakeGameObject = null;
        }

        return PrefabComponent;
    }
    //產生合併SkinMesh的物件
    GameObject Generate_CombineSkinMesh(GameObject root)
    {
        //起始把骨架及所有需要合併的skin_mesh包含materials提出請先
        //用CombineInstance及CombineMeshes進行合併成一個Mesh物件
        //然後產生一個新的SkinnedMeshRenderer後指派為這個新的Mesh
        //在將此SkinnedMeshRenderer加入Root中

        if (root == null)
        {
            return null;
        }

        // The three lists grow in part order: each part adds its materials, one CombineInstance
        // per submesh, and its bones.
        List<CombineInstance> pCombineInsList = new List<CombineInstance>();
        List<Material> pMaterialList = new List<Material>();
        List<Transform> pBoneList = new List<Transform>();
        // Every transform under the instantiated root is searched by name to bind each part's
        // bones to the live skeleton.
        Transform[] SourceBoneTransform = root.GetComponentsInChildren<Transform>();

        foreach (IAvatarElement pElement in m_AvatarElements.Values)
        {
            //蒐集的物件的共同的骨架及合併Mesh物件
            AvatarType Type = pElement.GetAvatarType();

            if (Type == AvatarType.Root)
            {
                //根不需處理
                continue;
            }
            if (Type == AvatarType.Head
                || Type == AvatarType.Body
                || Type == AvatarType.Weapon)
            {
                //部位取得Mesh
            }
            else if (Type == AvatarType.ArmorEffect)
            {
                //特效不需存在這邊
                continue;
            }

            // Parts without a SkinnedMeshRenderer contribute nothing to the merge.
            SkinnedMeshRenderer pRender = pElement.GetSkinnedMeshRenderer();
            if (pRender == null)
            {
                //不使用SkinnedMeshRenderer這邊可以略過了
                continue;
            }

            //蒐集合併的Materials
            if (pRender.materials == null || pRender.materials.Length == 0)
            {
                Debug.LogWarning("角色部位[" + pElement.GetName() + "] 沒有包含材質球");
            }
            else
            {
                // Material order follows submesh order across parts, so material i pairs with
                // combined submesh i when each part has as many materials as submeshes.
                pMaterialList.AddRange(pRender.materials); //會一次加入所有的Materials

                //蒐集合併的Mesh
                if (pRender.sharedMesh == null || pRender.sharedMesh.subMeshCount == 0)
                {
                    Debug.LogWarning("角色部位[" + pElement.GetName() + "] 沒有包含材Mesh資訊");
                }
                else
                {
                    // Each submesh gets its own CombineInstance, and CombineMeshes below keeps
                    // them apart, one per material slot.
                    for (int meshidx = 0; meshidx < pRender.sharedMesh.subMeshCount; meshidx++)
                    {
                        CombineInstance pInst;
                        pInst = new CombineInstance();
                        pInst.mesh = pRender.sharedMesh;
                        pInst.subMeshIndex = meshidx;
                        pCombineInsList.Add(pInst);
                    }

                    //在Root中找出骨架資訊準備給新Renderer
                    string[] BoneNames = pElement.GetBoneNames();
                    // Each bone name is matched to the first root transform with that name.
                    // Example: a part naming 3 bones, of which only 2 exist under root, maps 2, so
                    // the whole merge fails with null.
                    int iTotalBone = BoneNames.Length;
                    int iMapBone = 0;
                    for (int i = 0; i < iTotalBone; i++)
                    {
                        string SingleBoneName = BoneNames[i];
                        foreach (Transform pTransform in SourceBoneTransform)
                        {
                            if (pTransform.name != SingleBoneName)
                            {
                                continue;
                            }
                            pBoneList.Add(pTransform);
                            iMapBone++;
                            break;
                        }
                    }
                    if (iMapBone != iTotalBone)
                    {
                        Debug.LogWarning("AvatorElement[" + Type + "][" + pElement.GetName() + "] 的骨架無法完全對應的Root主體骨架上 BoneSize[" + iTotalBone + "] 對應到[" + iMapBone + "]");
                        return null;
                    }

                    //刪除舊物件(刪除最上層的物件)
                    GameObject pDestroyObj = pRender.gameObject;
                    // After its mesh, materials and bones are taken, the part's topmost ancestor
                    // object is destroyed.
                    while (pDestroyObj != null && pDestroyObj.transform.parent != null)
                    {
                        pDestroyObj = pDestroyObj.transform.parent.gameObject;
                    }
                    GameObject.Destroy(pDestroyObj);
                }
            }
        }

        //4.設定SkinnedMeshRenderer資訊
        SkinnedMeshRenderer SkinedMeshRender = root.GetComponent<SkinnedMeshRenderer>();
        // If the root lacks the renderer added in Generate, the root is returned without any
        // merged mesh.
        if (SkinedMeshRender == null)
        {
            Debug.LogWarning("角色主體沒有SkinnedMeshRenderer");
            return root;
        }
        SkinedMeshRender.sharedMesh = new Mesh();
        // mergeSubMeshes false keeps one submesh per CombineInstance so each keeps its own
        // material, and useMatrices false ignores the parts' transforms.
        SkinedMeshRender.sharedMesh.CombineMeshes(pCombineInsList.ToArray(), false, false);
        // Bones and materials are set from the lists gathered above, in the same part order.
        SkinedMeshRender.bones = pBoneList.ToArray();
        SkinedMeshRender.materials = pMaterialList.ToArray();
        return root;
    }
    //使用Prefab方式組合部位
    GameObject Generate_PrefabPart(GameObject root)
    {
        if (root == null)
        {
            return null;
        }
        // Only slots other than Root, Head, Body and Weapon are instantiated here. Those four are
        // either the skeleton itself or drawn by the merged mesh.
        foreach (IAvatarElement pElement in m_AvatarElements.Values)
        {
            //略過骨架Mesh部件
            AvatarType Type = pElement.GetAvatarType();

            if (Type == AvatarType.Root)
            {
                //根不需處理
                continue;
            }
            if (Type == AvatarType.Head
                || Type == AvatarType.Body
                || Type == AvatarType.Weapon)
            {
                //這些料件已有使用SkinedMeshRender複合了 這邊可以忽略
                continue;
            }
            else if (Type == AvatarType.ArmorEffect)
            {
            }

            //以Prefab進行部件安裝的部位，於此建立起來在Link
            GameObject pElementAsset = pElement.GetGameObjectAsset();
            if (pElementAsset == null)
            {
                Debug.LogWarning("角色部位[" + pElement.GetName() + "] 沒有Asset資訊");
                continue;
            }

            GameObject pInst = GameObject.Instantiate(pElementAsset) as GameObject;
            if (pInst == null)
            {
                Debug.LogWarning("角色部位[" + pElement.GetName() + "] 無法產生GameObject");
                continue;
            }

            //進行部位位置設定 主體上只要有一個點就可以設定武器掛點
            string ReferenceTransName = S_AvatarCombine_Tmp.GetRefName(pElement.GetName());
            // S_AvatarCombine_Tmp maps a part name to the bone it hangs from, and an empty result
            // falls back to Bip01.
            if (ReferenceTransName == null
                || ReferenceTransName.Length == 0
                || ReferenceTransName == string.Empty)
            {
                Debug.LogWarning("Avatar部位[" + Type + "][" + pElement.GetName() + "]沒有指定連結名稱");
                ReferenceTransName = "Bip01";
            }
            Transform ReferenceSystem = null;
            Transform tempReferenceSystem = null;
            //根目錄下獲取Bip01目錄，然後取得對照表內的相對參考點資訊，並指定為Prefab物件的父類別
            Transform[] TransArray = root.transform.GetComponentsInChildren<Transform>();
            // Transforms are scanned in hierarchy order, and the loop stops at the first one named
            // ReferenceTransName. On the way it remembers the latest Bip01 seen, which becomes the
            // fallback when the named bone is absent.
            foreach (Transform pSingleTrans in TransArray)
            {
                if (pSingleTrans.name == ReferenceTransName)
                {
                    tempReferenceSystem = pSingleTrans;
                    break;
                }
                else if (pSingleTrans.name == "Bip01")
                {
                    ReferenceSystem = pSingleTrans;
                }
            }
            if (tempReferenceSystem == null)
            {
                Debug.LogWarning("角色部位[" + pElement.GetName() + "] 指定的參考點[" + ReferenceTransName + "]不存在,使用預計參考點Bip01連結");
                tempReferenceSystem = ReferenceSystem;
            }

            //暫存原始的位置
            Vector3 tempOriPosition = pInst.transform.localPosition;
            Vector3 tempOriAngles = pInst.transform.localEulerAngles;
            // Assigning parent keeps the world pose, so the prefab's own local position and
            // rotation are restored afterwards to place it relative to the attach bone.
            pInst.transform.parent = tempReferenceSystem.transform;
            pInst.transform.localPosition = tempOriPosition;
            pInst.transform.localEulerAngles = tempOriAngles;
        }
        return root;
    }

    //產生一個原型角色(通常用在骨架屬性詢問上)
    public GameObject GenerateFake()
    {
        // Loads and instantiates the placeholder once, then returns the same object on later calls
        // until Generate destroys it.
        if (m_FakeGameObject == null)
        {
            GameObject pTempPrefabasset;
            pTempPrefabasset = Resources.Load("Characters/FakeGameObject/FakeRole") as GameObject;
            if (pTempPrefabasset == null)
            {
                Debug.LogWarning("載入FakePet元件失敗");
                return null;
            }
            m_FakeGameObject = GameObject.Instantiate(pTempPrefabasset) as GameObject;
            return m_FakeGameObject;
        }
        else
        {
            return m_FakeGameObject;
        }
    }
    #endregion

    #region 料件取用及狀態控制
    //是否已經結束載入
    public bool IsFinishLoading()
    {
        // Every part must report loaded, and an empty set counts as finished.
        bool isLoaded = true;
        foreach (IAvatarElement pElement in m_AvatarElements.Values)
        {
            if (pElement.IsLoaded() == false)
            {
                isLoaded = false;
            }
        }
        return isLoaded;
    }

    private string ArmorEffectName(int iSex, string Name)
    {
        int iLastIndex = Name.LastIndexOf("b_");
        if (iLastIndex == -1)
        {
            Debug.LogWarning("Avatar名稱[" + Name + "]無法取得對應的裝備特效名");
            return Name;
        }
        string HeadName = Name.Replace("b_", "d_");
        return (iSex == 0 ? "ew_" + HeadName : "em_" + HeadName);
    }
    #endregion
}
