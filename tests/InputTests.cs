/*
 * Runs GInput alone in a one-object scene. Key and touch mappings raise OnKeyDown and OnKeyUp by
 * mapping name, and lifted touches can raise OnSwipeEvent. Each event is written into m_events as
 * text, so a test can compare the exact order.
 */
using UnityEngine;
using System.Collections.Generic;
using Xunit;

public class InputTests : SceneTest
{
    /// <summary>
    /// Filled by the handlers added in the constructor. The list is fresh for each test, because
    /// xunit creates a new instance for every test.
    /// </summary>
    List<string> m_events = new List<string>();

    public InputTests()
    {
        Scene(() => Levels.Make("Input", Vector3.zero).AddComponent<GInput>());
        // The down entry ends in " touch" only when GetTouch finds a touch for that mapping, which
        // tells key presses and touches apart.
        GInput.OnKeyDown += n => m_events.Add("down " + n + (GInput.GetTouch(n) != null ? " touch" : ""));
        GInput.OnKeyUp += n => m_events.Add("up " + n);
        GInput.OnSwipeEvent += t => m_events.Add("swipe " + t.GetSwipeDirection());
    }

    /// <summary>
    /// Sets or moves finger _id and runs a frame so GInput sees the change.
    /// </summary>
    void Touch(int _id, float _x, float _y)
    {
        Host.SetTouch(_id, _x, _y);
        Host.Frame();
    }

    void Lift(int _id)
    {
        Host.LiftTouch(_id);
        Host.Frame();
    }

    [Fact]
    public void AKeyMappingRaisesDownAndUpByName()
    {
        // Space maps to "Jump". Down fires in the pressed frame, and up fires in the next frame
        // after the key is released.
        Press(KeyCode.Space);
        Assert.Equal(new[] { "down Jump" }, m_events);
        Host.Frame();
        Assert.Equal(new[] { "down Jump", "up Jump" }, m_events);
    }

    [Fact]
    public void ATouchInAMappingsAreaHoldsItUntilReleased()
    {
        Touch(1, 100, 300);
        Assert.Equal(new[] { "down Move touch" }, m_events);
        // Moving 12 pixels right gives an axis of 0.25, that is 12 / 48.
        Touch(1, 112, 300);
        Assert.Equal(0.25f, GInput.GetTouch("Move").GetHorizontalAxis(), 3);
        Lift(1);
        Assert.Equal(new[] { "down Move touch", "up Move" }, m_events);
        Assert.Null(GInput.GetTouch("Move"));
    }

    [Fact]
    public void ATapFiresItsMappingAndASwipeDoesNot()
    {
        // A touch at x = 1000 falls in the Jump area. After the touch and lift only down has
        // fired, and up follows one frame later.
        Touch(2, 1000, 300);
        Lift(2);
        Assert.Equal(new[] { "down Jump touch" }, m_events);
        Host.Frame();
        Assert.Equal(new[] { "down Jump touch", "up Jump" }, m_events);
        Assert.Null(GInput.GetTouch("Jump"));
        m_events.Clear();
        // Dragging 200 pixels downward before lifting makes a swipe, so only the swipe event fires
        // and Jump gets neither down nor up.
        Touch(3, 1000, 300);
        Touch(3, 1000, 100);
        Lift(3);
        Assert.Equal(new[] { "swipe Down" }, m_events);
    }

    [Fact]
    public void SwipeDirectionsAndTheHorizontalAxisFollowTheFingersTravel()
    {
        TouchInformation ti = new TouchInformation(0, new Vector2(100, 100));
        // All five end points start from (100, 100). A travel of 60 along one axis names that
        // direction, while 30 pixels right gives None.
        foreach (var (x, y, swipe) in new[] { (160f, 110f, "Right"), (40f, 90f, "Left"), (100f, 160f, "Up"), (90f, 40f, "Down"), (130f, 100f, "None") })
        {
            ti.m_endPosition = new Vector2(x, y);
            Assert.Equal(swipe, ti.GetSwipeDirection().ToString());
        }
        // The end point left over is (130, 100): 30 / 48 = 0.625. At (0, 100) the 100-pixel travel
        // is clamped to -1.
        Assert.Equal(0.625f, ti.GetHorizontalAxis(), 3);
        ti.m_endPosition = new Vector2(0, 100);
        Assert.Equal(-1f, ti.GetHorizontalAxis());
    }
}
