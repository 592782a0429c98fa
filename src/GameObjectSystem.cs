/*
 * Keeps a registry of game object sprites keyed by object ID and routes spawn, move, buff,
 * knockback, death and avatar calls to the sprite with that ID. AddNewGameObjectData packs its
 * arguments into a GameObjectSprite_CreateParam. CreateGameObjectSprite then picks the sprite
 * class, name and model generator by object type, calls Generate and stores the result through
 * AddGameObjectSprite. Update ticks every sprite each frame and then drops those reporting
 * CAN_CLEAR. SetMainPlayerGameObjID must be called before the main player is added, because the
 * main-player flag is decided once, at creation. Summoned objects are linked to their parent
 * sprite by ID and unlinked from it on death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObjectSystem
{
    #region Private屬性
    /// <summary>
    /// -1 after Initialize, so until SetMainPlayerGameObjID is called, no object with a
    /// non-negative ID is treated as the main player.
    /// </summary>
    private int m_MainPlayerGameObjID;
    #endregion

    #region gameobject
    /// <summary>
    /// Holds one sprite per object ID; every lookup, move and removal in this class goes through
    /// this map.
    /// </summary>
    private Dictionary<int, GameObjectSprite> m_AllGameObjSprites = new Dictionary<int, GameObjectSprite>();
    #endregion

    /// <summary>
    /// Read when a non-main player role is created and rewritten by ShowOtherPlayerRole, so the
    /// current setting also applies to roles spawned later.
    /// </summary>
    bool m_ShowOtherPlayerRole = true;
	
    #region 建構函式
    
    public GameObjectSystem()
    {
    }
    #endregion 
    //-----------------------------------------------------------------
    #region 物件操作
    public void Initialize()
    {        
        // Resets both the main player ID and the registry without destroying the sprites;
        // ClearAllGameObjectSprite is the method that destroys their scene objects.
        m_MainPlayerGameObjID = -1;
        m_AllGameObjSprites.Clear();
    }

    public void Update()
    {
        // IDs are collected first and removed after the loop, because removing entries from a
        // Dictionary while enumerating its Values throws InvalidOperationException.
        List<int> needClearList = new List<int>();

        foreach (var gameObjectSprite in m_AllGameObjSprites.Values)
        {
            gameObjectSprite.Update();
            if (gameObjectSprite.CurrentGameObjectState == GameObjectState.CAN_CLEAR)
            {
                needClearList.Add(gameObjectSprite.GetGameObjID());
            }
        }

        // Goes through RemoveGameObjectSprite, which destroys the sprite's scene object before
        // dropping it from the map.
        foreach (var gameObjID in needClearList)
        {
            RemoveGameObjectSprite(gameObjID);
        }
    }

    public void SetMainPlayerGameObjID(int playerRoleGameObjID)
    {        
        m_MainPlayerGameObjID = playerRoleGameObjID;
    }

    public GameObjectSprite AddNewGameObjectData(int GameObjID, 
                                                           S_PlayerGraph NewPlayerGraph, 
                                                           UnityEngine.Vector3 Pos, 
                                                           UnityEngine.Vector3 Dir,
                                                           float DealyCreatTimer)
    {
        // The sprite gets its own S_PlayerGraph, filled by CopyPlayerGraph, instead of keeping a
        // reference to the caller's object.
        S_PlayerGraph CopyPlayerGraph = new S_PlayerGraph();
        CopyPlayerGraph.CopyPlayerGraph(NewPlayerGraph);

        // The main-player flag is fixed here; calling SetMainPlayerGameObjID later does not turn
        // an existing RoleSprite into a PlayerSprite.
        bool IsMainPlayer = (GameObjID == m_MainPlayerGameObjID);
        GameObjectSprite_CreateParam CreateParam = new GameObjectSprite_CreateParam();        
        CreateParam.GameObjID = GameObjID;
        CreateParam.PlayerGraph = CopyPlayerGraph;
        CreateParam.Position = Pos;
        CreateParam.Direction = Dir;
        CreateParam.IsMainPlayer = IsMainPlayer;
        CreateParam.DelayCreateTimer = DealyCreatTimer;
        CreateParam.ModelGenerator = null;
        
        // On an unknown object type this returns null; the message is logged and the parent link
        // below is skipped.
        GameObjectSprite NewGameObjSprite = CreateGameObjectSprite(CreateParam);
        if (NewGameObjSprite == null)
        {
            Debug.Log("AddNewGameObjectData:無法建立GameObjectSprite");
        }

        // A parent ID of 0 or more marks a summoned object. The parent must already be registered,
        // or the summon is left unlinked and only a warning is logged.
        int ParentGameObjID = CopyPlayerGraph.iParentGameObjID;
        if (NewGameObjSprite != null && ParentGameObjID >= 0)
        {
            GameObjectSprite OwnerGameObjectSprite = GetGameObjectSpriteByID(ParentGameObjID);
            if (OwnerGameObjectSprite == null)
            {
                Debug.LogWarning("AddNewGameObjectData無法取得召喚色角[" + GameObjID + "]的父角色[" + ParentGameObjID + "]");
            }
            else
            {
                OwnerGameObjectSprite.AddSummonRole(CopyPlayerGraph.iRoleTemplateID, GameObjID);
            }
        }
        return NewGameObjSprite;
    }

    public GameObjectSprite CreateGameObjectSprite(GameObjectSprite_CreateParam CreateParam)
    {
        GameObjectSprite NewSprite = null;
        // Each case sets the object name as a type prefix plus the ID, a model generator and a
        // sprite class. For example, a non-main Player with ID 42 becomes a RoleSprite named
        // "Role42" that uses PlayerGenerator.
        switch(CreateParam.PlayerGraph.emGameObjType)
        {
            case ENUM_ObjectType.Player:
            case ENUM_ObjectType.PVPTargetHero:
                // Player and PVPTargetHero share this branch, so a PVP target hero flagged as the
                // main player also becomes a PlayerSprite named "Player" plus its ID.
                if (CreateParam.IsMainPlayer == true)
                {
                    CreateParam.GameObjectName = "Player" + CreateParam.GameObjID;
                    CreateParam.ModelGenerator = new PlayerGenerator();
                    PlayerSprite PlayerGameObj = new PlayerSprite(CreateParam);
                    NewSprite = PlayerGameObj;
                }
                else                       
                {
                    if (CreateParam.PlayerGraph.emGameObjType == ENUM_ObjectType.Player)
                    {
                        CreateParam.GameObjectName = "Role" + CreateParam.GameObjID;
                    }
                    else
                    {
                        CreateParam.GameObjectName = "PVPRole" + CreateParam.GameObjID;
                    }
                    CreateParam.ModelGenerator = new PlayerGenerator();
                    RoleSprite RoleGameObj = new RoleSprite(CreateParam);
                    NewSprite = RoleGameObj;
                    // New roles are hidden only when the setting is off and the ID is below
                    // 100000. ShowOtherPlayerRole, by contrast, toggles every RoleSprite
                    // regardless of ID.
                    if (m_ShowOtherPlayerRole == false && CreateParam.GameObjID < 100000)
                    {
                        NewSprite.SetVisible(false);
                    }
                }
                // Generate runs after SetVisible, so a hidden role is already invisible when its
                // model is built.
                NewSprite.Generate();
                break;
            case ENUM_ObjectType.Mob:
                {
                    CreateParam.GameObjectName = "Mob" + CreateParam.GameObjID;
                    CreateParam.ModelGenerator = new MonsterGenerator();
                    MonsterSprite MobGameObj = new MonsterSprite(CreateParam);
                    MobGameObj.Generate();
                    NewSprite = MobGameObj;
                }
                break;
            case ENUM_ObjectType.Pet:
			case ENUM_ObjectType.PetPVP:
            case ENUM_ObjectType.PVPTargetPet:
            case ENUM_ObjectType.FriendPet:
                {
                    if (CreateParam.PlayerGraph.emGameObjType == ENUM_ObjectType.Pet)
                    {
                        CreateParam.GameObjectName = "Pet" + CreateParam.GameObjID;
                    }
                    else if (CreateParam.PlayerGraph.emGameObjType == ENUM_ObjectType.FriendPet)
                    {
                        CreateParam.GameObjectName = "FriendPet" + CreateParam.GameObjID;
                    }
                    else
                    {
                        CreateParam.GameObjectName = "PVPPet" + CreateParam.GameObjID;
                    }
                    CreateParam.ModelGenerator = new PetGenerator();
				    PetSprite PetGameObj  = new PetSprite(CreateParam);
				    PetGameObj.Generate();
                    NewSprite = PetGameObj;
                }
                break;
            case ENUM_ObjectType.Chessman:
                CreateParam.GameObjectName = "Chessman" + CreateParam.GameObjID;
                CreateParam.ModelGenerator = new MonsterGenerator();
                MonsterSprite iChessGameObj = new MonsterSprite(CreateParam);
                iChessGameObj.Generate();
                NewSprite = iChessGameObj;
                break;
            // Unknown types leave NewSprite null, and nothing is stored under the ID
            // below, so any existing sprite with that ID is kept.
            default:
                Debug.LogWarning("未針對物件型別[" + CreateParam.PlayerGraph.emGameObjType + "]產生GameObjectSprite");
                break;
        }

        // Only a sprite that was actually built is stored, so an unknown type leaves the map
        // unchanged.
        if (NewSprite != null)
        {
            AddGameObjectSprite(CreateParam.GameObjID, NewSprite);
        }
        return NewSprite;
    }

    public void CreateSpriteForUnitTest(int GameObjID, GameObject TargetGameObject, S_PlayerGraph pPlayerGraph)
    {
        // Wraps an existing GameObject instead of building one through a generator, then registers
        // it like any other sprite.
        GameObjectSprite NewSprite = new GameObjectSprite(GameObjID, TargetGameObject, pPlayerGraph);
        AddGameObjectSprite(GameObjID, NewSprite);		
    }

    /// <summary>
    /// A duplicate ID replaces the earlier sprite, which is destroyed first.
    /// </summary>
    public void AddGameObjectSprite(int GameObjID, GameObjectSprite model)
    {
        if (m_AllGameObjSprites.ContainsKey(GameObjID) == true)
        {
            GameObjectSprite OldSprite = m_AllGameObjSprites[GameObjID];
            // The identity check keeps re-registering the same instance from destroying it; a null
            // entry is simply overwritten.
            if (OldSprite != null && OldSprite != model)
            {
                OldSprite.DestroyGameObjectSprite();
            }
            m_AllGameObjSprites[GameObjID] = model;        
        }
        else
        {
            m_AllGameObjSprites.Add(GameObjID, model);
        }
    }



    public void RemoveGameObjectSprite(int GameObjID)
    {
        if (m_AllGameObjSprites.ContainsKey(GameObjID))
        {
            GameObjectSprite sprite = m_AllGameObjSprites[GameObjID];
            // A sprite in the DEAD state is neither destroyed nor removed here, so it stays
            // registered until its state changes. CAN_CLEAR sprites from Update pass this check.
            if (sprite.CurrentGameObjectState != GameObjectState.DEAD)
            {
                sprite.DestroyGameObjectSprite();
                m_AllGameObjSprites.Remove(GameObjID);
            }
        }
    }   

    public void RoleDead(int GameObjID)
    {
        // Death stops the current animation, marks the sprite dead and halts navigation, but the
        // sprite stays registered.
        GameObjectSprite gameObjSprite = GetGameObjectSpriteByID(GameObjID);
        if (gameObjSprite == null)
        {
            Debug.LogWarning("RoleDead 無法取得角色[" + GameObjID + "]的GameObjectSprite");
            return;
        }
        gameObjSprite.PlayAnim(ENUM_Anim.Null, string.Empty, false);
        gameObjSprite.SetDead();
        gameObjSprite.StopNavAgentMove();

        int ParentGamObjID = gameObjSprite.GetParentGameObjID();
        // Unlike AddNewGameObjectData, which links only parent IDs of 0 or more, this tests only
        // for -1, and a missing parent is skipped without a warning.
        if (ParentGamObjID != -1)
        {
            GameObjectSprite OwnerGameObjSprite = GetGameObjectSpriteByID(ParentGamObjID);
            if (OwnerGameObjSprite != null)
            {
                OwnerGameObjSprite.DelSummonRole(GameObjID);
            }
        }
    }
    #endregion 
    //-----------------------------------------------------------------
    #region 屬性存取
    public GameObjectSprite GetGameObjectSpriteByID(int GameObjectID)
    {
        if (m_AllGameObjSprites.ContainsKey(GameObjectID))
        {            
            return m_AllGameObjSprites[GameObjectID];        
        }
        return null;
    }

    /// <summary>
    /// Linear scan over all sprites that returns the first Player-type graph whose iRoleDBID
    /// matches.
    /// </summary>
    public RoleSprite GetRoleSpriteByRoleDBID(int RoleDBID)
    {
        foreach (var sprite in m_AllGameObjSprites.Values)
        {
            S_PlayerGraph pPlayerGraph = sprite.GetPlayerGraph();
            if (pPlayerGraph == null)
                continue;

            if (pPlayerGraph.emGameObjType != ENUM_ObjectType.Player)
                continue;

            if (pPlayerGraph.iRoleDBID == RoleDBID)
            {
                // The `as` cast yields null when the matching sprite is not a RoleSprite, such as
                // the main player's PlayerSprite. In that case the method returns null at once and
                // logs nothing.
                return sprite as RoleSprite;
            }
        }

        Debug.LogWarning("找不到玩家角色RoleDBID[" + RoleDBID + "]所建立的RoleSprite");        
        return null;
    }

    public IList<GameObjectSprite> GetAllGameObjectSprites()
    {
        // Returns a new list, so callers may iterate it even if sprites are added or removed
        // meanwhile.
        return new List<GameObjectSprite>(m_AllGameObjSprites.Values);
    }

    public List<int> GetGameObjectSprite_NoMagicID()
    {
        List<int> result = new List<int>();

        foreach (var sprite in m_AllGameObjSprites.Values)
        {
            // Only sprites in the NORMAL state whose GetMagicObjID() is -1 are collected.
            if (sprite.CurrentGameObjectState != GameObjectState.NORMAL)
                continue;

            if (sprite.GetMagicObjID() == -1)
            {
                result.Add(sprite.GetGameObjID());
            }
        }
        return result;
    }

    public void ClearAllGameObjectSprite()
    {
        // Destroys every sprite whatever its state, unlike RemoveGameObjectSprite, which spares
        // DEAD ones.
        foreach (var gameObjSprite in m_AllGameObjSprites.Values)
        {
            gameObjSprite.DestroyGameObjectSprite();
        }
        m_AllGameObjSprites.Clear();
    }

    public void ClearRoleSpriteForChangeChannel()
    {
        // Matches by runtime type, so only RoleSprite instances are removed; other sprite types
        // stay. Removal goes through RemoveGameObjectSprite, so DEAD roles stay as well.
        List<int> RoleIDListForRemove = new List<int>();
        foreach (var sprite in m_AllGameObjSprites.Values)
        {
            if (sprite as RoleSprite != null)
            {
                RoleIDListForRemove.Add(sprite.GetGameObjID());
            }
        }

        foreach (var ObjID in RoleIDListForRemove)
        {
            RemoveGameObjectSprite(ObjID);
        }
    }
    public void ShowOtherPlayerRole(bool bValue)
    {
        Debug.Log("ShowOtherPlayerRole:" + bValue);
        m_ShowOtherPlayerRole = bValue;

        // Applies to every RoleSprite, including those with IDs of 100000 or more that
        // CreateGameObjectSprite never hides.
        foreach (var sprite in m_AllGameObjSprites.Values)
        {
            if (sprite as RoleSprite == null)
                continue;

            sprite.SetVisible(m_ShowOtherPlayerRole);
        }
    }
    

    public void SetPosition(int GameObjID, float PosX, float PosY, float PosZ, float DirX, float DirY, float DirZ)
    {
        SetPosition(GameObjID, new UnityEngine.Vector3(PosX, PosY, PosZ), new UnityEngine.Vector3(DirX, DirY, DirZ));
    }

    public void SetPosition(int GameObjID, UnityEngine.Vector3 Pos, UnityEngine.Vector3 Dir)
    {
        // Unknown IDs and null entries are ignored silently here and in SetDirection and
        // SetMoveTo, whereas SetBuffState and HitBackTo log a warning.
        if (m_AllGameObjSprites.ContainsKey(GameObjID))
        {
            GameObjectSprite NewObjSprite = m_AllGameObjSprites[GameObjID];
            if (NewObjSprite != null)
            {
                NewObjSprite.SetPositionAndDirection(Pos, Dir, true);
            }
        }
    }

    public void SetDirection(int GameObjID, UnityEngine.Vector3 Dir)
    {
        if (m_AllGameObjSprites.ContainsKey(GameObjID))
        {
            GameObjectSprite NewObjSprite = m_AllGameObjSprites[GameObjID];
            if (NewObjSprite != null)
            {
                NewObjSprite.SetDirection(Dir);
            }
        }
    }

    public void SetMoveTo(int GameObjID, float PosX, float PosY, float PosZ, float DirX, float DirY, float DirZ)
    {
        SetMoveTo(GameObjID, new UnityEngine.Vector3(PosX, PosY, PosZ), new UnityEngine.Vector3(DirX, DirY, DirZ));
    }

    public void SetMoveTo(int GameObjID, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir)
    {
        if (m_AllGameObjSprites.ContainsKey(GameObjID))
        {
            GameObjectSprite NewObjSprite = m_AllGameObjSprites[GameObjID];
            if (NewObjSprite != null)
            {
                NewObjSprite.MoveToPositionAndDirction(pos, dir);
            }
        }
    }

    public void SetBuffState(int GameObjID, S_Buff_State BuffState)
    {
        // A missing ID is logged, but a null entry returns silently.
        if (!m_AllGameObjSprites.ContainsKey(GameObjID))
        {
            Debug.LogWarning("GameObjSystem.SetBuffState:無法取得角色[" + GameObjID + "]的GameObjectSprite");
            return;
        }
        GameObjectSprite ObjSprite = m_AllGameObjSprites[GameObjID];
        if (ObjSprite == null)
            return;
        ObjSprite.UpdateBuffState(BuffState);        
    }

    public void HitBackTo(int GameObjID, float Distance, UnityEngine.Vector3 HitBackDir)
    {
        if (!m_AllGameObjSprites.ContainsKey(GameObjID))
        {
            Debug.LogWarning("GameObjSystem.HitBackTo:無法取得角色[" + GameObjID + "]的GameObjectSprite");
            return;
        }
        GameObjectSprite ObjSprite = m_AllGameObjSprites[GameObjID];
        if (ObjSprite == null)
            return;

        ObjSprite.HitBackTo(Distance, HitBackDir);
    }
    #endregion
    //-----------------------------------------------------------------
    #region 裝備
    public void SyncPlayerAvatar(int GameObjID, S_PlayerAvatar PlayerAvatar)
    {
        // Unlike the other setters, this does not check the stored sprite for null before calling
        // SetPlayerAvatar.
        if (!m_AllGameObjSprites.ContainsKey(GameObjID))
        {
            return;
        }
        GameObjectSprite ObjSprite = m_AllGameObjSprites[GameObjID];
        ObjSprite.SetPlayerAvatar(PlayerAvatar, true, true);
    }
    #endregion
}
