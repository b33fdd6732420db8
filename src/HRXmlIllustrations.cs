/*
 * Builds and caches three illustration catalogues, for heroes, equipment and treasures, each as a
 * dictionary keyed by record id. Each catalogue is filled either from an XML text asset, parsed by
 * a coroutine that spreads the work over several frames, or on first use from a SQLite table of
 * the same name. Name, icon, star and quality details are copied in from the general or equipment
 * lookups keyed by the same id. The counting methods form chains that share list fields: a
 * category filter fills a list that the next star filter reads, and an unlocked-id filter fills a
 * list that a category count and then a star count read, so each chain must be called in order.
 * The star-grouping methods return fresh dictionaries, and the per-category variants also store a
 * count that a separate getter reads back.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;
using PublicClass;

/// <summary>
/// Holds one cached dictionary per catalogue plus working lists that the filter methods clear and
/// rebuild on every call, so a list's contents hold only until the method that fills it runs again.
/// </summary>
public class HRXmlIllustrations
{
    /// <summary>
    /// The single shared instance, created on demand by GetInstance.
    /// </summary>
    private static HRXmlIllustrations mInstance;
    /// <summary>
    /// Counts RECORD elements read in the current XML pass; it is reset for each file and decides
    /// when the reader yields a frame.
    /// </summary>
    private int mReadLineNum;
    #region ITEM INSTANCE

    //英雄
    private string mXmlPath1 = "XML/b_illustrations_hero_tb.xml";
    //读取xml对英雄插画信息的字典
    private Dictionary<int, IllustrationsHeroData> mDicXmlIllHeroData = new Dictionary<int, IllustrationsHeroData>();
    /// <summary>
    /// Number of heroes in the camp passed to the last GetDicIllHeroByStarsDataByCamp call; stays 0
    /// until that method runs.
    /// </summary>
    private int mIllHeroByCampDataCount;
    //储存据此阵营筛选的字典对象List
    private List<IllustrationsHeroData> HeroByCampList = new List<IllustrationsHeroData>();
    //储存据此星级筛选的字典对象List
    private List<IllustrationsHeroData> HeroByStarList = new List<IllustrationsHeroData>();
    //储存解锁的图鉴ID List
    private List<IllustrationsHeroData> mListActivateIllHeroData = new List<IllustrationsHeroData>();
    //储存据此阵营筛选的解锁图鉴对象List
    private List<IllustrationsHeroData> mListActivateIllHeroByCampData = new List<IllustrationsHeroData>();

    //装备
    private string mXmlPath2 = "XML/b_illustrations_equip_tb.xml";
    //读取xml对装备插画信息的字典
    private Dictionary<int, IllustrationsEquipmentData> mDicXmlIllEquipmentData = new Dictionary<int, IllustrationsEquipmentData>();
    /// <summary>
    /// Number of equipment entries in the place passed to the last
    /// GetDicIllEquipmentByStarsDataByPlace call; stays 0 until that method runs.
    /// </summary>
    private int mIllEqByPlaceDataCount;
    //储存据此部位筛选的字典对象List
    private List<IllustrationsEquipmentData> mEquipmentByPlace = new List<IllustrationsEquipmentData>();
    //储存据此星级筛选的字典对象List
    private List<IllustrationsEquipmentData> mEquipmentByStar = new List<IllustrationsEquipmentData>();
    //储存解锁的图鉴ID List
    private List<IllustrationsEquipmentData> mListActivateIllEqData = new List<IllustrationsEquipmentData>();
    //储存据此部位筛选的解锁图鉴对象List
    private List<IllustrationsEquipmentData> mListActivateIllEqByPlaceData = new List<IllustrationsEquipmentData>();

    //宝物
    private string mXmlPath3 = "XML/b_illustrations_treasure_tb.xml";
    //读取xml对宝物插画信息的字典
    private Dictionary<int, IllustrationsTreasureData> mDicXmlIllTreasureData = new Dictionary<int, IllustrationsTreasureData>();
    /// <summary>
    /// Number of treasures of the type passed to the last GetDicIllTreasureByStarsDataByType call;
    /// stays 0 until that method runs.
    /// </summary>
    private int mIllTreasureByTypeDataCount;
    //储存据此宝物类型筛选的字典对象List
    private List<IllustrationsTreasureData> mTreasureByPlace = new List<IllustrationsTreasureData>();
    //储存据此星级筛选的字典对象List
    private List<IllustrationsTreasureData> mTreasureByStar = new List<IllustrationsTreasureData>();
    //储存解锁的图鉴ID List
    private List<IllustrationsTreasureData> mListActivateIllTreasureData = new List<IllustrationsTreasureData>();
    //储存据此宝物类型筛选的解锁图鉴对象List
    private List<IllustrationsTreasureData> mListActivateIllTreasureByTypeData = new List<IllustrationsTreasureData>();

    #endregion

    /// <summary>
    /// Creates the instance on the first call and returns that same object on every later call.
    /// </summary>
    public static HRXmlIllustrations GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new HRXmlIllustrations();
        }
        return mInstance;
    }

    /// <summary>
    /// Preloads the catalogues from XML only when GTXml.isReadXML is set. Each read runs as a
    /// coroutine on HRSceneManager and is awaited before the next starts, so the three files load
    /// one after another. When the flag is off, nothing loads here and each catalogue fills from
    /// SQLite the first time a getter needs it.
    /// </summary>
    public IEnumerator ReadXmlDataAsyncLoadingEnd()
    {
        if (GTXml.isReadXML)
        {
            //英雄
            if (mDicXmlIllHeroData.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath1));
            }
            //装备
            if (mDicXmlIllEquipmentData.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath2));
            }
            //宝物
            if (mDicXmlIllTreasureData.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath3));
            }
        }
    }

    /// <summary>
    /// Loads the text asset at path and streams it with an XmlReader, handing each RECORD element
    /// to the parser chosen by comparing path with the three path fields; a path that matches none
    /// of them is read but adds nothing.
    /// </summary>
    private IEnumerator AsyncReadXmlData(string path)
    {

        GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
        // The holder is filled by the resource loader, and the result is checked only after this
        // yield completes.
        yield return HRSceneManager.GetInstance().StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(TextAsset)));
        if (holder != null && holder.obj != null)
        {
            // Restart the per-file count so the yield points are spaced from the start of each
            // file.
            mReadLineNum = 0;
            TextAsset textAsset = holder.obj as TextAsset;
            StringReader stringReader = new StringReader(textAsset.text);
            XmlTextReader textReader = new XmlTextReader(stringReader);
            // With no resolver, external resources that the XML refers to, such as DTDs, are not
            // fetched.
            textReader.XmlResolver = null;
            XmlReader reader = textReader;
            while (reader.Read())
            {
                // Only start tags named RECORD count as records; the parsers read attributes, so
                // field values must be attributes, not child elements.
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "RECORD")
                {
                    if (path == mXmlPath1)
                    {
                        ReadXmlData1(reader);
                    }
                    else if (path == mXmlPath2)
                    {
                        ReadXmlData2(reader);
                    }
                    else if (path == mXmlPath3)
                    {
                        ReadXmlData3(reader);
                    }
                    mReadLineNum++;
                    // Hands control back to Unity after every PerReadLineNum records so a large
                    // file is parsed across frames; with a value of 50 and 120 records, pauses
                    // come after records 50 and 100.
                    if (mReadLineNum % GTXml.PerReadLineNum == 0)
                    {
                        yield return 1;
                    }
                }
            }
            // Close both readers, drop the references to the asset, and unload its bundle by the
            // holder's name once every record has been read.
            stringReader.Close();
            reader.Close();
            textAsset = null;
            holder.obj = null;
            GTResourceManager.UnloadAssetBundle(holder.Name, true);
        }
        else
        {
            // A failed load only logs the path; the dictionary stays empty, so the getters later
            // fall back to SQLite.
            Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }
        yield return 1;
    }

    /// <summary>
    /// 获得英雄字典数量
    /// </summary>
    public int GetDicIllHeroDataCount()
    {
        // Fills the catalogue from SQLite first if it is still empty, so the count reflects
        // whichever source loaded it.
        AddSqlDicXmlIllHeroData();

        return mDicXmlIllHeroData.Count;
    }

    /// <summary>
    /// 获得某阵营英雄数量
    /// </summary>
    public int GetDicIllHeroByCampAmount(int camp)
    {
        AddSqlDicXmlIllHeroData();
        // Rebuilds HeroByCampList from the whole catalogue; GetDicIllHeroByStarAmount reads this
        // list, so call this first with the wanted camp.
        HeroByCampList.Clear();

        IllustrationsHeroData temp = null;
        foreach (int tempHeroID in mDicXmlIllHeroData.Keys)
        {
            temp = mDicXmlIllHeroData[tempHeroID];

            if (temp.Camp == camp)
            {
                HeroByCampList.Add(temp);
            }
        }

        return HeroByCampList.Count;
    }

    /// <summary>
    /// 根据星级筛选英雄
    /// </summary>
    public int GetDicIllHeroByStarAmount(int star)
    {
        AddSqlDicXmlIllHeroData();
        HeroByStarList.Clear();

        // Filters only the heroes kept by the last GetDicIllHeroByCampAmount call, so the result
        // lies within that camp; before any camp call the list is empty and this returns 0.
        foreach (IllustrationsHeroData temp in HeroByCampList)
        {
            if (temp.Stars == star)
            {
                HeroByStarList.Add(temp);
            }
        }

        return HeroByStarList.Count;
    }

    /// <summary>
    /// 获得激活的图鉴数量
    /// </summary>
    public int GetActivatIllHeroAmount(List<int> list)
    {
        AddSqlDicXmlIllHeroData();

        mListActivateIllHeroData.Clear();
        // Keeps only ids present in the catalogue, in the order of list; unknown ids are dropped,
        // and a repeated id is added each time, so [7, 7, 99] with only 7 known gives 2.
        foreach (int tempHeroID in list)
        {
            if (mDicXmlIllHeroData.ContainsKey(tempHeroID).Equals(true))
            {
                mListActivateIllHeroData.Add(mDicXmlIllHeroData[tempHeroID]);
            }
        }
        return mListActivateIllHeroData.Count;
    }

    /// <summary>
    /// 根据阵营筛选图鉴英雄
    /// </summary>
    public int GetActivatIllHeroByCampAmount(int camp)
    {
        AddSqlDicXmlIllHeroData();

        mListActivateIllHeroByCampData.Clear();
        // Reads the unlocked list built by the last GetActivatIllHeroAmount call and stores its
        // camp subset for GetActivatIllHeroByStarsAmount.
        foreach (IllustrationsHeroData temp in mListActivateIllHeroData)
        {
            if (temp.Camp == camp)
            {
                mListActivateIllHeroByCampData.Add(temp);
            }
        }
        return mListActivateIllHeroByCampData.Count;
    }

    /// <summary>
    /// 根据英雄在阵营筛选图鉴英雄星级
    /// </summary>
    public int GetActivatIllHeroByStarsAmount(int stars)
    {
        // Only counts and builds no list; it reads the camp subset left by the last
        // GetActivatIllHeroByCampAmount call.
        int countNum = 0;
        foreach (IllustrationsHeroData temp in mListActivateIllHeroByCampData)
        {
            if (temp.Stars == stars)
            {
                countNum++;
            }
        }

        return countNum;
    }

    /// <summary>
    /// 根据heroID获得IllustrationsHeroData数据
    /// </summary>
    public IllustrationsHeroData GetIllustrationsHeroData(int id)
    {
        AddSqlDicXmlIllHeroData();
        IllustrationsHeroData illustrationsHeroData = new IllustrationsHeroData();
        // TryGetValue replaces the object created above: a missing id makes this return null, not
        // an empty record.
        mDicXmlIllHeroData.TryGetValue(id, out illustrationsHeroData);
        return illustrationsHeroData;
    }

    private void AddSqlDicXmlIllHeroData()
    {
        // Runs only while the catalogue is empty, so whichever of XML or SQLite fills it first is
        // kept; a table with no rows leaves it empty and the query runs again on the next call.
        if (mDicXmlIllHeroData.Count <= 0)
        {
            SQLiteQuery sQLiteQuery = GTXml.GetInstance().GetSQLiteQuery("b_illustrations_hero_tb");
            mDicXmlIllHeroData.Clear();
            while (sQLiteQuery.Step())
            {
                IllustrationsHeroData data = new IllustrationsHeroData();
                data.HeroId = sQLiteQuery.GetInteger("id");

                // Name, icon, stars and camp come from the general with the same id; if no general
                // is found they keep their defaults.
                MilitaryGeneralData tempData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(data.HeroId);
                if (tempData != null)
                {
                    data.Name = tempData.Name;
                    data.IconId = tempData.IconImageID;
                    data.Stars = tempData.Star;
                    data.Camp = tempData.Camp;
                }

                data.Quality = sQLiteQuery.GetInteger("Quality");

                string campStr = sQLiteQuery.GetString("Camp");
                // The table's Camp column replaces the general's camp; if the text is not an
                // integer, TryParse writes 0, so that hero is then grouped as camp 0.
                int.TryParse(campStr, out data.Camp);

                data.Aptitude = sQLiteQuery.GetInteger("Aptitude");

                if (mDicXmlIllHeroData != null)
                {
                    // Keeps the first row for each id and ignores any later row with the same id.
                    if (mDicXmlIllHeroData.ContainsKey(data.HeroId).Equals(false))
                    {
                        mDicXmlIllHeroData.Add(data.HeroId, data);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses one RECORD element: each attribute is matched by name, and any other attribute is
    /// ignored.
    /// </summary>
    private void ReadXmlData1(XmlReader reader)
    {
        if (reader != null)
        {
            IllustrationsHeroData data = new IllustrationsHeroData();
            for (int i = 0; i < reader.AttributeCount; i++)
            {
                // Attributes are applied in document order, so a Camp attribute after id overrides
                // the general's camp, while a Camp attribute before id is overwritten by the
                // general's camp whenever that general exists.
                reader.MoveToAttribute(i);
                if (reader.Name == "id")
                {
                    // If id is not an integer, HeroId becomes 0 and the general lookup is skipped;
                    // the record is then stored under key 0 unless that key is already taken.
                    if (int.TryParse(reader.Value, out data.HeroId).Equals(true))
                    {
                        MilitaryGeneralData tempData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(data.HeroId);
                        if (tempData != null)
                        {
                            data.Name = tempData.Name;
                            data.IconId = tempData.IconImageID;
                            data.Stars = tempData.Star;
                            data.Camp = tempData.Camp;
                        }
                    }
                }
                else if (reader.Name == "Quality")
                {
                    int.TryParse(reader.Value, out data.Quality);
                }
                else if (reader.Name == "Camp")
                {
                    int.TryParse(reader.Value, out data.Camp);
                }
                else if (reader.Name == "Aptitude")
                {
                    int.TryParse(reader.Value, out data.Aptitude);
                }
            }

            if (mDicXmlIllHeroData != null)
            {
                // The first record for an id wins; later duplicates are dropped.
                if (mDicXmlIllHeroData.ContainsKey(data.HeroId).Equals(false))
                {
                    mDicXmlIllHeroData.Add(data.HeroId, data);
                }
            }
        }
    }

    /// <summary>
    /// 获得装备字典数量
    /// </summary>
    public int GetDicIllEquipmentDataCount()
    {
        // Fills the catalogue from SQLite first if it is still empty.
        AddSqlDicXmlIllEquipmentData();

        return mDicXmlIllEquipmentData.Count;
    }

    /// <summary>
    /// 获得某部位装备数量
    /// </summary>
    public int GetDicIllEquipmentByPlaceAmount(int place)
    {
        AddSqlDicXmlIllEquipmentData();
        // Rebuilds mEquipmentByPlace from the whole catalogue; GetDicIllEquipmentByStarAmount
        // reads this list, so call this first with the wanted place.
        mEquipmentByPlace.Clear();

        IllustrationsEquipmentData temp = null;
        foreach (int tempEqID in mDicXmlIllEquipmentData.Keys)
        {
            temp = mDicXmlIllEquipmentData[tempEqID];

            if (temp.Place == place)
            {
                mEquipmentByPlace.Add(temp);
            }
        }

        return mEquipmentByPlace.Count;
    }

    /// <summary>
    /// 根据星级筛选装备
    /// </summary>
    public int GetDicIllEquipmentByStarAmount(int star)
    {
        AddSqlDicXmlIllEquipmentData();
        mEquipmentByStar.Clear();

        // Filters only the entries kept by the last GetDicIllEquipmentByPlaceAmount call; before
        // any such call this returns 0.
        foreach (IllustrationsEquipmentData temp in mEquipmentByPlace)
        {
            if (temp.Stars == star)
            {
                mEquipmentByStar.Add(temp);
            }
        }

        return mEquipmentByStar.Count;
    }

    /// <summary>
    /// 获得激活的图鉴数量
    /// </summary>
    public int GetActivatIllEqAmount(List<int> list)
    {
        AddSqlDicXmlIllEquipmentData();

        mListActivateIllEqData.Clear();
        // Unknown ids are dropped and a repeated id is counted each time it appears in list.
        foreach (int tempEqID in list)
        {
            if (mDicXmlIllEquipmentData.ContainsKey(tempEqID).Equals(true))
            {
                mListActivateIllEqData.Add(mDicXmlIllEquipmentData[tempEqID]);
            }
        }
        return mListActivateIllEqData.Count;
    }

    /// <summary>
    /// 根据部位筛选图鉴装备
    /// </summary>
    public int GetActivateIllEqByPlaceAmount(int place)
    {
        // Unlike most getters this does not fill from SQLite; it reads only the list built by the
        // last GetActivatIllEqAmount call and keeps the place subset for the star count.
        mListActivateIllEqByPlaceData.Clear();
        foreach (IllustrationsEquipmentData temp in mListActivateIllEqData)
        {
            if (temp.Place == place)
            {
                mListActivateIllEqByPlaceData.Add(temp);
            }
        }
        return mListActivateIllEqByPlaceData.Count;
    }

    /// <summary>
    /// 根据装备在星级筛选图鉴装备星级
    /// </summary>
    public int GetActivateIllEqByStarsAmount(int stars)
    {
        int countNum = 0;
        // Counts within the place subset left by the last GetActivateIllEqByPlaceAmount call.
        foreach (IllustrationsEquipmentData temp in mListActivateIllEqByPlaceData)
        {
            if (temp.Stars == stars)
            {
                countNum++;
            }
        }

        return countNum;
    }

    /// <summary>
    /// 根据equipID获得IllustrationsEquipmentData数据
    /// </summary>
    public IllustrationsEquipmentData GetIllustrationsEqData(int id)
    {
        AddSqlDicXmlIllEquipmentData();
        IllustrationsEquipmentData illustrationsEquipmentData = new IllustrationsEquipmentData();
        // A missing id returns null, because TryGetValue overwrites the new object with the
        // default value.
        mDicXmlIllEquipmentData.TryGetValue(id, out illustrationsEquipmentData);
        return illustrationsEquipmentData;
    }

    private void AddSqlDicXmlIllEquipmentData()
    {
        // Runs only while the catalogue is empty; an empty table leaves it empty, so the query
        // repeats on the next call.
        if (mDicXmlIllEquipmentData.Count <= 0)
        {
            SQLiteQuery sQLiteQuery = GTXml.GetInstance().GetSQLiteQuery("b_illustrations_equip_tb");
            mDicXmlIllEquipmentData.Clear();
            while (sQLiteQuery.Step())
            {
                IllustrationsEquipmentData data = new IllustrationsEquipmentData();
                data.EquipId = sQLiteQuery.GetInteger("id");

                // Name, icon, stars and quality come from the equipment entry with the same id;
                // Place is the only value taken from the table itself.
                EquipmentData tempEqData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(data.EquipId);

                if (tempEqData != null)
                {
                    data.Name = tempEqData.EquipName;
                    data.IconId = tempEqData.IconID;
                    data.Stars = tempEqData.EquipSTARlEVEL;
                    data.Quality = tempEqData.Quality;
                }


                data.Place = sQLiteQuery.GetInteger("Place");

                if (mDicXmlIllEquipmentData != null)
                {
                    // Keeps the first row for each id and skips later duplicates.
                    if (mDicXmlIllEquipmentData.ContainsKey(data.EquipId).Equals(false))
                    {
                        mDicXmlIllEquipmentData.Add(data.EquipId, data);
                    }
                }
            }
        }
    }

    private void ReadXmlData2(XmlReader reader)
    {
        if (reader != null)
        {
            IllustrationsEquipmentData data = new IllustrationsEquipmentData();
            for (int i = 0; i < reader.AttributeCount; i++)
            {
                // Attributes are applied in document order; only id and Place are read.
                reader.MoveToAttribute(i);
                if (reader.Name == "id")
                {
                    // A non-integer id leaves EquipId 0 and skips the equipment lookup, so the
                    // record keeps default name, icon, stars and quality.
                    if (int.TryParse(reader.Value, out data.EquipId).Equals(true))
                    {
                        EquipmentData tempEqData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(data.EquipId);
                        if (tempEqData != null)
                        {
                            data.Name = tempEqData.EquipName;
                            data.IconId = tempEqData.IconID;
                            data.Stars = tempEqData.EquipSTARlEVEL;
                            data.Quality = tempEqData.Quality;
                        }
                    }
                }
                else if (reader.Name == "Place")
                {
                    int.TryParse(reader.Value, out data.Place);
                }
            }

            if (mDicXmlIllEquipmentData != null)
            {
                // The first record for an id wins.
                if (mDicXmlIllEquipmentData.ContainsKey(data.EquipId).Equals(false))
                {
                    mDicXmlIllEquipmentData.Add(data.EquipId, data);
                }
            }
        }
    }

    /// <summary>
    /// 获得宝物字典数量
    /// </summary>
    public int GetDicIllTreasureDataCount()
    {
        // Fills the catalogue from SQLite first if it is still empty.
        AddSqlDicXmlIllTreasureData();

        return mDicXmlIllTreasureData.Count;
    }

    /// <summary>
    /// 获得某类型宝物数量
    /// </summary>
    public int GetDicIllTreasureByPlaceAmount(int place)
    {
        AddSqlDicXmlIllTreasureData();
        // Rebuilds mTreasureByPlace by treasure type, stored in Place;
        // GetDicIllTreasureByStarAmount reads this list, so call this first.
        mTreasureByPlace.Clear();

        IllustrationsTreasureData temp = null;
        foreach (int temp3ID in mDicXmlIllTreasureData.Keys)
        {
            temp = mDicXmlIllTreasureData[temp3ID];

            if (temp.Place == place)
            {
                mTreasureByPlace.Add(temp);
            }
        }

        return mTreasureByPlace.Count;
    }

    /// <summary>
    /// 根据星级筛选宝物
    /// </summary>
    public int GetDicIllTreasureByStarAmount(int star)
    {
        AddSqlDicXmlIllTreasureData();
        mTreasureByStar.Clear();

        // Filters only the treasures kept by the last GetDicIllTreasureByPlaceAmount call; before
        // any such call this returns 0.
        foreach (IllustrationsTreasureData temp in mTreasureByPlace)
        {
            if (temp.Stars == star)
            {
                mTreasureByStar.Add(temp);
            }
        }

        return mTreasureByStar.Count;
    }

    /// <summary>
    /// 获得激活的图鉴数量
    /// </summary>
    public int GetActivatIllTreasureAmount(List<int> list)
    {
        AddSqlDicXmlIllTreasureData();

        mListActivateIllTreasureData.Clear();
        // Unknown ids are dropped and a repeated id is counted each time it appears in list.
        foreach (int tempEqID in list)
        {
            if (mDicXmlIllTreasureData.ContainsKey(tempEqID).Equals(true))
            {
                mListActivateIllTreasureData.Add(mDicXmlIllTreasureData[tempEqID]);
            }
        }
        return mListActivateIllTreasureData.Count;
    }

    /// <summary>
    /// 根据宝物类型筛选图鉴宝物
    /// </summary>
    public int GetActivateIllTreasureByTypeAmount(int type)
    {
        // Does not fill from SQLite; it reads the list built by the last
        // GetActivatIllTreasureAmount call and compares type against each treasure's Place.
        mListActivateIllTreasureByTypeData.Clear();
        foreach (IllustrationsTreasureData temp in mListActivateIllTreasureData)
        {
            if (temp.Place == type)
            {
                mListActivateIllTreasureByTypeData.Add(temp);
            }
        }
        return mListActivateIllTreasureByTypeData.Count;
    }

    /// <summary>
    /// 根据宝物在星级筛选图鉴宝物星级
    /// </summary>
    public int GetActivateIllTreasureByStarsAmount(int stars)
    {
        int countNum = 0;
        // Counts within the type subset left by the last GetActivateIllTreasureByTypeAmount call.
        foreach (IllustrationsTreasureData temp in mListActivateIllTreasureByTypeData)
        {
            if (temp.Stars == stars)
            {
                countNum++;
            }
        }

        return countNum;
    }

    /// <summary>
    /// 根据treasureID获得IllustrationsTreasureData数据
    /// </summary>
    public IllustrationsTreasureData GetIllustrationsTreasureData(int id)
    {
        AddSqlDicXmlIllTreasureData();
        IllustrationsTreasureData illustrationsTreasureData = new IllustrationsTreasureData();
        // A missing id returns null rather than an empty record.
        mDicXmlIllTreasureData.TryGetValue(id, out illustrationsTreasureData);
        return illustrationsTreasureData;
    }

    private void AddSqlDicXmlIllTreasureData()
    {
        // Runs only while the catalogue is empty, so data already read from XML is never replaced
        // by table rows.
        if (mDicXmlIllTreasureData.Count <= 0)
        {
            SQLiteQuery sQLiteQuery = GTXml.GetInstance().GetSQLiteQuery("b_illustrations_treasure_tb");
            mDicXmlIllTreasureData.Clear();
            while (sQLiteQuery.Step())
            {
                IllustrationsTreasureData data = new IllustrationsTreasureData();
                data.TreasureId = sQLiteQuery.GetInteger("id");

                // Treasure details are looked up in the equipment data, using the treasure id as
                // an equipment id.
                EquipmentData tempEqData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(data.TreasureId);

                if (tempEqData != null)
                {
                    data.Name = tempEqData.EquipName;
                    data.IconId = tempEqData.IconID;
                    data.Stars = tempEqData.EquipSTARlEVEL;
                    data.Quality = tempEqData.Quality;
                }

                // Place holds the treasure type that the type filters compare against.
                data.Place = sQLiteQuery.GetInteger("Place");

                if (mDicXmlIllTreasureData != null)
                {
                    // Keeps the first row for each id and skips later duplicates.
                    if (mDicXmlIllTreasureData.ContainsKey(data.TreasureId).Equals(false))
                    {
                        mDicXmlIllTreasureData.Add(data.TreasureId, data);
                    }
                }
            }
        }
    }

    private void ReadXmlData3(XmlReader reader)
    {
        if (reader != null)
        {
            IllustrationsTreasureData data = new IllustrationsTreasureData();
            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);
                if (reader.Name == "id")
                {
                    // A non-integer id leaves TreasureId 0 and skips the equipment lookup.
                    if (int.TryParse(reader.Value, out data.TreasureId).Equals(true))
                    {
                        EquipmentData tempEqData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(data.TreasureId);
                        if (tempEqData != null)
                        {
                            data.Name = tempEqData.EquipName;
                            data.IconId = tempEqData.IconID;
                            data.Stars = tempEqData.EquipSTARlEVEL;
                            data.Quality = tempEqData.Quality;
                        }
                    }
                }
                else if (reader.Name == "Place")
                {
                    int.TryParse(reader.Value, out data.Place);
                }
            }

            if (mDicXmlIllTreasureData != null)
            {
                // The first record for an id wins.
                if (mDicXmlIllTreasureData.ContainsKey(data.TreasureId).Equals(false))
                {
                    mDicXmlIllTreasureData.Add(data.TreasureId, data);
                }
            }
        }
    }





    #region 按星级分类 排序


    /// <summary>
    /// Returns the count stored by the last GetDicIllHeroByStarsDataByCamp call, not a fresh count,
    /// so call that method first.
    /// </summary>
    public int GetIllHeroByCampDataCount()
    {
        return mIllHeroByCampDataCount;
    }

    /// <summary>
    /// 按阵营对将领按星级分类
    /// </summary>
    public Dictionary<int, List<IllustrationsHeroData>> GetDicIllHeroByStarsDataByCamp(int camp)
    {
        AddSqlDicXmlIllHeroData();

        // Still empty after the SQLite fill means neither source gave data; callers get null, not
        // an empty dictionary, and must check for it.
        if (mDicXmlIllHeroData == null || mDicXmlIllHeroData.Count < 1)
        {
            Debug.LogError("mDicXmlIllHeroData == null || mDicXmlIllHeroData.Count < 1");
            return null;
        }
        Dictionary<int, List<IllustrationsHeroData>> tempDicCostData = new Dictionary<int, List<IllustrationsHeroData>>();
        List<int> temStarIDList = new List<int>();

        
        // Side effect: stores the camp's hero count for GetIllHeroByCampDataCount.
        mIllHeroByCampDataCount = 0;
        foreach (IllustrationsHeroData temp in mDicXmlIllHeroData.Values)
        {
            if (temp.Camp == camp)
            {
                mIllHeroByCampDataCount++;
            }
        }

        //获得将领星级表
        foreach (IllustrationsHeroData temp in mDicXmlIllHeroData.Values)
        {
            // Collects each distinct star value found in the camp, in the order the catalogue
            // enumerates; these keys are not sorted, unlike those of GetDicIllHeroByStarsData.
            if (temStarIDList.Contains(temp.Stars).Equals(false) && temp.Camp == camp)
            {
                temStarIDList.Add(temp.Stars);
            }
        }

        //按星级排序
        foreach (int tempStarsID in temStarIDList)
        {
            List<IllustrationsHeroData> tempList = new List<IllustrationsHeroData>();

            // Each star group rescans the whole catalogue, so every hero in the camp lands in
            // exactly one list and no list is empty.
            foreach (IllustrationsHeroData tempData in mDicXmlIllHeroData.Values)
            {
                if (tempData.Stars == tempStarsID && tempData.Camp == camp)
                {
                    tempList.Add(tempData);
                }
            }

            tempDicCostData.Add(tempStarsID, tempList);
        }

        return tempDicCostData;
    }

    /// <summary>
    /// 对将领按星级分类
    /// </summary>
    public Dictionary<int, List<IllustrationsHeroData>> GetDicIllHeroByStarsData()
    {
        // Fills the catalogue from SQLite first if it is still empty.
        AddSqlDicXmlIllHeroData();

        if (mDicXmlIllHeroData == null || mDicXmlIllHeroData.Count < 1)
        {
            Debug.LogError("mDicXmlIllHeroData == null || mDicXmlIllHeroData.Count < 1");
            return null;
        }
        Dictionary<int, List<IllustrationsHeroData>> tempDicCostData = new Dictionary<int, List<IllustrationsHeroData>>();

        //按星级排序
        for (int i = 5; i >= 1; i--)
        {
            // Only stars 1 to 5 are grouped, with keys added from 5 down to 1; a hero whose star
            // value lies outside that range is left out of the result.
            List<IllustrationsHeroData> tempList = new List<IllustrationsHeroData>();

            foreach (IllustrationsHeroData tempData in mDicXmlIllHeroData.Values)
            {
                if (tempData.Stars == i)
                {
                    tempList.Add(tempData);
                }
            }

            // Empty star groups are skipped, so a missing key means no hero has that star.
            if (tempList.Count > 0)
            {
                tempDicCostData.Add(i, tempList);
            }
        }

        return tempDicCostData;
    }


    public int GetIllEqByPlaceDataCount()
    {
        // Returns the count stored by the last GetDicIllEquipmentByStarsDataByPlace call.
        return mIllEqByPlaceDataCount;
    }

    /// <summary>
    /// 按部位对装备按星级分类
    /// </summary>
    public Dictionary<int, List<IllustrationsEquipmentData>> GetDicIllEquipmentByStarsDataByPlace(int place)
    {
        AddSqlDicXmlIllEquipmentData();

        if (mDicXmlIllEquipmentData == null || mDicXmlIllEquipmentData.Count < 1)
        {
            // Unlike the hero version, this returns null without logging.
            return null;
        }
        Dictionary<int, List<IllustrationsEquipmentData>> tempDicCostData = new Dictionary<int, List<IllustrationsEquipmentData>>();
        List<int> temStarIDList = new List<int>();


        // Side effect: stores the place's entry count for GetIllEqByPlaceDataCount.
        mIllEqByPlaceDataCount = 0;
        foreach (IllustrationsEquipmentData temp in mDicXmlIllEquipmentData.Values)
        {
            if (temp.Place == place)
            {
                mIllEqByPlaceDataCount++;
            }
        }

        //获得装备星级表
        foreach (IllustrationsEquipmentData temp in mDicXmlIllEquipmentData.Values)
        {
            // Distinct star values within the place, in enumeration order and unsorted.
            if (temStarIDList.Contains(temp.Stars).Equals(false) && temp.Place == place)
            {
                temStarIDList.Add(temp.Stars);
            }
        }

        //按星级排序
        foreach (int tempStarsID in temStarIDList)
        {
            List<IllustrationsEquipmentData> tempList = new List<IllustrationsEquipmentData>();

            foreach (IllustrationsEquipmentData tempData in mDicXmlIllEquipmentData.Values)
            {
                if (tempData.Stars == tempStarsID && tempData.Place == place)
                {
                    tempList.Add(tempData);
                }
            }

            tempDicCostData.Add(tempStarsID, tempList);
        }

        return tempDicCostData;
    }

    /// <summary>
    /// 对装备按星级分类
    /// </summary>
    public Dictionary<int, List<IllustrationsEquipmentData>> GetDicIllEquipmentByStarsData()
    {
        AddSqlDicXmlIllEquipmentData();

        if (mDicXmlIllEquipmentData == null || mDicXmlIllEquipmentData.Count < 1)
        {
            return null;
        }
        Dictionary<int, List<IllustrationsEquipmentData>> tempDicCostData = new Dictionary<int, List<IllustrationsEquipmentData>>();

        //按星级排序
        for (int i = 5; i >= 1; i--)
        {
            // Only stars 1 to 5 are grouped, from 5 down to 1; other star values are left out, and
            // empty groups get no key.
            List<IllustrationsEquipmentData> tempList = new List<IllustrationsEquipmentData>();

            foreach (IllustrationsEquipmentData tempData in mDicXmlIllEquipmentData.Values)
            {
                if (tempData.Stars == i)
                {
                    tempList.Add(tempData);
                }
            }

            if (tempList.Count > 0)
            {
                tempDicCostData.Add(i, tempList);
            }
        }

        return tempDicCostData;
    }


    public int GetIllTreasureByTypeDataCount()
    {
        // Returns the count stored by the last GetDicIllTreasureByStarsDataByType call.
        return mIllTreasureByTypeDataCount;
    }

    /// <summary>
    /// 按类型对宝物按星级分类
    /// </summary>
    public Dictionary<int, List<IllustrationsTreasureData>> GetDicIllTreasureByStarsDataByType(int type)
    {
        AddSqlDicXmlIllTreasureData();

        if (mDicXmlIllTreasureData == null || mDicXmlIllTreasureData.Count < 1)
        {
            // Returns null without logging when neither source gave data.
            return null;
        }
        Dictionary<int, List<IllustrationsTreasureData>> tempDicCostData = new Dictionary<int, List<IllustrationsTreasureData>>();
        List<int> temStarIDList = new List<int>();


        // Side effect: stores the type's treasure count for GetIllTreasureByTypeDataCount.
        mIllTreasureByTypeDataCount = 0;
        foreach (IllustrationsTreasureData temp in mDicXmlIllTreasureData.Values)
        {
            if (temp.Place == type)
            {
                mIllTreasureByTypeDataCount++;
            }
        }

        //获得宝物星级表
        foreach (IllustrationsTreasureData temp in mDicXmlIllTreasureData.Values)
        {
            // Distinct star values within the type, in enumeration order; each then gets one
            // non-empty list.
            if (temStarIDList.Contains(temp.Stars).Equals(false) && temp.Place == type)
            {
                temStarIDList.Add(temp.Stars);
            }
        }

        //按星级排序
        foreach (int tempStarsID in temStarIDList)
        {
            List<IllustrationsTreasureData> tempList = new List<IllustrationsTreasureData>();

            foreach (IllustrationsTreasureData tempData in mDicXmlIllTreasureData.Values)
            {
                if (tempData.Stars == tempStarsID && tempData.Place == type)
                {
                    tempList.Add(tempData);
                }
            }

            tempDicCostData.Add(tempStarsID, tempList);
        }

        return tempDicCostData;
    }

    /// <summary>
    /// 对宝物按星级分类
    /// </summary>
    public Dictionary<int, List<IllustrationsTreasureData>> GetDicIllTreasureByStarsData()
    {
        AddSqlDicXmlIllTreasureData();

        if (mDicXmlIllTreasureData == null || mDicXmlIllTreasureData.Count < 1)
        {
            return null;
        }
        Dictionary<int, List<IllustrationsTreasureData>> tempDicCostData = new Dictionary<int, List<IllustrationsTreasureData>>();

        //按星级排序
        for (int i = 5; i >= 1; i--)
        {
            // Only stars 1 to 5 are grouped, from 5 down to 1; treasures with other star values
            // are omitted, and empty groups get no key.
            List<IllustrationsTreasureData> tempList = new List<IllustrationsTreasureData>();

            foreach (IllustrationsTreasureData tempData in mDicXmlIllTreasureData.Values)
            {
                if (tempData.Stars == i)
                {
                    tempList.Add(tempData);
                }
            }

            if (tempList.Count > 0)
            {
                tempDicCostData.Add(i, tempList);
            }
        }

        return tempDicCostData;
    }
    #endregion
}
