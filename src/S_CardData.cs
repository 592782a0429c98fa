/*
 * Holds one card record together with its bag position, equipped weapon slot and UI strings, and
 * works out upgrade costs from the card's template quality and level. `IsEmpty` treats a DBF ID of
 * 0 or less as an empty slot. `GetWeaponCardTmp` looks the template up in
 * `GameDataDB.WeaponCardDB`, and all three cost methods go through `GetQualityInt`. `CheckNewData`
 * reports the new-card flag once, then clears it.
 */
using System;

public class S_CardData : I_GameData
{
	public ENUM_CardType	emCardType;
    public int				iCardDBFID;
	public int				iSerial;
	public DateTime			iCreateTime;
	public int				iLv;
	public int				iExp;
	public int				iRoleAttrPlusID1;
	public int				iRoleAttrPlusID2;

    public ENUM_CardType  CardBagType;
    public int CardPos;
    public ENUM_EquipPosition EquipWeapon;

    public bool bNewCard = false;       // 符文首次獲得
    public int EnchangeItemPos;       // 符文強化用之道具bag位置

    public String PackageSlotString;
    public String FunBtnString;
	
	public S_CardData()
	{
		
	}

	/// <summary>
	/// Always creates a weapon card with no bag position and no equip slot. `Lv` defaults to 1, and
	/// the role-attribute IDs keep their default of 0.
	/// </summary>
	public S_CardData( int iCardDBFID, int Lv = 1 )
	{
        CardBagType     = ENUM_CardType.Null;
        CardPos         = 0;

		this.emCardType		= ENUM_CardType.WeaponCard;
        this.iCardDBFID		= iCardDBFID;
		this.iSerial		= 0;
		this.iCreateTime	= new DateTime();
		this.iLv			= Lv;
		this.iExp			= 0;
        this.EquipWeapon    = ENUM_EquipPosition.Null;
		this.bNewCard		= false;
        this.EnchangeItemPos= -1;
        this.PackageSlotString  = String.Empty;
        this.FunBtnString       = String.Empty;
	}

	public S_CardData( ENUM_CardType CardBagType, int CardPos, ENUM_CardType emCardType, int iCardDBFID, int Serial, DateTime createTime, int Lv, int Exp, int iRoleAttrPlusID1, int iRoleAttrPlusID2, int EnchangeItemPos )
	{
        this.CardBagType = CardBagType;
        this.CardPos = CardPos;

        this.emCardType = emCardType;
		this.iCardDBFID = iCardDBFID;
		this.iSerial = Serial;
		this.iCreateTime = createTime;
		this.iLv = Lv;
		this.iExp = Exp;
		this.iRoleAttrPlusID1 = iRoleAttrPlusID1;
		this.iRoleAttrPlusID2 = iRoleAttrPlusID2;
        this.EquipWeapon = ENUM_EquipPosition.Null;
        this.bNewCard = false;
        this.EnchangeItemPos = EnchangeItemPos;
        PackageSlotString = String.Empty;
        FunBtnString = String.Empty;

	}

    public override void ClearUIData()
    {
        PackageSlotString = String.Empty;
        FunBtnString = String.Empty;
    }

	public override bool CheckNewData()
	{
		if( bNewCard == false )
			return false;
		
		// Cleared on read, so a second call returns false until `bNewCard` is set again.
		bNewCard = false;
		return true;
	}

	public override bool IsEmpty()
	{
		return (iCardDBFID <= 0);
	}
    public override int GetID()
    {
        return iCardDBFID;
    }

    public void SetEquipWeapon( ENUM_EquipPosition Pos )
    {
        EquipWeapon = Pos;
    }
	
	public S_WeaponCard_Tmp GetWeaponCardTmp()
	{
		if( IsEmpty() )
			return null;
		return GameDataDB.WeaponCardDB.GetData( iCardDBFID );
	}
	
	/// <summary>
	/// Example: a quality value of 2 at level 5 costs 2*2000 + 5*300 = 5500. The other two cost
	/// methods use the same form with different weights.
	/// </summary>
	public int GetMergerCost_Master()
	{
		return GetQualityInt() * 2000 + iLv * 300;
	}
	
	public int GetMergerCost_Offering()
	{
		return GetQualityInt() * 5000 + iLv * 500;
	}
	
	public int GetEnchangeCost()
	{
		return GetQualityInt() * 1000 + iLv * 100;
	}
	
	/// <summary>
	/// Normal through Orange use the enum's own integer value, and the three Soul grades count as
	/// 0. Any other grade logs a warning and also gives 0. A missing template returns -9999999.
	/// </summary>
	public int GetQualityInt()
	{
		S_WeaponCard_Tmp WeaponCardTmp = GetWeaponCardTmp();
		if( WeaponCardTmp == null )
			return -9999999;

		int QualityInt = 0;
		switch( WeaponCardTmp.emQuality )
		{
		case ENUM_Quality.Normal:
		case ENUM_Quality.Green:
		case ENUM_Quality.Blue:
		case ENUM_Quality.Purple:
        case ENUM_Quality.Orange:		QualityInt = (int)WeaponCardTmp.emQuality;		break;
        case ENUM_Quality.Soul_1:
        case ENUM_Quality.Soul_2:
        case ENUM_Quality.Soul_3:       QualityInt = 0;                break;
        default:
			UnityEngine.Debug.LogWarning( "沒有針對[" + WeaponCardTmp.emQuality + "]設定品質對應的Int值");
			break;
		}
		return QualityInt;
	}
    /// <summary>
    /// Returns `ENUM_Quality.Null` when the card is empty or has no template.
    /// </summary>
    public ENUM_Quality GetQuality()
    {
        S_WeaponCard_Tmp WeaponCardTmp = GetWeaponCardTmp();
        if (WeaponCardTmp == null)
            return ENUM_Quality.Null;
        return WeaponCardTmp.emQuality;
    }


}
