using UnityEngine;

/// <summary>
/// 掉落物的成像資料 (由伺服器的 JSONPG_StoC_CreateDropItem 填入)
/// </summary>
public class S_DropItemObjGrpahic
{
	public int DropItemObjID;
	public ENUM_DropItemObjType emType;
	public int ItemDBFID;
	public Vector3 Position = Vector3.zero;
	public bool bDropFromBoss;
}
