/*
 * Bridges the game's SDK calls to the Android activity through Unity's Java interop. Awake gets
 * the current activity from UnityPlayer and stores it in a static field. Each override then calls
 * a Java method on that activity by name, passing its arguments and returning the Java result.
 * Awake must run before any other call, because every forwarding override uses the stored
 * activity. Some overrides first run the base version, such as dropping an order from the pending
 * list or capturing a screenshot, and then forward.
 */
using UnityEngine;
using System;
using Ionic.Zlib;

public class AndroidSdkInformation : GTSdkInformation
{
	/// <summary>
	/// Static, so it is shared by all instances; only Awake sets it, and only when running on
	/// Android.
	/// </summary>
	private static AndroidJavaObject m_AndroidUnityActivity;

	public AndroidSdkInformation()
	{

	}
	
	public void Awake()
	{  
		if(Application.platform == RuntimePlatform.Android)
		{                      
			AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// The Java activity must define every method name that the overrides below call.
			m_AndroidUnityActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
		}
		else
		{
			Debug.LogError(" get com.unity3d.player.UnityPlayer error");
		}
	}

	public override void onCancelBtnClick()
	{
		m_AndroidUnityActivity.Call("onCancelBtnClick");
	}

    public override int Init(int flag)
	{             
		return m_AndroidUnityActivity.Call<int>("Init",flag);
	}

	/// <summary>
	/// Does not ask the Java side; it always reports the network as available.
	/// </summary>
	public override bool GetNetWorkState ()
	{
		return true;
	}

	public override int Login(int flag, string tokenUrl)
	{
		return m_AndroidUnityActivity.Call<int>("Login",flag,tokenUrl);
	}

	public override int logout(int flag)
	{
		return m_AndroidUnityActivity.Call<int>("logout",flag);
	}

	public override int EnterGameCenter()
	{
		return m_AndroidUnityActivity.Call<int>("EnterGameCenter");
	}
	
	public override int Payment(int money, string orderid, string callBackUrl, string isTest, string name)
	{
		return m_AndroidUnityActivity.Call<int>("Payment",money, orderid, callBackUrl, isTest,name);
	}

	public override int ClosePayment(int result, string order)
	{
		// The base call removes the order from the pending order list before the Java side is
		// told.
		base.ClosePayment(result, order);
		return m_AndroidUnityActivity.Call<int>("ClosePayment", result, order);
	}
	
	public override int UploadRoleInfo(string roleInfo, string serverInfo)
	{
		return m_AndroidUnityActivity.Call<int>("UploadRoleInfo", roleInfo, serverInfo);
	}

	public override string GetDeviceInformation ()
	{
		// Gives the base result: device model and operating system joined by an underscore.
		return base.GetDeviceInformation ();
	}

    public override string GetDeviceIdfa()
	{
        // Returns the result of the Java method "GetDeviceId".
        return m_AndroidUnityActivity.Call<string>("GetDeviceId");
	}
	
	
	public override string GetDeviceMacId ()
	{
		return m_AndroidUnityActivity.Call<string>("GetMacAddress");
	}

	public override string GetPackageName()
	{
		return m_AndroidUnityActivity.Call<string>("GetPackageName");
	}

	public override string GetSDCardPath ()
	{
		return m_AndroidUnityActivity.Call<string>("GetSDCardPath");
	}

	public override void InstallApk (string url)
	{
		m_AndroidUnityActivity.Call("InstallApk", url);
	}

	public override void StartRecord (string savePath)
	{
		// The savePath argument is replaced, so recording always goes to the external asset path
		// with a trailing slash.
		savePath = string.Format("{0}/", ABResource.GetExternalAssetPath());
        LogManager.Log(this, string.Format("AndroidApplication StartRecord={0}", savePath));
		m_AndroidUnityActivity.Call("StartRecord", savePath);
	}

	public override void StopRecord ()
	{
        LogManager.Log(this, "AndroidApplication StopRecord");
		m_AndroidUnityActivity.Call("StopRecord");
	}

	public override void PlayRecord ()
	{
        LogManager.Log(this, "AndroidApplication PlayRecord");
		m_AndroidUnityActivity.Call("PlayRecord");
	}

	public override bool LoadWebViewUrl (string url, Rect rc)
	{
		// The Rect is passed as four separate numbers: x, y, width and height. The method returns
		// true whatever the Java side does.
		m_AndroidUnityActivity.Call("LoadWebViewUrl", url, rc.x, rc.y, rc.width, rc.height);
		return true;
	}

	public override bool CloseWebView()
	{
		m_AndroidUnityActivity.Call("CloseWebView");
		return true;
	}

	public override string GetRecordFilePath ()
	{
		return m_AndroidUnityActivity.Call<String>("GetRecordFilePath");
	}

	public override void ShearApp (string title, string description, string url, string CallBackObj, string method)
	{
		m_AndroidUnityActivity.Call("ShearApp", title, description, url, CallBackObj, method);
	}

	public override void SharImage (string CallBackObj, string method)
	{       
		base.SharImage (CallBackObj, method);
		// The base call saves "TmpScreenshot.png", and this path points at that file under
		// persistentDataPath.
		m_AndroidUnityActivity.Call("SharImage", string.Format("{0}/TmpScreenshot.png", Application.persistentDataPath), CallBackObj, method);
	}

	public override int ClearLocalPushMessage (int flag)
	{
		base.ClearLocalPushMessage (flag);
		// The base call only returns 0, so the result given back is the Java result.
		return m_AndroidUnityActivity.Call<int>("ClearLocalPushMessage", flag);
	}

	public override int AddLocalPushMessage (int min, int hour, int day, int mou,int year, string content,int state)
	{
		// The base call has no effect, so the Java return value is the result.
		base.AddLocalPushMessage (min, hour, day, mou, year, content, state);
		return m_AndroidUnityActivity.Call<int>("AddLocalPushMessage", min, hour, day, mou, year, content, state);
	}
}
