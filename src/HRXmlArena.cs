/*
 * Loads two arena tables, item exchange offers and rank rewards, into in-memory dictionaries,
 * either from XML text assets or from SQLite tables. The lazy singleton keeps both dictionaries
 * for the life of the program. On the XML path, ReadXmlDataAsyncLoadingEnd runs AsyncReadXmlData
 * once per file as a coroutine, and each RECORD element is handed to ReadXmlData1 or ReadXmlData2
 * depending on the path. On the SQLite path, each lookup first calls an AddSql method that fills
 * its dictionary only while it is still empty, so whichever source fills a dictionary first is the
 * one that stays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;
using ZalveFen;

//竞技场用到XML解析类
public class HRXmlArena 
{
    /// <summary>
    /// Created on the first GetInstance call. There is no locking, so this assumes calls come from
    /// Unity's main thread.
    /// </summary>
    static HRXmlArena mInstance = null;
    
    /// <summary>
    /// A record counter shared by both files and reset at the start of each file. It decides when
    /// the parser yields a frame.
    /// </summary>
    private int mReadLineNum;
    
    //竞技场道具兑换信息  路径文件名
    private string mXmlPath1 = "XML/b_arena_exchange_tb.xml";
    //int 形式为索引方式（ID*10000+Num）
    private Dictionary<int, int> mDicData1 = new Dictionary<int, int>();
    //竞技场道具兑换物
    private Dictionary<string, PublicClass.ArenaPropsInfo> mDicArenaPropsInfo =new Dictionary<string, PublicClass.ArenaPropsInfo>();
    
    //竞技场排名及奖励信息  路径文件名
    private string mXmlPath2 = "XML/b_arena_rank_reward_tb.xml";
    //int 形式为索引方式（Rank序号）
    private Dictionary<int, int> mDicData2 = new Dictionary<int, int>();
    //竞技场排名及奖励信息
    private Dictionary<int, PublicClass.ArenaPlayerInfo> mDicArenaPlayerInfo = new Dictionary<int, PublicClass.ArenaPlayerInfo>();
    
    public HRXmlArena()
    {

    }

    public static HRXmlArena GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new HRXmlArena();
        }

        return mInstance;
    }

    //1.读取所有XML到IPhone内部
    public IEnumerator ReadXmlDataAsyncLoadingEnd()
    {
		// When GTXml.isReadXML is false nothing is loaded here, and the lookups fill the
		// dictionaries from SQLite on first use instead.
		if (GTXml.isReadXML)
		{
			// 文件太大载入时间过长， 可以只开始时读一次，之后读取表格缓存记录数据
	        if (mDicData1.Count < 1)
	        {
	            // Yielding the started coroutine waits for the exchange file to finish before the
	            // reward file begins, so the two never share mReadLineNum at the same time.
	            yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath1));
	        }
	
	        if (mDicData2.Count < 1)
	        {
	            yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath2));
	        }
		}
    }

    //2.异步加载 有利于流畅体验
    private IEnumerator AsyncReadXmlData(string path)
    {
        GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
        yield return HRSceneManager.GetInstance().StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(TextAsset)));

        if (holder != null && holder.obj != null)
        {
            mReadLineNum = 0;

            TextAsset xmlUser = holder.obj as TextAsset;

            StringReader xmlString = new StringReader(xmlUser.text);
            XmlTextReader reader = new XmlTextReader(xmlString);
            // With a null resolver the reader does not fetch any external DTDs or entities that
            // the text refers to.
            reader.XmlResolver = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "RECORD")
                {
                    // The path string picks the row parser, so a path matching neither field is
                    // read through but stores nothing.
                    if (path == mXmlPath1)
                    {
                        ReadXmlData1(reader);
                    }
                    else if (path == mXmlPath2)
                    {
                        ReadXmlData2(reader);
                    }

                    mReadLineNum++;
                    // The load is spread across frames. With PerReadLineNum at 50, the coroutine
                    // yields after records 50, 100 and so on. A value of zero would throw here.
                    if (mReadLineNum % GTXml.PerReadLineNum == 0)
                    {
                        yield return 1;
                    }
                }   
            }

            xmlString.Close();
            reader.Close();

            xmlUser = null;
            holder.obj = null;
            // The text has been fully parsed at this point, so the bundle that held the asset is
            // unloaded and its objects are released.
            GTResourceManager.UnloadAssetBundle(holder.Name ,true);
        } 
        else
        {
            Debug.LogError("LoadXmlAsync Null/Path=" + path);  
        }

        yield return 1;
    }

    //3.读某一行XML到内存
    private void ReadXmlData1(XmlReader reader)
    {
        if (reader != null)
        {
            PublicClass.ArenaPropsInfo info = new PublicClass.ArenaPropsInfo();
            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                 if(reader.Name == "ID")
                {
                    // An attribute that fails to parse sets the field to 0. An attribute that is
                    // missing leaves the field as the new object had it.
                    int.TryParse(reader.Value, out info.ID);
                }
                else if(reader.Name == "Num")
                {
                    int.TryParse(reader.Value, out info.Num);
                }
                else if (reader.Name == "DailyExchange")
                {
                    int.TryParse(reader.Value, out info.DayLimit);
                }
                else if (reader.Name == "TotalExchange")
                {
                    int.TryParse(reader.Value, out info.AllLimit);
                }
                else if(reader.Name == "Prestige")
                {
                    int.TryParse(reader.Value, out info.Prestige);
                }
            }
			
			// Offers are keyed by the string "ID_Num". For example, ID 5 with Num 3 gives "5_3".
			// If a key appears more than once, the first record is kept and later ones are
			// ignored.
			if(mDicArenaPropsInfo.ContainsKey(info.ID + "_" + info.Num) == false)
			{
				mDicArenaPropsInfo.Add(info.ID + "_" +info.Num, info);
			}
        }
    }

    private void AddSqlDicArenaPropsInfo()
    {
        // The table is queried only while the dictionary is empty. If XML loading already filled
        // it, SQLite is not read at all.
        if(mDicArenaPropsInfo.Count<=0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_arena_exchange_tb");

            mDicArenaPropsInfo.Clear();

            // Each Step moves to the next row and returns false once the rows run out.
            while(query.Step())
            {
                PublicClass.ArenaPropsInfo info = new PublicClass.ArenaPropsInfo();
                info.ID = query.GetInteger("ID");
                info.Num = query.GetInteger("Num");
                info.DayLimit = query.GetInteger("DailyExchange");
                info.AllLimit = query.GetInteger("TotalExchange");
                info.Prestige = query.GetInteger("Prestige");

                    if(mDicArenaPropsInfo.ContainsKey(info.ID + "_" + info.Num) == false)
                    {
                        mDicArenaPropsInfo.Add(info.ID + "_" +info.Num, info);
                    }

            }

        }

    }

    //4.根据关键字获取 XML信息
    public PublicClass.ArenaPropsInfo GetArenaPropsInfoByIDAndNum(int id,int num)
    {
        //新方式  用SQL数据库
        AddSqlDicArenaPropsInfo();
        
        PublicClass.ArenaPropsInfo info =new PublicClass.ArenaPropsInfo();
        // The lookup uses the same "ID_Num" key that the loaders build. On a miss, a warning is
        // logged and null is returned, so callers must check for null.
        if (mDicArenaPropsInfo.TryGetValue(id + "_" + num, out info))
        {
            return info;
        }

        Debug.LogWarning("Can not find the key'" + id + "_" + num+ "'.");     
        return null;
        

    }


    private void ReadXmlData2(XmlReader reader)
    {
        if (reader != null)
        {
            PublicClass.ArenaPlayerInfo info = new PublicClass.ArenaPlayerInfo();
            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);

                if(reader.Name == "Rank")
                {
                    int.TryParse(reader.Value, out info.Rank);
                }
                else if (reader.Name == "Prestige")
                {
                    int.TryParse(reader.Value, out info.Prestige);
                }
                 else if (reader.Name == "Silver")
                {
                    int.TryParse(reader.Value, out info.Silver);
                }
            }

            // Ranks are unique keys. For a repeated rank, the first record read wins.
            if (!mDicArenaPlayerInfo.ContainsKey(info.Rank))
            {
                mDicArenaPlayerInfo.Add(info.Rank, info);
            }
        }
    }


    private void AddSqlDicArenaPlayerInfo()
    {
        // As with the offer table, SQLite is consulted only when no rank rows are held yet,
        // whatever their source.
        if(mDicArenaPlayerInfo.Count <= 0)
        {
            SQLiteQuery query =  GTXml.GetInstance().GetSQLiteQuery("b_arena_rank_reward_tb");
            mDicArenaPlayerInfo.Clear();

            while(query.Step())
            {
                PublicClass.ArenaPlayerInfo info = new PublicClass.ArenaPlayerInfo();
                info.Rank = query.GetInteger("Rank");
                info.Prestige = query.GetInteger("Prestige");
                info.Silver =query.GetInteger("Silver");

    
                if (!mDicArenaPlayerInfo.ContainsKey(info.Rank))
                {
                     mDicArenaPlayerInfo.Add(info.Rank, info);
                }

            }

        }
    }

    //根据关键字获取 XML信息
    public PublicClass.ArenaPlayerInfo GetArenaPlayerInfoByRank(int Rank)
    {
        //新方式
        AddSqlDicArenaPlayerInfo();


        PublicClass.ArenaPlayerInfo info = new PublicClass.ArenaPlayerInfo();
        // Unlike the offer lookup, a rank that is not present returns null without logging
        // anything.
        if (mDicArenaPlayerInfo.TryGetValue(Rank, out info))
        {
            return info;
        }

        return null;
            

        
    }


      

}
