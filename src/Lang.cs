/*
 * Maps text keys to English strings through one shared instance; only the eight mode and
 * difficulty keys listed here are known.
 */
using System.Collections.Generic;

/// <summary>
/// The game's texts by key, in English.
/// </summary>
public class Lang
{
    public static Lang instance = new Lang();

    private readonly Dictionary<string, string> _english = new Dictionary<string, string>
    {
        { "mods_mod1", "Mode 1" },
        { "mods_mod2", "Mode 2" },
        { "mods_mod3", "Mode 3" },
        { "mods_mod4", "Mode 4" },
        { "mods_easy", "Easy" },
        { "mods_medium", "Medium" },
        { "mods_hard", "Hard" },
        { "mods_iced", "Iced" }
    };

    public string getKey(string key)
    {
        // A key that is not in the table throws KeyNotFoundException instead of giving null or the
        // key.
        return _english[key];
    }
}
