/*
 * Draws touch feedback while GOptions.ShowTouchFeedBack is on. Start subscribes to GInput touch
 * and key events. Touch events keep each finger's latest position in m_touches; the Move key
 * records the virtual pad's start position and live touch; the Jump key records where and when the
 * jump tap happened. In play with the options dialog closed, OnGUI draws the pad, its knob and a
 * fading jump marker; otherwise it draws a faint marker at each tracked finger. OnDestroy removes
 * the handlers added in Start.
 */
using UnityEngine;

public class TouchIndicator : GameComponent {
	
	public Texture2D m_touchTexture;
	public Texture2D m_padTexture;
	
	private const float kTouchSize = 0.2f;
	
	/// <summary>
	/// Marks an empty finger slot or a missing jump position. A real touch at exactly (-1, -1)
	/// would be treated as empty.
	/// </summary>
	private Vector2 m_invalidVector = Vector2.one * -1.0f;
	private Vector2[] m_touches;
	private Rect m_touchRect;
	private Rect m_padRect;
	private int m_screenHeight;
	private bool m_padActive = false;
	
	/// <summary>
	/// Half the pad's width in inches. With UIHelpers.Dpi at 160, the pad is 160 px square and each
	/// touch marker is 32 px.
	/// </summary>
	private float m_padSize = 0.5f;
	private float m_padAlpha = 0.0f;
	
	private TouchInformation m_padTouch;
	private Vector2 m_padPosition;
	private Vector2 m_jumpPosition = Vector2.zero;
	private float m_jumpImpulse = 0;
	
	private void Start(){
		m_jumpPosition = m_invalidVector;
		m_touchRect = new Rect (0.0f, 0.0f, UIHelpers.Dpi * kTouchSize, UIHelpers.Dpi * kTouchSize);
		m_padRect = new Rect (0.0f, 0.0f, UIHelpers.Dpi * 2.0f * m_padSize, UIHelpers.Dpi * 2.0f * m_padSize);
		m_screenHeight = Screen.height;
		
		// Slots are indexed directly by finger id, so ids must lie in 0..254.
		m_touches = new Vector2[255];
		for (int i =0; i<m_touches.Length; i++) {
			m_touches[i] = m_invalidVector;
		}
		
		GInput.OnTouchStart += HandleGInputOnTouchStart;
		GInput.OnTouchEnd += HandleGInputOnTouchEnd;
		GInput.OnTouchUpdate += HandleGInputOnTouchUpdate;
		
		GInput.OnKeyDown += HandleGInputOnKeyDown;
		GInput.OnKeyUp += HandleGInputOnKeyUp;
	}

	void HandleGInputOnKeyDown(string _keyMappingName) {
		if(_keyMappingName == "Move"){
			m_padTouch = GInput.GetTouch(_keyMappingName);
			m_padPosition = m_padTouch.m_startPosition;
			m_padActive = true;
		}
		
		if(_keyMappingName == "Jump") {
			TouchInformation ti =  GInput.GetTouch(_keyMappingName);
			if(ti != null){
				m_jumpPosition = ti.m_endPosition;
				// This timestamp drives the jump marker's fade in OnGUI. It stays 0 until the
				// first jump, which keeps the marker hidden.
				m_jumpImpulse = Time.time;
			}
		}
	}
	
	void HandleGInputOnKeyUp (string _keyMappingName)
	{
		if(_keyMappingName == "Move"){
			m_padActive = false;
			m_padTouch = null;
		}
	}

	private void HandleGInputOnTouchUpdate (TouchInformation _ti)
	{
		m_touches[_ti.m_fingerId] = _ti.m_endPosition;
	}

	private void HandleGInputOnTouchEnd (TouchInformation _ti)
	{
		m_touches[_ti.m_fingerId] = m_invalidVector;
	}

	private void HandleGInputOnTouchStart (TouchInformation _ti)
	{
		m_touches[_ti.m_fingerId] = _ti.m_endPosition;
	}
	
	private void OnDestroy(){
		GInput.OnTouchStart -= HandleGInputOnTouchStart;
		GInput.OnTouchEnd -= HandleGInputOnTouchEnd;
		GInput.OnTouchUpdate -= HandleGInputOnTouchUpdate;
		
		GInput.OnKeyDown -= HandleGInputOnKeyDown;
		GInput.OnKeyUp -= HandleGInputOnKeyUp;
	}
	
	private void Update(){
		if(m_padActive) {
			// The pad fades in six times faster than it fades out: 0.1 to 0.5 takes about 0.07 s,
			// and the way back 0.4 s. The clamp's floor of 0.1 keeps the pad faintly visible when
			// idle.
			m_padAlpha += Time.deltaTime  *  6.0f;
		} else {
			m_padAlpha -= Time.deltaTime;
		}
		
		m_padAlpha = Mathf.Clamp(m_padAlpha, 0.1f, 0.5f);
	}
	private void OnGUI(){
		if(!GOptions.ShowTouchFeedBack) {
			return;
		}
		
		if(GState.CurrentGameState == EGameState.InGame && !GOptions.IsOptionsDialogVisible) {
			GUI.color = new Color(1.0f, 1.0f, 1.0f, m_padAlpha);
			m_padRect.x = m_padPosition.x - m_padRect.width / 2.0f;
			// Touch positions count y from the bottom, while GUI rectangles count from the top. So
			// y is flipped using the screen height cached in Start, and the rectangle is centred
			// on the point.
			m_padRect.y = m_screenHeight - m_padPosition.y - m_padRect.height / 2.0f;
			
			GUI.DrawTexture(m_padRect, m_padTexture);
			
			if(m_padTouch != null) {
				Vector2 padTouch = m_padTouch.m_endPosition;
				
				m_touchRect.x = padTouch.x - m_touchRect.width / 2.0f;
				m_touchRect.y = m_screenHeight - padTouch.y - m_touchRect.height / 2.0f;
				GUI.DrawTexture(m_touchRect, m_touchTexture);
			}
			
			if(m_jumpImpulse > 0) {			
				// Alpha drops from 1 to 0 over the half second after the jump.
				GUI.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Lerp(1.0f, 0.0f, (Time.time - m_jumpImpulse) * 2));
				m_touchRect.x = m_jumpPosition.x - m_touchRect.width / 2.0f;
				m_touchRect.y = m_screenHeight - m_jumpPosition.y - m_touchRect.height / 2.0f;
				GUI.DrawTexture(m_touchRect, m_touchTexture);
			}
		}

		// Outside play, or with options open, the pad is hidden and every tracked finger is shown
		// at alpha 0.3.
		if(GState.CurrentGameState != EGameState.InGame || GOptions.IsOptionsDialogVisible) {	
			GUI.color = Color.white;
			
			foreach(Vector2 touch in m_touches) {
				if(touch == m_invalidVector) {
					continue;
				}
					
				GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
				m_touchRect.x = touch.x - m_touchRect.width / 2.0f;
				m_touchRect.y = m_screenHeight - touch.y - m_touchRect.height / 2.0f;
				GUI.DrawTexture(m_touchRect, m_touchTexture);
				
			}
		}
	}
}
