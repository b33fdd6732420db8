/*
 * Routes the client's server traffic. Requests arrive as notifications carrying MessageData and
 * are recorded in a key-to-handler table by AddMessageToDic. They then go out either as WWW
 * requests to the account, voice and GM endpoints or through the main socket of a
 * TpMessageDispatcher. Replies are parsed for a numeric sid, mapped to a SERVERMESSAGE name,
 * matched to a handler with GetFunctionFromDicMessageByKey, wrapped by DealMessageBackResult and
 * posted as a notification named after that handler. The component also tracks the socket
 * connection; on disconnects, forced logouts, limit kicks or app resume it chooses between a
 * relogin prompt, a network prompt and a reconnect, depending on which scenes are loaded. Awake
 * must run first, because it sets the singleton, creates the dispatcher, selects the account link
 * and registers the observers.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ionic.Zip;
using PublicClass;
using ZalveFen;
using TpMsgDisp;
using TpNetSpace;

/// <summary>
/// SERVERMANAGER
/// </summary>
public partial class HRServerManager : MonoBehaviour
{
	/// <summary>
	/// Singleton set in Awake; GetInstance returns null until this component has woken.
	/// </summary>
	private static HRServerManager mInstance = null;
	//TP
	private TpMessageDispatcher mTpMessageDispatcher = null;

	[HideInInspector]
	public bool mSetActiveCode = false;

	/// <summary>
	/// Chooses the direction of InitServerType: true reads game type, platform and version from
	/// GTSdkInformation, false pushes these inspector values into it.
	/// </summary>
	[HideInInspector]
	public bool mSetBySdk = false;

	[HideInInspector]
	public PUBLICGAMETYPE mGameType = PUBLICGAMETYPE.MagicNvshen;

	[HideInInspector]
	public string mVersion = "1.0.0";

	[HideInInspector]
	public PLATFORMTYPE mPlatformType;

	/// <summary>
	/// When true, InitServerType clears the saved active code for the current game before doing
	/// anything else.
	/// </summary>
	[HideInInspector]
	private bool mClearActiveCode = false;

	[HideInInspector]
	public bool mShowFPS = false;

	[HideInInspector]
	public bool mModifyIP = false;

	[HideInInspector]
	public bool mHaveSecondFlash = false;

	[HideInInspector]
	public bool mDownloadAssetBundleFlag = false;

	/// <summary>
	/// Copied into LogManager.flag at the end of Awake. Windows player builds force it to true just
	/// before that copy, so the inspector value only matters on other platforms.
	/// </summary>
	[HideInInspector]
	public bool DebugLogSwitch = false;

	/// <summary>
	/// One-shot trigger: Update consumes it by resetting it to false and toggling
	/// GTResourceManager's debug log switch once.
	/// </summary>
	[HideInInspector]
	public bool DebugLogGTRSwitch = false;

	/// <summary>
	/// Also one-shot, but it starts true, so the first Update turns bundle loading on in
	/// GTResourceManager and clears the flag. Setting it again later repeats only that call.
	/// </summary>
	[HideInInspector]
	public bool AssetLoadFromBundleSwitch = true;

	[HideInInspector]
	public bool SwitchAntiAddiction = false;

	//Store Message
	protected Dictionary<string, string> mDicMessage = new Dictionary<string, string>(); //Wait For Reply

	/// <summary>
	/// Time.time at which each waiting key was last sent. AddMessageToDic compares against it to
	/// allow a resend after 5 seconds, and GetFunctionFromDicMessageByKey removes it and reports
	/// the elapsed time.
	/// </summary>
	protected Dictionary<string, float> mDicMessageTime = new Dictionary<string, float>(); //Wait For Reply

	/// <summary>
	/// Keys whose handler stays registered after a reply. GetFunctionFromDicMessageByKey keeps
	/// their mDicMessage entry, and ClearCaCheData copies them back into mDicMessage after clearing
	/// it.
	/// </summary>
	protected Dictionary<string, string> mDicMessageOnlyReveive = new Dictionary<string, string>();

	/// <summary>
	/// Message ids that OnRegisterPhp checks before registering a socket callback; ClearCaCheData
	/// empties it.
	/// </summary>
	protected Dictionary<int, bool> mDicRegisterPhp = new Dictionary<int, bool>();

	/// <summary>
	/// Raised for the 0.5 seconds of DelayDealApplicationPause, so ProcessLeaveOffLineBack ignores
	/// disconnect notices while the resume check is pending.
	/// </summary>
	private bool mCloseSceneNetworkPromptFlag = false;

	/// <summary>
	/// Notification name stored by SendConnectServer; ProcessConnectServerBack uses it to report
	/// the connect result back to the caller.
	/// </summary>
	private string mReturnConnectServerFunction;

	/// <summary>
	/// Set when a socket connect succeeds. Cleared on forced offline, limit kick, relogin or a
	/// failed resume check. Resuming the app tests the connection only while it is true.
	/// </summary>
	private bool mConnectServerFlag = false;

	public static HRServerManager GetInstance()
	{
		return mInstance;
	}

	/// <summary>
	/// Syncs game type, platform and version with the SDK in the direction chosen by mSetBySdk,
	/// then sets TpNetPublic.PHPLinkAccount from the game type. Game types without their own case
	/// fall back to the default link. An exception is logged as a warning and keeps whatever was
	/// set before it.
	/// </summary>
	public void InitServerType()
	{
		try 
		{
			//Clear ActiveCode
			if(mClearActiveCode)
			{
				HRLogicLogin.GetInstance().ClearCurrentGameActiveCode();
			}
			//Set Information
			if(mSetBySdk)
			{
				//From SDK
				mGameType = GTSdkInformation.GetInstance().GetGameType();
				mPlatformType = GTSdkInformation.GetInstance().GetPlatformType();
				mVersion = GTSdkInformation.GetInstance().GetGameVersionInformation();
			}
			else
			{
				//Send To SDK
				GTSdkInformation.GetInstance().SetGameType(mGameType);
				GTSdkInformation.GetInstance().SetPlatformType(mPlatformType);
				GTSdkInformation.GetInstance().SetGameVersionInformation(mVersion);
			}
			//Set PHP Link
			switch(mGameType)
			{
				case PUBLICGAMETYPE.FangKaiNaYaoJing:
					TpNetPublic.PHPLinkAccount = "http://account.game.example:8051/service1/run.php?content=";
					break;
				case PUBLICGAMETYPE.MagicTitan:
					TpNetPublic.PHPLinkAccount = "http://account.game.example:8051/service1/run.php?content=";
					break;
				case PUBLICGAMETYPE.DigitalBaby:
					TpNetPublic.PHPLinkAccount = "http://203.0.113.10:8051/service2/run.php?content=";
					break;
				case PUBLICGAMETYPE.FengShenBang3D:
					TpNetPublic.PHPLinkAccount = "http://203.0.113.11:8051/service3/run.php?content=";
					break;
				case PUBLICGAMETYPE.GameVietnam:
					TpNetPublic.PHPLinkAccount = "http://203.0.113.12:8051/service4/run.php?content=";
					break;
				default:
					//Use Default
					TpNetPublic.PHPLinkAccount = "http://account.game.example:8051/service1/run.php?content=";
					break;
			}
		}
		catch(Exception err)
		{
			Debug.LogWarning(string.Format("/Message={0}",err.Message));
		}
	}

	/// <summary>
	/// Parses the key as a SERVERMESSAGE name and registers ProcessPhpMessage as the socket
	/// callback under that value's string, e.g. a key worth 42 registers under "42". Returns false
	/// without registering when the value is zero or less or the id is already in mDicRegisterPhp.
	/// A key that is not an enum name makes Enum.Parse throw, which is logged and also returns
	/// false.
	/// </summary>
	protected bool OnRegisterPhp(string key)
	{
        try
        {
      		SERVERMESSAGE pMessage = (SERVERMESSAGE)Enum.Parse(typeof(SERVERMESSAGE),key);
      		int pId = (int)pMessage;
      		if(pId > 0 && !mDicRegisterPhp.ContainsKey(pId))
      		{
      			TpProtoDelegate.GetInstance().RegisterPhpCb(pId.ToString(),new PhpDelegate(ProcessPhpMessage));
      			return true;
      		}
      		else
      		{
      			return false;
      		}
        }
        catch(Exception err)
        {
            Debug.LogWarning(err.Message);
      		return false;
        }
	}

	/// <summary>
	/// Shorthand that treats the message as waiting for a reply.
	/// </summary>
	public bool AddMessageToDic(string key,string processFunction,bool isOnlyReceive)
	{
		return AddMessageToDic(key,processFunction,isOnlyReceive,true);
	}

	/// <summary>
	/// Records the key-to-handler pair and decides whether a send may go ahead. A new key is
	/// stamped with the current time and returns true. A repeated key with waitBack and not
	/// isOnlyReceive returns true only once 5 seconds have passed, and restamps it; otherwise it
	/// warns and returns false. Example: sent at t=10, a retry at t=12 is refused and one at t=16
	/// is allowed and restamped to 16. A repeated waiting only-receive key returns false silently.
	/// </summary>
	public bool AddMessageToDic(string key,string processFunction,bool isOnlyReceive,bool waitBack)
	{
		try
		{
			if(!mDicMessage.ContainsKey(key))
			{
				mDicMessage.Add(key,processFunction);
				// Overwritten rather than added when a stamp already exists, because
				// Dictionary.Add throws on a duplicate key.
				if(!mDicMessageTime.ContainsKey(key))
				{
					mDicMessageTime.Add(key,Time.time);
				}
				else
				{
					mDicMessageTime[key] = Time.time;
				}
			}
			else
			{
				//Check Control
				if(waitBack)
				{
					if(!isOnlyReceive)
					{
						// Only-receive keys lose their stamp on the first reply, so a later
						// waiting send of such a key finds none and is refused with the warning.
						if(mDicMessageTime.ContainsKey(key))
						{
							float pDeltaTime = Time.time - mDicMessageTime[key];
							if(pDeltaTime >= 5.0f)
							{
								mDicMessageTime[key] = Time.time;
								return true;
							}
						}
						Debug.LogWarning(string.Format("ServerManager:Msg no return/Key={0}/Function={1}/T={2}",key,processFunction,Time.time.ToString()));
					}
					return false;
				}
				else
				{
					// A repeat without waitBack is treated as only-receive: it reruns registration
					// below and returns true without touching the stamp.
					isOnlyReceive = true;
				}
			}
			//What Is Only Receive
			if(isOnlyReceive)
			{
          		// Registration is attempted every time, OnRegisterPhp's own checks decide whether
          		// a callback is added, and its result is not used here.
          		OnRegisterPhp(key);
          		{
          			// The first handler name stored for a key wins; later calls with another
          			// processFunction do not replace it.
          			if(!mDicMessageOnlyReveive.ContainsKey(key))
          			{
          				mDicMessageOnlyReveive.Add(key,processFunction);	
          			}
          		}
			}
			return true;
		}
        catch(Exception err)
        {
            Debug.LogWarning(err.Message);
			return false;
        }
	}

	//Deal With Back Json Message
	public string GetFunctionFromDicMessageByKey(string key,out float deltaTime)
	{
		// Returns the handler name waiting for the key, or null if there is none, and sets
		// deltaTime to the seconds since the stamp (0 without one). The entry is consumed unless
		// the key is only-receive, so an ordinary request dispatches one reply. The stamp is
		// dropped either way. E.g. stamped at 20.0 and answered at 21.5, deltaTime is 1.5.
		float pTime = 0.0f;
		try
		{
			if(mDicMessage.ContainsKey(key))
			{
				string pFunction = mDicMessage[key];
				//Check If Only Receive
				if(!mDicMessageOnlyReveive.ContainsKey(key))
				{
					mDicMessage.Remove(key);
				}
				//Need To Remove TimeData
				if(mDicMessageTime.ContainsKey(key))
				{
					pTime = Time.time - mDicMessageTime[key];
					mDicMessageTime.Remove(key);
				}
				deltaTime = pTime;
				return pFunction;
			}
			else
			{
				deltaTime = pTime;	
				return null;
			}
		}
        catch(Exception err)
        {
            Debug.LogWarning(err.Message);
			deltaTime = pTime;
			return null;
        }
	}

	/// <summary>
	/// Order matters here. mInstance is set first because OnRegisterMessage calls GetInstance, and
	/// InitServerType picks the account link before any message can be sent.
	/// </summary>
	private void Awake()
	{
		mInstance = this;
		if(mTpMessageDispatcher == null)
		{
			// Created once; GetConnectServerState and the send paths use it without a null check.
			mTpMessageDispatcher = gameObject.AddComponent<TpMessageDispatcher>();
		}
		InitServerType();
		//Register Message
		OnRegisterMessage();
		//Default Log Switch
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			DebugLogSwitch = true;
		}
		LogManager.flag = DebugLogSwitch;
	}

	/// <summary>
	/// Resets all pending-reply state, then restores the only-receive handlers into mDicMessage so
	/// server pushes still find a handler. Their stamps and the registered-id set are not restored.
	/// The notification argument is not read, so callers pass null.
	/// </summary>
	private void ClearCaCheData(Notification ev)
	{
		mDicMessage.Clear();
		mDicRegisterPhp.Clear();
		mDicMessageTime.Clear();
		//For OnlyReceive And Register Php Can't Remove
		foreach(string key in mDicMessageOnlyReveive.Keys)
		{
			string pValue = mDicMessageOnlyReveive[key];
			if(!mDicMessage.ContainsKey(key))
			{
				mDicMessage.Add(key,pValue);	
			}
		}
	}

	/// <summary>
	/// Subscribes to the notification names; most strings equal the names of handler methods below,
	/// so renaming a handler means changing both. G_MSG_SEND is then added as only-receive with an
	/// empty handler, which gives its id a socket callback and keeps its entry through
	/// ClearCaCheData.
	/// </summary>
	private void OnRegisterMessage()
	{
		try
		{
			NotificationCenter.DefaultCenter().AddObserver(this,"ClearCaCheData");
			NotificationCenter.DefaultCenter().AddObserver(this,"OnSendAccountMessage");
			NotificationCenter.DefaultCenter().AddObserver(this,"ProcessConnectServerBack");
			NotificationCenter.DefaultCenter().AddObserver(this,"ProcessLeaveOffLineBack");
			NotificationCenter.DefaultCenter().AddObserver(this,"CloseAndClearServerData");
			NotificationCenter.DefaultCenter().AddObserver(this,"ReturnSceneNetworkPromptButtonBack");
			NotificationCenter.DefaultCenter().AddObserver(this,"ReturnEnterBackReLogin");
			NotificationCenter.DefaultCenter().AddObserver(this,"ReturnReConnectServerAndRefreshDataBack");
			NotificationCenter.DefaultCenter().AddObserver(this,"ProcessLimitForceOfflineBack");
			NotificationCenter.DefaultCenter().AddObserver(this,"ReturnLimitForceOfflinePromptButtonBack");
			NotificationCenter.DefaultCenter().AddObserver(this,"LoginOutAccountCallBack");
			NotificationCenter.DefaultCenter().AddObserver(this,"SendPhpMessage");
			NotificationCenter.DefaultCenter().AddObserver(this,"SendConnectServer");
			NotificationCenter.DefaultCenter().AddObserver(this,"ProcessPhpMessage");
			NotificationCenter.DefaultCenter().AddObserver(this,"OnSendPublicServerWWWMessage");
			NotificationCenter.DefaultCenter().AddObserver(this,"OnSendPublicVoiceServerWWWMessage");
			NotificationCenter.DefaultCenter().AddObserver(this,"OnSendPublicGMBugServerWWWMessage");
			NotificationCenter.DefaultCenter().AddObserver(this,"OnSendPublicVoiceServerWWWMessageRadio");
			NotificationCenter.DefaultCenter().AddObserver(this,"ReturnReConnectInitServerDataBack");
			GetInstance().AddMessageToDic(SERVERMESSAGE.G_MSG_SEND.ToString(),string.Empty,true);			
		}
        catch(Exception err)
        {
            Debug.LogWarning(err.Message);
        }
	}

	void Update()
	{
		if(DebugLogGTRSwitch)
		{
			DebugLogGTRSwitch = false;
			GTResourceManager.ExchangeDebugLogSwitch();
		}
		if(AssetLoadFromBundleSwitch)
		{
			AssetLoadFromBundleSwitch = false;
			GTResourceManager.SetAssetLoadFromBundleSwitch(true);
		}
	}

	/// <summary>
	/// Runs on both pause and resume; only a resume after a successful connect starts the delayed
	/// connection check.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		LogManager.Log(this,string.Format("OnPause={0}/ServerState={1}",pause.ToString(),GetConnectServerState().ToString()));
		if(!pause && mConnectServerFlag)
		{
			StartCoroutine(DelayDealApplicationPause());
		}
	}

	/// <summary>
	/// Shows a waiting screen for half a second while leave-offline handling is suppressed. If the
	/// component is still flagged as connected and no network prompt is up, it then checks the
	/// socket. A dead socket clears mConnectServerFlag and either asks for relogin when a combat,
	/// login background or role creation scene is loaded or reconnects in the current scene. A live
	/// socket posts OnApplicationFocusTrueBack.
	/// </summary>
	IEnumerator DelayDealApplicationPause()
	{
		//Stop Now
		mCloseSceneNetworkPromptFlag = true;
		HRSceneManager.GetInstance().ShowWaitingScene(true,false);
		yield return new WaitForSeconds(0.5f);
		mCloseSceneNetworkPromptFlag = false;
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		LogManager.Log(this,string.Format("Pause/{0}/{1}/{2}",mConnectServerFlag.ToString(),GetIfShowNetworkPrompt().ToString(),GetConnectServerState().ToString()));
		if(mConnectServerFlag && !GetIfShowNetworkPrompt())
		{
			if(!GetConnectServerState())
			{
				//Try ReConnect
				mConnectServerFlag = false;
				// Scenes are probed in this order and the first one found decides; any of them
				// sends the player to relogin instead of an in-place reconnect.
				GTScene scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombat));
				if(scene == null)
				{
					scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneLoginBg));
				}
				if(scene == null)
				{
					scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneRoleCreate));
				}
				if(scene != null)
				{
					HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
					HRSceneManager.GetInstance().ShowWaitingScene(false);
					string errorPrompt = PLocalization.Localize("UIPublicPromptLabelNetworkErrorBackReLogin");
					HRSceneManager.GetInstance().ShowScenePromptSingleText(errorPrompt,"ReturnEnterBackReLogin");
					// Caches are cleared and sockets closed after the prompt is shown, so the
					// relogin path starts from an empty state.
					CloseAndClearServerData(null);
				}
				else
				{
					DealReConnectServer(true);	
				}
			}
			else
			{
				NotificationCenter.DefaultCenter().PostNotification(this,"OnApplicationFocusTrueBack");
			}
		}
	}

	/// <summary>
	/// Sends an account request over HTTP. The key is registered with AddMessageToDic, the body is
	/// built as {base fields,"json":content}, URL-encoded with ConvertToUrlEnCode, appended to
	/// TpNetPublic.PHPLinkAccount and sent by the WWW coroutine. A refused registration drops the
	/// send, so a request still waiting under 5 seconds is not repeated.
	/// </summary>
	private void OnSendAccountMessage(Notification ev)
	{
        try
        {
      		{
      			MessageData messageData = (MessageData)ev.data;
      			//Send Message
      			if(!AddMessageToDic(messageData.Key,messageData.ProcessName,false,messageData.IsWaitBack)){
      				return;
      			}
      			//content 
      			string content = string.Empty;
      			// Content containing '|' is split and its third field is sent; fewer than three
      			// fields throws here and the catch only logs it.
      			if(messageData.Content.Contains("|"))
      			{
      				string[] pStr = messageData.Content.Split(new char[]{'|'});
      				content = pStr[2];
      			}
      			else
      			{
      				content = messageData.Content;
      			}
      			// Server id and index always come from the current login server here, unlike
      			// SendPhpMessage, which lets MessageData supply them.
      			int pServerId = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerId;
      			int pServerIndex = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerIndex;
      			string baseContent = CombineJsonBaseContent(messageData.MsgKey,pServerId,pServerIndex);
      			StringBuilder sb = new StringBuilder();
      			sb.Append("{");
      			sb.Append(baseContent);
      			sb.Append("\"");
      			sb.Append("json");
      			sb.Append("\":");
      			sb.Append(content);
      			sb.Append("}");
      			string strEncode = PublicFunction.ConvertToUrlEnCode(sb.ToString());
      			StringBuilder sbTotal = new StringBuilder();
      			sbTotal.Append(TpNetPublic.PHPLinkAccount);
      			sbTotal.Append(strEncode);
      			//Send Message
      			LogManager.Log(this,string.Format("SendAccountWWW/Key={0}/Content={1}/Url={2}/T={3}",messageData.Key,sb.ToString(),sbTotal.ToString(),Time.time.ToString()));
      			StartCoroutine(DelaySendAccountMessage(sbTotal.ToString(),messageData));
      		}
        }
        catch(Exception err)
        {
            Debug.LogWarning(err.Message);
        }
	}

	/// <summary>
	/// Waits for the response. On a transport error, the handler stored under the request's own key
	/// gets ResultData with code -100. On success the handler is chosen from the sid in the reply
	/// rather than from mesData.Key.
	/// </summary>
	private IEnumerator DelaySendAccountMessage(string url,MessageData mesData)
	{
		WWW getData = new WWW(url);
		yield return getData;
        try
        {
			if (getData.error != null)
			{
            	Debug.LogWarning(string.Format("DelaySendAccountMessage Error={0}",getData.error));	
				ResultData pData = new ResultData(-100,null,null);
				float deltaTime = 0.0f;
				string processName = GetFunctionFromDicMessageByKey(mesData.Key,out deltaTime);
				NotificationCenter.DefaultCenter().PostNotification(this,processName,pData);
			}
			else
			{
				string jsonString = getData.text.Trim();
				jsonString = PublicFunction.DealReplaceJsonSpace(jsonString);
				Dictionary<string,string> dicTemp = PublicFunction.DecodeJsonSid(jsonString);
				string sid = PublicFunction.GetStringFromDic(dicTemp,"sid");
				string json = PublicFunction.GetStringFromDic(dicTemp,"json");
				// A sid that is not an integer makes int.Parse throw; the catch logs it and no
				// handler is notified.
				int sidNum = int.Parse(sid);
				SERVERMESSAGE message = (SERVERMESSAGE)sidNum;
				string key = message.ToString();
				string data = PublicFunction.ConvertToChinese(json.Trim());
				float deltaTime = 0.0f;
				string processName = GetFunctionFromDicMessageByKey(key,out deltaTime);
				if(processName == null)
				{
					LogManager.LogWarning(this,string.Format("processName null/Key={0}/Data={1}",key,data));
				}
				else
				{
					LogManager.Log(this,string.Format("WWWW=Key={0}/Data={1}/Process={2}/T={3}",key,data,processName,deltaTime.ToString()));
            		//Send Notification
            		NotificationCenter.DefaultCenter().PostNotification(this,processName,DealMessageBackResult(data,key));
				}
			}
        }
        catch(Exception err)
        {
            Debug.LogWarning(err.Message);
        }
		yield return 1;
	}

	//Check Connect Server State
	public bool GetConnectServerState()
	{
		// False while the dispatcher has no main socket, otherwise the socket's own connected
		// state.
		if(mTpMessageDispatcher.GetMainSocket() == null)
		{
			return false;
		}
		else
		{
			return mTpMessageDispatcher.GetMainSocket().GetConnected();
		}
	}

	/// <summary>
	/// Stores the reply notification name from ev.data, then opens the main socket to the login
	/// server's IP and port. The account string is server index, underscore and account id, e.g.
	/// index 3 and account abc give 3_abc. ProcessForceOffLineBack is handed over as the
	/// forced-offline callback.
	/// </summary>
	private void SendConnectServer(Notification ev)
	{
		mReturnConnectServerFunction = (string)ev.data;
		LoginServerData mLoginServerData = HRLogicLogin.GetInstance().GetCurrentLoginServerData();
		LogManager.Log(this,string.Format("SendConnectServer/Link={0}/IP={1}/Port={2}",
			mLoginServerData.PhpLink,
			mLoginServerData.PhpIP,
			mLoginServerData.PhpPort));
		if(mTpMessageDispatcher != null)
		{
			StringBuilder sbAccount = new StringBuilder();
			sbAccount.Append(mLoginServerData.ServerIndex.ToString());
			sbAccount.Append("_");
			sbAccount.Append(HRLogicLogin.GetInstance().GetCurrentAccountId());
			mTpMessageDispatcher.InitSocket(mLoginServerData.PhpIP,
			mLoginServerData.PhpPort.ToString(),sbAccount.ToString(),
			new TpNetSpace.ForceOffDelegate(ProcessForceOffLineBack));
		}
	}
	private void ProcessConnectServerBack(Notification ev)
	{
		// Only success sets the flag; a failure leaves it unchanged. The result is forwarded to
		// the name stored by SendConnectServer.
		bool isSuccess = (bool)ev.data;
		if(isSuccess)
		{
			mConnectServerFlag = true;
		}
		//Send Back
		NotificationCenter.DefaultCenter().PostNotification(this,mReturnConnectServerFunction,isSuccess);
	}

	/// <summary>
	/// Full teardown used by the disconnect and relogin paths: pending replies are cleared
	/// (only-receive handlers kept) and all sockets are closed.
	/// </summary>
	private void CloseAndClearServerData(Notification ev)
	{
		//All Data Clear
		ClearCaCheData(null);
		mTpMessageDispatcher.CloseAllSocket();
	}

	/// <summary>
	/// Handles a disconnect notice; ev.data says whether the wait time has passed. If it has, the
	/// webview, guide and waiting screen close, combat, login background or role creation scenes
	/// get a relogin prompt, other scenes get a network prompt with retry, and server data is
	/// cleared. If it has not, those scenes also get a relogin prompt, while other scenes clear and
	/// reconnect at once.
	/// </summary>
	private void ProcessLeaveOffLineBack(Notification ev)
	{
		if(mCloseSceneNetworkPromptFlag)
		{
			return;
		}
		bool havePassWaitTime = (bool)ev.data;
		string prompt = null;
		if(havePassWaitTime)
		{
			//Ready To ReLogin
			//Close WebView
			GTSdkInformation.GetInstance().CloseWebView();	
			HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
			HRSceneManager.GetInstance().ShowWaitingScene(false);
			GTScene scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombat));
			if(scene == null)
			{
				scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneLoginBg));
			}
			if(scene == null)
			{
				scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneRoleCreate));
			}
			if(scene != null)
			{
				string errorPrompt = PLocalization.Localize("UIPublicPromptLabelNetworkErrorBackReLogin");
				HRSceneManager.GetInstance().ShowScenePromptSingleText(errorPrompt,"ReturnEnterBackReLogin");
			}
			else
			{
				prompt = PLocalization.Localize("UIPublicPromptLabelNetworkLeaveOffLine2");
				HRSceneManager.GetInstance().ShowSceneNetworkPromptText(prompt,"ReturnSceneNetworkPromptButtonBack");
			}
			CloseAndClearServerData(null);
		}
		else
		{
			//No Ready To ReLogin
			GTScene scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombat));
			if(scene == null)
			{
				scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneLoginBg));
			}
			if(scene == null)
			{
				scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneRoleCreate));
			}
			if(scene != null)
			{
				//Close WebView
				GTSdkInformation.GetInstance().CloseWebView();	
				HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);				
				HRSceneManager.GetInstance().ShowWaitingScene(false);
				string errorPrompt = PLocalization.Localize("UIPublicPromptLabelNetworkErrorBackReLogin");
				HRSceneManager.GetInstance().ShowScenePromptSingleText(errorPrompt,"ReturnEnterBackReLogin");
				CloseAndClearServerData(null);
			}
			else
			{
				CloseAndClearServerData(null);
				DealReConnectServer(true);
			}
		}
	}

	/// <summary>
	/// Socket callback for being forced offline. The localized prompt is formatted with the current
	/// time in the culture's long time pattern. It is shown as a relogin prompt in the listed
	/// scenes and as a network prompt elsewhere. Everything is then torn down and the connected
	/// flag is cleared, so a resume will not reconnect.
	/// </summary>
	private void ProcessForceOffLineBack()
	{
		GTSdkInformation.GetInstance().CloseWebView();	
		HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		string prompt = PLocalization.Localize("UIPublicPromptLabelNetworkForceOffLine");
		string dateStr = DateTime.Now.ToString("T");
		prompt = string.Format(prompt,dateStr);
		GTScene scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombat));
		if(scene == null)
		{
			scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneLoginBg));
		}
		if(scene == null)
		{
			scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneRoleCreate));
		}
		if(scene != null)
		{
			HRSceneManager.GetInstance().ShowScenePromptSingleText(prompt,"ReturnEnterBackReLogin");
		}
		else
		{
			HRSceneManager.GetInstance().ShowSceneNetworkPromptText(prompt,"ReturnSceneNetworkPromptButtonBack");
		}
		CloseAndClearServerData(null);
		mConnectServerFlag = false;
	}

	/// <summary>
	/// Button result from the network prompt. 1 relogs with the SDK logout. 2 reconnects if
	/// GTSdkInformation reports network and otherwise falls back to a relogin prompt. Any other
	/// value does nothing.
	/// </summary>
	private void ReturnSceneNetworkPromptButtonBack(Notification ev)
	{
		int result = (int)ev.data;
		if(result == 1)
		{
			StartCoroutine(DealBackReLogin(true));
		}
		else if(result == 2)
		{
			//reconnect
			bool nowNetWork = GTSdkInformation.GetInstance().GetNetWorkState();
			if(nowNetWork)
			{
				DealReConnectServer(true);
			}
			else
			{
				string errorPrompt = PLocalization.Localize("UIPublicPromptLabelNetworkErrorBackReLogin");
				HRSceneManager.GetInstance().ShowScenePromptSingleText(errorPrompt,"ReturnEnterBackReLogin");
				CloseAndClearServerData(null);
			}
		}
	}

	/// <summary>
	/// Runs the relogin sequence without the SDK logout call.
	/// </summary>
	private void LoginOutAccountCallBack(Notification ev)
	{
		StartCoroutine(DealBackReLogin(false));
	}

	/// <summary>
	/// Relogin from a prompt button, including the SDK logout.
	/// </summary>
	private void ReturnEnterBackReLogin(Notification ev)
	{
		StartCoroutine(DealBackReLogin(true));
	}

	/// <summary>
	/// Returns to the login screen in steps separated by single-frame yields. It clears the login
	/// flags and clears the account if it was logged in by another type. It then closes the webview
	/// and guide, clears logic and restores timeScale, optionally logs out of the SDK, and tears
	/// down server data. Last, it lets the home scene be destroyed and opens the login background
	/// scene with auto login closed.
	/// </summary>
	private IEnumerator DealBackReLogin(bool needLoginOut)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		//Close Server Login
		HRLogicLogin.GetInstance().ClearServerListInitOverFlag();
		HRLogicLogin.GetInstance().ClearAccountLoginSuccessFlag();
		yield return 1;
		if(HRLogicLogin.GetInstance().GetCurrentLoginByOtherType())
			HRLogicLogin.GetInstance().ClearCurrentAccount();
		//Clear WebView
		GTSdkInformation.GetInstance().CloseWebView();
		HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
		yield return 1;
		GTLogic.ClearLogic(true);
		// Resets any slowed or paused time so the login scene runs at normal speed.
		if(Time.timeScale != 1.0f)
		{
			Time.timeScale = 1.0f;
		}
		yield return 1;
		if(needLoginOut)
		{
			GTSdkInformation.GetInstance().logout(0);	
		}
		yield return 1;
		CloseAndClearServerData(null);
		mConnectServerFlag = false;
		yield return 1;
		//Close Home Scen
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		GTScene sceneHome = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneHome));
		if(sceneHome != null)
		{
			sceneHome.SetAllowDestoryFlag(true);
		}
		HRSceneLoginBg scene = (HRSceneLoginBg)GTSceneManager.GetInstance().GotoScene(typeof(HRSceneLoginBg),PANELTYPE.PanelMainUI,false);
		scene.CloseAutoLogin();
	}


	/// <summary>
	/// Clears logic with false, shows the waiting screen with display as its second argument, and
	/// asks HRLogicLogin to reconnect. The result arrives as
	/// ReturnReConnectServerAndRefreshDataBack.
	/// </summary>
	private void DealReConnectServer(bool display)
	{
		GTLogic.ClearLogic(false);
		HRSceneManager.GetInstance().ShowWaitingScene(true,display);
		HRLogicLogin.GetInstance().ReConnectServerAndRefreshData("ReturnReConnectServerAndRefreshDataBack");
	}

	/// <summary>
	/// Limit kick: ev.data is the text for the limit-login prompt, whose button leads to relogin.
	/// Everything is torn down and the connected flag cleared.
	/// </summary>
	private void ProcessLimitForceOfflineBack(Notification ev)
	{
		String prompt = (string)ev.data;
		GTSdkInformation.GetInstance().CloseWebView();	
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		HRSceneManager.GetInstance().ShowSceneLimitLoginPromptText(prompt,"ReturnLimitForceOfflinePromptButtonBack");
		CloseAndClearServerData(null);
		mConnectServerFlag = false;
	}

	private void ReturnLimitForceOfflinePromptButtonBack(Notification ev)
	{
		StartCoroutine(DealBackReLogin(true));
	}

	/// <summary>
	/// Reconnect result. 0 continues with SendInitServerData, 1 hides the waiting screen and posts
	/// RefreshSceneData, and any other value shows a relogin prompt and tears down.
	/// </summary>
	private void ReturnReConnectServerAndRefreshDataBack(Notification ev)
	{
		int result = (int)ev.data;
		LogManager.Log(this,string.Format("ReturnReConnectServerAndRefreshDataBack={0}",result.ToString()));
		if(result == 0)
		{
			HRLogicLogin.GetInstance().SendInitServerData("ReturnReConnectInitServerDataBack");
		}
		else if(result == 1)
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
			NotificationCenter.DefaultCenter().PostNotification(this,"RefreshSceneData");
		}
		else
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
			string errorPrompt = PLocalization.Localize("UIPublicPromptLabelNetworkErrorBackReLogin");
			HRSceneManager.GetInstance().ShowScenePromptSingleText(errorPrompt,"ReturnEnterBackReLogin");
			CloseAndClearServerData(null);
		}
	}

	/// <summary>
	/// Last step of the reconnect chain: success refreshes scene data, failure prompts relogin and
	/// tears down.
	/// </summary>
	private void ReturnReConnectInitServerDataBack(Notification ev)
	{
		bool isSuccess = (bool)ev.data;
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		LogManager.Log(this,string.Format("ReturnReConnectInitServerDataBack={0}",isSuccess.ToString()));
		if(isSuccess)
		{
			NotificationCenter.DefaultCenter().PostNotification(this,"RefreshSceneData");
		}
		else
		{
			string errorPrompt = PLocalization.Localize("UIPublicPromptLabelNetworkErrorBackReLogin");
			HRSceneManager.GetInstance().ShowScenePromptSingleText(errorPrompt,"ReturnEnterBackReLogin");
			CloseAndClearServerData(null);
		}
	}

	/// <summary>
	/// True while a network prompt is on screen; used so a second disconnect notice is not posted
	/// and the resume check is skipped.
	/// </summary>
	private bool GetIfShowNetworkPrompt()
	{
		if(HRSceneManager.GetInstance().GetSceneNetworkPrompt() != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sends a game request over the main socket. Without a connection, the handler is answered at
	/// once with code -1, and a leave-offline notice with false is posted unless a prompt already
	/// shows. Otherwise the key is registered and the request is built as PhpLink followed by the
	/// JSON object. It is then URL-coded with ConvertToUrlCode and sent; the reply comes back
	/// through ProcessPhpMessage.
	/// </summary>
	private void SendPhpMessage(Notification ev)
	{
        try
        {
      		MessageData messageData = (MessageData)ev.data;
      		//check
			if(!GetConnectServerState())
      		{
				if(!GetIfShowNetworkPrompt())
					NotificationCenter.DefaultCenter().PostNotification(this,"ProcessLeaveOffLineBack",false);
				ResultData pData = new ResultData(-1,string.Empty,string.Empty);
				NotificationCenter.DefaultCenter().PostNotification(this,messageData.ProcessName,pData);
      			return;
      		}
      		{
      			//Send Message
      			if(!AddMessageToDic(messageData.Key,messageData.ProcessName,false,messageData.IsWaitBack))
      			{
      				return;
      			}
      			// Ensures this message id has ProcessPhpMessage as its socket callback so the
      			// reply can be routed.
      			OnRegisterPhp(messageData.Key);
      			string key = messageData.Key;
      			//content 
      			string content = string.Empty;
      			if(messageData.Content.Contains("|"))
      			{
      				string[] pStr = messageData.Content.Split(new char[]{'|'});
      				content = pStr[2];
      			}
      			else
      			{
      				content = messageData.Content;
      			}
      			//Message Send
      			int pServerId = messageData.ServerId;
      			int pServerIndex = messageData.ServerIndex;
      			// A ServerId of zero or less means the current login server; id and index are
      			// replaced together, so an index given alone is ignored.
      			if(pServerId <= 0)
      			{
      				pServerId = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerId;
      				pServerIndex = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerIndex;
      			}
      			StringBuilder sb = new StringBuilder();
				sb.Append(HRLogicLogin.GetInstance().GetCurrentLoginServerData().PhpLink);
      			sb.Append("{");
      			sb.Append(CombineJsonBaseContent(messageData.MsgKey,pServerId,pServerIndex));
      			sb.Append("\"");
      			sb.Append("json");
      			sb.Append("\":");
      			sb.Append(content);
      			sb.Append("}");
      			// Broadcast and chat-init messages are sent without being logged.
      			if(messageData.MsgKey == SERVERMESSAGE.G_ROLE_BROADCAST_DATA)
      			{}
      			else if(messageData.MsgKey == SERVERMESSAGE.G_CHAT_WORLD_INIT || 
      				messageData.MsgKey == SERVERMESSAGE.G_CHAT_PRIVATE_INIT || 
      				messageData.MsgKey == SERVERMESSAGE.G_CHAT_LEGION_INIT)
      			{}
      			else
      				LogManager.Log(this,string.Format("SendPhp/Key={0}/Content={1}",key,sb.ToString()));
      			// GetConnectServerState above returned true, which needs a main socket, so it is
      			// used here without a null check.
      			mTpMessageDispatcher.GetMainSocket().SendToPhp(PublicFunction.ConvertToUrlCode(sb.ToString()));
      		}
        }
        catch(Exception err)
        {
            Debug.LogWarning(err.Message);
        }
	}

	/// <summary>
	/// Socket callback for every registered id; it always returns 0. The envelope's sid picks the
	/// path. G_MSG_SEND carries a batch whose entries hold an id under a and a payload under b;
	/// each payload goes through DecodeBase64String, is wrapped and is dispatched through
	/// AnalyzeMessage. G_GAME_LOADING unpacks the same way without wrapping, then posts the whole
	/// json to ProcessInitServerDataBack. Any other sid is dispatched directly.
	/// </summary>
	private int ProcessPhpMessage(string ev)
	{
		string jsonString = ev;
		jsonString = PublicFunction.DealReplaceJsonSpace(jsonString);
		Dictionary<string,string> dicTemp = PublicFunction.DecodeJsonSid(jsonString);
		string sid = PublicFunction.GetStringFromDic(dicTemp,"sid");
		string json = PublicFunction.GetStringFromDic(dicTemp,"json");
		int sidNum = int.Parse(sid);
		SERVERMESSAGE message = (SERVERMESSAGE)sidNum;
		if(message == SERVERMESSAGE.G_MSG_SEND)
		{
			//check
			LogManager.Log(this,string.Format("message={0}/json={1}",message.ToString(),json));
			Dictionary<int,Dictionary<string,string>> dicTemp2 = new Dictionary<int,Dictionary<string,string>>();
			PublicFunction.DecodeJson(json,out dicTemp2);
			foreach(Dictionary<string,string> dicTemp3 in dicTemp2.Values)
			{
				string formStr = PublicFunction.GetStringFromDic(dicTemp3,"a");
				// There is no try block in this method, so a non-numeric id throws out of the
				// callback.
				int sidNum2 = int.Parse(formStr);
				SERVERMESSAGE message2 = (SERVERMESSAGE)sidNum2;
				string json2 = PublicFunction.GetStringFromDic(dicTemp3,"b");
				json2 = PublicFunction.DecodeBase64String(json2);
				StringBuilder sbData = new StringBuilder();
				// Gives the payload the st/da shape with cd 0 and an empty dt, e.g. payload {...}
				// becomes {"st":{"cd":"0","dt":""},"da":{...}}.
				sbData.Append("{\"st\":{\"cd\":\"0\",\"dt\":\"\"},\"da\":");
				sbData.Append(json2);
				sbData.Append("}");
				json2 = sbData.ToString();
				AnalyzeMessage(message2,json2);
			}
		}
		else if(message == SERVERMESSAGE.G_GAME_LOADING)
		{
			//check
			LogManager.Log(this,string.Format("message={0}/json={1}",message.ToString(),json));
			Dictionary<int,Dictionary<string,string>> dicTemp2 = new Dictionary<int,Dictionary<string,string>>();
			PublicFunction.DecodeJson(json,out dicTemp2);
			foreach(Dictionary<string,string> dicTemp3 in dicTemp2.Values)
			{
				string formStr = PublicFunction.GetStringFromDic(dicTemp3,"a");
				int sidNum2 = int.Parse(formStr);
				SERVERMESSAGE message2 = (SERVERMESSAGE)sidNum2;
				string json2 = PublicFunction.GetStringFromDic(dicTemp3,"b");
				json2 = PublicFunction.DecodeBase64String(json2);
				AnalyzeMessage(message2,json2);
			}
			//Send Back Message
			string key = message.ToString();
			string data = json.Trim();
			// Goes to a fixed notification name rather than through the handler table, so it is
			// posted whether or not any entry had a handler.
			NotificationCenter.DefaultCenter().PostNotification(this,"ProcessInitServerDataBack",DealMessageBackResult(data,key));
		}
		else
		{
			AnalyzeMessage(message,json);
		}
		return 0;
	}

	/// <summary>
	/// Looks up and consumes the handler for the message's name. It logs a warning when none waits
	/// and otherwise posts the parsed ResultData to it. The dispatched data is trimmed, while the
	/// warning logs the raw json.
	/// </summary>
	private void AnalyzeMessage(SERVERMESSAGE message,string json)
	{
		string key = message.ToString();
		string data = json.Trim();
		float deltaTime = 0.0f;
		string processName = GetFunctionFromDicMessageByKey(key,out deltaTime);
		if(processName == null)
		{
			LogManager.LogWarning(this,string.Format("processName null/Key={0}/Data={1}",key,json));
		}
		else
		{
			if(message == SERVERMESSAGE.G_ROLE_BROADCAST_DATA)
			{}
			else if(message == SERVERMESSAGE.G_CHAT_WORLD_INIT || 
				message == SERVERMESSAGE.G_CHAT_PRIVATE_INIT || 
				message == SERVERMESSAGE.G_CHAT_LEGION_INIT)
			{}
			else
			LogManager.Log(this,string.Format("ProPhp/Key={0}/ProcessName={1}/Data={2}/T={3}",key,processName,data,deltaTime.ToString()));
            //Send Notification
            NotificationCenter.DefaultCenter().PostNotification(this,processName,DealMessageBackResult(data,key));
		}
	}

	//Get Voice With HTTP
	private void OnSendPublicVoiceServerWWWMessageRadio(Notification ev)
	{
		// Registers the key, then posts the ready-made ContentCombination and ByteList; no JSON
		// base fields are added on this path.
		try
		{
			MessageData messageData = (MessageData)ev.data;
			//Send Message
			if(!AddMessageToDic(messageData.Key,messageData.ProcessName,false,messageData.IsWaitBack))
			{
				return;
			}
			StartCoroutine(DelaySendPublicVoiceServerWWWMessage(messageData.ContentCombination,messageData.ByteList));
		}
		catch(Exception err)
		{
			Debug.LogWarning(err.Message);
		}
	}

	/// <summary>
	/// Posts audio with a text header. "content=radio&amp;json=" plus ContentCombination is UTF-8
	/// encoded into a zeroed 300-byte block, and the audio bytes are copied in after it, e.g. a
	/// 1000-byte clip gives a 1300-byte body. The reply is handled like an account reply, and for
	/// G_RADIO_VOICE_GET the raw response bytes are attached to the result.
	/// </summary>
	IEnumerator DelaySendPublicVoiceServerWWWMessage(string ContentCombination,byte[] bytes)
	{
#region Test New Way BIN
		byte[] byte1 = new byte[300];
		StringBuilder sb = new StringBuilder();
		sb.Append("content=radio&json=");
		sb.Append(ContentCombination);
		LogManager.Log(this,string.Format("{0}/content=radio&json={1}",HRLogicLogin.GetInstance().GetPublicVoiceServerData().PhpLink,ContentCombination));
		
		byte[] byte2 = Encoding.UTF8.GetBytes(sb.ToString());
		
		byte2.CopyTo(byte1,0);
		byte[] byte3 = new byte[byte1.Length + bytes.Length];
		byte1.CopyTo(byte3,0);
		bytes.CopyTo(byte3,byte1.Length - 1);
		Dictionary<string,string>  headers = new Dictionary<string,string>();
		headers.Add("CONTENT_TYPE","multipart/form-data");
		string link = HRLogicLogin.GetInstance().GetPublicVoiceServerData().PhpLink;
		WWW getData = new WWW(link,byte3,headers);
		yield return getData;
		try
		{
			if (getData.error != null)
			{
				Debug.LogWarning(string.Format("GetData={0}",getData.error));
			}
			else
			{
				string jsonString = getData.text.Trim();
				jsonString = PublicFunction.DealReplaceJsonSpace(jsonString);
				Dictionary<string,string> dicTemp = PublicFunction.DecodeJsonSid(jsonString);
				string sid = PublicFunction.GetStringFromDic(dicTemp,"sid");
				string json = PublicFunction.GetStringFromDic(dicTemp,"json");
				int sidNum = int.Parse(sid);
				SERVERMESSAGE message = (SERVERMESSAGE)sidNum;
				string key = message.ToString();
				string data = PublicFunction.ConvertToChinese(json.Trim());
				float deltaTime = 0.0f;
				string processName = GetFunctionFromDicMessageByKey(key,out deltaTime);
				if(processName == null)
				{
					LogManager.LogWarning(this,string.Format("processName null/Key={0}/Data={1}/T={2}",key,data,deltaTime.ToString()));
				}
				else
				{
					LogManager.Log(this,string.Format("ProcessName={0}/Data={1}",processName,data));
					ResultData resData = DealMessageBackResult(data,key);
					if(message == SERVERMESSAGE.G_RADIO_VOICE_GET)
					{
						resData.ByteList = getData.bytes;
					}
					//Send Notification
					NotificationCenter.DefaultCenter().PostNotification(this,processName,resData);
				}
			}
		}
		catch(Exception err)
		{
			Debug.LogWarning(err.Message);
		}
#endregion
	}

	/// <summary>
	/// Requests voice data by GET: "radio&amp;json={...}" is URL-coded with ConvertToUrlCode and
	/// appended to the voice server link. The reply goes to the fixed ProcessVoiceChatObtain
	/// notification, not the stored handler, so the key's entry is not consumed here. Later waiting
	/// sends of it are therefore paced by the 5-second rule.
	/// </summary>
	private void OnSendPublicVoiceServerWWWMessage(Notification ev)
	{
		try
		{
			MessageData messageData = (MessageData)ev.data;
			//Send Message
			if(!AddMessageToDic(messageData.Key,messageData.ProcessName,false,messageData.IsWaitBack))
			{
				return;
			}
			//content 
			string content = string.Empty;
			if(messageData.Content.Contains("|"))
			{
				string[] pStr = messageData.Content.Split(new char[]{'|'});
				content = pStr[2];
			}
			else
			{
				content = messageData.Content;
			}
			//Message Send
			int pServerId = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerId;
			int pServerIndex = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerIndex;
			StringBuilder sb = new StringBuilder();
			StringBuilder sbTotal = new StringBuilder();
			sb.Append("radio&json={");
			sb.Append(CombineJsonBaseContent(messageData.MsgKey,pServerId,pServerIndex));
			sb.Append("\"");
			sb.Append("json");
			sb.Append("\":");
			sb.Append(content);
			sb.Append("}");
			string strEncode = PublicFunction.ConvertToUrlCode(sb.ToString());
			sbTotal.Append(HRLogicLogin.GetInstance().GetPublicVoiceServerData().PhpLink);
			sbTotal.Append(strEncode);
			//Send Message
			LogManager.Log(this,string.Format("SendVoiceWWW={0}/Key={1}",sb.ToString(),messageData.Key));
			StartCoroutine(DelaySendPublicVoiceServerWWWMessage(sbTotal.ToString()));
		}
		catch(Exception err)
		{
			Debug.LogWarning(err.Message);
		}
	}

	/// <summary>
	/// A reply without error is passed on with code 0, the trimmed text as data and the raw bytes.
	/// Errors are only logged, so nothing is posted for them.
	/// </summary>
	private IEnumerator DelaySendPublicVoiceServerWWWMessage(string url)
	{
		WWW getData = null;
		getData = new WWW(url);
		yield return getData;
        try
        {
			if(getData.error != null)
			{
            	Debug.LogWarning(string.Format("GetData={0}",getData.error));	
			}
			else
			{
				string getContent = getData.text.Trim();
				ResultData resData = new ResultData(0,string.Empty,getContent);
				resData.ByteList = getData.bytes;
				NotificationCenter.DefaultCenter().PostNotification(this, "ProcessVoiceChatObtain",resData);
			}
		}
		catch(Exception err)
		{
		    Debug.LogWarning(err.Message);
		}
	}

	/// <summary>
	/// Same shape as account requests, but sent to the GM bug server URL after ConvertToUrlEnCode.
	/// </summary>
	private void OnSendPublicGMBugServerWWWMessage(Notification ev)
	{
        try
        {
      		MessageData messageData = (MessageData)ev.data;
      		//Send Message
      		if(!AddMessageToDic(messageData.Key,messageData.ProcessName,false,messageData.IsWaitBack)){
      			return;
      		}
      		//content 
      		string content = string.Empty;
      		if(messageData.Content.Contains("|"))
      		{
      			string[] pStr = messageData.Content.Split(new char[]{'|'});
      			content = pStr[2];
      		}
      		else
      		{
      			content = messageData.Content;
      		}
      		//Message Send
      		int pServerId = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerId;
      		int pServerIndex = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerIndex;
      		StringBuilder sb = new StringBuilder();
      		StringBuilder sbTotal = new StringBuilder();
      		sb.Append("{");
			sb.Append(CombineJsonBaseContent(messageData.MsgKey,pServerId,pServerIndex));
      		sb.Append("\"");
      		sb.Append("json");
      		sb.Append("\":");
      		sb.Append(content);
      		sb.Append("}");
      		string strEncode = PublicFunction.ConvertToUrlEnCode(sb.ToString());
      		sbTotal.Append(HRLogicLogin.GetInstance().GetPublicGMBugServerUrl());
      		sbTotal.Append(strEncode);
      		//Send Message
      		LogManager.Log(this,string.Format("GMWWW={0}/Key={1}",sbTotal.ToString(),messageData.Key));
      		StartCoroutine(DelaySendPublicGMBugServerWWWMessage(sbTotal.ToString()));
      	}
        catch(Exception err)
        {
            Debug.LogWarning(err.Message);
        }
	}

	/// <summary>
	/// Reply handling mirrors DelaySendAccountMessage, except that a transport error is only logged
	/// and no handler is told.
	/// </summary>
	private IEnumerator DelaySendPublicGMBugServerWWWMessage(string url)
	{
		WWW getData = new WWW(url);
		yield return getData;
        try
        {
			if (getData.error != null)
			{
            	Debug.LogWarning(string.Format("GetData={0}",getData.error));
			}
			else
			{
				string jsonString = getData.text.Trim();
				jsonString = PublicFunction.DealReplaceJsonSpace(jsonString);
				Dictionary<string,string> dicTemp = PublicFunction.DecodeJsonSid(jsonString);
				string sid = PublicFunction.GetStringFromDic(dicTemp,"sid");
				string json = PublicFunction.GetStringFromDic(dicTemp,"json");
				int sidNum = int.Parse(sid);
				SERVERMESSAGE message = (SERVERMESSAGE)sidNum;
				string key = message.ToString();
				string data = PublicFunction.ConvertToChinese(json.Trim());
				float deltaTime = 0.0f;
				string processName = GetFunctionFromDicMessageByKey(key,out deltaTime);
				if(processName == null)
				{
					LogManager.LogWarning(this,string.Format("processName null/Key={0}/Data={1}",key,data));
				}
				else
				{
					LogManager.LogWarning(this,string.Format("Process={0}/Key={1}",data,key));
            		//Send Notification
            		NotificationCenter.DefaultCenter().PostNotification(this,processName,DealMessageBackResult(data,key));
				}
			}
		}
		catch(Exception err)
		{
		    Debug.LogWarning(err.Message);
		}
	}

	/// <summary>
	/// Builds the announcement URL from the current server and the base fields without sending it
	/// or registering a handler. It has no catch, so an exception, for example from missing role
	/// data, reaches the caller.
	/// </summary>
	public string GetPublicAnnouncementUrl(SERVERMESSAGE message,string content)
	{
		int pServerId = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerId;
		int pServerIndex = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerIndex;
		StringBuilder sb = new StringBuilder();
		StringBuilder sbTotal = new StringBuilder();
		sb.Append("{");
		sb.Append(CombineJsonBaseContent(message,pServerId,pServerIndex));
		sb.Append("\"");
		sb.Append("json");
		sb.Append("\":");
		sb.Append(content);
		sb.Append("}");
		string strEncode = PublicFunction.ConvertToUrlEnCode(sb.ToString());
		sbTotal.Append(HRLogicLogin.GetInstance().GetPublicAnnouncementServerUrl());
		sbTotal.Append(strEncode);
		return sbTotal.ToString();
	}

	/// <summary>
	/// Returns a comma-terminated list of quoted fields so callers can append "json":content and
	/// the closing brace. E.g. platform 1, account a1, role 7, version 1.0.0, server 12, index 3
	/// and message value 5 give
	/// "pd":"1","ad":"a1","rd":"7","vn":"1.0.0","sd":"12","ld":"3","bid":"00","sid":"5", with bid
	/// always 00.
	/// </summary>
	private string CombineJsonBaseContent(SERVERMESSAGE message,int serverId,int serverIndex)
	{
		int sid = (int)message;
		StringBuilder sb = new StringBuilder();
		sb.Append("\"");
		sb.Append("pd");
		sb.Append("\":\"");
		sb.Append(GTSdkInformation.GetInstance().GetPlatformId().ToString());
		sb.Append("\",\"");
		sb.Append("ad");
		sb.Append("\":\"");
		sb.Append(HRLogicLogin.GetInstance().GetCurrentAccountId());
		sb.Append("\",\"");
		sb.Append("rd");
		sb.Append("\":\"");
		sb.Append(HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
		sb.Append("\",\"");
		sb.Append("vn");
		sb.Append("\":\"");
		sb.Append(GTSdkInformation.GetInstance().GetGameVersionInformation());
		sb.Append("\",\"");
		sb.Append("sd");
		sb.Append("\":\"");
		sb.Append(serverId.ToString());
		sb.Append("\",\"");
		sb.Append("ld");
		sb.Append("\":\"");
		sb.Append(serverIndex.ToString());
		sb.Append("\",\"");
		sb.Append("bid");
		sb.Append("\":\"00\",\"");
		sb.Append("sid");
		sb.Append("\":\"");
		sb.Append(sid.ToString());
		sb.Append("\",");
		return sb.ToString();
	}

	/// <summary>
	/// Reads the result code from cd and the detail text from dt, keeps the full data and tags it
	/// with the message key. The detail is shown as warning text except while HRLogicLogin reports
	/// init server data being sent.
	/// </summary>
	private ResultData DealMessageBackResult(string data,string keyMsg)
	{
		Dictionary<string,string> dicTemp = PublicFunction.DecodeJsonResult(data);
		ResultData resultData = new ResultData(PublicFunction.GetIntFromDic(dicTemp,"cd"),
			PublicFunction.GetStringFromDic(dicTemp,"dt"),
			data);
		if(!HRLogicLogin.GetInstance().GetInitServerDataSendingFlag())
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText(resultData.Detail);
		}
		resultData.KeyMsg = keyMsg;
		return resultData;
	}

	/// <summary>
	/// Always allows a scene change.
	/// </summary>
	public bool JudgeAllowExchangeScene()
	{
		return true;
	}
}
