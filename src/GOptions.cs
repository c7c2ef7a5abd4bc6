/*
 * Holds the player's settings as static state, with no storage of its own. Language writes through
 * to GLoca, and SetQuality passes the level on to Unity. NextLanguage and NextQuality give the
 * value after the current one, for stepping through choices.
 */
using UnityEngine;

/// <summary>
/// The player's settings and the options dialog's visibility.
/// </summary>
public static class GOptions
{
    public enum QUALITY
    {
        LOW,
        MEDIUM,
        HIGH
    }

    public static event System.Action OnOptionDialogToggled;

    public static bool IsSoundOn = true;
    public static bool IsMusicOn = true;
    public static bool ShowTouchFeedBack = true;

    static bool s_optionsDialogVisible;
    /// <summary>
    /// Starts as HIGH (2), but Unity's own level is not set until SetQuality is called.
    /// </summary>
    static int s_quality = (int)QUALITY.HIGH;

    /// <summary>Setting it raises OnOptionDialogToggled.</summary>
    public static bool IsOptionsDialogVisible
    {
        get { return s_optionsDialogVisible; }
        set
        {
            // The event fires on every set, even when the value does not change.
            s_optionsDialogVisible = value;
            if (OnOptionDialogToggled != null)
            {
                OnOptionDialogToggled();
            }
        }
    }

    public static ELanguages Language
    {
        get { return GLoca.currentLanguage; }
        set { GLoca.currentLanguage = value; }
    }

    /// <summary>The language after the current one, wrapping round.</summary>
    public static ELanguages NextLanguage
    {
        // With two languages, English (0) gives German (1), and German gives (1 + 1) % 2 = 0,
        // English.
        get { return (ELanguages)(((int)Language + 1) % System.Enum.GetValues(typeof(ELanguages)).Length); }
    }

    public static int GetQuality()
    {
        return s_quality;
    }

    public static void SetQuality(int _quality)
    {
        s_quality = _quality;
        QualitySettings.SetQualityLevel(_quality);
    }

    public static int NextQuality
    {
        // HIGH (2) wraps to (2 + 1) % 3 = 0, LOW.
        get { return (s_quality + 1) % System.Enum.GetValues(typeof(QUALITY)).Length; }
    }
}
