using System;

/// <summary>
/// An offer task from the game's server; JsonUtility fills the public fields.
/// </summary>
[Serializable]
public class GameTask
{
    public int id;
    public string package_name;
    public int status;
    public int type;
    public int value;
}

[Serializable]
public class GameTaskAPI
{
    public GameTask[] gameTasks;
}
