/*
 * Caches equipment configuration tables in dictionaries: base equipment, strengthen costs,
 * succinct limits, suits, fashion attributes and fashion level-up costs. Four of them can be
 * filled from XML text assets. ReadXmlDataAsyncLoadingStart loads the equipment and succinct
 * tables, and ReadXmlDataAsyncLoadingEnd loads the strengthen and suit tables. Each load runs only
 * when GTXml.isReadXML is set and that cache is empty, and each waits for the one before it. Every
 * public getter first calls the matching AddSql method, which reads its SQLite table only while
 * the cache is still empty, so an XML-filled cache is never replaced. Fashion and fashion level-up
 * data come only from SQLite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using PublicClass;

public class HRXmlEquipment
{
    /// <summary>
    /// Single shared instance, created lazily by GetInstance.
    /// </summary>
    private static HRXmlEquipment mInstance;
    /// <summary>
    /// RECORD counter for the load in progress. The loading coroutines run their loads one after
    /// another, so one counter serves all four files.
    /// </summary>
    private int mReadLineNum = 0;
    private string mReadXmlPath1 = "XML/Language/b_equipment_tb.xml";
    private string mReadXmlPath2 = "XML/b_equipment_strengthen_tb.xml";
    private string mReadXmlPath3 = "XML/b_equipment_sophistication_tb.xml";
    private string mReadXmlPath4 = "XML/Language/b_equipment_suit_tb.xml";
    /// <summary>
    /// Suits keyed by their ID column. ID1 to ID4 are the values GetSuitIDForID matches against.
    /// </summary>
    private Dictionary<int, SuitEquipment> mSuitEquipmentDic = new Dictionary<int,SuitEquipment>();
    /// <summary>
    /// Base equipment rows keyed by EquipID. The first row for an ID wins.
    /// </summary>
    protected Dictionary<int, EquipmentData> mEquipmentDateDic = new Dictionary<int, EquipmentData>();
    /// <summary>
    /// key：等级_部位
    /// </summary>
    protected Dictionary<string, EquipmentStrengthenData> mEquipmentStrengthenDateDic = new Dictionary<string, EquipmentStrengthenData>();

    /// <summary>
    ///星级_部位_等级开始数
    /// </summary>
    protected Dictionary<string, EquipmentSuccinctData> mEquipmentSuccinctDateDic = new Dictionary<string, EquipmentSuccinctData>();

    /// <summary>
    /// Filled only from SQLite and keyed by FashionID.
    /// </summary>
    protected Dictionary<int, FashionData> mDicFashionData = new Dictionary<int, FashionData>();//时装数据

    /// <summary>
    /// Fashion level-up costs keyed by Level, filled only from SQLite.
    /// </summary>
    protected Dictionary<int, FashionLevelUP> mDicFashionLevelUP = new Dictionary<int, FashionLevelUP>();

    public HRXmlEquipment()
    {

    }
    public static HRXmlEquipment GetInstance()
    {
        if(mInstance==null)
        {
            mInstance = new HRXmlEquipment();
        }
        return mInstance;
    }

    /// <summary>
    /// Loads the equipment table and then the succinct table. Each yield waits for that load to end
    /// before the next cache is checked.
    /// </summary>
    public IEnumerator ReadXmlDataAsyncLoadingStart()
    {
        if (GTXml.isReadXML)
        {
            if (mEquipmentDateDic.Count < 1)
            {
                mEquipmentDateDic.Clear();
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath1));
            }
            if (mEquipmentSuccinctDateDic.Count < 1)
            {
                mEquipmentSuccinctDateDic.Clear();
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath3));
            }
        }
    }
    /// <summary>
    /// Same pattern as the start coroutine, applied to the strengthen and suit tables.
    /// </summary>
    public IEnumerator ReadXmlDataAsyncLoadingEnd()
    {
        if (GTXml.isReadXML)
        {
            if (mEquipmentStrengthenDateDic.Count < 1)
            {
                mEquipmentStrengthenDateDic.Clear();
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath2));
            }
            if (mSuitEquipmentDic.Count < 1)
            {
                mSuitEquipmentDic.Clear();
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath4));
            }
        }
    }

    private IEnumerator LoadXmlAsync(string path)
    {

        ZalveFen.GTResourceManager.ObjectHolder holder = new ZalveFen.GTResourceManager.ObjectHolder();
        // Suspends until the loader has put the asset into holder. A failed load leaves holder.obj
        // null and only logs the path.
        yield return HRSceneManager.GetInstance().StartCoroutine(ZalveFen.GTResourceManager.ResourcesLoadAsync(holder, path, typeof(UnityEngine.TextAsset)));
        if (holder != null && holder.obj != null)
        {
            mReadLineNum = 0;
            UnityEngine.TextAsset textAsset = holder.obj as UnityEngine.TextAsset;
            StringReader stringReader = new StringReader(textAsset.text);
            // With XmlResolver set to null, external resources referenced by the XML are not
            // fetched.
            XmlReader reader = new XmlTextReader(stringReader) { XmlResolver = null };
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.LocalName == "RECORD")
                    {
                        // The path decides which parser handles each RECORD, so a path must equal
                        // one of the four fields exactly. Records from any other path are counted
                        // but not stored.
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
                        ++mReadLineNum;
                        // With PerReadLineNum 50, for example, a 120-record file yields after
                        // records 50 and 100, letting other work run between batches.
                        if (mReadLineNum % GTXml.PerReadLineNum == 0)
                        {
                            yield return 1;
                        }
                    }
                }
            }
            stringReader.Close();
            reader.Close();
            //TextAsset释放了XmlReader后，数据没了。
            textAsset = null;
            holder.obj = null;
            // Parsing is complete here, so the asset bundle can be unloaded.
            ZalveFen.GTResourceManager.UnloadAssetBundle(holder.Name, true);
        }
        else
        {
            UnityEngine.Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }
        // Waits one more frame before finishing, on both success and failure.
        yield return 1;
    }

    private void AddSqlEquipmentDateDic()
    {
        // Runs only while the cache is empty, so it fills the cache when XML loading was skipped
        // or produced no rows.
        if (mEquipmentDateDic.Count <= 0)
        {
            SQLiteQuery sq = GTXml.GetInstance().GetSQLiteQuery("b_equipment_tb");
            mEquipmentDateDic.Clear();
           
            while (sq.Step()) 
            {
                EquipmentData data = new EquipmentData();
                data.EquipMainId = sq.GetInteger("EquipID");
                data.EquipName = sq.GetString("EquipName");
                data.Depict = sq.GetString("Depict");
                data.Place = sq.GetInteger("Place");
                data.Quality = sq.GetInteger("Quality");
                data.EquipSTARlEVEL = sq.GetInteger("StarLevel");
                data.EquipQuaLevel = sq.GetInteger("QuaLevel");
                data.Suit = sq.GetInteger("Suit");
                data.Atk = sq.GetInteger("Atk");
                data.Def = sq.GetInteger("Def");
                data.MagDef = sq.GetInteger("MagDef");
                data.HP = sq.GetInteger("HP");
                data.AppAtk1 = (float)sq.GetDouble("AppAtk1");
                data.AppHP1 = (float)sq.GetDouble("AppHP1");
                data.ApHeal = (float)sq.GetDouble("ApHeal");
                data.Block = (float)sq.GetDouble("Block");
                data.DeBlock = (float)sq.GetDouble("DeBlock");
                data.Crit = (float)sq.GetDouble("Crit");
                data.DeCrit = (float)sq.GetDouble("DeCrit");
                float HIT = 0f;
                HIT = (float)sq.GetDouble("HIT");
                // HIT is read as a fraction and truncated toward zero when stored, so 12.7 becomes
                // 12, the same as on the XML path.
                data.HIT = (int)HIT;
                data.Dod = (float)sq.GetDouble("Dod");
                data.ReDMG = (float)sq.GetDouble("ReDMG");
                data.AppHP2 = (float)sq.GetDouble("AppHP2");
                data.AppAtk2 = (float)sq.GetDouble("AppAtk2");
                // AppAtk, AppDef, AppMagDef and AppHP come through GetInteger here, while the XML
                // parser reads them as floats, so only the XML path carries fractional values for
                // them.
                data.AppAtk = sq.GetInteger("AppAtk");
                data.AppDef = sq.GetInteger("AppDef");
                data.AppMagDef = sq.GetInteger("AppMagDef");
                data.AppHP = sq.GetInteger("AppHP");
                data.FinDMG = sq.GetInteger("FinDMG");
                data.FinReDMG = sq.GetInteger("FinReDMG");
                data.PileLimit = sq.GetInteger("PileLimit");
                data.Vaule = sq.GetInteger("Vaule");
                data.Exp = sq.GetInteger("Exp");
                data.ImageID = sq.GetInteger("ImageID");
                data.IconID = sq.GetInteger("IconID");
                // The first row for an EquipID wins and later duplicates are ignored.
                if (!mEquipmentDateDic.ContainsKey(data.EquipMainId))
                {
                    mEquipmentDateDic.Add(data.EquipMainId, data);
                }
            }
        }
    }
    /// <summary>
    /// Fills one EquipmentData from the current RECORD's attributes by name. Unknown attributes are
    /// skipped, a missing one leaves its field as EquipmentData initialises it, and an unparsable
    /// one sets the field to 0.
    /// </summary>
    private void ReadXmlData1(XmlReader reader)
    {
        EquipmentData data = new EquipmentData();
        // MoveToAttribute moves the reader onto an attribute. The outer Read call still continues
        // from there to the next node after the element.
        for (int i = 0; i < reader.AttributeCount; ++i)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "EquipID")
            {
                int.TryParse(reader.Value, out data.EquipMainId);
            }
            else if (reader.Name == "EquipName")
            {
                data.EquipName = reader.Value;
            }
            else if (reader.Name == "Depict")
            {
                data.Depict = reader.Value;
            }
            else if (reader.Name == "Place")
            {
                int.TryParse(reader.Value, out data.Place);
            }
            else if (reader.Name == "Quality")
            {
                int.TryParse(reader.Value, out data.Quality);
            }
            else if (reader.Name == "StarLevel")
            {
                int.TryParse(reader.Value, out data.EquipSTARlEVEL);
            }
            else if (reader.Name == "QuaLevel")
            {
                int.TryParse(reader.Value, out data.EquipQuaLevel);
            }
            else if (reader.Name == "Suit")
            {
                int.TryParse(reader.Value, out data.Suit);
            }
            else if (reader.Name == "Atk")
            {
                int.TryParse(reader.Value, out data.Atk);
            }
            else if (reader.Name == "Def")
            {
                int.TryParse(reader.Value, out data.Def);
            }
            else if (reader.Name == "MagDef")
            {
                int.TryParse(reader.Value, out data.MagDef);
            }
            else if (reader.Name == "HP")
            {
                int.TryParse(reader.Value, out data.HP);
            }
            else if (reader.Name == "AppAtk1")
            {
                float.TryParse(reader.Value, out data.AppAtk1);
            }
            else if (reader.Name == "AppHP1")
            {
                float.TryParse(reader.Value, out data.AppHP1);
            }
            else if (reader.Name == "ApHeal")
            {
                float.TryParse(reader.Value, out data.ApHeal);
            }
            else if (reader.Name == "Block")
            {
                float.TryParse(reader.Value, out data.Block);
            }
            else if (reader.Name == "DeBlock")
            {
                float.TryParse(reader.Value, out data.DeBlock);
            }
            else if (reader.Name == "Crit")
            {
                float.TryParse(reader.Value, out data.Crit);
            }
            else if (reader.Name == "DeCrit")
            {
                float.TryParse(reader.Value, out data.DeCrit);
            }
            else if (reader.Name == "HIT")
            {
                float HIT = 0f;
                float.TryParse(reader.Value, out HIT);
                // Truncated toward zero, matching the SQLite path.
                data.HIT = (int)HIT;
            }
            else if (reader.Name == "Dod")
            {
                float.TryParse(reader.Value, out data.Dod);
            }
            else if (reader.Name == "ReDMG")
            {
                float.TryParse(reader.Value, out data.ReDMG);
            }

            else if (reader.Name == "AppHP2")
            {
                float.TryParse(reader.Value, out data.AppHP2);
            }
            else if (reader.Name == "AppAtk2")
            {
                float.TryParse(reader.Value, out data.AppAtk2);
            }
            else if (reader.Name == "AppAtk")
            {
                // These four are parsed as floats, unlike the integer columns around them.
                float.TryParse(reader.Value, out data.AppAtk);
            }
            else if (reader.Name == "AppDef")
            {
                float.TryParse(reader.Value, out data.AppDef);
            }
            else if (reader.Name == "AppMagDef")
            {
                float.TryParse(reader.Value, out data.AppMagDef);
            }
            else if (reader.Name == "AppHP")
            {
                float.TryParse(reader.Value, out data.AppHP);
            }
            else if (reader.Name == "FinDMG")
            {
                int.TryParse(reader.Value, out data.FinDMG);
            }
            else if (reader.Name == "FinReDMG")
            {
                int.TryParse(reader.Value, out data.FinReDMG);
            }
            else if (reader.Name == "PileLimit")
            {
                int.TryParse(reader.Value, out data.PileLimit);
            }
            else if (reader.Name == "Vaule")
            {
                int.TryParse(reader.Value, out data.Vaule);
            }
            else if (reader.Name == "Exp")
            {
                int.TryParse(reader.Value, out data.Exp);
            }
            else if (reader.Name == "ImageID")
            {
                int.TryParse(reader.Value, out data.ImageID);
            }
            else if (reader.Name == "IconID")
            {
                int.TryParse(reader.Value, out data.IconID);
            }
        }
        // The key is known only after every attribute has been read. The first record for an
        // EquipID wins.
        if (!mEquipmentDateDic.ContainsKey(data.EquipMainId))
        {
            mEquipmentDateDic.Add(data.EquipMainId, data);
        }
    }
    /// <summary>
    /// Strengthen rows are keyed as "EquLevel_Place". For example, level 30 at place 2 is stored as
    /// "30_2", the same string GetEquipmentStrengthenDataforID builds.
    /// </summary>
    private void AddSqlEquipmentStrengthenDateDic()
    {
        if (mEquipmentStrengthenDateDic.Count <= 0)
        {
            SQLiteQuery sq = GTXml.GetInstance().GetSQLiteQuery("b_equipment_strengthen_tb");
            mEquipmentStrengthenDateDic.Clear();

            while (sq.Step())
            {
                EquipmentStrengthenData data = new EquipmentStrengthenData();
                data.StrengthenLv = sq.GetInteger("EquLevel");
                data.StrengthenPlace = sq.GetInteger("Place");
                // The column names are offset from the field names: Pay fills StrengthenStar2,
                // Pay1 fills Star3, Pay2 fills Star4 and Pay3 fills Star5.
                data.StrengthenStar2 = sq.GetInteger("Pay");
                data.StrengthenStar3 = sq.GetInteger("Pay1");
                data.StrengthenStar4 = sq.GetInteger("Pay2");
                data.StrengthenStar5 = sq.GetInteger("Pay3");
                string index = data.StrengthenLv + "_" + data.StrengthenPlace;
                if (!mEquipmentStrengthenDateDic.ContainsKey(index))
                {
                    mEquipmentStrengthenDateDic.Add(index, data);
                }
            }
        }
    }
    /// <summary>
    /// XML counterpart of AddSqlEquipmentStrengthenDateDic, using the same column mapping and the
    /// same key format.
    /// </summary>
    private void ReadXmlData2(XmlReader reader)
    {
        EquipmentStrengthenData data = new EquipmentStrengthenData();
        for (int i = 0; i < reader.AttributeCount; ++i)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "EquLevel")
            {
                int.TryParse(reader.Value, out data.StrengthenLv);
            }
            else if (reader.Name == "Place")
            {
                int.TryParse(reader.Value, out data.StrengthenPlace);
            }
            else if (reader.Name == "Pay")
            {
                int.TryParse(reader.Value, out data.StrengthenStar2);
            }
            else if (reader.Name == "Pay1")
            {
                int.TryParse(reader.Value, out data.StrengthenStar3);
            }
            else if (reader.Name == "Pay2")
            {
                int.TryParse(reader.Value, out data.StrengthenStar4);
            }
            else if (reader.Name == "Pay3")
            {
                int.TryParse(reader.Value, out data.StrengthenStar5);
            }
        }
        // The key is built after the loop because EquLevel and Place may appear in any attribute
        // order.
        string index = data.StrengthenLv + "_" + data.StrengthenPlace;
        if (!mEquipmentStrengthenDateDic.ContainsKey(index))
        {
            mEquipmentStrengthenDateDic.Add(index, data);
        }
    }
    /// <summary>
    /// Succinct rows are keyed as "StarLevel_Place_MinLevel", so star 3, place 2, MinLevel 41
    /// becomes "3_2_41". GetEquipmentSuccinctDataforID rounds a level down to a MinLevel to build
    /// the same key.
    /// </summary>
    private void AddSqlEquipmentSuccinctDateDic()
    {
        if (mEquipmentSuccinctDateDic.Count <= 0)
        {
            SQLiteQuery sq = GTXml.GetInstance().GetSQLiteQuery("b_equipment_sophistication_tb");
            mEquipmentSuccinctDateDic.Clear();

            while (sq.Step())
            {
                EquipmentSuccinctData data = new EquipmentSuccinctData();
                data.SuccinctPlace = sq.GetInteger("Place");
                data.StarLevel = sq.GetInteger("StarLevel");
                data.MinLevel = sq.GetInteger("MinLevel");
                // MaxLevel is stored, but the key and the level rounding in the getter use only
                // MinLevel.
                data.MaxLevel = sq.GetInteger("MaxLevel");
                data.HPLimit = sq.GetInteger("HPLimit");
                data.AtkLimit = sq.GetInteger("AtkLimit");
                data.DefLimit = sq.GetInteger("DefLimit");
                data.MagDefLimit = sq.GetInteger("MagDefLimit");
                data.FinDMGLimit = sq.GetInteger("FinDMGLimit");
                data.FinReDMGLimit = sq.GetInteger("FinReDMGLimit");
                string index = data.StarLevel + "_" + data.SuccinctPlace + "_" + data.MinLevel;

                if (!mEquipmentSuccinctDateDic.ContainsKey(index))
                {
                    mEquipmentSuccinctDateDic.Add(index, data);
                }
            }
        }
    }
    /// <summary>
    /// XML counterpart of AddSqlEquipmentSuccinctDateDic. The key is built after all attributes are
    /// read.
    /// </summary>
    private void ReadXmlData3(XmlReader reader)
    {
        EquipmentSuccinctData data = new EquipmentSuccinctData();
        for (int i = 0; i < reader.AttributeCount; ++i)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "Place")
            {
                int.TryParse(reader.Value, out data.SuccinctPlace);
            }
            else if (reader.Name == "StarLevel")
            {
                int.TryParse(reader.Value, out data.StarLevel);
            }
            else if (reader.Name == "MinLevel")
            {
                int.TryParse(reader.Value, out data.MinLevel);
            }
            else if (reader.Name == "MaxLevel")
            {
                int.TryParse(reader.Value, out data.MaxLevel);
            }
            else if (reader.Name == "HPLimit")
            {
                int.TryParse(reader.Value, out data.HPLimit);
            }
            else if (reader.Name == "AtkLimit")
            {
                int.TryParse(reader.Value, out data.AtkLimit);
            }
            else if (reader.Name == "DefLimit")
            {
                int.TryParse(reader.Value, out data.DefLimit);
            }
            else if (reader.Name == "MagDefLimit")
            {
                int.TryParse(reader.Value, out data.MagDefLimit);
            }
            else if (reader.Name == "FinDMGLimit")
            {
                int.TryParse(reader.Value, out data.FinDMGLimit);
            }
            else if (reader.Name == "FinReDMGLimit")
            {
                int.TryParse(reader.Value, out data.FinReDMGLimit);
            }
        }
        string index = data.StarLevel + "_" + data.SuccinctPlace + "_" + data.MinLevel;
        if (!mEquipmentSuccinctDateDic.ContainsKey(index))
        {
            mEquipmentSuccinctDateDic.Add(index, data);
        }
    }
    /// <summary>
    /// Fills suits from SQLite only while the suit cache is empty. The first row for an ID wins.
    /// </summary>
    private void AddSqlSuitEquipmentDic()
    {
        if (mSuitEquipmentDic.Count <= 0)
        {
            SQLiteQuery sq = GTXml.GetInstance().GetSQLiteQuery("b_equipment_suit_tb");
            mSuitEquipmentDic.Clear();

            while (sq.Step())
            {
                SuitEquipment data = new SuitEquipment();
                data.ID = sq.GetInteger("ID");
                data.Name = sq.GetString("Name");
                data.ID1 = sq.GetInteger("ID1");
                data.ID2 = sq.GetInteger("ID2");
                data.ID3 = sq.GetInteger("ID3");
                data.ID4 = sq.GetInteger("ID4");
                data.Def1 = sq.GetInteger("Def1");
                data.MagDef1 = sq.GetInteger("MagDef1");
                data.Atk1 = sq.GetInteger("Atk1");
                data.HP1 = sq.GetInteger("HP1");
                data.Def2 = sq.GetInteger("Def2");
                data.MagDef2 = sq.GetInteger("MagDef2");
                data.Atk2 = sq.GetInteger("Atk2");
                data.HP2 = sq.GetInteger("HP2");
                data.Def3 = sq.GetInteger("Def3");
                data.MagDef3 = sq.GetInteger("MagDef3");
                data.Atk3 = sq.GetInteger("Atk3");
                data.HP3 = sq.GetInteger("HP3");

                if (!mSuitEquipmentDic.ContainsKey(data.ID))
                {
                    mSuitEquipmentDic.Add(data.ID, data);
                }
            }
        }
    }
    /// <summary>
    /// XML counterpart of AddSqlSuitEquipmentDic, reading the same attribute names.
    /// </summary>
    private void ReadXmlData4(XmlReader reader)
    {
        SuitEquipment data = new SuitEquipment();
        for (int i = 0; i < reader.AttributeCount; ++i)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "ID")
            {
                int.TryParse(reader.Value, out data.ID);
            }
            else if (reader.Name == "Name")
            {
                data.Name = reader.Value;
            }
            else if (reader.Name == "ID1")
            {
                int.TryParse(reader.Value, out data.ID1);
            }
            else if (reader.Name == "ID2")
            {
                int.TryParse(reader.Value, out data.ID2);
            }
            else if (reader.Name == "ID3")
            {
                int.TryParse(reader.Value, out data.ID3);
            }
            else if (reader.Name == "ID4")
            {
                int.TryParse(reader.Value, out data.ID4);
            }
            else if (reader.Name == "Def1")
            {
                int.TryParse(reader.Value, out data.Def1);
            }
            else if (reader.Name == "MagDef1")
            {
                int.TryParse(reader.Value, out data.MagDef1);
            }
            else if (reader.Name == "Atk1")
            {
                int.TryParse(reader.Value, out data.Atk1);
            }
            else if (reader.Name == "HP1")
            {
                int.TryParse(reader.Value, out data.HP1);
            }
            else if (reader.Name == "Def2")
            {
                int.TryParse(reader.Value, out data.Def2);
            }
            else if (reader.Name == "MagDef2")
            {
                int.TryParse(reader.Value, out data.MagDef2);
            }
            else if (reader.Name == "Atk2")
            {
                int.TryParse(reader.Value, out data.Atk2);
            }
            else if (reader.Name == "HP2")
            {
                int.TryParse(reader.Value, out data.HP2);
            }
            else if (reader.Name == "Def3")
            {
                int.TryParse(reader.Value, out data.Def3);
            }
            else if (reader.Name == "MagDef3")
            {
                int.TryParse(reader.Value, out data.MagDef3);
            }
            else if (reader.Name == "Atk3")
            {
                int.TryParse(reader.Value, out data.Atk3);
            }
            else if (reader.Name == "HP3")
            {
                int.TryParse(reader.Value, out data.HP3);
            }
        }
        if (!mSuitEquipmentDic.ContainsKey(data.ID))
        {
            mSuitEquipmentDic.Add(data.ID, data);
        }
    }

    /// <summary>
    /// 获得数据
    /// </summary>
    public SuitEquipment GetSuitEquipmentData(int key)
    {
        AddSqlSuitEquipmentDic();

        // On a miss TryGetValue overwrites this value, so callers get null rather than this empty
        // object.
        SuitEquipment data = new SuitEquipment();
        if (mSuitEquipmentDic.TryGetValue(key, out data))
        {
            return data;
        }
        return null;
    }
    /// <summary>
    /// 通过ID 获取 SuitID
    /// </summary>
    public int GetSuitIDForID(int id)
    {
        AddSqlSuitEquipmentDic();
        // Linear scan that returns the first suit whose ID1 to ID4 equals id. Dictionary order
        // decides which suit wins if id appears in more than one, and 0 means no match.
        foreach (var key in mSuitEquipmentDic.Keys)
        {
            if (mSuitEquipmentDic[key].ID1 == id || mSuitEquipmentDic[key].ID2 == id
                || mSuitEquipmentDic[key].ID3 == id || mSuitEquipmentDic[key].ID4 == id)
            {
                return key;
            }
        }
        return 0;
    }

    //获得数据
    public EquipmentData GetEquipmentDataforID(int id)
    {
        // Returns the cached object itself, or null when no row has that EquipID.
        AddSqlEquipmentDateDic();
        EquipmentData data = new EquipmentData();
        if (mEquipmentDateDic.TryGetValue(id, out data))
        {
            return data;
        }
        return null;
    }

    //获得数据
    public EquipmentStrengthenData GetEquipmentStrengthenDataforID(int lv, int place)
    {
        AddSqlEquipmentStrengthenDateDic();
        // Must use the same "level_place" format as the fillers, or every lookup misses and
        // returns null.
        string index = lv + "_" + place;
        EquipmentStrengthenData data = new EquipmentStrengthenData();
        if (mEquipmentStrengthenDateDic.TryGetValue(index, out data))
        {
            return data;
        }
        return null;
    }

    //获得数据
    public EquipmentSuccinctData GetEquipmentSuccinctDataforID(int starlv, int place, int lv)
    {
        AddSqlEquipmentSuccinctDateDic();
        // Rounds the level down to the start of its band so it matches a MinLevel key. The band
        // 141–161 maps to 141, and bands of twenty map to 121, 101, 81, 61, 41 and 21. Anything
        // below 21, including negatives, maps to 0. For example, lv 57 becomes 41.
        if (lv >= 141 && lv <= 161)
        {
            lv = 141;
        }
        else if (lv >= 121 && lv < 141)
        {
            lv = 121;
        }
        else if (lv >= 101 && lv < 121)
        {
            lv = 101;
        }
        else if (lv >= 81 && lv < 101)
        {
            lv = 81;
        }
        else if (lv >= 61 && lv < 81)
        {
            lv = 61;
        }
        else if (lv >= 41 && lv < 61)
        {
            lv = 41;
        }
        else if (lv >= 21 && lv < 41)
        {
            lv = 21;
        }
        else if (lv < 21)
        {
            lv = 0;
        }
        else
        {
            // Only levels above 161 reach this branch. lv stays as given, so the lookup below
            // finds a row only if that exact MinLevel exists.
            UnityEngine.Debug.LogError("等级异常 lv = " + lv);
        }
        string index = starlv + "_" + place + "_" + lv;
        EquipmentSuccinctData data = new EquipmentSuccinctData();
        if (mEquipmentSuccinctDateDic.TryGetValue(index, out data))
        {
            // Unlike the other getters, this one returns what Clone produces instead of the cached
            // entry.
            return (EquipmentSuccinctData)data.Clone();
        }
        return null;
    }


    public FashionData GetFashionDataforID(int ID)
    {
        // Fashion data has no XML path, so this SQLite fill is the only source.
        AddSqlFashionDic();
        FashionData data = new FashionData();
        if (mDicFashionData.TryGetValue(ID, out data))
        {
            return data;
        }
        return null;
    }


    private void AddSqlFashionDic()
    {
        if (mDicFashionData.Count <= 0)
        {
            SQLiteQuery sq = GTXml.GetInstance().GetSQLiteQuery("b_1_fashion_attr_tb");
            mDicFashionData.Clear();

            while (sq.Step())
            {
                FashionData data = new FashionData(); ;
                data.FashionID = sq.GetInteger("FashionID");
                data.Atk = sq.GetInteger("Atk");
                data.AtkAdd = sq.GetInteger("AtkAdd");
                data.Attr = sq.GetString("Attr");
                data.AttrDepict = sq.GetString("AttrDepict");
                data.Command = sq.GetInteger("Command");
                // CommandAdd, IntsAdd and StrAdd are read as doubles, while the other Add columns
                // are integers.
                data.CommandAdd = sq.GetDouble("CommandAdd");
                data.Def = sq.GetInteger("Def");
                data.DefAdd = sq.GetInteger("DefAdd");
                data.EquipQualevel = sq.GetInteger("EquipQuaLevel");
                data.Fashion = sq.GetString("Fashion");
                data.HP = sq.GetInteger("HP");
                data.HPAdd = sq.GetInteger("HPAdd");
                data.IconID = sq.GetInteger("IconID");
                data.ImageID = sq.GetInteger("ImageID");
                data.Ints = sq.GetInteger("Ints");
                data.IntsAdd = sq.GetDouble("IntsAdd");
                data.Magdef = sq.GetInteger("MagDef");
                data.MagDefAdd = sq.GetInteger("MagDefAdd");
                data.Stars = sq.GetInteger("Stars");
                data.Str = sq.GetInteger("Str");
                data.StrAdd = sq.GetDouble("StrAdd");

                if (!mDicFashionData.ContainsKey(data.FashionID))
                {
                    mDicFashionData.Add(data.FashionID, data);
                }
            }
            // The query is released once every row has been read.
            sq.Release();
        }
    }

    public FashionLevelUP GetFashionLevelforID(int ID)
    {
        AddSqlFashionLevelUPDic();
        FashionLevelUP data = new FashionLevelUP();
        if (mDicFashionLevelUP.TryGetValue(ID, out data))
        {
            return data;
        }
        // A missing level returns a fresh FashionLevelUP rather than null, so callers never
        // receive null from this getter.
        return new FashionLevelUP();
    }


    private void AddSqlFashionLevelUPDic()
    {
        if (mDicFashionLevelUP.Count <= 0)
        {
            SQLiteQuery sq = GTXml.GetInstance().GetSQLiteQuery("b_1_fashion_levelup_tb");
            mDicFashionLevelUP.Clear();

            while (sq.Step())
            {
                FashionLevelUP data = new FashionLevelUP();
                data.Level = sq.GetInteger("Level");
                data.Item1ID = sq.GetInteger("Item1ID");
                data.Item2ID = sq.GetInteger("Item2ID");
                data.Numb1 = sq.GetInteger("Numb1");
                data.Numb2 = sq.GetInteger("Numb2");
                // The first row for a Level wins.
                if (!mDicFashionLevelUP.ContainsKey(data.Level))
                {
                    mDicFashionLevelUP.Add(data.Level, data);
                }

            }

        }

    }
}
