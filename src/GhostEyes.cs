/*
 * Moves two eye transforms inside their parents each frame so they look toward the player.
 * EyeRotate takes the direction from the eye's parent to the player in the xy plane and turns it
 * into the eye's local space. It then scales that direction per axis by the eye size and places
 * the eye there plus an offset, either at once or eased.
 */
using UnityEngine;

public class GhostEyes : GameComponent
{
    public Transform m_leftEyeTransform;
    public Transform m_rightEyeTransform;
    public Vector3 m_eyeSize;

    public Vector3 m_eyePositionOffset;
    public bool m_smooth;
    Vector3 m_axis = new Vector3(1,1,0);
    public float m_damping = 6;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	    if(GPlayer.PlayerTransform != null)
        {
            EyeRotate(GPlayer.PlayerTransform, m_leftEyeTransform);
            EyeRotate(GPlayer.PlayerTransform, m_rightEyeTransform);
        }
	}

    void EyeRotate(Transform _target, Transform _eye)
    {
        Vector3 target = _target.position;
        // Setting the target's z to the parent's z keeps the direction in the xy plane.
        target.z = _eye.parent.position.z;

        Vector3 direction = Vector3.Normalize(target - _eye.parent.position);

        //It does not work with _eye.position. But it works with with borrowed values.
        direction = _eye.worldToLocalMatrix * direction;

        direction.x *= m_eyeSize.x;
        direction.y *= m_eyeSize.y;
        direction.z *= m_eyeSize.z;

        // Easing closes Time.deltaTime * m_damping of the remaining gap per frame, about 0.1 at 60
        // fps with damping 6.
        if(m_smooth)
        _eye.localPosition = Vector3.Lerp(_eye.localPosition, direction + m_eyePositionOffset, Time.deltaTime * m_damping);
        else
            _eye.localPosition = direction + m_eyePositionOffset;
    }

}
