/*
 * Lets a player change the account password with four inputs for account, old password, new
 * password and confirmation. If a current account is known, the account field is filled in and
 * locked. Enter passes the four values to SendModifyPassword. The waiting indicator appears only
 * when that call returns true. On success the stored password and login flag are cleared and the
 * account login panel opens, so the player must log in again with the new password.
 */
using UnityEngine;
using System;
using ZalveFen;

/// <summary>
/// 账号修改密码界面
/// </summary>
public class HRSceneLoginModifyPassword : GTScene
{
	private UIInput mInputAccount;
	private UIInput mInputOldPassword;
	private UIInput mInputNewPassword;
	private UIInput mInputEnsureNewPassword;
	
	public HRSceneLoginModifyPassword()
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
        SetScenePath("UI/Login/PanelModifyPassword.prefab");
    }
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		// Registers the completion handler before SetMsgOverFlag marks message setup as done.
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
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginModifyPasswordFinishBack");
	}
	
	private void InitData(GameObject ui)
	{
		if (ui != null)
		{
			// The later Enter handler returns early if any of these four lookups failed.
			mInputAccount = PublicFunction.GetComponentByLocalPath<UIInput>(ui, "InputAccount");
			mInputOldPassword = PublicFunction.GetComponentByLocalPath<UIInput>(ui, "InputOldPassword");
			mInputNewPassword = PublicFunction.GetComponentByLocalPath<UIInput>(ui, "InputNewPassword");
			mInputEnsureNewPassword = PublicFunction.GetComponentByLocalPath<UIInput>(ui, "InputEnsureNewPassword");
				
			if (mInputAccount != null)
			{
				string tempText = HRLogicLogin.GetInstance().GetCurrentAccount();
				
				// With no current account the field stays editable so the player can type one.
				if (string.IsNullOrEmpty(tempText) == false)
				{
					mInputAccount.defaultText = tempText;
					mInputAccount.value = tempText;
					
					BoxCollider collider = mInputAccount.GetComponent<BoxCollider>();
					if (collider != null)
					{
						// Disabling the collider stops the input from receiving clicks, and
						// disabling PInputLanguage turns off that component as well, which leaves
						// the prefilled account fixed.
						collider.enabled = false;
					}
					
					PInputLanguage language = mInputAccount.GetComponent<PInputLanguage>();
					if (language != null)
					{
						language.enabled = false;
					}
				}
			}
		}
	}
	
	private void DealClickUIButton(GameObject click)
	{
		if (DebugLogSwitch == true)
		{
			Debug.Log("Click=" + click.name);
		}
		
		if (click.name.Equals("BtnClose")) 
		{
			// Without a successful account login there is no panel to fall back to, so closing
			// opens the account login panel instead of just destroying this one.
			if(HRLogicLogin.GetInstance().GetAccountLoginSuccessFlag() == false)
			{
				GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginSetAccount), this, PANELTYPE.PanelBox);
			}
			else
			{
				GTSceneManager.GetInstance().DestoryScene(this);
			}
		}
		else if (click.name.Equals("BtnEnter"))
		{
			if (mInputAccount == null || mInputEnsureNewPassword == null || mInputNewPassword == null || mInputOldPassword == null)
			{
				return;
			}
			
			string account = mInputAccount.value;
			string oldPassword = mInputOldPassword.value;
			string newPassword = mInputNewPassword.value;
			string ensureNewPassword = mInputEnsureNewPassword.value;
			
			// SendModifyPassword reports whether a request was sent; on false nothing else happens
			// here and no callback is waited for.
			bool tempBool = HRLogicLogin.GetInstance().SendModifyPassword(account, oldPassword, newPassword, ensureNewPassword, "ReturnSceneLoginModifyPasswordFinishBack");
			if (tempBool)
			{
				HRSceneManager.GetInstance().ShowWaitingScene(true);
			} 
		}
	}
	
	
	//修改密码成功后关闭该界面
	private void ReturnSceneLoginModifyPasswordFinishBack(Notification ev)
	{
		// The indicator is hidden first, so it also clears on failure, where the panel stays open
		// for another try.
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData result = (ResultData)ev.data;
		if (result != null && result.Result == 0)
		{
			// The old credentials no longer match, so both the saved password and the login
			// success flag are reset before showing the account login panel.
			HRLogicLogin.GetInstance().ClearCurrentPassword();
			HRLogicLogin.GetInstance().ClearAccountLoginSuccessFlag();
			
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginSetAccount), this, PANELTYPE.PanelBox);
		}
	}
}
