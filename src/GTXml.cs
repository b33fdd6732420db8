using System.IO;
using UnityEngine;

/// <summary>
/// Access to the game's tables. With isReadXML off the HRXml* readers query the SQLite database
/// that OpenDB loads from StreamingAssets; with it on they read the packaged XML instead.
/// </summary>
public class GTXml
{
    private static GTXml mInstance;

    /// <summary>
    /// true: the readers load the XML tables; false: they query SQLite.
    /// </summary>
    public static bool isReadXML = false;

    /// <summary>
    /// XML readers yield a frame after this many records.
    /// </summary>
    public static int PerReadLineNum = 50;

    /// <summary>
    /// The tables ship as SQL text (CREATE TABLE and INSERT statements).
    /// </summary>
    private const string mDBFileName = "gamedata.sql";

    private SQLiteDB mDB;

    public static GTXml GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new GTXml();
        }
        return mInstance;
    }

    /// <summary>
    /// Builds the database in memory from the SQL file. When assets come from bundles, a copy
    /// downloaded to persistentDataPath wins over the one shipped in StreamingAssets. Opening
    /// again drops the database opened before.
    /// </summary>
    public void OpenDB(bool loadFromBundle)
    {
        string path = string.Format("{0}/{1}", Application.streamingAssetsPath, mDBFileName);
        if (loadFromBundle)
        {
            string external = string.Format("{0}/{1}", Application.persistentDataPath, mDBFileName);
            if (File.Exists(external))
            {
                path = external;
            }
        }
        CloseDB();
        mDB = new SQLiteDB();
        mDB.Open(":memory:");
        SQLiteQuery query = new SQLiteQuery(mDB, File.ReadAllText(path));
        query.Step();
        query.Release();
        Debug.Log("GTXml OpenDB=" + path);
    }

    public void CloseDB()
    {
        if (mDB != null)
        {
            mDB.Close();
            mDB = null;
        }
    }

    /// <summary>
    /// Every row of the table, all columns; the readers take the fields by column name.
    /// </summary>
    public SQLiteQuery GetSQLiteQuery(string table)
    {
        return GetSQLiteQueryByQuery(string.Format("SELECT * FROM {0};", table));
    }

    public SQLiteQuery GetSQLiteQueryByQuery(string query)
    {
        return new SQLiteQuery(mDB, query);
    }
}
