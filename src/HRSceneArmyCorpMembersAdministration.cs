/*
 * Confirmation dialog for expelling one corps member, the one whose role id
 * HRLogicArmyCorpBoxManager holds. On init the member's name is placed into a localized message.
 * Confirming sends the kick request with that same role id. Any click closes the dialog at once
 * without waiting for the reply.
 */
using System;
using UnityEngine;

/// <summary>
/// 军团管理(开除军团成员界面)
/// </summary>
public class HRSceneArmyCorpMembersAdministration : GTScene
{
	public	HRSceneArmyCorpMembersAdministration()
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
			// 将此玩家踢出军团
			HRLogicArmyCorp.GetInstance().SendArmyCorpKicketOut(HRLogicArmyCorpBoxManager.GetInstance().GetRoleId(), "ReturnArmySendArmyCorpKicketOut");
		}
		
		// Runs after every button, so both confirm and cancel close the dialog. No observer for
		// ReturnArmySendArmyCorpKicketOut is added in this class.
		ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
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
		SetScenePath("UI/ArmyCorp/PanelArmyCorpAdministrationExpelMembers.prefab");
	}
	
	/// <summary>
	/// 初始化场景消息
	/// </summary>
	protected override void OnInitMsgData()
	{
		RegisterMessage();
		base.OnInitMsgData();

		// Nothing is requested here, so the message phase is marked finished right away.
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
			// The path is relative to this.gameObject rather than mUI, so it starts with the
			// prefab root name. The {0} in the localized text becomes the member's name.
			UILabel tLabelMessage = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelArmyCorpAdministrationExpelMembers/Label");
			if(tLabelMessage != null)
			{
				PublicClass.ArmyCorpMemberData tData = HRLogicArmyCorp.GetInstance().GetArmyCorpMemberDataById(HRLogicArmyCorpBoxManager.GetInstance().GetRoleId());
				tLabelMessage.text = PLocalization.Localize("UIArmyCorpAdministrationExpelMembers3").Replace("{0}", tData.Name);
			}
		}
	}
	
	// 消息注册
	private void RegisterMessage()
	{
	}
}
