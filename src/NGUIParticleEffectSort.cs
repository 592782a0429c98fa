using UnityEngine;

/// <summary>
/// Keeps a particle effect shown through NGUI drawn just in front of widgetInFrontOfMe, by giving
/// its material the render queue right after that widget's draw call.
/// </summary>
public class NGUIParticleEffectSort : MonoBehaviour
{
	public UIWidget widgetInFrontOfMe;

	private Renderer m_Renderer;

	void Start()
	{
		m_Renderer = GetComponent<Renderer>();
	}

	void LateUpdate()
	{
		if (widgetInFrontOfMe == null || widgetInFrontOfMe.drawCall == null || m_Renderer == null)
			return;

		int RenderQueue = widgetInFrontOfMe.drawCall.renderQueue + 1;
		if (m_Renderer.material.renderQueue != RenderQueue)
			m_Renderer.material.renderQueue = RenderQueue;
	}
}
