/*
 * Loads destiny (缘分) records and hands callers a dictionary of them keyed by level. Records come
 * from one of two sources into one shared cache keyed by DestinyLevel. A coroutine can load an XML
 * TextAsset and parse its RECORD elements, pausing after every GTXml.PerReadLineNum records.
 * Otherwise GetXmlDestinyData fills the cache from a SQLite table the first time it finds the
 * cache empty. Both paths keep the first record seen for each level and skip later ones with the
 * same level.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;
/*类说明：
 * Xml缘分数据管理类
 */
public class HRXmlDestiny
{
    /// <summary>
    /// Created on the first GetInstance call and reused after that.
    /// </summary>
    private static HRXmlDestiny mInstance;
    private string mXmlPath1 = "XML/Language/b_destiny_tb.xml";
    //缘分数据参数：<等级,缘分数据>
    private Dictionary<int, PublicClass.XmlDestinyData> mXmlDestinyData;
    /// <summary>
    /// Counts RECORD elements parsed during the current XML load; it is reset at the start of each
    /// load and decides when the coroutine pauses.
    /// </summary>
    private int mReadLineNum;

    public HRXmlDestiny()
    {
        mXmlDestinyData = new Dictionary<int, PublicClass.XmlDestinyData>();
        mXmlDestinyData.Clear();
    }

    public static HRXmlDestiny GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new HRXmlDestiny();
        }
        return mInstance;
    }

    // 获取当队友缘分等级数据
    public Dictionary<int, PublicClass.XmlDestinyData> GetXmlDestinyData()
    {
        // The SQLite query runs only while the cache is empty, so a successful XML load earlier
        // means the database is never read.
        AddSqlXmlDestinyData();
        // Callers get null rather than an empty dictionary when neither source produced any
        // record.
        if (mXmlDestinyData.Count <= 0) { return null; }
        // A new dictionary is returned so callers that add or remove entries leave the cache
        // unchanged; its keys come from DestinyLevel, the same values used as cache keys, so Add
        // cannot hit a duplicate.
        Dictionary<int, PublicClass.XmlDestinyData> tDictDestinyData = new Dictionary<int, PublicClass.XmlDestinyData>();
        foreach (PublicClass.XmlDestinyData tDestinyData in mXmlDestinyData.Values)
        {
            tDictDestinyData.Add(tDestinyData.DestinyLevel, tDestinyData);
        }
        return tDictDestinyData;
    }

    public System.Collections.IEnumerator ReadXmlDataAsyncLoadingEnd()
    {
        // Loads only when GTXml.isReadXML is set and nothing is cached yet; otherwise the
        // coroutine ends at once.
        if (GTXml.isReadXML && mXmlDestinyData.Count <= 0)
        {
            yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath1));
        }
    }

    private System.Collections.IEnumerator AsyncReadXmlData(string path)
    {
        GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
        // The holder is filled by the resource-loading coroutine, so its obj is checked only after
        // that coroutine finishes.
        yield return HRSceneManager.GetInstance().StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(TextAsset)));
        if (holder != null && holder.obj != null)
        {
            mReadLineNum = 0;
            TextAsset textAsset = holder.obj as TextAsset;
            StringReader stringReader = new StringReader(textAsset.text);
            XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
            // With no resolver, external DTDs and entities named in the text are not fetched.
            xmlTextReader.XmlResolver = null;
            XmlReader reader = xmlTextReader;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        {
                            if (reader.LocalName == "RECORD")
                            {
                                if (path == mXmlPath1) { ReadXmlData1(reader); }
                                mReadLineNum += 1;
                                // With PerReadLineNum at 50, the coroutine pauses after records
                                // 50, 100, 150 and so on, spreading parsing across frames.
                                if (mReadLineNum % GTXml.PerReadLineNum == 0) { yield return 1; }
                            }
                        }
                        break;
                }
            }
            stringReader.Close();
            reader.Close();
            textAsset = null;
            holder.obj = null;
            // The asset bundle is unloaded once parsing is done; the parsed records stay in the
            // cache.
            GTResourceManager.UnloadAssetBundle(holder.Name, true);
        }
        else
        {
            // On a failed load the cache stays empty, so a later GetXmlDestinyData call falls back
            // to the SQLite table.
            Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }
        yield return 1;
    }

    private void AddSqlXmlDestinyData()
    {
        if (mXmlDestinyData.Count <= 0)
        {
            SQLiteQuery tQuerySQLiteDB = GTXml.GetInstance().GetSQLiteQuery("b_destiny_tb");
            mXmlDestinyData.Clear();
            while (tQuerySQLiteDB.Step())
            {
                PublicClass.XmlDestinyData tDestinyData = new PublicClass.XmlDestinyData();
                tDestinyData.DestinyLevel = tQuerySQLiteDB.GetInteger("Num");
                tDestinyData.DestinyId = tQuerySQLiteDB.GetInteger("DesID");
                tDestinyData.StarName = tQuerySQLiteDB.GetString("Name");
                tDestinyData.HP = tQuerySQLiteDB.GetInteger("HP");
                tDestinyData.Atk = tQuerySQLiteDB.GetInteger("Atk");
                tDestinyData.Def = tQuerySQLiteDB.GetInteger("Def");
                tDestinyData.MagDef = tQuerySQLiteDB.GetInteger("MagDef");
                tDestinyData.Command = tQuerySQLiteDB.GetInteger("Command");
                tDestinyData.Str = tQuerySQLiteDB.GetInteger("Str");
                tDestinyData.Int = tQuerySQLiteDB.GetInteger("Int");
                tDestinyData.Stars = tQuerySQLiteDB.GetInteger("Stars");
                tDestinyData.Silver = tQuerySQLiteDB.GetInteger("Silver");
                // Rows are read in query order and the first row for a level wins; later rows with
                // the same Num are dropped.
                if (mXmlDestinyData != null) { if (mXmlDestinyData.ContainsKey(tDestinyData.DestinyLevel).Equals(false)) { mXmlDestinyData.Add(tDestinyData.DestinyLevel, tDestinyData); } }
            }
        }
    }
    private void ReadXmlData1(XmlReader reader)
    {
        if (reader != null)
        {
            PublicClass.XmlDestinyData tDestinyData = new PublicClass.XmlDestinyData();
            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);
                // int.TryParse writes 0 when a value does not parse, and a missing attribute
                // leaves the field at its default, so a RECORD without a usable Num is stored
                // under level 0.
                if (reader.Name == "Num") { int.TryParse(reader.Value, out tDestinyData.DestinyLevel); }
                else if (reader.Name == "DesID") { int.TryParse(reader.Value, out tDestinyData.DestinyId); }
                else if (reader.Name == "Name") { tDestinyData.StarName = reader.Value; }
                else if (reader.Name == "HP") { int.TryParse(reader.Value, out tDestinyData.HP); }
                else if (reader.Name == "Atk") { int.TryParse(reader.Value, out tDestinyData.Atk); }
                else if (reader.Name == "Def") { int.TryParse(reader.Value, out tDestinyData.Def); }
                else if (reader.Name == "MagDef") { int.TryParse(reader.Value, out tDestinyData.MagDef); }
                else if (reader.Name == "Command") { int.TryParse(reader.Value, out tDestinyData.Command); }
                else if (reader.Name == "Str") { int.TryParse(reader.Value, out tDestinyData.Str); }
                else if (reader.Name == "Int") { int.TryParse(reader.Value, out tDestinyData.Int); }
                else if (reader.Name == "Stars") { int.TryParse(reader.Value, out tDestinyData.Stars); }
                else if (reader.Name == "Silver") { int.TryParse(reader.Value, out tDestinyData.Silver); }
            }
            // Same rule as the SQLite path: the first record for a level is kept and later
            // duplicates are ignored.
            if (mXmlDestinyData != null) { if (mXmlDestinyData.ContainsKey(tDestinyData.DestinyLevel).Equals(false)) { mXmlDestinyData.Add(tDestinyData.DestinyLevel, tDestinyData); } }
        }
    }
}
