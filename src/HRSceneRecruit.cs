/*
 * Shows the result of a hero recruit draw and lets the player draw again, switch between single
 * and ten draws, share or close. A single draw shows one general's card, stars, quality and camp;
 * a ten draw shows a grid of generals. OnInitScenePath registers three notification observers and
 * sets the prefab, then OnInitSceneData wires button clicks and calls FindChildrens. FindChildrens
 * rebuilds the whole screen: it re-reads draw data from HRLogicShop, picks a panel by IsOnce, and
 * calls InitOnce for a single draw. Redraw replies arrive as notifications and call FindChildrens
 * again on success, so IsOnce, IsGog and RecruitType must be set before the scene initialises.
 */
using UnityEngine;
using ZalveFen;
using System.Collections.Generic;
/// <summary>
/// 英雄之战招募界面
/// </summary>
public class HRSceneRecruit : GTScene {

	/// <summary>
	/// Only one of the two panels is active at a time; FindChildrens toggles them by IsOnce.
	/// </summary>
	protected GameObject mPanelOnce;							//	单抽奖卡界面
	protected GameObject mPanelTen;								//	十抽奖卡界面

	// 单抽界面组件
	protected UITexture mTextureRole;							//	英雄武将图片
	protected UILabel mLabelName;								//	标签名称

	/// <summary>
	/// First star of the row; InitOnce never hides it, so every general shows at least one star,
	/// and its parent is the row that InitOnce mirrors and shifts.
	/// </summary>
	protected UISprite mSpriteStars ;							//	星值
	protected UISprite mSpriteStars2;							//	星值
	protected UISprite mSpriteStars3;							//	星值
	protected UISprite mSpriteStars4;							//	星值
	protected UISprite mSpriteStars5;							//	星值

	protected UISprite mSpriteQuality;							//	英雄品质
	protected UISprite mSpriteCamp;								//	英雄阵营
	protected UISprite mSpriteLabel;							//	标签语句
	protected UISprite mSpriteNum;								//	提示次数
	protected UISprite mSpriteGold;								//	十抽金币图片

	/// <summary>
	/// NGUI color-tag format string chosen in InitOnce from the star count, e.g. 3 stars gives
	/// [00DD00]{0}.
	/// </summary>
	protected string mColor;										//	文本颜色

	/// <summary>
	/// Read from HRLogicShop in FindChildrens and used only for the IsGog prompt, where the
	/// remaining count is 9 minus this value.
	/// </summary>
	protected int      mRecruitTimes;							//	抽卡次数
	protected UILabel mLabelPrompt;								//	提示
	protected UILabel mLabelBtnOther;							//	其他按钮文本
	protected UILabel mLabelGold;								//  十抽金币文本
	protected UILabel mLabelToken;							    //  十抽代币文本
	protected BoxCollider mBtnClose;							//	关闭按钮
	protected BoxCollider mBtnContinue;							//	继续按钮
	protected BoxCollider mBtnShare;							//	分享按钮

	protected GameObject mGroupBg;

	/// <summary>
	/// The instance created here is replaced by the shop's draw data each time FindChildrens runs.
	/// </summary>
	protected PublicClass.MilitaryGeneralData mGeneralData = new PublicClass.MilitaryGeneralData();	// 单抽武将数据
	/// <summary>
	/// Ten-draw general IDs, handed out by index to the SelfRecruitGeneral children in the order
	/// Unity returns them.
	/// </summary>
	protected List<int>						  mGeneralIDList = new List<int>();							// 十抽武将数据
	protected Animator                        mAnimator;//  抽卡动画组件
	/// <summary>
	/// These public flags are read when FindChildrens runs, so the opener must set them before
	/// scene data initialises.
	/// </summary>
	public bool IsOnce;										// 是否是单抽
	public bool IsGog;										// 是否显示眼睛界面面板
	public int RecruitType;									// 招募类型ID 1:代币抽 2:金币抽 3:300金币免费抽 4:面板刷新
	/// <summary>
	/// 初始化-----
	/// </summary>
	protected override void OnStart()
	{
		base.OnStart();
	}
	/// <summary>
	/// 销毁
	/// </summary>
	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		// Stops any coroutines still running on this component once the scene is torn down.
		StopAllCoroutines();
	}
	/// <summary>
	/// 帧更新
	/// </summary>
	protected override void OnUpdate()
	{
		base.OnUpdate();
	}
	protected override void OnLateUpdate()
	{
		base.OnLateUpdate();
	}
	/// <summary>
	/// 计时器
	/// </summary>
	protected override void OnSecondUpdate()
	{
		base.OnSecondUpdate();
	}
	/// <summary>
	/// 按钮输入
	/// </summary>
	/// <param name="click"></param>
	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
		// Every wired button click reaches ButtonEvent after the base handling.
		ButtonEvent(click);
	}
	/// <summary>
	/// 刷新数据
	/// </summary>
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}
	/// <summary>
	/// 初始化场景资源信息(读表数据,贴图等静态信息)
	/// </summary>
	protected override void OnInitScenePath()
	{
		// 注册消息回调
		RegisterMessage();

		// Observers are added first, so the reply names used by ButtonEvent are already registered
		// when the scene loads.
		base.OnInitScenePath();

		SetScenePath("UI/Shop/PanelRecruitReturn.prefab");
	}
	/// <summary>
	/// 网络消息请求动态信息
	/// </summary>
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();

		// 有网络请求就将SetMsgOverFlag的传参改为false，数据请求返回后会将其赋值为true
		SetMsgOverFlag(true);
	}
	/// <summary>
	/// 初始化场景完成后开始动态数据更新（整合静态与动态数据 显示）
	/// </summary>
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();

		if(mUI != null)
		{
			// includeInactive is not passed, so only colliders on currently active objects get a
			// click handler; each handler is replaced with ClickUIButton, not added to.
			UnityEngine.BoxCollider[] btns = mUI.GetComponentsInChildren<UnityEngine.BoxCollider>();
			foreach(UnityEngine.BoxCollider btn in btns)
			{
				UIEventListener listener = UIEventListener.Get(btn.gameObject);
				listener.onClick = new UIEventListener.VoidDelegate(ClickUIButton);
			}

			// 找到UI组件下的子组件
			FindChildrens();
		}
	}
	/// <summary>
	/// 注册消息回调
	/// </summary>
	void RegisterMessage()
	{
		// These names match the callback methods below and the names passed to ShopRecruit,
		// SendShopRecruitTen and SharImage.
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitOnce");// 招抽返回
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitTen"); // 十抽返回
		NotificationCenter.DefaultCenter().AddObserver(this, "returnSharImageFunction");// 分享返回
	}
	/// <summary>
	/// 查找该UI下的子组件
	/// </summary>
	void FindChildrens()
	{
		// This method runs again after every successful redraw, so all lookups and the layout are
		// rebuilt from scratch each time.
		mAnimator = mUI.GetComponent<Animator>();// 动画组件
		mRecruitTimes = HRLogicShop.GetInstance().GetGodTimes; // 抽卡次数

		// Inactive children are included, so both panels are found even while hidden; if two
		// objects share a name, the last one visited wins.
		foreach(Transform t in mUI.GetComponentsInChildren<Transform>(true))	
		{
			if(t.name == "PanelOnce")
			{
				mPanelOnce = t.gameObject;
			}

			if(t.name == "PanelTen")
			{
				mPanelTen = t.gameObject;
			}

			if(t.name == "SpriteLabel")
			{
				mSpriteLabel = t.GetComponent<UISprite>();
			}

			if(t.name == "SpriteNum")
			{
				mSpriteNum = t.GetComponent<UISprite>();
			}

			if(t.name == "SpriteGold")
			{
				mSpriteGold = t.GetComponent<UISprite>();
			}

			if(t.name == "LabelGold")
			{
				mLabelGold = t.GetComponent<UILabel>();
			}

			if(t.name == "LabelToken")
			{
				mLabelToken = t.GetComponent<UILabel>();
			}

			if(t.name == "BtnOther")
			{
				mLabelBtnOther = t.GetComponentInChildren<UILabel>();
			}

			if(t.name == "BtnClose")
			{
				mBtnClose = t.GetComponent<BoxCollider>();
			}

			if(t.name == "BtnContinue")
			{
				mBtnContinue = t.GetComponent<BoxCollider>();
			}

			if(t.name == "BtnShare")
			{
				mBtnShare = t.GetComponent<BoxCollider>();
			}

			if(t.name == "LabelPrompt")
			{
				mLabelPrompt = t.GetComponent<UILabel>();
			}

			if(t.name == "GroupBg")
			{
				mGroupBg = t.gameObject;
			}

			// When the draw effect's destroyEnd fires, WhenEffectDestroy removes the background
			// group.
			if(t.name == "choupai")
			{
				destroyEffect DE = t.GetComponent<destroyEffect>();
				DE.destroyEnd = new DestroyEffectEnd(WhenEffectDestroy);
			}
		}

		mGeneralData = HRLogicShop.GetInstance().GetRecruitGeneralData; // 单抽武将数据

		// The animator is re-enabled on every rebuild.
		mAnimator.enabled = true;

		// 是否是单抽
		if(IsOnce)
		{
			mPanelTen.SetActive(false);
			mPanelOnce.SetActive(true);
			// Single-draw parts are searched only under mPanelOnce, so same-named objects
			// elsewhere are ignored.
			foreach(Transform t in mPanelOnce.GetComponentsInChildren<Transform>(true))
			{
				if(t.name == "LabelName")
				{
					mLabelName = t.GetComponent<UILabel>();
				}
				else if(t.name == "TextureRole")
				{
					mTextureRole = t.GetComponent<UITexture>();
				}
				else if(t.name == "SpriteStar1")
				{
					mSpriteStars = t.GetComponent<UISprite>();
				}
				else if(t.name == "SpriteStar2")
				{
					mSpriteStars2 = t.GetComponent<UISprite>();
				}
				else if(t.name == "SpriteStar3")
				{
					mSpriteStars3 = t.GetComponent<UISprite>();
				}
				else if(t.name == "SpriteStar4")
				{
					mSpriteStars4 = t.GetComponent<UISprite>();
				}
				else if(t.name == "SpriteStar5")
				{
					mSpriteStars5 = t.GetComponent<UISprite>();
				}
				else if(t.name == "SpriteQ1")
				{
					mSpriteQuality = t.GetComponent<UISprite>();
				}
				else if(t.name == "SpriteC1")
				{
					mSpriteCamp = t.GetComponent<UISprite>();
				}
			}
				
			mSpriteGold.enabled = false;
			mLabelBtnOther.text = PLocalization.Localize("UIShopRecruitLabelOther2");
			InitOnce();
		}
		else
		{
			mSpriteGold.enabled = false;
			mLabelGold.enabled = false;
			mLabelToken.enabled = false;
			mLabelBtnOther.text = PLocalization.Localize("UIShopRecruitLabelOther1");
			// Type 3 carries over if BtnOther later switches to a single draw: ReturnRecruitOnce
			// then skips the token step, and InitOnce takes neither the type 1 nor the type 2
			// branch, so the default gold price stays shown.
			RecruitType = 3;// 十抽按钮类型定为3
			mGeneralIDList = HRLogicShop.GetInstance().GetGodIDList;

			mPanelOnce.SetActive(false);
			mPanelTen.SetActive(true);
			
			int idx = 0;
			// Runs after mPanelTen is activated so its children are found; mGeneralIDList needs at
			// least one entry per SelfRecruitGeneral, or the index throws.
			foreach(SelfRecruitGeneral sw in base.GetComponentsInChildren<SelfRecruitGeneral>())
			{
				sw.GeneraID = mGeneralIDList[idx];
				sw.InitData();
				idx++;
			}
		}

		// 是否是眼睛界面传过来的
		if(IsGog)
		{	
			// Example: 6 draws taken gives num 3, sprite text_n_3, and {1} in the prompt replaced
			// by 3; 9 or more draws takes the else branch.
			int num = 9 - mRecruitTimes;
			if(num > 0)
			{
				mSpriteNum.enabled = true;
				HRSceneManager.GetInstance().SetUISpriteName(mSpriteLabel,"text_311_2");// 当次数不是0时
				HRSceneManager.GetInstance().SetUISpriteName(mSpriteNum,string.Format("text_n_{0}",num));
				// Resizes the label sprite to the sprite just assigned.
				mSpriteLabel.MakePixelPerfect();
				mLabelPrompt.text = PLocalization.Localize("UIShopGodLabelPrompt1").Replace("{1}",num.ToString());
			}
			else
			{
				HRSceneManager.GetInstance().SetUISpriteName(mSpriteLabel,"text_311_3");// 当次数是0时
				mSpriteNum.enabled = false;
				mSpriteLabel.MakePixelPerfect();
				mLabelPrompt.text = PLocalization.Localize("UIShopGodLabelPrompt2");
			}
		}
		else
		{
			// Without IsGog, the prompt label is hidden and the star-count sprites keep their
			// state.
			mLabelPrompt.enabled = false;// 不是眼魔头像传过来的隐藏
		}
	}
	void WhenEffectDestroy()
	{
		// Called when the draw effect finishes, removing the background group with it.
		Object.Destroy(mGroupBg);
	}
	/// <summary>
	/// 按钮事件
	/// </summary>
	/// <param name="button"></param>
	void ButtonEvent(GameObject button)
	{
		if(DebugLogSwitch)
		{
			Debug.Log("Click="+button.name);
		}
		//　关闭
		if(button.name.Equals("BtnClose"))
		{
			HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();// 是否处在新手引导中
			// The token count is re-read from the bag before the scene is destroyed, so the next
			// recruit screen starts with the current count.
			HRLogicShop.GetInstance().GetRecruitToken = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20012);// 获取背包中的持有的招募代币数量（每次点击关闭在打开招募界面时代币数量应该更新获取背包免得出错）

			// The scene is destroyed first; the guide notification is posted after that.
			GTSceneManager.GetInstance().DestoryScene(this);
			NotificationCenter.DefaultCenter().PostNotification(this, "StartMainUINoviceTask");// 开始新手引导		
		}
		//　继续
		else if(button.name.Equals("BtnContinue"))
		{
			if(IsOnce)
			{
				// Redraws with the current RecruitType; the reply goes to ReturnRecruitOnce.
				HRLogicShop.GetInstance().ShopRecruit(RecruitType, "ReturnRecruitOnce");
			}
			else
			{
				HRLogicShop.GetInstance().SendShopRecruitTen("ReturnRecruitTen");
			}
		}
		//  换人
		else if(button.name.Equals("BtnOther"))
		{
			if(IsOnce)
			{
				// Opens the tip view for the general shown on the single panel.
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Shop, mGeneralData.GeneralId, 0);
			}
			else
			{
				HRLogicShop.GetInstance().ShopRecruit(3, "ReturnRecruitOnce");
				// IsOnce is set at once, before the reply arrives. ReturnRecruitOnce then calls
				// FindChildrens, which builds the single-draw layout. If the draw fails,
				// ReturnRecruitOnce sets IsOnce back to match the panel still on screen.
				IsOnce = true;
			}
		}
		// 分享
		else if(button.name.Equals("BtnShare"))
		{
			// The share result comes back by name to returnSharImageFunction as a string code.
			GTSdkInformation.GetInstance().SharImage(gameObject.name, "returnSharImageFunction");
		}
	}
	/// <summary>
	/// 分享返回
	/// </summary>
	/// <param name="test"></param> 0分享成功，1分享失败，2取消分享
	void returnSharImageFunction(string test)
	{
		LogManager.Log(this, test);
		// Only "0" sends the sharing request; "1", "2" and any other value show the warning text.
		if(test.Equals("0"))
		{	
			HRLogicSetting.GetInstance().SendSharingOurGameRequestData();
		}
		else
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIShopLabelDetail3"));
		}
	}
	/// <summary>
	/// 招抽回调
	/// </summary>
	/// <param name="ev"></param> 0为成功
	void ReturnRecruitOnce(Notification ev)
	{
		ResultData Rd = (ResultData)ev.data;
		// Result 0 means success. In the failure branch Rd is read only when it is not null.
		if(Rd != null && Rd.Result == 0)
		{
			// Only a token draw changes bag item 20012; gold draws leave the bag alone.
			if(RecruitType == 1)// 1为代币抽
			{
				HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(20012,1);// 代币抽成功将用了的代币数量在背包数据中修改
			}
			NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRecruitToken",string.Empty);// 并返回广播刷新界面
			// Rebuilds the screen from the fresh shop data, which calls InitOnce again when IsOnce
			// is true.
			FindChildrens();
		}
		else
		{
			// When a single redraw fails on the single panel, activeSelf is true, so IsOnce stays
			// true.
			IsOnce = mPanelOnce.activeSelf;
			// A null reply clears nothing and shows no warning.
			if(Rd != null)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(Rd.Detail);
			}
		}
	}
	/// <summary>
	/// 十抽回调
	/// </summary>
	/// <param name="ev"></param>
	void ReturnRecruitTen(Notification ev)
	{
		ResultData Rd = (ResultData)ev.data;
		// A failed or null ten-draw reply leaves the current panel and flags unchanged.
		if(Rd != null && Rd.Result == 0)
		{
			FindChildrens();
		}
		else if(Rd != null)
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText(Rd.Detail);
		}
	}
	/// <summary>
	/// 初始化单抽界面
	/// </summary>
	void InitOnce()
	{
		// Only refills when the field is null and the shop has data; otherwise the value from
		// FindChildrens is kept.
		if(mGeneralData == null &&
		   HRLogicShop.GetInstance().GetRecruitGeneralData != null)
		{
			mGeneralData = HRLogicShop.GetInstance().GetRecruitGeneralData;
		}

		// Defaults are restored first because an earlier type 2 call may have shrunk the continue
		// button to zero; the branches below override them.
		mBtnContinue.transform.localScale = Vector2.one;
		mSpriteGold.enabled = true;
		mLabelGold.enabled = true;
		mLabelGold.text = "[ffff00]280";
		mLabelToken.enabled = false;
		// Type 2 centres the BtnOther button at x 0 and hides the continue button by scale instead
		// of deactivating it.
		if(RecruitType == 2)// 200金币抽
		{	// "换人"按钮位置调整
			mLabelBtnOther.transform.parent.localPosition = new Vector2(0,mLabelBtnOther.transform.parent.localPosition.y);
			mBtnContinue.transform.localScale = Vector2.zero;// 直接将200金币抽的按钮隐藏

			mLabelToken.enabled = false;
			mSpriteLabel.enabled = false;
			mSpriteNum.enabled = false;
			mSpriteGold.enabled = false;
			mLabelGold.enabled = false;
		}
		else if(RecruitType == 1)// 代币抽
		{
			// For token draws the gold label shows the bag count of item 20012, formatted with a
			// localised string.
			mLabelGold.enabled = true;
			mLabelGold.text = string.Format("[ffff00]{0}",string.Format(PLocalization.Localize("UIShopLabelToken2"),
			                                                            HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20012).ToString()));// 获取物品ID为20012的英雄抽卡券（）
			mLabelToken.enabled = true;

			mSpriteLabel.enabled = false;
			mSpriteNum.enabled = false;
			mSpriteGold.enabled = false;
		}

		// A star count of N enables stars 2 to N and gives them the Star voice, and clears the
		// rest; e.g. 3 turns on stars 2 and 3 and turns off 4 and 5. A value outside 1 to 5 hides
		// only the quality sprite and leaves the stars as they were.
		switch(mGeneralData.Star)
		{
		case 1:
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteQuality,"label_800_1");
			mColor = "[ffffff]{0}";
			mSpriteStars2.GetComponent<AutoPlayVoice>().VoiceName = string.Empty;
			mSpriteStars3.GetComponent<AutoPlayVoice>().VoiceName = string.Empty;
			mSpriteStars4.GetComponent<AutoPlayVoice>().VoiceName = string.Empty;
			mSpriteStars5.GetComponent<AutoPlayVoice>().VoiceName = string.Empty;

			mSpriteStars2.enabled = false;
			mSpriteStars3.enabled = false;
			mSpriteStars4.enabled = false;
			mSpriteStars5.enabled = false;
			mSpriteQuality.enabled = true;
			break;
		case 2:
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteQuality,"label_800_2");
			mColor = "[ffffff]{0}";
			mSpriteStars2.GetComponent<AutoPlayVoice>().VoiceName = "Star";
			mSpriteStars3.GetComponent<AutoPlayVoice>().VoiceName = string.Empty;
			mSpriteStars4.GetComponent<AutoPlayVoice>().VoiceName = string.Empty;
			mSpriteStars5.GetComponent<AutoPlayVoice>().VoiceName = string.Empty;

			mSpriteStars2.enabled = true;
			mSpriteStars3.enabled = false;
			mSpriteStars4.enabled = false;
			mSpriteStars5.enabled = false;
			mSpriteQuality.enabled = true;
			break;
		case 3:
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteQuality,"label_800_3");
			mColor = "[00DD00]{0}";
			mSpriteStars2.GetComponent<AutoPlayVoice>().VoiceName = "Star";
			mSpriteStars3.GetComponent<AutoPlayVoice>().VoiceName = "Star";
			mSpriteStars4.GetComponent<AutoPlayVoice>().VoiceName = string.Empty;
			mSpriteStars5.GetComponent<AutoPlayVoice>().VoiceName = string.Empty;

			mSpriteStars2.enabled = true;
			mSpriteStars3.enabled = true;
			mSpriteStars4.enabled = false;
			mSpriteStars5.enabled = false;
			mSpriteQuality.enabled = true;
			break;
		case 4:
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteQuality,"label_800_4");
			mColor = "[00DDFF]{0}";
			mSpriteStars2.GetComponent<AutoPlayVoice>().VoiceName = "Star";
			mSpriteStars3.GetComponent<AutoPlayVoice>().VoiceName = "Star";
			mSpriteStars4.GetComponent<AutoPlayVoice>().VoiceName = "Star";
			mSpriteStars5.GetComponent<AutoPlayVoice>().VoiceName = string.Empty;
			
			mSpriteStars2.enabled = true;
			mSpriteStars3.enabled = true;
			mSpriteStars4.enabled = true;
			mSpriteStars5.enabled = false;
			mSpriteQuality.enabled = true;
			break;
		case 5:
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteQuality,"label_800_5");
			mColor = "[FF00FF]{0}";
			mSpriteStars2.GetComponent<AutoPlayVoice>().VoiceName = "Star";
			mSpriteStars3.GetComponent<AutoPlayVoice>().VoiceName = "Star";
			mSpriteStars4.GetComponent<AutoPlayVoice>().VoiceName = "Star";
			mSpriteStars5.GetComponent<AutoPlayVoice>().VoiceName = "Star";
			
			mSpriteStars2.enabled = true;
			mSpriteStars3.enabled = true;
			mSpriteStars4.enabled = true;
			mSpriteStars5.enabled = true;
			mSpriteQuality.enabled = true;
			break;
		default:
			mSpriteQuality.enabled = false;
			break;
		}

		// Rotating the row 180 degrees on y mirrors it, so stars fill from right to left.
		mSpriteStars.transform.parent.localEulerAngles = new Vector2(0, 180);// 星数从右到左
		// The row moves left by 17.5 for each star beyond the first: 1 star gives x 150, 5 stars
		// give 150 - 4*17.5 = 80.
		mSpriteStars.transform.parent.localPosition = new Vector2(150 - (mGeneralData.Star - 1) * 17.5f ,mSpriteStars.transform.parent.localPosition.y);

		// 当武将星数小于5星时关闭按钮居中（武将星数小于5星时隐藏分享按钮）
		if(mGeneralData.Star < 5)
		{
			mBtnClose.transform.localPosition = new Vector2(0, mBtnClose.transform.localPosition.y);
			mBtnShare.transform.localScale = Vector2.zero;
		}
		else
		{
			mBtnClose.transform.localPosition = new Vector2(150, mBtnClose.transform.localPosition.y);
			mBtnShare.transform.localScale = Vector2.one;
		}

		// Runs after the star switch, so whatever it sets on mSpriteQuality is applied last.
		HRSceneManager.GetInstance().SetEquipCardPanel(mSpriteQuality,mGeneralData.Quality);
		HRSceneManager.GetInstance().SetPublicCampType(mSpriteCamp, mGeneralData.Camp);
		mLabelName.text = mGeneralData.Name;
		mSpriteCamp.transform.localScale = new Vector2(1.3f, 1.3f);

		HRSceneManager.GetInstance().SetPublicCardImage(mTextureRole,mGeneralData.CardImageID, 1f);// 设置武将大图
	}
}
