/*
 * Steers a walker transform around a box centered on this object's position. Update eases speed
 * toward a target speed, moves the walker forward and turns it toward a target point. When that
 * point is reached or its deadline passes, a new random point and speed are picked. FixedUpdate
 * retargets away from any surface straight ahead within 10 units.
 */
using UnityEngine;

public class RandomDomainWalker : MonoBehaviour
{    
    public Vector3 m_currentTargetPosition;
    public float m_currentTargetSpeed;
    public float m_currentSpeed;
    
    public Bounds m_domain = new Bounds(Vector3.zero, Vector3.one * 10);
    public float m_minSpeed = 2;
    public float m_maxSpeed = 5;
    public float m_agility = 3; // drehwigkeit
    private float m_nextChangeTime;
    public Transform m_walker;
    // Use this for initialization
	void Start () {
        m_walker.position = m_domain.center + transform.position;
        m_currentSpeed = m_minSpeed;
	}

    void FixedUpdate()
    {
        Ray _ray = new Ray(m_walker.position, m_walker.forward);

        RaycastHit _hit;

        if (Physics.Raycast(_ray, out _hit, 10))
        {
            // The new target sits 2 to 4 units out from the hit surface along its normal.
            m_currentTargetPosition = _hit.point + _hit.normal * (Random.value + 1) * 2;
            
            
        }
    }
	
	// Update is called once per frame
	void Update () {
        m_currentSpeed = Mathf.Lerp(m_currentSpeed, m_currentTargetSpeed, Time.deltaTime * m_agility);
        m_walker.Translate(Vector3.forward * m_currentSpeed * Time.deltaTime, Space.Self);

        Quaternion q = Quaternion.LookRotation((m_currentTargetPosition - m_walker.position));
        m_walker.rotation = Quaternion.Lerp(m_walker.rotation, q, Time.deltaTime * m_agility);
        

        if (m_nextChangeTime < Time.time || Vector3.Distance(m_walker.position, m_currentTargetPosition) < .1f)
        {
            m_currentTargetSpeed = Random.Range(m_minSpeed, m_maxSpeed);
            m_currentTargetPosition = m_domain.center + transform.position;
            // Each axis is the center plus the extents times a value in -1 to 1, so the point
            // stays inside the box.
            m_currentTargetPosition.x += m_domain.extents.x * (Random.value * 2 - 1);
            m_currentTargetPosition.y += m_domain.extents.y * (Random.value * 2 - 1);
            m_currentTargetPosition.z += m_domain.extents.z * (Random.value * 2 - 1);

            // The deadline is the straight travel time at the new speed; 12 units at 4 per second
            // gives 3 s.
            m_nextChangeTime = Vector3.Distance(m_currentTargetPosition, m_walker.position) / m_currentTargetSpeed;
            m_nextChangeTime += Time.time;
        }
	}

    void OnDrawGizmosSelected()
    {        
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(m_domain.center + transform.position, m_domain.size);

        Gizmos.DrawSphere(m_currentTargetPosition, 1);
        
        Ray _ray = new Ray(m_walker.position, m_walker.forward);
        
        Gizmos.DrawRay(_ray);
    }
}
