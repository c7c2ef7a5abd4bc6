/*
 * Plays the end sequence as a timeline driven by m_animationTime. On the first Update, Init takes
 * control from the player, disables the LevelLeaveDetector and the end swarm, stops the music, and
 * fills in the phase start times (15, 25, 35 and 45 s) and the speeds. Each later phase keeps the
 * earlier actions running and adds one more. The player first rises; then the camera circles below
 * and looks up while the swarm closes in; then the exit flare fades in; finally the end titles
 * fade in through OnGUI.
 */
using UnityEngine;

public class PlayerEndSequenceMainController : GameComponent {
	public GUISkin m_skin;
	private GUIStyle m_style;
	
	public LensFlare m_exitFlare;
	public Swarm m_endSwarm;
	
	private float m_animationTime;
	/// <summary>
	/// Indexed by phase. The stepId passed to each action picks which start time its progress is
	/// measured from.
	/// </summary>
	private float[] m_speed = new float[5]; 
	private float[] m_stepOffset = new float[5];
	
	private float m_currentSpeed;
	
	private SmoothLookAt m_lookAt;
	
	private float m_endTitlesAlpha = 0.0f;
	
	private bool m_init;
	
	private void Init() {
		GPlayer.SetHasControl(false);
		
		m_animationTime = 0.0f;
		m_endSwarm.enabled = false;
		
		m_speed[0] = 5.0f;
		m_stepOffset[0] = 15.0f;
		
		m_stepOffset[1] = 25.0f;
		
		m_speed[1] = 40.0f;
		m_stepOffset[2] = 35.0f;
		
		m_speed[2] = 40.0f;
		m_stepOffset[3] = 45.0f;		
		
		LevelLeaveDetector lld = FindObjectOfType(typeof(LevelLeaveDetector)) as LevelLeaveDetector;
		lld.enabled = false;
		
		m_style = m_skin.GetStyle(UIHelpers.GetScaledStyle("OutroText"));
		
		GMusic.StopAllClips(true);
		
		m_init = true;
	}
	
	private void Update () {
		if(!m_init) {
			Init();
		}
		
		// The phases are checked from the latest down, so only one branch runs. At 30 s the third
		// branch runs, with the player rising towards m_speed[1], which is 40.
		if(m_animationTime > m_stepOffset[3]) {
			FadeInEndTitles(3);
			FadeInFlare(2);
			CameraSmoothLook(1);
			MoveSwarmToPlayer(1);
			MovePlayerUp(1);
		} else
		
		if(m_animationTime > m_stepOffset[2]) {
			FadeInFlare(2);
			CameraSmoothLook(1);
			MoveSwarmToPlayer(1);
			MovePlayerUp(1);
		} else 
		
		if(m_animationTime > m_stepOffset[1]) {
			CameraSmoothLook(1);
			MoveSwarmToPlayer(1);
			MovePlayerUp(1);
		} else 
		
		if(m_animationTime > m_stepOffset[0]) {
			MovePlayerUp(0); 
		} 
		
		// The timer advances after the phase checks, so the first frame sees 0 and nothing moves
		// until 15 s.
		m_animationTime += Time.deltaTime;
	}

	private void FadeInEndTitles(int _stepId) {
		// Reaches full alpha ten seconds after its start. At 50 s the blend is (50 - 45) * 0.1 =
		// 0.5, and Mathf.Lerp clamps it from 55 s on.
		m_endTitlesAlpha = Mathf.Lerp(0.0f, 1.0f, (m_animationTime - m_stepOffset[_stepId]) * 0.10f);
	}
	
	private void FadeInFlare(int _stepId) {
		// Brightness grows from 0 to 6 between 35 s and 45 s.
		m_exitFlare.brightness = Mathf.Lerp(0.0f, 6.0f, (m_animationTime - m_stepOffset[_stepId]) * 0.10f);
	}
	
	private void CameraSmoothLook(int _stepId) {
		// The SmoothLookAt is added to the camera once and reused on later frames.
		if(m_lookAt == null) {
			m_lookAt = GCamera.marbelousCamera.gameObject.AddComponent<SmoothLookAt>();
		}
		
		m_lookAt.target = GPlayer.PlayerTransform;
		GCamera.marbelousCamera.m_run = false;
		
		// The target is 40 units below the player, on a circle of radius 4 that turns with
		// Time.time. The blend grows by 0.01 per second from 25 s, so the camera fully reaches the
		// circle only at 125 s.
		GCamera.marbelousCamera.transform.position = Vector3.Lerp(GCamera.marbelousCamera.transform.position, GPlayer.PlayerTransform.position + 
								Vector3.down * 40.0f + new Vector3(Mathf.Sin(Time.time), 0.0f, Mathf.Cos(Time.time)) * 4, (m_animationTime - m_stepOffset[_stepId]) * 0.01f);
	}
	
	private void MoveSwarmToPlayer(int _stepId) {
		m_endSwarm.enabled = true;
		// Each frame covers a fraction of the remaining distance. The fraction grows with phase
		// time and frame time and is clamped to at most 1, so the swarm never overshoots.
		m_endSwarm.transform.position += (GPlayer.PlayerTransform.position - m_endSwarm.transform.position) * Mathf.Clamp01((m_animationTime - m_stepOffset[_stepId]) * 0.2f * Time.deltaTime);
	}
	
	private void MovePlayerUp(int _step) {
		// Eases the current speed towards the phase target each frame, so the climb speeds up
		// smoothly from 5 towards 40 instead of jumping.
		m_currentSpeed = Mathf.Lerp(m_currentSpeed, m_speed[_step], Time.deltaTime * 0.5f);
		GPlayer.PlayerTransform.rigidbody.MovePosition(GPlayer.PlayerTransform.position + Vector3.up * Time.deltaTime * m_currentSpeed);
	}
	
	private void OnGUI() {
		if(m_endTitlesAlpha > 0.0f) {
			GUI.color = new Color(1.0f, 1.0f, 1.0f, m_endTitlesAlpha);
			
			GUI.Label(new Rect(0, Screen.height / 4, Screen.width, Screen.height / 2), "The End", m_style);
		}
	}
}
