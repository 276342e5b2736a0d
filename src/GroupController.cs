using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One group button of a groups screen; mod and group pick its levels.
/// </summary>
public class GroupController : MonoBehaviour
{
    public int mod;
    public string group;

    public void updateTexts()
    {
        Level[] groupLevels = LevelsManager.levels.Where(level => level.mode == mod && level.group == group).ToArray();
        transform.Find("scoreGroup/Text").GetComponent<Text>().text = groupLevels.Count(level => level.finished) + "/" + groupLevels.Length;
    }
}
