/*
 * Holds shared constants for a database name and request addresses, and reads the device's Android
 * ID through Unity's Java bridge.
 */
using UnityEngine;

public class StringUtils
{
    public const string DbName = "existing.db";
    public static string URL_SETTING = "config.example/api/config/loloandroid";
    public static string ROOT_URL = "offers.example";
    /// <summary>
    /// GAME_TASK is built from ROOT_URL once, when the type initializes, so later changes to
    /// ROOT_URL do not update it.
    /// </summary>
    public static string GAME_TASK = ROOT_URL + "/api/game_tasks";

    public static string GetUUIDAndroid()
    {
        // Goes from Unity's current activity to its content resolver, which
        // Settings.Secure.getString needs in order to read the android_id entry.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
        return secure.CallStatic<string>("getString", contentResolver, "android_id");
    }

}
