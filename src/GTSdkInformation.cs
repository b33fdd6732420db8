/*
 * Holds the game, platform and account state and the default behaviour for platform SDK calls; a
 * subclass overrides the calls to reach a native SDK. GetInstance creates one shared instance on
 * demand and returns it to every later caller. Protected callbacks report init, login, logout and
 * payment results by posting notifications whose names come from the matching SetCallBack setters,
 * so each setter must be called before its callback fires. PayCallBack adds order strings to a
 * pending list, and ClosePayment removes them again. Update checks each frame for the Escape key
 * and routes it to onCancelBtnClick.
 */
using System.Text;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Runtime.InteropServices;

//游戏SDK信息获取类
public class GTSdkInformation : MonoBehaviour
{
	//唯一实例
	protected static GTSdkInformation mInstance = null;

	//游戏版本信息
	private string mGameVersionInformation = "1.0.0";

	//预先写入游戏类型
	private PublicClass.PUBLICGAMETYPE mGameType = PublicClass.PUBLICGAMETYPE.MagicNvshen;

    //玩家账户
    protected string mAccount = null;

	//游戏平台Id
	int mPlatformId;

	//游戏平台名称
	private string mGamePlatformName = null;

	//初始化回调
	protected string mCallBackInitFunctionName = null;

	//登陆回调
	protected string mCallBackLoginFunctionName = null;

	//登出回调
	protected string mCallBackLoginOutFunctionName = null;

	//充值回调
	protected string mCallBackPayFunctionName = string.Empty; 

	//充值回调
	private List<string> mListPayCallBackString = new List<string>();

	//客户端主线程处理函数.
	private  void Update ()
	{
        // 判断键盘键码ESC键是否按下，并弹出退出确认框
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // On Android, Unity reports the back button as KeyCode.Escape, so this also handles
            // the back button.
            onCancelBtnClick();
        }	
	}

	public virtual void onCancelBtnClick()
	{
        LogManager.Log(this, "GameApplicationInformation onCancelBtnClick");
	}

    //游戏实例
    public static GTSdkInformation GetInstance()
    {
        // Gives back the cached instance, so only the first call creates a GameObject.
        if (mInstance != null)
            return mInstance;

		// The Android subclass is created on every platform, and its Awake only stores the Java
		// activity on Android. AddComponent runs Awake right away on this new active object.
		GameObject androidSdkInformation = new GameObject("TpSdkMsg");
        AndroidSdkInformation androidApplicationInformation = androidSdkInformation.AddComponent<AndroidSdkInformation>();
        mInstance = androidApplicationInformation;

        return mInstance;
    }

	//网络连接判断
	public virtual bool GetNetWorkState()
	{
		return true;
	}

	//初始化函数
	public virtual int Init(int flag)
	{
		return 0;
	}

	public string GetAccount()
	{
		return mAccount;
	}

	//通过平台SDK登陆函数
	public virtual int Login(int flag, string tokenUrl)
	{
		return 0;		
	}

	//通过平台SDK登出函数
	public virtual int logout(int flag)
	{
		return 0;
	}

	//进入联运中心
	public virtual int EnterGameCenter()
	{
		return 0;
	}

	//支付函数
	public virtual int Payment(int money, string orderid, string callBackUrl, string isTest,string name)
	{
		return 0;
	}

	//停止支付函数
	public virtual int ClosePayment(int result, string order)
	{
		// An order that is not in the list is ignored.
		if (mListPayCallBackString.Contains(order)) {
			mListPayCallBackString.Remove(order);
		}
		return 0;
	}

	//上传角色信息
	public virtual int UploadRoleInfo(string roleInfo, string serverInfo)
	{
		return 0;
	}

	//获取设备信息
	public virtual string GetDeviceInformation()
	{
		// For example, model "A" and system "B" produce "A_B".
		StringBuilder strBlr = new StringBuilder();
		strBlr.Append(SystemInfo.deviceModel);
		strBlr.Append("_");
		strBlr.Append(SystemInfo.operatingSystem);
		return strBlr.ToString();
	}

    //获取设备信息
    public virtual string GetDeviceIdfa()
    {
        // Gives the fixed text "IDFA" unless a subclass overrides it.
        return "IDFA";
    }


	//获取设备信息
	public virtual string GetDeviceMacId()
	{
		// Gives an empty string unless a subclass overrides it.
		string macAddress = string.Empty;
		try
		{
		}
		catch (Exception exc)
		{
			Debug.Log("ex = " + exc.Message);
		}
		return macAddress;
	}

	//设置平台类型
	public virtual void SetPlatformType(PublicClass.PLATFORMTYPE type)
	{
		// SetPlatformType and SetPlatformId write the same field, so whichever is called last
		// wins.
		mPlatformId = (int)type;
	}

	//获取平台类型
	public virtual PublicClass.PLATFORMTYPE GetPlatformType()
	{
		return (PublicClass.PLATFORMTYPE)mPlatformId;
	}

	//获取平台类型Id号
	public virtual int GetPlatformId()
	{
		return mPlatformId;
	}

	//设置平台类型Id号
	public virtual void SetPlatformId(int id)
	{
		mPlatformId = id;
	}

	//获取渠道类型
	public virtual string GetChannelName ()
	{
        // An id with no matching enum member is turned into its digits, so 99 gives "99".
        PublicClass.PLATFORMTYPE type = (PublicClass.PLATFORMTYPE)mPlatformId;
        string channel = type.ToString();
		return channel;
	}

	//设置游戏平台名称
	public virtual void SetGamePlatformName(string name)
	{
		mGamePlatformName = name;
	}

	//获取游戏平台名
	public virtual string GetGamePlatformName()
	{
		return mGamePlatformName;
	}

	//设置游戏版本信息
	public virtual void SetGameVersionInformation(string info)
	{
		mGameVersionInformation = info;
	}

	//获取游戏版本信息
	public virtual string GetGameVersionInformation()
	{
		return mGameVersionInformation;
	}

	//获取游戏类型
	public virtual PublicClass.PUBLICGAMETYPE GetGameType()
	{
		return mGameType;
	}

    public virtual void SetGameType(PublicClass.PUBLICGAMETYPE gameType)
    {
        mGameType = gameType;
    }

	public virtual int GetGameId()
	{
		// Gives the enum's underlying integer value.
		int a = (int)mGameType;
		return a;
	}

	public string GetGameNameString ()
	{
		// Any game type without its own case gets this default, and one listed case also maps to
		// it.
		string game = "mfns";
		switch (mGameType) {
		case PublicClass.PUBLICGAMETYPE.FangKaiNaYaoJing :
			game = "fknyj";
			break;
		case PublicClass.PUBLICGAMETYPE.DigitalBaby :
			game = "smbb";
			break;
		case PublicClass.PUBLICGAMETYPE.MagicTitan :
			game = "mktt";
			break;
		case PublicClass.PUBLICGAMETYPE.GameVietnam :
			game = "mfns";
			break;
		case PublicClass.PUBLICGAMETYPE.FengShenBang3D :
			game = "fsd3D";
			break;
		default :
			game = "mfns";
			break;
		}
		return game;
	}

	//获取包名
	public virtual string GetPackageName()
	{
		string packname = "com.cyrirel3.mfns";
		return packname;
	}

	//获取SD卡路径
	public virtual string GetSDCardPath ()
	{
		string sdPath = "/sdcard";
		return sdPath;
	}

	//安装APk
	public virtual void InstallApk(string url)
	{

	}

	//开始录像
	public virtual void StartRecord (string savePath)
	{

	}

	//停止录像
	public virtual void StopRecord ()
	{

	}

	//播放视频
	public virtual void PlayRecord ()
	{

	}

	//初始化回调
	public void SetCallBackInitFunctionName(string function)
	{
		mCallBackInitFunctionName = function;
	}
	
	protected void InitCallBack(string data)
	{
		LogManager.Log(this, string.Format("InitCallBack maccount={0}", mAccount));
		// Uses the name from SetCallBackInitFunctionName as the notification name.
		NotificationCenter.DefaultCenter().PostNotification(this, mCallBackInitFunctionName, data);
	}

	//登陆回调
	public void SetCallBackLoginFunctionName(string function)
	{
		mCallBackLoginFunctionName = function;
	}

	protected void LoginCallBack(string id)
	{
		// Codes posted: 1 for empty text, 2 for "Close", 3 otherwise. For example, " abc " stores
		// the account "abc" and posts 3.
		string info = id.Trim();
		int iResult = 3;
		if (string.IsNullOrEmpty(info))
		{
			iResult = 1;
		}
		else if (info.Equals("Close"))
		{
			iResult = 2;
		}
		else
		{
			mAccount = info;
		}
		
		LogManager.Log(this, string.Format("LoginCallBack mAccount={0}", mAccount));
		
		// Posts only the result code; listeners read the account through GetAccount.
		NotificationCenter.DefaultCenter().PostNotification(this, mCallBackLoginFunctionName, iResult);
	}

	//登出回调
	public void SetCallBackLoginOutFunctionName(string function)
	{
		mCallBackLoginOutFunctionName = function;
	}
	
	protected void GameLogout(string str)
	{
		// Clears the account to an empty string rather than null.
		mAccount = string.Empty;
		LogManager.Log(this, string.Format("GameLogout maccount={0}", mAccount));
		NotificationCenter.DefaultCenter().PostNotification(this, mCallBackLoginOutFunctionName, str);
	}

	//充值回调
	public void SetCallBackPayFunctionName(string function)
	{
		mCallBackPayFunctionName = function;
	}

	/// 返回游戏的订单号列表
	public List<string> GetListPayCallBackString()
	{
		// Returns the live list rather than a copy, so changes made by a caller change the pending
		// orders.
		return mListPayCallBackString;
	}

    //sdk充值得支付报文回调
    protected void PayCallBack(string str)
    {
		Debug.Log("str===="+str);		
        if (!string.IsNullOrEmpty(str))
        {
			Debug.Log("1111111");	
            // Ignores duplicates, so a repeated callback for the same order is stored only once.
            if (!mListPayCallBackString.Contains(str))
            {
                mListPayCallBackString.Add(str);
				Debug.Log("2222");
            }
            LogManager.Log(this, string.Format("PayCallBack={0}//ListCount={1}",str,mListPayCallBackString.Count.ToString()));
        }

        // Without a VIP scene, the fixed notification "ReturnGameSDKRechargeByOnlyCallBack" gets
        // the data. With one, the configured name is used, and if that name is empty only a log
        // line is written. The order stays in the list in every case.
        HRSceneVip vipScene = (HRSceneVip)ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneVip));
        if (null == vipScene)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnGameSDKRechargeByOnlyCallBack", str);
        }
        else
        {
			Debug.Log("333mCallBackPayFunctionName=============="+mCallBackPayFunctionName);		
            if (!string.IsNullOrEmpty(mCallBackPayFunctionName))
            {
				Debug.Log("33333333");	
				NotificationCenter.DefaultCenter().PostNotification(this, mCallBackPayFunctionName, str);
				Debug.Log("44444444444444444");		
            }
            else
            {
                Debug.Log("漏单了11111111111111");
            }
        }
    }

	//加载url
	public virtual bool LoadWebViewUrl (string url, Rect rc)
	{
		return false;
	}

	//关闭url
	public virtual bool CloseWebView()
	{
		return false;
	}

	//获取录像文件路径
	public virtual string GetRecordFilePath()
	{
		// Without an override, points to the application data folder with a trailing slash.
		return string.Format("{0}/", Application.dataPath);
	}

	//分享
	public virtual void ShearApp(string title, string description, string url, string CallBackObj, string method)
	{
		// Shares nothing here: it sends "0" to the given method on the named GameObject, and does
		// nothing if the object is not found.
		GameObject obj = GameObject.Find (CallBackObj);
		if (obj != null) {
			obj.SendMessage (method, "0");
		}
	}

	//分享截图
	public virtual void SharImage(string CallBackObj, string method)
	{
		// Writes the file that the Android override later reads from persistentDataPath.
		Application.CaptureScreenshot("TmpScreenshot.png");
	}

	//本地推送清除
	public virtual int ClearLocalPushMessage(int flag)
	{
		// Returns 0 and has no effect unless overridden.
		return 0;
	}

	//本地推送
	public virtual int AddLocalPushMessage(int min, int hour, int day, int mou,int year, string content,int state)
	{
		// Returns 0 and schedules nothing unless overridden.
		return 0;
	}
}
