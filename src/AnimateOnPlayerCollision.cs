/*
 * Plays the assigned clip on this object's Animation component when a Player-tagged object
 * collides with it.
 */
using UnityEngine;

public class AnimateOnPlayerCollision : GameComponent {
    public AnimationClip m_clip;

    void OnCollisionEnter(Collision _c)
    {
        if (_c.gameObject.tag == "Player")
        {
           
            animation.clip = m_clip;
            animation.Play();

        }
    }

}
