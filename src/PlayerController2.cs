/*
 * Drives a rolling ball player through physics. Jump and Move arrive as GInput key events,
 * subscribed in Start and removed in OnDestroy. Each FixedUpdate reads horizontal input, then
 * applies braking, turn damping, sideways force, a decaying jump boost and moving-platform carry,
 * and finally refreshes grounding with short raycasts. m_diameter feeds the mesh scale, the
 * grounding reach and the jump strength.
 */
using UnityEngine;

public class PlayerController2 : GameComponent
{
    public static int PlayerColor { get; private set; }

    public enum State
    {
        Idle,
        Move,
        Jump,

    }

    public bool m_enabled = true;

    public AudioSource m_hitAudio;
    public float m_maxHitAudioVolume = 1.0f;

    public string jumpKeyMapping = "Jump";
    private Vector3[] m_groundedTestVectors;

    public float force = 1;
    public float m_diameter = 1;
    public float m_diameterGroundedTolerance = .01f;
    public float m_jumpAcceleration = 20f;
    public bool m_grounded = false;
    private float m_lastGroundedTime = 0;
    private float m_ungroundedHorFrag = .45f; //Fraction of applied horizontal force if not grounded

    /// <summary>
    /// The jump boost runs only while this is positive; -100 means no jump is in progress.
    /// </summary>
    public float m_jumpStartTime = -100;
    private float m_lastJumpTime = 0;
    public int m_maxJumpBoost = 15;
    private int m_jumpCnt = 0;
    public MeshRenderer meshRenderer;

    private bool m_brakeOn = false;
    

    /// <summary>
    /// The ball counts as grounded for 0.1 s after the last ray hit, so a jump pressed just after
    /// rolling off an edge still starts.
    /// </summary>
    public bool IsGrounded { get { return m_grounded || m_lastGroundedTime + .1f > Time.time; } }

    private Rigidbody m_movingPlatform;
    private Vector3 m_lastMovingPlatformPosition;

    private TouchInformation m_moveTouch;
    private TouchInformation m_jumpTouch;
    
    public ParticleController m_beamFX;


    void Start()
    {

        // The rays point straight down and 20 degrees to either side: sin 160 = 0.34 and cos 160 =
        // -0.94 give (0.34, -0.94, 0), and 200 degrees gives (-0.34, -0.94, 0).
        m_groundedTestVectors = new Vector3[3];
        m_groundedTestVectors[0] = Vector3.down;

        m_groundedTestVectors[1] = new Vector3(Mathf.Sin(160.0f * Mathf.Deg2Rad), Mathf.Cos(160.0f * Mathf.Deg2Rad), 0);
        m_groundedTestVectors[2] = new Vector3(Mathf.Sin(200.0f * Mathf.Deg2Rad), Mathf.Cos(200.0f * Mathf.Deg2Rad), 0);

        GInput.OnKeyDown += HandleGInputOnKeyDown;
        GInput.OnKeyUp += HandleGInputOnKeyUp;  
    }

    void OnDrawGizmos()
    {
        if (m_grounded)
            Gizmos.color = Color.white;
        else
            Gizmos.color = Color.magenta;

        if (m_groundedTestVectors != null)
            foreach (Vector3 v in m_groundedTestVectors)
            {
                Gizmos.DrawLine(transform.position, transform.position + v);
            }
    }

    private void HandleGInputOnKeyUp(string _keyMappingName)
    {      
        // Releasing Jump ends the boost early, so holding the key longer gives a higher jump.
        if (_keyMappingName == "Jump") { m_jumpCnt = 0; m_jumpStartTime = -100; }
        if (_keyMappingName == "Move")
            m_moveTouch = null;
    }
    private void HandleGInputOnKeyDown(string _keyMappingName)
    {     
        if (_keyMappingName == "Jump")
        {
            // Presses within 0.15 s of the last jump start are ignored even while grounding still
            // holds.
            if (IsGrounded && Time.time - m_lastJumpTime > .15f)
            {
                m_jumpCnt = m_maxJumpBoost;
                m_jumpStartTime = Time.time;
                m_lastJumpTime = Time.time;
            }
        }
        if (_keyMappingName == "Move")
            m_moveTouch = GInput.GetTouch(_keyMappingName);
    }

    void OnDestroy()
    {
        GInput.OnKeyDown -= HandleGInputOnKeyDown;
        GInput.OnKeyUp -= HandleGInputOnKeyUp;  
    }
    void FixedUpdate()
    {
        if (m_brakeOn)
        {
            // A force of -mass * velocity gives an acceleration of -velocity, so speed decays;
            // below 0.1 the ball is stopped outright.
            if (rigidbody.velocity.magnitude > .1f)
                rigidbody.AddForce(-rigidbody.mass * rigidbody.velocity);
            else
                rigidbody.velocity = Vector3.zero;
        }

        // Braking runs before this check, so it still works while input is disabled.
        if (!m_enabled)
            return;

        float horMove = 0;
        Vector3 move = Vector3.zero;

        //Desktop
        if (handleDesktopInput)
            horMove = Input.GetAxisRaw("Horizontal");



        //Mobile
        if (m_moveTouch != null)
            horMove = m_moveTouch.GetHorizontalAxis();

        // The order matters here. The direction change must be stamped before turn detection reads
        // it, and roll-on detection must see last step's input before m_lastInputDirection is
        // overwritten.
        UpdateLastInputDirectionChange(horMove);
        m_turnDetected = UpdateTurnDetected(horMove);
        if (m_turnDetected && IsGrounded)
        {
            Vector3 v = rigidbody.velocity;
            // Halves x velocity each fixed step while the turn holds: 4 becomes 2, then 1.
            v.x = Mathf.Lerp(v.x, 0, .5f);
            rigidbody.velocity = v;
        }

        
        m_rollOnDetected = UpdateRollOnDetected(horMove);
        m_lastInputDirection = horMove;

        // Input is negated, so a positive axis pushes toward -x; in the air only 45% of it is
        // applied.
        move.x = -horMove;
        if (!IsGrounded)
            move.x = move.x * m_ungroundedHorFrag;
        
        float jumpFrag;

        if (m_jumpStartTime > 0)
        {
            if (m_jumpCnt > 0)
            {
                m_jumpCnt--;
                // The counter drops first, so with 15 the fractions run from 14/15 down to 0. The
                // size factor works out to 1 + (d-1)/10, so diameter 2 adds 10%. With acceleration
                // 20 and diameter 1, the first step adds about 18.7 upward.
                jumpFrag = (float)m_jumpCnt / m_maxJumpBoost;
                rigidbody.velocity = rigidbody.velocity + Vector3.up * m_jumpAcceleration * jumpFrag * (1 + (m_diameter - 1f) / 5f*.5f);
            }

        }
        

        //move platform if needed
        if(m_movingPlatform != null)
        {
            Vector3 p = m_movingPlatform.position;
            Vector3 pOffset = p - m_lastMovingPlatformPosition;

            // The ball follows the platform's full x move but only its downward y move; upward
            // displacement is dropped.
            rigidbody.MovePosition(rigidbody.position + new Vector3(pOffset.x, pOffset.y > 0 ? 0 : pOffset.y, 0));          
            m_lastMovingPlatformPosition = p;
        }
            
        // The extra -0.1 adds a constant downward push of 0.1 * force each step, on top of
        // gravity.
        rigidbody.AddForce((move + new Vector3(0,-.1f,0)) * force);

        
        // Grounding is refreshed last, so the next step and the key handlers use this step's
        // result.
        UpdateGroundedState();
    }

    private void UpdateGroundedState()
    {
        m_grounded = false;

        foreach (Vector3 v in m_groundedTestVectors)
        {
            m_grounded = TestGroundedState(v);

            if (m_grounded)
                break;
        }
    }

    bool TestGroundedState(Vector3 _direction)
    {
        //------------ Cast a ray away from the "bumper" of the ball. If it does not hit something immediately we are in the air.
        Ray _ray = new Ray(transform.position, _direction);
        RaycastHit _hit;
        if (Physics.Raycast(_ray, out _hit))
        {
            // Distance is measured from the ball's center, so with diameter 1 and tolerance 0.01 a
            // hit within 1.01 counts.
            if (_hit.distance <= (m_diameter + m_diameterGroundedTolerance) )
            {
                // A Spring under the ray counts as not grounded and does not refresh the grace
                // time.
                if(_hit.collider.gameObject.tag == "Spring")
                    return false;
                m_lastGroundedTime = Time.time;
                return true;
            }

        }
        return false;
    }

    void OnTriggerEnter(Collider _c)
    {
        //Check for collected object
        if (_c.gameObject.tag == "Collectable")
        {
            Collectable c = _c.gameObject.GetComponent<Collectable>();
            c.Collect();
        }
    }

    void OnCollisionEnter(Collision _c)
    {
        if (GOptions.IsSoundOn)
        {
            float f;

            // Loudness is the larger of |vx + impulse x| and |vy + impulse y|. Above 0.5 the sound
            // plays at Clamp01(f/15) of the max volume, so f 7.5 gives half volume.
            f = Mathf.Abs(rigidbody.velocity.x + _c.impactForceSum.x);
            f = Mathf.Max(f, Mathf.Abs(rigidbody.velocity.y + _c.impactForceSum.y));


            if ((f > .5f) && m_hitAudio)
            {
                f = Mathf.Clamp01(f / 15f);
                m_hitAudio.volume = f * m_maxHitAudioVolume;
                m_hitAudio.Play();

            }
        }
        GLogic.OnPlayerCollision(_c);

        //Contact with moving platform?

        if (_c.gameObject.tag == "Moving")
            if (_c.contacts[0].normal.y > .5f)
            {
                // Only a first contact whose normal points mostly up (y > 0.5, within 60 degrees
                // of up) counts as standing on the platform. Storing its position makes the first
                // carry offset zero.
                m_movingPlatform = _c.rigidbody;
                m_lastMovingPlatformPosition = m_movingPlatform.position;
            }
    }

    void OnCollisionStay(Collision _c)
    {
        if (_c.gameObject.tag == "Moving")
            GLogic.OnPlayerCollision(_c);
    }

    void OnCollisionExit(Collision _c)
    {
        if (_c.gameObject.tag == "Moving")
        {
            m_movingPlatform = null;
        }

    }


    public void Brake(bool _value)
    {
        m_brakeOn = _value;
    }

    float m_lastInputDirection;
    float m_lastInputDirectionChangeTime;
    private void UpdateLastInputDirectionChange(float _horizontalDistance)
    {
        bool inputDirChanged = false;
        // Input is negated to match move.x, then compared with x velocity. Velocity 3 with input 1
        // gives a push of -1, which opposes it, so the time is stamped; this repeats every step
        // while they oppose.
        _horizontalDistance = -_horizontalDistance;

        Vector3 v = rigidbody.velocity;
        if (v.x < 0 && _horizontalDistance > 0)
            inputDirChanged = true;
        else if (rigidbody.velocity.x > 0 && _horizontalDistance < 0)
            inputDirChanged = true;

        if (inputDirChanged)
        {
            m_lastInputDirectionChangeTime = Time.time;
        }

    }

    bool m_turnDetected = false;
    private bool UpdateTurnDetected(float _InputDirection)
    {
        if (IsGrounded)
        {
            // A turn holds for 0.1 s after the last opposing step, and only on the ground.
            return m_lastInputDirectionChangeTime + .1f > Time.time;
        }

        return false;

    }

    bool m_rollOnDetected = false;
    private bool UpdateRollOnDetected(float _InputDirection)
    {
        // Roll-on needs grounding, an exactly zero velocity, and input that was zero last step and
        // is nonzero now.
        if (IsGrounded && rigidbody.velocity == Vector3.zero && m_lastInputDirection == 0 && _InputDirection != 0)
        {
            return true;
        }
        return false;

    }

    public float GetDiameter()
    {
        return m_diameter;
    }


    public void SetDiameter(float _value)
    {
        m_diameter = _value;
        meshRenderer.gameObject.transform.localScale = m_diameter * Vector3.one;
    }

    public void ToggleBeamFX(bool _enable)
    {
        m_beamFX.m_FXEnabled = _enable;
    }
}
