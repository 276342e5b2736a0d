/*
 * Drives one mode button: it opens that mode's scene, writes its progress or best score, and shows
 * it as locked, in progress or completed. The integer mod, set per button, selects which levels
 * and scene apply.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModController : MonoBehaviour
{

    public int mod;

    public void goToLevelList()
    {
        // Only modes 1 and 4 open a groups scene; any other value makes this a no-op. Setting
        // selectedLevelMode first lets the loaded scene read the chosen mode in its Awake.
        if (mod == 1)
        {
            LevelsManager.selectedLevelMode = mod;
            Transition.LoadLevel("Mod1Groups", 1.0f, ThemeManager.theme.A1);
        }
        else if (mod == 4)
        {
            LevelsManager.selectedLevelMode = mod;
            Transition.LoadLevel("Mod4Groups", 1.0f, ThemeManager.theme.A1);
        }
    }

    /// <summary>
    /// These three modes load their scenes directly and leave selectedLevelMode unchanged.
    /// </summary>
    public void PlayClassicMode() {
        Transition.LoadLevel("ClasicGame", 1.0f, ThemeManager.theme.A1);
    }

    public void PlayMakeFifteenMode()
    {
        Transition.LoadLevel("MakeFifteenLevelsManager", 1.0f, ThemeManager.theme.A1);
    }

    public void PlayBonusFifteenMode()
    {
        Transition.LoadLevel("BonusFifteenLevelsManager", 1.0f, ThemeManager.theme.A1);
    }

    public void updateTexts()
    {
        // Skipped while no levels are loaded, leaving the existing text.
        if (LevelsManager.levels.Count > 0)
        {
            transform.Find("scoreGroup/Text").GetComponent<Text>().text = LevelsManager.getFinishedLevel(mod) + "/" + LevelsManager.getModLevelCount(mod);
        }
    }

    public void updateClassicModeTexts() {
        // Best scores read 0 when the key was never saved.
        transform.Find("scoreGroup/Text").GetComponent<Text>().text = PlayerPrefs.GetInt("Game.bestScoreClassic").ToString();
    }

    public void updateBonusFifteenTexts() {
        transform.Find("scoreGroup/Text").GetComponent<Text>().text = PlayerPrefs.GetInt("Game.bestScoreBonusFifteen").ToString();
    }

    public void updateMakeFifteenTexts()
    {
        transform.Find("scoreGroup/Text").GetComponent<Text>().text = PlayerPrefs.GetInt("Game.bestScoreMakeFifteen").ToString();
    }

    public void checkLock()
    {

        // Cleared first so a button dimmed or ticked by an earlier call does not stay so.
        transform.GetComponent<CanvasGroup>().alpha = 1;
        transform.Find("tick").gameObject.SetActive(false);

        if (LevelsManager.isModActive(mod))
        {
            // Completed needs at least one finished level and all of them finished: 20 of 20 gets
            // the tick and 0.57 alpha, 5 of 20 shows the score, and a mode with 0 levels never
            // counts as completed.
            if (LevelsManager.getFinishedLevel(mod) != 0 && LevelsManager.getModLevelCount(mod) == LevelsManager.getFinishedLevel(mod))
            {
                transform.Find("tick").gameObject.SetActive(true);
                transform.Find("locked").gameObject.SetActive(false);
                transform.Find("scoreGroup").gameObject.SetActive(false);
                transform.GetComponent<CanvasGroup>().alpha = 0.57f;
            }
            else
            {
                transform.Find("scoreGroup").gameObject.SetActive(true);
                transform.Find("locked").gameObject.SetActive(false);
            }
        }
        else
        {
            transform.Find("scoreGroup").gameObject.SetActive(false);
            transform.Find("locked").gameObject.SetActive(true);
        }
    }
}
