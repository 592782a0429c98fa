// Stand-in for NGUI's UISprite: keeps its atlas and sprite name; draws nothing.
public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;

	// Takes the sprite's size from the atlas when the atlas lists it.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sp == null) return;
		width = sp.width;
		height = sp.height;
	}
}
