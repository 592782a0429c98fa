/*
 * Flickers a Light by picking a random intensity, then scheduling itself again after a random
 * delay between the twinkle bounds.
 */
using UnityEngine;

public class M_LightController : MonoBehaviour {
	public float m_IntensityMax = 1;
	public float m_IntensityMin;
	public float m_TwinkleTimeMax = 1;
	public float m_TwinkleTimeMin;
	
	
	private Light m_Light;
	
	void Start () {
		m_Light = GetComponent<Light>();
		setIntensity();
	}

	void setIntensity()
	{
		// Cancels pending invokes so only one rescheduling chain runs.
		CancelInvoke();
		m_Light.intensity = Random.Range(m_IntensityMin, m_IntensityMax);
		Invoke("setIntensity", Random.Range(m_TwinkleTimeMin, m_TwinkleTimeMax));
	}
}
