/// <summary>
/// Base of the function parts a GameObjectSprite is built from; Init hands each part the sprite
/// it works on.
/// </summary>
public class I_GameObjectSprite_FunctionBase {
	protected GameObjectSprite m_pSprite = null;

	public virtual void Init(GameObjectSprite pSprite) {
		m_pSprite = pSprite;
	}
}
