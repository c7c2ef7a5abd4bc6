/*
 * Drives the game from its menu level through the SceneTest helpers, feeding keys, clicks and
 * frames and then checking the loaded level, GState, options and saved play time. Each test begins
 * with StartGame, which stays on level 1, the main menu, unless another level is given. Menu
 * lights, camera moves and timers advance only per Host.Frame, so the frame counts between inputs
 * matter. In these tests level 2 is the save-slot screen, and level 3 is what Return on a new slot
 * opens.
 */
using UnityEngine;
using Xunit;

public class GameFlowTests : SceneTest
{
    [Fact]
    public void StartOpensTheMenuWithTheGameWidePartsInPlace()
    {
        StartGame();
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Find<MainMenu>());
        // Assert.True on a Unity object uses its bool conversion, so this fails both on null and
        // on a destroyed object.
        Assert.True(Game.instance);
        // Each of these components must sit on the same game object as Game.instance, because
        // GetComponent gives null for a missing one.
        foreach (System.Type t in new[] { typeof(GameState), typeof(GInput), typeof(OptionsDialog), typeof(TouchIndicator), typeof(MaterialProvider), typeof(GMusic) })
            Assert.NotNull(Game.instance.gameObject.GetComponent(t));
        Assert.Equal(EGameState.MainMenu, GState.CurrentGameState);
    }

    [Fact]
    public void MenuKeysMoveTheSelectionAndReturnActs()
    {
        StartGame();
        Light start = Find<MainMenu>().m_startBtnLight, exit = Find<MainMenu>().m_exitBtnLight;
        // Thirty frames let the lights settle. With entry 0 selected, the start light is above 1
        // and the exit light is dark.
        Frames(30);
        Assert.True(start.intensity > 1 && exit.intensity == 0);
        Press(KeyCode.DownArrow);
        Frames(60);
        // One DownArrow press moves menuIdx from 0 to 1. Over the next 60 frames the lights swap
        // and the camera sinks below y = -1.
        Assert.Equal(1, MainMenu.menuIdx);
        Assert.True(exit.intensity > 2.5f && start.intensity < 1.5f);
        Assert.True(Camera.main.transform.position.y < -1);
        // Return on entry 1 quits. The scene keeps running, so the test goes on in it.
        Press(KeyCode.Return);
        Assert.True(Host.HasQuit);

        Press(KeyCode.UpArrow);
        Frames(5);
        Press(KeyCode.Return);
        // Press runs only one frame, so one more frame is needed before the load of level 2 shows.
        Host.Frame();
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(EGameState.SaveGameSelect, GState.CurrentGameState);
        Press(KeyCode.Escape);
        Assert.Equal(1, Application.loadedLevel);

        Press(KeyCode.DownArrow);
        // The 100 frames let the menu settle before the click at (640, 430), which opens level 2
        // just as Return on entry 0 did.
        Frames(100);
        Host.Click(640, 430);
        Host.Frame();
        Assert.Equal(2, Application.loadedLevel);
        Press(KeyCode.Escape);
        Frames(60);
        // Back on the menu after Escape, the camera again ends below y = -1.
        Assert.True(Camera.main.transform.position.y < -1);
    }

    [Fact]
    public void AClickOnAMenuButtonActs()
    {
        StartGame();
        // After 250 settling frames, a click at y = 277 quits and a click at y = 443 opens level
        // 2.
        Frames(250);
        Host.Click(640, 277);
        Host.Frame();
        Assert.True(Host.HasQuit);
        Host.Click(640, 443);
        Host.Frame();
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void TheOptionsDialogPausesTheSceneAndEachSettingChanges()
    {
        StartGame();
        AudioSource music = Game.instance.GetComponent<AudioSource>();
        // A click near the lower-left corner toggles the options dialog. The same click closes it
        // at the end of the test.
        Host.Click(10, 710);
        Host.Frame();
        Assert.True(GOptions.IsOptionsDialogVisible);
        Assert.Contains("Options\nMusic\nOn\nOff\nSound", Host.ScreenText);
        // While the dialog shows, the menu and its camera report IsPaused, so DownArrow leaves
        // menuIdx at 0.
        Assert.True(Find<MainMenu>().IsPaused && Find<MainMenuCamera>().IsPaused);
        Press(KeyCode.DownArrow);
        Assert.Equal(0, MainMenu.menuIdx);

        // Click picks a control by its label and by its position among controls with the same
        // label. Clicking the shown "On" or "Off" turns that setting off.
        Click("On", 0);
        Assert.False(GOptions.IsMusicOn);
        Host.Frame();
        // Music volume reaches 0 one frame after the setting changes.
        Assert.Equal(0, music.volume);
        Click("Off", 1);
        Assert.False(GOptions.IsSoundOn);
        // Clicking "High" sets quality 0, which is labelled "Low". Clicking "Low" then leaves
        // QualitySettings at level 1.
        Click("High");
        Host.Frame();
        Assert.Equal(0, GOptions.GetQuality());
        Assert.Contains("Low", Host.ScreenText);
        Click("Low");
        Host.Frame();
        Assert.Equal(1, QualitySettings.s_level);
        Click("On", 2);
        Assert.False(GOptions.ShowTouchFeedBack);

        // After the second corner click the dialog is hidden and the menu unpaused, so DownArrow
        // moves menuIdx to 1 again.
        Host.Click(10, 710);
        Host.Frame();
        Assert.False(GOptions.IsOptionsDialogVisible || Find<MainMenu>().IsPaused);
        Press(KeyCode.DownArrow);
        Assert.Equal(1, MainMenu.menuIdx);
    }

    [Fact]
    public void ALanguageSwitchShowsTheHintWhichRestartsInTheNewLanguage()
    {
        StartGame();
        // Return on entry 0 opens level 2. The dialog is then shown by setting its flag directly.
        Press(KeyCode.Return);
        GOptions.IsOptionsDialogVisible = true;
        Host.Frame();
        // Clicking "English" switches the language to German at once. Lookups, including formatted
        // ones, return German, but the screen keeps its English labels until the restart hint is
        // clicked.
        Click("English");
        Assert.Equal(ELanguages.German, GOptions.Language);
        Assert.Equal("Optionen", GLoca.GetText("OPT_Options"));
        Assert.Equal("Gespielt: 5", GLoca.GetText("GSEL_PlayedTime", 5));
        Assert.DoesNotContain("Optionen", Host.ScreenText);
        // The hint reloads level 1 and closes the dialog. When the dialog is reopened, it draws
        // the German labels.
        Click("Hier tippen, um in der neuen Sprache neu zu starten");
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(GOptions.IsOptionsDialogVisible);
        GOptions.IsOptionsDialogVisible = true;
        Host.Frame();
        Assert.StartsWith("Optionen\nMusik\nAn\nAus", Host.ScreenText);
        Click("Deutsch");
        Assert.Equal(ELanguages.English, GOptions.Language);
    }

    [Fact]
    public void GameStateFollowsTheLevelAndCountsPlayTimeInGame()
    {
        // From level 2, Return opens level 3. The state becomes InGame only one frame after that.
        StartGame(2);
        Press(KeyCode.Return);
        Assert.Equal(3, Application.loadedLevel);
        Host.Frame();
        Assert.Equal(EGameState.InGame, GState.CurrentGameState);
        // The saved time for these 100 frames must be 1.9 to 2.1 seconds, so each frame counts
        // about 0.02 s.
        Frames(100);
        // Restart is back at MainMenu within two frames, and by then the play time is already
        // saved to slot 1.
        GLogic.Restart();
        Frames(2);
        Assert.Equal(EGameState.MainMenu, GState.CurrentGameState);
        SaveGameEntry e = SaveGameData.Load().GetSaveGameEntry(1);
        Assert.InRange(System.TimeSpan.FromTicks(e.m_playTime).TotalSeconds, 1.9, 2.1);
    }
}
