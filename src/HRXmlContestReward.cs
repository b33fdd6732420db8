/*
 * Caches contest prize rows in one dictionary keyed by their ID column, filled either from an XML
 * text asset during a loading coroutine or, on first access, from the b_contest_prize_tb SQLite
 * table. The XML path runs only when GTXml.isReadXML is set and the cache is empty. It loads the
 * asset, passes every RECORD element to ReadXmlData1, and yields every GTXml.PerReadLineNum
 * records so parsing is spread across frames. GetContestRewardDic calls the SQLite filler, which
 * does nothing once the dictionary holds anything, so whichever source fills it first is kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using PublicClass;

public class HRXmlContestReward
{
    /// <summary>
    /// Single shared instance, created lazily by GetInstance.
    /// </summary>
    private static HRXmlContestReward mInstance;
    /// <summary>
    /// Counts RECORD elements parsed in the current load. It is reset at the start of each load and
    /// used only to decide when to yield.
    /// </summary>
    private int mReadLineNum = 0;
    private string mReadXmlPath1 = "XML/b_contest_prize_tb.xml";
    /// <summary>
    /// Prize rows keyed by RewardLv. The first row seen for a key wins and later duplicates are
    /// dropped.
    /// </summary>
    private Dictionary<int,ContestReward> mContestRewardDic = new Dictionary<int, ContestReward>();
    public HRXmlContestReward()
    {

    }
    public static HRXmlContestReward GetInstance()
    {
        if(mInstance==null)
        {
            mInstance = new HRXmlContestReward();
        }
        return mInstance;
    }
    public IEnumerator ReadXmlDataAsyncLoadingEnd()
    {
        if (GTXml.isReadXML && mContestRewardDic.Count < 1)
        {
            // Yielding on the started coroutine suspends this one until the whole load has
            // finished.
            yield return HRSceneManager.GetInstance().StartCoroutine(LoadXmlAsync(mReadXmlPath1));
        }
    }
    private IEnumerator LoadXmlAsync(string path)
    {

        ZalveFen.GTResourceManager.ObjectHolder holder = new ZalveFen.GTResourceManager.ObjectHolder();
        // Suspends until the resource loader has put the asset into holder. A failed load leaves
        // holder.obj null and takes the else branch.
        yield return HRSceneManager.GetInstance().StartCoroutine(ZalveFen.GTResourceManager.ResourcesLoadAsync(holder, path, typeof(UnityEngine.TextAsset)));
        if (holder != null && holder.obj != null)
        {
            mReadLineNum = 0;
            UnityEngine.TextAsset textAsset = holder.obj as UnityEngine.TextAsset;
            StringReader stringReader = new StringReader(textAsset.text);
            // With XmlResolver set to null, external resources referenced by the XML are not
            // fetched.
            XmlReader reader = new XmlTextReader(stringReader) { XmlResolver = null };
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.LocalName == "RECORD")
                    {
                        if (path == mReadXmlPath1)
                        {
                            ReadXmlData1(reader);
                        }
                        ++mReadLineNum;
                        // With PerReadLineNum 50, for example, a 120-record file yields after
                        // records 50 and 100, so other work gets a frame between batches.
                        if (mReadLineNum % GTXml.PerReadLineNum == 0)
                        {
                            yield return 1;
                        }
                    }
                }
            }
            stringReader.Close();
            reader.Close();
            //TextAsset释放了XmlReader后，数据没了。
            textAsset = null;
            holder.obj = null;
            // Every record has been parsed by this point, so the asset bundle can be unloaded.
            ZalveFen.GTResourceManager.UnloadAssetBundle(holder.Name, true);
        }
        else
        {
            UnityEngine.Debug.LogError("LoadXmlAsync Null/Path=" + path);
        }
        yield return 1;
    }



    private void AddSqlContestRewardDic()
    {
        // Skipped whenever XML loading or an earlier call has already filled the cache, so SQLite
        // is used only as the fallback.
        if(mContestRewardDic.Count<=0)
        {
            SQLiteQuery sq = GTXml.GetInstance().GetSQLiteQuery("b_contest_prize_tb");
            mContestRewardDic.Clear();
            while(sq.Step())
            {
                string c = string.Empty;
                ContestReward data = new ContestReward();
                data.RewardLv = sq.GetInteger("ID");
                data.RewardSay = sq.GetString("Ranking");
                c = sq.GetString("Prize");
                // Prize holds entries joined by '-', each written as id_count. For example,
                // "1001_5-1002_10" becomes (1001, 5) and (1002, 10). A part that fails to parse
                // sets that field to 0.
                string[] a = c.Split('-');
                foreach (string value in a)
                {
                    RewardData rd = new RewardData();
                    string[] b = value.Split('_');
                    int.TryParse(b[0], out rd.RewardId);
                    int.TryParse(b[1], out rd.RewardNum);
                    // Duplicate detection depends on RewardData's own equality.
                    if (!data.Rdatalist.Contains(rd))
                    {
                        data.Rdatalist.Add(rd);
                    }            
                }
                if(!mContestRewardDic.ContainsKey(data.RewardLv))
                {
                    mContestRewardDic.Add(data.RewardLv, data);
                } 
            }
        }   
    }

    /// <summary>
    /// Builds one ContestReward from the current RECORD's attributes and splits Prize the same way
    /// as the SQLite path. Unknown attributes are ignored, and an unparsable ID sets RewardLv to 0.
    /// </summary>
    private void ReadXmlData1(XmlReader reader)
    {
        ContestReward data = new ContestReward();
        string c = string.Empty;
        for (int i = 0; i < reader.AttributeCount; ++i)
        {
            reader.MoveToAttribute(i);
            if (reader.Name == "ID")
            {
                int.TryParse(reader.Value, out data.RewardLv);
            }
            else if (reader.Name == "Ranking")
            {
                data.RewardSay = reader.Value;
            }
            else if (reader.Name == "Prize")
            {
                c = reader.Value;
                string[] a = c.Split('-');
                foreach (string value in a)
                {
                    RewardData rd = new RewardData();
                    string[] b = value.Split('_');
                    int.TryParse(b[0], out rd.RewardId);
                    int.TryParse(b[1], out rd.RewardNum);
                    if (!data.Rdatalist.Contains(rd))
                    {
                        data.Rdatalist.Add(rd);
                    }
                }              
            }
        }
        if (!mContestRewardDic.ContainsKey(data.RewardLv))
        {
            mContestRewardDic.Add(data.RewardLv, data);
        }           
    }
    public Dictionary<int, ContestReward> GetContestRewardDic()
    {
        // Returns the cache object itself, so changes a caller makes are seen by every later
        // caller.
        AddSqlContestRewardDic();
        return mContestRewardDic;
    }
}
