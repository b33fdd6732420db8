/*
 * Shows the contest reward table from HRXmlContestReward configuration data. No server request is
 * made: OnInitMsgData marks message loading as done straight away. OnInitSceneData binds click
 * listeners and finds the scroll view, and ContestInitData sizes a JALTENORWrapContent to the
 * reward dictionary's count. For each row, Initdata reads dictionary key index+1, writes the rank
 * label, caches the widgets of three reward slots in shared fields, and InitFun fills or hides
 * each slot according to the entry's reward list. The third slot's "BtnTips" button is renamed to
 * carry the item id, which DealClickUIButton parses to open item tips.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;

/// <summary>
/// UI:层面部分
/// </summary>
public class HRSceneContestReward : GTScene {

	/// <summary>
	/// 排行榜List
	/// </summary>
	private  UIScrollView mPanelContestReward;

	private UILabel mLabelRankReward= null;

	/// <summary>
	/// Format string used for the rank label when RewardSay equals the single value that Initdata
	/// checks.
	/// </summary>
	private string mRewadRankLater = PLocalization.Localize("UIContestLabelPanelRewadRankLater");

	/// <summary>
	/// Format string used for the rank label of every other reward entry.
	/// </summary>
	private string mRewadRank = PLocalization.Localize("UIContestLabelPanelRewadRank");

	/// <summary>
	/// Root objects of the three reward slots; InitFun shows or hides them according to how many
	/// rewards an entry has.
	/// </summary>
	private GameObject mReward1 = null;
	
	private GameObject mReward2 = null;
	
	private GameObject mReward3 = null;	

	private UILabel mLanelGoodsName1 = null;
	
	private UILabel mLanelGoodsName2 = null;
	
	private UILabel mLanelGoodsName3 = null;
	
	private UILabel mLanelGoodsNum1 = null;
	
	private UILabel mLanelGoodsNum2 = null;
	
	private UILabel mLanelGoodsNum3 = null;
	
	private UISprite mSprite1 = null;
	
	private UISprite mSprite2 = null;
	
	private UISprite mSprite3 = null;
	
	private UISprite mSpritebox1 = null;
	
	private UISprite mSpritebox2 = null;
	
	private UISprite mSpritebox3 = null;
		
	public List<int> i = new List<int>();
	
	/// <summary>
	/// Reward entries keyed by int. Row index 0 reads key 1, so the keys must run contiguously from
	/// 1 to the count, or the indexer throws KeyNotFoundException.
	/// </summary>
	private Dictionary<int, PublicClass.ContestReward> mContestRewardDic = new Dictionary<int, PublicClass.ContestReward>();
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void OnStart()
    {
		base.OnStart();
		if(DebugLogSwitch)
		{
		}
	}
	
	/// <summary>
	/// On the on destroy.
	/// </summary>
	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		// Stops any coroutines still running on this component once the scene is destroyed.
		StopAllCoroutines();
    }
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void OnUpdate()
    {
		base.OnUpdate();
	}
	
	/// <summary>
	/// Ons the late update.
	/// </summary>
	protected override void OnLateUpdate()
	{
		base.OnLateUpdate();
	}
	
	/// <summary>
	/// Ons the second update.
	/// </summary>
	protected override void OnSecondUpdate()
    {
		base.OnSecondUpdate();
	}
	/// <summary>
	/// Ons the click UI button.
	/// </summary>
	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
		// Static buttons and list rows share this handler, because ContestInitData also sets it as
		// the wrap content's clickCallback.
		DealClickUIButton(click);
	}
	
	/// <summary>
	/// OnRefreshData
	/// </summary>
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
		// A refresh repeats the full setup, including listener binding and list sizing.
		OnInitSceneData();
	}
	
	/// <summary>
	/// OnInitScenePath
	/// </summary>
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		// Prefab path that this scene loads as its UI.
		SetScenePath("UI/MainUI/PanelContestReward.prefab");
	}
	
	/// <summary>
	/// On the init message data.
	/// </summary>
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		RegisterMessage();
        // The data comes from local configuration, so loading is flagged as finished without
        // waiting for any reply.
        SetMsgOverFlag(true);
	}
	
	/// <summary>
	/// OnInitSceneData
	/// </summary>
    protected override void OnInitSceneData()
    {
		base.OnInitSceneData();
		if(mUI != null)
		{
			// Passing true includes inactive children, so hidden buttons also get the listener;
			// assigning onClick replaces any earlier handler.
			BoxCollider[] bcs = mUI.GetComponentsInChildren<BoxCollider>(true);
			for(int i = 0; i < bcs.Length; ++i)
			{
				UIEventListener uieli = UIEventListener.Get(bcs[i].gameObject);
				uieli.onClick = ClickUIButton;
			}
			#region Transform
			Transform[] trans = mUI.GetComponentsInChildren<Transform>(true);
			for (int i = 0; i < trans.Length; ++i)
			{
				if (trans[i].gameObject.name == "Item")
				{
				}
			}
			#endregion
			#region ScrollView
			UIScrollView[] svs = mUI.GetComponentsInChildren<UIScrollView>(true);
			for (int i = 0; i < svs.Length; ++i)
			{
				if (svs[i].gameObject.name == "PanelContestReward")
				{
					// If no scroll view has this name, the field stays null and the list setup is
					// skipped.
					mPanelContestReward = svs[i];
				}
			}
			#endregion
		}
		ContestInitData();
	}
	
	/// <summary>
	/// Registers the message.
	/// </summary>
	private void RegisterMessage()
    {
	}
	
	/// <summary>
	/// ContestInitData
	/// </summary>
    private void ContestInitData()
    {
        // The count sets maxNum. Rows 0 to count-1 map to keys 1 to count, as InitFun shifts the
        // index by one.
        Dictionary<int, PublicClass.ContestReward> ContestRewardDic = HRXmlContestReward.GetInstance().GetContestRewardDic();
        if (mPanelContestReward != null)
        {
            int count = ContestRewardDic.Count;
            // The wrap content component sits on a child named "Items" under the scroll view.
            GameObject tWrapContentLeft = PublicFunction.FindChildByNameInTager(mPanelContestReward.gameObject, "Items");
            JALTENORWrapContent JALTENORWrapContent = tWrapContentLeft.GetComponent<JALTENORWrapContent>();
            JALTENORWrapContent.maxNum = count;
            JALTENORWrapContent.first = 0f;
            JALTENORWrapContent.updateItemCallback = Initdata;
            JALTENORWrapContent.clickCallback = DealClickUIButton;
            JALTENORWrapContent.Reset(false, true);
        }
    }
	
	
	/// <summary>
	/// DealClickUIButton
	/// </summary>
	private void DealClickUIButton(GameObject clickBtn)
	{
		if(DebugLogSwitch)
		{
			Debug.Log((string.Format("Click={0}",clickBtn.name)));
		}
		// Equals is an exact, case-sensitive match on the clicked object's name.
		if (clickBtn.name.Equals("BtnClose"))
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		else if (clickBtn.name.Contains("BtnTips"))
		{
			int tempValue;
			// Removes "BtnTips" and parses what remains. "BtnTips20031" gives 20031; a bare
			// "BtnTips" fails to parse and does nothing.
			if (int.TryParse(clickBtn.name.Replace("BtnTips",string.Empty), out tempValue))
			{
				// Opens tips of the General type for the parsed item id.
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.General, tempValue, 1);
			}
		}
	}
	#region private function
	private void Initdata(GameObject item, int index)
	{
		// The dictionary is re-read for every row the wrap content fills.
		mContestRewardDic = HRXmlContestReward.GetInstance().GetContestRewardDic();
		UILabel[] labels = item.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < labels.Length; ++i)
		{
			if (labels[i].gameObject.name == "LabelRankReward")
			{
				// RewardSay is compared as a string. Either branch inserts RewardSay into {0} of
				// the chosen format; only the format differs.
				if (mContestRewardDic[index+1].RewardSay == "5001")
				{
                    labels[i].text = string.Format(mRewadRankLater, mContestRewardDic[index+1].RewardSay);
				}
				else
				{
					labels[i].text = string.Format(mRewadRank, mContestRewardDic[index+1].RewardSay);
				}				
			}
			else if(labels[i].gameObject.name == "LanelGoodsName1")
			{
				// These slot fields are shared by all rows and are overwritten on each call, so
				// they only refer to the row being filled now.
				mLanelGoodsName1 = labels[i];
			}
			else if(labels[i].gameObject.name == "LanelGoodsName2")
			{
				mLanelGoodsName2 = labels[i];
			}
			else if(labels[i].gameObject.name == "LanelGoodsName3")
			{
				mLanelGoodsName3 = labels[i];
			}
			else if(labels[i].gameObject.name == "LanelGoodsNum1")
			{
				mLanelGoodsNum1 = labels[i];
			}
			else if(labels[i].gameObject.name == "LanelGoodsNum2")
			{
				mLanelGoodsNum2 = labels[i];
			}
			else if(labels[i].gameObject.name == "LanelGoodsNum3")
			{
				mLanelGoodsNum3 = labels[i];
			}
		}
		UISprite[] sprites = item.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < sprites.Length; ++i)
		{
			if (sprites[i].gameObject.name == "Sprite1")
			{
				mSprite1 = sprites[i];
			}
			else if(sprites[i].gameObject.name == "Sprite2")
			{
				mSprite2 = sprites[i];
			}
			else if(sprites[i].gameObject.name == "Sprite3")
			{
				mSprite3 = sprites[i];
			}
			else if(sprites[i].gameObject.name == "Spritebox1")
			{
				mSpritebox1 = sprites[i];
			}
			else if(sprites[i].gameObject.name == "Spritebox2")
			{
				mSpritebox2 = sprites[i];
			}
			else if(sprites[i].gameObject.name == "Spritebox3")
			{
				mSpritebox3 = sprites[i];
			}
		}
		#region Transform
		Transform[] trans = item.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < trans.Length; ++i)
		{
			if (trans[i].gameObject.name == "Reward1")
			{
				mReward1 = trans[i].gameObject;
			}
			else if(trans[i].gameObject.name == "Reward2")
			{
				mReward2 = trans[i].gameObject;
			}
			else if(trans[i].gameObject.name == "Reward3")
			{
				mReward3 = trans[i].gameObject;
			}
		}
		#endregion
		// InitFun uses the fields just cached; a widget missing from this row leaves the previous
		// row's widget in its field.
		InitFun(index);
	}

	private void InitFun(int index)
	{
		// Shifts the 0-based row index to the 1-based dictionary key: row 0 reads key 1.
		index++;
		// Each slot n is shown only when the reward list has at least n entries; the other slots
		// are hidden.
		if (mContestRewardDic[index].Rdatalist.Count >= 1)
		{
			mReward1.SetActive(true);
			// Only the first slot's amount is multiplied by the main role's level. RewardNum 100
			// at level 30 shows 3000, while slots 2 and 3 show their raw RewardNum.
			mLanelGoodsNum1.text = (mContestRewardDic[index].Rdatalist[0].RewardNum * HRLogicRole.GetInstance().GetMainRoleData().Level).ToString();
			PublicClass.PropsData tPropsData = HRXmlProps.GetInstance().GetPropsDataForID(mContestRewardDic[index].Rdatalist[0].RewardId);
			mLanelGoodsName1.text = tPropsData.Name;
			// The item name's color is set from the item's quality.
			HRSceneManager.GetInstance().SetPublicLabelColor(mLanelGoodsName1,tPropsData.Quality);
			HRSceneManager.GetInstance().SetPublicIconImage(tPropsData.ItemID, mSprite1, HRLogicTips.GetInstance().GetPropsImageIDForID(tPropsData.ItemID,MakeAssetType.PropIcon), mSpritebox1,tPropsData.Quality, true);
			// The icon and its frame are drawn at 80% size in x and y, with z left at 1.
			mSprite1.transform.localScale = new Vector3(0.8f,0.8f,1f);
			mSpritebox1.transform.localScale = new Vector3(0.8f,0.8f,1f);
		}
		else
		{
			mReward1.SetActive(false);
		}

		if (mContestRewardDic[index].Rdatalist.Count >= 2)
		{
			mReward2.SetActive(true);
			mLanelGoodsNum2.text = mContestRewardDic[index].Rdatalist[1].RewardNum.ToString();
			PublicClass.PropsData tPropsData = HRXmlProps.GetInstance().GetPropsDataForID(mContestRewardDic[index].Rdatalist[1].RewardId);
			mLanelGoodsName2.text = tPropsData.Name;
			HRSceneManager.GetInstance().SetPublicLabelColor(mLanelGoodsName2,tPropsData.Quality);
			HRSceneManager.GetInstance().SetPublicIconImage(tPropsData.ItemID, mSprite2, HRLogicTips.GetInstance().GetPropsImageIDForID(tPropsData.ItemID,MakeAssetType.PropIcon), mSpritebox2,tPropsData.Quality, true);
			mSprite2.transform.localScale = new Vector3(0.8f,0.8f,1f);
			mSpritebox2.transform.localScale = new Vector3(0.8f,0.8f,1f);
		}
		else
		{
			mReward2.SetActive(false);
		}

		if (mContestRewardDic[index].Rdatalist.Count >= 3)
		{
			mReward3.SetActive(true);
			mLanelGoodsNum3.text = mContestRewardDic[index].Rdatalist[2].RewardNum.ToString();
			PublicClass.PropsData tPropsData = HRXmlProps.GetInstance().GetPropsDataForID(mContestRewardDic[index].Rdatalist[2].RewardId);
			mLanelGoodsName3.text = tPropsData.Name;
			HRSceneManager.GetInstance().SetPublicLabelColor(mLanelGoodsName3,tPropsData.Quality);
			HRSceneManager.GetInstance().SetPublicIconImage(tPropsData.ItemID, mSprite3, HRLogicTips.GetInstance().GetPropsImageIDForID(tPropsData.ItemID,MakeAssetType.PropIcon), mSpritebox3,tPropsData.Quality, true);
			mSprite3.transform.localScale = new Vector3(0.8f,0.8f,1f);
			mSpritebox3.transform.localScale = new Vector3(0.8f,0.8f,1f);

			// Searches only within slot 3 for the first descendant whose name starts with
			// "BtnTips".
			GameObject btnlayout = null;
			Transform[] btnTrans = mReward3.GetComponentsInChildren<Transform>(true);
			for (int i = 0; i < btnTrans.Length; ++i)
			{
				if (btnTrans[i].gameObject.name.StartsWith("BtnTips"))
				{
					btnlayout = btnTrans[i].gameObject;
					break;
				}
			}
			if(btnlayout !=null)
			{
				// Appends the item id, for example "BtnTips20031", so DealClickUIButton can parse
				// the id back. Since StartsWith also matches an already renamed button, a reused
				// row is renamed again for its new item.
				btnlayout.name = "BtnTips" + tPropsData.ItemID;				
			}
		}
		else
		{
			// With fewer than three rewards the third slot is hidden and its tips button keeps its
			// previous name.
			mReward3.SetActive(false);
		}
	}
	#endregion
}
