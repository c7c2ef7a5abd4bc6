/*
 * Gives the attached light a new uniform random intensity between m_minIntensity and
 * m_maxIntensity on every physics step.
 */
using UnityEngine;

public class FlickerLight : MonoBehaviour {
	public float m_minIntensity = 0.0f;
	public float m_maxIntensity = 0.0f;
	
	private void Start () {
	}
	
	private void FixedUpdate () {
		light.intensity =  Random.value * (m_maxIntensity - m_minIntensity) + m_minIntensity;
	}
}
