using UnityEngine;

/// <summary>
/// Has no behaviour, and UpdateTime is not read here.
/// </summary>
public class M_LineEffectSetting : MonoBehaviour {
	public float UpdateTime; // 開啟再更新時間
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
