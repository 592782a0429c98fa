/*
 * Shows queued text messages one at a time by scrolling a label right to left across a panel. Init
 * must run first; Update, called repeatedly, starts the next message only after the previous
 * tween's callback clears m_OnRun.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
using DG.Tweening;

public class cUINotifyBar
{
	const string MSG_LAB = "MessageLab";
	GameObject m_RootGameObj = null;
	UIPanel m_RootUIPanel = null;
	NGUILabel m_MsgLab = null;

	Queue<string> m_MsgDatas = new Queue<string>(); 

	public cUINotifyBar()
	{
	}

	public void Init( GameObject RootGameObj )
	{
		m_RootGameObj = RootGameObj;
		m_RootUIPanel = m_RootGameObj.GetComponent<UIPanel>();

		m_MsgLab = m_RootGameObj.GetChild<NGUILabel>( MSG_LAB );
	}

	public void AddMessage( string Msg )
	{
		m_MsgDatas.Enqueue( Msg );
	}

	bool m_OnRun = false;
	public void Update()
	{
		if( m_OnRun )
			return;

		if( m_MsgDatas.Count == 0 )
			return;

		string Msg = m_MsgDatas.Dequeue();
		m_MsgLab.Text = Msg;

		Vector3 OldPos = m_MsgLab.GetGameObject().transform.localPosition;
		Vector2 LabSize = m_MsgLab.GetUILabel().localSize;
		float Width = LabSize.x;
		float ViewSizeX = m_RootUIPanel.GetViewSize().x;

		// Half the label width past the panel's half-width puts the text just off the right edge.
		// For example, a width of 200 and a view of 800 give a StarX of 500.
		float StarX = (Width + ViewSizeX) * 0.5f;
		m_MsgLab.GetGameObject().transform.localPosition = new Vector3( StarX, OldPos.y, OldPos.z );
		// The label travels 2·StarX in StarX/30 seconds, so every message moves at 60 units per
		// second, whatever its length.
		m_MsgLab.GetGameObject().transform.DOLocalMoveX( -StarX, StarX / 30f ).OnComplete( CB_DoEffectFinish );
		m_OnRun = true;
	}

	public void CB_DoEffectFinish()
	{
		m_OnRun = false;
	}
}
