using UnityEngine;

/// <summary>
/// Base of the game's scripts: a pause flag that OnPauseGame handlers set, and whether the
/// keyboard is read (everywhere but on mobile platforms).
/// </summary>
public class GameComponent : MonoBehaviour
{
    public bool IsPaused { get; set; }

    protected bool handleDesktopInput
    {
        get { return Helpers.platform != RuntimePlatform.IPhonePlayer && Helpers.platform != RuntimePlatform.Android; }
    }
}
