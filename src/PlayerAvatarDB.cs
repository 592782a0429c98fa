/*
 * Builds and serves the catalog of player avatar parts, grouped by AvatarType and keyed by part
 * name. InitDB must run first, and a second call returns false. It reads the player packing info
 * and creates the four category tables. It then registers fixed default parts and the armor and
 * weapon items that carry an avatar ID. GetResource looks parts up by a PlayerResourceQuery and,
 * in developer mode only, registers a missing part on demand. The remaining methods walk all
 * categories to collect parts that need downloading or preloading, or to release bundle-loaded
 * parts.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAvatarDB: IResourceDB
{
    /// <summary>
    /// Outer key is the body slot and inner key the part name. The field stays null until InitDB,
    /// which is how a repeated InitDB is detected.
    /// </summary>
    public Dictionary<AvatarType, Dictionary<string, IAvatarElement>> m_PlayerAvatarDB;

    //正式模式是否為網路上下載
    bool m_bInResource = false;
    /// <summary>
    /// Filled together with m_bInResource by PackingInfoMgr in InitDB. Both are handed to
    /// CreateResource for every part, so they must be read before the first AddAvatarElementToDB
    /// call.
    /// </summary>
    int m_ResourcePackTime = 0;
    /// <summary>
    /// Resource type given to InitDB, kept so GetResource can recognise developer mode and register
    /// late parts with the same type.
    /// </summary>
    ENUM_ResourceType m_NowRType;

    public PlayerAvatarDB()
    {
    }

    public override bool InitDB(ENUM_ResourceType RType)
    {
        if(m_PlayerAvatarDB != null)
        {
            //不可重複初始化
            return false;
        }

        m_PlayerAvatarDB = new Dictionary<AvatarType, Dictionary<string, IAvatarElement>>();
        m_NowRType = RType;

        PackingInfoMgr.GetNowPackingInfo(ENUM_GameResourceType.Player, ref m_bInResource, ref m_ResourcePackTime);

        //////////////////////////////////////////////////////////////////////////
        //    建立角色物件資訊
        m_PlayerAvatarDB.Add(AvatarType.Root, new Dictionary<string, IAvatarElement>());
        m_PlayerAvatarDB.Add(AvatarType.Head, new Dictionary<string, IAvatarElement>());
        m_PlayerAvatarDB.Add(AvatarType.Body, new Dictionary<string, IAvatarElement>());
        m_PlayerAvatarDB.Add(AvatarType.Weapon, new Dictionary<string, IAvatarElement>());

        // Root holds only the shared skeleton part, and PlayerGenerator asks for it under this
        // same name.
        AddAvatarElementToDB(RType, AvatarType.Root,"motion");

        // Default heads and bodies for both Sex values are registered up front, because
        // PlayerGenerator falls back to them when a hero has no head or body item.
        AddAvatarElementToDB(RType, AvatarType.Head, PlayerAvatarDB.GetDefaultHead(0));
        AddAvatarElementToDB(RType, AvatarType.Head, PlayerAvatarDB.GetDefaultHead(1));
        AddAvatarElementToDB(RType, AvatarType.Body, PlayerAvatarDB.GetDefaultBody(0));
        AddAvatarElementToDB(RType, AvatarType.Body, PlayerAvatarDB.GetDefaultBody(1));
        AddAvatarElementToDB(RType, AvatarType.Body, "ma1_w_01_1");

        //////////////////////////////////////////////////////////////////////////
        {
            // Items are walked in stored order. ResetByOrder rewinds the cursor and each
            // GetDataByOrder call advances it, so the loop runs GetDataSize times and stops early
            // on a null.
            GameDataDB.ItemDB.ResetByOrder();
            int RealDataSize = GameDataDB.ItemDB.GetDataSize();
            for (int i = 0; i < RealDataSize; i++)
            {
                S_Item_Tmp Tmp = GameDataDB.ItemDB.GetDataByOrder();
                if (Tmp == null)
                {
                    //不應該發生
                    break;
                }
                // Items without an avatar ID have no visible part and are skipped.
                if (Tmp.AvatarID == null || Tmp.AvatarID.Length == 0)
                {
                    continue;
                }

                if (Tmp.ItemType == ENUM_ItemType.Armor && Tmp.ArmorTmp != null)
                {
                    switch (Tmp.ArmorTmp.emArmorType)
                    {
                        case ENUM_ArmorType.Head:
                            AddAvatarElementToDB(RType, AvatarType.Head, Tmp.AvatarID);
                            break;
                        // Costume pieces also register their Avatar2ID and Avatar3ID variants,
                        // which PlayerGenerator picks at enhance levels 3 and 8. Empty variant IDs
                        // are skipped.
                        case ENUM_ArmorType.CosHead:
                            AddAvatarElementToDB(RType, AvatarType.Head, Tmp.AvatarID);
                            if (Tmp.ArmorTmp.Avatar2ID != null && Tmp.ArmorTmp.Avatar2ID.Length > 0)
                            {
                                AddAvatarElementToDB(RType, AvatarType.Head, Tmp.ArmorTmp.Avatar2ID);
                            }
                            if (Tmp.ArmorTmp.Avatar3ID != null && Tmp.ArmorTmp.Avatar3ID.Length > 0)
                            {
                                AddAvatarElementToDB(RType, AvatarType.Head, Tmp.ArmorTmp.Avatar3ID);
                            }
                            break;
                        case ENUM_ArmorType.Clothes:
                            AddAvatarElementToDB(RType, AvatarType.Body, Tmp.AvatarID);
                            break;
                        case ENUM_ArmorType.CosClothes:
                            AddAvatarElementToDB(RType, AvatarType.Body, Tmp.AvatarID);
                            if (Tmp.ArmorTmp.Avatar2ID != null && Tmp.ArmorTmp.Avatar2ID.Length > 0)
                            {
                                AddAvatarElementToDB(RType, AvatarType.Body, Tmp.ArmorTmp.Avatar2ID);
                            }
                            if (Tmp.ArmorTmp.Avatar3ID != null && Tmp.ArmorTmp.Avatar3ID.Length > 0)
                            {
                                AddAvatarElementToDB(RType, AvatarType.Body, Tmp.ArmorTmp.Avatar3ID);
                            }
                            break;

                    }
                }

                // Checked separately from armor, and the weapon's avatar ID goes to the Weapon
                // table. An ID shared by several items is stored once, because
                // AddAvatarElementToDB rejects duplicate names.
                if (Tmp.ItemType == ENUM_ItemType.Weapon)
                {
                    AddAvatarElementToDB(RType, AvatarType.Weapon, Tmp.AvatarID);
                }
            }
        }

        return true;
    }
    //用來取值暫存部位的Default常數
    public static string GetDefaultHead(int Sex)
    {
        //0:女 1:男
        if (Sex == 1)
        {
            return "ma1_a_head_00";
        }
        else
        {
            return "wa1_a_head_00";
        }
    }
    //用來取值暫存部位的Default常數
    public static string GetDefaultBody(int Sex)
    {
        //0:女 1:男
        if (Sex == 1)
        {
            return "ma1_a_body_00";
        }
        else
        {
            return "wa1_a_body_00";
        }
    }
    //用來加入資源的
    bool AddAvatarElementToDB(ENUM_ResourceType RType ,AvatarType Type, string Name)
    {
        // CreateResource picks the Resource or AssetBundle element from the resource type and
        // packing info. A null result means the part is not registered, and false is returned.
        IAvatarElement pElement = CreateResource<IAvatarElement, AvatarElement_Resource, AvatarElement_AssetBundle>(RType, m_bInResource, m_ResourcePackTime, Name);
        if(pElement == null)
        {
            return false;
        }
        pElement.SetData(Type, Name);
        // The category must already exist from InitDB; otherwise only a warning is logged. A name
        // already present in the category returns false and keeps the first element.
        if(m_PlayerAvatarDB.ContainsKey(Type))
        {
            if(m_PlayerAvatarDB[Type].ContainsKey(Name))
            {
                return false;
            }
            m_PlayerAvatarDB[Type].Add(Name, pElement);
        }
        else
        {
            Debug.LogWarning("加入的部份[" + Type +"]還沒有在m_PlayerAvatarDB中建立分類");
        }
        return true;
    }

    #region 公用函示
    public override IAssetElement GetResource(ResourceQuery Query)
    {
        if (Query == null)
        {
            Debug.LogWarning("傳入的Query是空的");
            return null;
        }
        // Only a PlayerResourceQuery carries the slot type needed here, so any other query kind
        // yields null.
        PlayerResourceQuery PlayerQuery = Query as PlayerResourceQuery;
        if (PlayerQuery == null)
        {
            Debug.LogWarning("無法將Query轉換為PlayerResourceQuery");
            return null;
        }
        if (m_PlayerAvatarDB.ContainsKey(PlayerQuery.Type) == false)
        {
            Debug.LogWarning("PlayerAvatarDB未包含[" + PlayerQuery.Type + "]此部位");
            return null;
        }
        if (m_PlayerAvatarDB[PlayerQuery.Type].ContainsKey(PlayerQuery.Name) == false)
        {
            Debug.LogWarning("PlayerAvatarDB[" + PlayerQuery.Type + "]此部位下未包含料件[" + PlayerQuery.Name + "]資訊");

            // An unknown part name is registered on demand only when InitDB ran in developer mode
            // and the app has a debug setting. In every other case the lookup just returns null.
            if (m_NowRType != ENUM_ResourceType.Developer)
            {
                //只能在開發者模式下自動加入Resource模式
                return null;
            }
            //只在開發者模式下執行
            Project1App_DebugSetting DebugSetting = Project1App.instance.GetDebugSetting();
            if(DebugSetting == null)
            {
                return null;
            }
            AddAvatarElementToDB(m_NowRType, PlayerQuery.Type, PlayerQuery.Name);
            // Checked again because AddAvatarElementToDB can fail to create the element, leaving
            // the name absent.
            if (m_PlayerAvatarDB[PlayerQuery.Type].ContainsKey(PlayerQuery.Name) == false)
            {
                Debug.LogWarning("重新加入失敗 PlayerAvatarDB[" + PlayerQuery.Type + "]此部位下未包含料件[" + PlayerQuery.Name + "]資訊");
                return null;
            }
        }
        return m_PlayerAvatarDB[PlayerQuery.Type][PlayerQuery.Name];
    }
    /// <summary>
    /// Covers every category and appends to the caller's list without clearing it. Only parts whose
    /// NeedDownLoadFromServer is true are added.
    /// </summary>
    public override void GetNeedReDownLoadAsset(List<IAssetElement> pList)
    {
        foreach (AvatarType PType in m_PlayerAvatarDB.Keys)
        {
            GetNeedReDownLoadAsset(PType, pList);
        }
    }
    void GetNeedReDownLoadAsset(AvatarType Type, List<IAssetElement> pList)
    {
        Dictionary<string, IAvatarElement> pList2 = m_PlayerAvatarDB[Type];
        foreach (IAvatarElement pElement in pList2.Values)
        {
            if (pElement.NeedDownLoadFromServer() == true)
            {
                pList.Add(pElement);
            }
        }
    }
    /// <summary>
    /// Collects parts located in asset bundles across all categories, appended to the caller's
    /// list.
    /// </summary>
    public override void GetPreLoadAsset(List<IAssetElement> pList)
    {
        foreach (AvatarType PType in m_PlayerAvatarDB.Keys)
        {
            GetPreLoadAsset(PType, pList);
        }
    }
    void GetPreLoadAsset(AvatarType Type, List<IAssetElement> pList)
    {
        Dictionary<string, IAvatarElement> pList2 = m_PlayerAvatarDB[Type];
        foreach (IAvatarElement pElement in pList2.Values)
        {
            if (pElement.GetAssetLocation() == ENUM_AssetLocation.AssetBundle)
            {
                pList.Add(pElement);
            }
        }
    }
    /// <summary>
    /// Counts by building a throwaway list, so each call walks every category in full.
    /// </summary>
    public override int GetPreLoadAssetSize()
    {
        List<IAssetElement> TempAsset = new List<IAssetElement>();
        GetPreLoadAsset(TempAsset);
        return TempAsset.Count;
    }
    /// <summary>
    /// Released parts stay in the tables, so later lookups still return the same element objects.
    /// </summary>
    public override void ReleaseAssetBundle()
    {
        //是檢查玩家目前是否出於AssetBundle的模式，如果是就需要把已下載的
        //部件全部釋放掉再重新下載
        List<IAssetElement> pList = new List<IAssetElement>();
        foreach (AvatarType pType in m_PlayerAvatarDB.Keys)
        {
            GetPreLoadAsset(pType, pList);
        }
        foreach (IAssetElement pElement in pList)
        {
            if (pElement.GetAssetLocation() == ENUM_AssetLocation.AssetBundle)
            {
                pElement.Release();
            }
        }
    }
    #endregion
}
