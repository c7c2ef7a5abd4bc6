using UnityEngine;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty stand-in engine, with its own save folder and default options, and fails if a script threw.</summary>
public abstract class SceneTest : System.IDisposable
{
    protected SceneTest()
    {
        Host.Reset();
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "marble-tests", System.Guid.NewGuid().ToString());
        GOptions.IsOptionsDialogVisible = false;
        GOptions.IsMusicOn = GOptions.IsSoundOn = GOptions.ShowTouchFeedBack = true;
        GOptions.SetQuality(2);
        GLoca.currentLanguage = ELanguages.English;
        GPlayer.SetCanChangeColor(true);
        GCamera.SetDesiredCameraDistance(GCamera.kDefaultDistance, Vector2.zero);
        MainMenu.menuIdx = 0;
    }

    public void Dispose()
    {
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>A scene with the ball on its ground, the colours, and what _extra adds.</summary>
    protected static PlayerController2 BallScene(Vector3 _ball, System.Action _extra)
    {
        PlayerController2 pc = null;
        Scene(() =>
        {
            pc = Levels.Ball(_ball);
            Levels.Make("Materials", Vector3.zero).AddComponent<MaterialProvider>();
            _extra();
        });
        return pc;
    }

    protected static GameObject Box(string _name, Vector3 _position, Vector3 _size)
    {
        GameObject go = Levels.Make(_name, _position);
        go.AddComponent<BoxCollider>().size = _size;
        return go;
    }

    protected static void Frames(int _n)
    {
        for (int i = 0; i < _n; i++) Host.Frame();
    }

    /// <summary>Builds a scene as level 0 and runs its first frame.</summary>
    protected static void Scene(System.Action _build)
    {
        Host.RegisterLevel(0, _build);
        Host.Start();
        Host.Frame();
    }

    /// <summary>Starts the example's game, as the program does, and opens level _level through the game's own calls.</summary>
    protected static void StartGame(int _level = 1)
    {
        Levels.Register();
        Host.Start();
        Frames(2);
        if (_level != 1) { GLevels.LoadLevel(_level); Host.Frame(); }
    }

    protected static void Press(params KeyCode[] _keys)
    {
        Hold(1, _keys);
    }

    protected static void Hold(int _frames, params KeyCode[] _keys)
    {
        Host.SetKeys(_keys);
        Frames(_frames);
        Host.SetKeys();
    }

    protected static void Click(string _text, int _nth = 0)
    {
        GUIControl c = Host.Controls.Where(x => x.Text == _text).ElementAt(_nth);
        Host.Click(c.Center.x, c.Center.y);
        Host.Frame();
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType(typeof(T)) as T;
    }
}
