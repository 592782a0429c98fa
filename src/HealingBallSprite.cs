
/*
 * Spawns a pickup ball in the scene from an S_HealingBallObjGrpahic description and reports its
 * type and healing amount. Initial stores the description and builds the Unity object. It chooses
 * the prefab by ball type, places it at the given position and direction and adds a drop
 * animation. When the client magic system is enabled, the ball also gets an M_HealingBallMoving
 * component aimed at the main player. That component uses a moving range shared by every ball
 * through the static SetMovingRange. DestroyHealingBallSprite removes the scene object.
 */
using UnityEngine;

public class S_HealingBallObjGrpahic
{
    public ENUM_BallObjType emType;    
    public int BallObjID;
    public float CollisionRadius;
    public float Speed;
    public float MovingRange;
    public int HealingAmount;    
    public Vector3 Direction = Vector3.zero;
    public Vector3 Position = Vector3.zero;
}

public class HealingBallSprite
{
    /// <summary>
    /// Static, so one value serves every ball; it is copied into the moving component at creation,
    /// so it must be set before Initial to affect that ball.
    /// </summary>
    private static float m_fMovingRange;

    #region 屬性存取
    protected GameObject m_HealingBallGameObject;
    protected S_HealingBallObjGrpahic m_HealingBallGraphic;
    protected int m_HealingBallID;
    #endregion

    public static void SetMovingRange(float fValue)
    {
        m_fMovingRange = fValue;
    }
    //-----------------------------------------------------------------
    public bool Initial(S_HealingBallObjGrpahic HealingBallGraphic)
    {
        // The description is stored before the null check, so a null argument also leaves the
        // getters returning their defaults.
        m_HealingBallGraphic = HealingBallGraphic;
        if (m_HealingBallGraphic == null)
        {
            Debug.LogWarning("HealingBallSprite.Initial 設定的HealingBallGraphic是null");
            return false;
        }

        return CreateUnityGameObject();
    }

    public void DestroyHealingBallSprite()
    {
        #region 刪除物件
        UnityEngine.Object.Destroy(m_HealingBallGameObject);
        #endregion
    }

    protected bool CreateUnityGameObject()
    {
        string strHealingBallName = string.Empty;
        // Only HP, MP and PetExp have a prefab path. For any other type the load below is expected
        // to fail, and Initial returns false.
        switch (m_HealingBallGraphic.emType)
        {
            case ENUM_BallObjType.HP:
                strHealingBallName = "Characters/DropItem/item_HP";
                break;
            case ENUM_BallObjType.MP:
                strHealingBallName = "Characters/DropItem/item_MP";
                break;
            case ENUM_BallObjType.PetExp:
                strHealingBallName = "Characters/DropItem/item_EXP";
                break;
        }

        GameObject ResultBallPrefab = Resources.Load(strHealingBallName) as GameObject;        
        if (ResultBallPrefab == null)
        {
            Debug.LogWarning("HealingBallSprite建立時,資源[" + strHealingBallName + "]不存在");
            return false;
        }

        m_HealingBallGameObject = (GameObject)GameObject.Instantiate(ResultBallPrefab);
        if (m_HealingBallGameObject == null)
        {
            Debug.LogWarning("HealingBallSprite建立時,無法產生[" + strHealingBallName + "]GameObject");
            return false;
        }

        // A ball with BallObjID 7 is named "HealingBall[7]".
        m_HealingBallGameObject.name = string.Format("HealingBall[" + m_HealingBallGraphic.BallObjID + "]");
        m_HealingBallGameObject.transform.position = m_HealingBallGraphic.Position;
        m_HealingBallGameObject.transform.forward = m_HealingBallGraphic.Direction;

        // Movement toward the player is added only while the client magic system reports enabled;
        // otherwise the ball stays where it was placed.
        if (Project1App.instance.ClientMagicSys.GetEnable())
        {
            m_HealingBallGameObject.AddComponent<M_HealingBallMoving>();
            M_HealingBallMoving pHealingBallMoving = m_HealingBallGameObject.GetComponent<M_HealingBallMoving>();
            if (pHealingBallMoving != null)
            {
                pHealingBallMoving.BallObjID = m_HealingBallGraphic.BallObjID;
                pHealingBallMoving.MovingRange = m_fMovingRange;
                // The radius and speed are fixed at 0.5 and 7.0 here; the description's
                // CollisionRadius and Speed fields are not read.
                pHealingBallMoving.CollisionRadius = 0.5f;
                pHealingBallMoving.Speed = 7.0f;
                pHealingBallMoving.TargetGameObjSprite = Project1App.RoleSys().GetMainPlayerGameObjectSprite();                
            }
            else
            {
                Debug.LogWarning("建立HealingBall[" + m_HealingBallGraphic.BallObjID + "]的Sprite時,無法加入M_HealingBallMoving");
            }
        }

        M_DropItemAnim pDropItemAnim = m_HealingBallGameObject.AddComponent<M_DropItemAnim>();
        return true;
    }

    public ENUM_BallObjType GetBallType()
    {
        // Returns Null before Initial has stored a description, or when it stored null.
        if (m_HealingBallGraphic == null)
            return ENUM_BallObjType.Null;

        return m_HealingBallGraphic.emType;

    }

    public int GetHealingAmount()
    {
        // Returns 0 before Initial has stored a description, or when it stored null.
        if (m_HealingBallGraphic == null)
            return 0;

        return m_HealingBallGraphic.HealingAmount;        
    }
}
