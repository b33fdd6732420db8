/*
 * Registers a new account, then logs it in and loads the server list, each step sent only when the
 * one before it succeeds. The Enter button's look is tied to the agreement checkmark toggled by
 * BtnSelect. The email input is hidden when the ad flag is set. When the chain finishes, the login
 * main panel is refreshed and shown, or this panel closes if the main panel already exists. A
 * failed login or server list step sends the player to the account login panel. A failed
 * registration keeps the player here.
 */
using UnityEngine;
using System;
using ZalveFen;

/// <summary>
/// 账号注册界面
/// </summary>
public class HRSceneLoginRegesterAccount : GTScene
{
	private UIInput mInputAccount;
	private UIInput mInputPassword;
	private UIInput mInputEnsurePassword;
	private UIInput mInputEmail;
	/// <summary>
	/// Agreement checkmark; its active state mirrors whether Enter is drawn as Normal or Disabled.
	/// </summary>
	private UISprite mSpriteState;
	private JALTENORImageButton mBtnEnter;
	
	public HRSceneLoginRegesterAccount()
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
        SetScenePath("UI/Login/PanelRegesterAccount.prefab");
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
    }
	
	
	private void RegisterMessage()
	{
		// The three names match the handlers for the three chained requests, in the order they are
		// sent.
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginRegesterAccountRegesterAccountBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginRegesterAccountLoginAccountBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginRegesterAccountGetServerListAllDataBack");
	}
	
	private void InitData(GameObject ui)
	{
		if (ui != null)
		{
			mInputAccount = PublicFunction.GetComponentByLocalPath<UIInput>(ui, "InputAccount");
			mInputPassword = PublicFunction.GetComponentByLocalPath<UIInput>(ui, "InputPassword");
			mInputEnsurePassword = PublicFunction.GetComponentByLocalPath<UIInput>(ui, "InputEnsurePassword");
			mInputEmail = PublicFunction.GetComponentByLocalPath<UIInput>(ui, "InputEmail");
			mSpriteState = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "BtnSelect/SpriteState");
			mBtnEnter = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "BtnEnter");
			
			//如果需要弹窗，则去掉邮箱选项并移动协议按钮位置
			if(HRLogicLogin.GetInstance().GetCurrentAccountAllowShowAdFlag() == true)
			{
				mInputEmail.gameObject.SetActive(false);
				
				JALTENORImageButton btnAgreement = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "BtnAgreement");
				JALTENORImageButton btnSelect = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "BtnSelect");
				
				btnAgreement.transform.localPosition = new Vector3(btnAgreement.transform.localPosition.x, -100.0f, 0.0f);
				btnSelect.transform.localPosition = new Vector3(btnSelect.transform.localPosition.x, -100.0f, 0.0f);
			}
		}
	}
	
	private void DealClickUIButton(GameObject click)
	{
		if (click.name.Equals("BtnClose")) 
		{
			if(HRLogicLogin.GetInstance().GetAccountLoginSuccessFlag() == false)
			{
				GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginSetAccount), this, PANELTYPE.PanelBox);
			}
			else
			{
				GTSceneManager.GetInstance().DestoryScene(this);
			}
		} 
		else if (click.name.Equals("BtnAgreement"))
		{
			// Opened with null as the second argument, while other panels pass this.
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginRegesterAgreement), null, PANELTYPE.PanelBox);
		} 
		else if (click.name.Equals("BtnSelect"))
		{
			if (mSpriteState != null)
			{
				// Each press flips the checkmark: active becomes inactive with Enter set to
				// Disabled, and inactive becomes active with Enter set to Normal.
				if (mSpriteState.gameObject.activeSelf)
				{
					mSpriteState.gameObject.SetActive(false);
					
					if (mBtnEnter != null)
					{
						mBtnEnter.currentType = JALTENORImageButton.BTNTYPE.Disabled;
					}
				}
				else
				{
					mSpriteState.gameObject.SetActive(true);
					
					if (mBtnEnter != null)
					{
						mBtnEnter.currentType = JALTENORImageButton.BTNTYPE.Normal;
					}
				}
			}
		}
		else if (click.name.Equals("BtnEnter"))
		{
			// All four inputs must be bound, including email even when it is hidden, whose current
			// value is still sent.
			if (mInputAccount == null || mInputPassword == null || mInputEnsurePassword == null || mInputEmail == null)
			{
				return;
			}
			
			string account = mInputAccount.value;
			string password = mInputPassword.value;
			string ensurePassword = mInputEnsurePassword.value;
			string email = mInputEmail.value;
			
			// The waiting indicator appears only when SendRegesterAccount returns true; a false
			// return leaves the form unchanged.
			bool tempBool = HRLogicLogin.GetInstance().SendRegesterAccount(account, password, ensurePassword, email, "ReturnSceneLoginRegesterAccountRegesterAccountBack");
			if (tempBool)
			{
				HRSceneManager.GetInstance().ShowWaitingScene(true);
			} 
		}
	}
	
	
	//返回回调
	private void ReturnSceneLoginRegesterAccountRegesterAccountBack(Notification ev)
	{
		ResultData result = (ResultData)ev.data;
		if (result != null && result.Result == 0)
		{
			// The indicator stays visible while the new account is logged in automatically.
			HRLogicLogin.GetInstance().SendAccountLogin("ReturnSceneLoginRegesterAccountLoginAccountBack");
		}
		else
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
		}
	}
	
	//返回回调
	private void ReturnSceneLoginRegesterAccountLoginAccountBack(Notification ev)
	{
		ResultData result = (ResultData)ev.data;
		if (result != null && result.Result == 0)
		{
			HRLogicLogin.GetInstance().SendGetServerListAllData("ReturnSceneLoginRegesterAccountGetServerListAllDataBack");
		}
		else
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
			// If registration succeeded but the login failed, the player is sent to the manual
			// account login panel.
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginSetAccount), this, PANELTYPE.PanelBox);
		}
	}
	
	//返回回调
	private void ReturnSceneLoginRegesterAccountGetServerListAllDataBack(Notification ev)
	{
		// This is the last step of the chain, so the waiting indicator is hidden whatever the
		// result.
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData result = (ResultData)ev.data;
		if (result != null && result.Result == 0)
		{
			// Posted before the panel check so an existing HRSceneLoginMain fills its labels from
			// the new server data.
			NotificationCenter.DefaultCenter().PostNotification(this, "RefreshSceneLoginMainData");
			
			GTScene scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneLoginMain));
			// With no login main panel open it is shown now, with this scene passed to ShowScene;
			// otherwise this panel only closes, returning to the existing one.
			if (scene == null)
			{
				GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginMain), this, PANELTYPE.PanelBox);
			}
			else
			{
				GTSceneManager.GetInstance().DestoryScene(this);
			}
		}
		else
		{
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginSetAccount), this, PANELTYPE.PanelBox);
		}
	}
}
