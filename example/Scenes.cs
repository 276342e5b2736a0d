using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of the game's scenes as the scene files would hold them (the files are not part of this
/// code): the start scene, and Mod1Groups and Mod4Groups when SceneManager.LoadScene asks for them.
/// </summary>
public static class Scenes
{
    private static readonly Dictionary<string, GameObject> _built = new Dictionary<string, GameObject>();

    /// <summary>
    /// The ads object, named as AppLovin's events are sent to it, and the mode menu's buttons.
    /// </summary>
    public static void BuildStart()
    {
        SceneManager.sceneBuilder = Build;
        GameObject ads = new GameObject("GameMasterAds");
        ads.AddComponent<GameMasterAds>();
        ads.AddComponent<GameTaskOffer>();
        ads.AddComponent<UnityMainThreadDispatcher>();
        ads.AddComponent<GoldManager>();
        Button("Mod1", 1);
        Button("Mod4", 4);
        Button("Classic", 0);
        Button("MakeFifteen", 0);
        Button("BonusFifteen", 0);
    }

    public static void Build(string scene)
    {
        Debug.Log("Scene " + scene + " loaded");
        if (scene == "Mod1Groups")
            Groups(1, "Mod1_Easy", "Mod1_Medium", "Mod1_Hard", "Mod1_Iced", "Mod2_Easy", "Mod3_Easy");
        else if (scene == "Mod4Groups")
            Groups(4, "Mod4_Easy", "Mod4_Medium", "Mod4_Hard", "Mod4_Iced");
    }

    private static void Button(string name, int mod)
    {
        GameObject button = Obj("Menu/" + name);
        button.AddComponent<ModController>().mod = mod;
        button.AddComponent<CanvasGroup>();
        Obj("Menu/" + name + "/tick").SetActive(false);
        Obj("Menu/" + name + "/locked");
        Obj("Menu/" + name + "/scoreGroup/Text").AddComponent<Text>();
    }

    private static void Groups(int mode, params string[] groups)
    {
        foreach (string text in new[] { "StatsGroup/levelPercentage", "StatsGroup/levelText", "Texts/groupsText", "Texts/goldCount" })
            Obj("Canvas/CenterGroup/" + text).AddComponent<Text>();
        foreach (string name in groups)
        {
            // Named "Mod<mode>_<group>".
            GroupController group = Obj("Canvas/CenterGroup/Groups/" + name).AddComponent<GroupController>();
            group.mod = name[3] - '0';
            group.group = name.Substring(5);
            Obj("Canvas/CenterGroup/Groups/" + name + "/Text").AddComponent<Text>();
            Obj("Canvas/CenterGroup/Groups/" + name + "/scoreGroup/Text").AddComponent<Text>();
        }
        GameObject script = new GameObject("Scene");
        if (mode == 1)
            script.AddComponent<Mod1GroupsScene>();
        else
            script.AddComponent<Mod4GroupsScene>();
    }

    // The object at the path, made with its parents when the scene does not hold it yet.
    private static GameObject Obj(string path)
    {
        if (_built.TryGetValue(path, out GameObject found) && found)
            return found;
        int cut = path.LastIndexOf('/');
        GameObject made = new GameObject(path.Substring(cut + 1));
        if (cut > 0)
            made.transform.parent = Obj(path.Substring(0, cut)).transform;
        return _built[path] = made;
    }
}
