/*
 * Checks the touch indicator's markers, the intro level's hold-to-skip countdown and its timed
 * change of level, and GameStory's message lookup. Every test is started through StartGame.
 */
using UnityEngine;
using System.Linq;
using Xunit;

public class IntroTests : SceneTest
{
    [Fact]
    public void TouchFeedbackMarksFingersAndTheMovePad()
    {
        StartGame();
        TouchIndicator ti = Find<TouchIndicator>();
        Host.SetTouch(4, 300, 200);
        Frames(2);
        // Single fails unless exactly one control draws the touch texture, so one finger must give
        // one marker, centred on the finger.
        GUIControl marker = Host.Controls.Single(c => c.Texture == ti.m_touchTexture);
        Assert.Equal(new Vector2(300, 200), marker.Center);
        GOptions.ShowTouchFeedBack = false;
        Host.Frame();
        Assert.DoesNotContain(Host.Controls, c => c.Texture == ti.m_touchTexture);

        GOptions.ShowTouchFeedBack = true;
        Host.LiftTouch(4);
        // Level 4 adds the move pad. The pad stays where finger 5 first touched, while the marker
        // follows the finger to x = 230.
        GLevels.LoadLevel(4);
        Frames(2);
        Host.SetTouch(5, 200, 300);
        Frames(2);
        Host.SetTouch(5, 230, 300);
        Host.Frame();
        Assert.Equal(new Vector2(200, 300), Host.Controls.Single(c => c.Texture == ti.m_padTexture).Center);
        Assert.Equal(new Vector2(230, 300), Host.Controls.Single(c => c.Texture == ti.m_touchTexture).Center);
    }

    [Fact]
    public void HoldingATouchCountsDownAndSkipsTheIntro()
    {
        StartGame(3);
        Host.Frame();
        Assert.DoesNotContain("Skipping", Host.ScreenText);
        // Holding a finger on the intro shows "Skipping in 3", then "2" after 60 frames. After 90
        // more frames level 4 is loaded.
        Host.SetTouch(1, 600, 300);
        Host.Frame();
        Assert.Contains("Skipping in 3", Host.ScreenText);
        Frames(60);
        Assert.Contains("Skipping in 2", Host.ScreenText);
        Frames(90);
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void TheIntroChangesLevelAfterItsTime()
    {
        StartGame(3);
        // Without input, the intro changes to level 4 between 1995 and 2005 frames after it
        // opened.
        Frames(1995);
        Assert.Equal(3, Application.loadedLevel);
        Frames(10);
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void GameStoryFindsMessagesByConversationAndIndex()
    {
        StartGame(3);
        Host.Frame();
        GameStory story = Find<GameStory>();
        // Messages are found by conversation first and index second. A missing index or a missing
        // conversation returns null.
        StoryMessage m = story.GetStoryMessage(1, 2);
        Assert.Equal("Follow the light.", m.m_text);
        Assert.Equal(Color.white, story.GetForegroundColor(m.m_color + 4));
        Assert.Equal("Something is calling from far above.", story.GetStoryMessage(0, 1).m_text);
        Assert.Null(story.GetStoryMessage(0, 2));
        Assert.Null(story.GetStoryMessage(7, 0));
    }
}
