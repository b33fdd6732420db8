/*
 * Shows a panel with two friend-related counts read from HRLogicFriend's mNowFriendGoodsAllNums
 * and mNowFriendRemainingNums. OnInitMsgData registers ReturnUIFriendNums and posts it to itself
 * to set the message-done flag. OnInitSceneData then fills the labels once, so later changes to
 * the counts are not shown.
 */
using System;
using UnityEngine;
using ZalveFen;
public class SceneFriendNums : GTScene
{
	public SceneFriendNums()
		:base()
	{
		
	}
    #region override functions 
    protected override void OnStart()
    {
        base.OnStart();
		
        if (DebugLogSwitch == true)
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
	
	
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }
	
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Friend/PanelFriendNums.prefab");
	}
	
	
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData(); 
		RegisterMessage();
		NotificationCenter.DefaultCenter().PostNotification(this,"ReturnUIFriendNums");
    }
	
	
    protected override void OnInitSceneData()
    {
		base.OnInitSceneData();
		InitXmlData(mUI);
	}
	#endregion
	#region pravite functions
	void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnUIFriendNums");
	}
	
    void ReturnUIFriendNums(Notification ev)
    {
        SetMsgOverFlag(true);
    }
	
    void DealClickUIButton(GameObject click)
    {
        // Only BtnCloseMessage is handled, and this scene adds no click listeners of its own.
        if (click.name.Equals("BtnCloseMessage"))
        {
			GTSceneManager.GetInstance().DestoryScene(this);
		}
    }
	
    void InitXmlData(GameObject ui)
    {
		// Without includeInactive, labels under inactive objects are not found and stay unfilled.
		Transform[] oTrans = ui.GetComponentsInChildren<Transform>();

		foreach (Transform obj in oTrans)
        {
           if (obj.gameObject.name == "Nums")
            {
				UILabel numsLabel = obj.gameObject.GetComponent<UILabel>();
				// The total is shown with an x prefix, so 4 shows as x4.
				numsLabel.text = "x" + HRLogicFriend.GetInstance().mNowFriendGoodsAllNums;
			}
			else if(obj.gameObject.name == "RemainingNums")
			{
				UILabel remainingLabel = obj.gameObject.GetComponent<UILabel>();
				int remainingNums = HRLogicFriend.GetInstance().mNowFriendRemainingNums;
				int allNums = HRLogicFriend.GetInstance().mNowFriendGoodsAllNums;
				// The shown figure is remaining minus total (10 and 4 give 6), and it replaces {0}
				// in the localized text; the figure goes negative when the total is larger.
				string howMany = (remainingNums - allNums).ToString();
				string labelText = PLocalization.Localize("UIFriendLabelGodsHowMany");
				remainingLabel.text = labelText.Replace("{0}",howMany);
			}
        }
	}
	#endregion
}
