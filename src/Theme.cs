/*
 * Holds one named palette of Color32 values, each in a public field whose short letter-and-number
 * name acts as its tag. Callers can read a colour directly or pass the tag as a string to
 * getColorOfTag, which finds the field by reflection.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Theme
{
    public ThemeName name;

    public Color32 A1;
    public Color32 A2;
    public Color32 A3;
    public Color32 A4;
    public Color32 A5;

    public Color32 B1;
    public Color32 B2;
    public Color32 B3;
    public Color32 B4;
    public Color32 B5;
    public Color32 B6;

    public Color32 C1;
    public Color32 C2;
    public Color32 C3;
    public Color32 C4;
    public Color32 C5;
    public Color32 C6;
    public Color32 C7;

    public Color32 D1;
    public Color32 D2;
    public Color32 D3;
    public Color32 D4;
    public Color32 D5;
    public Color32 D6;

    public Color32 E1;
    public Color32 E2;

    public Color32 F1;
    public Color32 F2;
    public Color32 F3;
    public Color32 F4;
    
    public Color32 G1;

    public Color32 Z1;
    public Color32 Z2;
    public Color32 Z3;
    public Color32 Z4;
    public Color32 Z5;
    public Color32 Z6;
    public Color32 Z7;

    public Color32 M1;
    public Color32 M2;
    public Color32 M3;
    public Color32 M4;
    public Color32 M5;
    public Color32 M6;
    public Color32 M7;
    public Color32 M8;
    public Color32 M9;
    public Color32 M10;
    public Color32 M11;
    public Color32 M12;

    /// <summary>
    /// Only the name is set here. Every colour field stays at default(Color32), with all four
    /// channels zero, until it is assigned.
    /// </summary>
    public Theme(ThemeName name) {
        this.name = name;
    }

    /// <summary>
    /// Looks up the public instance field whose name matches tag exactly, so "C3" returns C3. An
    /// unknown tag makes GetField return null, and GetValue then throws. The tag "name" finds a
    /// ThemeName, so the cast throws.
    /// </summary>
    public Color32 getColorOfTag(string tag) {
        return (Color32) this.GetType().GetField(tag).GetValue(this);
    }
}
