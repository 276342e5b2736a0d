using UnityEngine.Analytics;

/// <summary>
/// The game's global settings; SettingDb.Settings is the database row.
/// </summary>
public class Settings
{
    public static Settings instance = new Settings();

    public void sendAnalyticsScreen(string name)
    {
        AnalyticsEvent.ScreenVisit(name);
    }
}
