/*
 * Shows the rewards of the star box currently opened in the current dungeon and lets the player
 * claim them. OnInitSceneData picks the reward entry by box type and finds the template row and
 * receive button among the children. It then calls CreatePropsIdAndNum for silver, gold and each
 * goods entry, which lays out one row per reward and sets the button state. Clicking BtnReceive
 * sends a claim request. The answer arrives through the ReturnSendGetDuplicateReward notification
 * registered in OnInitMsgData; on success the scene shows the granted list and closes itself.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine;
using ZalveFen;

public class HRSceneNormalDuplicateUIReward : GTScene
{
	private JALTENORImageButton mBtnReceive;
	private int mCurrentDuplicateId = 0;
	private int mCurrentStars = 0;
	/// <summary>
	/// Template row named Reward. The first reward reuses it, and each later reward is a clone
	/// placed beside it.
	/// </summary>
	private GameObject mRewardModes = null;
	private PublicClass.DuplicateReward mDuplicateReward;
	/// <summary>
	/// Number of rewards laid out so far; it decides between reusing and cloning the template, and
	/// sets the horizontal offset of the next row.
	/// </summary>
	private int mNum = 0;

	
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

		if(click.name == "BtnSpriteBlack")
		{	
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		if(click.name == "BtnReceive")
		{	
			//新手引导
			HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);

			//发包领取
			PublicClass.DuplicateReward tDuplicateReward = HRXmlDuplicate.GetInstance().GetListDuplicateRewardById(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId())
												[(int)HRLogicDuplicate.GetInstance().GetCurrentOpenBoxType() - 1];
			// The entry is looked up again from the current dungeon and box type instead of
			// reusing mDuplicateReward. Only its Star value is sent, and the reply is handled by
			// ReturnSendGetDuplicateReward.
			HRLogicDuplicate.GetInstance().SendGetDuplicateReward(tDuplicateReward.Star,"ReturnSendGetDuplicateReward");
		}	
	}
	
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}
	
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/Duplicate/PanelDuplicateReward.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		// Observers are registered before message setup is marked finished and before the base
		// call runs.
		RegisterMessage();
		SetMsgOverFlag(true);
		base.OnInitMsgData();
	}
	
	protected override void OnInitSceneData()
	{
		mCurrentDuplicateId = HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId();
		mCurrentStars = HRLogicDuplicate.GetInstance().GetDuplicateCurrentGetStarNum(mCurrentDuplicateId);
		// Box types start at 1, so box type 1 selects the first entry of the dungeon's reward
		// list.
		mDuplicateReward = HRXmlDuplicate.GetInstance().GetListDuplicateRewardById(mCurrentDuplicateId)
			[(int)HRLogicDuplicate.GetInstance().GetCurrentOpenBoxType() - 1];

		// Passing true includes inactive children, so the template and button are found even when
		// hidden. This scan must run before the reward rows are created, because
		// CreatePropsIdAndNum needs mRewardModes and mBtnReceive.
		Transform[] tTransAll = gameObject.GetComponentsInChildren<Transform>(true);
		for(int i = 0, imax = tTransAll.Length; i < imax; ++i)
		{
			GameObject tObj = tTransAll[i].gameObject;
			if(tObj.name == "Reward")
			{
				mRewardModes = tObj;
			}
			else if(tObj.name == "LabelStarNum")
			{
				UILabel tLabelStarNum = tObj.gameObject.GetComponent<UILabel>();
				if(tLabelStarNum != null)
				{
					tLabelStarNum.text = mDuplicateReward.Star.ToString();
				}
			}
			else if(tObj.name == "BtnReceive")
			{
				mBtnReceive = tObj.GetComponent<JALTENORImageButton>();

				//新手引导
				if(mBtnReceive != null && mBtnReceive.boxCollider != null)
				{
					HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1046,mBtnReceive.transform,new Vector2(mBtnReceive.boxCollider.size.x,mBtnReceive.boxCollider.size.y),false,true);
				}
			}
		}
		
		// Rows are laid out as silver, gold, then goods in dictionary order, and a reward of 0
		// gets no row. If no row is created, the button state set in CreatePropsIdAndNum is never
		// applied.
		if(mDuplicateReward.Silver > 0)
		{
			CreatePropsIdAndNum(24001,mDuplicateReward.Silver);
		}
		if(mDuplicateReward.Gold > 0)
		{
			CreatePropsIdAndNum(24002,mDuplicateReward.Gold);
		}
		foreach(int key in mDuplicateReward.DicGoods.Keys)
		{
			CreatePropsIdAndNum(key,mDuplicateReward.DicGoods[key]);
		}
	}
	
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnDuplicateRewardInit");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendGetDuplicateReward");
	}
	
	private void ReturnSendGetDuplicateReward(Notification ev)
	{
		ResultData tRD = (ResultData)ev.data;
		// Only a result of 0 is acted on; any other result leaves the panel and button unchanged.
		if(tRD.Result == 0)
		{	
			// The button is disabled through both its collider and its type, so it cannot be
			// pressed again before the scene closes.
			mBtnReceive.label.text = PLocalization.Localize("UIDuplicateReward5");
			if(mBtnReceive.boxCollider != null)
			{
				mBtnReceive.boxCollider.enabled = false;
			}
			mBtnReceive.currentType = JALTENORImageButton.BTNTYPE.Disabled;

			List<PublicClass.PublicRewardData> tListPublicRewardData = new List<PublicClass.PublicRewardData>();
			tListPublicRewardData.Clear();

			// The granted list is ordered gold, silver, goods, unlike the on-screen rows, which
			// put silver first.
			if(mDuplicateReward.Gold > 0)
			{
				PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
				tPublicRewardData.Id = 24002;
				tPublicRewardData.Num = mDuplicateReward.Gold;
				tPublicRewardData.Name = HRLogicDuplicate.GetInstance().GetNameByID(tPublicRewardData.Id,ref tPublicRewardData.Level,ref tPublicRewardData.ImageId);
				tListPublicRewardData.Add(tPublicRewardData);
			}
			if(mDuplicateReward.Silver > 0)
			{
				PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
				tPublicRewardData.Id = 24001;
				tPublicRewardData.Num = mDuplicateReward.Silver;
				tPublicRewardData.Name = HRLogicDuplicate.GetInstance().GetNameByID(tPublicRewardData.Id,ref tPublicRewardData.Level,ref tPublicRewardData.ImageId);
				tListPublicRewardData.Add(tPublicRewardData);
			}
			foreach(int key in mDuplicateReward.DicGoods.Keys)
			{
				PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
				int tNum = mDuplicateReward.DicGoods[key];
				tPublicRewardData.Id = key;
				tPublicRewardData.Name = HRLogicDuplicate.GetInstance().GetNameByID(tPublicRewardData.Id,ref tPublicRewardData.Level,ref tPublicRewardData.ImageId);
				tPublicRewardData.Num = tNum;
				tListPublicRewardData.Add(tPublicRewardData);
			}

			// Listeners of ReturnUpdateBtnRewardState are notified before the reward list is shown
			// and this scene is destroyed.
			NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUpdateBtnRewardState");
			HRSceneManager.GetInstance().ShowSceneGetRewardList(tListPublicRewardData,"EnsureGetRewardListClickBack");
			
			GTSceneManager.GetInstance().DestoryScene(this);
       	}
	}
	
	private void CreatePropsIdAndNum(int id,int num)
	{
		string tName = string.Empty;
		int tIconId = 0;
		int tQuality = 0;
		UISprite tQualityUI = null;
		UISprite tIconUI = null;

		// Ids above 20000 are looked up in the props table and all others in the equipment table;
		// for example, 24001 and 24002 both read props data.
		if(id > 20000)
		{
			PublicClass.PropsData tData = HRXmlProps.GetInstance().GetPropsDataForID(id);
			tName = tData.Name;
			tIconId = tData.IconID;
			tQuality = tData.Quality;
		}
		else
		{
			PublicClass.EquipmentData tData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
			tName = tData.EquipName;
			tIconId = tData.IconID;
			tQuality = tData.Quality;
		}
		
		GameObject tObj = null;
		if(mRewardModes != null)
		{
			// Example: the first call (mNum 0) reuses the template itself, while the third call
			// (mNum 2) clones it and places it at the template's x + 131 * 2 = 262.
			if(mNum > 0)
			{
				tObj = GameObject.Instantiate(mRewardModes) as GameObject;
			}
			else
			{
				tObj = mRewardModes;
			}
			tObj.name = id.ToString();
			tObj.transform.parent = mRewardModes.gameObject.transform.parent;
			tObj.transform.localEulerAngles = Vector3.zero;
        	tObj.transform.localScale = Vector3.one;
			tObj.transform.localPosition = new Vector3(mRewardModes.transform.localPosition.x+131*mNum,mRewardModes.transform.localPosition.y,
			                                           mRewardModes.transform.localPosition.z);

			// Every sprite except the one named SpriteQuality is taken as the icon, so if there
			// are several, the last one in order wins.
			UISprite[] tSprites = tObj.GetComponentsInChildren<UISprite>(true);
			for(int i = 0, imax = tSprites.Length; i < imax; ++i)
			{
				UISprite tSprite = tSprites[i];
				if(tSprite.name == "SpriteQuality")
				{
					tQualityUI = tSprite;
				}
				else
				{
					tIconUI = tSprite;
				}
			}

			HRSceneManager.GetInstance().SetPublicIconImage(id,tIconUI,tIconId,tQualityUI,tQuality,true);

			// Without the true argument, only active labels are found and filled.
			UILabel[] tLabels = tObj.GetComponentsInChildren<UILabel>();
			for(int i = 0, imax = tLabels.Length; i < imax; ++i)
			{
				UILabel tLabel = tLabels[i];
				if(tLabel.name == "LabelpropsName")
				{
					tLabel.text = tName;
					HRSceneManager.GetInstance().SetPublicLabelColor(tLabel,tQuality);
				}
				else if(tLabel.name == "LabelpropsNum")
				{
					tLabel.text = num.ToString();
				}
			}
		
			// The button state is recomputed for every row and ends the same each time, since it
			// depends only on stars and box state. Enough stars enable it, unless the box state is
			// 2, in which case it shows the UIDuplicateReward5 text and is disabled; too few stars
			// disable it.
			if(mBtnReceive != null)
			{
				if(mCurrentStars >= mDuplicateReward.Star)
				{
					mBtnReceive.currentType = JALTENORImageButton.BTNTYPE.Normal;

					if(HRLogicDuplicate.GetInstance().GetBoxStateByDuplicateId(mCurrentDuplicateId,HRLogicDuplicate.GetInstance().GetCurrentOpenBoxType()) == 2)
					{
						mBtnReceive.label.text = PLocalization.Localize("UIDuplicateReward5");
						mBtnReceive.currentType = JALTENORImageButton.BTNTYPE.Disabled;
					}
				}
				else
				{
					mBtnReceive.currentType = JALTENORImageButton.BTNTYPE.Disabled;
				}
			}
		}
		// Counted even when no template was found, so the offset keeps advancing.
		mNum++;
	}
}
