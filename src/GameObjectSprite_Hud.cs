/*
 * Builds and owns the on-screen info attached to a sprite. When a HUD root exists, Init sets up
 * text and 2D magic effect HUDs for the sprite. Mob and PVP target types also get an arrow and a
 * combo counter, plus a debug panel for GM users. The show methods forward to whichever parts
 * exist, and DestoryHud tears them down and drops their references.
 */
using UnityEngine;

public class GameObjectSprite_Hud : I_GameObjectSprite_FunctionBase {
	//-------------------------------------------------------
	//成員
	//-------------------------------------------------------
	protected GameObjectSprite_Hud_MobArrow m_MobArrow;
	protected GameObjectSprite_Hud_ComboRate m_ComboRate;
	protected UI_MagicDebugMobInfo m_MobDebugInfo;
	protected GameObjectSprite_Hud_Text m_Text = new GameObjectSprite_Hud_Text();
	protected GameObjectSprite_Hud_MagicEffect m_MagicEffect2D = new GameObjectSprite_Hud_MagicEffect();

	//-------------------------------------------------------
	//函式
	//-------------------------------------------------------

	//建構式
	public GameObjectSprite_Hud() {
	}

	public override void Init(GameObjectSprite pSprite) {
		base.Init(pSprite);
		CreateHud();
	}

	//建立HUD，角色旁邊的任何資訊
	protected void CreateHud() {
		//因為HUD可以動態的隨時變化掛上移走都可，所以直接建立於一起
		if (HUDRoot.go == null) return;								//檢查
		
		//Text是每個角色都要有的內容
		m_Text.Init(m_pSprite);
		m_MagicEffect2D.Init(m_pSprite);
		
		//建立不同種類的HUD
		switch (m_pSprite.GetPlayerGraph().emGameObjType) {
		// Only these three object types get the mob extras. All others keep m_MobArrow,
		// m_ComboRate and m_MobDebugInfo null, and the null checks in the show and destroy methods
		// rely on this.
		case ENUM_ObjectType.Mob:
		case ENUM_ObjectType.PVPTargetHero:
		case ENUM_ObjectType.PVPTargetPet:
			//怪物的相關內容
			m_MobArrow = new GameObjectSprite_Hud_MobArrow();
			m_MobArrow.Init(m_pSprite);
			
			m_ComboRate = new GameObjectSprite_Hud_ComboRate();
			m_ComboRate.Init(m_pSprite);

			//GM工具的文字顯示
			if (UI_GMTool.Instance.IsGM())
			{
				m_MobDebugInfo = new UI_MagicDebugMobInfo();
				m_MobDebugInfo.Init(m_pSprite);
			}
			break;
		default:
			break;
		}
		
		
	}

	public void ResetCamera() {
		m_Text.ResetCamera();
		m_MagicEffect2D.ResetCamera();
	}

	public void DestoryHud() {
		//移除文字特效
		m_Text.Destory();
		
		//怪物的箭號
		if (m_MobArrow != null) {
			m_MobArrow.Destory();
		}
		m_MobArrow = null;

		//移除2D魔法特效
		if (m_MagicEffect2D != null) {
			m_MagicEffect2D.Destory();
		}
		// After DestoryHud, PlayMagicEffect2D, ShowComboRate and RefreshMagicDebugHud do nothing,
		// because their references are null.
		m_MagicEffect2D = null;

		//移除Debug資訊
		if (m_MobDebugInfo != null) {
			m_MobDebugInfo.Destory();
		}
		m_MobDebugInfo = null;

		if (m_ComboRate != null) {
			m_ComboRate.Destory();
		}
		m_ComboRate = null;
	}

	//顯示文字
	public void ShowTextHud(object obj, Color c, float stayDuration) {
		if (m_Text != null) {
			m_Text.ShowHud(obj, c, stayDuration);
		}
	}

	public void PlayMagicEffect2D(ENUM_MagicEffect2D emType) {
		if (m_MagicEffect2D != null) {
			m_MagicEffect2D.PlayeEffect(emType);
		}
	}

	//顯示連擊數
	public void ShowComboRate(int ComboRate) {
		if (m_ComboRate != null) {
			m_ComboRate.ShowComboRate(ComboRate);
		}
	}

	//更新 GMtool MagicDebug 資訊
	public void RefreshMagicDebugHud() {
		if (m_MobDebugInfo == null)
			return;

		// The debug panel is made visible before each refresh, so a refresh also reveals it.
		m_MobDebugInfo.Show();
		m_MobDebugInfo.Refresh();
	}
}
