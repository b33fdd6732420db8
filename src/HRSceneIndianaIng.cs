/*
 * Displays a scrollable list of treasure-hunt targets from HRLogicIndiana and handles single and
 * ten-times battle requests for each row. On scene-data init it hooks every BoxCollider to the
 * shared click handler, records the scroll panel's starting clip offset, configures the shared
 * main-UI frame and its bottom buttons, may show novice guide 1064, and builds the list.
 * InitPropsList resets the wrap content, which fills each row through InitItemData and names it
 * after its data index. The click handler reads that index back from the button's parent name.
 * Server replies come back as notifications whose names travel with each request.
 */
using System.Collections.Generic;
using UnityEngine;
using PublicClass;
using ZalveFen;

public class HRSceneIndianaIng : GTScene
{
	protected GameObject mGameObjectItem;                                   //图片
	protected GameObject mGameObjectItems;                                  //图片
	protected GameObject mGameObjectViews;

	protected UIScrollView mUIScrollView;
	protected UIPanel mPanelFirst;//初始化的UIpanel
	protected Vector2 mMainVector2;//记录初始值
	/// <summary>
	/// Row data that InitData replaces with the logic's list; it is indexed both by the
	/// wrap-content index and by the row number parsed from clicked buttons.
	/// </summary>
	protected List<IndianaRpgData> mIndianaRpgData = new List<IndianaRpgData>();

	protected int mMainSellId = 0; 


	protected GameObject mBtnBattleTen;
	protected GameObject mBtnBattle;

	/// <summary>
	/// Row index of the last battle click, kept so that SendIndianaIngLogicOnScenes can send the
	/// loot request after the prompt.
	/// </summary>
	private int mMainGetWarId = 0;
	/// <summary>
	/// Passed to InitPropsList on the first build; true resets the scroll position to the recorded
	/// start.
	/// </summary>
	public bool mOpenBol = true;

	public HRSceneIndianaIng() // constructor 
	{
	}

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
	
	//	 ---继续捕捉点击					
	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);		
		
		DealClickUIButton(click);
	}
	 
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
		// The reply arrives as ReturnIndianaIngBtnRefreshData, which rebuilds the list with a
		// scroll reset.
		HRLogicIndiana.GetHRLogicIndiana().SendGetIndianaRpgListData("ReturnIndianaIngBtnRefreshData");
	}
	
	//	 ---路径
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		this.SetScenePath("UI/Indiana/PanelIndianaIng.prefab");
	}
	
	//	 --继续捕捉消息
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData(); 

		RegisterMessage();
		SetMsgOverFlag(true);
	}
	
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData(); 
		if (mUI != null)
		{
			BoxCollider[] buttons = mUI.GetComponentsInChildren<BoxCollider>();
			foreach (BoxCollider button in buttons)
			{
				UIEventListener listener = UIEventListener.Get(button.gameObject);
				listener.onClick = new UIEventListener.VoidDelegate(ClickUIButton);
			}

			mGameObjectItems = PublicFunction.GetComponentByLocalPath<Transform> (this.gameObject, "PanelIndianaIng/PanelMove/Items").gameObject;
			mGameObjectItem = PublicFunction.GetComponentByLocalPath<Transform> (this.gameObject, "PanelIndianaIng/PanelMove/Items/Item").gameObject;
			mUIScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView> (this.gameObject, "PanelIndianaIng/PanelMove");
			mGameObjectViews = mUIScrollView.gameObject;

			UILabel label =	PublicFunction.GetComponentByLocalPath<UILabel> (this.gameObject, "PanelIndianaIng/PanelBg/Anchor/LabelNeedText");
			if (label!=null) {
				label.text = PLocalization.Localize("UIPropsLabelTextError4");//免费探宝
			}

			mPanelFirst = mGameObjectViews.GetComponent<UIPanel>();//记录下初始的UIPanel
			// InitPropsList(true) restores this saved clip offset together with the panel position
			// to return the list to its initial scroll state.
			mMainVector2 = mPanelFirst.clipOffset;

			HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);   //置主角界面聊天按钮状态
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);   //置主角界面邮件按钮状态
			HRLogicMainUI.GetInstance().SetBottomBtnState(false);       //置主界面底部按钮状态
			
			HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);      //置界面是否拉伸
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false,0);//置界面左右切换
			HRLogicMainUI.GetInstance().SetScrollBarState(null);
			
			HRLogicMainUI.GetInstance().SetTopLineState(true);
			// A true result selects the Type1 title text; false selects the Type2 text.
			if(HRLogicIndiana.GetHRLogicIndiana().GetIndianaType()){//0普通   1贵族
				HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIPropsLabelTextTypeTimeType1"));
			}else{
				HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIPropsLabelTextTypeTimeType2"));
			}
			HRLogicMainUI.GetInstance().SetTopButtonState(null);
			HRLogicMainUI.GetInstance().SetBottomTextState(null);
			// The left bottom button returns to HRSceneIndiana, the right one goes home, and the
			// center one asks the server for a refreshed list.
			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true,true,"btn_130_n",OnClickBtn3);
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(true,true,"btn_131_n",OnClickBtn4);
			HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true,PLocalization.Localize("UIPropsMilitaryBagthenTip2"),OnClickBtn5);

			HRLogicMainUI.GetInstance().ShowPublicScene();
			
			//装备藏宝阁新手操作
			bool ret = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1064, null, Vector2.zero, false, false);
			if(ret){
				HRSceneManager.GetInstance().ShowWaitingScene(true, false);//缺省将等待信息隐藏
			} else {
				HRLogicNoviceGuide.GetInstance().RefreshNoviceGuide();
			}
			InitPropsList(mOpenBol);
		}
	}
	private void OnClickBtn3(GameObject go){
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIndiana), PANELTYPE.PanelBoxNoEffect,true,null,true);
	}
	private void OnClickBtn4(GameObject go){
		HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene,true,null,true);
		NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
	}
	private void OnClickBtn5(GameObject go){
		HRLogicIndiana.GetHRLogicIndiana().SendGetIndianaRpgListData("ReturnIndianaIngBtnRefreshData");

	}


	private void  RegisterMessage() {
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnIndianaIngBtnRefreshData");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnIndianaIngChipLootData");
		NotificationCenter.DefaultCenter().AddObserver(this, "SendIndianaIngLogicOnScenes");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnIndianaTenInit");
	}

	/// <summary>
	/// Its name is registered as an observer and passed to ShowScenePromptText in the BtnBattle
	/// branch; it sends the loot request for the row stored in mMainGetWarId.
	/// </summary>
	private void SendIndianaIngLogicOnScenes(){
		HRLogicIndiana.GetHRLogicIndiana().SendIndianaChipLootData(mIndianaRpgData[mMainGetWarId],"ReturnIndianaIngChipLootData");
	}

	private void ReturnIndianaIngBtnRefreshData(Notification ev){
		InitPropsList(true);

	}
	private void ReturnIndianaIngChipLootData(Notification ev){

		ResultData data = (ResultData)ev.data;

		// Only Result 0 closes the guide and posts ReturnModifyGeneralPositionBack; any other
		// result does nothing here.
		if (data.Result == 0) {//成功
			HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
			NotificationCenter.DefaultCenter().PostNotification(this, "ReturnModifyGeneralPositionBack");
		}
	}
	private void ReturnIndianaTenInit(Notification ev){
		
		
		// The waiting scene raised in the BtnBattleTen branch is hidden before the result is
		// checked, so it is also dropped on failure.
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		
		ResultData data = (ResultData)ev.data;
		
		
		if (data.Result == 0) {//成功

			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIndianaTen), PANELTYPE.PanelBoxNoEffect,true,null,true);
		}
	}

	//显示道具列表
	private void InitPropsList(bool bol){
		// Removes the previously built rows from the container before the wrap content is reset.
		PublicFunction.DestoryTargeAllChildren(mGameObjectItems, mGameObjectItem);
		
		// A leftover NGUI SpringPanel would keep moving the scroll view; destroying it stops that
		// motion before the position is set below.
		SpringPanel spring = mGameObjectViews.GetComponent<SpringPanel>();
		if (spring != null)
		{
			UnityEngine.Object.Destroy(spring);
		}


		// Only a reset rebuild restores the saved clip offset and places the panel at (0,-4,0);
		// with false, the current scroll position is kept.
		if(bol) {
			mPanelFirst.clipOffset = mMainVector2;
			mGameObjectViews.transform.localPosition = new Vector3(0,-4,0);
		}

		int count;
		List <IndianaRpgData> mMainIndianaRpgData = HRLogicIndiana.GetHRLogicIndiana().GetAllListIndianaRpgData();
		
		count = mMainIndianaRpgData.Count;
		// Refetches the list into mIndianaRpgData, the field InitItemData indexes; count was taken
		// from the same getter just before.
		InitData();
		
		// maxNum is set to the list count and first to 0, and the callbacks are assigned before
		// Reset builds the rows.
		JALTENORWrapContent content = mGameObjectItems.GetComponent<JALTENORWrapContent>();
		content.maxNum = count;
		content.first = 0;
		content.updateItemCallback = InitItemData;//注册方法用delegate
		content.clickCallback = DealClickUIButton;
		content.Reset(bol,true);
		content.moveEffectFinishCallback = ItemMoveFinishBack;
	}
	//设置道具数据
	public void InitData()
	{
		// Observers are registered again on every rebuild, not only in OnInitMsgData.
		RegisterMessage();//监听
		mIndianaRpgData.Clear();
		mIndianaRpgData = HRLogicIndiana.GetHRLogicIndiana().GetAllListIndianaRpgData();
	}



	// 新手指导回调
	private void ItemMoveFinishBack(GameObject item, int index){
		// Only the row named "0", which is data index 0, anchors the novice guide on its
		// BtnBattle, sized by that button's collider.
		if(item!=null && item.name.Equals("0")){
			GameObject mBtnBattle = PublicFunction.GetComponentByLocalPath<Transform>(item.gameObject, "BtnBattle").gameObject;
			bool ret = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1064, mBtnBattle.transform, mBtnBattle.GetComponentInChildren<BoxCollider>().size, false, true);
			// When the guide is shown, the waiting scene is hidden and dragging on that button no
			// longer scrolls the list.
			if(ret){
				HRSceneManager.GetInstance().ShowWaitingScene(false);//缺省将等待信息隐藏
				UIDragScrollView drag = mBtnBattle.GetComponent<UIDragScrollView>();
				if(drag!=null){
					drag.enabled = false;
				}
			}
		}
	}

	private void InitItemData(GameObject item,int index){
		if(item==null)
			return ;

		// index comes from the wrap content and must lie within mIndianaRpgData.
		IndianaRpgData mData = mIndianaRpgData[index];

		int goodsId1 = mData.GeneralId1;//0碎片 > 0物品ID
		int goodsId2 = mData.GeneralId2;
		int goodsId3 = mData.GeneralId3;
		
		
		UISprite uISpriteGoodsIcon1 = null;                                     //物品icon1
		UISprite uISpriteGoodsIcon2 = null;                                     //物品icon2
		UISprite uISpriteGoodsIcon3 = null;                                     //物品icon3
		
		UISprite uISpriteGoodsFrame1 = null;                                    //物品边框1		
		UISprite uISpriteGoodsFrame2 = null;                                    //物品边框2		
		UISprite uISpriteGoodsFrame3 = null;                                    //物品边框3 
		
		// DealClickUIButton reads this name back with int.TryParse on the button's parent, so row
		// 3 yields index 3.
		item.name = index.ToString();                                           //设置子节点名称
		Transform[] getUIChilds = item.GetComponentsInChildren<Transform>(true);
		
		// Walks all descendants, including inactive ones, matching fixed child names; all six
		// sprites and both buttons are used below without checks, so each must be found.
		foreach (Transform transform in getUIChilds){ 
			if (transform.name == "LabelLv") {//等级
				transform.GetComponent<UILabel>().text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", mData.Level.ToString());//设置数据
				
			} else if (transform.name == "LabelName") {//物品名字
				transform.GetComponent<UILabel>().text = mData.Name;//设置数据
				
			} else if (transform.name == "LabelProbability") {//概率
				UILabel labelPrice = transform.GetComponent<UILabel>();
				labelPrice.text= mData.Probability;//设置数据

			} else if (transform.name == "SpriteGoods1") {//icon
				uISpriteGoodsIcon1 = transform.GetComponent<UISprite>();//设置数据
				
			} else if (transform.name == "SpriteGoods2") {//icon
				uISpriteGoodsIcon2 = transform.GetComponent<UISprite>();//设置数据
				
			} else if (transform.name == "SpriteGoods3") {//icon
				uISpriteGoodsIcon3 = transform.GetComponent<UISprite>();//设置数据
				
			} else if (transform.name == "SpriteGoodsCase1") {//边框
				uISpriteGoodsFrame1 = transform.GetComponent<UISprite>();//设置数据
				
			} else if (transform.name == "SpriteGoodsCase2") {//边框
				uISpriteGoodsFrame2 = transform.GetComponent<UISprite>();//设置数据
				
			} else if (transform.name == "SpriteGoodsCase3") {//边框
				uISpriteGoodsFrame3 = transform.GetComponent<UISprite>();//设置数据
				
			} else if (transform.name == "BtnBattleTen") {
				mBtnBattleTen=transform.GetComponent<JALTENORImageButton>().gameObject;
				mBtnBattleTen.SetActive(false);
			} else if (transform.name == "BtnBattle") {
				mBtnBattle=transform.GetComponent<JALTENORImageButton>().gameObject;
			}
		}
		// All slots start hidden, and only slots whose ID is above zero are shown again, so a
		// reused row does not keep an old icon.
		uISpriteGoodsIcon1.enabled =false;	
		uISpriteGoodsIcon2.enabled =false;	
		uISpriteGoodsIcon3.enabled =false;	
		uISpriteGoodsFrame1.enabled =false;	
		uISpriteGoodsFrame2.enabled =false;	
		uISpriteGoodsFrame3.enabled =false;

		// Type 1 rows hide the ten-times button and put BtnBattle at y 0; other types show the
		// ten-times button and move BtnBattle down to y -41.
		if(mData.Type==1){
			mBtnBattle.transform.localPosition=new Vector3(267,0,0);
			mBtnBattleTen.SetActive(false);
		}
		else{
			mBtnBattleTen.SetActive(true);
			mBtnBattle.transform.localPosition=new Vector3(267,-41,0);
		}

        // Quality for slot 1 is Star-1, falling back to Star when that is zero or less, then to
        // the item's own quality minus one, and finally to its raw quality. Star 3 gives 2, Star 1
        // gives 1, and Star 0 with item quality 4 gives 3.
        if (goodsId1 > 0){//0伙伴  >0道具
            int quality = mData.Star-1;
            if(quality<=0){
                quality = mData.Star;
            }
            if (quality == 0) {
                quality = HRLogicTips.GetInstance().GetPropsQualityForID(goodsId1) - 1;
                if (quality <= 0) {
                    quality = HRLogicTips.GetInstance().GetPropsQualityForID(goodsId1);
                }
            }
            int iconId = HRLogicTips.GetInstance().GetPropsImageIDForID(goodsId1, (int)HRPropsIconType.PropsIconRole);
            // IDs of 99990 and above take the role icon from SexType and Star instead of the item
            // image.
            if (goodsId1 >= 99990) {
                iconId = HRLogicRole.GetInstance().GetRoleIconImageId(mData.SexType, mData.Star);
            }
            HRSceneManager.GetInstance().SetPublicIconImage(goodsId1, uISpriteGoodsIcon1, iconId, uISpriteGoodsFrame1, quality, true);
            uISpriteGoodsIcon1.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            uISpriteGoodsFrame1.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            uISpriteGoodsIcon1.enabled = true;
            uISpriteGoodsFrame1.enabled = true;
		}
		
		if (goodsId2 > 0){//0伙伴  >0道具
            // Slots 2 and 3 start from Star itself, so the item lookup runs only when Star is 0;
            // for example, Star 0 with item quality 1 gives 0, then 1.
            int quality = mData.Star;
            if(quality<=0){
                quality = mData.Star;
            }
            if (quality == 0) {
                quality = HRLogicTips.GetInstance().GetPropsQualityForID(goodsId2) - 1;
                if (quality <= 0) {
                    quality = HRLogicTips.GetInstance().GetPropsQualityForID(goodsId2);
                }
            }
            int iconId = HRLogicTips.GetInstance().GetPropsImageIDForID(goodsId2, (int)HRPropsIconType.PropsIconRole);
            if (goodsId2 >= 99990) {
                iconId = HRLogicRole.GetInstance().GetRoleIconImageId(mData.SexType, mData.Star);
            }
            HRSceneManager.GetInstance().SetPublicIconImage(goodsId2, uISpriteGoodsIcon2, iconId, uISpriteGoodsFrame2, quality, true);
            uISpriteGoodsIcon2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            uISpriteGoodsFrame2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            uISpriteGoodsIcon2.enabled = true;
            uISpriteGoodsFrame2.enabled = true;
		}
		
		if (goodsId3 > 0){//0伙伴  >0道具
            int quality = mData.Star;
            if(quality<=0){
                quality = mData.Star;
            }
            if (quality == 0) {
                quality = HRLogicTips.GetInstance().GetPropsQualityForID(goodsId3) - 1;
                if (quality <= 0) {
                    quality = HRLogicTips.GetInstance().GetPropsQualityForID(goodsId3);
                }
            }
            int iconId = HRLogicTips.GetInstance().GetPropsImageIDForID(goodsId3, (int)HRPropsIconType.PropsIconRole);
            if (goodsId3 >= 99990) {
                iconId = HRLogicRole.GetInstance().GetRoleIconImageId(mData.SexType, mData.Star);
            }
            HRSceneManager.GetInstance().SetPublicIconImage(goodsId3, uISpriteGoodsIcon3, iconId, uISpriteGoodsFrame3, quality, true);
            uISpriteGoodsIcon3.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            uISpriteGoodsFrame3.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            uISpriteGoodsIcon3.enabled = true;
            uISpriteGoodsFrame3.enabled = true;
		} 
	}
	
	
	//点击事件
	private void DealClickUIButton(GameObject clickBtn){
		if(DebugLogSwitch){ Debug.Log("Click=" + clickBtn.name); }

		//返回
		if (clickBtn.name.Equals("BtnBack")){ 
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIndiana), PANELTYPE.PanelBoxNoEffect,true,null,true);

		}else if(clickBtn.name.Equals("BtnRefresh")){
			HRLogicIndiana.GetHRLogicIndiana().SendGetIndianaRpgListData("ReturnIndianaIngBtnRefreshData");
		}else if(clickBtn.name.Equals("BtnBattleTen")){
			// Both battle branches stop early when the bag check returns true.
			if(HRSceneManager.GetInstance().JudgeBagIfFullByData()) return;
			int number = 0;
			// The clicked button's parent is the row named by InitItemData; a name that doesn't
			// parse leaves number at 0, so row 0 is used.
			int.TryParse(clickBtn.transform.parent.name,out number);
			mMainGetWarId=number;

			HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
			// Type 1 rows refuse the ten-times battle with a warning. Other rows need
			// JudgeRolePatiIfEnough(2) to pass before the waiting scene, the delayed-save flag and
			// the request go out.
			if(mIndianaRpgData[number].Type==1){
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate49"));
			}
			else{
				if(HRLogicRole.GetInstance().JudgeRolePatiIfEnough(2)){
					HRSceneManager.GetInstance().ShowWaitingScene(true);
					HRLogicRole.GetInstance().SetDelaySaveMainRoleDataFlag(true); 
					// The reply arrives as ReturnIndianaTenInit, which hides the waiting scene and
					// opens HRSceneIndianaTen on success.
					HRLogicIndiana.GetHRLogicIndiana().SendIndianaTen("ReturnIndianaTenInit",mIndianaRpgData[number]);

				}
			}
		}else if(clickBtn.name=="BtnBattle"){
			if(HRSceneManager.GetInstance().JudgeBagIfFullByData()) return;

			int number = 0;
			int.TryParse(clickBtn.transform.parent.name,out number);
			mMainGetWarId=number;

			

			HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
			// When time remains and the row is Type 1, a prompt is shown whose callback name leads
			// to SendIndianaIngLogicOnScenes. Otherwise the loot request is sent at once if the
			// check with 2 passes.
			if(HRLogicIndiana.GetHRLogicIndiana().GetLessTime()>0 && mIndianaRpgData[number].Type==1){
				HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UIPropsLabelTextError3"),"SendIndianaIngLogicOnScenes",string.Empty, string.Empty);

			}else{
				if(HRLogicRole.GetInstance().JudgeRolePatiIfEnough(2)){
					HRLogicIndiana.GetHRLogicIndiana().SendIndianaChipLootData(mIndianaRpgData[number],"ReturnIndianaIngChipLootData");
				}
			}
		}
	} 
}
