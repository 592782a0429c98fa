/*
 * Represents the player in the AI system as an anchor for followers: Update does nothing, and the
 * object only hands out follower slots. Initial builds one unowned slot per offset from
 * ClientGameObjSystem, and RegisterFollower gives a follower a slot. The position getters rotate a
 * slot's offset by the player's facing and add the player's position.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_AIObj_Player : C_AIObj
{
#region 內部類別
	/// <summary>
	/// 跟隨者的位置
	/// </summary>
	private class FollowerPos
	{
		/// <summary>
		/// Holds -1 or the ID of the follower that owns this slot. Position is an offset from the
		/// player, not a world position.
		/// </summary>
		public int AIObjID;
        public Vector3 Position;
		public GameObject DebugObj;
	}
#endregion
	
	/// <summary>
	/// 跟隨者的數量
	/// </summary>
    private int m_FollowerCount = 0;

	/// <summary>
	/// 擺隊時上一次的位置
	/// </summary>
	private Vector3 m_LastPos = Vector3.zero;
	
	/// <summary>
	/// 注冊的跟隨者
	/// </summary>
	private List<FollowerPos> m_FollowerPos = new List<FollowerPos>() ;

	/// <summary>
	/// 建構
	/// </summary>
	public C_AIObj_Player()
	{
        m_emType = ENUM_AIObjType.Player;
		m_GameObjID = -1;
	}
	
	/// <summary>
	/// 初始
	/// </summary>
	public override bool Initial(float InitPos_X, float InitPos_Z)
	{
		m_MovingObj.SetPosition(new Vector3(InitPos_X, 0, InitPos_Z));

		// 哪些玩家可以跟隨
		List<Vector3> followerPos = new List<Vector3>();
		ClientGameObjSystem.GetFollowPos_ForHero(followerPos);
        for (int n = followerPos.Count, i = 0; i < n; ++i)
		{
			// 沒有任何AI之物件
			FollowerPos pos = new FollowerPos();
			// Slots start unowned, and the number of slots caps how many followers can register.
			pos.AIObjID = -1;
            pos.Position = followerPos[i];
            m_FollowerPos.Add(pos);
		}

		return true;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public override void Update(int time_elapsed, List<C_AIObj> AIObjs)
	{
	}

	/// <summary>
	/// 註冊一個可以站立的位置
	/// </summary>
	public void RegisterFollower(int AIObjID)
	{
        bool isRegistered = false;
		foreach (FollowerPos pos in m_FollowerPos)
		{
            // A slot counts as free when its ID no longer resolves to an object, so slots of
            // deleted followers are reused without an explicit release. Registering the same ID
            // twice fills two slots, because the first slot's owner then resolves and is skipped.
            C_AIObj tempAI = m_pAISys.GetAIObj(pos.AIObjID);
            if (tempAI == null)
            {
                isRegistered = true;

                // 有空的可以註冊
                pos.AIObjID = AIObjID;

                break;
            }
		}

        // 沒有註冊成功
        if (!isRegistered)
        {
            Debug.LogWarning("C_AIObj_Player.RegisterFollower:無法再註冊新的跟隨者AIObjID[" + AIObjID + "]");
		} 
	}

	/// <summary>
	/// 跟隨者按照Index取得站立的位置
	/// </summary>
	public Vector3 GetFollowerPos_ByIndex(int Index)
	{
		Vector3 retPos = Vector3.zero;
		// 輸入的Index正確
		if (Index >= 0 && Index < m_FollowerPos.Count)
		{
			// 取得可以站的
            retPos = m_FollowerPos[Index].Position;
		}

		// A zero offset counts as missing, so a slot configured at offset zero also falls back to
		// (1.5, 0, 0) with a warning.
		if (retPos == Vector3.zero)
		{
			Debug.LogWarning("無法利用Index[" + Index + "]取得可以站的位置");
			retPos = new Vector3(1.5f, 0.0f, 0.0f);
		}
		
		return TransferPos(retPos);
	}

    /// <summary>
    /// 跟隨者按照AIObjID取得站立的位置
    /// </summary>
    public Vector3 GetFollowerPos_ByAIObjID(int AIObjID)
    {
        Vector3 retPos = Vector3.zero;
        foreach (FollowerPos pos in m_FollowerPos)
        {
            if (pos.AIObjID == AIObjID)
            {
                retPos = pos.Position;
                break;
            }
        }

        // An ID that owns no slot falls back to the offset (1.5, 0, 0) beside the player.
        if (retPos == Vector3.zero)
        {
            Debug.LogWarning("無法取得跟隨者AIObjID[" + AIObjID + "]可以站的位置");
            retPos = new Vector3(1.5f, 0.0f, 0.0f);
        }

        return TransferPos(retPos);
    }

	/// <summary>
	/// 轉換位置
	/// </summary>
	private Vector3 TransferPos(Vector3 ReturnPos)
	{
		// 計算方向
		float hAngle = VectorTool.HorizontalAngle(GetDirection());
		
		// Rotates the offset about the Y axis by the player's horizontal angle. At 90 degrees, the
		// offset (1.5, 0, 0) becomes (0, 0, -1.5) before the player's position is added.
		Quaternion rotationMtx = Quaternion.Euler(0.0f, hAngle, 0.0f);
		ReturnPos = rotationMtx * ReturnPos;
		ReturnPos += GetPosition();
		
		return ReturnPos;
	}

	/// <summary>
	/// 檢查碰撞
	/// </summary>
	public override bool CheckCollision(C_AIObj pTarget)
	{
		return false;
	}
	
	/// <summary>
	/// 公開
	/// </summary>
	public override void SetUnderAttack(int AttackterAIObjID)
	{

	}
	
	/// <summary>
	/// 被殺死
	/// </summary>
	public override void SetAIObjDeath()
	{

	}
	
	private void Initial_Role(int GameObjID)
	{
		// The game object ID and the moving object's ID are set to the same value.
		m_GameObjID = GameObjID;
		m_MovingObj.SetID(GameObjID);
	}
	
	
	/// <summary>
	/// 對著目標打
	/// </summary>
	private void ClickAttack(Vector3 TargetPos)
	{
	}
}
