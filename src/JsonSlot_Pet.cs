/*
 * Holds the pet-system packet classes, with PKIDs 1603 to 1614 and 1650 to 1659, and their
 * handler. The handler receives lotto, training find-path, training step-reward and evolution
 * results and passes each to a UI panel. The static senders address pets and training slots by
 * position and all go through send. PetTrainingFindPath is the one sender that touches UI: it
 * marks the training panel as finding before sending. The find-path result handler then shows what
 * was found.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;
using System;
//--- 手工封包的寵物系統封包 ---
public class JSONPG_CtoS_SetUsedPetState
{
	public int iPetPos;
	public int iHeroID;
	public int PKID = 1603;
}

public class JSONPG_CtoS_DelPet
{
	public int PetPos;
	public int PKID = 1604;
}

public class JSONPG_CtoS_PetMerger
{
	public int PetPos;
	/// <summary>
	/// PetMerger skips sending when this is null; an empty array is still sent.
	/// </summary>
	public int[] SourcePetPos;
	public int PKID = 1605;
}

public class JSONPG_CtoS_SetPVPPetPos
{
	public int iPetPos;
	public int PKID = 1606;
}

public class JSONPG_CtoS_RefreshPetAttr
{
	public int iPetPos;
	public int Attack;
	public int Focus;
	public int Explosive;
	public int PKID = 1607;
}

public class JSONPG_CtoS_PetAttrStrengthen
{
	public int PetPos;
	public int PKID = 1609;
}

public class JSONPG_CtoS_PetLotto
{
	public int LottoCount;
	public ENUM_MoneyType emMoneyType;
	public int bFree;
	/// <summary>
	/// Filled from a bool in PetLotto, so it is always 0 or 1.
	/// </summary>
	public int PKID = 1610;
}

public class JSONPG_StoC_PetLottoResult
{
	/// <summary>
	/// The handler passes the array to the result panel and its length to the perform panel. For
	/// example, ten IDs lead to SetLottoResult(10).
	/// </summary>
	public int[] PetIDs;
	public int PKID = 1611;
}

public class JSONPG_CtoS_PetLockState
{
	public int PetPos;
	/// <summary>
	/// Unlike bFree, this int is passed through exactly as the caller gives it.
	/// </summary>
	public int bLockState;
	public int PKID = 1612;
}

public class JSONPG_CtoS_PetEvolution
{
	public int EvoultionPetPos;
	public int TargetPetPos;
	public ENUM_MoneyType emMoneyType;
	public int PKID = 1613;
}

public class JSONPG_StoC_PetEvolutionResult
{
	public int PetPos;
	public int Result;
	public int PKID = 1614;
}

public class JSONPG_CtoS_PetTrainingFindPath
{
	public int PetTrainingPos;
	public int PKID = 1650;
}
public class JSONPG_StoC_PetTrainingFindPathResult
{
	public int PetTrainingPos;
	public ENUM_PetTrainingType Type;
	public int PKID = 1651;
}
public class JSONPG_CtoS_PetTrainingBeing
{
	public int PetTrainingPos;
	public int PKID = 1652;
}
public class JSONPG_CtoS_GetPetTrainingStepReward
{
	public int PetTrainingPos;
	public int PKID = 1653;
}
public class JSONPG_StoC_GetPetTrainingStepReward
{
	public int PetTrainingPos;
	public int GiftBoxID;
	public ENUM_PetTrainingType emType;
	public int PetAddValue;
	/// <summary>
	/// Any nonzero value is read as a doubled reward by the handler.
	/// </summary>
	public int bDouble;
	public int PKID = 1654;
}
public class JSONPG_CtoS_PetTrainingFinishNow
{
	public int PetTrainingPos;
	public int PKID = 1655;
}
public class JSONPG_CtoS_PetTrainingSetPet
{
	public int PetTrainingPos;
	/// <summary>
	/// Filled from a List via ToArray in PetTrainingSetPet.
	/// </summary>
	public int[] PetPos;
	public int PKID = 1656;
}
public class JSONPG_CtoS_PetTrainingRefreshCount
{
	public int PetTrainingPos;
	public int PKID = 1657;
}
public class JSONPG_CtoS_PetTrainingResetAllPet
{
	public int PetTrainingPos;
	public int PKID = 1658;
}
public class JSONPG_CtoS_PetTrainingUnlockPetSlot
{
	public int PetTrainingPos;
	public int PKID = 1659;
}
public class JsonSlot_Pet : BaseHandler
{
	public JsonSlot_Pet(NetGameApplication gameApplication) : base(gameApplication)
	{}

	/// <summary>
	/// Only these four result packets are handled here; the other classes in this file are
	/// outgoing.
	/// </summary>
	protected override void initServerHandler()
	{
		registerServerListener((int)PacketID.ENUM_JSONPG_StoC_PetLottoResult, typeof(JSONPG_StoC_PetLottoResult), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_PetLottoResult));
		registerServerListener((int)PacketID.ENUM_JSONPG_StoC_PetTrainingFindPathResult, typeof(JSONPG_StoC_PetTrainingFindPathResult), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_PetTrainingFindPathResult));
		registerServerListener((int)PacketID.ENUM_JSONPG_StoC_GetPetTrainingStepReward, typeof(JSONPG_StoC_GetPetTrainingStepReward), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_GetPetTrainingStepReward));
		registerServerListener((int)PacketID.ENUM_JSONPG_StoC_PetEvolutionResult, typeof(JSONPG_StoC_PetEvolutionResult), new VeldavelServerService.ReceivedDataDelegate(_JSONPG_StoC_PetEvolutionResult));
	}

	private void _JSONPG_StoC_PetLottoResult(object data)
	{
		JSONPG_StoC_PetLottoResult v = data as JSONPG_StoC_PetLottoResult;
		UI_LottoResult.Instance.SetPetLottoResult(v.PetIDs);
		// Both panels get the same result: the first receives the pet IDs, the second only how
		// many there are.
		UI_LottoPerform.Instance.SetLottoResult(v.PetIDs.Length);
	}

	private void _JSONPG_StoC_PetTrainingFindPathResult(object data)
	{
		JSONPG_StoC_PetTrainingFindPathResult v = data as JSONPG_StoC_PetTrainingFindPathResult;
		// Only the found training type is used; PetTrainingPos is ignored here.
		UI_PetTrainingOnFind.Instance.SetShowFinding(v.Type);
	}

	private void _JSONPG_StoC_GetPetTrainingStepReward(object data)
	{
		JSONPG_StoC_GetPetTrainingStepReward v = data as JSONPG_StoC_GetPetTrainingStepReward;
		// bDouble is turned into a bool: 0 gives false and any other value gives true.
		UI_PetTraining.Instance.ShowStepReward(v.PetTrainingPos, v.GiftBoxID, v.emType, v.PetAddValue, v.bDouble == 0 ? false : true );
	}

	private void _JSONPG_StoC_PetEvolutionResult(object data)
	{
		JSONPG_StoC_PetEvolutionResult v = data as JSONPG_StoC_PetEvolutionResult;
		// PetPos and the raw Result code go to the pet view without interpretation.
		UI_PetView.Instance.PetEvolutionResult(v.PetPos, v.Result);
	}

	public static void SetUsedPetState(int PetPos, int HeroID)
	{
		JSONPG_CtoS_SetUsedPetState v = new JSONPG_CtoS_SetUsedPetState();
		v.iPetPos  = PetPos;
		v.iHeroID = HeroID;
		
		VeldavelServerService.send(v);
	}

	public static void DelPet(int PetPos)
	{
		JSONPG_CtoS_DelPet v = new JSONPG_CtoS_DelPet();
		v.PetPos = PetPos;
		
		VeldavelServerService.send(v);
	}

	public static void PetMerger(int PetPos, int[] SourcePetPos)
	{
		// A null list sends nothing and gives the caller no feedback.
		if (SourcePetPos == null) {
			return;
		}

		JSONPG_CtoS_PetMerger v = new JSONPG_CtoS_PetMerger();
		v.PetPos = PetPos;
		v.SourcePetPos = SourcePetPos;
		
		VeldavelServerService.send(v);
	}

	public static void SetPVPPetPos(int iPetPos)
	{
		JSONPG_CtoS_SetPVPPetPos v = new JSONPG_CtoS_SetPVPPetPos();
		v.iPetPos = iPetPos;
		VeldavelServerService.send(v);
	}

	public static void RefreshPetAttr(int iPetPos, int Attack, int Focus, int Explosive)
	{
		JSONPG_CtoS_RefreshPetAttr v = new JSONPG_CtoS_RefreshPetAttr();
		v.iPetPos = iPetPos;
		v.Attack = Attack;
		v.Focus = Focus;
		v.Explosive = Explosive;
		VeldavelServerService.send(v);
	}

	public static void PetAttrStrengthen(int PetPos)
	{
		JSONPG_CtoS_PetAttrStrengthen v = new JSONPG_CtoS_PetAttrStrengthen();
		v.PetPos = PetPos;
		VeldavelServerService.send(v);
	}

	public static void PetLotto(int LottoCount, ENUM_MoneyType emMoneyType, bool bFree)
	{
		JSONPG_CtoS_PetLotto v = new JSONPG_CtoS_PetLotto();
		v.LottoCount = LottoCount;
		v.emMoneyType = emMoneyType;
		// Encoded as 1 for a free draw and 0 otherwise.
		v.bFree = bFree ? 1 : 0;
		VeldavelServerService.send(v);
	}

	public static void PetLockState(int PetPos, int bLockState)
	{
		JSONPG_CtoS_PetLockState v = new JSONPG_CtoS_PetLockState();
		v.PetPos = PetPos;
		v.bLockState = bLockState;
		VeldavelServerService.send(v);
	}

	public static void PetEvolution(int EvoultionPetPos, int TargetPetPos, ENUM_MoneyType emMoneyType)
	{
		JSONPG_CtoS_PetEvolution v = new JSONPG_CtoS_PetEvolution();
		v.EvoultionPetPos = EvoultionPetPos;
		v.TargetPetPos = TargetPetPos;
		v.emMoneyType = emMoneyType;
		VeldavelServerService.send(v);
	}

	public static void PetTrainingFindPath(int PetTrainingPos)
	{
		JSONPG_CtoS_PetTrainingFindPath v = new JSONPG_CtoS_PetTrainingFindPath();
		v.PetTrainingPos = PetTrainingPos;
		// The panel enters its finding state before the request is sent.
		// _JSONPG_StoC_PetTrainingFindPathResult later shows the result through
		// UI_PetTrainingOnFind.
		UI_PetTraining.Instance.SetFinding(true);
		VeldavelServerService.send(v);
	}

	public static void PetTrainingBeing(int PetTrainingPos)
	{
		JSONPG_CtoS_PetTrainingBeing v = new JSONPG_CtoS_PetTrainingBeing();
		v.PetTrainingPos = PetTrainingPos;
		VeldavelServerService.send(v);
	}

	public static void GetPetTrainingStepReward(int PetTrainingPos)
	{
		JSONPG_CtoS_GetPetTrainingStepReward v = new JSONPG_CtoS_GetPetTrainingStepReward();
		v.PetTrainingPos = PetTrainingPos;
		VeldavelServerService.send(v);
	}

	public static void PetTrainingFinishNow(int PetTrainingPos)
	{
		JSONPG_CtoS_PetTrainingFinishNow v = new JSONPG_CtoS_PetTrainingFinishNow();
		v.PetTrainingPos = PetTrainingPos;
		VeldavelServerService.send(v);
	}

	public static void PetTrainingSetPet(int PetTrainingPos, List<int> PetPos)
	{
		JSONPG_CtoS_PetTrainingSetPet v = new JSONPG_CtoS_PetTrainingSetPet();
		v.PetTrainingPos = PetTrainingPos;
		// ToArray copies the list at this point, so later edits to the caller's list do not reach
		// the packet.
		v.PetPos = PetPos.ToArray();
		VeldavelServerService.send(v);
	}

	public static void PetTrainingRefreshCount(int PetTrainingPos)
	{
		JSONPG_CtoS_PetTrainingRefreshCount v = new JSONPG_CtoS_PetTrainingRefreshCount();
		v.PetTrainingPos = PetTrainingPos;
		VeldavelServerService.send(v);
	}

	public static void PetTrainingResetAllPet(int PetTrainingPos)
	{
		JSONPG_CtoS_PetTrainingResetAllPet v = new JSONPG_CtoS_PetTrainingResetAllPet();
		v.PetTrainingPos = PetTrainingPos;
		VeldavelServerService.send(v);
	}

	public static void PetTrainingUnlockPetSlot(int PetTrainingPos)
	{
		JSONPG_CtoS_PetTrainingUnlockPetSlot v = new JSONPG_CtoS_PetTrainingUnlockPetSlot();
		v.PetTrainingPos = PetTrainingPos;
		VeldavelServerService.send(v);
	}
}
