/*
 * Plays one guide event as a sequence of steps taken from the event's ListBaseData. Each step uses
 * one of four layouts: a dark mask framing a target transform, a new-system card, a text box, or a
 * text box with two choice buttons. The logic class calls SetData and then InitData. InitData
 * looks up the widgets once and shows step 0, and each Next, Left or Right click shows the
 * following step until the list runs out, when the scene destroys itself. Unused groups are parked
 * at 2000,2000 instead of being deactivated. The Enter button opens the screen tied to the event,
 * then destroys the scene.
 */
using System;
using ZalveFen;
using UnityEngine;

public class HRSceneNoviceGuide : GTScene
{
	private PublicClass.NoviceGuideData mNoviceGuideData = null;
	private Transform mFocusPosition = null;
	/// <summary>
	/// Size of the mask's hole in whole units, already multiplied by the target's local scale.
	/// </summary>
	private Vector2 mClickScale = new Vector2();
	/// <summary>
	/// Copied from the data in SetData; decides which screen the Enter button opens.
	/// </summary>
	private int mCurrentEventId = 0;

	private Vector3 mUsePos = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Off-screen parking spot for hidden groups and for the hidden panel itself.
	/// </summary>
	private Vector3 mUnusePos = new Vector3(2000.0f, 2000.0f, 0.0f);
	/// <summary>
	/// Index of the next step to show, not of the one showing: after InitData it is 1.
	/// </summary>
	private int mCurrentIndexId = 0;
	private Transform mGroupBlack;
	private UISprite mSpriteBottom;
	private UISprite mSpriteLeft;
	private UISprite mSpriteRight;
	private UISprite mSpriteTop;
	private BoxCollider mBoxSpriteLeft;
	private BoxCollider mBoxSpriteRight;
	private Transform mGroupText;
	private UILabel mLabelText;
	private Transform mGroupNewSystem;
	private UILabel mLabelSystemText;
	private UILabel mLabelSystemName;
	private UISprite mSpriteSystemImage;
	private Transform mGroupBtns;
	private JALTENORImageButton mBtnLeft;
	private JALTENORImageButton mBtnRight;

	/// <summary>
	/// Set after the first widget lookup, so the finger animation component is added only once even
	/// when InitData runs again.
	/// </summary>
	private bool mInitFlag = false;
	/// <summary>
	/// LateUpdate follows the target only while this is ClickPrompt.
	/// </summary>
	PublicClass.GUIDEDISPLAYTYPE mCurrentDisplayType = PublicClass.GUIDEDISPLAYTYPE.TextContent;

	protected override void OnStart()
	{
		base.OnStart();
	}

	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		StopAllCoroutines();
		HRMusicManager.GetInstance().StopNoviceGuideVoice();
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

	    SetScenePath("UI/NoviceGuide/PanelNoviceGuide.prefab");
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
			this.InitData(true);
		}
		SetAllowDestoryFlag(false);
	}
	
	private void RegisterMessage()
	{
	}

	/// <summary>
	/// 设置基础数据
	/// </summary>
	/// <param name="data">数据</param>
	/// <param name="tran">位置</param>
	/// <param name="scale">大小</param>
	public void SetData(PublicClass.NoviceGuideData data, Transform tran, Vector2 scale)
	{
		this.mNoviceGuideData = data;
		this.mFocusPosition = tran;
		// Fractions are truncated after scaling. Scale (120.7, 60.2) gives (120, 60) with no
		// target. With target local scale (2, 1) it gives (241, 60), since 120.7 × 2 = 241.4.
		this.mClickScale = new Vector2((int)scale.x, (int)scale.y);
		if (tran != null)
		{
			this.mClickScale = new Vector2((int)(scale.x * tran.localScale.x), (int)(scale.y * tran.localScale.y));
		}
		// data must be non-null here, since EventId is read from it.
		this.mCurrentEventId = this.mNoviceGuideData.EventId;
	}

	/// <summary>
	/// 初始化数据
	/// </summary>
	/// <param name="initFlag">是否初始化组件</param>
	public void InitData(bool initFlag)
	{
		GameObject ui = this.mUI;
		// Every InitData restarts at step 0, so a reused panel replays the new event from its
		// beginning.
		this.mCurrentIndexId = 0;

		this.SetUIEnable(true);

		if (mInitFlag == false)
		{
			//获取组件
			this.mGroupBlack = PublicFunction.GetComponentByLocalPath<Transform>(ui, "GroupBlack");
			this.mSpriteBottom = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "GroupBlack/Bottom/Sprite");
			this.mSpriteLeft = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "GroupBlack/Left/Sprite");
			this.mSpriteRight = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "GroupBlack/Right/Sprite");
			this.mSpriteTop = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "GroupBlack/Top/Sprite");
			this.mBoxSpriteLeft = PublicFunction.GetComponentByLocalPath<BoxCollider>(ui, "GroupBlack/Left");
			this.mBoxSpriteRight = PublicFunction.GetComponentByLocalPath<BoxCollider>(ui, "GroupBlack/Right");

			// 动画
			UISprite spFinger = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "GroupBlack/GroupFinger/SpriteFinger");
			// Frames are picked by name prefix and looped at 2 frames per second.
			JALTENORSpriteAnimation spriteAni = spFinger.gameObject.AddComponent<JALTENORSpriteAnimation>();
			spriteAni.FPS = 2;
			spriteAni.Prefix = "label_208_36_";
			spriteAni.LoopType = JALTENORSpriteAnimation.LOOPTYPE.Loop;
			spriteAni.Snap = true;
			spriteAni.MultiAtlas = false;

			this.mGroupText = PublicFunction.GetComponentByLocalPath<Transform>(ui, "GroupText");
			this.mLabelText = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "GroupText/LabelText");

			this.mGroupNewSystem = PublicFunction.GetComponentByLocalPath<Transform>(ui, "GroupNewSystem");
			this.mLabelSystemName = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "GroupNewSystem/SpriteSystemImage/LabelSystemName");
			this.mLabelSystemText = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "GroupNewSystem/SpritePanelText/LabelText");
			this.mSpriteSystemImage = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "GroupNewSystem/SpriteSystemImage");

			this.mGroupBtns = PublicFunction.GetComponentByLocalPath<Transform>(ui, "GroupBtns");
			this.mBtnLeft = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "GroupBtns/BtnLeft");
			this.mBtnRight = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "GroupBtns/BtnRight");

			mInitFlag = true;
		}
		// ListBaseData needs at least one entry; step 0 is shown without a bounds check.
		PublicClass.GuideBaseData baseData = this.mNoviceGuideData.ListBaseData[this.mCurrentIndexId];
		this.SetDisplayByBaseData(baseData);
		this.mCurrentIndexId++;
	}

	/// <summary>
	/// 设置UI是否使用
	/// </summary>
	/// <param name="enable"></param>
	public void SetUIEnable(bool enable)
	{
		if (mUI != null)
		{
			if (enable)
			{
				// Shown by activating first and then moving into place; hidden by moving away
				// first and then deactivating.
				mUI.SetActive(true);
				mUI.transform.localPosition = mUsePos;
			}
			else
			{
				mUI.transform.localPosition = mUnusePos;
				mUI.SetActive(false);
			}
		}
	}
	public bool GetUIEnabel()
	{
		// Only the panel's own active flag is read. The logic class uses this to block new guides
		// while the panel is visible.
		if (mUI != null && mUI.activeSelf)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 根据基础数据设置界面显示
	/// </summary>
	/// <param name="baseData"></param>
	private void SetDisplayByBaseData(PublicClass.GuideBaseData baseData)
	{
		// A null step ends the guide by destroying the scene.
		if (baseData != null)
		{
			LogManager.Log(this, string.Format("EventId={0}/DisplayType={1}",this.mNoviceGuideData.EventId.ToString(),baseData.DisplayType.ToString()));
			mCurrentDisplayType = baseData.DisplayType;
			if (baseData.DisplayType == PublicClass.GUIDEDISPLAYTYPE.ClickPrompt)
			{
				this.SetGroupBlack(baseData);
				// The mask centers on the target's world position, or on the local origin when
				// there is no target.
				if(mFocusPosition != null)
				{
					this.mGroupBlack.position = this.mFocusPosition.position;
				}
				else
				{
					this.mGroupBlack.localPosition = this.mUsePos;
				}
				
				this.mGroupText.localPosition = this.mUnusePos;
				this.mGroupBtns.localPosition = this.mUnusePos;
				this.mGroupNewSystem.localPosition=this.mUnusePos;
			}
			else if (baseData.DisplayType == PublicClass.GUIDEDISPLAYTYPE.NewSystem)
			{
				this.SetNewSystem(baseData);
				this.mGroupBlack.localPosition = this.mUnusePos;
				this.mGroupText.localPosition = this.mUnusePos;
				this.mGroupBtns.localPosition = this.mUnusePos;
				this.mGroupNewSystem.localPosition = this.mUsePos;
			}else if(baseData.DisplayType == PublicClass.GUIDEDISPLAYTYPE.SelectBtn)
			{
				this.SetGroupSelectBtns(baseData);
				this.mGroupBlack.localPosition = this.mUnusePos;
				this.mGroupText.localPosition = this.mUsePos;
				this.mGroupBtns.localPosition = this.mUsePos;
				this.mGroupNewSystem.localPosition = this.mUnusePos; 
			}
			else
			{
				this.SetGroupText(baseData);
				this.mGroupBlack.localPosition = this.mUnusePos;
				this.mGroupText.localPosition = this.mUsePos;
				this.mGroupBtns.localPosition = this.mUnusePos;
				this.mGroupNewSystem.localPosition=this.mUnusePos;
			}

			// A step without a voice stops the previous step's voice, so audio does not carry
			// over.
			if(baseData.VoiceId>0)
			{
				HRMusicManager.GetInstance().PlayNoviceGuideVoice(baseData.VoiceId.ToString());
			}
			else
			{
				HRMusicManager.GetInstance().StopNoviceGuideVoice();
			}
		}
		else 
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}

	/// <summary>
	/// 更新前锁定位置
	/// </summary>
	private void LateUpdate()
	{
		// Re-centers the mask after the target moves during the frame; the 0.01 threshold skips
		// rewriting a position that already matches.
		if (mCurrentDisplayType == PublicClass.GUIDEDISPLAYTYPE.ClickPrompt)
		{
			if (this.mGroupBlack != null && this.mFocusPosition != null)
			{
				if ((this.mGroupBlack.position - this.mFocusPosition.position).magnitude > 0.01f)
				{
					this.mGroupBlack.position = this.mFocusPosition.position;
				}
			}
		}
	}

	/// <summary>
	/// 显示灰色遮罩层
	/// </summary>
	/// <param name="baseData"></param>
	private void SetGroupBlack(PublicClass.GuideBaseData baseData)
	{
		// Each side container sits at the hole's edge, half the click size from the center, and
		// its sprite is offset by a quarter of its own height or width. For a 200×100 hole, bottom
		// and top are at y = -50 and 50, left and right at x = -100 and 100.
		float delta = 0.5f;
		this.mGroupBlack.localPosition = new Vector3((int)this.mGroupBlack.localPosition.x, (int)this.mGroupBlack.localPosition.y, 0.0f);
		
		this.mSpriteBottom.transform.parent.localPosition = new Vector3(0.0f, -this.mClickScale.y / 2, 0.0f);
		this.mSpriteBottom.transform.localPosition = new Vector3(0.0f, 0.5f * delta * this.mSpriteBottom.height, 0.0f);

		this.mSpriteTop.transform.parent.localPosition = new Vector3(0.0f,  this.mClickScale.y / 2, 0.0f);
		this.mSpriteTop.transform.localPosition = new Vector3(0.0f, -0.5f * delta * this.mSpriteTop.height, 0.0f);

		this.mSpriteLeft.transform.parent.localPosition = new Vector3(-this.mClickScale.x / 2, 0.0f, 0.0f);
		this.mSpriteLeft.transform.localPosition = new Vector3( 0.5f * delta * this.mSpriteLeft.width, 0.0f, 0.0f);

		this.mSpriteRight.transform.parent.localPosition = new Vector3( this.mClickScale.x / 2, 0.0f, 0.0f);
		this.mSpriteRight.transform.localPosition = new Vector3(-0.5f * delta * this.mSpriteRight.width, 0.0f, 0.0f);

		// Dividing by delta doubles the height: a 100-unit hole gives 200-unit side sprites. Their
		// colliders take half of that, 100, the same as the hole.
		this.mSpriteLeft.height =  (int)(this.mClickScale.y / delta);
		this.mSpriteRight.height = this.mSpriteLeft.height;
		this.mBoxSpriteLeft.size = new Vector3(this.mBoxSpriteLeft.size.x, delta * this.mSpriteLeft.height, this.mBoxSpriteLeft.size.z); 
		this.mBoxSpriteRight.size = new Vector3(this.mBoxSpriteRight.size.x, delta * this.mSpriteRight.height, this.mBoxSpriteRight.size.z);
	}

	/// <summary>
	/// 显示选择按钮
	/// </summary>
	/// <param name="baseData"></param>
	private void SetGroupSelectBtns(PublicClass.GuideBaseData baseData)
	{
		// These texts are copied into the next step's Description when a side is clicked.
		this.mBtnLeft.label.text = baseData.Description1;
		this.mBtnRight.label.text = baseData.Description2;
	}

	private void SetGroupText(PublicClass.GuideBaseData baseData)
	{
		this.mLabelText.text = baseData.Description;
	}

	/// <summary>
	/// 显示新系统
	/// </summary>
	/// <param name="baseData"></param>
	private void SetNewSystem(PublicClass.GuideBaseData baseData)
	{
		mLabelSystemText.text = baseData.Description;
		// The localization key and the sprite name are both built from the event id, for example
		// UIPublicTextNewSystem1001 and label_system_1001.
		mLabelSystemName.text = PLocalization.Localize(string.Format("UIPublicTextNewSystem{0}", this.mNoviceGuideData.EventId.ToString()));
		HRSceneManager.GetInstance().SetUISpriteName(this.mSpriteSystemImage, string.Format("label_system_{0}", this.mNoviceGuideData.EventId.ToString()));

		//广播开启强制引导音效
		NotificationCenter.DefaultCenter().PostNotification(this, "DealShowSceneNetworkPrompt", true);
	}

	private void DealClickUIButton(UnityEngine.Object click)
	{
		// Enter first opens a screen for the events listed, showing the waiting scene. Only 1096
		// also sets the second page. Any other id just closes, and every path destroys the scene.
		if (click.name.Equals("BtnEnter"))
		{
			switch (this.mCurrentEventId)
			{
				case 1096://打开每日副本
				case 1097://军团战引导
				case 1104://活动被打开后弹出引导
				case 1108://世界boss打开后弹出引导出引导
				case 1001:
				case 1011:
				case 1022:
				case 1048:
				case 1058:
				case 1067:
				case 1072:
				case 1080:
				case 1084:
				case 1088:
				case 1092:
					{
						HRSceneManager.GetInstance().ShowWaitingScene(true);
						if (mCurrentEventId == 1096)
						{
							HRLogicMainUI.GetInstance().SetSecondPage(true);
						}
						HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene);
					}
					break;
				case 1101://打开活动副本
					{
						HRSceneManager.GetInstance().ShowWaitingScene(true);
						HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.ACTIVE);
						HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivityDuplicatePass), ZalveFen.PANELTYPE.PanelBoxNoEffect);
					}
					break;
				case 1102://打开装备获取弹出引导
					{
						HRSceneManager.GetInstance().ShowWaitingScene(true);
						HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(1);
						HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment), ZalveFen.PANELTYPE.PanelBoxNoEffect);
					}
					break;
				case 1103://打开军团活动
					{
						HRSceneManager.GetInstance().ShowWaitingScene(true);
						HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivity), PANELTYPE.PanelBoxNoEffect);
					}
					break;
				default:
					{
					}
					break;
			}
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		else if (click.name.StartsWith("BtnNext"))
		{
			// Past the last step the scene is destroyed; otherwise the next step is shown and the
			// index advances.
			if (this.mCurrentIndexId >= this.mNoviceGuideData.ListBaseData.Count)
			{
				GTSceneManager.GetInstance().DestoryScene(this);
			}
			else
			{
				PublicClass.GuideBaseData baseData = this.mNoviceGuideData.ListBaseData[this.mCurrentIndexId];
				this.SetDisplayByBaseData(baseData);
				this.mCurrentIndexId++;
			}
		}
		else if (click.name.StartsWith("BtnLeft"))
		{
			if (this.mCurrentIndexId >= this.mNoviceGuideData.ListBaseData.Count)
			{
				GTSceneManager.GetInstance().DestoryScene(this);
			}
			else
			{
				PublicClass.GuideBaseData baseData = this.mNoviceGuideData.ListBaseData[this.mCurrentIndexId];
				// Writes the left choice's text into the next step's Description on the shared
				// data object, so it stays there for any later display of this event. The right
				// button does the same with Description2.
				baseData.Description = baseData.Description1;
				this.SetDisplayByBaseData(baseData);
				this.mCurrentIndexId++;
			}
		}
		else if (click.name.StartsWith("BtnRight"))
		{
			if (this.mCurrentIndexId >= this.mNoviceGuideData.ListBaseData.Count)
			{
				GTSceneManager.GetInstance().DestoryScene(this);
			}
			else
			{
				PublicClass.GuideBaseData baseData = this.mNoviceGuideData.ListBaseData[this.mCurrentIndexId];
				baseData.Description = baseData.Description2;
				this.SetDisplayByBaseData(baseData);
				this.mCurrentIndexId++;
			}
		}
	}
}
