/*
 * Caches the treasure combination table in two dictionaries: equipment id to IndianaData with its
 * chip list, and chip id to IndianaChipData. The table can be filled asynchronously from XML
 * (ReadXmlDataAsyncLoadingEnd, then LoadXmlAsync, then ReadXmlData1 per RECORD element) or
 * synchronously from SQLite, which each getter calls through AddSqlIndianaDate. Both paths merge
 * rows the same way: a later row with a chip id already present replaces the earlier one, and rows
 * sharing an EquipID add their chips to the first IndianaData stored for it. The single instance
 * is created on the first GetInstance call.
 */
using ZalveFen;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class HRXmlIndiana
{
	private static HRXmlIndiana mInstance = null;
	protected Dictionary<int, PublicClass.IndianaData> mIndianaDateDic = new Dictionary<int, PublicClass.IndianaData>();
	protected Dictionary<int, PublicClass.IndianaChipData> mIndianaChipDateDic = new Dictionary<int, PublicClass.IndianaChipData>();
	/// <summary>
	/// LoadXmlAsync compares the loaded path with this one to pick ReadXmlData1 as the record
	/// parser.
	/// </summary>
	private string mReadXmlPath1 = "XML/b_treasure_mix_tb.xml";
	/// <summary>
	/// Counts RECORD elements so that loading can yield every GTXml.PerReadLineNum records.
	/// </summary>
	private int mReadLineNum = 0;

	public HRXmlIndiana()
	{
	}

	public static HRXmlIndiana GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new HRXmlIndiana();
		}
		return mInstance;
	}

	public IEnumerator ReadXmlDataAsyncLoadingEnd()
	{
		// XML is only loaded while the equipment dictionary is empty, and not at all when
		// GTXml.isReadXML is false.
		if (mIndianaDateDic.Count < 1)
		{
			if (GTXml.isReadXML == false)
			{
				yield break;
			}
			// Runs the load on HRSceneManager's coroutine host and waits for it to finish.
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
            StringReader stringReader = new StringReader(textAsset.text);
            // Setting XmlResolver to null stops the reader from resolving external resources
            // referenced by the document.
            XmlReader reader = new XmlTextReader(stringReader) { XmlResolver = null };

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "RECORD")
                {
                    if (path == mReadXmlPath1)
                    {
                        ReadXmlData1(reader);
                    }
                    //阅读记录大于等于指定的读取行数时暂停读取,然后等到下一帧继续阅读
                    mReadLineNum++;
                    if (mReadLineNum % GTXml.PerReadLineNum == 0) yield return 1;
                }
            }

            stringReader.Close();
            reader.Close();
            textAsset = null;
            holder.obj = null;
            // After parsing, the text asset is released and its bundle unloaded by holder.Name.
            GTResourceManager.UnloadAssetBundle(holder.Name);
        }
        else
        {
            Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }
        yield return 1;
    }

    void AddSqlIndianaDate()
    {
        // Guarded by the chip dictionary, so once XML or an earlier SQL read has stored any chip,
        // the query is skipped.
        if (mIndianaChipDateDic.Count <= 0)
        {
            SQLiteQuery QReader = GTXml.GetInstance().GetSQLiteQuery("b_treasure_mix_tb");
            mIndianaChipDateDic.Clear();
            while (QReader.Step())
            {
                PublicClass.IndianaData m_Data = new PublicClass.IndianaData();
                PublicClass.IndianaChipData m_data = new PublicClass.IndianaChipData();
                int id = 0;
                int num = 0;
                int wherenum = 0;

                 m_Data.EquipId = QReader.GetInteger("EquipID");
                 id = QReader.GetInteger("ChipID1");
                 num = QReader.GetInteger("Numb1");
                 m_Data.ChipAllNum = QReader.GetInteger("TotalNumbID2");
                 wherenum = QReader.GetInteger("LocationID3");
                 m_data.ChipID = id;
                 m_data.ChipNum = num;
                 m_data.WhereNum = wherenum;//碎片位置
                 m_data.EquipId = m_Data.EquipId;
                 // A fresh IndianaData always starts with this row's chip. It is stored only if
                 // its equipment id is new; otherwise the chip is merged into the existing entry
                 // and this object's ChipAllNum is dropped.
                 m_Data.ChipList.Add(m_data.ChipID, m_data);
                if (!mIndianaChipDateDic.ContainsKey(m_data.ChipID))
                {
                    mIndianaChipDateDic.Add(m_data.ChipID, m_data);
                }
                else
                {
                    mIndianaChipDateDic[m_data.ChipID] = m_data;
                }
                // Rows (EquipID 5, ChipID1 101) and (5, 102) give entry 5 chips 101 and 102, with
                // ChipAllNum taken from the first row.
                if (!mIndianaDateDic.ContainsKey(m_Data.EquipId))
                {
                    mIndianaDateDic.Add(m_Data.EquipId, m_Data);
                }
                else
                {
                    if (!mIndianaDateDic[m_Data.EquipId].ChipList.ContainsKey(m_data.ChipID))
                    {
                        mIndianaDateDic[m_Data.EquipId].ChipList.Add(m_data.ChipID, m_data);
                    }
                    else
                    {
                        mIndianaDateDic[m_Data.EquipId].ChipList[m_data.ChipID] = m_data;
                    }
                }
            }
        }
    }

    void ReadXmlData1(XmlReader reader)
    {
        PublicClass.IndianaData m_Data = new PublicClass.IndianaData();
        PublicClass.IndianaChipData m_data = new PublicClass.IndianaChipData();
        int id = 0;
        int num = 0;
        int wherenum = 0;
        // A missing or unparsable attribute leaves its value 0, because int.TryParse writes 0 on
        // failure.
        for (int i = 0; i < reader.AttributeCount; i++)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "EquipID")
            {
                int.TryParse(reader.Value, out m_Data.EquipId);
            }
            else if (reader.Name == "ChipID1")
            {
                int.TryParse(reader.Value, out id);
            }
            else if (reader.Name == "Numb1")
            {
                int.TryParse(reader.Value, out num);
            }
            else if (reader.Name == "TotalNumbID2")
            {
                int.TryParse(reader.Value, out m_Data.ChipAllNum);
            }
            else if (reader.Name == "LocationID3")
            {
                int.TryParse(reader.Value, out wherenum);
            }
            // These copies run after every attribute, so the values left after the loop are those
            // of the full record.
            m_data.ChipID = id;
            m_data.ChipNum = num;
            m_data.WhereNum = wherenum;//碎片位置
            m_data.EquipId = m_Data.EquipId;
        }
        m_Data.ChipList.Add(m_data.ChipID, m_data);
        if (!mIndianaChipDateDic.ContainsKey(m_data.ChipID))
        {
            mIndianaChipDateDic.Add(m_data.ChipID, m_data);
        }
        else
        {
            mIndianaChipDateDic[m_data.ChipID] = m_data;
        }
        if (!mIndianaDateDic.ContainsKey(m_Data.EquipId))
        {
            mIndianaDateDic.Add(m_Data.EquipId, m_Data);
        }
        else
        {
            if (!mIndianaDateDic[m_Data.EquipId].ChipList.ContainsKey(m_data.ChipID))
            {
                mIndianaDateDic[m_Data.EquipId].ChipList.Add(m_data.ChipID, m_data);
            }
            else
            {
                mIndianaDateDic[m_Data.EquipId].ChipList[m_data.ChipID] = m_data;
            }
        }
    }

	public PublicClass.IndianaData GetIndianaDataforID(int id)
	{
        // The SQLite table is filled on first use before the lookup.
        AddSqlIndianaDate();
		PublicClass.IndianaData data = new PublicClass.IndianaData();
		// The preallocated object is replaced by TryGetValue; an unknown id returns null.
		if (mIndianaDateDic.TryGetValue(id, out data))
		{
			return data;
		}
		else
		{
			return null;
		}
	}

	public PublicClass.IndianaChipData GetIndianaChipDataforID(int id)
	{
        // The SQLite table is filled on first use before the lookup; an unknown chip id returns
        // null.
        AddSqlIndianaDate();
		PublicClass.IndianaChipData data = new PublicClass.IndianaChipData();
		if (mIndianaChipDateDic.TryGetValue(id, out data))
		{
			return data;
		}
		else
		{
			return null;
		}
	}

}
