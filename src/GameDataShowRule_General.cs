/*
 * Pushes a game data item into the slot of the data view that owns this rule. The push is skipped
 * when the same instance comes again without a forced update.
 */
using System;
using UnityEngine;
using Prototype;
using GameFramework;

public class GameDataShowRule_General : I_GameDataShowRule_Base
{

    I_GameData m_pGameData = null;

    //建構式.
    public GameDataShowRule_General( NGUIChild parentGUI )
    {
        m_ParentGUI = parentGUI;
    }

    public override bool ShowData(I_GameData pGameData , bool bForceUpdate )
    {

        if( ( bForceUpdate == false )   &&
            ( pGameData == m_pGameData )    )
        {
            return true;
        }

        m_pGameData = pGameData;

        cUIGameDataViewSlotParam pSlotParam = new cUIGameDataViewSlotParam();
        pSlotParam.GameData = pGameData;

        Type pTmpType = m_ParentGUI.GetType();
        // This is an exact type match. A subclass or any other parent shows nothing, yet the call
        // still returns true and remembers the item.
        if( pTmpType == typeof(UI_GameDataView) )
        {
            UI_GameDataView.Instance.ShowGameDataOnSlot( pSlotParam );
        }
        else if (pTmpType == typeof(UI_GameDataViewNew))
        {
            UI_GameDataViewNew.Instance.ShowGameDataOnSlot( pSlotParam );
        }

        return true;
    }

}
