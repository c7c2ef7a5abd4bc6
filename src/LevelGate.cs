/*
 * Turns this object into a level exit. A trigger sphere detects the player, who is then frozen and
 * pulled toward a point one unit above the gate and three units against its forward direction. A
 * full-screen end message appears after two seconds. Once that message has fully faded, control
 * returns and the game logic is told the player reached this gate. Start must run before any
 * trigger, because it builds the collider and the message that Update and the fade callbacks use.
 */
using UnityEngine;

public class LevelGate : GameComponent {
	public int m_targetLevel;
	public bool m_alwaysToNextLevel = true;
	public const float m_detectDistance = 2f;
	
	private bool m_animatePlayerInGate;
	private float m_animatePlayerStartTime;
	private Vector3 m_startPosition;
	private bool m_didShowEndMessage;
	private UIFullScreenMessage m_endMessage;

	void Start ()
	{
		// The trigger radius uses the same constant the gizmo draws, so the editor sphere shows
		// the real detection range.
		SphereCollider sc = gameObject.AddComponent<SphereCollider>();
		sc.radius = m_detectDistance;
		sc.isTrigger = true;	
		
		m_endMessage = Helpers.CreateComponentIfNotExists<UIFullScreenMessage>(this);
		m_endMessage.m_stretch = false;
		m_endMessage.m_platform = Helpers.platform;
		m_endMessage.m_skin = Helpers.GetResource<GUISkin>("ui/LevelEnd");
		m_endMessage.m_texture = Helpers.GetResource<Texture2D>("ui/LevelEndImage");
		m_endMessage.m_texts = new System.Collections.Generic.List<UIScreenText>();
		
		
		UIScreenText text = new UIScreenText();
		text.m_platformDep = false;
		text.m_position = new Vector2(0.5f, 0.25f);
		text.m_text = "GameWon";
		text.m_styleName = "Title";
		m_endMessage.m_texts.Add(text);
		
		text = new UIScreenText();
		text.m_platformDep = false;
		text.m_position = new Vector2(0.12f,0.43f);
		text.m_text = "GameNextDesc";
		text.m_styleName = "Desc";
		m_endMessage.m_texts.Add(text);
		
		
		// The message starts disabled, and Update enables it two seconds into the animation. Its
		// fade-out start moves the camera, and its full invisibility ends the animation through
		// StopPlayerAnimation.
		m_endMessage.enabled = false;
		m_endMessage.m_fadeOutTime = 0.5f;
		m_endMessage.OnFullyInvisible += OnEndMessageFullyInvisible;
		m_endMessage.OnStartFadeOut += OnStartFadeOut;
	}
	
	void OnTriggerEnter(Collider _other)
	{
		if (_other.gameObject.tag == "Player")
		{
			if (m_alwaysToNextLevel)
			{
				// This overwrites any target set in the editor; for example, from level index 3
				// the target becomes 4.
				m_targetLevel = GLevels.CurrentLevelIdx + 1;
			}
			
			StartPlayerAnimation();
		}
	}
	
	void StartPlayerAnimation()
	{
		m_animatePlayerInGate = true;
		m_startPosition = GPlayer.PlayerController.transform.position;
		m_animatePlayerStartTime = Time.time;
		GPlayer.SetHasControl(false);
		GPlayer.PlayerController.rigidbody.useGravity = false;	
		GPlayer.PlayerController.ToggleBeamFX(true);
	}
	
	void OnEndMessageFullyInvisible()
	{
		StopPlayerAnimation();	
	}
	
	void OnStartFadeOut()
	{
		GCamera.SetDesiredCameraDistance(19, Vector2.up*-1);
		GCamera.marbelousCamera.camera.nearClipPlane = 1;
	}
	
	void StopPlayerAnimation()
	{
		m_animatePlayerInGate = false;
		GPlayer.SetHasControl(true);
		GPlayer.PlayerController.rigidbody.useGravity = true;	
		GPlayer.PlayerController.ToggleBeamFX(false);
		GLogic.OnPlayerInGate(this);
	}
	
	void Update()
	{
		if (m_animatePlayerInGate)
		{
			GPlayer.PlayerController.rigidbody.angularVelocity = Vector3.Lerp(GPlayer.PlayerController.rigidbody.angularVelocity, Vector3.zero, 6f * Time.deltaTime);	
			GPlayer.PlayerController.rigidbody.velocity = Vector3.Lerp(GPlayer.PlayerController.rigidbody.velocity, Vector3.zero, 6f * Time.deltaTime);	
			
			
			// Each frame the player covers 3*deltaTime of the remaining gap to this point. At 60
			// fps that is 5% per frame, so the player eases in rather than snapping.
			Vector3 newPos = transform.position + Vector3.up - transform.forward * 3f;
			GPlayer.PlayerController.rigidbody.MovePosition(GPlayer.PlayerController.transform.position + (newPos - GPlayer.PlayerController.transform.position) * Time.deltaTime * 3f);
			if (Time.time > m_animatePlayerStartTime + 2f)
			{
				// The flag keeps the message from being enabled again on every frame after the two
				// seconds pass.
				if (!m_didShowEndMessage)
				{
					m_didShowEndMessage = true;
					m_endMessage.enabled = true;
				}
			}
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position, m_detectDistance);
	}
}
