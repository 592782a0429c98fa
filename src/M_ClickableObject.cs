/*
 * Base behaviour for clickable objects; both hooks report unhandled unless a subclass overrides
 * them.
 */
using UnityEngine;

public class M_ClickableObject : MonoBehaviour
{
    //Return:是否處理滑鼠左鍵觸發事件
    public virtual bool OnClick(int MouseButton) 
    {
        return false;
    }

    //Return:是否處理滑鼠移過物件時的事件
    public virtual bool OnMouseOver()
    {
        return false;
    }
}
