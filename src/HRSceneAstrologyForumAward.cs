/*
 * Shows the astrology-forum reward panel: ten award slots, each with a star requirement, a name,
 * an icon, a quality frame and a status. The flow is as follows. OnInitMsgData registers two
 * notification observers and asks HRLogicAstrologyForum to open the reward data. The init callback
 * marks the message phase done. OnInitSceneData then caches widgets by object name and fills every
 * slot through StarInitData. A click on the award button sends a receive request. When that
 * request succeeds, ReInitData updates only each slot's status. The close button notifies
 * listeners and destroys the scene.
 */
using System;
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;

public class HRSceneAstrologyForumAward : GTScene
{
	private UILabel mLabelNowStarNum;

	/// <summary>
	/// Set true while filling slots when any award reports IsReceive 1, and cleared after a receive
	/// request is sent; DealClickUIButton uses it to decide whether a full bag may block the
	/// request.
	/// </summary>
	protected bool mIsReceive;

	private BoxCollider mNoviceAwards;

	private BoxCollider mNoviceClose;

	/// <summary>
	/// Each widget array has 11 slots, but only indices 1 to 10 are filled, matching objects
	/// suffixed 1 to 10 and award dictionary keys 1 to 10; index 0 stays null.
	/// </summary>
	private UILabel[] mLabelAwardsNameList = new UILabel[11];

	private UILabel[] mLabelHaveReceivedList = new UILabel[11];

	private UILabel[] mLabelStarList = new UILabel[11];

	private UISprite[] mSpriteAwardsIconList = new UISprite[11];

	private UISprite[] mSpriteAwardsQualityList = new UISprite[11];

	private UISprite[] mAwardsEffectList = new UISprite[11];

	private GameObject[] mAwardsTipsList = new GameObject[11];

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
		DealClickUIButton(click);
	}

	/// <summary>
	/// A refresh repeats the whole widget lookup by name and then refills every slot from the award
	/// dictionary.
	/// </summary>
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
		OnInitSceneData();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/AstrologyForum/PanelAstrologyForumAward.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		// Observers must be registered before the request is sent, because the request names the
		// init notification as its reply.
		RegisterMessage();
		HRLogicAstrologyForum.GetInstance().SendOpenAstrologyReward("ReturnAstrologyForumDataAwardInitBack");
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (mUI != null)
		{
			// Every collider routes its clicks to ClickUIButton; the award and close colliders are
			// also kept because the novice guide highlights them by transform and size.
			BoxCollider[] componentsInChildren = mUI.GetComponentsInChildren<BoxCollider>(true);
			foreach (BoxCollider boxCollider in componentsInChildren)
			{
				UIEventListener uIEventListener = UIEventListener.Get(boxCollider.gameObject);
				uIEventListener.onClick = ClickUIButton;
				if (boxCollider.gameObject.name == "BtnAwards")
				{
					mNoviceAwards = boxCollider;
				}
				else if (boxCollider.gameObject.name == "BtnClose")
				{
					mNoviceClose = boxCollider;
				}
			}
			UILabel[] componentsInChildren2 = mUI.GetComponentsInChildren<UILabel>(true);
			foreach (UILabel uILabel in componentsInChildren2)
			{
				// Widgets are matched by numeric suffix, e.g. an object named LabelStar3 is stored
				// in mLabelStarList[3].
				for (int j = 1; j < 11; j++)
				{
					if (uILabel.gameObject.name == $"LabelAwardsName{j.ToString()}")
					{
						mLabelAwardsNameList[j] = uILabel;
					}
				}
				for (int k = 1; k < 11; k++)
				{
					if (uILabel.gameObject.name == $"LabelHaveReceived{k.ToString()}")
					{
						mLabelHaveReceivedList[k] = uILabel;
					}
				}
				for (int l = 1; l < 11; l++)
				{
					if (uILabel.gameObject.name == $"LabelStar{l.ToString()}")
					{
						mLabelStarList[l] = uILabel;
					}
				}
				if (uILabel.gameObject.name == "LabelNowStarNum")
				{
					mLabelNowStarNum = uILabel;
				}
			}
			UISprite[] componentsInChildren3 = mUI.GetComponentsInChildren<UISprite>(true);
			foreach (UISprite uISprite in componentsInChildren3)
			{
				for (int n = 1; n < 11; n++)
				{
					if (uISprite.gameObject.name == $"SpriteAwardsIcon{n.ToString()}")
					{
						mSpriteAwardsIconList[n] = uISprite;
					}
					else if (uISprite.gameObject.name == $"SpriteAwardsQuality{n.ToString()}")
					{
						mSpriteAwardsQualityList[n] = uISprite;
					}
					else if (uISprite.gameObject.name == $"SpriteAwardsEffect{n.ToString()}")
					{
						mAwardsEffectList[n] = uISprite;
						// Effect sprites use the shared flash atlas and a looping frame animation;
						// settings are applied only when the component is first added, while the
						// frame name and prefix are set each time.
						mAwardsEffectList[n].atlas = GTResourceManager.GetPublicIconFlashEffectAtlas();
						JALTENORSpriteAnimation jalteNorSpriteAnimation = mAwardsEffectList[n].gameObject.GetComponent<JALTENORSpriteAnimation>();
						if (jalteNorSpriteAnimation == null)
						{
							jalteNorSpriteAnimation = mAwardsEffectList[n].gameObject.AddComponent<JALTENORSpriteAnimation>();
							jalteNorSpriteAnimation.FPS = 10;
							jalteNorSpriteAnimation.LoopType = JALTENORSpriteAnimation.LOOPTYPE.Loop;
							jalteNorSpriteAnimation.Snap = true;
							jalteNorSpriteAnimation.MultiAtlas = false;
						}
						mAwardsEffectList[n].spriteName = "baise_00000.png";
						jalteNorSpriteAnimation.namePrefix = "baise_";
						mAwardsEffectList[n].PMakePixelPerfect();
					}
				}
			}
			Transform[] componentsInChildren4 = mUI.GetComponentsInChildren<Transform>(true);
			foreach (Transform transform in componentsInChildren4)
			{
				for (int num = 1; num < 11; num++)
				{
					if (transform.gameObject.name == $"Awards{num.ToString()}")
					{
						mAwardsTipsList[num] = transform.gameObject;
					}
				}
			}
		}
		// StarInitData reads every cached slot widget for indices 1 to 10, so the prefab must
		// contain all of them.
		StarInitData();
	}

	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAstrologyForumDataAwardInitBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAstrologyForumDataAwardRefreshBack");
	}

	private void ReturnAstrologyForumDataAwardInitBack(Notification ev)
	{
		SetMsgOverFlag(true);
	}

	private void ReturnAstrologyForumDataAwardRefreshBack(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		if (resultData != null && resultData.Result == 0)
		{
			ReInitData();
		}
	}

	private void StarInitData()
	{
		mLabelNowStarNum.text = string.Format(PLocalization.Localize("UIAstrologyForumNowStar"), HRLogicAstrologyForum.GetInstance().GetStarNum().ToString());
		// The dictionary must hold keys 1 to 10; a missing key throws KeyNotFoundException.
		Dictionary<int, PublicClass.AstrologyForumAward> astrologyAwardDic = HRLogicAstrologyForum.GetInstance().GetAstrologyAwardDic();
		for (int i = 1; i < 11; i++)
		{
			// Renaming the slot object to its award ID lets DealClickUIButton recover the ID by
			// parsing a clicked child's parent name.
			mAwardsTipsList[i].gameObject.name = astrologyAwardDic[i].AwardID.ToString();
			mLabelStarList[i].text = $"{astrologyAwardDic[i].StarNum.ToString()}{PLocalization.Localize("UIAstrologyForumStar")}";
			int num = 0;
			if (astrologyAwardDic[i].AwardNum != 0)
			{
				num = astrologyAwardDic[i].AwardNum;
			}
			int qualityID = 0;
			int iconid;
			int num2 = (iconid = 0);
			// IDs from 10000 to 19999 are looked up in the equipment table and IDs from 20000 to
			// 29999 in the props table; any other ID leaves quality and both icon values at 0.
			if (astrologyAwardDic[i].AwardID >= 10000 && astrologyAwardDic[i].AwardID < 20000)
			{
				if (num > 1)
				{
					// A count is appended only when it is above 1: props ID 20005 with AwardNum 3
					// shows the prop name followed by 3.
					mLabelAwardsNameList[i].text = $"{HRXmlEquipment.GetInstance().GetEquipmentDataforID(astrologyAwardDic[i].AwardID).EquipName}{num}";
				}
				else
				{
					mLabelAwardsNameList[i].text = HRXmlEquipment.GetInstance().GetEquipmentDataforID(astrologyAwardDic[i].AwardID).EquipName;
				}
				qualityID = HRXmlEquipment.GetInstance().GetEquipmentDataforID(astrologyAwardDic[i].AwardID).Quality;
				num2 = HRXmlEquipment.GetInstance().GetEquipmentDataforID(astrologyAwardDic[i].AwardID).IconID;
				iconid = HRXmlEquipment.GetInstance().GetEquipmentDataforID(astrologyAwardDic[i].AwardID).EquipMainId;
				HRSceneManager.GetInstance().SetPublicLabelColor(mLabelAwardsNameList[i], qualityID);
			}
			else if (astrologyAwardDic[i].AwardID >= 20000 && astrologyAwardDic[i].AwardID < 30000)
			{
				if (num > 1)
				{
					mLabelAwardsNameList[i].text = $"{HRXmlProps.GetInstance().GetPropsDataForID(astrologyAwardDic[i].AwardID).Name}{num}";
				}
				else
				{
					mLabelAwardsNameList[i].text = HRXmlProps.GetInstance().GetPropsDataForID(astrologyAwardDic[i].AwardID).Name;
				}
				qualityID = HRXmlProps.GetInstance().GetPropsDataForID(astrologyAwardDic[i].AwardID).Quality;
				num2 = HRLogicTips.GetInstance().GetPropsImageIDForID(astrologyAwardDic[i].AwardID, 0);
				HRSceneManager.GetInstance().SetPublicLabelColor(mLabelAwardsNameList[i], qualityID);
				// For props, the icon ID passed on is the award ID itself, while the image ID
				// comes from the tips logic.
				iconid = astrologyAwardDic[i].AwardID;
			}
			// Status 1 lights the effect and leaves the label text empty, status 2 shows the
			// accepted text, and any other value shows neither.
			if (astrologyAwardDic[i].IsReceive == 1)
			{
				mIsReceive = true;
				mAwardsEffectList[i].enabled = true;
				mLabelHaveReceivedList[i].text = PLocalization.Localize(string.Empty);
			}
			else if (astrologyAwardDic[i].IsReceive == 2)
			{
				mAwardsEffectList[i].enabled = false;
				mLabelHaveReceivedList[i].text = PLocalization.Localize("UIAstrologyForumBeAcceptAward");
			}
			else
			{
				mLabelHaveReceivedList[i].text = PLocalization.Localize(string.Empty);
				mAwardsEffectList[i].enabled = false;
			}
			HRSceneManager.GetInstance().SetPublicIconImage(iconid, mSpriteAwardsIconList[i], num2, mSpriteAwardsQualityList[i], qualityID, true);
			// Guide step 1116 is anchored to the award button's transform and collider size.
			HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1116, mNoviceAwards.transform, mNoviceAwards.size, false, true);
		}
	}

	private void ReInitData()
	{
		// The refresh updates only effect and status text, from the temporary dictionary filled by
		// the receive reply; names, icons and star labels keep their values from StarInitData.
		Dictionary<int, PublicClass.AstrologyForumAward> tmpAstrologyAwardDic = HRLogicAstrologyForum.GetInstance().GetTmpAstrologyAwardDic();
		for (int i = 1; i < 11; i++)
		{
			if (tmpAstrologyAwardDic[i].IsReceive == 1)
			{
				mIsReceive = true;
				mAwardsEffectList[i].enabled = true;
				mLabelHaveReceivedList[i].text = PLocalization.Localize(string.Empty);
			}
			else if (tmpAstrologyAwardDic[i].IsReceive == 2)
			{
				mAwardsEffectList[i].enabled = false;
				mLabelHaveReceivedList[i].text = PLocalization.Localize("UIAstrologyForumBeAcceptAward");
			}
			else
			{
				mLabelHaveReceivedList[i].text = PLocalization.Localize(string.Empty);
				mAwardsEffectList[i].enabled = false;
			}
		}
	}

	private void DealClickUIButton(GameObject clickBtn)
	{
		// If the parent's name is not an integer, result stays 0, so the tips branch below is
		// skipped.
		int.TryParse(clickBtn.transform.parent.gameObject.name, out int result);
		if (DebugLogSwitch)
		{
			Debug.Log("Click=" + clickBtn.name);
		}
		if (clickBtn.name.Equals("BtnAwards"))
		{
			HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1117, mNoviceClose.transform, mNoviceClose.size, true, true);
			// The request is sent unless something is receivable and the bag is full: mIsReceive
			// true with a full bag skips it, and any other case sends it.
			if (!mIsReceive || !HRSceneManager.GetInstance().JudgeBagIfFullByData())
			{
				HRLogicAstrologyForum.GetInstance().SendReceiveAstrologyReward("ReturnAstrologyForumDataAwardRefreshBack");
				mIsReceive = false;
			}
		}
		else if (clickBtn.name.Equals("BtnClose"))
		{
			HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
			// Listeners are told the panel is closing before the scene is destroyed.
			NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAstrologyForumAwardsNumBack");
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		else if (clickBtn.name.Equals("SpriteAwardsBtn") && result != 0)
		{
			HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Astrology, result, 1);
		}
	}
}
