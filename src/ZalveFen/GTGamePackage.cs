/*
 * Describes a release package: the main program build, a list of asset bundles and a zip archive,
 * each with url, md5, size and update flags, under a shared webRoot. WriteXml writes the package
 * to GTGamePackage.xml by reflecting over the public fields of each part and writing every field
 * as an attribute. ReadXml reads such bytes back with XmlSerializer. The element names, the
 * "Resource" item name and the lower-case booleans written here match what the serializer expects
 * from the attributes on these fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Text;
using System.IO;


namespace ZalveFen
{
    [Serializable]
    public class GTGamePackage
    {
        /// <summary>
        /// 应用程序
        /// </summary>
        [Serializable]
        public class MainProgram
        {
            /// <summary>
            /// Inside MainProgram the name System refers to this enum, not the namespace; Count
            /// equals the number of real values.
            /// </summary>
            public enum System
            {
                IOS = 0,
                Android = 1,
                Win32 = 2,

                Count = 3,
            }

            [XmlAttribute]
            public System system;
            [XmlAttribute]
            public string platform = string.Empty;		//平台
            [XmlAttribute]
            public string channel = string.Empty;		//渠道
            [XmlAttribute]
            public string version = string.Empty;
            [XmlAttribute]
            public string url = string.Empty;
            [XmlAttribute]
            public string md5 = string.Empty;
            [XmlAttribute]
            public long size;

            [XmlAttribute]
            public bool forceUpdate = false;
            [XmlAttribute]
            public bool downloaded = false;
            [XmlAttribute]
            public int resVer;

            /// <summary>
            /// Only system, platform, channel and version are compared; url, md5, size, flags and
            /// resVer are ignored. A null or non-MainProgram argument throws.
            /// </summary>
            public bool Equal(object obj)
            {
                MainProgram info = obj as MainProgram;
                return (system == info.system && platform == info.platform && channel == info.channel && version == info.version);
            }
        }

        /// <summary>
        /// 更具体的资源信息
        /// </summary>
        [Serializable]
        public class Resource
        {
            [XmlAttribute]
            public int version;
            [XmlAttribute]
            public string url = string.Empty;
            [XmlAttribute]
            public string md5 = string.Empty;
            [XmlAttribute]
            public long size;

            [XmlAttribute]
            public bool forceUpdate = false;
            [XmlAttribute]
            public bool downloaded = false;
        }

        [XmlAttribute]
        public string webRoot;

        [XmlArray]
        public List<Resource> assetbundles = null;

        [XmlElement]
        public Resource zip = null;

        [XmlElement]
        public MainProgram program = null;

        

        public GTGamePackage()
        {
            // Filling every part lets WriteXml run on a fresh instance; XmlSerializer also calls
            // this constructor before it overwrites the parts from the XML.
            program = new MainProgram();
            assetbundles = new List<Resource>();
            zip = new Resource();
        }

        /// <summary>
        /// 将Xml写入资源包
        /// </summary>
        /// <param name="dir"></param>
        public void WriteXml(string dir)
        {
            // The file always lands in dir as GTGamePackage.xml: "out" gives
            // "out/GTGamePackage.xml", and Save replaces an existing file.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(dir);
            sb.Append("/");
            sb.Append(typeof(GTGamePackage).Name);
            sb.Append(".xml");

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // header
            System.Xml.XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", "yes");
            doc.AppendChild(dec);

            // resources    
            System.Xml.XmlElement xmlRoot = doc.CreateElement("GTGamePackage");
            xmlRoot.SetAttribute("webRoot", webRoot);
            doc.AppendChild(xmlRoot);

            System.Xml.XmlElement xmlGo = doc.CreateElement("program");
            xmlRoot.AppendChild(xmlGo);
            {
                // GetFields returns the public fields, which here are all of them, so each field
                // becomes one attribute; a null string field would throw at ToString.
                System.Reflection.FieldInfo[] nfields = typeof(MainProgram).GetFields();
                foreach (System.Reflection.FieldInfo fi in nfields)
                {
                    // The enum field is written by name, such as "Android", which is how
                    // XmlSerializer reads enums back.
                    string value = fi.GetValue(program).ToString();
                    if (fi.FieldType == typeof(bool))
                    {
                        // Boolean.ToString gives "True", but XmlSerializer only accepts lower-case
                        // "true" and "false".
                        value = value.ToLower();
                    }
                    xmlGo.SetAttribute(fi.Name, value);
                }
            }

            System.Xml.XmlElement xmlResources = doc.CreateElement("assetbundles");
            xmlRoot.AppendChild(xmlResources);
            foreach (Resource res in assetbundles)
            {
                // Each item is named Resource, the type name XmlSerializer uses by default for
                // items of the assetbundles array.
                System.Xml.XmlElement xmlRES = doc.CreateElement("Resource");
                xmlResources.AppendChild(xmlRES);

                {
                    System.Reflection.FieldInfo[] nfields = typeof(Resource).GetFields();
                    foreach (System.Reflection.FieldInfo fi in nfields)
                    {
                        string value = fi.GetValue(res).ToString();
                        if (fi.FieldType == typeof(bool))
                        {
                            value = value.ToLower();
                        }
                        xmlRES.SetAttribute(fi.Name, value);
                    }
                }
            }

            xmlResources = doc.CreateElement("zip");
            xmlRoot.AppendChild(xmlResources);

            {
                System.Reflection.FieldInfo[] nfields = typeof(Resource).GetFields();
                foreach (System.Reflection.FieldInfo fi in nfields)
                {
                    string value = fi.GetValue(zip).ToString();
                    if (fi.FieldType == typeof(bool))
                    {
                        value = value.ToLower();
                    }
                    xmlResources.SetAttribute(fi.Name, value);
                }
            }

            doc.Save(sb.ToString());
        }

        public static GTGamePackage ReadXml(byte[] data)
        {
            try
            {
                MemoryStream ms = new MemoryStream(data);
                XmlReaderSettings settings = new XmlReaderSettings();
                // With no resolver, external entities and DTDs referenced by the data are not
                // fetched.
                settings.XmlResolver = null;
                XmlReader reader = XmlReader.Create(ms, settings);
                XmlSerializer serializer = new XmlSerializer(typeof(GTGamePackage));
                return serializer.Deserialize(reader) as GTGamePackage;
            }
            catch (Exception exp)
            {
                // Any parse or format error is logged and the method returns null.
                LogManager.Log(typeof(GTGamePackage), string.Format("xmlserializer.deserialize failed={0}", exp.ToString()));
            }

            return null;
        }
    }
}
