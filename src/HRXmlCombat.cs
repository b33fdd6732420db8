/*
 * Loads combat configuration tables into per-table dictionaries held by one lazily created
 * instance. The tables cover skill effects, effect visuals, buffs, monsters, maps, map effects,
 * scripted and trial-tower formations, card sounds, taunt lines and a turn sequence. The XML
 * loaders are coroutines run on HRSceneManager's runner: each loads a TextAsset through
 * GTResourceManager, parses it, yields every few records so parsing is spread over frames, then
 * unloads the bundle. Several tables can instead be filled from SQLite by a method that runs on
 * the first lookup while the dictionary is still empty, so whichever source fills a table first is
 * the one used. Skill effects, map effects and the turn sequence have no SQLite path, so their
 * coroutines must finish before their getters are called.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using ZalveFen;
using UnityEngine;
using System.IO;


/// <summary>
/// 战斗相关数据加载
/// </summary>
public class HRXmlCombat
{

    public HRXmlCombat()
    {
    }

    /// <summary>
    /// Holds the shared instance. All dictionaries are instance fields, so anything loaded through
    /// GetInstance() stays available to every later caller for as long as this object lives.
    /// </summary>
    private static HRXmlCombat mInstance = null;

    /// <summary>
    /// Creates the instance on the first call and returns the same one afterwards.
    /// </summary>
    public static HRXmlCombat GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new HRXmlCombat();
        }

        return mInstance;
    }

    /// <summary>
    /// 读取战斗特效 AssetBundle
    /// </summary>
	public IEnumerator ReadXmlDataAsync7()
	{
		// Loads the skill-effect XML only while the table is still empty, so repeated calls after
		// a successful load cost nothing. Callers must run this as a coroutine and wait for it
		// before calling GetCombatEffectForID, because that getter has no SQLite fallback.
		if (mDicCombatEffect.Count < 1)
			yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath1));
	}

    /// <summary>
    /// 读取战斗特效表 AssetBundle
    /// </summary>
	public IEnumerator ReadXmlDataAsync2()
	{
		if (mDicCombatEffectBasics.Count < 1)
			yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync1(mReadXmlPath2));
	}

    /// <summary>
    /// 读取战斗出手顺序表 AssetBundle
    /// </summary>
    /// <param name="path">Path.</param>
	public IEnumerator ReadXmlDataAsync3(string path)
	{
        // Unlike the other loaders, this one has no emptiness check. It clears first, so each call
        // replaces the whole turn sequence with the one from the given path instead of merging
        // into it.
        mDicCombatPlayer.Clear();
        yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync3(path));
	}

	/// <summary>
	/// 战斗独特的buff
	/// </summary>
	/// <returns>The data async.</returns>
	public IEnumerator ReadXmlDataAsync4()
	{
		if (mDicCombatBuff.Count < 1)
			yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync1(mReadXmlPath4));
	}

    /// <summary>
    /// 读取战斗嘲讽表
    /// </summary>
    public IEnumerator ReadXmlDataAsync8()
    {
        // Loads from XML only when GTXml.isReadXML is set. Otherwise the table stays empty, and
        // GetCardContentForID fills it from SQLite on first use.
        if (mDicContent.Count < 1&&GTXml.isReadXML)
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync1(mReadXmlPath11));
    }
    /// <summary>
    /// 读取副本关卡怪物地图
    /// </summary>
    public IEnumerator ReadXmlDataAsync11()
    {
        // Uses the same isReadXML gate as the taunt table. When it is off, GetTestCombatBaseForID
        // fills the table from SQLite instead.
        if (mDicTestCombatBase.Count < 1 && GTXml.isReadXML)
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync1(mReadXmlPath8));
    }

    /// <summary>
    /// 读取
    /// </summary>
    /// <returns>The xml data async loading end.</returns>
    public IEnumerator ReadXmlDataAsyncLoadingEnd()
    {
        // Runs the table loads one after another, waiting for each coroutine before starting the
        // next. Every step is skipped when its dictionary already has entries, whether they came
        // from an earlier load or from a SQLite fill. The map-effect, skill-effect, effect-visual
        // and buff steps ignore isReadXML, so they always load from XML when empty.
        if (mDicCombatBase.Count < 1 && GTXml.isReadXML)
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync1(mReadXmlPath7));
        if (mDicMonster.Count < 1 && GTXml.isReadXML)
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync1(mReadXmlPath5));
        if (mDicTestCombatBase.Count < 1 && GTXml.isReadXML)
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync1(mReadXmlPath8));
        if (mDicMap.Count < 1 && GTXml.isReadXML)
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync1(mReadXmlPath6));
        // This repeat of the trial-tower step runs only if the earlier attempt left the dictionary
        // empty, for example when the asset was not found.
        if (mDicTestCombatBase.Count < 1 && GTXml.isReadXML)
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync1(mReadXmlPath8));
        // Map effects are nested XML, so they go through the document parser LoadXmlAsync7 rather
        // than the flat RECORD reader.
        if (mDicMapEffect.Count < 1)
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync7(mReadXmlPath9));
        if (mDicCardSound.Count < 1 && GTXml.isReadXML)
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync1(mReadXmlPath10));
        if (mDicCombatEffect.Count < 1)
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath1));
        if (mDicCombatEffectBasics.Count < 1)
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync1(mReadXmlPath2));
        if (mDicCombatBuff.Count < 1)
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync1(mReadXmlPath4));
    }

    /// <summary>
    /// Parses the hierarchical skill-effect XML into mDicCombatEffect. If the asset cannot be
    /// loaded, the coroutine ends without adding anything and without logging.
    /// </summary>
    private IEnumerator LoadXmlAsync(string path)
    {
        ZalveFen.GTResourceManager.ObjectHolder temp = new ZalveFen.GTResourceManager.ObjectHolder();
        // A coroutine cannot return a value, so the loaded asset is delivered through the
        // ObjectHolder's obj field. The check below tests that field after the load has finished.
        yield return HRSceneManager.GetInstance().StartCoroutine(ZalveFen.GTResourceManager.ResourcesLoadAsync(temp, path, typeof(TextAsset)));
        if (temp != null && temp.obj != null)
        {
            // mReadLineNum is a single field shared by every loader. It is reset here so the yield
            // cadence counts records of this file only.
            mReadLineNum = 0;
            TextAsset text = temp.obj as TextAsset;
            XmlDocument xml = new XmlDocument();
            // With a null resolver, DTDs and external entities named in the text are not fetched
            // while the document is parsed.
            xml.XmlResolver = null;
            xml.LoadXml(text.text);

            // Only a top-level element named Root is read, and inside it only Combat elements. Any
            // other element names are ignored at both levels.
            XmlNodeList childList1 = xml.ChildNodes;
            foreach (XmlNode childNode1  in childList1)
            {
                string childName1 = childNode1.Name;
                if (childName1 == "Root")
                {
                    XmlNodeList childList2 = childNode1.ChildNodes;
                    foreach (XmlNode childNode2 in childList2)
                    {
                        string childName2 = childNode2.Name;
                        if (childName2 == "Combat")
                        {
                            PublicClass.CombatEffect tempData = new PublicClass.CombatEffect();
                            int effect2 = 0;
                            // SkillID2 is optional. When it is absent or not a number, it stays 0,
                            // which marks the record as a full definition rather than an alias.
                            if (childNode2.Attributes["SkillID2"] != null)
                            {
                               int.TryParse(childNode2.Attributes["SkillID2"].Value,out effect2);
                            }
                            tempData.SkillID2 = effect2;
                            // The SkillID attribute must be present, because .Value is read
                            // without a null check.
                            int.TryParse(childNode2.Attributes["SkillID"].Value, out tempData.SkillID);

                            // Logs a record whose alias points to its own SkillID. Such a record
                            // is still stored.
                            if (tempData.SkillID == tempData.SkillID2)
                            {
                                Debug.LogError("data.SkillID is the same = " + tempData.SkillID);
                            }
                            // Attributes and child lists are read only for full definitions. An
                            // alias record keeps just SkillID and SkillID2, and
                            // GetCombatEffectForID forwards lookups to the target. For example,
                            // SkillID=500 with SkillID2=400 stores an entry under 500 that
                            // resolves to the entry under 400.
                            if (effect2 == 0)
                            {
                                int.TryParse(childNode2.Attributes["SkillID"].Value, out tempData.SkillID);
                                tempData.SkillName = childNode2.Attributes["SkillName"].Value;
                                float.TryParse(childNode2.Attributes["SkillAnimation"].Value, out tempData.SkillAnimation);
                                tempData.SkillEffect = childNode2.Attributes["SkillEffect"].Value;
                                float.TryParse(childNode2.Attributes["SkillType"].Value, out tempData.SkillType);
                                float.TryParse(childNode2.Attributes["SkillEffectWaitTime"].Value, out tempData.SkillEffectWaitTime);
                                float.TryParse(childNode2.Attributes["ScreenVibration"].Value, out tempData.ScreenVibration);
                                // Style, TimeEach and TimeWait are optional and keep their
                                // defaults when absent. The attributes read above them are
                                // required.
                                if (childNode2.Attributes["Style"] != null)
                                {
                                    float.TryParse(childNode2.Attributes["Style"].Value, out tempData.Style);
                                }
                                if (childNode2.Attributes["TimeEach"] != null)
                                {
                                    float.TryParse(childNode2.Attributes["TimeEach"].Value, out tempData.TimeEach);
                                }
                                if (childNode2.Attributes["TimeWait"] != null)
                                {
                                    float.TryParse(childNode2.Attributes["TimeWait"].Value, out tempData.TimeWait);
                                }


                                // Child elements are appended to their lists in document order. An
                                // element with an unrecognised name is skipped.
                                XmlNodeList childList3 = childNode2.ChildNodes;
                                foreach (XmlNode childNode3 in childList3)
                                {
                                    string childName3 = childNode3.Name;
                                    if (childName3 == "SkillMusic")
                                    {
                                        PublicClass.SkillMusic skill = new PublicClass.SkillMusic();
                                        skill.SkillMusicID = childNode3.Attributes["SkillMusicID"].Value;
                                        float.TryParse(childNode3.Attributes["MusicStartTime"].Value, out skill.MusicStartTime);
                                        float.TryParse(childNode3.Attributes["MusicWaitTime"].Value, out skill.MusicWaitTime);
                                        float.TryParse(childNode3.Attributes["MusicEndTime"].Value, out skill.MusicEndTime);
                                        tempData.ListSkillMusic.Add(skill);
                                    }
                                    else if (childName3 == "Attack")
                                    {
                                        PublicClass.Attack attack = new PublicClass.Attack();
                                        float.TryParse(childNode3.Attributes["AtkTime"].Value, out attack.AtkTime);
                                        float.TryParse(childNode3.Attributes["AtkAnimation"].Value, out attack.AtkAnimation);
                                        attack.AtkEffect = childNode3.Attributes["AtkEffect"].Value;
                                        float.TryParse(childNode3.Attributes["AtkEffectWaitTime"].Value, out attack.AtkEffectWaitTime);
                                        tempData.ListAttack.Add(attack);
                                    }
                                    else if (childName3 == "AttackSound")
                                    {
                                        PublicClass.Sound sound = new PublicClass.Sound();
                                        sound.SoundID = childNode3.Attributes["SoundID"].Value;
                                        float.TryParse(childNode3.Attributes["SoundWaitTime"].Value, out sound.SoundWaitTime);
                                        float.TryParse(childNode3.Attributes["SoundStartTime"].Value, out sound.SoundStartTime);
                                        float.TryParse(childNode3.Attributes["SoundEndTime"].Value, out sound.SoundEndTime);
                                        tempData.ListSound.Add(sound);
                                    }
                                    else if (childName3 == "Spell")
                                    {
                                        PublicClass.Spell spell = new PublicClass.Spell();
                                        spell.SpellEffect = childNode3.Attributes["SpellEffect"].Value;
                                        float.TryParse(childNode3.Attributes["SpellEffectWaitTime"].Value, out spell.SpellEffectWaitTime);
                                        float.TryParse(childNode3.Attributes["SpellEffectType"].Value, out spell.SpellEffectType);
                                        float.TryParse(childNode3.Attributes["SpellEffectSpeed"].Value, out spell.SpellEffectSpeed);
                                        float.TryParse(childNode3.Attributes["SpellEffectLastTime"].Value, out spell.SpellEffectLastTime);
                                        tempData.ListSpell.Add(spell);
                                    }
                                }
                            }
                            // The first record for a SkillID is kept, and later records with the
                            // same ID are dropped without a message. The int key is widened to
                            // float to fit the dictionary type.
                            if (!mDicCombatEffect.ContainsKey(tempData.SkillID))
                            {
                                mDicCombatEffect.Add(tempData.SkillID, tempData);
                            }
                            // Yields one frame after every tenth Combat record. With 25 records,
                            // for example, it pauses after the 10th and the 20th.
                            mReadLineNum++;
                            if (mReadLineNum % 10 == 0)
                            {
                                yield return 1;
                            }
                        }
                    }
                }



            }
            // Drops the references to the parsed data, then unloads the bundle named by the holder
            // once parsing is done.
            text = null;
            xml = null;
            temp.obj = null;
            ZalveFen.GTResourceManager.UnloadAssetBundle(temp.Name, true);
        }
    }

    /// <summary>
    /// 战斗出手顺序
    /// </summary>
    /// <returns>The xml async3.</returns>
    /// <param name="path">Path.</param>
    private IEnumerator LoadXmlAsync3(string path)
    {
        // Parses the turn-sequence XML, made of CombatNews elements under Root, into
        // mDicCombatPlayer keyed by ID. A missing asset is logged with its path.
        ZalveFen.GTResourceManager.ObjectHolder temp = new ZalveFen.GTResourceManager.ObjectHolder();
        yield return HRSceneManager.GetInstance().StartCoroutine(ZalveFen.GTResourceManager.ResourcesLoadAsync(temp, path, typeof(TextAsset)));
        if (temp != null && temp.obj != null)
        {
            mReadLineNum = 0;
            TextAsset text = temp.obj as TextAsset;
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text.text);

            XmlNodeList childList1 = xml.ChildNodes;
            foreach (XmlNode childNode1 in childList1)
            {
                string childName1 = childNode1.Name;
                if (childName1 == "Root")
                {
                    XmlNodeList childList2 = childNode1.ChildNodes;
                    foreach (XmlNode childNode2 in childList2)
                    {
                        string childName2 = childNode2.Name;
                        if (childName2 == "CombatNews")
                        {

                            PublicClass.CombatNews tempData = new PublicClass.CombatNews();
                            int ID = 0;
                            // When the ID is missing a number or is zero or negative, the whole
                            // CombatNews element is skipped. Such an element also does not count
                            // toward the yield cadence.
                            int.TryParse(childNode2.Attributes["ID"].Value, out ID);
                            if (ID > 0)
                            {
                                tempData.ID = ID;
                                int.TryParse(childNode2.Attributes["Round"].Value, out tempData.Round);


                                XmlNodeList childList3 = childNode2.ChildNodes;
                                foreach (XmlNode childNode3 in childList3)
                                {
                                    string childName3 = childNode3.Name;
                                    // Each element keeps a single Attacker, so a later Attacker
                                    // child replaces an earlier one.
                                    if (childName3 == "Attacker")
                                    {
                                        PublicClass.AttackedNews AttackedNewsInfo = new PublicClass.AttackedNews();
                                        int.TryParse(childNode3.Attributes["AttackPosion"].Value, out AttackedNewsInfo.AttackPosion);
                                        string types = childNode3.Attributes["Type"].Value;
                                        // An empty attribute leaves the field at its default. The
                                        // attribute itself must exist, because .Value is read
                                        // directly.
                                        if (types != string.Empty)
                                        {
                                            AttackedNewsInfo.Type = PublicFunction.GetListIntBySplitString(types, '_');
                                        }
                                        // Harms is handled like Type: an underscore-separated
                                        // string that is split only when it is non-empty.
                                        string Harms = childNode3.Attributes["Harms"].Value;
                                        if (Harms != string.Empty)
                                        {
                                            AttackedNewsInfo.Harms = PublicFunction.GetListIntBySplitString(Harms, '_');
                                        }
                                        string buffs = childNode3.Attributes["buff"].Value;
                                        if (buffs != string.Empty)
                                        {
                                            AttackedNewsInfo.buff = PublicFunction.GetListIntBySplitString(buffs, '_');
                                        }
                                        int.TryParse(childNode3.Attributes["Camp"].Value, out AttackedNewsInfo.Camp);
                                        int.TryParse(childNode3.Attributes["Blood"].Value, out AttackedNewsInfo.Blood);
                                        int.TryParse(childNode3.Attributes["isLive"].Value, out AttackedNewsInfo.isLive);
                                        int.TryParse(childNode3.Attributes["Angry"].Value, out AttackedNewsInfo.Angry);
                                        int.TryParse(childNode3.Attributes["Skill"].Value, out AttackedNewsInfo.Skill);
                                        tempData.Attacker = AttackedNewsInfo;
                                    }
                                    else if (childName3 == "AttackedNews")
                                    {
                                        PublicClass.AttackedNews AttackedNewsInfo = new PublicClass.AttackedNews();
                                        int.TryParse(childNode3.Attributes["AttackPosion"].Value, out AttackedNewsInfo.AttackPosion);
                                        string types = childNode3.Attributes["Type"].Value;
                                        if (types != string.Empty)
                                        {
                                            AttackedNewsInfo.Type = PublicFunction.GetListIntBySplitString(types, '_');
                                        }
                                        string Harms = childNode3.Attributes["Harms"].Value;
                                        if (Harms != string.Empty)
                                        {
                                            AttackedNewsInfo.Harms = PublicFunction.GetListIntBySplitString(Harms, '_');
                                        }
                                        int.TryParse(childNode3.Attributes["Treat"].Value, out AttackedNewsInfo.Treat);
                                        string buffs = childNode3.Attributes["buff"].Value;
                                        if (buffs != string.Empty)
                                        {
                                            AttackedNewsInfo.buff = PublicFunction.GetListIntBySplitString(buffs, '_');
                                        }
                                        int.TryParse(childNode3.Attributes["Camp"].Value, out AttackedNewsInfo.Camp);
                                        int.TryParse(childNode3.Attributes["Blood"].Value, out AttackedNewsInfo.Blood);
                                        int.TryParse(childNode3.Attributes["isLive"].Value, out AttackedNewsInfo.isLive);
                                        int.TryParse(childNode3.Attributes["Angry"].Value, out AttackedNewsInfo.Angry);
                                        int.TryParse(childNode3.Attributes["Skill"].Value, out AttackedNewsInfo.Skill);
                                        tempData.ListAttacked.Add(AttackedNewsInfo);
                                    }
                                }
                                // The first CombatNews for an ID is kept, and later duplicates are
                                // dropped.
                                if (!mDicCombatPlayer.ContainsKey(tempData.ID))
                                {
                                    mDicCombatPlayer.Add(tempData.ID, tempData);
                                }
                                mReadLineNum++;
                                // Uses the same ten-record yield cadence as the skill-effect
                                // loader, counting only elements with a positive ID.
                                if (mReadLineNum % 10 == 0)
                                {
                                    yield return 1;
                                }
                            }
                        }
                    }
                }

            }

            text = null;
            xml = null;
            temp.obj = null;
            ZalveFen.GTResourceManager.UnloadAssetBundle(temp.Name, true);
        }
        else
        {
            Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }
    }

    /// <summary>
    /// Reads flat tables whose rows are RECORD elements with one attribute per column. It streams
    /// through the text instead of building a document, and dispatches each row to a table-specific
    /// reader chosen by the path.
    /// </summary>
    private IEnumerator LoadXmlAsync1(string path)
    {
        ZalveFen.GTResourceManager.ObjectHolder temp = new ZalveFen.GTResourceManager.ObjectHolder();
        yield return HRSceneManager.GetInstance().StartCoroutine(ZalveFen.GTResourceManager.ResourcesLoadAsync(temp, path, typeof(TextAsset)));
        if (temp != null && temp.obj != null)
        {
            mReadLineNum = 0;
            TextAsset text = temp.obj as TextAsset;
            StringReader stringReader = new StringReader(text.text);
            // The resolver is cleared here as well, so external entities in the table text are not
            // fetched.
            XmlReader reader = new XmlTextReader(stringReader) { XmlResolver = null };
            while (reader.Read())
            {
                // The row readers move the reader onto an attribute. The next Read() then
                // continues from the node after that element, so the scan goes on correctly.
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "RECORD")
                {

                    // The dispatch compares the path against the configured path fields. A path
                    // that matches none of them parses nothing, but its RECORD rows are still
                    // counted toward yielding.
                    if (path == mReadXmlPath2)
                    {
                        ReadXmlData1(reader);
                    }
					if (path == mReadXmlPath4)
					{
						ReadXmlData4(reader);
					}
                    if (path == mReadXmlPath5)
                    {
                        ReadXmlData5(reader);
                    }
                    if (path == mReadXmlPath6)
                    {
                        ReadXmlData6(reader);
                    }

                    if (path == mReadXmlPath7)
                    {
                        ReadXmlData7(reader);
                    }
                    if (path == mReadXmlPath8)
                    {
                        ReadXmlData8(reader);
                    }
                    if (path == mReadXmlPath10)
                    {
                        ReadXmlData10(reader);
                    }
                    if (path == mReadXmlPath11)
                    {
                        ReadXmlData11(reader);
                    }
                

                    mReadLineNum++;
                    // Yields every GTXml.PerReadLineNum rows. That value must be non-zero, since
                    // the modulus would otherwise throw.
                    if (mReadLineNum % GTXml.PerReadLineNum == 0)
                    {
                        yield return 1;
                    }
                }
            }

            // Both readers are closed only after the whole table has been read, and the bundle is
            // unloaded after that.
            stringReader.Close();
            reader.Close();

            text = null;

            temp.obj = null;
            ZalveFen.GTResourceManager.UnloadAssetBundle(temp.Name, true);
        }
        else
        {
            Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }

        // This final yield runs whether or not the load succeeded, so the caller always resumes at
        // least one frame later.
        yield return 1;
    }

	#region 战斗脚本特效相关
    
    //战斗特效XML配置
	private string mReadXmlPath1 = "XML/base_combat_skill_effect.xml";
	/// <summary>
	/// 战斗嘲讽内容
	/// </summary>
	protected Dictionary<int, List<string>> mDicContent = new Dictionary<int, List<string>>();
	/// <summary>
	/// Skill effects keyed by float. The int SkillIDs are widened when added, and lookups pass
	/// floats, so 102 and 102f refer to the same entry.
	/// </summary>
	protected Dictionary<float, PublicClass.CombatEffect> mDicCombatEffect = new Dictionary<float, PublicClass.CombatEffect>();
    //战斗效果（光效XML配置）
    private string mReadXmlPath2 = "XML/base_effect_tb.xml";
    /// <summary>
    /// Effect visuals keyed by EffectID string. This table is filled by the XML path or by the
    /// SQLite path.
    /// </summary>
    protected Dictionary<string, PublicClass.CombatEffectBasics> mDicCombatEffectBasics = new Dictionary<string, PublicClass.CombatEffectBasics>();
    //战斗独特的buff表
    private string mReadXmlPath4 = "XML/b_buff_param_tb.xml";
	/// <summary>
	/// Buffs keyed by BuffID as a string. The SQLite path converts its integer IDs to strings so
	/// that both sources use the same keys.
	/// </summary>
	protected Dictionary<string, PublicClass.CombatBuff> mDicCombatBuff = new Dictionary<string, PublicClass.CombatBuff>();
    //战斗播放牌的声音
    protected Dictionary<int, PublicClass.CardSound> mDicCardSound = new Dictionary<int, PublicClass.CardSound>();

    //战斗出牌顺序XML配置
    protected Dictionary<int, PublicClass.CombatNews> mDicCombatPlayer = new Dictionary<int, PublicClass.CombatNews>();

    //怪物属性XML配置
    private string mReadXmlPath5 = "XML/b_monster_attr_tb.xml";
    /// <summary>
    /// Monster attributes keyed by id.
    /// </summary>
    protected Dictionary<int, PublicClass.Monster> mDicMonster = new Dictionary<int, PublicClass.Monster>();

	//关卡地图XML配置
	private string mReadXmlPath6 = "XML/base_map_tb.xml";
    /// <summary>
    /// Maps keyed by ID.
    /// </summary>
    protected Dictionary<int, PublicClass.Map> mDicMap = new Dictionary<int, PublicClass.Map>();
    //关卡地图特效XML配置
    private string mReadXmlPath9 = "XML/base_combat_map_dir_tb.xml";
    /// <summary>
    /// Map effects keyed by a float ID. Only IDs greater than zero are stored.
    /// </summary>
    protected Dictionary<float, PublicClass.MapEffect> mDicMapEffect = new Dictionary<float, PublicClass.MapEffect>();

    //新手战斗XML配置
    private string mReadXmlPath7 = "XML/Language/base_newhandcombat_tb.xml";
    /// <summary>
    /// Scripted formations. Each entry lists its cards with camp and position.
    /// </summary>
    protected Dictionary<int, PublicClass.CombatBase> mDicCombatBase = new Dictionary<int, PublicClass.CombatBase>();


    //试炼塔怪物站位XML配置
    private string mReadXmlPath8 = "XML/Language/b_trialtower_monster_location_tb.xml";
    /// <summary>
    /// Trial-tower formations. They use the same type as the scripted formations but only enemy
    /// slots.
    /// </summary>
    protected Dictionary<int, PublicClass.CombatBase> mDicTestCombatBase = new Dictionary<int, PublicClass.CombatBase>();


    //战斗出牌声音播放XML
    private string mReadXmlPath10 = "XML/base_battle_tb.xml";

    //战斗嘲讽XML
    private string mReadXmlPath11 = "XML/base_ridicule_tb.xml";

    /// <summary>
    /// Row counter behind the periodic yields. It is shared by all loaders and reset at the start
    /// of each one.
    /// </summary>
    private int mReadLineNum;

    /// <summary>
    /// Runs on every effect-visual lookup but queries SQLite only while the table is empty. If the
    /// XML loader has already filled the table, the database is never read. PlayDeltaTime and Size
    /// come back as strings and are parsed to floats, while the other numeric columns are read as
    /// integers.
    /// </summary>
    private void AddSqlDicCombatEffectBasics()
    {
			if (mDicCombatEffectBasics.Count <= 0)//访问时查询
			{
				SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("base_effect_tb");
				while (query.Step())
			{
				PublicClass.CombatEffectBasics data = new PublicClass.CombatEffectBasics();
				data.EffectID = query.GetString("EffectID");
				data.ImageID = query.GetString("ImageID");
				data.ImageBegin = query.GetInteger("ImageBegin");
				data.ImageEnd = query.GetInteger("ImageEnd");
				data.EffectType = query.GetInteger("EffectType");
				string PlayDeltaTimeStr = query.GetString("PlayDeltaTime");
			    float.TryParse(PlayDeltaTimeStr, out data.PlayDeltaTime);
				data.MoveX = query.GetInteger("MoveX");
				data.MoveY = query.GetInteger("MoveY");
				data.MoveZ = query.GetInteger("MoveZ");
				string SizeStr = query.GetString("Size");
			    float.TryParse(SizeStr, out data.Size);
				data.Rotation = query.GetInteger("Rotation");
				data.RotationY = query.GetInteger("RotationY");
					data.PlayNum = query.GetInteger("PlayNum");
					data.KeepDirection = query.GetInteger("KeepDirection");
					data.Style = query.GetInteger("Style");

				// The first row for an EffectID is kept, as in the XML path.
				if (!mDicCombatEffectBasics.ContainsKey(data.EffectID))
				{
					mDicCombatEffectBasics.Add(data.EffectID, data);
				}
			}

			}
    }
 
    /// <summary>
    /// Fills one effect-visual row from the attributes of the current RECORD, in whatever order
    /// they appear. Unknown attribute names are ignored, and absent attributes leave their
    /// defaults. EffectID must be present, because it becomes the dictionary key.
    /// </summary>
    private void ReadXmlData1(XmlReader reader)
    {
        PublicClass.CombatEffectBasics data = new PublicClass.CombatEffectBasics();

        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "EffectID")
            {
                data.EffectID = reader.Value;
            }
            else if (reader.Name == "ImageID")
            {
                data.ImageID = reader.Value;
            }
            else if (reader.Name == "ImageBegin")
            {
                int.TryParse(reader.Value, out data.ImageBegin);
            }
            else if (reader.Name == "ImageEnd")
            {
                int.TryParse(reader.Value, out data.ImageEnd);
            }
            else if (reader.Name == "EffectType")
            {
                int.TryParse(reader.Value, out data.EffectType);
            }
            else if (reader.Name == "PlayDeltaTime")
            {
                float.TryParse(reader.Value, out data.PlayDeltaTime);
            }
            else if (reader.Name == "MoveX")
            {
                float.TryParse(reader.Value, out data.MoveX);
            }
            else if (reader.Name == "MoveY")
            {
                float.TryParse(reader.Value, out data.MoveY);
            }
            else if (reader.Name == "MoveZ")
            {
                float.TryParse(reader.Value, out data.MoveZ);
            }
            else if (reader.Name == "Size")
            {
                float.TryParse(reader.Value, out data.Size);
            }
            else if (reader.Name == "Rotation")
            {
                float.TryParse(reader.Value, out data.Rotation);
            }
            else if (reader.Name == "RotationY")
            {
                float.TryParse(reader.Value, out data.RotationY);
            }
            else if (reader.Name == "EulerAngles")
            {
                float.TryParse(reader.Value, out data.EulerAngles);
            }
			else if (reader.Name == "PlayNum")
			{
				float.TryParse(reader.Value, out data.PlayNum);
			}
			else if (reader.Name == "KeepDirection")
			{
				float.TryParse(reader.Value, out data.KeepDirection);
			}
			else if (reader.Name == "Style")
			{
				float.TryParse(reader.Value, out data.Style);
			}

        }

        // Duplicate EffectIDs keep the first row, the same rule the SQLite path follows.
        if (!mDicCombatEffectBasics.ContainsKey(data.EffectID))
        {
            mDicCombatEffectBasics.Add(data.EffectID, data);
        }
    }

	/// <summary>
	/// Fills buffs from SQLite on first lookup, only when the XML loader has not already filled the
	/// table.
	/// </summary>
	private void AddSqlDicCombatBuff()
	{
			if (mDicCombatBuff.Count <= 0)//访问时查询
			{
				SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_buff_param_tb");
				while (query.Step())
				{
					PublicClass.CombatBuff data = new PublicClass.CombatBuff();
					// Converts the integer BuffID to text so lookups by string match rows from
					// either source.
					data.BuffID = query.GetInteger("BuffID").ToString();
					data.Type = query.GetInteger("Type");
					data.Effect = query.GetString("Effect");
					if (!mDicCombatBuff.ContainsKey(data.BuffID))
					{
						mDicCombatBuff.Add(data.BuffID, data);
					}
				}
		}
	}
	/// <summary>
	/// Reads one buff row: ID, type and effect. Buffs with an ID already stored are skipped.
	/// </summary>
	private void ReadXmlData4(XmlReader reader)
	{
		PublicClass.CombatBuff data = new PublicClass.CombatBuff();
		
		for (int i = 0; i < reader.AttributeCount; i++)
		{
			reader.MoveToAttribute(i);
			if (reader.Name == "BuffID")
			{
				data.BuffID = reader.Value;
			}
			else if (reader.Name == "Type")
			{
				int.TryParse(reader.Value, out data.Type);
			}
			else if (reader.Name == "Effect")
			{
				data.Effect = reader.Value;
			}
			
		}
		
		if (!mDicCombatBuff.ContainsKey(data.BuffID))
		{
			mDicCombatBuff.Add(data.BuffID, data);
		}
	}

    /// <summary>
    /// Fills monsters from SQLite on first lookup. The SkillID column goes to skillid and Camp goes
    /// to Type. angerskillid is not read on this path, so it stays at its default; the XML path
    /// does set it.
    /// </summary>
    private void AddSqlDicMonster()
    {
			if (mDicMonster.Count <= 0)//访问时查询
			{
				SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_monster_attr_tb");
				while (query.Step())
				{
					PublicClass.Monster data = new PublicClass.Monster();
					data.ID = query.GetInteger("id");
					data.ImageID = query.GetInteger("ImageID");
					data.IconID = query.GetInteger("IconID");
					data.Quality = query.GetInteger("Quality");
					data.skillid = query.GetInteger("SkillID");
					data.HP = query.GetInteger("HP");
					data.Type = query.GetInteger("Camp");
					if (!mDicMonster.ContainsKey(data.ID))
					{
						mDicMonster.Add(data.ID, data);
					}
				}

			}
    }
    /// <summary>
    /// Reads one monster row. The Camp attribute is stored in Type, and only the first row for an
    /// id is kept.
    /// </summary>
    private void ReadXmlData5(XmlReader reader)
    {
        PublicClass.Monster data = new PublicClass.Monster();

        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "id")
            {
                int.TryParse(reader.Value, out data.ID);
            }
            else if (reader.Name == "ImageID")
            {
                int.TryParse(reader.Value, out data.ImageID);
            }
            else if (reader.Name == "IconID")
            {
                int.TryParse(reader.Value, out data.IconID);
            }
            else if (reader.Name == "Quality")
            {
                int.TryParse(reader.Value, out data.Quality);
            }
            else if (reader.Name == "skillid")
            {
                int.TryParse(reader.Value, out data.skillid);
            }
            else if (reader.Name == "angerskillid")
            {
                int.TryParse(reader.Value, out data.angerskillid);
            }
            else if (reader.Name == "HP")
            {
                int.TryParse(reader.Value, out data.HP);
            }
            else if (reader.Name == "Camp")
            {
                int.TryParse(reader.Value, out data.Type);
            }
        }

        if (!mDicMonster.ContainsKey(data.ID))
        {
            mDicMonster.Add(data.ID, data);
        }
    }

    /// <summary>
    /// Fills maps from SQLite on first lookup. Null string columns are skipped so that the map
    /// fields keep their defaults. EffectID is stored as text and parsed to a float.
    /// </summary>
    private void AddSqlDicMap()
    {
			if (mDicMap.Count <= 0)//访问时查询
			{
				SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("base_map_tb");
				while (query.Step())
				{
					PublicClass.Map data = new PublicClass.Map();
					data.ID = query.GetInteger("ID");
					string Map1 = query.GetString("Map1");
					if (Map1!=null)
					{
						data.Map1=Map1;
					}
					string Map2 = query.GetString("Map2");
					if (Map2!=null)
					{
						data.Map2=Map2;
					}
					string Map3 = query.GetString("Map3");
					if (Map3!=null)
					{
						data.Map3=Map3;
					}
					string EffectID = query.GetString("EffectID");
					float.TryParse(EffectID, out data.EffectID);
					if (!mDicMap.ContainsKey(data.ID))
					{
						mDicMap.Add(data.ID, data);
					}
				}

			}
    }
    /// <summary>
    /// Reads one map row. Absent attributes leave their defaults, and an absent ID makes the row
    /// key 0.
    /// </summary>
    private void ReadXmlData6(XmlReader reader)
    {
        PublicClass.Map data = new PublicClass.Map();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "ID")
            {
                int.TryParse(reader.Value, out data.ID);
            }
            else if (reader.Name == "Map1")
            {
                data.Map1 =reader.Value;
            }
            else if (reader.Name == "Map2")
            {
                data.Map2 = reader.Value;
            }
            else if (reader.Name == "Map3")
            {
                data.Map3 = reader.Value;
            }
            else if (reader.Name == "EffectID")
            {
                float.TryParse(reader.Value, out data.EffectID);
            }        
        }

        if (!mDicMap.ContainsKey(data.ID))
        {
            mDicMap.Add(data.ID, data);
        }
    }

    /// <summary>
    /// Parses the map-effect XML, made of MapEffect elements under Root, each holding EffectInfo
    /// children. A missing asset is logged with its path.
    /// </summary>
    private IEnumerator LoadXmlAsync7(string path)
    {
        ZalveFen.GTResourceManager.ObjectHolder temp = new ZalveFen.GTResourceManager.ObjectHolder();
        yield return HRSceneManager.GetInstance().StartCoroutine(ZalveFen.GTResourceManager.ResourcesLoadAsync(temp, path, typeof(TextAsset)));
        if (temp != null && temp.obj != null)
        {
            mReadLineNum = 0;
            TextAsset text = temp.obj as TextAsset;
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text.text);

            XmlNodeList childList1 = xml.ChildNodes;
            foreach (XmlNode childNode1 in childList1)
            {
                string childName1 = childNode1.Name;
                if (childName1 == "Root")
                {
                    XmlNodeList childList2 = childNode1.ChildNodes;
                    foreach (XmlNode childNode2 in childList2)
                    {
                        string childName2 = childNode2.Name;
                        if (childName2 == "MapEffect")
                        {
                            PublicClass.MapEffect tempData = new PublicClass.MapEffect();
                            float ID = 0;
                            // ID and Type are parsed before the positivity check. ID and Type must
                            // be present, and an element with an ID of 0 or below is skipped.
                            float.TryParse(childNode2.Attributes["ID"].Value, out ID);
                            float.TryParse(childNode2.Attributes["Type"].Value, out tempData.Type);
                            if (ID>0)
                            {

                                tempData.ID = ID;
                                XmlNodeList childList3 = childNode2.ChildNodes;
                                foreach (XmlNode childNode3 in childList3)
                                {
                                    string childName3 = childNode3.Name;
                                    // Each EffectInfo becomes one entry of listMapEffectInfo. Its
                                    // four attributes are required.
                                    if (childName3 == "EffectInfo")
                                    {
                                        PublicClass.EffectInfo EffectInfoinfo = new PublicClass.EffectInfo();
                                        EffectInfoinfo.MapEffectID = childNode3.Attributes["MapEffectID"].Value;
                                        float.TryParse(childNode3.Attributes["MapX"].Value, out EffectInfoinfo.MapX);
                                        float.TryParse(childNode3.Attributes["MapY"].Value, out EffectInfoinfo.MapY);
                                        float.TryParse(childNode3.Attributes["Size"].Value, out EffectInfoinfo.Size);
                                        tempData.listMapEffectInfo.Add(EffectInfoinfo);
                                    }
                                }
                                // The first MapEffect for an ID is kept, then the same ten-record
                                // yield cadence applies.
                                if (!mDicMapEffect.ContainsKey(tempData.ID))
                                {
                                    mDicMapEffect.Add(tempData.ID, tempData);
                                }
                                mReadLineNum++;
                                if (mReadLineNum % 10 == 0)
                                {
                                    yield return 1;
                                }
                            }
                        }
                 
                    }
                  
                }
            }


            text = null;
            xml = null;
            temp.obj = null;
            ZalveFen.GTResourceManager.UnloadAssetBundle(temp.Name, true);
        }
        else
        {
            Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }
    }
  //base_newhandcombat_tb
    private void AddSqlDicCombatBase()
    {
			// Builds the scripted formations from SQLite on first lookup. The 12 Location,
			// OutOfTheWay and IsBigL columns describe slots 1 to 12, and a slot is kept only if it
			// ends up with a non-zero card.
			if (mDicCombatBase.Count <= 0)//访问时查询
			{
				SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("base_newhandcombat_tb");
				while (query.Step())
				{
				PublicClass.CombatBase data = new PublicClass.CombatBase();
				// Slot number mapped to card, shared by the three column passes. A later pass
				// fills in a slot that an earlier pass created.
				Dictionary< int , PublicClass.CombatCard >  dic = new Dictionary< int, PublicClass.CombatCard >();
					data.Id = query.GetInteger("ID");
					data.FbID   = query.GetInteger("FbID");
					data.GkID   = query.GetInteger("GkID");
					data.wave   = query.GetInteger("wave");
					data.CombatID   = query.GetInteger("CombatID");
					data.GetReward   = query.GetInteger("GetReward");
					data.OutType   = query.GetInteger("OutType");
					data.Name   = query.GetString("Name");
					// Slots 1 to 6 are camp 1 at positions 1 to 6, and slots 7 to 12 are camp 2 at
					// positions i-6. For example, Location9 becomes Camp 2, Positon 3.
					for (int i = 1; i < 13; i++) 
					{

					int CardShowID = query.GetInteger("Location" + i.ToString ());
					if(dic.ContainsKey(i)){
						dic[i].CardShowID = CardShowID;
					}else if(CardShowID!=0)
					{
						PublicClass.CombatCard CombatCardinfo=new PublicClass.CombatCard();
						CombatCardinfo.CardShowID=CardShowID;
						if (CombatCardinfo.CardShowID!=0)
						{
							if (i<=6)
							{
								CombatCardinfo.Positon=i;
								CombatCardinfo.Camp=1;
							}else
							{
								CombatCardinfo.Positon=i-6;
								CombatCardinfo.Camp=2;
							}
							dic.Add(i,CombatCardinfo);
						}

					}
					}


					// Fills OutOfTheWay on existing slots. A non-zero value on an empty slot
					// creates a card whose CardShowID is 0.
					for (int i = 1; i < 13; i++) 
					{
					int OutOfTheWay = query.GetInteger("OutOfTheWay" + i.ToString ());
					if(dic.ContainsKey(i)){
						dic[i].OutOfTheWay = OutOfTheWay;
					}else if(OutOfTheWay!=0)
					{
						PublicClass.CombatCard CombatCardinfo=new PublicClass.CombatCard();
						CombatCardinfo.OutOfTheWay=OutOfTheWay;
						if (i<=6)
						{
							CombatCardinfo.Positon=i;
							CombatCardinfo.Camp=1;
						}else
						{
							CombatCardinfo.Positon=i-6;
							CombatCardinfo.Camp=2;
						}
						dic.Add(i,CombatCardinfo);
					}
					}





					// The same pattern applies to IsBigL columns. Cards created here without a
					// CardShowID are dropped by the filter below.
					for (int i = 1; i < 13; i++) 
					{
					int IsBig = query.GetInteger("IsBigL" + i.ToString ());
					if(dic.ContainsKey(i)){
						dic[i].IsBig = IsBig;
				}else if(IsBig!=0)
					{
						PublicClass.CombatCard CombatCardinfo=new PublicClass.CombatCard();
						CombatCardinfo.IsBig=IsBig;
						if (i<=6)
						{
							CombatCardinfo.Positon=i;
							CombatCardinfo.Camp=1;
						}else
						{
							CombatCardinfo.Positon=i-6;
							CombatCardinfo.Camp=2;
						}
						dic.Add(i,CombatCardinfo);
					}
					}	
					// Only slots with a non-zero CardShowID reach listCard. A slot holding only
					// OutOfTheWay or IsBig values is discarded.
					foreach(int temp in dic.Keys){

						if(temp!=0&&dic[temp].CardShowID!=0)
						{
							data.listCard.Add(dic[temp] );
					}
				}
					if (!mDicCombatBase.ContainsKey(data.Id))
					{
						mDicCombatBase.Add(data.Id, data);
					}
				}

		}
	}
    /// <summary>
    /// Reads one scripted-formation row. Attribute order matters: whichever column for a slot comes
    /// first creates the card, and later ones fill it in. For example, IsBigL2="1" followed by
    /// Location2="305" yields one card with IsBig 1 and CardShowID 305.
    /// </summary>
    private void ReadXmlData7(XmlReader reader)
    {
        PublicClass.CombatBase data = new PublicClass.CombatBase();
        Dictionary< int , PublicClass.CombatCard >  dic = new Dictionary< int, PublicClass.CombatCard >();
		for (int i = 0; i < reader.AttributeCount; i++)
		{
			reader.MoveToAttribute(i);
			if (reader.Name == "ID")
			{
				int.TryParse(reader.Value, out data.Id);
			}
			else if (reader.Name == "FbID")
			{
				int.TryParse(reader.Value, out data.FbID);
			}
			else if (reader.Name == "GkID")
			{
				int.TryParse(reader.Value, out data.GkID);
			}
			else if (reader.Name == "wave")
			{
				int.TryParse(reader.Value, out data.wave);
			}
			else if (reader.Name == "CombatID")
			{
				int.TryParse(reader.Value, out data.CombatID);
			}
			else if (reader.Name == "GetReward")
			{
				int.TryParse(reader.Value, out data.GetReward);
			}
			else if (reader.Name == "OutType")
			{
				int.TryParse(reader.Value, out data.OutType);
			}
			else if (reader.Name == "Name" )
			{
				data.Name = reader.Value;
			}
			else if (reader.Name.Contains ("Location")) 
			{
				for (int j = 1; j <= 12; j++) 
				{
					if (reader.Name == "Location" + j.ToString ()) {
						if(dic.ContainsKey(j)){
							int.TryParse(reader.Value, out dic[j].CardShowID);
						}else if(reader.Value!=string.Empty&& reader.Value !="0" )
						{
							PublicClass.CombatCard CombatCardinfo=new PublicClass.CombatCard();

							int.TryParse(reader.Value, out CombatCardinfo.CardShowID);
							if (CombatCardinfo.CardShowID!=0)
							{
								if (j <= 6) 
								{
									CombatCardinfo.Positon=j;
									CombatCardinfo.Camp=1;
								}
								else 
								{
									CombatCardinfo.Positon=j-6;
									CombatCardinfo.Camp=2;
								}
								dic.Add(j,CombatCardinfo);
							}
						}
					}
				}
			}
			else if (reader.Name.Contains ("IsBigL")) 
			{
				for (int j = 1; j <= 12; j++)
				{
					if (reader.Name == "IsBigL" + j.ToString ())
					{
						if(dic.ContainsKey(j)){
							int.TryParse(reader.Value, out dic[j].IsBig);
						}else if(reader.Value!="0"){
							PublicClass.CombatCard CombatCardinfo=new PublicClass.CombatCard();
							int.TryParse(reader.Value, out CombatCardinfo.IsBig);
							if (j <= 6) 
							{
								CombatCardinfo.Positon=j;
								CombatCardinfo.Camp=1;
							}
							else 
							{
								CombatCardinfo.Positon=j-6;
								CombatCardinfo.Camp=2;
							}
							dic.Add(j,CombatCardinfo);
						}
					}
				}
			}
			else if (reader.Name.Contains ("OutOfTheWay"))
			{
				for (int j = 1; j <= 12; j++)
				{

					if (reader.Name == "OutOfTheWay" + j.ToString ()) 
					{
						if(dic.ContainsKey(j)){
							int.TryParse(reader.Value, out dic[j].OutOfTheWay);
						}else if(reader.Value!=string.Empty )
						{
							PublicClass.CombatCard CombatCardinfo=new PublicClass.CombatCard();
							int.TryParse(reader.Value, out CombatCardinfo.OutOfTheWay);
							if (j <= 6) 
							{
							CombatCardinfo.Positon=j;
							CombatCardinfo.Camp=1;
							}
							else 
							{
								CombatCardinfo.Positon=j-6;
								CombatCardinfo.Camp=2;
							}
							dic.Add(j,CombatCardinfo);
						}
					}
				}
			}
		}
		// Same filter as the SQLite path: only slots with a non-zero CardShowID are added to
		// listCard.
		foreach(int temp in dic.Keys)
		{

			if(temp!=0&&dic[temp].CardShowID!=0)
			{
				data.listCard.Add(dic[temp] );
			}


		}
        if (!mDicCombatBase.ContainsKey(data.Id))
        {
					mDicCombatBase.Add(data.Id, data);
				// Logs the card count of each formation added, once per newly stored ID.
				Debug.LogWarning(data.listCard.Count);
        }
    }
  //b_trialtower_monster_location_tb
    private void AddSqlDicTestCombatBase()
    {
        // Builds the trial-tower formations from SQLite on first lookup. There are only six slots,
        // each becoming an enemy card with Camp 2, OutOfTheWay 1 and its slot number as position.
        if (mDicTestCombatBase.Count <= 0)//访问时查询
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_trialtower_monster_location_tb");
            while (query.Step())
            {
                PublicClass.CombatBase data = new PublicClass.CombatBase();
                Dictionary<int, PublicClass.CombatCard> dic = new Dictionary<int, PublicClass.CombatCard>();
                data.Id = query.GetInteger("id");
                data.Name = query.GetString("Name");


                for (int i = 1; i <= 6; i++)
                {

                    int CardShowID = query.GetInteger("Location" + i.ToString());
                    if (dic.ContainsKey(i))
                    {
                        dic[i].CardShowID = CardShowID;
                    }
                    else if (CardShowID != 0)
                    {
                        PublicClass.CombatCard CombatCardinfo = new PublicClass.CombatCard();
                        CombatCardinfo.CardShowID = CardShowID;
                        CombatCardinfo.Positon = i;
                        CombatCardinfo.Camp = 2;
                        CombatCardinfo.OutOfTheWay = 1;
                        dic.Add(i, CombatCardinfo);

                    }
                }
                foreach (int temp in dic.Keys)
                {

                    if (temp != 0)
                    {
                        data.listCard.Add(dic[temp]);
                    }


                }
                if (!mDicTestCombatBase.ContainsKey(data.Id))
                {
                    mDicTestCombatBase.Add(data.Id, data);
                }
            }

        }
    }
    /// <summary>
    /// Reads one card-sound row keyed by HeroID. The attack and death sound attributes are
    /// comma-separated and are split into lists.
    /// </summary>
    private void ReadXmlData10(XmlReader reader)
    {
        PublicClass.CardSound data = new PublicClass.CardSound();
        
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "HeroID")
            {
                int.TryParse(reader.Value, out data.HeroID);
            }
            else if (reader.Name == "AtkSound")
            {
                data.AtkSound = PublicFunction.GetListStringBySplitString(reader.Value,',');
            }
            else if (reader.Name == "DeathSound")
            {
                data.DeathSound =PublicFunction.GetListStringBySplitString(reader.Value, ',');
            }

        }

       
        if (!mDicCardSound.ContainsKey(data.HeroID))
        {
            mDicCardSound.Add(data.HeroID, data);
        }
    }

    /// <summary>
    /// Groups taunt lines by Type. Rows that share a Type are appended to the same list, so several
    /// lines can be picked for one type. A missing Type becomes 0, and a missing Content adds an
    /// empty string.
    /// </summary>
    private void ReadXmlData11(XmlReader reader)
    {
        int idFlag = 0;
        string contentStr = string.Empty;
        List<string> list = new List<string>();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "Type")
            {
                int.TryParse(reader.Value, out idFlag);
            }
            else if (reader.Name == "Content")
            {
                contentStr = reader.Value;

            }
        }
        // The new list is stored only when the Type is new. Otherwise the content goes into the
        // existing list, and this list is dropped.
        list.Add(contentStr);
        if (!mDicContent.ContainsKey(idFlag))
        {
            mDicContent.Add(idFlag, list);
        }
        else
        {
            mDicContent[idFlag].Add(contentStr);
 
        }
    }

    /// <summary>
    /// SQLite version of the taunt grouping. It runs only while the table is still empty.
    /// </summary>
    private void AddSqlDicTestCardContent()
    {
        if (mDicContent.Count <= 0)//base_ridicule_tb
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("base_ridicule_tb");

            while (query.Step())
            {
                int idFlag= 0;
                string contentStr=string.Empty ;
                List<string> list = new List<string>();
                idFlag= query.GetInteger("Type");
                contentStr = query.GetString("Content");


                  list.Add(contentStr);

                if (!mDicContent.ContainsKey(idFlag))
                {
                    mDicContent.Add(idFlag, list);
                }else
                {
                    mDicContent[idFlag].Add(contentStr);
                }
             
            }

        }
    }
    /// <summary>
    /// Returns the dictionary's own list, not a copy, so changes made by the caller show up in
    /// later lookups. Returns null for an unknown type.
    /// </summary>
    public List<string> GetCardContentForID(int id)
    {
        AddSqlDicTestCardContent();
        List<string> tempMat = new List<string>();
        if (mDicContent.TryGetValue(id, out tempMat))
        {
            return tempMat;
        }
        return null;
    }

  


 //base_battle_tb
    private void AddSqlDicTestCardSound()
    {
			// Fills card sounds from SQLite on first lookup, splitting both sound columns on
			// commas as the XML path does.
			if (mDicCardSound.Count <= 0)//访问时查询
			{
				SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("base_battle_tb");
				while (query.Step())
				{
					PublicClass.CardSound data = new PublicClass.CardSound();
					data.HeroID = query.GetInteger("HeroID");
			data.AtkSound = PublicFunction.GetListStringBySplitString(query.GetString("AtkSound"),',');
			data.DeathSound = PublicFunction.GetListStringBySplitString(query.GetString("DeathSound"),',');
					if (!mDicCardSound.ContainsKey(data.HeroID))
					{
						mDicCardSound.Add(data.HeroID, data);
					}
				}
			}
    }
    /// <summary>
    /// Reads one trial-tower row with enemy slots 1 to 6. An empty Location creates no card. A
    /// value of "0" creates a card with CardShowID 0, which the filter then drops.
    /// </summary>
    private void ReadXmlData8(XmlReader reader)
    {
        PublicClass.CombatBase data = new PublicClass.CombatBase();
        Dictionary<int, PublicClass.CombatCard> dic = new Dictionary<int, PublicClass.CombatCard>();
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "id")
            {
                int.TryParse(reader.Value, out data.Id);
            }
            else if (reader.Name == "Name")
            {
                data.Name = reader.Value;
            }
            else if (reader.Name.Contains("Location"))
            {
                for (int j = 1; j <= 6; j++)
                {
                    if (reader.Name == "Location" + j.ToString())
                    {
                        if (dic.ContainsKey(j))
                        {
                            int.TryParse(reader.Value, out dic[j].CardShowID);
                        }
                        else if (reader.Value != string.Empty)
                        {
                            PublicClass.CombatCard CombatCardinfo = new PublicClass.CombatCard();

                            int.TryParse(reader.Value, out CombatCardinfo.CardShowID);
                            CombatCardinfo.Positon = j;
                            CombatCardinfo.Camp = 2;
                            CombatCardinfo.OutOfTheWay = 1;
                            dic.Add(j, CombatCardinfo);

                        }
                    }
                }
            }
        }
        foreach (int temp in dic.Keys)
        {

            // Only slots with a non-zero CardShowID are added to the formation.
            if (temp != 0 && dic[temp].CardShowID != 0)
            {
                data.listCard.Add(dic[temp]);
            }


        }
        if (!mDicTestCombatBase.ContainsKey(data.Id))
        {
            mDicTestCombatBase.Add(data.Id, data);
        }
    }

	/// <summary>
	/// Resolves a skill effect from the XML-loaded table, following at most one alias hop through
	/// SkillID2. For example, id 500 aliased to 400 returns the entry for 400. An unknown id falls
	/// back to the entry keyed 102, and that entry must be loaded because the indexer throws
	/// otherwise.
	/// </summary>
	public PublicClass.CombatEffect GetCombatEffectForID(float id)
    {
        PublicClass.CombatEffect data = new PublicClass.CombatEffect();
        if (mDicCombatEffect.TryGetValue(id, out data))
        {
            if (data.SkillID2 == 0)
            {
                return data;
            }
            // Saved before the second TryGetValue, which overwrites data and sets it to null on a
            // miss, so the log line can still show the missing alias.
            int skillID2 = data.SkillID2;
            if (mDicCombatEffect.TryGetValue((float)data.SkillID2, out data))
            {
                return data;
            }
            else
            {
                Debug.LogError("info.SkillID2 = " + skillID2 + " 技能表中缺失该技能");
                int index = 0;
                index = 101 + (int)id % 30;
                switch (index)
                {
                    case 1:
                        index = 30025;
                        break;
                    case 2:
                        index = 30007;
                        break;
                    case 3:
                        index = 30009;
                        break;
                    case 4:
                        index = 30077;
                        break;
                    case 5:
                        index = 30187;
                        break;
                    case 6:
                        index = 30261;
                        break;
                    case 7:
                        index = 30004;
                        break;
                    case 8:
                        index = 30008;
                        break;
                    case 9:
                        index = 30055;
                        break;
                    case 10:
                        index = 30002;
                        break;
                    case 11:
                        index = 30152;
                        break;
                    case 12:
                        index = 30113;
                        break;
                    case 13:
                        index = 30137;
                        break;
                    case 14:
                        index = 30263;
                        break;
                    case 15:
                        index = 30001;
                        break;
                    case 16:
                        index = 30191;
                        break;
                    case 17:
                        index = 30014;
                        break;
                    case 18:
                        index = 30019;
                        break;
                    case 19:
                        index = 30160;
                        break;
                }
                // Uses the substitute entry when it exists. Otherwise it falls back to the entry
                // keyed 102, as for an unknown id.
                if (mDicCombatEffect.ContainsKey(index))
                {
                    return mDicCombatEffect[index];
                }
                return mDicCombatEffect[102];
            }

        }
        else
        {
            return mDicCombatEffect[102];
        }
    }

    /// <summary>
    /// A null or empty id returns null before any lookup. The SQLite fill still runs first.
    /// </summary>
    public PublicClass.CombatEffectBasics GetCombatEffectBasicsForID(string id)
    {
        AddSqlDicCombatEffectBasics();
        if (id != null && id != string.Empty)
        {
            if (mDicCombatEffectBasics.ContainsKey(id))
            {
                return mDicCombatEffectBasics[id];
            }
      
        }
        else
        {

            return null;
        }
        return null;
    }
	/// <summary>
	/// Fills buffs from SQLite if needed, then returns the buff for the string id, or null when it
	/// is absent.
	/// </summary>
	public PublicClass.CombatBuff GetCombatBuffForID(string id)
	{
			AddSqlDicCombatBuff();

			PublicClass.CombatBuff data=new PublicClass.CombatBuff();
			if (mDicCombatBuff.TryGetValue(id, out data))
			{
				return data;
			}
		
		return null;
	}
    /// <summary>
    /// Fills card sounds from SQLite if needed, then returns the sounds for the hero id, or null
    /// when it is absent.
    /// </summary>
    public PublicClass.CardSound GetCardSoundForID(int id)
    {
        AddSqlDicTestCardSound();
         
                PublicClass.CardSound data = new PublicClass.CardSound();
              
               
               if (mDicCardSound.TryGetValue(id, out data))
                {
                    return data;
                }
           
        return null;
    }
    /// <summary>
    /// There is no SQLite path for the turn sequence, so this returns null until ReadXmlDataAsync3
    /// has loaded it.
    /// </summary>
    public PublicClass.CombatNews GetCombatPlayNewsForID(int id)
    {

        PublicClass.CombatNews data = new PublicClass.CombatNews();
        if (mDicCombatPlayer.TryGetValue(id, out data))        
        {
            return data;
        }
        return null;
    }

    /// <summary>
    /// Reads only the XML-loaded map-effect table. It returns null until ReadXmlDataAsyncLoadingEnd
    /// has loaded that table.
    /// </summary>
    public PublicClass.MapEffect GetmDicMapEffectForID(float id)
    {
        PublicClass.MapEffect data = new PublicClass.MapEffect();
        if (mDicMapEffect.TryGetValue(id, out data))
        {
            return data;
        }
        return null;
    }
    /// <summary>
    /// Returns the turn sequence in ID order from 1 to Count. IDs missing from that range are
    /// logged, and IDs above Count are never reached. For example, with keys 1, 2 and 4, Count is
    /// 3: entries 1 and 2 are returned, 3 is logged, and 4 is left out.
    /// </summary>
    public List<PublicClass.CombatNews> GetmDicAllNews()
    {
        List<PublicClass.CombatNews> list = new List<PublicClass.CombatNews>();
        for (int i=1;i<=mDicCombatPlayer.Count;i++)
        {
            if (mDicCombatPlayer.ContainsKey(i))
            {
                // When the main role is female, skill 30261 is replaced by 30263 on the stored
                // Attacker itself. The change persists, so later calls and GetCombatPlayNewsForID
                // see the replaced value.
                if (HRLogicRole.GetInstance().GetMainRoleData().Sex ==LB_SEX.LB_SEX_FEMALE )
                {
                    if (mDicCombatPlayer[i].Attacker.Skill == 30261)
                    {
                        mDicCombatPlayer[i].Attacker.Skill = 30263;
                    }

                }
                list.Add(mDicCombatPlayer[i]);
            }else
            {
                Debug.LogError("战斗出手顺序ID缺少 " +i);
            }
        }
        return list;
    }

    /// <summary>
    /// Fills monsters from SQLite if needed, then returns the monster for the id, or null when it
    /// is absent.
    /// </summary>
    public PublicClass.Monster GetMonsterForID(int id)
    {
        AddSqlDicMonster();
        PublicClass.Monster data = new PublicClass.Monster();
        if (mDicMonster.TryGetValue(id, out data))        
        {
            return data;
        }
        return null;
    }
    /// <summary>
    /// Fills maps from SQLite if needed, then returns the map for the id, or null when it is
    /// absent.
    /// </summary>
    public PublicClass.Map GetMapForID(int id)
    {
        AddSqlDicMap();
        PublicClass.Map data = new PublicClass.Map();
        if (mDicMap.TryGetValue(id, out data))
        {
            return data;
        }
        return null;
    }
    /// <summary>
    /// Fills scripted formations from SQLite if needed, then returns the formation for the id, or
    /// null when it is absent.
    /// </summary>
    public PublicClass.CombatBase GetCombatBaseForID(int id)
    {
		AddSqlDicCombatBase();
        PublicClass.CombatBase data = new PublicClass.CombatBase();
        if (mDicCombatBase.TryGetValue(id, out data))
        {
            return data;
        }
        return null;
    }
    /// <summary>
    /// Fills trial-tower formations from SQLite if needed, then returns the formation for the id,
    /// or null when it is absent.
    /// </summary>
    public PublicClass.CombatBase GetTestCombatBaseForID(int id)
    {
        AddSqlDicTestCombatBase();
        PublicClass.CombatBase data = new PublicClass.CombatBase();
        if (mDicTestCombatBase.TryGetValue(id, out data))
        {
            return data;
        }
        return null;
    }

    /// <summary>
    /// Scans every scripted formation and collects the IDs whose FbID and GkID both match. It
    /// returns an empty list when none match.
    /// </summary>
    public List<int> GetCombatBaseListForID(int FbID, int GkID)
    {
        AddSqlDicCombatBase();
        List<int> temp = new List<int>();
        foreach (PublicClass.CombatBase data in mDicCombatBase.Values)
        {
            if (data.FbID == FbID && data.GkID == GkID)
            {
                    temp.Add(data.Id);
          
            }
        }
        return temp;
    }
    #endregion
}
