/*
 * Caches several game tables about generals in dictionaries held by a lazily created singleton:
 * general stats, correlation entries, advancement costs, strengthen experience, gifts, skills,
 * gift bindings and descriptions. When GTXml.isReadXML is set, two coroutines fill the
 * dictionaries from XML text assets by running LoadXmlAsync for each table. LoadXmlAsync passes
 * every RECORD element to the ReadXmlData method that matches the asset path. Each public getter
 * instead fills its own dictionary from the matching SQLite table on first use, if that dictionary
 * is still empty, so either source may supply a table and a table that holds rows is not read
 * again. In every dictionary the first record for a key wins and later duplicates are dropped, and
 * a numeric value that fails to parse leaves its field at 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ZalveFen;
using UnityEngine;

public class HRXmlMilitaryGeneral
{
    /// <summary>
    /// Single shared instance handed out by GetInstance and created on its first call; every cached
    /// table lives on this one object.
    /// </summary>
    private static HRXmlMilitaryGeneral mInstance;

    /// <summary>
    /// Each path names a TextAsset resource and is also the value LoadXmlAsync compares against to
    /// choose the record parser, so editing a path here changes both which asset is loaded and
    /// which ReadXmlData method handles it.
    /// </summary>
    private string mReadXmlPath1 = "XML/Language/b_military_general_info_tb.xml";
    private string mReadXmlPath2 = "XML/Language/b_military_fetters_tb.xml";
    private string mReadXmlPath3 = "XML/b_military_advanced_tb.xml";
    private string mReadXmlPath4 = "XML/b_military_strengthen_exp_tb.xml";
    private string mReadXmlPath5 = "XML/Language/b_military_gift_general_tb.xml";
    private string mReadXmlPath6 = "XML/Language/b_skill_param_tb.xml";
    private string mReadXmlPath7 = "XML/b_gift_hero_vs_gift_tb.xml";
    private string mReadXmlPath8 = "XML/Language/b_military_general_descript_tb.xml";


    /// <summary>
    /// Count of RECORD elements handled in the file now loading. It is reset to 0 at the start of
    /// each LoadXmlAsync, is shared by every load, and is used only to decide when to yield a
    /// frame.
    /// </summary>
    private int mReadLineNum;

    /// <summary>
    /// Description text per hero ID, filled by ReadXmlData8 or lazily from
    /// b_military_general_descript_tb, and read whenever general data entries are built or looked
    /// up.
    /// </summary>
    protected Dictionary<int, string> mMilitaryGeneraldescriptDic =
        new Dictionary<int, string>();

    /// <summary>
    /// Gift slot layout per hero ID: six gift IDs, each with its unlock level and level limit.
    /// </summary>
    protected Dictionary<int, PublicClass.MilitaryGeneralGiftBinding> mMilitaryGeneralGiftDicBinding =
        new Dictionary<int, PublicClass.MilitaryGeneralGiftBinding>();

    /// <summary>
    /// Skills keyed by SkillID.
    /// </summary>
    protected Dictionary<int, PublicClass.MilitaryGeneralSkill> mMilitaryGeneralSkillDic =
        new Dictionary<int, PublicClass.MilitaryGeneralSkill>();

    /// <summary>
    /// Gifts keyed by GiftID.
    /// </summary>
    protected Dictionary<int, PublicClass.MilitaryGeneralGift> mMilitaryGeneralGiftDic =
        new Dictionary<int, PublicClass.MilitaryGeneralGift>();

    /// <summary>
    /// Advancement rows keyed by the string HeroID + "-" + AdvancedLevel; for example, hero 1001 at
    /// advanced level 3 is stored under "1001-3".
    /// </summary>
    protected Dictionary<string, PublicClass.MilitaryGeneralUpLvData> mMilitaryGeneralUpLvDataDic =
        new Dictionary<string, PublicClass.MilitaryGeneralUpLvData>();

    /// <summary>
    /// General data keyed by GeneralId, which comes from the HeroID attribute or column.
    /// </summary>
    protected Dictionary<int, PublicClass.MilitaryGeneralData> mMilitaryGeneralDataDic =
        new Dictionary<int, PublicClass.MilitaryGeneralData>();

    /// <summary>
    /// Experience rows keyed by the string Quality + "-" + Level, for example "2-10".
    /// </summary>
    protected Dictionary<string, PublicClass.MilitaryGeneralStrengthenExpData> mMilitaryGeneralExpDataDic =
        new Dictionary<string, PublicClass.MilitaryGeneralStrengthenExpData>();

    /// <summary>
    /// Correlation rows keyed by CorID, shared by the three getters that return the name, the
    /// result and the collocation string.
    /// </summary>
    protected Dictionary<int, PublicClass.MilitaryGeneralDataCorrelation> mCorrelationDic =
        new Dictionary<int, PublicClass.MilitaryGeneralDataCorrelation>();

    /// <summary>
    /// Leaves every dictionary empty; nothing loads until a coroutine or getter runs. Because the
    /// constructor is public, an instance built here has its own dictionaries, separate from the
    /// one GetInstance returns.
    /// </summary>
    public HRXmlMilitaryGeneral()
    {
    }

    /// <summary>
    /// Returns the shared instance, creating it on the first call.
    /// </summary>
    public static HRXmlMilitaryGeneral GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new HRXmlMilitaryGeneral();
        }
        return mInstance;
    }

    /// <summary>
    /// Loads the general info, correlation, gift, skill and gift binding tables from XML one after
    /// another, each started on HRSceneManager and awaited before the next. A table whose
    /// dictionary already holds rows is skipped.
    /// </summary>
    public IEnumerator ReadXmlDataAsyncLoadingStart()
    {
        // When the flag is off nothing loads here, and each getter reads its SQLite table on first
        // use instead.
        if (GTXml.isReadXML)
        {
            if (mMilitaryGeneralDataDic.Count < 1)
            {
                // General info goes first. Its records fetch descriptions through
                // GetMilitaryGeneraldescriptForID, and the description XML is loaded only by
                // ReadXmlDataAsyncLoadingEnd. So if the description dictionary is still empty
                // here, that call fills it from SQLite.
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath1));
            }

            if (mCorrelationDic.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath2));
            }
            if (mMilitaryGeneralGiftDic.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath5));
            }
            if (mMilitaryGeneralSkillDic.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath6));
            }
            if (mMilitaryGeneralGiftDicBinding.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath7));
            }
        }
        // Final yield after all loads, so a caller waiting on this coroutine resumes only once
        // every table above has been handled.
        yield return 1;
    }
    /// <summary>
    /// Loads the advancement, strengthen experience and description tables from XML, again only
    /// into empty dictionaries and only when GTXml.isReadXML is set.
    /// </summary>
    public IEnumerator ReadXmlDataAsyncLoadingEnd()
    {
        if (GTXml.isReadXML)
        {
            if (mMilitaryGeneralUpLvDataDic.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath3));
            }
            if (mMilitaryGeneralExpDataDic.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath4));
            }
            // Skipped when the description dictionary already has rows, for example from the
            // SQLite fallback triggered while general info records were parsed in
            // ReadXmlDataAsyncLoadingStart.
            if (mMilitaryGeneraldescriptDic.Count < 1)
            {
                yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath8));
            }
        }
        yield return 1;
    }

    /// <summary>
    /// Loads the TextAsset at path through GTResourceManager, streams its XML and hands each RECORD
    /// element to the parser picked by comparing path with the mReadXmlPath fields. It yields after
    /// every GTXml.PerReadLineNum records to spread the work across frames, so that value must be
    /// nonzero or the modulo throws.
    /// </summary>
    IEnumerator LoadXmlAsync(string path)
    {
        // The holder receives the loaded object once ResourcesLoadAsync finishes; the yield on the
        // next line waits for that coroutine to complete.
        GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
        yield return HRSceneManager.GetInstance().StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(TextAsset)));
        // The holder was created above, so the case that matters is holder.obj being null, which
        // means the asset did not load.
        if (holder != null && holder.obj != null)
        {
            mReadLineNum = 0;

            TextAsset textAsset = holder.obj as TextAsset;
            StringReader stringReader = new StringReader(textAsset.text);

            // Setting XmlResolver to null stops the reader from resolving external DTDs or
            // entities that the asset refers to.
            var reader = new XmlTextReader(stringReader);
            reader.XmlResolver = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // Only RECORD elements are parsed; the root and any other elements are passed
                    // over. The ReadXmlData methods move the reader onto the element's attributes,
                    // and the next Read continues from there to the following node.
                    if (reader.LocalName == "RECORD")
                    {
                        // Exact string match against the path fields. A path equal to none of them
                        // still counts records and yields, but stores nothing.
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
                        else if (path == mReadXmlPath7)
                        {
                            ReadXmlData7(reader);
                        }
                        else if (path == mReadXmlPath8)
                        {
                            ReadXmlData8(reader);
                        }
                        // For example, with PerReadLineNum at 100 the coroutine yields after the
                        // 100th record, the 200th, and so on, and resumes on a later frame.
                        mReadLineNum++;
                        if (mReadLineNum % GTXml.PerReadLineNum == 0)
                        {
                            yield return 1;
                        }
                    }
                }
            }
            // After the last record the readers are closed, the references to the text are dropped
            // and the asset bundle named by the holder is unloaded.
            stringReader.Close();
            reader.Close();
            textAsset = null;
            holder.obj = null;
            GTResourceManager.UnloadAssetBundle(holder.Name, true);
        }
        else
        {
            // A failed load is only logged. The matching dictionary stays empty, so its getter
            // falls back to SQLite on first use.
            Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }
        yield return 1;
    }

    /// <summary>
    /// Builds one general from the RECORD attributes. Some attribute names map onto differently
    /// named fields: Monster to Moster, Level to Lv, AdvancedLevel to LvUp, Aptitude to Skeleton,
    /// Command to Captain, Str to Force, Ints to Wisdom and Value to Vaule. Unknown attributes are
    /// ignored.
    /// </summary>
    private void ReadXmlData1(XmlReader reader)
    {
        PublicClass.MilitaryGeneralData data =
            new PublicClass.MilitaryGeneralData();
        // Walks the attributes by index; MoveToAttribute(i) puts the reader on each one so that
        // Name and Value refer to that attribute.
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "HeroID")
            {
                // A missing or unparsable HeroID leaves GeneralId at 0, so such a record is stored
                // under key 0.
                int.TryParse(reader.Value, out data.GeneralId);
            }
            else if (reader.Name == "ImageID")
            {
                int.TryParse(reader.Value, out data.CardImageID);
            }
            else if (reader.Name == "IconID")
            {
                int.TryParse(reader.Value, out data.IconImageID);
            }
            else if (reader.Name == "Name")
            {
                data.Name = reader.Value;
            }
            else if (reader.Name == "Monster")
            {
                int.TryParse(reader.Value, out data.Moster);
            }
            else if (reader.Name == "Quality")
            {
                int.TryParse(reader.Value, out data.Quality);
            }
            else if (reader.Name == "Star")
            {
                int.TryParse(reader.Value, out data.Star);
            }
            else if (reader.Name == "Camp")
            {
                int.TryParse(reader.Value, out data.Camp);
            }
            else if (reader.Name == "Level")
            {
                int.TryParse(reader.Value, out data.Lv);
            }
            else if (reader.Name == "AdvancedLevel")
            {
                int.TryParse(reader.Value, out data.LvUp);
            }
            else if (reader.Name == "Aptitude")
            {
                int.TryParse(reader.Value, out data.Skeleton);
            }
            else if (reader.Name == "Command")
            {
                int.TryParse(reader.Value, out data.Captain);
            }
            else if (reader.Name == "Str")
            {
                int.TryParse(reader.Value, out data.Force);
            }
            else if (reader.Name == "Ints")
            {
                int.TryParse(reader.Value, out data.Wisdom);
            }
            else if (reader.Name == "HP")
            {
                int.TryParse(reader.Value, out data.HP);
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
            else if (reader.Name == "ApHeal")
            {
                // ApHeal, TheraVa, IsTheraVa and the four Add values are parsed as floats; the
                // other numeric stats are ints.
                float.TryParse(reader.Value, out data.ApHeal);
            }
            else if (reader.Name == "TheraVa")
            {
                float.TryParse(reader.Value, out data.TheraVa);
            }
            else if (reader.Name == "IsTheraVa")
            {
                float.TryParse(reader.Value, out data.IsTheraVa);
            }
            else if (reader.Name == "FinHarm")
            {
                int.TryParse(reader.Value, out data.FinHarm);
            }
            else if (reader.Name == "FinFreHarm")
            {
                int.TryParse(reader.Value, out data.FinFreHarm);
            }
            else if (reader.Name == "AddHP")
            {
                float.TryParse(reader.Value, out data.AddHP);
            }
            else if (reader.Name == "AddAtk")
            {
                float.TryParse(reader.Value, out data.AddAtk);
            }
            else if (reader.Name == "AddDef")
            {
                float.TryParse(reader.Value, out data.AddDef);
            }
            else if (reader.Name == "AddMagDef")
            {
                float.TryParse(reader.Value, out data.AddMagDef);
            }
            else if (reader.Name == "SkillID")
            {
                int.TryParse(reader.Value, out data.SkillID);
            }
            else if (reader.Name == "AgSkillID")
            {
                int.TryParse(reader.Value, out data.AgSkillID);
            }
            else if (reader.Name == "CorID1")
            {
                // Each correlation slot is kept in its own field and also appended to CORIDList,
                // but only when its value parses. An empty or absent attribute leaves the slot at
                // 0 and adds nothing, so this step yields a list of zero to five IDs in attribute
                // order.
                if (int.TryParse(reader.Value, out data.COR1ID))
                {
                    data.CORIDList.Add(data.COR1ID);
                }
            }
            else if (reader.Name == "CorID2")
            {
                if (int.TryParse(reader.Value, out data.COR2ID))
                {
                    data.CORIDList.Add(data.COR2ID);
                }
            }
            else if (reader.Name == "CorID3")
            {
                if (int.TryParse(reader.Value, out data.COR3ID))
                {
                    data.CORIDList.Add(data.COR3ID);
                }
            }
            else if (reader.Name == "CorID4")
            {
                if (int.TryParse(reader.Value, out data.COR4ID))
                {
                    data.CORIDList.Add(data.COR4ID);
                }
            }
            else if (reader.Name == "CorID5")
            {
                if (int.TryParse(reader.Value, out data.COR5ID))
                {
                    data.CORIDList.Add(data.COR5ID);
                }
            }
            else if (reader.Name == "Value")
            {
                int.TryParse(reader.Value, out data.Vaule);
            }
        }
        // Duplicate HeroIDs keep the first record. For IDs above 99900, a sixth correlation ID,
        // 50270, is set and appended after the parsed ones. The description is attached here,
        // which loads the description table from SQLite if that dictionary is empty.
        if (!mMilitaryGeneralDataDic.ContainsKey(data.GeneralId))
        {
            if (data.GeneralId>99900)
            {
                data.COR6ID = 50270;
                data.CORIDList.Add(50270);
            }
            data.GeneralText = GetMilitaryGeneraldescriptForID(data.GeneralId);
            mMilitaryGeneralDataDic.Add(data.GeneralId, data);
        }
    }

    /// <summary>
    /// Parses one correlation record. The Collocation attribute is stored unparsed in AllCorID, and
    /// GetAllCorIDResultForID returns it as is.
    /// </summary>
    private void ReadXmlData2(XmlReader reader)
    {
        PublicClass.MilitaryGeneralDataCorrelation cor =
            new PublicClass.MilitaryGeneralDataCorrelation();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "CorID")
            {
                int.TryParse(reader.Value, out cor.CorID);
            }
            else if (reader.Name == "CorName")
            {
                cor.CorName = reader.Value;
            }
            else if (reader.Name == "CorResult")
            {
                cor.CorResult = reader.Value;
            }
            else if (reader.Name == "CorType")
            {
                int.TryParse(reader.Value, out cor.CorType);
            }
            else if (reader.Name == "CorHeroID")
            {
                int.TryParse(reader.Value, out cor.CorHeroID);
            }
            else if (reader.Name == "Type")
            {
                int.TryParse(reader.Value, out cor.Type);
            }
            else if (reader.Name == "CorVar")
            {
                int.TryParse(reader.Value, out cor.CorVar);
            }
            else if (reader.Name == "Collocation")
            {
                cor.AllCorID = reader.Value;
            }
        }
        // The first CorID wins. A record with no parsable CorID lands under key 0, which the
        // string getters never return because they answer id 0 before any lookup.
        if (!mCorrelationDic.ContainsKey(cor.CorID))
        {
            mCorrelationDic.Add(cor.CorID, cor);
        }
    }

    /// <summary>
    /// Parses one advancement row: up to three item ID and count pairs, a level condition, a silver
    /// cost and four stat additions.
    /// </summary>
    private void ReadXmlData3(XmlReader reader)
    {
        PublicClass.MilitaryGeneralUpLvData data =
            new PublicClass.MilitaryGeneralUpLvData();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "HeroID")
            {
                int.TryParse(reader.Value, out data.HeroID);
            }
            else if (reader.Name == "AdvancedLevel")
            {
                int.TryParse(reader.Value, out data.AdvancedLevel);
            }
            else if (reader.Name == "ItemID1")
            {
                int.TryParse(reader.Value, out data.ItemID1);
            }
            else if (reader.Name == "Number1")
            {
                int.TryParse(reader.Value, out data.Number1);
            }
            else if (reader.Name == "ItemID2")
            {
                int.TryParse(reader.Value, out data.ItemID2);
            }
            else if (reader.Name == "Number2")
            {
                int.TryParse(reader.Value, out data.Number2);
            }
            else if (reader.Name == "ItemID3")
            {
                int.TryParse(reader.Value, out data.ItemID3);
            }
            else if (reader.Name == "Number3")
            {
                int.TryParse(reader.Value, out data.Number3);
            }
            else if (reader.Name == "AdvLevelCond")
            {
                int.TryParse(reader.Value, out data.AdvLevelCond);
            }
            else if (reader.Name == "ConsSilver")
            {
                int.TryParse(reader.Value, out data.ConsSilver);
            }
            else if (reader.Name == "HPAdd")
            {
                int.TryParse(reader.Value, out data.HPAdd);
            }
            else if (reader.Name == "AtkAdd")
            {
                int.TryParse(reader.Value, out data.AtkAdd);
            }
            else if (reader.Name == "DefAdd")
            {
                int.TryParse(reader.Value, out data.DefAdd);
            }
            else if (reader.Name == "MagDefAdd")
            {
                int.TryParse(reader.Value, out data.MagDefAdd);
            }
        }
        // Composite key built the same way GetCorrelationDataForID builds its lookup key; for
        // example, HeroID 1001 and AdvancedLevel 2 give "1001-2". The first row for a key wins.
        string key = data.HeroID + "-" + data.AdvancedLevel;
        if (!mMilitaryGeneralUpLvDataDic.ContainsKey(key))
        {
            mMilitaryGeneralUpLvDataDic.Add(key, data);
        }
    }

    /// <summary>
    /// Parses one strengthen experience row: quality, level and the experience value for that
    /// level.
    /// </summary>
    private void ReadXmlData4(XmlReader reader)
    {
        PublicClass.MilitaryGeneralStrengthenExpData data =
            new PublicClass.MilitaryGeneralStrengthenExpData();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "Quality")
            {
                int.TryParse(reader.Value, out data.Quality);
            }
            else if (reader.Name == "Level")
            {
                int.TryParse(reader.Value, out data.Level);
            }
            else if (reader.Name == "LevelExp")
            {
                int.TryParse(reader.Value, out data.LevelExp);
            }
        }
        // Key in the form "Quality-Level"; for example, quality 3 at level 10 gives "3-10".
        // GetCorrelationDataExpForQuaAndLv shifts the quality before it builds its own lookup key.
        string key = data.Quality + "-" + data.Level;
        if (!mMilitaryGeneralExpDataDic.ContainsKey(key))
        {
            mMilitaryGeneralExpDataDic.Add(key, data);
        }
    }
    /// <summary>
    /// Parses one gift; the GiftNameExplain attribute goes into GiftExplain.
    /// </summary>
    private void ReadXmlData5(XmlReader reader)
    {
        PublicClass.MilitaryGeneralGift data =
            new PublicClass.MilitaryGeneralGift();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "GiftID")
            {
                int.TryParse(reader.Value, out data.GiftID);
            }
            else if (reader.Name == "GiftName")
            {
                data.GiftName = reader.Value;
            }
            else if (reader.Name == "GiftNameExplain")
            {
                data.GiftExplain = reader.Value;
            }
        }
        if (!mMilitaryGeneralGiftDic.ContainsKey(data.GiftID))
        {
            mMilitaryGeneralGiftDic.Add(data.GiftID, data);
        }
    }
    /// <summary>
    /// Parses one skill: SkillId (lower-case d) fills SkillID, Name fills SkillName, ConsAng fills
    /// ConsAng and SkillEffe fills SkillExplain.
    /// </summary>
    private void ReadXmlData6(XmlReader reader)
    {
        PublicClass.MilitaryGeneralSkill data =
            new PublicClass.MilitaryGeneralSkill();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "SkillId")
            {
                int.TryParse(reader.Value, out data.SkillID);
            }
            else if (reader.Name == "Name")
            {
                data.SkillName = reader.Value;
            }
            else if (reader.Name == "ConsAng")
            {
                int.TryParse(reader.Value, out data.ConsAng);
            }
            else if (reader.Name == "SkillEffe")
            {
                data.SkillExplain = reader.Value;
            }
        }
        if (!mMilitaryGeneralSkillDic.ContainsKey(data.SkillID))
        {
            mMilitaryGeneralSkillDic.Add(data.SkillID, data);
        }
    }

    /// <summary>
    /// Parses one hero's six gift slots, numbered 1 to 6, each a GiftID, UnlockLevel and HeroLevLim
    /// triple. An absent attribute leaves its value at 0.
    /// </summary>
    private void ReadXmlData7(XmlReader reader)
    {
        PublicClass.MilitaryGeneralGiftBinding data =
            new PublicClass.MilitaryGeneralGiftBinding();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "HeroID")
            {
                int.TryParse(reader.Value, out data.HeroID);
            }
            else if (reader.Name == "GiftID1")
            {
                int.TryParse(reader.Value, out data.GiftID1);
            }
            else if (reader.Name == "UnlockLevel1")
            {
                int.TryParse(reader.Value, out data.UnlockLevel1);
            }
            else if (reader.Name == "HeroLevLim1")
            {
                int.TryParse(reader.Value, out data.HeroLevLim1);
            }
            else if (reader.Name == "GiftID2")
            {
                int.TryParse(reader.Value, out data.GiftID2);
            }
            else if (reader.Name == "UnlockLevel2")
            {
                int.TryParse(reader.Value, out data.UnlockLevel2);
            }
            else if (reader.Name == "HeroLevLim2")
            {
                int.TryParse(reader.Value, out data.HeroLevLim2);
            }
            else if (reader.Name == "GiftID3")
            {
                int.TryParse(reader.Value, out data.GiftID3);
            }
            else if (reader.Name == "UnlockLevel3")
            {
                int.TryParse(reader.Value, out data.UnlockLevel3);
            }
            else if (reader.Name == "HeroLevLim3")
            {
                int.TryParse(reader.Value, out data.HeroLevLim3);
            }
            else if (reader.Name == "GiftID4")
            {
                int.TryParse(reader.Value, out data.GiftID4);
            }
            else if (reader.Name == "UnlockLevel4")
            {
                int.TryParse(reader.Value, out data.UnlockLevel4);
            }
            else if (reader.Name == "HeroLevLim4")
            {
                int.TryParse(reader.Value, out data.HeroLevLim4);
            }
            else if (reader.Name == "GiftID5")
            {
                int.TryParse(reader.Value, out data.GiftID5);
            }
            else if (reader.Name == "UnlockLevel5")
            {
                int.TryParse(reader.Value, out data.UnlockLevel5);
            }
            else if (reader.Name == "HeroLevLim5")
            {
                int.TryParse(reader.Value, out data.HeroLevLim5);
            }
            else if (reader.Name == "GiftID6")
            {
                int.TryParse(reader.Value, out data.GiftID6);
            }
            else if (reader.Name == "UnlockLevel6")
            {
                int.TryParse(reader.Value, out data.UnlockLevel6);
            }
            else if (reader.Name == "HeroLevLim6")
            {
                int.TryParse(reader.Value, out data.HeroLevLim6);
            }
        }
        // Keyed by HeroID; the first record for a hero wins.
        if (!mMilitaryGeneralGiftDicBinding.ContainsKey(data.HeroID))
        {
            mMilitaryGeneralGiftDicBinding.Add(data.HeroID, data);
        }
    }

    /// <summary>
    /// Stores a hero's Intr text keyed by HeroID.
    /// </summary>
    private void ReadXmlData8(XmlReader reader)
    {
        // Defaults used when an attribute is absent: a record without Intr stores the empty
        // string, and one without HeroID goes under key 0.
        int HeroID = 0;
        string IntrStr = string.Empty;
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "HeroID")
            {
                int.TryParse(reader.Value, out HeroID);
            }
            else if (reader.Name == "Intr")
            {
                IntrStr = reader.Value;
            }
        }
        // Does nothing for a HeroID already present, including IDs added earlier by the SQLite
        // fallback in GetMilitaryGeneraldescriptForID.
        if (!mMilitaryGeneraldescriptDic.ContainsKey(HeroID))
        {
            mMilitaryGeneraldescriptDic.Add(HeroID, IntrStr);
        }
    }

    /// <summary>
    /// Returns the description for a hero ID, or the empty string when none is stored. If the
    /// dictionary is empty it is filled from b_military_general_descript_tb first; if that table
    /// returns no rows, the query runs again on every call.
    /// </summary>
    public string GetMilitaryGeneraldescriptForID(int id)
    {
        if (mMilitaryGeneraldescriptDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_military_general_descript_tb");
            mMilitaryGeneraldescriptDic.Clear();
            while (query.Step())
            {

                int HeroID = 0;
                string IntrStr = string.Empty;
                HeroID = query.GetInteger("HeroID");
                IntrStr = query.GetString("Intr");
                if (!mMilitaryGeneraldescriptDic.ContainsKey(HeroID))
                {
                    mMilitaryGeneraldescriptDic.Add(HeroID, IntrStr);
                }
            }
        }
        if (mMilitaryGeneraldescriptDic.ContainsKey(id))
        {
            return mMilitaryGeneraldescriptDic[id];
        }
        return string.Empty;
    }

    /// <summary>
    /// Fills the gift binding dictionary from b_gift_hero_vs_gift_tb when it is empty, reading
    /// HeroID and the eighteen slot columns that the XML parser reads. Both public binding getters
    /// call this before each lookup.
    /// </summary>
    void LoadingmMilitaryGeneralGiftDicBinding()
    {
        if (mMilitaryGeneralGiftDicBinding.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_gift_hero_vs_gift_tb");
            mMilitaryGeneralGiftDicBinding.Clear();
            while (query.Step())
            {
                PublicClass.MilitaryGeneralGiftBinding data =
                    new PublicClass.MilitaryGeneralGiftBinding();
                data.HeroID = query.GetInteger("HeroID");
                data.GiftID1 = query.GetInteger("GiftID1");
                data.UnlockLevel1 = query.GetInteger("UnlockLevel1");
                data.HeroLevLim1 = query.GetInteger("HeroLevLim1");
                data.GiftID2 = query.GetInteger("GiftID2");
                data.UnlockLevel2 = query.GetInteger("UnlockLevel2");
                data.HeroLevLim2 = query.GetInteger("HeroLevLim2");
                data.GiftID3 = query.GetInteger("GiftID3");
                data.UnlockLevel3 = query.GetInteger("UnlockLevel3");
                data.HeroLevLim3 = query.GetInteger("HeroLevLim3");
                data.GiftID4 = query.GetInteger("GiftID4");
                data.UnlockLevel4 = query.GetInteger("UnlockLevel4");
                data.HeroLevLim4 = query.GetInteger("HeroLevLim4");
                data.GiftID5 = query.GetInteger("GiftID5");
                data.UnlockLevel5 = query.GetInteger("UnlockLevel5");
                data.HeroLevLim5 = query.GetInteger("HeroLevLim5");
                data.GiftID6 = query.GetInteger("GiftID6");
                data.UnlockLevel6 = query.GetInteger("UnlockLevel6");
                data.HeroLevLim6 = query.GetInteger("HeroLevLim6");
                // The first row per HeroID is kept, as in ReadXmlData7.
                if (!mMilitaryGeneralGiftDicBinding.ContainsKey(data.HeroID))
                {
                    mMilitaryGeneralGiftDicBinding.Add(data.HeroID, data);
                }
            }
        }
    }

    /// <summary>
    /// Returns the stored binding for a hero ID. If 99999 or 99998 is not in the table, it builds a
    /// binding with fixed gift IDs in slots 1 to 6 and unlock levels 1 to 6, leaving HeroID at 0.
    /// Any other unknown ID yields null.
    /// </summary>
    public PublicClass.MilitaryGeneralGiftBinding GetMilitaryGeneralGiftBindingForID(int id)
    {
        LoadingmMilitaryGeneralGiftDicBinding();
        if (mMilitaryGeneralGiftDicBinding.ContainsKey(id))
        {
            return mMilitaryGeneralGiftDicBinding[id];
        }
        else if (id == 99999 || id == 99998)
        {
            // A new object is built on every call for these two IDs and is not added to the
            // dictionary, so changes a caller makes to it are not seen by later calls.
            PublicClass.MilitaryGeneralGiftBinding data01 =
                new PublicClass.MilitaryGeneralGiftBinding();
            data01.GiftID1 = 40069;
            data01.GiftID2 = 40081;
            data01.GiftID3 = 40113;
            data01.GiftID4 = 40011;
            data01.GiftID5 = 40200;
            data01.GiftID6 =40124;
            data01.UnlockLevel1 = 1;
            data01.UnlockLevel2 = 2;
            data01.UnlockLevel3 = 3;
            data01.UnlockLevel4 = 4;
            data01.UnlockLevel5 = 5;
            data01.UnlockLevel6 = 6;
            data01.HeroLevLim1 = 0;
            data01.HeroLevLim1 = 0;
            data01.HeroLevLim1 = 0;
            data01.HeroLevLim1 = 0;
            data01.HeroLevLim1 = 0;
            data01.HeroLevLim1 = 0;
            data01.HeroLevLim1 = 0;
            return data01;
        }
        return null;
    }

    /// <summary>
    /// Returns the gift that unlocks at exactly level lv for a hero. It checks slots 1 to 6 in
    /// order and takes the first whose UnlockLevel equals lv. For example, with UnlockLevel1 = 1
    /// and UnlockLevel2 = 5, lv 5 returns GiftID2, and lv 3 matches no slot and returns 0.
    /// </summary>
    public int GetUnlockGiftByLevel(int id, int lv)
    {
        LoadingmMilitaryGeneralGiftDicBinding();
        // An unknown hero ID returns 0. Unlike GetMilitaryGeneralGiftBindingForID, this method has
        // no built-in entry for 99999 or 99998.
        if (mMilitaryGeneralGiftDicBinding.ContainsKey(id))
        {
            PublicClass.MilitaryGeneralGiftBinding data =
                mMilitaryGeneralGiftDicBinding[id];

            if (data.UnlockLevel1 == lv)
            {
                return data.GiftID1;
            }
            else if (data.UnlockLevel2 == lv)
            {
                return data.GiftID2;
            }
            else if (data.UnlockLevel3 == lv)
            {
                return data.GiftID3;
            }
            else if (data.UnlockLevel4 == lv)
            {
                return data.GiftID4;
            }
            else if (data.UnlockLevel5 == lv)
            {
                return data.GiftID5;
            }
            else if (data.UnlockLevel6 == lv)
            {
                return data.GiftID6;
            }
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// Returns the skill with this ID, or null. If the skill dictionary is empty it is filled from
    /// b_skill_param_tb first, using the same column names as the attributes ReadXmlData6 reads.
    /// </summary>
    public PublicClass.MilitaryGeneralSkill
        GetMilitaryGeneralSkillForID(int id)
    {
        // A table with no rows leaves the dictionary empty, so the query runs again on the next
        // call; every getter's fill step works this way.
        if (mMilitaryGeneralSkillDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_skill_param_tb");
            mMilitaryGeneralSkillDic.Clear();
            while (query.Step())
            {
                PublicClass.MilitaryGeneralSkill data =
                    new PublicClass.MilitaryGeneralSkill();
                data.SkillID = query.GetInteger("SkillId");
                data.SkillName = query.GetString("Name");
                data.ConsAng = query.GetInteger("ConsAng");
                data.SkillExplain = query.GetString("SkillEffe");
                if (!mMilitaryGeneralSkillDic.ContainsKey(data.SkillID))
                {
                    mMilitaryGeneralSkillDic.Add(data.SkillID, data);
                }
            }
        }
        if (mMilitaryGeneralSkillDic.ContainsKey(id))
        {
            return mMilitaryGeneralSkillDic[id];
        }
        return null;
    }

    /// <summary>
    /// Returns the gift with this ID, or null. If the gift dictionary is empty it is filled from
    /// b_military_gift_general_tb first, with GiftNameExplain stored as GiftExplain.
    /// </summary>
    public PublicClass.MilitaryGeneralGift
        GetMilitaryGeneralGiftForID(int id)
    {
        if (mMilitaryGeneralGiftDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_military_gift_general_tb");
            mMilitaryGeneralGiftDic.Clear();
            while (query.Step())
            {
                PublicClass.MilitaryGeneralGift data =
                    new PublicClass.MilitaryGeneralGift();
                data.GiftID = query.GetInteger("GiftID");
                data.GiftName = query.GetString("GiftName");
                data.GiftExplain = query.GetString("GiftNameExplain");
                if (!mMilitaryGeneralGiftDic.ContainsKey(data.GiftID))
                {
                    mMilitaryGeneralGiftDic.Add(data.GiftID, data);
                }
            }
        }
        if (mMilitaryGeneralGiftDic.ContainsKey(id))
        {
            return mMilitaryGeneralGiftDic[id];
        }
        return null;
    }

    /// <summary>
    /// Looks up advancement data, not a correlation entry: the row for hero id at advanced level
    /// lv, or null. If the dictionary is empty it is filled from b_military_advanced_tb first.
    /// </summary>
    public PublicClass.MilitaryGeneralUpLvData
        GetCorrelationDataForID(int id, int lv)
    {
        if (mMilitaryGeneralUpLvDataDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_military_advanced_tb");
            mMilitaryGeneralUpLvDataDic.Clear();
            while (query.Step())
            {
                PublicClass.MilitaryGeneralUpLvData data =
                    new PublicClass.MilitaryGeneralUpLvData();
                data.HeroID = query.GetInteger("HeroID");
                data.AdvancedLevel = query.GetInteger("AdvancedLevel");
                data.ItemID1 = query.GetInteger("ItemID1");
                data.Number1 = query.GetInteger("Number1");
                data.ItemID2 = query.GetInteger("ItemID2");
                data.Number2 = query.GetInteger("Number2");
                data.ItemID3 = query.GetInteger("ItemID3");
                data.Number3 = query.GetInteger("Number3");
                data.AdvLevelCond = query.GetInteger("AdvLevelCond");
                data.ConsSilver = query.GetInteger("ConsSilver");

                data.HPAdd = query.GetInteger("HPAdd");
                data.AtkAdd = query.GetInteger("AtkAdd");
                data.DefAdd = query.GetInteger("DefAdd");
                data.MagDefAdd = query.GetInteger("MagDefAdd");
                string key = data.HeroID + "-" + data.AdvancedLevel;
                if (!mMilitaryGeneralUpLvDataDic.ContainsKey(key))
                {
                    mMilitaryGeneralUpLvDataDic.Add(key, data);
                }
            }
        }
        // For example, id 1001 and lv 2 look up "1001-2", which is the key format both fill paths
        // store under.
        string key1 = id + "-" + lv;
        PublicClass.MilitaryGeneralUpLvData cor =
            new PublicClass.MilitaryGeneralUpLvData();
        if (mMilitaryGeneralUpLvDataDic.TryGetValue(key1, out cor))
        {
            return cor;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the general with this HeroID, or null. On first use with an empty dictionary it
    /// fills the table from b_military_general_info_tb. It applies the same extra correlation ID
    /// for IDs above 99900 and attaches descriptions just as ReadXmlData1 does.
    /// </summary>
    public PublicClass.MilitaryGeneralData
        GetGeneralDataForID(int id)
    {
        if (mMilitaryGeneralDataDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_military_general_info_tb");
            mMilitaryGeneralDataDic.Clear();
            while (query.Step())
            {
                PublicClass.MilitaryGeneralData data =
                    new PublicClass.MilitaryGeneralData();
                data.GeneralId = query.GetInteger("HeroID");
                data.CardImageID = query.GetInteger("ImageID");
                data.IconImageID = query.GetInteger("IconID");
                data.Name = query.GetString("Name");
                data.Moster = query.GetInteger("Monster");
                data.Quality = query.GetInteger("Quality");
                data.Star = query.GetInteger("Star");
                data.Camp = query.GetInteger("Camp");
                data.Lv = query.GetInteger("Level");
                data.LvUp = query.GetInteger("AdvancedLevel");
                data.Skeleton = query.GetInteger("Aptitude");
                data.Captain = query.GetInteger("Command");
                data.Force = query.GetInteger("Str");
                data.Wisdom = query.GetInteger("Ints");
                
                data.HP = query.GetInteger("HP");
                data.Atk = query.GetInteger("Atk");
                data.Def = query.GetInteger("Def");
                data.MagDef = query.GetInteger("MagDef");
                data.ApHeal = query.GetInteger("ApHeal"); ;
                data.TheraVa = query.GetInteger("TheraVa"); ;
                data.IsTheraVa =  query.GetInteger("IsTheraVa");;
                data.FinHarm =  query.GetInteger("FinHarm"); ;
                data.FinFreHarm =  query.GetInteger("FinFreHarm");

                // The Add columns are read as doubles and narrowed to float.
                data.AddHP = (float)query.GetDouble("AddHP");
                data.AddAtk = (float)query.GetDouble("AddAtk");
                data.AddDef = (float)query.GetDouble("AddDef");
                data.AddMagDef = (float)query.GetDouble("AddMagDef");
                data.SkillID = query.GetInteger("SkillID");
                data.AgSkillID = query.GetInteger("AgSkillID");
                // On this path all five CorID columns are appended to CORIDList whatever their
                // values, so a column holding 0 shows up in the list as 0.
                data.COR1ID = query.GetInteger("CorID1");
                data.CORIDList.Add(data.COR1ID);
                data.COR2ID = query.GetInteger("CorID2");
                data.CORIDList.Add(data.COR2ID);
                data.COR3ID = query.GetInteger("CorID3");
                data.CORIDList.Add(data.COR3ID);
                data.COR4ID = query.GetInteger("CorID4");
                data.CORIDList.Add(data.COR4ID);
                data.COR5ID = query.GetInteger("CorID5");
                data.CORIDList.Add(data.COR5ID);
                data.Vaule = query.GetInteger("Value");
                if (!mMilitaryGeneralDataDic.ContainsKey(data.GeneralId))
                {
                    if (data.GeneralId > 99900)
                    {
                        data.COR6ID = 50270;
                        data.CORIDList.Add( 50270);
                    }
                    // Called once per row: the first call loads the description table if it is
                    // empty, and later calls are plain lookups.
                    data.GeneralText = GetMilitaryGeneraldescriptForID(data.GeneralId);
                    mMilitaryGeneralDataDic.Add(data.GeneralId, data);
                }
            }
        }
        PublicClass.MilitaryGeneralData cor =
            new PublicClass.MilitaryGeneralData();
        // GeneralText on the cached entry is refreshed from the description dictionary on every
        // lookup, so text loaded after the general was cached still appears. The caller gets what
        // IClone produces from that entry.
        if (mMilitaryGeneralDataDic.TryGetValue(id, out cor))
        {
            cor.GeneralText = GetMilitaryGeneraldescriptForID(id);
            return cor.IClone();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the experience row for a quality and level, or null. If the dictionary is empty it
    /// is filled from b_military_strengthen_exp_tb first.
    /// </summary>
    public PublicClass.MilitaryGeneralStrengthenExpData
        GetCorrelationDataExpForQuaAndLv(int Qua, int lv)
    {
        if (mMilitaryGeneralExpDataDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_military_strengthen_exp_tb");
            mMilitaryGeneralExpDataDic.Clear();
            while (query.Step())
            {
                PublicClass.MilitaryGeneralStrengthenExpData data =
                    new PublicClass.MilitaryGeneralStrengthenExpData();
                data.Quality = query.GetInteger("Quality");
                data.Level = query.GetInteger("Level");
                data.LevelExp = query.GetInteger("LevelExp");
                string key = data.Quality + "-" + data.Level;
                if (!mMilitaryGeneralExpDataDic.ContainsKey(key))
                {
                    mMilitaryGeneralExpDataDic.Add(key, data);
                }
            }
        }
        // Qualities above 1 are lowered by one before the key is built. Qua 3 and lv 10 look up
        // "2-10", Qua 1 and Qua 2 both look up "1-10", and Qua 0 or below is used as given.
        if (Qua > 1)
        {
            Qua = Qua - 1;
        }
        string key1 = Qua + "-" + lv;
        PublicClass.MilitaryGeneralStrengthenExpData cor =
            new PublicClass.MilitaryGeneralStrengthenExpData();
        if (mMilitaryGeneralExpDataDic.TryGetValue(key1, out cor))
        {
            return cor;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the CorName for a correlation ID, or the empty string for id 0 or an unknown ID. If
    /// the correlation dictionary is empty it is filled from b_military_fetters_tb first, and this
    /// fill happens even when id is 0.
    /// </summary>
    public string GetCorrelationNameForID(int id)
    {
        if (mCorrelationDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_military_fetters_tb");
            mCorrelationDic.Clear();
            while (query.Step())
            {
                PublicClass.MilitaryGeneralDataCorrelation data =
                    new PublicClass.MilitaryGeneralDataCorrelation();
                data.CorID = query.GetInteger("CorID");
                data.CorName = query.GetString("CorName");
                data.CorResult = query.GetString("CorResult");
                data.CorType = query.GetInteger("CorType");
                data.CorHeroID = query.GetInteger("CorHeroID");
                data.Type = query.GetInteger("Type");
                data.CorVar = query.GetInteger("CorVar");
                data.AllCorID = query.GetString("Collocation");
                if (!mCorrelationDic.ContainsKey(data.CorID))
                {
                    mCorrelationDic.Add(data.CorID, data);
                }
            }
        }
        // id 0 is answered without a lookup, so it never matches an entry even if one is stored
        // under 0; the two sibling getters behave the same way.
        if (id == 0)
        {
            return string.Empty;
        }
        
        
        PublicClass.MilitaryGeneralDataCorrelation cor =
            new PublicClass.MilitaryGeneralDataCorrelation();
        if (mCorrelationDic.TryGetValue(id, out cor))
        {
            return cor.CorName;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns CorResult with the same fill step and id 0 rule as GetCorrelationNameForID.
    /// Whichever of the three correlation getters runs first loads the table, and the others reuse
    /// it.
    /// </summary>
    public string GetCorrelationResultForID(int id)
    {
        if (mCorrelationDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_military_fetters_tb");
            mCorrelationDic.Clear();
            while (query.Step())
            {
                PublicClass.MilitaryGeneralDataCorrelation data =
                    new PublicClass.MilitaryGeneralDataCorrelation();
                data.CorID = query.GetInteger("CorID");
                data.CorName = query.GetString("CorName");
                data.CorResult = query.GetString("CorResult");
                data.CorType = query.GetInteger("CorType");
                data.CorHeroID = query.GetInteger("CorHeroID");
                data.Type = query.GetInteger("Type");
                data.CorVar = query.GetInteger("CorVar");
                data.AllCorID = query.GetString("Collocation");
                if (!mCorrelationDic.ContainsKey(data.CorID))
                {
                    mCorrelationDic.Add(data.CorID, data);
                }
            }
        }
        if (id == 0)
        {
            return string.Empty;
        }
        
        PublicClass.MilitaryGeneralDataCorrelation cor =
            new PublicClass.MilitaryGeneralDataCorrelation();
        if (mCorrelationDic.TryGetValue(id, out cor))
        {
            return cor.CorResult;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns the raw Collocation string stored in AllCorID, or the empty string for id 0 or an
    /// unknown ID. Splitting or interpreting the string is left to the caller.
    /// </summary>
    public string GetAllCorIDResultForID(int id)
    {
        if (mCorrelationDic.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_military_fetters_tb");
            mCorrelationDic.Clear();
            while (query.Step())
            {
                PublicClass.MilitaryGeneralDataCorrelation data =
                    new PublicClass.MilitaryGeneralDataCorrelation();
                data.CorID = query.GetInteger("CorID");
                data.CorName = query.GetString("CorName");
                data.CorResult = query.GetString("CorResult");
                data.CorType = query.GetInteger("CorType");
                data.CorHeroID = query.GetInteger("CorHeroID");
                data.Type = query.GetInteger("Type");
                data.CorVar = query.GetInteger("CorVar");
                data.AllCorID = query.GetString("Collocation");
                if (!mCorrelationDic.ContainsKey(data.CorID))
                {
                    mCorrelationDic.Add(data.CorID, data);
                }
            }
        }
        if (id == 0)
        {
            return string.Empty;
        }
        
        PublicClass.MilitaryGeneralDataCorrelation cor =
            new PublicClass.MilitaryGeneralDataCorrelation();
        if (mCorrelationDic.TryGetValue(id, out cor))
        {
            return cor.AllCorID;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns every cached general in a new list, or null when the dictionary is empty. It does
    /// not trigger the SQLite fill, so it returns null until the XML load or GetGeneralDataForID
    /// has filled the table. It adds the dictionary values directly, without calling IClone.
    /// </summary>
    public List<PublicClass.MilitaryGeneralData> GetGetGeneralDataList
    {
        get
        {
            List<PublicClass.MilitaryGeneralData> cardlist = new List<PublicClass.MilitaryGeneralData>();
            // The order follows the dictionary's enumeration, which Dictionary does not guarantee
            // to be sorted by ID.
            foreach (PublicClass.MilitaryGeneralData data in mMilitaryGeneralDataDic.Values)
            {
                cardlist.Add(data);
            }
            if (cardlist != null &&
                cardlist.Count > 0)
            {
                return cardlist;
            }
            return null;
        }
    }
}
