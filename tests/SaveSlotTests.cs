/*
 * Tests the save-slot screen on level 2, where SelectableGame shows one slot at a time. It covers
 * turning between slots with keys, corner clicks and swipes, starting and continuing slots, and
 * deleting one. SceneTest gives each test an empty save folder, and Saved reads an entry back from
 * disk.
 */
using UnityEngine;
using Xunit;

public class SaveSlotTests : SceneTest
{
    static SaveGameEntry Saved(int _slot)
    {
        return SaveGameData.Load().GetSaveGameEntry(_slot);
    }

    [Fact]
    public void KeysButtonsAndSwipesTurnBetweenTheSlots()
    {
        StartGame(2);
        SelectableGame marble = Find<SelectableGame>();
        // Slot 1 shows first, and LeftArrow keeps it there because there is no slot below 1.
        Frames(40);
        Assert.Equal(1, marble.m_gameIdx);
        Assert.Contains("No saved game", Host.ScreenText);
        Press(KeyCode.LeftArrow);
        Host.Frame();
        Assert.Equal(1, marble.m_gameIdx);
        Press(KeyCode.RightArrow);
        Host.Frame();
        Assert.Equal(2, marble.m_gameIdx);
        // Each turn gets 40 frames to finish before the next input. The upper-right click goes
        // forward, a 200-pixel swipe to the right goes back, and the upper-left click goes back
        // again.
        Frames(40);
        Host.Click(1190, 98);
        Host.Frame();
        Assert.Equal(3, marble.m_gameIdx);
        Frames(40);
        Host.SetTouch(1, 1000, 300);
        Host.Frame();
        Host.SetTouch(1, 1200, 300);
        Host.Frame();
        Host.LiftTouch(1);
        Host.Frame();
        Assert.Equal(2, marble.m_gameIdx);
        Frames(40);
        Host.Click(90, 98);
        Host.Frame();
        Assert.Equal(1, marble.m_gameIdx);
    }

    [Fact]
    public void WithNoGameYetTheSlotsOpenOnTheFirst()
    {
        // With Game.instance cleared and the slot scene built on its own, the selection still
        // starts on slot 1.
        Game.instance = null;
        Scene(Levels.SaveSlots);
        Assert.Equal(1, Find<SelectableGame>().m_gameIdx);
    }

    [Fact]
    public void ReturnStartsANewSlotAndAClickContinuesASavedOne()
    {
        SaveGameData saves = SaveGameData.Load();
        // Slot 2 is saved at level 4 before the game starts. Return on the empty slot 1 then
        // creates it at level 3, and a click on the shown slot 2 continues it on level 4.
        saves.CreateSaveGameEntry(2).m_level = 4;
        saves.Save();
        StartGame(2);
        Frames(40);
        Press(KeyCode.Return);
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(1, Game.instance.m_currentLevelIndex);
        Assert.Equal(3, Saved(1).m_level);

        Game.instance.ShowSaveGameSelect();
        Frames(40);
        Press(KeyCode.RightArrow);
        Frames(40);
        Assert.DoesNotContain("No saved game", Host.ScreenText);
        Host.Click(640, 360);
        Host.Frame();
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal(2, Game.instance.m_currentLevelIndex);
    }

    [Fact]
    public void ClickingTheRemoveMarkerDeletesTheShownSlot()
    {
        SaveGameData.Load().CreateSaveGameEntry(1);
        StartGame(2);
        Frames(40);
        Assert.NotNull(Find<RemoveSaveGame>());
        // This click hits the remove marker. Within two frames the marker is gone and slot 1 is
        // deleted both in memory and on disk, and after the 40-frame turn the empty-slot text
        // shows.
        Host.Click(889, 485);
        Frames(2);
        Assert.Null(Find<RemoveSaveGame>());
        Assert.Null(Game.instance.m_gameSaveGames.GetSaveGameEntry(1));
        Assert.Null(Saved(1));
        Frames(40);
        Assert.Contains("No saved game", Host.ScreenText);
    }
}
