using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// The start: does the Unity player's part on the stand-ins. It starts the offer server stand-in, builds the
// start scene, runs frames, then takes commands from standard input, "<object path> <method> [argument]", each
// sent as a button's click would be, and prints the screen's texts after each.
OfferServer server = new OfferServer(Environment.GetEnvironmentVariable("OFFER_TASKS"));
StringUtils.GAME_TASK = server.Url + "api/game_tasks";
Scenes.BuildStart();
Settle();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length < 2)
        continue;
    try
    {
        GameObject target = GameObject.Find(words[0]);
        if (target == null)
            Console.WriteLine("No object " + words[0]);
        else
            target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
        Settle();
    }
    catch (Exception e)
    {
        Console.WriteLine(e.GetType().Name + ": " + e.Message);
    }
    foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        Console.WriteLine(text.gameObject.path + ": " + text.text);
}

// Runs frames until nothing waits for one, as the player does between two taps.
static void Settle()
{
    Stopwatch clock = Stopwatch.StartNew();
    do
    {
        PlayerLoop.RunFrame();
        Thread.Sleep(10);
    } while (PlayerLoop.Pending && clock.Elapsed.TotalSeconds < 30);
}
