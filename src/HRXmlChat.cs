/*
 * Holds the chat expression table as a list and a map from type to name, behind a lazily created
 * singleton. The data comes from an XML TextAsset parsed in a coroutine that yields in batches. If
 * the list is still empty when GetExpressionDataDic is called, it comes from the SQLite table
 * instead. Both paths append one record per row and store the name of the first record of each
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ZalveFen;
using UnityEngine;

public class HRXmlChat
{
	private static HRXmlChat mInstance;

	private string mReadXmlPath1 = "XML/Language/base_expression_tb.xml";

	/// <summary>
	/// Counts parsed RECORD elements to decide when to yield.
	/// </summary>
	private int mReadLineNum;

	/// <summary>
	/// A list in file or query order.
	/// </summary>
	private List<PublicClass.ExpressionData> mExpressionDataDic = new List<PublicClass.ExpressionData>();

	/// <summary>
	/// Later records with a type already present are skipped.
	/// </summary>
	private Dictionary<int, string> mExpTypeDic = new Dictionary<int, string>();

	public HRXmlChat()
	{
		mExpressionDataDic.Clear();
		mExpTypeDic.Clear();
	}

	public static HRXmlChat GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new HRXmlChat();
		}
		return mInstance;
	}

	public IEnumerator ReadXmlDataAsyncLoadingEnd()
	{
		// Loads nothing when records already exist or GTXml.isReadXML is off, so repeat calls add
		// no duplicates.
		if (mExpressionDataDic.Count < 1 && GTXml.isReadXML)
		{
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
			TextAsset tex = holder.obj as TextAsset;
			StringReader sr = new StringReader(tex.text);
			XmlTextReader textReader = new XmlTextReader(sr);
			// With no resolver, the reader fetches no external entities or DTDs.
			textReader.XmlResolver = null;
			XmlReader reader = textReader;
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "RECORD")
				{
					if (path == mReadXmlPath1)
					{
						ReadXmlData1(reader);
					}
					mReadLineNum++;
					// Yields a frame every PerReadLineNum records. With a value of 20, it yields
					// after the 20th, 40th and later records.
					if (mReadLineNum % GTXml.PerReadLineNum == 0)
					{
						yield return 1;
					}
				}
			}
			sr.Close();
			reader.Close();
			tex = null;
			holder.obj = null;
			// The bundle is released only after the whole text is parsed.
			GTResourceManager.UnloadAssetBundle(holder.Name);
		}
		else
		{
			Debug.LogError("LoadXmlAsync Null/Path=" + path);
		}
		yield return 1;
	}

	private void ReadXmlData1(XmlReader reader)
	{
		if (reader == null)
		{
			return;
		}
		PublicClass.ExpressionData expressionData = new PublicClass.ExpressionData();
		// Attributes are matched by name and unknown ones are ignored. A numeric value that fails
		// to parse leaves 0.
		for (int i = 0; i < reader.AttributeCount; i++)
		{
			reader.MoveToAttribute(i);
			if (reader.Name == "ID")
			{
				int.TryParse(reader.Value, out expressionData.ID);
				continue;
			}
			if (reader.Name == "Code")
			{
				int.TryParse(reader.Value, out expressionData.Code);
				continue;
			}
			if (reader.Name == "ImageId")
			{
				int.TryParse(reader.Value, out expressionData.ImagesID);
				continue;
			}
			if (reader.Name == "Type")
			{
				int.TryParse(reader.Value, out expressionData.Type);
				continue;
			}
			if (reader.Name == "Name")
			{
				expressionData.Name = reader.Value;
				continue;
			}
		}
		if (!mExpTypeDic.ContainsKey(expressionData.Type))
		{
			mExpTypeDic.Add(expressionData.Type, expressionData.Name);
		}
		mExpressionDataDic.Add(expressionData);
	}

	public List<PublicClass.ExpressionData> GetExpressionDataDic()
	{
		if (mExpressionDataDic.Count <= 0)
		{
			SQLiteQuery sQLiteQuery = GTXml.GetInstance().GetSQLiteQuery("base_expression_tb");
			mExpressionDataDic.Clear();
			while (sQLiteQuery.Step())
			{
				PublicClass.ExpressionData expressionData = new PublicClass.ExpressionData();
				expressionData.ID = sQLiteQuery.GetInteger("Id");
				expressionData.Code = sQLiteQuery.GetInteger("Code");
				expressionData.ImagesID = sQLiteQuery.GetInteger("ImageId");
				expressionData.Type = sQLiteQuery.GetInteger("Type");
				expressionData.Name = sQLiteQuery.GetString("Name");
				mExpressionDataDic.Add(expressionData);
				if (!mExpTypeDic.ContainsKey(expressionData.Type))
				{
					mExpTypeDic.Add(expressionData.Type, expressionData.Name);
				}
			}
		}
		// A new list is returned on each call, so adding or removing entries in it leaves the
		// cache intact.
		List<PublicClass.ExpressionData> list = new List<PublicClass.ExpressionData>();
		int count = mExpressionDataDic.Count;
		for (int i = 0; i < count; i++)
		{
			list.Add(mExpressionDataDic[i]);
		}
		return list;
	}

	public Dictionary<int, string> GetExpTypeDic()
	{
		// Returns the live dictionary, not a copy.
		return mExpTypeDic;
	}
}
