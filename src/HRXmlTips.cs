/*
 * Caches tip-related configuration tables in one lazily created singleton: per-scene button
 * layouts for three item kinds, player level rewards, unlock stats, star/level growth values and a
 * fetters list. Tables reach the dictionaries on two paths. When GTXml.isReadXML is set, the
 * loading coroutines stream XML TextAssets through LoadXmlAsync, which routes each RECORD element
 * to a ReadXmlDataN parser by comparing the path with the mReadXmlPathN fields. Otherwise each
 * public getter first calls its AddSql method, which fills the matching dictionary from a SQLite
 * table only while it is still empty. Both paths fill the same collections, so whichever runs
 * first decides the contents.
 */
using System.Collections;
using System.Collections.Generic;
using ZalveFen;
using System;
using PublicClass;
using UnityEngine;



public class HRXmlTips
{

    /// <summary>
    /// Shared instance, created on the first GetInstance call and returned by every later call.
    /// </summary>
    static HRXmlTips mInstance=null;
    /// <summary>
    /// Counts RECORD elements read from the current XML file. LoadXmlAsync resets it per file and
    /// uses it to decide when to yield a frame.
    /// </summary>
    int mReadLineNum;//xml 计数
    //====================================
    // 提示框 装备 配件 被动技能 命将



    /// <summary>
    /// //装备提示配表
    /// </summary>
    protected Dictionary<int, EquipmentTipsJudge> mEquipmentTipsJudgeDic = new Dictionary<int, EquipmentTipsJudge>();
    /// <summary>
    /// 配件提示配表
    /// </summary>
    protected Dictionary<int, GeneralTipsJudge> mGeneralTipsJudgeDic = new Dictionary<int, GeneralTipsJudge>();
    /// <summary>
    /// 配件提示配表
    /// </summary>
    protected Dictionary<int, TreasureTipsJudge> mTreasureTipsJudgeDic = new Dictionary<int, TreasureTipsJudge>();

    /// <summary>
    /// 玩家升级表
    /// </summary>
    protected Dictionary<int, RoleUplevelReward> mRoleUpLevelExpDic = new Dictionary<int, RoleUplevelReward>();
    /// <summary>
    /// 每级原始NeedExp
    /// </summary>
    private Dictionary<int, int> mRoleNeedExpDic = new Dictionary<int, int>();
    /// <summary>
    /// Returns the single shared instance. Every loader and getter works on that instance's
    /// dictionaries, so data loaded through one call is visible to all callers.
    /// </summary>
    public static HRXmlTips GetInstance()
    {
        // Lazy creation: the constructor runs only on the first call, and no data is loaded here;
        // tables fill later through the coroutines or the AddSql methods.
        if (mInstance == null)
            mInstance = new HRXmlTips();
        return mInstance;
    }
    /// <summary>
    /// 开始加载
    /// </summary>
    /// <returns></returns>
    public IEnumerator ReadXmlDataAsyncLoadingStart()
    {
        // XML loading happens only when GTXml.isReadXML is set. Otherwise this coroutine finishes
        // at once and the table is filled later from SQLite on first use.
        if (GTXml.isReadXML)
        {
            // Skips the load when the level table already has entries, so running this coroutine
            // again does not re-read the file.
            if (mRoleUpLevelExpDic.Count < 1)
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync("XML/b_role_uplevel_tb.xml"));
        }
    }
    /// <summary>
    /// 结束加载
    /// </summary>
    /// <returns></returns>
    public IEnumerator ReadXmlDataAsyncLoadingEnd()
    {
        // Same gate as the start loader. These five tables are loaded one after another, each
        // waiting for the previous nested coroutine to finish.
        if (GTXml.isReadXML)
        {
            // Each path below must equal one of the mReadXmlPathN strings exactly, since
            // LoadXmlAsync chooses the parser by string comparison. A table that already has
            // entries is skipped.
            if (mTreasureTipsJudgeDic.Count < 1)
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync("XML/base_treasure_tips_tb.xml"));
            if (mGeneralTipsJudgeDic.Count < 1)
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync("XML/base_general_tips_tb.xml"));
            if (mEquipmentTipsJudgeDic.Count < 1)
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync("XML/base_equipment_tips_tb.xml"));
            if (mTreasureUnlockDic.Count < 1)
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync("XML/b_treasure_unlock_tb.xml"));
            if (TipsMilitaryGeneralUpLvDataDic.Count < 1)
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync("XML/b_role_uplevel_att_tb.xml"));
        }
    }

    /// <summary>
    /// Loads one XML TextAsset through GTResourceManager, walks it with an XmlReader and hands each
    /// RECORD element to the parser chosen by path. It yields every GTXml.PerReadLineNum records to
    /// spread parsing over frames, then releases the asset. Any RECORD whose path matches no
    /// mReadXmlPathN is counted but not stored.
    /// </summary>
    private IEnumerator LoadXmlAsync(string path)
    {
        // The holder receives the loaded object from ResourcesLoadAsync. Its obj is checked
        // afterwards and its Name is used to unload the bundle.
        GTResourceManager.ObjectHolder mHolder = new GTResourceManager.ObjectHolder();

        // resources加载xml
        yield return HRSceneManager.GetInstance().StartCoroutine(GTResourceManager.ResourcesLoadAsync(mHolder, path, typeof(TextAsset)));

        string text;
        // A failed load leaves obj null and falls through to the error log, and the target
        // dictionary stays empty.
        if (mHolder != null && mHolder.obj != null)
        {
            // Reset per file, so the yield cadence starts afresh for each table.
            mReadLineNum = 0;
            TextAsset xmlFile = mHolder.obj as TextAsset;
            text = xmlFile.text;

            System.IO.StringReader stringReader = new System.IO.StringReader(text);
            System.Xml.XmlReader reader = new System.Xml.XmlTextReader(stringReader);
            while (reader.Read())
            {
                // Only RECORD elements carry data. Their attributes hold the column values, and
                // every other node, including the root, is passed over.
                if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.LocalName == "RECORD")
                {
                    // Dispatch is by exact path string: each branch's mReadXmlPathN matches one
                    // path passed in by the loading coroutines.
                    if (path == mReadXmlPath1)
                    {

                        ReadXmlData1(reader);
                    }
                    else if (path == mReadXmlPath2)
                    {
                        ReadXmlData2(reader);
                    }
                    else if (path == mReadXmlPath3)
                    {
                        ReadXmlData3(reader);
                    }
                    else if (path == mReadXmlPath4)
                    {
                        ReadXmlData4(reader);
                    }
                    else if (path == mReadXmlPath5)
                    {
                        ReadXmlData5(reader);
                    }
                    else if (path == mReadXmlPath6)
                    {
                        ReadXmlData6(reader);
                    }
                    mReadLineNum++;
                    // Paces the work across frames. For example, with PerReadLineNum of 50 the
                    // coroutine pauses after the 50th, 100th and 150th record, and the parsing
                    // state is kept in the reader across the pause.
                    if (mReadLineNum % GTXml.PerReadLineNum == 0)
                        yield return 1;
                }
            }

            stringReader.Close();
            reader.Close();

            // Drops references to the asset and its text before unloading the bundle by the
            // holder's name, so the parsed data lives only in the dictionaries.
            xmlFile = null; text = null; mHolder.obj = null;
            GTResourceManager.UnloadAssetBundle(mHolder.Name, true);
        }
        else
        {
            Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }

        // One more frame passes before the coroutine ends, whether the load succeeded or failed.
        yield return 1;
    }
    //==========================
    //各种提示配表
    //==========================
    string mReadXmlPath1 = "XML/base_treasure_tips_tb.xml";
    /// <summary>
    /// Fills the treasure tip table from the SQLite table base_treasure_tips_tb, but only while the
    /// dictionary is empty. After an XML load, or after a first call, the query is never run again.
    /// </summary>
    void AddSqlTreasureTipsJudgeDic()
    {
        if (mTreasureTipsJudgeDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("base_treasure_tips_tb");
            mTreasureTipsJudgeDic.Clear();
            while (query.Step())
            {
                TreasureTipsJudge aod = new TreasureTipsJudge();
                aod.SceneID = query.GetInteger("SceneID");
                aod.ReplaceBtn = query.GetInteger("ReplaceBtn");
                aod.UnloadBtn = query.GetInteger("UnloadBtn");
                aod.StrengthenBtn = query.GetInteger("StrengthenBtn");
                aod.RefiningBtn = query.GetInteger("RefiningBtn");
                aod.EnterBtn = query.GetInteger("EnterBtn");
                aod.BtnNum = query.GetInteger("BtnNum");
                // The dictionary is keyed by SceneID. A repeated SceneID keeps the first row and
                // drops later ones instead of throwing.
                if (!mTreasureTipsJudgeDic.ContainsKey(aod.SceneID))
                {
                    mTreasureTipsJudgeDic.Add(aod.SceneID, aod);
                }
            }
        }
    }
    /// <summary>
    /// Builds one treasure tip entry from the attributes of the current RECORD element. Attributes
    /// are matched by name, so their order in the file does not matter, and unknown attributes are
    /// ignored.
    /// </summary>
    void ReadXmlData1(System.Xml.XmlReader reader)
    {
        TreasureTipsJudge aod = new TreasureTipsJudge();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);

            if (reader.Name == "SceneID")
            {
                // int.TryParse writes 0 on failure, so an unparsable value becomes 0. A field
                // whose attribute is absent keeps whatever the new object started with.
                int.TryParse(reader.Value, out aod.SceneID);
            }
            else if (reader.Name == "ReplaceBtn")
            {
                int.TryParse(reader.Value, out aod.ReplaceBtn);
            }
            else if (reader.Name == "UnloadBtn")
            {
                int.TryParse(reader.Value, out aod.UnloadBtn);
            }
            else if (reader.Name == "StrengthenBtn")
            {
                int.TryParse(reader.Value, out aod.StrengthenBtn);
            }
            else if (reader.Name == "RefiningBtn")
            {
                int.TryParse(reader.Value, out aod.RefiningBtn);
            }
            else if (reader.Name == "EnterBtn")
            {
                int.TryParse(reader.Value, out aod.EnterBtn);
            }
            else if (reader.Name == "BtnNum")
            {
                int.TryParse(reader.Value, out aod.BtnNum);
            }
               
        }
        // The first record for a SceneID wins. A record whose SceneID failed to parse is stored
        // under key 0 unless that key is already taken.
        if (!mTreasureTipsJudgeDic.ContainsKey(aod.SceneID))
        {
            mTreasureTipsJudgeDic.Add(aod.SceneID, aod);
        }
    }
    /// <summary>
    /// Path for the player level table. This file is loaded by the start coroutine rather than the
    /// end one.
    /// </summary>
    private string mReadXmlPath2 = "XML/b_role_uplevel_tb.xml";
    /// <summary>
    /// Fills the level table from SQLite on first use. Besides the record, it keeps each level's
    /// original NeedExp in mRoleNeedExpDic, because GetRoleUpLevelDataByLevel overwrites the
    /// record's Exp field.
    /// </summary>
    void AddSqlRoleUpLevelExpDic()
    {
        if (mRoleUpLevelExpDic.Count <= 0)
        {
          
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_role_uplevel_tb");
            mRoleUpLevelExpDic.Clear();
            while (query.Step())
            {

                RoleUplevelReward aod = new RoleUplevelReward();
                aod.Level = query.GetInteger("Level");
                aod.Exp = query.GetInteger("NeedExp");
                aod.GoldAdd = query.GetInteger("GoldAdd");
                aod.PatiAdd = query.GetInteger("PatiAdd");
                aod.LinGenNum = query.GetInteger("LinGenNum");
                if (!mRoleUpLevelExpDic.ContainsKey(aod.Level))
                {
                    mRoleUpLevelExpDic.Add(aod.Level, aod);
                    // Filled only alongside a first-time Add, so both dictionaries hold the same
                    // set of levels.
                    mRoleNeedExpDic[aod.Level] = aod.Exp;
                }
            }
        }
    }
    /// <summary>
    /// Parses one level record from XML. The NeedExp attribute goes into the Exp field, and the raw
    /// value is also stored in mRoleNeedExpDic for later lookups by level.
    /// </summary>
    void ReadXmlData2(System.Xml.XmlReader reader)
    {
   
        RoleUplevelReward aod = new RoleUplevelReward();

        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);

            if (reader.Name == "Level")
            {
                int.TryParse(reader.Value, out aod.Level);
            }
            else if (reader.Name == "NeedExp")
            {
                int.TryParse(reader.Value, out aod.Exp);
            }
            else if (reader.Name == "GoldAdd")
            {
                int.TryParse(reader.Value, out aod.GoldAdd);
            }
            else if (reader.Name == "PatiAdd")
            {
                int.TryParse(reader.Value, out aod.PatiAdd);
            }
            else if (reader.Name == "LinGenNum")
            {
                int.TryParse(reader.Value, out aod.LinGenNum);
            }
          
        }
        if (!mRoleUpLevelExpDic.ContainsKey(aod.Level))
        {
            mRoleUpLevelExpDic.Add(aod.Level, aod);
            // Keeps the unmodified NeedExp per level. GetRoleUpLevelDataByLevel reads level + 1
            // from here, so the value it returns stays the same no matter how often the cached
            // record is changed.
            mRoleNeedExpDic[aod.Level] = aod.Exp;
        }
    }

    private string mReadXmlPath3 = "XML/base_general_tips_tb.xml";
    /// <summary>
    /// Fills the accessory tip table from the SQLite table base_general_tips_tb, only while it is
    /// empty. Rows are keyed by SceneID, and the first row per scene is kept.
    /// </summary>
    void AddSqlGeneralTipsJudgeDic()
    {
        if (mGeneralTipsJudgeDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("base_general_tips_tb");
            mGeneralTipsJudgeDic.Clear();
            while (query.Step())
            {
                GeneralTipsJudge aod = new GeneralTipsJudge();
                aod.SceneID = query.GetInteger("SceneID");
                aod.ReplaceBtn = query.GetInteger("ReplaceBtn");
                aod.AdvancedBtn = query.GetInteger("AdvancedBtn");
                aod.StrengthenBtn = query.GetInteger("StrengthenBtn");
                aod.RepFriendBtn = query.GetInteger("RepFriendBtn");
                aod.UnloadBtn = query.GetInteger("UnloadBtn");
                aod.ReturnBtn = query.GetInteger("ReturnBtn");
                aod.BtnNum = query.GetInteger("BtnNum");
                if (!mGeneralTipsJudgeDic.ContainsKey(aod.SceneID))
                {
                    mGeneralTipsJudgeDic.Add(aod.SceneID, aod);
                }
            }
        }
    }
    /// <summary>
    /// Parses one accessory tip record from XML attributes. It uses the same TryParse and
    /// first-key-wins rules as the other parsers.
    /// </summary>
    void ReadXmlData3(System.Xml.XmlReader reader)
    {
        GeneralTipsJudge aod = new GeneralTipsJudge();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);

            if (reader.Name == "SceneID")
            {
                int.TryParse(reader.Value, out aod.SceneID);
            }
            else if (reader.Name == "ReplaceBtn")
            {
                int.TryParse(reader.Value, out aod.ReplaceBtn);
            }
            else if (reader.Name == "AdvancedBtn")
            {
                int.TryParse(reader.Value, out aod.AdvancedBtn);
            }
            else if (reader.Name == "StrengthenBtn")
            {
                int.TryParse(reader.Value, out aod.StrengthenBtn);
            }
            else if (reader.Name == "RepFriendBtn")
            {
                int.TryParse(reader.Value, out aod.RepFriendBtn);
            }
            else if (reader.Name == "UnloadBtn")
            {
                int.TryParse(reader.Value, out aod.UnloadBtn);
            }
            else if (reader.Name == "ReturnBtn")
            {
                int.TryParse(reader.Value, out aod.ReturnBtn);
            }
            else if (reader.Name == "BtnNum")
            {
                int.TryParse(reader.Value, out aod.BtnNum);
            }
        }
        if (!mGeneralTipsJudgeDic.ContainsKey(aod.SceneID))
        {
            mGeneralTipsJudgeDic.Add(aod.SceneID, aod);
        }
    }
    private string mReadXmlPath4 = "XML/base_equipment_tips_tb.xml";
    /// <summary>
    /// Fills the equipment tip table from the SQLite table base_equipment_tips_tb when empty. The
    /// columns read are the same as for the treasure tip table.
    /// </summary>
    void AddSqlEquipmentTipsJudgeDic()
    {
        if (mEquipmentTipsJudgeDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("base_equipment_tips_tb");
            mEquipmentTipsJudgeDic.Clear();
            while (query.Step())
            {
                EquipmentTipsJudge aod = new EquipmentTipsJudge();
                aod.SceneID = query.GetInteger("SceneID");
                aod.ReplaceBtn = query.GetInteger("ReplaceBtn");
                aod.UnloadBtn = query.GetInteger("UnloadBtn");
                aod.StrengthenBtn = query.GetInteger("StrengthenBtn");
                aod.RefiningBtn = query.GetInteger("RefiningBtn");
                aod.EnterBtn = query.GetInteger("EnterBtn");
                aod.BtnNum = query.GetInteger("BtnNum");
                if (!mEquipmentTipsJudgeDic.ContainsKey(aod.SceneID))
                {
                    mEquipmentTipsJudgeDic.Add(aod.SceneID, aod);
                }
            }
        }
    }
    /// <summary>
    /// Parses one equipment tip record from XML, keyed by SceneID with the first occurrence kept.
    /// </summary>
    void ReadXmlData4(System.Xml.XmlReader reader)
    {
        EquipmentTipsJudge aod = new EquipmentTipsJudge();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);

            if (reader.Name == "SceneID")
            {
                int.TryParse(reader.Value, out aod.SceneID);
            }
            else if (reader.Name == "ReplaceBtn")
            {
                int.TryParse(reader.Value, out aod.ReplaceBtn);
            }
            else if (reader.Name == "UnloadBtn")
            {
                int.TryParse(reader.Value, out aod.UnloadBtn);
            }
            else if (reader.Name == "StrengthenBtn")
            {
                int.TryParse(reader.Value, out aod.StrengthenBtn);
            }
            else if (reader.Name == "RefiningBtn")
            {
                int.TryParse(reader.Value, out aod.RefiningBtn);
            }
            else if (reader.Name == "EnterBtn")
            {
                int.TryParse(reader.Value, out aod.EnterBtn);
            }
            else if (reader.Name == "BtnNum")
            {
                int.TryParse(reader.Value, out aod.BtnNum);
            }
         
        }
        if (!mEquipmentTipsJudgeDic.ContainsKey(aod.SceneID))
        {
            mEquipmentTipsJudgeDic.Add(aod.SceneID, aod);
        }
    }
    //==================================================================
    //免镶嵌配表
    //=================================================================
    /// <summary>
    /// 配件解锁配表
    /// </summary>
    protected Dictionary<int, TreasureUnlock> mTreasureUnlockDic = new Dictionary<int, TreasureUnlock>();
    private string mReadXmlPath5 = "XML/b_treasure_unlock_tb.xml";
    /// <summary>
    /// Fills the unlock table from the SQLite table b_treasure_unlock_tb when empty. Rows are keyed
    /// by EquipID.
    /// </summary>
    void AddSqlTreasureUnlockDic()
    {
        if (mTreasureUnlockDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_treasure_unlock_tb");
            mTreasureUnlockDic.Clear();
            while (query.Step())
            {
                TreasureUnlock aod = new TreasureUnlock();
                aod.EquipID = query.GetInteger("EquipID");
        
                // Column names differ from field names: HP goes to Hp20, ReDMG to dmg20, ReDMG1 to
                // Redmg20, Block to Blok40, and so on. The XML parser uses the same mapping.
                aod.Hp20 = query.GetInteger("HP");
                aod.Atk20 = query.GetInteger("Atk");
                aod.dmg20 = query.GetInteger("ReDMG");
                aod.Redmg20 = query.GetInteger("ReDMG1");
                aod.Blok40 = query.GetInteger("Block");
                aod.DeBlok40 = query.GetInteger("DeBlock");
                aod.Dod40 = query.GetInteger("Dod");
                aod.DeCrit40 = query.GetInteger("DeCrit");
                aod.Heal40 = query.GetInteger("Heal");
                aod.Hit40 = query.GetInteger("Hit");
                aod.Crit40 = query.GetInteger("Crit");
                if (!mTreasureUnlockDic.ContainsKey(aod.EquipID))
                {
                    mTreasureUnlockDic.Add(aod.EquipID, aod);
                }
            }
        }
    }
    /// <summary>
    /// Parses one unlock record from XML, mapping each attribute name to its differently named
    /// field, in the same way as AddSqlTreasureUnlockDic.
    /// </summary>
    void ReadXmlData5(System.Xml.XmlReader reader)
    {
        TreasureUnlock aod = new TreasureUnlock();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "EquipID")
            {
                int.TryParse(reader.Value, out aod.EquipID);
            }
            
            else if (reader.Name == "HP")
            {
                int.TryParse(reader.Value, out aod.Hp20);
            }
            else if (reader.Name == "Atk")
            {
                int.TryParse(reader.Value, out aod.Atk20);
            }
            else if (reader.Name == "ReDMG")
            {
                int.TryParse(reader.Value, out aod.dmg20);
            }
            else if (reader.Name == "ReDMG1")
            {
                int.TryParse(reader.Value, out aod.Redmg20);
            }
            else if (reader.Name == "Block")
            {
                int.TryParse(reader.Value, out aod.Blok40);
            }
            else if (reader.Name == "DeBlock")
            {
                int.TryParse(reader.Value, out aod.DeBlok40);
            }
            else if (reader.Name == "Dod")
            {
                int.TryParse(reader.Value, out aod.Dod40);
            }
            else if (reader.Name == "DeCrit")
            {
                int.TryParse(reader.Value, out aod.DeCrit40);
            }
            else if (reader.Name == "Heal")
            {
                int.TryParse(reader.Value, out aod.Heal40);
            }
            else if (reader.Name == "Hit")
            {
                int.TryParse(reader.Value, out aod.Hit40);
            }
            else if (reader.Name == "Crit")
            {
                int.TryParse(reader.Value, out aod.Crit40);
            }
        }
        // Keyed by EquipID. Repeated IDs keep the first record, and an unparsable EquipID lands
        // under key 0.
        if (!mTreasureUnlockDic.ContainsKey(aod.EquipID))
        {
            mTreasureUnlockDic.Add(aod.EquipID, aod);
        }
    }

    //==================================================================
    //命将成长配表
    //=================================================================
    protected Dictionary<string, MilitaryGeneralUpLvData> TipsMilitaryGeneralUpLvDataDic = new Dictionary<string, MilitaryGeneralUpLvData>();
    private string mReadXmlPath6 = "XML/b_role_uplevel_att_tb.xml";
    /// <summary>
    /// Fills the growth table from SQLite when empty. Star is read only to build the key and is not
    /// stored on the data object.
    /// </summary>
    void AddSqlTipsMilitaryGeneralUpLvDataDic()
    {
        if (TipsMilitaryGeneralUpLvDataDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_role_uplevel_att_tb");
            TipsMilitaryGeneralUpLvDataDic.Clear();
            while (query.Step())
            {
                MilitaryGeneralUpLvData data = new MilitaryGeneralUpLvData();

                int star = 0;
                star = query.GetInteger("Star");
                data.AdvancedLevel = query.GetInteger("AdvancedLevel");
                data.HPAdd = query.GetInteger("HPGrow");
                data.AtkAdd = query.GetInteger("AtkGrow");
                data.DefAdd = query.GetInteger("DefGrow");
                data.MagDefAdd = query.GetInteger("MagDefGrow");

                // The composite key is Star and AdvancedLevel joined by an underscore. For
                // example, Star 3 with AdvancedLevel 12 gives "3_12", and
                // GetMilitaryGeneralUpLvDataForStarOrLv builds the same form from its arguments.
                string tempIndex = star.ToString() + "_" + data.AdvancedLevel.ToString();

                if (!TipsMilitaryGeneralUpLvDataDic.ContainsKey(tempIndex))
                {
                    TipsMilitaryGeneralUpLvDataDic.Add(tempIndex, data);
                }
            }
        }
    }
    /// <summary>
    /// Parses one growth record from XML. Star goes into a local so it can form the key, and it
    /// defaults to 0 if the attribute is absent or fails to parse.
    /// </summary>
    void ReadXmlData6(System.Xml.XmlReader reader)
    {
        int star = 0;
        MilitaryGeneralUpLvData data = new MilitaryGeneralUpLvData();

        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);

            if (reader.Name == "Star")
            {
                int.TryParse(reader.Value, out star);
            }
            else if (reader.Name == "AdvancedLevel")
            {
                int.TryParse(reader.Value, out data.AdvancedLevel);
            }
            else if (reader.Name == "HPGrow")
            {
                int.TryParse(reader.Value, out data.HPAdd);
            }
            else if (reader.Name == "AtkGrow")
            {
                int.TryParse(reader.Value, out data.AtkAdd);
            }
            else if (reader.Name == "DefGrow")
            {
                int.TryParse(reader.Value, out data.DefAdd);
            }
            else if (reader.Name == "MagDefGrow")
            {
                int.TryParse(reader.Value, out data.MagDefAdd);
            }
          
        }

        // This key must match the format used by the SQLite loader and the getter; otherwise
        // lookups return null.
        string tempIndex = star.ToString() + "_" + data.AdvancedLevel.ToString();

        if (!TipsMilitaryGeneralUpLvDataDic.ContainsKey(tempIndex))
        {
            TipsMilitaryGeneralUpLvDataDic.Add(tempIndex, data);
        }
    }
    //==================================================================
    //吞噬引导图片配表
    //==================================================================
    /// <summary>
    /// //被动技能配表
    /// </summary>
    protected List<TreasureFattersData> TipsFattersDataList = new List<TreasureFattersData>();
  

    /// <summary>
    /// Filled only from the SQLite table base_treasure_fetters_tb; no XML path loads it. Unlike the
    /// dictionaries, every row is appended, so several rows may share a TreasureId.
    /// </summary>
    void AddSqlTipsFattersDataDic()
    {
        if (TipsFattersDataList.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("base_treasure_fetters_tb");

            TipsFattersDataList.Clear();
            while (query.Step())
            {
                TreasureFattersData data = new TreasureFattersData();

                data.TreasureId = query.GetInteger("TreID");
                data.IconId = query.GetInteger("IconID");
                data.FattersId = query.GetInteger("CorID");
                data.MilitaryId = query.GetInteger("HeroID");
                data.FattersContent = query.GetString("CorResult");
                data.ImageId = query.GetInteger("ImageID");//图片引导

                TipsFattersDataList.Add(data);
            }
        }
    }
    /// <summary>
    /// 读取被动技能
    /// </summary>
    /// <param name="TreasureId">装备id</param>
    /// <returns></returns>
    public List<TreasureFattersData> GetTipsFattersDataList(int TreasureId)
    {
        // Ensures the list is loaded. Matching is a linear scan over all rows.
        AddSqlTipsFattersDataDic();
        List<TreasureFattersData> tempDataList = new List<TreasureFattersData>();
        for (int i = 0; i < TipsFattersDataList.Count; i++)
        {
            if (TipsFattersDataList[i].TreasureId.Equals(TreasureId))
            {
                tempDataList.Add(TipsFattersDataList[i]);
            }
        }
        // Always a new list, which is empty when no row has this TreasureId. Changing the returned
        // list does not affect the cache, but the elements are the cached objects.
        return tempDataList;
    }

    //======================================================
    //各种提示的方法

    /// <summary>
    /// 获取命将成长
    /// </summary>
    /// <param name="star">对应取是第几层（1～10层）对应前端策划的取值是第几阶</param>
    /// <param name="lv">等级</param>
    /// <returns></returns>
    public MilitaryGeneralUpLvData GetMilitaryGeneralUpLvDataForStarOrLv(int star, int lv)
    {
        // Loads the table on first use. It returns null when the star/level pair is not in the
        // table rather than throwing.
        AddSqlTipsMilitaryGeneralUpLvDataDic();
        string tempIndex = star.ToString() + "_" + lv.ToString();

        if (TipsMilitaryGeneralUpLvDataDic.ContainsKey(tempIndex))
        {
            return TipsMilitaryGeneralUpLvDataDic[tempIndex];
        }
        else
        {
            return null;
        }
    }


    public TreasureUnlock  GetTreasureUnlock(int id)
    {
        // Loads the unlock table on first use. Id 16000 returns null before any lookup.
        AddSqlTreasureUnlockDic();
        if (id == 16000)
            return null;
        // The dictionary indexer throws KeyNotFoundException for any other id that is absent from
        // the table.
        return mTreasureUnlockDic[id];
    }

    /// <summary>
    /// 根据场景号获取装备数据
    /// </summary>
    /// <param name="Scene">场景号</param>
    /// <returns></returns>
    public EquipmentTipsJudge GetEquipmentTipsJudge(MAINUITYPE Scene)
    {
        // Loads on first use, then indexes by the enum's integer value. A scene with no row throws
        // KeyNotFoundException, and the cached object itself is returned.
        AddSqlEquipmentTipsJudgeDic();
         return mEquipmentTipsJudgeDic[(int)Scene];
    }
    /// <summary>
    /// 根据场景号获取配件数据
    /// </summary>
    /// <param name="Scene">场景号</param>
    /// <returns></returns>
    public GeneralTipsJudge GetGeneralTipsJudge(MAINUITYPE Scene)
    {
        AddSqlGeneralTipsJudgeDic();

        // The indexer throws KeyNotFoundException when the scene has no row.
        GeneralTipsJudge info = mGeneralTipsJudgeDic[(int)Scene];

        // Unlike the other getters, this one hands back the result of the entry's Clone method
        // instead of the cached object.
        return info.Clone();
    }
    /// <summary>
    /// 根据场景号获取锦囊数据
    /// </summary>
    /// <param name="Scene">场景号</param>
    /// <returns></returns>
    public TreasureTipsJudge GetTreasureTipsJudge(MAINUITYPE Scene)
    {
        // Loads on first use, then scans the values for a matching SceneID. Since the dictionary
        // is keyed by SceneID this finds the same entry as a key lookup, but it returns null when
        // absent instead of throwing.
        AddSqlTreasureTipsJudgeDic();
        foreach(TreasureTipsJudge Tips in mTreasureTipsJudgeDic.Values)
        {
            if(Tips.SceneID==(int)Scene)
            {
                return Tips;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据等级名称获取玩家等级数据
    /// </summary>
    /// <param name="level">等级</param>
    /// <returns></returns>
    public RoleUplevelReward GetRoleUpLevelDataByLevel(int level)
    {
        // Loads the level table on first use. An unknown level returns null.
        AddSqlRoleUpLevelExpDic();
        if (mRoleUpLevelExpDic.ContainsKey(level))
        {
            if (level < 80)
            {
                // For levels below 80, overwrites the cached record's Exp with the next level's
                // original NeedExp. For example, if level 5 has NeedExp 100 and level 6 has 150,
                // the level 5 record comes back with Exp 150. Level + 1 must exist in the table,
                // or the indexer throws KeyNotFoundException.
                mRoleUpLevelExpDic[level].Exp = mRoleNeedExpDic[level + 1];
            }
            // Returns the cached record itself, so callers see the changed Exp, and any change
            // they make persists in the cache.
            return mRoleUpLevelExpDic[level];

        }
        else
        {
            return null;
        }
    }
}
