using UnityEngine;

/// <summary>
/// An object tagged "Collectable" that the ball collects by touching it.
/// </summary>
public class Collectable : MonoBehaviour
{
    public void Collect()
    {
        Destroy(gameObject);
    }
}
