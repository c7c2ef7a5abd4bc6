/*
 * Shows a hold-to-skip countdown. A touch resets the count to three seconds and shows the label.
 * Releasing hides the label and lets the count climb back, capped at 2. When the count reaches
 * zero, the given level loads and the component removes itself. Touch handlers are added in Start
 * and removed in OnDestroy.
 */
using UnityEngine;

public class SkipOnTouch : GameComponent {
	public GUISkin m_holdToSkipSkin;
	public string m_styleName;
	public int m_levelIdx;
	private bool m_visible;
	private float m_delta = 3;
	private Vector2 m_position = Vector2.zero;
	private Color m_guiColor = new Color(1, 1, 1, 0);
	
	void Start () {
		GInput.OnTouchStart += HandleGInputOnTouchStart;
		GInput.OnTouchEnd += HandleGInputOnTouchEnd;
		m_styleName = UIHelpers.GetScaledStyle(m_styleName);
		
		// calc positions
		m_position.x = Screen.width/3;
		m_position.y = Screen.height/3*2;
		m_position.y -= m_holdToSkipSkin.GetStyle(m_styleName).fixedHeight;
		
	}
	
	void OnDestroy() {
		GInput.OnTouchStart -= HandleGInputOnTouchStart;
		GInput.OnTouchEnd -= HandleGInputOnTouchEnd;
	}
	
	void HandleGInputOnTouchEnd (TouchInformation _ti)
	{
		m_visible = false;
	}

	void HandleGInputOnTouchStart(TouchInformation _ti) {
		m_visible = true;
		m_delta = 3f;
	}
		
	void Update () {
		if(m_visible) {
			m_delta -= Time.deltaTime;
		}
		else {
			m_delta += Time.deltaTime;
			// The clamp also caps the value at 2 on the first frame after release; for example,
			// 2.4 drops to 2.
			m_delta = Mathf.Clamp(m_delta, 0, 2);
		}
		
		if(m_delta <= 0) {
			m_visible = false;
			GLevels.LoadLevel(m_levelIdx);
			Destroy(this);
		}
	}
	
	void OnGUI () {
		if(m_visible) {
			m_guiColor = Color.white;
		}
		else {
			m_guiColor = Color.Lerp(m_guiColor, new Color(1,1,1,0), Time.deltaTime*1f);
		}
		GUI.color = m_guiColor;
		GUI.skin = m_holdToSkipSkin;
		GUILayout.BeginArea(new Rect(m_position.x, m_position.y, 512, 512));
		if(Game.instance == null)
			GUILayout.Label("Überspringen in 3", m_styleName, new GUILayoutOption[]{});
		else
			GUILayout.Label(GLoca.GetText("Intro_Skip", (int)m_delta+1), m_styleName, new GUILayoutOption[]{});
		GUILayout.EndArea();
	}
}
