// What the stand-ins for outside services did (ads loaded and shown, notifications scheduled, screens
// reported), printed as it happens and kept for the tests.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StandInLog
{
    public static readonly List<string> Entries = new List<string>();

    internal static void Add(string entry)
    {
        Entries.Add(entry);
        Debug.Log(entry);
    }

    // An ad network's answer to a load, on a later frame as its reply comes: an empty id fails.
    internal static void Reply(string ad, string id, Action loaded, Action<string> failed) => PlayerLoop.Later(() =>
    {
        if (string.IsNullOrEmpty(id))
        {
            Add(ad + " failed to load: no placement id");
            failed?.Invoke("no placement id");
            return;
        }
        Add(ad + " loaded: " + id);
        loaded();
    });
}
