/*
 * Cycles the player through color indices 0 to 7 for a while, then restores the original color.
 * StartCycling saves the current color and locks color changes. Update advances the index at most
 * once per frame, at a rate of 16 per second. StopCycling restores the color and unlocks changes
 * once two full rounds are passed.
 */
using UnityEngine;

public class PlayerColorCycling : GameComponent
{
    const int m_rounds = 2;

    const float m_speed = 16f;

    bool m_running;
    float m_runningTime;

    public bool m_onCollision = false;

    int playerColorIdx = 0;
    int currentColorIdx = 0;
    void Start()
    {

    }

    void Update()
    {
        if (m_running)
        {
            m_runningTime += Time.deltaTime * m_speed;

            if (Mathf.FloorToInt(m_runningTime) > currentColorIdx)
            {
                currentColorIdx++;
                GPlayer.SetColor(currentColorIdx % 8);
            }

            // Stops when the index reaches 24; starting from color 3 that takes 21 steps, about
            // 1.3 s.
            if (currentColorIdx / 8 > m_rounds)
            {
                StopCycling();
            }
        }


    }

    void OnCollisionEnter(Collision _c)
    {
        if (!m_onCollision)
            return;

        if (_c.gameObject.tag == "Player")
        {
            StartCycling();
        }

    }

    private void StopCycling()
    {
        GPlayer.SetColor(playerColorIdx);
        GPlayer.SetCanChangeColor(true);
        Debug.Log("Stopping Cycling");
        m_running = false;
    }

    public void StartCycling()
    {
        if (m_running)
            return;

        m_running = true;
        playerColorIdx = GPlayer.CurrentPlayerColor;
        currentColorIdx = playerColorIdx;
        m_runningTime = playerColorIdx;
        GPlayer.SetCanChangeColor(false);
        Debug.Log("Starting Cycling");
    }

}
