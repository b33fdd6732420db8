/*
 * Shows the result panel after a god-will recruit: the points earned, the current ranking, the
 * recruited general's name, stars, camp, card art and the gold price of another draw.
 * OnInitMsgData registers the observers and then posts ReturnGodWillRecruitReturn to this scene,
 * which caches the reward data from the HRLogicMysteryShop singleton. GetGodReturn starts a
 * coroutine that waits 0.1 seconds and then runs InitXmlData. InitXmlData binds the widgets and
 * must finish before SetInfo, because SetInfo and SetStr write to those widgets. BtnContinue sends
 * a paid request, and its reply, ReturnSetInfoGodWill, reloads the data and redraws the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;
using PublicClass;


public class HRSceneGodWillRecruitReturn : GTScene
{
	private UILabel mLabelForPoints;
	private UILabel mLabelNowPoints;
	private UILabel mLabelTopPoints;
	
	private UISprite mLabelPrompt;	
	private UISprite mLabelPromptNum;	
	private UILabel mGoldNumberLabel;
	private UILabel mLabelName;
	private UITexture mTextureRole;
	
	private UISprite mTextureRoleBk;
	private UISprite mSpriteCamp;
	private UISprite mSpriteStars1;
	private UISprite mSpriteStars2;
	private UISprite mSpriteStars3;
	private UISprite mSpriteStars4;
	private UISprite mSpriteStars5;
	
	private Transform mStarsList;
	
	/// <summary>
	/// Filled by InitXmlData in the order Stars1 to Stars5, so SetStr can index it 0 to 4. Each
	/// call to InitXmlData appends five more entries, and SetStr only ever reads the first five.
	/// </summary>
	private List<UISprite> mSpriteStarsList=new List<UISprite>();
	
	private GameObject mPanelMain;
	private GameObject mPanelMain2;
	protected Animator mAnimator;
	
	/// <summary>
	/// Reassigned from HRLogicMysteryShop in both reply handlers. When it is null, SetInfo skips
	/// the points, prompt, name, button and star section but still sets the card image, background
	/// and gold label.
	/// </summary>
	public GodWillRewardContentData mGodWillRewardContentData;
	/// <summary>
	/// Replaced with a fresh clone from HRLogicMysteryShop on every SetInfo, so edits to it never
	/// reach the shop logic's copy.
	/// </summary>
	private MilitaryGeneralData mNowMilitaryGeneralData=new MilitaryGeneralData();
	
	private GameObject mBtnOther;
	
	public HRSceneGodWillRecruitReturn()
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
		// Stops a pending RetrunInitData so InitXmlData cannot run against a destroyed UI.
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
		SetScenePath("UI/MysteryShop/PanelGodWillRecruitReturn.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		// Registration comes before the post below, so this scene's own ReturnGodWillRecruitReturn
		// handler receives that notification.
		RegisterMessage();
		
		NotificationCenter.DefaultCenter().PostNotification(this, "ReturnGodWillRecruitReturn");
	}
	
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
	}
	
	private void RegisterMessage()
	{	
		// Each message name matches a handler method of the same name in this class.
		NotificationCenter.DefaultCenter().AddObserver( this , "ReturnGodWillRecruitReturn" );
		NotificationCenter.DefaultCenter().AddObserver( this , "ReturnSetInfoGodWill" );
		NotificationCenter.DefaultCenter().AddObserver( this , "ReturnConceaPanelMain" );
		NotificationCenter.DefaultCenter().AddObserver( this , "GetGodReturn" );
	}
	
	private void GetGodReturn()
	{
		StartCoroutine(RetrunInitData());
	}
	

	private void ReturnGodWillRecruitReturn(Notification ev)
	{
		// This handler only caches the reward data; the widgets are filled later, by SetInfo, once
		// InitXmlData has found them.
		SetMsgOverFlag(true);
		
		mGodWillRewardContentData=HRLogicMysteryShop.GetInstance().mGodWillRewardContentData;
	}
	
	private void ReturnSetInfoGodWill(Notification ev)
	{
		ResultData res=(ResultData)ev.data;
		
		// A non-zero Result opens HRSceneReward, yet the code below still hides the waiting scene
		// and redraws this panel; a Result of 0 only redraws.
		if(res.Result!=0 )
		{
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReward),PANELTYPE.PanelBoxNoEffect,true);
		}
		
		// Hides the waiting scene that BtnContinue showed before sending the request.
		HRSceneManager.GetInstance().ShowWaitingScene(false);		
		
		mGodWillRewardContentData=HRLogicMysteryShop.GetInstance().mGodWillRewardContentData;
		
		
		// Sends the rank request with an empty callback name, as InitXmlData does.
		HRLogicMysteryShop.GetInstance().SendGodWillRank(string.Empty);
		
		SetInfo();
	}
	
	private void ReturnConceaPanelMain(Notification ev)
	{
		// Only mPanelMain is null-checked; mPanelMain2 is assumed to be bound at the same time by
		// InitXmlData.
		if(mPanelMain!=null)
		{
			mPanelMain.SetActive(false);	
			mPanelMain2.SetActive(false);
		}		
	}
	
	IEnumerator RetrunInitData()
	{
		// Waits 0.1 seconds before the widget lookup runs.
		yield return new WaitForSeconds(0.1f);
		
		InitXmlData(mUI);
	}
	
	
	
	
		
	private void InitXmlData(GameObject ui)
	{

		mAnimator=mUI.GetComponent<Animator>();
		
		NotificationCenter.DefaultCenter().PostNotification(this, "DestoryS1Cgukd");
		

		
		// The true argument includes inactive children. If two objects share a name, the last one
		// visited wins.
		Transform[] tlist = ui.GetComponentsInChildren<Transform>(true);
		foreach (Transform t in tlist) {
			
			
			if (t.gameObject.name == "LabelForPoints") {
				mLabelForPoints = t.gameObject.GetComponent<UILabel> ();
			}
			else if (t.gameObject.name == "LabelNowPoints") {
				mLabelNowPoints = t.gameObject.GetComponent<UILabel> ();
			}
			else if (t.gameObject.name == "LabelTopPoints") {
				mLabelTopPoints = t.gameObject.GetComponent<UILabel> ();
			}		
			else if (t.gameObject.name == "LabelPrompt") {
				mLabelPrompt = t.gameObject.GetComponent<UISprite> ();
			}
			else if (t.gameObject.name == "GoldNumberLabel") {
				mGoldNumberLabel = t.gameObject.GetComponent<UILabel>();
				
			}
			else if (t.gameObject.name == "LabelName") {
				mLabelName = t.gameObject.GetComponent<UILabel> ();				
			} 
			else if (t.gameObject.name == "TextureRole") {
				mTextureRole = t.gameObject.GetComponent<UITexture> ();
			}				
			else if (t.gameObject.name == "SpriteStars1") {
				mSpriteStars1 = t.gameObject.GetComponent<UISprite>();
			}
			else if (t.gameObject.name == "SpriteStars2") {
				mSpriteStars2 = t.gameObject.GetComponent<UISprite>();
			}
			else if (t.gameObject.name == "SpriteStars3") {
				mSpriteStars3 = t.gameObject.GetComponent<UISprite>();
			}
			else if (t.gameObject.name == "SpriteStars4") {
				mSpriteStars4 = t.gameObject.GetComponent<UISprite>();
			}
			else if (t.gameObject.name == "SpriteStars5") {
				mSpriteStars5= t.gameObject.GetComponent<UISprite>();
			}
			else if (t.gameObject.name == "BtnOther") {
				mBtnOther = t.gameObject;
			}			
			else if (t.gameObject.name == "TextureRoleBk") {
				mTextureRoleBk = t.gameObject.GetComponent<UISprite>();
			}
			else if (t.gameObject.name == "SpriteCamp") {
				mSpriteCamp = t.gameObject.GetComponent<UISprite>();
			}
			else if (t.gameObject.name == "LabelPromptNum") {
				mLabelPromptNum = t.gameObject.GetComponent<UISprite>();
			}	
			else if (t.gameObject.name == "choupai_guang"){
			}
			else if (t.gameObject.name == "PanelMain") {
				mPanelMain = t.gameObject;
			}
			else if (t.gameObject.name == "PanelMain2") {
				mPanelMain2 = t.gameObject;
			}
			else if (t.gameObject.name == "StarsList") {
				mStarsList =t.gameObject.transform;
			}	
			else if (t.gameObject.name == "PanelBg") {
			} 		
		}
		
		// The add order must match star count, since SetStr shows index i when i is less than the
		// star number.
		mSpriteStarsList.Add(mSpriteStars1);
		mSpriteStarsList.Add(mSpriteStars2);
		mSpriteStarsList.Add(mSpriteStars3);
		mSpriteStarsList.Add(mSpriteStars4);
		mSpriteStarsList.Add(mSpriteStars5);

		HRLogicMysteryShop.GetInstance().SendGodWillRank(string.Empty);

		SetInfo();		
	}
	
	private void SetInfo()
	{		
		mNowMilitaryGeneralData=HRLogicMysteryShop.GetInstance().GetMilitaryGeneralDataClone();
		
		
		if(mGodWillRewardContentData != null )
		{
			if(mLabelForPoints!=null)
			{
				mLabelForPoints.text=PLocalization.Localize("UIGodWillRecruitReturnLabelForPoints");
				// The "{1}" placeholder is filled with the fixed number 10, not with a value from
				// the reward data.
				mLabelForPoints.text=
				mLabelForPoints.text.Replace("{1}",10.ToString());
			}
			
			if(mLabelNowPoints!=null)
			{
				mLabelNowPoints.text=PLocalization.Localize("UIGodWillRecruitReturnLabelNowPoints");
				mLabelNowPoints.text=
					mLabelNowPoints.text.Replace("{1}",mGodWillRewardContentData.Integral.ToString());
			}
			
			if(mLabelTopPoints!=null)
			{
				mLabelTopPoints.text=PLocalization.Localize("UIGodWillRecruitReturnLabelTopPoints");
				mLabelTopPoints.text=
					mLabelTopPoints.text.Replace("{1}",mGodWillRewardContentData.Ranking.ToString());
			}	
			
			
			int alsoNum=HRLogicMysteryShop.GetInstance().mAlsoNum;

			
			// With alsoNum 0 the prompt uses text_311_3 at 396 by 48 and the number sprite is
			// hidden. With alsoNum 3 the prompt uses text_311_2 at 570 by 48 and the number sprite
			// shows "text_n_3". A negative value changes neither sprite.
			if(alsoNum==0)
			{
				HRSceneManager.GetInstance().SetUISpriteName(mLabelPrompt,"text_311_3");
				
				mLabelPrompt.width=396;
				mLabelPrompt.height=48;
	
				mLabelPromptNum.gameObject.SetActive(false);
			}
			else if (alsoNum>0)
			{
				string alispitename="text_n_"+alsoNum.ToString();
				
				
				mLabelPromptNum.gameObject.SetActive(true);
				
				HRSceneManager.GetInstance().SetUISpriteName(mLabelPrompt,"text_311_2");
				
				mLabelPrompt.width=570;
				mLabelPrompt.height=48;
				
				HRSceneManager.GetInstance().SetUISpriteName(mLabelPromptNum,alispitename);
			}
			
			if(mLabelName!=null && mNowMilitaryGeneralData!=null)
			{
				mLabelName.text=mNowMilitaryGeneralData.Name;
			}
			
			
			
			if(mBtnOther!=null)
			{
				SelfGeneralsGodWill boss=mBtnOther.GetComponent<SelfGeneralsGodWill>();
				
				if(boss!=null)
				{
					// Stores the general id on the button so that a later BtnOther click can open
					// that general's tips.
					boss.GeneralID=mNowMilitaryGeneralData.GeneralId;
				}
			}
			
			
			
			
			SetStr(mNowMilitaryGeneralData.Star);
			HRSceneManager.GetInstance().SetPublicCampType(mSpriteCamp,mNowMilitaryGeneralData.Camp);
		}

		
		// These run even when the reward data is null, using the general clone fetched above.
		int iconid = HRLogicTips.GetInstance().GetPropsImageIDForID(mNowMilitaryGeneralData.GeneralId,1);
		HRSceneManager.GetInstance().SetPublicCardImage(mTextureRole, iconid, 1);	
		
		HRSceneManager.GetInstance ().SetGeneralCardPanel (mTextureRoleBk, mNowMilitaryGeneralData.Quality);
		
		
		// The notification argument is not read, so null is passed.
		SetGoldNums(null);
		HRLogicMysteryShop.GetInstance().SendGodWillInit("ReturnGodWillInits");
	}
	
	private void SetStr(int num)
	{
		// Example: num 3 turns on stars 0 to 2 and turns off 3 and 4. Values above 5 show all five
		// stars, and 0 or less hides them all.
		for(int i=0;i<5;i++)
		{
			if(i<num)
			mSpriteStarsList[i].gameObject.SetActive(true);
			else mSpriteStarsList[i].gameObject.SetActive(false);
		}
		
		// Shifts the star row on the x axis so that fewer stars sit further right: 5 gives 25, 3
		// gives 60 and 1 gives 95. Other values leave the row where it is.
		switch(num)
		{
		case 5:
			mStarsList.localPosition=new Vector3(25,mStarsList.localPosition.y,mStarsList.localPosition.z);
			break;
		case 4:
			mStarsList.localPosition=new Vector3(40,mStarsList.localPosition.y,mStarsList.localPosition.z);
			break;
		case 3:
			mStarsList.localPosition=new Vector3(60,mStarsList.localPosition.y,mStarsList.localPosition.z);
			break;
		case 2:
			mStarsList.localPosition=new Vector3(80,mStarsList.localPosition.y,mStarsList.localPosition.z);
			break;
		case 1:
			mStarsList.localPosition=new Vector3(95,mStarsList.localPosition.y,mStarsList.localPosition.z);
			break;
		}
	}
	
	private void DealClickUIButton(GameObject click)
	{
		if(click.name.Equals("BtnClose"))
		{
			// A GetGodWill result of 1 returns to HRSceneGodWill; any other value goes to
			// HRSceneReward.
			if(HRLogicMysteryShop.GetInstance().GetGodWill()==1)
			{

				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneGodWill),PANELTYPE.PanelBoxNoEffect,true);
			}
			else
			{
				
				
				
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReward),PANELTYPE.PanelBoxNoEffect,true);
			}
		}
		else if(click.name.Equals("BtnOther"))
		{			
			// GeneralID was written onto this component by SetInfo.
			SelfGeneralsGodWill boss=click.GetComponent<SelfGeneralsGodWill>();
			if(boss!=null)
			{
				HRLogicTips.GetInstance().OpenTips(
				  PublicClass.MAINUITYPE.Activity,boss.GeneralID,0);
			}
		}
		else if(click.name.Equals("BtnContinue"))
		{			
			NotificationCenter.DefaultCenter().PostNotification(this, "DestoryS1Cgukd");
			
			// The request is sent only when the role's gold covers NeedGold from the
			// recruit-return init data; otherwise this branch does nothing further.
			if (HRLogicRole.GetInstance ().JudgeRoleGoldIfEnough (HRLogicMysteryShop.GetInstance ().GetGodWillRecruitReturnInitData ().NeedGold )) {
				// Hidden again in ReturnSetInfoGodWill once the reply arrives.
				HRSceneManager.GetInstance().ShowWaitingScene(true);
				HRLogicMysteryShop.GetInstance().SendGodWillGold
				("ReturnSetInfoGodWill");
			}		
		}
	}


	
	
	
	
	private void SetGoldNums(Notification ev)
	{
		if( mGoldNumberLabel!=null )
		{
			// When mGoldFreeOfCharge is 0 the label shows the NeedGold price; any other value
			// shows the localized free-draw text.
			if(HRLogicMysteryShop.GetInstance().mGoldFreeOfCharge==0)
			{
				mGoldNumberLabel.text=HRLogicMysteryShop.GetInstance().
				GetGodWillRecruitReturnInitData().NeedGold.ToString();
			}
			else
			{
				mGoldNumberLabel.text=PLocalization.Localize("UIGodWillFreeExtraction3");
			}
		}
	}
}
