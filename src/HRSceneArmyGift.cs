/*
 * Shows a grid of reward items and closes itself on a close button or on either recruit reply.
 * Observers are registered while the scene path is set. Message data is marked complete at once,
 * because no request is sent. OnInitSceneData wires colliders to ButtonEvent and calls
 * FindChildrens, which loads mGiftlist from HRXmlVip using mListBool and starts CreateItems over
 * mList. Each cell takes its name, count and level from mList and its icon id from mGiftlist at
 * the same index, so mList and mListBool need setting before scene data is initialized.
 */
using ZalveFen;
using PublicClass;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HRSceneArmyGift : GTScene
{
	protected GameObject mItem;

	protected GameObject mItems;

	/// <summary>
	/// Reward entries shown in the grid, read by index in CreateItems. Levels above 4 are clamped
	/// to 4 in place.
	/// </summary>
	public List<PublicRewardData> mList = new List<PublicRewardData>();

	/// <summary>
	/// Int key passed to HRXmlVip.GetReward in FindChildrens to pick mGiftlist.
	/// </summary>
	public int mListBool;

	private List<ArmyCorpDuplicateData> mGiftlist = new List<ArmyCorpDuplicateData>();

	protected int mType = 1;

	protected UIScrollView mPanelMove;

	protected override void OnStart()
	{
		base.OnStart();
	}

	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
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

	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
		this.ButtonEvent(click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		this.RegisterMessage();
		base.OnInitScenePath();
		base.SetScenePath("UI/Indiana/PanelIndianaTenGift.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		this.SetMsgOverFlag(true);
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (this.mUI != null)
		{
			// Without a true argument, only active colliders get wired.
			BoxCollider[] colliders = this.mUI.GetComponentsInChildren<BoxCollider>();
			for (int i = 0; i < colliders.Length; i++)
			{
				BoxCollider boxCollider = colliders[i];
				UIEventListener listener = UIEventListener.Get(boxCollider.gameObject);
				listener.onClick = new UIEventListener.VoidDelegate(this.ClickUIButton);
			}
			this.FindChildrens();
		}
	}

	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitGodOnce");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitGodTen");
	}

	private void FindChildrens()
	{
		this.mPanelMove = PublicFunction.GetComponentByLocalPath<UIScrollView>(this.mUI, "PanelMove");
		this.mItem = PublicFunction.GetComponentByLocalPath<Transform>(this.mUI, "PanelMove/Items/Item").gameObject;
		this.mItems = PublicFunction.GetComponentByLocalPath<Transform>(this.mUI, "PanelMove/Items").gameObject;
		this.mGiftlist = HRXmlVip.GetInstance().GetReward(this.mListBool);
		// The number of cells follows mGiftlist's count, but names and counts are read from mList,
		// so mList needs at least that many entries.
		base.StartCoroutine(this.CreateItems(this.mList));
	}

	private void ButtonEvent(GameObject button)
	{
		if (this.DebugLogSwitch)
		{
			Debug.Log("Click=" + button.name);
		}
		if (button.name.Equals("BtnEnter"))
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		else if (!button.name.Equals("BtnGod"))
		{
			if (!button.name.Equals("BtnGenerals"))
			{
				if (!button.name.Equals("BtnWarrior"))
				{
					if (button.name.Equals("BtnClose"))
					{
						GTSceneManager.GetInstance().DestoryScene(this);
					}
				}
			}
		}
	}

	private void ReturnRecruitGodOnce(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		// Either recruit reply closes this scene.
		GTSceneManager.GetInstance().DestoryScene(this);
	}

	private void ReturnRecruitGodTen(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		GTSceneManager.GetInstance().DestoryScene(this);
	}

	protected IEnumerator CreateItems(List<PublicRewardData> list)
	{
		for (int i = 0; i < this.mGiftlist.Count; i++)
		{
			GameObject item = null;
			// The template stays hidden so that only the clones appear. Each clone is named by its
			// index and activated below.
			this.mItem.SetActive(false);
			item = (UnityEngine.Object.Instantiate(this.mItem) as GameObject);
			item.name = i.ToString();
			item.transform.parent = this.mItems.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = this.CalculateItemPosition(i);
			if (item == null)
			{
				continue;
			}
			item.SetActive(true);
			UILabel mLabelName = null;
			UILabel mLabelnum = null;
			UISprite mSpriteMain = null;
			UISprite mSpriteQuality = null;
			Transform[] children = item.GetComponentsInChildren<Transform>(true);
			for (int j = 0; j < children.Length; j++)
			{
				Transform transform = children[j];
				if (transform.name == "LabelName")
				{
					mLabelName = transform.GetComponent<UILabel>();
				}
				else if (transform.name == "TexIcon")
				{
					mSpriteMain = transform.GetComponent<UISprite>();
				}
				else if (transform.name == "TexLevel")
				{
					mSpriteQuality = transform.GetComponent<UISprite>();
				}
				else if (transform.name == "LabelNum")
				{
					mLabelnum = transform.GetComponent<UILabel>();
				}
			}
			mLabelName.text = list[i].Name;
			mLabelnum.text = list[i].Num.ToString();
			// A level above 4 is written back as 4 into the shared entry before it sets the label
			// colour and the icon quality.
			if (list[i].Level > 4)
			{
				list[i].Level = 4;
			}
			HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, list[i].Level);
			HRSceneManager.GetInstance().SetPublicIconImage(this.mGiftlist[i].proprsID, mSpriteMain, list[i].ImageId, mSpriteQuality, list[i].Level, true);
		}
		// All cells are built in a single frame; the coroutine yields only once, after the loop.
		yield return 1;
	}

	/// <summary>
	/// Lays cells out four per row from the template's position, 115 units right per column and 143
	/// down per row. For count 6: row 1, column 2, giving x+230 and y−143. The branches for 0–3 and
	/// for multiples of 4 give the same result as the general formula. Because the Vector2 result
	/// is assigned to localPosition, z becomes 0.
	/// </summary>
	private Vector2 CalculateItemPosition(int count)
	{
		Vector2 vector = this.mItem.transform.localPosition;
		if (count == 0)
		{
			return vector;
		}
		if (count <= 3)
		{
			float x = vector.x;
			float y = vector.y;
			x = vector.x + 115f * (float)count;
			return new Vector2(x, y);
		}
		if (count % 4 == 0)
		{
			float rowX = vector.x;
			float rowY = vector.y;
			rowY = vector.y - 143f * (float)(count / 4);
			return new Vector2(rowX, rowY);
		}
		float itemX = 0f;
		float itemY = 0f;
		int row = count / 4;
		itemX = vector.x + (float)(count - 4 * row) * 115f;
		itemY = vector.y - (float)(count / 4) * 143f;
		return new Vector2(itemX, itemY);
	}
}
