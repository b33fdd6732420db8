/*
 * Loads two trial tower tables into in-memory dictionaries and serves lookups on them: clearance
 * texts by id, and tower data with box rewards by floor. The data can come from the XML assets
 * through the ReadXmlDataAsyncLoadingEnd coroutine, which runs only when GTXml.isReadXML is set,
 * or lazily from SQLite tables when a getter finds its dictionary empty. Whichever source fills a
 * dictionary first is what later calls see. The floor data also builds reward lists for one floor
 * or for every fifth floor, with item details taken from HRXmlProps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using PublicClass;

using UnityEngine;

using ZalveFen;


public class HRXmlTrialTower {

    /// <summary>
    /// Created on the first GetInstance call and kept for the rest of the run; both dictionaries
    /// live on this one instance.
    /// </summary>
    private static HRXmlTrialTower mInstance;

   
    #region base_trialtower_chinese_tb.xml

    /// <summary>
    /// Counts RECORD elements during a single file read; it is reset for each file, so the yields
    /// fall every PerReadLineNum records of that file.
    /// </summary>
    private int mReadLineNum = 0;
    private string mXmlPath0 = "XML/Language/base_trialtower_chinese_tb.xml";
    /// <summary>
    /// Clearance texts keyed by the ID as a string, for example "3".
    /// </summary>
    private Dictionary<string , string> mDicXmlPassdContent = new Dictionary<string , string>();

    #endregion

    #region b_trialtower_tb.xml

    private string mXmlPath1 = "XML/Language/b_trialtower_tb.xml";
    /// <summary>
    /// Tower data keyed by floor number, not by the ID column; a floor that appears twice makes
    /// Dictionary.Add throw.
    /// </summary>
    private Dictionary<int, XmlTrialTowerData> mDicXmlTrialTowerData = new Dictionary<int, XmlTrialTowerData>();

    #endregion

    #region 获取单例
    public static HRXmlTrialTower GetInstance() {
        if (mInstance == null) {
            mInstance = new HRXmlTrialTower();
        }
        return mInstance;
    }
    #endregion

    #region  读取XML的异步加载函数

    // 异步加载读取XML数据
    public IEnumerator ReadXmlDataAsyncLoadingEnd() {
        // Each file is read only while its dictionary is still empty, so a table already filled
        // from SQLite or by an earlier read is not loaded again; the two files load one after the
        // other.
        if (GTXml.isReadXML) {
            if (mDicXmlPassdContent.Count < 1) {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath0));
            }
            if (mDicXmlTrialTowerData.Count < 1) {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath1));
            }
        }
    }

    private IEnumerator AsyncReadXmlData(string path) {
        GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
        // Waits for the resource load to finish before the holder is checked.
        yield return HRSceneManager.GetInstance().StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(TextAsset)));
        if (holder != null && holder.obj != null) {
            mReadLineNum = 0;
            TextAsset textAsset = holder.obj as TextAsset;
            System.IO.StringReader stringReader = new System.IO.StringReader(textAsset.text);
            XmlTextReader textReader = new XmlTextReader(stringReader);
            // With no resolver set, the reader does not fetch external DTDs or entities referenced
            // in the text.
            textReader.XmlResolver = null;
            XmlReader reader = textReader;
            while (reader.Read()) {
                if (reader.NodeType == XmlNodeType.Element) {
                    // Only RECORD elements carry rows, and each row's fields are its attributes.
                    if (reader.LocalName == "RECORD") {
                        // The path string selects the parser, so it must be one of the two path
                        // fields.
                        if (path == mXmlPath0) {
                            // 读取通关说明内容
                            ReadXmlData0(reader);
                        }
                        if (path == mXmlPath1) {
                            ReadXmlData1(reader);
                        }
                        // 公共读取行数
                        mReadLineNum++;
                        // Yields a frame every PerReadLineNum records to spread the parsing of a
                        // large file over several frames; with a value of 100 it pauses after
                        // records 100, 200 and so on.
                        if (mReadLineNum % GTXml.PerReadLineNum == 0) {
                            yield return 1;
                        }
                    }
                }
            }
            // 释放变量
            stringReader.Close();
            reader.Close();
            textAsset = null;
            holder.obj = null;
            // After reading, the text asset reference is dropped and its bundle is unloaded by the
            // holder's name.
            GTResourceManager.UnloadAssetBundle(holder.Name, true);
        } else {
            // A failed load only logs an error; the dictionary stays empty, so a later getter
            // falls back to SQLite.
            Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }
        yield return 1;
    }
    #endregion


    #region base_trialtower_chinese_tb

    /// <summary>
    /// 通过试炼塔通关说明Id得到通关说明
    /// </summary>
    /// <param name="passdId">试炼塔通关说明Id</param>
    /// <returns></returns>
    public string GetPassdContentById(string passdId) {
        // Fills the dictionary from SQLite first if nothing is loaded yet; an unknown id returns
        // null.
        AddSqlDicXmlPassdContent();
        string passdStr = null;
        mDicXmlPassdContent.TryGetValue(passdId, out passdStr);
        return passdStr;
    }

    // 读取XML为数据库
    private void AddSqlDicXmlPassdContent() {
        // This runs only while the dictionary is empty, so rows loaded earlier are never mixed
        // with or replaced by database rows.
        if (mDicXmlPassdContent.Count <= 0) {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("base_trialtower_chinese_tb");
            mDicXmlPassdContent.Clear();

            // 设置通关说明
            while (query.Step()) {
                int id = 0;
                string content = null;
                id = query.GetInteger("ID");
                content = query.GetString("ChineseContent");
                // Rows with empty content are dropped, and the first row for an ID wins.
                if (!string.IsNullOrEmpty(content) && !mDicXmlPassdContent.ContainsKey(id.ToString())) {
                    mDicXmlPassdContent.Add(id.ToString(), content);
                }
            }
        }
    }

    private void ReadXmlData0(XmlReader reader) {
        if (reader != null) {
            string ID = null;
            string passdContent = null;
            // Picks ID and ChineseContent from the attributes in any order; other attributes are
            // ignored.
            for (int i = 0; i < reader.AttributeCount; i++) {
                reader.MoveToAttribute(i);
                if (reader.Name == "ID") {
                    ID = reader.Value;
                } else if (reader.Name == "ChineseContent") {
                    passdContent = reader.Value;
                }
            }
            // 写入字典
            if (!string.IsNullOrEmpty(passdContent) && !mDicXmlPassdContent.ContainsKey(ID)) {
                mDicXmlPassdContent.Add(ID, passdContent);
            }
        }
    }
    #endregion

    #region b_trialtower_tb

    public XmlTrialTowerData GetXmlTrialTowerData(int layer) {
        // Loads from SQLite if needed; TryGetValue overwrites the newly made object, so an unknown
        // floor returns the type's default value rather than a new empty entry.
        AddSqlDicXmlTrialTowerData();
        XmlTrialTowerData trialTowerData = new XmlTrialTowerData();
        mDicXmlTrialTowerData.TryGetValue(layer , out trialTowerData);       
        return trialTowerData;
    }

    private void AddSqlDicXmlTrialTowerData() {
        if (mDicXmlTrialTowerData.Count <= 0) {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_trialtower_tb");

            mDicXmlTrialTowerData.Clear();

            // Builds one entry per row, each with up to three box rewards taken from the
            // BoxRew/Number column pairs.
            while (query.Step()) {
                XmlTrialTowerData trialTowerData = new XmlTrialTowerData();
                int boxRewId = 0;
                int boxRewNum = 0;

                trialTowerData.TrialTowerId = query.GetInteger("ID");
                trialTowerData.Floor = query.GetInteger("Floor");
                trialTowerData.ImageId = query.GetInteger("ImageID");
                trialTowerData.BossName = query.GetString("Name");
                trialTowerData.PassCond = query.GetString("PassCond");
                trialTowerData.BossName = query.GetString("Name"); 
                trialTowerData.SliverRew = query.GetInteger("SilverRew");
                trialTowerData.JadeSoulRew = query.GetInteger("JadeSoulRew");
                trialTowerData.Camp = query.GetInteger("Camp"); 

                // 包含宝箱1
                boxRewId = query.GetInteger("BoxRew");
                boxRewNum = query.GetInteger("Number");
                // A pair counts only when its number is positive, and a box id already added for
                // this floor keeps its first count; for example BoxRew 20001 with Number 2, then
                // BoxRew1 20001 with Number1 5, leaves 20001 mapped to 2.
                if (boxRewNum > 0 && !trialTowerData.DicTrialTowerReward.ContainsKey(boxRewId)) {
                    trialTowerData.DicTrialTowerReward.Add(boxRewId, boxRewNum);
                }

                // 包含宝箱2
                boxRewId = query.GetInteger("BoxRew1");
                boxRewNum = query.GetInteger("Number1");
                if (boxRewNum > 0 && !trialTowerData.DicTrialTowerReward.ContainsKey(boxRewId)) {
                    trialTowerData.DicTrialTowerReward.Add(boxRewId, boxRewNum);
                }

                // 包含宝箱3
                boxRewId = query.GetInteger("BoxRew2");
                trialTowerData.Quality = query.GetInteger("Quality");
                boxRewNum = query.GetInteger("Number2");
                if (boxRewNum > 0 && !trialTowerData.DicTrialTowerReward.ContainsKey(boxRewId)) {
                    trialTowerData.DicTrialTowerReward.Add(boxRewId, boxRewNum);
                }

                // Entries are keyed by Floor, so a repeated floor makes Add throw.
                mDicXmlTrialTowerData.Add(trialTowerData.Floor, trialTowerData);
            }
        }
    }

    /// <summary>
    /// 获取所有试炼塔关模板数据
    /// </summary>
    /// <returns>字典数据<层数，模板数据></returns>
    public Dictionary<int, XmlTrialTowerData> GetTrialTowerData() {
        // Returns the live dictionary without loading anything, so it is empty until an XML read
        // or another getter has filled it.
        return mDicXmlTrialTowerData;
    }

    private void ReadXmlData1(XmlReader reader) {
        if (reader != null) {
            XmlTrialTowerData trialTowerData = new XmlTrialTowerData();
            int boxRewId = 0;
            int boxRewNum = 0;
            // Attributes arrive in file order, and each box pair is recorded when its Number
            // attribute is met, using the box id read most recently, so the XML needs each BoxRew
            // attribute before its Number. A value that fails to parse leaves 0, which a Number
            // value then drops.
            for (int i = 0; i < reader.AttributeCount; i++) {
                reader.MoveToAttribute(i);
                if (reader.Name == "ID") {
                    int.TryParse(reader.Value, out trialTowerData.TrialTowerId);
                } else if (reader.Name == "Floor") {
                    int.TryParse(reader.Value, out trialTowerData.Floor);
                } else if (reader.Name == "ImageID") {
                    int.TryParse(reader.Value, out trialTowerData.ImageId);
                } else if (reader.Name == "Name") {
                    trialTowerData.BossName = reader.Value;
                } else if (reader.Name == "PassCond") {
                    trialTowerData.PassCond = reader.Value;
                } else  if (reader.Name == "Name") {
                    trialTowerData.BossName = reader.Value; 
                } else if (reader.Name == "SilverRew") {
                    int.TryParse(reader.Value, out trialTowerData.SliverRew);
                } else if (reader.Name == "JadeSoulRew") {
                    int.TryParse(reader.Value, out trialTowerData.JadeSoulRew);
                } else if (reader.Name  == "BoxRew") {
                    int.TryParse(reader.Value, out boxRewId);
                } else if (reader.Name == "Number") {
                    int.TryParse(reader.Value, out boxRewNum);
                    if (boxRewNum > 0 && !trialTowerData.DicTrialTowerReward.ContainsKey(boxRewId)) {
                        trialTowerData.DicTrialTowerReward.Add(boxRewId, boxRewNum);
                    }
                } else if (reader.Name == "BoxRew1") {
                    int.TryParse(reader.Value, out boxRewId);
                } else if (reader.Name == "Number1") {
                    int.TryParse(reader.Value, out boxRewNum);
                    if (boxRewNum > 0 && !trialTowerData.DicTrialTowerReward.ContainsKey(boxRewId)) {
                        trialTowerData.DicTrialTowerReward.Add(boxRewId, boxRewNum);
                    }
                } else if (reader.Name == "BoxRew2") {
                    int.TryParse(reader.Value, out boxRewId);
                } else if (reader.Name == "Quality") {
                    int.TryParse(reader.Value, out trialTowerData.Quality);
                } else if (reader.Name == "Number2") {
                    int.TryParse(reader.Value, out boxRewNum);
                    if (boxRewNum > 0 && !trialTowerData.DicTrialTowerReward.ContainsKey(boxRewId)) {
                        trialTowerData.DicTrialTowerReward.Add(boxRewId, boxRewNum);
                    }
                }               
            }
            // Same floor-keyed Add as the SQLite path, so a repeated floor throws.
            mDicXmlTrialTowerData.Add(trialTowerData.Floor, trialTowerData);
        }
    }

    /// <summary>
    /// 通过塔层得到宝箱奖励
    /// </summary>
    /// <param name="floor">塔层</param>
    /// <returns>宝箱奖励列表</returns>
    public List<PublicRewardData> GetListTrialTowerBoxRewardByFloor(int floor) {
        AddSqlDicXmlTrialTowerData();
        List<PublicRewardData> listRewardData = new List<PublicRewardData>();
        XmlTrialTowerData trialTowerData = new XmlTrialTowerData();
        // An unknown floor gives an empty list; otherwise there is one reward per box entry, in
        // the dictionary's enumeration order.
        if (mDicXmlTrialTowerData.TryGetValue(floor, out trialTowerData).Equals(true)) {
            foreach (var item in trialTowerData.DicTrialTowerReward) {
                PublicRewardData rewardData = GetTrialTowerBoxRewardByBoxId(item.Key);
                // Id and Num are set even when the box lookup left name, level and image empty.
                rewardData.Id = item.Key;
                rewardData.Num = item.Value;
                listRewardData.Add(rewardData);
            }
        }
        return listRewardData;
    }

    /// <summary>
    /// 通过宝箱奖励Id得到宝箱奖励
    /// </summary>
    /// <param name="boxRewId">宝箱Id</param>
    /// <returns>宝箱奖励</returns>
    public PublicRewardData GetTrialTowerBoxRewardByBoxId(int boxRewId) {
        PropsData propsData = HRXmlProps.GetInstance().GetPropsDataForID(boxRewId);
        PublicRewardData rewardData = new PublicRewardData();
        // Name, level and image are copied only when HRXmlProps knows the id and the id lies in
        // 20000 to 24004 inclusive; any other id returns a reward with those fields left at their
        // defaults.
        if (propsData != null && boxRewId >= 20000 && boxRewId <= 24004) {
            rewardData.Level = propsData.Quality;
            rewardData.ImageId = propsData.IconID;
            rewardData.Name = propsData.Name;
        }
        return rewardData;
    }

    /// <summary>
    /// 获得试炼塔每五层的宝箱奖励
    /// </summary>
    /// <returns></returns>
    public Dictionary<int ,List<PublicRewardData>> GetDicTrialTowerBoxRewardEveryFiveFloor() {
        AddSqlDicXmlTrialTowerData();
        Dictionary<int, List<PublicRewardData>> dicRwardData = new Dictionary<int,List<PublicRewardData>>();
        foreach (var item in mDicXmlTrialTowerData) {
            // Keeps positive floors that are multiples of five, such as 5, 10 and 15, but not 0 or
            // 12.
            if (item.Key > 0 && item.Key % 5 == 0) {
                List<PublicRewardData> listRewardData = GetListTrialTowerBoxRewardByFloor(item.Key);
                // The counter goes up once for each such floor on every call, and this method does
                // not reset it.
                TrialTowerBoxRewardEveryFiveFloorAmount ++;
                dicRwardData.Add(item.Key, listRewardData);
            }
        }
        return dicRwardData;
    }

    /// <summary>
    /// 每五层奖励宝箱的数量
    /// </summary>
    public int TrialTowerBoxRewardEveryFiveFloorAmount { get; set; }
   
    
    #endregion
}
