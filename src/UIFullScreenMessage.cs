using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts placed relative to the screen, with keys through GLoca, in m_skin's styles.
/// </summary>
public class UIScreenText
{
    public bool m_platformDep;
    public Vector2 m_position;
    public string m_text;
    public string m_styleName;
}

/// <summary>
/// A full-screen message: while enabled it draws its texture and texts; a key or a touch that begins
/// fades it out over m_fadeOutTime, and once fully invisible it disables itself.
/// </summary>
public class UIFullScreenMessage : GameComponent
{
    public bool m_stretch;
    public RuntimePlatform m_platform;
    public GUISkin m_skin;
    public Texture2D m_texture;
    public List<UIScreenText> m_texts = new List<UIScreenText>();
    public float m_fadeOutTime = 1f;

    public event System.Action OnStartFadeOut;
    public event System.Action OnFullyInvisible;

    float m_alpha;
    bool m_fading;

    void OnEnable()
    {
        m_alpha = 1f;
        m_fading = false;
    }

    void Update()
    {
        bool touchBegan = false;
        for (int i = 0; i < Input.touchCount; i++)
        {
            touchBegan |= Input.GetTouch(i).phase == TouchPhase.Began;
        }
        if (!m_fading && (Input.anyKeyDown || touchBegan))
        {
            m_fading = true;
            if (OnStartFadeOut != null)
            {
                OnStartFadeOut();
            }
        }

        if (m_fading)
        {
            m_alpha -= Time.deltaTime / m_fadeOutTime;
            if (m_alpha <= 0f)
            {
                enabled = false;
                if (OnFullyInvisible != null)
                {
                    OnFullyInvisible();
                }
            }
        }
    }

    void OnGUI()
    {
        GUI.skin = m_skin;
        GUI.color = new Color(1f, 1f, 1f, m_alpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_texture, m_stretch ? ScaleMode.StretchToFill : ScaleMode.ScaleToFit);
        foreach (UIScreenText text in m_texts)
        {
            string key = text.m_platformDep ? text.m_text + "_" + m_platform : text.m_text;
            Rect rect = new Rect(text.m_position.x * Screen.width, text.m_position.y * Screen.height, Screen.width, Screen.height / 4);
            GUI.Label(rect, GLoca.GetText(key), m_skin.GetStyle(text.m_styleName));
        }
    }
}
