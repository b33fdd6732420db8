/*
 * Caches the soul-rule configuration tables in one lazily created instance, holding them in
 * per-table dictionaries and a list that the getters read. The tables arrive by two routes. When
 * GTXml.isReadXML is set, ReadXmlDataAsyncLoadingStart runs one coroutine per XML asset in a fixed
 * order, and AsyncReadXmlData hands each RECORD element to the ReadXmlData method matched to that
 * path. Otherwise each getter first calls its AddSql loader, which fills the matching cache from a
 * SQLite table the first time it finds that cache empty. Both routes skip a cache that already has
 * entries, so whichever runs first decides its contents. The level getters then sum the per-level
 * experience rows to turn accumulated experience into a level.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;
using PublicClass;
using System.Linq;  //引用System.Linq

public class HRXmlSoulSystem
{
    /// <summary>
    /// The single shared instance, created on the first GetInstance call and never replaced in this
    /// class, so every cache below persists once it has been filled.
    /// </summary>
    static HRXmlSoulSystem mInstance = null;
    public static HRXmlSoulSystem GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new HRXmlSoulSystem();
        }
        return mInstance;
    }

    /// <summary>
    /// Counts the RECORD elements parsed from the file AsyncReadXmlData is currently reading. It is
    /// reset at the start of each file and is used only to decide when to yield a frame.
    /// </summary>
    int mReadLineNum = 0;
    
    #region b_soul_realm_1_tb.xml 法则强化界面,和道具界面/真奇

    /// <summary>
    /// 法则强化界面,和道具界面/真奇
    /// </summary>
    string mXmlPath1 = "XML/Language/b_soul_realm_1_tb.xml";
    /// <summary>
    /// Maps id to Detail text from b_soul_realm_1_tb. Either ReadXmlData1 or AddSqlDicOfTrueData
    /// fills it, keeping only ids above zero with non-empty text, and the first row for an id wins.
    /// The next four realm dictionaries follow the same rules on their own tables.
    /// </summary>
    Dictionary<int, string> mDicOfTrueData = new Dictionary<int, string>();

    #endregion

    #region XML/Language/b_soul_realm_2_tb.xml

    /// <summary>
    /// 法则强化界面,和道具界面/伪奇
    /// </summary>
    string mXmlPath2 = "XML/Language/b_soul_realm_2_tb.xml";

    Dictionary<int, string> mDicVirtualCentsData = new Dictionary<int, string>();

    #endregion

    #region XML/Language/b_soul_realm_3_tb.xml

    /// <summary>
    /// 法则强化界面,和道具界面/元素
    /// </summary>
    string mXmlPath3 = "XML/Language/b_soul_realm_3_tb.xml";
    Dictionary<int, string> mDicYuenSinData = new Dictionary<int, string>();

    #endregion

    #region XML/Language/b_soul_realm_4_tb.xml

    /// <summary>
    /// 法则强化界面,和道具界面/王贤
    /// </summary>
    string mXmlPath4 = "XML/Language/b_soul_realm_4_tb.xml";
    Dictionary<int, string> mDicWangXianData = new Dictionary<int, string>();

    #endregion

    #region XML/Language/b_soul_realm_5_tb.xml

    /// <summary>
    /// 法则强化界面,和道具界面/帝贤
    /// </summary>
    string mXmlPath5 = "XML/Language/b_soul_realm_5_tb.xml";
    Dictionary<int, string> mDicEmperorXianData = new Dictionary<int, string>();

    #endregion

    #region XML/b_soul_star_ds_tb.xml

    /// <summary>
    /// 法则界面1,2,3,4,5星
    /// </summary>
    string mXmlPath6 = "XML/b_soul_star_ds_tb.xml";
    /// <summary>
    /// Maps a star value to Detail text from b_soul_star_ds_tb and is read through
    /// GetRuleQualityColorValue.
    /// </summary>
    Dictionary<int, string> mDicRuleQualityColor = new Dictionary<int, string>();
    
    #endregion

    #region XML/Language/b_soul_type_ds_tb.xml

    /// <summary>
    /// 法则界面类型名字备注
    /// </summary>
    string mXmlPath7 = "XML/Language/b_soul_type_ds_tb.xml";
    /// <summary>
    /// Maps a type id to Detail text and is read through GetRuleTypeNameByTypeId.
    /// </summary>
    Dictionary<int, string> mDicRuleTypeName = new Dictionary<int, string>();

    #endregion

    #region XML/Language/b_soul_attribute_ds_tb.xml

    /// <summary>
    /// 法则界面属性备注
    /// </summary>
    string mXmlPath8 = "XML/Language/b_soul_attribute_ds_tb.xml";
    /// <summary>
    /// Keyed by the Name column text rather than a number, so each lookup is an exact,
    /// case-sensitive string match.
    /// </summary>
    Dictionary<string, string> mDicRuleAttriDescription = new Dictionary<string, string>();

    #endregion

    #region XML/Language/b_soul_attribute_tb.xml

    /// <summary>
    /// 法则界面属性数值
    /// </summary>
    string mXmlPath9 = "XML/Language/b_soul_attribute_tb.xml";
    /// <summary>
    /// Maps a rule id to its static attribute record. It is filled together with
    /// mXmlAllSoulDataDic, so both hold the same keys, and each record carries only one stat: the
    /// first positive column.
    /// </summary>
    Dictionary<int, XmlRuleAttributeData> mDicRuleAttribute = new Dictionary<int, XmlRuleAttributeData>();

    int sssss = 0;

    //获得所有法则数据
    Dictionary<int, XmlAllSoulData> mXmlAllSoulDataDic = new Dictionary<int, XmlAllSoulData>();

    #endregion

    #region XML/Language/b_soul_start_exp_tb.xml

    /// <summary>
    /// 法则界面星级所需经验
    /// </summary>
    string mXmlPath10 = "XML/Language/b_soul_start_exp_tb.xml";
    /// <summary>
    /// Holds Exp values keyed by the id column. GetRuleExpBuyRuleId looks up most rules by star
    /// count and three rules by their own rule id, so the table holds both kinds of key.
    /// </summary>
    Dictionary<int, int> mDicRuleExpStar = new Dictionary<int, int>();

    #endregion

    #region XML/Language/b_soul_up_realm_radio_tb.xml

    /// <summary>
    /// 主界面法则,提升到某一境界升级需要的金币
    /// </summary>
    string mXmlPath11 = "XML/Language/b_soul_up_realm_radio_tb.xml";
    /// <summary>
    /// Maps realm ids 1 to 5 to a name and a gold cost. The SQLite route fills it from fixed values
    /// and the XML route from the RealmName and NeedGold attributes.
    /// </summary>
    Dictionary<int, SoulRealmAndNendGoldData> mDicSoulRealmAndNendGoldData = new Dictionary<int, SoulRealmAndNendGoldData>();

    #endregion

    #region XML/b_soul_up_exp_tb.xml

    /// <summary>
    /// 法则强化,和rule_start共用一个表
    /// </summary>
    string mXmlPath12 = "XML/b_soul_up_exp_tb.xml";
    /// <summary>
    /// Only the XML route fills this dictionary. Its key joins the Type text, the Level text and a
    /// quality suffix, so Type "2", Level "7" and Quality3 give the key "273". The getters of this
    /// table read XmlUpLevelExpDataList instead.
    /// </summary>
    Dictionary<string, int> mDicXmlUpLevelExpData = new Dictionary<string, int>();

    /// <summary>
    /// Holds one entry per row of b_soul_up_exp_tb, each with a level, a rule type and experience
    /// values under quality keys 12, 3, 4 and 5. Only AddSqlDicXmlUpLevelExpData fills it, and the
    /// level getters read it.
    /// </summary>
    List<XmlUpLevelExpData> XmlUpLevelExpDataList = new List<XmlUpLevelExpData>();

    #endregion

    /// <summary>
    /// Loads the tables one after another, each step waiting for the previous coroutine to finish.
    /// A table whose cache already has entries is skipped, so a second call after a full load does
    /// nothing. When GTXml.isReadXML is false the method ends at once and leaves every cache to the
    /// SQLite loaders.
    /// </summary>
    public IEnumerator ReadXmlDataAsyncLoadingStart()
    {
        if (GTXml.isReadXML == true)
        {
            //------------------法则强化界面,和道具界面/真奇
            if (mDicOfTrueData.Count < 1)
            {
                // Yielding the Coroutine returned by StartCoroutine resumes this loader only after
                // the whole file has been parsed. That keeps the files strictly sequential, which
                // the shared mReadLineNum counter relies on.
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath1));
            }

            //------------------法则强化界面,和道具界面/伪奇
            if (mDicVirtualCentsData.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath2));
            }

            //------------------法则强化界面,和道具界面/元素
            if (mDicYuenSinData.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath3));
            }

            //------------------法则强化界面,和道具界面/王贤
            if (mDicWangXianData.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath4));
            }
            
            //------------------法则强化界面,和道具界面/帝贤
            if (mDicEmperorXianData.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath5));
            }
            
            //------------------法则界面1,2,3,4,5星
            if (mDicRuleQualityColor.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath6));
            }

            //------------------法则界面类型名字备注
            if (mDicRuleTypeName.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath7));
            }

            //------------------法则界面属性备注
            if (mDicRuleAttriDescription.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath8));
            }

            //------------------法则界面属性数值
            if (mDicRuleAttribute.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath9));
            }

            //------------------法则界面星级所需经验
            if (mDicRuleExpStar.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath10));
            }

            //------------------主界面法则,提升到某一境界升级需要的金币
            if (mDicSoulRealmAndNendGoldData.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath11));
            }

            //------------------法则强化,和rule_start共用一个表
            if (mDicXmlUpLevelExpData.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath12));
            }
        }
    }

    /// <summary>
    /// Loads one XML asset as a TextAsset and parses it with a forward-only reader. Each RECORD
    /// element goes to the ReadXmlData method whose path field equals the argument. A path that
    /// matches none of the twelve fields is still parsed, but nothing is stored.
    /// </summary>
    System.Collections.IEnumerator AsyncReadXmlData(string path)
    {
        // The holder receives the loaded object from GTResourceManager.ResourcesLoadAsync. If the
        // load produces no object, obj stays null and control goes to the error log below.
        GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();

        // 异步加载XML数据
        yield return HRSceneManager.GetInstance().StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(TextAsset)));
        if (holder != null && holder.obj != null)
        {
            // Reset for each file so the yield rhythm below starts again with every table.
            mReadLineNum = 0;

            TextAsset xmlfile = holder.obj as TextAsset;
            StringReader sr = new StringReader(xmlfile.text);
            // The whole text sits in memory, and Read advances through it one node at a time, so
            // records are handled in document order.
            XmlReader reader = new XmlTextReader(sr);

            while (reader.Read())
            {
                // Only RECORD start elements carry data, as attributes. Every other node,
                // including the root element and closing tags, is skipped.
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "RECORD")
                {
                    // The path string is compared by value, so the argument must equal one of the
                    // mXmlPath fields exactly.
                    if (path == mXmlPath1)
                    {
                        this.ReadXmlData1(reader);
                    }
                    else if (path == mXmlPath2)
                    {
                        this.ReadXmlData2(reader);
                    }
                    else if (path == mXmlPath3)
                    {
                        this.ReadXmlData3(reader);
                    }
                    else if (path == mXmlPath4)
                    {
                        this.ReadXmlData4(reader);
                    }
                    else if (path == mXmlPath5)
                    {
                        ReadXmlData5(reader);
                    }
                    else if (path == mXmlPath6)
                    {
                        this.ReadXmlData6(reader);
                    }
                    else if (path == mXmlPath7)
                    {
                        this.ReadXmlData7(reader);
                    }
                    else if (path == mXmlPath8)
                    {
                        this.ReadXmlData8(reader);
                    }
                    else if (path == mXmlPath9)
                    {
                        this.ReadXmlData9(reader);
                    }
                    else if (path == mXmlPath10)
                    {
                        this.ReadXmlData10(reader);
                    }
                    else if (path == mXmlPath11)
                    {
                        ReadXmlData11(reader);
                    }
                    else if (path == mXmlPath12)
                    {
                        ReadXmlData12(reader);
                    }

                    // Counted after the record is stored. With a batch size of 50, for example,
                    // the coroutine yields after records 50, 100 and so on, spreading a large
                    // table over several frames.
                    mReadLineNum++;

                    // GTXml.PerReadLineNum must be nonzero, because integer modulo by zero throws
                    // DivideByZeroException.
                    if (mReadLineNum % GTXml.PerReadLineNum == 0)
                    {
                        yield return 1;
                    }
                }
            }

            // Runs only after the last record has been parsed. The readers are closed, the asset
            // reference is dropped, and the bundle is unloaded by holder.Name.
            sr.Close();
            reader.Close();
            xmlfile = null;
            holder.obj = null;
            GTResourceManager.UnloadAssetBundle(holder.Name, true);
        }
        else
        {
            // After a failed load the cache stays empty, so the matching AddSql loader fills it
            // from SQLite on the first getter call.
            Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }

        // A final yield, so the caller resumes one step after the last record whichever branch
        // ran.
        yield return 1;
    }

    #region XML/Language/b_soul_realm_1_tb.xml

    /// <summary>
    /// Returns the live cache itself, so entries a caller adds or removes change what every other
    /// getter sees.
    /// </summary>
    public Dictionary<int, string> GetDicOfTrueData()
    {
        AddSqlDicOfTrueData();

        return mDicOfTrueData;
    }

    /// <summary>
    /// 按ID排序
    /// </summary>
    /// <returns></returns>
    public List<XmlRuleNameData> GetListOfTrueData()
    {
        AddSqlDicOfTrueData();
        // Builds one XmlRuleNameData per dictionary pair. Ids 3, 1 and 7 come back as 7, 3, 1
        // because the sort below is descending.
        List<XmlRuleNameData> dataList = new List<XmlRuleNameData>();
        foreach (KeyValuePair<int, string> pair in mDicOfTrueData)
        {
            XmlRuleNameData tdata = new XmlRuleNameData();
            tdata.RuleId = pair.Key;
            tdata.RuleName = pair.Value;
            dataList.Add(tdata);
        }

        dataList = dataList.OrderByDescending(p => p.RuleId).ToList();

        return dataList;
    }

    public int GetDicOfTrueDataCount()
    {
        // The SQLite fill runs first, so the count reflects the table even when nothing else has
        // read it yet.
        AddSqlDicOfTrueData();

        if (mDicOfTrueData == null)
        {
            return 0;
        }

        return mDicOfTrueData.Count;
    }

    /// <summary>
    /// Fills the cache from SQLite only while it is empty. Rows with an id of 0 or below, an empty
    /// Detail, or an id already present are dropped. If a table has no usable rows, the cache stays
    /// empty and the query runs again on every later call.
    /// </summary>
    void AddSqlDicOfTrueData()
    {
        if (mDicOfTrueData.Count <= 0)
        {
            int dataId = 0;
            string dataName = null;

            SQLiteQuery qSLiteDBReader = GTXml.GetInstance().GetSQLiteQuery("b_soul_realm_1_tb");
            mDicOfTrueData.Clear();
            while (qSLiteDBReader.Step())
            {
                dataId = qSLiteDBReader.GetInteger("id");
                dataName = qSLiteDBReader.GetString("Detail");

                if ((mDicOfTrueData.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
                {
                    mDicOfTrueData.Add(dataId, dataName);
                }
            }
        }
    }

    /// <summary>
    /// Reads the id and Detail attributes of one RECORD. An id that fails to parse stays 0 and is
    /// rejected by the id &gt; 0 test. A record without Detail is dropped too.
    /// </summary>
    void ReadXmlData1(XmlReader reader)
    {
        if (reader != null)
        {
            int dataId = 0;
            string dataName = null;

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if (reader.Name == "id")
                {
                    Int32.TryParse(reader.Value, out dataId);
                }
                else if (reader.Name == "Detail")
                {
                    dataName = reader.Value;
                }
            }

            if ((mDicOfTrueData.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
            {
                mDicOfTrueData.Add(dataId, dataName);
            }
        }
    }
    #endregion

    #region XML/Language/b_soul_realm_2_tb.xml
    /// <summary>
    /// Returns the live cache for the b_soul_realm_2_tb names after the lazy fill, with the same
    /// sharing as GetDicOfTrueData.
    /// </summary>
    public Dictionary<int, string> GetDicVirtualCentsData()
    {
        AddSqlDicVirtualCentsData();

        return mDicVirtualCentsData;
    }

    /// <summary>
    /// 按ID排序
    /// </summary>
    /// <returns></returns>
    public List<XmlRuleNameData> GetListVirtualCentsData()
    {
        // Same descending-by-id list as GetListOfTrueData, built from this table.
        AddSqlDicVirtualCentsData();
        List<XmlRuleNameData> dataList = new List<XmlRuleNameData>();
        foreach (KeyValuePair<int, string> pair in mDicVirtualCentsData)
        {
            XmlRuleNameData tdata = new XmlRuleNameData();
            tdata.RuleId = pair.Key;
            tdata.RuleName = pair.Value;
            dataList.Add(tdata);
        }

        dataList = dataList.OrderByDescending(p => p.RuleId).ToList();

        return dataList;
    }

    public int GetDicVirtualCentsDataCount()
    {
        AddSqlDicVirtualCentsData();

        if (mDicVirtualCentsData == null)
        {
            return 0;
        }

        return mDicVirtualCentsData.Count;
    }

    /// <summary>
    /// Same lazy fill and row filter as AddSqlDicOfTrueData, applied to its own table and
    /// dictionary.
    /// </summary>
    void AddSqlDicVirtualCentsData()
    {
        if (mDicVirtualCentsData.Count <= 0)
        {
            int dataId = 0;
            string dataName = null;

            SQLiteQuery qSLiteDBReader = GTXml.GetInstance().GetSQLiteQuery("b_soul_realm_2_tb");
            mDicVirtualCentsData.Clear();
            while (qSLiteDBReader.Step())
            {
                dataId = qSLiteDBReader.GetInteger("id");
                dataName = qSLiteDBReader.GetString("Detail");

                if ((mDicVirtualCentsData.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
                {
                    mDicVirtualCentsData.Add(dataId, dataName);
                }
            }
        }
    }

    /// <summary>
    /// XML counterpart of the loader above, with the same id and Detail rules as ReadXmlData1.
    /// </summary>
    void ReadXmlData2(XmlReader reader)
    {
        if (reader != null)
        {
            int dataId = 0;
            string dataName = null;

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if (reader.Name == "id")
                {
                    Int32.TryParse(reader.Value, out dataId);
                }
                else if (reader.Name == "Detail")
                {
                    dataName = reader.Value;
                }
            }

            if ((mDicVirtualCentsData.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
            {
                mDicVirtualCentsData.Add(dataId, dataName);

            }
        }
    }
    #endregion

    #region XML/Language/b_soul_realm_3_tb.xml

    /// <summary>
    /// Live cache of the b_soul_realm_3_tb names, filled on first access if the XML pass left it
    /// empty.
    /// </summary>
    public Dictionary<int, string> GetDicYuenSinData()
    {
        AddSqlDicYuenSinData();

        return mDicYuenSinData;
    }

    /// <summary>
    /// 按id 排序
    /// </summary>
    /// <returns></returns>
    public List<XmlRuleNameData> GetListYuenSinData()
    {
        // The lazy fill runs before the copy, so the list is never built from a cache still
        // waiting for its table.
        AddSqlDicYuenSinData();
        List<XmlRuleNameData> dataList = new List<XmlRuleNameData>();
        foreach (KeyValuePair<int, string> pair in mDicYuenSinData)
        {
            XmlRuleNameData tdata = new XmlRuleNameData();
            tdata.RuleId = pair.Key;
            tdata.RuleName = pair.Value;
            dataList.Add(tdata);
        }

        dataList = dataList.OrderByDescending(p => p.RuleId).ToList();

        return dataList;
    }

    public int GetDicYuenSinDataCount()
    {
        AddSqlDicYuenSinData();

        if (mDicYuenSinData == null)
        {
            return 0;
        }

        return mDicYuenSinData.Count;
    }

    /// <summary>
    /// Applies the same filter as the other name loaders: positive id, non-empty Detail, first row
    /// per id.
    /// </summary>
    void AddSqlDicYuenSinData()
    {
        if (mDicYuenSinData.Count <= 0)
        {
            int dataId = 0;
            string dataName = null;

            SQLiteQuery qSLiteDBReader = GTXml.GetInstance().GetSQLiteQuery("b_soul_realm_3_tb");
            mDicYuenSinData.Clear();
            while (qSLiteDBReader.Step())
            {
                dataId = qSLiteDBReader.GetInteger("id");
                dataName = qSLiteDBReader.GetString("Detail");

                if ((mDicYuenSinData.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
                {
                    mDicYuenSinData.Add(dataId, dataName);
                }
            }
        }
    }

    /// <summary>
    /// Stores into mDicYuenSinData under the same id and Detail rules as ReadXmlData1.
    /// </summary>
    void ReadXmlData3(XmlReader reader)
    {
        if (reader != null)
        {
            int dataId = 0;
            string dataName = null;

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if (reader.Name == "id")
                {
                    Int32.TryParse(reader.Value, out dataId);
                }
                else if (reader.Name == "Detail")
                {
                    dataName = reader.Value;
                }
            }

            if ((mDicYuenSinData.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
            {
                mDicYuenSinData.Add(dataId, dataName);

            }
        }
    }

    #endregion

    #region XML/Language/b_soul_realm_4_tb.xml

    /// <summary>
    /// Live cache of the b_soul_realm_4_tb names.
    /// </summary>
    public Dictionary<int, string> GetDicWangXianData()
    {
        AddSqlDicWangXianData();

        return mDicWangXianData;
    }

    /// <summary>
    /// 按ID排序
    /// </summary>
    /// <returns></returns>
    public List<XmlRuleNameData> GetListWangXianData()
    {
        AddSqlDicWangXianData();
        List<XmlRuleNameData> dataList = new List<XmlRuleNameData>();
        foreach (KeyValuePair<int, string> pair in mDicWangXianData)
        {
            XmlRuleNameData tdata = new XmlRuleNameData();
            tdata.RuleId = pair.Key;
            tdata.RuleName = pair.Value;
            dataList.Add(tdata);
        }
        // Sorted highest id first; for example ids 5, 12 and 9 come back as 12, 9, 5.
        dataList = dataList.OrderByDescending(p => p.RuleId).ToList();

        return dataList;
    }

    public int GetDicWangXianDataCount()
    {
        AddSqlDicWangXianData();

        if (mDicWangXianData == null)
        {
            return 0;
        }

        return mDicWangXianData.Count;
    }

    /// <summary>
    /// Lazy SQLite fill for the fourth realm table, with the same filter as the other name loaders.
    /// </summary>
    void AddSqlDicWangXianData()
    {
        if (mDicWangXianData.Count <= 0)
        {
            int dataId = 0;
            string dataName = null;

            SQLiteQuery qSLiteDBReader = GTXml.GetInstance().GetSQLiteQuery("b_soul_realm_4_tb");
            mDicWangXianData.Clear();
            while (qSLiteDBReader.Step())
            {
                dataId = qSLiteDBReader.GetInteger("id");
                dataName = qSLiteDBReader.GetString("Detail");

                if ((mDicWangXianData.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
                {
                    mDicWangXianData.Add(dataId, dataName);
                }
            }
        }
    }

    /// <summary>
    /// XML reader for the fourth realm table. An unparsable id stays 0 and the record is dropped.
    /// </summary>
    void ReadXmlData4(XmlReader reader)
    {
        if (reader != null)
        {
            int dataId = 0;
            string dataName = null;

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if (reader.Name == "id")
                {
                    Int32.TryParse(reader.Value, out dataId);
                }
                else if (reader.Name == "Detail")
                {
                    dataName = reader.Value;
                }
            }

            if ((mDicWangXianData.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
            {
                mDicWangXianData.Add(dataId, dataName);
            }
        }
    }

    #endregion

    #region XML/Language/b_soul_realm_5_tb.xml

    /// <summary>
    /// Live cache of the b_soul_realm_5_tb names.
    /// </summary>
    public Dictionary<int, string> GetDicEmperorXianData()
    {
        AddSqlDicEmperorXianData();

        return mDicEmperorXianData;
    }

    /// <summary>
    /// 按ID排序
    /// </summary>
    /// <returns></returns>
    public List<XmlRuleNameData> GetListEmperorXianData()
    {
        AddSqlDicEmperorXianData();
        List<XmlRuleNameData> dataList = new List<XmlRuleNameData>();
        foreach (KeyValuePair<int, string> pair in mDicEmperorXianData)
        {
            XmlRuleNameData tdata = new XmlRuleNameData();
            tdata.RuleId = pair.Key;
            tdata.RuleName = pair.Value;
            dataList.Add(tdata);
        }

        dataList = dataList.OrderByDescending(p => p.RuleId).ToList();

        return dataList;
    }

    public int GetDicEmperorXianDataCount()
    {
        AddSqlDicEmperorXianData();

        if (mDicEmperorXianData == null)
        {
            return 0;
        }

        return mDicEmperorXianData.Count;
    }

    /// <summary>
    /// Lazy SQLite fill for the fifth realm table, with the same filter as the other name loaders.
    /// </summary>
    void AddSqlDicEmperorXianData()
    {
        if (mDicEmperorXianData.Count <= 0)
        {
            int dataId = 0;
            string dataName = null;

            SQLiteQuery qSLiteDBReader = GTXml.GetInstance().GetSQLiteQuery("b_soul_realm_5_tb");
            mDicEmperorXianData.Clear();
            while (qSLiteDBReader.Step())
            {
                dataId = qSLiteDBReader.GetInteger("id");
                dataName = qSLiteDBReader.GetString("Detail");

                if ((mDicEmperorXianData.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
                {
                    mDicEmperorXianData.Add(dataId, dataName);
                }
            }
        }
    }

    /// <summary>
    /// Public, unlike the other readers. Calling it with a reader positioned on a RECORD element
    /// adds that record to mDicEmperorXianData under the same rules.
    /// </summary>
    public void ReadXmlData5(XmlReader reader)
    {
        if (reader != null)
        {
            int dataId = 0;
            string dataName = null;

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if (reader.Name == "id")
                {
                    Int32.TryParse(reader.Value, out dataId);
                }
                else if (reader.Name == "Detail")
                {
                    dataName = reader.Value;
                }
            }

            if ((mDicEmperorXianData.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
            {
                mDicEmperorXianData.Add(dataId, dataName);
            }
        }
    }

    #endregion

    #region XML/b_soul_star_ds_tb.xml

    /// <param name="id">id 1,2,3,4,5</param>
    public string GetRuleQualityColorValue(int id)
    {
        // The lazy fill runs before the lookup. An id with no row returns null, because
        // TryGetValue resets retData to null on a miss.
        AddSqlDicRuleQualityColor();

        string retData = null;
        mDicRuleQualityColor.TryGetValue(id, out retData);

        return retData;
    }

    /// <summary>
    /// Loads star values and their Detail text while the cache is empty. Ids of 0 or below and
    /// empty text are dropped.
    /// </summary>
    void AddSqlDicRuleQualityColor()
    {
        if (mDicRuleQualityColor.Count <= 0)
        {
            int dataId = 0;
            string dataName = null;

            SQLiteQuery qSLiteDBReader = GTXml.GetInstance().GetSQLiteQuery("b_soul_star_ds_tb");
            mDicRuleQualityColor.Clear();
            while (qSLiteDBReader.Step())
            {
                dataId = qSLiteDBReader.GetInteger("id");
                dataName = qSLiteDBReader.GetString("Detail");

                if ((mDicRuleQualityColor.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
                {
                    mDicRuleQualityColor.Add(dataId, dataName);
                }
            }
        }
    }

    /// <summary>
    /// XML reader for the star table, with the same id and Detail rules as the other name readers.
    /// </summary>
    void ReadXmlData6(XmlReader reader)
    {
        if (reader != null)
        {
            int dataId = 0;
            string dataName = null;

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if (reader.Name == "id")
                {
                    Int32.TryParse(reader.Value, out dataId);
                }
                else if (reader.Name == "Detail")
                {
                    dataName = reader.Value;
                }
            }

            if ((mDicRuleQualityColor.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
            {
                mDicRuleQualityColor.Add(dataId, dataName);
            }
        }
    }

    #endregion

    #region XML/Language/b_soul_type_ds_tb.xml

    /// <summary>
    /// 根据类型Id,获取类型名字
    /// </summary>
    /// <param name="typeId">类型Id</param>
    /// <returns>类型名字</returns>
    public string GetRuleTypeNameByTypeId(int typeId)
    {
        // Returns null for an unknown type id, including 0 and negative ids, which the loaders
        // never store.
        AddSqlDicRuleTypeName();

        string retData = null;
        mDicRuleTypeName.TryGetValue(typeId, out retData);

        return retData;
    }

    /// <summary>
    /// Lazy fill of type names, with the same row filter as the realm tables.
    /// </summary>
    void AddSqlDicRuleTypeName()
    {
        if (mDicRuleTypeName.Count <= 0)
        {
            int dataId = 0;
            string dataName = null;

            SQLiteQuery qSLiteDBReader = GTXml.GetInstance().GetSQLiteQuery("b_soul_type_ds_tb");
            mDicRuleTypeName.Clear();
            while (qSLiteDBReader.Step())
            {
                dataId = qSLiteDBReader.GetInteger("id");
                dataName = qSLiteDBReader.GetString("Detail");

                if ((mDicRuleTypeName.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
                {
                    mDicRuleTypeName.Add(dataId, dataName);
                }
            }
        }
    }
    
    /// <summary>
    /// XML reader for the type-name table.
    /// </summary>
    void ReadXmlData7(XmlReader reader)
    {
        if (reader != null)
        {
            int dataId = 0;
            string dataName = null;

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if (reader.Name == "id")
                {
                    Int32.TryParse(reader.Value, out dataId);
                }
                else if (reader.Name == "Detail")
                {
                    dataName = reader.Value;
                }
            }

            if ((mDicRuleTypeName.ContainsKey(dataId) == false) && (dataId > 0) && (string.IsNullOrEmpty(dataName) == false))
            {
                mDicRuleTypeName.Add(dataId, dataName);
            }
        }
    }
    
    #endregion

    #region XML/Language/b_soul_attribute_ds_tb.xml

    /// <summary>
    /// The SQLite fill runs before the argument check, so even a call with an empty attriId loads
    /// the table. Null or empty input returns null.
    /// </summary>
    public string GetRuleAttriDescriptionByAttriId(string attriId)
    {
        AddSqlDicRuleAttriDescription();

        if (string.IsNullOrEmpty(attriId) == true)
        {
            return null;
        }

        string retData = null;
        mDicRuleAttriDescription.TryGetValue(attriId, out retData);

        return retData;
    }

    /// <summary>
    /// Keys come from the Name column as text, so there is no numeric range test. Only empty names,
    /// empty Detail and repeated names are rejected.
    /// </summary>
    void AddSqlDicRuleAttriDescription()
    {
        if (mDicRuleAttriDescription.Count <= 0)
        {
            string attriId = null;
            string dataName = null;

            SQLiteQuery qSLiteDBReader = GTXml.GetInstance().GetSQLiteQuery("b_soul_attribute_ds_tb");
            mDicRuleAttriDescription.Clear();
            while (qSLiteDBReader.Step())
            {
                attriId = qSLiteDBReader.GetString("Name");
                dataName = qSLiteDBReader.GetString("Detail");

                if ((mDicRuleAttriDescription.ContainsKey(attriId) == false) &&
                    (string.IsNullOrEmpty(attriId) == false) &&
                    (string.IsNullOrEmpty(dataName) == false))
                {
                    mDicRuleAttriDescription.Add(attriId, dataName);
                }
            }
        }
    }

    /// <summary>
    /// Reads the Name and Detail attributes. A record missing either is dropped, and the first
    /// record for a name wins.
    /// </summary>
    void ReadXmlData8(XmlReader reader)
    {
        if (reader != null)
        {
            string attriId = null;
            string dataName = null;

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if (reader.Name == "Name")
                {
                    attriId = reader.Value;
                }
                else if (reader.Name == "Detail")
                {
                    dataName = reader.Value;
                }
            }

            if ((mDicRuleAttriDescription.ContainsKey(attriId) == false) &&
                (string.IsNullOrEmpty(attriId) == false) &&
                (string.IsNullOrEmpty(dataName) == false))
            {
                mDicRuleAttriDescription.Add(attriId, dataName);
            }
        }
    }

    #endregion

    #region XML/Language/b_soul_attribute_tb.xml

    /// <summary>
    /// Returns null when the rule id is unknown, because TryGetValue replaces the newly created
    /// object with null on a miss. Callers must test for null, as GetRuleAttriDataByIdOnly does.
    /// </summary>
    public XmlRuleAttributeData GetRuleAttributeValueByRuleId(int ruleId)
    {
        AddSqlDicRuleAttribute();

        XmlRuleAttributeData retData = new XmlRuleAttributeData();
        mDicRuleAttribute.TryGetValue(ruleId, out retData);

        return retData;
    }

    /// <summary>
    /// 获取所有法则数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public XmlAllSoulData GetXmlAllSoulData(int id)
    {
        // Goes through the attribute loader because it fills mXmlAllSoulDataDic in the same pass.
        // An id with no row returns null.
        AddSqlDicRuleAttribute();
        if (mXmlAllSoulDataDic.ContainsKey(id))
        {
            return mXmlAllSoulDataDic[id];
        }
        else
            return null;
    }

    /// <summary>
    /// Combines an owned rule instance, looked up by idOnly in HRLogicSoulSystem, with the static
    /// attribute record for its SoulId. Returns null if either one is missing.
    /// </summary>
    public SoulSystemData GetRuleAttriDataByIdOnly(int idOnly)
    {
        SoulSystemData retData = null;
        SoulSystemData data = HRLogicSoulSystem.GetInstance().GetDicSoulSystemData(idOnly);
        if (data == null)
        {
            return null;
        }

        // Calling GetRuleAttributeValueByRuleId also loads the attribute table, which the
        // GetRuleExpBuyRuleId call below needs to be filled.
        XmlRuleAttributeData XmlRuleAttributeData = GetRuleAttributeValueByRuleId(data.SoulId);
        if (XmlRuleAttributeData == null)
        {
            return null;
        }

        retData = new SoulSystemData();

        // IdOnly is copied from the instance record's Id, not taken directly from the argument.
        retData.IdOnly = data.Id;
        retData.RuleId = data.SoulId;
        retData.ImageId = XmlRuleAttributeData.ImageId;
        retData.Name = XmlRuleAttributeData.Name;
        retData.Type = XmlRuleAttributeData.Type;
        retData.Stars = XmlRuleAttributeData.Stars;
        retData.QuaLevel = XmlRuleAttributeData.QuaLevel;
        retData.Level = data.Level;
        retData.Lv = data.Lv;
        retData.ExpNow = data.NowExp;
        retData.ExpTotal = data.ExpTotal;
        retData.AllExp = data.AllExp;
        retData.AttriId = XmlRuleAttributeData.AttriId;
        retData.NowExp = data.NowExp;

        // For type 9 the base value is the star experience from GetRuleExpBuyRuleId rather than a
        // stat column. It is written into the attribute record before the scaling below.
        if (retData.Type == 9)
        {
            XmlRuleAttributeData.AttriValue = GetRuleExpBuyRuleId(retData.RuleId);
        }
        // The base value scales with level plus one: a base of 30 gives 30 at Level 0 and 90 at
        // Level 2.
        retData.AttriValue = XmlRuleAttributeData.AttriValue * (data.Level + 1);

        return retData;
    }

    /// <summary>
    /// Returns the Name from the rule's attribute record, or null when the id has no record.
    /// </summary>
    public string GetRuleNameFromXmlRuleAttributeData(int ruleId)
    {
        AddSqlDicRuleAttribute();

        XmlRuleAttributeData retData = null;
        if (sssss==0)
        {
            sssss++;
        }
        mDicRuleAttribute.TryGetValue(ruleId, out retData);

        if (retData != null)
        {
            return retData.Name;
        }

        return null;
    }

    /// <summary>
    /// Fills mDicRuleAttribute and mXmlAllSoulDataDic from b_soul_attribute_tb while the first is
    /// empty. Each row keeps exactly one stat: the columns are tested in the fixed order below, and
    /// the first positive one sets AttriId and AttriValue.
    /// </summary>
    void AddSqlDicRuleAttribute()
    {
        if (mDicRuleAttribute.Count <= 0)
        {
            SQLiteQuery qSLiteDBReader = GTXml.GetInstance().GetSQLiteQuery("b_soul_attribute_tb");
            mDicRuleAttribute.Clear();

            while (qSLiteDBReader.Step())
            {
                // New objects are created for every row, because TestAdd stores these references
                // in the dictionaries.
                XmlRuleAttributeData xmlRuleAttributeData = new XmlRuleAttributeData();
                XmlAllSoulData mXmlAllSoulData = new XmlAllSoulData();

                xmlRuleAttributeData.RuleId = qSLiteDBReader.GetInteger("id");
                xmlRuleAttributeData.ImageId = qSLiteDBReader.GetInteger("ImageID");
                xmlRuleAttributeData.Name = qSLiteDBReader.GetString("Name");
                xmlRuleAttributeData.Type = qSLiteDBReader.GetInteger("TypeData");

                xmlRuleAttributeData.Stars = qSLiteDBReader.GetInteger("Star");
                xmlRuleAttributeData.QuaLevel = qSLiteDBReader.GetInteger("Quality");
                xmlRuleAttributeData.Level = qSLiteDBReader.GetInteger("Level");

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("Atk");
                // For example, a row with Atk 0, PhyAtk 0 and MagAtk 45 is stored as AttriId
                // "MagAtk" with value 45. Later columns such as FinHarm are never read for that
                // row.
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "Atk";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    // continue skips the remaining columns and the fallback TestAdd at the end of
                    // the loop, so each row is stored only once.
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("PhyAtk");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "PhyAtk";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("MagAtk");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "MagAtk";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("Def");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "Def";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("MagDef");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "MagDef";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("HP");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "HP";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("TheraVa");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "TheraVa";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("IsTheraVa");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "IsTheraVa";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("FinHarm");
                // FinDMG is read only when every earlier stat column is zero or less. For a row
                // with a positive Atk it keeps its default value.
                mXmlAllSoulData.FinDMG = qSLiteDBReader.GetInteger("FinHarm");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "FinHarm";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("FinFreHarm");
                // Likewise, FinReDMG is read only when FinHarm and every earlier column are not
                // positive.
                mXmlAllSoulData.FinReDMG = qSLiteDBReader.GetInteger("FinFreHarm");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "FinFreHarm";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("Burn");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "Burn";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("Pois");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "Pois";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("FreeBurn");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "FreeBurn";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                xmlRuleAttributeData.AttriValue = qSLiteDBReader.GetInteger("FreeBunr");
                if (xmlRuleAttributeData.AttriValue > 0)
                {
                    xmlRuleAttributeData.AttriId = "FreeBunr";

                    TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
                    continue;
                }

                // Reached when no column was positive. The row is still stored, with AttriValue
                // holding the last column read (FreeBunr, zero or less) and AttriId as the new
                // object left it.
                TestAdd(xmlRuleAttributeData, mXmlAllSoulData);
            }

        }

    }

    /// <summary>
    /// Adds the record and its soul data under data.RuleId. An id already present keeps its first
    /// row, so repeated ids in the table are ignored.
    /// </summary>
    void TestAdd(XmlRuleAttributeData data, XmlAllSoulData souldata)
    {
        if (mDicRuleAttribute.ContainsKey(data.RuleId) == false)
        {
            mDicRuleAttribute.Add(data.RuleId, data);

        }
        if (mXmlAllSoulDataDic.ContainsKey(data.RuleId) == false)
        {
            mXmlAllSoulDataDic.Add(data.RuleId, souldata);
        }
    }

    /// <summary>
    /// XML counterpart of the attribute loader. Attributes are read in document order, and the loop
    /// breaks at the first positive stat attribute. id, ImageID, Name, TypeData, Star, Quality and
    /// Level are therefore picked up only if they appear before it in the RECORD. Unlike the SQLite
    /// route, a record whose id fails to parse is stored under key 0.
    /// </summary>
    void ReadXmlData9(XmlReader reader)
    {
        if (reader != null)
        {
            XmlRuleAttributeData xmlRuleAttributeData = new XmlRuleAttributeData();
            XmlAllSoulData mXmlAllSoulData = new XmlAllSoulData();

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if (reader.Name == "id")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.RuleId);

                }
                else if (reader.Name == "ImageID")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.ImageId);

                }
                else if (reader.Name == "Name")
                {
                    xmlRuleAttributeData.Name = reader.Value;

                }
                else if (reader.Name == "TypeData")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.Type);

                }
                else if (reader.Name == "Star")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.Stars);

                }
                else if (reader.Name == "Quality")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.QuaLevel);

                }
                else if (reader.Name == "Level")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.Level);

                }
                else if (reader.Name == "Atk")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);

                    // break leaves the attribute loop, so this attribute wins even if later ones
                    // are also positive.
                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }
                }
                else if (reader.Name == "PhyAtk")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);

                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }
                }
                else if (reader.Name == "MagAtk")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);

                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }
                }
                else if (reader.Name == "Def")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);

                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }

                }
                else if (reader.Name == "MagDef")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);

                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }

                }
                else if (reader.Name == "HP")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);

                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }

                }
                else if (reader.Name == "TheraVa")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);

                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }

                }
                else if (reader.Name == "IsTheraVa")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);

                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }

                }
                else if (reader.Name == "FinHarm")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);
                    // FinDMG is set whenever the FinHarm attribute is reached, even when its value
                    // is not positive. It keeps that value if a later attribute wins.
                    Int32.TryParse(reader.Value, out mXmlAllSoulData.FinDMG);
                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }

                }
                else if (reader.Name == "FinFreHarm")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);
                    Int32.TryParse(reader.Value, out mXmlAllSoulData.FinReDMG);
                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }
                }
                else if (reader.Name == "Burn")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);

                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }

                }
                else if (reader.Name == "Pois")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);

                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }

                }
                else if (reader.Name == "FreeBurn")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);

                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }

                }
                else if (reader.Name == "FreeBunr")
                {
                    Int32.TryParse(reader.Value, out xmlRuleAttributeData.AttriValue);

                    if (xmlRuleAttributeData.AttriValue > 0)
                    {
                        xmlRuleAttributeData.AttriId = reader.Name;
                        break;
                    }

                }
            }

            // Stored once the loop ends; the first record per rule id wins in both dictionaries,
            // as in TestAdd.
            if (mDicRuleAttribute.ContainsKey(xmlRuleAttributeData.RuleId) == false)
            {
                mDicRuleAttribute.Add(xmlRuleAttributeData.RuleId, xmlRuleAttributeData);

            }
            if (mXmlAllSoulDataDic.ContainsKey(xmlRuleAttributeData.RuleId) == false)
            {
                mXmlAllSoulDataDic.Add(xmlRuleAttributeData.RuleId, mXmlAllSoulData);
            }

        }

    }

    #endregion

    #region XML/Language/b_soul_start_exp_tb.xml

    [System.ObsoleteAttribute("Use 'GetRuleExpBuyRuleId()' Instead")]
    public int GetRuleExpBuyExpId(int expId)
    {
        // A plain lookup of the Exp table by its id column, returning 0 for a missing key.
        AddSqlDicRuleExpStar();

        int retData = 0;
        mDicRuleExpStar.TryGetValue(expId, out retData);

        return retData;
    }

    /// <summary>
    /// 星级查询表 星级值由法则属性星级获得
    /// </summary>
    /// <param name="ruleId"></param>
    /// <returns></returns>
    public int GetRuleExpBuyRuleId(int ruleId)
    {
        // Only the Exp table is loaded here. mDicRuleAttribute is read directly below, so this
        // returns 0 with a log line until another getter or the XML pass has filled the attribute
        // table.
        AddSqlDicRuleExpStar();
        int retData = 0;
        //可以明确直接获得星级
        XmlRuleAttributeData data = new XmlRuleAttributeData();
        if (mDicRuleAttribute.TryGetValue(ruleId, out data).Equals(false))
        {
            Debug.Log("该法则Id = "+ ruleId  + " 获得的法则属性为空");
            return 0;
        }

        // Rule ids 17017, 17018 and 17019 are looked up by their own id in the Exp table. Every
        // other rule uses its star count, so a 3-star rule reads key 3. A missing key yields 0.
        if (ruleId == 17017 || ruleId == 17018 || ruleId == 17019)
        {
            mDicRuleExpStar.TryGetValue(ruleId, out retData);
        }
        else
        {
            mDicRuleExpStar.TryGetValue(data.Stars, out retData);
        }

        return retData;
    }

    /// <summary>
    /// Loads id and Exp from b_soul_start_exp_tb while the cache is empty. Unlike the name tables,
    /// ids of zero or below and zero Exp values are kept, and the first row per id wins.
    /// </summary>
    void AddSqlDicRuleExpStar()
    {
        if (mDicRuleExpStar.Count <= 0)
        {
            int dataId = 0;
            int dataExp = 0;

            SQLiteQuery qSLiteDBReader = GTXml.GetInstance().GetSQLiteQuery("b_soul_start_exp_tb");
            mDicRuleExpStar.Clear();
            while (qSLiteDBReader.Step())
            {
                dataId = qSLiteDBReader.GetInteger("id");
                dataExp = qSLiteDBReader.GetInteger("Exp");

                if ((mDicRuleExpStar.ContainsKey(dataId) == false))
                {
                    mDicRuleExpStar.Add(dataId, dataExp);
                }
            }
        }
    }

    /// <summary>
    /// 法则界面星级所需经验
    /// </summary>
    /// <param name="reader"></param>
    void ReadXmlData10(XmlReader reader)
    {
        // An id or Exp that fails to parse is stored as 0, so a malformed record can take key 0.
        if (reader != null)
        {
            int dataId = 0;
            int dataExp = 0;

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if (reader.Name == "id")
                {
                    Int32.TryParse(reader.Value, out dataId);
                }
                else if (reader.Name == "Exp")
                {
                    Int32.TryParse(reader.Value, out dataExp);
                }
            }

            if ((mDicRuleExpStar.ContainsKey(dataId) == false))
            {
                mDicRuleExpStar.Add(dataId, dataExp);
            }
        }
    }

    #endregion

    #region XML/Language/b_soul_up_realm_radio_tb.xml

    /// <param name="raelmId">id 1,2,3,4,5</param>
    /// <returns>data 名字和金币消耗值</returns>
    public SoulRealmAndNendGoldData GetSoulRealmAndNendGoldData(int raelmId)
    {
        // On this route the loader uses fixed values, not a database query.
        AddSqlDicSoulRealmAndNendGoldData();

        SoulRealmAndNendGoldData retData = new SoulRealmAndNendGoldData();
        // On a miss TryGetValue replaces the new object with null, so an unknown realm id returns
        // null.
        mDicSoulRealmAndNendGoldData.TryGetValue(raelmId, out retData);

        if (retData == null)
        {
            return null;
        }
        
        // Logged on every lookup, including lookups made through GetSoulRaelmName and
        // GetSoulRaelmNeedGold.
        LogManager.Log(this, "raelmId===="+raelmId+"/data==="+retData.Id+"/"+retData.Name+"/"+retData.NeedGold);
        // Callers receive whatever GetClone returns for the cached entry.
        return retData.GetClone();
    }

    public string GetSoulRaelmName(int raelmId)
    {
        // Returns the realm's Name, or null for an unknown id.
        SoulRealmAndNendGoldData data = GetSoulRealmAndNendGoldData(raelmId);

        if (data != null)
        {
            return data.Name;
        }

        return null;
    }

    public int GetSoulRaelmNeedGold(int raelmId)
    {
        // Returns 0 for an unknown id, so a result of 0 also covers a realm that has no entry.
        SoulRealmAndNendGoldData data = GetSoulRealmAndNendGoldData(raelmId);

        if (data != null)
        {
            return data.NeedGold;
        }

        return 0;
    }

    /// <summary>
    /// Fills five realms with fixed names and gold costs: 4000, 8000, 12000, 20000 and 30000 for
    /// ids 1 to 5. No table is read, so changing a cost on this route means editing these lines.
    /// </summary>
    void AddSqlDicSoulRealmAndNendGoldData()
    {
        if (mDicSoulRealmAndNendGoldData.Count <= 0)
        {
            SoulRealmAndNendGoldData data=new SoulRealmAndNendGoldData();

            mDicSoulRealmAndNendGoldData.Clear();
            data.Id = 1;
            data.Name = "[C0C0C0]依略特[-]";
            data.NeedGold = 4000;
            if ((mDicSoulRealmAndNendGoldData.ContainsKey(data.Id) == false))
            {
                mDicSoulRealmAndNendGoldData.Add(data.Id, data);
            }

            // A new object is needed for each entry, because the dictionary stores the reference.
            // Reusing data would make every key point to the last realm.
            data = new SoulRealmAndNendGoldData();
            data.Id = 2;
            data.Name = "[00FF00]琪琪[-]";
            data.NeedGold = 8000;

            if ((mDicSoulRealmAndNendGoldData.ContainsKey(data.Id) == false))
            {
                mDicSoulRealmAndNendGoldData.Add(data.Id, data);
            }

            data = new SoulRealmAndNendGoldData();
            data.Id = 3;
            data.Name = "[00CCFF]塞克菲里[-]";
            data.NeedGold = 12000;

            if ((mDicSoulRealmAndNendGoldData.ContainsKey(data.Id) == false))
            {
                mDicSoulRealmAndNendGoldData.Add(data.Id, data);
            }

            data = new SoulRealmAndNendGoldData();
            data.Id = 4;
            data.Name = "[FF00FF]露辛达[-]";
            data.NeedGold = 20000;

            if ((mDicSoulRealmAndNendGoldData.ContainsKey(data.Id) == false))
            {
                mDicSoulRealmAndNendGoldData.Add(data.Id, data);
            }

            data = new SoulRealmAndNendGoldData();
            data.Id = 5;
            data.Name = "[FF7F00]塞拉女神[-]";
            data.NeedGold = 30000;
            if ((mDicSoulRealmAndNendGoldData.ContainsKey(data.Id) == false))
            {
                mDicSoulRealmAndNendGoldData.Add(data.Id, data);
            }
        }
    }

    /// <summary>
    /// Reads the id, RealmName and NeedGold attributes. An id that fails to parse is stored as 0,
    /// and the first record per id wins.
    /// </summary>
    void ReadXmlData11(XmlReader reader)
    {
        if (reader != null)
        {
            SoulRealmAndNendGoldData data = new SoulRealmAndNendGoldData();

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if (reader.Name == "id")
                {
                    Int32.TryParse(reader.Value, out data.Id);
                }
                else if (reader.Name == "RealmName")
                {
                    data.Name = reader.Value;
                }
                else if (reader.Name == "NeedGold")
                {
                    Int32.TryParse(reader.Value, out data.NeedGold);
                }
            }

            if ((mDicSoulRealmAndNendGoldData.ContainsKey(data.Id) == false))
            {
                mDicSoulRealmAndNendGoldData.Add(data.Id, data);
            }
        }
    }

    #endregion

    #region XML/b_soul_up_exp_tb.xml

    /// <summary>
    /// 获得当前等级经验值 阶级经验不同
    /// </summary>
    /// <param name="level">等级 1~50</param>
    /// <param name="stars">星级</param>
    /// <returns>当前等级经验值</returns>
    public int GetCurrentLevelExp(int type,int level, int stars)
    {
        // The lookup uses the next level's row, so level 0 reads the Level 1 row and level 49
        // reads the Level 50 row. Level 50 and above are not shifted.
        if (level < 50)
        {
            level += 1;
        }
        AddSqlDicXmlUpLevelExpData();
        // Scans a copy of the cached list; the first row matching both level and type wins.
        List<XmlUpLevelExpData> ListLevelExp=new List<XmlUpLevelExpData>(XmlUpLevelExpDataList);
        // Stars 1 and 2 share the Quality12 column, which the loader stores under key 12, so both
        // map to 12. Stars 3, 4 and 5 use their own keys, and any other star value finds no key
        // and yields 0.
        if (stars == 1 || stars == 2)
        {
            stars = 12;
        }
        int _exp;
        foreach (XmlUpLevelExpData data in ListLevelExp)
        {
            if (data.Level == level && data.RuleType == type)
            {
                if (data.DicRuleLvExpByQuality.TryGetValue(stars, out _exp))
                {
                    return _exp;
                }
            }
        }

        // Returns 0 when no row matches the level and type; GetSoulLevelByEXP treats this as the
        // end of the table.
        return 0;
    }

    /// <summary>
    /// 最大等级法则阶级数
    /// </summary>
    /// <returns>上阶级</returns>
    public int GetMaxLevelSoul()
    {
        // Counts the rows of the whole table across every rule type, not the levels of one type.
        AddSqlDicXmlUpLevelExpData();
        return XmlUpLevelExpDataList.Count;
    }

    /// <summary>
    /// 主界面经验换算经验按阶查法则当前等级EXP等级，用来计算获得经验换算
    /// </summary>
    /// <param name="type"></param>
    /// <param name="exp"></param>
    /// <param name="stars"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetSoulLevelByEXP(int type,int exp,int stars,int level)
    {
        // Converts the experience held within the current level into a resulting level. Each step
        // up to the current level adds that level's cost onto exp, turning it into a total. _e
        // accumulates the running total needed, and the first step i where exp fits within it
        // gives level i-1.
        AddSqlDicXmlUpLevelExpData();

        if (stars == 1 || stars == 2)
        {
            stars = 12;
        }

        int _e = 0;
        // Example with per-level costs 100, 200 and 300 (rows Level 1 to 3), level 2 and exp 50.
        // At i=1 exp becomes 150 against _e 100, and at i=2 exp becomes 350 against _e 300. At i=3
        // exp stays 350 against _e 600, so the result stays 2. With exp 300 the total is exactly
        // 600, which still returns 2.
        for (int i = 1; i <= 50; i++)
        {
            if (i <= level)
            {
                // Passes i - 1, which GetCurrentLevelExp shifts up by one, so step i reads the
                // Level i row.
                exp += GetCurrentLevelExp(type,i - 1, stars);//当前等级以下经验值
            }
            
            _e += GetCurrentLevelExp(type,i - 1, stars);//当前等级总经验值
            if (exp <= _e)
            {
                return i-1;//内部循环0-49
            }
            // A level with no row in the table cannot be reached, so the level before it is the top.
            if (GetCurrentLevelExp(type, i - 1, stars) == 0)
            {
                return i - 1;
            }
           
        }
        // Experience beyond the total of all 50 levels returns the top level, 50.
        return 50;
    }

    /// <summary>
    /// Fills XmlUpLevelExpDataList from b_soul_up_exp_tb while the list is empty. Rows keep query
    /// order and are not merged, so a repeated level and type pair is stored twice and the getters
    /// use the first.
    /// </summary>
    void AddSqlDicXmlUpLevelExpData()
    {
        if (XmlUpLevelExpDataList.Count <= 0)
        {
            SQLiteQuery qSLiteDBReader = GTXml.GetInstance().GetSQLiteQuery("b_soul_up_exp_tb");

            XmlUpLevelExpDataList.Clear();

            while (qSLiteDBReader.Step())
            {
                XmlUpLevelExpData data=new XmlUpLevelExpData();
                data.Level = qSLiteDBReader.GetInteger("Level");
                data.RuleType = qSLiteDBReader.GetInteger("Type");

                if (data.DicRuleLvExpByQuality.ContainsKey(12) == false)
                {
                    // Stars 1 and 2 read this value through key 12 in GetCurrentLevelExp and
                    // GetSoulLevelByEXP.
                    int _exp = qSLiteDBReader.GetInteger("Quality12");
                    data.DicRuleLvExpByQuality.Add(12, _exp);
                }
                if (data.DicRuleLvExpByQuality.ContainsKey(3) == false)
                {
                    int _exp = qSLiteDBReader.GetInteger("Quality3");
                    data.DicRuleLvExpByQuality.Add(3, _exp);
                }

                if (data.DicRuleLvExpByQuality.ContainsKey(4) == false)
                {
                    int _exp = qSLiteDBReader.GetInteger("Quality4");
                    data.DicRuleLvExpByQuality.Add(4, _exp);
                }


                if (data.DicRuleLvExpByQuality.ContainsKey(5) == false)
                {
                    int _exp = qSLiteDBReader.GetInteger("Quality5");
                    data.DicRuleLvExpByQuality.Add(5, _exp);
                }

                // Every row is appended, even one whose values are all zero. Such a row still
                // counts in GetMaxLevelSoul and ends the scan in GetSoulLevelByEXP.
                XmlUpLevelExpDataList.Add(data);
            }
        }
    }

    /// <summary>
    /// XML route for this table. Level and Type are read as text, and each Quality value that
    /// parses is stored under the joined key in mDicXmlUpLevelExpData. Level and Type must come
    /// before the quality attributes in the record; otherwise a null part joins as empty text and
    /// drops out of the key.
    /// </summary>
    void ReadXmlData12(XmlReader reader)
    {
        if (reader != null)
        {
            string dataType = null;
            string dataLv = null;

            int dataData = 0;

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if (reader.Name == "Level")
                {
                    dataLv = reader.Value;
                }
                else if (reader.Name == "Type")
                {
                    dataType = reader.Value;
                }
                else if (reader.Name == "Quality12")
                {
                    // A value that fails to parse is skipped rather than stored as 0, unlike
                    // ReadXmlData10.
                    if (Int32.TryParse(reader.Value, out dataData) == true)
                    {
                        // For example, Type "1" and Level "20" give the key "12012" for the
                        // Quality12 column.
                        string dataKey = dataType + dataLv + "12";

                        if (mDicXmlUpLevelExpData.ContainsKey(dataKey) == false)
                        {
                            mDicXmlUpLevelExpData.Add(dataKey, dataData);
                        }
                    }
                }
                else if (reader.Name == "Quality3")
                {
                    if (Int32.TryParse(reader.Value, out dataData) == true)
                    {
                        string dataKey =  dataType + dataLv + "3";

                        if (mDicXmlUpLevelExpData.ContainsKey(dataKey) == false)
                        {
                            mDicXmlUpLevelExpData.Add(dataKey, dataData);
                        }
                    }
                }
                else if (reader.Name == "Quality4")
                {
                    if (Int32.TryParse(reader.Value, out dataData) == true)
                    {
                        string dataKey =  dataType + dataLv + "4";

                        if (mDicXmlUpLevelExpData.ContainsKey(dataKey) == false)
                        {
                            mDicXmlUpLevelExpData.Add(dataKey, dataData);
                        }
                    }
                }
                else if (reader.Name == "Quality5")
                {
                    if (Int32.TryParse(reader.Value, out dataData) == true)
                    {
                        string dataKey =  dataType + dataLv + "5";

                        if (mDicXmlUpLevelExpData.ContainsKey(dataKey) == false)
                        {
                            mDicXmlUpLevelExpData.Add(dataKey, dataData);
                        }
                    }
                }
            }
        }
    }

    #endregion
}
