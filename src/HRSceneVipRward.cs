/*
 * Shows a VIP reward panel: the player's current and next VIP level, the experience still needed
 * to reach the next level, and a row of reward item cells. OnInitSceneData finds the labels and
 * the item template by their local paths, then calls InitDataVip. InitDataVip reads the VIP level
 * and experience, fills the labels, and builds the cells. A player at level 0 with no experience
 * sees entries from the VIP list data; every other player sees the four items of a shop gift
 * chosen by level. Each cell is named "id-count", and DealClickUIButton splits that name to open
 * an item tips popup.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;
using PublicClass;

public class HRSceneVipRward : GTScene {

	protected GameObject mBtnGroup;
	protected UILabel mLabelGift2;
	protected GameObject mItem;
	protected GameObject mGroup;
	protected GameObject mGroups;
	
	protected UILabel mLabelChange;
	protected UILabel mLabelGift;
	protected UILabel mLabelExp;
	protected UISprite mSpriteChang;
	protected GameObject mBtnClose;
	protected GameObject mBtnCheck;
	/// <summary>
	/// Current VIP level read in InitDataVip; the value 10 is handled as its own case for the
	/// labels and the gift lookup.
	/// </summary>
	protected int mLeve;
	protected int mExps;
	protected UILabel mLableFastLevel;
	protected UILabel mLableLastLevel;
	/// <summary>
	/// LevelsExp of the vipDic entry whose index equals mLeve; if no index matches, it keeps its
	/// earlier value (0 until first set).
	/// </summary>
	protected int mLeveExp;
	/// <summary>
	/// Entries laid out only by the level 0 / zero-experience branch of InitDataVip.
	/// </summary>
	protected List<GiftPackData> mLiss  = new List<GiftPackData>();
	protected List<ShopGiftXmlInfo> mList = new List<ShopGiftXmlInfo>();
	

	protected override void OnStart() {
		base.OnStart ();
		
		if( DebugLogSwitch ) {
		}
	}
	
	protected override void OnOnDestroy () {
		base.OnOnDestroy ();
		// Stops any coroutines still running on this component when the scene is destroyed.
		StopAllCoroutines();
	}
	
	protected override void OnUpdate () {
		base.OnUpdate ();
	}
	
	protected override void OnLateUpdate() {
		base.OnLateUpdate ();
	}
	
	protected override void OnSecondUpdate() {
		base.OnSecondUpdate ();
	}
	
	protected override void OnClickUIButton(GameObject click) {
		base.OnClickUIButton (click);
		
		DealClickUIButton (click);
	}

	protected override void OnRefreshData() {
		base.OnRefreshData ();
		// Both lists are emptied; InitDataVip later replaces mLiss with fresh list data.
		mLiss.Clear ();
		mList.Clear ();
	}
	
	protected override void OnInitScenePath() {
		base.OnInitScenePath ();
		SetScenePath( "UI/VIP/PanelRward.prefab" );

	}
	
	protected override void OnInitMsgData() {
		base.OnInitMsgData ();
		RegisterMessage ();
		SetMsgOverFlag( true );
	}
	
	protected override void OnInitSceneData() {
		base.OnInitSceneData ();
		// The lookups run only when mUI exists, but InitDataVip below runs either way and writes
		// to these labels.
		if( mUI != null ) {
			mGroup = PublicFunction.GetComponentByLocalPath<Transform>( gameObject, "PanelRward/PanelFiont/Groups/Group").gameObject;
			mLabelGift = PublicFunction.GetComponentByLocalPath<UILabel>( gameObject, "PanelRward/PanelBack/LabelGift");								
			mLabelGift2 = PublicFunction.GetComponentByLocalPath<UILabel>( gameObject, "PanelRward/PanelBack/LabelGift2");
			mGroups = PublicFunction.GetComponentByLocalPath<Transform>( gameObject, "PanelRward/PanelFiont/Groups").gameObject;
			mLableFastLevel = PublicFunction.GetComponentByLocalPath<UILabel>( gameObject, "PanelRward/PanelBack/LabelFastLevel");
			mLableLastLevel = PublicFunction.GetComponentByLocalPath<UILabel>( gameObject, "PanelRward/PanelBack/LabelLastLevel");
		}
		InitDataVip ();
	}
	
	private void RegisterMessage() {
	}
	
	/// <summary>
	/// Example: at level 2 with 150 experience, if vipDic[2].LevelsExp is 300, the labels show 150
	/// still needed, level 2 as current and 3 as next.
	/// </summary>
	private void InitDataVip(){
		mLeve = HRLogicVip.GetInstance ().GetVIPLevel ();
		mExps = HRLogicVip.GetInstance ().GetVIPExp ();
		List<VipDic> vipDic = new List<VipDic> ();
		vipDic = HRXmlVip.GetInstance ().GetVipDic ();
		for (int i=0; i<vipDic.Count; i++) {
			if(mLeve == i){
				mLeveExp = vipDic[i].LevelsExp;
			}
		}

		mLabelGift2.text = PLocalization.Localize ("UIRechargeLable6").Replace("{0}",(mLeve +1).ToString ());
		mLabelGift.text = PLocalization.Localize ("UIRechargeLable13").Replace("{0}",(mLeveExp - mExps).ToString ());
		mLableFastLevel.text = PLocalization.Localize ("UIVIPLable1").Replace("{0}", mLeve.ToString());
		mLableLastLevel.text = PLocalization.Localize ("UIVIPLable1").Replace("{0}", (mLeve + 1).ToString());

		// At level 10 all four labels show 10 instead of the remaining experience and the next
		// level.
		if (mLeve == 10) {
			mLabelGift.text = PLocalization.Localize ("UIRechargeLable13").Replace("{0}",(10).ToString ());
			mLabelGift2.text = PLocalization.Localize ("UIRechargeLable6").Replace("{0}",(10).ToString ());
			mLableFastLevel.text = PLocalization.Localize ("UIVIPLable1").Replace("{0}", (10).ToString());
			mLableLastLevel.text = PLocalization.Localize ("UIVIPLable1").Replace("{0}", (10).ToString());
		}

		mLiss = HRXmlVip.GetInstance ().GetListData ();
		// 20030 is the fallback. The loop replaces it with 20031 + level for levels 0–9 (level 3
		// gives 20034) or with 20040 at level 10, so a level outside 0–10 keeps 20030.
		ShopGiftXmlInfo giftInfo = HRXmlShop.GetInstance ().GetGiftXmlInfoBuyID (20030);

		for (int i=0; i<11; i++) {
			if( mLeve == i && mLeve < 10){
				giftInfo = HRXmlShop.GetInstance ().GetGiftXmlInfoBuyID (20031 + i);
			}
			if(mLeve == 10){
				giftInfo = HRXmlShop.GetInstance ().GetGiftXmlInfoBuyID (20040);
			}
		}
		PublicFunction.DestoryTargeAllChildren (mGroups, mGroup);
		// The template is made active first because Instantiate copies the active state, so the
		// clones begin visible.
		NGUITools.SetActive (mGroup, true);	
		// New-player layout maps list index to slot: 0→1, 1→3, 2→2, 3→0, then index i→slot i. Slot
		// 0 fills the template itself instead of a clone.
		if (mLeve == 0 && mExps == 0) {
			for (int i=0; i<mLiss.Count; i++) {
				if(i == 0){
					BuildGoods(mGroup, 1, mLiss[0]);
				}else if(i == 1){
					BuildGoods(mGroup, 3, mLiss[1]);
				}else if(i == 2){
					BuildGoods(mGroup, 2, mLiss[2]);
				}else if(i == 3){
					BuildGoods(mGroup, 0, mLiss[3]);
				}else{BuildGoods(mGroup, i, mLiss[i]);}
			}
		}else {	
			// The four gift items go to slots 1–4, so every one is a clone; the template is then
			// hidden because it holds no item.
			BuildGoodss(mGroup, 1, giftInfo.ID1, giftInfo.Numb1);
			BuildGoodss(mGroup, 2, giftInfo.ID2, giftInfo.Numb2);
			BuildGoodss(mGroup, 3, giftInfo.ID3, giftInfo.Numb3);
			BuildGoodss(mGroup, 4, giftInfo.ID4, giftInfo.Numb4);
			NGUITools.SetActive (mGroup, false);
		}
	}

	/// <summary>
	/// Fills one item cell with a name, count, icon and quality frame. With num &gt; 0 it copies
	/// obj under the same parent and takes its rotation and scale; with num 0 it writes into obj
	/// itself.
	/// </summary>
	void BuildGoods(GameObject obj, int num, GiftPackData data){
		UISprite spriteGoods = null;
		UISprite spriteQulity = null;
		UILabel labelName = null;

		PropsData propsData = HRXmlProps.GetInstance().GetPropsDataForID(data.GoodsId);
		EquipmentData equipData = HRXmlEquipment.GetInstance ().GetEquipmentDataforID (data.GoodsId);
		
		GameObject go;
		
		if (num > 0) {
			go = (GameObject)GameObject.Instantiate(obj);
			go.name = obj.ToString();
			go.transform.parent = obj.transform.parent;
			go.transform.localEulerAngles = obj.transform.localEulerAngles;
			go.transform.localScale = obj.transform.localScale;
		}else {
			go = obj;
		}
		// For example, item 20001 with count 5 is named "20001-5", and the click handler reads
		// that back from the button's parent name.
		go.name = string.Format("{0}{1}{2}", data.GoodsId.ToString(), "-", data.GoodsNum.ToString());
		Transform[] trans = go.GetComponentsInChildren<Transform>(true);
		foreach(var c in trans) {
			if(c.gameObject.name == "LabelGoodsName") {
				labelName = c.transform.GetComponent<UILabel>();
				// IDs 10000–16000 use equipment data and 20000–24004 use props data; any other ID
				// leaves the name label and the icon unchanged.
				if (data.GoodsId >= 10000 && data.GoodsId <= 16000) {
					labelName.text = equipData.EquipName;
					HRSceneManager.GetInstance().SetPublicLabelColor(labelName, equipData.Quality);
				}else if(data.GoodsId >= 20000 && data.GoodsId <= 24004){
					// With zero experience, item 24002 shows a localized name instead of its props
					// name and gets an empty count label.
					if(mExps == 0){
						if(data.GoodsId == 24002){
							labelName.text = PLocalization.Localize("UIRechargeLable10");
							HRSceneManager.GetInstance().SetPublicLabelColor(labelName, propsData.Quality);
						}else{
							labelName.text = propsData.Name;
							HRSceneManager.GetInstance().SetPublicLabelColor(labelName, propsData.Quality);}
					}else{
						labelName.text = propsData.Name;
						HRSceneManager.GetInstance().SetPublicLabelColor(labelName, propsData.Quality);}
				}
			}else if(c.gameObject.name == "LabelNum") {
				if(mExps == 0){
					if(data.GoodsId == 24002){
						c.GetComponent<UILabel>().text = null;
					}else{
						c.GetComponent<UILabel>().text = data.GoodsNum.ToString();}
				}else{
					c.GetComponent<UILabel>().text = data.GoodsNum.ToString();}

			}else if(c.gameObject.name == "SpriteGoods") {
				spriteGoods = c.GetComponent<UISprite>();
			}else if(c.gameObject.name == "SpriteQulity") {
				spriteQulity = c.GetComponent<UISprite>();
			}
		}
		if (data.GoodsId >= 10000 && data.GoodsId <= 16000) {
			int index = HRLogicTips.GetInstance().GetPropsImageIDForID(data.GoodsId, MakeAssetType.PropIcon);
			HRSceneManager.GetInstance().SetPublicIconImage(data.GoodsId, spriteGoods, index, spriteQulity, equipData.Quality, true);
		}else if(data.GoodsId >= 20000 && data.GoodsId <= 24004){
			int index = HRLogicTips.GetInstance().GetPropsImageIDForID(data.GoodsId, MakeAssetType.PropIcon);
			HRSceneManager.GetInstance().SetPublicIconImage(data.GoodsId, spriteGoods, index, spriteQulity, propsData.Quality, true);
			HRSceneManager.GetInstance().SetPublicLabelColor(labelName, propsData.Quality);
		}
		// Slot spacing is 130 units: slot 0 sits at x = -200, slot 1 at -70 and slot 3 at 190.
		go.transform.localPosition = new Vector3(130 * num-200, -45, 0);			
		// Every collider in the cell, including inactive ones, sends its clicks to ClickUIButton.
		BoxCollider[] btnTrans = go.GetComponentsInChildren<BoxCollider>(true);		
		foreach(var c in btnTrans) {
			UIEventListener uiEventListener = UIEventListener.Get(c.gameObject);
			uiEventListener.onClick = ClickUIButton;
		}
	}
	
	/// <summary>
	/// Does the same as BuildGoods but takes the id and count directly, without the 24002 case.
	/// Slots sit 120 apart, so slots 1–4 land at x = -180, -60, 60 and 180.
	/// </summary>
	void BuildGoodss(GameObject obj, int num, int ids, int nums){
		UISprite spriteGoods = null;
		UISprite spriteQulity = null;
		UILabel labelName = null;
		
		PropsData propsData = HRXmlProps.GetInstance().GetPropsDataForID(ids);
		EquipmentData equipData = HRXmlEquipment.GetInstance ().GetEquipmentDataforID (ids);
		
		GameObject go;
		
		if (num > 0) {
			go = (GameObject)GameObject.Instantiate(obj);
			go.name = obj.ToString();
			go.transform.parent = obj.transform.parent;
			go.transform.localEulerAngles = obj.transform.localEulerAngles;
			go.transform.localScale = obj.transform.localScale;
		}else {
			go = obj;
		}
		go.name = string.Format("{0}{1}{2}", ids.ToString(), "-", nums.ToString());
		Transform[] trans = go.GetComponentsInChildren<Transform>(true);
		foreach(var c in trans) {
			if(c.gameObject.name == "LabelGoodsName") {
				labelName = c.GetComponent<UILabel>();
				if (ids >= 10000 && ids <= 16000) {
					labelName.text = equipData.EquipName;
					HRSceneManager.GetInstance().SetPublicLabelColor(labelName, equipData.Quality);
				}else if(ids >= 20000 && ids <= 24004){
					labelName.text = propsData.Name;
					HRSceneManager.GetInstance().SetPublicLabelColor(labelName, propsData.Quality);
				}
			}else if(c.gameObject.name == "LabelNum") {
				c.GetComponent<UILabel>().text = nums.ToString();
			}else if(c.gameObject.name == "SpriteGoods") {
				spriteGoods = c.GetComponent<UISprite>();
			}else if(c.gameObject.name == "SpriteQulity") {
				spriteQulity = c.GetComponent<UISprite>();
			}
		}
		if (ids >= 10000 && ids <= 16000) {
			int index = HRLogicTips.GetInstance().GetPropsImageIDForID(ids, MakeAssetType.PropIcon);
			HRSceneManager.GetInstance().SetPublicIconImage(ids, spriteGoods, index, spriteQulity, equipData.Quality, true);
		}else if(ids >= 20000 && ids <= 24004){
			int index = HRLogicTips.GetInstance().GetPropsImageIDForID(ids, MakeAssetType.PropIcon);
			HRSceneManager.GetInstance().SetPublicIconImage(ids, spriteGoods, index, spriteQulity, propsData.Quality, true);
		}

		go.transform.localPosition = new Vector3(120 * num-300, -42, 0);			
		BoxCollider[] btnTrans = go.GetComponentsInChildren<BoxCollider>(true);		
		foreach(var c in btnTrans) {
			UIEventListener uiEventListener = UIEventListener.Get(c.gameObject);
			uiEventListener.onClick = ClickUIButton;
		}
	}
	
	/// <summary>
	/// Picks the action by the name of the clicked object; any other name does nothing.
	/// </summary>
	private void DealClickUIButton( GameObject clickBtn ) {
		if (DebugLogSwitch)
			Debug.Log("Click=" + clickBtn.name);
		if (clickBtn.name.Equals ("BtnClose")) {
			GTSceneManager.GetInstance().DestoryScene(this);
		}else if (clickBtn.name.Equals ("BtnGetTask")) {
			// The scene is closed first, then the main VIP scene is opened.
			GTSceneManager.GetInstance().DestoryScene(this);
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneVip), PANELTYPE.PanelBoxNoEffect, true, null, true);
		}else if (clickBtn.name.Equals("BtnGroup")) {
			int id = 0;
			int num = 0;
			// A cell name such as "20001-5" gives id 20001 and count 5; TryParse leaves 0 for a
			// part that does not parse, and a count of 0 is shown as 1.
			string[] str = clickBtn.transform.parent.name.Split('-');
			int.TryParse(str[0], out id);
			int.TryParse(str[1], out num);
			if (num == 0) {
				num = 1;
			}
			HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Home, id, num);
		}
	}

}
