// Stand-in for SQLite4Unity3d, the Unity copy of sqlite-net: a thin namespace that hands on to the real
// sqlite-net (the NuGet package sqlite-net-pcl) with the attribute and the connection the game uses.
namespace SQLite4Unity3d
{
    // sqlite-net matches its own PrimaryKeyAttribute by exact type, so this one marks the key for the reader only.
    public class PrimaryKeyAttribute : SQLite.PrimaryKeyAttribute { }

    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath) : base(databasePath) { }
    }
}
