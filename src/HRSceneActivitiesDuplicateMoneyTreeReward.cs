// <summary>
// 摇钱树 副本奖励界面
// </summary>
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;

/// <summary>
/// Shows a reward table for the activity dungeon with id 89000 and lets the player close it or
/// start a challenge. When scene data initialises, every descendant named "Item" serves as a row
/// template, and each entry of the damage list becomes one row through CreateItems. The first row
/// reuses the template itself, and later rows are clones placed under the same parent. The
/// challenge button stores 89000 as the active pass id and then opens the formation scene, whose
/// return message is routed to HRSceneActivityDuplicatePass.
/// </summary>
public class HRSceneActivitiesDuplicateMoneyTreeReward : GTScene
{
	// Use this for initialization
	public HRSceneActivitiesDuplicateMoneyTreeReward()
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

		// If Kill Coroutines has any bug, please note this and delete it and try again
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
		if (click.name == "BtnClose")
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}

		if (click.name == "BtnChallenge")
		{
			// The pass id goes on the shared logic singleton before the formation scene opens, the
			// same order HRSceneActivityDuplicatePass.OnItemClick uses for ids 89001 and 89002.
			HRLogicDuplicate.GetInstance().InActiveDuplicatePassId = 89000;
			HRLogicArray.GetInstance().OpenHRSceneEmbattle(false, typeof(HRSceneActivityDuplicatePass), "ReturnOpenActivityDuplicatePassHRSceneEmbattle");
		}
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	///////////////////////////Scene Manager
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();

		SetScenePath("UI/Duplicate/PanelActivitiesDuplicateMoneyTree.prefab");
	}

	protected override void OnInitMsgData()
	{
		RegisterMessage();
		base.OnInitMsgData();

		// No server replies are awaited, so the message phase is marked finished at once.
		SetMsgOverFlag(true);
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		// The true argument includes inactive children in the search for the template.
		foreach (Transform trans in gameObject.GetComponentsInChildren<Transform>(true))
		{
			if (trans.name == "Item")
			{
				List<int> listHrut = HRXmlDuplicate.GetInstance().GetListMoneyHurts();
				for(int i = 0; i < listHrut.Count; i++)
				{
					CreateItems(listHrut[i], trans.gameObject, i);
				}
			}
		}
	}

	private void RegisterMessage()
	{
	}

	private void CreateItems(int id, GameObject itemMode, int index)
	{
		GameObject item = null;

		// Row 0 reuses the template, so N damage entries yield N rows but only N-1 clones. An
		// empty list leaves the template untouched.
		if (index > 0)
		{
			item = Instantiate(itemMode) as GameObject;
		}
		else
		{
			item = itemMode;
		}

		// Even rows take the darker of two background colours and odd rows the lighter, giving
		// alternating stripes.
		if (index % 2 == 0)
		{
			PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteBG").color = new Color(14.0f/255, 28.0f/255, 75.0f/255);
		}
		else
		{
			PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteBG").color = new Color(67.0f/255, 85.0f/255, 133.0f/255);
		}

		item.name = id.ToString();
		item.transform.parent = itemMode.transform.parent;
		item.transform.localEulerAngles = Vector3.zero;
		item.transform.localScale = Vector3.one;
		// Rows stack downward 40 units apart from the template, so index 3 sits at template y
		// minus 120.
		item.transform.localPosition = new Vector3(itemMode.transform.localPosition.x, itemMode.transform.localPosition.y + index * -40.0f);
		// The row shows the damage value itself and the gold award looked up for that damage.
		int goldNum = HRXmlDuplicate.GetInstance().GetMoneyAwardByHurt(id);
		UILabel[] itemChildren = item.GetComponentsInChildren<UILabel>(true);
		for (int i = 0, j = itemChildren.Length; i < j; i++)
		{
			UILabel tempLabel = itemChildren[i];
			if (tempLabel.name == "LabelHurtUnm")
			{
				tempLabel.text = id.ToString();
			}
			else if (tempLabel.name == "LabelAdditionalGoldNum")
			{
				tempLabel.text = goldNum.ToString();
			}
		}
	}
}
