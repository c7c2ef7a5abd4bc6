/*
 * Builds each level's objects in code and hands a builder for each level index to
 * Host.RegisterLevel, so Register has to run before the first level starts. Every builder places
 * objects through Make and gets its camera from MainCamera. Level 0 only creates the Game object,
 * and Game then loads the menu. The menu, save-slot and intro builders fill in their scripts'
 * public fields directly. Ball and FollowingCamera set up the play pieces that FirstLevel and
 * Ending share.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's levels, built in code as the engine's scenes would hold them: 0 start, 1 main menu,
/// 2 save slots, 3 intro, 4 the first level, 5 the ending.
/// </summary>
public static class Levels
{
    public static void Register()
    {
        // Level 0 holds nothing but this object: Game.Awake adds the parts that persist across
        // loads, and Game.Start loads level 1.
        Host.RegisterLevel(0, () => new GameObject("Game").AddComponent<Game>());
        Host.RegisterLevel(1, MainMenu);
        Host.RegisterLevel(2, SaveSlots);
        Host.RegisterLevel(3, Intro);
        Host.RegisterLevel(4, FirstLevel);
        Host.RegisterLevel(5, Ending);
    }

    public static GameObject Make(string _name, Vector3 _position)
    {
        GameObject go = new GameObject(_name);
        go.transform.position = _position;
        return go;
    }

    public static Camera MainCamera(Vector3 _position)
    {
        GameObject go = Make("Main Camera", _position);
        // The "MainCamera" tag is what Unity's Camera.main looks for, so each level gets exactly
        // the camera that lookup returns.
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    static void MainMenu()
    {
        MainMenuCamera cam = MainCamera(new Vector3(0, 0, 100)).gameObject.AddComponent<MainMenuCamera>();
        cam.m_positions = new Vector2[] { new Vector2(0, 0), new Vector2(-20, 0) };
        MainMenu menu = Make("Menu", Vector3.zero).AddComponent<MainMenu>();
        // Button centres the two boxes 0.8 above and 0.8 below the origin, and each is 3 by 1 by
        // 0.5, so there is a 0.6 gap between them.
        menu.m_startBtn = Button("StartButton", 0.8f);
        menu.m_exitBtn = Button("ExitButton", -0.8f);
        menu.m_startBtnLight = menu.m_startBtn.gameObject.AddComponent<Light>();
        menu.m_exitBtnLight = menu.m_exitBtn.gameObject.AddComponent<Light>();
        // The chained assignment sets both lights to zero intensity, so neither button starts lit.
        menu.m_startBtnLight.intensity = menu.m_exitBtnLight.intensity = 0;
    }

    static BoxCollider Button(string _name, float _y)
    {
        BoxCollider button = Make(_name, new Vector3(0, _y, 0)).AddComponent<BoxCollider>();
        button.size = new Vector3(3, 1, 0.5f);
        return button;
    }

    public static void SaveSlots()
    {
        LevelSelectCamera cam = MainCamera(Vector3.zero).gameObject.AddComponent<LevelSelectCamera>();
        cam.m_cameraPosition = new Vector3(0, 0, -5);
        GameObject marble = Make("Marble", Vector3.zero);
        marble.AddComponent<SphereCollider>().radius = 1;
        marble.AddComponent<SelectableGame>();
        // This object is not made through Make, so it is not given a position; it is only stored
        // below as m_removeSaveGamePrefab.
        GameObject remove = Host.Asset(new GameObject("RemoveSaveGame"));
        remove.AddComponent<SphereCollider>();
        remove.AddComponent<RemoveSaveGame>();
        GameSelect select = Make("GameSelect", Vector3.zero).AddComponent<GameSelect>();
        select.m_gameSelectMarble = marble.transform;
        select.m_newNumberPosition = new Vector3(0, 0, -1);
        select.m_removeSaveGamePrefab = remove.transform;
        select.m_removeSaveGamePosition = new Vector3(2, 1, 0);
        // GetResource returns null when the resource is missing, and then the field stays null.
        select.m_skin = Helpers.GetResource<GUISkin>("ui/Skin");
        select.m_textStyle = "SaveText";
        select.m_barBackground = Helpers.GetResource<Texture2D>("ui/Bar");
    }

    static void Intro()
    {
        MainCamera(new Vector3(0, 0, -10));
        GameObject intro = Make("Intro", Vector3.zero);
        intro.AddComponent<GameStory>().m_colors = new Color[] { Color.white, Color.green, Color.blue, Color.magenta };
        SkipOnTouch skip = intro.AddComponent<SkipOnTouch>();
        skip.m_holdToSkipSkin = Helpers.GetResource<GUISkin>("ui/Skin");
        skip.m_styleName = "SkipText";
        // Both the skip and the timed change lead to index 4, the first level, so either way the
        // intro ends there.
        skip.m_levelIdx = 4;
        intro.AddComponent<TimedLevelChange>().m_levelIdx = 4;
    }

    /// <summary>The ball at _position, with its mesh, hit sound and beam, and a ground under it.</summary>
    public static PlayerController2 Ball(Vector3 _position)
    {
        GameObject ball = Make("Player", _position);
        ball.tag = "Player";
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>();
        PlayerController2 pc = ball.AddComponent<PlayerController2>();
        pc.force = 10;
        pc.m_jumpAcceleration = 1;
        pc.m_hitAudio = ball.AddComponent<AudioSource>();
        GameObject mesh = Make("Mesh", _position);
        // Mesh and Beam are made at _position and then parented; Unity keeps the world position
        // when the parent is set, so both sit at the ball's centre.
        mesh.transform.parent = ball.transform;
        pc.meshRenderer = mesh.AddComponent<MeshRenderer>();
        GameObject beam = Make("Beam", _position);
        beam.transform.parent = ball.transform;
        beam.AddComponent<MeshRenderer>();
        pc.m_beamFX = beam.AddComponent<ParticleController>();
        // The ground is always at the world origin, whatever _position is: top face at y = 0
        // (centre -0.5, height 1), 20 wide and 6 deep. A ball at y 0.5 with the default sphere
        // radius of 0.5 rests on it.
        Make("Ground", new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(20, 1, 6);
        return pc;
    }

    static MarbelousCamera FollowingCamera(Transform _player)
    {
        // The start position uses the same offset as m_CameraOffset, so the camera begins where it
        // will follow from; for a ball at (0, 0.5, 0) that is (0, 3.5, 10).
        MarbelousCamera cam = MainCamera(_player.position + new Vector3(0, 3, 10)).gameObject.AddComponent<MarbelousCamera>();
        cam.m_playerTransform = _player;
        cam.m_CameraOffset = new Vector3(0, 3, 10);
        cam.m_damping = 3;
        cam.m_run = true;
        return cam;
    }

    static void FirstLevel()
    {
        PlayerController2 ball = Ball(new Vector3(0, 0.5f, 0));
        FollowingCamera(ball.transform);
        LevelLeaveDetector leave = Make("LevelLeaveDetector", Vector3.zero).AddComponent<LevelLeaveDetector>();
        // The bounds run over x -20 to 20, y -5 to 15 and z -10 to 10, and m_returnPosition is the
        // ball's start position.
        leave.m_bounds = new Bounds(new Vector3(0, 5, 0), new Vector3(40, 20, 20));
        leave.m_returnPosition = new Vector3(0, 0.5f, 0);
        Make("Gate", new Vector3(-8, 1, 0)).AddComponent<LevelGate>();
        GameObject coin = Make("Collectable", new Vector3(-3, 0.5f, 0));
        coin.tag = "Collectable";
        coin.AddComponent<SphereCollider>().isTrigger = true;
        coin.AddComponent<Collectable>();

        GameObject platform = Make("Platform", new Vector3(12, -0.25f, 0));
        platform.tag = "Moving";
        platform.AddComponent<BoxCollider>().size = new Vector3(2, 0.5f, 2);
        platform.AddComponent<MeshRenderer>();
        platform.AddComponent<ColoredMesh>();
        // Adding ColoredMesh also added a Rigidbody through its RequireComponent, so rigidbody is
        // not null on this line.
        platform.rigidbody.isKinematic = true;
        PathWalker walker = Make("PlatformPath", new Vector3(12, -0.25f, 0)).AddComponent<PathWalker>();
        walker.m_coloredMesh = platform.GetComponent<ColoredMesh>();
        walker.m_walk = true;
        walker.m_speed = 1;
        // The four positions are the corners of a 3-by-2 rectangle in the x-y plane, each paired
        // with one of colour indices 1 to 4.
        walker.m_pathElements = Path(new Vector3(0, 0, 0), 1, new Vector3(3, 0, 0), 2, new Vector3(3, 2, 0), 3, new Vector3(0, 2, 0), 4);
        Make("RenderSettings", Vector3.zero).AddComponent<LevelRenderSettings>();
    }

    /// <summary>Path elements from pairs of position and colour index.</summary>
    public static List<PathElement> Path(params object[] _pairs)
    {
        // Arguments are read two at a time: a Vector3, then a boxed int. A float index fails the
        // cast, and an odd count throws on the missing last index; for example, Path(a, 1, b, 2)
        // gives two elements.
        List<PathElement> path = new List<PathElement>();
        for (int i = 0; i < _pairs.Length; i += 2)
        {
            path.Add(new PathElement { m_position = (Vector3)_pairs[i], m_color = (int)_pairs[i + 1] });
        }
        return path;
    }

    static void Ending()
    {
        PlayerController2 ball = Ball(new Vector3(0, 0.5f, 0));
        FollowingCamera(ball.transform);
        // Unlike in FirstLevel, this detector's bounds and return position are left at their
        // defaults.
        Make("LevelLeaveDetector", Vector3.zero).AddComponent<LevelLeaveDetector>();
        Make("NoGravity", Vector3.zero).AddComponent<DisableGravity>().m_usePlayer = true;
        PlayerEndSequenceMainController end = Make("Ending", Vector3.zero).AddComponent<PlayerEndSequenceMainController>();
        end.m_skin = Helpers.GetResource<GUISkin>("ui/Skin");
        end.m_exitFlare = Make("ExitFlare", new Vector3(0, 60, 0)).AddComponent<LensFlare>();
        // The exit flare is 60 units above the origin and starts at zero brightness, so it cannot
        // be seen at first.
        end.m_exitFlare.brightness = 0;
        end.m_endSwarm = Make("Swarm", new Vector3(0, -20, 0)).AddComponent<Swarm>();
        // The swarm element is handed over only as a transform, through Host.Asset, in the same
        // way as the save slots' remove object.
        end.m_endSwarm.m_swarmElement = Host.Asset(new GameObject("SwarmElement")).transform;
    }
}
