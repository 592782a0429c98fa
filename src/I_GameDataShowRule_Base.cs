/*
 * Base for display rules. It holds the owning GUI for subclasses, and its default ShowData only
 * logs a warning and returns false.
 */
using UnityEngine;
using Prototype;
using GameFramework;

public class I_GameDataShowRule_Base
{
    protected NGUIChild m_ParentGUI = null;

    public I_GameDataShowRule_Base()
    {
    }

    virtual public bool ShowData( I_GameData pGameData , bool bForceUpdate ) //bForceUpdate:不論資料有無異動都需要強制更新
    {
        Debug.LogWarning("I_GameDataShowRule_Base的子類別沒有實作ShowData函式");

        return false;
    }

}
