/*
 * Fills the groups screen for the selected mode: it applies the theme, shows the completion
 * percentage and localized titles, refreshes each group's counter and label, and shows the gold
 * count. Everything is set in Awake, before Start sends the analytics screen event. Each element
 * is looked up by a fixed Canvas path, so renaming a scene object makes its line fail with a null
 * reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mod1GroupsScene : MonoBehaviour
{

    public void Start()
    {
        Settings.instance.sendAnalyticsScreen("Groups");
    }

    public void Awake()
    {
        ThemeManager.instance.ApplyActiveTheme();

        //Stats
        GameObject.Find("Canvas/CenterGroup/StatsGroup/levelPercentage").GetComponent<Text>().text = "%" + (((float)LevelsManager.getFinishedLevel(LevelsManager.selectedLevelMode) / LevelsManager.getModLevelCount(LevelsManager.selectedLevelMode)) * 100).ToString("F0");
        // The percentage above divides as float, so 12 of 40 levels finished shows "%30" after F0
        // rounding; the title key is built from the mode, so mode 1 looks up "mods_mod1".
        GameObject.Find("Canvas/CenterGroup/StatsGroup/levelText").GetComponent<Text>().text = Lang.instance.getKey("mods_mod" + LevelsManager.selectedLevelMode);
        GameObject.Find("Canvas/CenterGroup/Texts/groupsText").GetComponent<Text>().text = Lang.instance.getKey("mods_mod" + LevelsManager.selectedLevelMode);
        // Six group buttons, including the Mod2 and Mod3 ones, recompute their own counters here.
        GameObject.Find("Canvas/CenterGroup/Groups/Mod1_Easy").GetComponent<GroupController>().updateTexts();
        GameObject.Find("Canvas/CenterGroup/Groups/Mod1_Medium").GetComponent<GroupController>().updateTexts();
        GameObject.Find("Canvas/CenterGroup/Groups/Mod1_Hard").GetComponent<GroupController>().updateTexts();
        GameObject.Find("Canvas/CenterGroup/Groups/Mod1_Iced").GetComponent<GroupController>().updateTexts();
        GameObject.Find("Canvas/CenterGroup/Groups/Mod2_Easy").GetComponent<GroupController>().updateTexts();
        GameObject.Find("Canvas/CenterGroup/Groups/Mod3_Easy").GetComponent<GroupController>().updateTexts();
        GameObject.Find("Canvas/CenterGroup/Groups/Mod1_Easy/Text").GetComponent<Text>().text = Lang.instance.getKey("mods_easy");
        GameObject.Find("Canvas/CenterGroup/Groups/Mod1_Medium/Text").GetComponent<Text>().text = Lang.instance.getKey("mods_medium");
        GameObject.Find("Canvas/CenterGroup/Groups/Mod1_Hard/Text").GetComponent<Text>().text = Lang.instance.getKey("mods_hard");
        GameObject.Find("Canvas/CenterGroup/Groups/Mod1_Iced/Text").GetComponent<Text>().text = Lang.instance.getKey("mods_iced");
        GameObject.Find("Canvas/CenterGroup/Groups/Mod2_Easy/Text").GetComponent<Text>().text = Lang.instance.getKey("mods_mod2");
        GameObject.Find("Canvas/CenterGroup/Groups/Mod3_Easy/Text").GetComponent<Text>().text = Lang.instance.getKey("mods_mod3"); 

        updateGoldText();
    }

    /// <summary>
    /// Does nothing if the goldCount object is absent; otherwise it replaces that object's text
    /// with the current gold total, so a repeat call refreshes the shown amount.
    /// </summary>
    public void updateGoldText()
    {
        GameObject goldCount = GameObject.Find("Canvas/CenterGroup/Texts/goldCount");
        if (goldCount != null)
        {
            goldCount.GetComponent<Text>().text = GoldManager.count().ToString();
        }
    }
}
