/*
 * Shows the selected friend's detail panel with close, delete, info and message buttons.
 * OnInitMsgData registers observers and posts ReturnUILoadingBack to itself to set the
 * message-done flag. OnInitSceneData routes every BoxCollider, inactive ones included, to
 * ClickUIButton and then loads the friend from HRLogicFriend.GetDownFriendData. Deleting runs as a
 * chain of notifications: a confirmation prompt calls back ReceiveDeleteReturn, which sends the
 * delete request. ReceiveFriendDeleteReturn then closes the panel and reloads the friend list on
 * success.
 */
using System;
using UnityEngine;
using ZalveFen;
public class HRSceneFriendInfo : GTScene
{
	PublicClass.FriendData mFriendData;
	long mRoleID;
	UILabel mFriendInfoTitle;
	GameObject mFriendDelete;
	
	public HRSceneFriendInfo()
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
        SetScenePath("UI/Friend/PanelFriendInfo.prefab");
    }
	
	
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData(); 
		RegisterMessage();
		NotificationCenter.DefaultCenter().PostNotification(this,"ReturnUILoadingBack");
    }
	
	
    protected override void OnInitSceneData()
    {
		base.OnInitSceneData();
		if( mUI != null )
		{	
			BoxCollider[] bcs = mUI.GetComponentsInChildren<BoxCollider>(true);		
			foreach( BoxCollider bc in bcs )
			{
				UIEventListener uiel = UIEventListener.Get(bc.gameObject);
				uiel.onClick = ClickUIButton;
			}				
		}
		// Runs after the click wiring; the click handlers read mFriendData and mRoleID, which are
		// set only once this has run.
		InitXmlData(mUI);
	}
	#endregion
	#region pravite functions
	void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnUILoadingBack");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReceiveDeleteReturn");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReceiveFriendDeleteReturn");
	}
	
    void ReturnUILoadingBack(Notification ev)
    {
        SetMsgOverFlag(true);
    }
	
    void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch == true)
        {
            Debug.Log("Click=" + click.name);
        }

        if (click.name.Equals("BtnCloseInfo" ))
        {
			GTSceneManager.GetInstance().DestoryScene(this);
		}
        else if (click.name.Equals("BtnReturn"))
        {
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		else if( click.name.Equals("BtnFriendDelete"))
		{
			string CurrentString = PLocalization.Localize("UIFriendLabelDeleteYes");
			// The localized prompt has a {0} slot, which is replaced by the friend's name wrapped
			// in color markup; Sex equal to 1 gets one color and any other value gets the other.
			string NowString = mFriendData.FriendName;
			string scenetitle = PLocalization.Localize("UIFriendLabelBtnDelete");
			string label_0 = PLocalization.Localize("UIFriendLabelBtnDeleteS");
			string label_1 = PLocalization.Localize("UIFriendLabelBtnReturn");
			if(mFriendData.Sex == 1)
			{
				NowString = PublicFunction.SetLabelColor(" [00FFFF]",NowString,"[-] ");
			}
			else
			{
				NowString = PublicFunction.SetLabelColor(" [FF00FF]",NowString,"[-] ");
			}
			
			NowString = CurrentString.Replace("{0}",NowString);
			// ReceiveDeleteReturn is the notification name handed to the prompt and observed in
			// RegisterMessage; the delete request is sent only from that handler.
			HRSceneManager.GetInstance().ShowScenePromptText(scenetitle,NowString,"ReceiveDeleteReturn",string.Empty,string.Empty,label_0, label_1, true);
		}
		else if(click.name.Equals("BtnCloseDelete"))
		{
			mFriendDelete.SetActive(false);
		}
		else if(click.name.Equals("BtnInfo"))
		{
			HRLogicArray.GetInstance().ShopOtherArray(mFriendData.FriendId);
			if (DebugLogSwitch == true)
        	{
            	Debug.Log("查看信息");
        	}
		}
		else if(click.name.Equals("BtnMessage"))
		{
			if (DebugLogSwitch == true)
        	{
            	Debug.Log("发表留言");
        	}
			// The message panel reads the same friend from HRLogicFriend.GetDownFriendData.
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneFriendMessage),PANELTYPE.PanelBox);
		}
    }
	

   void ReceiveDeleteReturn(Notification ev)
	{
		// The waiting overlay stays up until ReceiveFriendDeleteReturn hides it.
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		HRLogicFriend.GetInstance().SendFriendsSendFriendDelete("ReceiveFriendDeleteReturn", mRoleID,mFriendData.FriendId);
	}
	
    void InitXmlData(GameObject ui)
    {
		mFriendData = HRLogicFriend.GetInstance().GetDownFriendData();
		mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
		
		Transform[] oTrans = ui.GetComponentsInChildren<Transform>(true);

		foreach (Transform obj in oTrans)
        {
           // Every Transform, inactive ones included, is matched by name; if several share a name,
           // the last one found wins.
           if (obj.gameObject.name == "FriendInfoTitle")
            {
				mFriendInfoTitle = obj.gameObject.GetComponent<UILabel>();
			}
			else if(obj.gameObject.name == "FriendDelete")
			{
				mFriendDelete = obj.gameObject;
			}
        }
		
		// Applies the same {0} substitution and color choice by Sex as the delete prompt, this
		// time to the label's prefab text.
		if( mFriendInfoTitle != null)
		{
			if(mFriendData.Sex == 1)
			{
				mFriendInfoTitle.text = mFriendInfoTitle.text.Replace("{0}",PublicFunction.SetLabelColor("[00FFFF] ",mFriendData.FriendName," [-]"));
			}	
			else
			{
				mFriendInfoTitle.text = mFriendInfoTitle.text.Replace("{0}",PublicFunction.SetLabelColor("[FF00FF] ",mFriendData.FriendName," [-]"));
			}
		}
	}
	
	void ReceiveFriendDeleteReturn(Notification ev)
	{
		// The overlay is hidden before the result check so that it also clears on failure; after a
		// failure the panel stays open.
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData data = (ResultData)ev.data;
		if (data.Result == 0)
        {
			GTSceneManager.GetInstance().DestoryScene(this);
			// Reloads the friend list with FriendsSceneInit as the return notification.
			HRLogicFriend.GetInstance().SendFriendsInit("FriendsSceneInit",true);
        }
	}
	#endregion
}
