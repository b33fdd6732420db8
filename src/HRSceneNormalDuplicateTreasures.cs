/*
 * Shows the surprise rewards from a normal dungeon in a scrolling list, and closes itself when the
 * combat results hold none. When FloagContinuousCombat is set, the rewards come from the
 * HRLogicDuplicate dictionary; otherwise they are the surprise-reward entries of HRLogicCombat's
 * results. OnInitSceneData first enlarges the list's clip region, first item position and
 * background heights by one or two row steps, depending on how many rewards there are. It then
 * hands the row count and InitItemData to the wrap content, which fills each row through that
 * callback. Pressing BtnCenter closes the scene and clears both duplicate flags.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using UnityEngine;
using ZalveFen;

//普通副本宝箱内容
public class HRSceneNormalDuplicateTreasures : GTScene
{	
	/// <summary>
	/// Row step in pixels. It is negative, so subtracting it makes a height larger. With two
	/// rewards the clip region and backgrounds grow by 130; with three or more they grow by 260.
	/// </summary>
	private int mHeight = -130;
	/// <summary>
	/// Holds the reward of the row InitItemData filled last. It is overwritten for every row, so it
	/// only ever describes the most recent one.
	/// </summary>
	private PublicClass.CombatGet mSurpriseRewardData = new PublicClass.CombatGet();

	protected override void OnStart()
	{
		base.OnStart();
	}
	
	//直接摧毁此界面
	protected override void OnOnDestroy()
	{		
		base.OnOnDestroy ();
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
		base.OnSecondUpdate ();
	}
	
	protected override void OnClickUIButton(GameObject click)
	{		
		base.OnClickUIButton(click);
		if(click.name == "BtnCenter")
		{
			GTSceneManager.GetInstance().DestoryScene(this);

			// Clearing FloagContinuousCombat makes the next open of this scene read rewards from
			// HRLogicCombat instead of the HRLogicDuplicate dictionary; the surprise-reward flag
			// is cleared along with it.
			HRLogicDuplicate.GetInstance().FloagContinuousCombat = false;
			HRLogicDuplicate.GetInstance().FloagSupriseReward = false;
		}
	}
	
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}
	
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/Duplicate/PanelDuplicateTreasures.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		// Marks message setup as finished at once, since this scene registers no notifications.
		SetMsgOverFlag(true);
	}
	
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();

		// Only the combat-result list is checked for emptiness; in continuous-combat mode the
		// scene stays open whatever the dictionary holds.
		if(HRLogicDuplicate.GetInstance().FloagContinuousCombat == false && HRLogicCombat.GetInstance().GetmListGetAllByType(GTAssemblingData.PW_COMBATGET_TYPE.PW_COMBATGET_TYPE_SURPRISE_REWARD).Count <= 0)
		{
			GTSceneManager.GetInstance().DestoryScene(this);
			return;
		}

		UIScrollView tPanelList = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI,"PanelList");
		Transform tItem = PublicFunction.GetComponentByLocalPath<Transform>(mUI,"PanelList/Items/Item");
		if(tPanelList != null)
		{
			tPanelList.ResetPosition();

			// Each size check ORs both sources, not just the one chosen by FloagContinuousCombat,
			// so a count of 2 in either source picks the one-step layout. Counts of 0 or 1 leave
			// the prefab layout as it is. Example: a baseClipRegion.w of 200 becomes 200 - (-130)
			// = 330.
			if(HRLogicDuplicate.GetInstance().GetDicSurpriseReward().Count == 2 || HRLogicCombat.GetInstance().GetmListGetAllByType(GTAssemblingData.PW_COMBATGET_TYPE.PW_COMBATGET_TYPE_SURPRISE_REWARD).Count == 2)
			{
				tPanelList.panel.baseClipRegion = new Vector4(tPanelList.panel.baseClipRegion.x,tPanelList.panel.baseClipRegion.y,tPanelList.panel.baseClipRegion.z,
				                                              tPanelList.panel.baseClipRegion.w - mHeight);
			}
			else if(HRLogicDuplicate.GetInstance().GetDicSurpriseReward().Count >= 3 || HRLogicCombat.GetInstance().GetmListGetAllByType(GTAssemblingData.PW_COMBATGET_TYPE.PW_COMBATGET_TYPE_SURPRISE_REWARD).Count >= 3)
			{
				tPanelList.panel.baseClipRegion = new Vector4(tPanelList.panel.baseClipRegion.x,tPanelList.panel.baseClipRegion.y,tPanelList.panel.baseClipRegion.z,
				                                              tPanelList.panel.baseClipRegion.w - mHeight*2);
			}
		}	

		if(tItem != null)
		{
			if(HRLogicDuplicate.GetInstance().GetDicSurpriseReward().Count == 2 ||  HRLogicCombat.GetInstance().GetmListGetAllByType(GTAssemblingData.PW_COMBATGET_TYPE.PW_COMBATGET_TYPE_SURPRISE_REWARD).Count == 2)
			{
				// With two rewards the item moves up by 65 (y - (-130 / 2f)); with three or more
				// it moves down by 130. Only x and y are passed, so z becomes 0.
				tItem.transform.localPosition = new Vector3(tItem.transform.localPosition.x, tItem.transform.localPosition.y - mHeight/2f);
			}
			else if(HRLogicDuplicate.GetInstance().GetDicSurpriseReward().Count >= 3 || HRLogicCombat.GetInstance().GetmListGetAllByType(GTAssemblingData.PW_COMBATGET_TYPE.PW_COMBATGET_TYPE_SURPRISE_REWARD).Count >= 3)
			{
				tItem.transform.localPosition = new Vector3(tItem.transform.localPosition.x, tItem.transform.localPosition.y + mHeight);
			}
		}

		UIWidget tSpritePanel = PublicFunction.GetComponentByLocalPath<UIWidget>(mUI,"SpritePanel");
		UIWidget tSpritePanel1 = PublicFunction.GetComponentByLocalPath<UIWidget>(mUI,"SpritePanel1");
		if(tSpritePanel != null)
		{
			if(HRLogicDuplicate.GetInstance().GetDicSurpriseReward().Count == 2 || HRLogicCombat.GetInstance().GetmListGetAllByType(GTAssemblingData.PW_COMBATGET_TYPE.PW_COMBATGET_TYPE_SURPRISE_REWARD).Count == 2)
			{
				// Example: a height of 300 becomes 430 for two rewards and 560 for three or more.
				tSpritePanel.height = tSpritePanel.height - mHeight;
			}
			else if(HRLogicDuplicate.GetInstance().GetDicSurpriseReward().Count >= 3 || HRLogicCombat.GetInstance().GetmListGetAllByType(GTAssemblingData.PW_COMBATGET_TYPE.PW_COMBATGET_TYPE_SURPRISE_REWARD).Count >= 3)
			{
				tSpritePanel.height = tSpritePanel.height - mHeight*2;
			}
		}

		if(tSpritePanel1 != null)
		{
			if(HRLogicDuplicate.GetInstance().GetDicSurpriseReward().Count == 2 || HRLogicCombat.GetInstance().GetmListGetAllByType(GTAssemblingData.PW_COMBATGET_TYPE.PW_COMBATGET_TYPE_SURPRISE_REWARD).Count == 2)
			{
				tSpritePanel1.height = tSpritePanel1.height - mHeight;
			}
			else if(HRLogicDuplicate.GetInstance().GetDicSurpriseReward().Count >= 3 || HRLogicCombat.GetInstance().GetmListGetAllByType(GTAssemblingData.PW_COMBATGET_TYPE.PW_COMBATGET_TYPE_SURPRISE_REWARD).Count >= 3)
			{
				tSpritePanel1.height = tSpritePanel1.height - mHeight*2;
			}
		}
		
		JALTENORWrapContent tIWC = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelList/Items");
		// The row count comes from the same source InitItemData reads, so indexes 0 to maxNum - 1
		// map onto that source.
		if(HRLogicDuplicate.GetInstance().FloagContinuousCombat == true)
		{
			tIWC.maxNum = HRLogicDuplicate.GetInstance().GetDicSurpriseReward().Count;
		}
		else
		{
			tIWC.maxNum = HRLogicCombat.GetInstance().GetmListGetAllByType(GTAssemblingData.PW_COMBATGET_TYPE.PW_COMBATGET_TYPE_SURPRISE_REWARD).Count;
		}
		// Callbacks are assigned before Reset so the rows it lays out are filled through
		// InitItemData.
		tIWC.clickCallback = ClickItemCallback;
		tIWC.updateItemCallback = InitItemData;
		tIWC.Reset(false, true);
	}
	
	private void InitItemData(GameObject item, int index)
	{	
		// Picks this row's reward from the same source that set maxNum in OnInitSceneData.
		if(HRLogicDuplicate.GetInstance().FloagContinuousCombat == true)
		{
			mSurpriseRewardData = HRLogicDuplicate.GetInstance().GetSurpriseRewardByIndex(index);
		}
		else
		{
			mSurpriseRewardData = HRLogicCombat.GetInstance().GetmListGetAllByType(GTAssemblingData.PW_COMBATGET_TYPE.PW_COMBATGET_TYPE_SURPRISE_REWARD)[index];
		}

		if(mSurpriseRewardData != null)
		{
			// Quality and icon ids start at 0 and are filled only through the ref parameters of
			// GetNameByID. If LabelName is missing, the icon below is drawn with both ids still 0.
			int tQualityId = 0;
			int tIconId = 0;
			
			UILabel tName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
			UILabel tNum = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelNum");
			UILabel tDescription = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelDescription");
			UISprite tSpriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon");
			UISprite tSpriteQulity = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon/SpriteIconQulity");
			
			if(tName != null)
			{
				tName.text = HRLogicDuplicate.GetInstance().GetNameByID(mSurpriseRewardData.ID, ref tQualityId, ref tIconId).ToString();
				HRSceneManager.GetInstance().SetPublicLabelColor(tName,tQualityId);
			}
			
			if(tNum != null)
			{
				// The reward count is inserted into a localized format string.
				tNum.text = string.Format(PLocalization.Localize("UIPanelSurpriseReward4"),mSurpriseRewardData.Num.ToString());
			}
			
			if(tDescription != null)
			{
				tDescription.text = string.Format(PLocalization.Localize("UIPanelSurpriseReward5"),HRLogicDuplicate.GetInstance().GetDescriptionByID(mSurpriseRewardData.ID).ToString());
			}
			
			if(tSpriteIcon != null && tSpriteQulity != null)
			{
				// The icon is set only when both the icon sprite and its quality frame sprite are
				// found.
				HRSceneManager.GetInstance().SetPublicIconImage(mSurpriseRewardData.ID,tSpriteIcon,tIconId,tSpriteQulity,tQualityId,true);
			}
		}
	}
	
	private void ClickItemCallback(GameObject btn)
	{

	}
}
