/*
 * Field records for shop, gift, recharge and reward rows; the only behaviour is PropsData.Clone, a
 * shallow copy. Each list is created empty with its instance. ShopGiftXmlInfo keeps six numbered
 * ID/Numb pairs beside its GiftInfo list, and nothing here keeps the two in step.
 */
using System;
using System.Collections.Generic;

namespace PublicClass
{
	public class PropsData
	{
		public int ItemID;
		public string Name;
		public int Type;
		public int Quality;
		public int EquipQuaLevel;
		public string Depict;
		public string Function;
		public int Use;
		public int value;
		public int PileLimit;
		public int ImageID;
		public int IconID;
		public int FinishedProductID;

		/// <summary>
		/// MemberwiseClone copies every field. All fields here are ints or immutable strings, so
		/// changing the copy never changes the original.
		/// </summary>
		public PropsData Clone()
		{
			return (PropsData)MemberwiseClone();
		}
	}

	public class MysteryShopData
	{
		public int OnlyId;
		public int Id;
		public int Typ;
		public int Nums;
		public int BuyNum;
		/// <summary>
		/// Unlike the other string fields in these classes, this one starts as the empty string, so
		/// Name is never null on a fresh instance.
		/// </summary>
		public string Name = string.Empty;
		public int ImgId;
		public int Jade;
		public int RoleMoney;
		public int CompleteId;
		public int index;
	}

	public class ShopGiftInfo
	{
		public int GiftID;
		public int GiftStatus;
	}

	public class ShopGiftXmlInfo
	{
		public int GiftID;
		public string GiftName;
		public int Vip;
		public int Price;
		public int Value;
		public int ID1;
		public int Numb1;
		public int ID2;
		public int Numb2;
		public int ID3;
		public int Numb3;
		public int ID4;
		public int Numb4;
		public int ID5;
		public int Numb5;
		public int ID6;
		public int Numb6;
		public List<GiftInfo> GiftInfoList = new List<GiftInfo>();

		public class GiftInfo
		{
			public int ID;
			public int Num;
		}
	}

	public class ShopPropsInfo
	{
		public int PropsID;
		public int PropsNum;
	}

	public class ShopPropsXmlInfo
	{
		public int GoodsID;
		public string GoodsName;
		public int Basic;
		public int Variable;
		/// <summary>
		/// There are eleven separate fields, Vip0 to Vip10, rather than an array, so there is no
		/// index to pick one by level.
		/// </summary>
		public int Vip0;
		public int Vip1;
		public int Vip2;
		public int Vip3;
		public int Vip4;
		public int Vip5;
		public int Vip6;
		public int Vip7;
		public int Vip8;
		public int Vip9;
		public int Vip10;
	}

	public class Recharge
	{
		public int Id;
		public int Prices;
		public int Gold;
		public int IconId;
		public int State;
		public string Name;
		public string Description;
		public string Money;
		public string Type;
	}

	public class VipDic
	{
		public int LevelsNum;
		public int LevelsExp;
		public List<string> Vipdic = new List<string>();
	}

	public class WelfareActivities
	{
		public string Time;
		public int Type;
		public string Tiele;
		public List<string> ConList = new List<string>();
	}

	public class RewardData
	{
		public int RewardId;
		public int RewardNum;
	}
}
