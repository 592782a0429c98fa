/*
 * Data classes for magic object updates, attack results and the three cast packets sent by
 * JsonSlot_Magic. Each class sets PKID by its initializer, and that value matches the number in
 * the comment on its declaration line.
 */
using System.Collections.Generic;
public class JSONPG_StoC_UpdateMagicObj_Moon //753
{
	// 魔法物件的GameObjID
	public int MagicObjID = 0;
	// 勾玉的環繞半徑
	public float MoonDist = 0.0f;

    public int PKID = 753;
}

public class JSONPG_StoC_UpdateMagicObj_Explode //754
{
	// 魔法物件的GameObjID
	public int MagicObjID = 0;
	// 爆炸環效果的擴張半徑
	public float RingDist = 0.0f;

    public int PKID = 754;
}

public class JSONPG_StoC_UpdateMagicObj_Timer //755
{
	// 魔法物件的GameObjID
	public int MagicObjID = 0;
	// 魔法物件的計時器
	public int NowTimer = 0;

    public int PKID = 755;
}

/// <summary>
/// Entry i of Damage_HPs belongs to the object at Target_MagicObjIDs[i], so both lists are read by
/// the same index.
/// </summary>
public class JSONPG_StoC_AttackInfo //780
{
	// 攻擊者的魔法物件ID
	public int Attacker_MagicObjID = 0;
	// 受到攻擊者影響的魔法物件ID
	public List<int> Target_MagicObjIDs = null;
	// 受到影響而得到的數值，可能是MP減損。也可能是HP受傷。這個必須與Target_MagicObjIDs同數量。
	public List<int> Damage_HPs = null;
	// 魔法經由什麼連續攻擊而發動的(在魔法連線中，發生一段時間就會到下一段進行攻擊) 用以辨識進度。
	public List<int> LinkIndex = null;

    public int PKID = 780;
}

public class JSONPG_CtoS_CastMagic //790
{

	public int MagicDBFID = 0;
	
	/// <summary>
	/// Only X and Z are sent, so the cast target has no height component.
	/// </summary>
	public float Target_X = 0.0f;

	public float Target_Z = 0.0f;

	public int emDebugType = 0;

    public int PKID = 790;
}

public class JSONPG_CtoS_CancelCastMagic //791
{
    public int PKID = 791;
}

public class JSONPG_CtoS_UpdateCastMagic //792
{
	
	public float Target_X = 0.0f;

	public float Target_Z = 0.0f;

    public int PKID = 792;
}
