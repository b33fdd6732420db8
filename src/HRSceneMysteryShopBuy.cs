/*
 * Shows a purchase confirmation for one mystery shop item and sends the exchange request. InitData
 * splits the button name stored in HRLogicMysteryShop.mNowDownMysteryShopButBtn by '_' to get the
 * item ID, the slot index kept in mNowIndex, the currency type, the price and the remaining count.
 * It fills the icon, name, description and stars from the props, generals or equipment tables, and
 * renames BtnShop to "BtnShop_<type>_<price>". DealClickUIButton splits that name again to check
 * jade or gold before sending. The reply handler greys out the originating shop button and closes
 * this scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PublicClass;

public class HRSceneMysteryShopBuy : GTScene 
{
	UISprite mSpriteIcon = null;
	UISprite mSpriteIconQulity = null;
	UISprite mStare = null;
    UILabel  mLabelName = null;
	UILabel  mLabelContent = null;

	UILabel mLabelNum = null;

	UILabel mLabelBuy = null;
	UISprite mBuySprite = null;
	GameObject mBtnShop = null;
	List<MysteryShopData> mPublicRewardData = new List<MysteryShopData>();
    /// <summary>
    /// Slot index parsed from the fourth '_' part of the stored button name and passed unchanged to
    /// each SendMysteryShopExchange call.
    /// </summary>
    int mNowIndex = 0;

	#region Main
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

		// 停止当前的所有协成 否则出错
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
	
	#endregion

	#region Init Function
	
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/MysteryShop/PanelMySterShopBuy.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		// 初始化事件
		RegisterMessage();
		// Posted right after RegisterMessage has added the observer, so ReturnMysteryShopBuy runs
		// without a server round trip and sets the message-over flag.
		NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMysteryShopBuy");
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		mPublicRewardData = HRLogicMysteryShop.GetInstance().GetNowMysteryShopList();
		InitData(mUI);
	}

	#endregion

	
	#region private function
	
    void RegisterMessage()
    {
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMysteryShopBuy");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturReturnMysteryShopBuyYes");
    }


	void ReturnMysteryShopBuy(Notification ev)
	{
		SetMsgOverFlag(true);
	}

	/// <summary>
	/// Callback named in SendMysteryShopExchange: the button recorded in mNowDownMysteryShopButObj
	/// loses its collider so it cannot be clicked again, is drawn at half alpha when it has a
	/// sprite, and then this scene is destroyed.
	/// </summary>
	void ReturReturnMysteryShopBuyYes(Notification ev)
	{
		GameObject tempobj = HRLogicMysteryShop.GetInstance().mNowDownMysteryShopButObj;
		UISprite tempSprite = tempobj.GetComponent<UISprite>();
		BoxCollider boc = tempobj.GetComponent<BoxCollider>();
		boc.enabled = false;
		if (tempSprite != null)
		{
			tempSprite.alpha = 0.5f;
		}
		ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
	}
	
	void DealClickUIButton(GameObject click)
	{
		
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
		if(click.name.StartsWith("BtnShop"))
        {
			string[] tmpStr = click.name.Split('_');
            if (DebugLogSwitch)
            {
                Debug.Log("当前点击对象父物体Name:" + click.gameObject.transform.parent.name);
            }
			for(int i = 0, length = mPublicRewardData.Count; i < length; i++)
            {
            }
			// A full bag stops the purchase before either currency check or request.
			if(HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
				return;
			}
			// tmpStr comes from the name set in InitData, so "BtnShop_1_50" gives type "1" and a
			// price of 50, which is checked against the role's JadeSoul; any other type goes to
			// the gold check, and a price that fails to parse stays 0.
			if(tmpStr[1] == "1")
			{
				int needJade = 0;
				int.TryParse(tmpStr[2], out needJade);
				if(needJade <= HRLogicRole.GetInstance().GetMainRoleData().JadeSoul)
				{
					HRLogicMysteryShop.GetInstance().SendMysteryShopExchange("ReturReturnMysteryShopBuyYes", mNowIndex);
				}else
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIMySterySHopLabelSoulOfJadeError"));
 				}
			}else
			{
				int shopGold = 0;
				int.TryParse(tmpStr[2], out shopGold);
				if(HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(shopGold))
				{
					HRLogicMysteryShop.GetInstance().SendMysteryShopExchange("ReturReturnMysteryShopBuyYes", mNowIndex);
				}
				
			}
			
		}else if (click.name.Equals("BtnClose"))
		{
			ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
		}else if(click.name.Equals("BtnLook"))
		{
			// InitData renamed the icon GameObject to the item's data ID, so its name parses back
			// to that ID for the tips panel.
			int tempID = int.Parse((mSpriteIcon.gameObject).name);
			HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Shop, tempID, 1);
		}
		
		
	}
	
	void InitData(GameObject ui)
	{
		mSpriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "Item/SpriteIcon");
		mSpriteIconQulity = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "Item/SpriteIcon/SpriteIconQulity");
		mStare = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "Item/Stare");
        mLabelName = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "Item/LabelName");
		mLabelContent = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "Item/LabelContent");
		
		mLabelNum = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "LabelNum");

		mLabelBuy = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "LabelBuy");
		mBuySprite = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "LabelBuy/BuySprite");

		mBtnShop = PublicFunction.GetComponentByLocalPath<Transform>(ui, "BtnShop").gameObject;
		// For a seven-part string such as "A_1001_B_3_1_50_2", [1] is item ID 1001, [3] is slot
		// index 3, [4] is currency type 1, the second-last part 50 is the price and the last part
		// 2 is the count shown in LabelNum.
		string[] tempData = HRLogicMysteryShop.GetInstance().mNowDownMysteryShopButBtn.Split('_');
		int tmpPropsType = 0;
		int legnth = 0;
		int did = 0;
		int tmpPropsID;
		int.TryParse(tempData[1], out tmpPropsID);
		int.TryParse(tempData[3], out mNowIndex);
		// HRLogicTips classifies the ID; stars stay visible only for generals, and an unrecognised
		// type keeps did at 0, leaves name and description untouched and passes quality 4 on.
		PublicClass.TIPSTYPE tmpType = HRLogicTips.GetInstance().GetTipsTypeforID(tmpPropsID);
		if (tmpType == PublicClass.TIPSTYPE.Props)
		{
			PublicClass.PropsData tmpProps = HRXmlProps.GetInstance().GetPropsDataForID(tmpPropsID);
			tmpPropsType = tmpProps.Quality;
			did = tmpProps.ItemID;
			mLabelContent.text = tmpProps.Depict;
			mStare.gameObject.SetActive(false);
			mLabelName.text = tmpProps.Name;	
		}else if (tmpType == PublicClass.TIPSTYPE.Generals)
		{
			PublicClass.MilitaryGeneralData tmpGenerals = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(tmpPropsID);
			tmpPropsType = tmpGenerals.Quality;
			did = tmpGenerals.GeneralId;
			mLabelContent.text = tmpGenerals.GeneralText;
			SetSta(tmpGenerals.Star);
			mLabelName.text = tmpGenerals.Name;
		}else if (tmpType == PublicClass.TIPSTYPE.Equipment)
		{
			PublicClass.EquipmentData tmpEquipment = HRXmlEquipment.GetInstance().GetEquipmentDataforID(tmpPropsID);
			tmpPropsType = tmpEquipment.Quality;
			did = tmpEquipment.EquipMainId;
			mLabelContent.text = tmpEquipment.GoodsText;
			mStare.gameObject.SetActive(false);
			mLabelName.text = tmpEquipment.EquipName;
		}else
		{
			tmpPropsType = 4;
			mStare.gameObject.SetActive(false);
		}

		legnth = HRLogicTips.GetInstance().GetPropsImageIDForID(tmpPropsID, MakeAssetType.PropIcon);
		HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, tmpPropsType);
		HRSceneManager.GetInstance().SetPublicIconImage(did ,mSpriteIcon, legnth, mSpriteIconQulity, tmpPropsType, true);
		
		mSpriteIcon.gameObject.name = did.ToString();
		int tmpShopType = 0;
		int.TryParse(tempData[4], out tmpShopType );
		if(mLabelNum != null)
		{
			mLabelNum.text = PLocalization.Localize("UIMySterySHopLabelExchangeNum");
			mLabelNum.text = mLabelNum.text.Replace("{0}", tempData[tempData.Length-1]);
		}
		if(mLabelBuy != null)
		{
			mLabelBuy.text = PLocalization.Localize("UIMySterySHopLabelExchangePic");
			mLabelBuy.text = mLabelBuy.text.Replace("{0}", tempData[tempData.Length-2]);
			// The currency sprite is placed at the label's width, so with a price label 80 units
			// wide it sits at x = 80, just after the text.
			float tmpLength = mLabelBuy.width;
			mBuySprite.transform.localPosition = new Vector3(tmpLength, 0, 0);
		}
		if(mBuySprite != null)
		{
			// The button name is rewritten only for currency types 1 and 2; its price part is the
			// amount DealClickUIButton parses.
			if(tmpShopType == 1)
			{
				HRSceneManager.GetInstance().SetUISpriteName(mBuySprite, "label_102_13");
				mBtnShop.name = "BtnShop_1_"+ tempData[tempData.Length-2];
			}else if(tmpShopType == 2)
			{
				HRSceneManager.GetInstance().SetUISpriteName(mBuySprite, "label_102_4");
				mBtnShop.name = "BtnShop_2_"+ tempData[tempData.Length-2];
			}
			
		}
	}
	
	/// <summary>
	/// Sizes the star strip by width at 32 units per star, so a 3-star general gives a width of 96.
	/// </summary>
	void SetSta(int num)
	{
		if(mStare != null)
		{
			mStare.width = (32*num);
		}
	}
	#endregion
}
