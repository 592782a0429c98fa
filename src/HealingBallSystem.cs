/*
 * Tracks healing-ball sprites by ball ID and handles their pickup. CreateHealingBall jitters the
 * spawn point, builds a sprite and records it. DeleteBallAndHealing sends the pickup request and
 * then removes the visual. GetHealingBallandDoRecovery restores a fifth of the local player's max
 * HP or MP. The dictionary is the shared state that every delete and clear path reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HealingBallSystem
{
    /// <summary>
    /// Keyed by BallObjID; only the first sprite created for a given ID is stored, and later ones
    /// for the same ID are not added.
    /// </summary>
    public Dictionary<int, HealingBallSprite> m_HealingBallIDtoSprite = new Dictionary<int, HealingBallSprite>();

    public HealingBallSystem()
    {
    }

    public void Initialize()
    {

    }

    public void CreateHealingBall(S_HealingBallObjGrpahic HealingBallGraphic)
    {
		if (HealingBallGraphic == null)
        {
            return;
        }

        Vector3 SpawnPos = HealingBallGraphic.Position;
        // The int overload of Random.Range excludes its max, so each axis shifts by a whole number
        // from -2 to 1.
        SpawnPos.x += UnityEngine.Random.Range(-2, 2);
        SpawnPos.z += UnityEngine.Random.Range(-2, 2);
        // The adjusted position and fixed speed are written back into the graphic data before
        // Initial reads it.
        HealingBallGraphic.Position = SpawnPos;
        HealingBallGraphic.Speed = 7.0f;
        HealingBallSprite HealingBallSprite = new HealingBallSprite();

		if (!HealingBallSprite.Initial(HealingBallGraphic))
        {
			Debug.LogWarning("建立HealingBall Sprite[" + HealingBallGraphic.BallObjID + "]失敗");
            return;
        }

		if (!m_HealingBallIDtoSprite.ContainsKey(HealingBallGraphic.BallObjID))
        {
			m_HealingBallIDtoSprite.Add(HealingBallGraphic.BallObjID, HealingBallSprite);
        }

    }

	public void DeleteBallAndHealing(int BallObjID)
    {
        // Pickup does nothing while the magic system is disabled, so the ball stays in place.
        if (!Project1App.instance.ClientMagicSys.GetEnable())
        {
            return;
        }
		JsonSlot_HealingBall.GetHealingBall(BallObjID); 
		DeleteHealingBall(BallObjID);
    }

	public void DeleteHealingBall( int BallObjID )
	{
		// Unknown IDs are ignored; the dictionary entry itself stays in place after its sprite is
		// destroyed.
		if (m_HealingBallIDtoSprite.ContainsKey(BallObjID))
		{
			m_HealingBallIDtoSprite[BallObjID].DestroyHealingBallSprite();
		}
    }

	public void GetHealingBallandDoRecovery( int BallObjID, ENUM_BallObjType emType )
	{
		int iMyRoleID = Project1App.RoleSys().GetPlayerGameObjID();
        C_GameObjData pRoleInfoEx = Project1App.instance.ClientMagicSys.GetRoleExByGameObjID(iMyRoleID);
        // Recovery is skipped when the local role has no data or is dead.
        if (pRoleInfoEx == null)
        {
            return;
        }
        if (pRoleInfoEx.IsDead())
        {
            return;
        }

        float fValue = 0;
        switch (emType)
        {
            case ENUM_BallObjType.HP:
                // Example: MaxHP 1234 gives 246.8, which the int cast truncates to 246. Types
                // other than HP and MP add nothing.
                fValue = pRoleInfoEx.GetRoleAttr_DoubleValue(ENUM_RoleAttr.MaxHP) * 0.2f;
                pRoleInfoEx.AddHP((int)fValue);

                break;
            case ENUM_BallObjType.MP:
                fValue = pRoleInfoEx.GetRoleAttr_DoubleValue(ENUM_RoleAttr.MaxMP) * 0.2f;
                pRoleInfoEx.AddMP((int)fValue);
                break;
        }
	}



    public void ClearAllHealingBallSprite()
    {
		foreach (var HealingBallSprite in m_HealingBallIDtoSprite.Values)
        {
            HealingBallSprite.DestroyHealingBallSprite();
        }

        m_HealingBallIDtoSprite.Clear();
    }



}
