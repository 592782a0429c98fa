/*
 * Builds and owns a character's Unity object. It loads a prefab from Resources, resets its
 * Rigidbody, and attaches a controller and movement motor picked by object type. It then generates
 * the 3D avatar as a child and adds animation components to it, handing each piece to the sprite's
 * controller. CreateModel runs these steps in order and stops at the first one that fails. Later
 * steps depend on m_GameObject from the load step and on m_ModelGenerator, which is stored first.
 * When the generator yields no real model, a fake one is kept, and CreateRealGameObject, called
 * each frame, retries until loading finishes.
 */
using UnityEngine;

//主體 Prefab 裡的 Mesh  
public class GameObjectSprite_Model : I_GameObjectSprite_FunctionBase
{
    //---本機變數--------------------------
    //主體 Prefab 裡的 Mesh   
    private GameObject m_Character3dModel   = null;     
    //主體 Prefab
    private GameObject m_GameObject         = null;
    //創建3D模型的 NameSpace
    private IResourceCenerator m_ModelGenerator = null;

    //人物3D模型中找不到[運行時]，則創建成假模體[Update時會檢查真正的3D模式創建]
    private bool   m_bFakeGameObject = false;   
    /// <summary>
    /// Seconds left before the next rebuild attempt; CreateRealGameObject counts it down, and it is
    /// reset to FAKE_GAMEOBJ_REBUILDTIME whenever a fake model is made or loading is still
    /// unfinished.
    /// </summary>
    private float  m_FakeGameObjectTimer = 0.0f;   
    //每隔0.5秒鐘檢查一次
    private const float FAKE_GAMEOBJ_REBUILDTIME   = 0.5f;
    //實際的物件名稱
    private string m_GameObjectName = string.Empty;
    //陰影的路徑
    private const string SHADOW_RESOURCE_PATH = "Characters/Shadow";
    //模型出場時的特效
    private M_ModelShowEffect m_ModelShowEffect = null; 
    /// <summary>
    /// Prefab for the PVP target marker, loaded once from Resources and reused on later calls to
    /// CreateProc_PVPTargetEffect.
    /// </summary>
    private GameObject m_PVPTargetRes           = null; 
    //特效的大小 
    private float m_EffectScale = 1;

    public GameObjectSprite_Model()
    {

    }
   
    public override void Init(GameObjectSprite pSprite)
    {
        base.Init(pSprite);
    }

    /// <summary>
    /// PrefabName is a Resources path. Returns false at the first failing step and leaves anything
    /// already built in place. On a repeat call the old 3D model is destroyed, but the main object
    /// is reused and only renamed.
    /// </summary>
    public bool CreateModel(string PrefabName, string GameObjectName ,IResourceCenerator pModelGenerator)
    {   
        if(m_Character3dModel != null)
        {             
            GameObject.Destroy(m_Character3dModel);
        }

        //讀取資料
        m_GameObjectName  = GameObjectName;
        // The generator must be stored before SetPlayerAvatar, which calls PrepareData and then
        // Generate on it.
        m_ModelGenerator = pModelGenerator;
       
        //載入資源
        if(false == CreateProc_LoadPrefab(PrefabName)) 
        {
            return false;
        }
        
        //針對資源內的項目做必要的設定
        if(false == CreateProc_SettingPrefab()) 
        {
            return false;
        }
        //掛入控制者
        if(false == CreateProc_AddController()) 
        {
            return false;
        }
        //掛入行走元件
        if(false == CreateProc_AddMovementMotor()) 
        {
            return false;            
        }
        //設定模型外觀
        if(false == SetPlayerAvatar(m_pSprite.GetClientGameObjData().PlayerGraph.sAvatar , true , true))
        {
            return false;    
        }
        
        //取得怪物的特效尺寸
        CreateProc_GetEffectScaleSize();

        //準備出場時的PVP目標提示
        CreateProc_PVPTargetEffect();
        return true;
    }

    /// <summary>
    /// Destroys only the main object; the 3D model is parented under it, so Unity removes the model
    /// along with it.
    /// </summary>
    public void Destroy()
    {   
       if(m_GameObject != null)
       {
            GameObject.Destroy(m_GameObject);   
       }
    }

    public GameObject GetGameObject()
    {
        return m_GameObject;
    } 
    //====================================================

    //創建GameObject的順序如下
    //-------------------------------------------
    //1. 創建 GameObject的主體
    //2. 創建 3D模型外觀
    //3. 創建動作元件 M_PlayerAnimation
    //4. 創建動作事件 M_AnimationEvent
    //5. 創建控制者元件 M_Controller
    //-------------------------------------------
        
    //-------------------------------------------
    //>>>>>創建 GameObject的主體 
    //-------------------------------------------
    //創建 M_Controller 
    private bool CreateProc_AddController()
    {
        if(m_GameObject == null)
            return false;

        M_Controller   pController = null;

        ClientGameObjData pClientGameObjData = m_pSprite.GetClientGameObjData();

        // Main player gets M_PlayerController plus auto-attack and auto-pickup components. Other
        // players, PVP heroes and mobs get M_CharacterController, and the four pet types get
        // M_PetWeaponController. Any other type logs and fails creation.
        switch(m_pSprite.GetPlayerGraph().emGameObjType)
        {
            case ENUM_ObjectType.Player :
                if(pClientGameObjData.isMainPlayer)
                {
                    pController = m_GameObject.AddComponent<M_PlayerController>();
                    //自動攻擊
                    M_PlayerAutoAttack pPlayerAutoAttack = m_GameObject.AddComponent<M_PlayerAutoAttack>();
                    if (pPlayerAutoAttack != null)
                    {
                        pPlayerAutoAttack.Init(m_pSprite);
                    }
                    else
                    {
                        Debug.LogWarning("C_GameObjectSprite:CreateProc_AddController: 無法加入 M_PlayerAutoAttack");
                    }

                    //自動撿拾掉落道具
                    M_PlayerAutoPickItem pPlayerAutoPickItem = m_GameObject.AddComponent<M_PlayerAutoPickItem>();
                    if (pPlayerAutoPickItem != null)
                    {
                        pPlayerAutoPickItem.Init(m_pSprite);
                    }
                    else
                    {
                        Debug.LogWarning("C_GameObjectSprite:CreateProc_AddController: 無法加入 M_PlayerAutoPickItem");
                    }
                }
                else
                {
                    pController = m_GameObject.AddComponent<M_CharacterController>();
                }
                break;

            case ENUM_ObjectType.PVPTargetHero :
                pController = m_GameObject.AddComponent<M_CharacterController>();
                break;

            case ENUM_ObjectType.Mob :
                pController = m_GameObject.AddComponent<M_CharacterController>();
                break;

            case ENUM_ObjectType.Pet :
            case ENUM_ObjectType.PetPVP :
            case ENUM_ObjectType.PVPTargetPet :
            case ENUM_ObjectType.FriendPet :
                pController = m_GameObject.AddComponent<M_PetWeaponController>();
                // A negative FollowPos leaves the pet controller without a parent ID and follow
                // slot; 0 and above, including 0, set them.
                if (pClientGameObjData.PlayerGraph.FollowPos >= 0)
                {
                    M_PetWeaponController p = pController as M_PetWeaponController;
                    p.InitPetWeaponcontroller(pClientGameObjData.PlayerGraph.iParentGameObjID, pClientGameObjData.PlayerGraph.FollowPos);
                }
                break;
                                           
            default:
                Debug.LogWarning("CreateProc_AddController:沒有針對[" + m_pSprite.GetPlayerGraph().emGameObjType + "]要掛入M_Controller");
                return false;
        }

        if(pController == null)
        {
            Debug.LogError("C_GameObjectSprite:CreateProc_AddController: 無法加入C_Controller");
            return false;
        }

        // Back-references are filled in before the controller is registered with the sprite's
        // controller hub.
        pController.m_GameObjectSprite = m_pSprite;
        pController.m_Character   = m_GameObject;
        m_pSprite.GetGameSpriteController().SetController(pController);   
        return true;
    }

    //載入GameObject的Prefab
    private bool CreateProc_LoadPrefab(string PrefabPath)
    {
        // The prefab is instantiated only when no main object exists yet; otherwise the existing
        // one is kept and just renamed below.
        if (m_GameObject == null)
        {
            Object pObject = Resources.Load(PrefabPath);
            if (pObject == null)
            {
                Debug.LogError("C_GameObjectSprite:CreateProc_LoadPrefab: 主體 Prefab" + PrefabPath + "不存在");
                return false;
            }
            m_GameObject = Object.Instantiate(pObject) as GameObject;
        }

        m_GameObject.name = m_GameObjectName;

        return true;
    }

    //針對資源內的項目做必要的設定
    private bool CreateProc_SettingPrefab()
    {
        if (m_GameObject == null)
        {
            return false;
        }
                        
        // The Rigidbody is required; without it creation fails.
        Rigidbody myRigidbody = m_GameObject.GetComponent("Rigidbody") as Rigidbody;
        if (myRigidbody == null)
        {
            Debug.LogError("C_GameObjectSprite:CreateProc_SettingPrefab: 主體 Prefab 沒有使用 Rigidbody元件");
            return false;
        }

        // Overwrites the prefab's physics with fixed values: unit mass, no drag, gravity on,
        // non-kinematic, interpolated, discrete collision.
        myRigidbody.mass = 1.0f;
        myRigidbody.drag = 0.0f;
        myRigidbody.angularDrag = 0.0f;
        myRigidbody.useGravity = true;
        myRigidbody.isKinematic = false;
        myRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        myRigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;

        return true;
    }

    //-------------------------------------------
    //<<<<<<創建 GameObject的主體  
    //-------------------------------------------


    //創建 3D模型外觀 和 動作元件
    private bool CreateProc_Load3DAvatorAndAnim(ref M_Animation Anim ,ref M_AnimationEvent AnimEvent)
    {
        if (CreateProc_Load3DAvator() == false)
        {
            return false;
        }

        //假物件時不執行動畫
        if(m_bFakeGameObject == true)
        {
            // Returning early leaves Anim and AnimEvent null, so SetPlayerAvatar hands nulls to
            // SetAnim while the model is fake.
            return true;
        }

        Anim = CreateProc_AddAnimation();
        if (Anim == null)
        {
            return false;
        }
        AnimEvent = CreateProc_AddAnimationEvent();
        if (AnimEvent == null)
        {
            return false;
        }

        // Added last; a failure here only logs a warning and does not fail the avatar load.
        CreateProc_AddModelShowEffect();
        return true;
    }

    //創建 3D模型出場時的特效
    public void CreateProc_AddModelShowEffect()
    {
        if(m_Character3dModel == null)
        { return ;}

        // The effect lives on the 3D model, so it is lost and re-added each time the model is
        // regenerated.
        m_ModelShowEffect = m_Character3dModel.AddComponent<M_ModelShowEffect>();
        if(m_ModelShowEffect)
        {
             m_ModelShowEffect.InitModelShowEffect(m_Character3dModel , true , true);   
        }
        else
        {
            Debug.LogWarning("CreateProc_Load3DAvatorAndAnim中無法加入M_ModelShowEffect");
        }
    }

    //創建3D模型外觀
    private bool CreateProc_Load3DAvator()
    {
        if(m_GameObject == null)
        {
            Debug.LogWarning("CreateProc_Load3DAvator m_GameObject是空的");
            return false;
        }

        if (m_Character3dModel != null)
        {             
            // The old model is destroyed before a new one is generated, so at most one model hangs
            // under the main object.
            GameObject.Destroy(m_Character3dModel);
        }
           
        // Cleared on every call, so a later successful real Generate ends fake mode.
        m_bFakeGameObject = false;
        // Generate uses the data given by the PrepareData call made just before in
        // SetPlayerAvatar.
        m_Character3dModel = m_ModelGenerator.Generate();
        if (m_Character3dModel == null)
        {
            //產生假的GameObject
            m_Character3dModel = m_ModelGenerator.GenerateFake();
            if (m_Character3dModel == null)
            {
                Debug.LogWarning("C_GameObjectSprite:CreateProc_Load3DAvator: 創建3D模型失敗");
                return false;
            }

            m_bFakeGameObject       = true;
            // The first retry of the real model comes 0.5 seconds after the fake one is made.
            m_FakeGameObjectTimer   = FAKE_GAMEOBJ_REBUILDTIME;
        }

        // The model is parented to the main object, centred on it, and turned to face the same
        // way.
        m_Character3dModel.transform.parent        = m_GameObject.transform;
        m_Character3dModel.transform.localPosition = Vector3.zero;
        m_Character3dModel.transform.forward       = m_GameObject.transform.forward;
        return true;
    }

    //創建對應的陰影
    private bool CreateProc_AddShadow()
    {
        // Places one shadow instance at the 3D model's origin, parented to the model.
        Object pShadowObject = Resources.Load(SHADOW_RESOURCE_PATH);
        if(pShadowObject == null )
        {
            Debug.LogWarning("CreateProc_AddShadow:無法載入[Characters/Shadow]");
            return false;
        }

        GameObject pShadowGameObject = Object.Instantiate(pShadowObject) as GameObject;
        if(pShadowGameObject == null)
        {
             Debug.LogWarning("CreateProc_AddShadow:無法產生GameObject");
             return false;
        }

        pShadowGameObject.transform.parent = m_Character3dModel.transform;
        pShadowGameObject.transform.localPosition = Vector3.zero;
        return true;
    }

    //檢查陰影是否有成功掛入
    public void CheckShadowObject()
    {
        // GetComponentsInChildren includes the model's own transform, so the model itself can
        // match the name Shadow. The loop returns at the first match.
        Transform[] TransformList = m_Character3dModel.transform.GetComponentsInChildren<Transform>();         
        foreach(Transform pTransform in TransformList)
        {   
            if(pTransform.name == "Shadow")
            { return ;}
        }
    }
    private bool CreateProc_AddMovementMotor()
    {
        // The motor sits on the main object and is registered with the sprite's controller hub.
        M_MovementMotor MovementMotor = m_GameObject.AddComponent<M_MovementMotor>();
        if (MovementMotor == null)
        {
            Debug.LogError("C_GameObjectSprite:CreateProc_AddMovementMotor: 無法加入C_MovementMotor");
            return false;
        }

        m_pSprite.GetGameSpriteController().SetMotor(MovementMotor);
        return true;
    }

    //設定模型外觀
    //bForceUpdate  沒有異動資料時是否強制更換3D模型
    //bWithWeapon   模型外觀是否需要副武器
    public bool SetPlayerAvatar(S_PlayerAvatar PlayerAvatar , bool bForceUpdate , bool bWithWeapon)
    {
        //判斷是否更換角色模型
        ClientGameObjData pClientGameObjData = m_pSprite.GetClientGameObjData();
            
        //比較角色外觀是否有異動
        bool bDataUpdated = false;
        // Only the head, body and weapon IDs are compared. When CreateModel passes the stored
        // avatar itself, all three match, so only bForceUpdate causes a rebuild.
        if (PlayerAvatar.iHeadItemDBID != pClientGameObjData.PlayerGraph.sAvatar.iHeadItemDBID
        || PlayerAvatar.iBodyItemDBID != pClientGameObjData.PlayerGraph.sAvatar.iBodyItemDBID
        || PlayerAvatar.iWeaponItemDBID != pClientGameObjData.PlayerGraph.sAvatar.iWeaponItemDBID)
        {
            bDataUpdated = true;
        }

        //沒有要強制更換3D模型時
        if (bForceUpdate == false && bDataUpdated == false)
        {
            return true;
        }

        //不需要副武器
        if (bWithWeapon == false)
        {
            // Weapon ID 0 is what PrepareData receives when no weapon is wanted.
            PlayerAvatar.iWeaponItemDBID = 0;
        }

        // Must precede the load below, because Generate builds from this prepared template and
        // avatar.
        m_ModelGenerator.PrepareData(pClientGameObjData.PlayerGraph.iRoleTemplateID , PlayerAvatar);

        M_Animation Anim = null;
        M_AnimationEvent AnimEvent = null;
        if (CreateProc_Load3DAvatorAndAnim(ref Anim, ref AnimEvent) == false)
        {
            Debug.LogWarning("Role[" + pClientGameObjData.PlayerGraph.strRoleName + "]Avatar更換失敗");
            return false;
        }

        CheckShadowObject();                
        // Animation components are registered before CreateProc_InitAnimation, which asks the
        // controller to set up player animations on them.
        m_pSprite.GetGameSpriteController().SetAnim(Anim, AnimEvent);

        // For a player or PVP hero whose hero ID is missing from HeroDB, this returns false even
        // though the model has already been replaced.
        if(CreateProc_InitAnimation() == false)
        { return false; }
        return true;
    }

    //創建3D模型動作元件
    private M_Animation CreateProc_AddAnimation()
    {
        if(m_Character3dModel == null)
        { return null;}

        ClientGameObjData pClientGameObjData = m_pSprite.GetClientGameObjData();
        M_Animation Animation = null;
        // Mobs flagged bDestoryObj get M_DestoryObjAnimation instead of M_MobAnimation. An
        // unlisted type leaves Animation null, so it logs, returns null and fails the avatar load.
        switch(pClientGameObjData.PlayerGraph.emGameObjType)
        {
            case ENUM_ObjectType.Player :
            case ENUM_ObjectType.PVPTargetHero :
                Animation = m_Character3dModel.AddComponent<M_PlayerAnimation>();
                break;

            case ENUM_ObjectType.Mob :
                if(pClientGameObjData.PlayerGraph.bDestoryObj == false)
                {
                    Animation = m_Character3dModel.AddComponent<M_MobAnimation>();
                }
                else
                {
                    Animation = m_Character3dModel.AddComponent<M_DestoryObjAnimation>();
                }
                break;
                
            case ENUM_ObjectType.Pet :
            case ENUM_ObjectType.PetPVP :
            case ENUM_ObjectType.PVPTargetPet :
            case ENUM_ObjectType.FriendPet :
                Animation = m_Character3dModel.AddComponent<M_PetAnimation>();
                break;
            
            default :
                Debug.LogWarning("CreateProc_AddAnimation時沒有指定要掛入的M_Animation");
                break;
        }


        if (Animation == null)
        {
            Debug.LogError("C_GameObjectSprite:CreateProc_AddAnimation: 角色3D模式掛入 C_PlayerAnimation 失敗");
            return null;
        }
        return Animation;
    }

    //創建3D模型動作事件元件
    private M_AnimationEvent CreateProc_AddAnimationEvent()
    {
        if(m_Character3dModel == null)
        { return null;}

        M_AnimationEvent AnimationEvent = m_Character3dModel.AddComponent<M_AnimationEvent>();
        if (AnimationEvent == null)
        {
            Debug.LogError("C_GameObjectSprite:CreateProc_AddAnimationEvent: 無法加入M_AnimationEvent");
            return null;
        }

        // The event component gets a back-reference to the sprite.
        AnimationEvent.SetGameObjectSprite(m_pSprite);
        return AnimationEvent;
    }

    //初始化動作表
    private bool CreateProc_InitAnimation()
    {
        ClientGameObjData pClientGameObjData = m_pSprite.GetClientGameObjData();
        // Only Player and PVPTargetHero need a hero lookup; every other type passes through with
        // true.
        switch(pClientGameObjData.PlayerGraph.emGameObjType)
        {
            case ENUM_ObjectType.Player :
            case ENUM_ObjectType.PVPTargetHero :
                S_Hero_Tmp pHeroData = GameDataDB.HeroDB.GetData(pClientGameObjData.PlayerGraph.sAvatar.iHeroID);
                if (pHeroData == null)
                {
                    return false;
                }
                // The hero template's Sex value is passed on to the controller's player animation
                // setup.
                m_pSprite.GetGameSpriteController().InitPlayerAnim(pHeroData.Sex);
                break;
        }

        return true;
    }
    
    //取得怪物的特效尺寸
    public void CreateProc_GetEffectScaleSize()
    {
        ClientGameObjData pClientGameObjData = m_pSprite.GetClientGameObjData();           
        // Non-hero types read iEffectScale from MobDB by role template. A missing entry or a value
        // under 0.1, such as 0.05, keeps the current scale, which is 1 unless set earlier.
        if(pClientGameObjData.PlayerGraph.emGameObjType != ENUM_ObjectType.Player
        && pClientGameObjData.PlayerGraph.emGameObjType != ENUM_ObjectType.PVPTargetHero)
        {
            S_Mob_Tmp pMobTmp = GameDataDB.MobDB.GetData(pClientGameObjData.PlayerGraph.iRoleTemplateID);
            if(pMobTmp != null && pMobTmp.iEffectScale >= 0.1f)
            {  
                m_EffectScale = pMobTmp.iEffectScale;   
            }
        }
    }

    //創建敵對玩家的目標提示
    private void CreateProc_PVPTargetEffect()
    {
        ClientGameObjData pClientGameObjData = m_pSprite.GetClientGameObjData();

        // Only PVP heroes and PVP pets get the marker, attached to the main object at zero offset.
        if(pClientGameObjData.PlayerGraph.emGameObjType   == ENUM_ObjectType.PVPTargetHero
        || pClientGameObjData.PlayerGraph.emGameObjType == ENUM_ObjectType.PVPTargetPet)
        {   
            if(m_PVPTargetRes == null)
            {
                string ResFullPath = "Characters/pvp_enemy/pvp_enemy_target";
                m_PVPTargetRes = Resources.Load(ResFullPath) as GameObject;
                if(m_PVPTargetRes == null)
                {
                    Debug.LogWarning("無法載入PVP目標提示資源:"+ResFullPath);
                    return ;
                }    
            }
            
            GameObject pPVPTarget = Object.Instantiate(m_PVPTargetRes) as GameObject;
            if(pPVPTarget == null)
            {
                Debug.LogWarning("無法成像PVP目標提示元件");
                return ;
            }

            GameFramework.NGUICustomTools.AddGameObject(m_GameObject , pPVPTarget , Vector3.zero);  
        }
    }
    //------------------------------------------------

    //設定主體是否顯示
    public void SetActive(bool bValue)
    {
        if(m_GameObject != null)
        {
            m_GameObject.SetActive(bValue);
        }
    }        

    //設定模型是否顯示
    public void SetModelRenderActive(bool bValue)
    {
        if (m_Character3dModel == null)
        {
            return;
        }

        // Only a SkinnedMeshRenderer on the model's root object is toggled, not ones on children.
        // Offscreen updating follows the visible flag.
        SkinnedMeshRenderer render = m_Character3dModel.GetComponent<SkinnedMeshRenderer>();
        if (render == null)
        {
            return;
        }
        render.enabled = bValue;
        render.updateWhenOffscreen = bValue;
    }            

    //取得主體面向
    public Vector3 GetDirection()
    {
        if (m_GameObject != null)
        {
            return m_GameObject.transform.forward;
        }
        return Vector3.zero;
    }

    //設定主體面向
    public void SetDirection(Vector3 dir)
    {
        if (m_GameObject == null)
        {
            return;
        }
         
        // The direction is flattened to the ground plane. If nothing is left, world forward is
        // used; for example, (0,3,0) becomes (0,0,1). The result is normalised only when the
        // original dir's squared length exceeds 1; for example, (2,0,0) has 4 and becomes (1,0,0).
        Vector3 Temp = dir;
        Temp.y = 0;
        if(Temp == Vector3.zero)
        {
            Temp = Vector3.forward;
        }
        else if(dir.sqrMagnitude > 1)
        {
            Temp = Temp.normalized;
        }
        m_GameObject.transform.forward = Temp;
    }

    //取得模型位置
    public Vector3 GetPosition()
    {
        if (m_GameObject != null)
        {
            return m_GameObject.transform.position;
        }
        return Vector3.zero;
    }

    //取得是否是假的GameObject
    public bool IsFakeGameObject()
    {
        return m_bFakeGameObject;
    }

    //假的GameObject才能設定建立真3D模型時開啟
    public void CreateRealGameObject()
    {
        // Counts down by frame time. When the timer runs out and loading is unfinished, it waits
        // another 0.5 seconds. Once loading finishes, it forces a full avatar rebuild. If Generate
        // still fails then, the fake model and timer are set up again.
        m_FakeGameObjectTimer -= Time.deltaTime;
        if (m_FakeGameObjectTimer <= 0.0f)
        {
            if(m_ModelGenerator.IsFinishLoading() == false)
            {
                m_FakeGameObjectTimer = FAKE_GAMEOBJ_REBUILDTIME;
            }
            else
            {
                SetPlayerAvatar(m_pSprite.GetClientGameObjData().PlayerGraph.sAvatar, true, true);
            }
        }
    }
    
    //設定是否執行重力係數，不執行重力係數時，要把Collider關閉，船舶類需要此功能
    public void UseGravity(bool bValue)
    {
        // Turning gravity off also makes the collider a trigger, so the body no longer collides
        // physically. m_GameObject must already exist.
        if(bValue)
        {
            m_GameObject.rigidbody.useGravity   = true;
            m_GameObject.collider.isTrigger     = false;
        }
        else
        {
            m_GameObject.rigidbody.useGravity   = false;
            m_GameObject.collider.isTrigger     = true;
        }
    }

    //回傳是否執行重力係數
    public bool IsUseGravity()
    {
        return m_GameObject.rigidbody.useGravity;
    }
    
    //取得模型特效尺寸
    public float GetEffectScale()
    {
        return m_EffectScale;
    }

    public void EnableCollider(bool bValue)
    {
        if (m_GameObject == null)
        {
            return ;
        }
    
        Collider myCollider = m_GameObject.GetComponent<Collider>();
        if(myCollider != null)
        {
            myCollider.enabled = bValue;
        }
    }

    //角色被打中時會閃白
    public void PlayHitEffect()
    {
        if (m_ModelShowEffect != null)
        {
            // Passes 0.2 to the show-effect component's hit flash; nothing happens while the model
            // has no show effect.
            m_ModelShowEffect.ShowHitEffect(0.2f);
        }
    }

    public void PlayerHitInvinclbieEffect()
    {
        
    }

    //回傳模型
    public GameObject GetCharacter3dModel()
    {
        return m_Character3dModel;
    }

    //設定遊戲物件機
    public void SetGameObject_ForUT(GameObject pGameObject)
    {
        // Replaces the reference without destroying any object it held before.
        m_GameObject = pGameObject;
    }

    //設定人物遊戲物件
    public void SetCharacter3dModel_ForUT(GameObject pGameObject)
    {
        m_Character3dModel = pGameObject;
    }

    public void SetCharacter3dModelVisibl(bool bValue)
    {
        // Toggles the whole model object, whereas SetModelRenderActive toggles only its renderer.
        m_Character3dModel.SetActive(bValue);
    }
}
