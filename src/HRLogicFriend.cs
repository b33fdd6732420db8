/*
 * Client-side logic for the friends feature: the friend list, recommendations and search, sending
 * and receiving gifts between friends, invitations, and deleting friends one at a time or in a
 * batch. Each request method stores the caller's reply notification name, packs its arguments into
 * a string dictionary with short keys ("a", "b", "c"), serializes it to JSON and posts
 * "SendPhpMessage" with a MessageData that names the matching Process method. That Process method
 * is registered as an observer in RegisterMessage. It casts the notification data to ResultData,
 * updates the cached lists and counters when Result is 0, and reposts the same ResultData under
 * the stored name. Only one reply name is kept per request kind, so a second request of the same
 * kind before the first reply arrives replaces it. Some requests refresh mRoleID from the main
 * role first, and the others send whatever value was cached last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HRLogicFriend : GTLogic
{
    /// <summary>
    /// Lazily created singleton shared by every caller through GetInstance.
    /// </summary>
    protected static HRLogicFriend  mInstance;

	//关联属性
	private PublicClass.FriendData		mDownFriendData;
	/// <summary>
	/// Friend list from the last ProcessFriendsInit, sorted by CompareFri; GetListFriends hands out
	/// this same list object, not a copy.
	/// </summary>
	private List<PublicClass.FriendData> mListFriends = new List<PublicClass.FriendData>();
	/// <summary>
	/// IDs of the entries in mListFriends, rebuilt together with it, so GetIsFriend reflects only
	/// the last friend-list reply.
	/// </summary>
	private List<long> mListFriendsID = new List<long>();
	private int							mTag=1;//0好友界面1推荐好友界面2赠送界面3接受界面
	private int							mHowMany = 30;
	private int							mFriendsNum = 59;
	/// <summary>
	/// Notification name the caller passed to SendFriendsInit; ProcessFriendsInit reposts the reply
	/// under it. The other string fields below ending in a request name follow the same pattern for
	/// their own request.
	/// </summary>
	private string						mReturnFriendsInit;

	/// <summary>
	/// Cached main role ID. OnRegesterNotification sets it, and several Send methods refresh it.
	/// The gift, single-delete and gift-all requests send it without refreshing.
	/// </summary>
	private long						mRoleID;

	/// <summary>
	/// Count of gifts that can still be claimed. It is set by the friend-list, count and
	/// receive-list replies and lowered by one on each successful single claim.
	/// </summary>
	private int							mObtainNums;//可领取个数
	
	//好友信息
	private string						mFriendsSendFriendMessage;
	
	//好友删除
	private string						mFriendsSendFriendDelete;
	
	//好友赠送，返回事件
	protected int						mGivingFriendGoodsName;
	private string						mReturnGivingFriendGoodsName;

	//同意好友邀请
	private string						mProcessFriendAgreeToInvite;

	//拒绝好友申请
	private string						mProcessFriendRefusedToRequests;
	private string						mReturnRecommendedFriendInit;
	/// <summary>
	/// Full recommendation or search result; RecommendedFriendInit and SendFriendsSendFriendSearch
	/// both refill this same list.
	/// </summary>
	private List<PublicClass.FriendData> mListFriends2 = new List<PublicClass.FriendData>();
	/// <summary>
	/// Current page of at most three entries taken from mListFriends2, starting at index
	/// mClickDownNum.
	/// </summary>
	private List<PublicClass.FriendData> mListFriends2s = new List<PublicClass.FriendData>();
	private string						mReturnRecommendedFriendInits;
	
	/// <summary>
	/// Start index of the current page in mListFriends2; reset to 0 whenever mListFriends2 is
	/// refilled.
	/// </summary>
	private int							mClickDownNum;
	
	/// <summary>
	/// When it equals 1 and paging runs past the end of the recommendations,
	/// ProcessRecommendedFriendInits resets it to 0 and requests a new recommendation list.
	/// </summary>
	public int								mSearchTag;
	//好友邀请
	private string						mFriendsSendFriendInvitation;
	/// <summary>
	/// Last search string; GetListFriends2 puts entries whose name matches it exactly at the front.
	/// </summary>
	private string						mSear;
	private string						mFriendsSendFriendSearch;
	private string						mReturnReceiveFriendInit;
	/// <summary>
	/// Friends with gifts waiting to be claimed, filled by ProcessReceiveFriendInit.
	/// </summary>
	private List<PublicClass.FriendData> mListFriends3 = new List<PublicClass.FriendData>();
	public int							mNowFriendRemainingNums=30;//现在可领取的赠送数量，赠送初始化后接受初始化前
	/// <summary>
	/// Value of key "b" from the receive-list reply; GetHaveReceive1 raises it by one per call.
	/// </summary>
	private int							mHaveReceive;
	private int							mHaveReceive1;
	/// <summary>
	/// Size of mListFriends3 after the last receive-list reply; GetFriendEndurance tests it against
	/// zero.
	/// </summary>
	private int							mNums;
	private string						mReceiveFriendGoods;
	private int							mReceiveFriendGoodsName;
	
	
	private string						mReceiveFriendGoodsAll;
	public int							mNowFriendGoodsAllNums;



	
	//批量删除
	private Dictionary<long,long>		mDeleteAllDic	= new Dictionary<long, long>();
	/// <summary>
	/// Row objects the caller registers for batch delete; cleared on every friend-list reply.
	/// </summary>
	private List<GameObject>			mDeleteAllList	= new List<GameObject>();
	
	public bool							mInTheDelete;
	
	private string						mFriendsSendFriendDeleteAll;
    public HRLogicFriend() { }

    /// <summary>
    /// Creates the instance through InstanceLogic on first use and returns the same object
    /// afterwards.
    /// </summary>
    public static  HRLogicFriend  GetInstance()
        {
            if(mInstance == null)
            {
                mInstance = InstanceLogic<HRLogicFriend>();
            }

            return mInstance;
        }
	
	
	/// <summary>
	/// The cached lists, the held friend and mTag are reset only when DebugLogSwitch is true;
	/// otherwise only the base cleanup runs.
	/// </summary>
	protected override	void OnClearData()
	{
		base.OnClearData();
		
		if(DebugLogSwitch)
		{
			mListFriends.Clear();
			mListFriends2.Clear();
			mListFriends2s.Clear();
			mListFriends3.Clear();
			mDownFriendData = null;
			mTag = 1;
		}
	
	}
	
	/// <summary>
	/// Observers are added before the role ID is read, so replies can be received from this point
	/// on.
	/// </summary>
	protected override	void	OnRegesterNotification()
	{
		base.OnRegesterNotification();
		RegisterMessage();
		mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
	}
	
	/// <summary>
	/// Each observed name equals a Process method's name and the callback name passed in that
	/// request's MessageData, so renaming one of them means renaming all three.
	/// </summary>
	private	void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessFriendsInit");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessFriendsInits");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessRecommendedFriendInit");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessReceiveFriendInit");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessGivingFriendGoods");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessReceiveFriendGoods");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessFriendsSendFriendMessage");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessFriendsSendFriendDelete");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessFriendsSendFriendInvitation");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessFriendsSendFriendSearch");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessReceiveFriendGoodsAll");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessRecommendedFriendInits");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessFriendAgreeToInvite");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessFriendRefusedToRequests");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessFriendsSendFriendDeleteAll");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessFriendNum");
	}
	public void SetDownFriendData(PublicClass.FriendData mo)
	{
		mDownFriendData = mo ;
	}
	public PublicClass.FriendData GetDownFriendData()
	{
		return mDownFriendData;
	}
	public void SetTag(int i)
	{
		mTag = i;
	}
	public int GetTag()
	{
		return mTag;
	}
	/// <summary>
	/// Linear search over the IDs from the last friend-list reply; it returns false before any list
	/// has arrived.
	/// </summary>
	public bool GetIsFriend(long id)
	{
		return mListFriendsID.Contains(id);
	}

    public int GetObtainNums()
    {
        return mObtainNums;
    }
	#region SendFriendsInit

	/// <summary>
	/// Shows the waiting screen, which ProcessFriendsInit hides again. The bl argument is not used.
	/// </summary>
	public void SendFriendsInit(string funtion,bool bl)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		
		mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
        mReturnFriendsInit = funtion;

		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		
		senddata.Add("a",mRoleID.ToString());
		
		string json = PublicFunction.TransToJson(senddata);
		
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_INIT,"ProcessFriendsInit",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}

    /// <summary>
    /// Decodes the friend list under key "a" and the claimable count under "b". It rebuilds
    /// mListFriends and mListFriendsID, sorts them and hides the waiting screen. The reply is then
    /// reposted to the caller.
    /// </summary>
    private void ProcessFriendsInit(Notification ev)
    {
        // Clearing happens before Result is checked, so a failed reply leaves the friend list, the
        // ID list and the batch-delete rows empty while still notifying the caller.
        mListFriends.Clear();
		mDeleteAllList.Clear();
		mListFriendsID.Clear();
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> res = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(rd.JsonData, out res);
			Dictionary<string, Dictionary<string, string>> friends = PublicFunction.GetDicFromDic(res,"a");
            
            mObtainNums = PublicFunction.GetIntFromDic(res, "b");

            foreach (Dictionary<string,string>friend in friends.Values )
            {   
                PublicClass.FriendData mo = new PublicClass.FriendData();     
				mo.FriendId = PublicFunction.GetLongFromDic(friend,"a");
				mo.IsEndurance = PublicFunction.GetIntFromDic(friend,"b");
				mo.Damage = PublicFunction.GetIntFromDic(friend,"c");
				mo.FriendName = PublicFunction.GetStringFromDic(friend,"d");
				mo.Quality = PublicFunction.GetIntFromDic(friend,"e");
				mo.Online = PublicFunction.GetIntFromDic(friend,"f");
				mo.Sex = PublicFunction.GetIntFromDic(friend,"g");
                // The timestamp arrives with '+' where spaces belong, so they are turned back into
                // spaces before parsing.
                string mOnlineTime =PublicFunction.GetStringFromDic(friend,"h");
				mOnlineTime = mOnlineTime.Replace("+", " ");
                DateTime onlineTime ;
				// If parsing fails, TryParse leaves onlineTime as DateTime.MinValue, which
				// DateDiff then receives as the last login time.
				DateTime.TryParse(mOnlineTime,out onlineTime );
                mo.LogTime = PublicFunction.DateDiff(onlineTime, System.DateTime.Now); 
                mListFriends.Add(mo);
				mListFriendsID.Add(mo.FriendId);
            }

        }
        // Reverses every element except the last one, and only when there are more than two
        // entries.
        if (mListFriends.Count > 2)
        {
            mListFriends.Reverse(0, mListFriends.Count - 1);
        }
        
        // CompareFri decides the final order, so the reversal above can only affect the relative
        // order of entries that the comparer treats as equal.
        mListFriends.Sort(CompareFri);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnFriendsInit, rd);
    }



	public List<PublicClass.FriendData> GetListFriends()
	{
		return mListFriends;
	}
	
	public int GetHowMany()
	{
		return mHowMany;
	}
	
	public int GetFriendNum()
	{
		return mFriendsNum ;
	}
	
	#endregion
	#region SendFriendsSendFriendMessage
	/// <summary>
	/// Sends mRoleID, the target ID and the text; meID is not sent.
	/// </summary>
	public void SendFriendsSendFriendMessage(string funtion,long meID,long objID,string messageContent)
	{
		mFriendsSendFriendMessage = funtion;
		
		mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
		
		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		
		senddata.Add("a",mRoleID.ToString());
		senddata.Add("b",objID.ToString());
		senddata.Add("c",messageContent);
		
		string json = PublicFunction.TransToJson(senddata);

		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_MESSAGE,"ProcessFriendsSendFriendMessage",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}
	
	private void ProcessFriendsSendFriendMessage(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		
		NotificationCenter.DefaultCenter().PostNotification(this,mFriendsSendFriendMessage,resultData);
	}
	#endregion

	#region SendFriendsSendFriendDelete
	/// <summary>
	/// Sends the cached mRoleID without refreshing it, and the friend's ID under "b".
	/// </summary>
	public void SendFriendsSendFriendDelete(string funtion,long meID,long objID)
	{
		mFriendsSendFriendDelete = funtion;
		
		if (DebugLogSwitch)
			{Debug.LogError ("好友删除发送消息");};
			
		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		
		senddata.Add("a",mRoleID.ToString());
		senddata.Add("b",objID.ToString());
		
		string json = PublicFunction.TransToJson(senddata);
		
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_DELETE,"ProcessFriendsSendFriendDelete",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}
	
	private void ProcessFriendsSendFriendDelete(Notification ev)
	{
		if (DebugLogSwitch)
			{Debug.LogError ("好友删除返回消息");};
		
		ResultData resultData = (ResultData)ev.data;
		
		NotificationCenter.DefaultCenter().PostNotification(this,mFriendsSendFriendDelete,resultData);
	}
	
	#endregion
	
	#region GivingFriendGoods
	public int GetGivingFriendGoodsName()
	{
		return mGivingFriendGoodsName;
	}
	
	/// <summary>
	/// The name argument is only stored for GetGivingFriendGoodsName; the payload holds the cached
	/// mRoleID and the target ID, and meId is not sent.
	/// </summary>
	public void GivingFriendGoods(long objID,long meId,int name,string funtionName)
	{
		mGivingFriendGoodsName = name;
		
		mReturnGivingFriendGoodsName = funtionName;
		
		
		
		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		
		senddata.Add("a",mRoleID.ToString());
		senddata.Add("b",objID.ToString());
		
		string json = PublicFunction.TransToJson(senddata);
		
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_GET_PATI,"ProcessGivingFriendGoods",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}
	
	private void ProcessGivingFriendGoods(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		
		NotificationCenter.DefaultCenter().PostNotification(this,mReturnGivingFriendGoodsName,resultData);
	}
	
	#endregion
	
	#region SendFriendAgreeToInvite
	/// <summary>
	/// Unlike most requests, it sends the meID argument rather than mRoleID; mailID goes under "c".
	/// </summary>
	public void SendFriendAgreeToInvite(long meID,long objID,string funtion,int mailID)
	{
		mProcessFriendAgreeToInvite = funtion;
		
		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		
		senddata.Add("a",meID.ToString());
		senddata.Add("b",objID.ToString());
		senddata.Add("c",mailID.ToString());
		
		string json = PublicFunction.TransToJson(senddata);
		
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_AGREE_INVITE,"ProcessFriendAgreeToInvite",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}
	
	
	private void ProcessFriendAgreeToInvite(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		
		NotificationCenter.DefaultCenter().PostNotification(this,mProcessFriendAgreeToInvite,resultData);
		
	}
	
	#endregion
	
	#region SendFriendRefuseToRequests
	/// <summary>
	/// Same payload layout as SendFriendAgreeToInvite, sent to the reject endpoint.
	/// </summary>
	public void SendFriendRefusedToRequests(long meID,long objID,string funtion,int mailID)
	{
		mProcessFriendRefusedToRequests = funtion;
		
		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		
		senddata.Add("a",meID.ToString());
		senddata.Add("b",objID.ToString());
		senddata.Add("c",mailID.ToString());
		
		string json = PublicFunction.TransToJson(senddata);
		
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_REJECT_INVITE,"ProcessFriendRefusedToRequests",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}
	
	
	private void ProcessFriendRefusedToRequests(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		
		NotificationCenter.DefaultCenter().PostNotification(this,mProcessFriendRefusedToRequests,resultData);
		
	}
	
	
	#endregion
	
	#region SendRecommendedFriendInit
	public int GetClickDownNum()
	{
		return mClickDownNum;
	}
	
	/// <summary>
	/// Shows the waiting screen, which ProcessRecommendedFriendInit hides once the reply arrives.
	/// </summary>
	public void RecommendedFriendInit(string funtion)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		mReturnRecommendedFriendInit = funtion;
		
		mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
		
		if (DebugLogSwitch)
			{Debug.LogError ("推荐好友初始化发送消息");};
		
		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		senddata.Add("a",mRoleID.ToString());
		
		
		string json = PublicFunction.TransToJson(senddata);
		
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_RECOMMEND,"ProcessRecommendedFriendInit",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}
	
	/// <summary>
	/// Refills mListFriends2 and resets the page start to 0 but does not build a page.
	/// mListFriends2s keeps its old entries until ProcessRecommendedFriendInits runs.
	/// </summary>
	private void ProcessRecommendedFriendInit(Notification ev)
	{
		mListFriends2.Clear();
		mClickDownNum = 0;
		ResultData resultData = (ResultData)ev.data;
		
		if (resultData.Result == 0)
		{
			Dictionary<string, Dictionary<string, Dictionary<string, string>>> res = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
			
			PublicFunction.DecodeJson(resultData.JsonData, out res);
			
			Dictionary<string, Dictionary<string, string>> FriendsDic = PublicFunction.GetDicFromDic(res,"a");
			foreach (Dictionary<string,string>friend in FriendsDic.Values )
			{   
				PublicClass.FriendData mo = new PublicClass.FriendData();     
				mo.FriendId = PublicFunction.GetLongFromDic(friend,"a");
				mo.FriendName = PublicFunction.GetStringFromDic(friend,"b");
				mo.Quality = PublicFunction.GetIntFromDic(friend,"c");
				mo.Damage = PublicFunction.GetIntFromDic(friend,"d");
				mo.Sex = PublicFunction.GetIntFromDic(friend,"e");
				mListFriends2.Add(mo);
			}
			
		}
		
		HRSceneManager.GetInstance().ShowWaitingScene(false);	
		NotificationCenter.DefaultCenter().PostNotification(this,mReturnRecommendedFriendInit,resultData);
	}
	
	#endregion
	
	#region SendRecommendedFriendInits
	//加载个数
	public void RecommendedFriendInits(string funtion,int i)
	{
		// Moves the page start by i and builds the page at once without a server call. For
		// example, i = 3 moves the start from 0 to 3; i = 0 rebuilds the current page in place.
		mClickDownNum += i;
		mReturnRecommendedFriendInits = funtion;
		ProcessRecommendedFriendInits(null);
	}
	
	public void SetSearchTag(int tag)
	{
		mSearchTag = tag;
	}
	
	
	/// <summary>
	/// Called directly with a null argument, which it does not read. For example, with 7
	/// recommendations, starts 0, 3 and 6 give pages holding indices 0–2, 3–5 and 6. A start of 9
	/// gives Number = -2 and takes the warning branch.
	/// </summary>
	private void ProcessRecommendedFriendInits(Notification ev)
	{
		// The old page is kept when the start is at or past the end, so the caller still sees the
		// last page when no more entries remain.
		if (mClickDownNum < mListFriends2.Count)
		{
			mListFriends2s.Clear();
		}
		// Number is how many entries remain from the page start; a full page takes three, a
		// shorter remainder takes them all.
		int Number = mListFriends2.Count - mClickDownNum;
		if (Number >= 3)
		{
			for(int i = 0;i<3;i++)
			{
				if (DebugLogSwitch)
					{Debug.LogError("当前加载个数为1；" + (i+mClickDownNum).ToString() + "------" + mClickDownNum);};
				mListFriends2s.Add(mListFriends2[i+mClickDownNum]);
			}
			NotificationCenter.DefaultCenter().PostNotification(this,mReturnRecommendedFriendInits);
		}
		else if (Number < 3 && Number > 0)
		{   
			for(int i = 0;i<Number;i++)
			{
				if (DebugLogSwitch)
					{Debug.LogError("当前加载个数为2；" + (i+mClickDownNum).ToString() + "------" + mClickDownNum);};
				mListFriends2s.Add(mListFriends2[i+mClickDownNum]);
			}
			NotificationCenter.DefaultCenter().PostNotification(this,mReturnRecommendedFriendInits);
		}
		else
		{
			// Shows a localized text saying there is nothing more to load, and notifies no reply
			// name.
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIFriendLeablAddNot"));
			
			// In search mode, reaching the end switches back to recommendations by requesting a
			// fresh list, reported under "RecommendedSceneInit".
			if (mSearchTag == 1)
			{
				mSearchTag = 0;
				RecommendedFriendInit("RecommendedSceneInit");
			}
		}
	}
	
	/// <summary>
	/// Builds a new list holding the entries whose name equals mSear exactly, then all the others,
	/// each group in its original order. For example, a search for "Tom" over [Ann, Tom, Bob] gives
	/// [Tom, Ann, Bob].
	/// </summary>
	public List<PublicClass.FriendData> GetListFriends2()
	{
		List<PublicClass.FriendData>  listFriends = new List<PublicClass.FriendData>();
		for (int i = 0;i<mListFriends2.Count;i++)
		{
			if (mListFriends2[i].FriendName == mSear)
			{
				listFriends.Add(mListFriends2[i]);
			}
		}
		for (int i = 0;i<mListFriends2.Count;i++)
		{
			if (mListFriends2[i].FriendName != mSear)
			{
				listFriends.Add(mListFriends2[i]);
			}
		}
		
		return listFriends;
		
	}
	
	public List<PublicClass.FriendData> GetListFriends2s()
	{
		return mListFriends2s;
	}
	
	#endregion
	
	#region SendFriendsSendFriendInvitation
	/// <summary>
	/// Shows the waiting screen, which the invitation reply hides. It also sets the message reply
	/// name, so later message replies go to this name until SendFriendsSendFriendMessage sets it
	/// again.
	/// </summary>
	public void SendFriendsSendFriendInvitation(string funtion,long mID,long objID,string messageContent)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		mFriendsSendFriendInvitation = funtion;
		
		mFriendsSendFriendMessage = funtion;
		
		mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
		
		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		
		senddata.Add("a",mRoleID.ToString());
		senddata.Add("b",objID.ToString());
		senddata.Add("c",messageContent);
		
		string json = PublicFunction.TransToJson(senddata);
		
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_INVITE,"ProcessFriendsSendFriendInvitation",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}
	
	private void ProcessFriendsSendFriendInvitation(Notification ev)
	{
		
		
		
		ResultData resultData = (ResultData)ev.data;
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		NotificationCenter.DefaultCenter().PostNotification(this,mFriendsSendFriendInvitation,resultData);
		
		
	}
	#endregion
	
	#region SendFriendsSendFriendSearch
	public void SendFriendsSendFriendSearch(string funtion,string SearchString)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		
		// The search string is kept so GetListFriends2 can move exact name matches to the front.
		mSear = SearchString;
		
		mFriendsSendFriendSearch = funtion;
		
		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		
		senddata.Add("a",SearchString);

		if (DebugLogSwitch)
			{Debug.LogError ("搜索发送内容");};
		string json = PublicFunction.TransToJson(senddata);
		
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_SEARCH,"ProcessFriendsSendFriendSearch",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}
	
	/// <summary>
	/// Parses results with the same layout as recommendations into mListFriends2 and resets paging,
	/// so RecommendedFriendInits pages search results the same way.
	/// </summary>
	private void ProcessFriendsSendFriendSearch(Notification ev)
	{
		mListFriends2.Clear();
		mClickDownNum = 0;
		
		ResultData resultData = (ResultData)ev.data;
		
		if (resultData.Result == 0)
		{
			Dictionary<string, Dictionary<string, Dictionary<string, string>>> res = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
			
			PublicFunction.DecodeJson(resultData.JsonData, out res);
			
			Dictionary<string, Dictionary<string, string>> FriendsDic = PublicFunction.GetDicFromDic(res,"a");
			foreach (Dictionary<string,string>friend in FriendsDic.Values )
			{   
				PublicClass.FriendData mo = new PublicClass.FriendData();     
				mo.FriendId = PublicFunction.GetLongFromDic(friend,"a");
				mo.FriendName = PublicFunction.GetStringFromDic(friend,"b");
				mo.Quality = PublicFunction.GetIntFromDic(friend,"c");
				mo.Damage = PublicFunction.GetIntFromDic(friend,"d");
				mo.Sex = PublicFunction.GetIntFromDic(friend,"e");
				mListFriends2.Add(mo);
			}
		}
		
		
		NotificationCenter.DefaultCenter().PostNotification(this,mFriendsSendFriendSearch,resultData);
		
	}
	#endregion
	
	
	
	#region SendReceiveFriendNum
	
	
	/// <summary>
	/// Sends an empty payload. The funtion argument is not stored; the reply is handled only by
	/// ProcessFriendNum, which notifies no caller.
	/// </summary>
	public void SendReceiveFriendNum(string funtion)
	{
		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		string json = PublicFunction.TransToJson(senddata);
		
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_PATI_NUM,"ProcessFriendNum",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}
	
	/// <summary>
	/// Reads the claimable count under "a" and updates the friend badge flag. On a failed reply
	/// nothing changes.
	/// </summary>
	private void ProcessFriendNum(Notification ev)
	{
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            Dictionary<string, string> res = PublicFunction.DecodeJson(rd.JsonData);
            mObtainNums = PublicFunction.GetIntFromDic(res, "a");
			// The flag is true when the count is positive and false otherwise. Either way the MAIL
			// superscript notification is posted so the main UI refreshes its badge.
			if (mObtainNums > 0)
			{
				HRLogicPushMainAll.GetInstance().mFriendsState = true;
				PublicClass.MAINUISUPERSCRIPT types = PublicClass.MAINUISUPERSCRIPT.MAIL;
				NotificationCenter.DefaultCenter().PostNotification(this,"ReturnAutoMainuiSuperscript",types);	
				
			}
			else
			{
				HRLogicPushMainAll.GetInstance().mFriendsState = false;
				PublicClass.MAINUISUPERSCRIPT types = PublicClass.MAINUISUPERSCRIPT.MAIL;
				NotificationCenter.DefaultCenter().PostNotification(this,"ReturnAutoMainuiSuperscript",types);	
			}
        }
	}
	#endregion
	
	#region SendReceiveFriendInit
	
	
	/// <summary>
	/// Unlike the gift-giving and gift-claim calls, this one refreshes mRoleID before sending.
	/// </summary>
	public void ReceiveFriendInit(string funtion)
	{
        mReturnReceiveFriendInit = funtion;

        mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;

		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		
		senddata.Add("a",mRoleID.ToString());
		
		string json = PublicFunction.TransToJson(senddata);
		
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_PATI_INIT,"ProcessReceiveFriendInit",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}
	
	/// <summary>
	/// Keys differ from the friend-list reply. Each entry's "f" becomes OnlyID, which
	/// ReceiveFriendGoods later sends back as "c".
	/// </summary>
	private void ProcessReceiveFriendInit(Notification ev)
	{
		mListFriends3.Clear();
        ResultData rd = (ResultData)ev.data;
		if (rd.Result == 0)
		{
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> res = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(rd.JsonData, out res);
			Dictionary<string, Dictionary<string, string>> FriendsDic = PublicFunction.GetDicFromDic(res,"a");

            // Two counters share this reply: "b" goes to mHaveReceive and "c" replaces
            // mObtainNums.
            mHaveReceive = PublicFunction.GetIntFromDic(res, "b");
            mObtainNums = PublicFunction.GetIntFromDic(res, "c");
			foreach (Dictionary<string,string>friend in FriendsDic.Values )
			{   
				PublicClass.FriendData mo = new PublicClass.FriendData();     
				mo.FriendId = PublicFunction.GetLongFromDic(friend,"a");
				mo.FriendName = PublicFunction.GetStringFromDic(friend,"b");
				mo.Quality = PublicFunction.GetIntFromDic(friend,"c");
				mo.Damage = PublicFunction.GetIntFromDic(friend,"d");
				mo.GivingTime = PublicFunction.GetStringFromDic(friend,"e");
				mo.OnlyID = PublicFunction.GetIntFromDic(friend,"f");
				mo.Sex = PublicFunction.GetIntFromDic(friend,"g");
                mListFriends3.Add(mo);
			}

			
		}

		// mNums is updated even on a failed reply, becoming 0 because the list was cleared above.
		mNums = mListFriends3.Count; 
			NotificationCenter.DefaultCenter().PostNotification(this,mReturnReceiveFriendInit,rd);
	
			
}
	/// <summary>
	/// Sets the friend badge flag to false and posts the MAIL superscript notification when nothing
	/// is claimable or mHaveReceive is positive; in other cases it changes nothing.
	/// </summary>
	private void MainFriendSuperscript()
		{

			if (mObtainNums == 0 || mHaveReceive > 0)
			{
				HRLogicPushMainAll.GetInstance().mFriendsState = false;
				PublicClass.MAINUISUPERSCRIPT types = PublicClass.MAINUISUPERSCRIPT.MAIL;
				NotificationCenter.DefaultCenter().PostNotification(this,"ReturnAutoMainuiSuperscript",types);	
				
			}
			else if (mObtainNums >0 && mHaveReceive > 30)
			{
				UnityEngine.Debug.LogError(2);
				HRLogicPushMainAll.GetInstance().mFriendsState = false;
				PublicClass.MAINUISUPERSCRIPT types = PublicClass.MAINUISUPERSCRIPT.MAIL;
				NotificationCenter.DefaultCenter().PostNotification(this,"ReturnAutoMainuiSuperscript",types);	

			}

			
	
			
			
		}
	
	public List<PublicClass.FriendData> GetListFriends3()
	{
		return mListFriends3;
	}
	
	public int GetHaveReceive()
	{
		return mHaveReceive;
	}
	
	/// <summary>
	/// Despite being a getter, it raises the stored mHaveReceive by one on every call and returns
	/// the new value, so calling it twice from 4 returns 5 and then 6.
	/// </summary>
	public int GetHaveReceive1()
	{
		mHaveReceive = mHaveReceive + 1;
		return mHaveReceive;
	}
	
	public int GetNums()
	{
		return mNums;
	}
	
	#endregion
	
	#region SendReceiveFriendGoods
	/// <summary>
	/// Sends the cached mRoleID, the giver's ID and the gift's OnlyID. The name argument is stored
	/// only for GetReceiveFriendGoodsName, and meId is not sent.
	/// </summary>
	public void ReceiveFriendGoods(long objID,long meId,int name,string funtionName,int onlyId)
	{
		mReceiveFriendGoods = funtionName;
		
		mReceiveFriendGoodsName = name;
		
		
		
		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		
		senddata.Add("a",mRoleID.ToString());
		senddata.Add("b",objID.ToString());
		
		senddata.Add("c",onlyId.ToString());
		
		string json = PublicFunction.TransToJson(senddata);
		
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_RECEIVE_PATI,"ProcessReceiveFriendGoods",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}
	
	public int GetReceiveFriendGoodsName()
	{
		return mReceiveFriendGoodsName;
	}
	/// <summary>
	/// Hides the waiting screen whether or not the claim succeeded.
	/// </summary>
	private void ProcessReceiveFriendGoods(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		
		ResultData resultData = (ResultData)ev.data;
		if (resultData.Result == 0)
		{
			// Each successful claim lowers the local count by one. When it reaches exactly 0 the
			// friend badge flag is cleared, without posting the superscript notification.
			mObtainNums = mObtainNums - 1 ;
			if (mObtainNums == 0)
			{
				HRLogicPushMainAll.GetInstance().mFriendsState = false;
			}
			
		}
		NotificationCenter.DefaultCenter().PostNotification(this,mReceiveFriendGoods,resultData);
		
	}
	#endregion
	
	#region SendReceiveFriendGoodsAll
	/// <summary>
	/// Claims every waiting gift in one request, using the cached mRoleID.
	/// </summary>
	public void ReceiveFriendGoodsAll(string funtionName)
	{
		mReceiveFriendGoodsAll = funtionName;
		
		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		
		senddata.Add("a",mRoleID.ToString());
		
		string json = PublicFunction.TransToJson(senddata);
		
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_ALL_PATI,"ProcessReceiveFriendGoodsAll",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
		
	}
	
	/// <summary>
	/// On success it stores the returned "a" value in the public mNowFriendGoodsAllNums before
	/// notifying the caller; mObtainNums and the badge flag are not changed here.
	/// </summary>
	private void ProcessReceiveFriendGoodsAll(Notification ev)
	{
		
		
		ResultData resultData = (ResultData)ev.data;
		if (resultData.Result == 0)
		{
			Dictionary<string, string> res = PublicFunction.DecodeJson(resultData.JsonData);
			
			mNowFriendGoodsAllNums = PublicFunction.GetIntFromDic(res,"a");
			
		}
		
		NotificationCenter.DefaultCenter().PostNotification(this,mReceiveFriendGoodsAll,resultData);
		
	}
	#endregion

	
	
	#region BatchDelete
	//批量删除好友
	
	public List <GameObject> GetDeleteAllList()
	{
		// Returns the live list, so callers' changes affect the same rows that ProcessFriendsInit
		// clears.
		return mDeleteAllList;
	}
	
	public void AddDeleteAllList(GameObject obj)
	{
		mDeleteAllList.Add(obj);
	}
	
	//获得状态
	public int GetDeleteAllDicNums()
	{
		return mDeleteAllDic.Count;
	}
	
	/// <summary>
	/// Toggles selection and reports the previous state: it returns true when the ID was selected
	/// and is now removed, and false when it was just added. Calling it twice with 42 gives false,
	/// then true.
	/// </summary>
	public bool IsDeleteAllDic(long id)
	{
		bool bl = false;
		
		if (mDeleteAllDic.ContainsKey(id))
		{
			mDeleteAllDic.Remove(id);
			bl = true;		
		}
		else
		{
			mDeleteAllDic.Add(id,id);
			bl = false;
		}
		return bl;	
	}
	
	/// <summary>
	/// Checks selection without changing it.
	/// </summary>
	public bool IsAllDic(long id)
	{
		bool bl = false;
		
		if (mDeleteAllDic.ContainsKey(id))
		{
			bl = true;
		}
		return bl;	
	}
	
	public void SetDeleteAllDic()
	{
		mDeleteAllDic.Clear();
	}
	/// <summary>
	/// Joins the selected IDs with "_". For example, 101 and 205 give "101_205", in the
	/// dictionary's enumeration order; an empty selection sends an empty string under "b".
	/// </summary>
	public void SendFriendsSendFriendDeleteAll(string funtion)
	{
		
		string ss = string.Empty;
		foreach(KeyValuePair <long,long> pair in mDeleteAllDic)
		{
			if(ss == string.Empty)
			{
				ss = pair.Key.ToString();
			}
			else
			{
				ss = ss + "_" + pair.Key.ToString();
			}
		}
		
		
		mFriendsSendFriendDeleteAll = funtion;
		
		mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
		
		System.Collections.Generic.Dictionary<string, string> senddata = new System.Collections.Generic.Dictionary<string, string>();
		
		senddata.Add("a",mRoleID.ToString());
		
		senddata.Add("b",ss);
		string json = PublicFunction.TransToJson(senddata);
		
		// Uses the same server message as the single delete, but routes the reply to
		// ProcessFriendsSendFriendDeleteAll. The selection is not cleared here; SetDeleteAllDic
		// does that.
		MessageData messagedata = new MessageData(SERVERMESSAGE.G_FRIEND_DELETE,"ProcessFriendsSendFriendDeleteAll",json);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage",messagedata);
	}
	
	private void ProcessFriendsSendFriendDeleteAll(Notification ev)
	{
		if (DebugLogSwitch)
			{Debug.LogError ("好友批量删除返回消息");};
			
		ResultData resultData = (ResultData)ev.data;
		
		NotificationCenter.DefaultCenter().PostNotification(this,mFriendsSendFriendDeleteAll,resultData);
	}
	#endregion
	
	
	
	

	/// <summary>
	/// 获取好友领取耐久度状态
	/// </summary>
	/// <returns>有耐久度可以领取返回0，没有返回-1</returns>
	public int GetFriendEndurance()
	{
		// mNums is the size of the last receive-list reply, so this returns 0 when that reply
		// listed at least one gift and -1 otherwise.
		if (mNums == 0)
		{
			return -1;
		}
		
		return 0;
	}
	
	
	#region SetHeadSprite
	public	void	SetHeadSprite(UISprite head, PublicClass.ROLESEXTYPE roleSet)
	{
		
		// Star and quality come from the general returned for argument 1. roleSet together with
		// that star selects the hero ID and icon image set on the sprite.
		int star = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1).Star;
		HRSceneManager.GetInstance().SetPublicIconImage(HRLogicRole.GetInstance().GetRoleHeroId(roleSet, star), head, HRLogicRole.GetInstance().GetRoleIconImageId(roleSet,star),null,HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1).Quality);
	}
	#endregion

    public interface ICloneable
    {
        object Clone();
    }

	
	/// <summary>
	/// Comparer for Sort: lower Online values sort first. Ties are broken by higher Damage first,
	/// then by higher Quality first. For example, two entries with equal Online and Damage 500 and
	/// 300 put the 500 entry first.
	/// </summary>
	private int CompareFri(PublicClass.FriendData f1, PublicClass.FriendData f2)
    {
        int a;

        // f1 with the larger Online value returns 1, so it sorts after f2.
        if (f1.Online > f2.Online)
        {
            a = 1;
        }
        else if(f1.Online == f2.Online)
        {
        	
        	// Within equal Online values the sign is flipped, so larger Damage and, after it,
        	// larger Quality come earlier.
        	if (f1.Damage > f2.Damage)
	        {
	            a = -1;
	        }
	        else if(f1.Damage == f2.Damage)
	        {
	        	if (f1.Quality > f2.Quality)
		        {
		            a = -1;
		        }
		        else if(f1.Quality == f2.Quality)
		        {
		        	a=0;
		        }
		        else
		        {
		        	a=1;
		        }
	        }
	        else
	        {
	        	a=1;
	        }

        }
        else
        {
            a = -1;
        }
        return a;
    }
}
