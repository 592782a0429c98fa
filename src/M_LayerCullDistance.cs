using UnityEngine;

public class M_LayerCullDistance : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// 0 means the layer uses the camera's far clip plane.
		float[] clist = new float[32];  	
		// Objects on layer 1 are culled beyond 50 units.
		clist[1] = 50;
		//設定剝除距離
		camera.layerCullDistances = clist;
	}
		
}
