/*
 * Shows the frame rate as a GUI label, averaged over windows of m_UpdateInterval seconds of real
 * time; ShowFPS turns both counting and display on or off.
 */
using UnityEngine;

/// <summary>
/// 秀畫面FPS
/// </summary>
public class M_ShowFPS : MonoBehaviour
{	
	private float m_LastInterval;
	private float m_Frames;
	private float m_Fps;
	public float m_UpdateInterval = 0.5f;
	private bool m_ShowFps = true;
	
	// Use this for initialization
	private void Start()
	{
		m_LastInterval = Time.realtimeSinceStartup;
		m_Frames = 0;
	}
	
	private void OnGUI()
	{
		if (!m_ShowFps)
		{
			return;
		}

        GUILayout.Label(string.Empty + m_Fps.ToString("f2"));
	}
	
	private void Update()
	{
		if (!m_ShowFps)
		{
			return;
		}
		
		++m_Frames;
		
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > m_LastInterval + m_UpdateInterval)
		{
			// Example: 31 frames over 0.52 s gives about 59.6; using realtimeSinceStartup keeps
			// the figure independent of time scale.
			m_Fps = m_Frames / (timeNow - m_LastInterval);
			m_Frames = 0;
			m_LastInterval = timeNow;
		}
	}
	
	public void ShowFPS(bool bValue)
	{
		m_ShowFps = bValue;
	}
}
