using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// Plays the engine's part: builds the levels, starts level 0, then runs one frame for each line of
/// standard input. A line names the keys held in that frame (e.g. "Return"), or is "click X Y",
/// "touch ID X Y" (a finger down or moved; a finger not named again is lifted) or "wait N" (N frames
/// with no input); X and Y are screen pixels from the bottom left. After each frame it prints the
/// log, the level when a new one is loaded and the screen's text when it changes.
/// </summary>
public static class Program
{
    static int s_level = -1;
    static string s_screen = "";

    public static void Main()
    {
        Levels.Register();
        Host.Start();
        Print();
        string line;
        while (!Host.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int frames = 1, finger = -1;
            Host.SetKeys();
            if (w.Length == 2 && w[0] == "wait") frames = int.Parse(w[1]);
            else if (w.Length == 3 && w[0] == "click") Host.Click(float.Parse(w[1]), float.Parse(w[2]));
            else if (w.Length == 4 && w[0] == "touch") Host.SetTouch(finger = int.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]));
            else Host.SetKeys(w.Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k)).ToArray());
            foreach (int id in Host.TouchIds) if (id != finger) Host.LiftTouch(id);
            for (int i = 0; i < frames && !Host.HasQuit; i++)
            {
                Host.Frame();
                Print();
            }
        }
        if (Host.HasQuit) Console.WriteLine("quit");
    }

    static void Print()
    {
        foreach (string l in Host.Log) Console.WriteLine(l);
        Host.Log.Clear();
        if (Application.loadedLevel != s_level)
        {
            s_level = Application.loadedLevel;
            Console.WriteLine("level " + s_level);
        }
        string screen = string.Join("\n", Host.Controls.Where(c => c.Texture == null)
            .Select(c => string.Format("  {0} @{1:0},{2:0}", c.Text == "" ? "[button]" : c.Text, c.Center.x, c.Center.y)));
        if (screen != s_screen)
        {
            s_screen = screen;
            Console.WriteLine("screen:\n" + screen);
        }
    }
}
