using UnityEngine;

/// <summary>
/// One save slot: the level to continue at, the time played and the time of the last play (ticks).
/// </summary>
public class SaveGameEntry
{
    public int m_level;
    public long m_playTime;
    public long m_timeStamp;
    public int m_deaths;
}

/// <summary>
/// The three save slots, kept in one file under Application.persistentDataPath: a line a saved
/// slot, holding its number, level, play time, time stamp and deaths.
/// </summary>
public class SaveGameData
{
    public const int kFirstGameLevel = 3;

    SaveGameEntry[] m_entries = new SaveGameEntry[4];

    static string FilePath
    {
        get { return System.IO.Path.Combine(Application.persistentDataPath, "savegames.txt"); }
    }

    public static SaveGameData Load()
    {
        SaveGameData data = new SaveGameData();
        if (System.IO.File.Exists(FilePath))
        {
            foreach (string line in System.IO.File.ReadAllLines(FilePath))
            {
                string[] v = line.Split(' ');
                data.m_entries[int.Parse(v[0])] = new SaveGameEntry { m_level = int.Parse(v[1]), m_playTime = long.Parse(v[2]), m_timeStamp = long.Parse(v[3]), m_deaths = int.Parse(v[4]) };
            }
        }
        return data;
    }

    public void Save()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 1; i < m_entries.Length; i++)
        {
            SaveGameEntry e = m_entries[i];
            if (e != null)
            {
                sb.AppendLine(i + " " + e.m_level + " " + e.m_playTime + " " + e.m_timeStamp + " " + e.m_deaths);
            }
        }
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        System.IO.File.WriteAllText(FilePath, sb.ToString());
    }

    /// <summary>Slot _n's entry (1 to 3), or null while it holds no save.</summary>
    public SaveGameEntry GetSaveGameEntry(int _n)
    {
        return _n > 0 && _n < m_entries.Length ? m_entries[_n] : null;
    }

    /// <summary>Starts slot _n at the first level after the save-slot screen, and saves.</summary>
    public SaveGameEntry CreateSaveGameEntry(int _n)
    {
        m_entries[_n] = new SaveGameEntry { m_level = kFirstGameLevel, m_timeStamp = System.DateTime.UtcNow.Ticks };
        Save();
        return m_entries[_n];
    }

    public void RemoveSaveGameEntry(int _n)
    {
        m_entries[_n] = null;
        Save();
    }
}

public static class GSaveGames
{
    /// <summary>Deletes slot _n of the game's saves and saves.</summary>
    public static void RemoveSaveGameEntry(int _n)
    {
        Game.instance.m_gameSaveGames.RemoveSaveGameEntry(_n);
    }
}
