/*
 * Drives the account login flow against a remote account service and then loads the game's startup
 * data. Nearly every operation has the same shape. A Send method stores the caller's reply name in
 * a field, serialises a small dictionary with short keys to JSON, and posts it as a MessageData to
 * "OnSendAccountMessage". When the reply arrives, the matching Process handler copies fields out
 * of the decoded JSON and posts the ResultData back under the stored name. Server-list paging,
 * reconnecting, and the coroutines that load server data and XML tables all chain these calls
 * together. Shared flags tell other code when each stage has finished.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;
using PublicClass;

public class HRLogicLogin : GTLogic	
{
	/// <summary>
	/// Lazily created singleton. OnClearData resets it to null, so the next GetInstance call builds
	/// a fresh logic object with all fields back at their defaults.
	/// </summary>
	protected static HRLogicLogin mInstance = null;
	/// <summary>
	/// Each mReturn…/mReutrn… field holds exactly one pending reply target for its operation, so a
	/// second call made before the first reply arrives redirects both replies to the newer caller.
	/// </summary>
	private	string			mReturnCheckGameActiveCodeFunction = null;
	private string			mCurrentGameActiveCode = null;
	private LOGINUPDATETYPE	mCurrentUpdateType = LOGINUPDATETYPE.Null;
	private string			mCurrentUpdateURL = string.Empty;
	private string			mReutrnCheckVersionUpdateFunction = null;
	/// <summary>
	/// Default resource version, returned until SetCurrentResourceVersion replaces it.
	/// </summary>
	private string			mCurrentResourceVersion = "1.0.1.1";
	private string			mReutrnCheckResourceUpdateFunction = null;
	
	/* AccountLogin */
	private bool			mCurrentGameTestMode = false;
	private bool			mCurrentAccountInWhiteList = false;
	private bool			mCurrentAccountAllowShowExchangeCodeFlag = false;
	private bool			mCurrentAccountAllowShowAdFlag = false;
	private bool			mCurrentAccountAllowPaymentFlag = false;
	private bool			mCurrentLoginByOtherType = false;
	/// <summary>
	/// Account id from the last successful login or registration reply. The server-list requests
	/// and the save-last-server request send it, so it stays null until one of those replies
	/// succeeds.
	/// </summary>
	private string			mCurrentAccountId = null;
	private string			mCurrentAccount = null;
	private string			mCurrentPassword = null;
	private string			mCurrentEmail = null;
	private bool			mAccountLoginSuccessFlag = false;
	private string			mReturnAccountLoginFunction = null;
	private string			mReturnRegesterAccountFunction = null;
	private string			mReturnModifyPasswordFunction = null;
	
	/* ServerListData */
	private bool			mServerListInitOverFlag = false;
	private string			mReturnGetServerListAllDataFunction = null;
	private string			mReturnGetServerListNumFunction = null;
	/// <summary>
	/// Paging state for the server list. AllNum and RequestNum come from the count reply.
	/// mReceiveListNum counts every entry decoded so far, including entries that are skipped and
	/// not stored.
	/// </summary>
	private int				mServerListAllNum = 0;
	private int				mServerListRequestNum = 0;
	private int				mReceiveListNum = 0;
	private string			mReturnGetServerListDataFunction = null;
	private string			mReturnSaveLastLoginServerFunction = null;
	private string			mReturnLoginConnectServerFunction = null;
	
	/// <summary>
	/// Selectable servers keyed by ServerIndexName such as "S3". Only Hot, Normal and Maintain
	/// entries are stored here.
	/// </summary>
	private Dictionary<string, LoginServerData>	mDicServerData = new Dictionary<string, LoginServerData>();
	/// <summary>
	/// Usually shares its instance with an entry in mDicServerData, so writing PhpLink through this
	/// reference also changes the stored server entry.
	/// </summary>
	private LoginServerData	mCurrentLoginServerData = new LoginServerData();
	
	private string			mReturnGetRealServerLinkFunction = null;
	
	/* SpecialServerData */
	private bool			mRequestSpecialServerDataFlag = false;
	private string			mDownloadResourceUrl = null;
	private string			mPublicGMBugServerUrl = null;
	private string			mPublicAnnouncementServerUrl = null;
	private string			mPublicLoginTokenServerUrl = null;
	private string			mPublicPayServerUrl = null;
	private string			mReturnGetSpecialServerDataFunction = null;
	
	private string			mReturnGetAccountServerDataFunction = null;
	
	/* InitServerData */
	private bool									mInitServerDataSendingFlag = false;
	private float									mStartSendInitServerDataTime = 0.0f;
	private string									mReturnInitServerDataFunction = null;
	private bool									mStopDelayInitServerDataFlag = false;
	/// <summary>
	/// Keys of init-data replies still outstanding. Entries are removed as replies arrive, and an
	/// empty dictionary means every init request has answered.
	/// </summary>
	private Dictionary<string, bool>				mDicSendServerData = new Dictionary<string, bool>();
	private bool									mStopDelayJudgeOutTimeFlag = false;
	
	private LoginServerData	mPublicLoginServerData = new LoginServerData();
	private LoginServerData	mPublicVoiceServerData = new LoginServerData();
	
	private string mReturnReConnectServerAndRefreshDataFunction = null;
	
	#region StaticManageFunction

	/// <summary>
	/// Creates the instance through InstanceLogic on first use and returns the same object until
	/// OnClearData clears it.
	/// </summary>
	public static HRLogicLogin GetInstance()
	{
		if(mInstance == null)
		{
			mInstance = InstanceLogic<HRLogicLogin>();
		}
		
		return mInstance;
	}

	#endregion StaticManageFunction
	
	#region ProcessFunction
	
	protected override void OnClearData()
	{
		base.OnClearData();
		
		// Clearing the static reference lets the next GetInstance call create a new object instead
		// of returning this cleared one.
		mInstance = null;
	}
		
	protected override void OnRegesterNotification()
	{
		base.OnRegesterNotification();
		
		RegisterMessage();
	}
	
	/// <summary>
	/// Each string names a handler method of this class, and the same strings are passed as reply
	/// targets in the requests below. A renamed handler must be renamed here and at every place
	/// that posts to it.
	/// </summary>
	void RegisterMessage()
	{
		// Send + Receive
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCheckGameActiveCodeBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCheckVersionUpdateBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCheckResourceUpdateBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessAccountLoginBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRegesterAccountBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessModifyPasswordBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetServerListDataBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessSaveLastLoginServerBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLoginConnectServerBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGetLoginRealServerLinkBack");
		
		// Send + Receive
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetServerListGetNumBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetServerListGetDataBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetServerListNumBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetServerListGetSpecialServerDataBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetRealServerLinkBack");
		
		// Send + Receive
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetSpecialServerDataBack");
		
		// Send + Receive
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetAccountServerDataBack");
		
		// Send + Receive
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessReConnectAccountLoginBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessReConnectServerBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessReConnectServerRoleLoginBack");
		
		// Receive
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessInitServerDataBack");
		
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnServerDataBack");
	}
	
	/// <summary>
	/// Empty: no receive-only observers are registered here.
	/// </summary>
	public void RegisterOnlyReceiveMessage()
	{
	}
	
	#endregion ProcessFunction
	
	#region CheckGameActiveCode
	
	/// <summary>
	/// Returns false without sending when the code is empty. In that case it still posts a
	/// ResultData with Result 1 to returnFunction straight away, so the caller's handler runs
	/// either way. The state enum is sent as its integer value under key "b".
	/// </summary>
	public bool SendCheckGameActiveCode( string code, LOGINACTIVECODESTATE state, string returnFunction )
	{
		// Judge Null
		if( string.IsNullOrEmpty( code ) == true )
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText
				( PLocalization.Localize( "UILoginWarmingActiveCodeEmpty" ) );
			
			ResultData newData = new ResultData( 
				1,
				string.Empty,
				string.Empty );

			NotificationCenter.DefaultCenter().PostNotification( this, returnFunction, newData );
			
			return false;
		}
		
		// Kept so the reply handler can persist exactly the code that was checked.
		mReturnCheckGameActiveCodeFunction = returnFunction;
		
		mCurrentGameActiveCode = code;
		
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add( "a", mCurrentGameActiveCode );
		requestDic.Add( "b", ( (int)state ).ToString() );
		
		string requestString = 	PublicFunction.TransToJson( requestDic );
		
		MessageData sendMsg = new MessageData( 
			SERVERMESSAGE.G_GET_ACTCODE_CHECK, "ProcessCheckGameActiveCodeBack", requestString, false );
			
		NotificationCenter.DefaultCenter().PostNotification( this, "OnSendAccountMessage", sendMsg );
		
		return true;
	}
	
	public string GetCurrentGameActiveCode()
	{
		// Reads the code stored by the last successful check. When none has been stored it returns
		// string.Empty.
		string code = PlayerPrefs.GetString( "GameActiveCode", string.Empty );
		
		return code;
	}
	
	public void ClearCurrentGameActiveCode()
	{
		PlayerPrefs.SetString( "GameActiveCode", string.Empty );
	}
	
	/// <summary>
	/// Persists the code to PlayerPrefs only when Result is 0. The result is always forwarded to
	/// the caller, whatever its value.
	/// </summary>
	void ProcessCheckGameActiveCodeBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData.Result == 0 )
		{
			PlayerPrefs.SetString( "GameActiveCode", mCurrentGameActiveCode );
		}
		
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnCheckGameActiveCodeFunction, resultData );
	}
	
	#endregion CheckGameActiveCode
	
	#region CheckVersionUpdate
	
	public LOGINUPDATETYPE GetCurrentUpdateType()
	{
		return mCurrentUpdateType;
	}
	
	public string GetCurrentUpdateURL()
	{
		return mCurrentUpdateURL;
	}
	
	/// <summary>
	/// Sends the game version from the SDK information. The reply also switches the exchange-code
	/// and payment flags, not only the update type.
	/// </summary>
	public void SendCheckVersionUpdate( string returnFunction )
	{
		mReutrnCheckVersionUpdateFunction = returnFunction;
		
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add( "a", GTSdkInformation.GetInstance().GetGameVersionInformation() );
		
		string requestString = 	PublicFunction.TransToJson( requestDic );
		
		MessageData sendMsg = new MessageData( 
			SERVERMESSAGE.G_GET_VERSION_CHECK, "ProcessCheckVersionUpdateBack", requestString, false );
			
		NotificationCenter.DefaultCenter().PostNotification( this, "OnSendAccountMessage", sendMsg );
	}
	
	/// <summary>
	/// On success, key "a" becomes the update type, "b" becomes the update URL, and keys "c" and
	/// "d" turn the exchange-code and payment flags on only when they equal "1". On failure the
	/// earlier values stay in place.
	/// </summary>
	void ProcessCheckVersionUpdateBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData.Result == 0)
		{
			Dictionary<string, string> recvDic = PublicFunction.DecodeJson( resultData.JsonData );
			
			mCurrentUpdateType = (LOGINUPDATETYPE)PublicFunction.GetIntFromDic( recvDic, "a" ) ;
			mCurrentUpdateURL = PublicFunction.GetStringFromDic( recvDic, "b" );
			
			string exchangeCodeString = PublicFunction.GetStringFromDic( recvDic, "c" );
			if( exchangeCodeString == "1" )
			{
				mCurrentAccountAllowShowExchangeCodeFlag = true;
			}
			else
			{
				mCurrentAccountAllowShowExchangeCodeFlag = false;
			}
			
			string paymentString = PublicFunction.GetStringFromDic( recvDic, "d" );
			if( paymentString == "1" )
			{
				mCurrentAccountAllowPaymentFlag = true;
			}
			else
			{
				mCurrentAccountAllowPaymentFlag = false;
			}
		}
		
		NotificationCenter.DefaultCenter().PostNotification( this, mReutrnCheckVersionUpdateFunction, resultData );
	}
	
	#endregion CheckVersionUpdate
	
	#region CheckResourceUpdate
	
	public void SetCurrentResourceVersion( string version )
	{
		mCurrentResourceVersion = version;
	}
	
	public string GetmCurrentResourceVersion()
	{
		return mCurrentResourceVersion;
	}
	
	/// <summary>
	/// Sends nothing to any server. It calls the reply handler directly, so the caller's
	/// notification is posted synchronously before this method returns.
	/// </summary>
	public void SendCheckResourceUpdate( string returnFunction )
	{
		mReutrnCheckResourceUpdateFunction = returnFunction;
		
		ProcessCheckResourceUpdateBack( null );
	}
	
	void ProcessCheckResourceUpdateBack( Notification ev )
	{
		// Posts without a data object, so listeners of this reply must not expect a ResultData.
		NotificationCenter.DefaultCenter().PostNotification( this, mReutrnCheckResourceUpdateFunction );
	}
	
	#endregion CheckResourceUpdate
	
	#region AccountLogin
	
	public bool GetCurrentGameTestMode()
	{
		return mCurrentGameTestMode;
	}
	
	public bool GetCurrentAccountInWhiteList()
	{
		return mCurrentAccountInWhiteList;
	}
	
	public bool GetCurrentAccountAllowShowExchangeCodeFlag()
	{
		return mCurrentAccountAllowShowExchangeCodeFlag;
	}
	
	public bool GetCurrentAccountAllowShowAdFlag()
	{
		return mCurrentAccountAllowShowAdFlag;
	}
	
	public bool GetCurrentAccountAllowPaymentFlag()
	{
		return mCurrentAccountAllowPaymentFlag;
	}
	
	public bool GetCurrentLoginByOtherType()
	{
		return mCurrentLoginByOtherType;
	}
	
	public void SetCurrentLoginByOtherType( bool type )
	{
		mCurrentLoginByOtherType = type;
	}
	
	public string GetCurrentAccountId()
	{
		return mCurrentAccountId;
	}
	
	/// <summary>
	/// Returns the saved account from PlayerPrefs. The in-memory value is used only as the fallback
	/// when the "SaveAccount" key does not exist.
	/// </summary>
	public string GetCurrentAccount()
	{
		return PlayerPrefs.GetString( "SaveAccount", mCurrentAccount );
	}
	
	/// <summary>
	/// Clears the saved account in both memory and PlayerPrefs. Afterwards GetCurrentAccount
	/// returns an empty string, not the fallback.
	/// </summary>
	public void ClearCurrentAccount()
	{
		mCurrentAccount = string.Empty;
		PlayerPrefs.SetString( "SaveAccount", mCurrentAccount );
	}
	
	public string GetCurrentPassword()
	{
		return PlayerPrefs.GetString( "SavePassword", mCurrentPassword );
	}
	
	public void ClearCurrentPassword()
	{
		mCurrentPassword = string.Empty;
		PlayerPrefs.SetString( "SavePassword", mCurrentPassword );
	}
	
	/// <summary>
	/// Skips every check when the server manager's mModifyIP is set or when login goes through the
	/// other login type. Otherwise the account must be non-empty, 6 to 12 characters long and pass
	/// IsNumAndEnCh. For example, "abc12" has 5 characters, so it shows the length warning and
	/// returns false.
	/// </summary>
	public bool JudgeAccountEnable( string account )
	{
		if( HRServerManager.GetInstance().mModifyIP == true )
		{
			return true;
		}
		
		if( GetCurrentLoginByOtherType() == true )
		{
			return true;
		}
		
		// Judge Null
		if( string.IsNullOrEmpty( account ) == true )
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText( PLocalization.Localize( "UILoginWarmingAccountEmpty" ) );
			return false;
		}
		
		// Judge Number Length
		if( account.Length < 6 || account.Length > 12 )
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText( PLocalization.Localize( "UILoginWarmingAccountLengthError" ) );
			return false;
		}
		
		// Only Enlish And Letter
		if( PublicFunction.IsNumAndEnCh( account ) == false )
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText( PLocalization.Localize( "UILoginWarmingAccountFormatError" ) );
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Follows the same rules as accounts, a length of 6 to 12 plus IsNumAndEnCh, but has no
	/// bypass. Each failure shows its own localized warning before returning false.
	/// </summary>
	public bool	JudgePasswordEnable( string password )
	{
		// Judge Null
		if( string.IsNullOrEmpty( password ) == true )
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText( PLocalization.Localize( "UILoginWarmingPasswordEmpty" ) );
			return false;
		}
		
		// Judge Number Length
		if( password.Length < 6 || password.Length > 12 )
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText( PLocalization.Localize( "UILoginWarmingPasswordLengthError" ) );
			return false;
		}
		
		// Only Enlish And Letter
		if( PublicFunction.IsNumAndEnCh( password ) == false )
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText( PLocalization.Localize( "UILoginWarmingPasswordFormatError" ) );
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// An empty email returns true, because the address is optional. A non-empty one must be 7 to
	/// 24 characters long and pass IsEmail.
	/// </summary>
	public bool	JudgeEmailEnable( string email )
	{
		// Judge Null
		if( string.IsNullOrEmpty( email ) == true )
		{
			return true;
		}
		
		// Judge Number Length
		if( email.Length < 7 || email.Length > 24 )
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText( PLocalization.Localize( "UILoginWarmingEmailLengthError" ) );
			return false;
		}
		
		// Only Enlish And Letter
		if( PublicFunction.IsEmail( email ) == false )
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText( PLocalization.Localize( "UILoginWarmingEmailFormatError" ) );
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// The other login type goes through the SDK login with the login-token URL. That URL is filled
	/// only by the special-server-data reply (type "8"), so that request must have succeeded first
	/// or the SDK receives null.
	/// </summary>
	public void OpenSceneAccountLogin()
	{
		HRSceneManager.GetInstance().ShowWaitingScene( false );
		
		if( GetInstance().GetCurrentLoginByOtherType() == true ) 
		{
			GTSdkInformation.GetInstance().Login( 
				0, GetInstance().GetPublicLoginTokenServerUrl() );
		}
		else 
		{
			GTSceneManager.GetInstance().ShowScene( typeof(HRSceneLoginSetAccount), PANELTYPE.PanelBox );
		}
	}
	
	public bool GetAccountLoginSuccessFlag()
	{
		return mAccountLoginSuccessFlag;
	}
	
	public void ClearAccountLoginSuccessFlag()
	{
		mAccountLoginSuccessFlag = false;
	}
	
	/// <summary>
	/// Logs in again with the credentials saved in PlayerPrefs and resets the success flag first.
	/// The reconnect path uses this overload, and its return value is discarded here.
	/// </summary>
	public void SendAccountLogin( string returnFunction )
	{
		mAccountLoginSuccessFlag = false;
		
		SendAccountLogin( GetCurrentAccount(), GetCurrentPassword(), returnFunction );
	}

	/// <summary>
	/// Validation failures return false before any state changes or any request is sent. Only after
	/// both checks pass are the reply target and credentials stored, so the reply handler can
	/// persist them.
	/// </summary>
	public bool SendAccountLogin( string account, string password, string returnFunction )
	{
		if( JudgeAccountEnable( account ) == false )
		{
			return false;
		}
		
		if( JudgePasswordEnable( password ) == false )
		{
			return false;
		}
		
		mReturnAccountLoginFunction = returnFunction;
		mCurrentAccount = account;
		mCurrentPassword = password;
			
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add( "a", mCurrentAccount );
		requestDic.Add( "b", mCurrentPassword );
		requestDic.Add( "c", 
			GTSdkInformation.GetInstance().GetPlatformId().ToString() );
		// Sent empty by this path.
		requestDic.Add( "d", string.Empty );							// Token
		requestDic.Add( "e", GTSdkInformation.GetInstance().GetDeviceInformation() );
		requestDic.Add( "f", GTSdkInformation.GetInstance().GetDeviceIdfa() );
		requestDic.Add( "g", GTSdkInformation.GetInstance().GetDeviceMacId() );
		
		string requestString = 	PublicFunction.TransToJson( requestDic );
		
		MessageData sendMsg = new MessageData( 
			SERVERMESSAGE.G_ACCOUNT_LOGIN, "ProcessAccountLoginBack", requestString, false );
			
		NotificationCenter.DefaultCenter().PostNotification( this, "OnSendAccountMessage", sendMsg );
		
		return true;
	}
	
	/// <summary>
	/// On success, stores the account id, sets test mode and whitelist from keys "c" and "d" being
	/// "1", passes test mode to the novice-guide logic and gives the platform name to the SDK
	/// information. It then saves the credentials and raises the success flag. A failure leaves all
	/// of these untouched.
	/// </summary>
	void ProcessAccountLoginBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData.Result == 0 )
		{
			Dictionary<string, string> recvDic = PublicFunction.DecodeJson( resultData.JsonData );
			
			mCurrentAccountId = PublicFunction.GetStringFromDic( recvDic, "a" );
			string platformName = PublicFunction.GetStringFromDic( recvDic, "b" );
			string testAccountString = PublicFunction.GetStringFromDic( recvDic, "c" );
			string mInWhiteListString = PublicFunction.GetStringFromDic( recvDic, "d" );
			
			// Test Account To Test Mode
			if( testAccountString == "1" )
			{
				mCurrentGameTestMode = true;
			}
			else
			{
				mCurrentGameTestMode = false;
			}
			
			HRLogicNoviceGuide.GetInstance().SetSwitchNoviceGuideByTestMode( mCurrentGameTestMode );
			// In WhiteList
			if( mInWhiteListString == "1" )
			{
				mCurrentAccountInWhiteList = true;
			}
			else
			{
				mCurrentAccountInWhiteList = false;
			}
			
			GTSdkInformation.GetInstance().SetGamePlatformName( platformName );
			
			PlayerPrefs.SetString( "SaveAccount", mCurrentAccount );
			PlayerPrefs.SetString( "SavePassword", mCurrentPassword );
			
			mAccountLoginSuccessFlag = true;
		}
		
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnAccountLoginFunction, resultData );
	}

	
	/// <summary>
	/// Checks run in a fixed order: account, password, confirmation password, then equality, then
	/// email. The mismatch warning can therefore appear only when both passwords are individually
	/// valid.
	/// </summary>
	public bool	SendRegesterAccount( string account, string password, string ensurePassword, 
		string email, string returnFunction )
	{
		if( JudgeAccountEnable( account ) == false )
		{
			return false;
		}
		
		if( JudgePasswordEnable( password ) == false )
		{
			return false;
		}
		
		if( JudgePasswordEnable( ensurePassword ) == false )
		{
			return false;
		}
				
		if( password != ensurePassword )
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText( 
				PLocalization.Localize( "UILoginWarmingPasswordDifferent" ) );
			return false;
		}

		if( JudgeEmailEnable( email ) == false )
		{
			return false;
		}
		
		mReturnRegesterAccountFunction = returnFunction;
		mCurrentAccount = account;
		mCurrentPassword = password;

		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add( "a", mCurrentAccount );
		requestDic.Add( "b", mCurrentPassword );
		requestDic.Add( "c", 
			GTSdkInformation.GetInstance().GetPlatformId().ToString() );
		requestDic.Add( "d", email );
		requestDic.Add( "e", GTSdkInformation.GetInstance().GetDeviceInformation() );
		requestDic.Add( "f", GTSdkInformation.GetInstance().GetDeviceIdfa() );
		requestDic.Add( "g", GTSdkInformation.GetInstance().GetDeviceMacId() );
		
		string requestString = 	PublicFunction.TransToJson( requestDic );
		
		MessageData sendMsg = new MessageData( 
			SERVERMESSAGE.G_LOGIN_CREATE, "ProcessRegesterAccountBack", requestString, false );
			
		NotificationCenter.DefaultCenter().PostNotification( this, "OnSendAccountMessage", sendMsg );
		
		return true;
	}
	
	/// <summary>
	/// A successful registration also stores the account id and saves the credentials, so the
	/// player is treated as logged in for later server-list requests.
	/// </summary>
	void ProcessRegesterAccountBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData.Result == 0 )
		{
			Dictionary<string, string> recvDic = PublicFunction.DecodeJson( resultData.JsonData );
			
			mCurrentAccountId = PublicFunction.GetStringFromDic( recvDic, "a" );
			
			PlayerPrefs.SetString( "SaveAccount", mCurrentAccount );
			PlayerPrefs.SetString( "SavePassword", mCurrentPassword );
		}
		
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnRegesterAccountFunction, resultData );
	}
	
	/// <summary>
	/// Sends only the account and the old and new passwords. mCurrentPassword holds the new
	/// password from this point whatever the reply, while PlayerPrefs is written only on success.
	/// </summary>
	public bool SendModifyPassword( string account, string oldPassword, 
		string newPassword, string ensureNewPassword, string returnFunction )
	{
		if( JudgeAccountEnable( account ) == false )
		{
			return false;
		}
		
		if( JudgePasswordEnable( oldPassword ) == false )
		{
			return false;
		}
		
		if( JudgePasswordEnable( newPassword ) == false )
		{
			return false;
		}
		
		if( JudgePasswordEnable( ensureNewPassword ) == false )
		{
			return false;
		}
		
		if( newPassword != ensureNewPassword )
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText( 
				PLocalization.Localize( "UILoginWarmingPasswordNewDifferent" ) );
			return false;
		}
		
		mReturnModifyPasswordFunction = returnFunction;
		mCurrentAccount = account;
		mCurrentPassword = newPassword;
		
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add( "a", account );
		requestDic.Add( "b", oldPassword );
		requestDic.Add( "c", newPassword );
		
		string requestString = 	PublicFunction.TransToJson( requestDic );
		
		MessageData sendMsg = new MessageData( 
			SERVERMESSAGE.G_ACCOUNT_PWD_UPDATE, "ProcessModifyPasswordBack", requestString, false );
			
		NotificationCenter.DefaultCenter().PostNotification( this, "OnSendAccountMessage", sendMsg );
		
		return true;
	}
	
	void ProcessModifyPasswordBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData.Result == 0 )
		{
			PlayerPrefs.SetString( "SaveAccount", mCurrentAccount );
			PlayerPrefs.SetString( "SavePassword", mCurrentPassword );
		}
		
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnModifyPasswordFunction, resultData );
	}
	
	/// <summary>
	/// Builds a new list on every call, so callers can change the list without affecting the stored
	/// servers.
	/// </summary>
	public List<LoginServerData> GetServerList()
	{
		List<LoginServerData> serverList = new List<LoginServerData>();
		foreach( LoginServerData serverData in mDicServerData.Values )
		{
			serverList.Add( serverData );
		}		
		
		return serverList;
	}
	
	/// <summary>
	/// Returns null for an unknown index name instead of throwing.
	/// </summary>
	public LoginServerData GetServerDataByIndex( string index )
	{
		if( mDicServerData.ContainsKey( index ) == true )
		{
			return mDicServerData[index];
		}
		
		return null;
	}
	
	public LoginServerData GetCurrentLoginServerData()
	{
		return mCurrentLoginServerData;
	}
	
	/// <summary>
	/// An unknown name leaves the current server as it was. A known name makes the current server
	/// the same object as the stored entry.
	/// </summary>
	public void SetCurrentLoginServerDataByIndexName( string indexName )
	{
		if( mDicServerData.ContainsKey( indexName ) == true )
		{
			mCurrentLoginServerData = mDicServerData[indexName];
		}		
	}
	
	public LoginServerData GetPublicLoginServerData()
	{
		return mPublicLoginServerData;
	}
	
	public LoginServerData GetPublicVoiceServerData()
	{
		return mPublicVoiceServerData;
	}
	
	public bool GetServerListInitOverFlag()
	{
		return mServerListInitOverFlag;
	}
	
	public void ClearServerListInitOverFlag()
	{
		mServerListInitOverFlag = false;
	}
	
	/// <summary>
	/// Starts the paged load: first the count request, then repeated range requests. The stored
	/// caller is told only once all pages have arrived or a step fails.
	/// </summary>
	public void SendGetServerListAllData( string returnFunction )
	{
		mServerListInitOverFlag = false;
		
		mReturnGetServerListAllDataFunction = returnFunction;
		mReceiveListNum = 0;
				
		SendGetServerListNum( "ProcessGetServerListGetNumBack" );
	}
	
	void ProcessGetServerListGetSpecialServerDataBack( Notification ev )
	{
	}
	
	/// <summary>
	/// A successful count clears the stored servers and requests the first page. For example, with
	/// AllNum 25 and RequestNum 10 the first range is 1 to 10. A failed count goes straight to the
	/// caller.
	/// </summary>
	void ProcessGetServerListGetNumBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData.Result == 0 )
		{
			mDicServerData.Clear();
			
			// mReceiveListNum is 0 here, because SendGetServerListAllData reset it before the
			// count request.
			int startNum = mReceiveListNum + 1;
			int endNum = mReceiveListNum + mServerListRequestNum;
			if( endNum > mServerListAllNum )
			{
				endNum = mServerListAllNum;
			}
			
			SendGetServerListData( startNum, endNum, "ProcessGetServerListGetDataBack" );	
		}
		else
		{
			NotificationCenter.DefaultCenter().PostNotification( this, mReturnGetServerListAllDataFunction, resultData );
		}
	}
	
	/// <summary>
	/// Runs after ProcessGetServerListDataBack has already added the page's entries and advanced
	/// mReceiveListNum. Continuing the example, after 10 entries it asks for 11 to 20, then 21 to
	/// 30 clipped to 25, and stops once 25 entries have been counted.
	/// </summary>
	void ProcessGetServerListGetDataBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( DebugLogSwitch == true )
		{
			Debug.Log( "Code=" + resultData.Result + "/" 
				+ "DicCount=" + mDicServerData.Count  + "/" 
				+ "AllNum=" + mServerListAllNum );
		}
		
		if( resultData.Result == 0 )
		{
			if( mReceiveListNum < mServerListAllNum )
			{
				int startNum = mReceiveListNum + 1;
				int endNum = mReceiveListNum + mServerListRequestNum;
				if( endNum > mServerListAllNum )
				{
					endNum = mServerListAllNum;
				}
				
				SendGetServerListData( startNum, endNum, "ProcessGetServerListGetDataBack" );	
			}
			else
			{
				// Picks the default server. Any entry whose LastLoginState is below 0 or whose
				// RecommendState is 1 qualifies, and the last such entry reached in the
				// enumeration wins. If none qualifies, the entry with the largest ServerIndex is
				// used.
				LoginServerData lastServerData = new LoginServerData();
				bool					lastLoginFlag = false;
				foreach( LoginServerData serverData in mDicServerData.Values )
				{
					if( serverData.LastLoginState < 0 )
					{
						mCurrentLoginServerData = serverData;
						lastLoginFlag = true;
					}
					else if( serverData.RecommendState == 1 )
					{
						mCurrentLoginServerData = serverData;
						lastLoginFlag = true;
					}
					
					if( serverData.ServerIndex > lastServerData.ServerIndex )
					{
						lastServerData = serverData;
					}
				}
				
				if( lastLoginFlag == false )
				{
					mCurrentLoginServerData = lastServerData;
				}
				
				// Set only on the path where every page arrived. Failed steps leave the flag
				// false.
				mServerListInitOverFlag = true;
				
				NotificationCenter.DefaultCenter().PostNotification( this, mReturnGetServerListAllDataFunction, resultData );
			}
		}
		else
		{
			NotificationCenter.DefaultCenter().PostNotification( this, mReturnGetServerListAllDataFunction, resultData );
		}
	}
	
	private void SendGetServerListNum(string returnFunction)
	{
		mReturnGetServerListNumFunction = returnFunction;
		
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add("a", mCurrentAccountId);
		requestDic.Add("b", GTSdkInformation.GetInstance().GetPlatformId().ToString());
		
		string requestString = PublicFunction.TransToJson(requestDic);
		
		MessageData sendMsg = new MessageData(
			SERVERMESSAGE.G_GET_SERVER_NUM, "ProcessGetServerListNumBack", requestString, false);
		
		NotificationCenter.DefaultCenter().PostNotification(this, "OnSendAccountMessage", sendMsg);
	}
	
	/// <summary>
	/// Stores the total count and page size from keys "a" and "b", then forwards the reply to the
	/// paging handler named in SendGetServerListNum.
	/// </summary>
	private void ProcessGetServerListNumBack(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;

		if(resultData.Result == 0)
		{
			Dictionary<string, string> recvDic = PublicFunction.DecodeJson(resultData.JsonData);
			
			mServerListAllNum = PublicFunction.GetIntFromDic(recvDic, "a");
			mServerListRequestNum = PublicFunction.GetIntFromDic(recvDic, "b");
		}
		
		NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetServerListNumFunction, resultData);
	}
	
	private void SendGetServerListData(int indexStart, int indexEnd, string returnFunction)
	{
		mReturnGetServerListDataFunction = returnFunction;
		
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add("a", mCurrentAccountId);
		requestDic.Add("b", GTSdkInformation.GetInstance().GetPlatformId().ToString());
		requestDic.Add("c", indexStart.ToString());
		requestDic.Add("d", indexEnd.ToString());
		
		string requestString = PublicFunction.TransToJson(requestDic);
		
		MessageData sendMsg = new MessageData(
			SERVERMESSAGE.G_ACCOUNT_SERVER_LIST, "ProcessGetServerListDataBack", requestString, false);
		
		NotificationCenter.DefaultCenter().PostNotification(this, "OnSendAccountMessage", sendMsg);
	}
	
	/// <summary>
	/// Each decoded entry is counted before its state is checked, so skipped Voice, GMBug and
	/// Announcement entries still advance the paging counter and the page ranges stay aligned with
	/// the server's numbering.
	/// </summary>
	private void ProcessGetServerListDataBack(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData.Result == 0 )
		{
			Dictionary<int, Dictionary<string, string>> recvDic = 
				new Dictionary<int, Dictionary<string, string>>();
			
			PublicFunction.DecodeJson( resultData.JsonData, out recvDic );
			
			foreach( Dictionary<string, string> dataDic in recvDic.Values )
			{
				mReceiveListNum++;
				
				LoginServerData serverData = new LoginServerData();
				
				serverData.ServerId = PublicFunction.GetIntFromDic( dataDic, "a" );
				serverData.ServerName = PublicFunction.GetStringFromDic( dataDic, "b" );
				serverData.ServerState = (LOGINSERVERSTATE)PublicFunction.GetIntFromDic( dataDic, "c" );
				serverData.ServerIndex = PublicFunction.GetIntFromDic( dataDic, "d" );
				// The index name is "S" plus the index, so ServerIndex 7 is keyed as "S7".
				serverData.ServerIndexName = string.Format( "S{0}", serverData.ServerIndex.ToString() );
				serverData.PhpIP = PublicFunction.GetStringFromDic( dataDic, "e" );
				serverData.PhpPort = PublicFunction.GetIntFromDic( dataDic, "f" );
				serverData.PhpLink = PublicFunction.GetStringFromDic( dataDic, "g" );
				
				serverData.LastLoginState = PublicFunction.GetIntFromDic( dataDic, "h" );
				serverData.RecommendState = PublicFunction.GetIntFromDic( dataDic, "i" );

				if( serverData.ServerState == LOGINSERVERSTATE.Main )
				{
					// The Main entry becomes the public login server and is not added to the
					// selectable list.
					mPublicLoginServerData = serverData;
				}
				else if( serverData.ServerState == LOGINSERVERSTATE.Voice )
				{
					continue;
				}
				else if( serverData.ServerState == LOGINSERVERSTATE.GMBug )
				{
					continue;
				}
				else if( serverData.ServerState == LOGINSERVERSTATE.Announcement )
				{
					continue;
				}
				else if( serverData.ServerState == LOGINSERVERSTATE.Hot ||
					serverData.ServerState == LOGINSERVERSTATE.Normal || 
					serverData.ServerState == LOGINSERVERSTATE.Maintain )
				{
					// The first entry seen for an index name is kept, and later duplicates are
					// ignored.
					if( mDicServerData.ContainsKey( serverData.ServerIndexName ) == false )
					{
						mDicServerData.Add( serverData.ServerIndexName, serverData );
					}
				}
			}
		}
		
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnGetServerListDataFunction, resultData );
	}
	
	/// <summary>
	/// Sends the ServerIndex of the current server, so the current server must be chosen before
	/// this is called.
	/// </summary>
	public void SendSaveLastLoginServer( string returnFunction )
	{
		mReturnSaveLastLoginServerFunction = returnFunction;
		
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add( "a", mCurrentAccountId );
		requestDic.Add( "b", mCurrentLoginServerData.ServerIndex.ToString() );
		
		string requestString = 	PublicFunction.TransToJson( requestDic );
		
		MessageData sendMsg = new MessageData( 
			SERVERMESSAGE.G_SAVE_SERVER_ID, "ProcessSaveLastLoginServerBack", requestString, false );
			
		NotificationCenter.DefaultCenter().PostNotification( this, "OnSendAccountMessage", sendMsg );
	}
	
	private void ProcessSaveLastLoginServerBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnSaveLastLoginServerFunction, resultData );
	}
	
	/// <summary>
	/// A non-whitelisted account whose current server is in Maintain gets a Result 2 reply straight
	/// away, with the localized maintenance text and no network request. Otherwise the real link is
	/// fetched first and the connection follows in ReturnGetLoginRealServerLinkBack.
	/// </summary>
	public void SendLoginConnectServer( string returnFunction )
	{
		mReturnLoginConnectServerFunction = returnFunction;
		
		if( mCurrentAccountInWhiteList == false &&
			GetInstance().GetCurrentLoginServerData().ServerState == LOGINSERVERSTATE.Maintain )
		{
			Debug.Log( "SendLoginConnectServer/ServerState=Maintain" );
			
			ResultData resultData1 = new ResultData( 2, PLocalization.Localize( "UILoginWarmingServerMaintain" ), string.Empty );
			NotificationCenter.DefaultCenter().PostNotification( this, mReturnLoginConnectServerFunction, resultData1 );
		}
		else
		{
			SendGetRealServerLink( "ReturnGetLoginRealServerLinkBack" );
		}
	}
	
	private void ReturnGetLoginRealServerLinkBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData.Result == 0 )
		{
			// Asks the connection layer to connect and names ProcessLoginConnectServerBack as its
			// reply. That reply carries a bool rather than a ResultData.
			NotificationCenter.DefaultCenter().PostNotification( this, "SendConnectServer", "ProcessLoginConnectServerBack" );
		}
		else
		{
			NotificationCenter.DefaultCenter().PostNotification( this, mReturnLoginConnectServerFunction, resultData );
		}
	}
	
	/// <summary>
	/// Turns the connection layer's bool into a ResultData. true becomes Result 0, and false
	/// becomes Result 1 with the maintenance text as Detail.
	/// </summary>
	private void ProcessLoginConnectServerBack( Notification ev )
	{
		bool result = (bool)ev.data;
		ResultData resultData = new ResultData();
		
		if( result == true )
		{
			resultData.Result = 0;
		}
		else
		{
			Debug.Log( "ProcessLoginConnectServerBack/Server Maintain..." );
			resultData.Result = 1;
			resultData.Detail = PLocalization.Localize( "UILoginWarmingServerMaintain" );
		}

		NotificationCenter.DefaultCenter().PostNotification( this, mReturnLoginConnectServerFunction, resultData );
	}

	public bool SendGetRealServerLink( string returnFunction )
	{
		mReturnGetRealServerLinkFunction = returnFunction;
		
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add( "a", "0" );
		
		string requestString = 	PublicFunction.TransToJson( requestDic );
		
		MessageData sendMsg = new MessageData( 
			SERVERMESSAGE.G_GET_REAL_HTTP_URL, "ProcessGetRealServerLinkBack", requestString, false );
			
		NotificationCenter.DefaultCenter().PostNotification( this, "OnSendAccountMessage", sendMsg );
		
		return true;
	}
	
	/// <summary>
	/// On success, key "a" replaces the current server's PhpLink and key "b" replaces the voice
	/// server's PhpLink. Because the current server is shared with its dictionary entry, the stored
	/// list changes as well.
	/// </summary>
	void ProcessGetRealServerLinkBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData.Result == 0 )
		{
			Dictionary<string, string> recvDic = new Dictionary<string,string>();
			recvDic = PublicFunction.DecodeJson( resultData.JsonData );
			
			mCurrentLoginServerData.PhpLink = PublicFunction.GetStringFromDic( recvDic, "a" );
			mPublicVoiceServerData.PhpLink = PublicFunction.GetStringFromDic( recvDic, "b" );
		}
		
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnGetRealServerLinkFunction, resultData );
	}
	
	#endregion AccountLogin
	
	#region SpecialServerData
	
	public bool GetRequestSpecialServerDataFlag()
	{
		return mRequestSpecialServerDataFlag;
	}
	
	public string GetDownloadResourceUrl()
	{
		return mDownloadResourceUrl;
	}

	public string GetPublicGMBugServerUrl()
	{
		return mPublicGMBugServerUrl;
	}
	
	public string GetPublicAnnouncementServerUrl()
	{
		return mPublicAnnouncementServerUrl;
	}
	
	public string GetPublicLoginTokenServerUrl()
	{
		return mPublicLoginTokenServerUrl;
	}
	
	public string GetPublicPayServerUrl()
	{
		return mPublicPayServerUrl;
	}
	
	/// <summary>
	/// Always returns true. The outcome arrives only through the reply posted to returnFunction.
	/// </summary>
	public bool SendGetSpecialServerData( string returnFunction )
	{
		mReturnGetSpecialServerDataFunction = returnFunction;
		
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add( "a", "0" );
		
		string requestString = 	PublicFunction.TransToJson( requestDic );
		
		MessageData sendMsg = new MessageData( 
			SERVERMESSAGE.G_GET_SERVER_CNF, "ProcessGetSpecialServerDataBack", requestString, false );
			
		NotificationCenter.DefaultCenter().PostNotification( this, "OnSendAccountMessage", sendMsg );
		
		return true;
	}
	
	/// <summary>
	/// Every decoded entry carries a type in "a" and a value in "b". The types shown fill the
	/// download, GM-bug, announcement, pay and login-token URLs and the ad flag, and any other type
	/// is ignored. A missing type leaves its field as before.
	/// </summary>
	void ProcessGetSpecialServerDataBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData.Result == 0 )
		{
			Dictionary<int, Dictionary<string, string>> recvDic = 
				new Dictionary<int, Dictionary<string, string>>();
				
			PublicFunction.DecodeJson( resultData.JsonData, out recvDic );
			
			foreach( Dictionary<string, string> dataDic in recvDic.Values )
			{
				string dataType = PublicFunction.GetStringFromDic( dataDic, "a" );
				
				if( dataType.Equals( "1" ) == true )
				{
					mDownloadResourceUrl = PublicFunction.GetStringFromDic( dataDic, "b" );
				}
				else if( dataType.Equals( "2" ) == true )
				{
					mPublicGMBugServerUrl = PublicFunction.GetStringFromDic( dataDic, "b" );
				}
				else if( dataType.Equals( "3" ) == true )
				{
					mPublicAnnouncementServerUrl = PublicFunction.GetStringFromDic( dataDic, "b" );
				}
				else if( dataType.Equals( "4" ) == true )
				{
					mPublicPayServerUrl = PublicFunction.GetStringFromDic( dataDic, "b" );
				}
				else if( dataType.Equals( "8" ) == true )
				{
					mPublicLoginTokenServerUrl = PublicFunction.GetStringFromDic( dataDic, "b" );
				}
				else if( dataType.Equals( "5" ) == true )
				{
					string showAdString = PublicFunction.GetStringFromDic( dataDic, "b" );
					if( showAdString == "1" )
					{
						mCurrentAccountAllowShowAdFlag = true;
					}
					else
					{
						mCurrentAccountAllowShowAdFlag = false;
					}
				}
			}
			
			// Marks that special server data has been received at least once. A failed reply does
			// not reset it.
			mRequestSpecialServerDataFlag = true;
		}
		
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnGetSpecialServerDataFunction, resultData );
	}
	
	#endregion SpecialServerData	
	
	#region AccountServerData
	
	public bool SendGetAccountServerData( string returnFunction )
	{
		mReturnGetAccountServerDataFunction = returnFunction;
		
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add( "a", GTSdkInformation.GetInstance().GetGameNameString() );	// 请求平台游戏名称
		requestDic.Add( "b", "1" );
		
		string requestString = 	PublicFunction.TransToJson( requestDic );
		
		MessageData sendMsg = new MessageData(
			SERVERMESSAGE.G_GET_ACCOUNT_URL, "ProcessGetAccountServerDataBack", requestString, false );
			
		NotificationCenter.DefaultCenter().PostNotification( this, "OnSendAccountMessage", sendMsg );
		
		return true;
	}
	
	/// <summary>
	/// On success, writes the account service URL from key "a" into the network layer's static
	/// PHPLinkAccount, which later account messages depend on. The URL is logged together with the
	/// platform type.
	/// </summary>
	void ProcessGetAccountServerDataBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData.Result == 0 )
		{
			Dictionary<string, string> recvDic = new Dictionary<string, string>();
			
			recvDic = PublicFunction.DecodeJson( resultData.JsonData );
			
			string accountServerUrl = PublicFunction.GetStringFromDic( recvDic, "a" );
			PLATFORMTYPE platformType = GTSdkInformation.GetInstance().GetPlatformType();
			int platformTypeCode = (int)platformType;
			LogManager.Log( this, string.Format( "AccountServerUrl/{0}-{1}={2}", 
				platformTypeCode.ToString(), platformType.ToString(), accountServerUrl ) );

			TpNetSpace.TpNetPublic.PHPLinkAccount = accountServerUrl;
		}
		
		NotificationCenter.DefaultCenter().PostNotification( this, mReturnGetAccountServerDataFunction, resultData );
	}
	
	#endregion AccountServerData
	
	#region INIT ServerData
	
	/// <summary>
	/// Unlike the login requests, this goes out through "SendPhpMessage" with the main role's id,
	/// so it needs a role to be loaded first. The caller names the reply target.
	/// </summary>
	public void SendMsgSend( string returnFunction ) 
	{
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add( "a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString() );
		
		string requestString = 	PublicFunction.TransToJson( requestDic );
		
		MessageData sendMsg = new MessageData( 
			SERVERMESSAGE.G_GAME_LOADING, returnFunction, requestString, false );
			
		NotificationCenter.DefaultCenter().PostNotification( this, "SendPhpMessage", sendMsg );
	}
	
	public bool GetInitServerDataSendingFlag()
	{
		return mInitServerDataSendingFlag;
	}	
	
	/// <summary>
	/// Records the start time for the final timing log, marks sending as in progress and starts the
	/// staggered request coroutine. Its single reply to returnFunction is a bool, not a ResultData.
	/// </summary>
	public void SendInitServerData( string returnFunction )
	{
		mStartSendInitServerDataTime = Time.time;
		
		mInitServerDataSendingFlag = true;
		
		mReturnInitServerDataFunction = returnFunction;
		
		StartCoroutine( DelayInitServerData() );
	}
	
	/// <summary>
	/// Makes DelayInitServerData stop at its next frame check, so it sends no further requests and
	/// never starts the timeout coroutine.
	/// </summary>
	public void StopCoroutineDelayInitServerData()
	{
		mStopDelayInitServerDataFlag = true;
	}
	
	/// <summary>
	/// Touches these singletons so they exist, and can receive pushed messages, before any data
	/// arrives.
	/// </summary>
	public void InitAutoReceiveFunction()
	{
		HRLogicGiftPack.GetInstance();
		HRLogicPushMainAll.GetInstance();
		HRLogicMail.GetInstance();
		HRLogicVip.GetInstance();
		HRLogicCombat.GetInstance();
		
		HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral();
		HRLogicBag.GetHRLogicBag();
	}
	
	/// <summary>
	/// Registers the expected reply keys before sending anything, one key per request below and in
	/// the same order. A request added later needs a matching AddServerData call, otherwise its
	/// reply removes nothing and the count can reach zero early or never.
	/// </summary>
	private IEnumerator DelayInitServerData()
	{
		mStopDelayInitServerDataFlag = false;

		mDicSendServerData.Clear();

		AddServerData( SERVERMESSAGE.G_GAME_LOADING.ToString() );

		AddServerData( SERVERMESSAGE.G_VIPDAILYWELFARE_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_FASHION_LIST_INIT.ToString() );

		AddServerData( SERVERMESSAGE.G_ARMY_APPLY_NUM.ToString() );
		AddServerData( SERVERMESSAGE.G_PROPS_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_TREASURE_BAG_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_MILITARY_GENERAL_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_EQUIPMENT_SHRED_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_WUSOUL_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_FAMOUS_GENERAL_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_DUPLICATE_ELITE_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_SHOP_PUB_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_SOUL_NEEDTIME.ToString() );
		AddServerData( SERVERMESSAGE.G_DUPLICATE_CIMMOND_STARBOX_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_GIFTPACK_KF_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_REGISTRATION_CAN.ToString() );
		AddServerData( SERVERMESSAGE.G_TRIALTOWER_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_DESTINY_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_MYSHOP_INIT.ToString() );
		AddServerData( SERVERMESSAGE.G_DAILYTASKS_LIST.ToString() );
		AddServerData( SERVERMESSAGE.G_MAIL_NOREAD_NUM.ToString() );

		AddServerData( SERVERMESSAGE.G_INDIANA_INIT1.ToString() );

		Debug.Log( string.Format( "Send ServerData Count={0}", mDicSendServerData.Count.ToString() ) );
		// Init Message Receiver
		HRLogicDuplicate.GetInstance().RegisterSendInitRoleIconDataMessage();
		HRLogicVip.GetInstance().RegisterSendInitVipMessage();
		HRLogicAstrologyForum.GetInstance().RegisterSendAstrologyForumDataInitMessage();
		HRLogicRole.GetInstance().RegisterSendGetRoleFightMessage();
		HRLogicGiftPack.GetInstance().RegisterSendInitLevelGiftMessage();
		HRLogicAstrologyForum.GetInstance().RegisterSendOpenAstrologyRewardMessage();
		HRLogicRole.GetInstance().RegisterSendInitRoleIconDataMessage();
		HRLogicDuplicate.GetInstance().RegisterSendActivitiesDuplicateInitMessage();
		HRLogicGiftPack.GetInstance().RegisterSendInitOnlineRewardMessage();
		HRLogicRwardCenter.GetInstance().RegisterSendInitRegistrationMessage();
		HRLogicArmyCorp.GetInstance().RegisterSendArmyCorpArmyApplyMessage();
		HRLogicDuplicate.GetInstance().SendDuplicateJudgeInit( string.Empty );
		HRLogicPushMainAll.GetInstance().SendLoadingMessage();

		// SendMessage Request
		SendMsgSend( "ProcessInitServerDataBack" );

		// Every request is followed by a one-frame wait and a stop check, which spreads the sends
		// over frames and lets StopCoroutineDelayInitServerData cancel the rest.
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}

		HRLogicGiftPack.GetInstance().SendVipWelfareInit( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}

        HRLogicFashion.GetInstance().SendGetFashionListInitData("ProcessInitServerDataBack");

        yield return 1;
        if (mStopDelayInitServerDataFlag == true)
        {
            yield break;
        }
		
		HRLogicArmyCorp.GetInstance().SendArmyCorpLoadingMessage( "ProcessInitServerDataBack" );

		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicBag.GetHRLogicBag().SendGetBagPropsListAllData( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicBag.GetHRLogicBag().SendGetBagTreasureListAllData( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SendGetMilitaryGeneralListAllData( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicEquipment.GetHRLogicEquipment().SendGetEquipmentListAllData( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SendGetWuhunListAllData( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicFamousGeneral.GetInstance().SendFamousGeneralInit( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicDuplicate.GetInstance().SenInitAllDuplicate( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicShop.GetInstance().InitShopData( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicSoulSystem.GetInstance().SendGetSoulSystemListAllData( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicDuplicate.GetInstance().SendQueryRewardBoxDataInit( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicGiftPack.GetInstance().SendInitServerOpen( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicRwardCenter.GetInstance().SendRegistrationType( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicTrialTower.GetInstance().SendLogicGetInitTrialTowerDataOnLoading( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicDestiny.GetInstance().SendGetDestinyInitData( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicMysteryShop.GetInstance().SendMysteryShopInit( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		HRLogicDailyTasks.GetInstance().SendInitDailyTasks( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}

		HRLogicMail.GetInstance().SendMailSigncamp( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}

		HRLogicIndiana.GetHRLogicIndiana().SendGetIndianaListAllData( "ProcessInitServerDataBack" );
		
		yield return 1;
		if( mStopDelayInitServerDataFlag == true )
		{
			yield break;
		}
		
		// Starts the 30-second timeout only after the last request has been sent.
		StartCoroutine( DelayJudgeOutTime() );
	}
	
	/// <summary>
	/// Counts frame time up to 30 seconds. If all replies came back before this coroutine started,
	/// its own reset clears the stop flag, so it runs the full time, finds the dictionary empty and
	/// posts nothing.
	/// </summary>
	private IEnumerator DelayJudgeOutTime()
	{
		mStopDelayJudgeOutTimeFlag = false;
	
		float countTime = 0.0f;
		while( countTime < 30 )
		{
			countTime += Time.deltaTime;

			yield return 1;
			if( mStopDelayJudgeOutTimeFlag == true )
			{
				yield break;
			}
		}

		
		LogManager.LogWarning( this, "DelayJudgeOutTime Count=" +
			mDicSendServerData.Count );
		
		// OutTime
		if( mDicSendServerData.Count > 0 )
		{
			foreach( string key in mDicSendServerData.Keys )
			{
				Debug.LogWarning( string.Format( "Msg no return={0}", key ) );
			}
			
			mInitServerDataSendingFlag = false;

			NotificationCenter.DefaultCenter().PostNotification( this, mReturnInitServerDataFunction, false );
		}	
	}
	
	/// <summary>
	/// Values are always stored as false, and nothing in this class sets them to true.
	/// </summary>
	private void AddServerData( string keyMsg )
	{
		if( mDicSendServerData.ContainsKey( keyMsg ) == false )
		{
			mDicSendServerData.Add( keyMsg, false );
		}	
	}

	/// <summary>
	/// Because every stored value is false, this returns every key still waiting for a reply.
	/// </summary>
	public List<string> GetListNoReturnMsgKey()
	{
		List<string> list = new List<string>();
		foreach( string key in mDicSendServerData.Keys )
		{
			if( mDicSendServerData[key] == false )
			{
				list.Add( key );
			}
		}

		return list;
	}
	
	/// <summary>
	/// Removes the reply's KeyMsg from the pending set. When the set becomes empty it stops the
	/// timeout, clears the sending flag and posts true. A null ResultData is logged and changes
	/// nothing.
	/// </summary>
	private void ProcessInitServerDataBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData == null )
		{
			Debug.LogError( "ProcessInitServerDataBack/ResultData is null" );
			return;
		}
		
		Debug.Log( string.Format( "ServerData Back={0}/T={1}", resultData.KeyMsg, Time.time.ToString() ) );
		if( mDicSendServerData.ContainsKey( resultData.KeyMsg ) == true )
		{
			mDicSendServerData.Remove( resultData.KeyMsg );
		}

		float deltaTime = Time.time - mStartSendInitServerDataTime;
		if( mDicSendServerData.Count < 1 )
		{
			mStopDelayJudgeOutTimeFlag = true;
			
			Debug.Log( string.Format( "All ServerData Back/T={0}", deltaTime.ToString() ) );
			
			mInitServerDataSendingFlag = false;

			NotificationCenter.DefaultCenter().PostNotification( this, mReturnInitServerDataFunction, true );
		}
	}
	
	/// <summary>
	/// Reconnects in three chained steps: account login with the saved credentials, server
	/// connection, then role login. The caller receives one integer value of RECONNECTSERVERSTATE.
	/// </summary>
	public void ReConnectServerAndRefreshData( string returnFunction )
	{
		mReturnReConnectServerAndRefreshDataFunction = returnFunction;
		
		StartCoroutine( DelayReSendLoginConnectServer() );
	}
	
	private IEnumerator DelayReSendLoginConnectServer()
	{
		// Waits one frame before logging in again.
		yield return 1;

		SendAccountLogin( "ProcessReConnectAccountLoginBack" );
	}
	
	/// <summary>
	/// A failed account login ends the chain with Fail and skips the server connection.
	/// </summary>
	private void ProcessReConnectAccountLoginBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		if( resultData.Result == 0 )
		{
			SendLoginConnectServer( "ProcessReConnectServerBack" );
		}
		else
		{
			NotificationCenter.DefaultCenter().PostNotification( this, 
				mReturnReConnectServerAndRefreshDataFunction, (int)RECONNECTSERVERSTATE.Fail );
		}
	}
	
	/// <summary>
	/// A failed connection shows its Detail text, which may be the maintenance message, before
	/// reporting Fail.
	/// </summary>
	private void ProcessReConnectServerBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		
		if( resultData.Result == 0 )
		{
            HRLogicRole.GetInstance().SendRoleLogin( false, "ProcessReConnectServerRoleLoginBack" );
		}
		else
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText( resultData.Detail );
			
			NotificationCenter.DefaultCenter().PostNotification( this, 
				mReturnReConnectServerAndRefreshDataFunction, (int)RECONNECTSERVERSTATE.Fail );
		}
	}
	
	/// <summary>
	/// Role login Result 0 maps to Success and Result 1 to CreateRole. A null result or any other
	/// value maps to Fail.
	/// </summary>
	private void ProcessReConnectServerRoleLoginBack( Notification ev )
	{
		ResultData resultData = (ResultData)ev.data;
		if( resultData != null && resultData.Result == 0 )
		{
			NotificationCenter.DefaultCenter().PostNotification( this, 
				mReturnReConnectServerAndRefreshDataFunction, (int)RECONNECTSERVERSTATE.Success );
		}
		else if( resultData != null && resultData.Result == 1 )
		{
			NotificationCenter.DefaultCenter().PostNotification( this, 
				mReturnReConnectServerAndRefreshDataFunction, (int)RECONNECTSERVERSTATE.CreateRole );
		}
		else
		{
			NotificationCenter.DefaultCenter().PostNotification( this, 
				mReturnReConnectServerAndRefreshDataFunction, (int)RECONNECTSERVERSTATE.Fail );
		}
	}
	
	#endregion INIT ServerData	
	
	#region INIT Xml
	
	/// <summary>
	/// Set only after every start-phase table has loaded. DelayLoadingAndJumpScene waits on it.
	/// </summary>
	private bool mInitXmlDataLoadingStartFlag = false;
	
	public bool GetInitXmlDataLoadingStartFlag()
	{
		return mInitXmlDataLoadingStartFlag;
	}
	
	private bool mInitXmlDataLoadingEndFlag = false;
	
	public bool GetInitXmlDataLoadingEndFlag()
	{
		return mInitXmlDataLoadingEndFlag;
	}
	
	/// <summary>
	/// Loads the start-phase XML tables one after another, each waiting for the previous one to
	/// finish. It then records the elapsed time, sets the start flag and starts the end phase. Once
	/// the flag is set, later calls return at once.
	/// </summary>
	public IEnumerator DelayInitXmlDataLoadingStart()
	{
		if( mInitXmlDataLoadingStartFlag == true )
		{
			yield break;
		}
		
		float startTime = Time.time;
		
		/*
		 *  MilitaryGeneral
		 */
		yield return StartCoroutine( HRXmlMilitaryGeneral.GetInstance().ReadXmlDataAsyncLoadingStart() );

		/*
		 *  Equipment
		 */
		yield return StartCoroutine( HRXmlEquipment.GetInstance().ReadXmlDataAsyncLoadingStart() );
		
		/*
		 *  Props
		 */
		yield return StartCoroutine( HRXmlProps.GetInstance().ReadXmlDataAsyncLoadingStart() );
		
		/*
		 *  Shop
		 */
		yield return StartCoroutine( HRXmlShop.GetInstance().ReadXmlDataAsyncLoadingStart() );
		
		/*
		 *  Tips
		 */
		yield return StartCoroutine( HRXmlTips.GetInstance().ReadXmlDataAsyncLoadingStart() );
		
		/*
		 * ArmyCorp
		 */
		yield return StartCoroutine( HRXmlArmyCorp.GetInstance().ReadXmlDataAsyncLoadingStart() );
		
		/*
		 * FamousGeneral
		 */
		yield return StartCoroutine( HRXmlFamousGeneral.GetInstance().ReadXmlDataAsyncLoadingStart() );
		
		/*
		 * Duplicate
		 */
		yield return StartCoroutine( HRXmlDuplicate.GetInstance().ReadXmlDataAsyncLoadingStart() );
		
		/*
		 * DailyTasks
		 */
		yield return StartCoroutine( HRXmlDailyTasks.GetInstance().ReadXmlDataAsyncLoadingStart() );
		
		/*
		 * AstrologyForum
		 */
		yield return StartCoroutine( HRXmlAstrologyForumAward.GetInstance().ReadXmlDataAsyncLoadingStart() );
		
		
		/*
		 * SoulSystem
		 */
		yield return StartCoroutine( HRXmlSoulSystem.GetInstance().ReadXmlDataAsyncLoadingStart() );

		float deltaTime = Time.time - startTime;
		Debug.Log( string.Format( "Read LoadingStart XML Over/T={0}", deltaTime.ToString() ) );
		
		mInitXmlDataLoadingStartFlag = true;
		
		// Start LoadingEnd
		StartCoroutine( GetInstance().DelayInitXmlDataLoadingEnd() );
	}
	
	/// <summary>
	/// Loads the remaining tables in sequence and sets the end flag at the end. Some modules appear
	/// in both phases through their separate LoadingStart and LoadingEnd readers.
	/// </summary>
	public IEnumerator DelayInitXmlDataLoadingEnd()
	{
		if( mInitXmlDataLoadingEndFlag == true )
		{
			yield break;
		}
		
		float startTime = Time.time;
		
		yield return StartCoroutine( HRXmlActivity.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlMilitaryGeneral.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlEquipment.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlShop.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlTips.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlGiftPack.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlDestiny.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlVip.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlIllustrations.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlChat.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlTrialTower.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlFamousGeneral.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlIndiana.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlDuplicate.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlArena.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlContestReward.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlCumulative.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlNoviceGuide.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlDailyTasks.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlCombat.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		yield return StartCoroutine( HRXmlMail.GetInstance().ReadXmlDataAsyncLoadingEnd() );
		
		float deltaTime = Time.time - startTime;
		Debug.Log( string.Format( "Read LoadingEnd XML Over/T={0}", deltaTime.ToString() ) );
		
		mInitXmlDataLoadingEndFlag = true;
	}
	
	/// <summary>
	/// Waits for the start-phase XML, then runs the server-data load with ReturnServerDataBack as
	/// its target, then waits for the end-phase XML. At every wait, losing the server connection
	/// ends the coroutine silently.
	/// </summary>
	public IEnumerator DelayLoadingAndJumpScene( GTScene scene )
	{
		while( GetInstance().GetInitXmlDataLoadingStartFlag() == false )
		{
			if( HRServerManager.GetInstance().GetConnectServerState() == true )
			{
				yield return 1;
			}
			else
			{
				yield break;
			}
		}
		
		// Reset before sending, so an earlier completion cannot end this wait early.
		mInitServerDataFlag = false;
		GetInstance().SendInitServerData( "ReturnServerDataBack" );
		while( mInitServerDataFlag == false )
		{
			if( HRServerManager.GetInstance().GetConnectServerState() == true )
			{
				yield return 1;
			}
			else
			{
				yield break;
			}
		}
		
		// A timeout or a failed load posts "CloseAndClearServerData", hides the waiting screen and
		// shows the network-error prompt that leads back to login.
		if( mInitServerDataResult == false )
		{
			NotificationCenter.DefaultCenter().PostNotification( this, "CloseAndClearServerData" );
			
			HRSceneManager.GetInstance().ShowWaitingScene( false );
			
			string text = PLocalization.Localize( "UIPublicPromptLabelNetworkErrorBackReLogin" );
			HRSceneManager.GetInstance().ShowScenePromptSingleText( text, "ReturnEnterBackReLogin" );
			
			yield break;
		}
		
		while( GetInstance().GetInitXmlDataLoadingEndFlag() == false )
		{
			if( HRServerManager.GetInstance().GetConnectServerState() == true )
			{
				yield return 1;
			}
			else
			{
				yield break;
			}
		}

		yield return 1;
		
		// The cached-resource clear sits between single-frame waits, just before the scene change.
		GTResourceManager.ClearCachedResource();
		yield return 1;
		
		yield return 1;

		if( HRServerManager.GetInstance().GetConnectServerState() == true )
		{
			// A level 1 main role with the novice guide switched on goes straight to the first
			// copy. Every other role gets the Home and MainUI scenes, and all currently open
			// scenes are passed in to be replaced.
			if( HRLogicNoviceGuide.GetInstance().GetSwitchNoviceGuide() == true &&
				HRLogicRole.GetInstance().GetMainRoleData().Level == 1 )
			{
				HRLogicCombat.GetInstance().GotoFirstCopy();
			}
			else
			{
				List<GTScene> listDestoryScene = GTSceneManager.GetInstance().GetOpenSceneList( null );

				List<System.Type>			listType = new List<System.Type>();
				List<PANELTYPE>				listPanelType = new List<PANELTYPE>();
				listType.Add( typeof( HRSceneHome ) );
				listPanelType.Add( PANELTYPE.PanelScene );
				listType.Add( typeof( HRSceneMainUI ) );
				listPanelType.Add( PANELTYPE.PanelMainUI );
				GTSceneManager.GetInstance().ShowScene( listType, listPanelType, listDestoryScene, false );
			}
		}
	}
	
	private bool	mInitServerDataFlag = false;
	private bool	mInitServerDataResult = false;
	
	/// <summary>
	/// Receives the bool posted by the init-data handler or the timeout, and releases the wait in
	/// DelayLoadingAndJumpScene.
	/// </summary>
	private void ReturnServerDataBack( Notification ev )
	{
		mInitServerDataFlag = true;
		
		bool result = (bool)ev.data;
		mInitServerDataResult = result;
	}
	
	#endregion INIT Xml
	
	#region WebView
	
	/// <summary>
	/// Builds the notice page URL from the announcement address for the G_SYSTEM_ANNOUNCEMENT
	/// message, with the JSON request as its parameters. It logs the URL and returns it.
	/// </summary>
	public string GetNoticeWebViewUrl() 
	{
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add( "a", "1" );													// ActivetyType
		requestDic.Add( "b", GTSdkInformation.GetInstance().GetGameNameString() );	// 请求平台游戏名称
		requestDic.Add( "c", "1" );													// ImageType
		
		string requestString = 	PublicFunction.TransToJson( requestDic );
		
		string url = HRServerManager.GetInstance().GetPublicAnnouncementUrl( 
			SERVERMESSAGE.G_SYSTEM_ANNOUNCEMENT, requestString );
		
		LogManager.Log( this, string.Format( "NoticeUrl={0}", url ) );
		
		return url;
	}
	
	/// <summary>
	/// Uses the same request body as the notice URL and differs only in the G_SYSTEM_RAIDERS
	/// message type.
	/// </summary>
	public string GetRaidersWebViewUrl() 
	{
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		
		requestDic.Add( "a", "1" );													// ActivetyType
		requestDic.Add( "b", GTSdkInformation.GetInstance().GetGameNameString() );	// 请求平台游戏名称
		requestDic.Add( "c", "1" );													// ImageType
		
		string requestString = 	PublicFunction.TransToJson( requestDic );
		
		string url = HRServerManager.GetInstance().GetPublicAnnouncementUrl( 
			SERVERMESSAGE.G_SYSTEM_RAIDERS, requestString );
		
		LogManager.Log( this, string.Format( "RaidersUrl={0}", url ) );
		
		return url;
	}
	
	#endregion WebView
}
