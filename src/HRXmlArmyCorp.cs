/*
 * Caches four army-corps config tables in dictionaries: shop props, shop treasures, temple
 * rewards, and upgrade contribution costs. They can be filled from XML text assets by the
 * ReadXmlDataAsyncLoadingStart coroutine when GTXml.isReadXML is set. They can also be filled
 * lazily from SQLite tables by the AddSql methods, which every getter calls first and which run
 * only while their dictionary is empty. Both paths build the same keys: an "Id_Number" string for
 * the two shop tables, Level for temple rewards, and ID then Level for upgrades. In every table,
 * the first row for a key is kept and later duplicates are dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ZalveFen;
using UnityEngine;

public class HRXmlArmyCorp
{
    /// <summary>
    /// Created on the first GetInstance call and reused afterwards.
    /// </summary>
    private static HRXmlArmyCorp mInstance;
    /// <summary>
    /// When true, failed lookups write an error log; the getters return the same values either way.
    /// </summary>
    public bool mDebugSwitch = true;
    /// <summary>
    /// Counts RECORD elements in the file being parsed and is reset at the start of each file; it
    /// decides when parsing pauses for a frame.
    /// </summary>
    private int mReadLineNum = 0;

    /// <summary>
    /// Each path string also serves as a tag: AsyncReadXmlData compares its path argument against
    /// these fields to choose the record parser.
    /// </summary>
    private string mXmlPath1 = "XML/b_army_shop_props_tb.xml";
    /// <summary>
    /// Keyed by Id and Number joined with an underscore, e.g. Id 1001 with Number 5 gives "1001_5".
    /// </summary>
    Dictionary<string, PublicClass.ArmyCorpShopPropsData> mDicArmyCorpShopPropsData = new Dictionary<string, PublicClass.ArmyCorpShopPropsData>();//b_army_shop_props.xml

    private string mXmlPath2 = "XML/b_army_shop_treasure_tb.xml";
    Dictionary<string, PublicClass.ArmyCorpShopTreasure> mDicArmyCorpShopTreasure = new Dictionary<string, PublicClass.ArmyCorpShopTreasure>();//b_army_shop_treasure.xml

    private string mXmlPath3 = "XML/b_army_temple_tb.xml";
    Dictionary<int, PublicClass.ArmyCorpTempleRewardData> mDicArmyCorpTempleRewardData = new Dictionary<int, PublicClass.ArmyCorpTempleRewardData>();//b_army_temple.xml

    private string mXmlPath4 = "XML/b_army_upgrade_tb.xml";
    /// <summary>
    /// The outer key is the upgrade ID and the inner key is Level; the value is the LossConstr read
    /// for that pair.
    /// </summary>
    Dictionary<int, Dictionary<int, int>> mDicUpgrade = new Dictionary<int, Dictionary<int, int>>();//b_army_upgrade.xml

    public HRXmlArmyCorp()
    {
    }

    public static HRXmlArmyCorp GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new HRXmlArmyCorp();
        }

        return mInstance;
    }


    /// <summary>
    /// Loads the four XML files one after another, each only if its dictionary is still empty. When
    /// GTXml.isReadXML is false, nothing is read here, and the getters fill the tables from SQLite
    /// on first use.
    /// </summary>
    public IEnumerator ReadXmlDataAsyncLoadingStart()
    {
        if (GTXml.isReadXML)
        {
            if (mDicArmyCorpShopPropsData.Count < 1)
            {
                mDicArmyCorpShopPropsData.Clear();
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath1));
            }

            if (mDicArmyCorpShopTreasure.Count < 1)
            {
                mDicArmyCorpShopTreasure.Clear();
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath2));
            }

            if (mDicArmyCorpTempleRewardData.Count < 1)
            {
                mDicArmyCorpTempleRewardData.Clear();
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath3));
            }

            if (mDicUpgrade.Count < 1)
            {
                mDicUpgrade.Clear();
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath4));
            }
        }
    }

    /// <summary>
    /// Loads the file as a TextAsset through GTResourceManager, then streams it and passes each
    /// RECORD element to the parser matching the path.
    /// </summary>
    private IEnumerator AsyncReadXmlData(string path)
    {
        GTResourceManager.ObjectHolder objectHolder = new GTResourceManager.ObjectHolder();
        yield return HRSceneManager.GetInstance().StartCoroutine(
        GTResourceManager.ResourcesLoadAsync(objectHolder, path, typeof(TextAsset)));

        if (objectHolder != null && objectHolder.obj != null)
        {
            this.mReadLineNum = 0;

            TextAsset textAsset = objectHolder.obj as TextAsset;
            StringReader strReader = new StringReader(textAsset.text);
            XmlTextReader xmlTextReader = new XmlTextReader(strReader);
            // A null resolver keeps the reader from fetching external DTDs or entities referenced
            // by the XML.
            xmlTextReader.XmlResolver = null;
            XmlReader xmlReader = xmlTextReader;

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.LocalName == "RECORD")
                    {
                        if(path == this.mXmlPath1)
                        {
                            ReadXmlData1(xmlReader);
                        }
                        else if (path == this.mXmlPath2)
                        {
                            ReadXmlData2(xmlReader);
                        }
                        else if (path == this.mXmlPath3)
                        {
                            ReadXmlData3(xmlReader);
                        }
                        else if (path == this.mXmlPath4)
                        {
                            ReadXmlData4(xmlReader);
                        }

                        this.mReadLineNum++;
                        // Yielding after every GTXml.PerReadLineNum records spreads a large file
                        // over several frames; with a value of 50, parsing pauses after records
                        // 50, 100, and so on.
                        if (this.mReadLineNum % GTXml.PerReadLineNum == 0)
                        {
                            yield return 1;
                        }
                    }
                }
            }

            // After parsing, the readers are closed, the asset reference is dropped, and the
            // bundle named by the holder is unloaded.
            strReader.Close();
            xmlReader.Close();
            textAsset = null;
            objectHolder.obj = null;
            ZalveFen.GTResourceManager.UnloadAssetBundle(objectHolder.Name, true);
        }
        else
        {
            // On a failed load the dictionary stays empty, so the next getter call fills it from
            // SQLite instead.
            Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }

        yield return 1;
    }

    /// <summary>
    /// Returns clones, so callers can change the returned items without touching the cache; the
    /// order follows dictionary enumeration.
    /// </summary>
    public List<PublicClass.ArmyCorpShopPropsData> GetArmyCorpShopPropsDataList()
    {
        AddSqlDicArmyCorpShopPropsData();

        List<PublicClass.ArmyCorpShopPropsData> tempList = new List<PublicClass.ArmyCorpShopPropsData>();
        foreach(string key in this.mDicArmyCorpShopPropsData.Keys)
        {
            tempList.Add(this.mDicArmyCorpShopPropsData[key].Clone());
        }
        return tempList;
    }

    /// <summary>
    /// Returns a clone of the matching entry, or null when the key is absent; the key must use the
    /// "Id_Number" form.
    /// </summary>
    public PublicClass.ArmyCorpShopPropsData GetArmyCorpShopPropsDataById(string id)
    {
        AddSqlDicArmyCorpShopPropsData();

        if (this.mDicArmyCorpShopPropsData.ContainsKey(id))
        {
            return this.mDicArmyCorpShopPropsData[id].Clone();
        }
        else
        {
            if (this.mDebugSwitch)
            {
                Debug.LogError("VELNETRA:没有找到这个商品商品Id为:" + id + "/num=");
            }
        }

        return null;
    }

    /// <summary>
    /// Runs the query only while the dictionary is empty. If the table returns no rows, the
    /// dictionary stays empty and the query runs again on every later call.
    /// </summary>
    void AddSqlDicArmyCorpShopPropsData()
    {
        if (this.mDicArmyCorpShopPropsData.Count <= 0)
        {
            SQLiteQuery sqlite = GTXml.GetInstance().GetSQLiteQuery("b_army_shop_props_tb");
            if (this.mDicArmyCorpShopPropsData != null)
            {
                this.mDicArmyCorpShopPropsData.Clear();
            }

            while (sqlite.Step())
            {
                PublicClass.ArmyCorpShopPropsData temp = new PublicClass.ArmyCorpShopPropsData();
                temp.Id = sqlite.GetInteger("ID");
                temp.Num = sqlite.GetInteger("Number");
                temp.OpenLevel = sqlite.GetInteger("OpenLevel");
                temp.LossProv = sqlite.GetInteger("LossProv");
                // The Key field stored on each item equals its dictionary key.
                temp.Key = temp.Id + "_" + temp.Num;

                // When several rows share the same Id and Number, only the first one read is
                // stored.
                if (!this.mDicArmyCorpShopPropsData.ContainsKey(temp.Id + "_" + temp.Num))
                {
                    this.mDicArmyCorpShopPropsData.Add(temp.Id + "_" + temp.Num, temp);
                }
            }
        }
    }

    /// <summary>
    /// Reads attributes by name, so their order does not matter and unknown attributes are ignored.
    /// A missing or unparsable value leaves 0, because int.TryParse writes 0 on failure.
    /// </summary>
    private void ReadXmlData1(XmlReader xmlReader)
    {
        if (xmlReader != null)
        {
            PublicClass.ArmyCorpShopPropsData temp = new PublicClass.ArmyCorpShopPropsData();

            for (int i = 0; i < xmlReader.AttributeCount; i++)
            {
                xmlReader.MoveToAttribute(i);

                if (xmlReader.Name == "ID")
                {
                    int value = 0;
                    int.TryParse(xmlReader.Value, out value);
                    temp.Id = value;
                }
                else if (xmlReader.Name == "Number")
                {
                    int value = 0;
                    int.TryParse(xmlReader.Value, out value);
                    temp.Num = value;
                }
                else if (xmlReader.Name == "OpenLevel")
                {
                    int value = 0;
                    int.TryParse(xmlReader.Value, out value);
                    temp.OpenLevel = value;
                }
                else if (xmlReader.Name == "LossProv")
                {
                    int value = 0;
                    int.TryParse(xmlReader.Value, out value);
                    temp.LossProv = value;
                }
            }

            temp.Key = temp.Id + "_" + temp.Num;

            if (!this.mDicArmyCorpShopPropsData.ContainsKey(temp.Id + "_" + temp.Num))
            {
                this.mDicArmyCorpShopPropsData.Add(temp.Id + "_" + temp.Num, temp);
            }
        }
    }

    public List<PublicClass.ArmyCorpShopTreasure> GetArmyCorpShopTreasureList()
    {
        AddSqlDicArmyCorpShopTreasure();

        List<PublicClass.ArmyCorpShopTreasure> tempList = new List<PublicClass.ArmyCorpShopTreasure>();
        foreach (string key in this.mDicArmyCorpShopTreasure.Keys)
        {
            tempList.Add(this.mDicArmyCorpShopTreasure[key].Clone());
        }
        return tempList;
        
    }

    /// <summary>
    /// Unlike the other getters, this returns the cached instance itself, so changes made by the
    /// caller alter the cache.
    /// </summary>
    public PublicClass.ArmyCorpShopTreasure GetArmyCorpShopTreasureById(string id)
    {
        AddSqlDicArmyCorpShopTreasure();
        if (this.mDicArmyCorpShopTreasure.ContainsKey(id))
        {
            return this.mDicArmyCorpShopTreasure[id];
        }
        else
        {
            if (this.mDebugSwitch)
            {
                Debug.LogError("VELNETRA:不存在当前珍品  物品ID:" + id);
            }
        }
        return null;
    }

    void AddSqlDicArmyCorpShopTreasure()
    {
        if (this.mDicArmyCorpShopTreasure.Count <= 0)
        {
            SQLiteQuery sqlite = GTXml.GetInstance().GetSQLiteQuery("b_army_shop_treasure_tb");
            if (this.mDicArmyCorpShopTreasure != null)
            {
                this.mDicArmyCorpShopTreasure.Clear();
            }

            while (sqlite.Step())
            {
                PublicClass.ArmyCorpShopTreasure temp = new PublicClass.ArmyCorpShopTreasure();
                temp.Id = sqlite.GetInteger("ID");
                temp.Num = sqlite.GetInteger("Number");
                temp.LossProv = sqlite.GetInteger("LossProv");
                temp.Key = temp.Id + "_" + temp.Num;

                if (!this.mDicArmyCorpShopTreasure.ContainsKey(temp.Id + "_" + temp.Num))
                {
                    this.mDicArmyCorpShopTreasure.Add(temp.Id + "_" + temp.Num, temp);
                }
            }
        }
    }

    /// <summary>
    /// Parses the same way as the props records, minus OpenLevel; Number and LossProv are parsed
    /// straight into the item's fields.
    /// </summary>
    private void ReadXmlData2(XmlReader xmlReader)
    {
        PublicClass.ArmyCorpShopTreasure temp = new PublicClass.ArmyCorpShopTreasure();

        if (xmlReader != null)
        {

            for (int i = 0; i < xmlReader.AttributeCount; i++)
            {
                xmlReader.MoveToAttribute(i);

                if (xmlReader.Name == "ID")
                {
                    int value = 0;
                    int.TryParse(xmlReader.Value, out value);
                    temp.Id = value;
                }
                else if (xmlReader.Name == "Number")
                {
					temp.Num = 0;
					int.TryParse (xmlReader.Value, out temp.Num);
                }
                else if (xmlReader.Name == "LossProv")
                {
					temp.LossProv = 0;
					int.TryParse (xmlReader.Value, out temp.LossProv);
                }
            }

            temp.Key = temp.Id + "_" + temp.Num;

            if (!this.mDicArmyCorpShopTreasure.ContainsKey(temp.Id + "_" + temp.Num))
            {
                this.mDicArmyCorpShopTreasure.Add(temp.Id + "_" + temp.Num, temp);
            }
        }
    }

    public List<PublicClass.ArmyCorpTempleRewardData> GetArmyCorpTempleRewardDataList()
    {
        AddSqlDicArmyCorpTempleRewardData();
        List<PublicClass.ArmyCorpTempleRewardData> tempList = new List<PublicClass.ArmyCorpTempleRewardData>();
        foreach (PublicClass.ArmyCorpTempleRewardData a in this.mDicArmyCorpTempleRewardData.Values)
        {
            tempList.Add(a.Clone());
        }
        return tempList;

    }

    /// <summary>
    /// Returns the entry for the given level. On a miss, temp holds the default that TryGetValue
    /// writes, not the object created just above.
    /// </summary>
    public PublicClass.ArmyCorpTempleRewardData GetArmyCorpTempleRewardDataByLevel(int level)
    {
        AddSqlDicArmyCorpTempleRewardData();
        PublicClass.ArmyCorpTempleRewardData temp = new PublicClass.ArmyCorpTempleRewardData();

        if (this.mDicArmyCorpTempleRewardData.TryGetValue(level, out temp) == false)
        {
            if (this.mDebugSwitch)
            {
                Debug.LogError("VELNETRA:当前等级不存在 等级：" + level);
            }
        }
        return temp;
    }

    /// <summary>
    /// Fills the temple table from SQLite keyed by Level. The award1, award2 and award3 columns go
    /// to Prestige, Silver and Phy.
    /// </summary>
    void AddSqlDicArmyCorpTempleRewardData()
    {
        if (this.mDicArmyCorpTempleRewardData.Count <= 0)
        {
            SQLiteQuery sqlite = GTXml.GetInstance().GetSQLiteQuery("b_army_temple_tb");
            if (this.mDicArmyCorpTempleRewardData != null)
            {
                this.mDicArmyCorpTempleRewardData.Clear();
            }

            while (sqlite.Step())
            {
                PublicClass.ArmyCorpTempleRewardData temp = new PublicClass.ArmyCorpTempleRewardData();
                temp.Level = 0;
                temp.Level = sqlite.GetInteger("Level");
                temp.Prestige = 0;
                temp.Prestige = sqlite.GetInteger("award1");
                temp.Silver = 0;
                temp.Silver = sqlite.GetInteger("award2");
                temp.Phy = 0;
                temp.Phy = sqlite.GetInteger("award3");

                // Only the first row for each Level is kept.
                if (!this.mDicArmyCorpTempleRewardData.ContainsKey(temp.Level))
                {
                    this.mDicArmyCorpTempleRewardData.Add(temp.Level, temp);
                }
            }
        }
    }

    /// <summary>
    /// Uses the same attribute-to-field mapping as the SQLite loader. A record with no parsable
    /// Level is stored under key 0 if that key is still free.
    /// </summary>
    private void ReadXmlData3(XmlReader xmlReader)
    {
        PublicClass.ArmyCorpTempleRewardData temp = new PublicClass.ArmyCorpTempleRewardData();

        if (xmlReader != null)
        {

            for (int i = 0; i < xmlReader.AttributeCount; i++)
            {
                xmlReader.MoveToAttribute(i);

                if (xmlReader.Name == "Level")
                {
					temp.Level = 0;
					int.TryParse (xmlReader.Value, out temp.Level);
                }
                else if (xmlReader.Name == "award1")
                {
					temp.Prestige = 0;
					int.TryParse (xmlReader.Value, out temp.Prestige);
                }
                else if (xmlReader.Name == "award2")
                {
					temp.Silver = 0;
					int.TryParse (xmlReader.Value, out temp.Silver);
                }
                else if (xmlReader.Name == "award3")
                {
					temp.Phy = 0;
					int.TryParse (xmlReader.Value, out temp.Phy);
                }
            }

            if (!this.mDicArmyCorpTempleRewardData.ContainsKey(temp.Level))
            {
                this.mDicArmyCorpTempleRewardData.Add(temp.Level, temp);
            }
        }
    }

    /// <summary>
    /// Returns the contribution cost for an ID and level pair, or 0 with a log when either key is
    /// missing. A stored cost of 0 therefore looks the same as a missing entry.
    /// </summary>
    public int GetUpgradeLossConstrByIdAndLevel(int id, int level)
    {
        AddSqlDicUpgrade();

        if (this.mDicUpgrade.ContainsKey(id) && this.mDicUpgrade[id].ContainsKey(level))
        {
            return this.mDicUpgrade[id][level];
        }
        else
        {
            if (this.mDebugSwitch)
            {
                Debug.LogError("VELNETRA:不存在该解锁信息 id=" + id + "/level =" + level);
            }
        }
        return 0;
    }

    /// <summary>
    /// Groups rows by ID. Rows (1,1,100), (1,2,200) and (2,1,50) become {1: {1: 100, 2: 200}, 2:
    /// {1: 50}}. A repeated ID and Level pair keeps its first cost.
    /// </summary>
    void AddSqlDicUpgrade()
    {
        if (this.mDicUpgrade.Count <= 0)
        {
            SQLiteQuery sqlite = GTXml.GetInstance().GetSQLiteQuery("b_army_upgrade_tb");
            if (this.mDicUpgrade != null)
            {
                this.mDicUpgrade.Clear();
            }

            while (sqlite.Step())
            {
                int tid = 0;
                int tlevel = 0;
                int tlossConstr = 0;

                tid = sqlite.GetInteger("ID");
                tlevel = sqlite.GetInteger("Level");
                tlossConstr = sqlite.GetInteger("LossConstr");

                if (this.mDicUpgrade.ContainsKey(tid))
                {
                    if (!this.mDicUpgrade[tid].ContainsKey(tlevel))
                    {
                        this.mDicUpgrade[tid].Add(tlevel, tlossConstr);
                    }
                }
                else
                {
                    Dictionary<int, int> tDic = new Dictionary<int, int>();
                    tDic.Add(tlevel, tlossConstr);
                    this.mDicUpgrade.Add(tid, tDic);
                }
            }
        }
    }

    /// <summary>
    /// Builds the same nested structure from XML attributes; any missing attribute defaults to 0,
    /// so such a record lands under ID 0 or Level 0.
    /// </summary>
    private void ReadXmlData4(XmlReader xmlReader)
    {
        if (xmlReader != null)
        {
            int tid = 0;
            int tlevel = 0;
            int tlossConstr = 0;

            for (int i = 0; i < xmlReader.AttributeCount; i++)
            {
                xmlReader.MoveToAttribute(i);

                if (xmlReader.Name == "ID")
                {
                    int.TryParse(xmlReader.Value, out tid);
                }
                else if (xmlReader.Name == "Level")
                {
                    int.TryParse(xmlReader.Value, out tlevel);
                }
                else if (xmlReader.Name == "LossConstr")
                {
                    int.TryParse(xmlReader.Value, out tlossConstr);
                }
            }

            // An existing ID gains a new level only if that level is absent; a new ID gets its own
            // inner dictionary seeded with this record.
            if (this.mDicUpgrade.ContainsKey(tid))
            {
                if (!this.mDicUpgrade[tid].ContainsKey(tlevel))
                {
                    this.mDicUpgrade[tid].Add(tlevel, tlossConstr);
                }
            }
            else
            {
                Dictionary<int, int> tDic = new Dictionary<int, int>();
                tDic.Add(tlevel, tlossConstr);
                this.mDicUpgrade.Add(tid, tDic);
            }
        }
    }
}
