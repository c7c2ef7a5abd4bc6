/*
 * Draws an options button in the top-left corner and, while GOptions.IsOptionsDialogVisible is
 * set, a dialog with rows for music, sound, quality, touch feedback and language. Each row sends
 * its clicks to HandleGInputOnTapEvent, which flips or advances the matching GOptions setting.
 * ToggleOptionsDialog is subscribed to GOptions.OnOptionDialogToggled in Start. When the dialog
 * opens, it loads the label keys and remembers the language; on every toggle it pauses or resumes
 * the game and switches the options camera to match. A language change made while the dialog is
 * open adds a button that restarts the game.
 */
using UnityEngine;

public class OptionsDialog : GameComponent {
	/// <summary>
	/// Start replaces this with the name returned by UIHelpers.GetScaledStyle. Every label and
	/// button in the dialog uses that style.
	/// </summary>
	public string m_textStyle = "OptionsText";
	public string m_OptionsBtnStyle = "OptionsButton";
	
	public GUISkin m_skin;
	public Texture2D m_btnTexture;
	public Camera m_optionsCamera;
	
	private LString m_headerLbl;
	private LString m_musicLbl;
	private LString m_soundLbl;
	private LString m_qualityLbl;
	private LString m_langLbl;
	private LString m_onLbl;
	private LString m_offLbl;
	private LString m_langChangedLbl;
	private LString m_touchLbl;
	
	/// <summary>
	/// Holds the language captured when the dialog opens. OnGUI compares it on each call to decide
	/// whether to show the restart notice.
	/// </summary>
	private ELanguages m_startupLanguage;
	
	private void Start () {
		m_textStyle = UIHelpers.GetScaledStyle(m_textStyle);
		GOptions.OnOptionDialogToggled += ToggleOptionsDialog;
		// Kept across scene loads, so the dialog and its event subscription outlive level changes.
		DontDestroyOnLoad (this);
	}
	
	/// <summary>
	/// Each known option string is checked on its own. Sound, music and touch are toggles; lang and
	/// quality move to the next value from GOptions; restart calls GLogic.Restart. An unknown
	/// string does nothing.
	/// </summary>
	void HandleGInputOnTapEvent (string _option)
	{
		if(_option == "sound") {
			GOptions.IsSoundOn = !GOptions.IsSoundOn;
		}
		
		if(_option == "music") {
			GOptions.IsMusicOn = !GOptions.IsMusicOn;
		}
		
		if(_option == "lang") {
			GOptions.Language = GOptions.NextLanguage;
		}
		
		if(_option == "restart") {
			GLogic.Restart();
		}
		if(_option == "quality") {
			GOptions.SetQuality(GOptions.NextQuality);
		}
		
		if(_option == "touch") {
			GOptions.ShowTouchFeedBack = !GOptions.ShowTouchFeedBack;
		}
	}
	
	/// <summary>
	/// Half-transparent white, used to dim whichever half of an On/Off pair does not match the
	/// current setting.
	/// </summary>
	private Color InactiveColor {
		get { return new Color(1.0f,1.0f,1.0f, 0.5f); }
	}
	
	/// <summary>
	/// The quality button sets this during OnGUI and the next Update consumes it. SetQuality
	/// therefore runs once per click, outside GUI event handling.
	/// </summary>
	private bool changeQuality = false;
	
	void Update() {
		if(changeQuality) {
			changeQuality = false;
			HandleGInputOnTapEvent("quality");				
		}
	}
	
	private void ToggleOptionsDialog() {
		// Labels and the starting language are set only when the dialog becomes visible.
		// DrawLanguageChangedInfo's condition depends on that captured language.
		if(GOptions.IsOptionsDialogVisible) {
			m_startupLanguage = GLoca.currentLanguage;
			m_headerLbl = "OPT_Options";
			m_musicLbl = "OPT_Music";
			m_soundLbl = "OPT_Sound";
			m_qualityLbl = "OPT_Quality";
			
			m_langLbl = "OPT_Language";
			m_onLbl = "OPT_On";
			m_offLbl = "OPT_Off";
			m_touchLbl = "OPT_TouchFeedback";
		}
		
		// Runs on both open and close, so the pause state and the options camera follow the
		// visibility flag.
		GLogic.PauseGame(GOptions.IsOptionsDialogVisible);
		
		m_optionsCamera.enabled = GOptions.IsOptionsDialogVisible;
	}
	
	private void OnGUI () {
		GUI.skin = m_skin;
		// The button takes its size from the texture. On large screens UIHelpers.ScaleRect
		// enlarges it by a factor of 1.5.
		var btnRect = new Rect(0, 0, m_btnTexture.width, m_btnTexture.height);
		
		if(UIHelpers.largeScreen) {
			btnRect = UIHelpers.ScaleRect(btnRect, 1.5f);
		}
			
		GUI.DrawTexture(btnRect, m_btnTexture, ScaleMode.ScaleAndCrop);
		
		
		// An empty-text button laid over the drawn texture makes the whole texture clickable.
		if(GUI.Button(btnRect, string.Empty, m_OptionsBtnStyle)) {
			GOptions.IsOptionsDialogVisible = !GOptions.IsOptionsDialogVisible;
		}
		
		if(GOptions.IsOptionsDialogVisible) {
			GUI.skin = m_skin;			
			// On a 1024x768 screen, the header is 512 by 96 at x 256, centred. The layout area
			// starts at x 128, y 55 and is 768 wide by 713 tall.
			Rect header = new Rect(Screen.width / 4, 0, Screen.width / 2, Screen.height / 8);
			GUI.Label(header, m_headerLbl, m_textStyle);
			GUILayout.BeginArea(new Rect(Screen.width / 8, 55, Screen.width / 4 * 3, Screen.height - 55));
			GUILayout.BeginVertical();
			DrawMusicOptions();
			GUILayout.Space(20);
			DrawSoundOptions();
			GUILayout.Space(20);
			
			DrawQualityOptions();
			GUILayout.Space(20);
			
			DrawTouchFeedbackOptions();
			GUILayout.Space(20);
			DrawLanguageOptions();
			// The restart notice shows once the language differs from the one captured when the
			// dialog opened.
			if(m_startupLanguage != GLoca.currentLanguage) {
				GUI.color = Color.white;
				DrawLanguageChangedInfo();
			}
			
			GUI.color = Color.white;
			
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}

	private void DrawTouchFeedbackOptions() {
		GUILayout.BeginHorizontal();
		GUILayout.Label(m_touchLbl, m_textStyle);
		GUILayout.FlexibleSpace();
		// The On button is dimmed while the feature is off and the Off button while it is on. Both
		// buttons send the same toggle, and the music and sound rows follow the same scheme.
		GUI.color = !GOptions.ShowTouchFeedBack ? InactiveColor : Color.white;
		if(GUILayout.Button(m_onLbl, m_textStyle)) {
			HandleGInputOnTapEvent("touch");	
		}
		
		GUI.color = GOptions.ShowTouchFeedBack ? InactiveColor : Color.white;
		if(GUILayout.Button(m_offLbl, m_textStyle)) {
			HandleGInputOnTapEvent("touch");	
		}
		
		GUILayout.EndHorizontal();
		GUI.color = Color.white;
	}
	
	private void DrawQualityOptions () {
		GUILayout.BeginHorizontal();
		GUILayout.Label(m_qualityLbl, m_textStyle);
		GUILayout.FlexibleSpace();
		// The caption key is built from the current quality; if GetQuality returns 2, the key is
		// OPT_Quality_2.
		if(GUILayout.Button((LString)("OPT_Quality_" + GOptions.GetQuality()), m_textStyle)) {
			changeQuality = true;
		}
		GUILayout.EndHorizontal();
	}

	private void DrawLanguageChangedInfo () {
		// The button's width is capped at half the screen, and clicking it restarts the game.
		if(GUILayout.Button((LString)"OPT_Language_Changed_Info", m_textStyle, GUILayout.MaxWidth(Screen.width / 2))) {
			HandleGInputOnTapEvent("restart");	
		}	
	}

	private void DrawLanguageOptions () {
		GUILayout.BeginHorizontal();
		GUILayout.Label(m_langLbl, m_textStyle);
		GUILayout.FlexibleSpace();
		// The button shows the current language cast to LString. Each click moves to
		// GOptions.NextLanguage.
		if(GUILayout.Button((LString)GOptions.Language, m_textStyle)) {
			HandleGInputOnTapEvent("lang");
		}
		GUILayout.EndHorizontal();
		GUI.color = Color.white;
	}

	private void DrawMusicOptions() {
		GUILayout.BeginHorizontal();
		GUILayout.Label(m_musicLbl, m_textStyle);
		GUILayout.FlexibleSpace();
		GUI.color = !GOptions.IsMusicOn ? InactiveColor : Color.white;
		if(GUILayout.Button(m_onLbl, m_textStyle)) {
			HandleGInputOnTapEvent("music");	
		}
		
		GUI.color = GOptions.IsMusicOn ? InactiveColor : Color.white;
		if(GUILayout.Button(m_offLbl, m_textStyle)) {
			HandleGInputOnTapEvent("music");	
		}
		
		GUILayout.EndHorizontal();
		GUI.color = Color.white;
	}

	private void DrawSoundOptions() {
		GUILayout.BeginHorizontal();
		GUILayout.Label(m_soundLbl, m_textStyle);
		GUILayout.FlexibleSpace();
		GUI.color = !GOptions.IsSoundOn ? InactiveColor : Color.white;
		if(GUILayout.Button(m_onLbl, m_textStyle)) {
			HandleGInputOnTapEvent("sound");
		}
		
		GUI.color = GOptions.IsSoundOn ? InactiveColor : Color.white;
		if(GUILayout.Button(m_offLbl, m_textStyle)) {
			HandleGInputOnTapEvent("sound");
		}
		
		GUILayout.EndHorizontal();
		GUI.color = Color.white;
	}
}
