/*
 * Shows one bag treasure's current refining (diamond) level beside the next level, and lets the
 * player request the advance. OnInitSceneData routes the clicks of every collider under the UI to
 * one handler, finds the widgets by GameObject name, then calls InitData. InitData reads the
 * treasure picked by GetMainBagRefiningId and the refine rows for its DiamondsLv and DiamondsLv+1.
 * It then counts the spare materials and fills the labels, icons and diamond bars. BtnAdvanced
 * sends the request with the callback name "ReturnBagTreasureAdvanced", and the observer of that
 * name redraws when the result is 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//宝物进化
public class HRSceneBagTreasureAdvanced1 : GTScene
{
	#region
	//宝物需求金钱
	protected UILabel mLabelCose;
	//宝物洗练等级
	protected UILabel mLabelLvUp;
	//宝物名字
	protected UILabel mLabelName;
	//宝物属性
	protected UILabel mLabelAdvancedText1;
	//宝物属性
	protected UILabel mLabelAdvancedText;
	//宝物图标
	protected UITexture mSpriteTreasureIcon;

	//宝物洗练等级
	protected UILabel mLabelLvUps;
	//宝物名字
	protected UILabel mLabelNames;
	//宝物属性
	protected UILabel mLabelAdvancedText1s;
	//宝物属性
	protected UILabel mLabelAdvancedTexts;
	//宝物图标
	protected UITexture mSpriteTreasureIcons;

	//物品图标
	protected UISprite mSpriteGoods;
	//物品图标框
	protected UISprite mSpriteGoodsCase;
	//物品数量
	protected UILabel mLabelNum;

	//宝物图标框1
	protected UISprite mSpriteCardCase1;
	//宝物图标框2
	protected UISprite mSpriteCardCase2;
	

	//宝物进化钻头
	protected UISprite mSpriteDiamond1;
	/// <summary>
	/// The plain pair of diamond bars shows the current level and the "2" pair the next level; each
	/// bar covers up to five steps at 50 pixels per step.
	/// </summary>
	protected UISprite mSpriteDiamond2;
	protected UISprite mSprite2Diamond1;
	protected UISprite mSprite2Diamond2;

	/// <summary>
	/// Container for the next-level cost and stats; it is shown only when the treasure has at least
	/// three stars.
	/// </summary>
	protected GameObject mUpLeveAllData;

	/// <summary>
	/// Material id and count for the next level, written by InitData and read by the BtnGoodsData
	/// tips click, so they hold values from the last successful InitData.
	/// </summary>
	protected int mProNeedId;
	protected int mProNeedNum;
	#endregion
	public HRSceneBagTreasureAdvanced1():base()
	{
	}

	protected override void OnStart ()
	{
		base.OnStart ();
		if(DebugLogSwitch)
		{
		}
	}

	protected override void OnOnDestroy ()
	{
		base.OnOnDestroy ();
		// Stops any coroutines this scene started, so none run after the scene is destroyed.
		StopAllCoroutines ();
	}


	protected override void OnUpdate()
	{
		base.OnUpdate ();
	}

	protected override void OnLateUpdate()
	{
		base.OnLateUpdate ();
	}

	protected override void OnSecondUpdate ()
	{
		base.OnSecondUpdate ();
	}

	protected override void OnClickUIButton( GameObject click)
	{
		base.OnClickUIButton (click);
		DealClickUIButton (click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData ();
		// A data refresh redraws everything from the current bag state.
		InitData (false);
	}
	
	protected override void OnInitScenePath ()
	{
		base.OnInitScenePath ();
		SetScenePath ("UI/Bag/PanelBagTreasureAdvanced.prefab");
	}
	
	protected override void OnInitMsgData ()
	{
		base.OnInitMsgData ();
		// The observer is registered before the message-over flag is set, so the advance reply can
		// reach ReturnBagTreasureAdvanced.
		this.RegisterMessage ();
		this.SetMsgOverFlag (true);
	}
	
	protected override void OnInitSceneData ()
	{
		base.OnInitSceneData ();
		if(mUI != null)
		{  
			// Every collider child gets the same click callback; DealClickUIButton then tells
			// buttons apart only by GameObject name.
			BoxCollider[] temp = mUI.GetComponentsInChildren<BoxCollider>();
			foreach(BoxCollider box in temp)
			{   
				UIEventListener obj =  UIEventListener.Get(box.gameObject);
				obj.onClick = this.ClickUIButton;
			}
			
			// Nodes are matched by exact name, and a later node with the same name overwrites an
			// earlier one. InitData uses every field found here without null checks, so each named
			// node must exist in the prefab.
			Transform[] UIchilds = mUI.GetComponentsInChildren<Transform>();
			foreach (var item in UIchilds) //初始化节点
			{
				if(item.gameObject.name == "UpLeveAllData")
				{
					mUpLeveAllData = item.gameObject;
				}
				if(item.gameObject.name == "SpriteDiamond1")
				{
					mSpriteDiamond1 = item.GetComponent<UISprite>();
				}
				if(item.gameObject.name == "SpriteDiamond2")
				{
					mSpriteDiamond2 = item.GetComponent<UISprite>();
				}
				if(item.gameObject.name == "2SpriteDiamond1")
				{
					mSprite2Diamond1 = item.GetComponent<UISprite>();
				}
				if(item.gameObject.name == "2SpriteDiamond2")
				{
					mSprite2Diamond2 = item.GetComponent<UISprite>();
				}
				if(item.gameObject.name == "LabelLvUp")
				{
					mLabelLvUp = item.GetComponent<UILabel>();
				}
				if(item.gameObject.name == "LabelName")
				{
					mLabelName = item.GetComponent<UILabel>();
				}		
				if(item.gameObject.name == "LabelCose")
				{
					mLabelCose = item.GetComponent<UILabel>();
				}		
				if(item.gameObject.name == "LabelAdvancedText1")
				{
					mLabelAdvancedText1 = item.GetComponent<UILabel>();
				}
				if(item.gameObject.name == "LabelAdvancedText")
				{
					mLabelAdvancedText = item.GetComponent<UILabel>();
				}
				if(item.gameObject.name == "2LabelLvUp")
				{
					mLabelLvUps = item.GetComponent<UILabel>();
				}
				if(item.gameObject.name == "2LabelName")
				{
					mLabelNames = item.GetComponent<UILabel>();
				}					
				if(item.gameObject.name == "2LabelAdvancedText1")
				{
					mLabelAdvancedText1s = item.GetComponent<UILabel>();
				}
				if(item.gameObject.name == "2LabelAdvancedText")
				{
					mLabelAdvancedTexts = item.GetComponent<UILabel>();
				}
				if(item.gameObject.name == "SpriteTreasureIcon")
				{
					mSpriteTreasureIcon = item.GetComponent<UITexture>();
				}	
				if(item.gameObject.name == "2SpriteTreasureIcon")
				{
					mSpriteTreasureIcons = item.GetComponent<UITexture>();
				}				
				if(item.gameObject.name == "SpriteGoods")
				{
					mSpriteGoods = item.GetComponent<UISprite>();
				}
				if(item.gameObject.name == "SpriteGoodsCase")
				{
					mSpriteGoodsCase = item.GetComponent<UISprite>();
				}
				if(item.gameObject.name == "LabelNum")
				{
					mLabelNum = item.GetComponent<UILabel>();
				}
				if(item.gameObject.name == "SpriteCardPanel1")
				{
					mSpriteCardCase1 = item.GetComponent<UISprite>();
				}		
				if(item.gameObject.name == "2SpriteCardPanel1")
				{
					mSpriteCardCase2 = item.GetComponent<UISprite>();
				}
			}
			// Runs only when the UI prefab has loaded; without mUI nothing is wired or drawn.
			InitData(false);
		}
	}

	void RegisterMessage ()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnBagTreasureAdvanced");
	}

	void ReturnBagTreasureAdvanced(Notification ev)
	{
		// Only a Result of 0 redraws the panel; any other result leaves the old display in place.
		ResultData mes = (ResultData)ev.data;
		if(mes.Result == 0)
		{
			InitData(false);
		}
	}
	 
	void InitData(bool bol =false)
	{
		int mTreasureId = HRLogicBag.GetHRLogicBag().GetMainBagRefiningId();
		PublicClass.BagData mBag=HRLogicBag.GetHRLogicBag().GetOneBag2Data(mTreasureId); //总背包单个宝物信息

		// With no bag entry the method logs and returns, leaving whatever the widgets showed
		// before.
		if(mBag == null)
		{
			Debug.LogError("未取到对应数据，唯一ID="+mTreasureId+"，武将id="+HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData( mTreasureId).GeneralId);
			return;
		}

		// mBagShuxing is the refine row for the current level and mBagShuxing2 the row for the
		// next level; the next-level row supplies the material id, count, gold cost and new stats.
		PublicClass.BagRefine mBagShuxing=HRXmlProps.GetInstance().GetRefineDataForID(mBag.GoodsId,mBag.DiamondsLv); //洗练属性表
		PublicClass.BagRefine mBagShuxing2=HRXmlProps.GetInstance().GetRefineDataForID(mBag.GoodsId,(mBag.DiamondsLv+1)); 
		 
		//消耗物品数量
		int NeedNum=0;
		int Ownum=0;
		List<PublicClass.BagData> mListBag = HRLogicBag.GetHRLogicBag().GetListBag2Data(); //总背包
		// A bag entry counts as one material if it has the needed GoodsId, is not this treasure,
		// and has zero WhereId and EquipmentId, with no GoodsLv or DiamondsLv.
		for (int i = 0; i < mListBag.Count; i++) {
			if(mListBag[i].GoodsId == mBagShuxing2.NeedId)
			{
				if(mListBag[i].Id != mTreasureId && mListBag[i].WhereId == 0 && mListBag[i].EquipmentId == 0 && mListBag[i].GoodsLv <= 0 && mListBag[i].DiamondsLv <= 0)
					NeedNum++;
			}
		}
		// The count is green once owned reaches required; for example 2 owned and 3 needed gives
		// red "2/3".
		Ownum = mBagShuxing2.NeedNum;
		if (NeedNum >= Ownum) {
			mLabelNum.text = string.Format("[00FF00]{0}/{1}[-]",NeedNum,Ownum);
		} else {
			mLabelNum.text = string.Format("[FF0000]{0}/{1}[-]",NeedNum,Ownum);
		}
		//宝物名称
		mLabelName.text=mBag.GoodsName;
		mLabelNames.text = mBag.GoodsName;
		// The colour index is the star count minus one, clamped to at least 1: stars 1 or 2 give
		// 1, and 4 stars give 3.
		int color = mBag.GoodsStar - 1;
		if(color <= 1)
			color = 1;
		HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, color);
		HRSceneManager.GetInstance().SetPublicLabelColor(mLabelNames, color);

		mLabelLvUp.text = "+"+mBag.GoodsLv;
		mLabelLvUps.text = "+"+mBag.GoodsLv;

		PublicClass.EquipmentData mEquip=HRXmlEquipment.GetInstance().GetEquipmentDataforID(mBagShuxing2.NeedId);  
		mProNeedId = mBagShuxing2.NeedId;
		mProNeedNum = mBagShuxing2.NeedNum;
		int typeid = HRLogicTips.GetInstance().GetPropsImageIDForID(mProNeedId,MakeAssetType.PropIcon);
		#region 物品icon和icon框
		// The colour is recomputed from the material's star level, and the card frames below also
		// use this material colour, not the treasure's.
		color = mEquip.EquipSTARlEVEL - 1;
		if(color <= 1)
			color = 1;
		HRSceneManager.GetInstance().SetPublicIconImage(mProNeedId, mSpriteGoods, typeid, mSpriteGoodsCase, color, true);
		mSpriteGoods.transform.localScale = new Vector3(1.1f,1.1f,1f); 
		mSpriteGoodsCase.transform.localScale = new Vector3(1.1f,1.1f,1f);	

		int mCard=HRLogicTips.GetInstance().GetPropsImageIDForID(mBag.GoodsId, 1); //宝物图标
		HRSceneManager.GetInstance().SetPublicCardImage(mSpriteTreasureIcon,mCard,0.7f);
		HRSceneManager.GetInstance().SetPublicCardImage(mSpriteTreasureIcons, mCard, 0.7f);

		// The frame sprite name is the prefix with the colour index added, so colour 3 gives
		// "label_800_13".
		ZalveFen.GTResourceManager.SetSpriteName(mSpriteCardCase1,string.Format("label_800_1{0}", color));
		ZalveFen.GTResourceManager.SetSpriteName(mSpriteCardCase2,string.Format("label_800_1{0}", color));

		mSpriteCardCase1.transform.localScale = new Vector3(0.62f,0.62f,1f);
		mSpriteCardCase2.transform.localScale = new Vector3(0.62f,0.62f,1f);		
		mSpriteTreasureIcon.transform.localScale = new Vector3(0.6f,0.6f,1f);
		mSpriteTreasureIcons.transform.localScale = new Vector3(0.6f,0.6f,1f);
		#endregion

		// At level 0 the current stat reads 0. Whether HP or attack is shown depends on the
		// next-level row's AppHP, for both the current and the next line.
		if(mBag.DiamondsLv==0)
		{

				if(mBagShuxing2.AppHP>0)
				{
					mLabelAdvancedText1.text =PLocalization.Localize("UIPropsTipsLabelHP").Replace("{0}",0.ToString());
				}else{
					mLabelAdvancedText1.text =PLocalization.Localize("UIPropsTipsLabelAtk").Replace("{0}",0.ToString()); 
				}
		}else{

			if(mBagShuxing2.AppHP>0)
			{
				mLabelAdvancedText1.text =PLocalization.Localize("UIPropsTipsLabelHP").Replace("{0}",mBagShuxing.AppHP.ToString());
			}else{
				mLabelAdvancedText1.text =PLocalization.Localize("UIPropsTipsLabelAtk").Replace("{0}",mBagShuxing.AppAtk.ToString()); 
			}
		}
		//宝物属性
		mLabelAdvancedText.text=PLocalization.Localize("UIPropsLabelTextType7");
		//宝物升级后的属性状态，若没有则按钮不能点击
		if(mBag.GoodsStar >= 3){
			// With three or more stars the next-level block and its gold cost appear; otherwise
			// the block is hidden and the cost reads 0.
			mUpLeveAllData.SetActive(true);
			mLabelCose.text = mBagShuxing2.NeedGold.ToString();

			if(mBagShuxing2.AppHP>0)
			{
				mLabelAdvancedText1s.text =PLocalization.Localize("UIPropsTipsLabelHP").Replace("{0}",mBagShuxing2.AppHP.ToString());

			}else{
				mLabelAdvancedText1s.text =PLocalization.Localize("UIPropsTipsLabelAtk").Replace("{0}",mBagShuxing2.AppAtk.ToString());
			}
			//宝物属性
			mLabelAdvancedTexts.text=PLocalization.Localize("UIPropsLabelTextType7");
		}else{

			mUpLeveAllData.SetActive(false);
			mLabelCose.text = 0.ToString();
		}


			
			// Current-level bars: level 3 makes the first bar 150 wide and hides the second; level
			// 7 gives 250 and 100; above 10 both are 250. At level 0 both are hidden and their
			// sizes left unchanged.
			if(mBag.DiamondsLv == 0){
				mSpriteDiamond1.enabled = false;
				mSpriteDiamond2.enabled = false;
			}else if(mBag.DiamondsLv <= 5){
				mSpriteDiamond1.SetDimensions(50*mBag.DiamondsLv,35);
				mSpriteDiamond1.enabled = true;
				mSpriteDiamond2.enabled = false;
			}else if(mBag.DiamondsLv <= 10){
				mSpriteDiamond1.SetDimensions(250,35);
				mSpriteDiamond2.SetDimensions(50*(mBag.DiamondsLv-5),35);
				mSpriteDiamond1.enabled = true;
				mSpriteDiamond2.enabled = true;
			}else{
				mSpriteDiamond1.SetDimensions(250,35);
				mSpriteDiamond2.SetDimensions(250,35);
				mSpriteDiamond1.enabled = true;
				mSpriteDiamond2.enabled =true;
			}

			// Next-level bars use DiamondsLv+1, and DiamondsLv-4 equals (DiamondsLv+1)-5: current
			// level 6 gives a next level of 7 and a second bar 100 wide.
			if((mBag.DiamondsLv+1) <= 5){
				mSprite2Diamond1.SetDimensions(50*(mBag.DiamondsLv+1),35);
				mSprite2Diamond1.enabled = true;
				mSprite2Diamond2.enabled = false;
			}else if((mBag.DiamondsLv+1) <= 10){
				mSprite2Diamond1.SetDimensions(250,35);
				mSprite2Diamond2.SetDimensions(50*(mBag.DiamondsLv-4),35);
				mSprite2Diamond1.enabled = true;
				mSprite2Diamond2.enabled = true;
			}else{
				mSprite2Diamond1.SetDimensions(250,35);
				mSprite2Diamond2.SetDimensions(250,35);
				mSprite2Diamond1.enabled = true;
				mSprite2Diamond2.enabled = true;
			}
	}
	
	void DealClickUIButton(GameObject clickBtn)
	{
		if(DebugLogSwitch)
		{
			Debug.Log("Click=" + clickBtn.name);
		}
		// BtnBack and BtnTagSwitch1 get no extra handling here beyond what the base click handler
		// does.
		if( clickBtn.name.Equals("BtnBack"))
		{
		}
		else if(clickBtn.name.Equals("BtnTagSwitch1") )
		{
		}
		else if(clickBtn.name.Equals("BtnAdvanced") )
		{
			//宝物进化
			HRLogicBag.GetHRLogicBag().SendBagTreasureAdvanced("ReturnBagTreasureAdvanced");
		}		
		else if(clickBtn.name.Equals("BtnGoodsData"))
		{
			// Opens the tips for the next-level material, using the id and count stored by the
			// last InitData.
			HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Home,mProNeedId,mProNeedNum);
		}	
		
		
	}
}
