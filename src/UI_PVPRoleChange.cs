/*
 * Singleton hero-selection control for the PVP role preview. Every selection, swap or rotation is
 * forwarded to UI_PVPRoleView, and the checkbox whose user data matches the hero shown there is
 * then ticked.
 */
using UnityEngine;
using GameFramework;

public class UI_PVPRoleChange : UI_IRoleChange
{
	static UI_PVPRoleChange _instance = null;
	
	public UI_PVPRoleChange():
		base()
	{
	}
	
	public static UI_PVPRoleChange Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new UI_PVPRoleChange();
			}
			return _instance;
		}
	}

	public void Reset()
	{
		SetCheckBox(1);
	}
	
	/// <summary>
	/// Ticks only the first checkbox whose user data equals the hero ID and unchecks nothing
	/// itself. An unmatched ID changes nothing.
	/// </summary>
	void SetCheckBox(int NowHeroID)
	{
		foreach (NGUICheckBox pCheckBox in m_HeroCheckBoxs)
		{
			if( (int)pCheckBox.GetUserData() == NowHeroID )
			{
				pCheckBox.SetChecked( true );
				break;
			}
		}
	}

	public override void OnSelectRoleBtn_Click( NGUIElement Element, object UserData )
	{
		int iHeroID = (int)UserData;

		UI_PVPRoleView.Instance.ShowRoleSprite(iHeroID);

		SetCheckBox(iHeroID);
	}

	public override void ChangeRoleCB( float DiffValue )
	{
		UI_PVPRoleView.Instance.ChangeShowRoleSprite();

		SetCheckBox( UI_PVPRoleView.Instance.GetNowHeroID() );
	}
	
	/// <summary>
	/// The drag delta is negated before use, so dragging one way turns the model the opposite way
	/// around Y.
	/// </summary>
	public override void RotateRoleCB( float DiffValue )
	{
		float RotateY = -DiffValue;
		UI_PVPRoleView.Instance.SetPVPRoleRotateY( RotateY );
	}

	public override void OnChangeHeroBtn_Click( NGUIElement Element, object UserData )
	{
		UI_PVPRoleView.Instance.ChangeShowRoleSprite();

		SetCheckBox( UI_PVPRoleView.Instance.GetNowHeroID() );
	}
}
