// Stand-in for the Unity SQLite plug-in: SQLiteQuery, a statement stepped row by row, fields read by column name.
using Microsoft.Data.Sqlite;

public class SQLiteQuery
{
    SqliteCommand mCommand;
    SqliteDataReader mReader;

    // The statement runs at the first Step. Text of several statements runs them all in turn.
    public SQLiteQuery(SQLiteDB db, string query)
    {
        mCommand = db.Connection.CreateCommand();
        mCommand.CommandText = query;
    }

    // Moves to the next row; false once the rows are done, and the statement is then released.
    public bool Step()
    {
        if (mCommand == null) return false;
        if (mReader == null) mReader = mCommand.ExecuteReader();
        if (mReader.Read()) return true;
        Release();
        return false;
    }

    public int GetInteger(string field) { return mReader.GetInt32(mReader.GetOrdinal(field)); }
    public string GetString(string field) { return mReader.GetString(mReader.GetOrdinal(field)); }
    public double GetDouble(string field) { return mReader.GetDouble(mReader.GetOrdinal(field)); }

    public void Release()
    {
        if (mReader != null) mReader.Dispose();
        if (mCommand != null) mCommand.Dispose();
        mReader = null;
        mCommand = null;
    }
}
