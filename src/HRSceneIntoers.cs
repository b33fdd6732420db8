/*
 * Shows the flip-card activity intro panel. Message init shows the waiting scene and sends the
 * flip-card init request; its reply, ReturnCARDSaActivities, hides the waiting scene and sets the
 * message-over flag. Scene init binds the widgets, fills the title, time and detail text from
 * HRLogicMysteryShop, positions the titles from the measured label sizes, sets up the shared
 * main-UI bars and wires every collider to the click handler. OnUpdate redraws the points and
 * remaining-count labels every frame, and BtnGoFlipCARDS opens the flip-card scene only while the
 * count is above zero.
 */
using UnityEngine;
using System;
using ZalveFen;
using PublicClass;

public class HRSceneIntoers : GTScene
{
	private UILabel mTitleLabel;
	private UILabel mTime;
	private UILabel mTitleLabel1;
	private UILabel mTitleLabel2;
	private UILabel mContentLabel;
	private UILabel mContentLabel2;
	private UILabel mNowIntegralLabel;
	private UILabel mNowNums;
	
	private UISprite mSprite2;
	
	private GameObject mFoot;
	
	private UISprite mBgSprite;
	
	public int mFilpCardInter=0;
	public int mFilpCardInterNum=0;
	public HRSceneIntoers()
	{	
	}
	
	protected override void OnStart()
	{
		base.OnStart();
		
		if(DebugLogSwitch == true ) { }
		
	}
	
	protected override void OnOnDestroy()
	{		
		base.OnOnDestroy();		
		StopAllCoroutines();	
	}
	
	protected override void OnUpdate()
	{
		base.OnUpdate();		

		// Each frame rebuilds the text from the localized template, replacing "{0}" with the
		// current value, so changes in the shop logic show up without a notification.
		if(mNowIntegralLabel!=null)
		{
			mNowIntegralLabel.text=PLocalization.Localize("UIFlipCARDSNowIntegral");
			mNowIntegralLabel.text=mNowIntegralLabel.text.Replace("{0}",HRLogicMysteryShop.GetInstance().mFlipCARDSIntegral.ToString());
			
		}
		
		if(mNowNums!=null)
		{
			mNowNums.text=PLocalization.Localize("UIFlipCARDSNowNums");
			mNowNums.text=mNowNums.text.Replace("{0}",HRLogicMysteryShop.GetInstance().mFlipCARDSNums.ToString());		
		}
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
		// A data refresh shows the waiting scene and resends the welfare-activities request.
		NetworkErrorConnect();
	}
	
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/MysteryShop/PanelIntoer.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		
		RegisterMessage();
		
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		HRLogicMysteryShop.GetInstance().SendFlipCARDSInit("ReturnCARDSaActivities");
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		
		if (this.mUI != null) {
			
			// Widgets are bound and text is placed before the colliders are wired.
			InitXmlData(mUI);
			
			BoxCollider[] boxList = mUI.GetComponentsInChildren<BoxCollider> (true);
			
			foreach(BoxCollider box in boxList)
			{
				UIEventListener handler = UIEventListener.Get (box.gameObject);
				// Includes colliders on inactive objects, so buttons that appear later are also
				// hooked up.
				handler.onClick = ClickUIButton;
			}
		}		
	}
	
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnCARDSaActivities");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnWelfareActivitiesNetworkInit");
	}
	
	private void ReturnCARDSaActivities(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		SetMsgOverFlag(true);
	}

	private void DealClickUIButton(GameObject click)
	{
		if(click.name.Equals("BtnGoFlipCARDS"))
		{			
			// With zero flips left, a localized warning is shown instead of opening the scene.
			if(HRLogicMysteryShop.GetInstance().mFlipCARDSNums>0)
			{			
				GTSceneManager.GetInstance().ShowScene(typeof(HRsceneFlipCARDS),PANELTYPE.PanelBox);
			}
			else
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIFlipCARDSNowNumsError2"));
			}
		}
	}
	
	
	private void InitXmlData(GameObject ui)
	{
	
		Transform[] tlist = ui.GetComponentsInChildren<Transform>(true);
		foreach (Transform t in tlist) {
					
			if (t.gameObject.name == "TitleLabel") {
				mTitleLabel = t.gameObject.GetComponent<UILabel>();
			}
			else if (t.gameObject.name == "Time") {
				mTime = t.gameObject.GetComponent<UILabel>();
			}
			else if (t.gameObject.name == "TitleLabel1") {
				mTitleLabel1 = t.gameObject.GetComponent<UILabel>();
			}
			else if (t.gameObject.name == "TitleLabel2") {
				mTitleLabel2 = t.gameObject.GetComponent<UILabel>();
			}
			else if (t.gameObject.name == "ContentLabel") {
				mContentLabel = t.gameObject.GetComponent<UILabel>();
			}
			else if (t.gameObject.name == "ContentLabel2") {
				mContentLabel2 = t.gameObject.GetComponent<UILabel>();
			}
			else if (t.gameObject.name == "NowIntegralLabel") {
				mNowIntegralLabel = t.gameObject.GetComponent<UILabel>();
			}
			else if (t.gameObject.name == "NowNums") {
				mNowNums = t.gameObject.GetComponent<UILabel>();
			}
			
			
		
			else if (t.gameObject.name == "Foot") {
				mFoot=t.gameObject;
				// Foot is made active as soon as it is found.
				mFoot.SetActive(true);
			}
			
			else if (t.gameObject.name == "BgSprite") {
				mBgSprite=t.gameObject.GetComponent<UISprite>();				
			}
			else if (t.gameObject.name == "Sprite2") {
				mSprite2=t.gameObject.GetComponent<UISprite>();
			}	
		}
		
		if(mSprite2!=null)
		{
			HRSceneManager.GetInstance().SetUISpriteName(mSprite2,"text_134");
		}
		
		if(mTitleLabel!=null)
		{
			// The title and the first content label both receive the same mFlipCARD string.
			mTitleLabel.text=
				HRLogicMysteryShop.GetInstance().mFlipCARD;
		}		
		
		if(mTime!=null)
		{
			mTime.text=
				HRLogicMysteryShop.GetInstance().mFlipCARDTime;
		}
		
		
		if(mContentLabel!=null)
		{
			mContentLabel.text=
				HRLogicMysteryShop.GetInstance().mFlipCARD;
		}
		
		if(mContentLabel2!=null)
		{
			mContentLabel2.text=
				HRLogicMysteryShop.GetInstance().mFlipCARDDeatil;
		}
		
		if(mTitleLabel!=null)
		{
			// Example: a background 400 high gives y = -30 + 200 = 170, so TitleLabel1 is placed
			// at 170 using TitleLabel's x. With a content label 200 high, z = 250, so TitleLabel2
			// goes to 170 - 250 = -80.
			float y=-30+mBgSprite.localSize.y*0.5f;
			
			mTitleLabel1.transform.localPosition=
				new Vector3(mTitleLabel.transform.localPosition.x,y,  mTitleLabel.transform.localPosition.z);
			
			if(mTitleLabel2!=null)
			{
				float z=mContentLabel.localSize.y + 50;
				
				mTitleLabel2.transform.localPosition =
					new Vector3(mTitleLabel2.transform.localPosition.x,y-z, mTitleLabel2.transform.localPosition.z);
			}
		}
		
		
		
		
		
		// Configures the shared main-UI frame for this panel. It hides chat, mail, the bottom bar,
		// the arrows and the top line, and shows the dark backdrop. The left and right bottom
		// buttons are routed to this class's handlers, and the centre button is turned off.
		HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
		HRLogicMainUI.GetInstance().SetBottomBtnState (false);
		HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
		HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);		
		HRLogicMainUI.GetInstance ().SetLeftRightArrowState(false);
		HRLogicMainUI.GetInstance ().SetScrollBarState(null);
		
		HRLogicMainUI.GetInstance().SetTopLineState(false);
		HRLogicMainUI.GetInstance ().SetTopTitleState (null);
		HRLogicMainUI.GetInstance().SetTopTitleState(string.Empty);
		HRLogicMainUI.GetInstance().SetBottomTextState(string.Empty);
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true,true,"btn_130_n",ClickBtnLeftState);
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(true,true,"btn_131_n",ClickBtnRightState);
		HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false,string.Empty,null);
		
		HRLogicMainUI.GetInstance ().ShowPublicScene();
		
		HRLogicMainUI.GetInstance().SetTopButtonState(null);
	}
	
	private void NetworkErrorConnect()
	{
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		HRLogicMysteryShop.GetInstance().SendWelfareActivities("ReturnWelfareActivitiesInit");
	}
	
	
	
	private void ClickBtnLeftState(GameObject click)
	{
		// Returns to HRSceneReward.
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReward),PANELTYPE.PanelBoxNoEffect,true);
	}
	
	
	private void ClickBtnRightState(GameObject click)
	{
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome),PANELTYPE.PanelScene,true);
		// Posted after the home scene is shown so that the home scene can refresh itself.
		NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
	}
	
}
