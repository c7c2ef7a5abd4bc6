/*
 * Builds a hanging chain of physics pieces at startup and draws it with an optional line renderer.
 * Start creates a kinematic anchor first, because the chain's start piece hinges onto the anchor's
 * rigidbody. GenerateRope then stacks elementCount pieces downward, each joined to the one above.
 * Update copies the start and element positions into the line each frame.
 */
using UnityEngine;

public class RopeGenerator : MonoBehaviour
{
  

    public Transform m_ropeElementPrefab;
    public Transform m_ropeStartPrefab;
    public Transform endElement { get { return m_endElement; } }

    private Transform m_startElement;
    private Transform m_endElement;
    public LineRenderer m_lineRenderer;
    
    private Transform[] m_lineElements;


    
    public int elementCount;
    public Transform m_anchorObject;
    public Vector3 endPoint;
    // Use this for initialization
    void Start()
    {
        m_anchorObject = GetRopeAnchor();
        m_anchorObject.position = transform.position;

        GenerateRope();

        // One vertex for the start piece plus one per element, matching Update's indices 0 to
        // elementCount.
        if(m_lineRenderer)
            m_lineRenderer.SetVertexCount(elementCount +1);
  
    }

    void GenerateRope()
    {
        Transform lastValue;

        lastValue = Instantiate(m_ropeStartPrefab,transform.position,Quaternion.identity) as Transform;
        lastValue.transform.parent = transform;
        m_startElement = lastValue;
        m_startElement.hingeJoint.connectedBody = m_anchorObject.rigidbody;


        m_lineElements= new Transform[ elementCount];
        for (int i = 0; i < elementCount; i++)
        {
            Transform t;
            t = Instantiate(m_ropeElementPrefab, transform.position, Quaternion.identity) as Transform;
            CapsuleCollider c = t.GetComponent<CapsuleCollider>();
            
            // Pieces are spaced by capsule height, so height 0.5 puts element i = 2 at 1.5 below.
            t.transform.position = transform.position + c.height * (i + 1) * Vector3.down;
            CharacterJoint j = t.GetComponent<CharacterJoint>();

            
            // Each CharacterJoint links to the previous piece; the first element links to the
            // start piece.
            j.connectedBody = lastValue.rigidbody;
            t.parent = transform;
            lastValue = t;
            m_lineElements[i] = lastValue;


        }

       
        // With elementCount 0 the end element is the start piece.
        m_endElement = lastValue;

    }
    void Update()
    {
        if (m_lineRenderer)
        {
            m_lineRenderer.SetPosition(0, m_startElement.position);

            for (int i = 0; i < elementCount; i++)
            {
                m_lineRenderer.SetPosition(i + 1, m_lineElements[i].position);
            }
        }

    }

    Transform GetRopeAnchor()
    {
        GameObject anchor = new GameObject("RopeAnchor");
        anchor.AddComponent<Rigidbody>();
        anchor.rigidbody.useGravity = false;
        // Kinematic with no gravity, so the anchor stays where it is placed and holds the rope.
        anchor.rigidbody.isKinematic = true;
        anchor.transform.parent = transform;
        return anchor.transform;
    }

    void LateUpdate()
    {
        Vector3 mouse = Input.mousePosition;

        Ray cameraRay = Camera.main.ScreenPointToRay(mouse);


        float distanceToPlane;
        Plane plane = new Plane(new Vector3(0, 0, -1), Vector3.zero);

        plane.Raycast(cameraRay, out distanceToPlane);
        mouse = cameraRay.GetPoint(distanceToPlane);
    }
}
