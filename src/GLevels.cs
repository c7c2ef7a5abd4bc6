using UnityEngine;

/// <summary>
/// Level loading: 0 start, 1 main menu, 2 save slots, 3 the intro, then the levels, the ending last.
/// </summary>
public static class GLevels
{
    public static int CurrentLevelIdx
    {
        get { return Application.loadedLevel; }
    }

    public static void LoadLevel(int _idx)
    {
        Application.LoadLevel(_idx);
    }

    public static int GetMaxLevelIdx()
    {
        return Application.levelCount - 1;
    }
}
