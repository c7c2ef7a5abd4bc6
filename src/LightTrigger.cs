/*
 * Fades a light, an optional lens flare and an optional renderer's material alpha from initial
 * values to target values after something enters this object's box trigger. Start applies the
 * initial values, and OnTriggerEnter stamps the entry time. Update waits m_delay seconds, then
 * eases all three toward their targets each frame until the light is close, and then snaps all
 * three to their targets.
 */
using UnityEngine;

[RequireComponent(typeof (BoxCollider))]
public class LightTrigger : MonoBehaviour
{

    public float m_fadeSpeed = 6;
    public float m_intensity = 2;
    public float m_outIntensity = 2;
    public Light m_triggerLight;
    public LensFlare m_triggerLenseFlare;
    public MeshRenderer m_triggerRenderer;
    public float m_initialIntesity = 2;
    public float m_initialFlareBrightness;
    public float m_initialMaterialAlpha;

    public float m_flareBrightness = .5f;
    public float m_outFlareBrightness = .5f;

    public string m_materialColorProperty = "_Tint";
    public float m_materialAlpha = .25f;
    public float m_outMaterialAlpha = .25f;

    public float m_delay = 2;

    




    bool m_entered;
    float m_enteredTime;
    // Use this for initialization
    void Start()
    {
        // Forcing isTrigger makes the required BoxCollider raise OnTriggerEnter instead of
        // blocking bodies.
        collider.isTrigger = true;
        m_triggerLight.intensity = m_initialIntesity;
        SetRendererAlpha(m_initialMaterialAlpha);
        SetLenseFlareBrightness(m_initialFlareBrightness);
    }

    void SetRendererAlpha(float _a)
    {
        if (m_triggerRenderer == null)
            return;
        Color c = m_triggerRenderer.material.GetColor(m_materialColorProperty);
        c.a = _a;
        m_triggerRenderer.material.SetColor(m_materialColorProperty, c);

    }

    void SetLenseFlareBrightness(float _brightness)
    {
        if (m_triggerLenseFlare != null)
            m_triggerLenseFlare.brightness = _brightness;
    }

    float GetLenseFlareBrightness()
    {
        // With no flare, this value only feeds a lerp whose result SetLenseFlareBrightness
        // ignores; the same holds for the renderer alpha getter.
        if (m_triggerLenseFlare == null)
            return 1;
        return m_triggerLenseFlare.brightness;
    }

    float GetRendererAlpha()
    {
        if (m_triggerRenderer == null)
            return 1;
        return m_triggerRenderer.material.GetColor(m_materialColorProperty).a;
    }

    float frag;
    void Update()
    {
        if (m_entered)
        {
            if (Time.time > m_enteredTime + m_delay)
            {
                // frag is the share of the remaining gap closed this frame, for example 0.1 at 60
                // fps with fade speed 6.
                frag = (Time.deltaTime * m_fadeSpeed);

                m_triggerLight.intensity = Mathf.Lerp(m_triggerLight.intensity, m_intensity, frag);
                SetLenseFlareBrightness(Mathf.Lerp(GetLenseFlareBrightness(), m_flareBrightness, frag));
                SetRendererAlpha(Mathf.Lerp(GetRendererAlpha(), m_materialAlpha, frag));

                // Only the light intensity decides when the fade is done; flare and alpha snap
                // with it. Clearing m_entered stops all updates until the next entry.
                if (Mathf.Abs(m_triggerLight.intensity - m_intensity) < .1f)
                {
                    m_entered = false;
                    m_triggerLight.intensity = m_intensity;
                    SetLenseFlareBrightness(m_flareBrightness);                    
                    SetRendererAlpha(m_materialAlpha);
                }
            }
        }
    }

    void OnTriggerEnter(Collider _other)
    {
        // Any collider starts the fade, and entering again restarts the delay.
        m_entered = true;
        m_enteredTime = Time.time;
    }
}
