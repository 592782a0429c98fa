/*
 * Base wrapper around one UI GameObject: Init stores the object and marks it visible, and the
 * getters and setters read or change that object's transform and active flag, returning zero or
 * null, or doing nothing, while no object is held. Subclasses override Init to fetch their own
 * NGUI component, and LoadElementFromPrefab builds an element from a prefab path by adding the
 * wrapper component and calling Init on it.
 */
using UnityEngine;
using System.IO;

public abstract class NGUIElement : MonoBehaviour
{
	protected object m_UserData = null;
	protected bool m_bActive;
	protected GameObject m_GameObject = null;
	
	public virtual bool Init(GameObject pGameObject)
	{
		m_GameObject = pGameObject;
		m_bActive = true;
		return true;
	}
	
	public GameObject GetGameObject()
	{
		return m_GameObject;
	}
	
	public virtual void SetVisible(bool bValue)
	{
		// The flag is stored even when no object is held, so GetVisible reports the last requested
		// value.
		m_bActive = bValue;
		
		if( null != m_GameObject )
		{
			m_GameObject.SetActive(m_bActive);
		}
	}
	
	public bool GetVisible()
	{
		return m_bActive;
	}
	
	public void SetUserData(object Data)
	{
		m_UserData = Data;
	}
	
	public object GetUserData()
	{
		return m_UserData;
	}
	
	public virtual float GetWidth()
	{
		if( null == m_GameObject )
			return 0.0f;
		
		// Width and height come from the local scale, not a pixel size; subclasses holding a
		// widget override them.
		return m_GameObject.transform.localScale.x;
	}
	
	public virtual float GetHeight()
	{
		if( null == m_GameObject )
			return 0.0f;
		
		return m_GameObject.transform.localScale.y;
	}
	
	public Vector2 GetPosition()
	{
		if( null == m_GameObject )
			return Vector2.zero;
		
		Vector3 Pos = m_GameObject.transform.localPosition;
		return new Vector2(Pos.x, Pos.y);
	}
	
	public void SetPosition(Vector2 Pos)
	{
		if( null == m_GameObject )
			return;
		
		m_GameObject.transform.localPosition = new Vector3(Pos.x, Pos.y, 0);
	}
	
	public void SetDirection( Vector2 Dir )
	{
		if( null == m_GameObject )
			return;
		
		// Atan2 turns the direction into a Z rotation: (0, 1) gives 90 degrees and (-1, 0) gives
		// 180.
		m_GameObject.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(Dir.y, Dir.x) * Mathf.Rad2Deg);
	}
	
	
	public GameObject Find( string Name )
	{
		if( null == m_GameObject )
			return null;
		
		Transform transform = m_GameObject.transform.Find(Name);
		if( null == transform )
			return null;
		
		return transform.gameObject;
	}
	
	public void AddChild(GameObject Child)
	{
		if( null == m_GameObject )
			return;
		
		if( null == Child )
			return;
		
		// Same reparenting as NGUIRoot.AddUI: the child's world position is reused as its local
		// position under this element's object.
		Vector3 Pos		= Child.transform.position;
		Vector3 Scale	= Child.transform.localScale;
		Quaternion Rot	= Child.transform.localRotation;
			
		Child.transform.parent		= m_GameObject.transform;
		Child.transform.localPosition		= Pos;
		Child.transform.localScale	= Scale;
		Child.transform.localRotation = Rot;
	}
	
    public static T LoadElementFromPrefab<T>(string pathString) where T : NGUIElement
    {
		GameObject NewGameObject = GameFramework.NGUIChild.LoadUIFromPrefab(pathString);

        if (null == NewGameObject)
        {
			Debug.LogError(string.Format("LoadUIFromPrefab Path Error. path:{0}", pathString));
      		return null;
        }
		
		NewGameObject.AddComponent<T>();
		T Component = NewGameObject.GetComponent<T>();
		Component.Init(NewGameObject);
		return Component;
    }
}
