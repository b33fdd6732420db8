/*
 * Shows the army-corps construction hall panel and lets the player pay for one of three
 * construction tiers. OnInitMsgData subscribes to two server-reply notifications and then requests
 * the hall data. OnInitSceneData sets up the shared main-UI frame, finds the three tier buttons by
 * name, enables or disables them from the logic singleton's construction flag, and fills the
 * labels. A click checks the player's currency (20000 silver, 20 gold or 200 gold) and sends a
 * construct request for tier 1, 2 or 3. The reply refreshes the labels and, on success, disables
 * every tier button.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using ZalveFen;
using Ionic.Zip;
using LitJson;

/// <summary>
/// 军团大厅场景.
/// </summary>
public class HRSceneArmyCorpHall : GTScene {

	// 一级建设按钮
	private JALTENORImageButton mBtnPrimaryConstruction;
	// 中级建设按钮
	private JALTENORImageButton mBtnIntermediateConstruction;
	// 高级建设按钮
	private JALTENORImageButton mBtnAdvancedConstruction;
	
	protected override void OnStart()
	{
		base.OnStart();
		if(DebugLogSwitch)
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

	/// <summary>
	/// Raises the click UI button event.
	/// </summary>
	/// <param name="click">Click.</param>
	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
		
		// Buttons are identified by their GameObject name from the prefab, and each tier checks
		// currency before sending, so an unaffordable tier sends nothing.
		if(click.name == "BtnPrimaryConstruction")
		{
			if(!HRLogicRole.GetInstance().JudgeRoleSilverIfEnough(20000, true))
			{
				return;
			}
			// The first argument is the construction tier (1, 2 and 3 for the three buttons); the
			// second is the notification name the reply is posted under, which RegisterMessage
			// subscribed to.
			HRLogicArmyCorp.GetInstance().SendArmyCorpConstruct(1, "ReturnArmyCorpConstruct");
		}
		else if(click.name == "BtnIntermediateConstruction")
		{
			if(!HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(20))
			{
				return;
			}
			HRLogicArmyCorp.GetInstance().SendArmyCorpConstruct(2, "ReturnArmyCorpConstruct");
		}
		else if(click.name == "BtnAdvancedConstruction")
		{
			if(!HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(200))
			{
				return;
			}
			HRLogicArmyCorp.GetInstance().SendArmyCorpConstruct(3, "ReturnArmyCorpConstruct");
		}
	}
	
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/ArmyCorp/PanelArmyCorpConstructionHall.prefab");
		// Registers this scene with the army-corps logic as the hall scene type.
		HRLogicArmyCorp.GetInstance().SetArmycorpSceneType(PublicClass.ARMYCORPSCENETYPE.HALL, this);
	}

	protected override void OnInitMsgData()
	{
		// Observers are added before the request is sent so the reply is routed to
		// ReturnArmyHallInits even if it comes back quickly.
		RegisterMessage();
		base.OnInitMsgData();
		
		// The reply only marks the message phase as done; the hall data itself is read later from
		// the logic singleton by RefreshMSG.
		HRLogicArmyCorp.GetInstance().SendArmyHallInit("ReturnArmyHallInits");
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		// The shared top bar is shown with the hall title, and the bottom left, right and centre
		// buttons are hidden with no callbacks.
		HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
		HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
		HRLogicMainUI.GetInstance().SetBottomBtnState(false, true);
		HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
		HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
		HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
		HRLogicMainUI.GetInstance().SetScrollBarState(null);
		HRLogicMainUI.GetInstance().SetTopLineState(true);
		HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIArmyCorpMainScenelanbel5"));
		HRLogicMainUI.GetInstance().SetTopButtonState(null);
		HRLogicMainUI.GetInstance().SetBottomTextState(null);
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "btn_130_n", null);
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "btn_131_n", null);
		HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
		HRLogicMainUI.GetInstance().ShowPublicScene();

		if(mUI != null)
		{
			// Passing true also collects inactive buttons, so the tier buttons are found even when
			// hidden in the prefab.
			JALTENORImageButton[] imageBtns = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
			for(int i = 0, max = imageBtns.Length; i < max; i++)
			{
				JALTENORImageButton item = imageBtns[i];
				if(item.name == "BtnAdvancedConstruction")
				{
					mBtnAdvancedConstruction = item;
					// All three tiers read the same flag, so they are always enabled or disabled
					// together when the scene loads.
					if(HRLogicArmyCorp.GetInstance().GetConstructionFlag())
					{
						mBtnAdvancedConstruction.currentType = JALTENORImageButton.BTNTYPE.Normal;
					}
					else
					{
						mBtnAdvancedConstruction.currentType = JALTENORImageButton.BTNTYPE.Disabled;
					}
				}
				else if(item.name == "BtnIntermediateConstruction")
				{
					mBtnIntermediateConstruction = item;
					if(HRLogicArmyCorp.GetInstance().GetConstructionFlag())
					{
						mBtnIntermediateConstruction.currentType = JALTENORImageButton.BTNTYPE.Normal;
					}
					else
					{
						mBtnIntermediateConstruction.currentType = JALTENORImageButton.BTNTYPE.Disabled;
					}
				}
				else if(item.name == "BtnPrimaryConstruction")
				{
					mBtnPrimaryConstruction = item;
					if(HRLogicArmyCorp.GetInstance().GetConstructionFlag())
					{
						mBtnPrimaryConstruction.currentType = JALTENORImageButton.BTNTYPE.Normal;
					}
					else
					{
						mBtnPrimaryConstruction.currentType = JALTENORImageButton.BTNTYPE.Disabled;
					}
				}
			}
			// RefreshMSG dereferences mUI, so it is only called here inside the null check and
			// from the construct reply.
			RefreshMSG();
		}
	}

	/// <summary>
	/// 刷新部分文字消息
	/// </summary>
	private void RefreshMSG()
	{
		// Labels are matched by name; Component.name returns the GameObject's name, so the two
		// forms of the name check compare the same string.
		UILabel[] labels = mUI.GetComponentsInChildren<UILabel>(true);
		List<PublicClass.ArmyHallInfo> hallInfoList = HRLogicArmyCorp.GetInstance().GetArmyHallInfoList();
		for(int j = 0, jmax = labels.Length; j < jmax; j++)
		{
			UILabel item =  labels[j];
			if(item.gameObject.name == "LabeArmyLvNum")
			{
				item.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level.ToString();
			}
			else if(item.name == "LabeArmyNum")
			{
				item.text = HRLogicArmyCorp.GetInstance().GetContribution().ToString();
			}
			else if(item.name == "LabelContributionNum")
			{
				item.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Build.ToString();
			}
			else if(item.name == "LabelUpgradeNeedNum")
			{
				// Shows the construction needed to reach the next level for id 1; for example, a
				// corps at level 4 looks up the cost at level 5.
				item.text = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel(1, 
				                                                                         HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level + 1).ToString();
			}
			else if(item.name == "LabelGlodNums")
			{
				item.text = HRLogicRole.GetInstance().GetMainRoleGoldString();
			}
			else if(item.name == "LabelSilverNums")
			{
				item.text = HRLogicRole.GetInstance().GetMainRoleSilverString();
			}
			else if(item.name == "Item")
			{
				// Builds one localized line per hall entry, with the name and construction value
				// padded by a space; an empty hall list leaves the Item label empty.
				StringBuilder stb = new StringBuilder();
				foreach(PublicClass.ArmyHallInfo hallItem in hallInfoList)
				{
					stb.Append(string.Format(PLocalization.Localize("UIArmyCorpConstructionHall18"), hallItem.Name + " ", 
					                         " " + hallItem.Construction.ToString()));
				}
				item.text = stb.ToString();
			}
		}
	}

	/// <summary>
	/// 注册消息
	/// </summary>
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpConstruct");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyHallInits");
	}

	/// <summary>
	/// 返回军团建设
	/// </summary>
	/// <param name="ev">Ev.</param>
	private void ReturnArmyCorpConstruct(Notification ev)
	{
		ResultData resu = (ResultData)(ev.data);
		// Labels are refreshed whatever the result, so currency and contribution reflect the
		// server's answer even on failure.
		RefreshMSG();
		// A result of 0 means success; all three tiers are then disabled until the scene is loaded
		// again and re-reads the construction flag.
		if(resu.Result == 0)
		{
			mBtnAdvancedConstruction.currentType = JALTENORImageButton.BTNTYPE.Disabled;
			mBtnIntermediateConstruction.currentType = JALTENORImageButton.BTNTYPE.Disabled;
			mBtnPrimaryConstruction.currentType = JALTENORImageButton.BTNTYPE.Disabled;
		}
	}

	/// <summary>
	/// 返回军团大厅消息信息
	/// </summary>
	/// <param name="ev">Ev.</param>
	private void ReturnArmyHallInits(Notification ev)
	{
		// Signals that the message phase is finished so scene data initialisation can proceed.
		SetMsgOverFlag(true);
	}
}
