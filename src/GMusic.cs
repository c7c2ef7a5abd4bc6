using UnityEngine;

/// <summary>
/// The music, created by Game: it plays while GOptions.IsMusicOn, until StopAllClips.
/// </summary>
public class GMusic : GameComponent
{
    static GMusic s_instance;
    AudioSource m_music;
    bool m_stopped;
    float m_fadeSpeed;

    void Awake()
    {
        s_instance = this;
        m_music = gameObject.AddComponent<AudioSource>();
        m_music.Play();
    }

    void Update()
    {
        float target = GOptions.IsMusicOn && !m_stopped ? 1f : 0f;
        m_music.volume = m_fadeSpeed > 0 ? Mathf.Lerp(m_music.volume, target, Time.deltaTime * m_fadeSpeed) : target;
    }

    /// <summary>Silences the music, fading it out over about two seconds when _fade is set.</summary>
    public static void StopAllClips(bool _fade)
    {
        if (s_instance != null)
        {
            s_instance.m_stopped = true;
            s_instance.m_fadeSpeed = _fade ? 2f : 0f;
        }
    }
}
