/*
 * Eases the player's diameter to a target size after the player collides with this object, and
 * starts color cycling on the same object while the size changes. Start must find a
 * PlayerColorCycling component on this object.
 */
using UnityEngine;

public class PlayerSizeGrow : GameComponent
{
    const float m_speed = 6f;
    public float m_targetSize;
    public bool m_toDefaultSize;
    bool m_active;
    float m_currentTargetSize;
    PlayerColorCycling m_colorCycling;

    void Start()
    {
        m_colorCycling = gameObject.GetComponent<PlayerColorCycling>();
    }

    void OnCollisionEnter(Collision _c)
    {
        if (_c.gameObject.tag == "Player")
        {
            if (m_active)
                return;

            if (m_toDefaultSize)
                m_currentTargetSize = 1f;
            else
                m_currentTargetSize = m_targetSize;

            // This is an exact comparison: a player already at the target size triggers nothing.
            if (GPlayer.PlayerController.GetDiameter() == m_currentTargetSize)
                return;


            m_active = true;

            m_colorCycling.StartCycling();
            //Run effect on player until we are there.
        }
    }

    void Update()
    {
        if (m_active)
        {
            // Each frame closes Time.deltaTime * 6 of the gap; going from 1 to 2 at 60 fps gives
            // 1.1, then 1.19. The size snaps to the target once within 0.05.
            float f = Mathf.Lerp(GPlayer.PlayerController.GetDiameter(), m_currentTargetSize, Time.deltaTime * m_speed);
            GPlayer.PlayerController.SetDiameter(f);

            if (Mathf.Abs(f - m_currentTargetSize) < .05f)
            {
                GPlayer.PlayerController.SetDiameter(m_currentTargetSize);
                m_active = false;
            }
        }
    }
}
