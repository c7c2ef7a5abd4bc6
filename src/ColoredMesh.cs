using UnityEngine;

/// <summary>
/// A coloured body that a PathWalker moves; the ball takes its colour when it touches it.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class ColoredMesh : MonoBehaviour
{
    public int m_colorIdx;

    public void ColorThisMesh(int _colorIdx)
    {
        m_colorIdx = _colorIdx;
        GetComponent<MeshRenderer>().sharedMaterial = MaterialProvider.instance.GetMaterial(_colorIdx);
    }
}
