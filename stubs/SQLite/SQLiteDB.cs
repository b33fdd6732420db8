// Stand-in for the Unity SQLite plug-in: SQLiteDB, one open database connection.
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
    internal SqliteConnection Connection;

    // Opens the database file at path; ":memory:" opens a new empty database held in memory.
    public void Open(string path)
    {
        Close();
        Connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
        Connection.Open();
    }

    public void Close()
    {
        if (Connection == null) return;
        Connection.Dispose();
        Connection = null;
    }
}
