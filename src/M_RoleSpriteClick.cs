using UnityEngine;

/// <summary>
/// 點到角色
/// </summary>
public class M_RoleSpriteClick : M_ClickableObject
{
    private M_ModelShowEffect m_ModeShowEffect;
    private RoleSprite m_RoleSprite;
    
    public void Init(RoleSprite pRoleSprite, M_ModelShowEffect ModeShowEffect)
    {
        m_RoleSprite = pRoleSprite;
        m_ModeShowEffect = ModeShowEffect;
    }

	// Use this for initialization
	void Start ()
    {
	    
	}

    /// <summary>
    /// 滑鼠經過時
    /// </summary>
    /// <returns></returns>
    public override bool OnMouseOver()
    {
        // 沒有人物的時候就不用偵測
        if (m_ModeShowEffect == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 滑鼠點下時
    /// </summary>
    /// <param name="MouseButton"></param>
    /// <returns></returns>
    public override bool OnClick(int MouseButton)
    {
        // 非滑鼠右鍵，沒動作交給邏輯層
        if (MouseButton != 1)
        {
            return false;
        }

        return true;
    }
}
