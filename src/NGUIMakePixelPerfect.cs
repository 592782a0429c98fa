using UnityEngine;

[AddComponentMenu("Project3/NGUI/NGUIMakePixelPerfect")]

/*
Description:
對Sprite元件做MakePixel，確保Sprite在顯示時，其長寬不會縮放
*/
public class NGUIMakePixelPerfect : MonoBehaviour
{
	
	// Use this for initialization
	private void Start () 
	{
		// This assumes a UISprite is on the same object and throws if there is none.
		UISprite pSymbolSp = this.GetComponent<UISprite>();
		pSymbolSp.MakePixelPerfect();//將符號調整為原大
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}
	

}
