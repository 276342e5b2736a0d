/*
 * Fills the mode 4 groups screen the same way as the mode 1 screen, but with titles and group
 * paths fixed to mode 4 and its four difficulty groups. All text is set in Awake, before Start
 * sends the analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mod4GroupsScene : MonoBehaviour
{

    public void Start()
    {
        Settings.instance.sendAnalyticsScreen("Groups");
    }

    public void Awake()
    {
        ThemeManager.instance.ApplyActiveTheme();

        //Stats
        GameObject.Find("Canvas/CenterGroup/StatsGroup/levelPercentage").GetComponent<Text>().text = "%" + (((float)LevelsManager.getFinishedLevel(LevelsManager.selectedLevelMode) / LevelsManager.getModLevelCount(4)) * 100).ToString("F0");
        // In the percentage above, finished levels come from selectedLevelMode while the total is
        // mode 4's; ModController sets selectedLevelMode to 4 before loading this scene, so both
        // refer to the same mode.
        GameObject.Find("Canvas/CenterGroup/StatsGroup/levelText").GetComponent<Text>().text = Lang.instance.getKey("mods_mod4");
        GameObject.Find("Canvas/CenterGroup/Texts/groupsText").GetComponent<Text>().text = Lang.instance.getKey("mods_mod4");
        GameObject.Find("Canvas/CenterGroup/Groups/Mod4_Easy").GetComponent<GroupController>().updateTexts();
        GameObject.Find("Canvas/CenterGroup/Groups/Mod4_Medium").GetComponent<GroupController>().updateTexts();
        GameObject.Find("Canvas/CenterGroup/Groups/Mod4_Hard").GetComponent<GroupController>().updateTexts();
        GameObject.Find("Canvas/CenterGroup/Groups/Mod4_Iced").GetComponent<GroupController>().updateTexts();
        GameObject.Find("Canvas/CenterGroup/Groups/Mod4_Easy/Text").GetComponent<Text>().text = Lang.instance.getKey("mods_easy");
        GameObject.Find("Canvas/CenterGroup/Groups/Mod4_Medium/Text").GetComponent<Text>().text = Lang.instance.getKey("mods_medium");
        GameObject.Find("Canvas/CenterGroup/Groups/Mod4_Hard/Text").GetComponent<Text>().text = Lang.instance.getKey("mods_hard");
        GameObject.Find("Canvas/CenterGroup/Groups/Mod4_Iced/Text").GetComponent<Text>().text = Lang.instance.getKey("mods_iced");

        updateGoldText();
    }

    /// <summary>
    /// Leaves the text unchanged when no goldCount object exists in the scene.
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
