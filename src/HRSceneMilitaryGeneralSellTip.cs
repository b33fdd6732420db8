/*
 * Shows a confirmation panel for selling a batch of goods and sends the sale. The list to sell and
 * a sign naming its source (see mSellSign) are read from HRLogicMilitaryGeneral. Each entry gets a
 * cloned tile in a five-column grid, and labels show the entry count and the summed price. BtnSell
 * removes one tile and its entry, then re-lays out the rest a frame later. BtnYes passes the list
 * to the sender that matches the sign, with "ProcessSendSellMainListDatas" as the notification to
 * answer with. That handler posts a return notice for the same sign, closes the scene and shows a
 * prompt.
 */
using System;
using System.Collections; 
using System.Collections.Generic;
using ZalveFen;

public class HRSceneMilitaryGeneralSellTip  : GTScene {

	public UILabel mLabelSell1;
	public UILabel mLabelSell2;

    // the Sign. 1. military general 2.bag goods 3.equipment goods 4.bag2 goods 5.equipment fragment goods
    public int mSellSign = 0;

	public UnityEngine.GameObject mClone = null;
	public UnityEngine.GameObject mItem = null;
	
	/// <summary>
	/// Tile order matches this list, and each tile is named after its index, so a tile name parsed
	/// as an int is the position of its entry here.
	/// </summary>
	protected List<PublicClass.MainSellData> mSellDataList = new List<PublicClass.MainSellData>();

     
	protected override void OnStart()
	{
		base.OnStart();
	}
	
	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		// Stops a removal coroutine still waiting out its frame, so RefreshItem is not reached
		// after the scene is torn down.
		base.StopAllCoroutines();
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
	
	protected override void OnClickUIButton (UnityEngine.GameObject click)
	{
		base.OnClickUIButton(click);
		DealClickUIButton(click);
	}
	
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
		// InitPropsList uses mItem, mClone and both labels, so a refresh needs OnInitSceneData to
		// have found them first.
		InitPropsList();
	}
	
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/Bag/PanelMainSell.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		SetMsgOverFlag(true);
		// Registered here so the name passed to the senders in DealClickUIButton finds
		// ProcessSendSellMainListDatas.
		RegisterMessage();
	}
	
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		// With no loaded UI the fields stay null and no tiles are built.
		if (mUI != null)
        {
			mLabelSell1 = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelMainSell/PanelBg/SpritePanelText/LabelSell1");
			mLabelSell2 = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelMainSell/PanelBg/SpritePanelText/LabelSell2");
			mClone = PublicFunction.GetComponentByLocalPath<UnityEngine.Transform>(gameObject, "PanelMainSell/PanelMove/Items/Clone").gameObject;
			mItem = PublicFunction.GetComponentByLocalPath<UnityEngine.Transform>(gameObject, "PanelMainSell/PanelMove/Items/Item").gameObject;
			InitPropsList();
		}
	}

	//! Message process.
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessSendSellMainListDatas");
	}

	//! Send the item sell process.
	private void ProcessSendSellMainListDatas(Notification ev)
	{
		// Signs 2 and 4 both post ReturnBagSellGoods, and 3 and 5 both post
		// ReturnEquipmentSellGoods. Any other value posts nothing, but the scene is still closed
		// below.
		if(mSellSign == 1)
		{
			NotificationCenter.DefaultCenter().PostNotification(this,"ReturnMilitaryGeneralSellGoods");
		}
		else if(mSellSign == 2)
		{
			NotificationCenter.DefaultCenter().PostNotification(this,"ReturnBagSellGoods");
		}
		else if(mSellSign == 3)
		{
			NotificationCenter.DefaultCenter().PostNotification(this,"ReturnEquipmentSellGoods");
		}
		else if(mSellSign == 4)
		{
			NotificationCenter.DefaultCenter().PostNotification(this,"ReturnBagSellGoods");
		}
		else if(mSellSign == 5)
		{
			NotificationCenter.DefaultCenter().PostNotification(this,"ReturnEquipmentSellGoods");
		}
		
		GTSceneManager.GetInstance().DestoryScene(this);
		string strContent1 = PLocalization.Localize("UIMilitaryGeneralStrengthenMainTextWithCheng3");
		string strTitle = PLocalization.Localize("UIPublicPromptTitlePrompt");
		string strButton = PLocalization.Localize("UIChatSend");
		HRSceneManager.GetInstance().ShowScenePromptText(strTitle, strContent1, string.Empty,string.Empty,string.Empty,strButton, string.Empty,false);
	}
	
	//! Init the clone.
	private void InitPropsList()
	{	
		// Reads the list afresh from the logic object, so removals made with BtnSell are replaced
		// by its current contents.
		mSellSign = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetSellSign();
		mSellDataList = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetSellDataList();
		// Walks backwards so removing a child does not shift the ones still to visit. Clearing the
		// parent drops the tile from childCount at once, because Destroy only takes effect at the
		// end of the frame.
		for (int i = mItem.transform.childCount - 1; i >= 0; i--)
		{
			UnityEngine.GameObject oldItem = mItem.transform.GetChild(i).gameObject;
			oldItem.transform.parent = null;
			UnityEngine.Object.Destroy(oldItem);
		}
		CloneGameObject();
		CalculateTheGrossSale();
	}
	
	//! Refresh the sell item.
	private void RefreshItem()
	{		
		UnityEngine.Transform itembag = mItem.transform;
		for(int i = 0;i < itembag.childCount;i++)
		{
			UnityEngine.GameObject obj = itembag.GetChild(i).gameObject;
			InitItemData(obj, i);
		}
		// Assigns onClick rather than adding to it, so rewiring every collider after each change
		// leaves one handler per button, new clones included.
		UnityEngine.BoxCollider[] button_components = mUI.GetComponentsInChildren<UnityEngine.BoxCollider>();
        foreach (UnityEngine.BoxCollider btn_component in button_components)
        {
        	UIEventListener btnListener=UIEventListener.Get(btn_component.gameObject);
			btnListener.onClick = ClickUIButton;
		}
		
		CalculateTheGrossSale();
	}
	
	//! Calculate the gross sale.
	private void CalculateTheGrossSale()
	{
		// The sum is an int of each entry's Price. For prices 100 and 250 the labels read a count
		// of 2 and a total of 350.
		int grossSale = 0;
		for(int i = 0; i < mSellDataList.Count; i++)
		{
			grossSale += mSellDataList[i].Price;
		}
		
		mLabelSell1.text = PLocalization.Localize("UIMilitaryGeneralStrengthenMainTextWithCheng1").Replace("{0}", mSellDataList.Count.ToString());
		mLabelSell2.text = PLocalization.Localize("UIMilitaryGeneralStrengthenMainTextWithCheng2").Replace("{0}", grossSale.ToString());
	}

	//! Init the clone props list.
	private void CloneGameObject()
	{
		// clone object
		for (int i = 0;i < mSellDataList.Count;i++)
		{
			UnityEngine.GameObject obj = null;
			// mClone is the template tile and mItem is only the container that the clones are
			// parented to.
			obj = UnityEngine.Object.Instantiate(mClone) as UnityEngine.GameObject;
			if (obj != null)
			{
				obj.transform.parent = mItem.transform;
	            obj.transform.localEulerAngles = mItem.transform.localEulerAngles;
				obj.transform.localScale = mItem.transform.localScale;
				InitItemData(obj, i);
			}
		}
		UnityEngine.BoxCollider[] button_components = mUI.GetComponentsInChildren<UnityEngine.BoxCollider>();
        foreach (UnityEngine.BoxCollider btn_component in button_components)
        {
        	UIEventListener btnListener=UIEventListener.Get(btn_component.gameObject);
			btnListener.onClick = ClickUIButton;
		}
	}
	
	//! Init the item data.
	void InitItemData(UnityEngine.GameObject item,int  index)
	{	
		PublicClass.MainSellData psData = mSellDataList[index];
		
		// This name is what CloneItemsWhithIndiana parses to find the entry. RefreshItem renames
		// the tiles after a removal, so the names stay equal to the list indices.
		item.name = index.ToString();
		UnityEngine.Vector3 InitPos = new UnityEngine.Vector3(-260.0f,173.0f,0.0f);      
		float disX = 130.0f;
        float disY = 160.0f;
		// Five tiles per row, 130 apart across and 160 apart down. For index 7, x=2 and y=1, which
		// places the tile at (-260+260, 173-160) = (0, 13).
		int x = index % 5;
        int y = index / 5;
		item.transform.localPosition = InitPos  + new UnityEngine.Vector3(x * disX, -y * disY, 0.0f);
		
        UILabel labelLayKind = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject,"LabelLv");
		UILabel labelPropsNum =  PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject,"LabelNum");	
		UISprite btnProps = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject,"BtnGoodsData");
		UISprite spriteGoodsCase = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject,"SpriteGoodsCase");
		
		int quality = 0;
		int ZhenFa = 0;
		// Only the quality and ZhenFa filled in through ref are used; the returned value is
		// ignored.
		HRLogicDuplicate.GetInstance().GetNameByID( psData.GoodsId, ref quality, ref ZhenFa);
		HRSceneManager.GetInstance().SetPublicIconImage(psData.GoodsId, btnProps, ZhenFa,spriteGoodsCase, quality, true);
		
		// A negative Lv blanks the level label instead of showing a level.
		if( psData.Lv >= 0)
			labelLayKind.text =PLocalization.Localize("UIPublicStringLevelText").Replace("{0}",psData.Lv.ToString());
		else
			labelLayKind.text = string.Empty;
		
		labelPropsNum.text =PLocalization.Localize("UIMilitaryGeneralStrengthenMainTextWithCheng").Replace("{0}",psData.Num.ToString());
	}

	//! Coroutine on one item.
	private IEnumerator CloneItemsWhithIndiana(UnityEngine.GameObject obj)
	{
		int index = 0;
		// The clicked button is a child of the tile, so the index comes from the parent's name. If
		// parsing fails, index stays 0.
		int.TryParse(obj.transform.parent.name, out index);
		// Entries after the removed one move down one place, so the remaining tiles must be
		// renamed and moved.
		mSellDataList.Remove(mSellDataList[index]);
		UnityEngine.Object.Destroy(obj.transform.parent.gameObject);
		
		// Waits a frame so the destroyed tile has left mItem's children. RefreshItem then
		// re-indexes the rest: removing tile 1 of 3 turns the old tile 2 into "1" at the second
		// grid slot.
		yield return 1;
		RefreshItem();		
	}
	
	//! Deal the click event.
	private void DealClickUIButton(UnityEngine.GameObject clickBtn)
	{
		if (DebugLogSwitch)
        {			
			UnityEngine.Debug.Log("Click=" + clickBtn.name);
		}		
		
		if (clickBtn.name.Equals("BtnBack"))
		{	
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		else if(clickBtn.name.Equals("BtnYes"))
		{
			// An empty list shows a warning instead of sending anything.
			if (mSellDataList.Count > 0)
			{
				if(mSellSign ==1)
				{
					HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SendMilitaryGeneralSellBagFragmentGoods(mSellDataList, "ProcessSendSellMainListDatas");
				}
				else if(mSellSign ==2)
				{
					HRLogicBag.GetHRLogicBag().SendBagSellGoods(mSellDataList, "ProcessSendSellMainListDatas");
				}
				else if(mSellSign ==3)
				{
					HRLogicEquipment.GetHRLogicEquipment().SendEquipmentSellBagGoods(mSellDataList, "ProcessSendSellMainListDatas");
				}
				else if(mSellSign ==4)
				{
					HRLogicBag.GetHRLogicBag().SendBag2SellGoods(mSellDataList, "ProcessSendSellMainListDatas");
				}
				else if(mSellSign ==5)
				{
					HRLogicEquipment.GetHRLogicEquipment().SendEquipmentSellBagFragmentGoods(mSellDataList, "ProcessSendSellMainListDatas");
				}
			}
			else
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError6"));
			}
		}	
		else if(clickBtn.name.Equals("BtnSell"))
		{
			StartCoroutine(CloneItemsWhithIndiana(clickBtn));
		}		
	}
}
