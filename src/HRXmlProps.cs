/*
 * Holds three lookup tables on one shared instance: items, treasure refine steps and treasure
 * strengthening levels, each in its own dictionary. A table can be filled by a coroutine that
 * streams RECORD elements from XML text assets, or by a SQLite read that each getter runs when its
 * table is still empty. Both paths build the same keys and keep the first row seen for a key. A
 * table that either path has already filled is never reloaded, and getters return null when no
 * entry matches.
 */
using ZalveFen;
using PublicClass;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class HRXmlProps
{
	/// <summary>
	/// Created on the first GetInstance call and shared by every caller afterwards.
	/// </summary>
	private static HRXmlProps mInstance;

	protected Dictionary<int, PropsData> mPropsDataDic = new Dictionary<int, PropsData>();

	/// <summary>
	/// Refine keys join EquipID and RefineLevel, so equip 3001 at level 5 is stored under "3001_5".
	/// </summary>
	protected Dictionary<string, BagRefine> mRefineDataDic = new Dictionary<string, BagRefine>();

	/// <summary>
	/// Streng keys use the row's TreLevel plus one, so a row with star 2 and level 7 is stored
	/// under "2_8".
	/// </summary>
	protected Dictionary<string, BagStreng> mStrengDataDic = new Dictionary<string, BagStreng>();

	/// <summary>
	/// Counts records parsed in the current file and is reset at the start of each file, so yield
	/// pacing restarts per file.
	/// </summary>
	private int mReadLineNum;

	private string mReadXmlPath1 = "XML/Language/b_props_tb.xml";

	private string mReadXmlPath2 = "XML/b_treasure_refine_tb.xml";

	private string mReadXmlPath3 = "XML/b_treasure_streng_tb.xml";

	public HRXmlProps()
	{
	}

	public static HRXmlProps GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new HRXmlProps();
		}
		return mInstance;
	}

	/// <summary>
	/// Loads each still-empty table in turn, waiting for one file to finish before starting the
	/// next; when GTXml.isReadXML is false it does nothing and the getters fill tables from SQLite
	/// instead.
	/// </summary>
	public IEnumerator ReadXmlDataAsyncLoadingStart()
	{
		if (GTXml.isReadXML)
		{
			if (mPropsDataDic.Count < 1)
			{
				yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath1));
			}
			if (mRefineDataDic.Count < 1)
			{
				yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath2));
			}
			if (mStrengDataDic.Count < 1)
			{
				yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath3));
			}
		}
	}

	private IEnumerator LoadXmlAsync(string path)
	{
		GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
		// The resource load runs on the HRSceneManager coroutine host and hands its result back
		// through holder.obj.
		yield return HRSceneManager.GetInstance().StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(TextAsset)));
		if (holder != null && holder.obj != null)
		{
			mReadLineNum = 0;
			TextAsset textAsset = holder.obj as TextAsset;
			StringReader stringReader = new StringReader(textAsset.text);
			XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
			// With no resolver, external entities and DTD references in the text are not fetched.
			xmlTextReader.XmlResolver = null;
			XmlReader reader = xmlTextReader;
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "RECORD")
				{
					// The parser is chosen by comparing the path string against the three fields,
					// so a path must match one of them exactly to be parsed.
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
					mReadLineNum++;
					// With PerReadLineNum at 50, the coroutine pauses after records 50, 100 and so
					// on, spreading a large table over several frames.
					if (mReadLineNum % GTXml.PerReadLineNum == 0)
					{
						yield return 1;
					}
				}
			}
			stringReader.Close();
			reader.Close();
			textAsset = null;
			// Parsing is finished at this point, so the text is no longer needed and its bundle is
			// unloaded by the holder's name.
			GTResourceManager.UnloadAssetBundle(holder.Name, true);
		}
		else
		{
			// The table stays empty here, so the next getter call fills it from SQLite.
			Debug.LogError("LoadXmlAsync Null/Path=" + path);
		}
		yield return 1;
	}

	/// <summary>
	/// Runs only while the table is empty and reads every row of b_props_tb in one pass on the
	/// calling thread.
	/// </summary>
	private void AddSqlPropsDataDic()
	{
		if (mPropsDataDic.Count <= 0)
		{
			SQLiteQuery sQLiteQuery = GTXml.GetInstance().GetSQLiteQuery("b_props_tb");
			mPropsDataDic.Clear();
			while (sQLiteQuery.Step())
			{
				PropsData propsData = new PropsData();
				propsData.ItemID = sQLiteQuery.GetInteger("ItemID");
				propsData.Name = sQLiteQuery.GetString("Name");
				propsData.Type = sQLiteQuery.GetInteger("Type");
				propsData.Quality = sQLiteQuery.GetInteger("Quality");
				propsData.Depict = sQLiteQuery.GetString("Depict");
				propsData.Function = sQLiteQuery.GetString("Function");
				propsData.Use = sQLiteQuery.GetInteger("Use");
				propsData.value = sQLiteQuery.GetInteger("value");
				propsData.PileLimit = sQLiteQuery.GetInteger("PileLimit");
				propsData.ImageID = sQLiteQuery.GetInteger("ImageID");
				propsData.IconID = sQLiteQuery.GetInteger("IconID");
				propsData.FinishedProductID = sQLiteQuery.GetInteger("FinishedProductID");
				// When rows share an ItemID, the first one read is kept.
				if (!mPropsDataDic.ContainsKey(propsData.ItemID))
				{
					mPropsDataDic.Add(propsData.ItemID, propsData);
				}
			}
		}
	}

	/// <summary>
	/// Expects the reader to be on a RECORD element and walks its attributes by index. Unknown
	/// attribute names are ignored. A value that fails int.TryParse leaves the field at 0, so a
	/// record without a valid ItemID is stored under key 0.
	/// </summary>
	private void ReadXmlData1(XmlReader reader)
	{
		PropsData value = new PropsData();
		for (int i = 0; i < reader.AttributeCount; i++)
		{
			reader.MoveToAttribute(i);
			if (reader.Name == "ItemID")
			{
				int.TryParse(reader.Value, out value.ItemID);
			}
			else if (reader.Name == "Name")
			{
				value.Name = reader.Value;
			}
			else if (reader.Name == "Type")
			{
				int.TryParse(reader.Value, out value.Type);
			}
			else if (reader.Name == "Quality")
			{
				int.TryParse(reader.Value, out value.Quality);
			}
			else if (reader.Name == "Depict")
			{
				value.Depict = reader.Value;
			}
			else if (reader.Name == "Function")
			{
				value.Function = reader.Value;
			}
			else if (reader.Name == "Use")
			{
				int.TryParse(reader.Value, out value.Use);
			}
			else if (reader.Name == "value")
			{
				int.TryParse(reader.Value, out value.value);
			}
			else if (reader.Name == "PileLimit")
			{
				int.TryParse(reader.Value, out value.PileLimit);
			}
			else if (reader.Name == "ImageID")
			{
				int.TryParse(reader.Value, out value.ImageID);
			}
			else if (reader.Name == "IconID")
			{
				int.TryParse(reader.Value, out value.IconID);
			}
			else if (reader.Name == "FinishedProductID")
			{
				int.TryParse(reader.Value, out value.FinishedProductID);
			}
		}
		if (!mPropsDataDic.ContainsKey(value.ItemID))
		{
			mPropsDataDic.Add(value.ItemID, value);
		}
	}

	/// <summary>
	/// Fills the table first if it is empty. The PropsData created below is replaced by
	/// TryGetValue, and an unknown id returns null.
	/// </summary>
	public PropsData GetPropsDataForID(int id)
	{
		AddSqlPropsDataDic();
		PropsData value = new PropsData();
		if (mPropsDataDic.TryGetValue(id, out value))
		{
			return value;
		}
		return null;
	}

	private void AddSqlRefineDataDic()
	{
		if (mRefineDataDic.Count <= 0)
		{
			SQLiteQuery sQLiteQuery = GTXml.GetInstance().GetSQLiteQuery("b_treasure_refine_tb");
			mRefineDataDic.Clear();
			while (sQLiteQuery.Step())
			{
				BagRefine bagRefine = new BagRefine();
				bagRefine.Id = sQLiteQuery.GetInteger("EquipID");
				bagRefine.LvUp = sQLiteQuery.GetInteger("RefineLevel");
				bagRefine.NeedId = sQLiteQuery.GetInteger("EquipID1");
				bagRefine.NeedNum = sQLiteQuery.GetInteger("Numb");
				bagRefine.NeedGold = sQLiteQuery.GetInteger("Gold");
				bagRefine.AppAtk = sQLiteQuery.GetInteger("AppAtk");
				bagRefine.AppHP = sQLiteQuery.GetInteger("AppHP");
				string key = bagRefine.Id + "_" + bagRefine.LvUp;
				if (!mRefineDataDic.ContainsKey(key))
				{
					mRefineDataDic.Add(key, bagRefine);
				}
			}
		}
	}

	private void ReadXmlData2(XmlReader reader)
	{
		BagRefine value = new BagRefine();
		for (int i = 0; i < reader.AttributeCount; i++)
		{
			reader.MoveToAttribute(i);
			if (reader.Name == "EquipID")
			{
				int.TryParse(reader.Value, out value.Id);
			}
			else if (reader.Name == "RefineLevel")
			{
				int.TryParse(reader.Value, out value.LvUp);
			}
			else if (reader.Name == "EquipID1")
			{
				int.TryParse(reader.Value, out value.NeedId);
			}
			else if (reader.Name == "Numb")
			{
				int.TryParse(reader.Value, out value.NeedNum);
			}
			else if (reader.Name == "Gold")
			{
				int.TryParse(reader.Value, out value.NeedGold);
			}
			else if (reader.Name == "AppAtk")
			{
				int.TryParse(reader.Value, out value.AppAtk);
			}
			else if (reader.Name == "AppHP")
			{
				int.TryParse(reader.Value, out value.AppHP);
			}
		}
		string key = value.Id + "_" + value.LvUp;
		if (!mRefineDataDic.ContainsKey(key))
		{
			mRefineDataDic.Add(key, value);
		}
	}

	public BagRefine GetRefineDataForID(int id, int lvup)
	{
		AddSqlRefineDataDic();
		// Levels of 10 and above share the level 10 row, so GetRefineDataForID(3001, 12) looks up
		// "3001_10".
		if (lvup >= 10)
		{
			lvup = 10;
		}
		string key = id + "_" + lvup;
		BagRefine value = new BagRefine();
		if (mRefineDataDic.TryGetValue(key, out value))
		{
			return value;
		}
		return null;
	}

	private void AddSqlStrengDataDic()
	{
		if (mStrengDataDic.Count <= 0)
		{
			SQLiteQuery sQLiteQuery = GTXml.GetInstance().GetSQLiteQuery("b_treasure_streng_tb");
			mStrengDataDic.Clear();
			while (sQLiteQuery.Step())
			{
				BagStreng bagStreng = new BagStreng();
				bagStreng.TreStarLevel = sQLiteQuery.GetInteger("TreStarLevel");
				bagStreng.TreLevel = sQLiteQuery.GetInteger("TreLevel");
				bagStreng.TreExp = sQLiteQuery.GetInteger("TreExp");
				bagStreng.TrePay = sQLiteQuery.GetInteger("TrePay");
				// Storing under TreLevel plus one lets a getter look a row up by the level being
				// reached rather than the level it starts from.
				string key = bagStreng.TreStarLevel + "_" + (bagStreng.TreLevel + 1);
				if (!mStrengDataDic.ContainsKey(key))
				{
					mStrengDataDic.Add(key, bagStreng);
				}
			}
		}
	}

	private void ReadXmlData3(XmlReader reader)
	{
		BagStreng value = new BagStreng();
		for (int i = 0; i < reader.AttributeCount; i++)
		{
			reader.MoveToAttribute(i);
			if (reader.Name == "TreStarLevel")
			{
				int.TryParse(reader.Value, out value.TreStarLevel);
			}
			else if (reader.Name == "TreLevel")
			{
				int.TryParse(reader.Value, out value.TreLevel);
			}
			else if (reader.Name == "TreExp")
			{
				int.TryParse(reader.Value, out value.TreExp);
			}
			else if (reader.Name == "TrePay")
			{
				int.TryParse(reader.Value, out value.TrePay);
			}
		}
		// Uses the same plus-one key as the SQLite path, so rows from either source line up.
		string key = value.TreStarLevel + "_" + (value.TreLevel + 1);
		if (!mStrengDataDic.ContainsKey(key))
		{
			mStrengDataDic.Add(key, value);
		}
	}

	public BagStreng GetStrengDataForID(int TreStarLevel, int TreLevel)
	{
		AddSqlStrengDataDic();
		// Levels above 40 are clamped, so GetStrengDataForID(2, 45) looks up "2_40", which is the
		// row whose TreLevel is 39.
		if (TreLevel > 40)
		{
			TreLevel = 40;
		}
		string key = TreStarLevel + "_" + TreLevel;
		BagStreng value = new BagStreng();
		if (mStrengDataDic.TryGetValue(key, out value))
		{
			return value;
		}
		return null;
	}
}
