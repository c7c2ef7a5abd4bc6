/*
 * Finds the scene's PlayerController2 and caches it for later calls. It also keeps the current
 * colour index and the pick-up lock, which GLogic reads on each collision.
 */
using UnityEngine;

/// <summary>
/// The level's ball: its controller, control, colour and the colour pick-up lock.
/// </summary>
public static class GPlayer
{
    static PlayerController2 s_controller;

    public static int CurrentPlayerColor { get; private set; }
    public static bool CanChangeColor { get; private set; } = true;

    public static PlayerController2 PlayerController
    {
        get
        {
            // Unity reports a destroyed object as null, so after a level load the cache is
            // searched for again.
            if (s_controller == null)
            {
                s_controller = Object.FindObjectOfType(typeof(PlayerController2)) as PlayerController2;
            }
            return s_controller;
        }
    }

    public static Transform PlayerTransform
    {
        get { return PlayerController != null ? PlayerController.transform : null; }
    }

    public static void SetHasControl(bool _value)
    {
        PlayerController.m_enabled = _value;
    }

    public static void SetColor(int _colorIdx)
    {
        CurrentPlayerColor = _colorIdx;
        // Needs a ball and the MaterialProvider to exist; the index must be within
        // MaterialProvider's eight colours.
        PlayerController.meshRenderer.sharedMaterial = MaterialProvider.instance.GetMaterial(_colorIdx);
    }

    public static void SetCanChangeColor(bool _value)
    {
        CanChangeColor = _value;
    }
}
