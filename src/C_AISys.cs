/*
 * Keeps a table from game object IDs to AI object IDs and passes creation, deletion, lookup and
 * per-frame updates through to C_AIObjManager and C_AISysRule. CreateAIObj asks the manager for a
 * new object, positions it, runs the setup that matches its ENUM_AIObjType, records the ID pair
 * and notifies the event handler. The per-role update methods resolve a game object ID through the
 * table and do nothing when it is not mapped. SetEventHandler should run before objects are
 * created, since creation and deletion events are raised only when a handler is set.
 */
using System.Collections.Generic;
using UnityEngine;

//=================================================================//
// 稝及AI束
//=================================================================//
public class C_AISys
{
    //=================================================================//
    // 笆ヶ}笊レ}

    public  C_AISys()
    {
    }
    //=================================================================//
    // ゑ}do i} 

    public void Update(/*I AI乍继霏*/ int time_elapsed)
    {
        //1.泻穦 AI ン 
        m_AIObjMgr.Update(time_elapsed);
        
        //2.泻穦 AI Ч 
        m_AISysRule.Update();
        // Objects are advanced first and the rule system second, so the rule pass sees states
        // already moved forward by this elapsed time.
        return;
    }


    //=================================================================//
    // 场AI Rendererン 

    I_AISysEventHandler m_pEventHandler = null;
    public void SetEventHandler(I_AISysEventHandler pHandler)
    {
        // A null handler is ignored, so any handler set earlier stays in place.
        if (pHandler == null)
            return;

        m_pEventHandler = pHandler;
        // The handler is passed to C_AIObj through a static call, so one handler is shared by
        // every AI object rather than set per instance.
        C_AIObj.SetEventHandler(pHandler);

        m_AIObjMgr.SetEventHandler(pHandler);
        // The rule system receives the manager and handler only here, so it is wired up only after
        // a non-null handler is supplied.
        m_AISysRule.Initial(m_AIObjMgr, pHandler);
        return;
    }

    //=================================================================//
    // 帧AIン

    public void RemoveAllAIObj()
    {
        //1.ンAIンN摸 (家ネ~ Dungeon╏Unit场Τ Hero)
        List<int> vList = new List<int>(m_GameObjIDtoAIObjID.Values);
        // The IDs are copied into a new list first so the dictionary can be cleared afterwards; no
        // deletion events are raised on this path, unlike DeleteAIObj.
        m_AIObjMgr.RemoveAIObj_ByList(vList);
        m_GameObjIDtoAIObjID.Clear();

        //2.ン碞KA_O table 
        m_AIObjMgr.RemoveDungeonGroup();
    }

    //=================================================================//
    // 眔AIン计のAIん计

    public int GetAIObjSize()
    {
        return m_AIObjMgr.GetAIObjSize();
    }

    //=================================================================//
    // 琌籔挡 AIObjID ン AIObj

    public C_AIObj GetAIObj(int AIObjID)
    {
        return m_AIObjMgr.GetAIObj(AIObjID);
    }

    //=================================================================//
    // 硄琩執兜  DungeonID ン硄KA_O计(_筿KA_Oぃ|狦穣)
    public S_AIObjGroup GetAIObjGroup_ByDungeonID(int DungeonID)
    {
        return m_AIObjMgr.GetAIObjGroup_ByDungeonID(DungeonID);
    }

    //=================================================================//
    // ン虫拧ンAIン, 璶丁ゎAIン摸矗ヘ
    public int CreateAIObj(int GameObjID, ENUM_AIObjType ObjType, int ParamID, 
        int DungeonID, int GroupID, float Pos_X, float Pos_Y, float Pos_Z, int HP)
    {
        //ン
        int AIObjID = m_AIObjMgr.CreateAIObj(ObjType, DungeonID, GroupID);
        // The manager returns an ID, and the object is then fetched by that ID; if the fetch
        // fails, -1 is returned and nothing is added to the table.
        C_AIObj pObj = m_AIObjMgr.GetAIObj(AIObjID);
        if (pObj == null)
        {
            Debug.LogWarning("建立AI物件失敗 GameObjID[" + GameObjID + "]");
            return -1;
        }

        //﹍spawn程pDta
        pObj.Initial(Pos_X, Pos_Z);
        pObj.InitialRole(GameObjID, HP);
        pObj.SetDirection(Vector3.forward);
        //ン碞AI兜る传く凛AI惠拜﹍
        switch (ObjType)
        {
            // The cast uses 'as', so an object of an unexpected class only logs a warning; it is
            // still registered and returned.
            case ENUM_AIObjType.NearFrontAttack:
                C_AIObj_Mob pMobObj = pObj as C_AIObj_Mob;
                if (pMobObj != null)
                {
                    pMobObj.Initial_MobAI(ParamID, HP);
                }
                else
                {
                    Debug.LogWarning("產生的AI物件[" + AIObjID + "][" + ObjType + "]無法設定MobAI");
                }
                break;
            case ENUM_AIObjType.Pet:
                C_AIObj_PetWeapon pPetWeaponObj = pObj as C_AIObj_PetWeapon;
                if (pPetWeaponObj != null)
                {
                    // The player's AI object is found through this same table, so the player must
                    // already have been created through CreateAIObj before any pet.
                    int PlayerGameObjID = Project1App.RoleSys().GetPlayerGameObjID();
                    C_AIObj pPlayerObj = GetAIObjByGameObjID(PlayerGameObjID);
                    pPetWeaponObj.Initial_PetWeaponAI(pPlayerObj.GetAIObjID(), ParamID);
                }
                else
                {
                    Debug.LogWarning("產生的AI物件[" + AIObjID + "][" + ObjType + "]無法設定PetWeaponAI");
                }
                break;
            case ENUM_AIObjType.PVPTargetHero:
                C_AIObj_PVPTargetHero pHeroObj = pObj as C_AIObj_PVPTargetHero;
                if (pHeroObj != null)
                {
                    pHeroObj.Initial_HeroAI(ParamID);
                }
                else
                {
                    Debug.LogWarning("產生的AI物件[" + AIObjID + "][" + ObjType + "]無法設定HeroAI");
                }
                break;

            case ENUM_AIObjType.PetPVP:
                C_AIObj_PetPVP pPetPVPObj = pObj as C_AIObj_PetPVP;
                if (pPetPVPObj != null)
                    pPetPVPObj.Initial_PetPVPAI(ParamID);
                else
                    Debug.LogWarning("產生的AI物件[" + AIObjID + "][" + ObjType + "]無法設定HeroAI");
                break;
            //=====================================================//
                //ぃ惦拜﹍AI┪璶拜﹍Aゲ瞶竔ン
            case ENUM_AIObjType.DestoryObj:
                break;
            case ENUM_AIObjType.Player:
                break;
            default:
                Debug.LogWarning("產生的AI物件[" + AIObjID + "][" + ObjType + "]未實作類別專屬Init");
                break;
        }
        

        //琩
        m_GameObjIDtoAIObjID.Add(GameObjID, AIObjID);

        //暗
        if (m_pEventHandler != null)
        {
            // The mapping is stored before the handler hears about the new ID, so the handler can
            // already resolve it through GetAIObjByGameObjID.
            m_pEventHandler.OnEvent_CreateAIObj(AIObjID);
        }

        return AIObjID;
    }
    
    //=================================================================//
    // 睲钮AIンAI朑兜ンTr
    public void DeleteAIObj(int GameObjID)
    {
        // A game object ID that is not in the table is ignored and raises no event.
        if (m_GameObjIDtoAIObjID.ContainsKey(GameObjID) == true)
        {
            //1.眏诀
            int AIObjID = m_GameObjIDtoAIObjID[GameObjID];
            // The manager drops the object first and the table entry is removed next, so the
            // deletion event fires only after both are gone.
            m_AIObjMgr.DeleteAIObj(AIObjID);

            //2.ON m_GameObjIDtoAIObjID
            m_GameObjIDtoAIObjID.Remove(GameObjID);

            //3.
            if (m_pEventHandler != null)
            {
                m_pEventHandler.OnEvent_DeleteAIObj(AIObjID);
            }
        }
    }

    //=================================================================//
    // вAI皌笆摸/FB/エ计
    public void UpdateAIObjPosition_ForRoleData(int GameObjID, float Pos_X, float Pos_Y, float Pos_Z, 
        float Dir_X, float Dir_Y, float Dir_Z)
    {
        // This overload only packs the six floats into two Vector3 values and calls the Vector3
        // form.
        UpdateAIObjPosition_ForRoleData(GameObjID, new Vector3(Pos_X, Pos_Y, Pos_Z), new Vector3(Dir_X, Dir_Y, Dir_Z));
    }
    public void UpdateAIObjPosition_ForRoleData(int GameObjID, Vector3 Pos, Vector3 Dir)
    {
        C_AIObj pObj = GetAIObjByGameObjID(GameObjID);
        if (pObj == null)
            return;

        pObj.SetPosition(Pos);
        pObj.SetDirection(Dir);
    }
    //===============================//
    // вAIヘ皌ID摸
    public void UpdateAIObjectHP_ForRoleData(int GameObjID, int HP)
    {
        C_AIObj pObj = GetAIObjByGameObjID(GameObjID);
        if (pObj == null)
            return;
        // Player objects never take HP here, and only C_AIObj_Mob objects store it; other classes
        // ignore the call.
        if (pObj.GetAIType() == ENUM_AIObjType.Player)
            return;
        C_AIObj_Mob pMobObj = pObj as C_AIObj_Mob;
        if (pMobObj != null)
        {
            pMobObj.SetNowHP(HP);
        }

    }
    //===============================//
    // вAI虫笆ID摸
    public void UpdateAIObjectSpeed_ForRoleData(int GameObjID, float Speed)
    {
        C_AIObj pObj = GetAIObjByGameObjID(GameObjID);
        if (pObj == null)
            return;

        // The initial and the current move speed are both set to the same value.
        pObj.SetAIInitMoveSpeed(Speed);
        pObj.SetAIMoveSpeed(Speed);
        
    }

    //=================================================================//
    // 睲GameObjID AIObj
    public C_AIObj GetAIObjByGameObjID(int GameObjID)
    {
        // Null comes back for an unmapped ID; a mapped ID returns whatever the manager holds for
        // it.
        if(m_GameObjIDtoAIObjID.ContainsKey(GameObjID))
        {
            int AIObjID = m_GameObjIDtoAIObjID[GameObjID];
            return m_AIObjMgr.GetAIObj(AIObjID);
        }
        return null;
    }

    //=================================================================//
    // AIObjふ沮
    public void SetAIObjEnable_ForRoleData(int GameObjID, bool bValue)
    {
        C_AIObj pObj = GetAIObjByGameObjID(GameObjID);
        if (pObj == null)
            return;
        pObj.SetEnable(bValue);
    }


    //=================================================================//
    // ン摸竟
    C_AIObjManager                          m_AIObjMgr          = new C_AIObjManager();
    /// <summary>
    /// Both helpers live as long as this object; the rule system is linked to the manager only in
    /// SetEventHandler.
    /// </summary>
    C_AISysRule                             m_AISysRule         = new C_AISysRule();

    //=================================================================//
    // 痷临戈穦
    //琩, 家戈穦 AIObjID 琌箂 GameObjID
    Dictionary<int, int>        m_GameObjIDtoAIObjID        = new Dictionary<int, int>();
}


/// <summary>
/// Holds display data for one AI object: type, IDs, collision radius, position, direction, speed
/// and HP; every field is private and the class declares no methods.
/// </summary>
public class S_AIObjGraphic
{
    ENUM_AIObjType      emType;                 // 家摸
    int                 AIObjID;
    int                 GameObjID;
    
    double              CollisionRadius;

    Vector3             Position;               // m笆
    Vector3             Direction;              // m曏
    float               Speed;                  // 稲 m虫

    int                 HP;                     // AI HP
};
