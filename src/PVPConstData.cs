/// <summary>
/// Holds plain PVP data records: a rival slot (ID, rank, look, level), one round of a fight (side,
/// item, attack, defence, HP and MP, with their effect values and hero IDs) and a PVP report entry.
/// Each class's constructor calls its public Init, which sets the number and enum fields to fixed
/// defaults. Init can be called again to reuse an instance.
/// </summary>
public class S_PVPTargetSlot{
	public int		iDBID					; // mbyRoleMe[] 的DBID;
	public int iPVPRankClass		; // mbyRoleMe[] 的聯盟等級;
	public int		iRoleSex				; // mbyRoleMe[] 的性別;
	public int iFaceType		; // mbyRoleMe[] 的FaceType;
	public int		iPVPRank				; // mbyRoleMe[] 的名次;
	public string	strRoleName				; // mRoleMe[] 的名字
	public int		iLevel					; // mbyRoleMe[] 的等級;
	
	public S_PVPTargetSlot( ){
		Init( );
	}
	/// <summary>
	/// Sets every int field to 0. strRoleName is not set here, so on a new slot it is null.
	/// </summary>
	public void		Init( ){
		iDBID				= 0;
		iPVPRankClass		= 0;
		iRoleSex			= 0;
		iFaceType			= 0;
		iPVPRank			= 0;
		iLevel				= 0;
	}
}

public class S_PVPRoundInfo{
	public ENUM_PVPIdentification			emPVPIdentification				;
	public int				iRound							;
	public ENUM_PVPItemSuppressResult		emSuppressResult				; // 真實值
	public string			strRoleName							;
	public int				iRoleSex							;
	public int				iRoleFaceType							;
	public int				iItemDBID						;
	public int				iAttackerOrder					;
	public int				iAttack							;
	public int				iEffectAttack					;
	public int				iDefend							;
	public int				iEffectDefend					;
	public int[]				iHeroID							; // 真實值
	public int				iHeroLevel						;
	public int				iCostMP							;
	public int				iTotalHP						;
	public int				iTotalMaxHP						;
	public int				iHP								;
	public int				iMaxHP							;
	public int				iEffectHP						;
	public int				iEffectMaxHP					;
	public int				iMP								;
	public int				iMaxMP							;
	public int				iEffectMP						;
	public int				iEffectMaxMP					;
	public S_PVPRoundInfo( ){
		Init( );
	}
	/// <summary>
	/// Side defaults to Owner and the suppress result to Suppress, not to the enums' first values.
	/// strRoleName and iHeroID are not set here, so on a new instance they are null.
	/// </summary>
	public void		Init( ){
		emPVPIdentification				= ENUM_PVPIdentification.ENUM_PVPIdentification_Owner;
		iRound							= 0;
		emSuppressResult				= ENUM_PVPItemSuppressResult.ENUM_PVPItemSuppressResult_Suppress;
		iRoleSex							= 0;
		iRoleFaceType							= 0;
		iItemDBID						= 0;
		iAttackerOrder					= 0;
		iAttack							= 0;
		iEffectAttack					= 0;
		iDefend							= 0;
		iEffectDefend					= 0;
		iHeroLevel						= 0;
		iCostMP							= 0;
		iTotalHP						= 0;
		iTotalMaxHP						= 0;
		iHP								= 0;
		iMaxHP							= 0;
		iEffectHP						= 0;
		iEffectMaxHP					= 0;
		iMP								= 0;
		iMaxMP							= 0;
		iEffectMP						= 0;
		iEffectMaxMP					= 0;
	}
}

public class S_PVPReportSlot{
	public ulong			ui64PVPGUID						; // 全球唯一ID
	public int				iRoleDBID						;
	public ENUM_PVPReportType		emType							;
	public System.DateTime			tEventTime						; // 發生時間
	public string			strTargetRoleName					; // 目標玩家
	public ENUM_PVPFightResult		emFinalResul					; // 結果
	public int				iPVPRank						;
	public int				iOldPVPRank						;
	public int				iExpiredTime					; //剩餘效期

	public S_PVPReportSlot( ){
		Init( );
	}
	/// <summary>
	/// default(System.DateTime) is DateTime.MinValue. Type starts as Attack and the result as
	/// Fight. strTargetRoleName is not set here, so it is null on a new instance.
	/// </summary>
	public void		Init( ){
		ui64PVPGUID			= 0;
		iRoleDBID			= 0;
		emType				= ENUM_PVPReportType.ENUM_PVPReport_Attack;
		tEventTime			= default(System.DateTime);
		emFinalResul		= ENUM_PVPFightResult.ENUM_PVPFightResult_Fight;
		iPVPRank			= 0;
		iExpiredTime		= 0;
	}
}
