/*
 * Loads three shop tables (priced items with per-VIP values, gift packs, and hero previews) into
 * dictionaries held by one lazily created shared instance. There are two ways to fill them.
 * Coroutines load XML text assets and parse each RECORD element, and they run only when
 * GTXml.isReadXML is set. The other way is a SQLite query, which each getter runs first whenever
 * its dictionary is still empty. ReadXmlDataAsyncLoadingStart fills items and gifts, and
 * ReadXmlDataAsyncLoadingEnd fills previews. Both ways keep the first record seen for a key.
 * Getters hand back the stored objects themselves, or null when nothing matches.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System;
using ZalveFen;
using PublicClass;

public class HRXmlShop
{
	/// <summary>
	/// Created on the first GetInstance call and then reused; the lazy check has no locking.
	/// </summary>
	private static HRXmlShop mInstance = null;

#region item添加
	/// <summary>
	/// Shop items keyed by GoodsID, filled by whichever of the XML or SQL paths runs first while
	/// the dictionary is empty.
	/// </summary>
	protected Dictionary<int, ShopPropsXmlInfo> DicShopPropsXmlInfo = new Dictionary<int, ShopPropsXmlInfo>();
#endregion

#region 礼包添加
	/// <summary>
	/// Gift packs keyed by GiftID, filled the same way as the item table.
	/// </summary>
	protected Dictionary<int, ShopGiftXmlInfo> DicShopGiftXmlInfo = new Dictionary<int, ShopGiftXmlInfo>();
#endregion

#region 预览武将
	/// <summary>
	/// Preview generals keyed by GeneralId + "_" + GeneralType; for example id 1005 with type 2
	/// gives "1005_2", so one general can appear once per type.
	/// </summary>
	protected Dictionary<string, MilitaryGeneralData> mDicShopPreviewXmlInfo = new Dictionary<string, MilitaryGeneralData>(); 
	#endregion

	/// <summary>
	/// Counts RECORD elements parsed in the current LoadXmlAsync run; it is reset on each load and
	/// drives the per-frame yield.
	/// </summary>
	private int mReadLineNum;

	/// <summary>
	/// These strings also act as selectors: LoadXmlAsync compares its path argument against them to
	/// choose the record parser, so callers must pass one of these exact values.
	/// </summary>
	string mReadXmlPath1 = "XML/Language/b_shop_tb.xml";
	string mReadXmlPath2 = "XML/Language/b_shop_gift_tb.xml";
	string mReadXmlPath3 = "XML/Language/b_shop_pub_preview_tb.xml";

	public static HRXmlShop GetInstance()
	{
		if( mInstance == null )
		{
			mInstance = new HRXmlShop();
		}
		return mInstance;
	}
	public HRXmlShop()
	{

	}

#region 异步加载=====

	/// <summary>
	/// Loads the item table and then the gift table, one after the other, because each yield waits
	/// for the nested coroutine to finish. A table that already has entries is skipped. When
	/// GTXml.isReadXML is false nothing loads here and the getters fall back to SQLite.
	/// </summary>
	public IEnumerator ReadXmlDataAsyncLoadingStart()
	{
		if( GTXml.isReadXML )
		{
			if( DicShopPropsXmlInfo.Count < 1 )
			{
				yield return HRSceneManager.GetInstance().StartCoroutine( LoadXmlAsync(mReadXmlPath1) );
			}

			if( DicShopGiftXmlInfo.Count < 1 )
			{
				yield return HRSceneManager.GetInstance().StartCoroutine( LoadXmlAsync(mReadXmlPath2) );
			}
		}
	}

	/// <summary>
	/// Loads the preview table on its own, with the same gating and skip-if-filled rule as the
	/// start loader.
	/// </summary>
	public IEnumerator ReadXmlDataAsyncLoadingEnd()
	{
		if( GTXml.isReadXML )
		{
			if ( mDicShopPreviewXmlInfo.Count < 1 )
			{
				yield return HRSceneManager.GetInstance().StartCoroutine( LoadXmlAsync(mReadXmlPath3) );
			}
		}
	}

	/// <summary>
	/// Loads the text asset at path, walks its XML, and hands each RECORD element to the parser
	/// chosen by path. It yields after every GTXml.PerReadLineNum records to spread the parsing
	/// over frames. For example, with 50 per batch and 120 records it yields after records 50 and
	/// 100, and once more at the end. Afterwards it drops its references and unloads the resource
	/// by the holder's name.
	/// </summary>
	IEnumerator LoadXmlAsync(string path)
	{
		GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder(); 

		// Waits for the asynchronous load; holder.obj receives the asset, or stays null on
		// failure.
		yield return HRSceneManager.GetInstance().StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(TextAsset) ) );

		if( holder != null && holder.obj != null )
		{
			mReadLineNum = 0;

			TextAsset xmlTxt = holder.obj as TextAsset;
			StringReader sr = new StringReader( xmlTxt.text );
			XmlReader reader = new XmlTextReader( sr );
			// Only start elements named RECORD are data rows, and the reader sits on that element
			// when a parser is called so the parser can read its attributes.
			while( reader.Read() )
			{
				if( reader.NodeType == XmlNodeType.Element )
				{
					if( reader.LocalName == "RECORD" )
					{
						if( path == mReadXmlPath1 )
						{
							ReadShopPropsXml( reader );
						}
						else if( path == mReadXmlPath2 )
						{
							ReadShopGiftXml( reader );
						}		
						else if( path == mReadXmlPath3 )
						{
							ReadShopPreviewXml( reader );
						}						
						
						++mReadLineNum;
						
						// GTXml.PerReadLineNum must be nonzero, or the modulo throws
						// DivideByZeroException.
						if( mReadLineNum%GTXml.PerReadLineNum == 0 )
						{
							yield return 1;
						}
					}
				}
			}
			// The readers are closed only after every record has been parsed; an exception inside
			// a parser would skip these closes and the unload.
			sr.Close();
			reader.Close();
			
			xmlTxt = null;
			holder.obj = null;

			// Runs after parsing and after the asset references have been cleared.
			GTResourceManager.UnloadAssetBundle( holder.Name , true );
		}
		else
		{
			// On a failed load the dictionary stays empty, so the matching SQL fill runs on the
			// first getter call.
			Debug.LogError("LoadXmlAsync Null/Path=" + path);
		}

		// Both branches finish with one more frame wait.
		yield return 1;
	}
#endregion

#region 来自SqlDB的函数

#region item添加

	/// <summary>
	/// Fills items from the SQLite table b_shop_tb only while the dictionary is empty. Every item
	/// getter calls it, so after the first fill it does nothing. No name column is read here;
	/// GoodsName comes only from the HRXmlProps lookup and stays unset when that returns null.
	/// </summary>
	void AddSqlDicShopPropsXmlInfo()
	{
		if (DicShopPropsXmlInfo.Count <= 0)
		{
			SQLiteQuery sql = GTXml.GetInstance().GetSQLiteQuery( "b_shop_tb" );
			
			DicShopPropsXmlInfo.Clear();
			
			while( sql.Step() )
			{
				ShopPropsXmlInfo SHOPProps = new ShopPropsXmlInfo();

				SHOPProps.GoodsID = sql.GetInteger("ID");
				SHOPProps.Basic = sql.GetInteger("Basic");
				SHOPProps.Vip0 = sql.GetInteger("VIP0");
				SHOPProps.Vip1 = sql.GetInteger("VIP1");
				SHOPProps.Vip2 = sql.GetInteger("VIP2");
				SHOPProps.Vip3 = sql.GetInteger("VIP3");
				SHOPProps.Vip4 = sql.GetInteger("VIP4");
				SHOPProps.Vip5 = sql.GetInteger("VIP5");
				SHOPProps.Vip6 = sql.GetInteger("VIP6");
				SHOPProps.Vip7 = sql.GetInteger("VIP7");
				SHOPProps.Vip8 = sql.GetInteger("VIP8");
				SHOPProps.Vip9 = sql.GetInteger("VIP9");
				SHOPProps.Vip10 = sql.GetInteger("VIP10");
				SHOPProps.Variable = sql.GetInteger("Variable");
				
				// The first row for a GoodsID wins, and later rows with the same ID are dropped
				// without a warning.
				if( !DicShopPropsXmlInfo.ContainsKey(SHOPProps.GoodsID) )
				{
					PropsData props = HRXmlProps.GetInstance().GetPropsDataForID(SHOPProps.GoodsID);
					if (props != null)
					{
						SHOPProps.GoodsName = props.Name;
					}
					DicShopPropsXmlInfo.Add(SHOPProps.GoodsID, SHOPProps);
				}
			}
		}

	}

	/// <summary>
	/// Parses one RECORD's attributes into a new ShopPropsXmlInfo, and attributes with other names
	/// are ignored. When a value fails to parse, the field gets 0 (int.TryParse writes 0 on
	/// failure) and a warning is logged. A missing attribute leaves the field at whatever the type
	/// sets by default.
	/// </summary>
	void ReadShopPropsXml( XmlReader reader )
	{
		ShopPropsXmlInfo SHOPProps = new ShopPropsXmlInfo();
		
		for( int i = 0; i < reader.AttributeCount; ++i )
		{
			// Positions the reader on attribute i so that Name and Value refer to it. The reader
			// is left on the last attribute, and the caller's next Read moves past the element.
			reader.MoveToAttribute( i );
			if( reader.Name == "ID" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.GoodsID) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "Name" )
			{
				SHOPProps.GoodsName = reader.Value;
			}
			else if( reader.Name == "Basic" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Basic) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "VIP0" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Vip0) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "VIP1" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Vip1) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			
			else if( reader.Name == "VIP2" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Vip2) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "VIP3" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Vip3) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "VIP4" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Vip4) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}

			}
			else if( reader.Name == "VIP5" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Vip5) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			
			else if( reader.Name == "VIP6" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Vip6) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "VIP7" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Vip7) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "VIP8" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Vip8) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}

			}
			else if( reader.Name == "VIP9" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Vip9) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "VIP10" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Vip10) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "Variable" )
			{
				if( !int.TryParse(reader.Value, out SHOPProps.Variable) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
		}
		
		// A known GoodsID replaces the XML Name attribute with the props name, so the XML name
		// survives only when HRXmlProps has no match. Duplicate IDs are dropped, as in the SQL
		// path.
		if( !DicShopPropsXmlInfo.ContainsKey(SHOPProps.GoodsID) )
		{
			PropsData props = HRXmlProps.GetInstance().GetPropsDataForID(SHOPProps.GoodsID);
			if (props != null)
			{
				SHOPProps.GoodsName = props.Name;
			}
			DicShopPropsXmlInfo.Add(SHOPProps.GoodsID, SHOPProps);
		}
	}	
#endregion
#region 礼包添加

	/// <summary>
	/// Fills gifts from SQLite. Each of the six ID/Numb column pairs becomes one GiftInfo slot, and
	/// the flat ID1..Numb6 fields are kept as read. The zero guards below copy only nonzero values
	/// into the slots.
	/// </summary>
	void AddSqlDicShopGiftXmlInfo()
	{
		if (DicShopGiftXmlInfo.Count <= 0)
		{
			SQLiteQuery sql = GTXml.GetInstance().GetSQLiteQuery( "b_shop_gift_tb" );
			
			DicShopGiftXmlInfo.Clear();
			
			while( sql.Step() )
			{
				ShopGiftXmlInfo GiftXmlInfo = new ShopGiftXmlInfo();
				ShopGiftXmlInfo.GiftInfo item1 = new ShopGiftXmlInfo.GiftInfo();
				ShopGiftXmlInfo.GiftInfo item2 = new ShopGiftXmlInfo.GiftInfo();
				ShopGiftXmlInfo.GiftInfo item3 = new ShopGiftXmlInfo.GiftInfo();
				ShopGiftXmlInfo.GiftInfo item4 = new ShopGiftXmlInfo.GiftInfo();
				ShopGiftXmlInfo.GiftInfo item5 = new ShopGiftXmlInfo.GiftInfo();
				ShopGiftXmlInfo.GiftInfo item6 = new ShopGiftXmlInfo.GiftInfo();
				
				GiftXmlInfo.GiftID = sql.GetInteger("ID");
				GiftXmlInfo.GiftName = sql.GetString("Name");
				GiftXmlInfo.Vip = sql.GetInteger("Vip");
				GiftXmlInfo.Price = sql.GetInteger("Price");
				GiftXmlInfo.Value = sql.GetInteger("Value");
				
				GiftXmlInfo.ID1 = sql.GetInteger("ID1");
				if( GiftXmlInfo.ID1 != 0 )
				{
					item1.ID = GiftXmlInfo.ID1;
				}
				
				GiftXmlInfo.Numb1 = sql.GetInteger("Numb1");
				if( GiftXmlInfo.Numb1 != 0 )
				{
					item1.Num = GiftXmlInfo.Numb1;
				}
				
				GiftXmlInfo.ID2 = sql.GetInteger("ID2");
				if( GiftXmlInfo.ID2 != 0 )
				{
					item2.ID = GiftXmlInfo.ID2;
				}
				
				GiftXmlInfo.Numb2 = sql.GetInteger("Numb2");
				if( GiftXmlInfo.Numb2 != 0 )
				{
					item2.Num = GiftXmlInfo.Numb2;
				}
				
				GiftXmlInfo.ID3 = sql.GetInteger("ID3");
				if( GiftXmlInfo.ID3 != 0 )
				{
					item3.ID = GiftXmlInfo.ID3;
				}
				
				GiftXmlInfo.Numb3 = sql.GetInteger("Numb3");
				if( GiftXmlInfo.Numb3 != 0 )
				{
					item3.Num = GiftXmlInfo.Numb3;
				}
				
				GiftXmlInfo.ID4 = sql.GetInteger("ID4");
				if( GiftXmlInfo.ID4 != 0 )
				{
					item4.ID = GiftXmlInfo.ID4;
				}
				
				GiftXmlInfo.Numb4 = sql.GetInteger("Numb4");
				if( GiftXmlInfo.Numb4 != 0 )
				{
					item4.Num = GiftXmlInfo.Numb4;
				}
				
				GiftXmlInfo.ID5 = sql.GetInteger("ID5");
				if( GiftXmlInfo.ID5 != 0 )
				{
					item5.ID = GiftXmlInfo.ID5;
				}
				
				GiftXmlInfo.Numb5 = sql.GetInteger("Numb5");
				if( GiftXmlInfo.Numb5 != 0 )
				{
					item5.Num = GiftXmlInfo.Numb5;
				}
				
				GiftXmlInfo.ID6 = sql.GetInteger("ID6");
				if( GiftXmlInfo.ID6 != 0 )
				{
					item6.ID = GiftXmlInfo.ID6;
				}
				
				GiftXmlInfo.Numb6 = sql.GetInteger("Numb6");
				if( GiftXmlInfo.Numb6 != 0 )
				{
					item6.Num = GiftXmlInfo.Numb6;
				}
				
				// A slot enters GiftInfoList only when both its ID and its count are nonzero, and
				// slots are appended in the order 1 to 6. For example, ID3=2001 with Numb3=0
				// leaves slot 3 out, so the list holds slots 1, 2, 4, 5 and 6 without a gap.
				if (item1.ID != 0 && item1.Num != 0)
					GiftXmlInfo.GiftInfoList.Add(item1);
				if (item2.ID != 0 && item2.Num != 0)
					GiftXmlInfo.GiftInfoList.Add(item2);
				if (item3.ID != 0 && item3.Num != 0)
					GiftXmlInfo.GiftInfoList.Add(item3);
				if (item4.ID != 0 && item4.Num != 0)
					GiftXmlInfo.GiftInfoList.Add(item4);
				if (item5.ID != 0 && item5.Num != 0)
					GiftXmlInfo.GiftInfoList.Add(item5);
				if (item6.ID != 0 && item6.Num != 0)
					GiftXmlInfo.GiftInfoList.Add(item6);
				
				// The first row for a GiftID wins, and later rows with the same ID are ignored.
				if( !DicShopGiftXmlInfo.ContainsKey(GiftXmlInfo.GiftID) )
				{
					DicShopGiftXmlInfo.Add( GiftXmlInfo.GiftID, GiftXmlInfo );
				}
			}
		}
	}
	
	/// <summary>
	/// Parses one gift RECORD. ID/Numb attributes with an empty value are passed over by the
	/// string.Empty test, so they log nothing and leave their slot untouched. A value that fails to
	/// parse logs a warning, sets the flat field to 0, and is not copied into its slot. Slots are
	/// assembled only after all attributes are read, so attribute order does not matter.
	/// </summary>
	void ReadShopGiftXml( XmlReader reader )
	{
		ShopGiftXmlInfo GiftXmlInfo = new ShopGiftXmlInfo();
		ShopGiftXmlInfo.GiftInfo item1 = new ShopGiftXmlInfo.GiftInfo();
		ShopGiftXmlInfo.GiftInfo item2 = new ShopGiftXmlInfo.GiftInfo();
		ShopGiftXmlInfo.GiftInfo item3 = new ShopGiftXmlInfo.GiftInfo();
		ShopGiftXmlInfo.GiftInfo item4 = new ShopGiftXmlInfo.GiftInfo();
		ShopGiftXmlInfo.GiftInfo item5 = new ShopGiftXmlInfo.GiftInfo();
		ShopGiftXmlInfo.GiftInfo item6 = new ShopGiftXmlInfo.GiftInfo();
		
		for( int i = 0; i < reader.AttributeCount; ++i )
		{
			reader.MoveToAttribute( i );
			if( reader.Name == "ID" )
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.GiftID) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "Name" )
			{
				GiftXmlInfo.GiftName = reader.Value;
			}
			else if( reader.Name == "Vip" )
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.Vip) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "Price" )
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.Price) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "Value" )
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.Value) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}

			}
			
			else if( reader.Name == "ID1" && reader.Value != string.Empty)
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.ID1) && reader.Value != string.Empty)
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}else{
					item1.ID = GiftXmlInfo.ID1;
				}
			}
			else if( reader.Name == "Numb1" && reader.Value != string.Empty)
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.Numb1) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}else{
					item1.Num = GiftXmlInfo.Numb1;
				}
			}
			else if( reader.Name == "ID2" && reader.Value != string.Empty)
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.ID2) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}else{
					item2.ID = GiftXmlInfo.ID2;
				}
			}
			else if( reader.Name == "Numb2" && reader.Value != string.Empty)
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.Numb2) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}else{
					item2.Num = GiftXmlInfo.Numb2;
				}
			}
			else if( reader.Name == "ID3" && reader.Value != string.Empty)
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.ID3) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}else{
					item3.ID = GiftXmlInfo.ID3;
				}
			}
			else if( reader.Name == "Numb3" && reader.Value != string.Empty)
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.Numb3) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}else{
					item3.Num = GiftXmlInfo.Numb3;
				}

			}
			else if( reader.Name == "ID4" && reader.Value != string.Empty)
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.ID4) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}else{
					item4.ID = GiftXmlInfo.ID4;
				}
			}
			else if( reader.Name == "Numb4" && reader.Value != string.Empty)
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.Numb4) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}else{
					item4.Num = GiftXmlInfo.Numb4;
				}
			}
			else if( reader.Name == "ID5" && reader.Value != string.Empty)
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.ID5) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}else{
					item5.ID = GiftXmlInfo.ID5;
				}
			}
			else if( reader.Name == "Numb5" && reader.Value != string.Empty)
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.Numb5) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}else{
					item5.Num = GiftXmlInfo.Numb5;
				}
			}
			else if( reader.Name == "ID6" && reader.Value != string.Empty)
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.ID6) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}else{
					item6.ID = GiftXmlInfo.ID6;
				}
			}
			else if( reader.Name == "Numb6" && reader.Value != string.Empty)
			{
				if( !int.TryParse(reader.Value, out GiftXmlInfo.Numb6) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}else{
					item6.Num = GiftXmlInfo.Numb6;
				}
			}
		}
		
		// Same filter as the SQL path: a slot needs both a nonzero ID and a nonzero Num to be
		// listed.
		if (item1.ID != 0 && item1.Num != 0)
			GiftXmlInfo.GiftInfoList.Add(item1);
		if (item2.ID != 0 && item2.Num != 0)
			GiftXmlInfo.GiftInfoList.Add(item2);
		if (item3.ID != 0 && item3.Num != 0)
			GiftXmlInfo.GiftInfoList.Add(item3);
		if (item4.ID != 0 && item4.Num != 0)
			GiftXmlInfo.GiftInfoList.Add(item4);
		if (item5.ID != 0 && item5.Num != 0)
			GiftXmlInfo.GiftInfoList.Add(item5);
		if (item6.ID != 0 && item6.Num != 0)
			GiftXmlInfo.GiftInfoList.Add(item6);
		
		// Later records with an ID that is already stored are discarded.
		if( !DicShopGiftXmlInfo.ContainsKey(GiftXmlInfo.GiftID) )
		{
			DicShopGiftXmlInfo.Add( GiftXmlInfo.GiftID, GiftXmlInfo );
		}
	}
#endregion
#region 预览武将

	/// <summary>
	/// Fills previews from SQLite. HeroStar is used only when HRXmlMilitaryGeneral has no matching
	/// general; otherwise star, icon, name and quality are all taken from the general's data.
	/// </summary>
	void AddSqlDicShopPreviewXmlInfo()
	{
		if (mDicShopPreviewXmlInfo.Count <= 0)
		{
			SQLiteQuery sql = GTXml.GetInstance().GetSQLiteQuery( "b_shop_pub_preview_tb" );
			
			mDicShopPreviewXmlInfo.Clear();
			
			while( sql.Step() )
			{
				MilitaryGeneralData results = new MilitaryGeneralData();
				
				results.GeneralId = sql.GetInteger("HeroID");
				results.Star = sql.GetInteger("HeroStar");
				results.GeneralType = sql.GetInteger("HeroType");

				// Builds the composite key that the XML path and GetShopPreviewListByType also
				// rely on; the first row for each id/type pair wins.
				if (!mDicShopPreviewXmlInfo.ContainsKey(results.GeneralId + "_" + results.GeneralType))
				{
					MilitaryGeneralData data = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(results.GeneralId);
					if (data != null)
					{
						results.Star = data.Star;
						results.IconImageID = data.IconImageID;
						results.Name = data.Name;
						results.Quality = data.Quality;
					}
					mDicShopPreviewXmlInfo.Add(results.GeneralId + "_" + results.GeneralType, results);
				}
			}
		}
	}

	/// <summary>
	/// Parses one preview RECORD. Unlike the SQL path, star is never read from XML, so star and
	/// quality come only from a known general.
	/// </summary>
	void ReadShopPreviewXml( XmlReader reader )
	{
		MilitaryGeneralData results = new MilitaryGeneralData();
		
		for( int i = 0; i < reader.AttributeCount; ++i )
		{
			reader.MoveToAttribute( i );
			if( reader.Name == "HeroID" )
			{
				if( !int.TryParse(reader.Value, out results.GeneralId) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
			else if( reader.Name == "Name" )
			{
				results.Name = reader.Value;
			}
			else if( reader.Name == "HeroType" )
			{
				if( !int.TryParse(reader.Value, out results.GeneralType) )
				{
					Debug.LogWarning( "The value \"" + reader.Value + "\"can't be converted to int ." );
				}
			}
		}
		// When the general is known, its name replaces the XML Name attribute; when it is not, the
		// XML name and the parsed id and type are all that is stored.
		if (!mDicShopPreviewXmlInfo.ContainsKey(results.GeneralId + "_" + results.GeneralType))
		{
			MilitaryGeneralData data = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(results.GeneralId);
			if (data != null)
			{
				results.Star = data.Star;
				results.IconImageID = data.IconImageID;
				results.Name = data.Name;
				results.Quality = data.Quality;
			}
			mDicShopPreviewXmlInfo.Add(results.GeneralId + "_" + results.GeneralType, results);
		}
	}

#endregion

	/// <summary>
	/// Ensures the SQL fill has run, then looks up the item. The stored instance itself is
	/// returned, so changes made by the caller show up in later lookups. A miss logs a warning and
	/// returns null.
	/// </summary>
	public ShopPropsXmlInfo GetShopXmlInfoBuyID( int id )
	{
		AddSqlDicShopPropsXmlInfo();

		// TryGetValue always overwrites results and sets it to null on a miss, so this new object
		// is never returned.
		ShopPropsXmlInfo results = new ShopPropsXmlInfo();
		if( DicShopPropsXmlInfo.TryGetValue(id, out results) )
		{
			return results;
		}
		
		Debug.LogWarning("Warning: Can't find the id of " + id + "items.");
		
		return null;
	}
	/// <summary>
	/// Builds a new list of all items on each access, in the dictionary's enumeration order. It
	/// returns null instead of an empty list when there are no entries, so callers must check for
	/// null.
	/// </summary>
	public List<ShopPropsXmlInfo> GetShopXmlInfoList
	{
		get
		{
			AddSqlDicShopPropsXmlInfo();

			List<ShopPropsXmlInfo> results = new List<ShopPropsXmlInfo>();
			foreach( ShopPropsXmlInfo info in DicShopPropsXmlInfo.Values )
			{
				results.Add( info );
			}
			
			if( results!=null && results.Count>0 )
			{
				return results;
			}
			
			return null;
		}
	}

	/// <summary>
	/// Same pattern as the item lookup: SQL fill if empty, the stored gift on a hit, and a warning
	/// plus null on a miss.
	/// </summary>
	public ShopGiftXmlInfo GetGiftXmlInfoBuyID( int id )
	{
		AddSqlDicShopGiftXmlInfo();

		ShopGiftXmlInfo results = new ShopGiftXmlInfo();
		if( DicShopGiftXmlInfo.TryGetValue(id, out results) )
		{
			return results;
		}
		
		Debug.LogWarning("Warning: Can't find the id of " + id + "items.");
		
		return null;
	}
	/// <summary>
	/// Returns a fresh list of all gifts, or null when there are none.
	/// </summary>
	public List<ShopGiftXmlInfo> GetGiftXmlInfolList
	{
		get
		{
			AddSqlDicShopGiftXmlInfo();

			List<ShopGiftXmlInfo> results = new List<ShopGiftXmlInfo>();
			foreach( ShopGiftXmlInfo info in DicShopGiftXmlInfo.Values )
			{
				results.Add( info );
			}
			
			if( results!=null && results.Count>0 )
			{
				return results;
			}
			
			return null;
		}
	}

	/// <summary>
	/// Scans every preview entry on each call and keeps those whose GeneralType equals type; it
	/// returns null when none match.
	/// </summary>
	public List<MilitaryGeneralData> GetShopPreviewListByType(int type)
	{
		AddSqlDicShopPreviewXmlInfo();

		List<MilitaryGeneralData> results = new List<MilitaryGeneralData>();
		foreach( MilitaryGeneralData info in mDicShopPreviewXmlInfo.Values )
		{
			if (info.GeneralType == type )
			{
				results.Add(info);
			}
		}
		
		if (results != null && results.Count > 0)
		{
			return results;
		}
		return null;
	}
#endregion
}
