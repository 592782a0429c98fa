using UnityEngine;
using GameFramework;

[AddComponentMenu("Project3/NGUI/NGUISetLabelString")]
public class NGUISetLabelString : MonoBehaviour 
{
	public int StrID;
	
	// Use this for initialization
	void Start () 
	{
		UILabel pLabel = this.gameObject.GetComponent<UILabel>();
		
		if(null == pLabel)
			return;
		
		// An ID of zero or below keeps the label's existing text.
		if(StrID > 0)
		{
			pLabel.text = GameDataDB.StrID(StrID);	
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
