/*
 * Holds one static UI root and the camera found under it, then reparents new UI objects under that
 * root and points their UIAnchor components at that camera. InitNGUIRoot must run first: until
 * then IsReady is false and AddUI refuses every object. ClearNGUIHud works on HUDRoot.go instead,
 * deleting its direct children except those named "HUD".
 */
using UnityEngine;

namespace GameFramework
{
    public static class NGUIRoot
    {
        static GameObject m_NGUIRoot = null;
        private static Camera m_UICamera;

    public static void InitNGUIRoot(GameObject RootGameObject)
    {
        m_NGUIRoot = RootGameObject;
        // GetComponentInChildren also checks the root itself; with no camera found the root is
        // still stored, so IsReady turns true while AddUI keeps failing.
        m_UICamera = RootGameObject.GetComponentInChildren<Camera>();
        if (null == m_UICamera)
        {
            Debug.LogWarning("NGUIRoot[" + m_NGUIRoot.name + "]中找不到Camera元件");
            return;
        }
    }

    public static bool IsReady()
    {
        return null != m_NGUIRoot;
    }

    public static bool AddUI(GameObject NewUI)
		{
			if(null == NewUI)
			{
				Debug.LogWarning("AddUI:要加入的界面是空的");
				return false;
			}

            if (null == m_NGUIRoot || null == m_UICamera)
			{
				Debug.LogWarning("無法將[" + NewUI.name + "]加入NGUIRoot中");
				return false;
			}
			
			// The world position is written back as local position, so an object at world (100, 0,
			// 0) ends at local (100, 0, 0) under the root; scale and rotation keep their local
			// values.
			Vector3 Pos		= NewUI.transform.position;
			Vector3 Scale	= NewUI.transform.localScale;
			Quaternion Rot	= NewUI.transform.localRotation;
				
			NewUI.transform.parent		= m_NGUIRoot.transform;
			NewUI.transform.localPosition		= Pos;
			NewUI.transform.localScale	= Scale;
			NewUI.transform.localRotation = Rot;
			
			//3D UI Camera設定
			UIAnchor[] pAnchors = NewUI.GetComponentsInChildren<UIAnchor>();

			for (int i = 0, imax = pAnchors.Length; i < imax; ++i)
			{
				UIAnchor pAnchor = pAnchors[i];
                pAnchor.uiCamera = m_UICamera;
			}

			return true;
		}

        public static Camera GetUICamera()
        {
            return m_UICamera;
        }
	
	//清除目前自動產生的NGUIHud
	public static void ClearNGUIHud()
	{
		if( null == HUDRoot.go ) return;
		
		// The direct children of the root are collected first, so the loop looks at them and not at
		// the root.
		Transform[] All = new Transform[HUDRoot.go.transform.childCount];
		for( int i = 0; i < All.Length; ++i ) All[i] = HUDRoot.go.transform.GetChild(i);
			
		foreach( Transform theChild in All )
		{
			if( theChild.name == "HUD"	) continue;
			NGUITools.Destroy(theChild.gameObject);
		}
		
	}
	
  }

	
}
