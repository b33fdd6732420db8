/*
 * Keeps the client-side state of treasure items and their chips, the opponent list for chip
 * looting, ten-loot results and a free-loot timer, and exchanges it with the server. Each Send
 * method stores the caller's notification name, packs short-keyed parameters into JSON and posts a
 * MessageData to "SendPhpMessage". The matching Process...Back handler, registered in the
 * constructor, parses the reply, updates fields and posts the ResultData to the stored name. Each
 * request kind has a single stored return name, so a reply always goes to the name stored last.
 * The full item list loads in a chain: a count request, a seed of four default items, then pages
 * until enough owned chips are known.
 */
using UnityEngine;
using System.Collections.Generic;


public class HRLogicIndiana : GTLogic
{
	/// <summary>
	/// Notification name that receives the final result of the full-list chain started by
	/// SendGetIndianaListAllData; every end of that chain posts to it.
	/// </summary>
	private string mReturnGetIndianaListAllDataFunction;
	private string mReturnGetIndianaListNumFunction;
	/// <summary>
	/// Set from key "a" of the count reply; paging stops once this many chips with a positive count
	/// are known.
	/// </summary>
	private int mIndianaListAllNum; //宝物碎片的总个数
	/// <summary>
	/// Set from key "b"; sent as the page size of each page request and added to the start index to
	/// get the clamped end index.
	/// </summary>
	private int mIndianaListRequestNum; //宝物碎片每一组的总个数
	private string mReturnGetIndianaListDataFunction;
	private string mReturnIndianaMixFunction;

    /// <summary>
    /// Chooses which current-item id GetMainIndianaId and SetMainIndianaId use: false picks
    /// mMainIndianaId1, true picks mMainIndianaId2.
    /// </summary>
    protected bool mIndianaType = true;

    /// <summary>
    /// Defaults restored by OnClearData and, for the active slot, by InitIndianaNumAndId when no
    /// chip of the current item is owned.
    /// </summary>
    protected int mMainIndianaId1 = 14000;
    protected int mMainIndianaId2 = 15000;

    /// <summary>
    /// Set only through SetIndianaMixType, which also shows or hides the waiting scene.
    /// </summary>
    protected bool mIndianaMixType = false;//有配方时动画类型判断
	private int mReturnFreeWarOpenDataSign;
	private string mReturnFreeWarOpenDataFunction;
	/// <summary>
	/// Opponent passed to the last SendIndianaChipLootData; read by the loot reply handler and by
	/// ReturnModifyGeneralPositionBack, so it must be set before those run.
	/// </summary>
	private PublicClass.IndianaRpgData mReturnIndianaChipLootData;
	private string mReturnIndianaChipLootDataFunction;
	private string mReturnGetIndianaRpgListDataFunction;
	/// <summary>
	/// Static chip id sent with loot, opponent-list and ten-loot requests; set through
	/// SetMainIndianaChipId and not reset by OnClearData.
	/// </summary>
	public static int mMainIndianaId;
	/// <summary>
	/// Overwritten by the free-war and count replies, set to 0 after a successful free loot, and
	/// lowered by one on each OnDeltaUpdate call until it reaches 0.
	/// </summary>
	private int mIndianaLessTime; //宝物免费次数
	private int mIndianaLessNum; //合成宝物次数
	private int mSnatchtimes; //出现点击完毕的次数
	private int mDebrisNum; //出现点击完毕的次数碎片数量
	private string mReturnIndianaTenFunction;
	//10次完毕数据------------------
    private List<PublicClass.IndianaDataTen> mIndianaTenList = new List<PublicClass.IndianaDataTen>();
    private List<PublicClass.IndianaDataTen> mIndianaTenGiftList = new List<PublicClass.IndianaDataTen>();

	/// <summary>
	/// Items keyed by equipment id; each item's ChipList holds the same chip objects as
	/// mDicIndianaChipData, so a change to a chip count shows in both.
	/// </summary>
	protected Dictionary<long, PublicClass.IndianaData> mDicIndianaData = new Dictionary<long, PublicClass.IndianaData>();
	
	/// <summary>
	/// Chips keyed by chip id; its entries with ChipNum above 0 are what the paging loop counts.
	/// </summary>
	protected Dictionary<long, PublicClass.IndianaChipData> mDicIndianaChipData = new Dictionary<long, PublicClass.IndianaChipData>();
	
	/// <summary>
	/// Opponents keyed by id, rebuilt on each successful list reply.
	/// </summary>
	protected Dictionary<long, PublicClass.IndianaRpgData> mDicIndianaRpgData = new Dictionary<long, PublicClass.IndianaRpgData>();
	
	public HRLogicIndiana()
	{
		// Replies reach this object only under the names registered here, so registration has to
		// happen before any request is sent.
		RegisterMessage();
	}
	protected static HRLogicIndiana mHRLogicIndiana = null;
	/// <summary>
	/// Creates the shared instance on first use; its constructor then registers the reply handlers.
	/// </summary>
	public static HRLogicIndiana GetHRLogicIndiana()
	{
		if( mHRLogicIndiana == null )
		{
			mHRLogicIndiana = InstanceLogic<HRLogicIndiana>();
		}
		return mHRLogicIndiana;
	}
	/// <summary>
	/// Resets items, chips, free time and the current-item selection; the opponent list, ten-loot
	/// lists, last loot target and static chip id are left as they are.
	/// </summary>
	protected override void OnClearData()
	{
		base.OnClearData();
		if( DebugLogSwitch )
		{
		}
		
		mDicIndianaData.Clear();
		mDicIndianaChipData.Clear();
		mDicIndianaData = new Dictionary<long, PublicClass.IndianaData>();
		mIndianaLessTime = 0;

        mMainIndianaId1 = 14000;
        mMainIndianaId2 = 15000;
        mIndianaType = true;
        mIndianaMixType = false;
    }
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver( this, "ProcessGetIndianaListGetNumBack" );
		NotificationCenter.DefaultCenter().AddObserver( this, "ProcessGetIndianaListGetDataBack" );
		NotificationCenter.DefaultCenter().AddObserver( this, "ProcessGetIndianaListNumBack" );
		NotificationCenter.DefaultCenter().AddObserver( this, "ProcessGetIndianaListDataBack" );
		NotificationCenter.DefaultCenter().AddObserver( this, "ProcessIndianaMixBack" );
		NotificationCenter.DefaultCenter().AddObserver( this, "ProcessFreeWarOpenDataBack" );
		NotificationCenter.DefaultCenter().AddObserver( this, "ProcessGetIndianaRpgListDataBack" );
		NotificationCenter.DefaultCenter().AddObserver( this, "ProcessIndianaChipLootDataBack" );
		NotificationCenter.DefaultCenter().AddObserver( this, "ReturnModifyGeneralPositionBack" );
		NotificationCenter.DefaultCenter().AddObserver( this, "ProcessIndianaTenBack" );
	}

	/// <summary>
	/// Listens for the server push G_GIFTPACK_UPDATE, routed to ProcessGiftPackUpData; this is
	/// separate from the constructor, so the push is not handled until this runs.
	/// </summary>
	public  void RegisterOnlyReceiveMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGiftPackUpData");
		HRServerManager.GetInstance().AddMessageToDic(global::SERVERMESSAGE.G_GIFTPACK_UPDATE.ToString(),"ProcessGiftPackUpData",true);
	}

	/// <summary>
	/// On a successful gift-pack push, reloads the whole item list and reports to
	/// "ReturnProcessRepete"; a failed push does nothing.
	/// </summary>
	private void ProcessGiftPackUpData(Notification ev)
	{


		ResultData nfData = (ResultData)ev.data;

		if(nfData.Result == (int)Constant.OperationResult.SUCCEED)
		{

			SendGetIndianaListAllData("ReturnProcessRepete");
						
		}






	}
	
	/// <summary>
	/// Entry to the full reload: records where the final result goes, then asks for the counts; the
	/// reply handlers continue the chain.
	/// </summary>
	public void SendGetIndianaListAllData( string returnFunction )
	{
		mReturnGetIndianaListAllDataFunction = returnFunction;
		SendGetIndianaListNum( "ProcessGetIndianaListGetNumBack" );
	}
	
	/// <summary>
	/// Runs after the counts arrive. On success it empties both dictionaries, seeds the four
	/// default items and asks for the first page. On failure the chain stops and reports to the
	/// caller with KeyMsg set to the count message.
	/// </summary>
	private void ProcessGetIndianaListGetNumBack( Notification ev )
	{
		ResultData nfData = (ResultData)ev.data;
		if (nfData.Result == (int)Constant.OperationResult.SUCCEED)
		{
			mDicIndianaData.Clear();
			mDicIndianaChipData.Clear();
			
			// After the clears Count is 0, so starIndex is always 1 here; total 25 with page size
			// 10 gives 1 and 10, total 6 gives 1 and 6.
			int starIndex = mDicIndianaData.Count + 1;
			int endIndex = mDicIndianaData.Count + mIndianaListRequestNum;
			
			if (endIndex>mIndianaListAllNum)
			{
				endIndex = mIndianaListAllNum;
			}
            // Seeding comes after the clear and before the first page, so a server entry for a
            // seeded chip replaces its default entry instead of being wiped.
            BuildNewmDicIndianaData ();
			SendGetIndianaListData( starIndex , endIndex , "ProcessGetIndianaListGetDataBack" );
		}
		
		else
		{
			nfData.KeyMsg = SERVERMESSAGE.G_INDIANA_INIT1.ToString();		
			NotificationCenter.DefaultCenter().PostNotification( this, mReturnGetIndianaListAllDataFunction , nfData );
		}
	}
	
	/// <summary>
	/// Runs after each page is merged. It counts chips with a positive count and asks for the next
	/// page while that count is below the total, starting just after the count. Once the count
	/// reaches the total, or on any failure, it reports to the caller.
	/// </summary>
	private void ProcessGetIndianaListGetDataBack( Notification ev )
	{
		ResultData nfData = (ResultData)ev.data;
		if( DebugLogSwitch )
		{
			Debug.Log( "Code=" + nfData.Result + "/DicCount=" +  mDicIndianaData.Count + "/AllNum=" + mIndianaListAllNum );
		}
		if (nfData.Result == (int)Constant.OperationResult.SUCCEED)
		{
			// Seeded chips with count 0 are not counted. Example: total 25, page 10 and 10 owned
			// chips known give a request from 11 to 20; 20 known then give 21 to 25 after
			// clamping.
			int startNum = 0;

			foreach( PublicClass.IndianaChipData data in mDicIndianaChipData.Values )
			{
				if(data.ChipNum>0)
				{
				startNum = startNum+1;
				}

			}
		
			int starIndex;
			int endIndex;
			if (startNum < mIndianaListAllNum)
			{
                starIndex = startNum + 1;
                endIndex = startNum + mIndianaListRequestNum;
                if (endIndex > mIndianaListAllNum)
                {
                    endIndex = mIndianaListAllNum;
                }
                SendGetIndianaListData(starIndex, endIndex, "ProcessGetIndianaListGetDataBack");
            }
            else
            {

                nfData.KeyMsg = SERVERMESSAGE.G_INDIANA_INIT1.ToString();
                NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetIndianaListAllDataFunction, nfData);
            }
		}
		else
		{
			
			nfData.KeyMsg = SERVERMESSAGE.G_INDIANA_INIT1.ToString();
			NotificationCenter.DefaultCenter().PostNotification( this, mReturnGetIndianaListAllDataFunction , nfData );
		}
	}
	
	/// <summary>
	/// Sends an empty parameter set; the reply sets the totals and counters in
	/// ProcessGetIndianaListNumBack.
	/// </summary>
	private void SendGetIndianaListNum( string returnFunction )
	{
		mReturnGetIndianaListNumFunction = returnFunction;
		
		Dictionary<string, string> dicParam = new Dictionary<string, string>();
		
		string param = PublicFunction.TransToJson(dicParam);
		MessageData msgData = new MessageData(SERVERMESSAGE.G_INDIANA_INIT1 , "ProcessGetIndianaListNumBack" , param , false);
		NotificationCenter.DefaultCenter().PostNotification( this , "SendPhpMessage" , msgData );
	}
	
	/// <summary>
	/// On success reads total chips "a", page size "b", free time "c" and mix count "d"; the reply
	/// is forwarded on success or failure so the chain can react.
	/// </summary>
	private void ProcessGetIndianaListNumBack( Notification ev )
	{
		ResultData nfData = (ResultData)ev.data;
		if( nfData.Result == (int)Constant.OperationResult.SUCCEED)
		{
			Dictionary<string, string> dic = PublicFunction.DecodeJson( nfData.JsonData );
			
			mIndianaListAllNum = PublicFunction.GetIntFromDic(dic,"a");
			mIndianaListRequestNum = PublicFunction.GetIntFromDic(dic,"b");
			mIndianaLessTime = PublicFunction.GetIntFromDic( dic,"c");
			mIndianaLessNum = PublicFunction.GetIntFromDic( dic,"d");
		}
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnGetIndianaListNumFunction , nfData );
	}
	
	/// <summary>
	/// Page request carrying the start index as "a" and the page size as "b"; the stored return
	/// name lets the all-data chain or another caller get the merged result.
	/// </summary>
	private void SendGetIndianaListData( int indexStart, int indexEnd , string returnFunction )
	{
		mReturnGetIndianaListDataFunction = returnFunction;
		
		Dictionary<string, string> dicParam = new Dictionary<string, string>();
		dicParam.Add("a", indexStart.ToString());
		dicParam.Add("b", mIndianaListRequestNum.ToString());
		
		string param = PublicFunction.TransToJson(dicParam);
		MessageData msgData = new MessageData(SERVERMESSAGE.G_INDIANA_INIT , "ProcessGetIndianaListDataBack" , param , false);
		NotificationCenter.DefaultCenter().PostNotification( this , "SendPhpMessage" , msgData );
	}
	
	/// <summary>
	/// Reply section "a" holds one entry per chip with equipment id "b", chip id "a" and count "c";
	/// each is merged through GetNewmDicIndianaData, which replaces any earlier entry for that
	/// chip.
	/// </summary>
	private void ProcessGetIndianaListDataBack( Notification ev )
	{
		ResultData nfData = (ResultData)ev.data;
		if( nfData.Result == (int)Constant.OperationResult.SUCCEED)
		{
			Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic1 = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
			PublicFunction.DecodeJson( nfData.JsonData , out dic1 );
			Dictionary<string, Dictionary<string, string>> dic = PublicFunction.GetDicFromDic( dic1 , "a" );
			foreach( Dictionary<string, string> itemDic in dic.Values )
			{
				int EquipId = PublicFunction.GetIntFromDic( itemDic,"b");
				int ChipId = PublicFunction.GetIntFromDic( itemDic,"a");
				int ChipNum = PublicFunction.GetIntFromDic( itemDic,"c");
				
				GetNewmDicIndianaData( EquipId , ChipId , ChipNum );
			}
		}
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnGetIndianaListDataFunction , nfData );
	}
	
	/// <summary>
	/// Asks the server to combine the chips of the current item, chosen by mIndianaType.
	/// </summary>
	public void SendIndianaMixData( string returnFunction )
	{
		mReturnIndianaMixFunction = returnFunction;
		
		Dictionary<string, string> dicParam = new Dictionary<string, string>();
		dicParam.Add("a", GetMainIndianaId().ToString());
		
		string param = PublicFunction.TransToJson(dicParam);
		MessageData msgData = new MessageData(SERVERMESSAGE.G_INDIANA_MIX , "ProcessIndianaMixBack" , param , false);
		NotificationCenter.DefaultCenter().PostNotification( this , "SendPhpMessage" , msgData );
	}
	
	/// <summary>
	/// Posts the result to the caller and then an "InitDataScript" notification, on success and
	/// failure alike; no local counts change here.
	/// </summary>
	private void ProcessIndianaMixBack( Notification ev )
	{
		ResultData nfData = (ResultData)ev.data;
		if( nfData.Result == (int)Constant.OperationResult.SUCCEED)
		{
		}
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnIndianaMixFunction , nfData );
		NotificationCenter.DefaultCenter().PostNotification( this, "InitDataScript");
    }
    /// <summary>
    /// Mirrors a mix locally by lowering each chip of the current item by one, never below 0. The
    /// item must be in mDicIndianaData or the dictionary indexer throws; since chip objects are
    /// shared, mDicIndianaChipData drops too.
    /// </summary>
    public void RefashMixdata()
    {
        foreach (PublicClass.IndianaChipData data in mDicIndianaData[GetMainIndianaId()].ChipList.Values)
        {
            if (data.ChipNum > 0)
            {
                data.ChipNum--;
            }
        }
    }
	/// <summary>
	/// Shows the waiting scene until the reply arrives; the sign is kept so the reply handler knows
	/// which action was asked.
	/// </summary>
	public void SendFreeWarOpenData( int sign , string returnFunction )
	{
		HRSceneManager.GetInstance().ShowWaitingScene( true );
		mReturnFreeWarOpenDataSign = sign;
		mReturnFreeWarOpenDataFunction = returnFunction;
		
		Dictionary<string, string> dicParam = new Dictionary<string, string>();
		dicParam.Add("a", sign.ToString());
		
		string param = PublicFunction.TransToJson(dicParam);
		MessageData msgData = new MessageData(SERVERMESSAGE.G_INDIANA_FREE_WAR , "ProcessFreeWarOpenDataBack" , param , false);
		NotificationCenter.DefaultCenter().PostNotification( this , "SendPhpMessage" , msgData );
	}
	
	/// <summary>
	/// On success stores the new free time from "a"; with sign 2 it also lowers the mix count by
	/// one and updates a bag entry through HRLogicBag. The waiting scene is hidden on every reply.
	/// </summary>
	private void ProcessFreeWarOpenDataBack( Notification ev )
	{
		ResultData nfData = (ResultData)ev.data;

		if( nfData.Result == (int)Constant.OperationResult.SUCCEED)
		{
			Dictionary<string, string> dic = PublicFunction.DecodeJson( nfData.JsonData );
			mIndianaLessTime = PublicFunction.GetIntFromDic( dic,"a");

			if (mReturnFreeWarOpenDataSign == 2)
			{
				mIndianaLessNum = mIndianaLessNum - 1;

				HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(20011,1);
			}
		}
		HRSceneManager.GetInstance().ShowWaitingScene( false );
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnFreeWarOpenDataFunction , nfData );
	}
	
	/// <summary>
	/// Keeps the opponent for the later battle setup and sends its id, its type and the current
	/// chip id.
	/// </summary>
	public void SendIndianaChipLootData( PublicClass.IndianaRpgData datas  , string returnFunction)
	{
		HRSceneManager.GetInstance().ShowWaitingScene( true );
		
		mReturnIndianaChipLootData = datas;
		mReturnIndianaChipLootDataFunction = returnFunction;
		
		Dictionary<string, string> dicParam = new Dictionary<string, string>();
		dicParam.Add( "a" , datas.Id.ToString() );
		dicParam.Add( "b" , datas.Type.ToString() );
		dicParam.Add( "c" , mMainIndianaId.ToString() );
		
		string param = PublicFunction.TransToJson(dicParam);
		MessageData msgData = new MessageData(SERVERMESSAGE.G_INDIANA_LOOT , "ProcessIndianaChipLootDataBack" , param , false);
		NotificationCenter.DefaultCenter().PostNotification( this , "SendPhpMessage" , msgData );
	}
	
	/// <summary>
	/// A successful free loot (type 1) uses up the free time by setting it to 0. The waiting scene
	/// is hidden here only on failure; on success this handler leaves it shown.
	/// </summary>
	private void ProcessIndianaChipLootDataBack( Notification ev )
	{
		ResultData nfData = (ResultData)ev.data;
		if (nfData.Result == (int)Constant.OperationResult.SUCCEED)
		{

			if (mReturnIndianaChipLootData.Type == 1) //免费抢夺
			{
				mIndianaLessTime = 0;
			}
		}
		else
		{
			HRSceneManager.GetInstance().ShowWaitingScene( false );
		}
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnIndianaChipLootDataFunction , nfData );
	}
	
	/// <summary>
	/// Returns the object stored by the last SendIndianaChipLootData, or null if none has been sent
	/// since the instance was made.
	/// </summary>
	public PublicClass.IndianaRpgData GetReturnIndianaChipLootData()
	{
		return mReturnIndianaChipLootData;
	}
	
	/// <summary>
	/// The waiting scene is shown right after the request is posted and hidden by the reply
	/// handler.
	/// </summary>
	public void SendGetIndianaRpgListData( string returnFunction )
	{
		mReturnGetIndianaRpgListDataFunction = returnFunction;
		
		Dictionary<string, string> dicParam = new Dictionary<string, string>();
		dicParam.Add("a", mMainIndianaId.ToString());
		
		string param = PublicFunction.TransToJson(dicParam);
		MessageData msgData = new MessageData(SERVERMESSAGE.G_INDIANA_LIST , "ProcessGetIndianaRpgListDataBack" , param , false);
		NotificationCenter.DefaultCenter().PostNotification( this , "SendPhpMessage" , msgData );
		
		HRSceneManager.GetInstance().ShowWaitingScene( true );
	}
	
	/// <summary>
	/// Rebuilds the opponent list from an int-keyed reply, one entry per opponent, and hides the
	/// waiting scene whatever the result.
	/// </summary>
	private void ProcessGetIndianaRpgListDataBack( Notification ev )
	{
		ResultData nfData = (ResultData)ev.data;
		if( nfData.Result == (int)Constant.OperationResult.SUCCEED)
		{
			mDicIndianaRpgData.Clear();
			
			Dictionary<int, Dictionary<string, string>> dic = new Dictionary<int, Dictionary<string, string>>();
			PublicFunction.DecodeJson( nfData.JsonData , out dic );
			
			foreach( Dictionary<string, string> itemDic in dic.Values )
			{
				PublicClass.IndianaRpgData data = new PublicClass.IndianaRpgData();
				data.Id = PublicFunction.GetLongFromDic( itemDic,"a");
				data.Name = PublicFunction.GetStringFromDic( itemDic,"b");
				data.Level = PublicFunction.GetIntFromDic( itemDic,"c");
				data.Type = PublicFunction.GetIntFromDic( itemDic,"d");
				data.GeneralId1 = PublicFunction.GetIntFromDic( itemDic,"e");
				data.GeneralId2 = PublicFunction.GetIntFromDic( itemDic,"f");
				data.GeneralId3 = PublicFunction.GetIntFromDic( itemDic,"g");
				// Rate "h" is read as a float and only used to choose a localized rate label for
				// type-2 opponents.
				float prob = PublicFunction.GetFloatFromDic( itemDic,"h");
					data.Star = PublicFunction.GetIntFromDic( itemDic,"i");
				int sexType = PublicFunction.GetIntFromDic( itemDic,"j");
				// Sex code 0 maps to Girl; any other value maps to Boy.
				if (sexType == 0)
				{
					data.SexType = PublicClass.ROLESEXTYPE.Girl;
				}
				else
				{
					data.SexType = PublicClass.ROLESEXTYPE.Boy;
				}

				// The rate is scaled by 100 and truncated. Example: 0.25 gives 25, which lies in
				// 25..30 and yields label 2 with ProbabilityNum 4; 0.5 gives 50, which matches no
				// band.
				int newProb = (int)(prob * 100);
				// Only type-2 opponents get a band from the rate; every other type gets label 1
				// and ProbabilityNum 5.
				if (data.Type == 2)
				{
					if (newProb >= 1 && newProb <= 5)
					{
						data.Probability = PLocalization.Localize("UIBagMainTypeTextProbability5");
						data.ProbabilityNum = 1;
					}
					else if (newProb == 15)
					{
						data.Probability = PLocalization.Localize("UIBagMainTypeTextProbability4");
						data.ProbabilityNum = 2;
					}
					else if (newProb == 20)
					{
						data.Probability = PLocalization.Localize("UIBagMainTypeTextProbability3");
						data.ProbabilityNum = 3;
					}
					else if (newProb >= 25 && newProb <= 30)
					{
						data.Probability = PLocalization.Localize("UIBagMainTypeTextProbability2");
						data.ProbabilityNum = 4;
					}
					else if (newProb == 35)
					{
						data.Probability = PLocalization.Localize("UIBagMainTypeTextProbability1");
						data.ProbabilityNum = 5;
					}
					else
					{
						// Values between the bands, such as 10 or 50, log a warning and leave
						// Probability and ProbabilityNum as constructed.
						Debug.LogWarning("概率异常 = " + newProb);
					}
				}
				else
				{
					data.Probability = PLocalization.Localize("UIBagMainTypeTextProbability1");
					data.ProbabilityNum = 5;
				}
				// Duplicate ids in one reply keep the first entry.
				if (!mDicIndianaRpgData.ContainsKey(data.Id))
				{
					mDicIndianaRpgData.Add( data.Id , data );
				}
			}
		}

		else if(nfData.Result == (int)Constant.OperationResult.FAILED)
		{

		}
		
		HRSceneManager.GetInstance().ShowWaitingScene( false );
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnGetIndianaRpgListDataFunction , nfData );
	}
	
	/// <summary>
	/// If no chip of the current item is owned, resets the active slot to its default, 14000 when
	/// mIndianaType is false and 15000 when true. The current item must exist in mDicIndianaData.
	/// </summary>
	public void InitIndianaNumAndId()
	{
		int startNum = 0;
		foreach( PublicClass.IndianaChipData data in mDicIndianaData[GetMainIndianaId()].ChipList.Values )
		{
			if(data.ChipNum>0)
			{
			startNum = startNum+1;
			}
			
		}
		if (startNum == 0) {
			if (!mIndianaType) {
					mMainIndianaId1 = 14000;
			}
			else
			{
					mMainIndianaId2 = 15000;
			}
		}
	}
	
	/// <summary>
	/// Returns a new list each call, so callers can change it without touching the dictionary; the
	/// opponent objects themselves are shared.
	/// </summary>
	public List<PublicClass.IndianaRpgData> GetAllListIndianaRpgData()
	{		
		List<PublicClass.IndianaRpgData> list = new List<PublicClass.IndianaRpgData>();
		
		foreach( PublicClass.IndianaRpgData data in mDicIndianaRpgData.Values )
		{
			list.Add(data);
		}
		return new List<PublicClass.IndianaRpgData>( list );
	}
	
	/// <summary>
	/// Builds the display order for one item type: first the four seeded items of that type whether
	/// owned or not, then the others with at least one owned chip, grouped by needed chip count 3,
	/// 4, 5, 6 and within each by quality 0 to 5. Items whose chip count or quality falls outside
	/// those values are left out.
	/// </summary>
	public List<PublicClass.IndianaData> GetAllListIndianaData( int type )
    {		
		List<PublicClass.IndianaData> list = new List<PublicClass.IndianaData>();

		//新id排序
		foreach( PublicClass.IndianaData data in mDicIndianaData.Values )
		{
				if(type == data.EquipType )
				{

                // Order within this first group and within each group below follows dictionary
                // enumeration.
                if(data.EquipId == 14000 || data.EquipId == 14001 || data.EquipId == 15000 || data.EquipId == 15001)
						{
								list.Add( data );
						}
				}
		}
		
	// Example: an item needing 4 chips at quality 2 comes after every 3-chip item and after the
	// 4-chip items of quality 0 and 1.
	for(int i = 0;i<=5;i++)
	{
		foreach( PublicClass.IndianaData data in mDicIndianaData.Values )
		{
			if( type == data.EquipType && data.EquipType == type && data.EquipId !=  14000 && data.EquipId !=  14001 && data.EquipId !=  15000 && data.EquipId !=  15001 && data.ChipAllNum == 3 && data.Quality == i)
			{
							if (GetIndianaDataTypeNumLessType(data))
							{
							list.Add( data );
							}
			}
		}
	}

	for(int i = 0;i<=5;i++)
	{
		foreach( PublicClass.IndianaData data in mDicIndianaData.Values )
		{
			if( type == data.EquipType && data.EquipType == type && data.EquipId !=  14000 && data.EquipId !=  14001 && data.EquipId !=  15000 && data.EquipId !=  15001 && data.ChipAllNum == 4 && data.Quality == i)
			{
							if (GetIndianaDataTypeNumLessType(data))
							{
							list.Add( data );
							}
			}
		}
	}

	for(int i = 0;i<=5;i++)
	{
		foreach( PublicClass.IndianaData data in mDicIndianaData.Values )
		{
			if( type == data.EquipType && data.EquipType == type && data.EquipId !=  14000 && data.EquipId !=  14001 && data.EquipId !=  15000 && data.EquipId !=  15001 && data.ChipAllNum == 5 && data.Quality == i)
			{
								if (GetIndianaDataTypeNumLessType(data))
								{
								list.Add( data );
								}
			}
		}
	}

	for(int i = 0;i<=5;i++)
	{
		foreach( PublicClass.IndianaData data in mDicIndianaData.Values )
		{
			if( type == data.EquipType && data.EquipType == type && data.EquipId !=  14000 && data.EquipId !=  14001 && data.EquipId !=  15000 && data.EquipId !=  15001 && data.ChipAllNum == 6 && data.Quality == i)
			{
							if (GetIndianaDataTypeNumLessType(data))
							{
							list.Add( data );
							}
			}
		}
	}
		
		return new List<PublicClass.IndianaData>( list );
	}
	
	/// <summary>
	/// True when any chip of the item has a positive count; an empty chip list gives false.
	/// </summary>
	private bool GetIndianaDataTypeNumLessType( PublicClass.IndianaData data )
	{
		
		foreach( PublicClass.IndianaChipData dataChip in data.ChipList.Values )
		{
			if(dataChip.ChipNum>0)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The int key is widened to long; a missing key is ignored by Dictionary.Remove.
	/// </summary>
	public void DestroyListIndianaData( int key )
	{
		mDicIndianaData.Remove( key );
	}
	
	/// <summary>
	/// Throws KeyNotFoundException when the item is absent, so keys should come from
	/// GetAllListIndianaData.
	/// </summary>
	public PublicClass.IndianaData GetListIndianaData( int key )
	{
		Dictionary<long, PublicClass.IndianaData> mDic = mDicIndianaData;
		return mDic[key];
	}
	
	/// <summary>
	/// Returns the stored chip, shared with its item, when known; otherwise builds a fresh chip
	/// with count 0 from the chip and props tables without storing it, so changes to that copy are
	/// not kept.
	/// </summary>
	public PublicClass.IndianaChipData GetListIndianaChipData( int key )
	{
		PublicClass.IndianaChipData datas = new PublicClass.IndianaChipData();
		Dictionary<long, PublicClass.IndianaChipData> mDic = mDicIndianaChipData;
		if(!mDic.ContainsKey(key))
		{
			datas.ChipID = key;
			datas.ChipNum = 0;
			
			PublicClass.IndianaChipData chipData = HRXmlIndiana.GetInstance().GetIndianaChipDataforID(datas.ChipID);
			if( chipData != null )
			{
				datas.WhereNum = chipData.WhereNum;
				datas.EquipId = chipData.EquipId;
			}
			else
			{
				Debug.LogError( "碎片表查找：碎片ID不存在，Place = " + datas.ChipID );
			}
			
			PublicClass.PropsData propsData = HRXmlProps.GetInstance().GetPropsDataForID(datas.ChipID);
			if( propsData != null )
			{
				datas.ChipQuality = propsData.Quality;
				datas.ChipName = propsData.Name;
				datas.ChipText = propsData.Depict;
			}
			else
			{
				Debug.LogError( "道具表查找：碎片ID不存在，Place = " + datas.ChipID );
			}
			
		}
		else
		{
			datas = mDic[key];
		}
		return datas;
	}
		public bool GetIndianaType()
		{
			return mIndianaType;
		}

		public void SetIndianaType( bool bol )
		{
		mIndianaType = bol;

		}
	public bool GetIndianaMixType()
	{
		return mIndianaMixType;
	}	
	/// <summary>
	/// True shows the waiting scene with a second argument of false; false hides it.
	/// </summary>
	public void SetIndianaMixType( bool bol )
	{
		mIndianaMixType = bol;
		if(mIndianaMixType)
		{
			HRSceneManager.GetInstance().ShowWaitingScene( true , false );
		}
		else
		{
			HRSceneManager.GetInstance().ShowWaitingScene( false );
		}
	}

    /// <summary>
    /// Getter and setter both act on the slot picked by mIndianaType, so the type has to be set
    /// before the id is read or written.
    /// </summary>
    public int GetMainIndianaId()
	{
	  		if (!mIndianaType)
			{
				return mMainIndianaId1;
			}
			else
			{
				return mMainIndianaId2;
			}	
	}	
	public void SetMainIndianaId( int bol )
	{
		if (!mIndianaType)
		{
			mMainIndianaId1 = bol;
		}
		else
		{
			mMainIndianaId2 = bol;
		}
	}
	/// <summary>
	/// Reads the static id sent with loot, opponent-list and ten-loot requests; it is separate from
	/// the two slot ids.
	/// </summary>
	public int GetMainIndianaChipId()
	{
		return mMainIndianaId;
	}
	
	public void SetMainIndianaChipId( int id )
	{
		mMainIndianaId = id;
	}
	/// <summary>
	/// Seeds three chips for each of the four default items with count 0, so these items exist and
	/// are listed first even before the server reports them.
	/// </summary>
	private void BuildNewmDicIndianaData()
	{
		GetNewmDicIndianaData( 14000 , 23087 , 0 );
		GetNewmDicIndianaData( 14000 , 23088 , 0 );
		GetNewmDicIndianaData( 14000 , 23089 , 0 );
		GetNewmDicIndianaData( 14001 , 23090 , 0 );
		GetNewmDicIndianaData( 14001 , 23091 , 0 );
		GetNewmDicIndianaData( 14001 , 23092 , 0 );
		GetNewmDicIndianaData( 15000 , 23001 , 0 );
		GetNewmDicIndianaData( 15000 , 23002 , 0 );
		GetNewmDicIndianaData( 15000 , 23003 , 0 );
		GetNewmDicIndianaData( 15001 , 23004 , 0 );
		GetNewmDicIndianaData( 15001 , 23005 , 0 );
		GetNewmDicIndianaData( 15001 , 23006 , 0 );
	}
	
	/// <summary>
	/// Merges one chip into both dictionaries. A new item is filled from the equipment table (Place
	/// 5 gives type 1, Place 6 gives type 2) and the chip from the chip and props tables; lookup
	/// misses are logged and leave fields unset. If the item already exists, only the chip is added
	/// or replaced in its ChipList and the new item's other fields are dropped.
	/// </summary>
	private void GetNewmDicIndianaData( int EquipId , int ChipID , int ChipNum )
	{
		PublicClass.IndianaData data1 = new PublicClass.IndianaData();
		data1.EquipId = EquipId;

		PublicClass.EquipmentData emData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(data1.EquipId);
		if( emData != null )
		{
			data1.Quality = emData.EquipSTARlEVEL;
			data1.EquipName = emData.EquipName;
			if(emData.Place == 5)
			{
				data1.EquipType = 1;//宝物
			}
			else if(emData.Place == 6)
			{
				data1.EquipType = 2;//天书
			}
			else
			{
				LogManager.Log( "宝物类型错误，Place = " , emData.Place );
			}
		}
		else
		{
			LogManager.Log( "宝物ID不存在，Place = " , data1.EquipId );
		}
		
		PublicClass.IndianaChipData data2 = new PublicClass.IndianaChipData();
		data2.ChipID = ChipID;
		data2.ChipNum = ChipNum;
		
		PublicClass.IndianaChipData chipData = HRXmlIndiana.GetInstance().GetIndianaChipDataforID(data2.ChipID);
		if( chipData != null )
		{
			data2.WhereNum = chipData.WhereNum;
		}
		else
		{
			LogManager.Log( "碎片表查找：碎片ID不存在，Place = " , data2.ChipID );
		}
		
		PublicClass.IndianaData indianaData = HRXmlIndiana.GetInstance().GetIndianaDataforID(data1.EquipId);
		if( indianaData != null )
		{
			data1.ChipAllNum = indianaData.ChipAllNum;
		}
		else
		{
			LogManager.Log( "碎片表查找：碎片ID不存在，Place = " , data2.ChipID );
		}
		
		PublicClass.PropsData propsData = HRXmlProps.GetInstance().GetPropsDataForID(data2.ChipID);
		if( propsData != null )
		{
			data2.ChipQuality = propsData.Quality;
			data2.ChipName = propsData.Name;
			data2.ChipText = propsData.Depict;
		}
		else
		{
			LogManager.Log( "道具表查找：碎片ID不存在，Place = " , data2.ChipID );
		}
		// The same chip object goes into mDicIndianaChipData and the item's ChipList, which keeps
		// the two views in step.
		if(!mDicIndianaChipData.ContainsKey( data2.ChipID ))
		{

            if(EquipId > 23050 && EquipId < 23065)
            {
                Debug.LogError("+++" + data1.EquipId);

            }

            mDicIndianaChipData.Add( data2.ChipID , data2 );

		}
		else
		{
            if (EquipId > 23050 && EquipId < 23065)
            {
                Debug.LogError("+++" + data1.EquipId);

            }

            mDicIndianaChipData[data2.ChipID] = data2;
		}
		
		data1.ChipList.Add( data2.ChipID , data2 );
		// The first chip of an unseen item brings the whole new item in; later chips for that item
		// are merged into the stored item's ChipList.
		if(!mDicIndianaData.ContainsKey( data1.EquipId ))
		{

            if (EquipId > 23050 && EquipId < 23065)
            {
                Debug.LogError("+++" + data1.EquipId);

            }
            mDicIndianaData.Add( data1.EquipId , data1 );

		}
		else if(!mDicIndianaData[data1.EquipId].ChipList.ContainsKey(data2.ChipID))
		{

            if (EquipId > 23050 && EquipId < 23065)
            {
                Debug.LogError("+++" + data1.EquipId);

            }
            mDicIndianaData[data1.EquipId].ChipList.Add( data2.ChipID , data2 );

		}
		else
		{

            if (EquipId > 23050 && EquipId < 23065)
            {
                Debug.LogError("+++" + data2);

            }
            mDicIndianaData[data1.EquipId].ChipList[data2.ChipID] = data2;

		}
	}
	/// <summary>
	/// Free time remaining; counts down by one per OnDeltaUpdate call.
	/// </summary>
	public int GetLessTime()
	{
		return mIndianaLessTime;
	}

	public int GetLessNum()
	{
		return mIndianaLessNum;
	}
	
	void Start()
	{
	
	}
	
	/// <summary>
	/// Each update lowers the free time by one whatever sec value is passed.
	/// </summary>
	protected override void OnDeltaUpdate( int sec )
	{
		base.OnDeltaUpdate(sec);
		OnSecondFunction();
	}
	
	private void OnSecondFunction()
	{
		if( mIndianaLessTime > 0 )
		{
			mIndianaLessTime-=1;
		}
	}
	
	/// <summary>
	/// Sets up the plunder battle for the opponent stored by the last loot request: robbed chip id,
	/// opponent name, NPC flag false for type 1 and true otherwise, then starts the battle with the
	/// opponent id. A loot request has to come first, since the stored opponent is read without a
	/// null check.
	/// </summary>
	private void ReturnModifyGeneralPositionBack( Notification ev )
	{
		var indData = GetHRLogicIndiana().GetReturnIndianaChipLootData ();
		if (DebugLogSwitch) 
		{
			Debug.Log("抢夺的玩家id = " + indData.Id);
		}
		
		HRLogicCombat.GetInstance().SetmRobInfo(GetHRLogicIndiana().GetMainIndianaChipId());
		HRLogicCombat.GetInstance().SetmName2(GetHRLogicIndiana().GetReturnIndianaChipLootData().Name);
		if (indData.Type == 1)
		{
			HRLogicCombat.GetInstance().SetmIsNpc(false);
		}
		else{
			HRLogicCombat.GetInstance().SetmIsNpc(true);
		}
		HRLogicCombat.GetInstance().SetCombatInitialBattle( indData.Id ,null , PublicClass.COMBATTYPE.Plunder );
	}
	/// <summary>
	/// 10次请求
	/// </summary>
	public  List<PublicClass.IndianaDataTen> GetTenList()
	{
        return mIndianaTenList;
    }
    /// <summary>
    /// Returns the live gift list from reply section "b"; it is cleared at the start of every
    /// ten-loot reply.
    /// </summary>
    public List<PublicClass.IndianaDataTen> GetTenGiftList()
    {
        return mIndianaTenGiftList;
    }
    /// <summary>
    /// 出现点击完毕的次数
    /// </summary>
    public int GetSnatchtimes()
	{
		return mSnatchtimes;
	}
	/// <summary>
	/// 出现点击完毕的次数碎片数量
	/// </summary>
	public int GetDebrisNum()
	{
		return mDebrisNum;
	}
	/// <summary>
	/// Sends the opponent id as "a" and the current chip id as "b"; no waiting scene is shown.
	/// </summary>
	public void SendIndianaTen(string returnFunction,PublicClass.IndianaRpgData datas)
	{
		mReturnIndianaTenFunction = returnFunction;
		
		Dictionary<string, string> dicParam = new Dictionary<string, string>();
		dicParam.Add( "b" , mMainIndianaId.ToString() );
		dicParam.Add( "a" , datas.Id.ToString() );
		
		string param = PublicFunction.TransToJson(dicParam);
		MessageData msgData = new MessageData(SERVERMESSAGE.G_INDIANA_LOOT_10 , "ProcessIndianaTenBack" , param , false);
		NotificationCenter.DefaultCenter().PostNotification( this , "SendPhpMessage" , msgData );
	}
	
	/// <summary>
	/// Both result lists are cleared before the result is checked, so a failed reply leaves them
	/// empty while the snatch and debris counts keep their old values.
	/// </summary>
	private void ProcessIndianaTenBack( Notification ev )
	{
		ResultData nfData = (ResultData)ev.data;
		
		Dictionary<string, Dictionary<string, Dictionary<string, string>>> tdic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
		PublicFunction.DecodeJson( nfData.JsonData , out tdic );
		mIndianaTenList.Clear();
		mIndianaTenGiftList.Clear();

		if (nfData.Result == (int)Constant.OperationResult.SUCCEED)
		{
			
			Dictionary<string, Dictionary<string, string>> dic1 = PublicFunction.GetDicFromDic(tdic, "a");
			foreach( Dictionary<string, string> item in dic1.Values )
			{
				PublicClass.IndianaDataTen data = new PublicClass.IndianaDataTen();
				
				data.IndianaNum = PublicFunction.GetIntFromDic(item,"a");
				data.SlverNum = PublicFunction.GetIntFromDic(item,"b");
				data.ExpNum =  PublicFunction.GetIntFromDic(item,"c");
				mIndianaTenList.Add(data);
			}
			Dictionary<string, Dictionary<string, string>> dic2 = PublicFunction.GetDicFromDic(tdic, "b");
			foreach( Dictionary<string, string> item in dic2.Values )
			{
				PublicClass.IndianaDataTen data = new PublicClass.IndianaDataTen();
				
				data.Propsid = PublicFunction.GetIntFromDic(item,"a");
				data.PropsNum =PublicFunction.GetIntFromDic(item,"b");
				mIndianaTenGiftList.Add(data);
			}
			
			// "c" and "d" are top-level values of the reply, read with a null extra argument.
			mSnatchtimes = PublicFunction.GetIntFromDic(tdic,"c",null);
			mDebrisNum = PublicFunction.GetIntFromDic(tdic,"d",null);
		}
		else
		{
		}
		
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnIndianaTenFunction , nfData );
	}
	//引导关用
	private int mIndianaScript = 0;
	private int mIndianaTreasure = 0;

	/// <summary>
	/// 引导关用
	/// </summary>
	public int GetIndianaScript()
	{
		// The flags are recomputed on every read, so a value given to SetIndianaScript or
		// SetIndianaTreasure lasts only until the next getter call.
		InitDataScript ();
		return mIndianaScript;
	}
	public int GetIndianaTreasure()
	{
		InitDataScript ();
		return mIndianaTreasure;
	}
	
	public void SetIndianaTreasure( int num )
	{
		mIndianaTreasure = num;
	}
	
	public void SetIndianaScript( int num )
	{
		mIndianaScript = num;
	}

	/// <summary>
	/// Sets mIndianaScript to 1 when any type-1 item in the display list has at least as many owned
	/// chips as it needs, else 0, then runs the same test for type 2. Example: an item needing 3
	/// chips with owned counts 2, 1 and 1 counts 3 chips and sets the flag.
	/// </summary>
	private void InitDataScript()
	{
		List<PublicClass.IndianaData> list = new List<PublicClass.IndianaData>();
		int script = 0;
		list = HRLogicIndiana.GetHRLogicIndiana().GetAllListIndianaData(1);
		
		for(int i = 0;i < list.Count;i++)
		{
			PublicClass.IndianaData data =  HRLogicIndiana.GetHRLogicIndiana().GetListIndianaData(list[i].EquipId);
			int numChip = 0;


			
			foreach( PublicClass.IndianaChipData data1 in data.ChipList.Values )
			{
				if(data1.ChipNum>0)
				{
					numChip = numChip+1;
				}
				// Checked inside the loop, but since numChip only grows, the result is the same as
				// one check after the loop.
				if(numChip >= list[i].ChipAllNum)
				{
					script = 1;
				}
			}
		}
		
		if(script == 1)
		{
			mIndianaScript = 1;
		}
		else
		{
			mIndianaScript = 0;
		}
		
		InitDataScript1 ();
	}
	/// <summary>
	/// Same test as InitDataScript applied to type-2 items, writing mIndianaTreasure.
	/// </summary>
	private void InitDataScript1()
	{
		List<PublicClass.IndianaData> list = new List<PublicClass.IndianaData>();
		int script = 0;
		list = HRLogicIndiana.GetHRLogicIndiana().GetAllListIndianaData(2);
		
		for(int i = 0;i < list.Count;i++)
		{
			PublicClass.IndianaData data =  HRLogicIndiana.GetHRLogicIndiana().GetListIndianaData(list[i].EquipId);
			int numChip = 0;
			
			foreach( PublicClass.IndianaChipData data1 in data.ChipList.Values )
			{
				if(data1.ChipNum>0)
				{
					numChip = numChip+1;
				}
				if(numChip >= list[i].ChipAllNum)
				{
					script = 1;
				}
			}
		}
		
		if(script == 1)
		{
			mIndianaTreasure = 1;
		}
		else
		{
			mIndianaTreasure = 0;
		}
	}
}
