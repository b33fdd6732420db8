/*
 * Shows the login queue as a countdown panel with one Cancel button, starting from the role's
 * queue count and lowering it by one on each second update. When the count drops below zero it
 * swaps in the relogin text, pauses counting and asks the server for a fresh queue count. A fresh
 * count above zero restarts the countdown. Zero or less posts StartSceneLoginMainRoleLoginBack so
 * the login main panel performs the role login, and this panel closes. A failed check or Cancel
 * posts CloseAndClearServerData and closes the panel.
 */
using UnityEngine;
using System;
using ZalveFen;

/// <summary>
/// 角色登入排队提示界面
/// </summary>
public class HRSceneLoginLinePrompt : GTScene
{
	/// <summary>
	/// Format text filled with the remaining count on each tick.
	/// </summary>
	private string mBaseText;
	/// <summary>
	/// Shown once the countdown has run out, while the server check is pending.
	/// </summary>
	private string mReLoginText;
	private UILabel mLabelText;
	/// <summary>
	/// Remaining count; it may reach -1, which is the signal to re-check with the server.
	/// </summary>
	private int mTimeCount;
	/// <summary>
	/// Gates SecondUpdateFunction so only one server check is sent per countdown; it is cleared
	/// before the request and set again when the server returns a positive count.
	/// </summary>
	private bool mAllowCountFlag;
	
	public HRSceneLoginLinePrompt()
        : base()
    {
    }
	
	protected override void OnStart()
    {
        base.OnStart();
		// The name registered here matches the handler below that takes the queue check result.
		RegisterMessage();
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
		SecondUpdateFunction();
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
        SetScenePath("Public/PanelPromptText.prefab");
    }
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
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
		// Observers are registered on this scene object itself, so the notification name must
		// match the private handler of the same name.
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginLinePromptLoginCheckBack");
	}
	
	private void InitData(GameObject ui)
	{
		if (ui != null)
		{
			JALTENORImageButton btnEnter = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "BtnEnter");
			JALTENORImageButton btnCancel = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "BtnCancel");
			
			// The shared prompt prefab carries both buttons, and this panel only keeps Cancel,
			// moved to x = 0 with its height unchanged.
			btnEnter.gameObject.SetActive(false);
			btnCancel.transform.localPosition = new Vector3(0, btnCancel.transform.localPosition.y, 0);
			btnCancel.label.text = PLocalization.Localize("UIPublicPromptBtnCancel");
			
			mLabelText = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanelText/LabelText");
			
			mBaseText = PLocalization.Localize("UILoginLabelLineCountPrompt");
			mReLoginText = PLocalization.Localize("UILoginLabelLineCountReLogin");
			mTimeCount = HRLogicRole.GetInstance().GetCurrentRoleLineCount();
			
			mAllowCountFlag = true;
			
			if (mLabelText != null)
			{
				mLabelText.text = string.Format(mBaseText, mTimeCount.ToString());
			} 
		}
	}
	
	/// <summary>
	/// Example with a starting count of 2: ticks show 2, 1 and 0, and the fourth tick finds -1,
	/// shows the relogin text, clears the flag and sends the check with false as its first
	/// argument.
	/// </summary>
	private void SecondUpdateFunction()
	{
		if (mAllowCountFlag)
		{
			if (mTimeCount >= 0)
			{
				if (mLabelText != null)
				{
					mLabelText.text = string.Format(mBaseText, mTimeCount.ToString());
				}
				
				mTimeCount--;
			}
			else
			{
				if (mLabelText != null)
				{
					mLabelText.text = string.Format(mReLoginText);
				}
				
				mAllowCountFlag = false;
				
				HRLogicRole.GetInstance().SendRoleLoginLineCountCheck(false, "ReturnSceneLoginLinePromptLoginCheckBack");
			}
		}
	}
	
	
	private void ReturnSceneLoginLinePromptLoginCheckBack(Notification ev)
	{
		ResultData result = (ResultData)ev.data;
		if (result != null && result.Result == 0)
		{
			// The role logic refreshes its stored count from this reply, and the countdown resumes
			// from that value on the next tick.
			mTimeCount = HRLogicRole.GetInstance().GetCurrentRoleLineCount();
			
			if (mTimeCount > 0)
			{
				mAllowCountFlag = true;
			}
			else
			{
				// HRSceneLoginMain observes this name and sends the role login itself, so the
				// panel can close immediately afterwards.
				NotificationCenter.DefaultCenter().PostNotification(this, "StartSceneLoginMainRoleLoginBack");
				GTSceneManager.GetInstance().DestoryScene(this);
			}
		}
		else
		{
			// On failure the waiting indicator is hidden and the server session is cleared, the
			// same steps Cancel takes.
			HRSceneManager.GetInstance().ShowWaitingScene(false);
			NotificationCenter.DefaultCenter().PostNotification(this, "CloseAndClearServerData");
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}
	
	private void DealClickUIButton(GameObject click)
	{
		if (DebugLogSwitch == true)
		{
			Debug.Log("Click=" + click.name);
		}
		
		// Cancel abandons the queue and follows the same teardown as a failed server check.
		if (click.name.Equals("BtnCancel")) 
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
			NotificationCenter.DefaultCenter().PostNotification(this, "CloseAndClearServerData");
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}
}
