/*
 * Fills one equipment slot widget. Start first reads the worn-equipment list and the bag list. It
 * then either runs InitDataNew for the newer layout, or runs FindChildrens, which finds the older
 * layout's children by name and hands off to InitDate. Both paths split on EquipmentID: zero draws
 * an empty slot with a placeholder icon and a localized slot caption, while any other value loads
 * the item by PrivateID, from HRLogicArray when IsOther is set and from the local bag or equipment
 * store otherwise. Book and Horse slots read bag data and the other types read equipment data. In
 * both paths a star level becomes a quality number that drives the icon frame and the name colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelfEquipment : MonoBehaviour {
	/// <summary>
	/// Only compared with zero: zero takes the empty-slot branch in both init methods, and any
	/// other value takes the filled branch.
	/// </summary>
	public int EquipmentID;
	/// <summary>
	/// Key passed to every item lookup in the filled branch, for both bag data and equipment data.
	/// </summary>
	public int PrivateID;
	/// <summary>
	/// Picks HRLogicArray's lookups instead of the local bag or equipment store; in InitDate it
	/// also skips the can-equip check for empty slots.
	/// </summary>
	public bool IsOther;
	/// <summary>
	/// Read once in Start to pick the init path, so it has to be set before Start runs.
	/// </summary>
	public bool IsNew;

    protected UILabel mLabelName;
    protected UILabel mLabelLevel;
    protected UISprite mSprite;
    protected UISprite mSpriteBG;
    protected UISprite mSpriteQuality;
    protected UISprite mSpriteStrengthen;
    protected UISprite mSpriteRefining;
    protected UILabel mLabelRefining;
    protected UILabel mLabelCan;
    /// <summary>
    /// Slot place number set from EquipType only in the empty-slot switch and matched against
    /// EquipmentData.Place, for example Weapon gives 3.
    /// </summary>
    protected int mEquipType;
    /// <summary>
    /// Set only for Book (3) and Horse (4) and matched against BagData.GoodsType; for the other
    /// types it keeps whatever value it already had.
    /// </summary>
    protected int mBagType;
    /// <summary>
    /// Assigned only in FindChildrens, so the InitDataNew path never sets it.
    /// </summary>
    protected int mRoleLv;
    public PublicClass.EQUIPTYPE EquipType;
    protected PublicClass.EquipmentData EquipmentInfo = new PublicClass.EquipmentData();
    protected PublicClass.BagData mBagData = new PublicClass.BagData();
	/// <summary>
	/// Both lists are replaced in Start before either init path runs; the init methods only read
	/// them, so a call to InitDate or InitDataNew before Start scans these empty lists and finds no
	/// match.
	/// </summary>
	protected List<PublicClass.EquipmentData> mEquipmentDataList = new List<PublicClass.EquipmentData>(); //身上装备的装备
	protected List<PublicClass.BagData> mBagList = new List<PublicClass.BagData>(); //包裹装备


    /// <summary>
    /// Name label of the newer layout; the older layout writes mLabelName instead.
    /// </summary>
    protected UILabel mLabel;
	/// <summary>
	/// The older layout stores the parent object of LabelPrompt here, and the newer layout stores
	/// the SpritePrompt object.
	/// </summary>
	protected GameObject mSpritePrompt;
	protected UISprite mSpriteMark;
	
	
    /// <summary>
    /// The two lists are fetched before branching because both init paths scan them in the
    /// empty-slot check.
    /// </summary>
    void Start () {
		//获取身上装备和包包物品
		mEquipmentDataList = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(1, 1);
		mBagList = HRLogicBag.GetHRLogicBag().GetListBagData(2, 1);
		
		if (IsNew)
		{
			InitDataNew();
		}
		else
		{
        	FindChildrens();
		}

        return;
    }

     void Update () 
    {

    }
    /// <summary>
    /// 获取子节点
    /// </summary>
    private void FindChildrens()
    {
        // SpriteBack is only restyled here and is not kept in a field.
        UISprite sprite_bg = null;

        // Passing true includes inactive children and this object itself; if two children share a
        // name, the later one in the array overwrites the earlier match.
        Transform[] trans = GetComponentsInChildren<Transform>(true);
        foreach (Transform tran in trans)
        {
            if (tran.name == "LabelName")
            {
                mLabelName = tran.GetComponent<UILabel>();
                continue;
            }
            if (tran.name == "LabelLevel")
            {
                mLabelLevel = tran.GetComponent<UILabel>();
                continue;
            }
            if (tran.name == "SpriteEquip")
            {
                mSprite = tran.GetComponent<UISprite>();
                continue;
            }
            if (tran.name == "SpriteBG")
            {
                mSpriteBG = tran.GetComponent<UISprite>();
                continue;
            }
            if (tran.name == "SpriteStrengthen")
            {
                mSpriteStrengthen = tran.GetComponent<UISprite>();
                continue;
            }
            if (tran.name == "SpriteQuality")
            {
                mSpriteQuality = tran.GetComponent<UISprite>();
                continue;
            }
            if (tran.name == "SpriteRefining")
            {
                mSpriteRefining = tran.GetComponent<UISprite>();
                continue;
            }
            if (tran.name == "SpriteBack")
            {
                sprite_bg = tran.GetComponent<UISprite>();
                continue;
            }
            if (tran.name == "LabelRefining")
            {
                mLabelRefining = tran.GetComponent<UILabel>();
                continue;
            }
            if (tran.name == "LabelCan")
            {
                mLabelCan = tran.GetComponent<UILabel>();
                continue;
            }
			// Keeps the label's parent object rather than the label, so whole prompt groups can be
			// toggled.
			if (tran.name == "LabelPrompt")
			{
				mSpritePrompt = tran.parent.gameObject;
			}
        }

        // The back sprite is restyled as a sliced 105 by 105 frame only when that child exists.
        if (sprite_bg != null)
        {
            HRSceneManager.GetInstance().SetUISpriteName(sprite_bg, "label_210_2");
            sprite_bg.type = UIBasicSprite.Type.Sliced;
            sprite_bg.width = 105;
            sprite_bg.height = 105;
        }


        // Read before InitDate because the filled branch compares twice this level with the item
        // level.
        mRoleLv = HRLogicRole.GetInstance().GetMainRoleData().Level;
        // InitDate dereferences mLabelName, mLabelLevel, mSprite and mSpriteQuality without null
        // checks, so those children must have been found.
        InitDate();
    }
    /// <summary>
    /// 初始化数据 
    /// </summary>
    public void InitDate()
    {
        // Public so it can be called again to refresh the slot; the filled branch re-enables the
        // frame and labels that an earlier empty pass may have hidden.
        mLabelName.color = Color.white;
        if (EquipmentID == 0)/////////////////////////////////////////////////////////////////////////空
        {
            if (mSpriteStrengthen != null)
            {
                mSpriteStrengthen.enabled = false;
            }

            mLabelLevel.enabled = false;

            if (mSprite != null)
            {
                // Draws the placeholder icon and frame first; clearing the atlas and setting a
                // sprite name afterwards replaces the icon image, so this order has to stay.
                HRSceneManager.GetInstance().SetPublicIconImage(99999
                                                                   ,mSprite
                                                                   ,2010011  
                                                                   ,mSpriteQuality
                                                                   ,1    //弱处理*
                                                                   ,true
                                                                   ,false
                                                                   ,false);
                mSprite.atlas = null;
                HRSceneManager.GetInstance().SetUISpriteName(mSprite, "label_212_2");
                mSprite.depth = 3;
            }
            // Resets scale to one before sizing, so the frame ends at exactly 115 by 115 on top of
            // the icon at depth 3.
            if (mSpriteQuality != null)
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSpriteQuality, "label_215_1");
                mSpriteQuality.type = UIBasicSprite.Type.Sliced;
                mSpriteQuality.transform.localScale = Vector2.one;
                mSpriteQuality.width = 115;
                mSpriteQuality.height = 115;
                mSpriteQuality.depth = 4; 
            }
            //各种精炼打折上交
            if (mLabelRefining != null)
            {
                mLabelRefining.enabled = false;
            }
            if (mSpriteRefining != null)
            {
                mSpriteRefining.enabled = false;
            }
            // Maps the slot type to a place number, an icon name and a caption; for example Helmet
            // sets mEquipType 1 and the caption UIArrayLabelEquipm3, and Book also sets mBagType 3
            // and hides the frame.
            switch (EquipType)
            {
                case PublicClass.EQUIPTYPE.Armor:
                    mEquipType = 4;/////////////////士兵弱处理* 
                    HRSceneManager.GetInstance().SetUISpriteName(mSprite, "label_217_1");
                    mLabelName.text = PLocalization.Localize("UIArrayLabelEquipm4");
                    break;
                case PublicClass.EQUIPTYPE.Book:
                    mEquipType = 5;
                    mBagType = 3;
                    HRSceneManager.GetInstance().SetUISpriteName(mSprite, "label_217_5");
                    mLabelName.text = PLocalization.Localize("UIArrayLabelTreasureType2");
					mSpriteQuality.enabled = false; //战功书不需要外框
                    break;
                case PublicClass.EQUIPTYPE.Helmet:
                    mEquipType = 1;
                    HRSceneManager.GetInstance().SetUISpriteName(mSprite, "label_217_4");
                    mLabelName.text = PLocalization.Localize("UIArrayLabelEquipm3");
                    break;
                case PublicClass.EQUIPTYPE.Horse:
                    mEquipType = 6;
                    mBagType = 4;
                    HRSceneManager.GetInstance().SetUISpriteName(mSprite, "label_217_2");
                    mLabelName.text = PLocalization.Localize("UIArrayLabelTreasureType1");
					mSpriteQuality.enabled = false; //骑兵不需要外框
                    break;
                case PublicClass.EQUIPTYPE.Jewelry:
                    mEquipType = 2;
                    HRSceneManager.GetInstance().SetUISpriteName(mSprite, "label_217_6");
                    mLabelName.text = PLocalization.Localize("UIArrayLabelEquipm1");
                    break;
                case PublicClass.EQUIPTYPE.Weapon:
                    mEquipType = 3;
                    HRSceneManager.GetInstance().SetUISpriteName(mSprite, "label_217_3");
                    mLabelName.text = PLocalization.Localize("UIArrayLabelEquipm2");
                    break;
            }
            mLabelName.color = Color.white;
            // Run after the switch has picked the sprite name, so the sprite takes that graphic's
            // native size.
            mSprite.MakePixelPerfect();

            if (mLabelCan != null)
            {
                mLabelCan.enabled = false;
            }
            if (!IsOther)
            {
#region  //判断是否可装备解释
                // Book and Horse search the bag for an entry whose GoodsType equals mBagType and
                // whose WhereId is 0; the other types search the worn list for an entry at this
                // Place whose EquipmentID is 0; each loop stops at its first match.
                if (EquipType == PublicClass.EQUIPTYPE.Book
                    || EquipType == PublicClass.EQUIPTYPE.Horse)
                {
                    bool iscan = false;
                    for (int i = 0; i < mBagList.Count; i++)
                    {
						if (mBagList[i].GoodsType == mBagType && mBagList[i].WhereId == 0)
                        {
                            iscan = true;
                            break;
                        }
                    }
                    // A match selects the UIArrayLabelEquipmCan2 text and the first outline
                    // colour, and no match selects UIArrayLabelEquipmCan1 and the second.
                    if (iscan)
                    {
                        if (mLabelCan != null)
                        {
                            mLabelCan.text = PLocalization.Localize("UIArrayLabelEquipmCan2");
                            mLabelCan.effectColor = new Color(54, 17, 0);
                        }

                    }
                    else
                    {
                        if (mLabelCan != null)
                        {
                            mLabelCan.text = PLocalization.Localize("UIArrayLabelEquipmCan1");
                            mLabelCan.effectColor = new Color(36, 19, 1);
                        }
                    }
                }
                else
                {
                    bool iscan = false;
                    for (int i = 0; i < mEquipmentDataList.Count; i++)
                    {
						if (mEquipmentDataList[i].Place == mEquipType && mEquipmentDataList[i].EquipmentID == 0)
                        {
                            iscan = true;
                            break;
                        }
                    }
                    if (iscan)
                    {
                        if (mLabelCan != null)
                        {
                            mLabelCan.text = PLocalization.Localize("UIArrayLabelEquipmCan2");
                            mLabelCan.effectColor = new Color(54, 17, 0);
                        }
                    }
                    else
                    {
                        if (mLabelCan != null)
                        {
                            mLabelCan.text = PLocalization.Localize("UIArrayLabelEquipmCan1");
                            mLabelCan.effectColor = new Color(36, 19, 1);
                        }
                    }
                }
 #endregion
            }

            if (mLabelCan != null)
            {
                mLabelCan.enabled = false;
            }
            return;
        }
/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        if (mLabelCan != null)
        {
            mLabelCan.enabled = false;
        }

        // The empty branch hides this frame for Book and Horse, so it is turned back on before a
        // filled item is drawn into the same widget.
        mSpriteQuality.enabled = true; //刷新战功书和骑兵的外框

        mLabelName.enabled = true;
        mLabelLevel.enabled = true;

        //战功书 骑兵
        if (EquipType == PublicClass.EQUIPTYPE.Book || EquipType == PublicClass.EQUIPTYPE.Horse)
        {
            if (IsOther)
            {
                mBagData = HRLogicArray.GetInstance().GetOtherTreasureInfoByID(PrivateID);
            }
            else
            {
                mBagData = HRLogicBag.GetHRLogicBag().GetOneBag2Data(PrivateID);
            }
            

            // When the lookup returns null, the name, level and icon keep whatever an earlier pass
            // left in them.
            if (mBagData != null)
            {
                mLabelName.text = mBagData.GoodsName;
				
				// Star level becomes quality: above 1 it is star minus 1, exactly 1 gives 1, and 0
				// or less leaves 0; for example 4 stars give 3 and 2 stars give 1.
				int mQuality = 0;
				if(mBagData.GoodsStar > 1)
				{
					mQuality = mBagData.GoodsStar - 1;
				}
				else if(mBagData.GoodsStar == 1)
				{
					mQuality = 1;
				}
				HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName,mQuality); 
                mLabelLevel.text = mBagData.GoodsLv.ToString();

                // The refining number shows the item's DiamondsLv and is shown only when both its
                // label and its sprite exist.
                if (mLabelRefining != null && mSpriteRefining != null)
                {
                    mLabelRefining.text = mBagData.DiamondsLv.ToString();
                    mLabelRefining.enabled = true;
                    mSpriteRefining.enabled = true;
                }
                if (mRoleLv * 2 > EquipmentInfo.GoodsLv && mSpriteStrengthen != null)//军师弱处理*
                {
                    mSpriteStrengthen.enabled = false;
                }
				// The icon id is looked up from the goods id; the icon is then drawn at depth 3
				// under the quality frame at depth 4, with the frame fixed at 115 and the icon
				// scaled to 1.2.
				int TemID = HRLogicTips.GetInstance().GetPropsImageIDForID(mBagData.GoodsId, MakeAssetType.PropIcon);
				HRSceneManager.GetInstance().SetPublicIconImage(mBagData.GoodsId
																, mSprite
																, TemID
																, mSpriteQuality
																, mQuality
																, true
																, false
																, false);
				mSprite.depth = 3;
				mSpriteQuality.depth = 4;
				
				mSpriteQuality.width = 115;
				mSpriteQuality.height = 115;
				mSprite.transform.localScale = new Vector2(1.2f,1.2f);
            }
        }
        else // 一般装备
        {
            // Another player's equipment has Quality recomputed from EquipSTARlEVEL by the same
            // star rule, while local equipment keeps its stored Quality.
            if (IsOther)
            {
                EquipmentInfo = HRLogicArray.GetInstance().GetOtherEquipmentInfoByID(PrivateID);
				if(EquipmentInfo.EquipSTARlEVEL > 1)
				{
					EquipmentInfo.Quality = EquipmentInfo.EquipSTARlEVEL -1;
				}
				else if(EquipmentInfo.EquipSTARlEVEL == 1)
				{
					EquipmentInfo.Quality = 1;
				}
            }
            else
            {
                EquipmentInfo = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(PrivateID);
            }
            
            if (EquipmentInfo != null)
            {
                mLabelName.text = EquipmentInfo.EquipName;
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, EquipmentInfo.Quality); 
                mLabelLevel.text = EquipmentInfo.GoodsLv.ToString();

                // Regular equipment never shows the refining number.
                if (mLabelRefining != null)
                {
                    mLabelRefining.enabled = false;
                }
                // Hides the strengthen marker when twice the role level is greater than the item
                // level, for example role 20 and item 30 give 40 > 30; it is never re-enabled
                // here.
                if (mRoleLv * 2 > EquipmentInfo.GoodsLv && mSpriteStrengthen != null)//军师弱处理*
                {
                    mSpriteStrengthen.enabled = false;
                }

				int TemID = HRLogicTips.GetInstance().GetPropsImageIDForID(EquipmentInfo.EquipMainId, MakeAssetType.PropIcon);
                HRSceneManager.GetInstance().SetPublicIconImage(EquipmentInfo.EquipMainId
                                                                , mSprite
                                                                , TemID
                                                                , mSpriteQuality
                                                                , EquipmentInfo.Quality
                                                                , true
                                                                , false
                                                                , false);
				mSprite.depth = 3;
				mSpriteQuality.depth = 4;
				
				mSpriteQuality.width = 115;
				mSpriteQuality.height = 115;
				mSprite.transform.localScale = new Vector2(1.2f,1.2f);
            }
        }

    }
	
	//============================================== 新UI
	/// <summary>
	/// 初始化数据 
	/// </summary>
	public void InitDataNew()
	{
		// Children are found by fixed paths, and the prompt object is hidden first so that only
		// the empty-slot check can show it again.
		mSprite = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject,"SpriteIcon");
		mSpriteQuality = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject,"SpriteQuality");
		mLabel = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject,"Label");
		mLabelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject,"LabelLevel");
		mSpritePrompt = PublicFunction.GetComponentByLocalPath<Transform>(gameObject,"SpritePrompt").gameObject;
		mSpriteMark = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject,"SpriteMark");
		
		mSpritePrompt.SetActive(false);
		#region ++ 空 
		// Same slot-type mapping as in InitDate, but captions are set later, after the prompt
		// decision.
		if (EquipmentID == 0)
		{
			switch (EquipType)
			{
				case PublicClass.EQUIPTYPE.Armor:
					mEquipType = 4;
					break;
				case PublicClass.EQUIPTYPE.Book:
					mEquipType = 5;
					mBagType = 3;
					break;
				case PublicClass.EQUIPTYPE.Helmet:
					mEquipType = 1;
					break;
				case PublicClass.EQUIPTYPE.Horse:
					mEquipType = 6;
					mBagType = 4;
					break;
				case PublicClass.EQUIPTYPE.Jewelry:
					mEquipType = 2;
					break;
				case PublicClass.EQUIPTYPE.Weapon:
					mEquipType = 3;
					break;
			}
			
			// The placeholder icon is drawn and then renamed and resized, but kept hidden unless
			// no fillable item is found below.
			HRSceneManager.GetInstance().SetPublicIconImage(99999 
				,mSprite
				,2010011
				,mSpriteQuality
				,1 
				,true
				,false
				,false);
			//默认图片
			
			HRSceneManager.GetInstance().SetUISpriteName(mSprite, "label_106_2");
			mSprite.MakePixelPerfect();
			mSprite.enabled = false;

			// Unlike InitDate, both searches run for every slot type and a match in either sets
			// iscan; for example a Helmet slot whose worn list has Place 1 with EquipmentID 0
			// shows the UIArrayPrompt1 prompt and hides the icon.
			bool iscan = false;
			for (int i = 0; i < mEquipmentDataList.Count; i++)
			{
				if (mEquipmentDataList[i].Place == mEquipType && mEquipmentDataList[i].EquipmentID == 0)
				{
					iscan = true;
					break;
				}
			}
			for (int i =0; i < mBagList.Count; i ++)
			{
				if(mBagList[i].GoodsType == mBagType && mBagList[i].WhereId == 0)
				{
					iscan = true;
					break;
				}
			}
			
			if (iscan)
			{
				mSprite.enabled = false;
				mSpritePrompt.SetActive(true);
				mSpritePrompt.GetComponentInChildren<UILabel>().text = PLocalization.Localize("UIArrayPrompt1");
			}
			else
			{
				mSprite.enabled = true;
				mSpritePrompt.SetActive(false);
			}
			// An empty slot shows no frame, no level text and no mark, and its caption is coloured
			// as quality 1.
			mSpriteQuality.enabled = false;
			
			HRSceneManager.GetInstance().SetPublicLabelColor(mLabel,1); 
			mLabelLevel.text = string.Empty;
			mSpriteMark.enabled = false;
			// Captions use the same localization keys per slot type as the older layout.
			switch (EquipType)
			{
				case PublicClass.EQUIPTYPE.Armor:
					mLabel.text = PLocalization.Localize("UIArrayLabelEquipm4");
					break;
				case PublicClass.EQUIPTYPE.Book:
					mLabel.text = PLocalization.Localize("UIArrayLabelTreasureType2");
					break;
				case PublicClass.EQUIPTYPE.Helmet:
					mLabel.text = PLocalization.Localize("UIArrayLabelEquipm3");
					break;
				case PublicClass.EQUIPTYPE.Horse:
					mLabel.text = PLocalization.Localize("UIArrayLabelTreasureType1");
					break;
				case PublicClass.EQUIPTYPE.Jewelry:
					mLabel.text = PLocalization.Localize("UIArrayLabelEquipm1");
					break;
				case PublicClass.EQUIPTYPE.Weapon:
					mLabel.text = PLocalization.Localize("UIArrayLabelEquipm2");
					break;
			}
			return;
		}
		#endregion
		
		// ishavehigher comes from the store's higher-item check, and isrequire is set when this
		// item's id appears in a list tied to the general found through the item; together they
		// decide the mark at the end.
		bool ishavehigher = false;
		bool isrequire = false;
		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		#region ++ 不为空
		//战功书 骑兵
		if (EquipType == PublicClass.EQUIPTYPE.Book || EquipType == PublicClass.EQUIPTYPE.Horse)
		{
			if (IsOther)
			{
				mBagData = HRLogicArray.GetInstance().GetOtherTreasureInfoByID(PrivateID);
			}
			else
			{
				mBagData = HRLogicBag.GetHRLogicBag().GetOneBag2Data(PrivateID);
			}
			// Same star-to-quality rule as InitDate, for example 3 stars give 2.
			int quality = 0;

			//============== 战功书不应该有星大于一时用的是品阶
			if(mBagData.GoodsStar > 1)
			{
				quality = mBagData.GoodsStar - 1;
			}
			else if(mBagData.GoodsStar == 1)
			{
				quality = 1;
			}
			
			HRSceneManager.GetInstance().SetPublicIconImage(mBagData.GoodsId
															, mSprite
															, HRLogicTips.GetInstance().GetPropsImageIDForID(mBagData.GoodsId, MakeAssetType.PropIcon)
															, mSpriteQuality
															, quality
															, true
															, true
															, false);
			// The level uses the localized UIRoleLevelLable6 pattern with the level as its
			// argument, prefixed with the NGUI bold tag.
			mLabelLevel.text = "[b]"+ string.Format(PLocalization.Localize("UIRoleLevelLable6"),mBagData.GoodsLv.ToString());
			mLabel.text = mBagData.GoodsName;
			HRSceneManager.GetInstance().SetPublicLabelColor(mLabel,quality);
			
			ishavehigher = HRLogicBag.GetHRLogicBag().IsHaveHigherBag(mBagData);
			
			//任务获得解释 
			int nWhereId = mBagData.WhereId;
			PublicClass.MilitaryGeneralData generaldata = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(nWhereId);
			PublicClass.MilitaryGeneralData generaldata2 = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(generaldata.GeneralId);
			List<int> corid = generaldata2.CORIDList;
			for(int a=0; a<corid.Count; a++)
			{
				int corid2 = corid[a];
				string result = HRXmlMilitaryGeneral.GetInstance().GetAllCorIDResultForID(corid2);
				string[] showID = result.Split('-');
				for(int b=0; b<showID.Length; b++)
				{
					if(showID[b] == mBagData.GoodsId.ToString())
					{
						isrequire = true;
						break;
					}
				}
				if(isrequire)
				{
					break;
				}
			}
		}
		else // 一般装备
		{
			int quality = 0;

			if (IsOther)
			{
				EquipmentInfo = HRLogicArray.GetInstance().GetOtherEquipmentInfoByID(PrivateID);
			}
			else
			{
				EquipmentInfo = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(PrivateID);
			}
			// Quality is computed here for local and other-player equipment alike and written back
			// into EquipmentInfo, which the icon call reads.
			if(EquipmentInfo.EquipSTARlEVEL > 1)
			{
				quality = EquipmentInfo.EquipSTARlEVEL - 1;
				EquipmentInfo.Quality = EquipmentInfo.EquipSTARlEVEL -1;
			}
			else if(EquipmentInfo.EquipSTARlEVEL == 1)
			{
				quality = 1;
				EquipmentInfo.Quality = 1;
			}
			int TemID = HRLogicTips.GetInstance().GetPropsImageIDForID(EquipmentInfo.EquipMainId, MakeAssetType.PropIcon);
			HRSceneManager.GetInstance().SetPublicIconImage(EquipmentInfo.EquipMainId
															, mSprite
															, TemID
															, mSpriteQuality
															, EquipmentInfo.Quality
															, true
														    , true
															, false);
			mLabel.text = EquipmentInfo.EquipName;
			mLabelLevel.text = "[b]" + string.Format(PLocalization.Localize("UIRoleLevelLable6"),EquipmentInfo.GoodsLv.ToString());
			HRSceneManager.GetInstance().SetPublicLabelColor(mLabel,quality); 
			
			ishavehigher = HRLogicEquipment.GetHRLogicEquipment().IsHaveHigherEquipment(EquipmentInfo);
			
			//任务获得解释
			int nWhereId = EquipmentInfo.EquipmentID;
			PublicClass.MilitaryGeneralData generaldata = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(nWhereId);
			PublicClass.MilitaryGeneralData generaldata2 = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(generaldata.GeneralId);
			List<int> corid = generaldata2.CORIDList;
			for(int a=0; a<corid.Count; a++)
			{
				int corid2 = corid[a];
				string result = HRXmlMilitaryGeneral.GetInstance().GetAllCorIDResultForID(corid2);
				string[] showID = result.Split('-');
				for(int b=0; b<showID.Length; b++)
				{
					if(showID[b] == EquipmentInfo.EquipMainId.ToString())
					{
						isrequire = true;
						break;
					}
				}
				if(isrequire)
				{
					break;
				}
			}
		}
		
		//提示可升级 可替换可穿戴
		if(ishavehigher)
		{
			mSpritePrompt.SetActive(false);
			if(isrequire)
			{
				mSpriteMark.enabled = false;
			}
			else
			{
				mSpriteMark.enabled = true;
			}
		}
		else
		{
			mSpriteMark.enabled = false;
		}
		#endregion
	}
	//==============================================
	
}
