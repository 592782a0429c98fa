/*
 * Hands back a game object it is given instead of building one: PrepareData(GameObject) stores it
 * and marks loading finished, and only after that does Generate return it instead of null.
 */
using UnityEngine;

/// <summary>
/// 使用人物平面來產生3d角色物件_給編輯器用
/// </summary>
public class EditorCharacterGenerator : IResourceCenerator
{
	/// <summary>
	/// Set only by PrepareData(GameObject); the overload taking an ID and avatar leaves it false.
	/// </summary>
	private bool m_IsFinish;

    /// <summary>
    /// 角色物件
    /// </summary>
	private GameObject m_TargetObjPath;

    public GameObject Generate()
    {
        if (IsFinishLoading() == false)
        {
            return null;
        }

        return m_TargetObjPath;
    }

    public GameObject GenerateFake()
    {
        return null;
    }

    public bool IsFinishLoading()
    {
        return m_IsFinish;
    }

    /// <summary>
    /// 製造角色
    /// </summary>
    public void PrepareData(int RoleObjDBFID, S_PlayerAvatar PlayerAvatar)
    {
    }

    public void PrepareData(GameObject TargetObject)
    {
        m_TargetObjPath = TargetObject;

        m_IsFinish = true;
    }
}
