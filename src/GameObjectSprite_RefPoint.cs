/*
 * Looks up named transforms under the sprite's main object, called reference points, and caches
 * the first match for each name. It reports a point's world position, or its offset from the
 * object expressed relative to the object's facing. Clear empties the cache so later lookups
 * search the hierarchy again.
 */
using UnityEngine;
using System.Collections.Generic;

//角色參考節點
public class GameObjectSprite_RefPoint : I_GameObjectSprite_FunctionBase
{
    //---本機變數--------------------------
    //取得參考點
    private Dictionary<string , Transform>   m_RefPoints = new Dictionary<string , Transform>();
    
    public GameObjectSprite_RefPoint()
    {
        
    }

    public override void Init(GameObjectSprite pSprite)
    {
        base.Init(pSprite);
    }

    //清空尋貨過的資料
    public void Clear()
    {
        m_RefPoints.Clear();   
    }
    
    //取得特殊基準點
    public Transform GetRefPoint(string RefPointName)
    {   
        if(RefPointName == null || RefPointName.Length == 0)
        {
            return null;
        }

        // A cached name returns without searching the hierarchy.
        if(m_RefPoints.ContainsKey(RefPointName))
        {
            return m_RefPoints[RefPointName];
        }
        
        bool bFind = false;
        // The search covers the root itself and its active descendants.
        Transform[] TransformList = m_pSprite.GetGameObject().transform.GetComponentsInChildren<Transform>();         
        foreach(Transform pTransform in TransformList)
        {   
            if(pTransform.name == RefPointName)
            {
                if(bFind == false)
                {    
                    bFind = true;
                    // Only the first match is cached; further matches only log a warning. Names
                    // that are not found are not cached, so they are searched again on every call.
                    m_RefPoints.Add(RefPointName , pTransform);
                }
                else
                {
                    Debug.LogWarning("物件["+m_pSprite.GetGameObject().transform.name+"]內有兩個以上的參考點["+RefPointName+"]");
                }
            }
        }

        if(!bFind)
        { 
            return null;
        }

        if(m_RefPoints.ContainsKey(RefPointName))
        {
            return m_RefPoints[RefPointName];
        }
        return null;
    }
    

    //取得特殊基準點的相對距離
    public bool GetRefPoint_LocialPosition(string RefPointName , ref Vector3 Position)
    {   
        if(RefPointName == null || RefPointName.Length == 0)
        {
            return false;
        }
        
        Transform pRefPoint = GetRefPoint(RefPointName);

        if(pRefPoint == null)
        { 
            return false;
        }

        // Offset from the object's position to the point in world space.
        Position = pRefPoint.position - m_pSprite.GetGameObject().transform.position;
        float fAngle = VectorTool.AngleAroundAxis(Vector3.forward, m_pSprite.GetGameObject().transform.forward, Vector3.up);
        // Rotates the offset by the negative of the yaw AngleAroundAxis reports from world forward
        // to the object's forward, so the result is relative to the object's facing.
        Quaternion BaseRotation = Quaternion.Euler(0, -fAngle, 0);   

        Position = BaseRotation * Position;
        return true;
    }
    
    //取得特殊基準點的絕對距離
    public bool GetRefPoint_Position(string RefPointName , ref Vector3 Position)
    {
        if(RefPointName == null || RefPointName.Length == 0)
        {
            return false;
        }
        
        Transform pRefPoint = GetRefPoint(RefPointName);
        if(pRefPoint == null)
        { 
            return false;
        }
        
        // World position of the point, not relative to the object.
        Position = pRefPoint.position;
        return true;
    }
}
