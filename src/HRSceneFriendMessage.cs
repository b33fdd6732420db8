/*
 * Composes a message or an invitation to the friend chosen in HRLogicFriend, with the mode read
 * from HRLogicFriend.GetTag when the scene data is set up. Tag 1 sets the message title and sends
 * the text as a message. Tag 2 prefills the input with a localized default and sends the text as
 * an invitation. Any other tag sets no title, and the Yes button then sends nothing. Replies come
 * back to RetrunFriendMessage or ReturnFriendInvitation, which close the panel.
 */
using System;
using UnityEngine;
using ZalveFen;
public class HRSceneFriendMessage : GTScene
{
	PublicClass.FriendData mFriendData;
	long mRoleID;
	UILabel mMessageContent;
	UILabel mTitle;
	int mMessageTag;
	UIInput mInputMessage;
	
	public HRSceneFriendMessage()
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
        SetScenePath("UI/Friend/PanelFriendMessage.prefab");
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
			// Without the includeInactive flag, only colliders that are active at this point get
			// click handlers.
			BoxCollider[] bcs = mUI.GetComponentsInChildren<BoxCollider>();		
			foreach( BoxCollider bc in bcs )
			{
				UIEventListener uiel = UIEventListener.Get(bc.gameObject);
				uiel.onClick = ClickUIButton;
			}				
		}
		InitXmlData(mUI);
	}
	#endregion
	#region pravite functions
	void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnUILoadingBack");
		NotificationCenter.DefaultCenter().AddObserver(this,"RetrunFriendMessage");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnFriendInvitation");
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

        if (click.name.Equals("BtnCloseMessage" ))
        {
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		else if(click.name.Equals("BtnFriendMessageYes"))
		{
			//可以发表留言
			if(mMessageTag == 1)
			{
				// An empty input shows a warning and sends nothing. The check reads the UIInput
				// value, while the text sent below comes from the MessageContent label.
				if(mInputMessage.GetComponent<UIInput>().value == string.Empty)
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIFriendLabelContentNot"));
					return;
				}
				
				Debug.Log("mFriendData.FriendId" + mFriendData.FriendId);
				if(DebugLogSwitch == true)
				{
					Debug.Log("mFriendData.FriendId" + mFriendData.FriendId);
				}
				// The message body is prefixed with the sender's UName and a full-width colon, e.g.
				// "Name：hello", the separator HRSceneMailMessage splits the message at.
				HRLogicFriend.GetInstance().SendFriendsSendFriendMessage("RetrunFriendMessage",mRoleID,
																		 mFriendData.FriendId,
																		 HRLogicRole.GetInstance().GetMainRoleData().UName
																		 +"："+mMessageContent.text);
			}
			//发表意图
			else if(mMessageTag == 2)
			{
				
				// The invitation text has no empty check and no sender prefix.
				HRLogicFriend.GetInstance().SendFriendsSendFriendInvitation("ReturnFriendInvitation",mRoleID,
																			mFriendData.FriendId,
																			mMessageContent.text);
			}
			
		}
		else if(click.name.Equals("BtnFriendMessageNo"))
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
    }
	
    void InitXmlData(GameObject ui)
    {
		// These are captured once and used as the sender and target ids of both requests.
		mFriendData = HRLogicFriend.GetInstance().GetDownFriendData();
		mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
		
		Transform[] oTrans = ui.GetComponentsInChildren<Transform>(true);

		// Scans all Transforms, inactive ones included, for the three names.
		foreach (Transform obj in oTrans)
        {
           if (obj.gameObject.name == "MessageContent")
            {
				mMessageContent = obj.gameObject.GetComponent<UILabel>();
			}
			else if(obj.gameObject.name == "Title")
			{
				mTitle = obj.gameObject.GetComponent<UILabel>();
			}
			else if(obj.gameObject.name == "InputMessage")
			{
				mInputMessage = obj.gameObject.GetComponent<UIInput>();
			}
        }
		// Read once here; the Yes button acts on this stored tag.
		mMessageTag = HRLogicFriend.GetInstance().GetTag();
		if(mMessageTag == 1)
		{
			if( mTitle != null)
			{
				mTitle.text = PLocalization.Localize("UIFriendLabelMessage");
			}
		}
		else if(mMessageTag == 2)
		{
			if(mInputMessage != null)
			{
				mInputMessage.defaultText = PLocalization.Localize("UIFriendLabelInvitationContent");
				// The default text is also written as the value, so the field starts out filled.
				mInputMessage.value = mInputMessage.defaultText;
			}
			
			if( mTitle != null)
			{
				mTitle.text = PLocalization.Localize("UIFriendLabelFriendInvitation");
			}
			
		}
	}
	
	void RetrunFriendMessage(Notification ev)
	{
		ResultData data = (ResultData)ev.data;
		// Closes only when Result is 0; a failed send leaves the panel open for another try.
		if (data.Result == 0)
        {
			GTSceneManager.GetInstance().DestoryScene(this);
        }
	}
	void ReturnFriendInvitation(Notification ev)
	{
		// Closes whatever the result, without reading the ResultData.
		GTSceneManager.GetInstance().DestoryScene(this);
	}
	#endregion
}
