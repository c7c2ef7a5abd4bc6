/*
 * Sets up the game once and keeps it across level loads. Awake loads the save data and adds the
 * shared components to this object. Start then opens the main menu. The other methods load the
 * menu or the save slots, quit, and count a death in the current save slot.
 */
using UnityEngine;

public enum EGameState
{
    Invalid,
    MainMenu,
    SaveGameSelect,
    InGame
}

/// <summary>
/// The game's start, on the one object of level 0: it keeps itself across level loads, creates the
/// parts every level expects and opens the main menu.
/// </summary>
public class Game : GameComponent
{
    public static Game instance;

    /// <summary>The save slot last started (1 to 3), 0 before any.</summary>
    public int m_currentLevelIndex;
    public SaveGameData m_gameSaveGames;

    void Awake()
    {
        instance = this;
        // Without this, loading level 1 would destroy this object and every component added below.
        DontDestroyOnLoad(gameObject);
        // Loaded before the other components are added, so it is already there when they start.
        m_gameSaveGames = SaveGameData.Load();

        gameObject.AddComponent<GameState>();
        gameObject.AddComponent<GInput>();
        gameObject.AddComponent<MaterialProvider>();
        gameObject.AddComponent<GMusic>();

        GameObject optionsCamera = new GameObject("OptionsCamera");
        optionsCamera.transform.parent = transform;
        OptionsDialog options = gameObject.AddComponent<OptionsDialog>();
        options.m_skin = Helpers.GetResource<GUISkin>("ui/Options");
        options.m_btnTexture = Helpers.GetResource<Texture2D>("ui/OptionsButton");
        options.m_optionsCamera = optionsCamera.AddComponent<Camera>();
        // The options camera starts disabled.
        options.m_optionsCamera.enabled = false;

        TouchIndicator touches = gameObject.AddComponent<TouchIndicator>();
        touches.m_touchTexture = Helpers.GetResource<Texture2D>("ui/Touch");
        touches.m_padTexture = Helpers.GetResource<Texture2D>("ui/TouchPad");
    }

    void Start()
    {
        // Runs after Awake, once every component is in place.
        EnterMainMenu();
    }

    public void ShowSaveGameSelect()
    {
        GLevels.LoadLevel(2);
    }

    public void EnterMainMenu()
    {
        GLevels.LoadLevel(1);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void NotePlayerDeath()
    {
        // No entry is found for slot 0, before any slot has been started, so nothing is counted
        // then.
        SaveGameEntry entry = m_gameSaveGames.GetSaveGameEntry(m_currentLevelIndex);
        if (entry != null)
        {
            entry.m_deaths++;
            m_gameSaveGames.Save();
        }
    }
}
