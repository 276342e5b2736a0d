using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// A level of a mode's group; finished once PlayerPrefs holds 1 under "Game.levelFinished" and its id.
/// </summary>
public class Level
{
    public int id;
    public int mode;
    public string group;

    public bool finished
    {
        get { return PlayerPrefs.GetInt("Game.levelFinished" + id) == 1; }
    }
}

/// <summary>
/// The level list, read once from StreamingAssets/levels.txt: a level a line, "mode group", its id the line's
/// number.
/// </summary>
public class LevelsManager
{
    public static int selectedLevelMode;

    public static List<Level> levels = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "levels.txt"))
        .Select(line => line.Split(' '))
        .Select((parts, i) => new Level { id = i + 1, mode = int.Parse(parts[0]), group = parts[1] })
        .ToList();

    public static int getModLevelCount(int mod)
    {
        return levels.Count(level => level.mode == mod);
    }

    public static int getFinishedLevel(int mod)
    {
        return levels.Count(level => level.mode == mod && level.finished);
    }

    /// <summary>
    /// Mode 1 is always open; a later mode opens once every level of the mode before it is finished.
    /// </summary>
    public static bool isModActive(int mod)
    {
        return mod == 1 || getFinishedLevel(mod - 1) == getModLevelCount(mod - 1);
    }
}
