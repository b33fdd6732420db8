/*
 * Shows a grid of reward items, built from two lists that the code requires to run in parallel.
 * The opener sets mList (display rewards) and mListBool after the scene is created. FindChildrens
 * picks mGiftlist by mListBool and starts CreateItems, which clones the template item once per
 * gift into a four-column grid. Each cell reads its text from mList[i] and its prop id from
 * mGiftlist[i]. BtnEnter opens a follow-up scene chosen by mListBool; BtnClose and both recruit
 * notifications close this one.
 */
using ZalveFen;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HRSceneIndiandTenGift : GTScene {
	protected GameObject mItem;
	protected GameObject mItems;
	protected UIScrollView mPanelMove;
	/// <summary>
	/// Selects the source of mGiftlist and the target of BtnEnter: 1 uses the ten-snatch gift list,
	/// 2 the mystery shop treasure list. Any other value leaves mGiftlist empty.
	/// </summary>
	public int mListBool = 0;
	/// <summary>
	/// Needs at least as many entries as mGiftlist, because CreateItems indexes both lists with the
	/// same i.
	/// </summary>
	public List<PublicClass.PublicRewardData> mList = new List<PublicClass.PublicRewardData>();
	List<PublicClass.IndianaDataTen> mGiftlist = new List<PublicClass.IndianaDataTen>();
	protected int mType = 1;

	public HRSceneIndiandTenGift():base()
	{
	}

	protected override void OnStart()
	{
		base.OnStart();
		if (base.DebugLogSwitch) ;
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
		ButtonEvent(click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		// In this scene the observers are registered during path setup, before the base call,
		// rather than in OnInitMsgData.
		RegisterMessage();
		base.OnInitScenePath();
		SetScenePath("UI/Indiana/PanelIndianaTenGift.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		SetMsgOverFlag(true);
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (mUI != null)
		{
			BoxCollider[] BoxColliders = mUI.GetComponentsInChildren<BoxCollider>();
			foreach (var Collider in BoxColliders)
			{
				UIEventListener.Get(Collider.gameObject).onClick = ClickUIButton;
			}
			FindChildrens();
		}
	}

	void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitGodOnce");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitGodTen");
	}

	void FindChildrens()
	{
		mPanelMove = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove");
		mItem = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelMove/Items/Item").gameObject;
		mItems = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelMove/Items").gameObject;
		// With the default 0 neither branch runs, mGiftlist stays empty and no items are created.
		if (mListBool == 1)
		{
			mGiftlist = HRLogicIndiana.GetHRLogicIndiana().GetTenGiftList();
		}
		else if (mListBool == 2)
		{
			mGiftlist = HRLogicMysteryShop.GetInstance().GetListTreasure();
		}
		StartCoroutine(CreateItems(mList));
	}

	void ButtonEvent(GameObject button) {
		if (DebugLogSwitch)
			Debug.Log("Click=" + button.name);
		if (button.name.Equals("BtnEnter"))
		{
			if (mListBool == 1)//返回抢夺
			{
				// With debris left the snatch scene opens. With none, HRSceneIndianaIng opens with
				// mOpenBol set to false.
				if (HRLogicIndiana.GetHRLogicIndiana().GetDebrisNum() > 0)
				{
					HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIndiana), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
				}
				else
				{
					GTScene scene=HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIndianaIng), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
					HRSceneIndianaIng fScene = scene.GetComponent<HRSceneIndianaIng>();
					fScene.mOpenBol = false;
				}
			}
			else if (mListBool == 2)
			{
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRScenUnchartenTreaure), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
			}
			else
			{
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRScenUnchartenTreaure), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
			}
		}
		else if (button.name.Equals("BtnGod"))
		{
		}
		else if (button.name.Equals("BtnGenerals"))
		{
		}
		else if (button.name.Equals("BtnWarrior"))
		{
		}
		else if (button.name.Equals("BtnClose"))
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}
	private void ReturnRecruitGodOnce(Notification ev)
	{
		ResultData mData = (ResultData)ev.data;
		if (mData != null && mData.Result == 0)
		{
		}
		// The scene is destroyed whatever the result code or data is.
		GTSceneManager.GetInstance().DestoryScene(this);
	}

	private void ReturnRecruitGodTen(Notification ev)
	{
		ResultData mData = (ResultData) ev.data;
		if (mData != null && mData.Result == 0)
		{
		}
		GTSceneManager.GetInstance().DestoryScene(this);
	}

	protected IEnumerator CreateItems(List<PublicClass.PublicRewardData> list)
	{
		GameObject obj = null;
		int i = 0;
		// The number of cells comes from mGiftlist, not from the list argument.
		for (; i < mGiftlist.Count; i++)
		{
			// The template is deactivated before cloning, so each clone starts inactive and is
			// only activated once it has been parented and positioned.
			mItem.SetActive(false);
			obj = Instantiate(mItem) as GameObject;
			obj.name = i.ToString();
			obj.transform.parent = mItems.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = CalculateItemPosition(i);
			if (obj == null)
				continue;
			obj.SetActive(true);
			UILabel mLabelName = null;
			UILabel mLabelnum = null;
			UISprite mSpriteMain = null;
			UISprite mSpriteQuality = null;
			// Children are matched by name, inactive ones included; if two share a name, the last
			// one found wins.
			foreach (Transform tran in obj.GetComponentsInChildren<Transform>(true))
			{
				if (tran.name == "LabelName")
				{
					mLabelName = tran.GetComponent<UILabel>();
				}
				else if (tran.name == "TexIcon")
				{
					mSpriteMain = tran.GetComponent<UISprite>();
				}
				else if (tran.name == "TexLevel")
				{
					mSpriteQuality = tran.GetComponent<UISprite>();
				}
				else if (tran.name == "LabelNum")
				{
					mLabelnum = tran.GetComponent<UILabel>();
				}
				else
					continue;
			}
			mLabelName.text = list[i].Name;
			mLabelnum.text = list[i].Num.ToString();
			// Quality is capped at 4 before it drives the label colour and the icon frame: a level
			// of 6 is shown as 4.
			if (list[i].Level > 4)
			{
				list[i].Level = 4;
			}
			HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, list[i].Level);
			HRSceneManager.GetInstance().SetPublicIconImage(mGiftlist[i].Propsid, mSpriteMain, list[i].ImageId, mSpriteQuality, list[i].Level, true);
		}
		// Every cell is built in a single frame; the coroutine yields only once, after the loop.
		yield return 1;
	}

	/// <summary>
	/// Places cell count at column count % 4 and row count / 4, stepping 115 right and 143 down
	/// from the template. Index 5 gives x0 + 115, y0 - 143; index 4 gives x0, y0 - 143; index 3
	/// gives x0 + 345, y0.
	/// </summary>
	private Vector2 CalculateItemPosition(int count)
	{
		// Only x and y are kept; the caller assigns the result to localPosition, so z becomes 0.
		Vector2 postion = mItem.transform.localPosition;
		if (count == 0)
		{
			return postion;
		}
		else if (count <= 3)
		{
			float postion_x = 0;
			float postion_y = postion.y;
			postion_x = postion.x + (115) * count;
			return new Vector2(postion_x, postion_y);
		}
		else if (count % 4 == 0)
		{
			float postion_x = postion.x;
			float postion_y = 0;
			postion_y = postion.y - (143) * (count / 4);
			return new Vector2(postion_x, postion_y);
		}
		else
		{
			float postion_x = 0;
			float postion_y = 0;
			int mcount = count / 4;
			postion_x = postion.x + (count - 4 * mcount) * (115);
			postion_y = postion.y - (count / 4) * (143);
			return new Vector2(postion_x, postion_y);
		}
	}
}
