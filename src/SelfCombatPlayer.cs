/*
 * Drives one fighter's card in the combat scene. It finds the card's child widgets by name and
 * fills them from mCombatCard. It then plays the visuals of each combat step: attack motions, hit
 * effects, floating damage labels, rage pips, buff icons, death and revival fades, and
 * drag-to-swap placement between slots. The parent HRSceneCombat supplies label and sprite prefabs
 * and the two rows of slots, HRLogicCombat supplies the speed factor GetmFast and the fight type,
 * and HRXmlCombat supplies the skill, effect and buff tables. Public Play and Show methods return
 * a time the caller can wait on, while coroutines and NGUI tweens finish the visuals in the
 * background. One of the Init methods, each of which starts with InitDataFindObj, has to run
 * first, because most other methods use the widget fields it fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Card component. transform.GetChild(0) is the animated card body and its first child holds the
/// named widgets. transform.parent is the slot object that tweens toward a target during an attack.
/// The texture's parent is the object the player drags.
/// </summary>
public class SelfCombatPlayer : GTScene 
{ 
	/// <summary>
	/// Card data shown by this component. IsLive is compared with 1 and 2 here: 2 marks a dead
	/// card, which allows the revive click and suppresses the full-rage effect. Positon is a slot
	/// index from 1 to 6 used for depth and for entry stagger.
	/// </summary>
	public PublicClass.CombatCard mCombatCard = new PublicClass.CombatCard();
    /// <summary>
    /// Overlay that SetPlaySkillEffectBefore fades to translucent black and back around a skill.
    /// SetSpriteDepth keeps it below the effects.
    /// </summary>
    public UISprite mRelive;

    public UISprite mBackground;

    /// <summary>
    /// Second backdrop, tinted black at alpha 100/255 when shown. Its own fade helpers (the methods
    /// ending in 2) keep that tint instead of white.
    /// </summary>
    public UISprite mBackground2;

	/// <summary>
	/// Container for buff and effect instances. Buff children are named with their buff ID so the
	/// Updata...Buff methods can match them against the server's buff lists.
	/// </summary>
	public GameObject mBuff;

	/// <summary>
	/// Holds at most one instantiated fashion effect. SetPlayFashionEffectBefore only loads one
	/// while this has no children.
	/// </summary>
	public GameObject mFashion;

	public GameObject mBack;

	/// <summary>
	/// Rage gauge sprite, filled in quarters by SetAngryShowByNum.
	/// </summary>
	public UISprite mAngry1;

	/// <summary>
	/// Rage frame. Its first child is the full-rage effect object, switched on only at four or more
	/// rage on a card that is not dead.
	/// </summary>
	public GameObject mAngry7;

	public UISprite mAngryEffect2;

	public UISprite mAngryEffect1;

	/// <summary>
	/// Death marker, enabled with a colour tween while the card is dead. PlayCardEffect also clones
	/// it as a template for the reward sprite.
	/// </summary>
	public UISprite mAngry8;

	/// <summary>
	/// Health bar. fillAmount is the reported health divided by mFullBlood.
	/// </summary>
	public UISprite mSpriteBlood;

	public UILabel mLabelNum;

    public UILabel mLabelName;

    public UITexture mTexture;

    public UISprite mBackBlood;

    public UISprite mType;

	/// <summary>
	/// Found in the parents by InitDataFindObj. It provides the prefabs, the mTop and mButton rows
	/// used as attack targets, and the revive request.
	/// </summary>
	public HRSceneCombat pHRSceneCombatManager = null;

	/// <summary>
	/// Prefabs copied from the combat scene. Every clone is parented to the prefab's own parent, so
	/// the clones share its panel and coordinate space.
	/// </summary>
	public GameObject mPrefabLabelBlood = null;

	public GameObject mPrefabSprite = null;

	/// <summary>
	/// Copied from mCombatCard.Fullblood by each Init method and used by SetBloodShow as the
	/// denominator of the health bar.
	/// </summary>
	public float mFullBlood = 0;

	public float mLastBlood = 0;

	/// <summary>
	/// First BoxCollider under the slot. It receives the press, click and drag handlers that
	/// implement drag-to-swap and the revive click.
	/// </summary>
	public BoxCollider mBoxTexture = null;

	//所有受到的伤害总和
	public float mAllHurt = 0;

	public bool IsDeath = false;//此卡是否死亡过一次

	public int mID = 0;//此角色的cardID number

	/// <summary>
	/// Interval used by Update while mAngryShow is set.
	/// </summary>
	public float mTimeEach = 0.1f;

	public bool mAllowPlayAngry = true;//允许播放怒气

	/// <summary>
	/// Durations of the three legs of the rotation swing attack, each multiplied by GetmFast when
	/// the tween is built.
	/// </summary>
	protected float mTime1 = 0.15f;
	
	protected float mTime2 = 0.15f;
	
	protected float mTime3 = 0.15f;

	/// <summary>
	/// Durations of the three legs of the scale-pulse attack (1 to 0.9 to 1.1 to 1).
	/// </summary>
	public float mTimeThree1 = 0.15f;
	
	public float mTimeThree2 = 0.15f;
	
	public float mTimeThree3 = 0.15f;
	
	/// <summary>
	/// Leg duration of the PlayRoleMove scale tweens and the PlayRoleRed colour tweens.
	/// </summary>
	float mTime = 0.1f;//攻击之前在原地绕圈时间

	float mTimeMoveUpDown = 0.1f;

	/// <summary>
	/// Distance in local units of the PlayRoleMoveUpDown hop. mDir sets its sign.
	/// </summary>
	float mMovez = 40;

	/// <summary>
	/// +1 for camp 1 and -1 for any other camp, set in InitDataFindObj. It flips the sign of the
	/// vertical offsets in the move tweens, so both sides mirror each other.
	/// </summary>
	public float mDir = 1;

    /// <summary>
    /// Base point of the left-right shake. The legs add +12 and -10 to its x and y.
    /// </summary>
    Vector3 posNow = Vector3.zero;

	/// <summary>
	/// Gates the timer in Update. SetAngryShowByNum clears it on each redraw.
	/// </summary>
	public bool mAngryShow = false;

	public float mTimeLast = 0f;//时间轴上次大于0.1的时间点

	public float mTimeNow = 0f;//当前时间
	
	/// <summary>
	/// Last news passed to PlayCombatShowAtked. PlayAtkAnimation reads it to update the health bar
	/// at the moment the hit reaction plays, not when the attack starts.
	/// </summary>
	PublicClass.AttackedNews mNews = null;

	/// <summary>
	/// Scale factor, 1.3 for cards flagged IsBig and 1 otherwise.
	/// </summary>
	public float size = 1;

    public float EachBloodTime = 0.2f;

	/// <summary>
	/// Filled on press so that OnDragGroup keeps the point the player grabbed under the pointer
	/// instead of snapping the card's centre to it.
	/// </summary>
	public Vector3 mPosCount = Vector3.zero;//拖拽出界面时，中心坐标与点击坐标之差

	/// <summary>
	/// Length of each death animation leg. The waits between legs use it unscaled, while the tween
	/// durations multiply it by GetmFast.
	/// </summary>
	public float mDeathTime = 0.2f;//卡牌死亡动画播放时间

	public string mEffectID = "";//技能特效ID

	public float mSkillAnimation = 0;//技能动画ID

	/// <summary>
	/// Set by PlayDeathShow and consumed by InitData3, so a wave reload rebuilds a card's visuals
	/// only once per death. It starts true, so the first InitData3 call also rebuilds.
	/// </summary>
	public bool Dispear = true;//死亡后是否已经处理过一次了!  

	/// <summary>
	/// Duration of the move to the target and the move back. The two methods return it unscaled.
	/// </summary>
	public float mTimeThree = 0.15f;

	public float mTimeThreeWait = 0.5f;

	public float mLength = 500;

	public bool mIsDead = false;//是否死亡，死亡之后不能发送攻击事件

	/// <summary>
	/// Slot's home local position, captured at the end of InitData and InitData2. The move back,
	/// the death sequence and ResetCardPos return the slot here.
	/// </summary>
	public Vector3 mPosBegin = Vector3.zero;

	/// <summary>
	/// Last destination of ShowAtteckMoveToTager.
	/// </summary>
	public Vector3 mPosEnd = Vector3.zero;

	/// <summary>
	/// Vertical gap kept between the attacker and its target: -210 for camp 1 and +210 otherwise.
	/// Only y is used.
	/// </summary>
	public Vector3 mPosAttack = Vector3.zero;

    /// <summary>
    /// Filled by the drop raycast in OnPressTexturePut.
    /// </summary>
    private RaycastHit hitInfo; 

	protected GameObject mObjChoose = null;

	/// <summary>
	/// True from the start of PlayDeathShow until SetThisAllFalse. CountAllHurtBlood checks it so a
	/// second lethal report does not start the death sequence again.
	/// </summary>
	public bool IsDeathing = false;

	/// <summary>
	/// 0 after InitDataFindObj, and 1 once the death sequence has finished fading the card out.
	/// </summary>
	public int IsDeathingOver = 0;

    /// <summary>
    /// Set when CountAllHurtBlood starts a death. PlayAllBloodShow shows the total label only in
    /// that case and clears the flag.
    /// </summary>
    public bool IsDeathAtLast = false;

    /// <summary>
    /// Last object handed to SetRoleMove or SetRoleMove2.
    /// </summary>
    public GameObject tagerMove;

    /// <summary>
    /// Selects the forward or return branch of SetRoleMove2BeginOrBack. SetRoleMove2 sets it to
    /// false when stopping.
    /// </summary>
    bool mMove2 = false;

    /// <summary>
    /// Last buff effect instance created. PlayDefenceBuffBigSmallBack tints its grandchild, so it
    /// must point at the size-change instance when that callback fires.
    /// </summary>
    private GameObject mObjBuff = null;

	#region MonoBehaviour
	protected override void OnStart()
	{
		base.OnStart();
		if (DebugLogSwitch)
		{
		}
	}

	/// <summary>
	/// Stops this component's coroutines so delayed death, rage and effect steps do not run against
	/// a destroyed card.
	/// </summary>
	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		StopAllCoroutines ();
	}

	/// <summary>
	/// While mAngryShow is set, moves mTimeLast forward each time more than mTimeEach seconds have
	/// passed since the previous mark.
	/// </summary>
	void Update()
	{
		if (mAngryShow == true)
		{
			mTimeNow = Time.time;
			if(mTimeNow-mTimeLast>mTimeEach)
			{
				mTimeLast = Time.time;
			}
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
	
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}
	
	/// <summary>
	/// Runs the base handling first, then the revive check for the clicked object.
	/// </summary>
	protected override void OnClickUIButton(GameObject click)
	{        
		base.OnClickUIButton(click);
		DealClickUIButton(click);
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
	}

	/// <summary>
	/// Registers messages before setting the flag that tells the base scene message setup is done.
	/// </summary>
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();

		RegisterMessage();
		SetMsgOverFlag(true);
	}
	
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();

		if (mUI != null) 
		{

		}
	}
	
	private void RegisterMessage()
	{

	}

	private void ReturnUILoadingBack(Notification ev)
	{

	}
	#endregion

	/// <summary>
	/// Sends a revive request only when the clicked object is named BackShow and the card is dead
	/// (IsLive 2). It is also wired as the collider's onClick, where any other object name does
	/// nothing.
	/// </summary>
	private void DealClickUIButton(GameObject clickBtn)
	{
		if (clickBtn.name == "BackShow"&& mCombatCard.IsLive == 2)
		{
			if(pHRSceneCombatManager != null)
			{
				pHRSceneCombatManager.SendCardRevive(mCombatCard.CardShowID,this);
			}
		}
	}

	/// <summary>
	/// Finds the combat scene, wires the input handlers, rebinds every widget field by child name,
	/// and sets depth, direction and quality. It runs again on each Init, on each swap and lazily
	/// when a field is null. The handlers are assigned with =, so repeated calls replace the
	/// delegates rather than stacking them.
	/// </summary>
	public void InitDataFindObj()
	{
		// Both timer marks start at the current time so Update does not fire at once.
		mTimeNow = Time.time;
		mTimeLast = Time.time;
        pHRSceneCombatManager = NGUITools.FindInParents<HRSceneCombat>(gameObject);
		if (pHRSceneCombatManager != null)
		{
			mPrefabLabelBlood = pHRSceneCombatManager.mPrefabLabel;
			mPrefabSprite = pHRSceneCombatManager.mPrefabSprite;
		}

		// Searches the whole slot, so the collider may sit beside this card rather than under it.
		mBoxTexture = transform.parent.GetComponentInChildren<BoxCollider>();
		if (mBoxTexture != null) 
		{
			UIEventListener.Get(mBoxTexture.gameObject).onPress = OnPressTexture;
			UIEventListener.Get(mBoxTexture.gameObject).onClick= DealClickUIButton;
			UIEventListener.Get(mBoxTexture.gameObject).onDrag = OnDragGroup;
		}

		// Only direct children of the body's first child are scanned, and their names must match
		// exactly. A widget that is not found keeps whatever the field held before.
		Transform _child = transform.GetChild (0).GetChild (0);
		for (int i = 0; i < _child.childCount; i++) 
		{
			UnityEngine.GameObject _childObj = _child.GetChild (i).gameObject;
			if (_childObj.name == "Angry1")
			{
				mAngry1	 = _childObj.GetComponent<UISprite>();
			}
			else if (_childObj.name == "Type")
            {
                mType = _childObj.GetComponent<UISprite>();
            }
			else if (_childObj.name ==  "Angry7")
			{
				mAngry7 = _childObj.gameObject;
                mAngryEffect1 = PublicFunction.FindChildByNameInTager(_childObj, "AngryEffect1").GetComponent<UISprite>();
                mAngryEffect2 = PublicFunction.FindChildByNameInTager(_childObj, "AngryEffect2").GetComponent<UISprite>();
			}
            else if (_childObj.name == "Angry8")
            {
                mAngry8 = _childObj.GetComponent<UISprite>();
            }
			else if (_childObj.name == "LabelNum")
			{
				mLabelNum = _childObj.GetComponent<UILabel>();
			}
            else if (_childObj.name == "LabelName")
			{
				mLabelName = _childObj.GetComponent<UILabel>();
			}
			else if (_childObj.name == "Texture")
			{
				mTexture = _childObj.GetComponent<UITexture>();
			}
            else if (_childObj.name == "Buff")
            {
                mBuff = _childObj;
            }
			else if (_childObj.name == "Fashion")//时装
            {
                mFashion = _childObj;
			}
			else if (_childObj.name == "Back")//卡牌背景
            {
                mBack = _childObj;
            }
            else if (_childObj.name == "Blood")
            {
                mSpriteBlood = _childObj.GetComponent<UISprite>();
            }
            else if (_childObj.name == "Background")
            {
                mBackground = _childObj.GetComponent<UISprite>();
            }
            else if (_childObj.name == "Background2")
            {
                mBackground2 = _childObj.GetComponent<UISprite>();
            }
            else if (_childObj.name == "Relive")
            {
                mRelive = _childObj.GetComponent<UISprite>();
            }
            else if (_childObj.name == "BackBlood")
            {
                mBackBlood = _childObj.GetComponent<UISprite>();
            }
        }

		// Depth 0 means the resting depth for this slot position. See SetSpriteDepth.
		SetSpriteDepth (0);

		SetAngryEffectPlay ();
		
		mID = mCombatCard.CardShowID;
        IsDeathingOver = 0;

		// Camp 1 gets +1; camp 2 and any other value get -1.
		if (mCombatCard.Camp == 1) 
		{
            mDir = 1;
			
		}
		else
		{
			mDir = -1;
		}

		// Raises quality to at least 1. InitData and InitData2 later cap it at 5, so the value
		// ends in the range 1 to 5; for example 0 becomes 1 and 7 becomes 5.
		if (mCombatCard.Quality <= 1) 
		{
			mCombatCard.Quality = 1;
		}

	
		// Starts the fashion effect load without delay. It does nothing when an effect is already
		// attached.
		StartCoroutine (SetPlayFashionEffectBefore (0));
	}


    public void InitData4()
    {
        // 重置卡牌死亡初始化数据
        StartCoroutine(InitData());
    }



    /// <summary>
    /// After time0 seconds, plays the body clip "Jump1" for type 1 or "Jump2" for any other type,
    /// if the body has an Animation.
    /// </summary>
    public IEnumerator CardGetOut(int type, float time0)
	{
		yield return new WaitForSeconds (time0);

		if (type == 1) 
		{
			Animation ani = transform.GetChild (0).GetComponent<Animation> ();
			if (ani != null)
			{
				ani.enabled = true;
				ani.Play("Jump1");
			}
		}
		else
		{
			Animation ani = transform.GetChild (0).GetComponent<Animation> ();
			if (ani != null)
			{
				ani.enabled = true;
				ani.Play("Jump2");
			}
		}

	}


    /// <summary>
    /// PVE 播放进场特效加载显示数据
    /// </summary>
    /// <returns></returns>
    public IEnumerator InitData()
	{

		// Full reload for a card that enters visibly. It rebinds widgets, resets rage, health and
		// buffs, loads the portrait, then sets colours and death pulsing from IsLive and applies
		// boss layouts. A zero CardShowID turns the slot into an empty one instead. The caller
		// yields on it until the image is in place.
		InitDataFindObj ();

		ShowWhenMoveHiddenAngry(true);

		mFullBlood = mCombatCard.Fullblood;
		mSpriteBlood.fillAmount = 1;
		SetAngryShowByNum(mCombatCard.LastAngry);
		mAllHurt = 0;


        // Clears buff effects left over from an earlier fight or death.
        PublicFunction.DestoryTargeAllChildren(mBuff);


		if (mCombatCard.CardShowID != 0)
		{
			int id = ReturnImageIDByShowID(mCombatCard.CardShowID);

			if(mTexture.mainTexture == null)
			{
				// Parks the card off-screen at x=3000 while a first portrait loads, so it is not
				// seen without an image. The position is restored after the load coroutine
				// finishes.
				gameObject.transform.localPosition = new Vector3(3000,0,0);
			}
			// Waits for the portrait load with a 0.5 s delay before continuing. Everything below
			// runs against the loaded texture.
			yield return StartCoroutine(HRSceneManager.GetInstance().
			                            DelaySetPublicCardImage(mTexture,id,0.5f));
			gameObject.transform.localPosition = new Vector3(0,0,0);
			// Reactivates the body and snaps the main widgets back to opaque before the live or
			// dead styling is applied.
			SetAllObjappear();
			mTexture.transform.localScale = new Vector3(0.55f,0.55f,1);
			
			if(mCombatCard.Quality > 5)
			{
				mCombatCard.Quality = 5;
			}
			
			HRLogicCombat.GetInstance().SetGeneralCardPanel(mBackground,mCombatCard.Quality);
			
			HRSceneManager.GetInstance().SetPublicCampType(mType,mCombatCard.Type);
			
			Color _color = new Color(1,1,1,1);
			mTexture.color = _color;
			mBackground.color = _color;
			mType.color = _color;
			// A live card holds its widgets opaque and hides the death marker. Any other IsLive
			// value pulses them between opaque and clear, shows the marker and hides the rage
			// count.
			if(mCombatCard.IsLive == 1)
			{
                SetCardShowDeath(mBackground.gameObject, false);
                SetCardShowDeath2(mBackground2.gameObject, false);
				SetCardShowDeath(mType.gameObject, false);

				SetCardShowDeath(mTexture.gameObject, false);
				SetCardShowDeath(mSpriteBlood.gameObject, false);// 显示血量
				SetCardShowDeath(mBackBlood.gameObject, false);// 显示血量
				SetCardShowDeath(mAngry1.gameObject, false);
				
				mLabelNum.enabled = true;

                mAngry8.enabled = false;
                // The marker's tween is disabled and rewound so it starts from the beginning the
                // next time the card dies.
                TweenColor _tmp = mAngry8.GetComponent<TweenColor>();
                if (_tmp != null)
                {
                    _tmp.ignoreTimeScale = true;
                    _tmp.enabled = false;
                    _tmp.ResetToBeginning();
                }

            }
            else
            {
                SetCardShowDeath(mBackground.gameObject, true);
                SetCardShowDeath(mType.gameObject, true);
                SetCardShowDeath2(mBackground2.gameObject, true);

                SetCardShowDeath(mTexture.gameObject, true);
				SetCardShowDeath(mSpriteBlood.gameObject, true);// 显示血量
				SetCardShowDeath(mBackBlood.gameObject, true);// 显示血量
                SetCardShowDeath(mAngry1.gameObject, true);
                mAngry8.enabled = true;
                TweenColor _tmp = mAngry8.GetComponent<TweenColor>();
                if (_tmp != null)
                {
                    _tmp.ignoreTimeScale = true;
                    _tmp.enabled = true;
                    _tmp.ResetToBeginning();
                }
                mLabelNum.enabled = false;
				mSpriteBlood.enabled = true;
            }

			// Big cards are drawn at 1.3 scale. PlayGetOutEffect1 uses the same flag for its
			// scale-in target.
			if(mCombatCard.IsBig == 1)
			{
				size = 1.3f;
				gameObject.transform.localScale = new Vector3(1.3f,1.3f,1);
			}

			 mTexture.transform.localScale = new Vector3(0.55f,0.55f,1);

             //增加npc是否是大boss
             //树妖 Boss与军师Boss的原始图是否大出几倍,那么就在显示的时候将他们进行的缩小
             if (mCombatCard.Camp == 2)
             {
                 //Boss或者小怪种类是树妖
                 if (HRLogicCombat.GetInstance().GetmType() == PublicClass.COMBATTYPE.TreeMonster)
                 {
                     // Boss layout: SetSpeciallyBoss hides the frame and shrinks the overlays,
                     // then the portrait gets a fixed size, a 150-unit raise and unit scale in
                     // place of the 0.55 card scale.
                     SetSpeciallyBoss();
                     mTexture.width = 530;
                     mTexture.height = 550;
                     mTexture.transform.localPosition = new Vector3(0, 150, 0);
                     mTexture.transform.localScale = new Vector3(1f, 1f, 1f);
                 }
                 else if (HRLogicCombat.GetInstance().GetmType() == PublicClass.COMBATTYPE.Fiend)
                 {
                     SetSpeciallyBoss();

                     //这里的数字不能进行更改
                     mTexture.width = 322;
                     mTexture.height = 588;
                     mTexture.transform.localPosition = new Vector3(0, 150, 0);
                     mTexture.transform.localScale = new Vector3(1f, 1f, 1f);
                   
                 }
             }


		}
		else //CardShowID == 0
		{
			// Empty slot: the bars, the back, the material and the rage count are hidden, and no
			// image is loaded.
			mSpriteBlood.enabled = false;// 显示血量
			mBackBlood.enabled = false;// 显示血量
			NGUITools.SetActive(mBack,false);
			mTexture.material = null;
			mLabelNum.enabled = false;
		}

		// Captured after any layout changes, so the move back and death return here.
		mPosBegin = transform.parent.localPosition;
	}

    /// <summary>
    /// Rebinds widgets and resets rage and health, then makes every card widget fully transparent
    /// without loading an image. It runs synchronously and leaves mPosBegin as it was.
    /// </summary>
    public void InitData0()
    {
        InitDataFindObj();

        ShowWhenMoveHiddenAngry(true);

        mFullBlood = mCombatCard.Fullblood;
        SetAngryShowByNum(mCombatCard.LastAngry);
        mSpriteBlood.fillAmount = 1;
        mAllHurt = 0;
        mBackground.color = new Color(1, 1, 1, 0);
       mBackground2.color = new Color(0, 0, 0, 0);
        mType.color = new Color(1, 1, 1, 0);

        mTexture.color = new Color(1, 1, 1, 0);
        mSpriteBlood.color = new Color(1, 1, 1, 0);
        mBackBlood.color = new Color(1, 1, 1, 0);
        mAngry1.color = new Color(1, 1, 1, 0);

        mAngry1.enabled = false;
        mLabelNum.enabled = false;

        mTexture.transform.localScale = new Vector3(0.55f, 0.55f, 1);
    }

    /// <summary>
    /// Turns this component into an empty dead slot: IDs 0, IsLive 2 and rage 0, with the portrait
    /// cleared and the transform reset. mAngry1 gets full alpha, but SetAngryShowByNum(0) has
    /// already disabled it, so it stays hidden until rage is set again.
    /// </summary>
    public void InitResetData()
    {
        InitDataFindObj();

        ShowWhenMoveHiddenAngry(true);

        mCombatCard.CardID = 0;
        mCombatCard.CardShowID = 0;
        mCombatCard.IsLive = 2;

        mFullBlood = mCombatCard.Fullblood;
        mCombatCard.LastAngry = 0;
        SetAngryShowByNum(0);
        mSpriteBlood.fillAmount = 1;
        mAllHurt = 0;
        mBackground.color = new Color(1, 1, 1, 0);
       mBackground2.color = new Color(0, 0, 0, 0);
        mType.color = new Color(1, 1, 1, 0);

        mTexture.color = new Color(1, 1, 1, 0);

        mSpriteBlood.color = new Color(1, 1, 1, 0);// 显示血量
        mBackBlood.color = new Color(1, 1, 1, 0);// 显示血量
        mAngry1.color = new Color(1, 1, 1, 1);

        mTexture.mainTexture = null;
        mLabelNum.enabled = false;
        transform.localScale = new Vector3(1, 1, 1);
        transform.localPosition = new Vector3(0, 0, 0);
        mTexture.transform.localScale = new Vector3(0.55f, 0.55f, 1);
    }

    /// <summary>
    /// 加载显示数据
    /// </summary>
    /// <returns></returns>
    public IEnumerator InitData2()
	{

		// Fade-in reload. It rebinds widgets, starts everything at alpha 0, loads the portrait,
		// then runs the one-second (times GetmFast) fade-ins from SetCardShowIsLive. It ends with
		// the health bars hidden.
		InitDataFindObj ();

		ShowWhenMoveHiddenAngry(true);

		mFullBlood = mCombatCard.Fullblood;
		SetAngryShowByNum(mCombatCard.LastAngry);
		mSpriteBlood.fillAmount = 1;
		mAllHurt = 0;

		mTexture.color = new Color(1, 1, 1, 0);
		mBackground.color = new Color(1, 1, 1, 0);
		mBackground2.color =new Color(0, 0, 0, 0);
		mType.color = new Color(1, 1, 1, 0);

        PublicFunction.DestoryTargeAllChildren(mBuff);




        if (mCombatCard.CardShowID > 0)
		{
            // 初始化人物
            NGUITools.SetActive(transform.GetChild(0).gameObject, true);

            mBackground.color = new Color(1, 1, 1, 0);
            mBackground2.color = new Color(0, 0, 0, 0);
            mType.color = new Color(1, 1, 1, 0);

            mTexture.color = new Color(1, 1, 1, 0);

            mSpriteBlood.color = new Color(1, 1, 1, 0);// 显示血量
            mBackBlood.color = new Color(1, 1, 1, 0);// 显示血量
            mLabelNum.color = new Color(1, 1, 1, 1);


            // Clears the material before the load so the previous card's image is not shown
            // meanwhile.
            mTexture.material = null;
			int id = ReturnImageIDByShowID(mCombatCard.CardShowID);
			
			yield return StartCoroutine(HRSceneManager.GetInstance().
			                            DelaySetPublicCardImage(mTexture,id,0.5f));

            mTexture.transform.localScale = new Vector3(0.55f, 0.55f, 1);

            if (mCombatCard.Quality > 5)
            {
                mCombatCard.Quality = 5;
            }

			HRLogicCombat.GetInstance().SetGeneralCardPanel(mBackground,mCombatCard.Quality);
			
			HRSceneManager.GetInstance().SetPublicCampType(mType,mCombatCard.Type);

            // Each call restarts the widget's colour tween from clear to opaque over GetmFast
            // seconds.
            SetCardShowIsLive(mBackground.gameObject);
            SetCardShowIsLive(mType.gameObject);

            SetCardShowIsLive2(mBackground2.gameObject);

            SetCardShowIsLive(mTexture.gameObject);
            SetCardShowIsLive(mSpriteBlood.gameObject);// 显示血量
            SetCardShowIsLive(mBackBlood.gameObject);// 显示血量
            SetCardShowIsLive(mAngry1.gameObject);

            mTexture.color = new Color(1, 1, 1, 0);
            mBackground.color = new Color(1, 1, 1, 0);
            mBackground2.color = new Color(0, 0, 0, 0);
            mType.color = new Color(1, 1, 1, 0);
            mAngry1.color = new Color(1, 1, 1, 0);
            

            if (mCombatCard.IsBig == 1)
			{
				size = 1.3f;

				gameObject.transform.localScale = new Vector3(1.3f,1.3f,1);
			}

			// The rage count label stays visible from here, while the bars are hidden again at the
			// end.
			mLabelNum.enabled = true;
		}
		else //CardShowID == 0
		{
			mSpriteBlood.enabled = false;// 显示血量
			mBackBlood.enabled = false;// 显示血量
			NGUITools.SetActive(mBack,false);
			mTexture.material = null;
			mAngry1.enabled = false;
			mLabelNum.enabled = false;
		}

		mPosBegin = transform.parent.localPosition;
        // The bars are hidden until the fight turns them on through SetBloodSpriteActive.
        SetBloodSpriteActive(false);
        mTexture.transform.localScale = new Vector3(0.55f, 0.55f, 1);
    }

    //下一波怪物加载数据
    public IEnumerator InitData3()
	{
		// Reload for the next wave. Health and rage always reset, but the portrait and fade-in are
		// rebuilt only when Dispear is set, which the death sequence sets. A card that did not die
		// keeps its visuals. An empty slot only hides its parts.
		InitDataFindObj ();
		
		ShowWhenMoveHiddenAngry(true);
		
		mFullBlood = mCombatCard.Fullblood;
		SetAngryShowByNum(mCombatCard.LastAngry);
		mSpriteBlood.fillAmount = 1;
		mAllHurt = 0;
		
		if (Dispear)
		{
			Dispear = false;

			if (mCombatCard.CardShowID > 0)
			{
				mBackground.color = new Color(1, 1, 1, 0);
        		mType.color = new Color(1, 1, 1, 0);
				
				mTexture.color = new Color(1, 1, 1, 0);
				mSpriteBlood.color = new Color(1, 1, 1, 0);
				mBackBlood.color = new Color(1, 1, 1, 0);
				
				mTexture.material = null;
				
				// SetObjShow snaps the widgets to opaque. The SetCardShowIsLive calls below then
				// reuse the same colour tweens for a fade from clear.
				SetObjShow(mBackground.gameObject);
        		SetObjShow(mType.gameObject);
        		SetObjShow2(mBackground2.gameObject);
				SetObjShow(mTexture.gameObject);
				SetObjShow(mSpriteBlood.gameObject);
				SetObjShow(mBackBlood.gameObject);
				
				int id = ReturnImageIDByShowID(mCombatCard.CardShowID);
				
				yield return StartCoroutine(HRSceneManager.GetInstance().
				                            DelaySetPublicCardImage(mTexture,id,0.5f));

				mTexture.transform.localScale = new Vector3(0.55f, 0.55f, 1);

				HRLogicCombat.GetInstance().SetGeneralCardPanel(mBackground,mCombatCard.Quality);
				
				HRSceneManager.GetInstance().SetPublicCampType(mType,mCombatCard.Type);
					
				SetCardShowIsLive(mBackground.gameObject);
           			SetCardShowIsLive(mType.gameObject);

               			SetCardShowIsLive2(mBackground2.gameObject);
				SetCardShowIsLive(mTexture.gameObject);
				SetCardShowIsLive(mSpriteBlood.gameObject);
				SetCardShowIsLive(mBackBlood.gameObject);
				mAngry1.color = new Color(1, 1, 1, 1);
				mLabelNum.enabled = true;

			}
			else //CardShowID == 0
			{

				mSpriteBlood.enabled = false;
				mBackBlood.enabled = false;
				NGUITools.SetActive(mBack,false);
				mTexture.material = null;
				mLabelNum.enabled = false;
			}
		}
		
        SetBloodSpriteActive(false);
        mTexture.transform.localScale = new Vector3(0.55f, 0.55f, 1);
    }

    /// <summary>
    /// Shows or hides the rage gauge and count together. It rebinds the widgets first when they
    /// have not been found yet.
    /// </summary>
    public void ShowWhenMoveHiddenAngry(bool trueorfalse)
	{
		if (mAngry1 == null)
		{
			InitDataFindObj();
		}

		NGUITools.SetActive(mAngry1.gameObject,trueorfalse);
		NGUITools.SetActive(mLabelNum.gameObject,trueorfalse);
	}


	/// <summary>
	/// 设置怒气的数值显示!
	/// </summary>
	/// <param name="Num">怒气值</param>
	private void SetAngryShowByNum(int Num)
	{
		// Redraws rage from scratch. It first hides everything and sets "0/4", then applies
		// cumulative thresholds. Num 3 gives fill 0.75 and "3/4" with no glow. Num 4 or more gives
		// fill 1, "Num/4" and the full-rage objects and tweens. Num 0 or less leaves it hidden. A
		// dead card never keeps the full-rage glow.
		NGUITools.SetActive (mAngry7.transform.GetChild (0).gameObject, false);
		mAngry1.enabled = false;
		mLabelNum.text = "0/4";
		mAngryEffect1.enabled = false;
		mAngryEffect2.enabled = false;


        TweenColor _color1 = mAngryEffect1.GetComponent<TweenColor>();
		TweenColor _color2 = mAngryEffect2.GetComponent<TweenColor>();
		if (_color1 != null)
		{
			_color1.enabled = false;
		}
		
		mAngryShow = false;


		if (Num >= 1)
		{
			mAngry1.enabled = true;
			mAngry1.fillAmount = 0.25f;
			mLabelNum.text = Num + "/4";
		}
		if (Num >= 2)
		{
			mAngry1.fillAmount = 0.5f;
		}
		if (Num >= 3)
		{
			mAngry1.fillAmount = 0.75f;
		}
		if (Num >= 4)
		{
			mAngry1.fillAmount = 1;
			NGUITools.SetActive (mAngry7.transform.GetChild (0).gameObject, true);

			mAngryEffect1.enabled = true;
			if (_color1 != null)
			{
				_color1.enabled = true;
			}

			mAngryEffect2.enabled = true;
			if (_color2 != null)
			{
				_color2.enabled = true;
			}

        }

		// Runs after the thresholds so the dead state overrides the glow turned on above.
		if (mCombatCard.IsLive == 2)
		{
			NGUITools.SetActive (mAngry7.transform.GetChild (0).gameObject, false);
			mAngryEffect1.enabled = false;
			if (_color1 != null)
			{
				_color1.enabled = false;
			}
			
			mAngryEffect2.enabled = false;
			if (_color2 != null)
			{
				_color2.enabled = false;
			}
		}
	}

	/// <summary>
	/// 设置大怒气和小怒气的显示特效
	/// </summary>
	private void SetAngryEffectPlay()
	{
    }

	//设置血量的显示
	private void SetBloodShow(PublicClass.AttackedNews news)
	{
        // Sets the bar fill to reported health over mFullBlood; for example 300 of 1200 gives
        // 0.25. The value is also kept in mLastBlood.
        float _blood = news.Blood;
        mLastBlood = _blood;
        mSpriteBlood.fillAmount = (_blood / mFullBlood);

    }

	//独立播放怒气增减效果
    private IEnumerator SetAngryShowOther(PublicClass.AttackedNews news,float time)
	{
		// Applies the new rage at once. After time seconds it plays a plus or minus indicator by
		// the sign of AngryChange, then creates an effect for each new buff ID that has no child
		// of that name under mBuff yet. LoadBuffByID skips the size-change types, so those are not
		// added here.
		int Angry = news.Angry;
		mCombatCard.LastAngry = Angry;
		
		SetAngryShowByNum(mCombatCard.LastAngry);

		yield return new WaitForSeconds(time);
		
		if(news.AngryChange > 0)
		{
			PlayAngryChangeShow(true);
		}
		
		if(news.AngryChange < 0)
		{
			PlayAngryChangeShow(false);
		}
		
		//播放buff状态显示
		for (int i = 0,max = news.buffNew.Count; i < max; i++) 
		{
			GameObject _obj = PublicFunction.FindChildByNameInTager(mBuff,news.buffNew[i].ToString());
			if(_obj == null)
			{
				LoadBuffByID(news.buffNew[i].ToString());
			}
		}
	}

	//播放怒气增减显示
	private void PlayAngryChangeShow(bool change)
	{
		// Spawns a short rage indicator under mBuff that rises 80 units for a gain or sinks 80
		// units for a loss over 0.5 s. It is destroyed after 0.5 s. The two image IDs pick the
		// gain or loss sprite.
		GameObject _label = (GameObject)GameObject.Instantiate (mPrefabSprite);
        //根据# 前面的数字 不同来实例化 不同的prefab
        _label.transform.parent = mBuff.transform;

     
		_label.transform.localPosition = Vector3.zero;;
		_label.transform.localScale = Vector3.one;
		
		NGUITools.SetActive(_label,true);


        SelfEffectPlayer _self = _label.GetComponent<SelfEffectPlayer>();
		if (_self == null)
		{
			_self = _label.AddComponent<SelfEffectPlayer>();
		}
		
		if(change == true)
		{
			_self.mSpriteImageID = "1004";
			
			TweenPosition _position = _label.GetComponent<TweenPosition>();
			Vector3 _tager = _label.transform.localPosition;
			_position.from = _tager;
			_position.to = new Vector3(_tager.x,_tager.y +80,_tager.z);
			_position.ResetToBeginning();
			_position.duration = 0.5f;
			_position.callWhenFinished = "";
			_position.eventReceiver = this.gameObject;
			_position.Play(true);
			
			Destroy(_label,0.5f);
		}
		else
		{
			_self.mSpriteImageID = "1005";
			
			TweenPosition _position = _label.GetComponent<TweenPosition>();
			Vector3 _tager = _label.transform.localPosition;
			_position.from = _tager;
			_position.to = new Vector3(_tager.x,_tager.y - 80,_tager.z);
			_position.ResetToBeginning();
			_position.duration = 0.5f;
			_position.callWhenFinished = "";
			_position.eventReceiver = this.gameObject;
			_position.Play(true);
			
			Destroy(_label,0.5f);
		}
		
		// Plays frames 1 to 20 once, starting at once.
		_self.mStart = 1;
		_self.mEnd = 20;
		_self.mPlayNum = 1;
		StartCoroutine(_self.PlaySkillEffectType0 (this.gameObject, 0));
	}

	/// <summary>
	/// Stores the new rage and redraws the gauge. SetAngryShowSelf0 below stores it without
	/// redrawing.
	/// </summary>
	public void SetAngryShowSelf(PublicClass.AttackedNews news)
	{
		mCombatCard.LastAngry = news.Angry;
		SetAngryShowByNum(mCombatCard.LastAngry);
	}

	public void SetAngryShowSelf0(PublicClass.AttackedNews news)
	{
		mCombatCard.LastAngry = news.Angry;
	}

	private IEnumerator PlayDeathSound(float timewait)
	{
		yield return new WaitForSeconds (timewait);

		// The death sound table is keyed by image ID, not by show ID.
		PublicClass.CardSound i = HRXmlCombat.GetInstance().GetCardSoundForID(ReturnImageIDByShowID(mCombatCard.CardShowID));
		if(i != null)
		{
			// NGUITools.RandomRange includes both ends, so Count-1 is the top index. The Count
			// check below stops an empty list from being played.
			int _randomNum = NGUITools.RandomRange(0,i.DeathSound.Count-1);
			
			if(i.DeathSound.Count > 0)
			{
				HRMusicManager.GetInstance().PlayVoice(i.DeathSound[_randomNum]);
			}
		}
	}

    /// <summary>
    /// 显示卡牌自己的伤害显示等等！
    /// </summary>
    /// <param name="news"></param>
    /// <returns></returns>
    public float PlayCombatShowBlood(PublicClass.AttackedNews news)
	{
		// Shows a damage step that has no attack effect (buff damage). It shows the labels and
		// updates the bar, then starts death visuals at half the label time or updates rage.
		// isLive 3 also plays the reward effect. Example: labels needing 0.6 s with GetmFast 0.5
		// start death after 0.3 s and return 0.3.
		float _timeReturn = 0;

		//播放buff状态显示
		_timeReturn = PlayBuffBloodShow(news);
		
		//播放显示血量显示
		SetBloodShow(news);

		//如果死亡--播放动画方式
		if(news.isLive == 2 || news.isLive == 3)
		{
			StartCoroutine(PlayDeathShow(_timeReturn/2));

			StartCoroutine(PlayDeathSound(_timeReturn / 2));


            StartCoroutine(SetPlayDeathEffectBefore2(_timeReturn / 2));
            // Marked dead here and in the combat logic, so later clicks and rage redraws treat the
            // card as dead.
            mCombatCard.IsLive = 2;
			HRLogicCombat.GetInstance().SetCardIdLiveOrDeath(mCombatCard.CardShowID,2);

			if(news.isLive == 3)
			{
				StartCoroutine(PlayCardEffect(0.2f + _timeReturn));
			}
		}
		else//播放怒气状态
		{
			StartCoroutine(SetAngryShowOther(news,_timeReturn));
		}

		return _timeReturn * HRLogicCombat.GetInstance().GetmFast ();
	}

	//播放buff造成的伤害飘字
	private float PlayBuffBloodShow(PublicClass.AttackedNews news)
	{
		// Spawns one red label per entry in news.Type, staggered by 0.3 s each. It returns the
		// timing reported by the last label. When Harms is empty it shows nothing and returns 0.
		if (news.Harms.Count > 0)
		{
			float _timeReturn = 0;
			for (int i = 0, max = news.Type.Count; i < max; i++)
			{
				GameObject _label = (GameObject)GameObject.Instantiate(mPrefabLabelBlood);
				_label.transform.parent = mPrefabLabelBlood.transform.parent;
				_label.transform.position = transform.GetChild(0).position;
				_label.transform.localScale = Vector3.one;
				_label.name = "PlayBuffBloodShow";
				SelfLabelPlayer _self = _label.GetComponent<SelfLabelPlayer>();
				if (_self == null)
				{
					_self = _label.AddComponent<SelfLabelPlayer>();
				}

				// Label speed follows the combat speed factor.
				_self.mTime = 0.5f * HRLogicCombat.GetInstance().GetmFast();
				_timeReturn = _self.ShowBloodRedHurtOnce(news.Harms[i], i * 0.3f, news.Type[i]);
			}
			return _timeReturn;
		}
		return 0;
	}

	/// <summary>
	/// 显示卡牌被攻击的效果
	/// </summary>
	public float PlayCombatShowAtked(PublicClass.AttackedNews news, int SkillID)
	{
		// Plays the defender side of an attack. It looks up the skill, shows a label and hit
		// effects for each damage entry that has a matching Type, shows a green label when Treat
		// is 0 or more, then queues skill sounds, the Free label, and the death or rage update. An
		// unknown skill logs the ID, returns 0 timing, and still runs the Free, death and rage
		// steps.
		mNews = news;
		float _timeReturn = 0;

		PublicClass.CombatEffect info = HRXmlCombat.GetInstance().GetCombatEffectForID(SkillID);
		if (info != null)
		{
			List<PublicClass.Attack> _listAttack = info.ListAttack;
			float _timePercent = 1;
			// Skills of type 4 hitting a front position (1 to 3) run all their timings at half
			// speed; for example an AtkTime of 0.4 becomes 0.2.
			if (info.SkillType == 4 && mCombatCard.Positon <= 3)
			{
				_timePercent = 0.5f;
			}

			if (news.Harms.Count > 0)
			{
				for (int i = 0, max = news.Harms.Count; i < max; i++)
				{
					if (i < news.Type.Count)
					{
						_timeReturn = KeepPlayBloodHurt(news.Harms[i], news, _listAttack, news.Type[i], _timePercent);
						KeepPlayAtked(_listAttack, news.Type[i], _timePercent, info.ScreenVibration);
					}
				}
			}

			//吸血显示
			if (news.Treat >= 0)
			{
				// The heal timing replaces the damage timing as the return value.
				_timeReturn = KeepPlayBloodHurt(news.Treat, news, _listAttack);
				KeepPlayAtked(_listAttack, 0, 1, 0);
			}

			//播放技能声音
			List<PublicClass.Sound> _listSound = info.ListSound;
			for (int i = 0, max = _listSound.Count; i < max; i++)
			{
				// Empty and "0" sound IDs are skipped. The last argument is the clip length, end
				// minus start.
				if (_listSound[i].SoundID != "" && _listSound[i].SoundID != "0")
				{
					HRMusicManager.GetInstance().PlayVoice(_listSound[i].SoundID,
					                                       HRLogicCombat.GetInstance().GetmFast(),
					                                       _listSound[i].SoundWaitTime * _timePercent,
					                                       _listSound[i].SoundStartTime,
					                                       _listSound[i].SoundEndTime - _listSound[i].SoundStartTime);
				}
			}
		}
		else
		{
			Debug.LogError("SkillID  = " + SkillID);
		}

		StartCoroutine(PlayFreeEffect(news, _timeReturn));

		//如果死亡--播放动画方式
		if (news.isLive == 2 || news.isLive == 3)
		{
			StartCoroutine(PlayDeathShow(0.2f + _timeReturn));
			StartCoroutine(PlayDeathSound(0.2f + _timeReturn));
			StartCoroutine(SetPlayDeathEffectBefore2(0.2f + _timeReturn));
			mCombatCard.IsLive = 2;
			HRLogicCombat.GetInstance().SetCardIdLiveOrDeath(mCombatCard.CardShowID, 2);

			if (news.isLive == 3)
			{
				StartCoroutine(PlayCardEffect(0.2f + _timeReturn));
			}
		}
		else//播放怒气状态
		{
			// Rage changes 0.5 s after the last hit so the indicator does not cover the damage
			// label.
			StartCoroutine(SetAngryShowOther(news, _timeReturn + 0.5f));
		}

		return _timeReturn * HRLogicCombat.GetInstance().GetmFast();
	}

	/// <summary>
	/// 播放卡牌得到东西的特效
	/// </summary>
	/// <param name="time">Time.</param>
	private IEnumerator PlayCardEffect(float time)
	{
		// Reward effect after a kill flagged isLive 3. After time + 0.3 s it posts "GetThings",
		// clones the death marker as a pulsing sprite that fades in, loads and plays a sound, then
		// fades the sprite out one second later.
		yield return new WaitForSeconds (time+ 0.3f);
		NotificationCenter.DefaultCenter().PostNotification(this,"GetThings");
		
		GameObject _label = (GameObject)GameObject.Instantiate (mAngry8.gameObject);
		
		_label.transform.parent = mAngry8.transform.parent;
		_label.transform.position = transform.GetChild(0).position;
		_label.transform.localScale = Vector3.one;
		_label.name = "Card111";

        UISprite _sprite = _label.GetComponent<UISprite>();
        if (_sprite != null)
        {
			ZalveFen.GTResourceManager.SetSpriteName(_sprite,"label_146");
            _sprite.enabled = true;
            _sprite.MakePixelPerfect();
        }

        TweenScale _tween = _label.GetComponent<TweenScale>();
		if (_tween == null)
		{
			_tween = _label.AddComponent<TweenScale>();
		}
		_tween.from = new Vector3(1.1f,1.1f,1);
		_tween.to = new Vector3(0.9f,0.9f,1);
		_tween.enabled = true;
		_tween.style = UITweener.Style.PingPong;
		_tween.duration = 0.2f;
		
		TweenColor _tweenColor = _label.GetComponent<TweenColor>();
		if (_tweenColor == null)
		{
			_tweenColor = _label.AddComponent<TweenColor>();
		}
		_tweenColor.from = new Color(1,1,1,0);
        _tweenColor.to = new Color(1,1,1,1);
        _tweenColor.ResetToBeginning();
        _tweenColor.enabled = true;
		_tweenColor.style = UITweener.Style.Once;
		_tweenColor.duration = 0.2f;
		
		List<string> listMusicName = new List<string>();
        listMusicName.Add("bwdl001");
        // The sound is loaded before it is played. Playing it earlier would find no asset.
        yield return StartCoroutine(HRMusicManager.GetInstance().DelayLoadTempVoiceAsset(listMusicName));
        HRMusicManager.GetInstance().PlayVoice("bwdl001");
		yield return new WaitForSeconds (1.0f);
		
		if (_tweenColor == null)
		{
			_tweenColor = _label.AddComponent<TweenColor>();
		}
		_tweenColor.from = new Color(1,1,1,1);
        _tweenColor.to = new Color(1,1,1,0);
        _tweenColor.ResetToBeginning();
        _tweenColor.enabled = true;
		_tweenColor.style = UITweener.Style.Once;
		_tweenColor.duration = 0.2f;

	}

    /// <summary>
    /// 显示Free飘字
    /// </summary>
    /// <param name="time"></param>
    private IEnumerator PlayFreeEffect(PublicClass.AttackedNews news,float time)
    {
        yield return new WaitForSeconds(time);
   
        // After time seconds, shows label type 6 with value 0 when the news marks IsFree as 2.
        if (news.IsFree == 2)
        {
            GameObject _label = (GameObject)GameObject.Instantiate(mPrefabLabelBlood);
            _label.transform.parent = mPrefabLabelBlood.transform.parent;
			_label.transform.position = transform.GetChild(0).position;
			_label.transform.localScale = Vector3.one;
            _label.name = "Free";
            SelfLabelPlayer _self = _label.GetComponent<SelfLabelPlayer>();
            if (_self == null)
            {
                _self = _label.AddComponent<SelfLabelPlayer>();
            }

           _self.mTime = 0.5f *HRLogicCombat.GetInstance ().GetmFast ();
            _self.ShowBloodRedHurtOnce(0, 0, 6);

        }
    }

    /// <summary>
    /// 显示卡牌的其他的动作
    /// </summary>
    /// <param name="news"></param>
	public float PlayCombatShowHand(PublicClass.AttackedNews news)
	{
		// Plays the attacker's own motion for the skill, picked by SkillAnimation. 15 and 16 are
		// rotation swings: the body swings for camp 1, the whole card otherwise. 17 is vanish and
		// return, 18 a scale pulse, 19 a lunge, 20 the Animation clip "20". Any other value plays
		// the clip with that name, and enemy cards are first turned 180 degrees.
		float _timeReturn = 0;

		int _allHurt = news.Skill;
		PublicClass.CombatEffect info = HRXmlCombat.GetInstance().GetCombatEffectForID(_allHurt);
        // The SetPlayAniDepth coroutine below sets depth 30 at once, replacing this 50. After 0.5
        // s it clears the rotations set in this method without restoring depth.
        SetSpriteDepth(50);
		if (info != null)
		{
			mEffectID = info.SkillEffect;
			mSkillAnimation = info.SkillAnimation;

			ChongyinCopyGroup _ui = GetComponentInChildren<ChongyinCopyGroup>();
			if(_ui != null)
			{
				_ui.SetBegin();
			}

			StartCoroutine(SetPlayAniDepth(30,false));
			if(info.SkillAnimation == 15)//怪物主要动作
			{
				if(news.Camp == 1)
				{
					_timeReturn = ShowAtteckOneButton2();
				}
				else
				{
					_timeReturn = ShowAtteckOneButton();
				}
			}else if(info.SkillAnimation == 16)//怪物主要动作
			{
				if(news.Camp == 1)
				{
					_timeReturn = ShowAtteckOneButton2();
				}
				else
				{
					_timeReturn = ShowAtteckOneButton();
				}
			}
			else if(info.SkillAnimation == 17)//变透明!
			{
				_timeReturn =  ShowAtteckOneButtonInvisible();
			}
			else if(info.SkillAnimation == 18)//大小变化—
			{
				_timeReturn =  ShowAtteckOneButtonSmallBig();
			}
			else if(info.SkillAnimation == 19)//上下晃动动作
			{
				_timeReturn =  PlayRoleMoveUpDown1();
			}
            else if (info.SkillAnimation == 20)//游龙--有单独的动作
            {
                _timeReturn = 0.5F;
                Animation ani = transform.GetChild(0).GetComponent<Animation>();
                if (ani != null)
                {
                    ani.enabled = true;
                    ani.Stop();
                    ani.Play(info.SkillAnimation.ToString());
                }
            }
            else
            {
				//开始播放攻击一次人物动作
				if(news.Camp == 1)
				{
					_timeReturn = 0.5f;
				}
				else//敌方动作减圈
				{
					// Turns enemy cards upside down. The widget container receives the outer
					// transform's x and y with z 180. SetPlayAniDepth sets both z values back to 0
					// after about 0.51 s.
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,
					                                         transform.localEulerAngles.y,
					                                         180);
					transform.GetChild(0).GetChild(0).localEulerAngles = new Vector3(transform.localEulerAngles.x,
					                                                                 transform.localEulerAngles.y,
					                                                                 180);
					_timeReturn = 0.5f;
				}


				Animation ani = transform.GetChild(0).GetComponent<Animation>();
				// Animation 0 means no clip. Clip names are the decimal value of SkillAnimation,
				// such as "3".
				if (ani != null && info.SkillAnimation != 0)
		         {
					ani.enabled = true;
						ani.Stop();
					ani.Play(info.SkillAnimation.ToString());
				}
			}
		}
		return _timeReturn * HRLogicCombat.GetInstance().GetmFast ();
	}

	//播放技能效果
	public float PlayCombatShowSkill(PublicClass.AttackedNews news,List <GameObject> ListTagers)
	{
		// Starts the skill's visual effect. Effect types 0 and 9 play on this card. Type 4 plays
		// on slot "2" of the opposing row (mTop when news.Camp is 1, mButton otherwise). Any other
		// type plays once per target. PlaySkillEffectByID returns 0, so the result is 0 in every
		// branch.
		int _allHurt = news.Skill;
		
		PublicClass.CombatEffect info = HRXmlCombat.GetInstance().GetCombatEffectForID(_allHurt);
		
		float _timeReturn = 0;
		
		if (info != null)
		{
			PublicClass.CombatEffectBasics _effectBasic = 
            	HRXmlCombat.GetInstance().GetCombatEffectBasicsForID(info.SkillEffect);
			if (_effectBasic == null)
			{
				return 0;
            }

            //自己有特效
			if (_effectBasic.EffectType == 0 || _effectBasic.EffectType == 9 )
			{
				_timeReturn = PlaySkillEffectByID(_allHurt,this.gameObject);
			}
			//黑土攻击特殊显示
			else if (_effectBasic.EffectType == 4)
			{
				GameObject _tag = null;
				Transform _haveLine = null;
				if(news.Camp == 1)
				{
					_haveLine = (pHRSceneCombatManager.mTop).transform;
				}
				else
				{
					_haveLine = (pHRSceneCombatManager.mButton).transform;
				}

				_tag = PublicFunction.FindChildByNameInTager(_haveLine.gameObject,"2");

				_timeReturn = PlaySkillEffectByID(_allHurt,_tag);
			}
			else
			{
				for(int i = 0; i < ListTagers.Count;i++)
				{
					_timeReturn = PlaySkillEffectByID(_allHurt,ListTagers[i]);
				}

            }
		}

		return _timeReturn*HRLogicCombat.GetInstance ().GetmFast ();
	}

	//播放技能效果
	public float PlayCombatShowSpell(PublicClass.AttackedNews news)
	{
		// Starts one effect for each spell of the skill. It returns 0 scaled.
		float _timeReturn = 0;
		
		int _allHurt = news.Skill;
		
		PublicClass.CombatEffect info = HRXmlCombat.GetInstance().GetCombatEffectForID(_allHurt);
		
		if (info != null)
		{
			for (int i = 0; i < info.ListSpell.Count; i ++)
			{
				PlaySkillSpellByID(info.ListSpell[i]);
			}
		}
		
		return _timeReturn*HRLogicCombat.GetInstance ().GetmFast ();
	}

	private float PlaySkillSpellByID(PublicClass.Spell spell0)
	{
		// Only effect types 0 and 1 start playback. Other types leave the spawned object without a
		// playback call.
		GameObject _label = (GameObject)GameObject.Instantiate (mPrefabSprite);
		
		_label.transform.parent = mPrefabSprite.transform.parent;
		_label.transform.position = transform.GetChild(0).position;
        _label.transform.localScale = Vector3.one;
        _label.name = "SpellEffect";
		
		NGUITools.SetActive(_label,true);
		
		SelfEffectPlayer _self = _label.GetComponent<SelfEffectPlayer>();
		if (_self == null)
		{
			_self = _label.AddComponent<SelfEffectPlayer>();
		}

		_self.mSpriteImageID = spell0.SpellEffect;
		
		_self.mLastTime = spell0.SpellEffectLastTime;
		
		if (spell0.SpellEffectType == 0)
		{
			StartCoroutine(_self.PlaySkillEffectType0 (this.gameObject, spell0.SpellEffectWaitTime));
		}
		else if (spell0.SpellEffectType == 1)
		{
			StartCoroutine(_self.PlaySkillEffectType4 (this.gameObject, spell0.SpellEffectWaitTime,spell0.SpellEffectSpeed,spell0.SpellEffectLastTime));
		}

        return 0;
    }

    /// <summary>
    /// 显示这张卡牌自己带有的技能!
    /// </summary>
    /// <param name="news"></param>
    /// <returns></returns>
    public IEnumerator PlayCombatShowSkill0(PublicClass.AttackedNews news, GameObject Tager0, float time)
	{
        // Delayed version of the skill effect on one given target. It returns early when the
        // skill's basic effect entry is missing.
        yield return new WaitForSeconds(time);
        int SkillID = news.Skill;
		
		PublicClass.CombatEffect info = HRXmlCombat.GetInstance().GetCombatEffectForID(SkillID);

		if (info != null)
		{
			PublicClass.CombatEffectBasics _effectBasic = 
            	HRXmlCombat.GetInstance().GetCombatEffectBasicsForID(info.SkillEffect);
            if (_effectBasic == null)
            {
               
                yield break;
            }
			

            PlaySkillEffectByID(SkillID, Tager0);
        }
	}

	/// <summary>
	/// 播放目前攻击最后的一个技能结束的效果
	/// </summary>
	public float PlayCombatShowSkillLast(PublicClass.AttackedNews news)
	{
		// No effect step is played here. The result is 0.
		int _allHurt = news.Skill;
		
		PublicClass.CombatEffect info = HRXmlCombat.GetInstance().GetCombatEffectForID(_allHurt);
		
		float _timeReturn = 0;
		
		if (info != null)
		{

		}
		
		return _timeReturn * HRLogicCombat.GetInstance ().GetmFast ();
	}
     
    //开始播放第一次攻击摇动
    float ShowAtteckOneButton()
	{

		// Rotates the whole card 0 to -30 to 30 to 0 degrees in three chained legs. It returns
		// mTime1 + mTime2/2 unscaled: 0.15 + 0.075 = 0.225 with the defaults, so the caller
		// continues in mid swing.
		TweenRotation _tween = GetComponent<TweenRotation>();
		if (_tween == null)
		{
			_tween = gameObject.AddComponent<TweenRotation>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.enabled = true;
			_tween.from = new Vector3(0,0,0);
			_tween.to = new Vector3(0,0,-30);
			_tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTime1 *HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}

		StartCoroutine (ShowAtteckTwoButton (mTime1 * HRLogicCombat.GetInstance ().GetmFast ()));

		return (mTime1+mTime2/2);
	}

	//开始播放第2次摇动
	private IEnumerator ShowAtteckTwoButton(float time)
	{
		// Second leg. It waits out leg one, swings across, waits again and hands off to leg three.
		yield return new WaitForSeconds (time);

		TweenRotation _tween = GetComponent<TweenRotation>();
		if (_tween == null)
		{
			_tween = gameObject.AddComponent<TweenRotation>();
		}
		if (_tween != null)
		{
			_tween.enabled = true;
			_tween.ignoreTimeScale = false;
			_tween.from = new Vector3(0,0,-30);
			_tween.to = new Vector3(0,0,30);
			_tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTime2 *HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}

		yield return new WaitForSeconds (mTime2 *HRLogicCombat.GetInstance ().GetmFast ());

		ShowAtteckedTreeButton ();
	}
	
	//开始播放第3次摇动
	private void ShowAtteckedTreeButton()
	{
		TweenRotation _tween = GetComponent<TweenRotation>();
		if (_tween == null)
		{
			_tween = gameObject.AddComponent<TweenRotation>();
		}
		if (_tween != null)
		{
			_tween.enabled = true;
			_tween.ignoreTimeScale = false;
			_tween.from = new Vector3(0,0,30);
			_tween.to = new Vector3(0,0,0);
			_tween.callWhenFinished = "";
			_tween.ResetToBeginning();
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTime3 *HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}
	}


	//开始播放第一次攻击摇动
	float ShowAtteckOneButton2()
	{
		// Same three-leg swing on the body child, mirrored: 0 to 30 to -30 to 0. The return value
		// is the same: 0.225 s with the defaults.
		TweenRotation _tween = transform.GetChild (0).GetComponent<TweenRotation>();
		if (_tween == null)
		{
			_tween = transform.GetChild (0).gameObject.AddComponent<TweenRotation>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.enabled = true;
			_tween.from = new Vector3(0,0,0);
			_tween.to = new Vector3(0,0,30);
			_tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTime1 *HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}
		
		StartCoroutine (ShowAtteckTwoButton2 (mTime1 * HRLogicCombat.GetInstance ().GetmFast ()));
		
		return (mTime1+mTime2/2);
	}
	
	//开始播放第2次摇动
	private IEnumerator ShowAtteckTwoButton2(float time)
	{
		yield return new WaitForSeconds (time);
		
		TweenRotation _tween = transform.GetChild (0).GetComponent<TweenRotation>();
		if (_tween == null)
		{
			_tween = transform.GetChild (0).gameObject.AddComponent<TweenRotation>();
		}
		if (_tween != null)
		{
			_tween.enabled = true;
			_tween.ignoreTimeScale = false;
			_tween.from = new Vector3(0,0,30);
			_tween.to = new Vector3(0,0,-30);
			_tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTime2 *HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}
		
		yield return new WaitForSeconds (mTime2*HRLogicCombat.GetInstance ().GetmFast ());
		
		ShowAtteckedTreeButton2 ();
	}
	
	//开始播放第3次摇动
	private void ShowAtteckedTreeButton2()
	{
		TweenRotation _tween = transform.GetChild (0).GetComponent<TweenRotation>();
		if (_tween == null)
		{
			_tween = transform.GetChild (0).gameObject.AddComponent<TweenRotation>();
		}
		if (_tween != null)
		{
			_tween.enabled = true;
			_tween.ignoreTimeScale = false;
			_tween.from = new Vector3(0,0,-30);
			_tween.to = new Vector3(0,0,0);
			_tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTime3 *HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}
	}


    //开始缩放
	private float ShowAtteckOneButtonSmallBig()
	{
		// Scale pulse on the body, 1 to 0.9 to 1.1 to 1. It returns mTimeThree1 + mTimeThree2/4 =
		// 0.1875 s with the defaults.
		TweenScale _tween = transform.GetChild (0).GetComponent<TweenScale>();
		if (_tween == null)
		{
			_tween = transform.GetChild (0).gameObject.AddComponent<TweenScale>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.enabled = true;
			_tween.from = new Vector3(1,1,1);
            _tween.to = new Vector3(0.9f, 0.9f, 1);
            _tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTimeThree1 *HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}
		
		StartCoroutine (ShowAtteckOneButtonSmallBig2 (mTimeThree1 *HRLogicCombat.GetInstance ().GetmFast ()));
		
		return (mTimeThree1+mTimeThree2/4);
	}
	
	//开始缩放2
	private IEnumerator ShowAtteckOneButtonSmallBig2(float time)
	{
		yield return new WaitForSeconds (time);
		
		TweenScale _tween = transform.GetChild (0).GetComponent<TweenScale>();
		if (_tween == null)
		{
			_tween = transform.GetChild (0).gameObject.AddComponent<TweenScale>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.enabled = true;
			_tween.to = new Vector3(1.1f,1.1f,1);
            _tween.from = new Vector3(0.9f,0.9f,1);
            _tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTimeThree2 *HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}
		
		yield return new WaitForSeconds (mTimeThree2 *HRLogicCombat.GetInstance ().GetmFast ());
		ShowAtteckOneButtonSmallBig3 ();
	}
	
	//开始缩放3
	private void ShowAtteckOneButtonSmallBig3()
	{
		TweenScale _tween = transform.GetChild (0).GetComponent<TweenScale>();
		if (_tween == null)
		{
			_tween = transform.GetChild (0).gameObject.AddComponent<TweenScale>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.enabled = true;
			_tween.to = new Vector3(1,1,1);
			_tween.from = new Vector3(1.1f,1.1f,1);
            _tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTimeThree3 *HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}
	}
	
	//开始变透明--隐身
	private float ShowAtteckOneButtonInvisible()
	{
		// Hides the rage frame, fades the body's alpha out and moves the card 100 units (up for
		// camp 1, down otherwise) over 0.2 x GetmFast s. One second later it is brought back. It
		// returns 1.0 to cover the whole absence.
		NGUITools.SetActive (mAngry7,false);
		PTweenAlphas _tween = transform.GetChild (0).GetComponent<PTweenAlphas>();
		if (_tween == null)
		{
			_tween = transform.GetChild (0).gameObject.AddComponent<PTweenAlphas>();
		}
		if (_tween != null)
		{
			_tween.ReceiveFunction = "";
			_tween.ReceiveTarget = this.gameObject;
			_tween.PlayTime = 0.2f *HRLogicCombat.GetInstance ().GetmFast ();
			_tween.PlayAlpha(false);
		}
		
		TweenPosition _tweenPos = transform.GetComponent<TweenPosition>();
		if (_tweenPos == null)
		{
			_tweenPos = transform.gameObject.AddComponent<TweenPosition>();
		}
		if (_tweenPos != null)
		{
			_tweenPos.ignoreTimeScale = false;
			_tweenPos.style = UITweener.Style.Once;
			_tweenPos.enabled = true;
			_tweenPos.from = new Vector3(0,0,0);
			if (mCombatCard.Camp == 1)
			{
				_tweenPos.to = new Vector3(0,100,0);
			}
			else 
			{
				_tweenPos.to = new Vector3(0,-100,0);
			}
			_tweenPos.ResetToBeginning();
			_tweenPos.callWhenFinished = "";
			_tweenPos.eventReceiver = this.gameObject;
			_tweenPos.duration = 0.2f *HRLogicCombat.GetInstance ().GetmFast ();
			_tweenPos.Play(true);
		}
		
		StartCoroutine ( ShowAtteckTwoButtonInvisible (1.0f));
		
		return 1.0f;
	}
	
	//开始清除透明
	private IEnumerator ShowAtteckTwoButtonInvisible(float time)
	{
		// Fades the body back in and tweens the card from y=100 to its origin, then shows the rage
		// frame again 0.2 s later.
		yield return new WaitForSeconds (time);
		
		PTweenAlphas _tween = transform.GetChild (0).GetComponent<PTweenAlphas>();
		if (_tween == null)
		{
			_tween = transform.GetChild (0).gameObject.AddComponent<PTweenAlphas>();
		}
		if (_tween != null)
		{
			_tween.ReceiveFunction = "";
			_tween.ReceiveTarget = this.gameObject;
			_tween.PlayTime = 0.2f *HRLogicCombat.GetInstance ().GetmFast ();
			_tween.PlayAlpha(true);
		}
		
		TweenPosition _tweenPos = transform.GetComponent<TweenPosition>();
		if (_tweenPos == null)
		{
			_tweenPos = transform.gameObject.AddComponent<TweenPosition>();
		}
		if (_tweenPos != null)
		{
			_tweenPos.ignoreTimeScale = false;
			_tweenPos.style = UITweener.Style.Once;
			_tweenPos.enabled = true;
			_tweenPos.from = new Vector3(0,100,0);
			_tweenPos.to = new Vector3(0,0,0);
			_tweenPos.ResetToBeginning();
			_tweenPos.callWhenFinished = "";
			_tweenPos.eventReceiver = this.gameObject;
			_tweenPos.duration = 0.2f *HRLogicCombat.GetInstance ().GetmFast ();
			_tweenPos.Play(true);
		}
		
		yield return new WaitForSeconds (0.2f);

		NGUITools.SetActive (mAngry7,true);
	}

	//移动量很少 300的移动
	private void PlayRoleMove()
	{
		// Squashes the body to 0.9. Its finish callback, ReturnPlayRoleMove, is called by name
		// through eventReceiver, so renaming that method breaks the chain.
		TweenScale _tween = transform.GetChild (0).GetComponent<TweenScale>();
		if (_tween == null)
		{
			_tween = transform.GetChild (0).gameObject.AddComponent<TweenScale>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.style = UITweener.Style.Once;
			_tween.enabled = true;
			_tween.from = new Vector3(1,1,1);
            _tween.to = new Vector3(0.9f,0.9f,1);
            _tween.ResetToBeginning();
			_tween.callWhenFinished = "ReturnPlayRoleMove";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTime *HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}
	}

	private void ReturnPlayRoleMove()
	{
		TweenScale _tween = transform.GetChild (0).GetComponent<TweenScale>();
		if (_tween == null)
		{
			_tween = transform.GetChild (0).gameObject.AddComponent<TweenScale>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.style = UITweener.Style.Once;
			_tween.enabled = true;
			_tween.to = new Vector3(1,1,1);
            _tween.from = new Vector3(0.9f, 0.9f, 1);
            _tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.duration = mTime * HRLogicCombat.GetInstance ().GetmFast ();
			_tween.eventReceiver = this.gameObject;
			_tween.Play(true);
		}
	}

    //播放人物变红!
    private void PlayRoleRed()
	{
		// Flashes the portrait red. The callback chain goes PlayRoleRedReturn, then ShowRoleDeath,
		// each looked up by name.
		TweenColor _tween = mTexture.GetComponent<TweenColor>();
		if (_tween == null)
		{
			_tween = mTexture.gameObject.AddComponent<TweenColor>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.style = UITweener.Style.Once;
			_tween.enabled = true;
			_tween.from = new Color(1,1,1,1);
			_tween.to = new Color(1,0,0,1);
            _tween.ResetToBeginning();
			_tween.callWhenFinished = "PlayRoleRedReturn";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTime * HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}
	}

	private void PlayRoleRedReturn()
	{
		TweenColor _tween = mTexture.GetComponent<TweenColor>();
		if (_tween == null)
		{
			_tween = mTexture.gameObject.AddComponent<TweenColor>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.style = UITweener.Style.Once;
			_tween.enabled = true;
			_tween.to = new Color(1,1,1,1);
			_tween.from = new Color(1,0,0,1);
			_tween.callWhenFinished = "";
			// The second assignment wins, so ShowRoleDeath runs when the colour returns.
			_tween.callWhenFinished = "ShowRoleDeath";
            _tween.ResetToBeginning();
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTime * HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}
	}

    //改变颜色,本质上是通过改变Alpha值!
    private void ShowRoleDeath()
	{
		// Copies the background's alpha onto the portrait. A card that is fading out after a hit
		// therefore does not pop back to full opacity when the red flash ends.
		Color _tager = new Color (1, 1, 1, mBackground.color.a);
		mTexture.color = _tager;
	}

    //卡牌上下移动--发射子弹
    private void PlayRoleMoveUpDown()
    {
        // Hops the card mMovez x mDir from its current position: +40 for camp 1, -40 otherwise.
        // The callback plays the same tween backwards.
        TweenPosition _tween = transform.GetComponent<TweenPosition>();
        if (_tween == null)
        {
            _tween = transform.gameObject.AddComponent<TweenPosition>();
        }
        if (_tween != null)
        {
            _tween.ignoreTimeScale = false;
            _tween.style = UITweener.Style.Once;
            _tween.enabled = true;
            _tween.from = _tween.transform.localPosition;
            //mMovez*mDir 往上面移动
            _tween.to = new Vector3(0, _tween.transform.localPosition.y + mMovez*mDir, 0);
            _tween.ResetToBeginning();
            _tween.callWhenFinished = "ReturnPlayRoleMoveUpDown";
            _tween.eventReceiver = this.gameObject;
            _tween.duration = mTimeMoveUpDown * HRLogicCombat.GetInstance().GetmFast();
            _tween.Play(true);
        }
    }

	private void ReturnPlayRoleMoveUpDown()
	{
		TweenPosition _tween = transform.GetComponent<TweenPosition>();
		if (_tween == null)
		{
			_tween = transform.gameObject.AddComponent<TweenPosition>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.style = UITweener.Style.Once;
			_tween.enabled = true;
			_tween.callWhenFinished = "";
			_tween.duration = mTimeMoveUpDown * HRLogicCombat.GetInstance ().GetmFast ();
			_tween.eventReceiver = this.gameObject;
			// Reverse play reuses the same from and to, so the card returns exactly to where the
			// hop began.
			_tween.Play(false);// 反向播放回到原位
		}
	}
	
	/// <summary>
	/// Brings the card from -20 x mDir back to its origin.
	/// </summary>
	private void ReturnPlayRoleMoveReset()
	{
		TweenPosition _tween = transform.GetComponent<TweenPosition>();
		if (_tween == null)
		{
			_tween = transform.gameObject.AddComponent<TweenPosition>();
		}
		if (_tween != null)
		{
            _tween.ignoreTimeScale = false;
            _tween.style = UITweener.Style.Once;
			_tween.enabled = true;
			_tween.to = new Vector3(0,0,0);
			_tween.from = new Vector3(0,-20* mDir,0);
			_tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.duration = mTimeMoveUpDown * HRLogicCombat.GetInstance ().GetmFast ();
			_tween.eventReceiver = this.gameObject;
			_tween.Play(true);
		}
	}


    //卡牌上下移动--近身攻击
    private float PlayRoleMoveUpDown1()
    {
        // Three-leg lunge through named callbacks: back to -50 x mDir (0.05 s after a 0.05 s
        // delay), forward to +100 x mDir (0.075 s), then home after a 0.3 s pause (0.15 s). It
        // returns 0, so callers do not wait for it.
        TweenPosition _tween = transform.GetComponent<TweenPosition>();
        if (_tween == null)
        {
            _tween = transform.gameObject.AddComponent<TweenPosition>();
        }
        if (_tween != null)
        {
            _tween.ignoreTimeScale = false;
            _tween.style = UITweener.Style.Once;
            _tween.enabled = true;
            _tween.delay = 0.05f;
            _tween.from = new Vector3(0, 0, 0);
            _tween.to = new Vector3(0, -50 * mDir, 0);
            _tween.ResetToBeginning();
            _tween.callWhenFinished = "ReturnPlayRoleMoveUpDown1";
            _tween.eventReceiver = this.gameObject;
            _tween.duration = 0.05f * HRLogicCombat.GetInstance().GetmFast();
            _tween.Play(true);
        }
        return 0;
    }

    private void ReturnPlayRoleMoveUpDown1()
    {
        TweenPosition _tween = transform.GetComponent<TweenPosition>();
        if (_tween == null)
        {
            _tween = transform.gameObject.AddComponent<TweenPosition>();
        }
        if (_tween != null)
        {
            _tween.ignoreTimeScale = false;
            _tween.style = UITweener.Style.Once;
            _tween.enabled = true;
            _tween.to = new Vector3(0, 100  * mDir, 0);
            _tween.from = new Vector3(0, -50 * mDir, 0);
            _tween.ResetToBeginning();
            _tween.callWhenFinished = "ReturnPlayRoleMoveUpDown12";
            _tween.duration = 0.075f * HRLogicCombat.GetInstance().GetmFast();
            _tween.eventReceiver = this.gameObject;
            _tween.Play(true);
        }
    }

    private void ReturnPlayRoleMoveUpDown12()
    {
        TweenPosition _tween = transform.GetComponent<TweenPosition>();
        if (_tween == null)
        {
            _tween = transform.gameObject.AddComponent<TweenPosition>();
        }
        if (_tween != null)
        {
            _tween.ignoreTimeScale = false;
            _tween.style = UITweener.Style.Once;
            // The delay stays on the shared TweenPosition until a later setup overwrites it.
            // PlayRoleMoveUpDown1 sets its own delay each time.
            _tween.delay = 0.3f;
            _tween.enabled = true;
            _tween.to = new Vector3(0, 0 * mDir, 0);
            _tween.from = new Vector3(0, 100 * mDir, 0);
            _tween.ResetToBeginning();
            _tween.callWhenFinished = "";
            _tween.duration = 0.15f * HRLogicCombat.GetInstance().GetmFast();
            _tween.eventReceiver = this.gameObject;
            _tween.Play(true);
        }
    }

	//此处为让卡牌左右移动50的时间
	private float PlayRoleMoveLeftRight()
	{
		// Shakes the card from posNow to +12, then -10, then back to posNow, with the second and
		// third legs 0.05 s apart. It returns 0.1.
		TweenPosition _tween = transform.GetComponent<TweenPosition>();
		if (_tween == null)
		{
			_tween = transform.gameObject.AddComponent<TweenPosition>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.style = UITweener.Style.Once;
			_tween.enabled = true;
			_tween.from = new Vector3(posNow.x,posNow.y,0);
			_tween.to = new Vector3(posNow.x+12,posNow.y+12,0);
			_tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = 0.06f * HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}
		
		StartCoroutine (PlayRoleMoveLeftRight2 (0.05f));
		return 0.1f;
	}
	
	//此处为让卡牌左右移动50的时间2
	private IEnumerator PlayRoleMoveLeftRight2(float time0)
	{
		yield return new WaitForSeconds (time0);
		
		TweenPosition _tween = transform.GetComponent<TweenPosition>();
		if (_tween == null)
		{
			_tween = transform.gameObject.AddComponent<TweenPosition>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.style = UITweener.Style.Once;
			_tween.enabled = true;
			_tween.to = new Vector3(posNow.x-10,posNow.y-10,0);
			_tween.from = new Vector3(posNow.x+12,posNow.y+12,0);
			_tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.duration = 0.05f * HRLogicCombat.GetInstance ().GetmFast ();
			_tween.eventReceiver = this.gameObject;
			_tween.Play(true);
		}
		
		yield return new WaitForSeconds (0.05f);
		
		PlayRoleMoveLeftRight3 ();
	}
	
	//此处为让卡牌左右移动50的时间3
	private void PlayRoleMoveLeftRight3()
	{
		TweenPosition _tween = transform.GetComponent<TweenPosition>();
		if (_tween == null)
		{
			_tween = transform.gameObject.AddComponent<TweenPosition>();
		}
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.style = UITweener.Style.Once;
			_tween.enabled = true;
			_tween.to = new Vector3(posNow.x,posNow.y,0);
			_tween.from = new Vector3(posNow.x-10,posNow.y-10,0);
			_tween.ResetToBeginning();
			_tween.callWhenFinished = "";
			_tween.duration = 0.05f * HRLogicCombat.GetInstance ().GetmFast ();
			_tween.eventReceiver = this.gameObject;
			_tween.Play(true);
		}
	}

    //播放卡牌血量技能伤害效果
    private float KeepPlayBloodHurt(int Harms, PublicClass.AttackedNews news,List<PublicClass.Attack> list0,int type,float timepercent)
	{
		// Shows one damage label at the time of the skill's latest hit and adds a bleed effect for
		// type 2. Example: AtkTimes 0.2 and 0.5, GetmFast 1 and timepercent 0.5 delay the label by
		// 0.25 and return 0.5, the unscaled maximum. An empty attack list shows nothing and
		// returns 0.
		List<int> _listInt0 = new List<int> ();
		float timewaitnext = 0;

		// One segment, so the single label carries the whole Harms value.
		int _performance = 1;
		
		if (list0.Count == 0)
		{
			return timewaitnext;
		}

		for (int i = 0; i < _performance; i++) 
		{
			_listInt0.Add(Harms/_performance);
		}
		
		// Each is 0 or 1, so Mathf.Pow(-1, x) gives a sign of +1 or -1 for segment offsets. With
		// one segment, i is 0 and no offset applies.
		float _xxto = NGUITools.RandomRange (0,1);
		float _yyto = NGUITools.RandomRange (0,1);

		//计算两次失血的延迟播放时间
		for (int i = 0; i < list0.Count; i++)
		{
			float _time = list0 [i].AtkTime;
			if(_time > timewaitnext)
			{
				timewaitnext =  _time;
			}
		}
		
		//实例化数量--表示几段伤害--还需记录吸血伤害
		for (int i = 0,max = _listInt0.Count; i < max; i++) 
		{
			GameObject _label = (GameObject)GameObject.Instantiate (mPrefabLabelBlood);

			_label.transform.parent = mPrefabLabelBlood.transform.parent;
			_label.transform.position = transform.GetChild(0).position;
			_label.transform.localScale = Vector3.one;
			// Overwritten by the name set below.
			_label.transform.name = Harms + "_" + news.AttackPosion + "_" + i;

			float _xto = 0+ i*10 *Mathf.Pow(-1, _xxto);
			float _yto = 0+ i*10 *Mathf.Pow(-1, _yyto);
			if (i == max - 1)
			{
				_xto = -_xto;
				_yto = -_yto;//攻击力较大时候特效闪现效果
			}

			_label.name = "KeepPlayBloodHurt";
			NGUITools.SetActive(_label,true);
			SelfLabelPlayer _self = _label.GetComponent<SelfLabelPlayer>();
			if (_self == null)
			{
				_self = _label.AddComponent<SelfLabelPlayer>();
			}

			if (i != 0)
			{
				_self.mUILabelPublic1.transform.localPosition = new Vector2(_xto,_yto);
			}
			_self.ShowBloodRedHurtOnce( _listInt0[i],timewaitnext * HRLogicCombat.GetInstance ().GetmFast () * timepercent, type);

			if(type == 2)//飘红，需要特效
			{
				GameObject _bufflabel = (GameObject)GameObject.Instantiate (mPrefabSprite);

                //根据# 前面的数字 不同来实例化 不同的prefab

                _bufflabel.transform.parent = mBuff.transform;
				_bufflabel.transform.localPosition = Vector3.zero;
				_bufflabel.transform.localScale = Vector3.one;
				_bufflabel.transform.name = "1002";
				NGUITools.SetActive(_bufflabel,true);
				SelfEffectPlayer _selfsprite = _bufflabel.GetComponent<SelfEffectPlayer>();
				if (_selfsprite == null)
				{
					_selfsprite = _bufflabel.AddComponent<SelfEffectPlayer>();
				}
				
				_selfsprite.mSpriteImageID = "1002";//流血
				PublicClass.CombatEffectBasics _effectBasic = 
					HRXmlCombat.GetInstance().GetCombatEffectBasicsForID("1002");
				if (_effectBasic != null)
				{
					_selfsprite.mStart = 1;
					_selfsprite.mEnd = 20;
					_selfsprite.mPlayNum = 1;
				}
				
				// The bleed effect starts at the AtkTime of the attack entry with the label's
				// index, here the first entry.
				StartCoroutine(_selfsprite.PlaySkillEffectType0 (this.gameObject, list0[i].AtkTime));
			}
		}

        return timewaitnext;
	}

    //播放卡牌吸血技能伤害效果
    private float KeepPlayBloodHurt(int Harms, PublicClass.AttackedNews news, List<PublicClass.Attack> list0)
    {

        // Heal label variant. It shows Treat (including 0) in green at the first hit time and
        // returns the label's own timing. With no attack entries or a negative Treat it returns 0.
        if (news.Treat >= 0 && list0.Count > 0)
        {
            GameObject _label = (GameObject)GameObject.Instantiate(mPrefabLabelBlood);
            _label.transform.parent = mPrefabLabelBlood.transform.parent;
			_label.transform.position = transform.GetChild(0).position;
			_label.transform.localScale = Vector3.one;
            _label.name = "news.Treat";
            SelfLabelPlayer _self = _label.GetComponent<SelfLabelPlayer>();
            if (_self == null)
            {
                _self = _label.AddComponent<SelfLabelPlayer>();
            }

            return _self.ShowBloodGreenAdd(news.Treat, list0[0].AtkTime);
        }
        return 0;
    }

    /// <summary>
    /// 播放受击特效--
    /// </summary>
    /// <param name="list0"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private float KeepPlayAtked(List<PublicClass.Attack> list0,int type, float timepercent, float screenmove)
	{
		// Spawns two effect players per attack entry. The first pass plays the entry's hit effect,
		// skipping empty names, at (AtkTime + AtkEffectWaitTime) x GetmFast x timepercent. The
		// second pass schedules the hit reaction, which calls back into PlayAtkAnimation on this
		// card. It returns the largest AtkEffectWaitTime or scaled AtkTime.
		float timewaitnext = 0;

		for (int i = 0,max = list0.Count; i < max; i++) 
		{
			if(list0[i].AtkEffect == "")
			{
				continue;
			}
			GameObject _label0 = (GameObject)GameObject.Instantiate (mPrefabSprite);
			
			_label0.transform.parent = mPrefabLabelBlood.transform.parent;
			_label0.transform.position = transform.GetChild(0).position;
            _label0.transform.localScale = Vector3.one;
			_label0.transform.name = list0[i].AtkEffect;
			NGUITools.SetActive(_label0,true);
			SelfEffectPlayer _selfSprite0 = _label0.GetComponent<SelfEffectPlayer>();
			if (_selfSprite0 == null)
			{
				_selfSprite0 = _label0.AddComponent<SelfEffectPlayer>();
			}
			
			_selfSprite0.mSpriteImageID = list0[i].AtkEffect;
			_selfSprite0.PlaySkillEffectType0WaitTime(mTexture.gameObject,(list0[i].AtkTime+ list0[i].AtkEffectWaitTime) * HRLogicCombat.GetInstance ().GetmFast () * timepercent);

            //提前播放动作
            float _current0 = list0[i].AtkEffectWaitTime;
            if (_current0 > timewaitnext)
            {
                timewaitnext = _current0;
            }
        }
		for (int i = 0,max = list0.Count; i < max; i++) 
		{
			GameObject _label = (GameObject)GameObject.Instantiate (mPrefabSprite);
			
			_label.transform.parent = mPrefabLabelBlood.transform.parent;
			_label.transform.position = transform.GetChild(0).position;
			_label.transform.localScale = Vector3.one;
			_label.name = "PlaySkillAktedWaitTime";
			NGUITools.SetActive(_label,true);
			SelfEffectPlayer _self = _label.GetComponent<SelfEffectPlayer>();
			if (_self == null)
			{
				_self = _label.AddComponent<SelfEffectPlayer>();
			}
			// Damage type 5 replaces the entry's reaction with animation 10.
			if(type != 5)
			{
				_self.PlaySkillAktedWaitTime(mTexture.gameObject,list0[i].AtkTime * HRLogicCombat.GetInstance ().GetmFast () * timepercent,this, list0[i].AtkAnimation, screenmove);
			}
			else
			{
				_self.PlaySkillAktedWaitTime(mTexture.gameObject,list0[i].AtkTime * HRLogicCombat.GetInstance ().GetmFast () * timepercent,this, 10, screenmove);
			}

			//先播放动作
			float _current = list0[i].AtkTime * timepercent;
			if (_current > timewaitnext)
			{
				timewaitnext = _current;
			}
		}

        return timewaitnext;
	}
	
	//播放卡牌人物动作--然后显示血量
	public void PlayAtkAnimation(float type,float ScreenMove)
	{
		// Called back by the hit reaction player. It updates the bar from mNews at the moment of
		// impact. For a type of 1 or more it flashes the portrait red, plays the body clip named
		// after the value (3 plays "3"), and raises depth to 20 for 0.5 s. ScreenMove 1 shakes the
		// screen.
		SetBloodShow (mNews);

		if (type >= 1)
		{
			PlayRoleRed();
			Animation ani = transform.GetChild (0).GetComponent<Animation> ();
			if (ani != null)
			{
				ani.enabled = true;
				ani.Stop();
				ani.Play(type.ToString());
			}

			ChongyinCopyGroup _ui = GetComponentInChildren<ChongyinCopyGroup>();
			if(_ui != null)
			{
				_ui.SetBegin();
			}
			StartCoroutine(SetPlayAniDepth(20,true));
		}

		if(ScreenMove == 1)
		{
			HRSceneManager.GetInstance().PlayScreenMove();
		}
	}

    private void OnPressTexture(GameObject go, bool state)
    {
        // On press, moves the drag object under the pointer to read the pointer's local position,
        // stores old minus pointer as mPosCount, and puts the object back. Example: home (0,0) and
        // pointer (15,-8) give an offset of (-15,8).
        if (state)
        {
			Camera _cameraUi = HRSceneManager.GetInstance().GetMainCamera();
			Vector3 _tager1 = mTexture.transform.parent.localPosition;
			Vector3 _tager2 =_cameraUi.ScreenToWorldPoint(Input.mousePosition);
			mTexture.transform.parent.position = _tager2;//
			Vector3 _tager3 = mTexture.transform.parent.localPosition;
			mPosCount = new Vector3(_tager1.x - _tager3.x,_tager1.y - _tager3.y,0);
			mTexture.transform.parent.localPosition = _tager1;
        }
        else//松开时放到点击的位置
        {
			OnPressTexturePut();
        }
    }
    
	/// <summary>
	/// Follows the pointer plus the stored offset, so the grabbed point stays under the pointer.
	/// Depth 30 draws the dragged card above its neighbours.
	/// </summary>
	private void OnDragGroup(GameObject go, Vector2 delta)
	{
		Camera _cameraUi = HRSceneManager.GetInstance().GetMainCamera();
		Vector3 _tager1 = _cameraUi.ScreenToWorldPoint(Input.mousePosition);
		mTexture.transform.parent.position = _tager1;
		_tager1 = mTexture.transform.parent.localPosition;
		mTexture.transform.parent.localPosition = new Vector3(_tager1.x+mPosCount.x,_tager1.y+mPosCount.y,0);
		SetSpriteDepth (30);
	}

	/// <summary>
	/// On release, raycasts under the pointer. A collider whose parent is named "1" to "6" is a
	/// slot: its child "0", when present, is swapped with this card, and otherwise this card moves
	/// into the slot. Any other hit, or no hit, returns the card to its own slot.
	/// </summary>
	private void OnPressTexturePut()
	{
		Camera _cameraUi = HRSceneManager.GetInstance().GetMainCamera();
		Ray ray = _cameraUi.ScreenPointToRay(Input.mousePosition);  
		
		if (Physics.Raycast(ray, out hitInfo, 100000000.0f))
		{
			if (hitInfo.transform != null && hitInfo.transform.parent != null)
			{
				if (hitInfo.transform.parent.name == "1")
				{
					GameObject _oldhave = PublicFunction.FindChildByNameInTager(hitInfo.transform.parent.gameObject,"0");
					if (_oldhave != null)
					{
						PutEachChange(gameObject,_oldhave);
					}
					else
					{
						PutEachDown(gameObject,hitInfo.transform.parent.gameObject);	
					}
				}
				else if (hitInfo.transform.parent.name == "2")
				{
					GameObject _oldhave = PublicFunction.FindChildByNameInTager(hitInfo.transform.parent.gameObject,"0");
					if (_oldhave != null)
					{
						PutEachChange(gameObject,_oldhave);
					}
					else
					{
						PutEachDown(gameObject,hitInfo.transform.parent.gameObject);	
					}
				}
				else if (hitInfo.transform.parent.name == "3")
				{
					GameObject _oldhave = PublicFunction.FindChildByNameInTager(hitInfo.transform.parent.gameObject,"0");
					if (_oldhave != null)
					{
						PutEachChange(gameObject,_oldhave);
					}
					else
					{
						PutEachDown(gameObject,hitInfo.transform.parent.gameObject);	
					}
				}
				else if (hitInfo.transform.parent.name == "4")
				{
					GameObject _oldhave = PublicFunction.FindChildByNameInTager(hitInfo.transform.parent.gameObject,"0");
					if (_oldhave != null)
					{
						PutEachChange(gameObject,_oldhave);
					}
					else
					{
						PutEachDown(gameObject,hitInfo.transform.parent.gameObject);	
					}
				}
				else if (hitInfo.transform.parent.name == "5")
				{
					GameObject _oldhave = PublicFunction.FindChildByNameInTager(hitInfo.transform.parent.gameObject,"0");
					if (_oldhave != null)
					{
						PutEachChange(gameObject,_oldhave);
					}
					else
					{
						PutEachDown(gameObject,hitInfo.transform.parent.gameObject);	
					}
				}
				else if (hitInfo.transform.parent.name == "6")
				{
					GameObject _oldhave = PublicFunction.FindChildByNameInTager(hitInfo.transform.parent.gameObject,"0");
					if (_oldhave != null)
					{
						PutEachChange(gameObject,_oldhave);
					}
					else
					{
						PutEachDown(gameObject,hitInfo.transform.parent.gameObject);	
					}
				}
				else
				{
					TexturePutBack(mTexture.transform.parent.gameObject);
				}
            }
            else
            {
				TexturePutBack(mTexture.transform.parent.gameObject);
            }
        }
        else
        {
			TexturePutBack(mTexture.transform.parent.gameObject);
        }
	}

	//回到未点击之前的样子
	private void TexturePutBack(GameObject obj)
	{
		// Puts the dragged object back at its slot origin and restores resting depth on the card
		// that owns it.
		obj.transform.localPosition = new Vector3(0, 0, 0);
		
		SelfCombatPlayer _selfcombat = NGUITools.FindInParents<SelfCombatPlayer>(obj);
		if (_selfcombat != null)
		{
			_selfcombat.SetSpriteDepth(0);
		}
	}

	//互换卡牌！
	private void PutEachChange(GameObject obj1,GameObject obj2)
	{
		// Swaps the two bodies between the card objects, then exchanges CardShowID, Fashion,
		// IsLive and the name text. Other card fields such as Quality and Positon stay with each
		// slot. InitDataFindObj runs on both afterwards so each component's widget fields point at
		// the body now under it.
		Transform TransformPlayer1 = obj1.transform.GetChild(0);
		Transform TransformPlayer2 = obj2.transform.GetChild(0);
		TransformPlayer1.parent = obj2.transform;
		TransformPlayer2.parent = obj1.transform;
		TransformPlayer1.transform.localPosition = new Vector3(0,0,0);
		TransformPlayer2.transform.localPosition = new Vector3(0,0,0);
		TexturePutBack(TransformPlayer1.transform.GetChild(0).gameObject);
		TexturePutBack(TransformPlayer2.transform.GetChild(0).gameObject);

		SelfCombatPlayer _self1 = obj2.GetComponent<SelfCombatPlayer>();//互换数据
		SelfCombatPlayer _self2 = obj1.GetComponent<SelfCombatPlayer>();
		int _tmpID = _self1.mCombatCard.CardShowID;
		int _tmpFashion = _self1.mCombatCard.Fashion;
		int _tmpLive = _self1.mCombatCard.IsLive;
		string _tmpName = _self1.mLabelName.text;
		_self1.mLabelName.text = _self2.mLabelName.text;
		_self1.mCombatCard.CardShowID = _self2.mCombatCard.CardShowID;
		_self1.mCombatCard.IsLive = _self2.mCombatCard.IsLive;
		_self1.mCombatCard.Fashion = _self2.mCombatCard.Fashion;
		
		_self1.InitDataFindObj ();
		
		_self2.mCombatCard.IsLive = _tmpLive;
		_self2.mLabelName.text =_tmpName;
		_self2.mCombatCard.CardShowID = _tmpID;
		_self2.mCombatCard.Fashion = _tmpFashion;

		
		_self2.InitDataFindObj ();
	}


	//放下,放到空位上
	void PutEachDown(GameObject obj,GameObject parent)
	{
		// Moves the whole card into an empty slot and recentres it and its body. InitDataFindObj
		// then picks up the new slot's collider.
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.GetChild (0).localPosition = new Vector3(0,0,0);
		
		SelfCombatPlayer _self = obj.GetComponent<SelfCombatPlayer>();//互换数据
		_self.InitDataFindObj ();
	}

	//开始播放死亡!
	private IEnumerator PlayDeathShow(float timewait)
	{
		// Death sequence. The slot snaps home and the card is flagged dying. After timewait the
		// buffs are cleared and the body stretches to 1.2 wide; mDeathTime later it turns tall
		// (PlayDeathShow1); another mDeathTime later everything fades out (SetThisAllFalse). With
		// mDeathTime 0.2 the fade starts 0.4 s after timewait.
		transform.parent.localPosition = mPosBegin;

		IsDeathing = true;

		yield return new WaitForSeconds (timewait);

        PublicFunction.DestoryTargeAllChildren(mBuff);

		// Lets the next InitData3 rebuild this card's visuals.
		Dispear = true;
		Transform _tran = transform.GetChild (0);
		TweenScale _tween = _tran.GetComponent<TweenScale>();
		if (_tween == null)
		{
			_tween = _tran.gameObject.AddComponent<TweenScale>();
		}
		_tween.style = UITweener.Style.Once;
		_tween.from = new Vector3 (1, 1, 1);
		_tween.to = new Vector3 (1.2f, 1, 1);
		_tween.duration = mDeathTime * HRLogicCombat.GetInstance ().GetmFast ();
		_tween.ResetToBeginning ();
		_tween.callWhenFinished = "";
		_tween.eventReceiver = this.gameObject;
		_tween.enabled = true;
		_tween.Play (true);

		IsDeath = true;

		yield return new WaitForSeconds (mDeathTime);

		PlayDeathShow1();

		yield return new WaitForSeconds (mDeathTime);

		SetThisAllFalse ();
	}

	/// <summary>
	/// Fades a widget from opaque white to clear over mDeathTime x GetmFast.
	/// </summary>
	private void SetObjDispear(GameObject obj)
	{
		TweenColor _tween = obj.GetComponent<TweenColor>();
		if (_tween == null)
		{
			_tween = obj.gameObject.AddComponent<TweenColor>();
		}
		_tween.ignoreTimeScale = false;
		_tween.from = new Color (1, 1, 1, 1);
		_tween.to = new Color (1, 1, 1, 0);
		_tween.duration = mDeathTime * HRLogicCombat.GetInstance ().GetmFast ();
		_tween.ResetToBeginning ();
		_tween.style = UITweener.Style.Once;
		_tween.enabled = true;
		_tween.Play (true);
	}

    /// <summary>
    /// Same fade for the black backdrop, starting from its 100/255 tint.
    /// </summary>
    private void SetObjDispear2(GameObject obj)
    {
        TweenColor _tween = obj.GetComponent<TweenColor>();
        if (_tween == null)
        {
            _tween = obj.gameObject.AddComponent<TweenColor>();
        }
        _tween.ignoreTimeScale = false;
        _tween.from = new Color(0, 0, 0, 100.0f / 255.0f);
        _tween.to = new Color(0, 0, 0, 0);
        _tween.duration = mDeathTime * HRLogicCombat.GetInstance().GetmFast();
        _tween.ResetToBeginning();
        _tween.style = UITweener.Style.Once;
        _tween.enabled = true;
        _tween.Play(true);
    }


    /// <summary>
    /// From and to are both opaque, so this snaps the widget to full alpha and stops any fade still
    /// running on that tween.
    /// </summary>
    private void SetObjShow(GameObject obj)
	{
		TweenColor _tween = obj.GetComponent<TweenColor>();
		if (_tween == null)
		{
			_tween = obj.gameObject.AddComponent<TweenColor>();
		}
		_tween.ignoreTimeScale = false;
		_tween.to = new Color (1, 1, 1, 1);
		_tween.from = new Color (1, 1, 1, 1);
		_tween.duration = 0.5f *HRLogicCombat.GetInstance ().GetmFast ();
		_tween.ResetToBeginning ();
		_tween.style = UITweener.Style.Once;
		_tween.enabled = true;
		_tween.Play (true);
	}

    /// <summary>
    /// Snaps the black backdrop to its 100/255 tint.
    /// </summary>
    private void SetObjShow2(GameObject obj)
    {
        TweenColor _tween = obj.GetComponent<TweenColor>();
        if (_tween == null)
        {
            _tween = obj.gameObject.AddComponent<TweenColor>();
        }
        _tween.ignoreTimeScale = false;
        _tween.to = new Color(0, 0, 0, 100.0f / 255.0f);
        _tween.from = new Color(0, 0, 0, 100.0f / 255.0f);
        _tween.duration = 0.5f * HRLogicCombat.GetInstance().GetmFast();
        _tween.ResetToBeginning();
        _tween.style = UITweener.Style.Once;
        _tween.enabled = true;
        _tween.Play(true);
    }

    /// <summary>
    /// Second death leg: the body goes from wide to tall. In the four listed fight types the stored
    /// rage is zeroed, so a later redraw shows none. The full-rage glow is switched off in all
    /// cases.
    /// </summary>
    private void PlayDeathShow1()
	{
		Transform _tran = transform.GetChild (0);
		TweenScale _tween = _tran.GetComponent<TweenScale>();
		if (_tween == null)
		{
			_tween = _tran.gameObject.AddComponent<TweenScale>();
		}
		_tween.ignoreTimeScale = false;
		_tween.style = UITweener.Style.Once;
		_tween.from = new Vector3 (1.2f, 1, 1);
		_tween.to = new Vector3 (1, 1.2f, 1);
		_tween.duration = mDeathTime * HRLogicCombat.GetInstance ().GetmFast ();
		_tween.callWhenFinished = "";
		_tween.eventReceiver = this.gameObject;
		_tween.ResetToBeginning ();
		_tween.enabled = true;
		_tween.Play (true);


		if (HRLogicCombat.GetInstance ().GetmType () == PublicClass.COMBATTYPE.Panda//熊猫死亡不需要加怒气
			|| HRLogicCombat.GetInstance ().GetmType () == PublicClass.COMBATTYPE.SpecialMonster
			|| HRLogicCombat.GetInstance ().GetmType () == PublicClass.COMBATTYPE.ActivityMonster
			|| HRLogicCombat.GetInstance ().GetmType () == PublicClass.COMBATTYPE.NomerMonster)
		{
			mCombatCard.LastAngry = 0;
		}
		
		mAngryEffect1.enabled = false;
		TweenColor _color1 = mAngryEffect1.GetComponent<TweenColor>();
		if (_color1 != null)
		{
			_color1.enabled = false;
		}
		
		mAngryEffect2.enabled = false;
		TweenColor _color2 = mAngryEffect2.GetComponent<TweenColor>();
		if (_color2 != null)
		{
			_color2.enabled = false;
		}
		NGUITools.SetActive (mAngry7.transform.GetChild (0).gameObject, false);
	}

	//死亡之后重置
	void SetThisAllFalse()
	{
		// Ends the death sequence. It clears the dying flag, marks it done, zeroes the rage
		// display, restores body scale and fades every widget out.
		IsDeathing = false;
		IsDeathingOver = 1;
		SetAngryShowByNum(0);
		transform.GetChild (0).transform.localScale = Vector3.one;
		SetAllObjDispear ();
	}

	/// <summary>
	/// Fades all card widgets, switches off the rage glow and destroys all buff effects.
	/// </summary>
	private void SetAllObjDispear()
	{
        SetObjDispear(mBackground.gameObject);
        SetObjDispear(mType.gameObject);
        SetObjDispear2(mBackground2.gameObject);

		SetObjDispear(mTexture.gameObject);
		SetObjDispear(mSpriteBlood.gameObject);// 显示血量
		SetObjDispear(mBackBlood.gameObject);
		SetObjDispear(mAngry1.gameObject);
		SetObjDispear(mLabelNum.gameObject);
		
		mAngryEffect1.enabled = false;
		TweenColor _color1 = mAngryEffect1.GetComponent<TweenColor>();
		if (_color1 != null)
		{
			_color1.enabled = false;
		}
		
		mAngryEffect2.enabled = false;
		TweenColor _color2 = mAngryEffect2.GetComponent<TweenColor>();
		if (_color2 != null)
		{
			_color2.enabled = false;
		}
		NGUITools.SetActive (mAngry7.transform.GetChild (0).gameObject, false);

        PublicFunction.DestoryTargeAllChildren(mBuff);
    }

    //还原原来的模样-刷新显示
    private void SetAllObjappear()
	{
		// Reactivates the body and snaps all card widgets to opaque, and the backdrop to its tint.
		NGUITools.SetActive (transform.GetChild (0).gameObject, true);
		
		SetObjShow(mBackground.gameObject);
        SetObjShow(mType.gameObject);
        SetObjShow2(mBackground2.gameObject);
        
		SetObjShow(mTexture.gameObject);
		SetObjShow(mSpriteBlood.gameObject);// 显示血量
		SetObjShow(mBackBlood.gameObject);
		SetObjShow(mAngry1.gameObject);
		SetObjShow(mLabelNum.gameObject);
	}

	//卡牌移动攻击被攻击者！
	public float ShowAtteckMoveToTager(PublicClass.AttackedNews news,int AttackedPosiont,float type)
	{
		// Moves the attacker's slot toward its target. Camp 1 attacks the mTop row and stops 210
		// below, other camps attack mButton and stop 210 above. Type 4 maps to a column (1/4 to
		// "1", 2/5 and 0 to "2", 3/6 to "3"). Type 5 uses the middle slot of a line (1 to 3 to
		// "2", 4 to 6 to "5"). Any other type uses the slot named by the position. It returns
		// mTimeThree unscaled.
		Transform _haveLine =  null;
		if (news.Camp == 1)
		{
			_haveLine = (pHRSceneCombatManager.mTop).transform;
			mPosAttack = new Vector3(0,-210,0);
		}
		else
		{
			_haveLine = (pHRSceneCombatManager.mButton ).transform;
			mPosAttack = new Vector3(0,210,0);
		}

		GameObject _tag = null;
		if (type == 4)
		{
			if (AttackedPosiont == 1 || AttackedPosiont == 4)
			{
				_tag = PublicFunction.FindChildByNameInTager(_haveLine.gameObject,"1");
			}else if (AttackedPosiont == 2 || AttackedPosiont == 5)
			{
				_tag = PublicFunction.FindChildByNameInTager(_haveLine.gameObject,"2");
			}else if (AttackedPosiont == 3 || AttackedPosiont == 6)
			{
				_tag = PublicFunction.FindChildByNameInTager(_haveLine.gameObject,"3");
			}
			else if (AttackedPosiont == 0)
			{
				_tag = PublicFunction.FindChildByNameInTager(_haveLine.gameObject,"2");
			}
		}
		else if (type == 5)//全体攻击， 1-3回到中间 4-6回到右边
		{
			if (AttackedPosiont == 1 || AttackedPosiont == 2|| AttackedPosiont == 3)
			{
				_tag = PublicFunction.FindChildByNameInTager(_haveLine.gameObject,"2");
			}else if (AttackedPosiont == 4 || AttackedPosiont == 5|| AttackedPosiont == 6)
			{
				_tag = PublicFunction.FindChildByNameInTager(_haveLine.gameObject,"5");
			}
		}
		else
		{
			_tag = PublicFunction.FindChildByNameInTager(_haveLine.gameObject,AttackedPosiont.ToString());
		}

		TweenPosition _tween = transform.parent.GetComponent<TweenPosition>();
		if (_tween == null)
		{
			_tween = transform.parent.gameObject.AddComponent<TweenPosition>();
		}
		if (_tween.gameObject != null && _tag == null)
		{
			
		}
		
		// Offset from the moving slot to the target slot in the slot's local space. It becomes the
		// tween's end point.
		Vector3 _vector = PublicFunction.CountVector3FromObj1ToObj2 (_tween.gameObject, _tag);
		
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.enabled = true;
			_tween.from = _tween.transform.localPosition;
			_tween.to = new Vector3(_vector.x,_vector.y + mPosAttack.y,_vector.z);
			mPosEnd = _tween.to;
			
			//移动过程中卡牌放在最上层，播放完恢复深度
			_tween.ResetToBeginning();
			// Depth 50 keeps the moving card over the others. ShowAtteckMoveBackReturn puts it
			// back to 0.
			SetSpriteDepth(50);
			
			_tween.callWhenFinished = "";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTimeThree * HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
		}
		
		return mTimeThree;
	}
	
	/// <summary>
	/// 卡牌移动回到老的位置
	/// </summary>
	public float ShowAtteckMoveBack()
	{
		// Tweens the slot from where it is back to mPosBegin, restoring depth in the named
		// callback. It returns 0.25 when the slot is already home or has never moved (no tween),
		// and mTimeThree otherwise.
		TweenPosition _tween = transform.parent.GetComponent<TweenPosition>();
		if (_tween != null)
		{
			_tween.ignoreTimeScale = false;
			_tween.from = transform.parent.localPosition;
			_tween.to = mPosBegin;
			_tween.enabled  = true;
			_tween.ResetToBeginning ();
			_tween.callWhenFinished = "ShowAtteckMoveBackReturn";
			_tween.eventReceiver = this.gameObject;
			_tween.duration = mTimeThree * HRLogicCombat.GetInstance ().GetmFast ();
			_tween.Play(true);
			
			if (_tween.from == _tween.to)
			{
				return 0.25f;
			}
		}
		else
		{
			SetSpriteDepth(0);
			return 0.25f;
		}
		
		return mTimeThree;
	}
	
	private void ShowAtteckMoveBackReturn()
	{
		SetSpriteDepth(0);
	}

    /// <summary>
    /// 暂定=设置深度为实际1--18/2--17/3--16/4--15/5--14/6--13
    /// </summary>
    public void SetSpriteDepth(int num)
    {
        //设置背景
        int _allOrder = num;

        // Sets the draw order of every widget from a base. An argument of 0 means resting depth,
        // Positon x 2. Other values are used as given. Example, slot 3 at rest: base 6 gives
        // overlay 3, rage glows 4 and 5, portrait 7, background 8, type, back bar and gauge 10,
        // bar 11, count 13, death marker 14.
        int _cardPosition = mCombatCard.Positon;

        if (num == 0)
        {
            num = mCombatCard.Positon*2 + num;
        }

        mRelive.depth = num - 3;

        //设置怒气效果
        mAngryEffect1.depth = num - 2;
        mAngryEffect2.depth = num - 1;

        // The backdrop takes the raw argument, so at rest it is -3, below every slot's widgets.
        mBackground2.depth = _allOrder - 3;
        mBackground.depth = num + 2;
        mType.depth = num + 4;
        mTexture.depth = num + 1;
        mSpriteBlood.depth = num + 2;
        mBackBlood.depth = num + 4;
        // This second assignment replaces the one two lines up, so the bar draws at base + 5.
        mSpriteBlood.depth = num + 5;
        mAngry1.depth = num + 4;
        mAngry8.depth = num + 8;
        mLabelNum.depth = num + 7;
        
        // Particle effects do not follow widget depth. PFixParticle re-derives their render queue
        // from the rage gauge after the depths change.
        PFixParticle _tmp = mAngry7.transform.GetComponent<PFixParticle>();
        if (_tmp != null)
        {
            _tmp.widget = mAngry1;
            _tmp.ResetRenderQueue();
        }

        PFixParticle _tmp1 = mFashion.transform.GetComponent<PFixParticle>();
		if (_tmp1 != null)
		{
			_tmp1.ResetRenderQueue();
		}
    }

    /// <summary>
    /// 复位卡牌--走向原始位置
    /// </summary>
    public void ResetCardPos()
    {
        // Snaps the slot home at resting depth. It also disables the slot's tween, clears its
        // callback and pins from and to at home, so a tween still running does not pull the card
        // away or fire its callback.
        transform.parent.localPosition = mPosBegin;
        SetSpriteDepth(0);

        TweenPosition _tween = transform.parent.GetComponent<TweenPosition>();
        if (_tween != null)
        {
            _tween.enabled = false;
            _tween.callWhenFinished = "";
            _tween.from = mPosBegin;
            _tween.to = mPosBegin;
            _tween.ResetToBeginning();
       }
    }
    /// <summary>
    /// 顺序计算总伤害
    /// </summary>
    /// <returns></returns>
    public float CountAllHurtBlood(PublicClass.AttackedNews news, out float time)
    {
        // Adds this report's damage to the running total and updates the bar. If the report is
        // lethal, the portrait is still visible and no death is running, it starts the death
        // sequence at once and flags IsDeathAtLast. time is 0.5 while the card is dying. It
        // returns the total; for example hits of 120 and 80 from 0 give 200.
        time = 0;

        for (int i = 0, max = news.Harms.Count; i < max; i++)
        {
            mAllHurt = mAllHurt + news.Harms[i];
        }
        SetBloodShow(news);

        if (news.isLive == 2 || news.isLive == 3)
        {
            if (mTexture.color.a != 0 && IsDeathing == false)
            {
                //标示是否死掉
                IsDeathAtLast = true;
                StartCoroutine(PlayDeathShow(0));
                mCombatCard.IsLive = 2;
                HRLogicCombat.GetInstance().SetCardIdLiveOrDeath(mCombatCard.CardShowID, 2);
            }
        }
        if (IsDeathing)
        {
            time = 0.5f;
        }

        return mAllHurt;
    }

    //一个回合总共的伤害显示
    public float PlayAllBloodShow()
    {
        // Shows the accumulated damage as one label only after CountAllHurtBlood started a death.
        // It then clears the flag and, when the total is positive, resets it. It returns 0.
        if (IsDeathAtLast == false)
        {
            return 0;
        }
        IsDeathAtLast = false;
        GameObject _label = (GameObject)GameObject.Instantiate(mPrefabLabelBlood);
        _label.transform.parent = mPrefabLabelBlood.transform.parent;
        _label.transform.position = transform.GetChild(0).position;
        _label.transform.localScale = Vector3.one;
        _label.name = "CountAll";
        SelfLabelPlayer _self = _label.GetComponent<SelfLabelPlayer>();
        if (_self == null)
        {
            _self = _label.AddComponent<SelfLabelPlayer>();
        }

        _self.mTime = 0.5f * HRLogicCombat.GetInstance().GetmFast();

        if (mAllHurt > 0)
        {
            _self.ShowBloodRedHurtOnce((int)mAllHurt, 0, 0);
            mAllHurt = 0;
        }
        return 0;
    }

    //设置血量显示并播放移动动作
    public float SetBloodSpriteActiveAndRoleMove(bool active)
    {
		// Hides both bars and starts the staggered idle jump when active is true. When active is
		// false it only resets the body scale. It returns 0.
		mSpriteBlood.enabled = false;
		mBackBlood.enabled = false;
		
		SetRoleMove(transform.GetChild(0).gameObject,active,0.25f * HRLogicCombat.GetInstance().GetmFast());
		
		if(active == false)
		{
			transform.GetChild(0).transform.localScale = Vector3.one;
		}

		float _time = 0;

		return _time;
    }

    //设置按钮是否显示
    public void SetBackShow(bool active)
    {
        // Shows the slot's BackShow object and lets its sprite, collider and colour tween follow
        // active. The collider is what makes the revive click reachable.
        Transform _mTransform = gameObject.transform.parent;

        GameObject _tag = PublicFunction.FindChildByNameInTager(_mTransform.gameObject, "BackShow");
        if (_tag != null)
        {
            NGUITools.SetActive(_tag, true);

            UISprite _sprite = _tag.GetComponent<UISprite>();
            if (_sprite != null)
            {
                _sprite.enabled = active;
            }
            BoxCollider _boxcollider = _tag.GetComponent<BoxCollider>();
            if (_boxcollider != null)
            {
                _boxcollider.enabled = active;
            }

            TweenColor _colot= _sprite.GetComponent<TweenColor>();
            if (_colot != null)
            {
                _colot.enabled = active;
                _colot.ignoreTimeScale = true;
            }
        }
    }

    /// <summary>
    /// Hides the death marker and rewinds its tween for a later death.
    /// </summary>
    public void CloseDeathShow()
    {
        mAngry8.enabled = false;
        TweenColor _tmp = mAngry8.GetComponent<TweenColor>();
        if (_tmp != null)
        {
            _tmp.ignoreTimeScale = true;
            _tmp.enabled = false;
            _tmp.ResetToBeginning();
        }
    }

    //设置血量显示
    public void SetBloodSpriteActive(bool active)
	{
		// Rebinds widgets if needed. An empty slot (CardShowID 0 or less) keeps both bars hidden
		// whatever active says.
		if (mSpriteBlood == null)
		{
			InitDataFindObj();
		}
		if (mCombatCard.CardShowID > 0)
		{
			//放开血量显示
			mSpriteBlood.enabled = active;
			mBackBlood.enabled = active;
		}
		else
		{
			mSpriteBlood.enabled = false;
			mBackBlood.enabled = false;
		}
	}

    //显示攻击播放特效前的攻击变大缩小变量
    private void SetRoleMove(GameObject obj, bool active, float time)
    {
        // Staggers the idle jump by slot: position 1 starts at once, 2, 3 and 4 after 0.1 s, 5 and
        // 6 after 0.2 s. Any other position, or active false, starts nothing.
        tagerMove = obj;
        if (active)
        {
            if (mCombatCard.Positon == 2)
            {
               StartCoroutine(PlayRoleMoveAndJump(0.1f));
            }
            else if (mCombatCard.Positon == 1)
            {
                StartCoroutine(PlayRoleMoveAndJump(0));
            }
            else if (mCombatCard.Positon == 3)
            {
                StartCoroutine(PlayRoleMoveAndJump(0.1f));
            }
            else if (mCombatCard.Positon == 5)
            {
                StartCoroutine(PlayRoleMoveAndJump(0.2f));
            }
            else if (mCombatCard.Positon == 4)
            {
                StartCoroutine(PlayRoleMoveAndJump(0.1f));
            }
            else if (mCombatCard.Positon == 6)
            {
                StartCoroutine(PlayRoleMoveAndJump(0.2f));
            }
        }
    }

    /// <summary>
    /// Plays the "Move" clip three times, restarting it every 1.001 s.
    /// </summary>
    private IEnumerator PlayRoleMoveAndJump(float time0)
    {
        yield return new WaitForSeconds(time0);
        
        Animation ani = transform.GetChild(0).GetComponent<Animation>();
       
        int Count = 3;// 指定播放次数     默认播放3次

        if (ani != null)
        {
            for (int i = 0; i < Count; i++)
            {
                ani.enabled = true;
                ani.Stop();
                ani.Play("Move");
                yield return new WaitForSeconds(1.001f);
            }
        }
    }

	//显示攻击播放特效前的攻击变大缩小变量
	private void SetRoleMove2(GameObject obj1, bool active, float time)
	{
		// Rocks the object with a 0.15 s ping-pong rotation between -20 and 20 on y. When
		// stopping, the tween is destroyed, but Unity destroys components at the end of the frame,
		// so the settings below still apply this frame. Stopping also sets the named finish
		// callback.
		tagerMove = obj1;

		TweenRotation _tween = obj1.GetComponent<TweenRotation>();
		if (_tween == null)
		{
			_tween = obj1.AddComponent<TweenRotation>();
		}
		
		_tween.ignoreTimeScale = false;
		if (!active)
		{
			Destroy(_tween);
		}
		
		ShowWhenMoveHiddenAngry(!active);
		
		//左右摇动，类似于被攻击
		obj1.transform.localScale = Vector3.one;
		_tween.from = new Vector3(0, -20, 0);
		_tween.to = new Vector3(0, 20, 0);
		_tween.ResetToBeginning();
		
		if (active)
		{
			_tween.callWhenFinished = "";
		}
		else
		{
			mMove2 = false;
			_tween.callWhenFinished = "SetRoleMove2BeginOrBack";
		}
		_tween.eventReceiver = this.gameObject;
		_tween.duration = 0.15f;
		_tween.enabled = true;
		_tween.style = UITweener.Style.PingPong;
	}

	/// <summary>
	/// Named tween callback. mMove2 true rotates out and chains SetRoleMove2Begin; false rotates
	/// back and ends the chain. A TweenPosition is also restarted over 0.5 s. It returns the
	/// rotation duration, 0.3.
	/// </summary>
	private float SetRoleMove2BeginOrBack()
	{
		GameObject obj1 = this.gameObject;
		TweenRotation _tween = obj1.GetComponent<TweenRotation>();
		if (_tween == null)
		{
			_tween = obj1.AddComponent<TweenRotation>();
		}
		
		if (!mMove2)
		{
			Destroy(_tween);
		}
		
		_tween.ignoreTimeScale = false;

		ShowWhenMoveHiddenAngry(!mMove2);

		if (mMove2)
		{
			_tween.from = new Vector3(0, 0, 0);
			_tween.to = new Vector3(-20, 0, 0);
			_tween.callWhenFinished = "SetRoleMove2Begin";
		}
		else 
		{
			_tween.to = new Vector3(0, 0, 0);
			_tween.from = new Vector3(-20, 0, 0);
			_tween.callWhenFinished = "";

        }
		_tween.ResetToBeginning();
		
		_tween.eventReceiver = this.gameObject;
		_tween.duration = 0.3f;
		_tween.enabled = true;
		_tween.style = UITweener.Style.Once;

		TweenPosition _tweenpos = obj1.GetComponent<TweenPosition>();
		if (_tweenpos == null)
		{
			_tweenpos = obj1.AddComponent<TweenPosition>();
		}
		if (mMove2)
		{
			_tweenpos.from = new Vector3(0, 0, 0);
			_tweenpos.to = new Vector3(0, 20, 0);
		}
		else 
		{
			_tween.to = new Vector3(0, 0, 0);
			_tween.from = new Vector3(0, 20, 0);
		}
		_tweenpos.ResetToBeginning();

		_tweenpos.eventReceiver = this.gameObject;
		_tweenpos.duration = 0.5f;
		_tweenpos.enabled = true;
		_tweenpos.style = UITweener.Style.Once;

		return _tween.duration;
	}
	
	private void SetRoleMove2Begin()
	{
		SetRoleMove2(transform.GetChild(0).gameObject, true, 0.5f*HRLogicCombat.GetInstance ().GetmFast ());
	}
	private void SetRoleMove2Back()
	{
		SetRoleMove2(transform.GetChild(0).gameObject, false, 0.5f*HRLogicCombat.GetInstance ().GetmFast ());
	}


    public void SetRoleMoveTimeOne()
    {
    }

    /// <summary>
    /// 使用技能的数据
    /// </summary>
    /// <param name="skillid"></param>
    private float PlaySkillEffectByID(int skillid, GameObject tager)
    {
        // Spawns an effect player at the card and dispatches on the effect's basic type to the
        // matching SelfEffectPlayer routine, after the skill's wait time. Types 9 and the fallback
        // use this card when no target is given. Type 10 is aimed by camp rather than target. When
        // the skill or its basic entry is missing, no playback starts. It returns 0.
        GameObject _label = (GameObject)GameObject.Instantiate(mPrefabSprite);

        //根据# 前面的数字 不同来实例化 不同的prefab
        _label.transform.parent = mPrefabSprite.transform.parent;
       
        _label.transform.position = transform.GetChild(0).position;
        _label.transform.localScale = Vector3.one;
        _label.transform.localEulerAngles = Vector3.zero;
        _label.name = "SkillEffect";

        NGUITools.SetActive(_label, true);

        SelfEffectPlayer _self = _label.GetComponent<SelfEffectPlayer>();

        if (_self == null)
        {
            _self = _label.AddComponent<SelfEffectPlayer>();
        }

        //播放技能特效
		PublicClass.CombatEffect _skillEffect0 = HRXmlCombat.GetInstance().GetCombatEffectForID (skillid);
		if (_skillEffect0 != null)
		{
			PublicClass.CombatEffectBasics _effectBasic = 
				HRXmlCombat.GetInstance().GetCombatEffectBasicsForID(_skillEffect0.SkillEffect);
			
			if (_effectBasic != null)
			{
				if (_effectBasic.EffectType == 1)
				{
					_self.mSpriteImageID = _skillEffect0.SkillEffect;
					StartCoroutine(_self.PlaySkillEffectType1 (tager, _skillEffect0.SkillEffectWaitTime));
				}
				else if (_effectBasic.EffectType == 2)
				{
					_self.mSpriteImageID = _skillEffect0.SkillEffect;
					StartCoroutine(_self.PlaySkillEffectType2 (tager, _skillEffect0.SkillEffectWaitTime));
				}
				else if (_effectBasic.EffectType == 10)
				{
					_self.mSpriteImageID = _skillEffect0.SkillEffect;
					StartCoroutine(_self.PlaySkillEffectType10 (mCombatCard.Camp, _skillEffect0.SkillEffectWaitTime));
				}
				else if (_effectBasic.EffectType == 6)
				{
					_self.mSpriteImageID = _skillEffect0.SkillEffect;
					StartCoroutine(_self.PlaySkillEffectType6 (tager, _skillEffect0.SkillEffectWaitTime));
				}
				else if (_effectBasic.EffectType == 7)
				{
					_self.mSpriteImageID = _skillEffect0.SkillEffect;
					StartCoroutine(_self.PlaySkillEffectType7 (tager, _skillEffect0.SkillEffectWaitTime));
				}
				else if (_effectBasic.EffectType == 9)
				{
					_self.mSpriteImageID = _skillEffect0.SkillEffect;
					if (tager == null)
					{
						tager = this.gameObject;
					}
					StartCoroutine(_self.PlaySkillEffectType0 (tager, _skillEffect0.SkillEffectWaitTime,mCombatCard.Camp));
				}
				else if (_effectBasic.EffectType == 11)
				{
					_self.mSpriteImageID = _skillEffect0.SkillEffect;
					StartCoroutine(_self.PlaySkillEffectType11 (tager, _skillEffect0.SkillEffectWaitTime,mCombatCard.Camp));
				}
				else
				{
					_self.mSpriteImageID = _skillEffect0.SkillEffect;
					if (tager == null)
					{
						tager = this.gameObject;
					}
					StartCoroutine(_self.PlaySkillEffectType0 (tager, _skillEffect0.SkillEffectWaitTime));
				}
			}
		}

        return 0;
    }

    //播放通用技能效果
    private float PlaySepcialSkillEffect()
    {
        // Plays a fixed effect on the portrait with no delay.
        GameObject _label = (GameObject)GameObject.Instantiate(mPrefabSprite);

		//根据# 前面的数字 不同来实例化 不同的prefab
		_label.transform.parent = mPrefabSprite.transform.parent;
		_label.transform.position = transform.GetChild(0).position;
		_label.transform.localScale = Vector3.one;

        NGUITools.SetActive(_label, true);

        SelfEffectPlayer _self = _label.GetComponent<SelfEffectPlayer>();

        if (_self == null)
        {
            _self = _label.AddComponent<SelfEffectPlayer>();
        }
        _self.mSpriteImageID = "110";//爪子死亡坐标x:-19 y:74

        StartCoroutine(_self.PlaySkillEffectType0(mTexture.gameObject, 0));

       return 0;
    }

    /// <summary>
    /// 播放防御buff
    /// </summary>
    public float ShowDefenceBuff(string BuffID)
    {

     
        // Buff types 2 and 6 play the size-change effect and return 0.5 x GetmFast. Other types
        // and unknown IDs return 0.
        PublicClass.CombatBuff _skillEffect0 = HRXmlCombat.GetInstance().GetCombatBuffForID(BuffID);
        if (_skillEffect0 != null)
        {
            if (_skillEffect0.Type == 2 || _skillEffect0.Type == 6)
            {
                PlayDefenceBuffBigSmall(_skillEffect0.BuffID);
                return 0.5f * HRLogicCombat.GetInstance().GetmFast();
            }
            else
            {
                return 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// 播放大小变换效果
    /// </summary>
    private void PlayDefenceBuffBigSmall(string id)
    {

        // Creates two instances under mBuff, both named with the buff ID: the buff's own effect
        // played once, and a second sprite held on frame 5 after 0.5 s. A zero-length TweenScale
        // with a 0.6 s delay serves only as a timer whose named callback starts the alpha pulse.
        // mObjBuff ends up pointing at the second instance, which the callback tints.
        PublicClass.CombatBuff _skillEffect0 = HRXmlCombat.GetInstance().GetCombatBuffForID(id);

        GameObject _label0 = (GameObject)GameObject.Instantiate(mPrefabSprite);

        //根据# 前面的数字 不同来实例化 不同的prefab

        _label0.transform.parent = mBuff.transform;
        _label0.transform.localPosition = Vector3.zero;
        _label0.transform.localScale = Vector3.one;
        _label0.transform.localEulerAngles = Vector3.zero;
        _label0.transform.name = id;
        NGUITools.SetActive(_label0, true);
        SelfEffectPlayer _self0 = _label0.GetComponent<SelfEffectPlayer>();
        mObjBuff = _label0;
        if (_self0 == null)
        {
            _self0 = _label0.AddComponent<SelfEffectPlayer>();
        }

        _self0.mSpriteImageID = _skillEffect0.Effect;
		
		PublicClass.CombatEffectBasics _effectBasic0 = 
			HRXmlCombat.GetInstance().GetCombatEffectBasicsForID(_skillEffect0.Effect);
		if (_effectBasic0 != null)
		{
			_self0.mStart = 1;
			_self0.mEnd = 20;
			_self0.mPlayNum = 1;
			
		}

        StartCoroutine(_self0.PlaySkillEffectType0 (this.gameObject, 0));

        //放大缩小---
        GameObject _label = (GameObject)GameObject.Instantiate(mPrefabSprite);

        //根据# 前面的数字 不同来实例化 不同的prefab

        _label.transform.parent = mBuff.transform;
        _label.transform.localPosition = Vector3.zero;
        _label.transform.localScale = Vector3.one;
        _label.transform.localEulerAngles = Vector3.zero;
        _label.transform.name = id;
        NGUITools.SetActive(_label, true);
        SelfEffectPlayer _self = _label.GetComponent<SelfEffectPlayer>();
        mObjBuff = _label;
        if (_self == null)
        {
            _self = _label.AddComponent<SelfEffectPlayer>();
        }

        _self.mSpriteImageID = "10081";

		PublicClass.CombatEffectBasics _effectBasic = 
			HRXmlCombat.GetInstance().GetCombatEffectBasicsForID("10081");
		if (_effectBasic != null)
		{
			_self.mStart = 5;
			_self.mEnd = 5;
			_self.mPlayNum = 0;
			
		}
		
		StartCoroutine(_self.PlaySkillEffectType0 (this.gameObject, 0.5f));



        TweenScale _tweenscal = _label.transform.GetComponent<TweenScale>();
        if (_tweenscal == null)
        {
            _tweenscal = _label.AddComponent<TweenScale>();
        }
        _tweenscal.from = new Vector3(1, 1, 1);
        _tweenscal.to = new Vector3(1, 1, 1);
        _tweenscal.delay = 0.6f;
        _tweenscal.duration = 0;
        _tweenscal.ResetToBeginning();
        _tweenscal.Play(true);
        // Set after Play, which still works because the callback name is read only when the tween
        // finishes.
        _tweenscal.callWhenFinished = "PlayDefenceBuffBigSmallBack";

        _tweenscal.eventReceiver = this.gameObject;
      

    }

    /// <summary>
    /// 播放大小变换效果--
    /// </summary>
    private void PlayDefenceBuffBigSmallBack()
    {
        // Pulses the size-change sprite between full and half alpha without end.
        TweenColor _tween = mObjBuff.transform.GetChild(0).GetChild(0).GetComponent<TweenColor>();
        if (_tween == null)
        {
            _tween = mObjBuff.transform.GetChild(0).GetChild(0).gameObject.AddComponent<TweenColor>();
        }
        _tween.from = new Color(1, 1, 1, 1);
        _tween.to = new Color(1, 1, 1, 0.5f);
        _tween.duration = 0.5f;
        _tween.ignoreTimeScale = false;
        _tween.style = UITweener.Style.PingPong;
        _tween.enabled = true;


        return;
    }

    public GameObject LoadBuffByID(string id)
    {
        // Creates a looping effect for a buff and names it with the ID so later buff updates can
        // find it. Types 2 and 6 return null because ShowDefenceBuff handles them. Unknown IDs
        // return null too. Types 3, 4 and 10 use the routine that also changes colour.
        PublicClass.CombatBuff _skillEffect0 = HRXmlCombat.GetInstance().GetCombatBuffForID(id);
        if (_skillEffect0 != null)
        {
            if (_skillEffect0.Type == 2 ||
                _skillEffect0.Type == 6)
            {
                return null;
            }

            GameObject _label = (GameObject)GameObject.Instantiate(mPrefabSprite);

            //根据# 前面的数字 不同来实例化 不同的prefab

            _label.transform.parent = mBuff.transform;
            _label.transform.localPosition = Vector3.zero;
            _label.transform.localScale = Vector3.one;
            _label.transform.localEulerAngles = new Vector3(0, 0, 0); ;
            _label.transform.name = id;
            NGUITools.SetActive(_label, true);
            SelfEffectPlayer _self = _label.GetComponent<SelfEffectPlayer>();
            mObjBuff = _label;
            if (_self == null)
            {
                _self = _label.AddComponent<SelfEffectPlayer>();
            }

            _self.mSpriteImageID = _skillEffect0.Effect;
			
			PublicClass.CombatEffectBasics _effectBasic = 
				HRXmlCombat.GetInstance().GetCombatEffectBasicsForID(_skillEffect0.Effect);
			if (_effectBasic != null)
			{
				_self.mStart = 1;
				_self.mEnd = 20;
				_self.mPlayNum = 0;	
			}

            if (_skillEffect0.Type == 3 ||
                _skillEffect0.Type == 4 ||
                _skillEffect0.Type == 10)//攻击+的大小建变化过程很多，放到自身的特效DESTORY!
			{
				StartCoroutine(_self.PlaySkillEffectTypeAndColor (this.gameObject, 0));
			}
			else
			{
				StartCoroutine(_self.PlaySkillEffectType0 (this.gameObject, 0f));
			}

            return _label;
        }

        return null;
    }

    //设置死亡之后的变化---true变黑--false变原色
    public void SetCardShowDeath(GameObject obj,bool active)
	{
		// active true pulses the widget between opaque and clear, in unscaled time, so it keeps
		// pulsing while the game's time scale is 0. false holds it opaque through the same tween,
		// which stops any earlier pulse.
		TweenColor _tween = obj.GetComponent<TweenColor>();
		if (_tween == null)
		{
			_tween = obj.AddComponent<TweenColor>();
		}
		if (active == true)
		{
			_tween.ignoreTimeScale = true;
			_tween.from =  new Color(1, 1, 1, 1);
			_tween.to = new Color (1, 1, 1, 0);
            _tween.style = UITweener.Style.PingPong;
            _tween.ResetToBeginning();
			_tween.enabled = true;
			_tween.duration = 0.5f*HRLogicCombat.GetInstance ().GetmFast ();
		}
		else
		{
			_tween.ignoreTimeScale = false;
			_tween.from = new Color(1,1,1,1);
			_tween.to = new Color(1,1,1,1);
			_tween.style = UITweener.Style.Once;
            _tween.ResetToBeginning();
			_tween.enabled = true;
			_tween.callWhenFinished="";
			_tween.Play(true);
		}
	}

    //设置死亡之后的变化---true变黑--false变原色
    public void SetCardShowDeath2(GameObject obj, bool active)
    {
        // Same as SetCardShowDeath for the black backdrop, using its 100/255 tint as the visible
        // colour.
        TweenColor _tween = obj.GetComponent<TweenColor>();
        if (_tween == null)
        {
            _tween = obj.AddComponent<TweenColor>();
        }
        if (active == true)
        {
            _tween.ignoreTimeScale = true;
            _tween.from = new Color(0, 0, 0, 100.0f / 255.0f);
            _tween.to = new Color(0, 0, 0, 0);
            _tween.style = UITweener.Style.PingPong;
            _tween.ResetToBeginning();
            _tween.enabled = true;
            _tween.duration = 0.5f * HRLogicCombat.GetInstance().GetmFast();
        }
        else
        {
            _tween.ignoreTimeScale = false;
            _tween.from = new Color(0, 0, 0, 100.0f / 255.0f);
            _tween.to = new Color(0, 0, 0, 100.0f / 255.0f);
            _tween.style = UITweener.Style.Once;
            _tween.ResetToBeginning();
            _tween.enabled = true;
            _tween.callWhenFinished = "";
            _tween.Play(true);
        }
    }

    //设置死亡之后--复活特效
    public void SetCardShowIsLive(GameObject obj)
	{
		// Fades a widget in from clear to opaque over GetmFast seconds.
		TweenColor _tween = obj.GetComponent<TweenColor>();
		if (_tween == null)
		{
			_tween = obj.AddComponent<TweenColor>();
		}

        _tween.ignoreTimeScale = false;
        _tween.to = new Color(1, 1, 1, 1);
        _tween.from = new Color(1, 1, 1, 0);
        _tween.ResetToBeginning();
        _tween.style = UITweener.Style.Once;
		_tween.enabled = true;
		_tween.duration = 1 *HRLogicCombat.GetInstance ().GetmFast ();
		_tween.Play(true);
	}

    //设置死亡之后--复活特效
    public void SetCardShowIsLive2(GameObject obj)
    {
        // Fades the backdrop in from clear to its 100/255 black tint.
        TweenColor _tween = obj.GetComponent<TweenColor>();
        if (_tween == null)
        {
            _tween = obj.AddComponent<TweenColor>();
        }

        _tween.ignoreTimeScale = false;
        _tween.to = new Color(0, 0, 0, 100.0f / 255.0f);
        _tween.from = new Color(0, 0, 0, 0);
        _tween.ResetToBeginning();
        _tween.style = UITweener.Style.Once;
        _tween.enabled = true;
        _tween.duration = 1 * HRLogicCombat.GetInstance().GetmFast();
        _tween.Play(true);
    }

    /// <summary>
    /// Resolves a show ID to a portrait image ID. The monster table is tried first, then 99999 and
    /// 99998 map to the boy and girl role card at this card's quality, then the general table. An
    /// ID found nowhere gives 0.
    /// </summary>
    public int ReturnImageIDByShowID(int ID)
    {
        PublicClass.Monster _tmpMonArray = HRXmlCombat.GetInstance().GetMonsterForID(ID);
        
        if (_tmpMonArray != null)
        {
            return _tmpMonArray.ImageID;
        }
        else if (ID == 99999)
        {
            return HRLogicRole.GetInstance().GetRoleCardImageId(PublicClass.ROLESEXTYPE.Boy, mCombatCard.Quality);
        }
        else if (ID == 99998)
        {
            return HRLogicRole.GetInstance().GetRoleCardImageId(PublicClass.ROLESEXTYPE.Girl, mCombatCard.Quality);
        }
        else
        {
            PublicClass.MilitaryGeneralData _tmpData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(ID);

            if (_tmpData != null)
            {
                return _tmpData.CardImageID;
            }
        }

        return 0;
    }

    /// <summary>
    /// Same lookup order for quality. 99999 and 99998 read the star level of the general with ID 1,
    /// and an unknown ID gives 1.
    /// </summary>
    private int ReturnQualityByShowID(int ID)
    {
        PublicClass.Monster _tmpMonArray = HRXmlCombat.GetInstance().GetMonsterForID(ID);

        if (_tmpMonArray != null)
        {
            return _tmpMonArray.Quality;
        }
        else if (ID == 99999)
        {
            return HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereId(1).Star;
        }
        else if (ID == 99998)
        {
            return HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereId(1).Star;
        }
        else
        {
            PublicClass.MilitaryGeneralData _tmpData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(ID);

            if (_tmpData != null)
            {
                return _tmpData.Star;
            }
        }

        return 1;
    }

    /// <summary>
    /// 刷新区别状态--在开始回合之前更新buff
    /// </summary>
    /// <param name="list"></param>
    public void UpdataOldBuffWhenStart(List<int> list)
	{
		// Before a round, destroys size and stat buff effects (types 2, 3, 4, 6, 10) whose ID is
		// not in the incoming list. It also destroys children whose name is not a known buff.
		// Buffs of other types are kept. Inactive children are skipped by GetComponentsInChildren.
		SelfEffectPlayer[] _array = mBuff.GetComponentsInChildren<SelfEffectPlayer> ();
		List<SelfEffectPlayer> mListInSide = new List<SelfEffectPlayer> ();

		for (int i = 0; i < _array.Length; i++) 
		{
			string _str = _array[i].gameObject.name;

			PublicClass.CombatBuff _skillEffect0 = HRXmlCombat.GetInstance().GetCombatBuffForID(_str);
			if (_skillEffect0 != null)
			{
				if (_skillEffect0.Type == 2 || _skillEffect0.Type == 3 
				    || _skillEffect0.Type == 4 || _skillEffect0.Type == 6 || _skillEffect0.Type == 10)
				{
					bool _TrueFalse = true;
					for (int a = 0,max = list.Count; a < max; a++) 
					{
						if (list[a].ToString() == _str)
						{
							_TrueFalse = false;
						}
					}
					
					//播放的时候继续保留，结束的时候清除
					if (_TrueFalse == true)
					{
						mListInSide.Add(_array[i]);
					}
				}
			}
			else
			{
				mListInSide.Add(_array[i]);
			}
		}
		
		for (int b = 0,max = mListInSide.Count; b < max; b++) 
		{
			Destroy(mListInSide[b].gameObject);
		}
    }

    /// <summary>
    /// Collects known buff effects whose ID is absent from the list and passes each collected
    /// component's ToString() to LoadBuffByID. Names that are not in the buff table are logged.
    /// </summary>
    public void UpdataNewBuffWhenStart(List<int> list)
    {
        SelfEffectPlayer[] _array = mBuff.GetComponentsInChildren<SelfEffectPlayer>();
        List<SelfEffectPlayer> mListInSide = new List<SelfEffectPlayer>();

        for (int i = 0; i < _array.Length; i++)
        {
            string _str = _array[i].gameObject.name;

            PublicClass.CombatBuff _skillEffect0 = HRXmlCombat.GetInstance().GetCombatBuffForID(_str);
            if (_skillEffect0 != null)
            {              
                    bool _TrueFalse = true;
                    for (int a = 0, max = list.Count; a < max; a++)
                    {
                        if (list[a].ToString() == _str)
                        {
                            _TrueFalse = false;
                        }
                    }

                    //播放的时候继续保留，结束的时候清除
                    if (_TrueFalse == true)
                    {
                        mListInSide.Add(_array[i]);
                    }
            }
            else
            {
                LogManager.LogError(this, "buff id = " + _str + " 不存在");
            }
        }

        for (int b = 0, max = mListInSide.Count; b < max; b++)
        {
            LoadBuffByID(mListInSide[b].ToString());
        }
    }

    //结束时删除目前画面上没有必要存在的buff状态
    public void UpdataAllBuffWhenEnd(List<int> list)
	{
		//结束之后把深度设置成第0层
		SetSpriteDepth(0);

		// At the end of a round, after dropping back to resting depth, destroys every known buff
		// effect whose ID is not in the list and logs unknown names.
		SelfEffectPlayer[] _array = mBuff.GetComponentsInChildren<SelfEffectPlayer> ();
		List<SelfEffectPlayer> mListInSide = new List<SelfEffectPlayer> ();
		
		for (int i = 0; i < _array.Length; i++) 
		{
			string _str = _array[i].gameObject.name;

			PublicClass.CombatBuff _skillEffect0 = HRXmlCombat.GetInstance().GetCombatBuffForID(_str);
			if (_skillEffect0 != null)
			{
				bool _TrueFalse = true;
				for (int a = 0,max = list.Count; a < max; a++) 
				{
					if (list[a].ToString() == _str)
					{
						_TrueFalse = false;
					}
				}
				
				//播放的时候继续保留，结束的时候清除
				if (_TrueFalse == true)
				{
					mListInSide.Add(_array[i]);
				}
			}
			else
			{
				LogManager.LogError(this,"buff id = "+_str + " 不存在");
			}
		}
		
		for (int b = 0,max = mListInSide.Count; b < max; b++) 
		{
			Destroy(mListInSide[b].gameObject);
		}
	}


	/// <summary>
	/// Boss与军师与树妖用
	/// </summary>
	private void SetSpeciallyBoss()
	{
		// Boss layout. It disables the frame and bars and shrinks the rage and bar overlays to
		// 0.001 scale. Shrinking keeps them invisible even when later calls such as
		// SetAngryShowByNum or SetBloodSpriteActive enable the components again.
		mTexture.cutSwitch = false;
		mTexture.MakePixelPerfect();

		mBackground.enabled = false;
		mBackground2.enabled = false;
		mSpriteBlood.enabled = false;
		mBackBlood.enabled = false;

		mAngry1.transform.localScale = new Vector3(0.001f, 0.001f,1);
		mAngryEffect1.transform.localScale = new Vector3(0.001f, 0.001f, 1);
		mAngryEffect2.transform.localScale = new Vector3(0.001f, 0.001f, 1);

		
		mLabelNum.transform.localScale = new Vector3(0.001f, 0.001f, 1);
		mSpriteBlood.transform.localScale = new Vector3(0.001f, 0.001f, 1);
		mBackBlood.transform.localScale = new Vector3(0.001f, 0.001f, 1);
		mBackground2.transform.localScale = new Vector3(0.001f, 0.001f, 1);
		mType.transform.localScale = new Vector3(0.001f, 0.001f, 1);
	}

    //播放战技前的卡牌黑遮罩
    public float SetPlaySkillEffectBefore()
    {
		// Raises the card to depth 50, fades the overlay to 180/255 black over 0.1 s and starts
		// the burst coroutine. It returns 1 s for the caller to wait.
		SetSpriteDepth (50);

        TweenColor _color = mRelive.GetComponent<TweenColor>();
        mRelive.enabled = true;
        if (_color == null)
        {
            _color = mRelive.gameObject.AddComponent<TweenColor>();
        }
        _color.from = new Color(0, 0, 0, 0);
        _color.to = new Color(0, 0, 0, 180.0f / 255.0f);
        _color.ResetToBeginning();
        _color.ignoreTimeScale = false;
        _color.duration = 0.1f;
        _color.Play(true);


		StartCoroutine (SetPlaySkillEffectBefore2 ());
        return 1f;
    }

	//播放第二次战技卡牌黑遮罩
	private IEnumerator SetPlaySkillEffectBefore2()
	{
        // After 0.1 s, loads and attaches the burst effect to mBuff and orders its particles
        // against the backdrop. After 0.4 s more it fades the overlay back out and disables it 0.1
        // s later. If the prefab fails to load, the coroutine stops and the overlay stays dark.
        yield return new WaitForSeconds(0.1f);

		ZalveFen.GTResourceManager.ObjectHolder _objHolder = new ZalveFen.GTResourceManager.ObjectHolder ();
		ZalveFen.GTResourceManager.ResourcesLoadResources (_objHolder, "Effect/baoqi.prefab", typeof(GameObject));
		if (_objHolder.obj == null)
			yield break;

       GameObject _label = (GameObject)GameObject.Instantiate(_objHolder.obj);
        _label.transform.parent = mBuff.transform;
		_label.transform.position = mBuff.transform.position;
		_label.transform.localScale = Vector3.one;
		
		PFixParticle _tmp = mBuff.transform.GetComponent<PFixParticle>();
		if (_tmp == null)
		{
			_tmp = mBuff.AddComponent<PFixParticle>();
		}
		if (_tmp != null)
		{
			_tmp.widget = mBackground2;
			_tmp.ResetRenderQueue();
		}
		
		yield return new WaitForSeconds (0.4f);
		
		TweenColor _color = mRelive.GetComponent<TweenColor>();
        if (_color == null)
        {
            _color = mRelive.gameObject.AddComponent<TweenColor>();
        }
        _color.to = new Color(0, 0, 0, 0);
        _color.from = new Color(0, 0, 0, 180.0f / 255.0f);
        _color.ResetToBeginning();
        _color.ignoreTimeScale = false;
        _color.duration = 0.1f;
        _color.Play(true);
		
		yield return new WaitForSeconds (0.1f);
		
		mRelive.enabled = false;
	}

	//播放死亡特效
	private IEnumerator SetPlayDeathEffectBefore2(float time0)
	{
		// After time0, plays the death effect on the back effect panel, only for a card whose Camp
		// is 0. Other camps return after the wait.
		yield return new WaitForSeconds (time0);

		if (mCombatCard.Camp != 0) 
		{
			yield break;
		}

		ZalveFen.GTResourceManager.ObjectHolder _objHolder = new ZalveFen.GTResourceManager.ObjectHolder ();
		ZalveFen.GTResourceManager.ResourcesLoadResources (_objHolder, "Effect/dead.prefab", typeof(GameObject));
		if (_objHolder.obj == null)
			yield break;

		GameObject _label = (GameObject)GameObject.Instantiate(_objHolder.obj);

		_label.transform.parent = pHRSceneCombatManager.mPanelBackEffect.transform.GetChild(0);
		_label.transform.position = transform.parent.position;
		// Lifts the effect 20 units above the slot position and flattens z to 0.
		_label.transform.localPosition = new Vector3(_label.transform.localPosition.x, _label.transform.localPosition.y + 20f, 0);
		_label.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
		_label.name = "dead";
		PFixParticle _tmp = NGUITools.FindInParents<PFixParticle> (_label);
		if (_tmp != null)
		{
			_tmp.ResetRenderQueue();
		}
	}

	//播放复活特效
	public IEnumerator SetPlayLiveEffectBefore2(float time0)
	{
		// After time0, plays the revive effect at the buff container and shows the fashion effect
		// again.
		yield return new WaitForSeconds (time0);

		ZalveFen.GTResourceManager.ObjectHolder _objHolder = new ZalveFen.GTResourceManager.ObjectHolder ();
		ZalveFen.GTResourceManager.ResourcesLoadResources (_objHolder, "Effect/fuhuo.prefab", typeof(GameObject));
		if (_objHolder.obj == null)
			yield break;

		GameObject _label = (GameObject)GameObject.Instantiate(_objHolder.obj);
		
		_label.transform.parent = pHRSceneCombatManager.mPrefabSprite.transform.parent;
		_label.transform.position = mBuff.transform.position;
		_label.transform.localScale = Vector3.one;
		PFixParticle _tmp = NGUITools.FindInParents<PFixParticle> (_label);
		if (_tmp != null)
		{
			_tmp.ResetRenderQueue();
		}

		SetFashionActive (true);
	}
    
    /// <summary>
    /// 开始进入游戏里跳出角色--卡牌作初始化工作----
    /// </summary>
    public void PlayGetOutEffect(int i)
    {
        // Entry delay grows with slot index but by less for each later slot: i*(0.4-0.0175i)+0.5
        // gives 0.5 s for 0, 1.23 s for 2 and about 2.06 s for 5. Empty slots skip the entry.
        if (mCombatCard.CardShowID > 0)
        {
            StartCoroutine(PlayGetOutEffect1(i*(0.4f-i*0.0175f)+0.5f,true));
        }
    }
    
	//直接播放进场特效使用的数据
	public void PlayGetOutEffect2(float time)
	{
		StartCoroutine(PlayGetOutEffect1(time,true));
	}

	//播放进场特效
	private IEnumerator PlayGetOutEffect1(float time, bool needinit)
	{
        // Entry sequence. It waits, loads the entry sound, optionally runs InitData, hides the
        // bars, then scales the card from 3 down to 1 (1.3 for big cards) over 0.2 s after a 0.1 s
        // delay. Depth steps down from 30 to 10 to rest while the screen shakes and the sound
        // plays.
        yield return new WaitForSeconds (time);

		//--加载音乐！
		List<string> listMusicName = new List<string>();
		listMusicName.Add("kpld001");
		// The sound is loaded before InitData so it is ready when the card lands.
		yield return StartCoroutine(HRMusicManager.GetInstance().DelayLoadTempVoiceAsset(listMusicName));

        if (needinit)
        {
            yield return StartCoroutine(InitData());    
        }
        
		SetBloodSpriteActive (false);
		
		SetSpriteDepth (30);
		transform.GetChild (0).localPosition = new Vector3(0,0,0);

		TweenScale _tween = transform.GetComponent<TweenScale>();
		if (_tween == null)
		{
			_tween = transform.gameObject.AddComponent<TweenScale>();
		}
		_tween.from = new Vector3(3,3,3);
        _tween.ResetToBeginning();
		_tween.to = new Vector3(1,1,1);
		if (mCombatCard.IsBig == 1)
		{
			_tween.to = new Vector3(1.3f,1.3f,1);
		}
		_tween.delay = 0.1f;
        _tween.ResetToBeginning();
		_tween.duration = 0.2f;

        _tween.enabled = true;
		_tween.ignoreTimeScale = false;

		yield return new WaitForSeconds (0.1f);
		SetSpriteDepth (10);

		yield return new WaitForSeconds (0.1f);
		HRSceneManager.GetInstance ().PlayScreenMove ("ScreenMove2");
		HRMusicManager.GetInstance().PlayVoice("kpld001", 1f, 0f);
		SetSpriteDepth (0);
	}


	//卡牌主动动作时特使死亡 和复活显示向前
	private IEnumerator SetPlayAniDepth(int depth, bool IsBack)
	{
		// Sets depth at once. After 0.5 s it optionally restores rest depth and clears the body
		// rotation. After 0.01 s more it clears the z rotation of the card and its widget
		// container, undoing the 180-degree flip of enemy attacks.
		SetSpriteDepth(depth);
		yield return new WaitForSeconds(0.5f);
		if (IsBack)
		{
			SetSpriteDepth(0);
		}

		transform.GetChild(0).localEulerAngles = Vector3.zero;

		yield return new WaitForSeconds(0.01f);

		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 
		                                         transform.localEulerAngles.y, 0);
		transform.GetChild(0).GetChild(0).localEulerAngles = new Vector3(transform.localEulerAngles.x,
		                                                                 transform.localEulerAngles.y, 0);

		
	}

    /// <summary>
    /// After time0, loads the fashion effect named by the fashion's icon ID into mFashion, once per
    /// empty container. Unknown fashion data, or a failed load, leaves it empty.
    /// </summary>
    public IEnumerator SetPlayFashionEffectBefore(float time0)
    {
        yield return new WaitForSeconds(time0);

		PublicClass.FashionData _tmphFashionData = HRXmlEquipment.GetInstance().GetFashionDataforID(mCombatCard.Fashion);
		if (mFashion.transform.childCount == 0 && _tmphFashionData != null)
		{
			ZalveFen.GTResourceManager.ObjectHolder _objHolder = new ZalveFen.GTResourceManager.ObjectHolder ();
			ZalveFen.GTResourceManager.ResourcesLoadResources (_objHolder, "Effect/" +  _tmphFashionData.IconID + ".prefab", typeof(GameObject));
			if (_objHolder.obj == null)
				yield break;



			GameObject _label = (GameObject)GameObject.Instantiate(_objHolder.obj);

            _label.transform.parent = mFashion.transform;
			_label.transform.position = mFashion.transform.position;
			_label.transform.GetChild(0).localEulerAngles = Vector3.zero;
			_label.transform.localScale = Vector3.one;
			PFixParticle _tmp = mFashion.transform.GetComponent<PFixParticle>();
			if (_tmp != null)
			{
				_tmp.ResetRenderQueue();
			}
			
		}
        
    }

    /// <summary>
    /// Shows or hides the attached fashion effect. It does nothing when none is loaded.
    /// </summary>
    public void SetFashionActive(bool active)
    {
        if (mFashion.transform.childCount > 0)
        {
            GameObject _label = mFashion.transform.GetChild(0).gameObject;
            NGUITools.SetActive(_label, active);
        }
    }
}
