/*
 * Shows a welfare activity panel that asks the mystery shop logic for activity data, waits for a
 * named reply notification, then fills the title, time and two content labels and places them
 * relative to the background sprite. OnInitMsgData registers observers and sends the request.
 * ReturnWelfareActivitiesInit copies the shared data and marks the message phase done.
 * OnInitSceneData binds the labels through InitXmlData and sends every collider click to
 * DealClickUIButton. A refresh sends the same request under a second notification name, and that
 * handler rebinds the labels.
 */
using System;

using UnityEngine;

using ZalveFen;

#region 福利活动（商店）
/// <summary>
/// 福利活动（商店）
/// </summary>
public class HRSceneWelfareActivities : GTScene
{
	#region UI
	private UILabel mTitleLabel;
	private UILabel mTime;
	private UILabel mTitleLabel1;
	private UILabel mTitleLabel2;
	private UILabel mContentLabel;
	private UILabel mContentLabel2;
	
	private UISprite mSprite2;
	private UISprite mBgSprite;
	#endregion
	
	#region Data
	/// <summary>
	/// Replaced by the logic singleton's instance whenever a reply notification arrives. Until then
	/// it is an empty object.
	/// </summary>
	private PublicClass.WelfareActivities mWelfareActivities = new PublicClass.WelfareActivities();

	#endregion
	
	#region GTScene method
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
		DealClickUIButton(click);
	}
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
		// The reply to a refresh arrives as ReturnWelfareActivitiesNetworkInit, so its handler
		// rebinds the labels instead of only marking the message phase done.
		NetworkErrorConnect();
	}
	#endregion
	
	#region base method
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/MysteryShop/PanelWelfareActivities.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		RegisterMessage();
		// The waiting overlay stays up until a reply handler hides it. The string passed is the
		// notification name the reply is posted under, so it must match an observer registered
		// above.
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		HRLogicMysteryShop.GetInstance().SendWelfareActivities("ReturnWelfareActivitiesInit");
	}
	
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		
		if(mUI!=null)
		{
			InitXmlData(mUI);
			// Passing true includes inactive children, so buttons hidden at open time still get
			// the click handler. Every object with a BoxCollider is treated as a button.
			BoxCollider[] childrenBoxCollider = mUI.GetComponentsInChildren<BoxCollider>(true);
			foreach(BoxCollider tChild in childrenBoxCollider)
			{
				UIEventListener btnListener = UIEventListener.Get(tChild.gameObject);
				btnListener.onClick = ClickUIButton;
			}
		}
	}
	#endregion
	
	#region private method
	private void RegisterMessage()
	{
		// Each observer name matches the private method of the same name, which receives that
		// notification.
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnWelfareActivitiesInit");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnCARDSaActivities");
		
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnWelfareActivitiesNetworkInit");
	}
	
	private void ReturnWelfareActivitiesInit(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		// Only marks the message phase finished. The labels are filled later, in OnInitSceneData.
		SetMsgOverFlag(true);
		mWelfareActivities = HRLogicMysteryShop.GetInstance().mWelfareActivities;
	}
	
	private void ReturnWelfareActivitiesNetworkInit(Notification ev)
	{
		mWelfareActivities = HRLogicMysteryShop.GetInstance().mWelfareActivities;
		// Searches under this component's own game object rather than mUI, reassigning the cached
		// widgets before their text is refreshed.
		InitXmlData(gameObject);
		
		HRSceneManager.GetInstance().ShowWaitingScene(false);
	}
	#endregion
	
	#region 界面按钮处理方法
	#region ClickUIButton
	private void DealClickUIButton(GameObject click)
	{
		if(click.name.Equals("BtnGoFlipCARDS"))
		{
			// Only this button name is handled. When the flip count is zero or less, a localized
			// warning is shown instead of the scene.
			if(HRLogicMysteryShop.GetInstance().mFlipCARDSNums>0)
			{
				GTSceneManager.GetInstance().ShowScene(typeof(HRsceneFlipCARDS), PANELTYPE.PanelBox);
			}
			else
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIFlipCARDSNowNumsError2"));
			}
		}
	}
	#endregion
	#endregion
	
	#region Private Method
	private void InitXmlData(GameObject ui)
	{
		// Names are matched exactly, and when several children share a name the last one in
		// traversal order wins. NowIntegralLabel, NowNums and Foot match but bind nothing.
		Transform[] children = ui.GetComponentsInChildren<Transform>(true);
		foreach(Transform child in children)
		{
			if(child.gameObject.name=="TitleLabel")
			{
				mTitleLabel = child.gameObject.GetComponent<UILabel>();
			}
			else if(child.gameObject.name=="Time")
			{
				mTime = child.gameObject.GetComponent<UILabel>();
			}
			else if(child.gameObject.name=="TitleLabel1")
			{
				mTitleLabel1 = child.gameObject.GetComponent<UILabel>();
			}
			else if(child.gameObject.name=="TitleLabel2")
			{
				mTitleLabel2 = child.gameObject.GetComponent<UILabel>();
			}
			else if(child.gameObject.name=="ContentLabel")
			{
				mContentLabel = child.gameObject.GetComponent<UILabel>();
			}
			else if(child.gameObject.name=="ContentLabel2")
			{
				mContentLabel2 = child.gameObject.GetComponent<UILabel>();
			}
			else if(child.gameObject.name=="NowIntegralLabel")
			{
				
			}
			else if(child.gameObject.name=="NowNums")
			{
				
			}
			else if(child.gameObject.name=="Foot")
			{
				
			}
			else if(child.gameObject.name=="BgSprite")
			{
				mBgSprite = child.gameObject.GetComponent<UISprite>();
			}
			else if(child.gameObject.name=="Sprite2")
			{
				mSprite2 = child.gameObject.GetComponent<UISprite>();
			}
		}
		if(mSprite2!=null)
		{
			// The values 1, 2 and 5 each pick a specific sprite. Any other value gets the default
			// sprite name.
			if(HRLogicMysteryShop.GetInstance().GetSetUiSprite()==1)
			{
				HRSceneManager.GetInstance().SetUISpriteName(mSprite2,"text_132");
			}
			else if(HRLogicMysteryShop.GetInstance().GetSetUiSprite()==2)
			{
				HRSceneManager.GetInstance().SetUISpriteName(mSprite2,"text_136");
			}
			else if(HRLogicMysteryShop.GetInstance().GetSetUiSprite()==5)
			{
				HRSceneManager.GetInstance().SetUISpriteName(mSprite2,"text_135");
			}
			else
			{
				HRSceneManager.GetInstance().SetUISpriteName(mSprite2,"text_148_1");
			}
		}
		if(mTitleLabel!=null)
		{
			mTitleLabel.text = mWelfareActivities.Tiele;
		}
		if(mTime!=null)
		{
			mTime.text = mWelfareActivities.Time;
		}
		if(mContentLabel!=null)
		{
			// ConList must hold at least two entries when the content labels exist, or the
			// indexing throws.
			mContentLabel.text = mWelfareActivities.ConList[0];
		}
		if(mContentLabel2!=null)
		{
			mContentLabel2.text = mWelfareActivities.ConList[1];
		}
		if(mTitleLabel!=null)
		{
			// TitleLabel1 goes to half the background height minus 30: a 400-high background gives
			// jc = 170. TitleLabel2 sits the content label's height plus 50 lower, so a 120-high
			// content label puts it at 170 - 170 = 0.
			float jc = -30+mBgSprite.localSize.y*0.5f;
			mTitleLabel1.transform.localPosition = new Vector3(mTitleLabel.transform.localPosition.x,jc,mTitleLabel.transform.localPosition.z);
			
			if(mTitleLabel2!=null)
			{
				float js = mContentLabel.localSize.y+50;
				mTitleLabel2.transform.localPosition = new Vector3(mTitleLabel2.transform.localPosition.x,jc-js,mTitleLabel2.transform.localPosition.z);
			}
		}
		
		// Sets up the shared main UI around this panel: chat, mail and bottom bar hidden, black
		// backdrop shown, texts cleared, and the left and right bottom buttons bound to the reward
		// and home handlers.
		HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
		HRLogicMainUI.GetInstance().SetBottomBtnState(false);
		HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
		HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
		
		HRLogicMainUI.GetInstance().SetLeftRightArrowState(false,0);
		HRLogicMainUI.GetInstance().SetScrollBarState(null);
		
		HRLogicMainUI.GetInstance().SetTopLineState(false);
		HRLogicMainUI.GetInstance().SetTopTitleState(null);
		
		HRLogicMainUI.GetInstance().SetTopTitleState(string.Empty);	
		HRLogicMainUI.GetInstance().SetBottomTextState(string.Empty);
		
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true,true,"btn_130_n",ClickBtnLeftState);
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(true,true,"btn_131_n",ClickBtnRightState);
		HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false,string.Empty,null);
		
		HRLogicMainUI.GetInstance().ShowPublicScene();
		HRLogicMainUI.GetInstance().SetTopButtonState(null);	
	}
	
	private void NetworkErrorConnect()
	{
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		HRLogicMysteryShop.GetInstance().SendWelfareActivities("ReturnWelfareActivitiesNetworkInit");
	}
	
	private void ClickBtnLeftState(GameObject click)
	{
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReward),PANELTYPE.PanelBoxNoEffect,true,null,true);
	}
	
	private void ClickBtnRightState(GameObject click)
	{
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome),PANELTYPE.PanelScene,true,null,true);
		// Posted after switching to the home scene, so observers of ReturnRefreshHomeScene can
		// update it.
		NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
	}
	
	#endregion
}
#endregion
