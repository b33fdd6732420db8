/*
 * Popup scene that shows reward items in a grid and reports how it was closed. InitListData must
 * run before the scene is built, because OnInitScenePath chooses the prefab from the reward count.
 * OnInitSceneData then lays out one item per reward, filling in its count, name color and icon.
 * Clicking BtnClose or BtnEnter posts the stored notification name with the value 2 or 1 and
 * destroys the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class HRSceneGetRewardList : GTScene
{
    // 调用参数
    private string mPanelTitle;
    /// <summary>
    /// Notification name posted when the popup is closed; when it is empty, no notification is
    /// sent.
    /// </summary>
    private string mReturnBtnFunciton;
	/// <summary>
	/// The scene keeps its own list holding the caller's entries.
	/// </summary>
	private List<PublicClass.PublicRewardData> mListRewardData = new List<PublicClass.PublicRewardData>();
	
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
    
    protected override void OnClickUIButton (GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }
    
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }
    
    protected override void OnInitScenePath ()
    {
        base.OnInitScenePath ();
		// Five rewards select PanelGetRewardList2, four or fewer select PanelGetRewardList.
		if (mListRewardData.Count > 4)
		{
			SetScenePath("Public/PanelGetRewardList2.prefab");
		}
		else
		{
			SetScenePath("Public/PanelGetRewardList.prefab");
		}
    }
    
    protected override void OnInitMsgData ()
    {
        base.OnInitMsgData ();
        RegisterMessage();
        // No messages are registered, so message setup is marked finished at once.
        SetMsgOverFlag(true);
    }
    
    protected override void OnInitSceneData ()
    {
        base.OnInitSceneData ();
        if (mUI != null)
        {
            InitData(mUI);
        }
    }
    
    private void RegisterMessage()
    {
    }

    //调用方法
    public void InitListData(List<PublicClass.PublicRewardData> list, string title, string returnFunction)
    {
		mReturnBtnFunciton = returnFunction;
		mPanelTitle = title;
		// Cleared so a second call replaces the entries instead of appending; null or empty input
		// leaves the list empty.
		mListRewardData.Clear();
		if (list != null && list.Count > 0)
		{
			foreach (PublicClass.PublicRewardData info in list)
			{
				mListRewardData.Add(info);
			}
		}
    }

    private void InitData(GameObject ui)
    {
    	if (ui == null)
		{
			return;
		}
		float offsetX = 120;
		float offsetY = 150;
		Vector3 posItem = Vector3.zero;
		
		// 弹窗标题
		UILabel labelTitle = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelBg/LabelText");
		if (labelTitle != null)
		{
			labelTitle.text = mPanelTitle;
		}
		// 元素列表
		Transform mItems = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelMove/Items/Item");
		if(mItems != null)
		{
			posItem = mItems.localPosition;
			GameObject goItem = mItems.gameObject;
			for (int i = 0; i < mListRewardData.Count; i++)
			{
				PublicClass.PublicRewardData dataReward = mListRewardData[i];
				GameObject item = null;
				if (i == 0)
				{
					// The template item itself shows the first reward, and the clones become its
					// siblings.
					item = goItem;
				}
				else
				{
					item = Instantiate(goItem) as GameObject;
				}
				if (item != null && dataReward != null)
				{
					item.transform.parent = goItem.transform.parent;
					item.transform.localEulerAngles = goItem.transform.localEulerAngles;
					item.transform.localScale = goItem.transform.localScale;
					
					// Four items per row: index 5 gives column 1 and row 1, so the item sits at an
					// offset of (120, -150) from the template.
					int col = i % 4;
					int row = i / 4;
					item.transform.localPosition = posItem + new Vector3(col * offsetX, -row * offsetY, 0);
					
					InitItemByData(item, dataReward);
				}
			}
		}
		
		// 显示新手引导(确定)
		BoxCollider mBtnEnter = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "PanelBg/BtnEnter");
		if (mBtnEnter != null)
		{
			// Asks the tutorial system to show guide 1077 over the confirm button, sized from the
			// button's collider.
			HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1077,mBtnEnter.transform,new Vector2(mBtnEnter.size.x, mBtnEnter.size.y),
				false, true);
		}
    }
	private void InitItemByData(GameObject item, PublicClass.PublicRewardData data)
	{
		if (item != null && data != null)
		{
			// The item is named after the reward id; its clicks reach DealClickUIButton, which
			// acts only on BtnClose and BtnEnter.
			item.name = data.Id.ToString();
			UILabel labelNum = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelNum");
			if (labelNum != null)
			{
				// A count of zero or below shows an empty label.
				if (data.Num > 0)
				{
					labelNum.text = data.Num.ToString();
				}
				else
				{
					labelNum.text = string.Empty;
				}
			}
			UILabel labelName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
			if (labelName != null)
			{
				labelName.text = data.Name;
				HRSceneManager.GetInstance().SetPublicLabelColor(labelName, data.Level);
			}
			UISprite spriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "TexIcon");
			UISprite spriteLevel = PublicFunction.GetComponentByLocalPath<UISprite>(item, "TexLevel");
			if (spriteIcon != null && spriteLevel != null)
			{
				HRSceneManager.GetInstance().SetPublicIconImage(data.Id, spriteIcon, data.ImageId,
					spriteLevel, data.Level, true);
			}
			BoxCollider collider = item.GetComponent<BoxCollider>();
			if (collider != null)
			{
				UIEventListener eventListener = UIEventListener.Get(collider.gameObject);
				eventListener.onClick = ClickUIButton;
			}
			UIDragScrollView dragScrollView = collider.GetComponent<UIDragScrollView>();
			if (dragScrollView == null)
			{
				dragScrollView = collider.gameObject.AddComponent<UIDragScrollView>();
			}
			// Lets drags that start on an item scroll the enclosing scroll view.
			dragScrollView.scrollView = NGUITools.FindInParents<UIScrollView>(item);
		}
	}

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log(string.Format("DealClickUIButton={0}", click.name));
        }
        // Closing posts 2 and confirming posts 1; the scene is destroyed in both cases, with or
        // without a notification name.
        if (click.name.Equals("BtnClose"))
        {
            // 发送关闭协议
            if (!string.IsNullOrEmpty(mReturnBtnFunciton))
            {
                NotificationCenter.DefaultCenter().PostNotification(this, mReturnBtnFunciton, 2);
            }
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (click.name.Equals("BtnEnter"))
        {
            // 发送确定协议
            if (!string.IsNullOrEmpty(mReturnBtnFunciton))
            {
                NotificationCenter.DefaultCenter().PostNotification(this, mReturnBtnFunciton, 1);
            }
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
        else
        {
        }
    }
}
