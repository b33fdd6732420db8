/*
 * Provides activity definitions keyed by activity ID from one of two sources: the SQLite table
 * base_Activity_tb, read by the getters while the dictionary is empty, or an XML asset parsed in
 * chunks by a coroutine. Both paths keep the first record for a repeated ID, and since each is
 * only started on an empty dictionary, whichever fills it first decides the contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using ZalveFen;


public class HRXmlActivity
{
	/// <summary>
	/// Shared instance, created on the first GetInstance call.
	/// </summary>
	private static HRXmlActivity mInstance;
	#region  分段异步加载
	/// <summary>
	/// Counts RECORD elements read in the current XML pass to decide when to yield.
	/// </summary>
	private int mReadLineNum;
	#endregion
	#region 初始化 获得对象
	
	
	public HRXmlActivity()
	{
	}
	public static HRXmlActivity GetInstance()
	{

		if (mInstance == null)
		{
			mInstance = new HRXmlActivity();
		}
		return mInstance;
	}

	#endregion

	#region xml 文件路径
	//文件路径
	string mReadXmlPath1 = "XML/Language/base_Activity_tb.xml";

	#endregion
	//活动信息类集合
	protected Dictionary<int, PublicClass.ActivityInfoXml> mDicActivityInfoXml = new Dictionary<int, PublicClass.ActivityInfoXml>();
	
	#region 外部调用函数读取xml数据

	/// <summary>
	/// Loads the table if needed and returns a new list of every cached activity; the list is fresh
	/// but its items are the cached objects.
	/// </summary>
	public List<PublicClass.ActivityInfoXml> GetActivityInfoXml
	{
		
		get
		{
			AddSqlDicActivityInfoXml();
			List<PublicClass.ActivityInfoXml> ActivityInfoXmlList = new List<PublicClass.ActivityInfoXml>();
			foreach (PublicClass.ActivityInfoXml insideActivityInfoXml in mDicActivityInfoXml.Values)
			{
				ActivityInfoXmlList.Add(insideActivityInfoXml);
			}
			return new List<PublicClass.ActivityInfoXml>(ActivityInfoXmlList);
		}
	}
	/// <summary>
	/// 得到活动档案数据
	/// </summary>
	/// <param name="ActivityID">活动id</param>
	/// <returns>得到活动档案数据类</returns>
	public PublicClass.ActivityInfoXml GetActivityInfoXmlByXml(int ActivityID)
	{
		// Returns the cached activity for the ID, or null with a warning when it is absent; the
		// object created below is replaced by TryGetValue's output.
		AddSqlDicActivityInfoXml();
		PublicClass.ActivityInfoXml mActivityInfoXml = new PublicClass.ActivityInfoXml();
		if (mDicActivityInfoXml.TryGetValue(ActivityID, out mActivityInfoXml))
		{
			return mActivityInfoXml;
		}
		UnityEngine.Debug.LogWarning(string.Format("Can't find key{0}in Dictionary !", ActivityID));
		return null;
	}
    #endregion

	#region 把数据库中读出的数据加载到预设表中													（调用数据库中的数据）
		/// <summary>
		/// Reads the database only while the dictionary is empty, so after one successful fill
		/// later calls skip the query; an empty table leaves it empty and the query runs again next
		/// time.
		/// </summary>
		private void AddSqlDicActivityInfoXml()
        {
            if (mDicActivityInfoXml.Count <= 0)
            {
                SQLiteQuery mQueryResult = GTXml.GetInstance().GetSQLiteQuery("base_Activity_tb");
                mDicActivityInfoXml.Clear();
                while (mQueryResult.Step())
                {
                    PublicClass.ActivityInfoXml mActivityInfoXml = new PublicClass.ActivityInfoXml();
                    mActivityInfoXml.ActivityID = mQueryResult.GetInteger("ID");
                    mActivityInfoXml.ModuleID = mQueryResult.GetInteger("ModuleID");
                    mActivityInfoXml.ActivityLevel = mQueryResult.GetInteger("ActivityLevel");
                    mActivityInfoXml.ActivityName = mQueryResult.GetString("ActivityName");
                    mActivityInfoXml.ImagePath = mQueryResult.GetString("ImagePath");
                    mActivityInfoXml.Description = mQueryResult.GetString("Description");
                    if (!mDicActivityInfoXml.ContainsKey(mActivityInfoXml.ActivityID))
                    {
                        mDicActivityInfoXml.Add(mActivityInfoXml.ActivityID, mActivityInfoXml);
                    }
                }
            }
        }
	
	#endregion
	#region 异步加载Xml数据到字典表
		
		public IEnumerator ReadXmlDataAsyncLoadingEnd()
		{
			
			// Starts the chunked XML load only when nothing is cached yet and GTXml.isReadXML is
			// set, and waits for that coroutine to finish.
			if (mDicActivityInfoXml.Count <= 0 && GTXml.isReadXML)
			{
				//读取Load资源
				yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath1));
			}
		}

	/// <summary>
	/// 分段异步读取XML:                              开启协同程序异步读取活动相关信息的xml,是一段一段的读取
	/// </summary>
	private IEnumerator LoadXmlAsync(string path)
	{
		// The holder receives the loaded TextAsset once the resource coroutine completes.
		GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
		yield return HRSceneManager.GetInstance().StartCoroutine(
			GTResourceManager.ResourcesLoadAsync(holder, path, typeof(UnityEngine.TextAsset)));
		if (holder != null && holder.obj != null)
		{
			mReadLineNum = 0;
			UnityEngine.TextAsset tAsset = holder.obj as UnityEngine.TextAsset;
			StringReader sr = new StringReader(tAsset.text);
			XmlTextReader reader = new XmlTextReader(sr);
			// With no resolver, external entities and DTDs are not fetched while reading.
			reader.XmlResolver = null;
			mDicActivityInfoXml.Clear();
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "RECORD")
				{
					if (path == mReadXmlPath1)
					{
						ReadXmlData(reader);
					}
					
					mReadLineNum++;
					// Yields once every GTXml.PerReadLineNum records so parsing spreads over
					// frames; with a value of 100 and 250 records it pauses after records 100 and
					// 200.
					if (mReadLineNum % GTXml.PerReadLineNum == 0)
					{
						yield return 1;
					}
				}
			}
			sr.Close();
			reader.Close();
			tAsset = null;
			holder.obj = null;
			// The asset bundle is unloaded after parsing because the dictionary now holds the
			// data.
			GTResourceManager.UnloadAssetBundle(holder.Name, true);
		}
		else
		{
			UnityEngine.Debug.LogWarning("LoadXmlAsync Null/Path=" + path);
		}
		yield return 1;
	}

	/// <summary>
	/// 读取XML数据:                                         读取活动的XML文件数据
	/// </summary>
	private void ReadXmlData(XmlReader reader)
	{
		// Builds one activity from the attributes of the current RECORD element; numeric
		// attributes that don't parse are logged and left at their initial value, and attributes
		// with other names are ignored.
		PublicClass.ActivityInfoXml mActivityInfoXml = new PublicClass.ActivityInfoXml();
		for (int i = 0; i < reader.AttributeCount; i++)
		{
			reader.MoveToAttribute(i);
			if (reader.Name == "ID")
			{
				int num = 0;
				if (int.TryParse(reader.Value, out num))
				{
					mActivityInfoXml.ActivityID = num;
				}
				else
				{
					UnityEngine.Debug.LogWarning("Error: The value\"" + reader.Value + "\"can't be converted to int !");
				}
			}
			else if (reader.Name == "ModuleID")
			{
				int num = 0;
				if (int.TryParse(reader.Value, out num))
				{
					mActivityInfoXml.ModuleID = num;
				}
				else
				{
					UnityEngine.Debug.LogWarning("Error: The value\"" + reader.Value + "\"can't be converted to int !");
				}
			}
			else if (reader.Name == "ActivityLevel")
			{
				int num = 0;
				if (int.TryParse(reader.Value, out num))
				{
					mActivityInfoXml.ActivityLevel = num;
				}
				else
				{
					UnityEngine.Debug.LogWarning("Error: The value\"" + reader.Value + "\"can't be converted to int !");
				}
			}
            else if (reader.Name == "ActivityName")
            {
                mActivityInfoXml.ActivityName = reader.Value;
            }
            else if (reader.Name == "ImagePath")
            {
                mActivityInfoXml.ImagePath = reader.Value;
            }
            else if (reader.Name == "Description")
            {
                mActivityInfoXml.Description = reader.Value;
            }
		}
		// A repeated ID keeps the first record read.
		if (!mDicActivityInfoXml.ContainsKey(mActivityInfoXml.ActivityID))
		{
			mDicActivityInfoXml.Add(mActivityInfoXml.ActivityID, mActivityInfoXml);
		}
	}


	#endregion
}
