/*
 * Loads mail text records (type id, name, detail) into a dictionary keyed by type id. It fills the
 * dictionary either by parsing RECORD elements of an XML text asset over several frames or, on the
 * first lookup while it is still empty, from the SQLite table of the same name.
 * ReadXmlDataAsyncLoadingEnd loads only when the dictionary is empty and GTXml.isReadXML is set,
 * and GetDicXmlMailData returns the entry for one type id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using ZalveFen;
using System.Text;
using System.IO;
using PublicClass;

public class HRXmlMail 
{
    private static HRXmlMail mInstance;
    /// <summary>
    /// Counts RECORD elements so the loader can give up a frame every GTXml.PerReadLineNum records.
    /// </summary>
    private int mReadLineNum = 0;

    private string mXmlPath1 = "XML/Language/b_mail_language_tb.xml";

    /// <summary>
    /// Both loaders use Add, which throws on a duplicate type id.
    /// </summary>
    private Dictionary<int,XmlMailData> mDicXmlMailData = new Dictionary<int, XmlMailData>();

    public HRXmlMail()
    {

    }

    /// <summary>
    /// Created on the first call and shared afterwards.
    /// </summary>
    public static HRXmlMail GetInstance()
    {
        if(mInstance == null)
        {
            mInstance = new HRXmlMail();
        }
        return mInstance;
    }  

    //等待开始读取所有xml
    public IEnumerator ReadXmlDataAsyncLoadingEnd()
    {
        if(mDicXmlMailData.Count < 1&&GTXml.isReadXML)
        {
            yield return HRSceneManager.GetInstance().StartCoroutine(AsyncReadXmlData(mXmlPath1));
        }
    }

    //异步读取数据
    private IEnumerator AsyncReadXmlData(string path)
    {
        GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
        // Waits for the async load, which puts the asset in holder.obj.
        yield return HRSceneManager.GetInstance().StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(TextAsset)));	
        if(holder != null && holder.obj != null)
        {
            mReadLineNum = 0;
            TextAsset textAsset = holder.obj as TextAsset;
            StringReader sr = new StringReader(textAsset.text);
            XmlTextReader reader = new XmlTextReader(sr);
            // With no resolver, external resources named in the XML are not fetched.
            reader.XmlResolver = null;
            while(reader.Read())
            {
                if(reader.NodeType == XmlNodeType.Element)
                {
                    if(reader.LocalName == "RECORD")
                    {
                        if(path == mXmlPath1)
                        {
                            ReadXmlData1(reader);                            
                        }
                        mReadLineNum++;
                        // With a value of 50, the loader yields after records 50, 100 and so on.
                        if(mReadLineNum%GTXml.PerReadLineNum == 0)
                        {
                            yield return 1;
                        }
                    }
                }
            }
            sr.Close();
            reader.Close();
            textAsset = null;
            holder.obj = null;
            // The bundle is unloaded once all records are in the dictionary.
            GTResourceManager.UnloadAssetBundle(holder.Name, true);		
        }
        else
        {
            Debug.LogError("LoadXmlAsync Null/Path="+path);
        }
        yield return 1;
    }
    //GetData
    public XmlMailData GetDicXmlMailData(int typeId)
    {
        // If nothing has been loaded yet, the first lookup reads the whole table from SQLite.
        if(mDicXmlMailData.Count <= 0)
        {
            SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_mail_language_tb");
            mDicXmlMailData.Clear();
            while(query.Step())
            {
                XmlMailData newData = new XmlMailData();
                newData.MailTypeId = query.GetInteger("TypeID");
                newData.Name = query.GetString("Name");
                newData.Details = query.GetString("Detail");
                mDicXmlMailData.Add(newData.MailTypeId,newData);
            }
        }
        XmlMailData data = new XmlMailData();
        // On a missing id, TryGetValue overwrites data with the type's default value, so the
        // instance made above is not what gets returned.
        mDicXmlMailData.TryGetValue(typeId,out data);
        return data;
    }
    //读取数据
    private void ReadXmlData1(XmlReader reader)
    {
        if(reader != null)
        {
            XmlMailData newdata = new XmlMailData();
            for(int i=0;i < reader.AttributeCount;i++)
            {
                reader.MoveToAttribute(i);
                if(reader.Name == "TypeID")
                {
                    // A TypeID that fails to parse becomes 0.
                    int.TryParse(reader.Value,out newdata.MailTypeId);
                }
                else if(reader.Name == "Name")
                {
                    newdata.Name = reader.Value;
                }
                else if(reader.Name == "Detail")
                {
                    newdata.Details = reader.Value;
                }
            }
            // Attributes other than these three are ignored, and missing ones keep their default
            // values.
            mDicXmlMailData.Add(newdata.MailTypeId,newdata);
        }
    }
}
