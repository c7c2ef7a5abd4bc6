using UnityEngine;

/// <summary>
/// On the save-slot marble: a click or tap on it, or Return, starts slot m_gameIdx, continuing at
/// its saved level or starting a new save at the first level.
/// </summary>
public class SelectableGame : GameComponent
{
    public int m_gameIdx;

    void OnMouseDown()
    {
        StartGame();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            StartGame();
        }
    }

    void StartGame()
    {
        if (GOptions.IsOptionsDialogVisible)
        {
            return;
        }
        Game.instance.m_currentLevelIndex = m_gameIdx;
        SaveGameEntry entry = Game.instance.m_gameSaveGames.GetSaveGameEntry(m_gameIdx);
        if (entry == null)
        {
            entry = Game.instance.m_gameSaveGames.CreateSaveGameEntry(m_gameIdx);
        }
        GLevels.LoadLevel(entry.m_level);
    }
}
