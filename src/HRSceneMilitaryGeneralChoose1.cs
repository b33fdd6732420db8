/*
 * A scene that lists military generals so the player can pick one as the main advanced strengthen
 * target. The base scene first loads the prefab path and registers the close notification, then
 * resolves named UI children and hands the filtered general list to a wrap content that fills rows
 * through InitItemData. Picking a row sets the main strengthen id and posts the close
 * notification. Back does the same without picking. DestroyThisGrnrealChooseScene then resets the
 * strengthen ids when a main id is set and destroys the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PublicClass;
using ZalveFen;

public class HRSceneMilitaryGeneralChoose1 : GTScene
{
	protected GameObject mBtnMilitaryData;
	protected GameObject mPanelMove;
	protected GameObject mGameObjectItem;
	protected GameObject mGameObjectItems;
	protected GameObject mGameObjectViews;
	protected UIScrollView mUIScrollView;
	protected UILabel mLabelText1;
	protected UIPanel mPanelFirst;
	/// <summary>
	/// Holds the clip offset the scroll panel had at setup, so InitPropsList(true) can scroll the
	/// list back to its start.
	/// </summary>
	protected Vector2 mMainVector2;
	protected List<MilitaryGeneralData> mListMilitaryGeneralData = new List<MilitaryGeneralData>();
	protected int mMainSellId = 0;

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
		// Also attached as the wrap content's click callback, so both paths share one handler.
		DealClickUIButton(click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/MilitaryGeneral/PanelMilitaryGeneraChoose.prefab");		
	}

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
			// Without includeInactive, only active children are searched. If two children share a
			// name, the last one found wins.
			Transform[] mListTransform = mUI.GetComponentsInChildren<Transform>();
			for (int i = 0; i < mListTransform.Length; i++)
			{
				if (mListTransform[i].gameObject.name == "Items")
				{
					mGameObjectItems = mListTransform[i].gameObject;
				}
				else if (mListTransform[i].gameObject.name == "PanelMove")
				{
					mPanelMove = mListTransform[i].gameObject;
				}				
				else if (mListTransform[i].gameObject.name == "LabelText1")
				{
					mLabelText1 = mListTransform[i].GetComponent<UILabel>();
				}
				else if (mListTransform[i].gameObject.name == "LabelTitle")
				{
					mListTransform[i].GetComponent<UILabel>().text = PLocalization.Localize("UIMilitaryChooseGeneralUplevelLv");
				}
				else if (mListTransform[i].gameObject.name == "BtnMilitaryData")
				{
					mBtnMilitaryData = mListTransform[i].gameObject;
					// The row template is the button's parent. The scroll view is captured only in
					// this branch, and the panel lookup after the loop reads it, so the prefab
					// needs an active BtnMilitaryData.
					mGameObjectItem = mListTransform[i].transform.parent.gameObject;
					if(mUI.GetComponentInChildren<UIScrollView>() != null)
					{
						mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
						mGameObjectViews = mUIScrollView.gameObject;
					}
				}
			}

			mPanelFirst = mGameObjectViews.GetComponent<UIPanel>();
			mMainVector2 = mPanelFirst.clipOffset;
			InitPropsList(true);
		}
	}
	
	void RegisterMessage()
	{
		// The registered name equals the method DestroyThisGrnrealChooseScene. Both the back click
		// and a row pick post this name to close the scene.
		NotificationCenter.DefaultCenter().AddObserver(this, "DestroyThisGrnrealChooseScene");
	}
	
	void DestroyThisGrnrealChooseScene()
	{
		// A main id above zero means a general was chosen. Every entry of the strengthen list is
		// then passed to ChangeMainAdvancedMilitaryStrengthenId with false, and listeners are told
		// to rebuild their choice.
		if(HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryStrengthenId() > 0)
		{
			List<MilitaryGeneralStrengthenData> mListMilitaryGeneralStrengthenData =  HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralStrengthenData();
			for(int i = 0; i < mListMilitaryGeneralStrengthenData.Count; i++)
			{
				HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(false, mListMilitaryGeneralStrengthenData[i].Id);
			}
			NotificationCenter.DefaultCenter().PostNotification(null, "InitMilitaryGeneralStrengthenDataChoose");
		}
		
		GTSceneManager.GetInstance().DestoryScene(this);
	}

	void InitPropsList(bool bol)
	{
		// Removing the SpringPanel stops any running spring motion, so it cannot pull the panel
		// away from the reset offset.
		SpringPanel springPanel = mGameObjectViews.GetComponent<SpringPanel>();
		if (springPanel != null)
		{
			UnityEngine.Object.Destroy(springPanel);
		}
		if (bol)
		{
			mPanelFirst.clipOffset = mMainVector2;
			// A full reset restores the saved clip offset and puts the moving panel back at its
			// fixed start position.
			mPanelMove.transform.localPosition = new Vector3(0, -29, 0);
		}
		
		InitData();
		
		int mInt = mListMilitaryGeneralData.Count;
		
		// The guide step is first asked with no target. If it is shown, the waiting scene covers
		// the list until ItemMoveFinishBack finds the first row.
		bool HaveNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1036, null, Vector2.zero, false, false);
		if (HaveNoviceGuide)
		{
			HRSceneManager.GetInstance().ShowWaitingScene(true, false);
		}
		
		JALTENORWrapContent mJALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();
		// One slot per filtered general. The wrap content calls InitItemData with each visible row
		// and its index.
		mJALTENORWrapContent.maxNum = mInt;
		mJALTENORWrapContent.first = 0;
		mJALTENORWrapContent.updateItemCallback = new JALTENORWrapContent.Callback(InitItemData);
		mJALTENORWrapContent.moveEffectFinishCallback = new JALTENORWrapContent.Callback(ItemMoveFinishBack);
		mJALTENORWrapContent.clickCallback = DealClickUIButton;
		mJALTENORWrapContent.Reset(bol, true);
	}
	
	void ItemMoveFinishBack(GameObject item, int index)
	{
		// Only the first row anchors guide step 1036, sized to that row's collider. Dragging on it
		// is turned off so the list cannot be scrolled away during the guide.
		if(index == 0)
		{
			bool HaveNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1036, item.transform, item.GetComponentInChildren<BoxCollider>().size, false, true);
			
			if(HaveNoviceGuide)
			{
				UIDragScrollView mUIDragScrollView = item.GetComponentInChildren<BoxCollider>().GetComponent<UIDragScrollView>();
				if(mUIDragScrollView != null)
				{
					mUIDragScrollView.enabled = false;
				}
				HRSceneManager.GetInstance().ShowWaitingScene(false);
			}
		}
	}
	
	public void InitData()
	{
		mListMilitaryGeneralData.Clear();
		mListMilitaryGeneralData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(1, 1);
		for(int i = 0; i < mListMilitaryGeneralData.Count; i++)
		{
			// Entries with GeneralId of 99990 or more are dropped. The i-- keeps the next element
			// from being skipped after the shift: for [A, 99991, B], removal at i=1 resets i to 0,
			// and the loop then reads B at 1.
			if(mListMilitaryGeneralData[i].GeneralId >= 99990)
			{
				mListMilitaryGeneralData.Remove(mListMilitaryGeneralData[i]);
				i--;
			}
		}
	}

	void InitItemData(GameObject item, int index)
	{
		if (item == null)
		{
			return;
		}

		// The row is named with its list index. The click handler parses this name back to find
		// the general.
		item.name = index + "";
		MilitaryGeneralData mLoginMilitaryGeneral = null;
		
		mLoginMilitaryGeneral = mListMilitaryGeneralData[index];
		// Star minus one, floored at 1, gives the colour and frame grade. For example, Star 4
		// gives 3, while Star 1 or 2 gives 1.
		int mInt = mLoginMilitaryGeneral.Star-1;
		if(mInt <= 1)
		{
			mInt = 1;
		}
		
		if (DebugLogSwitch)
		{
			Debug.Log("mLoginMilitaryGeneral == " + mLoginMilitaryGeneral.GeneralId);
		}

		UISprite backSprite = null;
		UILabel backLabel = null;
		UISprite mMilitaryGeneralSpirte = null;
		UILabel chooseLabel = null;
		GameObject mSpriteRedEquipmentObj = null;
		
		// Inactive children are included so hidden parts such as the hook or the red marker can
		// still be found and toggled.
		Transform[] mListTransform = item.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < mListTransform.Length; i++)
		{
			if (mListTransform[i].name == "SpriteHook")
			{
				// The tick shows only on the row whose Id equals the current main advanced
				// strengthen id.
				if(HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryStrengthenId() == mLoginMilitaryGeneral.Id)
				{
					mListTransform[i].GetComponent<UISprite>().enabled = true;
				}
				else
				{
					mListTransform[i].GetComponent<UISprite>().enabled = false;
				}
			}
			else if (mListTransform[i].name == "LabelName")
			{
				mListTransform[i].GetComponent<UILabel>().text = mLoginMilitaryGeneral.Name;
				HRSceneManager.GetInstance().SetPublicLabelColor(mListTransform[i].GetComponent<UILabel>(), mInt);
			}
			else if (mListTransform[i].gameObject.name == "GroupData")
			{		
				HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryCardData(mListTransform[i].gameObject, mLoginMilitaryGeneral.Id);
			}
			else if (mListTransform[i].gameObject.name == "SpriteType")
			{
				backSprite = mListTransform[i].GetComponent<UISprite>();
			}
			else if (mListTransform[i].gameObject.name == "LabelType")
			{
				backLabel = mListTransform[i].GetComponent<UILabel>();
			}
			else if (mListTransform[i].gameObject.name == "LabelGrade")
			{					
				chooseLabel = mListTransform[i].GetComponent<UILabel>();
			}
			else if (mListTransform[i].gameObject.name == "BtnGoodsData")
			{
				mMilitaryGeneralSpirte = mListTransform[i].GetComponent<UISprite>();
			}
			else if (mListTransform[i].gameObject.name == "SpriteRedEquipment")
			{
				mSpriteRedEquipmentObj = mListTransform[i].gameObject;
			}
		}
		
		// A positive LvUp shows as a suffix, for example 2 shows "+2". Zero or less clears the
		// label.
		if(mLoginMilitaryGeneral.LvUp > 0)
		{
			chooseLabel.text = string.Format("+{0}", mLoginMilitaryGeneral.LvUp);
		}
		else
		{
			chooseLabel.text = string.Empty;
		}
		
		int mGeneralIconId = HRLogicTips.GetInstance().GetPropsImageIDForID(mLoginMilitaryGeneral.GeneralId, MakeAssetType.PropIcon);
		if(mLoginMilitaryGeneral.GeneralId >= 99990)
		{
			HRSceneManager.GetInstance().SetPublicIconType(backSprite, backLabel, 9);
			mGeneralIconId = HRLogicRole.GetInstance().GetRoleIconImageId(HRLogicRole.GetInstance().GetRoleSexById(mLoginMilitaryGeneral.GeneralId), mLoginMilitaryGeneral.Star);
		}
		else if(mLoginMilitaryGeneral.Moster == 1)
		{
			HRSceneManager.GetInstance().SetPublicIconType(backSprite, backLabel, 10);
		}
		else
		{
			HRSceneManager.GetInstance().SetPublicIconType(backSprite, backLabel, 3);
		}


		// A nonzero GeneralBattle shows the red equipment marker. Zero hides it.
		if (mLoginMilitaryGeneral.GeneralBattle != 0)
		{
			NGUITools.SetActive(mSpriteRedEquipmentObj, true);
		}
		else
		{
			NGUITools.SetActive(mSpriteRedEquipmentObj, false);
		}
		
		HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryCard(mMilitaryGeneralSpirte, mLoginMilitaryGeneral.GeneralId, mGeneralIconId, mInt, mLoginMilitaryGeneral.Lv, mLoginMilitaryGeneral.Camp);
		
	}
	
	void DealClickUIButton(GameObject clickBtn)
	{
		if (DebugLogSwitch)
		{
			Debug.Log("Click=" + clickBtn.name);
			
		}
		else
		{
			if (clickBtn.name.Equals("BtnBack"))
			{
				NotificationCenter.DefaultCenter().PostNotification(null, "DestroyThisGrnrealChooseScene");
			}
		}

		// The goods button sits two levels below the row, so the grandparent name carries the
		// index. If TryParse fails, msg stays 0 and the first entry's tips open.
		if (clickBtn.name == "BtnGoodsData")
		{
			bool HaveNoviceGuide = HRLogicNoviceGuide.GetInstance().HaveNoviceGuide();
			// Tips stay closed while any novice guide is running.
			if (!HaveNoviceGuide)
			{
				int msg=0;
				Int32.TryParse(clickBtn.transform.parent.parent.name, out msg);
				
				if (DebugLogSwitch)
				{
					Debug.Log("使用的物体ID = " + msg + "物体名字叫" + msg);
				}
				
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.General, mListMilitaryGeneralData[msg].GeneralId, 1);
			}
		}
		else if (clickBtn.name == "BtnMilitaryData")
		{
			int msg=0;
			// This button's direct parent is the row. A row named "3" selects
			// mListMilitaryGeneralData[3].
			Int32.TryParse(clickBtn.transform.parent.name, out msg);
			if (DebugLogSwitch)
			{
				Debug.Log("使用的物体ID = " + msg + "物体名字叫" + msg);
			}

			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMainAdvancedMilitaryStrengthenId(mListMilitaryGeneralData[msg].Id);
			// The main id is now above zero, so the close handler clears the strengthen selections
			// before destroying the scene.
			NotificationCenter.DefaultCenter().PostNotification(null, "DestroyThisGrnrealChooseScene");
		}
	}
}
