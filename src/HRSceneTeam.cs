/*
 * Builds and drives the team screen: the scene path is set and a waiting screen is shown, then
 * InitData configures the shared main UI, fills each card slot from the generals in battle, and
 * starts WaitLoadingEnd. That coroutine waits for the first card texture, hides the waiting
 * screen, allows the scene to finish, offers the first novice guide that accepts, then staggers a
 * flip tween over the filled cards. Clicks are dispatched by GameObject name to other scenes or
 * card tips. mRoleLevel is the one value shared by the slot tiers, the card locks and the partner
 * button check.
 */
using UnityEngine;
using System;
using PublicClass;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;

public class HRSceneTeam : GTScene
{

	/// <summary>
	/// Main role level, read in InitData and later used by DealClickUIButton for the level 25
	/// partner check.
	/// </summary>
	private int mRoleLevel;

	/// <summary>
	/// Generals in battle, matched to card slots by their GeneralBattle value.
	/// </summary>
	private List<MilitaryGeneralData> mGeneralDataList = new List<MilitaryGeneralData>();

	private UISprite mSpriteMarkDaimen;

	/// <summary>
	/// Set only by WaitLoadingEnd; while false the coroutine keeps polling textures each frame.
	/// </summary>
	private bool mLoadingEnd;

	/// <summary>
	/// Default two key curve; InitData replaces it before any tween reads it in WaitLoadingEnd.
	/// </summary>
	public  AnimationCurve animationCurve = new  AnimationCurve( new  Keyframe( 0f, 0f, 0f, 1f ), new  Keyframe( 1f, 1f, 1f, 0f )) ;



	public HRSceneTeam() : base()
	{
	}


	protected override void OnStart()
	{
		base.OnStart();
	}


	/// <summary>
	/// Stopping coroutines keeps WaitLoadingEnd from touching the UI or the waiting screen after
	/// the scene is destroyed.
	/// </summary>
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

	/// <summary>
	/// 初始化场景资源路径
	/// </summary>
	protected override  void OnInitScenePath()
	{
		// The waiting screen and the false allow-over flag stay in place until WaitLoadingEnd
		// reverses both once card textures have loaded.
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		SetAllowOverFlag(false);
		base.OnInitScenePath();
		SetScenePath("UI/Array/PanelTeam.prefab");
	}

	/// <summary>
	/// 初始化消息数据
	/// </summary>
	protected override  void OnInitMsgData()
	{
		// RegisterMessage runs before the base call and is empty, so it registers nothing.
		RegisterMessage();
		base.OnInitMsgData();
		SetMsgOverFlag(true);
	}

	/// <summary>
	/// 初始化场景数据
	/// </summary>
	protected override  void OnInitSceneData()
	{
		base.OnInitSceneData();
		// InitData reads every widget through mUI, so it is skipped when the prefab root is
		// missing.
		if(mUI != null)
		{
			InitData();
		}
	}



	void RegisterMessage()	
	{
	}

	

	void InitData()
	{

		 // The value peaks at 1 at time 0.75 and ends at 0.75. Used as the lerp factor of the card
		 // TweenRotation, it overshoots to y -30 and settles at 90 + 0.75 × (−120) = 0, z −3 +
		 // 0.75 × 4 = 0.
		 animationCurve =  new AnimationCurve( new  Keyframe( 0f, 0f, 0f, 1f ), new Keyframe( 0.75f, 1f, 0, 0 ), new  Keyframe( 1f, 0.75f, 0.01588217f, 0.01588217f ) );



		HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);//聊天UI状态
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);//邮箱UI状态
		HRLogicMainUI.GetInstance().SetBottomBtnState(true);//底部按钮状态(首页和返回按钮)
		HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
		HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
		HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);//左右按钮状态
		HRLogicMainUI.GetInstance().SetScrollBarState(null);//滚动条状态
		HRLogicMainUI.GetInstance().SetTopLineState(false);//上分割线状态
		HRLogicMainUI.GetInstance().SetTopTitleState(null);//顶部标题文字
		HRLogicMainUI.GetInstance().SetTopButtonState(null);//右侧功能按钮
		HRLogicMainUI.GetInstance().SetBottomTextState(null);//提示文本状态
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", null);//底部左侧文本按钮
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", null);//底部右侧文本按钮
		HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "[b]确定", null);
		HRLogicMainUI.GetInstance().ShowPublicScene();//状态设置完开始显示
		// idleCount counts generals whose GeneralBattle is negative; partnerSlotCount is the
		// number allowed for the role level.
		int idleCount = 0;
		int partnerSlotCount = 0;
		UISprite spritePartnerTip = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "AnchorCenterTop/Sprite");
		UILabel labelPartnerTip = PublicFunction.GetComponentByLocalPath<UILabel>(this.mUI, "AnchorCenterTop/Sprite/Label");
		this.mSpriteMarkDaimen = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "GroupButton/BtnDaimon/SpriteMark");
		if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().JudgeCanGetMilitary())
		{
			this.mSpriteMarkDaimen.gameObject.SetActive(true);
		}
		else
		{
			this.mSpriteMarkDaimen.gameObject.SetActive(false);
		}
		this.mRoleLevel = HRLogicRole.GetInstance().GetMainRoleData().Level;
		foreach (MilitaryGeneralData general in HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(true))
		{
			if (general.GeneralBattle < 0)
			{
				idleCount++;
			}
		}
		// Tiers: below 25 gives 0, 25–29 gives 1, 30–39 gives 2, 40–49 gives 3, 50–59 gives 4,
		// 60–79 gives 5, and 80 or more gives 6.
		if (this.mRoleLevel >= 25 && this.mRoleLevel < 30)
		{
			partnerSlotCount = 1;
		}
		else if (this.mRoleLevel >= 30 && this.mRoleLevel < 40)
		{
			partnerSlotCount = 2;
		}
		else if (this.mRoleLevel >= 40 && this.mRoleLevel < 50)
		{
			partnerSlotCount = 3;
		}
		else if (this.mRoleLevel >= 50 && this.mRoleLevel < 60)
		{
			partnerSlotCount = 4;
		}
		else if (this.mRoleLevel >= 60 && this.mRoleLevel < 80)
		{
			partnerSlotCount = 5;
		}
		else if (this.mRoleLevel >= 80)
		{
			partnerSlotCount = 6;
		}
		// Example: level 35 with one idle general shows a badge of "1". Below level 25 the count
		// is 0, so the badge is hidden.
		if (partnerSlotCount > idleCount)
		{
			spritePartnerTip.gameObject.SetActive(true);
			labelPartnerTip.text = (partnerSlotCount - idleCount).ToString();
		}
		else
		{
			spritePartnerTip.gameObject.SetActive(false);
		}
		this.mGeneralDataList = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(true);
		this.mRoleLevel = HRLogicRole.GetInstance().GetMainRoleData().Level;
		if (this.mGeneralDataList == null)
		{
			return;
		}
		List<UISprite> listSprite = this.GetListSprite();
		foreach (UISprite cardSprite in listSprite)
		{
			if (cardSprite.name.StartsWith("BtnSpriteCard"))
			{
				SelfMembers selfMembers = cardSprite.gameObject.AddComponent<SelfMembers>();
				// The slot number is the digits after the prefix, so "BtnSpriteCard3" gives
				// Location 3. A failed parse leaves 0, which matches no positive GeneralBattle.
				int.TryParse(cardSprite.name.Replace("BtnSpriteCard", string.Empty), out selfMembers.Location);

				// The first general whose GeneralBattle equals the slot fills it; break stops any
				// later match from overwriting it.
				foreach (MilitaryGeneralData generalData in this.mGeneralDataList)
				{
					if (generalData.GeneralBattle.Equals(selfMembers.Location))
					{
						// Ids above 99990 are replaced by 99999 for a Boy role and 99998
						// otherwise, and the role's sex is stored. OnClickCard tests the same
						// threshold to pick the tips path.
						if (generalData.GeneralId > 99990)
						{
							if (HRLogicRole.GetInstance().GetMainRoleData().Sex == ROLESEXTYPE.Boy)
							{
								selfMembers.DaimonID = 99999;
							}
							else
							{
								selfMembers.DaimonID = 99998;
							}
							selfMembers.sex = (int)(HRLogicRole.GetInstance().GetMainRoleData().Sex);
						}
						else
						{
							selfMembers.DaimonID = generalData.GeneralId;
						}

						selfMembers.PrivateID = generalData.Id;
						selfMembers.StarLevel = generalData.Star;
						selfMembers.Level = generalData.Lv;
						selfMembers.Camp = generalData.Camp;
						selfMembers.CardID = generalData.CardImageID;
						UISprite spriteQuality = PublicFunction.GetComponentByLocalPath<UISprite>(cardSprite.gameObject, "Sprite");
						UISprite spriteQualityBottom = PublicFunction.GetComponentByLocalPath<UISprite>(cardSprite.gameObject, "SpriteBottomBg");
						this.SetQspriteByColor(spriteQuality, generalData.Star);
						this.SetQspriteBottomByColor(spriteQualityBottom, generalData.Star);
						break;
					}
				}
				// Unlock levels per slot: 2→2, 3→5, 4→12, 5→16, 6→22. At level 10, slots 4, 5 and
				// 6 are locked. This switch sets no unlock level for other slots.
				switch (selfMembers.Location)
				{
				case 2:
					selfMembers.UnlockLevel = 2;
					if (this.mRoleLevel < 2)
					{
						selfMembers.IsLock = true;
					}
					break;
				case 3:
					selfMembers.UnlockLevel = 5;
					if (this.mRoleLevel < 5)
					{
						selfMembers.IsLock = true;
					}
					break;
				case 4:
					selfMembers.UnlockLevel = 12;
					if (this.mRoleLevel < 12)
					{
						selfMembers.IsLock = true;
					}
					break;
				case 5:
					selfMembers.UnlockLevel = 16;
					if (this.mRoleLevel < 16)
					{
						selfMembers.IsLock = true;
					}
					break;
				case 6:
					selfMembers.UnlockLevel = 22;
					if (this.mRoleLevel < 22)
					{
						selfMembers.IsLock = true;
					}
					break;
				}
				// Called after all fields and the lock state are set, so the card's own setup sees
				// the final values.
				selfMembers.InitData();
			}
		}
		UISprite effect = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "AnchorCenterTop/BtnPartners/SpriteEffect");
		if (effect != null)
		{
			JALTENORSpriteAnimation spriteAnimation = effect.gameObject.AddComponent<JALTENORSpriteAnimation>();
			spriteAnimation.FPS = 7;
			spriteAnimation.Prefix = "btn_125_effect_";
			spriteAnimation.LoopType = JALTENORSpriteAnimation.LOOPTYPE.Loop;
			spriteAnimation.Snap = true;
			spriteAnimation.MultiAtlas = true;
		}
		// Started last, after every SelfMembers component exists, because the coroutine gathers
		// them from mUI.
		StartCoroutine(WaitLoadingEnd());
	}

	/// <summary>
	/// Stars outside 1–5 match no case, so the sprite keeps its current colour. Stars 1 and 2 share
	/// plain white.
	/// </summary>
	private void SetQspriteByColor(UISprite sprite, int star)
	{
		switch (star)
		{
		case 1:
			sprite.color = new Color(1f, 1f, 1f);
			break;
		case 2:
			sprite.color = new Color(1f, 1f, 1f);
			break;
		case 3:
			sprite.color = new Color(0f, 0.784f, 1f);
			break;
		case 4:
			sprite.color = new Color(0.902f, 0f, 1f);
			break;
		case 5:
			sprite.color = new Color(1f, 0.667f, 0f);
			break;
		}
	}

	/// <summary>
	/// Same star mapping as SetQspriteByColor, except that stars 1 and 2 get a grey-blue tone
	/// instead of white.
	/// </summary>
	private void SetQspriteBottomByColor(UISprite sprite, int star)
	{
		switch (star)
		{
		case 1:
			sprite.color = new Color(0.615f, 0.651f, 0.729f);
			break;
		case 2:
			sprite.color = new Color(0.615f, 0.651f, 0.729f);
			break;
		case 3:
			sprite.color = new Color(0f, 0.784f, 1f);
			break;
		case 4:
			sprite.color = new Color(0.902f, 0f, 1f);
			break;
		case 5:
			sprite.color = new Color(1f, 0.667f, 0f);
			break;
		}
	}

	IEnumerator WaitLoadingEnd()
	{
		List<UITexture> textureList = new List<UITexture>();
		Transform Member2 = null;
		Transform Member3 = null;
		Transform Member4 = null;
		BoxCollider BtnReincarnate = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "GroupButton/BtnReincarnate");
		BoxCollider BtnUpgrade = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "GroupButton/BtnUpgrade");
		BoxCollider BtnEquipment = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "GroupButton/BtnEquipment");
		// The true argument includes inactive children. Only unlocked cards with a non-zero
		// PrivateID get a texture to wait on and to animate.
		foreach(SelfMembers Self in mUI.GetComponentsInChildren<SelfMembers>(true))
		{
			if(!Self.IsLock && Self.PrivateID != 0)
			{
				textureList.Add(PublicFunction.GetComponentByLocalPath<UITexture>(Self.gameObject, "TextureCard"));
			}
			if(Self.Location == 2)
			{
				Member2 = Self.transform;
			}
			else if(Self.Location == 3)
			{
				Member3 = Self.transform;
			}
			else if(Self.Location == 4)
			{
				Member4 = Self.transform;
			}
		}
		// Loop exits once the first texture is loaded, or at once if no card is unlocked and
		// filled, because the flag is set before the next texture is checked. An empty list sets
		// the flag before the loop starts.
		if(textureList.Count == 0)
		{
			mLoadingEnd = true;
		}
		while(!mLoadingEnd)
		{
			foreach(UITexture Texture in textureList)
			{
				if(Texture.mainTexture == null)
				{
					break;
				}
				mLoadingEnd = true;
			}
			yield return 1;
		}
		// Any yielded value other than Unity's special instructions resumes on the next frame, so
		// these lines wait five more frames before the UI is released.
		yield return 1;
		yield return 1;
		yield return 1;
		yield return 1;
		yield return 1;
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		SetAllowOverFlag(true);
		// Guides are tried in a fixed order and the chain stops at the first call that returns
		// true. The result of the last call is not used.
		bool haveNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1004, Member2, Member2.transform.GetComponent<BoxCollider>().size, false, true);
		if(!haveNoviceGuide){
			haveNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1014, BtnReincarnate.transform, BtnReincarnate.size, false, true);
		}
		if(!haveNoviceGuide){
			haveNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1032, Member3, Member3.transform.GetComponent<BoxCollider>().size, false, true);
		}
		if(!haveNoviceGuide){
			haveNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1035, BtnUpgrade.transform, BtnUpgrade.size, false, true);
		}
		if(!haveNoviceGuide){
			haveNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1051, BtnEquipment.transform, BtnEquipment.size, false, true);
		}
		if(!haveNoviceGuide){
			haveNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1069, Member4, Member4.transform.GetComponent<BoxCollider>().size, false, true);
		}
		if(!haveNoviceGuide){
			HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1129, BtnEquipment.transform, BtnEquipment.size, false, true);
		}
		yield return 1;
		// Each tween is delayed by 0.04 s times its index, so the third texture starts 0.08 s
		// after the first, and each one runs for 0.4 s.
		for(int i = 0;i < textureList.Count;i++)
		{
			UITexture Texture = textureList[i];				
			TweenRotation Tween = Texture.gameObject.AddComponent<TweenRotation>();
			Tween.from = new Vector3(0, 90, -3);
			Tween.to = new Vector3(0, -30, 1);
			Tween.animationCurve = animationCurve;
			Tween.delay = 0.04f * i;
			Tween.duration = 0.4f;
		}
	}

	void DealClickUIButton(GameObject click)
	{
		// Any button click closes the current novice guide before dispatching.
		HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
		if(DebugLogSwitch){
			Debug.Log("Click="+click.name);
		}
		if(click.name.Equals("BtnUpgrade"))
		{
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralStrengthen), PANELTYPE.PanelBoxNoEffect, true, null, true);
			return;
		}
		if(click.name.Equals("BtnReincarnate"))
		{
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralAdvanced), PANELTYPE.PanelBoxNoEffect, true, null, true);
			return;
		}
		if(click.name.Equals("BtnEquipment"))
		{
			HRLogicEquipment.GetHRLogicEquipment().setRootNum(1);
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeamEquip), PANELTYPE.PanelBoxNoEffect, true, null, true);
			return;
		}
		if(click.name.Equals("BtnDaimon"))//将魂
		{
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralType(true);
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneral), PANELTYPE.PanelBoxNoEffect, true, null, true);
			return;
		}
		if(click.name.Equals("BtnPartners"))
		{
			// Matches the lowest partner tier: below level 25 a localized warning is shown instead
			// of opening the scene.
			if(this.mRoleLevel < 25)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArrayLabelPartnerOpen"));
				return;
			}
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFatter), PANELTYPE.PanelBoxNoEffect, true, null, true);
			return;
		}
		// Card names share the prefix used when InitData added SelfMembers, so GetComponent finds
		// the component attached there.
		if(click.name.StartsWith("BtnSpriteCard"))
		{
			OnClickCard(click.GetComponent<SelfMembers>());
			return;
		}
	}
	
	private void OnClickCard(SelfMembers self)
	{
		// Clicks on locked cards do nothing.
		if(!self.IsLock)
		{
			// Ids above 99990 here are the 99998 and 99999 values set in InitData, so the tips
			// open with the card's PrivateID instead of the member scene.
			if(self.DaimonID > 99990)
			{
				LogManager.Log(this,"self.DaimonID ==="+self.DaimonID);
				HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Protagonist, self.PrivateID, TIPSTYPE.Generals);
			}
			else
			{
				GTScene scene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMembers), PANELTYPE.PanelBoxNoEffect, true, null, true);
				HRSceneMembers _HRSceneMembers = scene.GetComponent<HRSceneMembers>();
				// The member scene receives the slot number, not the general's id.
				_HRSceneMembers.Location = self.Location;
			}
		}
	}
}
