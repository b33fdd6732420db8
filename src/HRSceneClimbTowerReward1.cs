/*
 * Popup listing the box rewards for every fifth tower floor. OnInitScenePath sets the prefab, and
 * OnInitSceneData hooks UpdateItemData and DealClickUIButton into the wrap content. UpdateItemData
 * fills each reused row by cloning the GroupIcon template once per reward. Clicking a reward icon
 * opens tips for the item whose id is stored in its clone's name; BtnClose destroys the scene.
 */
using UnityEngine;
using ZalveFen;
using System.Collections.Generic;

public class HRSceneClimbTowerReward1 : GTScene 
{
	/// <summary>
	/// Template icon of the row being filled; reassigned on every UpdateItemData call.
	/// </summary>
	private GameObject mGroupIcon;
	
	List<PublicClass.PublicRewardData> mListTrialTowerBoxRewardData=new List<PublicClass.PublicRewardData>();
	
	protected override void OnStart()
	{
		base.OnStart();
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
		DealClickUIButton(click);
	}
	
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}
	
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetMsgOverFlag(true);
		SetScenePath("UI/TrialTower/PanelClimbTowerReward.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();	
	}
	
	protected override void OnInitSceneData()
	{		
		// The wrap content builds the rows, calling UpdateItemData for each row and
		// DealClickUIButton on clicks.
		JALTENORWrapContent tempData=PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI,"PanelMove/Items");
		tempData.maxNum=12;
		tempData.first=0;
		tempData.updateItemCallback=UpdateItemData;
		tempData.clickCallback=DealClickUIButton;
		tempData.Reset(false,true);		
	}
	
	private void UpdateItemData(GameObject item,int index)
	{
		// Turns the row index into a floor: 0 gives 5, 1 gives 10, 11 gives 60.
		index=5*(index+1);
		mGroupIcon=PublicFunction.GetComponentByLocalPath<Transform>(item,"GroupIcon").gameObject;
		PublicFunction.GetComponentByLocalPath<UILabel>(item,"LabelLayers").text=PLocalization.Localize("UIClimbTowerRewardLabelTrialTower").Replace("{0}",index.ToString());		
		mListTrialTowerBoxRewardData=HRXmlTrialTower.GetInstance().GetListTrialTowerBoxRewardByFloor(index);
		// Rows are reused, so clones from a previous floor are removed, keeping only GroupIcon,
		// Sprite and LabelLayers; Destroy takes effect at frame end, so the loop's child indices
		// stay valid.
		if(item.transform.childCount>3)
		{
			for(int i=0;i<item.transform.childCount;i++)
			{
				if(item.transform.GetChild(i).gameObject.name!="GroupIcon"&&item.transform.GetChild(i).gameObject.name!="Sprite"&&item.transform.GetChild(i).gameObject.name!="LabelLayers")
				{
					Destroy(item.transform.GetChild(i).gameObject);
				}
			}
		}
		float tempX=mGroupIcon.transform.localPosition.x;
		for(int i=0;i<mListTrialTowerBoxRewardData.Count;i++)
		{
			// Entries with Id 0 or less get no icon and do not move the x position.
			if(mListTrialTowerBoxRewardData[i].Id>0)
			{
				GameObject tempGameObject=Instantiate(mGroupIcon) as GameObject;
				tempGameObject.transform.parent=mGroupIcon.transform.parent;
				tempGameObject.transform.localScale=Vector3.one;
				// Each shown icon after list index 0 sits 140 units right of the previous one.
				if(i>0)
				{
					tempX=tempX+140;
				}			
				tempGameObject.name=i.ToString();
				tempGameObject.SetActive(true);	

				UILabel tempCountLabel=PublicFunction.GetComponentByLocalPath<UILabel>(tempGameObject,"LabelGoodsCount");
				UILabel tempNameLabel=PublicFunction.GetComponentByLocalPath<UILabel>(tempGameObject,"LabelGoodsName");
				tempCountLabel.text=mListTrialTowerBoxRewardData[i].Num.ToString();
				HRSceneManager.GetInstance().SetPublicLabelColor(tempNameLabel,mListTrialTowerBoxRewardData[i].Level);
				tempNameLabel.text=mListTrialTowerBoxRewardData[i].Name;
				UISprite tempButtonTextureIcon=PublicFunction.GetComponentByLocalPath<UISprite>(tempGameObject,"BtnTextureIcon");
				UISprite tempTextureQuality=PublicFunction.GetComponentByLocalPath<UISprite>(tempGameObject,"TextureQuality");
				if(tempButtonTextureIcon!=null&&tempTextureQuality!=null)
				{
					HRSceneManager.GetInstance().SetPublicIconImage(mListTrialTowerBoxRewardData[i].Id,tempButtonTextureIcon,mListTrialTowerBoxRewardData[i].ImageId,tempTextureQuality,mListTrialTowerBoxRewardData[i].Level,true);
					if(tempButtonTextureIcon.atlas==null)
					{
						Debug.LogError("图片Id="+mListTrialTowerBoxRewardData[i].ImageId);
					}
					UIEventListener.Get(tempButtonTextureIcon.gameObject).onClick=DealClickUIButton;
				}					
				// The name must stay the item id, which DealClickUIButton parses from the icon's
				// parent.
				tempGameObject.name=mListTrialTowerBoxRewardData[i].Id.ToString();
				tempGameObject.transform.localPosition=new Vector3(tempX,mGroupIcon.transform.localPosition.y,mGroupIcon.transform.localPosition.z);
			}
		}
	}
	
	private void DealClickUIButton(GameObject btn)
	{
		if(btn.name.Equals("BtnClose"))
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		else if(btn.name.Equals("BtnTextureIcon"))
		{
			int itemid=0;
			int num=0;
			// The count comes from the sibling label and stays 0 if the label is missing or not a
			// number; tips open only when the parent name parses as an id.
			UILabel tempLabel=PublicFunction.GetComponentByLocalPath<UILabel>(btn.transform.parent.gameObject,"LabelGoodsCount");
			if(tempLabel!=null)
			{
				int.TryParse(tempLabel.text,out num);
			}
			if(int.TryParse(btn.transform.parent.name,out itemid).Equals(true))
			{				
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.TrialTower,itemid,num);
			}
		}
	}
}
