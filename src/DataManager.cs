using System.IO;
using System.Linq;
using UnityEngine;
using SQLite4Unity3d;

/// <summary>
/// Reads the game's settings and products from the SQLite database StringUtils.DbName. A database shipped in the
/// game is read-only on Android, so it is copied from StreamingAssets into persistentDataPath the first time.
/// </summary>
public class DataManager
{
    private static DataManager _instance;
    private readonly SQLiteConnection _connection;

    public static DataManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new DataManager();
            return _instance;
        }
    }

    private DataManager()
    {
        string dbPath = Path.Combine(Application.persistentDataPath, StringUtils.DbName);
        if (!File.Exists(dbPath))
            File.Copy(Path.Combine(Application.streamingAssetsPath, StringUtils.DbName), dbPath);
        _connection = new SQLiteConnection(dbPath);
    }

    public SettingDb.Settings GetStringWithName(string name)
    {
        return _connection.Table<SettingDb.Settings>().Where(x => x.Name == name).FirstOrDefault();
    }

    public PurchaseStore GetProductInfo(string productId)
    {
        return _connection.Table<PurchaseStore>().Where(x => x.ProductId == productId).FirstOrDefault();
    }
}
