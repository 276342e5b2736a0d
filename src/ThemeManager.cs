using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public enum ThemeName
{
    Default
}

/// <summary>
/// Holds the active theme and colours the scene with it: an object tagged with one of Theme's colour field
/// names gets that colour on its Text. The palette's values are art that is not part of this code.
/// </summary>
public class ThemeManager
{
    public static ThemeManager instance = new ThemeManager();
    public static Theme theme = new Theme(ThemeName.Default);

    public void ApplyActiveTheme()
    {
        foreach (FieldInfo field in typeof(Theme).GetFields())
        {
            if (field.FieldType != typeof(Color32))
                continue;
            foreach (GameObject tagged in GameObject.FindGameObjectsWithTag(field.Name))
            {
                Text text = tagged.GetComponent<Text>();
                if (text != null)
                    text.color = theme.getColorOfTag(field.Name);
            }
        }
    }
}
