/*
 * Shows a tips panel for one military general. It loads the panel prefab, caches its labels,
 * sprites, tables and texture by GameObject name, then fills them from the general data that
 * HRLogicTips supplies. OnInitSceneData must finish that lookup before it calls InitData, because
 * InitData and its helpers use the cached fields without null checks. InitData writes stats, card
 * art, skills, fetter rows and talent rows, then stacks the skill, talent and synopsis blocks
 * vertically using measured label heights. SetFettersSprite compares each fetter's required items
 * with battle generals, worn gear and spare items to set icons and marks, and a return or close
 * click destroys the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;


/// <summary>
/// 武将信息界面
/// </summary>
public class HRSceneMilitaryGeneraTips : GTScene
{
    #region Property
    /// <summary>
    /// Parent GameObjects of the general skill, anger skill, talent table and synopsis blocks.
    /// InitData assigns them and moves B, C and D so each block sits below the one above it.
    /// </summary>
    private UnityEngine.GameObject mObjA;
    private UnityEngine.GameObject mObjB;
    private UnityEngine.GameObject mObjC;
    private UnityEngine.GameObject mObjD;
    /// <summary>
    /// Fetter row roots by slot. OnInitSceneData fills only indices 1 to 6, from children named
    /// Fetters1 to Fetters6, so index 0 stays null; InitData hides slots 2 to 6 when their fetter
    /// has no name.
    /// </summary>
    private UnityEngine.GameObject[] mObjFetters = new UnityEngine.GameObject[7];
    private UILabel mLabelCommand;
    private UILabel mLabelStr;
    private UILabel mLabelInt;
    private UILabel mLabelMilitaryGeneraNameA;
    private UILabel mLabelMilitaryGeneraLevel;
    private UILabel mLabelAptitude;
    private UILabel mLabelAtk;
    private UILabel mLabelDef;
    private UILabel mLabelHP;
    private UILabel mLabelMagDef;       
    /// <summary>
    /// Star strip whose width InitData sets to 36 per star, so a 3-star general gets width 108 and
    /// a 5-star general gets 180.
    /// </summary>
    private UISprite mSpriteStar;
    private UITexture mSpriteEquipmentIcon;
    private UISprite mPanelGeneraTips;
    private UISprite mSpriteRace;
    private UISprite mSpriteIdentity;
    private UILabel mLabelIdentity;
	/// <summary>
	/// Page indicator pair. ReCenterCallBack and InitData always enable one of these and disable
	/// the other.
	/// </summary>
	private UISprite SpriteRightPage;
    private UISprite SpriteLeftPage;   
    /// <summary>
    /// Page tab labels. They are always colored as a pair: one white and the other orange (255,
    /// 150, 0), swapped by ReCenterCallBack.
    /// </summary>
    private UILabel mPropertiesLab;
    private UILabel mCombinationLab;    

    private UILabel mLabelSynopsis;

    private UILabel mLabelGeneralSkillName;
    private UILabel mLabelAngerSkillName;
    private UILabel mLabelGeneralSkillSynopsis;
    private UILabel mLabelAngerSkillSynopsis;

    /// <summary>
    /// Fetter name and description labels by slot, found by the names LabelFettersName{i} and
    /// LabelFettersSay{i}. As with mObjFetters, only indices 1 to 6 are filled.
    /// </summary>
    private UILabel[] mLabelFettersName = new UILabel[7];
    private UILabel[] mLabelFettersSay = new UILabel[7];
    private UITable mFettersTable;    

    /// <summary>
    /// Talent table and its block. mTalentobj is the child named "D", and InitData moves it to a
    /// fixed y that depends on how many gift IDs are set.
    /// </summary>
    private UITable mTalentTable;
    private UnityEngine.GameObject mTalentobj;
    /// <summary>
    /// Talent name and description labels for slots 1 to 6, written by InitData through
    /// MilitaryGeneralGift. Slot 1's name label also carries the "no talent" text.
    /// </summary>
    private UILabel[] mLabelTalentName = new UILabel[7];
    private UILabel[] mLabelTalentSay = new UILabel[7];

    /// <summary>
    /// Placeholder instance only; InitData replaces it with the data HRLogicTips returns before any
    /// field is read.
    /// </summary>
    private PublicClass.MilitaryGeneralData mMilitaryGeneralData = new PublicClass.MilitaryGeneralData();
    #endregion Property

    #region Method

    /// <summary>
    /// 构造函数
    /// </summary>
    public HRSceneMilitaryGeneraTips()
    {
        
    }

    protected override void OnStart()
	{
		base.OnStart();
		if (DebugLogSwitch)
		{
		 
		}
	}
	
	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();

        // Runs after the base teardown and stops any coroutine still running on this scene
        // component.
        this.StopAllCoroutines();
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
	
	/// <summary>
	/// 点击响应
	/// </summary>
	/// <param name="click">对象</param>
	protected override void OnClickUIButton(GameObject click)
	{
        base.OnClickUIButton(click);
        // Base handling runs first, then the button name decides the action in DealClickUIButton.
        DealClickUIButton(click);
    }
	
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
		
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
        // Prefab that the scene framework loads for this panel; the names searched in
        // OnInitSceneData must exist inside it.
        SetScenePath("UI/MainUI/PanelMilitaryGeneralTips.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
        // The observer is registered before the notification is posted, so this scene is already
        // listening when the post goes out and ReturnUIMilitaryGeneraTipsBack can set the
        // message-over flag.
        RegisterMessage();
        //  通知返回
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUIMilitaryGeneraTipsBack");
        
	}
	
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();		
		
		if (mUI != null)
		{
			// Passing true includes inactive children, so colliders on hidden pages are bound too.
			// Each listener's onClick is replaced by ClickUIButton rather than added to.
			BoxCollider[] childrenBC = mUI.GetComponentsInChildren<BoxCollider>(true);
			foreach (var item in childrenBC)
			{
				UIEventListener handl = UIEventListener.Get(item.gameObject);
				handl.onClick = ClickUIButton;
			}


			// Labels are matched by exact GameObject name. A name that matches nothing leaves its
			// field null, and InitData dereferences most of these fields, so the prefab must
			// contain every name listed here.
			UILabel[] childrenLabel = mUI.GetComponentsInChildren<UILabel>(true);
			foreach (var item in childrenLabel)
			{
				// Each of these four loops compares the label against the names for indices 1 to 6
				// and stores a match in that slot. A label named, for example, LabelTalentSay3
				// lands in mLabelTalentSay[3].
				for (int i = 1; i < 7; i++)
				{
					if (item.gameObject.name == (string.Format("LabelFettersName{0}",i.ToString())))
					{
						mLabelFettersName[i] = item;
					}
				}

				for (int i = 1; i < 7; i++)
				{
					if (item.gameObject.name == (string.Format("LabelFettersSay{0}",i.ToString())))
					{
						mLabelFettersSay[i] = item;
					}
				}
				
				for (int i = 1; i < 7; i++)
				{
                    if (item.gameObject.name == (string.Format("LabelTalentSay{0}", i.ToString())))
					{
						mLabelTalentSay[i] = item;
					}
				}
				
				for (int i = 1; i < 7; i++)
				{
                    if (item.gameObject.name == (string.Format("LabelTalentName{0}", i.ToString())))
					{
						mLabelTalentName[i] = item;
					}
				}

				// If two labels share a name, the one visited last by GetComponentsInChildren
				// wins. The same holds for every lookup in this method.
				if (item.gameObject.name == "LabelMilitaryGeneralNameA")
				{
					mLabelMilitaryGeneraNameA = item;
				}
				else if (item.gameObject.name == "LabelAptitude")
				{
					mLabelAptitude = item;
				}
				else if (item.gameObject.name == "LabelSynopsis")
				{
					mLabelSynopsis = item;
				}
				else if (item.gameObject.name == "LabelLabelMilitaryGeneralLevel")
				{
					mLabelMilitaryGeneraLevel = item;
				}
				else if (item.gameObject.name == "LabelAtk")
				{
					mLabelAtk = item;
				}
				else if (item.gameObject.name == "LabelDef")
				{
					mLabelDef = item;
				}
				else if (item.gameObject.name == "LabelHP")
				{
					mLabelHP = item;
				}
				else if (item.gameObject.name == "LabelMagDef")
				{
					mLabelMagDef = item;
				}
				else if (item.gameObject.name == "LabelAngerSkillName")
				{
					mLabelAngerSkillName = item; 
					
				}
				else if (item.gameObject.name == "LabelAngerSkillSynopsis")
				{
					mLabelAngerSkillSynopsis = item;
				}
				else if (item.gameObject.name == "LabelGeneralSkillName")
				{
					mLabelGeneralSkillName = item; 
					
				}
				else if (item.gameObject.name == "LabelGeneralSkillSynopsis")
				{
					mLabelGeneralSkillSynopsis = item;
				}
				else if (item.gameObject.name == "LabelIdentity")
				{
					mLabelIdentity = item;
				}
	             else if (item.gameObject.name == "LabelPageOne")
                {
                    mPropertiesLab= item;
                }
	             else if (item.gameObject.name == "LabelPageTwo")
                {
                    mCombinationLab = item;
                }
                 else if (item.gameObject.name == "LabelCommand")
                {
                    mLabelCommand = item;
                }
                 else if (item.gameObject.name == "LabelStr")
                {
                    mLabelStr = item;
                }
                else if (item.gameObject.name == "LabelInt")
                {
                    mLabelInt = item;
                }

			}
            
            // Sprites are looked up the same way. LeftDrag and RightDrag are skipped with
            // continue, so they never reach the later branches.
            UISprite[] childrenSprite = mUI.GetComponentsInChildren<UISprite>(true);
            PublicFunction.GetComponentByLocalPath<UILabel>(mUI, string.Empty);
 
			foreach (var item in childrenSprite)
			{
				if (item.gameObject.name == "SpriteStar")
				{
					mSpriteStar = item;
				}
				else if (item.gameObject.name == "PanelGeneraTips")
				{
					mPanelGeneraTips = item;
				}
				else if (item.gameObject.name == "LeftDrag")
				{
					continue;
				}
				else if (item.gameObject.name == "RightDrag")
				{
					continue;
				}
				else if (item.gameObject.name == "SpriteRace")
				{
					mSpriteRace = item;
				}
				else if (item.gameObject.name == "SpriteIdentity")
				{
					mSpriteIdentity = item;
				}
                else if (item.gameObject.name == "SpriteLeft")
                {
                    SpriteLeftPage = item;
                }
                else if (item.gameObject.name == "SpriteRight")
                {
                    SpriteRightPage = item;
                }
                
			}


            // Transforms are scanned for the talent block "D" and the fetter rows Fetters1 to
            // Fetters6. F_BtnReturn is skipped, so the numbered check is not run for it.
            var childrenTra = mUI.GetComponentsInChildren<Transform>(true);
            foreach (var item in childrenTra)
			{
				if (item.gameObject.name == "F_BtnReturn")
				{
					continue;
				}
				else if (item.gameObject.name == "D")
				{
					mTalentobj = item.gameObject;
				}
				
				for (int i = 1; i < 7; i++)
				{
				    if (item.gameObject.name == ( string.Format("Fetters{0}",i.ToString())))
				    {
				        mObjFetters[i] = item.gameObject;
				    }
				}				
				
			}

            
			// The table named GroupTableButton is skipped. InitData calls Reposition on
			// FettersTable and TalentTable after it changes their rows.
			UITable[] childrenTble = mUI.GetComponentsInChildren<UITable>(true);
			foreach (var item in childrenTble)
			{
				if (item.gameObject.name == "GroupTableButton")
				{
					continue;
				}
				if (item.gameObject.name == "FettersTable")
				{
					mFettersTable = item;
				}
				else if (item.gameObject.name == "TalentTable")
				{
					mTalentTable = item;
				}
			}
            
			// Texture that receives the card art from SetPublicCardImage in InitData.
			UITexture[] childrenTexture = mUI.GetComponentsInChildren<UITexture>(true);
			foreach (var item in childrenTexture)
			{
				if (item.gameObject.name == "TextureGeneraIcon")
				{
					mSpriteEquipmentIcon = item;
				}
			}

            UICenterOnChild[] arrUICenterOnChild = mUI.GetComponentsInChildren<UICenterOnChild>(true);
            foreach (var item in arrUICenterOnChild)
            {
                if (item.gameObject.name == "PanelMilitaryGeneral")
                {
                }
            }

			// Runs only when mUI exists and only after every lookup above, because InitData reads
			// the cached widgets directly.
			InitData();
		}
		
	}

    /// <summary>
    /// 注册外界消息
    /// </summary>
    void RegisterMessage()
    {
        //  返回
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUIMilitaryGeneraTipsBack");
    }

    /// <summary>
    /// 通知返回武将详细信息UI
    /// </summary>
    /// <param name="ev"></param>
    void ReturnUIMilitaryGeneraTipsBack(Notification ev)
    {
        // Marks this scene's message handling as done, in response to the notification posted in
        // OnInitMsgData.
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// 重设按钮事件回调
    /// </summary>
    /// <param name="go"></param>
    void ReCenterCallBack(GameObject go)
    {
        // The wrap content reports the centred item by its GameObject name. "1" enables the left
        // indicator and makes the properties tab white and the combination tab orange; "0" does
        // the reverse. Any other name changes nothing.
        if (go.name == "1")
        {
            SpriteRightPage.enabled = false;
            SpriteLeftPage.enabled = true;
            mPropertiesLab.color = new Color(1, 1, 1);
            mCombinationLab.color = new Color(255 / 255f, 150 / 255f, 0 / 255f);
        }
        else if (go.name == "0")
        {
            SpriteRightPage.enabled = true;
            SpriteLeftPage.enabled = false;
            mPropertiesLab.color = new Color(255 / 255f, 150 / 255f, 0 / 255f);
            mCombinationLab.color = new Color(1, 1, 1);
        }
    }

	/// <summary>
	/// 初始数据
	/// </summary>
	void InitData()
	{
		// Binds the centre callback to the wrap content under PanelMilitaryGeneral/Items before
		// calling Reset. The page look is then set explicitly just below.
		JALTENORWrapContent wrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI,"PanelMilitaryGeneral/Items");
        wrapContent.centerCallback = ReCenterCallBack;
        wrapContent.Reset(false, true);   
        
        // Replaces the placeholder with the general chosen for display; every later read in this
        // method uses this object.
        mMilitaryGeneralData = HRLogicTips.GetInstance().GetShowMilitaryGeneralData();
        // Starting look, matching the "0" branch of ReCenterCallBack: right indicator on,
        // properties tab orange, combination tab white.
        SpriteRightPage.enabled = true;
        SpriteLeftPage.enabled = false;
        mPropertiesLab.color = new Color(255 / 255f, 150 / 255f, 0 / 255f);
        mCombinationLab.color = new Color(1, 1, 1);
        
		// Each block is the parent of a label found in OnInitSceneData. Only B, C and D are moved
		// later; A is the anchor for the stack.
		mObjA = mLabelGeneralSkillName.transform.parent.gameObject;
		mObjB = mLabelAngerSkillName.transform.parent.gameObject;
		mObjC = mTalentTable.transform.parent.gameObject;
		mObjD = mLabelSynopsis.transform.parent.gameObject;


        string lvUp = string.Empty;
        if (mMilitaryGeneralData.LvUp <= 0)
        {
            lvUp = string.Empty;
        }
        else
        {
            lvUp = string.Format("+{0}", mMilitaryGeneralData.LvUp);
        }

        // The localized level text is used as a format string with the level as {0}.
        mLabelMilitaryGeneraLevel.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), mMilitaryGeneralData.Lv);

		mLabelAptitude.text = mMilitaryGeneralData.Skeleton.ToString();
		mLabelAtk.text = mMilitaryGeneralData.Atk.ToString();
		mLabelDef.text = mMilitaryGeneralData.Def.ToString();
		mLabelMagDef.text = mMilitaryGeneralData.MagDef.ToString();
		mLabelHP.text = mMilitaryGeneralData.HP.ToString();
		mLabelCommand.text = mMilitaryGeneralData.Captain.ToString();
		mLabelStr.text = mMilitaryGeneralData.Force.ToString();
		mLabelInt.text = mMilitaryGeneralData.Wisdom.ToString();

        //  判断是否是主角武将, 如果是, 从角色卡牌数据表重新获取
        if (mMilitaryGeneralData.GeneralId == 99999 || mMilitaryGeneralData.GeneralId == 99998)
        {
            LogManager.Log(this, "mMilitaryGeneralData.GeneralId ===" + mMilitaryGeneralData.GeneralId);
            // Boy is the default, so 99999 keeps it and 99998 switches to Girl. For these two IDs
            // the card art comes from HRLogicRole by sex and star instead of from CardImageID.
            // Both branches use scale 0.8 and panel index Star - 1, so a 1-star card uses index 0.
            PublicClass.ROLESEXTYPE roleSexType = PublicClass.ROLESEXTYPE.Boy;
            if (mMilitaryGeneralData.GeneralId == 99999)
            {
                roleSexType = PublicClass.ROLESEXTYPE.Boy;
            }
            else if (mMilitaryGeneralData.GeneralId == 99998)
            {
                roleSexType = PublicClass.ROLESEXTYPE.Girl;
            }
            HRSceneManager.GetInstance().SetPublicCardImage(mSpriteEquipmentIcon, 
                HRLogicRole.GetInstance().GetRoleCardImageId(roleSexType, mMilitaryGeneralData.Star), 
                (float)0.8);
            HRSceneManager.GetInstance().SetGeneralCardPanel(mPanelGeneraTips, mMilitaryGeneralData.Star - 1);
        }
        else
        {
            HRSceneManager.GetInstance().SetGeneralCardPanel(mPanelGeneraTips, mMilitaryGeneralData.Star - 1);
            HRSceneManager.GetInstance().SetPublicCardImage(mSpriteEquipmentIcon, mMilitaryGeneralData.CardImageID, (float)0.8);
        }
        // The name is followed by a green breakthrough suffix. For example, LvUp 2 gives
        // "Name[00F000] +2"; with LvUp 0 only the color tag and a trailing space follow the name.
        mLabelMilitaryGeneraNameA.text = string.Format("{0}[00F000] {1}", mMilitaryGeneralData.Name, lvUp);

        HRSceneManager.GetInstance().SetPublicCampType(mSpriteRace, mMilitaryGeneralData.Camp);

        // Identity icon type: Moster 0 maps to 3, Moster 1 to 10, and any other value keeps 0. The
        // check at 481 then sets 9 for IDs 99999 and 99998 whatever Moster holds.
        int iconType = 0;
        if (mMilitaryGeneralData.Moster == 0)
        {
            iconType = 3;
        }
        else if (mMilitaryGeneralData.Moster == 1)
        {
            iconType = 10;
        }
        if (mMilitaryGeneralData.GeneralId == 99999 || mMilitaryGeneralData.GeneralId == 99998)
        {
            iconType = 9;
        }
        HRSceneManager.GetInstance().SetPublicIconType(mSpriteIdentity, mLabelIdentity, iconType);

		//  设置星级
		mSpriteStar.width = mMilitaryGeneralData.Star * 36;

        // General skill name and explanation both come from the skill record for SkillID; the
        // record is looked up once per field.
        mLabelGeneralSkillName.text = HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralSkillForID(mMilitaryGeneralData.SkillID).SkillName;
        mLabelGeneralSkillSynopsis.text = HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralSkillForID(mMilitaryGeneralData.SkillID).SkillExplain;

        // A's position anchors the stack. B is placed 15 units below the bottom of the general
        // skill text; for example, A at y 0 with name height 24 and synopsis height 60 puts B at y
        // -99.
        Vector3 PositionA = mObjA.transform.localPosition;

        mLabelAngerSkillName.text = HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralSkillForID(mMilitaryGeneralData.AgSkillID).SkillName;
        mLabelAngerSkillSynopsis.text = HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralSkillForID(mMilitaryGeneralData.AgSkillID).SkillExplain;
        mObjB.transform.localPosition = (new Vector3(0, PositionA.y - mLabelGeneralSkillName.height - mLabelGeneralSkillSynopsis.height - 15, 0));

        // Fetters is an underscore-separated ID string. A null string leaves the list empty, and a
        // piece that fails to parse is stored as 0, because TryParse sets its out value to 0 on
        // failure.
        List<int> lists = new List<int>();
        if (mMilitaryGeneralData.Fetters != null)
        {
            string[] array = mMilitaryGeneralData.Fetters.Split('_');
            foreach (string item in array)
            {
                int tmpNum = 0;
                int.TryParse(item, out tmpNum);
                lists.Add(tmpNum);
            }
        }

        

        // Each of the six COR slots is handled the same way: fetch the fetter's name and result
        // text, and if the name is not empty fill that slot's labels and icons. For slots 2 to 6
        // an empty name hides the row; slot 1 has no else branch and stays active.
        string zge = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(mMilitaryGeneralData.COR1ID);
        string any = HRXmlMilitaryGeneral.GetInstance().GetCorrelationResultForID(mMilitaryGeneralData.COR1ID);
        if (zge != string.Empty)
        {
            mLabelFettersName[1].text = MilitaryGeneralFetters(mMilitaryGeneralData.COR1ID, zge, lists);
            mLabelFettersSay[1].text = MilitaryGeneralFetters(mMilitaryGeneralData.COR1ID, any, lists);
            SetFettersSprite(mObjFetters[1], mMilitaryGeneralData.COR1ID);
        }
        string zy = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(mMilitaryGeneralData.COR2ID);
        string anq = HRXmlMilitaryGeneral.GetInstance().GetCorrelationResultForID(mMilitaryGeneralData.COR2ID);
        if (zy != string.Empty)
        {
            mLabelFettersName[2].text = MilitaryGeneralFetters(mMilitaryGeneralData.COR2ID, zy, lists);
            mLabelFettersSay[2].text = MilitaryGeneralFetters(mMilitaryGeneralData.COR2ID, anq, lists);
            SetFettersSprite(mObjFetters[2], mMilitaryGeneralData.COR2ID);
        }
        else
        {
            mObjFetters[2].SetActive(false);
        }
        

        string zh = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(mMilitaryGeneralData.COR3ID);
        string anw = HRXmlMilitaryGeneral.GetInstance().GetCorrelationResultForID(mMilitaryGeneralData.COR3ID);
        if (zh != string.Empty)
        {
            mLabelFettersName[3].text = MilitaryGeneralFetters(mMilitaryGeneralData.COR3ID, zh, lists);
            mLabelFettersSay[3].text = MilitaryGeneralFetters(mMilitaryGeneralData.COR3ID, anw, lists);
            SetFettersSprite(mObjFetters[3], mMilitaryGeneralData.COR3ID);
        }
        else
        {
            mObjFetters[3].SetActive(false);
        }
        string zk = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(mMilitaryGeneralData.COR4ID);
        string any2 = HRXmlMilitaryGeneral.GetInstance().GetCorrelationResultForID(mMilitaryGeneralData.COR4ID);
        if (zk != string.Empty)
        {
            mLabelFettersName[4].text = MilitaryGeneralFetters(mMilitaryGeneralData.COR4ID, zk, lists);
            mLabelFettersSay[4].text = MilitaryGeneralFetters(mMilitaryGeneralData.COR4ID, any2, lists);
            SetFettersSprite(mObjFetters[4], mMilitaryGeneralData.COR4ID);
        }
        else
        {
            mObjFetters[4].SetActive(false);
        }
        string zs = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(mMilitaryGeneralData.COR5ID);
        string any3 = HRXmlMilitaryGeneral.GetInstance().GetCorrelationResultForID(mMilitaryGeneralData.COR5ID);
        if (zs != string.Empty)
        {
            mLabelFettersName[5].text = MilitaryGeneralFetters(mMilitaryGeneralData.COR5ID, zs, lists);
            mLabelFettersSay[5].text = MilitaryGeneralFetters(mMilitaryGeneralData.COR5ID, any3, lists);
            SetFettersSprite(mObjFetters[5], mMilitaryGeneralData.COR5ID);
        }
        else
        {
            mObjFetters[5].SetActive(false);
        }
        string zz = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(mMilitaryGeneralData.COR6ID);
        string any4 = HRXmlMilitaryGeneral.GetInstance().GetCorrelationResultForID(mMilitaryGeneralData.COR6ID);
        if (zz != string.Empty)
        {
            mLabelFettersName[6].text = MilitaryGeneralFetters(mMilitaryGeneralData.COR6ID, zz, lists);
            mLabelFettersSay[6].text = MilitaryGeneralFetters(mMilitaryGeneralData.COR6ID, any4, lists);
            SetFettersSprite(mObjFetters[6], mMilitaryGeneralData.COR6ID);
        }
        else
        {
            mObjFetters[6].SetActive(false);
        }
        // When slot 1 has no fetter text, its name label shows the localized "no fetters" string
        // in magenta instead.
        if (mLabelFettersName[1].text == string.Empty)
        {
            mLabelFettersName[1].text = string.Format("[FF00FF]{0}", PLocalization.Localize("UIMainUIRoleDataTipsNOFetters"));
        }
        // Lays out the fetter rows again after rows were filled or hidden above.
        mFettersTable.Reposition();

        // Talent bindings are looked up by GeneralId. A null result skips every gift slot and only
        // writes the "no talent" text into slot 1's name label.
        PublicClass.MilitaryGeneralGiftBinding tmpData = HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralGiftBindingForID(mMilitaryGeneralData.GeneralId);
        if (tmpData != null)
        {
            if (tmpData.GiftID1 != 0)
            {
                // A gift is shown as unlocked only when both limits are met. For example,
                // UnlockLevel1 2 and HeroLevLim1 30 with LvUp 3 and Lv 25 counts as locked,
                // because Lv is below 30. A GiftID of 0 leaves that slot's labels untouched.
                if (mMilitaryGeneralData.LvUp >= tmpData.UnlockLevel1 && mMilitaryGeneralData.Lv >= tmpData.HeroLevLim1)
                {
                    mLabelTalentName[1].text = MilitaryGeneralGift(tmpData.GiftID1, tmpData.UnlockLevel1, tmpData.HeroLevLim1, true, true);
                    mLabelTalentSay[1].text = MilitaryGeneralGift(tmpData.GiftID1, tmpData.UnlockLevel1, tmpData.HeroLevLim1, true, false);
                }
                else
                {
                    mLabelTalentName[1].text = MilitaryGeneralGift(tmpData.GiftID1, tmpData.UnlockLevel1, tmpData.HeroLevLim1, false, true);
                    mLabelTalentSay[1].text = MilitaryGeneralGift(tmpData.GiftID1, tmpData.UnlockLevel1, tmpData.HeroLevLim1, false, false);
                }            
            }
        
            if (tmpData.GiftID2 != 0)
            {
                if (mMilitaryGeneralData.LvUp >= tmpData.UnlockLevel2 && mMilitaryGeneralData.Lv >= tmpData.HeroLevLim2)
                {
                    mLabelTalentName[2].text = MilitaryGeneralGift(tmpData.GiftID2, tmpData.UnlockLevel2, tmpData.HeroLevLim2, true, true);
                    mLabelTalentSay[2].text = MilitaryGeneralGift(tmpData.GiftID2, tmpData.UnlockLevel2, tmpData.HeroLevLim2, true, false);
                }
                else
                {
                    mLabelTalentName[2].text = MilitaryGeneralGift(tmpData.GiftID2, tmpData.UnlockLevel2, tmpData.HeroLevLim2, false, true);
                    mLabelTalentSay[2].text = MilitaryGeneralGift(tmpData.GiftID2, tmpData.UnlockLevel2, tmpData.HeroLevLim2, false, false);
                }
            }
        
            
            if (tmpData.GiftID3 != 0)
            {
                if (mMilitaryGeneralData.LvUp >= tmpData.UnlockLevel3 && mMilitaryGeneralData.Lv >= tmpData.HeroLevLim3)
                {
                    mLabelTalentName[3].text = MilitaryGeneralGift(tmpData.GiftID3, tmpData.UnlockLevel3, tmpData.HeroLevLim3, true, true);
                    mLabelTalentSay[3].text = MilitaryGeneralGift(tmpData.GiftID3, tmpData.UnlockLevel3, tmpData.HeroLevLim3, true, false);
                }
                else
                {
                    mLabelTalentName[3].text = MilitaryGeneralGift(tmpData.GiftID3, tmpData.UnlockLevel3, tmpData.HeroLevLim3, false, true);
                    mLabelTalentSay[3].text = MilitaryGeneralGift(tmpData.GiftID3, tmpData.UnlockLevel3, tmpData.HeroLevLim3, false, false);
                }            
            }
            
            if (tmpData.GiftID4 != 0)
            {
                if (mMilitaryGeneralData.LvUp >= tmpData.UnlockLevel4 && mMilitaryGeneralData.Lv >= tmpData.HeroLevLim4)
                {
                    mLabelTalentName[4].text = MilitaryGeneralGift(tmpData.GiftID4, tmpData.UnlockLevel4, tmpData.HeroLevLim4, true, true);
                    mLabelTalentSay[4].text = MilitaryGeneralGift(tmpData.GiftID4, tmpData.UnlockLevel4, tmpData.HeroLevLim4, true, false);
                }
                else
                {
                    mLabelTalentName[4].text = MilitaryGeneralGift(tmpData.GiftID4, tmpData.UnlockLevel4, tmpData.HeroLevLim4, false, true);
                    mLabelTalentSay[4].text = MilitaryGeneralGift(tmpData.GiftID4, tmpData.UnlockLevel4, tmpData.HeroLevLim4, false, false);
                }
            }
            
            if (tmpData.GiftID5 != 0)
            {
                if (mMilitaryGeneralData.LvUp >= tmpData.UnlockLevel5 && mMilitaryGeneralData.Lv >= tmpData.HeroLevLim5)
                {
                    mLabelTalentName[5].text = MilitaryGeneralGift(tmpData.GiftID5, tmpData.UnlockLevel5, tmpData.HeroLevLim5, true, true);
                    mLabelTalentSay[5].text = MilitaryGeneralGift(tmpData.GiftID5, tmpData.UnlockLevel5, tmpData.HeroLevLim5, true, false);
                }
                else
                {
                    mLabelTalentName[5].text = MilitaryGeneralGift(tmpData.GiftID5, tmpData.UnlockLevel5, tmpData.HeroLevLim5, false, true);
                    mLabelTalentSay[5].text = MilitaryGeneralGift(tmpData.GiftID5, tmpData.UnlockLevel5, tmpData.HeroLevLim5, false, false);
                }            
            }
        
            
            if (tmpData.GiftID6 != 0)
            {
                if (mMilitaryGeneralData.LvUp >= tmpData.UnlockLevel6 && mMilitaryGeneralData.Lv >= tmpData.HeroLevLim6)
                {
                    mLabelTalentName[6].text = MilitaryGeneralGift(tmpData.GiftID6, tmpData.UnlockLevel6, tmpData.HeroLevLim6, true, true);
                    mLabelTalentSay[6].text = MilitaryGeneralGift(tmpData.GiftID6, tmpData.UnlockLevel6, tmpData.HeroLevLim6, true, false);
                }
                else
                {
                    mLabelTalentName[6].text = MilitaryGeneralGift(tmpData.GiftID6, tmpData.UnlockLevel6, tmpData.HeroLevLim6, false, true);
                    mLabelTalentSay[6].text = MilitaryGeneralGift(tmpData.GiftID6, tmpData.UnlockLevel6, tmpData.HeroLevLim6, false, false);
                }            
            }        
            
            
            // With no first gift, slot 1's name label shows the localized "no talent" string in
            // magenta.
            if (tmpData.GiftID1 == 0)
            {
                mLabelTalentName[1].text = string.Format("[FF00FF]{0}", PLocalization.Localize("UIMainUIRoleDataTipsNOTalent"));
            }
        
            // These checks run from gift 6 down to gift 1 and each overwrites y, so the
            // lowest-numbered zero gift decides. For example, gifts 1 to 3 set and gifts 4 to 6 at
            // 0 leave y at -230; a zero GiftID1 always ends at -170.
            if (tmpData.GiftID6 == 0)
            {
                mTalentobj.transform.localPosition = new Vector3(mTalentobj.transform.localPosition.x, -270, mTalentobj.transform.localPosition.z);
            }
            if (tmpData.GiftID5 == 0)
            {
                mTalentobj.transform.localPosition = new Vector3(mTalentobj.transform.localPosition.x, -250, mTalentobj.transform.localPosition.z);
            }
            if (tmpData.GiftID4 == 0)
            {
                mTalentobj.transform.localPosition = new Vector3(mTalentobj.transform.localPosition.x, -230, mTalentobj.transform.localPosition.z);
            }
            if (tmpData.GiftID3 == 0)
            {
                mTalentobj.transform.localPosition = new Vector3(mTalentobj.transform.localPosition.x, -210, mTalentobj.transform.localPosition.z);
            }
            if (tmpData.GiftID2 == 0)
            {
                mTalentobj.transform.localPosition = new Vector3(mTalentobj.transform.localPosition.x, -190, mTalentobj.transform.localPosition.z);
            }
            if (tmpData.GiftID1 == 0)
            {
                mTalentobj.transform.localPosition = new Vector3(mTalentobj.transform.localPosition.x, -170, mTalentobj.transform.localPosition.z);
            }
        }
        else
        {
            mLabelTalentName[1].text = string.Format("[FF00FF]{0}", PLocalization.Localize("UIMainUIRoleDataTipsNOTalent"));
        }
        

        // C is placed below B, separated by the anger skill name and explanation heights plus 15,
        // in the same way that B is placed below A.
        int CHeight = mLabelAngerSkillName.height + mLabelAngerSkillSynopsis.height + 15;
        mObjC.transform.localPosition = (new Vector3(0, mObjB.transform.localPosition.y - CHeight, 0));


        // Lays out the talent table after its labels have been written.
        mTalentTable.Reposition();

        // The synopsis text for this general comes from HRXmlMilitaryGeneral by GeneralId.
        mLabelSynopsis.text = HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneraldescriptForID(mMilitaryGeneralData.GeneralId);
        // D's offset below C starts at 32. When there is no binding or no first gift, it adds slot
        // 1's name height, which holds the "no talent" line. Otherwise it adds the description
        // height of each set gift; for example, gifts 1 and 2 with heights 40 and 20 give 92.
        int DHeight = 32;

        if (tmpData == null || tmpData.GiftID1 == 0)
        {
            DHeight += mLabelTalentName[1].height;
        }
        if (tmpData != null && tmpData.GiftID1 != 0)
        {
            DHeight += mLabelTalentSay[1].height;
        }
        if (tmpData != null && tmpData.GiftID2 != 0)
        {
            DHeight += mLabelTalentSay[2].height;
        }
        if (tmpData != null && tmpData.GiftID3 != 0)
        {
            DHeight += mLabelTalentSay[3].height;
        }
        if (tmpData != null && tmpData.GiftID4 != 0)
        {
            DHeight += mLabelTalentSay[4].height;
        }
        if (tmpData != null && tmpData.GiftID5 != 0)
        {
            DHeight += mLabelTalentSay[5].height;
        }
        if (tmpData != null && tmpData.GiftID6 != 0)
        {
            DHeight += mLabelTalentSay[6].height;
        }
        // The synopsis block goes DHeight below the talent block, completing the A, B, C, D stack.
        mObjD.transform.localPosition = (new Vector3(0, mObjC.transform.localPosition.y - DHeight, 0));

    }

    /// <summary>
    /// 设置羁绊ICON
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="Corid"></param>
    void SetFettersSprite(GameObject obj,int Corid)
    {
        //  羁绊显示图标
        bool Coatching1 = false;
        // Coatching1 to Coatching5 flag whether required item 1 to 5 of this fetter is found among
        // the battle generals and the gear and items worn by this general's battle slot. The flag
        // decides both the icon state and whether the mark can show.
        bool Coatching2 = false;
        bool Coatching3 = false;
        bool Coatching4 = false;
        bool Coatching5 = false;
        // The fetter's required item IDs come as a dash-separated string. Each piece goes through
        // int.Parse, so any piece that is not an integer throws here.
        string[] strcort = HRXmlMilitaryGeneral.GetInstance().GetAllCorIDResultForID(Corid).Split('-');
        List<int> corlist = new List<int>();
        List<int> alldata = new List<int>();
        // alldata collects the worn equipment main IDs, the battle generals' GeneralIds and the
        // worn item GoodsIds into one list. Required IDs are matched against all of them without
        // distinguishing the source.
        List<PublicClass.MilitaryGeneralData> gtBaseData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(true);
        List<PublicClass.EquipmentData> wsbaseData = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentDatasByOnlyIdWithWearList(mMilitaryGeneralData.GeneralBattle);
        List<PublicClass.BagData> wpbaseData = HRLogicBag.GetHRLogicBag().GetBagDatasByOnlyIdWithWearList(mMilitaryGeneralData.GeneralBattle);
        for (int i = 0; i < wsbaseData.Count; i++)
        {
            alldata.Add(wsbaseData[i].EquipMainId);
        }
        for (int i = 0; i < gtBaseData.Count; i++)
        {
            alldata.Add(gtBaseData[i].GeneralId);
        }
        for (int i = 0; i < wpbaseData.Count; i++)
        {
            alldata.Add(wpbaseData[i].GoodsId);
        }

        for (int i = 0; i < strcort.Length; i++)
        {
            corlist.Add(int.Parse(strcort[i]));
        }

        // Any match at position j sets the flag for j. Only positions 0 to 4 have flags, so a
        // sixth or later required item is never marked as matched.
        for (int i = 0; i < alldata.Count; i++)
        {
            if (corlist.Count != 0)
            {
                for (int j = 0; j < corlist.Count; j++)
                {
                    if (corlist[j] == alldata[i])
                    {
                        if (j == 0) { Coatching1 = true; }
                        if (j == 1) { Coatching2 = true; }
                        if (j == 2) { Coatching3 = true; }
                        if (j == 3) { Coatching4 = true; }
                        if (j == 4) { Coatching5 = true; }
                    }
                }
            }
        }

        // Icon, frame and mark sprites are found by fixed child paths under the fetter row passed
        // in. The row must contain SpriteImage1 to SpriteImage5, each with a SpriteMark child.
        UISprite spriteImage1 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteImage1");
        UISprite spriteBox1 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteBox1");
        UISprite spriteImage2 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteImage2");
        UISprite spriteBox2 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteBox2");
        UISprite spriteImage3 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteImage3");
        UISprite spriteBox3 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteBox3");
        UISprite spriteImage4 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteImage4");
        UISprite spriteBox4 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteBox4");
        UISprite spriteImage5 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteImage5");
        UISprite spriteBox5 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteBox5");
        UISprite spriteMark1 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteImage1/SpriteMark");
        UISprite spriteMark2 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteImage2/SpriteMark");
        UISprite spriteMark3 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteImage3/SpriteMark");
        UISprite spriteMark4 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteImage4/SpriteMark");
        UISprite spriteMark5 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteImage5/SpriteMark");

        // Pools used for the marks: the generals returned for false, and equipment and items whose
        // EquipmentID is 0 or less, which are filtered into wsCFDBaseData and wpCFDBaseData below.
        List<PublicClass.MilitaryGeneralData> teamInfoBaseData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(false);
        List<PublicClass.EquipmentData> wsCFDData = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(1, 1);
        List<PublicClass.EquipmentData> wsCFDBaseData = new List<PublicClass.EquipmentData>();
        for (int i = 0; i < wsCFDData.Count; i++)
        {
            if (wsCFDData[i].EquipmentID <= 0)
            {
                wsCFDBaseData.Add(wsCFDData[i]);
            }
        }
        List<PublicClass.BagData> wpCFDData = HRLogicBag.GetHRLogicBag().GetListBag2Data();
        List<PublicClass.BagData> wpCFDBaseData = new List<PublicClass.BagData>();
        for (int i = 0; i < wpCFDData.Count; i++)
        {
            if (wpCFDData[i].EquipmentId <= 0)
            {
                wpCFDBaseData.Add(wpCFDData[i]);
            }
        }

        // cFDgt is true when the displayed general's Id matches a general in the battle list. When
        // it is false, every mark is hidden at the else branch below.
        bool cFDgt = false;
        for (int i = 0; i < gtBaseData.Count; i++)
        {
            if (gtBaseData[i].Id.Equals(mMilitaryGeneralData.Id))
            {
                cFDgt = true;
            }
        }
        if (cFDgt)
        {
            // Mark rule for item 1: a matched item (Coatching1 true) never shows a mark. An
            // unmatched item shows one only when its ID appears among the pool generals'
            // GeneralIds, the pool equipment main IDs or the pool item GoodsIds.
            if (corlist.Count >= 1)
            {
                if (!Coatching1)
                {
                    bool teamInfoBaseDataisExist = false;
                    bool equipmentDataisExist = false;
                    bool bagDataisExist = false;
                    for (int i = 0; i < teamInfoBaseData.Count; i++)
                    {
                        if (teamInfoBaseData[i].GeneralId.Equals(corlist[0]))
                        {
                            teamInfoBaseDataisExist = true;
                            break;
                        }
                        else
                        {
                            teamInfoBaseDataisExist = false;
                        }
                    }
                    for (int i = 0; i < wsCFDBaseData.Count; i++)
                    {
                        if (wsCFDBaseData[i].EquipMainId.Equals(corlist[0]))
                        {
                            equipmentDataisExist = true;
                            break;
                        }
                        else
                        {
                            equipmentDataisExist = false;
                        }
                    }
                    for (int i = 0; i < wpCFDBaseData.Count; i++)
                    {
                        if (wpCFDBaseData[i].GoodsId.Equals(corlist[0]))
                        {
                            bagDataisExist = true;
                            break;
                        }
                        else
                        {
                            bagDataisExist = false;
                        }
                    }
                    if (teamInfoBaseDataisExist || equipmentDataisExist || bagDataisExist)
                    {
                        spriteMark1.gameObject.SetActive(true);
                    }
                    else
                    {
                        spriteMark1.gameObject.SetActive(false);
                    }
                }
                else
                {
                    spriteMark1.gameObject.SetActive(false);
                }
            }
            // Items 2 to 5 repeat the item-1 rule with corlist[1] to corlist[4] and their own
            // flags and marks. Each block runs only when the fetter lists at least that many
            // items.
            if (corlist.Count >= 2)
            {
                bool teamInfoBaseDataisExist1 = false;
                bool equipmentDataisExist1 = false;
                bool bagDataisExist1 = false;
                if (!Coatching2)
                {
                    for (int i = 0; i < teamInfoBaseData.Count; i++)
                    {

                        if (teamInfoBaseData[i].GeneralId.Equals(corlist[1]))
                        {
                            teamInfoBaseDataisExist1 = true;
                            break;
                        }
                        else
                        {
                            teamInfoBaseDataisExist1 = false;
                        }
                    }
                    for (int i = 0; i < wsCFDBaseData.Count; i++)
                    {
                        if (wsCFDBaseData[i].EquipMainId.Equals(corlist[1]))
                        {
                            equipmentDataisExist1 = true;
                            break;
                        }
                        else
                        {
                            equipmentDataisExist1 = false;
                        }
                    }
                    for (int i = 0; i < wpCFDBaseData.Count; i++)
                    {
                        if (wpCFDBaseData[i].GoodsId.Equals(corlist[1]))
                        {
                            spriteMark2.gameObject.SetActive(true);
                            bagDataisExist1 = true;
                            break;
                        }
                        else
                        {
                            spriteMark2.gameObject.SetActive(false);
                            bagDataisExist1 = false;
                        }
                    }
                    if (teamInfoBaseDataisExist1 || equipmentDataisExist1 || bagDataisExist1)
                    {
                        spriteMark2.gameObject.SetActive(true);
                    }
                    else
                    {
                        spriteMark2.gameObject.SetActive(false);
                    }
                }
                else
                {
                    spriteMark2.gameObject.SetActive(false);
                }
            }
            if (corlist.Count >= 3)
            {
                bool teamInfoBaseDataisExist2 = false;
                bool equipmentDataisExist2 = false;
                bool bagDataisExist2 = false;
                if (!Coatching3)
                {
                    for (int i = 0; i < teamInfoBaseData.Count; i++)
                    {

                        if (teamInfoBaseData[i].GeneralId.Equals(corlist[2]))
                        {
                            teamInfoBaseDataisExist2 = true;
                            break;
                        }
                        else
                        {
                            teamInfoBaseDataisExist2 = false;
                        }
                    }
                    for (int i = 0; i < wsCFDBaseData.Count; i++)
                    {
                        if (wsCFDBaseData[i].EquipMainId.Equals(corlist[2]))
                        {
                            equipmentDataisExist2 = true;
                            break;
                        }
                        else
                        {
                            equipmentDataisExist2 = false;
                        }
                    }
                    for (int i = 0; i < wpCFDBaseData.Count; i++)
                    {
                        if (wpCFDBaseData[i].GoodsId.Equals(corlist[2]))
                        {
                            bagDataisExist2 = true;
                            break;
                        }
                        else
                        {
                            bagDataisExist2 = false;
                        }
                    }
                    if (teamInfoBaseDataisExist2 || equipmentDataisExist2 || bagDataisExist2)
                    {
                        spriteMark3.gameObject.SetActive(true);
                    }
                    else
                    {
                        spriteMark3.gameObject.SetActive(false);
                    }
                }
                else
                {
                    spriteMark3.gameObject.SetActive(false);
                }
            }
            if (corlist.Count >= 4)
            {
                bool teamInfoBaseDataisExist3 = false;
                bool equipmentDataisExist3 = false;
                bool bagDataisExist3 = false;
                if (!Coatching4)
                {
                    for (int i = 0; i < teamInfoBaseData.Count; i++)
                    {

                        if (teamInfoBaseData[i].GeneralId.Equals(corlist[3]))
                        {
                            teamInfoBaseDataisExist3 = true;
                            break;
                        }
                        else
                        {
                            teamInfoBaseDataisExist3 = false;
                        }
                    }
                    for (int i = 0; i < wsCFDBaseData.Count; i++)
                    {
                        if (wsCFDBaseData[i].EquipMainId.Equals(corlist[3]))
                        {
                            equipmentDataisExist3 = true;
                            break;
                        }
                        else
                        {
                            equipmentDataisExist3 = false;
                        }
                    }
                    for (int i = 0; i < wpCFDBaseData.Count; i++)
                    {
                        if (wpCFDBaseData[i].GoodsId.Equals(corlist[3]))
                        {
                            bagDataisExist3 = true;
                            break;
                        }
                        else
                        {
                            bagDataisExist3 = false;
                        }
                    }
                    if (teamInfoBaseDataisExist3 || equipmentDataisExist3 || bagDataisExist3)
                    {
                        spriteMark4.gameObject.SetActive(true);
                    }
                    else
                    {
                        spriteMark4.gameObject.SetActive(false);
                    }
                }
                else
                {
                    spriteMark4.gameObject.SetActive(false);
                }
            }
            if (corlist.Count >= 5)
            {
                bool teamInfoBaseDataisExist4 = false;
                bool equipmentDataisExist4 = false;
                bool bagDataisExist4 = false;
                if (!Coatching5)
                {
                    for (int i = 0; i < teamInfoBaseData.Count; i++)
                    {

                        if (teamInfoBaseData[i].GeneralId.Equals(corlist[4]))
                        {
                            teamInfoBaseDataisExist4 = true;
                            break;
                        }
                        else
                        {
                            teamInfoBaseDataisExist4 = false;
                        }
                    }
                    for (int i = 0; i < wsCFDBaseData.Count; i++)
                    {
                        if (wsCFDBaseData[i].EquipMainId.Equals(corlist[4]))
                        {
                            equipmentDataisExist4 = true;
                            break;
                        }
                        else
                        {
                            equipmentDataisExist4 = false;
                        }
                    }
                    for (int i = 0; i < wpCFDBaseData.Count; i++)
                    {
                        if (wpCFDBaseData[i].GoodsId.Equals(corlist[4]))
                        {
                            bagDataisExist4 = true;
                            break;
                        }
                        else
                        {
                            bagDataisExist4 = false;
                        }
                    }
                    if (teamInfoBaseDataisExist4 || equipmentDataisExist4 || bagDataisExist4)
                    {
                        spriteMark5.gameObject.SetActive(true);
                    }
                    else
                    {
                        spriteMark5.gameObject.SetActive(false);
                    }
                }
                else
                {
                    spriteMark5.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            spriteMark1.gameObject.SetActive(false);
            spriteMark2.gameObject.SetActive(false);
            spriteMark3.gameObject.SetActive(false);
            spriteMark4.gameObject.SetActive(false);
            spriteMark5.gameObject.SetActive(false);
        }



        // Each listed item gets its icon, its frame at quality minus 1 (quality 1 uses index 0)
        // and its matched flag, then its tint is reset to white.
        if (corlist.Count >= 1)
        {
            HRSceneManager.GetInstance().SetPublicIconImage(corlist[0], spriteImage1, HRLogicTips.GetInstance().GetPropsImageIDForID(corlist[0], MakeAssetType.PropIcon), spriteBox1, 
                HRLogicTips.GetInstance().GetPropsQualityForID(corlist[0]) - 1, Coatching1);
            spriteImage1.color = new Color(1, 1, 1);
        }
        if (corlist.Count >= 2)
        {
            HRSceneManager.GetInstance().SetPublicIconImage(corlist[1], spriteImage2, HRLogicTips.GetInstance().GetPropsImageIDForID(corlist[1], MakeAssetType.PropIcon), spriteBox2, 
                HRLogicTips.GetInstance().GetPropsQualityForID(corlist[1]) - 1, Coatching2);
            spriteImage2.color = new Color(1, 1, 1);
        }
        if (corlist.Count >= 3)
        {
            HRSceneManager.GetInstance().SetPublicIconImage(corlist[2], spriteImage3, HRLogicTips.GetInstance().GetPropsImageIDForID(corlist[2], MakeAssetType.PropIcon), spriteBox3, 
                HRLogicTips.GetInstance().GetPropsQualityForID(corlist[2]) - 1, Coatching3);
            spriteImage3.color = new Color(1, 1, 1);
        }
        if (corlist.Count >= 4)
        {
            HRSceneManager.GetInstance().SetPublicIconImage(corlist[3], spriteImage4, HRLogicTips.GetInstance().GetPropsImageIDForID(corlist[3], MakeAssetType.PropIcon), spriteBox4, 
                HRLogicTips.GetInstance().GetPropsQualityForID(corlist[3]) - 1, Coatching4);
            spriteImage4.color = new Color(1, 1, 1);
        }
        if (corlist.Count >= 5)
        {
            HRSceneManager.GetInstance().SetPublicIconImage(corlist[4], spriteImage5, HRLogicTips.GetInstance().GetPropsImageIDForID(corlist[4], MakeAssetType.PropIcon), spriteBox5, 
                HRLogicTips.GetInstance().GetPropsQualityForID(corlist[4]) - 1, Coatching5);
            spriteImage5.color = new Color(1, 1, 1);
        }


    }

    


    /// <summary>
    /// 设置武将羁绊
    /// </summary>
    /// <param name="FettersID">羁绊ID</param>
    /// <param name="FettersLabel">羁绊文本</param>
    /// <param name="Fetterslist">已解锁羁绊</param>
    string MilitaryGeneralFetters(int FettersID, string FettersLabel, List<int> Fetterslist)
    {        
        // Both returns format FettersLabel with a bare {0}, so the result is the label text
        // whether or not FettersID appears in Fetterslist.
        string Label = string.Empty;
        for (int i = 0; i < Fetterslist.Count; i++)
        {
            if (Fetterslist[i] == FettersID)
            {
                Label = string.Format("{0}", FettersLabel);
                return Label;
            }            
        }
        Label = string.Format("{0}", FettersLabel);
        return Label;
    }

    /// <summary>
    /// 设置武将天赋
    /// </summary>
    /// <param name="GiftID">天赋ID</param>
    /// <param name="JUnlock">突破需求</param>
    /// <param name="LUnlock">品阶需求</param>
    /// <param name="Unlock">解锁</param>
    /// <param name="NS">名字/解锁</param>
    string MilitaryGeneralGift(int GiftID, int JUnlock, int LUnlock, bool Unlock, bool NS)
    {
        // Builds one talent label as NGUI color markup closed by [-]. NS true returns the gift
        // name, in red when unlocked and grey when locked. NS false returns the explanation, in
        // orange when unlocked, or a grey explanation with an unlock hint in front when locked.
        string Label = string.Empty;
        if (NS)
        {
            if (Unlock)
            {
                 Label = string.Format("[ff0000]{0}[-]", HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralGiftForID(GiftID).GiftName);
            }
            else
            {
                 Label = string.Format("[A5A5A5]{0}[-]", HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralGiftForID(GiftID).GiftName);
            }
            return Label;
        }
        if (Unlock)
        {
             Label = string.Format ("[FFA001]{0}[-]", HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralGiftForID(GiftID).GiftExplain);
        }
        else
        {            
             
            string stringUnlock = string.Empty;
            // The breakthrough requirement takes precedence over the level requirement. When both
            // are 0 the hint stays empty and only the grey explanation is shown. The localized
            // text's {0} is filled by Replace, not string.Format.
            if (JUnlock != 0)
            {
                stringUnlock = PLocalization.Localize("UIMilitaryGeneraTipsUnlock").Replace("{0}", JUnlock.ToString());;
            }
            else if (LUnlock != 0)
            {
                stringUnlock = PLocalization.Localize("UIMilitaryGeneraTipsUnlockLevel").Replace("{0}",LUnlock.ToString());
            }
            // For example, JUnlock 2 with a localized hint containing {0} yields "[FF9933]" plus
            // that hint with 2 in place of {0}, then "[-][A5A5A5]", the explanation and "[-]".
            Label = string.Format("[FF9933]{0}[-][A5A5A5]{1}[-]", stringUnlock, HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralGiftForID(GiftID).GiftExplain);
        }
        return Label;
    }

    #region OnClickUIButton
    /// <summary>
	/// 点击UI响应
	/// </summary>
	private void DealClickUIButton(GameObject click)
	{

        // Only the return and close buttons have an action; clicks on any other collider do
        // nothing here.
        if (click.name.Equals("F_BtnReturn") || click.name.Equals("BtnClose"))
		{
            // Hands this scene to the scene manager for destruction, which leads to OnOnDestroy
            // stopping its coroutines.
            GTSceneManager.GetInstance().DestoryScene(this);
		}


	}
    #endregion

                


    #endregion Method


}
