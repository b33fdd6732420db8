/*
 * Client-side chat logic for the world, private and legion channels, plus voice clips, feedback to
 * the game masters, a player info card and the splitting of chat text into text and face-image
 * pieces. Each Send method stores the caller's callback notification name, builds a JSON body with
 * one-letter keys and posts it as a MessageData to a server-sending observer. The reply comes back
 * as a notification named after the matching Process method, and RegisterMessage subscribes to
 * those names. The Process method parses the reply into ChatData lists, skips OnlyIDs it has
 * already stored, trims the history and then reposts the result under the stored callback name. A
 * periodic update polls the channels that mChatType selects, and each poll reply sets the next
 * interval from whether an HRSceneChat scene exists; the Suspended flag, raised while the player's
 * own text message is pending, stops poll results from reaching the UI.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;

public class HRLogicChat : GTLogic {
    /// <summary>
    /// Single shared instance, created on the first GetInstance call through GTLogic.InstanceLogic
    /// and reused afterwards.
    /// </summary>
    protected static HRLogicChat mInstance = null;
    public static HRLogicChat GetInstance() {
        if (mInstance == null) {
            mInstance = GTLogic.InstanceLogic<HRLogicChat>();
        }
        return mInstance;
    }
    #region Link data manager
    #endregion

    #region Member variable
    /// <summary>
    /// Callback name that ProcessPrivateName posts; SendPrivateNameTo sets it to
    /// "ReturnPrivateName" just before posting.
    /// </summary>
    string mProcessPrivateName = null;
    /// <summary>
    /// Name of the private chat partner; SendPrivateName only stores it, while SendPrivateNameTo
    /// also switches the chat type to private and announces the change.
    /// </summary>
    public string mPrivateName = null;

    /// <summary>
    /// Poll interval handed to ModifyDeltaUpdateTime when a poll reply finds no chat scene: 2 * 60
    /// = 120, against 5 below while the scene exists.
    /// </summary>
    private float ChatTypeNullTime = 2 * 60;
    private float ChatTypeTime = 5;

    /// <summary>
    /// History of world messages that GetWlrldChatDataList copies out; the poll handler trims it to
    /// 30, while a world message the player sends trims it by one entry once it passes 50.
    /// </summary>
    private List<PublicClass.ChatData> mWlrldChatDataList = new List<PublicClass.ChatData>();
    /// <summary>
    /// Entries added by the latest world poll; the poll handler clears it only while the chat scene
    /// exists, so with the scene closed it keeps gathering entries from one poll to the next.
    /// </summary>
    public List<PublicClass.ChatData> mWlrldChatDataListNow = new List<PublicClass.ChatData>();

	/// <summary>
	/// Main role id, refreshed by SendPrivateChatInit and SendWorldChat; ProcessPrivateChatInit
	/// compares senders against it, and SendPrivateChat sends it as the sender without refreshing
	/// it, so one of those two must have run first.
	/// </summary>
	private long mRoleID;

    /// <summary>
    /// Last OnlyID seen per channel, sent as key "a" of the matching init request; each handler
    /// sets it to the OnlyID of every entry it parses, so the last entry parsed wins, and an own
    /// message sent through WorldChatSeparation advances the world or legion one.
    /// </summary>
    public long mWorldOnlyID = 0;
    public long mPrivateOnlyID = 0;
    public long mLegionOnlyID = 0;

    private List<PublicClass.ChatData> mPrivateChatDataList = new List<PublicClass.ChatData>();
    public List<PublicClass.ChatData> mPrivateChatDataListNow = new List<PublicClass.ChatData>();

    /// <summary>
    /// 1 from the moment SendWorldChat or SendPrivateChat posts until its reply is handled, 0
    /// otherwise; while it is 1 the poll handlers still store entries but do not post their results
    /// to the callback name.
    /// </summary>
    private int Suspended = 0;
    /// <summary>
    /// Value of key "b" in a successful world poll reply.
    /// </summary>
    public int mHornNums = 0;
    string mProcessWlrldChatInit = null;

    string mProcessPrivateChatInit = null;

    /// <summary>
    /// Set to 1 whenever a new private entry is stored; while the chat scene exists, a positive
    /// value makes the private poll handler post "ReturnChatCorner".
    /// </summary>
    public int mPrivateChatDataListNowNums = 0;

    private List<PublicClass.ChatData> mLegionChatDataList = new List<PublicClass.ChatData>();
    public List<PublicClass.ChatData> mLegionChatDataListNow = new List<PublicClass.ChatData>();
    string mProcessLegionChatInit = null;
    /// <summary>
    /// Size of mLegionChatDataListNow after the last legion poll whose reply held key "a"; a
    /// positive value makes the handler post "ReturnChatCorner".
    /// </summary>
    public int mLegionChatDataListNowNums = 0;

    /// <summary>
    /// Entry built from the reply to the player's own private message; ProcessPrivateChat and
    /// ProcessVoiceChat replace it with a fresh object before PrivateChatSeparation fills it, and
    /// the same object is then added to the private history.
    /// </summary>
    PublicClass.ChatData mPrivateContentFiltering = new PublicClass.ChatData();
    string mProcessPrivateChat = null;

    /// <summary>
    /// Entry built from the reply to the player's own world or legion message; SendWorldChat and
    /// ProcessVoiceChat replace it with a fresh object, and WorldChatSeparation fills it and adds
    /// it to the world or legion history.
    /// </summary>
    PublicClass.ChatData mContentFiltering = new PublicClass.ChatData();
    string mProcessWorldChat = null;

    /// <summary>
    /// Selects which channels OnSecondFunction polls on each periodic update; it starts on World.
    /// </summary>
    public PublicClass.CHATTYPE mChatType = PublicClass.CHATTYPE.World;

    /// <summary>
    /// Voice button last clicked in OnSendBtnClick, stored before its clip is requested.
    /// </summary>
    public GameObject mNowRadioObj;

    /// <summary>
    /// Recording length truncated to whole units by the int cast in SendVoiceChat, so 3.7 becomes
    /// 3.
    /// </summary>
    int mNowVoiceTime;
    /// <summary>
    /// The dictionaries give quick lookup of OnlyIDs already stored, and the lists keep the order
    /// in which those ids were added so the oldest can be dropped first.
    /// </summary>
    private Dictionary<int, int> ChatPrivateDic = new Dictionary<int, int>();
    private Dictionary<int, int> ChatWorldDic = new Dictionary<int, int>();
    private List<int> ChatPrivateList = new List<int>();
    private List<int> ChatWorldList = new List<int>();

    /// <summary>
    /// Cache of downloaded voice clip bytes keyed by recording id; mVoidceList keeps insertion
    /// order, so ProcessVoiceChatObtain can evict the oldest clip once more than 10 are held.
    /// </summary>
    public Dictionary<long, byte[]> mVoidceDic = new Dictionary<long, byte[]>();

    public List<long> mVoidceList = new List<long>();

    /// <summary>
    /// Recording id of the clip last requested; ProcessVoiceChatObtain files the reply's bytes
    /// under whatever id this holds when the reply arrives.
    /// </summary>
    private long mNowSendRecordingId = 0;

    /// <summary>
    /// Chooses how ProcessVoiceChat treats a voice send reply: 1 and 3 go through the world path, 2
    /// through the private path; a caller must set it before SendVoiceChat.
    /// </summary>
    public int mVoiceChatType = 1;

    string mProcessVoiceChatObtain = null;

    /// <summary>
    /// Bytes of the clip last obtained, either fresh from the reply or taken from the cache.
    /// </summary>
    public byte[] mNowRecordingData;

    /// <summary>
    /// Feedback questions and answers; SendFeedbackList clears it before each request and
    /// ProcessFeedbackList refills it.
    /// </summary>
    public List< PublicClass.ProblemData> mProblemDataList = new List<PublicClass.ProblemData>();

    string mProcessFeedbackList = null;

    string mProcessFeedback = null;

    /// <summary>
    /// Role id of the player whose info card is shown; OpenFriendInfo and OpenFriendInfos set it,
    /// and SendPlayerInfoInit sends it.
    /// </summary>
    public long mViewID = 0;

    /// <summary>
    /// Value of key "i" from the last successful player info reply, returned by GetIsFriend.
    /// </summary>
    int mIsFriend = 0;

    public int mChatInfoType = 0;

    string mProcessPlayerInfoInit = null;

    /// <summary>
    /// One object reused for every player info reply; its fields are overwritten in place and its
    /// general list is cleared first.
    /// </summary>
    public PublicClass.ChatPlayInfo mChatPlayInfo = new PublicClass.ChatPlayInfo();

    public int UIWide;

    public int ChatItemLen;

    public List<string> mChatDisplayDataByString = new List<string>();

    #endregion
    protected override void OnClearData() {
        base.OnClearData();
    }

    /// <summary>
    /// Subscribes to the reply notifications and sets the first poll interval to 5; later poll
    /// replies change the interval themselves.
    /// </summary>
    protected override void OnRegesterNotification() {
        base.OnRegesterNotification();
        RegisterMessage();
        ModifyDeltaUpdateTime(5);
    }

    /// <summary>
    /// Every periodic update triggers a poll through OnSecondFunction.
    /// </summary>
    protected override void OnDeltaUpdate(int sec) {
        base.OnDeltaUpdate(sec);
        OnSecondFunction();
    }

    /// <summary>
    /// Each name is the reply notification that the matching Send method puts into its MessageData,
    /// so the replies reach the Process methods of the same name.
    /// </summary>
    private void RegisterMessage() {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessWlrldChatInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessPrivateChatInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLegionChatInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessWorldChat");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessPrivateChat");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessPlayerInfoInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "SendPrivateNameTo");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessFeedback");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessFeedbackList");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessVoiceChat");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessVoiceChatObtain");
    }

    /// <summary>
    /// Polls only while HRServerManager reports a connection; with World selected both the world
    /// and private channels are polled, with Private or Legion only that channel, and with Null all
    /// three are polled one after another by a coroutine.
    /// </summary>
    private void OnSecondFunction()
    {
        if (HRServerManager.GetInstance().GetConnectServerState())
        {
            if (this.mChatType == PublicClass.CHATTYPE.World)
            {
                this.SendWlrldChatInit("ReturnAddItemAllExpressionWorldRefresh");
                this.SendPrivateChatInit("ReturnAddItemAllExpressionPrivateRefresh");
            }
            else if (this.mChatType == PublicClass.CHATTYPE.Private)
            {
                this.SendPrivateChatInit("ReturnAddItemAllExpressionPrivateRefresh");
            }
            else if (this.mChatType == PublicClass.CHATTYPE.Legion)
            {
                this.SendLegionChatInit("ReturnAddItemAllExpressionLegionRefresh");
            }
            else if (this.mChatType == PublicClass.CHATTYPE.Null)
            {
                // A new coroutine starts on every update that finds the type Null, each sending
                // its own three requests.
                this.StartCoroutine(OnSecondFunctionYield());
            }
        }
    }

    /// <summary>
    /// Sends the world, private and legion polls one, two and three seconds after it starts, each
    /// after its own one-second wait.
    /// </summary>
    private IEnumerator OnSecondFunctionYield()
    {
        yield return new WaitForSeconds(1);
        this.SendWlrldChatInit("ReturnAddItemAllExpressionWorldRefresh");

        yield return new WaitForSeconds(1);
        this.SendPrivateChatInit("ReturnAddItemAllExpressionPrivateRefresh");

        yield return new WaitForSeconds(1);
        this.SendLegionChatInit("ReturnAddItemAllExpressionLegionRefresh");
    }

    public void OnStateInitSent() {

    }

    public void SendPrivateName(String name)
    {
        mPrivateName = name;
    }

    /// <summary>
    /// Unlike SendPrivateName, this also makes private the polled channel and posts
    /// "ReturnPrivateName" with no data for listeners.
    /// </summary>
    public void SendPrivateNameTo(String name)
    {
        mProcessPrivateName = "ReturnPrivateName";

        mPrivateName = name;

        mChatType = PublicClass.CHATTYPE.Private;

        ProcessPrivateName(null);
    }

    /// <summary>
    /// Posts the stored callback name with null data; SendPrivateNameTo calls it directly with a
    /// null notification.
    /// </summary>
    private void ProcessPrivateName(Notification ev) {
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessPrivateName, null);
    }

    private void ChatRefresh() {
    }

	/// <summary>
	/// Returns a new list holding the current world history entries, so a caller can add or remove
	/// items in it without changing the stored history.
	/// </summary>
	public List<PublicClass.ChatData> GetWlrldChatDataList() {
        List<PublicClass.ChatData> ChatListNow = new List<PublicClass.ChatData>();
        int ChatListCount = mWlrldChatDataList.Count;
        for (int temp = 0; temp < ChatListCount; ++temp)
        {
            ChatListNow.Add(mWlrldChatDataList[temp]);
        }
		
        return ChatListNow;
    }

    /// <summary>
    /// Asks the server for world messages after mWorldOnlyID; the reply goes to
    /// ProcessWlrldChatInit, which then posts the given callback name.
    /// </summary>
    public void SendWlrldChatInit(String funtion)
    {
		mProcessWlrldChatInit = funtion;
        Dictionary<string, string> BoDyDate = new Dictionary<string, string>();
        BoDyDate.Add("a", mWorldOnlyID.ToString());

        string PostCont = PublicFunction.TransToJson(BoDyDate);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_CHAT_WORLD_INIT,
                                                  "ProcessWlrldChatInit", PostCont, false);
        NotificationCenter.DefaultCenter().PostNotification(this,
                              "SendPhpMessage", messageData);
	}

    /// <summary>
    /// Handles a world poll reply: on success it stores the horn count, turns each entry under key
    /// "a" into a ChatData, skips OnlyIDs already recorded, trims the history and advances
    /// mWorldOnlyID, and afterwards sets the poll interval from whether the chat scene exists.
    /// </summary>
    private void ProcessWlrldChatInit(Notification ev)
    {
        ResultData TempResultData = (ResultData)ev.data;       
        GTScene WantScene = ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneChat));

        if (TempResultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> TempPostResult;
            //将Json数据转换为Dictionary数据类型。
            PublicFunction.DecodeJson(TempResultData.JsonData, out TempPostResult);

            //第二层要分的数据
            Dictionary<string, Dictionary<string, string>> TempRoleInfoList = PublicFunction.GetDicFromDic(TempPostResult, "a");

            // Key "b" is read from the top level of the same decoded reply that holds the entry
            // map under key "a".
            mHornNums = PublicFunction.GetIntFromDic(TempPostResult, "b");

            if (WantScene != null) {
                // Clearing happens before parsing, so with the scene open the Now list holds only
                // entries that are new in this reply.
                mWlrldChatDataListNow.Clear();
            }

            if (TempRoleInfoList != null)
            foreach (Dictionary<string, string> TempTokenData in TempRoleInfoList.Values)
            {
                PublicClass.ChatData ChatData = new PublicClass.ChatData();
                ChatData.PlayId = PublicFunction.GetLongFromDic(TempTokenData, "a");
                ChatData.IsVIP = PublicFunction.GetIntFromDic(TempTokenData, "b");
                ChatData.Sex = PublicFunction.GetIntFromDic(TempTokenData, "c");
                ChatData.PlayName = PublicFunction.GetStringFromDic(TempTokenData, "d");
                ChatData.Content = PublicFunction.GetStringFromDic(TempTokenData, "e");
                ChatData.OnlyID = PublicFunction.GetIntFromDic(TempTokenData, "f");
                ChatData.RecordingId = PublicFunction.GetLongFromDic(TempTokenData, "g");
                ChatData.Level = PublicFunction.GetIntFromDic(TempTokenData, "m");
                ChatData.Time0 = PublicFunction.GetStringFromDic(TempTokenData, "n");

                // The recording time under "h" is read only for voice entries, meaning a positive
                // recording id; text entries leave RecordingTime untouched.
                if (ChatData.RecordingId > 0)
                {
                    ChatData.RecordingTime = PublicFunction.GetStringFromDic(TempTokenData, "h");
                }

                int TempWorldOnlyID = ChatData.OnlyID;
                // An OnlyID already in ChatWorldDic is neither added to the history nor to the Now
                // list, so a message returned by two polls shows once.
                if (!ChatWorldDic.ContainsKey(ChatData.OnlyID))
                {
                    if (mContentFiltering.Time0 == string.Empty)
                    {
                        DateTime dt = DateTime.Now;
                        StringBuilder time = new StringBuilder();
                        time.Append(dt.Year);
                        time.Append(".");
                        time.Append(dt.Month);
                        time.Append(".");
                        time.Append(dt.Day);
                        time.Append(" ");
                        time.Append(dt.Hour);
                        time.Append(":");
                        time.Append(dt.Minute);
                        time.Append(":");
                        time.Append(dt.Second);

                        mContentFiltering.Time0 = time.ToString();
                    }

                    mWlrldChatDataList.Add(ChatData);
                    mWlrldChatDataListNow.Add(ChatData);

                    ChatWorldDic.Add(TempWorldOnlyID, TempWorldOnlyID);
                    ChatWorldList.Add(TempWorldOnlyID);
                }

                // Runs for each entry, so the lookup set is checked against its limit after every
                // addition.
                RemoveWorldDicList();

                // Set from every parsed entry, duplicates included, so the next request starts
                // after the last entry of this reply.
                mWorldOnlyID = ChatData.OnlyID;

                if (mWlrldChatDataList.Count > 30)
                {
                    // The oldest entries are removed until 30 remain.
                    while (mWlrldChatDataList.Count > 30) {
                        mWlrldChatDataList.RemoveAt(0);
                    }
                }
            }
            // On a successful reply the shared chat flag on HRLogicPushMainAll is raised; the
            // block below lowers it again when the scene exists and no own send is pending, so the
            // flag stays raised only while the scene is closed or a send is pending.
            if (!HRLogicPushMainAll.GetInstance().mChatState)
            {
                HRLogicPushMainAll.GetInstance().mChatState = true;
                ChatRefresh();
            }
        }
        // This part runs for failed replies too, so the poll interval is still updated when the
        // server reports an error.
        if (WantScene != null)
        {
            if (Suspended == 0)
            {
                if (HRLogicPushMainAll.GetInstance().mChatState)
                {
                    HRLogicPushMainAll.GetInstance().mChatState = false;
                    ChatRefresh();
                }
                // The reply is forwarded to the callback given to SendWlrldChatInit only when no
                // own message is pending.
                NotificationCenter.DefaultCenter().PostNotification(this,
                          mProcessWlrldChatInit, TempResultData);
            }
            // While the chat scene exists the next poll uses the short interval of 5; otherwise
            // the long one of 120.
            ModifyDeltaUpdateTime(ChatTypeTime);
        }
        else
        {
            ModifyDeltaUpdateTime(ChatTypeNullTime);
        }
    }

    /// <summary>
    /// Returns a new list of the current private history entries; changing the returned list leaves
    /// the stored history as it was.
    /// </summary>
    public List<PublicClass.ChatData> GetPrivateChatDataList() {
        List<PublicClass.ChatData> ChatListNow = new List<PublicClass.ChatData>();
        int ChatListCount = mPrivateChatDataList.Count;
        for (int temp = 0; temp < ChatListCount; ++temp) {
            ChatListNow.Add(mPrivateChatDataList[temp]);
        }
		
        return ChatListNow;
    }
	
	 /// <summary>
	 /// Asks for private messages after mPrivateOnlyID and refreshes mRoleID first, since
	 /// ProcessPrivateChatInit needs it to tell the player's own messages from incoming ones.
	 /// </summary>
	 public void SendPrivateChatInit(String funtion)
    {
		mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;

        mProcessPrivateChatInit = funtion;
		
        Dictionary<string, string> BoDyDate = new Dictionary<string, string>();
        BoDyDate.Add("a", mPrivateOnlyID.ToString());
        
        string PostCont = PublicFunction.TransToJson(BoDyDate);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_CHAT_PRIVATE_INIT,
                                                  "ProcessPrivateChatInit", PostCont, false);
        NotificationCenter.DefaultCenter().PostNotification(this,
                              "SendPhpMessage", messageData);
    }

    /// <summary>
    /// Handles a private poll reply in the same way as the world one, except that sender and
    /// receiver names depend on who sent the message, and that the interval is shortened only while
    /// no own send is pending.
    /// </summary>
    private void ProcessPrivateChatInit(Notification ev)
    {
        ResultData TempResultData = (ResultData)ev.data;
        GTScene WantScene = ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneChat));

        if (TempResultData.Result == 0) {
            // Unlike the world handler, the Now list is cleared before the reply is decoded, and
            // only while the chat scene exists.
            if (WantScene!= null) {
                mPrivateChatDataListNow.Clear();
            }

            Dictionary<string, Dictionary<string, Dictionary<string, string>>> TempPostResult;
            //将Json数据转换为Dictionary数据类型。
            PublicFunction.DecodeJson(TempResultData.JsonData, out TempPostResult);

            //第二层要分的数据
            Dictionary<string, Dictionary<string, string>> TempRoleInfoList = PublicFunction.GetDicFromDic(TempPostResult, "a");
            // A missing "a" is tolerated here. The world handler has the same check.
            if (TempRoleInfoList != null) {
                foreach (Dictionary<string, string> TempTokenData in TempRoleInfoList.Values) {
                    PublicClass.ChatData ChatData = new PublicClass.ChatData();
                    ChatData.PlayId = PublicFunction.GetLongFromDic(TempTokenData, "a");
                    // For a message the player sent, the sender shows as the localized "you" label
                    // and the receiver comes from key "f"; for one sent to the player, the sender
                    // name comes from "e" and the receiver is the "you" label.
                    if (ChatData.PlayId == mRoleID)
                    {
                        ChatData.PlayName = PLocalization.Localize("UIChatTopLabelPromptYou");
                        ChatData.ReceivePlayName = PublicFunction.GetStringFromDic(TempTokenData, "f");
                    }
                    else
                    {
                        ChatData.PlayName = PublicFunction.GetStringFromDic(TempTokenData, "e");
                        ChatData.ReceivePlayName = PLocalization.Localize("UIChatTopLabelPromptYou");
                    }
                    ChatData.ObjID = PublicFunction.GetLongFromDic(TempTokenData, "b");
                    ChatData.Sex = PublicFunction.GetIntFromDic(TempTokenData, "c");
                    ChatData.ReceiveSex = PublicFunction.GetIntFromDic(TempTokenData, "d");
                    ChatData.Content = PublicFunction.GetStringFromDic(TempTokenData, "g");
                    ChatData.OnlyID = PublicFunction.GetIntFromDic(TempTokenData, "h");
                    ChatData.RecordingId = PublicFunction.GetLongFromDic(TempTokenData, "i");
                    ChatData.Time0 = PublicFunction.GetStringFromDic(TempTokenData, "n");

                    // The recording time is under key "j" here, read only when the recording id
                    // under "i" is positive.
                    if (ChatData.RecordingId > 0) {
                        ChatData.RecordingTime = PublicFunction.GetStringFromDic(TempTokenData, "j");
                    }

                    // The next private request asks for entries after this OnlyID, whether or not
                    // the entry turns out to be new.
                    mPrivateOnlyID = ChatData.OnlyID;

                    // Oldest history entries are removed until 30 remain, before the entry being
                    // parsed is considered for adding.
                    if (mPrivateChatDataList.Count > 30) {
                        while (mPrivateChatDataList.Count > 30)
                        {
                            mPrivateChatDataList.RemoveAt(0);
                        }
                    }

                    // Only OnlyIDs not yet in ChatPrivateDic are stored, and storing one marks
                    // that a private message has arrived through mPrivateChatDataListNowNums.
                    if (!ChatPrivateDic.ContainsKey(ChatData.OnlyID))
                    {
                        if (mContentFiltering.Time0 == string.Empty)
                        {
                            DateTime dt = DateTime.Now;
                            StringBuilder time = new StringBuilder();
                            time.Append(dt.Year);
                            time.Append(".");
                            time.Append(dt.Month);
                            time.Append(".");
                            time.Append(dt.Day);
                            time.Append(" ");
                            time.Append(dt.Hour);
                            time.Append(":");
                            time.Append(dt.Minute);
                            time.Append(":");
                            time.Append(dt.Second);

                            mContentFiltering.Time0 = time.ToString();
                        }

                         mPrivateChatDataList.Add(ChatData);
                         mPrivateChatDataListNow.Add(ChatData);
                        ChatPrivateDic.Add(ChatData.OnlyID, ChatData.OnlyID);
                        mPrivateChatDataListNowNums = 1;
                    }

                    RemovPrivateDicList();
                }
            }

            if (!HRLogicPushMainAll.GetInstance().mChatState) {
                HRLogicPushMainAll.GetInstance().mChatState = true;
                ChatRefresh();
            }
        }
        if (WantScene != null) {
            // While the chat scene exists, a positive count posts "ReturnChatCorner" with this
            // reply, whether or not Suspended is set.
            if (mPrivateChatDataListNowNums > 0) {
                NotificationCenter.DefaultCenter().PostNotification(this,
                                                                          "ReturnChatCorner", TempResultData);
            }
            if (Suspended == 0) {
                if (HRLogicPushMainAll.GetInstance().mChatState) {
                    HRLogicPushMainAll.GetInstance().mChatState = false;
                    ChatRefresh();
                }

                NotificationCenter.DefaultCenter().PostNotification(this,
                                                                    mProcessPrivateChatInit, TempResultData);
                // Here the short interval is set only when no own send is pending; a pending send
                // leaves the previous interval as it was.
                ModifyDeltaUpdateTime(ChatTypeTime);
            }
        }
        else
        {
            // Without the chat scene the long interval is used, whatever Suspended holds.
            ModifyDeltaUpdateTime(ChatTypeNullTime);
        }

       
    }

    /// <summary>
    /// Once more than 50 private ids are tracked, the ids at the front of ChatPrivateList are
    /// removed from the lookup set, so a later message carrying one of them would be stored again.
    /// </summary>
    private void RemovPrivateDicList()
    {
        if (ChatPrivateList.Count > 50)
        {
            for (int temp = 0; temp < 10; ++temp)
            {
                ChatPrivateDic.Remove(ChatPrivateList[temp]);
            }

            ChatPrivateList.RemoveRange( 0, 9);
        }
    }

    /// <summary>
    /// Once more than 15 ids are tracked, the oldest ten are taken out of ChatWorldDic; the limit
    /// is small, so only recent ids protect against duplicates.
    /// </summary>
    private void RemoveWorldDicList()
    {
        if (ChatWorldList.Count > 15)
        {
            for (int temp = 0; temp < 10; ++temp)
            {
                int TempID = ChatWorldList[temp];
                ChatWorldDic.Remove(TempID);

            }

            ChatWorldList.RemoveRange(0, 9);
        }
    }

    /// <summary>
    /// Returns a new list of the current legion history entries; the stored history keeps its own
    /// list.
    /// </summary>
    public List<PublicClass.ChatData> GetLegionChatDataList() {
        List<PublicClass.ChatData> ChatListNow = new List<PublicClass.ChatData>();
        int ChatListCount = mLegionChatDataList.Count;
        for (int temp = 0; temp < ChatListCount; ++temp) {
            ChatListNow.Add(mLegionChatDataList[temp]);
        }

        return ChatListNow;
    }
	
	/// <summary>
	/// Asks for legion messages after mLegionOnlyID; ProcessLegionChatInit handles the reply and
	/// posts the given callback name.
	/// </summary>
	public void SendLegionChatInit(String funtion)
    {
		mProcessLegionChatInit = funtion;
        Dictionary<string, string> BoDyDate = new Dictionary<string, string>();
        BoDyDate.Add("a", mLegionOnlyID.ToString());
       

        string PostCont = PublicFunction.TransToJson(BoDyDate);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_CHAT_LEGION_INIT,
                                                  "ProcessLegionChatInit", PostCont, false);
        NotificationCenter.DefaultCenter().PostNotification(this,
                              "SendPhpMessage", messageData);
	}

    /// <summary>
    /// Handles a legion poll reply: each entry under key "a" becomes a ChatData with a rank from
    /// "g", new OnlyIDs are stored in the legion lists, and the history is trimmed to 30.
    /// </summary>
    private void ProcessLegionChatInit(Notification ev)
    {
        ResultData TempResultData = (ResultData)ev.data;
        GTScene WantScene = ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneChat));

        if (TempResultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> TempPostResult;
            //将Json数据转换为Dictionary数据类型。
            PublicFunction.DecodeJson(TempResultData.JsonData, out TempPostResult);

            //第二层要分的数据
            Dictionary<string, Dictionary<string, string>> TempRoleInfoList = PublicFunction.GetDicFromDic(TempPostResult, "a");

            if (WantScene != null)
            {
                mLegionChatDataListNow.Clear();
            }

            if (TempRoleInfoList != null)
            {
                foreach (Dictionary<string, string> TempTokenData in TempRoleInfoList.Values)
                {
                    PublicClass.ChatData ChatData = new PublicClass.ChatData();
                    ChatData.PlayId = PublicFunction.GetLongFromDic(TempTokenData, "a");
                    ChatData.IsVIP = PublicFunction.GetIntFromDic(TempTokenData, "b");
                    ChatData.Sex = PublicFunction.GetIntFromDic(TempTokenData, "c");
                    ChatData.PlayName = PublicFunction.GetStringFromDic(TempTokenData, "d");
                    ChatData.Content = PublicFunction.GetStringFromDic(TempTokenData, "e");
                    ChatData.OnlyID = PublicFunction.GetIntFromDic(TempTokenData, "f");
                    ChatData.Position = PublicFunction.GetIntFromDic(TempTokenData, "g");
                    ChatData.RecordingId = PublicFunction.GetLongFromDic(TempTokenData, "h");
                    ChatData.Level = PublicFunction.GetIntFromDic(TempTokenData, "m");
                    ChatData.Time0 = PublicFunction.GetStringFromDic(TempTokenData, "n");
                    int TempWorldOnlyID = ChatData.OnlyID;

                    // Legion entries keep the recording id under "h" and its time under "i",
                    // unlike the world and private layouts.
                    if (ChatData.RecordingId > 0)
                    {
                        ChatData.RecordingTime = PublicFunction.GetStringFromDic(TempTokenData, "i");
                    }

                    // Legion OnlyIDs are looked up in and added to the same ChatWorldDic and
                    // ChatWorldList that world entries use.
                    if (!ChatWorldDic.ContainsKey(ChatData.OnlyID))
                    {
                        if (mContentFiltering.Time0 == string.Empty)
                        {
                            DateTime dt = DateTime.Now;
                            StringBuilder time = new StringBuilder();
                            time.Append(dt.Year);
                            time.Append(".");
                            time.Append(dt.Month);
                            time.Append(".");
                            time.Append(dt.Day);
                            time.Append(" ");
                            time.Append(dt.Hour);
                            time.Append(":");
                            time.Append(dt.Minute);
                            time.Append(":");
                            time.Append(dt.Second);

                            mContentFiltering.Time0 = time.ToString();
                        }

                        mLegionChatDataList.Add(ChatData);
                        mLegionChatDataListNow.Add(ChatData);
                        ChatWorldDic.Add(TempWorldOnlyID, TempWorldOnlyID);
                        ChatWorldList.Add(TempWorldOnlyID);
                    }

                    RemoveWorldDicList();

                     if (mLegionChatDataList.Count > 30)
                     {
                        while (mLegionChatDataList.Count > 30)
                        {
                            mLegionChatDataList.RemoveAt(0);
                        }
                    }

                    // The last entry parsed decides the OnlyID that the next legion request sends.
                    mLegionOnlyID = ChatData.OnlyID;
                }
                // Counted only when key "a" was present, so a reply without entries leaves the
                // previous count.
                mLegionChatDataListNowNums = mLegionChatDataListNow.Count;
            }

            if (!HRLogicPushMainAll.GetInstance().mChatState)
            {
                HRLogicPushMainAll.GetInstance().mChatState = true;
                ChatRefresh();
            }
        }
        if (WantScene != null)
        {
            // While the chat scene exists, a positive count posts "ReturnChatCorner" whether or
            // not Suspended is set.
            if (mLegionChatDataListNowNums > 0)
            {
                NotificationCenter.DefaultCenter().PostNotification(this,
                                                                          "ReturnChatCorner", TempResultData);
            }
            if (Suspended == 0)
            {
                if (HRLogicPushMainAll.GetInstance().mChatState)
                {
                    HRLogicPushMainAll.GetInstance().mChatState = false;
                    ChatRefresh();
                }
                NotificationCenter.DefaultCenter().PostNotification(this,
                                                                    mProcessLegionChatInit, TempResultData);
            }
            // Unlike the private handler, the short interval is set while the scene exists even
            // when an own send is pending.
            ModifyDeltaUpdateTime(ChatTypeTime);
        }
        else
        {
            ModifyDeltaUpdateTime(ChatTypeNullTime);
        }
    }

    public PublicClass.ChatData GetPrivateContentFiltering() {
        return mPrivateContentFiltering;
    }
     
    /// <summary>
    /// Sends the player's text to the player named objName and raises Suspended until
    /// ProcessPrivateChat runs; the sender id is the mRoleID stored by an earlier
    /// SendPrivateChatInit or SendWorldChat.
    /// </summary>
    public void SendPrivateChat(String funtion, string objName, string content)
    {
        Suspended = 1;
		mProcessPrivateChat = funtion;
        Dictionary< string, string> BoDyDate = new Dictionary<string, string>();
        BoDyDate.Add("a", mRoleID.ToString());
        BoDyDate.Add("b", objName.ToString());
        BoDyDate.Add("c", content.ToString());
        
        string PostCont = PublicFunction.TransToJson(BoDyDate);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_CHAT_PRIVATE_SEND,
                                                  "ProcessPrivateChat", PostCont, false);
        NotificationCenter.DefaultCenter().PostNotification(this,
                              "SendPhpMessage", messageData);
    }

    /// <summary>
    /// On success a fresh entry is filled by PrivateChatSeparation, which also sets the callback
    /// name to "ReturnAddItemExpressionPrive", so the name given to SendPrivateChat is posted only
    /// for a failed reply.
    /// </summary>
    private void ProcessPrivateChat(Notification ev)
    {
        ResultData TempResultData = (ResultData)ev.data;

        if (TempResultData.Result == 0)
        {
            mPrivateContentFiltering = new PublicClass.ChatData();
            PrivateChatSeparation(TempResultData, false);
        }

       

        NotificationCenter.DefaultCenter().PostNotification(this,
                                                            mProcessPrivateChat, TempResultData);
        // Cleared after the post whatever the result, so the poll handlers resume forwarding their
        // replies.
        Suspended = 0;
    }

    public void SetChatType(PublicClass.CHATTYPE chatType) {
        mChatType = chatType;
    }

    public PublicClass.ChatData GetContentFiltering() {
        return mContentFiltering;
    }

    /// <summary>
    /// Sends the player's text with a type that the reply echoes under key "c": 0 files the message
    /// as world chat, any other value as legion chat. mContentFiltering is reset before sending, so
    /// GetContentFiltering returns an empty entry until the reply is handled.
    /// </summary>
    public void SendWorldChat(String funtion, int type,  string content)
    {
        Suspended = 1;

        mContentFiltering = new PublicClass.ChatData();
		mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
		mProcessWorldChat = funtion;

		Dictionary<string, string> BoDyDate = new Dictionary<string, string>();
		BoDyDate.Add("a", mRoleID.ToString());
        BoDyDate.Add("b", content.ToString());
        BoDyDate.Add("c", type.ToString());
        
		string PostCont = PublicFunction.TransToJson(BoDyDate);
        
		MessageData messageData = new MessageData(SERVERMESSAGE.G_CHAT_WORLD_SEND,
                                                  "ProcessWorldChat", PostCont, false);
        NotificationCenter.DefaultCenter().PostNotification(this,
                              "SendPhpMessage", messageData);
       
    }

    /// <summary>
    /// On success WorldChatSeparation fills mContentFiltering and sets the callback name to
    /// "ReturnAddItemExpression", so the caller's own name is posted only for a failed reply.
    /// </summary>
    private void ProcessWorldChat(Notification ev)
    {
        ResultData TempResultData = (ResultData)ev.data;

        if (TempResultData.Result == 0) {
            WorldChatSeparation(TempResultData, false);
        }

        NotificationCenter.DefaultCenter().PostNotification(this,
                                                            mProcessWorldChat, TempResultData);
        Suspended = 0;
    }
 
     /// <summary>
     /// Fills mPrivateContentFiltering from the reply to the player's own private message and adds
     /// it to the history if its OnlyID is new; bl is true for voice replies, which add the
     /// recording fields. It ends by hiding the waiting scene.
     /// </summary>
     private void PrivateChatSeparation(ResultData resultData, bool bl) {
         mProcessPrivateChat = "ReturnAddItemExpressionPrive";

         if (resultData.Result == 0) {
             Dictionary<string, string> TempPostResult;
             //将Json数据转换为Dictionary数据类型。
             TempPostResult = PublicFunction.DecodeJson(resultData.JsonData);

             // Reply layout: "a" content, "b" OnlyID, "c" receiver sex, "d" receiver name and "e"
             // the value stored in ObjID.
             mPrivateContentFiltering.Content = PublicFunction.GetStringFromDic(TempPostResult, "a");
             mPrivateContentFiltering.OnlyID = PublicFunction.GetIntFromDic(TempPostResult, "b");
             mPrivateContentFiltering.ReceivePlayName = PublicFunction.GetStringFromDic(TempPostResult, "d");

             mPrivateContentFiltering.PlayName =PLocalization.Localize("UIChatTopLabelPromptYou");
             mPrivateContentFiltering.PlayId = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
             mPrivateContentFiltering.ObjID = PublicFunction.GetLongFromDic(TempPostResult, "e");
             mPrivateContentFiltering.ReceiveSex = PublicFunction.GetIntFromDic(TempPostResult, "c");

             // For voice replies a recording id under "a1" that is zero or negative, such as -5,
             // is stored as 0, and the time comes from "b1".
             if (bl)
             {
                 long RT = PublicFunction.GetLongFromDic(TempPostResult, "a1");
                 if (RT <= 0)
                 {
                     mPrivateContentFiltering.RecordingId = 0;
                 }
                 else
                 {
                    mPrivateContentFiltering.RecordingId = RT;
                 }

                 mPrivateContentFiltering.RecordingTime = PublicFunction.GetStringFromDic(TempPostResult, "b1");
             }

             // Sex is stored as 1 for a Boy role and 2 for every other value.
             if (HRLogicRole.GetInstance().GetMainRoleData().Sex == PublicClass.ROLESEXTYPE.Boy)
             {
                 mPrivateContentFiltering.Sex = 1;
             }
             else
             {
                 mPrivateContentFiltering.Sex = 2;
             }
             
           
             // The entry goes into the history only, not into mPrivateChatDataListNow, so the Now
             // list keeps showing the last poll's entries.
             if (!ChatPrivateDic.ContainsKey(mPrivateContentFiltering.OnlyID))
             {
                 
                 mPrivateChatDataList.Add(mPrivateContentFiltering);
                 ChatPrivateDic.Add(mPrivateContentFiltering.OnlyID, mPrivateContentFiltering.OnlyID);
                 ChatPrivateList.Add(mPrivateContentFiltering.OnlyID);
                 mPrivateChatDataListNowNums = 1;
             }

             RemovPrivateDicList();
           
        }
		
		HRSceneManager.GetInstance().ShowWaitingScene(false);
    }
	
	/// <summary>
	/// Fills mContentFiltering from the reply to the player's own world or legion message with the
	/// main role's id, VIP level, level, sex and name, then stores it in the world or legion
	/// history chosen by the type under key "c".
	/// </summary>
	private void WorldChatSeparation(ResultData resultData, bool bl)
    {
		mProcessWorldChat = "ReturnAddItemExpression";
		
        if (resultData.Result == 0)
        {
            Dictionary<string, string> TempPostResult;
            //将Json数据转换为Dictionary数据类型。
            TempPostResult = PublicFunction.DecodeJson(resultData.JsonData);

            mContentFiltering.Content = PublicFunction.GetStringFromDic(TempPostResult, "a");
            mContentFiltering.OnlyID = PublicFunction.GetIntFromDic(TempPostResult, "b");

            mContentFiltering.PlayId = HRLogicRole.GetInstance().GetMainRoleData().RoleId;

            // Voice replies carry the recording id under "a1", where a zero or negative value
            // becomes 0, and its time under "b1".
            if (bl)
            {
                long RT = PublicFunction.GetLongFromDic(TempPostResult, "a1");
                if (RT <= 0)
                {
                    mContentFiltering.RecordingId = 0;
                }
                else
                {
                    mContentFiltering.RecordingId = RT;
                }

                mContentFiltering.RecordingTime = PublicFunction.GetStringFromDic(TempPostResult, "b1");
            }

            // A VIP level of zero or below is stored as 0, so IsVIP is never negative.
            if (HRLogicVip.GetInstance().GetVIPLevel() > 0)
            {
                mContentFiltering.IsVIP = HRLogicVip.GetInstance().GetVIPLevel();
            }
            else
            {
                mContentFiltering.IsVIP = 0;
            }           

            mContentFiltering.Level = HRLogicRole.GetInstance().GetMainRoleData().Level;

            if (HRLogicRole.GetInstance().GetMainRoleData().Sex == PublicClass.ROLESEXTYPE.Boy)
            {
                mContentFiltering.Sex = 1;
            }
            else
            {
                mContentFiltering.Sex = 2;
            }        
            
            // The private entry's PlayName is set to the role name here as well.
            mPrivateContentFiltering.PlayName = HRLogicRole.GetInstance().GetMainRoleData().UName;
            mContentFiltering.PlayName = HRLogicRole.GetInstance().GetMainRoleData().UName;

            mContentFiltering.Type = PublicFunction.GetIntFromDic(TempPostResult, "c");

            // A nonzero type files the message as legion chat with a rank from "d" and advances
            // mLegionOnlyID, so the next legion poll starts after it.
            if (mContentFiltering.Type != 0)
            {
                mContentFiltering.Position = PublicFunction.GetIntFromDic(TempPostResult, "d");
                mLegionOnlyID = mContentFiltering.OnlyID;
                int TempOnlyID = mContentFiltering.OnlyID;
                if (!ChatWorldDic.ContainsKey(mContentFiltering.OnlyID))
                {
                    if (mContentFiltering.Time0 == string.Empty)
                    {
                        DateTime dt = DateTime.Now;
                        StringBuilder time = new StringBuilder();
                        time.Append(dt.Year);
                        time.Append(".");
                        time.Append(dt.Month);
                        time.Append(".");
                        time.Append(dt.Day);
                        time.Append(" ");
                        time.Append(dt.Hour);
                        time.Append(":");
                        time.Append(dt.Minute);
                        time.Append(":");
                        time.Append(dt.Second);

                        mContentFiltering.Time0 = time.ToString();
                    }

                    mLegionChatDataList.Add(mContentFiltering);
                    ChatWorldDic.Add(TempOnlyID, TempOnlyID);
                    ChatWorldList.Add(TempOnlyID);
                }

                RemoveWorldDicList();

                // Only one entry is removed when the legion history passes 50, so each own message
                // keeps it at 50 at most.
                if (mLegionChatDataList.Count > 50)
                {
                    mLegionChatDataList.RemoveAt(0);
                }
            }
            else if (mContentFiltering.Type == 0)
            {
                int TempOnlyID = mContentFiltering.OnlyID;
                if (!ChatWorldDic.ContainsKey(mContentFiltering.OnlyID))
                {
                    if (mContentFiltering.Time0 == string.Empty)
                    {
                        DateTime dt = DateTime.Now;
                        StringBuilder time = new StringBuilder();
                        time.Append(dt.Year);
                        time.Append(".");
                        time.Append(dt.Month);
                        time.Append(".");
                        time.Append(dt.Day);
                        time.Append(" ");
                        time.Append(dt.Hour);
                        time.Append(":");
                        time.Append(dt.Minute);
                        time.Append(":");
                        time.Append(dt.Second);

                        mContentFiltering.Time0 = time.ToString();
                    }

                    mWlrldChatDataList.Add(mContentFiltering);
                    ChatWorldDic.Add(TempOnlyID, TempOnlyID);
                    ChatWorldList.Add(TempOnlyID);
                }

                RemoveWorldDicList();

                mWorldOnlyID = mContentFiltering.OnlyID;

                // Like the legion branch, one entry is removed once the world history passes 50.
                if (mWlrldChatDataList.Count > 50)
                {
                    mWlrldChatDataList.RemoveAt(0);
                }
            }     
        }
		
		HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    /// <summary>
    /// The button name carries the recording id after "Radio_", for example "Radio_123" gives 123;
    /// a name that does not parse leaves 0, and then no request is made.
    /// </summary>
    public void OnSendBtnClick( GameObject click) {
        string TempStr = click.name.Replace("Radio_", string.Empty);
        long temp = 0;
        long.TryParse(TempStr, out temp);
        if (temp != 0)
        {
            mNowRadioObj = click;
            SendVoiceChatObtain("PlayChatRecording", temp);
        }
    }

    /// <summary>
    /// Uploads a recorded clip: the audio goes in ByteList, the JSON body is empty, and the
    /// metadata is joined with "_" into ContentCombination. The reply reaches ProcessVoiceChat,
    /// which reads mVoiceChatType to choose the world or private path.
    /// </summary>
    public void SendVoiceChat(String funtion, int type, string objName, float time, byte[] body, int tag)
    {
        mNowVoiceTime = (int)time;

        Dictionary<string, string> BoDyDate = new Dictionary<string, string>();

        string PostCont = PublicFunction.TransToJson(BoDyDate);
        // An empty receiver name is sent as "1".
        if (objName == string.Empty)
        {
            objName = "1";
        }

        MessageData messageData = new MessageData(SERVERMESSAGE.G_RADIO_VOICE_SEND, "ProcessVoiceChat", PostCont, false);
        messageData.ByteList = body;

        int ModuleID = 320;
        int ServerId = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerId;
        int ServerIndex = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerIndex;
        long LoginUserID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
        string GameVersion = GTSdkInformation.GetInstance().GetGameVersionInformation();
        int PlatformID = GTSdkInformation.GetInstance().GetPlatformId();
        string AccountID = HRLogicLogin.GetInstance().GetCurrentAccountId();
        // Order: module id, server id, role id, game version, server index, platform id, account
        // id, type, receiver name, then the truncated length twice.
        messageData.ContentCombination = ModuleID + "_" + ServerId + "_" + LoginUserID + "_"
            + GameVersion + "_" + ServerIndex + "_" + PlatformID + "_" + AccountID + "_" + type + "_"
            + objName + "_" + mNowVoiceTime + "_" + mNowVoiceTime;

        NotificationCenter.DefaultCenter().PostNotification(this,
                              "OnSendPublicVoiceServerWWWMessageRadio", messageData);
    }

    /// <summary>
    /// Handles a voice upload reply by building the player's own world or private entry with
    /// recording fields, according to mVoiceChatType, and posting the callback name that the
    /// separation method sets; values other than 1, 2 and 3 post nothing.
    /// </summary>
    private void ProcessVoiceChat(Notification ev)
    {
        ResultData TempResultData = (ResultData)ev.data;
        // Music is started again on every reply before it is routed, whatever the result.
        HRMusicManager.GetInstance().PlayMusic();
        if (mVoiceChatType == 1)
        {
            mContentFiltering = new PublicClass.ChatData();
            // The result is checked inside WorldChatSeparation, yet the post below happens for
            // failed replies as well.
            WorldChatSeparation(TempResultData, true);
            NotificationCenter.DefaultCenter().PostNotification(this,
                                                            mProcessWorldChat, TempResultData);
        }
        else if (mVoiceChatType == 2)
        {
            mPrivateContentFiltering = new PublicClass.ChatData();
            PrivateChatSeparation(TempResultData, true);
            NotificationCenter.DefaultCenter().PostNotification(this,
                                                            mProcessPrivateChat, TempResultData);
        }
        else if (mVoiceChatType == 3)
        {
            mContentFiltering = new PublicClass.ChatData();
            WorldChatSeparation(TempResultData, true);
            NotificationCenter.DefaultCenter().PostNotification(this,
                                                            mProcessWorldChat, TempResultData);
        }
    }

    /// <summary>
    /// Shows the waiting scene and asks the voice server for one clip; a request is sent even for
    /// an id already cached, because the cache is consulted only when the reply arrives.
    /// </summary>
    public void SendVoiceChatObtain(String funtion, long id)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
         mNowSendRecordingId = id;
                mProcessVoiceChatObtain = funtion;

        Dictionary<string, string> BoDyDate = new Dictionary<string, string>();
        BoDyDate.Add("a", id.ToString());

        string PostCont = PublicFunction.TransToJson(BoDyDate);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_RADIO_VOICE_GET,
                                                  "ProcessVoiceChatObtain", PostCont, false);
        NotificationCenter.DefaultCenter().PostNotification(this,
                              "OnSendPublicVoiceServerWWWMessage", messageData);
    }

    /// <summary>
    /// Stores the clip bytes on first download, or takes the cached copy when the id is already
    /// held, then hides the waiting scene and posts the callback name.
    /// </summary>
    private void ProcessVoiceChatObtain(Notification ev)
    {
        ResultData TempResultData = (ResultData)ev.data;

        // No Result check is made here, so whatever ByteList the reply carries is cached under the
        // requested id.
        if (!mVoidceDic.ContainsKey(mNowSendRecordingId))
        {
            mVoidceList.Add(mNowSendRecordingId);

            byte[] temp = TempResultData.ByteList;
            mNowRecordingData = temp;

            mVoidceDic.Add(mNowSendRecordingId, temp);
        }
        else
        {
            mVoidceDic.TryGetValue(mNowSendRecordingId, out mNowRecordingData);
        }

        HRSceneManager.GetInstance().ShowWaitingScene(false);

        // Eviction runs after adding, so the eleventh clip pushes the oldest id out and the cache
        // goes back to 10.
        if (mVoidceDic.Count > 10)
        {
            mVoidceDic.Remove(mVoidceList[0]);
            mVoidceList.RemoveAt(0);
        }
        NotificationCenter.DefaultCenter().PostNotification(this,
                                                            mProcessVoiceChatObtain, TempResultData);
    }


    /// <summary>
    /// Clears the stored feedback before requesting the list, so listeners find it empty until the
    /// reply is handled; key "a" is sent as "0" and "b" as the game name.
    /// </summary>
    public void SendFeedbackList(String funtion)
    {

        mProcessFeedbackList = funtion;
        mProblemDataList.Clear();

        Dictionary<string, string> BoDyDate = new Dictionary<string, string>();
        BoDyDate.Add("a", 0.ToString());
        BoDyDate.Add("b", GTSdkInformation.GetInstance().GetGameNameString());

        string PostCont = PublicFunction.TransToJson(BoDyDate);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_BUG_GET,
                                                  "ProcessFeedbackList", PostCont, false);
        NotificationCenter.DefaultCenter().PostNotification(this,
                              "OnSendPublicGMBugServerWWWMessage", messageData);    
    }

    /// <summary>
    /// Each entry's question comes from "b" and its answer from "a"; an answer of "0" is replaced
    /// with the localized "UIChatGMContent" text.
    /// </summary>
    private void ProcessFeedbackList(Notification ev)
    {
        ResultData TempResultData = (ResultData)ev.data;

        if (TempResultData.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> TempHeroInfo = new Dictionary<int, Dictionary<string, string>>();
            //将Json数据转换为Dictionary数据类型。
            PublicFunction.DecodeJson(TempResultData.JsonData, out TempHeroInfo);
            foreach (Dictionary<string, string> Token in TempHeroInfo.Values)
            {
                PublicClass.ProblemData problemData = new PublicClass.ProblemData();
                problemData.Questions = PublicFunction.GetStringFromDic(Token, "b");
                string name = PublicFunction.GetStringFromDic(Token, "a");

                if (name.Equals("0"))
                {
                    problemData.Answer = PLocalization.Localize("UIChatGMContent");
                }
                else
                {
                    problemData.Answer = name;
                }

                mProblemDataList.Add(problemData);
            }
        }

        // The waiting scene is hidden and the callback posted whether or not the reply succeeded.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        NotificationCenter.DefaultCenter().PostNotification(this,
                                                           mProcessFeedbackList, TempResultData);
    }


    /// <summary>
    /// Shows the waiting scene, then sends the feedback text, its type, the main role's name and
    /// the game name to the game master server; ProcessFeedback hides the scene again.
    /// </summary>
    public void SendFeedback(String funtion , string con, int type)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mProcessFeedback = funtion;

        Dictionary<string, string> BoDyDate = new Dictionary<string, string>();
        BoDyDate.Add("a", con.ToString());
        BoDyDate.Add("b", type.ToString());
        BoDyDate.Add("c", HRLogicRole.GetInstance().GetMainRoleData().UName);
        BoDyDate.Add("d", GTSdkInformation.GetInstance().GetGameNameString());

        string PostCont = PublicFunction.TransToJson(BoDyDate);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_BUG_SEND,
                                                  "ProcessFeedback", PostCont, false);
        NotificationCenter.DefaultCenter().PostNotification(this,
                              "OnSendPublicGMBugServerWWWMessage", messageData);     
    }

    private void ProcessFeedback(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData TempResultData = (ResultData)ev.data;

        NotificationCenter.DefaultCenter().PostNotification(this,
                                                           mProcessFeedback, TempResultData);     
    }

    /// <summary>
    /// Stores the player id for SendPlayerInfoInit and opens the HRSceneChatInfo panel;
    /// OpenFriendInfos differs only in passing true as the third argument to MainShowScene.
    /// </summary>
    public void OpenFriendInfo(long id)
    {
        mViewID = id;
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneChatInfo),
                                                  ZalveFen.PANELTYPE.PanelBoxNoEffect,
                                                  false, null, true);
    }

    public void OpenFriendInfos(long id)
    {
        mViewID = id;
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneChatInfo),
                                                  ZalveFen.PANELTYPE.PanelBoxNoEffect,
                                                  true, null, true);
    }

    public int GetIsFriend() {
        return mIsFriend;
    }

    /// <summary>
    /// Requests the card of the player in mViewID, so OpenFriendInfo or OpenFriendInfos must have
    /// set it first.
    /// </summary>
    public void SendPlayerInfoInit(String funtion)
    {

        mProcessPlayerInfoInit = funtion;

        Dictionary<string, string> BoDyDate = new Dictionary<string, string>();
        BoDyDate.Add("a", mViewID.ToString());
        
        string PostCont = PublicFunction.TransToJson(BoDyDate);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_CHAT_ROLE_INFO,
                                                  "ProcessPlayerInfoInit", PostCont, false);
        NotificationCenter.DefaultCenter().PostNotification(this,
                              "SendPhpMessage", messageData);
    }

    /// <summary>
    /// On success overwrites mChatPlayInfo with the name, level, strength, combat value, sex and
    /// gang from keys "a" to "e" and "g", stores the friend flag from "i", and rebuilds the general
    /// list from "f"; a failed reply leaves the previous card untouched but still posts the
    /// callback.
    /// </summary>
    private void ProcessPlayerInfoInit(Notification ev)
    {
        ResultData TempResultData = (ResultData)ev.data;

        if (TempResultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> TempPostResult;
            //将Json数据转换为Dictionary数据类型。
            PublicFunction.DecodeJson(TempResultData.JsonData, out TempPostResult);

            mChatPlayInfo.Name = PublicFunction.GetStringFromDic(TempPostResult, "a");
            mChatPlayInfo.Level = PublicFunction.GetIntFromDic(TempPostResult, "b");
            mChatPlayInfo.Str = PublicFunction.GetIntFromDic(TempPostResult, "c");
            mChatPlayInfo.CombatEffectiveness = PublicFunction.GetIntFromDic(TempPostResult, "d");
            mChatPlayInfo.Sex = PublicFunction.GetIntFromDic(TempPostResult, "e");
            // The gang is read as a number and stored as its text, so a missing value gives
            // whatever text GetIntFromDic's default produces.
            mChatPlayInfo.Gang = PublicFunction.GetIntFromDic(TempPostResult, "g").ToString();
            mIsFriend = PublicFunction.GetIntFromDic(TempPostResult, "i");
            // The id comes from mViewID at reply time, not from the reply itself.
            mChatPlayInfo.id = mViewID;

            Dictionary<string, Dictionary<string, string>> TempRoleInfoList = PublicFunction.GetDicFromDic(TempPostResult, "f");
            mChatPlayInfo.mNowFriendMilitaryArrayList.Clear();
            // A missing "f" leaves the general list empty, as in the private and legion
            // handlers.
            if (TempRoleInfoList != null)
            foreach (Dictionary<string, string> TempTokenData in TempRoleInfoList.Values)
            {
                PublicClass.MilitaryGeneralData data = new PublicClass.MilitaryGeneralData();
                data.Id = PublicFunction.GetIntFromDic(TempTokenData, "a");
                data.GeneralId = PublicFunction.GetIntFromDic(TempTokenData, "b");
                data.Name = PublicFunction.GetStringFromDic(TempTokenData, "c");
                data.Classes = PublicFunction.GetIntFromDic(TempTokenData, "d");
                data.Lv = PublicFunction.GetIntFromDic(TempTokenData, "e");
                data.LvUp = PublicFunction.GetIntFromDic(TempTokenData, "f");

                // Camp, star and card image are filled from HRXmlMilitaryGeneral's entry for the
                // general id rather than from the reply.
                PublicClass.MilitaryGeneralData xmlData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(data.GeneralId);
                data.Camp = xmlData.Camp;
                data.Star = xmlData.Star;
                data.CardImageID = xmlData.CardImageID;

                mChatPlayInfo.mNowFriendMilitaryArrayList.Add(data);
            }       
        }

        NotificationCenter.DefaultCenter().PostNotification(this,
                                                          mProcessPlayerInfoInit, TempResultData);
    }

    /// <summary>
    /// Splits chat text into Text and FaceImage pieces: a face is '/' followed by exactly four
    /// ASCII digits whose number is a key of dic. For example, with 12 in dic, "hi/0012!" gives
    /// Text "hi", FaceImage 12, Text "!". Any exception is logged and the pieces built so far are
    /// returned.
    /// </summary>
    public List<PublicClass.ChatDisplayData> DealChatDisplayDataByStringAndDic(string text, Dictionary<int, int> dic)
    {
        List<PublicClass.ChatDisplayData> TempChatDisplayDataList = new List<PublicClass.ChatDisplayData>();

        try
        {
            bool bFace = false;
            string strText = string.Empty;
            string faceTemp = string.Empty;
            foreach (char c in text)
            {
                // A '/' always starts a new face code. An unfinished code in progress is put back
                // into the text first, so "/12/0012" keeps "/12".
                if (c == '/')
                {
                    if (bFace)
                    {
                        strText = strText + '/' + faceTemp;
                    }
                    bFace = true;
                    faceTemp = string.Empty;
                }
                else if (bFace == true)
                {
                    //按照表情的编号来计算
                    if (c >= '0' && c <= '9')
                    {
                        faceTemp += c;
                        // Four digits always fit in an int, so int.Parse here cannot overflow;
                        // "0012" gives 12, and dic keys are therefore matched without leading
                        // zeros.
                        if (faceTemp.Length == 4)
                        {
                            int tmpInt = int.Parse(faceTemp);
                            // A number missing from dic is put back as plain text, so "/9999"
                            // stays visible when 9999 is not a key.
                            if (dic.ContainsKey(tmpInt))
                            {
                                // Text collected before the face is emitted as its own piece
                                // first, keeping the original order.
                                if (strText != null && strText.Length > 0)
                                {
                                    PublicClass.ChatDisplayData tmpTextData = new PublicClass.ChatDisplayData( PublicClass.ChatDisplayData.ContentType.Text, strText,0);
                                    TempChatDisplayDataList.Add(tmpTextData);
                                }
                                PublicClass.ChatDisplayData tmpImageData = new PublicClass.ChatDisplayData(PublicClass.ChatDisplayData.ContentType.FaceImage, string.Empty, tmpInt);
                                TempChatDisplayDataList.Add(tmpImageData);
                                bFace = false;
                                strText = string.Empty;
                                faceTemp = string.Empty;
                            }
                            else
                            {
                                bFace = false;
                                strText = strText + '/' + faceTemp;
                                faceTemp = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        // A non-digit ends the code, and the slash, the digits so far and that
                        // character all return to the text, so "/12a" stays "/12a".
                        bFace = false;
                        strText = strText + '/' + faceTemp + c;
                        faceTemp = string.Empty;
                    }
                }
                else
                {
                    strText += c;
                }
            }

            // A code still open at the end, such as a trailing "/01", is kept as text.
            if (bFace)
            {
                strText = strText + '/' + faceTemp;
            }

            // Empty input, or input made only of faces, adds no Text piece here, so the list can
            // be empty.
            if (strText != null && strText.Length > 0)
            {
                PublicClass.ChatDisplayData data = new PublicClass.ChatDisplayData( PublicClass.ChatDisplayData.ContentType.Text, strText,0);
                TempChatDisplayDataList.Add(data);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("Catch:" + e.Message + "/" + e.Source);
        }

        return TempChatDisplayDataList;
    }
 }
