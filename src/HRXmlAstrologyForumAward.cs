/*
 * Holds the star reward table, keyed by record id, as a lazily created singleton. The table can be
 * filled two ways. One is a coroutine that reads RECORD elements from an XML text asset. The other
 * is a SQLite query, which GetStarReward and GetStarRewardDic run on first access. Either way,
 * filling happens only while the dictionary is empty. For a duplicate id, the first record wins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ZalveFen;
using UnityEngine;

public class HRXmlAstrologyForumAward
{
	private static HRXmlAstrologyForumAward mInstance;

	private int mReadLineNum;

	private string mReadXmlPath1 = "XML/b_astrology_prize_tb.xml";

	protected Dictionary<int, PublicClass.StarReward> mStarRewardDic = new Dictionary<int, PublicClass.StarReward>();

	public static HRXmlAstrologyForumAward GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new HRXmlAstrologyForumAward();
		}
		return mInstance;
	}

	public IEnumerator ReadXmlDataAsyncLoadingStart()
	{
		// The XML route runs only when XML reading is enabled and nothing is loaded yet, so it
		// never overwrites SQLite data.
		if (GTXml.isReadXML && mStarRewardDic.Count < 1)
		{
			mStarRewardDic.Clear();
			yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath1));
		}
	}

	private IEnumerator LoadXmlAsync(string path)
	{
		GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
		yield return HRSceneManager.GetInstance().StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(TextAsset)));
		if (holder != null && holder.obj != null)
		{
			mReadLineNum = 0;
			TextAsset textAsset = holder.obj as TextAsset;
			StringReader sr = new StringReader(textAsset.text);
			XmlReader reader = new XmlTextReader(sr) { XmlResolver = null };
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element || !(reader.LocalName == "RECORD"))
				{
					continue;
				}
				if (path == mReadXmlPath1)
				{
					ReadXmlData1(reader);
				}
				mReadLineNum++;
				// Yields after every PerReadLineNum records to spread parsing across frames; if
				// that were 50, it would pause after records 50, 100 and so on.
				if (mReadLineNum % GTXml.PerReadLineNum == 0)
				{
					yield return 1;
				}
			}
			sr.Close();
			reader.Close();
			textAsset = null;
			holder.obj = null;
			// Once parsing ends, the text asset's bundle is released; the parsed data stays in
			// mStarRewardDic.
			GTResourceManager.UnloadAssetBundle(holder.Name, true);
		}
		else
		{
			Debug.LogError("LoadXmlAsync Null/Path=" + path);
		}
		yield return 1;
	}

	private void AddSqlStarRewardDic()
	{
		// Any entries already present, from XML or an earlier query, block the SQLite load.
		if (mStarRewardDic.Count > 0)
		{
			return;
		}
		SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_astrology_prize_tb");
		mStarRewardDic.Clear();
		while (query.Step())
		{
			PublicClass.StarReward starReward = new PublicClass.StarReward();
			starReward.StarCode = query.GetInteger("id");
			starReward.StarNum = query.GetInteger("AstrologyCount");
			string prize = query.GetString("Prize");
			// An unparsable Prize or PrizeCount leaves the field at 0.
			int.TryParse(prize, out starReward.RewardID);
			string prizeCount = query.GetString("PrizeCount");
			int.TryParse(prizeCount, out starReward.RewardNum);
			if (!mStarRewardDic.ContainsKey(starReward.StarCode))
			{
				mStarRewardDic.Add(starReward.StarCode, starReward);
			}
		}
	}

	private void ReadXmlData1(XmlReader reader)
	{
		PublicClass.StarReward starReward = new PublicClass.StarReward();
		for (int i = 0; i < reader.AttributeCount; i++)
		{
			reader.MoveToAttribute(i);
			if (reader.Name == "id")
			{
				// Attributes are read in any order; missing or unparsable ones leave their fields
				// at 0.
				int.TryParse(reader.Value, out starReward.StarCode);
			}
			else if (reader.Name == "AstrologyCount")
			{
				int.TryParse(reader.Value, out starReward.StarNum);
			}
			else if (reader.Name == "Prize")
			{
				int.TryParse(reader.Value, out starReward.RewardID);
			}
			else if (reader.Name == "PrizeCount")
			{
				int.TryParse(reader.Value, out starReward.RewardNum);
			}
		}
		if (!mStarRewardDic.ContainsKey(starReward.StarCode))
		{
			mStarRewardDic.Add(starReward.StarCode, starReward);
		}
	}

	public PublicClass.StarReward GetStarReward(int id)
	{
		AddSqlStarRewardDic();
		// An id absent from the table throws KeyNotFoundException.
		return mStarRewardDic[id];
	}

	public Dictionary<int, PublicClass.StarReward> GetStarRewardDic()
	{
		AddSqlStarRewardDic();
		return mStarRewardDic;
	}
}
