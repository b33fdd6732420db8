/*
 * Drives the login main panel from the Enter press to entering the game. Enter first checks that
 * the account is logged in and that the server list is loaded, then connects to the current
 * server. A successful connect sends two requests: save last server and a role queue check. An
 * empty queue leads straight to role login. A queue hands off to HRSceneLoginLinePrompt, which
 * later posts StartSceneLoginMainRoleLoginBack back here. Handlers are bound by notification name.
 * The server and account buttons stay hidden until RefreshSceneLoginMainData finds both this
 * panel's init and the server list finished.
 */
using UnityEngine;
using System;
using ZalveFen;

/// <summary>
/// 登入主界面
/// </summary>
public class HRSceneLoginMain : GTScene
{
	private UILabel mLabelServerName;
	private UILabel mLabelAccount;
	/// <summary>
	/// Set by InitData, so refreshes arriving before the UI is bound are ignored.
	/// </summary>
	private bool mInitDataOverFlag;
	/// <summary>
	/// Ensures the notice panel is opened at most once per instance, however many refreshes arrive.
	/// </summary>
	private bool mShowSceneNoticeFlag;
	/// <summary>
	/// Time of InitData; clicks within one second of it are dropped.
	/// </summary>
	private float mOpenTime;
	
	public HRSceneLoginMain()
        : base()
    {
    }
	
	protected override void OnStart()
    {
        base.OnStart();
    }
	
	protected override void OnOnDestroy()
    {
        base.OnOnDestroy();   
        this.StopAllCoroutines();
		
		// Hides any waiting indicator this panel started, so it does not stay visible after the
		// panel is gone.
		HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }
	
	protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }
	
	protected override void OnClickUIButton(GameObject click)
    {
		base.OnClickUIButton(click);
		DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

	protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Login/PanelLoginMain.prefab");
    }
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		RegisterMessage();
		SetMsgOverFlag(true);
	}
	
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
		
		if (this.mUI != null)
		{
			InitData(this.mUI);
		}
		
		//处理本地推送消息
		HRSceneManager.GetInstance().DealLocalPushMessage();
    }
	
	
	private void RegisterMessage()
	{
		// Each name matches a private handler below; RefreshSceneLoginMainData is also posted by
		// the account registration panel after it loads the server list.
		NotificationCenter.DefaultCenter().AddObserver(this, "RefreshSceneLoginMainData");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginMainLoginAccountBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginMainGetServerListBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginMainConnectServerBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginMainSaveLastServerBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginMainRoleLoginBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginMainRoleLineBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "StartSceneLoginMainRoleLoginBack");
	}
	
	private void InitData(GameObject ui)
	{
		if (ui != null)
		{
			mLabelServerName = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "Anchor/BtnSelectServer/LabelServerName");
			mLabelAccount = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "Anchor/BtnAccount/LabelAccount");
			
			//2013-09-03 账号显示修改为服务器按钮显示
			if (mLabelAccount != null)
			{
				// Both buttons start hidden and are shown by RefreshSceneLoginMainData only once
				// server data exists.
				mLabelAccount.transform.parent.gameObject.SetActive(false);
			}
			
			if (mLabelServerName != null)
			{
				mLabelServerName.transform.parent.gameObject.SetActive(false);
			}
			
			mInitDataOverFlag = true;
			
			// Called directly with a null notification; it fills the labels now if the server list
			// already finished loading, otherwise a later RefreshSceneLoginMainData notification
			// does it.
			RefreshSceneLoginMainData(null);
			
			mOpenTime = Time.time;
		}
	}
	
	private void ShowSceneNotice()
	{
		if (mShowSceneNoticeFlag)
		{
			return;
		}
		
		mShowSceneNoticeFlag = true;
		
		GTSceneManager.GetInstance().ShowScene(typeof(HRSceneNotice), PANELTYPE.PanelBox, false);
	}
	
	private void DealClickUIButton(GameObject click)
	{
		// Example: if init ran at Time.time 10.0, a click at 10.6 gives 0.6 < 1.0 and is ignored,
		// while a click at 11.2 is handled.
		if(Time.time - mOpenTime < 1.0f)
		{
			return;
		}
		
		if (click.name.Equals("BtnSelectServer")) 
		{
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginServerList), PANELTYPE.PanelBox);
		}
		else if (click.name.Equals("BtnEnter"))
		{
			//根据记录的状态判断账号是否登入成功
			if (HRLogicLogin.GetInstance().GetAccountLoginSuccessFlag())
			{
				//根据服务器状态判断是否可以连接
				if (HRLogicLogin.GetInstance().GetServerListInitOverFlag())
				{
					// The indicator stays up through the chain of connect, queue check and role
					// login; each failure branch or the queue prompt hides it.
					HRSceneManager.GetInstance().ShowWaitingScene(true);
					
					HRLogicLogin.GetInstance().SendLoginConnectServer("ReturnSceneLoginMainConnectServerBack");
				}
				else
				{
					// When the server list is not ready, the player gets the localized relogin
					// text as a warning instead of a connection attempt.
					string temp = PLocalization.Localize("UILoginLabelLineCountReLogin");
					HRSceneManager.GetInstance().AddDisplayWarmingText(temp);
				}
			}
			else
			{
				//如果账号没有登入成功，则需要进入账号登入界面
				HRLogicLogin.GetInstance().OpenSceneAccountLogin();
			}
		}
		else if (click.name.Equals("BtnAccount"))
		{
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginSetAccount), PANELTYPE.PanelBox);
		}
	}
	
	
	//回调处理
	private void RefreshSceneLoginMainData(Notification ev)
	{
		//初始化数据并没有完成则返回
		bool temp = HRLogicLogin.GetInstance().GetServerListInitOverFlag();
		// Both flags must be set, which makes the first call from InitData a no-op when the server
		// list arrives later.
		if (!mInitDataOverFlag || temp == false)
		{
			return;
		}
		
		if (mLabelAccount != null)
		{
			mLabelAccount.text = HRLogicLogin.GetInstance().GetCurrentAccount();
		}
		
		if (mLabelServerName != null)
		{
			PublicClass.LoginServerData serverData = HRLogicLogin.GetInstance().GetCurrentLoginServerData();
			// The server name is written only for an index above zero; otherwise the label keeps
			// its previous text.
			if (serverData != null && serverData.ServerIndex > 0)
			{
				string text = PLocalization.Localize("UILoginMainServerName");

				mLabelServerName.text = string.Format(text, serverData.ServerIndex.ToString(), serverData.ServerName);
			}
			
			//2013-09-03 如果是移动登入则无账号显示
			if (!HRLogicLogin.GetInstance().GetCurrentLoginByOtherType() && mLabelAccount.transform.parent.gameObject.activeSelf == false)
			{
				mLabelAccount.transform.parent.gameObject.SetActive(true);
			}
			
			//2013-09-03 账号显示修改为服务器按钮显示
			if (mLabelServerName.transform.parent.gameObject.activeSelf == false)
			{
				mLabelServerName.transform.parent.gameObject.SetActive(true);
			}
		}
		
		// Reaching this point means login data is ready, so the waiting indicator is hidden and
		// the notice opens once.
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		//显示游戏公告
		ShowSceneNotice();
	}
	
	private void ReturnSceneLoginMainConnectServerBack(Notification ev)
	{
		ResultData result = (ResultData)ev.data;
		if (result.Result == 0)
		{
			// Both requests go out together on a successful connect; the save reply has no effect
			// on the flow, and only the queue check reply moves login forward.
			HRLogicLogin.GetInstance().SendSaveLastLoginServer("ReturnSceneLoginMainSaveLastServerBack");
			
			HRLogicRole.GetInstance().SendRoleLoginLineCountCheck(true, "ReturnSceneLoginMainRoleLineBack");
		}
		else
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
			// A failed connect shows the server's Detail text and leaves the player on this panel.
			HRSceneManager.GetInstance().AddDisplayWarmingText(result.Detail);
		}
	}
	
	private void ReturnSceneLoginMainSaveLastServerBack(Notification ev)
	{
		ResultData result = (ResultData)ev.data;
		if (result != null && result.Result == 0)
		{
		}
		else
		{
		}
	}
	
	private void ReturnSceneLoginMainRoleLineBack(Notification ev)
	{
		ResultData result = (ResultData)ev.data;
		if (result != null && result.Result == 0)
		{
			int lineCount = HRLogicRole.GetInstance().GetCurrentRoleLineCount();
			// A count of zero or less means no queue, so the role login is sent at once with the
			// waiting indicator still showing.
			if (lineCount <= 0)
			{
				StartSceneLoginMainRoleLoginBack(null);
			}
			else
			{
				HRSceneManager.GetInstance().ShowWaitingScene(false);
				// Queued players get the countdown panel, which either posts
				// StartSceneLoginMainRoleLoginBack back here or clears the server session.
				GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginLinePrompt), PANELTYPE.PanelBox);
			}
		}
		else
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
			NotificationCenter.DefaultCenter().PostNotification(this, "CloseAndClearServerData");
		}
	}
	
	//这是对应排队界面排队到时间后
	private void StartSceneLoginMainRoleLoginBack(Notification ev)
	{
		// Entered directly from the queue check with null, or by notification from the queue
		// panel, so it does not read ev.
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		HRLogicRole.GetInstance().SendRoleLogin(false, "ReturnSceneLoginMainRoleLoginBack");
	}
	
	private void ReturnSceneLoginMainRoleLoginBack(Notification ev)
	{
        ResultData result = (ResultData)ev.data;
        if (result != null && result.Result == 0)
        {
			// The coroutine runs on this scene, and OnOnDestroy stops all coroutines, so the jump
			// depends on this panel staying alive until it finishes.
			StartCoroutine(HRLogicLogin.GetInstance().DelayLoadingAndJumpScene(this));
        }
		else
		{
			// Any null or nonzero result leads to the role creation scene, not to an error
			// message.
			GTSceneManager.GetInstance().GotoScene(typeof(HRSceneRoleCreate), PANELTYPE.PanelMainUI);
		}
	}
}
