using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using SQLite;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, no PlayerPrefs, no partner app and a database holding the shipped rows.
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// Served tasks count as this game's only when they carry this package name; task 3 in
    /// OpenInstallTasksOfThisGameAreKeptAndTheReachedOnesDone carries another one and stays open.
    /// </summary>
    protected const string Package = "com.allavel.game.lolo2018";
    protected static readonly OfferServer Server = new OfferServer();
    /// <summary>
    /// The process id in the folder name keeps test processes that run at the same time from
    /// sharing one database folder.
    /// </summary>
    private static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    protected static SQLiteConnection Db;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        // An empty list means no partner app is installed, which
        // WithoutAPartnerAppItsRequestsAreNotMade checks with zero requests; a test that needs
        // partner apps sets the list itself.
        Environment.SetEnvironmentVariable("ANDROID_PACKAGES", "");
        StringUtils.GAME_TASK = Server.Url + "api/game_tasks";
        PlayerLoop.Clear();
        PlayerPrefs.DeleteAll();
        lock (Server.Tasks) Server.Tasks.Clear();
        // Read only to make the singleton exist; the value is discarded.
        _ = DataManager.Instance;
        // Opened by the first test and kept for the rest of the process.
        Db ??= new SQLiteConnection(Path.Combine(DataPath, StringUtils.DbName));
        // The shipped database is attached under the alias shipped so that each table can be
        // copied with one INSERT ... SELECT; the DETACH below frees the alias, since attaching the
        // same alias again in the next test would fail in SQLite.
        Db.Execute("ATTACH DATABASE ? AS shipped", Path.Combine(Application.streamingAssetsPath, StringUtils.DbName));
        foreach (string table in new[] { "Settings", "PurchaseStore" })
        {
            // Deleting first drops the edits an earlier test made, such as an UPDATE of
            // BannerCategory. SELECT * relies on both copies of the table having the same columns
            // in the same order.
            Db.Execute("DELETE FROM main." + table);
            Db.Execute("INSERT INTO main." + table + " SELECT * FROM shipped." + table);
        }
        Db.Execute("DETACH DATABASE shipped");
    }

    protected static List<string> Log => StandInLog.Entries;

    // Builds the start scene as the start does and runs its frames.
    protected static GameMasterAds StartGame()
    {
        Scenes.BuildStart();
        Frames();
        return GameMasterAds.Instance;
    }

    // Runs frames until nothing waits for one, or until the condition holds.
    protected static void Frames(Func<bool> until = null, double seconds = 15)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // At least one frame always runs. Without a condition the loop stops once
        // PlayerLoop.Pending is false, and with one it stops once until() is true. Either way it
        // gives up after the given seconds without failing, so a wait that timed out shows only in
        // the assertions that follow. The 5 ms sleep lets replies that complete on other threads
        // arrive between frames.
        do
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(5);
        } while ((until == null ? PlayerLoop.Pending : !until()) && clock.Elapsed.TotalSeconds < seconds);
    }

    protected static void Click(string path, string method) => GameObject.Find(path).SendMessage(method);
    protected static string TextAt(string path) => GameObject.Find(path).GetComponent<Text>().text;

    protected static void Finish(int mode)
    {
        foreach (Level level in LevelsManager.levels.Where(l => l.mode == mode))
            PlayerPrefs.SetInt("Game.levelFinished" + level.id, 1);
    }

    /// <summary>
    /// Status -1 is an open task in these tests; a task the game completes comes back with status
    /// 1, as the offer and URLRequest tests check.
    /// </summary>
    protected static void ServeTasks(params (int id, string package, int status, int type, int value)[] tasks)
    {
        lock (Server.Tasks)
            foreach (var t in tasks)
                Server.Tasks.Add(new JsonObject { ["id"] = t.id, ["package_name"] = t.package, ["status"] = t.status, ["type"] = t.type, ["value"] = t.value });
    }
}

public class AdsTests : GameTest
{
    /// <summary>
    /// Banner entries such as "FAN banner shown at BOTTOM" do not end with " shown", so only
    /// interstitial and rewarded shows are counted.
    /// </summary>
    private static List<string> Shown() => Log.Where(e => e.EndsWith(" shown")).ToList();

    [Fact]
    public void StartLoadsTheAdsOfTheSettingsAndSchedulesTheReminder()
    {
        GameMasterAds ads = StartGame();
        Assert.Contains("AppLovin sdk key: applovin-sdk-key", Log);
        Assert.True(AppLovin.HasPreloadedInterstitial());
        Assert.True(ads.GetReloadedRewardedApplovin());
        Assert.True(ads.GetReloadedAdmob());
        Assert.Contains("FAN interstitial loaded: fan-interstitial-placement", Log);
        Assert.Contains("AdMob interstitial loaded: admob-interstitial-unit", Log);
        Assert.Contains("FAN banner shown at BOTTOM", Log);
        Assert.DoesNotContain("AdMob banner shown at Bottom", Log);
        // The reminder is scheduled twelve hours ahead; only the prefix is compared because the
        // rest of the entry is not fixed.
        Assert.Contains(Log, e => e.StartsWith("Notification 1 in 12:00:00: "));

        // After start, category 2 and a reload switch the banner from FAN to AdMob, which the
        // DoesNotContain above rules out at start.
        Db.Execute("UPDATE Settings SET ValueInt = ? WHERE Name = ?", 2, "BannerCategory");
        ads.LoadBanner();
        Frames();
        Assert.Contains("AdMob banner shown at Bottom", Log);
    }

    [Fact]
    public void InterstitialsFollowTheirSortAndWrapRound()
    {
        // With the sort 4,2,3,1 the expected list below reads: 4 shows FAN, 2 shows nothing, 3
        // shows AdMob, 1 shows AppLovin, and the fifth call wraps back to 4 and FAN.
        Db.Execute("UPDATE Settings SET ValueString = ? WHERE Name = ?", "4,2,3,1", "InterstitialSort");
        GameMasterAds ads = StartGame();
        foreach (string expected in new[] { "FAN interstitial shown", null, "AdMob interstitial shown", "AppLovin interstitial shown", "FAN interstitial shown" })
        {
            int before = Shown().Count;
            ads.ShowInterstital();
            Frames();
            // SingleOrDefault makes each call show exactly one interstitial or none; two new
            // entries would throw.
            Assert.Equal(expected, Shown().Skip(before).SingleOrDefault());
        }
    }

    [Fact]
    public void NoInterstitialShowsWithNoAds()
    {
        PlayerPrefs.SetInt("Game.noAds", 1);
        GameMasterAds ads = StartGame();
        for (int i = 0; i < 3; i++)
            ads.ShowInterstital();
        Frames();
        Assert.Empty(Shown());
    }

    [Fact]
    public void RewardedVideoFollowsItsSortAndPaysOnALaterFrame()
    {
        GameMasterAds ads = StartGame();
        ads.ShowRewardedVideo();
        // The reward is not paid during the call; after the frames it is 10 gold.
        Assert.Equal(0, GoldManager.count());
        Frames();
        Assert.Equal(new[] { "AdMob rewarded shown" }, Shown());
        Assert.Equal(10, GoldManager.count());
        // Closing the video asked AdMob for the next one.
        Assert.True(ads.GetReloadedAdmob());

        // The second video comes from AppLovin, and the gold reaches 20 at 10 per video.
        ads.ShowRewardedVideo();
        Frames();
        Assert.Equal("AppLovin rewarded shown", Shown().Last());
        Assert.Equal(20, GoldManager.count());
    }

    [Fact]
    public void RewardedVideoFallsBackToAppLovinWhenAdMobIsNotLoaded()
    {
        // Both calls run in the same frame. The first uses AdMob, and the second falls back to
        // AppLovin, since AdMob has had no frame to reload.
        Db.Execute("UPDATE Settings SET ValueString = ? WHERE Name = ?", "1", "RewardedSort");
        GameMasterAds ads = StartGame();
        ads.ShowRewardedVideo();
        ads.ShowRewardedVideo();
        Frames();
        Assert.Equal(new[] { "AdMob rewarded shown", "AppLovin rewarded shown" }, Shown());
        Assert.Equal(20, GoldManager.count());
    }

    [Fact]
    public void AppLovinPaysOnlyOnRewardApproved()
    {
        GameMasterAds ads = StartGame();
        GameObject listener = GameObject.Find("GameMasterAds");
        // An event whose name only begins with REWARDAPPROVED pays nothing and leaves the rewarded
        // AppLovin ad loaded.
        listener.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO");
        Frames();
        Assert.Equal(0, GoldManager.count());
        Assert.True(ads.GetReloadedRewardedApplovin());

        listener.SendMessage("onAppLovinEventReceived", "REWARDAPPROVED");
        Frames();
        Assert.Equal(10, GoldManager.count());
        Assert.False(ads.GetReloadedRewardedApplovin());
    }

    [Fact]
    public void DestroyAllAdsRemovesTheBannersAndKeepsAdsOffOnceBought()
    {
        GameMasterAds ads = StartGame();
        Db.Execute("UPDATE Settings SET ValueInt = ? WHERE Name = ?", 2, "BannerCategory");
        ads.LoadBanner();
        Frames();
        // Once the no-ads product is active, loading a banner and showing an interstitial add no
        // log entry, so the count taken below stays the same.
        Db.Execute("UPDATE PurchaseStore SET Active = ? WHERE ProductId = ?", 1, IAPManager.noAdsProduct);
        ads.DestroyAllAds();
        Assert.Contains("FAN banner disposed", Log);
        Assert.Contains("AdMob banner destroyed", Log);

        int logged = Log.Count;
        ads.LoadBanner();
        ads.ShowInterstital();
        Frames();
        Assert.Equal(logged, Log.Count);
    }
}

public class OfferTests : GameTest
{
    [Fact]
    public void OpenInstallTasksOfThisGameAreKeptAndTheReachedOnesDone()
    {
        Environment.SetEnvironmentVariable("ANDROID_PACKAGES", "com.prirolor.cashout,com.imoney.cashout");
        // Only tasks 1 and 2 are this game's open install tasks of type 1. Task 3 has another
        // package, task 4 has status 0 and task 5 has type 2. Both values are kept in TASK_SCORE.
        // A best score of 150 reaches 100 but not 500, so only task 1 turns to status 1.
        ServeTasks((1, Package, -1, 1, 100), (2, Package, -1, 1, 500), (3, "com.other.game", -1, 1, 10), (4, Package, 0, 1, 10), (5, Package, -1, 2, 10));
        PlayerPrefs.SetInt("Game.bestScoreEndless", 150);
        StartGame();
        Assert.Equal(new[] { 100, 500 }, GameMasterAds.TASK_SCORE);
        Assert.Equal(new[] { 1, -1, -1, 0, -1 }, Server.Tasks.Select(t => (int)t["status"]));
    }

    [Theory]
    [InlineData("", 0)]
    [InlineData("com.prirolor.cashout", 1)]
    public void WithoutAPartnerAppItsRequestsAreNotMade(string installed, int requests)
    {
        Environment.SetEnvironmentVariable("ANDROID_PACKAGES", installed);
        ServeTasks((1, Package, -1, 1, 100));
        PlayerPrefs.SetInt("Game.bestScoreEndless", 150);
        int before = Server.Requests;
        StartGame();
        Assert.Equal(requests, Server.Requests - before);
        Assert.Equal(-1, (int)Server.Tasks[0]["status"]);
    }
}

public class MenuTests : GameTest
{
    private static ModController Button(string name) => GameObject.Find("Menu/" + name).GetComponent<ModController>();

    [Fact]
    public void ButtonsLoadTheirScenes()
    {
        foreach (var (button, method, scene) in new[] { ("Mod1", "goToLevelList", "Mod1Groups"), ("Mod4", "goToLevelList", "Mod4Groups"),
            ("Classic", "PlayClassicMode", "ClasicGame"), ("MakeFifteen", "PlayMakeFifteenMode", "MakeFifteenLevelsManager"),
            ("BonusFifteen", "PlayBonusFifteenMode", "BonusFifteenLevelsManager") })
        {
            // Clearing the loop drops the frame work left by the previous iteration's scene load
            // before the start scene is built again.
            PlayerLoop.Clear();
            StartGame();
            Click("Menu/" + button, method);
            Frames();
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            if (method == "goToLevelList")
                Assert.Equal(scene[3] - '0', LevelsManager.selectedLevelMode);
        }

        PlayerLoop.Clear();
        StartGame();
        // On the Classic button, goToLevelList queues no scene load but still selects mode 4.
        Click("Menu/Classic", "goToLevelList");
        Assert.False(PlayerLoop.Pending);
        Assert.Equal(4, LevelsManager.selectedLevelMode);
    }

    [Fact]
    public void CheckLockShowsLockedOpenAndFinished()
    {
        StartGame();
        ModController mod4 = Button("Mod4");
        Func<string, bool> active = child => mod4.transform.Find(child).gameObject.activeSelf;

        mod4.checkLock();
        Assert.True(active("locked"));
        Assert.False(active("scoreGroup"));

        // Finishing mode 3 unlocks Mod4 and shows its score. Finishing mode 4 as well replaces the
        // score with the tick and dims the button to 0.57.
        Finish(3);
        mod4.checkLock();
        Assert.False(active("locked"));
        Assert.True(active("scoreGroup"));
        Assert.False(active("tick"));

        Finish(4);
        mod4.checkLock();
        Assert.True(active("tick"));
        Assert.False(active("scoreGroup"));
        Assert.Equal(0.57f, mod4.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void UpdateTextsShowFinishedLevelsAndBestScores()
    {
        PlayerPrefs.SetInt("Game.levelFinished1", 1);
        PlayerPrefs.SetInt("Game.levelFinished5", 1);
        PlayerPrefs.SetInt("Game.bestScoreClassic", 42);
        PlayerPrefs.SetInt("Game.bestScoreMakeFifteen", 15);
        PlayerPrefs.SetInt("Game.bestScoreBonusFifteen", 7);
        StartGame();
        Click("Menu/Mod1", "updateTexts");
        Click("Menu/Classic", "updateClassicModeTexts");
        Click("Menu/MakeFifteen", "updateMakeFifteenTexts");
        Click("Menu/BonusFifteen", "updateBonusFifteenTexts");
        // Levels 1 and 5 both count toward the Mod1 button's "2/12".
        Assert.Equal("2/12", TextAt("Menu/Mod1/scoreGroup/Text"));
        Assert.Equal("42", TextAt("Menu/Classic/scoreGroup/Text"));
        Assert.Equal("15", TextAt("Menu/MakeFifteen/scoreGroup/Text"));
        Assert.Equal("7", TextAt("Menu/BonusFifteen/scoreGroup/Text"));
    }
}

public class GroupsTests : GameTest
{
    [Fact]
    public void GroupsScreensAreFilledOnAwakeAndReported()
    {
        PlayerPrefs.SetInt("Game.levelFinished1", 1);
        PlayerPrefs.SetInt("Game.levelFinished2", 1);
        PlayerPrefs.SetInt("Game.gold", 30);
        StartGame();
        LevelsManager.selectedLevelMode = 1;
        SceneManager.LoadScene("Mod1Groups");
        // Two finished levels out of the 12 the menu counts is 16.7 percent, shown as %17.
        Assert.Equal("%17", TextAt("Canvas/CenterGroup/StatsGroup/levelPercentage"));
        Assert.Equal("Mode 1", TextAt("Canvas/CenterGroup/StatsGroup/levelText"));
        Assert.Equal("Mode 1", TextAt("Canvas/CenterGroup/Texts/groupsText"));
        Assert.Equal("Easy", TextAt("Groups/Mod1_Easy/Text"));
        Assert.Equal("2/3", TextAt("Groups/Mod1_Easy/scoreGroup/Text"));
        Assert.Equal("Mode 3", TextAt("Groups/Mod3_Easy/Text"));
        Assert.Equal("0/3", TextAt("Groups/Mod3_Easy/scoreGroup/Text"));
        Assert.Equal("30", TextAt("Canvas/CenterGroup/Texts/goldCount"));
        // The screen visit is reported only on a frame after the load, not during LoadScene.
        Assert.DoesNotContain("Analytics screen visit: Groups", Log);
        Frames();
        Assert.Contains("Analytics screen visit: Groups", Log);

        LevelsManager.selectedLevelMode = 4;
        SceneManager.LoadScene("Mod4Groups");
        Assert.Equal("%0", TextAt("Canvas/CenterGroup/StatsGroup/levelPercentage"));
        Assert.Equal("Mode 4", TextAt("Canvas/CenterGroup/Texts/groupsText"));
        Assert.Equal("Iced", TextAt("Groups/Mod4_Iced/Text"));
    }
}

public class ThemeTests : GameTest
{
    [Fact]
    public void ColoursComeFromTheFieldTheTagNames()
    {
        Color32 blue = new Color32(10, 20, 200, 255);
        Theme theme = new Theme(ThemeName.Default) { B2 = blue };
        Assert.Equal(blue, theme.getColorOfTag("B2"));
        // The colour is read from the Theme field named by the tag, so a tag with no such field
        // throws instead of returning a default.
        Assert.Throws<NullReferenceException>(() => theme.getColorOfTag("Q9"));

        Theme active = ThemeManager.theme;
        ThemeManager.theme = theme;
        try
        {
            // Only the object tagged B2 takes the theme colour; the untagged one keeps white.
            Text tagged = new GameObject("title") { tag = "B2" }.AddComponent<Text>();
            Text other = new GameObject("body").AddComponent<Text>();
            ThemeManager.instance.ApplyActiveTheme();
            Assert.Equal(blue, (Color32)tagged.color);
            Assert.Equal(new Color32(255, 255, 255, 255), (Color32)other.color);
        }
        finally
        {
            // The active theme is restored even when an assertion fails, so later tests see the
            // theme they expect.
            ThemeManager.theme = active;
        }
    }
}

public class URLRequestTests : GameTest
{
    [Fact]
    public void GetPostAndGetTextureDeliverTheReply()
    {
        ServeTasks((7, Package, -1, 1, 10));
        // The trailing slash is trimmed, and the paths passed below have no leading one.
        URLRequest.Domain = Server.Url.TrimEnd('/');
        string got = null, posted = null, loaded = null;
        URLRequest.Get("api/game_tasks", reply => got = reply);
        Frames(() => got != null);
        Assert.Equal(Server.Tasks.ToJsonString(), got);

        Texture2D texture = new Texture2D(2, 2);
        // On success GetTexture reports "1" and loads the raw reply bytes, so the texture holds
        // the same JSON bytes that Get returned.
        URLRequest.GetTexture("api/game_tasks", null, texture, reply => loaded = reply);
        Frames(() => loaded != null);
        Assert.Equal("1", loaded);
        Assert.Equal(Encoding.UTF8.GetBytes(got), texture.GetRawTextureData());

        URLRequest.Post("api/game_tasks", new Dictionary<string, string> { { "package_name", Package }, { "task_id", "7" } }, reply => posted = reply);
        Frames(() => posted != null);
        // Posting task 7 replies with success 1 and completes the task on the server.
        Assert.Equal("{\"success\":\"1\"}", posted);
        Assert.Equal(1, (int)Server.Tasks[0]["status"]);
    }

    [Fact]
    public void EmptyReplyTimeoutAndFailedDownloadDeliverFailure()
    {
        // loaded starts as "" because null is the reply expected from the failed download, so the
        // wait can tell "no reply yet" from null.
        string empty = null, late = null, loaded = "";
        URLRequest.Domain = Server.Url.TrimEnd('/');
        // No task 404 is served, so the reply is empty and is delivered as success 0.
        URLRequest.Post("api/game_tasks", new Dictionary<string, string> { { "package_name", Package }, { "task_id", "404" } }, reply => empty = reply);
        // Takes the connection and never answers.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        // Port 0 lets the system pick a free port, which is read back from the listener.
        URLRequest.Domain = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port;
        URLRequest.Get("slow", reply => late = reply);
        // The 20 seconds give the request to the silent listener time to time out.
        Frames(() => empty != null && late != null, 20);
        silent.Stop();
        Assert.Equal("{\"success\":\"0\"}", empty);
        Assert.Equal("{\"success\":\"0\"}", late);

        // Nothing listens there any more, so the download fails and the texture stays as it was.
        Texture2D texture = new Texture2D(2, 2);
        URLRequest.GetTexture("image", null, texture, reply => loaded = reply);
        Frames(() => loaded != "");
        Assert.Null(loaded);
        Assert.Empty(texture.GetRawTextureData());
    }
}

public class WeightedRandomizerTests
{
    [Fact]
    public void TakesOnlyKeysWithWeight()
    {
        // Over 400 draws, "rare" is expected about 100 times at weight 1 of 4, so its absence
        // would be very unlikely. "never" has weight 0 and must not appear at all.
        var randomizer = new WeightedRandomizer<string>(new Dictionary<string, int> { { "never", 0 }, { "rare", 1 }, { "often", 3 } });
        List<string> taken = Enumerable.Range(0, 400).Select(_ => randomizer.TakeOne()).ToList();
        Assert.DoesNotContain("never", taken);
        Assert.Contains("rare", taken);
        Assert.Contains("often", taken);
    }
}
