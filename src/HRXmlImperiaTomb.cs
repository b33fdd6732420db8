/*
 * Loads the imperial tomb treasure table from an XML text asset in a coroutine and keeps its
 * records in a singleton. ReadXmlDataAsync runs LoadXmlAsync, which parses every RECORD element
 * through ReadXmlData1. It yields after each batch of GTXml.PerReadLineNum records, so loading is
 * spread over several steps. The getters only return what that load stored, so the load must
 * finish first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;

using UnityEngine;

using ZalveFen;


/// <summary>
///	数据解析
/// </summary>
public class HRXmlImperiaTomb
{
	#region Data
	private static HRXmlImperiaTomb mInstance;																	// 单例
	/// <summary>
	/// Counts the RECORD elements read in the current load, to decide when to yield.
	/// </summary>
	private int mReadLineNum;																					// 当前第几行
	private string mReadXmlPath1 = "XML/Language/b_TombTreasure_treasure_tb.xml";							// XML路径    

	private List<PublicClass.ImperialTombData> mImperialTombDataDic = new List<PublicClass.ImperialTombData>();
	/// <summary>
	/// Holds each distinct Str value once, as both key and value. mExpTypeList keeps the same
	/// values in first-seen order.
	/// </summary>
	private Dictionary<int,int> mExpTypeDic = new Dictionary<int, int>();
	public List<int> mExpTypeList = new List<int>();
	#endregion
	
	public HRXmlImperiaTomb()
	{
		mImperialTombDataDic.Clear();
	}
	
	public static HRXmlImperiaTomb GetInstance()
	{
		if(mInstance == null)
		{
			mInstance = new HRXmlImperiaTomb();
		}
		return mInstance;
	}

	#region Method
	#region ReadXML Method
	public IEnumerator ReadXmlDataAsync()
    {
		// Async Load
    	yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath1));
    } 
	
	/// <summary>
    /// 异步加载XML
    /// </summary>
    private IEnumerator LoadXmlAsync(string path)
    {
    	// Async
    	GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
    	yield return HRSceneManager.GetInstance().StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(TextAsset)));
    	
    	// If the asset is missing, nothing is parsed and an error is logged. The lists keep
    	// whatever they already held.
    	if(holder != null && holder.obj != null)
    	{
    		mReadLineNum = 0;
    		TextAsset tTextFile = holder.obj as TextAsset;
	        StringReader tStringReader = new StringReader(tTextFile.text);
	        System.Xml.XmlReader tReader = new XmlTextReader(tStringReader);
	        while (tReader.Read())
	        {
	            if (tReader.NodeType == XmlNodeType.Element)
	            {
					if (tReader.LocalName == "RECORD")
					{
						// Data
						if(path == mReadXmlPath1)
			            {
			            	ReadXmlData1(tReader);
			            }
						
						// Async Per
	            		mReadLineNum ++;
	            		if(mReadLineNum % GTXml.PerReadLineNum == 0)
	            		{
	            			yield return 1;
	            		}
					}
	            }
	        }
			tStringReader.Close();
			tReader.Close();
				
			tTextFile = null;
			holder.obj = null;
			GTResourceManager.UnloadAssetBundle(holder.Name,true);
    	}
    	else
    	{
    		Debug.LogError("LoadXmlAsync Null/Path=" + path);
    	}
    	yield return 1;
    }	

	// 读取数据
	private void ReadXmlData1(XmlReader reader)
	{
		if(reader!=null)
		{
			PublicClass.ImperialTombData mData = new PublicClass.ImperialTombData();
			for (int j = 0; j < reader.AttributeCount; j++)
			{
				reader.MoveToAttribute(j);
				if (reader.Name == "ID")
				{
					// A value that fails to parse sets the field to 0.
					int.TryParse(reader.Value, out mData.id);
				}
				else if (reader.Name == "Name")
				{
					mData.Name = reader.Value;
				}
				else if (reader.Name == "Str")
				{
					int.TryParse(reader.Value, out mData.Str);
				}
			}
			// Every record goes into the main list, but a Str value is added to the dictionary and
			// the list only the first time it appears.
			if(!mExpTypeDic.ContainsKey(mData.Str))
			{
				mExpTypeDic.Add(mData.Str,mData.Str);
				mExpTypeList.Add(mData.Str);
			}
			mImperialTombDataDic.Add(mData);
		}
	}

	#endregion
	
	#region 帝陵宝物
	/// <summary>
	/// Returns a new list over the loaded records in file order. It is empty until the load has
	/// run.
	/// </summary>
	public List<PublicClass.ImperialTombData> GetGrowthDicData() // 获取数据
	{
		List<PublicClass.ImperialTombData> tReturnDatas = new List<PublicClass.ImperialTombData>();
		int tCount = mImperialTombDataDic.Count;
		for(int i = 0 ; i < tCount ; i ++)
		{
			tReturnDatas.Add(mImperialTombDataDic[i]);
		}
		return tReturnDatas;
	}
	
	public Dictionary<int,int> GetExpTypeDic() // 获取数据
	{		
		return mExpTypeDic;
	}
	#endregion

	#endregion
}
