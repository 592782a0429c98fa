/*
 * Shows one selectable option as a check box with a name label. Init must run before SetGameData,
 * because setting an option writes to the label and check box that Init looks up.
 */
using UnityEngine;

public class cUISelectBoxSlot : cUISlotBase
{
    NGUILabel		m_NameLab			= null;
    NGUICheckBox	m_CheckBox			= null;
    cSelectOption	m_OptionData		= null;


    public cUISelectBoxSlot()
    {
     
    }

    public override void Init( GameObject GameObjectParent , int SlotPos )  
    {
        m_RootGameObj = GameObjectParent;
        SetSlotPos( SlotPos );

        m_CheckBox		= GameFramework.NGUICustomTools.GetChild< NGUICheckBox >( GameObjectParent );
        m_NameLab		= GameFramework.NGUICustomTools.GetChild< NGUILabel >( GameObjectParent , "NameLab" );
    }


      public override void SetGameData( I_GameData pGameData )  
    {
        // The cast gives null for data that is not a cSelectOption, so the slot then logs a
        // warning and keeps its previous option.
        SetSelectOption( pGameData as cSelectOption );
    }

    public override I_GameData GetGameData()
    {
        return m_OptionData;
    }

    void SetSelectOption( cSelectOption pOption )
    {
        if ( pOption == null )
        {
            Debug.LogWarning( "SetSelectOption:要設定的選項是空的" );
            return;
        }

        m_OptionData		= pOption;
        m_NameLab.Text		= pOption.Name;

        // A non-default option leaves the check box unchanged; nothing here unchecks it.
        if ( pOption.DefaultOption == true )
            m_CheckBox.SetChecked( true );
    }

    public bool IsChecked()
    {
        return ( m_CheckBox.IsChecked() );
    }

    public cSelectOption GetSelectedOption()
    {
        return ( m_OptionData );
    }
}
