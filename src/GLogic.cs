using UnityEngine;

/// <summary>
/// The game's rules between the scripts: play time and progress of the slot being played, pausing,
/// the player's death, gates and colour pick-up.
/// </summary>
public static class GLogic
{
    static LevelLeaveDetector s_levelLeaveDetector;
    static float s_playStartTime = -1;

    public static void OnGameStateChange(EGameState _oldState, EGameState _newState)
    {
        if (_oldState == EGameState.InGame)
        {
            SaveProgress(-1);
        }
        s_playStartTime = _newState == EGameState.InGame ? Time.time : -1;
    }

    /// <summary>
    /// Adds the time played since the last save to the slot being played and stamps it; a level of 0
    /// or more is written as the one to continue at.
    /// </summary>
    static void SaveProgress(int _level)
    {
        if (Game.instance == null)
        {
            return;
        }
        SaveGameEntry entry = Game.instance.m_gameSaveGames.GetSaveGameEntry(Game.instance.m_currentLevelIndex);
        if (entry == null)
        {
            return;
        }
        if (_level >= 0)
        {
            entry.m_level = _level;
        }
        if (s_playStartTime >= 0)
        {
            entry.m_playTime += System.TimeSpan.FromSeconds(Time.time - s_playStartTime).Ticks;
            s_playStartTime = Time.time;
        }
        entry.m_timeStamp = System.DateTime.UtcNow.Ticks;
        Game.instance.m_gameSaveGames.Save();
    }

    /// <summary>Sends OnPauseGame to every object in the scene.</summary>
    public static void PauseGame(bool _pause)
    {
        foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
        {
            go.SendMessage("OnPauseGame", _pause);
        }
    }

    /// <summary>Closes the options dialog and starts again from the main menu.</summary>
    public static void Restart()
    {
        GOptions.IsOptionsDialogVisible = false;
        Game.instance.EnterMainMenu();
    }

    public static void RegisterLevelLeaveDetector(LevelLeaveDetector _detector)
    {
        s_levelLeaveDetector = _detector;
    }

    public static void OnPlayerKilled()
    {
        if (s_levelLeaveDetector != null)
        {
            s_levelLeaveDetector.OnPlayerDied(s_levelLeaveDetector.m_returnPosition);
        }
    }

    public static void OnPlayerInGate(LevelGate _gate)
    {
        SaveProgress(_gate.m_targetLevel);
        GCamera.SetDesiredCameraDistance(GCamera.kDefaultDistance, Vector2.zero);
        GLevels.LoadLevel(_gate.m_targetLevel);
    }

    /// <summary>The ball takes the colour of a coloured mesh it touches, unless pick-up is locked.</summary>
    public static void OnPlayerCollision(Collision _collision)
    {
        ColoredMesh mesh = _collision.gameObject.GetComponent<ColoredMesh>();
        if (mesh != null && GPlayer.CanChangeColor)
        {
            GPlayer.SetColor(mesh.m_colorIdx);
        }
    }
}
