/*
 * Holds the colour table and makes one material for each colour the first time that colour is
 * asked for. Later requests return the same shared material. SetRimColor changes the materials
 * already made and the default for new ones. GPlayer and ColoredMesh rely on this sharing.
 */
using UnityEngine;

/// <summary>
/// The game's eight colours and a material for each, all sharing one rim colour.
/// </summary>
public class MaterialProvider : MonoBehaviour
{
    public static MaterialProvider instance;

    /// <summary>
    /// Valid colour indices are 0 to 7; any other index throws in both getters.
    /// </summary>
    public Color[] m_colors = new Color[]
    {
        new Color(0.9f, 0.2f, 0.2f),
        new Color(0.95f, 0.55f, 0.1f),
        new Color(0.95f, 0.9f, 0.2f),
        new Color(0.3f, 0.8f, 0.3f),
        new Color(0.2f, 0.8f, 0.8f),
        new Color(0.2f, 0.4f, 0.9f),
        new Color(0.6f, 0.3f, 0.9f),
        new Color(0.9f, 0.4f, 0.7f)
    };

    /// <summary>
    /// Created when first needed, so only colours that have been requested get a material.
    /// </summary>
    Material[] m_materials;
    Color m_rimColor = Color.white;

    void Awake()
    {
        instance = this;
    }

    public Color GetColorForIndex(int _idx)
    {
        return m_colors[_idx];
    }

    /// <summary>The material of colour _idx: "_Color" is the colour, "_RimColor" the rim colour.</summary>
    public Material GetMaterial(int _idx)
    {
        if (m_materials == null)
        {
            m_materials = new Material[m_colors.Length];
        }
        // A material is made once and reused, so every object of one colour shares it.
        if (m_materials[_idx] == null)
        {
            m_materials[_idx] = new Material();
            m_materials[_idx].SetColor("_Color", m_colors[_idx]);
            m_materials[_idx].SetColor("_RimColor", m_rimColor);
        }
        return m_materials[_idx];
    }

    public void SetRimColor(Color _color)
    {
        // Stored so that materials made later get the new rim colour too.
        m_rimColor = _color;
        if (m_materials != null)
        {
            foreach (Material m in m_materials)
            {
                if (m != null)
                {
                    m.SetColor("_RimColor", _color);
                }
            }
        }
    }
}
