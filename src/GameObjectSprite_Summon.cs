/*
 * Records each summoned role under its GameObjID. Adding an existing GameObjID replaces its
 * template, so a role is counted once. GetSummonRoleCount scans every entry for a matching
 * template, and Init empties the record when the sprite is set up.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps the roles this sprite has summoned: GameObjID to role template.
/// </summary>
public class GameObjectSprite_Summon : I_GameObjectSprite_FunctionBase {
	private Dictionary<int, int> m_SummonRoles = new Dictionary<int, int>();

	public GameObjectSprite_Summon() {
	}

	public override void Init(GameObjectSprite pSprite) {
		base.Init(pSprite);
		m_SummonRoles.Clear();
	}

	public void AddSummonRole(int iRoleTemplateID, int iGameObjID) {
		m_SummonRoles[iGameObjID] = iRoleTemplateID;
	}

	public void DelSummonRole(int iGameObjID) {
		m_SummonRoles.Remove(iGameObjID);
	}

	//取得召喚物件數
	public int GetSummonRoleCount(int iRoleTemplateID) {
		int Count = 0;
		foreach (int TemplateID in m_SummonRoles.Values) {
			if (TemplateID == iRoleTemplateID)
				++Count;
		}
		return Count;
	}
}
