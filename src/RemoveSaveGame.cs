using UnityEngine;

/// <summary>
/// The delete marker of a saved slot: a click or tap on it ends it and raises OnBombEnded.
/// </summary>
public class RemoveSaveGame : GameComponent
{
    public event System.Action OnBombEnded;

    void OnMouseDown()
    {
        if (OnBombEnded != null)
        {
            OnBombEnded();
        }
        Remove();
    }

    /// <summary>Takes the marker away without raising OnBombEnded.</summary>
    public void Remove()
    {
        Destroy(gameObject);
    }
}
