/*
 * Plays level 4 and the ending on level 5 with keys, touches and direct changes to the ball. It
 * checks rolling, jumping, the gate, deaths, colour pickup, moving platforms and the camera. Ball
 * always reads GPlayer.PlayerController, so it follows whichever controller the current level
 * made. Most asserts depend on frame counts, because motion, fades and timers advance only per
 * Host.Frame.
 */
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    static PlayerController2 Ball { get { return GPlayer.PlayerController; } }

    [Fact]
    public void ArrowsRollTheBallAndAReversalDampsItsSpeed()
    {
        StartGame(4);
        Frames(5);
        // On this level, holding RightArrow rolls the ball toward negative x.
        Hold(25, KeyCode.RightArrow);
        Assert.True(Ball.transform.position.x < -0.5f && Ball.rigidbody.velocity.x < -4);
        Assert.True(Ball.IsGrounded);
        float vx = Ball.rigidbody.velocity.x;
        // One frame of the opposite key roughly halves the speed: the new velocity lies between
        // half the old one and 0.3 above that.
        Hold(1, KeyCode.LeftArrow);
        Assert.InRange(Ball.rigidbody.velocity.x, vx / 2, vx / 2 + 0.3f);
    }

    [Fact]
    public void ATouchHeldOnTheLeftRollsTheBallIntoTheGateAndOnlyANewTouchGoesOn()
    {
        StartGame(4);
        Frames(5);
        Host.SetTouch(1, 200, 300);
        Host.Frame();
        // Finger 1 moves 60 pixels right from x = 200, which rolls the ball toward -x like
        // RightArrow does. Held for 200 frames, it brings the ball through the gate.
        Host.SetTouch(1, 260, 300);
        Frames(25);
        Assert.True(Ball.rigidbody.velocity.x < -4);
        Frames(175);
        Assert.Contains("Level complete\nPress a key or touch the screen to go on", Host.ScreenText);
        // The finger already held does not go on. Only the new finger 2 loads level 5, within 25
        // frames.
        Host.SetTouch(2, 900, 300);
        Frames(25);
        Assert.Equal(5, Application.loadedLevel);
    }

    /// <summary>
    /// Lets the ball settle for 40 frames, holds Space for _heldFrames, then samples the ball's y
    /// over 80 frames and returns the highest value.
    /// </summary>
    float JumpHeight(int _heldFrames)
    {
        Frames(40);
        float top = 0;
        Hold(_heldFrames, KeyCode.Space);
        for (int i = 0; i < 80; i++, Host.Frame()) top = Mathf.Max(top, Ball.transform.position.y);
        return top;
    }

    [Fact]
    public void SpaceJumpsWhenGroundedAndHigherWhenHeld()
    {
        StartGame(4);
        // The order matters. The 20-frame jump must go above 2 and the one-frame jump between 0.5
        // and 0.7. The hit volume read after the high landing must be above 0.3 and more than
        // twice the later soft one.
        float high = JumpHeight(20), loud = Ball.m_hitAudio.volume, low = JumpHeight(1);
        Assert.True(high > 2 && low < 0.7f && low > 0.5f, high + " " + low);
        Assert.True(loud > 0.3f && Ball.m_hitAudio.volume < loud / 2);
        // Space held, then a frame with no key, then a fresh press while in the air leaves
        // m_jumpStartTime at -100.
        Hold(15, KeyCode.Space);
        Hold(1);
        Press(KeyCode.Space);
        Assert.Equal(-100, Ball.m_jumpStartTime);
    }

    [Fact]
    public void TheGateDrawsTheBallInShowsTheEndMessageAndSavesProgress()
    {
        StartGame(2);
        // Return on level 2 first starts slot 1, so the progress made on level 4 has a slot to be
        // saved to.
        Press(KeyCode.Return);
        GLevels.LoadLevel(4);
        Frames(5);
        // Sixty frames of RightArrow reach the gate, which disables the ball and shows its beam. A
        // hundred frames later the ball rests within 0.5 of (-8, 2, -3).
        Hold(60, KeyCode.RightArrow);
        Assert.False(Ball.m_enabled);
        Assert.True(Ball.m_beamFX.GetComponent<MeshRenderer>().enabled);
        Frames(100);
        Assert.True(Vector3.Distance(Ball.transform.position, new Vector3(-8, 2, -3)) < 0.5f);
        Assert.Contains("Level complete\nPress a key or touch the screen to go on", Host.ScreenText);
        // A key after the end message sets camera distance 19, and level 5 follows within 25
        // frames. Slot 1 then holds level 5 and 3 to 4 seconds of play.
        Press(KeyCode.Space);
        Assert.Equal(19, GCamera.cameraDistance);
        Frames(25);
        Assert.Equal(5, Application.loadedLevel);
        SaveGameEntry e = SaveGameData.Load().GetSaveGameEntry(1);
        Assert.Equal(5, e.m_level);
        Assert.InRange(System.TimeSpan.FromTicks(e.m_playTime).TotalSeconds, 3, 4);

        Game.instance.ShowSaveGameSelect();
        Frames(2);
        // The slot screen shows play time as minutes and seconds, and the last play as the local
        // short time of the saved ticks.
        Assert.Contains("Played: 00:03", Host.ScreenText);
        Assert.Contains("Last played: " + new System.DateTime(e.m_timeStamp).ToLocalTime().ToShortTimeString(), Host.ScreenText);
    }

    [Fact]
    public void LeavingTheLevelReturnsTheBallAndNotesTheDeath()
    {
        StartGame(4);
        // Slot 1 is made current by hand, so the death can be recorded without going through the
        // menus.
        Game.instance.m_currentLevelIndex = 1;
        Game.instance.m_gameSaveGames.CreateSaveGameEntry(1);
        Host.Frame();
        // A diameter of 3 and a fall to y = -20 are both undone in one frame. The ball is back at
        // (0, 0.5, 0), at rest, with diameter 1 and unit scale.
        Ball.SetDiameter(3);
        Ball.transform.position = new Vector3(0, -20, 0);
        Ball.rigidbody.velocity = Vector3.down * 5;
        Host.Frame();
        Assert.Equal(new Vector3(0, 0.5f, 0), Ball.transform.position);
        Assert.Equal(Vector3.zero, Ball.rigidbody.velocity);
        Assert.Equal(1, Ball.GetDiameter());
        Assert.Equal(Vector3.one, Ball.meshRenderer.transform.localScale);
        Frames(5);
        // The death count reaches the saved file within five frames.
        Assert.Equal(1, SaveGameData.Load().GetSaveGameEntry(1).m_deaths);
    }

    [Fact]
    public void RollingIntoACollectableCollectsIt()
    {
        StartGame(4);
        Frames(2);
        Assert.NotNull(Find<Collectable>());
        Hold(40, KeyCode.RightArrow);
        Assert.Null(Find<Collectable>());
    }

    [Fact]
    public void TheBallTakesAPlatformsColourUnlessPickUpIsLocked()
    {
        StartGame(4);
        Host.Frame();
        // At x = 12 the ball sits on the coloured platform and takes its colour 1 within two
        // frames.
        Ball.transform.position = new Vector3(12, 0.5f, 0);
        Frames(2);
        Assert.Equal(1, GPlayer.CurrentPlayerColor);
        Assert.Equal(MaterialProvider.instance.GetMaterial(1), Ball.meshRenderer.sharedMaterial);
        ColoredMesh platform = Find<ColoredMesh>();
        // While colour change is locked, recolouring the platform to 3 leaves the ball at 1. After
        // unlocking, the ball picks up 3 within two frames, and the platform has carried it past x
        // = 12.03.
        GPlayer.SetCanChangeColor(false);
        platform.ColorThisMesh(3);
        Frames(2);
        Assert.Equal(1, GPlayer.CurrentPlayerColor);
        GPlayer.SetCanChangeColor(true);
        Frames(2);
        Assert.Equal(3, GPlayer.CurrentPlayerColor);
        Assert.True(Ball.transform.position.x > 12.03f);
    }

    [Fact]
    public void TheBallRidesAMovingPlatformJumpsAndRollsOffIt()
    {
        StartGame(4);
        Host.Frame();
        Ball.transform.position = new Vector3(12, 0.5f, 0);
        Frames(5);
        Transform platform = Find<ColoredMesh>().transform;
        // A three-frame jump from the platform rises above 0.65 within 40 frames.
        Hold(3, KeyCode.Space);
        float top = 0;
        for (int i = 0; i < 40; i++, Host.Frame()) top = Mathf.Max(top, Ball.transform.position.y);
        Assert.True(top > 0.65f);
        // The ball's offset from the platform then stays within 0.05 for 30 frames, so it rides
        // along. Forty frames of LeftArrow push it over 1.5 past the platform's x.
        float offset = Ball.transform.position.x - platform.position.x;
        Frames(30);
        Assert.InRange(Ball.transform.position.x - platform.position.x, offset - 0.05f, offset + 0.05f);
        Hold(40, KeyCode.LeftArrow);
        Assert.True(Ball.transform.position.x - platform.position.x > 1.5f);
    }

    [Fact]
    public void TheCameraFollowsTheBallAtTheDesiredDistance()
    {
        StartGame(4);
        MarbelousCamera cam = GCamera.marbelousCamera;
        Hold(20, KeyCode.LeftArrow);
        // Brake holds the ball still. After 250 frames the camera sits about 10 along +z from the
        // ball, turned roughly 180 degrees around y.
        Ball.Brake(true);
        Frames(250);
        Assert.Equal(Vector3.zero, Ball.rigidbody.velocity);
        Vector3 offset = cam.transform.position - Ball.transform.position;
        Assert.True(Mathf.Abs(offset.x) < 0.5f && Mathf.Abs(offset.z - 10) < 0.5f);
        Assert.InRange(cam.transform.rotation.eulerAngles.y, 170, 190);
        // The new desired distance of 19 is reached within 100 frames.
        GCamera.SetDesiredCameraDistance(19, Vector2.zero);
        Frames(100);
        Assert.InRange(cam.transform.position.z - Ball.transform.position.z, 18.5f, 19.5f);
    }

    [Fact]
    public void TheEndingPlaysItsStagesToTheEnd()
    {
        StartGame(5);
        Frames(2);
        Assert.False(Ball.m_enabled || Find<LevelLeaveDetector>().enabled);
        // The ending's stages are timed by frames. After 800 frames the music is silent and the
        // ball is above 1 with the swarm off. After 500 more the swarm runs, the ball has risen
        // over 5 and the camera tracks it. The flare lights after another 500, and "The End"
        // appears after 501 more.
        Frames(800);
        Assert.Equal(0, Game.instance.GetComponent<AudioSource>().volume, 2);
        float y = Ball.transform.position.y;
        Assert.True(y > 1 && Find<Swarm>().enabled == false);
        Frames(500);
        Assert.True(Ball.transform.position.y > y + 5 && Find<Swarm>().enabled);
        Assert.Equal(Ball.transform, Camera.main.GetComponent<SmoothLookAt>().target);
        Assert.Equal(0, Find<PlayerEndSequenceMainController>().m_exitFlare.brightness);
        Frames(500);
        Assert.True(Find<PlayerEndSequenceMainController>().m_exitFlare.brightness > 0);
        Assert.DoesNotContain("The End", Host.ScreenText);
        Frames(501);
        Assert.Contains("The End", Host.ScreenText);
        Transform swarm = Find<Swarm>().transform;
        Vector3 before = swarm.position;
        Host.Frame();
        // In a single frame the swarm covers 8 to 9 percent of its distance to the ball.
        float share = Vector3.Distance(before, swarm.position) / Vector3.Distance(before, Ball.transform.position);
        Assert.InRange(share, 0.08f, 0.09f);
    }
}
