/*
 * Password prompt that confirms either disbanding the player's corps or transferring it to another
 * member. The box manager's message box type picks which, and 1 means disband. The typed password
 * is compared with the stored corps password before anything is sent, and a mismatch shows a
 * warning while the dialog stays open. Both requests reply to ReturnArmyDisband, which on success
 * forwards the result to the callback name stored in the box manager and then closes the dialog.
 */
using UnityEngine;

/// <summary>
/// 提示界面
/// </summary>
public class HRSceneArmyCorpMessage : GTScene
{
	private UIInput mInputPassword = null;
	
	public	HRSceneArmyCorpMessage()
	{
	}
	
	/// <summary>
	/// 开始
	/// </summary>
	protected override void	OnStart()
	{
		base.OnStart();
		if(DebugLogSwitch)
		{
		}
	}
	
	/// <summary>
	/// 结束
	/// </summary>
	protected override void	OnOnDestroy()
	{
		base.OnOnDestroy();
		StopAllCoroutines();
	}

	
	/// <summary>
	/// 更新
	/// </summary>
	protected override void OnUpdate()
	{
		base.OnUpdate();
	}
	
	/// <summary>
	/// 最后更新
	/// </summary>
	protected override void	OnLateUpdate()
	{
		base.OnLateUpdate();
	}
	
	/// <summary>
	/// 每秒更新
	/// </summary>
	protected override void OnSecondUpdate()
	{
		base.OnSecondUpdate();
	}
	
	/// <summary>
	/// 点击按钮
	/// </summary>
	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);

		if(click.name == "BtnDetermine")
		{
			// Uses mInputPassword, which OnInitSceneData fills only when mUI exists.
			if(mInputPassword.value != HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().PassWord)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISceneArmyCorpModifyPassworld3"));
				return;
			}
			if(HRLogicArmyCorpBoxManager.GetInstance().GetShowSceneMessageBoxType() == 1)	// 解散
			{
				HRLogicArmyCorp.GetInstance().SendArmyDisband(mInputPassword.value, "ReturnArmyDisband");
			}
			else	// 转让
			{
				// Transfer sends the role id held by the box manager along with the typed
				// password.
				HRLogicArmyCorp.GetInstance().SendArmyCorpTransfer(HRLogicArmyCorpBoxManager.GetInstance().GetRoleId(), mInputPassword.value, "ReturnArmyDisband");
			}
		}
		else
		{

			// Any button other than BtnDetermine closes the dialog without sending a request.
			ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
		}
	}
	
	/// <summary>
	/// 刷新数据
	/// </summary>
	protected override void	OnRefreshData()
	{
		base.OnRefreshData();
		
	}
	
	/// <summary>
	/// 初始化场景Prefab路径
	/// </summary>
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/ArmyCorp/PanelArmyCorpCreateCipher.prefab");
	}
	
	/// <summary>
	/// 初始化场景消息
	/// </summary>
	protected override void OnInitMsgData()
	{
		RegisterMessage();
		base.OnInitMsgData();

		SetMsgOverFlag(true);
	}
	
	/// <summary>
	/// 初始化场景数据
	/// </summary>
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if(mUI != null)
		{	
			// 输入框
			mInputPassword = PublicFunction.GetComponentByLocalPath<UIInput>(this.gameObject, "PanelArmyCorpCreateCipher/InputPassword");
		}
	}
	
	// 消息注册
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyDisband");
	}

	/// <summary>
	/// A non-zero Result does nothing, so the dialog stays open for another try.
	/// </summary>
	private void ReturnArmyDisband(Notification ev)
	{
		ResultData tData = (ResultData)ev.data;
		if(tData.Result == 0)
		{
			if(HRLogicArmyCorpBoxManager.GetInstance().GetShowSceneMessageBoxType() == 1)
			{
				// For a disband, the corps main scene load is requested with a null callback
				// before the stored callback is notified.
				HRLogicArmyCorp.GetInstance().LoadArmyCorpMainScene(null);
				NotificationCenter.DefaultCenter().PostNotification(this, HRLogicArmyCorpBoxManager.GetInstance().GetShowSceneRetunFunctinon(), tData);
			}
			else
			{
				NotificationCenter.DefaultCenter().PostNotification(this, HRLogicArmyCorpBoxManager.GetInstance().GetShowSceneRetunFunctinon(), tData);
			}
			
			ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
		}
	}
}
