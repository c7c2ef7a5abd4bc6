/*
 * Copies this level's fog, ambient light, skybox and camera background into Unity's global render
 * settings at start. It also passes the rim color to the shared material provider.
 */
using UnityEngine;
[ExecuteInEditMode]
public class LevelRenderSettings : MonoBehaviour {
	public Material m_skyBox;
	public Color m_backgroundColor = Color.white;
	
	
	public Color m_fogColor = Color.white;
	public bool m_fogOn = true;
	public FogMode m_fogMode = FogMode.Exponential;
	public float m_fogDensity = 0.005f;
	public float m_linearStart = 50;
	public float m_linearEnd = 60;
	
	public Color m_ambientLight = new Color(0.43f, 0.43f, 0.43f, 1.0f);
	public Color m_rimColor = new Color(0.89f, 0.89f, 0.89f, 1.0f);
	
	void Start () {
		UpdateSettings();
		MaterialProvider.instance.SetRimColor(m_rimColor);
	}
	
	void UpdateSettings()
	{
		RenderSettings.ambientLight = m_ambientLight;
		
		// Both linear distances and the density are set whatever the mode. Unity reads start and
		// end only for linear fog, and density only for the exponential modes.
		RenderSettings.fogEndDistance = m_linearEnd;
		RenderSettings.fogStartDistance = m_linearStart;
		RenderSettings.fogMode = m_fogMode;
		RenderSettings.fogDensity = m_fogDensity;
		RenderSettings.fogColor = m_fogColor;
		RenderSettings.fog = m_fogOn;
		
		RenderSettings.skybox = m_skyBox;
		Camera.main.backgroundColor = m_backgroundColor;
	}
}
