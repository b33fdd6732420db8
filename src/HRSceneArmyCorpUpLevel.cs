/*
 * Runs a confirmation dialog for upgrading a corp building. It reads the building id and current
 * level from HRLogicArmyCorpBoxManager and shows the cost of the next level. BtnDetermine sends
 * the upgrade request, using a reply notification name that also comes from the box manager. Any
 * click, including BtnDetermine, then closes the dialog.
 */
using ZalveFen;
using UnityEngine;

public class HRSceneArmyCorpUpLevel : GTScene
{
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
			HRLogicArmyCorp.GetInstance().SendArmyCorpUpLevel(HRLogicArmyCorpBoxManager.GetInstance().GetUpLevelId(), HRLogicArmyCorpBoxManager.GetInstance().GetShowSceneRetunFunctinon());
		}
		// This runs after every button, so the dialog closes without waiting for the reply. The
		// reply is handled by whatever name the box manager supplied.
		GTSceneManager.GetInstance().DestoryScene(this);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/ArmyCorp/PanelArmyCorGuanGongTempleUpdate.prefab");
	}

	protected override void OnInitMsgData()
	{
		RegisterMessage();
		base.OnInitMsgData();
		SetMsgOverFlag(true);
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (mUI != null)
		{
			UILabel componentByLocalPath = PublicFunction.GetComponentByLocalPath<UILabel>(base.gameObject, "PanelArmyCorGuanGongTempleUpdate/BG/Label");
			if (componentByLocalPath != null)
			{
				int upLevel = HRLogicArmyCorpBoxManager.GetInstance().GetUpLevel();
				int upLevelId = HRLogicArmyCorpBoxManager.GetInstance().GetUpLevelId();
				int upgradeLossConstrByIdAndLevel = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel(upLevelId, upLevel + 1);
				string bulidNameByBulidId = HRLogicArmyCorpBoxManager.GetInstance().GetBulidNameByBulidId(upLevelId);
				// Format arguments in order: the cost of the next level, the current level, the
				// building name, and the next level. For example, at level 3 the text shows the
				// level 4 cost, then 3, the building name, and 4.
				componentByLocalPath.text = string.Format(PLocalization.Localize("UIArmyCorGuanGongTempleUpdate3"), upgradeLossConstrByIdAndLevel, upLevel, bulidNameByBulidId, upLevel + 1);
			}
		}
	}

	private void RegisterMessage()
	{
	}
}
