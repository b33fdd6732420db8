/*
 * Runs the change-password dialog for the player's own army corp. A click on BtnDetermine first
 * checks the typed original password against the corp data held locally, then checks that the new
 * password and its confirmation match, and only then sends the change request. A reply with Result
 * 0 closes the dialog. Any other button closes it at once. The three input fields are looked up in
 * OnInitSceneData, and the click checks read them.
 */
using ZalveFen;
using UnityEngine;

public class HRSceneArmyCorpModifyPassworld : GTScene
{
	private UIInput mInputConfirmationPassword;

	private UIInput mInputNewPassword;

	private UIInput mInputOriginalPassword;

	protected override void OnStart()
	{
		base.OnStart();
		if (DebugLogSwitch)
		{
		}
	}

	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		StopAllCoroutines();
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
		if (click.name == "BtnDetermine")
		{
			// The original password is compared with the locally stored corp password, so a wrong
			// entry is rejected without sending anything.
			if (mInputOriginalPassword.value != HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().PassWord)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISceneArmyCorpModifyPassworld1"));
			}
			else if (mInputNewPassword.value != mInputConfirmationPassword.value)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISceneArmyCorpModifyPassworld2"));
			}
			else
			{
				// The last argument is the same notification name registered in RegisterMessage,
				// which routes the reply to ReturnSendArmyChangePassWorld.
				HRLogicArmyCorp.GetInstance().SendArmyChangePassWorld(mInputOriginalPassword.value, mInputNewPassword.value, "ReturnSendArmyChangePassWorld");
			}
		}
		else
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/ArmyCorp/PanelArmyCorpModifyCipher.prefab");
	}

	protected override void OnInitMsgData()
	{
		RegisterMessage();
		base.OnInitMsgData();
		// No initial request is sent for this dialog, so message setup is marked finished right
		// away.
		SetMsgOverFlag(true);
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (mUI != null)
		{
			mInputConfirmationPassword = PublicFunction.GetComponentByLocalPath<UIInput>(base.gameObject, "PanelArmyCorpModifyCipher/InputConfirmationPassword");
			mInputNewPassword = PublicFunction.GetComponentByLocalPath<UIInput>(base.gameObject, "PanelArmyCorpModifyCipher/InputNewPassword");
			mInputOriginalPassword = PublicFunction.GetComponentByLocalPath<UIInput>(base.gameObject, "PanelArmyCorpModifyCipher/InputOriginalPassword");
		}
	}

	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendArmyChangePassWorld");
	}

	private void ReturnSendArmyChangePassWorld(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		// A nonzero result leaves the dialog open, so the player can edit the fields and try
		// again.
		if (resultData.Result == 0)
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}
}
