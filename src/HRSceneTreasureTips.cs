/*
 * Shows a tips panel for one treasure item. After the base scene loads the prefab, OnInitSceneData
 * routes every collider's click to ClickUIButton and calls InitData. InitData finds the widgets by
 * object name, then InitTreasureTipsData fills them from the item held by HRLogicTips and its
 * matching entry from HRLogicBag. A TreasureTipsJudge decides which buttons show, and its BtnNum
 * then sets the padding of the button table. Two JALTENORWrapContent lists are set up: a two-page
 * big view whose centred page toggles the arrow sprites, and a right list of fetters rows filled
 * by UpdateItem. DealClickUIButton reads the fields set during init, so it depends on that init
 * having run first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;

public class HRSceneTreasureTips : GTScene
{
		#region 定义数据
		/// <summary>
		/// Selects which text GetPropertySynopsis builds; the RefiningProperty branch there is
		/// empty, so that value yields an empty string.
		/// </summary>
		private enum  SYNOPSISTYPE:int 
		{
				Synopsis=0,
				Property=1,
				RefiningProperty=2,
				UnlockProperty=3,
		};
		/// <summary>
		/// Appended after each stat entry in the Property text so every stat lands on its own line.
		/// </summary>
		private const string Linefeed = "\n";                                      //换行符
		private UILabel mLabelSceneName;				  					           //这个场景的名称
		private UILabel mLabelIconTreasureName;                                    //This titular treasure name
		private UILabel mLabelSynopsis;                                            //描诉
		private UILabel mLabelPropertySynopsis;                                    //属性描诉
		private UILabel mLabelRefiningPropertySynopsis;                            //Refining property description
		private UILabel mLabelUnlockPropertySynopsis;                              //Unlock property description
		private UILabel mLabelEquipQuaLevel;                                       //Equip the qualification level
		private UISprite mSpriteStar;						                       //星星级的
		private UISprite mSpriteRoleHead;                                          //Role head icon
		private UISprite mTextureTreasureIconBox;                                  //Treasure of the icon box
		private GameObject mBtnReplace;                                            //更换
		private GameObject mBtnUnload;                                             //卸下
		private GameObject mBtnRefining;                                           //提炼
		private GameObject mBtnStrengthen;                                         //强化
		private GameObject mBtnEnter;                                              //进入 || 关闭按钮
		private GameObject mBtnGoRaiders;                                          //去夺宝按钮
		private UITable mBtnTable;                                                 //Table button
		/// <summary>
		/// Eleven slots so that SpriteDiamond1 to SpriteDiamond10 map straight onto indexes 1 to
		/// 10; InitData never assigns slot 0, so it stays null.
		/// </summary>
		private UISprite[] mSpriteDiamond = new UISprite[11];                      //1-10个钻石
		private UISprite mSpriteRace;                                              //阵营state
		private UISprite mSpriteIdentity;                                          //身份state
		private UILabel mLabelIdentity;                                            //Identity state
		private UITexture mTextureTreasureIcon;									   //宝物的图标大icon
		private BoxCollider mNoviceBtnEnter;                                       //新手引导的碰撞器
		private UISprite mSpriteLeft;                                              //<
		private UISprite mSpriteRight;                                             //>
		private JALTENORWrapContent mWrapBigView;                                       //Big Img Wrap
		private JALTENORWrapContent mWrapRight;                                         //Right Member Wrap
		/// <summary>
		/// Filled in InitTreasureTipsData from HRXmlTips for the item's main id; UpdateItem indexes
		/// it with the wrap row index.
		/// </summary>
		private List<PublicClass.TreasureFattersData> mListFetters;                //Right a member
		//宝物数据类
		private PublicClass.EquipmentData mEquipmentData = new PublicClass.EquipmentData ();               //装备数据

		/// <summary>
		/// Replaced by the judge from HRLogicTips during init; its BtnNum is then raised or lowered
		/// by the button checks and read by AgainArrangementBtn.
		/// </summary>
		private PublicClass.TreasureTipsJudge mTreasureTipsJudge = new PublicClass.TreasureTipsJudge ();   //按钮显示的判断

		/// <summary>
		/// Replaced by the bag lookup for the shown EquipID; the code treats null as the item
		/// having no bag entry.
		/// </summary>
		private PublicClass.BagData mTreasureTipsAdvanced = new PublicClass.BagData ();                    //提升的宝物数据
		#endregion
		#region 初始化
		// 构造函数
		public HRSceneTreasureTips ()
		{
				
		}

		protected override void OnStart ()
		{
				base.OnStart ();
				if (DebugLogSwitch) {

				}
		}

		protected override void OnOnDestroy ()
		{
				base.OnOnDestroy ();
				// Stops coroutines started on this component so none keep running after the scene
				// is destroyed.
				StopAllCoroutines ();
		}

		protected override void OnUpdate ()
		{
				base.OnUpdate ();
		}

		protected override void OnLateUpdate ()
		{
				base.OnLateUpdate ();
		}

		protected override void OnSecondUpdate ()
		{
				base.OnSecondUpdate ();
		}

		protected override void OnClickUIButton (GameObject click)
		{
				base.OnClickUIButton (click);
				// The base handler runs first, then this scene's own name-based dispatch.
				DealClickUIButton (click);
		}

		// 刷新数据
		protected override void OnRefreshData ()
		{
				base.OnRefreshData ();
		}
		#endregion
		#region 加载数据

		protected override void OnInitScenePath ()
		{
				base.OnInitScenePath ();
				// Prefab the base scene loads as mUI for this panel.
				SetScenePath ("UI/MainUI/PanelTreasureTips.prefab");
		}

		protected override void OnInitMsgData ()
		{
				base.OnInitMsgData ();
				// The observer is added before the post below, so this scene is already registered
				// when ReturnUITreasureTipsBack is sent with itself as sender.
				RegisterMessage ();
				NotificationCenter.DefaultCenter ().PostNotification (this, "ReturnUITreasureTipsBack");
		}

		protected override void OnInitSceneData ()
		{
				base.OnInitSceneData ();
				if (this.mUI != null) {
						// Passing true also collects colliders on inactive children, so hidden
						// buttons are wired too.
						BoxCollider[] boxs = this.mUI.GetComponentsInChildren<BoxCollider> (true);
						foreach (BoxCollider box in boxs) {
								UIEventListener ul = UIEventListener.Get (box.gameObject);
								ul.onClick = ClickUIButton;
								// The enter button's collider is kept, and its transform and size
								// are handed to the novice guide for guide 1066.
								if (box.gameObject.name == "E_BtnEnter") {
										this.mNoviceBtnEnter = box;
										HRLogicNoviceGuide.GetInstance ().ShowNoviceGuide (1066, this.mNoviceBtnEnter.transform, this.mNoviceBtnEnter.size, false, true);
								}
						}
						// Runs after every collider has its click listener, and only when the
						// prefab instance exists.
						InitData (mUI);
				}
		}
		#endregion
		#region 消息处理
		// 注册消息
		private void RegisterMessage ()
		{
				NotificationCenter.DefaultCenter ().AddObserver (this, "ReturnUITreasureTipsBack");
		}

		// 返回主UI
		private void ReturnUITreasureTipsBack (Notification ev)
		{
				SetMsgOverFlag (true);
		}
		#endregion
		#region 自定义方法
		/// <summary>
		/// 初始化数据,查找窗口中的所有组件
		/// </summary>
		/// <param name="ui">窗体</param>
		private void InitData (GameObject ui)
		{
				// When ui is null the widget lookup is skipped, but InitTreasureTipsData below
				// still runs.
				if (ui != null) {
						UILabel[] labels = ui.GetComponentsInChildren<UILabel> (true);
						foreach (UILabel label in labels) {
								// LabelTreasureName is skipped on purpose, so it is never bound to
								// a field.
								if (label.gameObject.name == "LabelTreasureName") {
										continue;
								}
								if (label.gameObject.name == "LabelIconTreasureName") {
										this.mLabelIconTreasureName = label;
								} else if (label.gameObject.name == "LabelSynopsis") {
										this.mLabelSynopsis = label;
								} else if (label.gameObject.name == "LabelPropertySynopsis") {
										this.mLabelPropertySynopsis = label;
								} else if (label.gameObject.name == "LabelRefiningPropertySynopsis") {
										this.mLabelRefiningPropertySynopsis = label;
								} else if (label.gameObject.name == "LabelUnlockPropertySynopsis") {
										this.mLabelUnlockPropertySynopsis = label;
								} else if (label.gameObject.name == "LabelSceneName") {
										this.mLabelSceneName = label;
								} else if (label.gameObject.name == "LabelEquipQuaLevel") {
										this.mLabelEquipQuaLevel = label;
								} else if (label.gameObject.name == "LabelIdentity") {
										this.mLabelIdentity = label;
								}
						}
						UISprite[] sprites = ui.GetComponentsInChildren<UISprite> (true);
						foreach (UISprite sprite in sprites) {
								// Each sprite's name is tested against all ten diamond names. The
								// icon box test sits inside this loop, so a matching box sprite is
								// assigned again on every pass.
								for(int i=1;i<11;i++)
								{
										// For example, a sprite named SpriteDiamond3 is stored in
										// slot 3.
										if(sprite.gameObject.name == string.Format("SpriteDiamond{0}",i.ToString()))
										{
												this.mSpriteDiamond[i] = sprite;
										}
										else if(sprite.gameObject.name == "TextureTreasureIconBox")
										{
												this.mTextureTreasureIconBox = sprite;
										}
								}
								if (sprite.gameObject.name == "SpriteStar") {
										this.mSpriteStar = sprite;
								} else if (sprite.gameObject.name == "SpriteRace") {
										this.mSpriteRace = sprite;
								} else if (sprite.gameObject.name == "SpriteIdentity") {
										this.mSpriteIdentity = sprite;
								}
						}
						// Buttons are found through Transform so that the GameObject itself is
						// stored, including inactive ones.
						Transform[] transforms = ui.GetComponentsInChildren<Transform>(true);
						foreach(Transform tra in transforms)
						{
								if(tra.gameObject.name == "A_BtnReplace")
								{
										this.mBtnReplace = tra.gameObject;
								}
								else if(tra.gameObject.name == "B_BtnUnload")
								{
										this.mBtnUnload = tra.gameObject;
								}
								else if(tra.gameObject.name == "C_BtnRefining")
								{
										this.mBtnRefining = tra.gameObject;
								}
								else if(tra.gameObject.name == "D_BtnStrengthen")
								{
										this.mBtnStrengthen = tra.gameObject;
								}
								else if(tra.gameObject.name == "E_BtnEnter")
								{
										this.mBtnEnter = tra.gameObject;
								}
								else if(tra.gameObject.name == "F_BtnGoRaiders")
								{
										this.mBtnGoRaiders = tra.gameObject;
								}
						}
						// Without the true argument only active tables are searched, so
						// GroupTableButton must be active in the prefab to be found.
						UITable[] uitalbes = ui.GetComponentsInChildren<UITable> ();
						foreach (UITable tables in uitalbes) {
								if (tables.gameObject.name == "GroupTableButton") {
										this.mBtnTable = tables;
								}
						}
						// Searches mUI rather than the ui parameter; the only caller passes mUI,
						// so both point to the same object.
						UITexture[] uitextures = mUI.GetComponentsInChildren<UITexture> (true);
						foreach (UITexture uitex in uitextures) {
								if (uitex.gameObject.name == "TextureTreasureIcon") {
										this.mTextureTreasureIcon = uitex;
								}
						}
						// Arrows and wrap lists are fetched by fixed paths relative to the prefab
						// root.
						mSpriteLeft = PublicFunction.GetComponentByLocalPath<UISprite> (mUI, "GroupPublic/SpriteLeft");
						mSpriteRight = PublicFunction.GetComponentByLocalPath<UISprite> (mUI, "GroupPublic/SpriteRight");
						mWrapBigView = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent> (mUI, "PanelView/Items");
						mWrapRight = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent> (mUI, "PanelView/Items/GroupRight/PanelMilitary/Items");
				}
				// Fills all widgets from the current tips and bag data; it needs the lookups above
				// to have run first.
				InitTreasureTipsData();
		}
		/// <summary>
		/// 初始化宝物信息
		/// </summary>
		private void InitTreasureTipsData()
		{
				// Reads the item chosen for display and the button judge prepared by HRLogicTips
				// before this scene opened.
				this.mEquipmentData = HRLogicTips.GetInstance().GetShowTreasuredata();
				this.mTreasureTipsJudge = HRLogicTips.GetInstance().GetTreasureTipsJudge();
				//获取Bag中的对应Id宝物数据(如是强化、提炼的）
				this.mTreasureTipsAdvanced = HRLogicBag.GetHRLogicBag().GetOneBag2Data(this.mEquipmentData.EquipID);
				// Both stay 0 unless Place is 5, which gives role 16 and camp 15, or Place is 6,
				// which swaps them to 15 and 16.
				int roleType = 0;
				int campType = 0;
				if(mEquipmentData.Place == 5)
				{
						roleType = 16;
						campType = 15;
				}
				else if(mEquipmentData.Place == 6)
				{
						roleType = 15;
						campType = 16;
				}
				HRSceneManager.GetInstance ().SetPublicCampType (mSpriteRace, campType);
				HRSceneManager.GetInstance().SetPublicIconType(mSpriteIdentity,mLabelIdentity, roleType);
				// The star sprite is widened by 36 per star level; for example, level 3 gives a
				// width of 108.
				this.mSpriteStar.width = this.mEquipmentData.EquipSTARlEVEL*36;
				//如果是精加工过的
				if(this.mTreasureTipsAdvanced != null)
				{
						//已精加工过的主Id,宝石的钻石之数特殊处理
						if(!(this.mEquipmentData.EquipMainId == 15006 ||this.mEquipmentData.EquipMainId == 15013 || mEquipmentData.EquipMainId == 14006 || mEquipmentData.EquipMainId == 14013 || mEquipmentData.EquipMainId == 16000)
						   && this.mEquipmentData.EquipSTARlEVEL >= 4)
						{
								// Only for bag items of at least 4 stars whose main id is not one
								// of the five listed. The current diamond level's refine row
								// supplies the value shown, and the next level's row chooses
								// between the HP and attack labels.
								PublicClass.BagRefine oneBagForMainId = HRXmlProps.GetInstance().GetRefineDataForID(this.mEquipmentData.EquipMainId,mTreasureTipsAdvanced.DiamondsLv);
								// index is 1 below level 10 and 0 at level 10 or above. For
								// example, DiamondsLv 3 reads row 4, while DiamondsLv 10 reads row
								// 10 again.
								int index =0;
								if(mTreasureTipsAdvanced.DiamondsLv >= 10)
								{
										index= 0;
								}
								else
								{
										index = 1;
								}
								PublicClass.BagRefine oneBagForMainId1 = HRXmlProps.GetInstance().GetRefineDataForID(this.mEquipmentData.EquipMainId,mTreasureTipsAdvanced.DiamondsLv+index);
								// At diamond level 0 the text shows "0", using the label picked
								// from the level-1 row.
								if(mTreasureTipsAdvanced.DiamondsLv == 0 )
								{
										if(oneBagForMainId1.AppHP > 0)
										{
												this.mLabelRefiningPropertySynopsis.text = PLocalization.Localize("UITipsLabelHP").Replace("{0}","0");
										}
										else
										{
												this.mLabelRefiningPropertySynopsis.text = PLocalization.Localize("UITipsLabelAtk").Replace("{0}","0");
										}
								}
								else
								{
										if(oneBagForMainId1.AppHP > 0)
										{
												this.mLabelRefiningPropertySynopsis.text = PLocalization.Localize("UITipsLabelHP").Replace("{0}",oneBagForMainId.AppHP.ToString());
										}
										else
										{
												this.mLabelRefiningPropertySynopsis.text = PLocalization.Localize("UITipsLabelAtk").Replace("{0}",oneBagForMainId.AppAtk.ToString());
										}
								}
								// Diamonds above the current level get the sprite label_102_15;
								// for example, DiamondsLv 3 resets slots 10 down to 4.
								for(int i = 10;i>mTreasureTipsAdvanced.DiamondsLv; i--)
								{
									 HRSceneManager.GetInstance().SetUISpriteName(this.mSpriteDiamond[i],"label_102_15");
									 this.mSpriteDiamond[i].MakePixelPerfect();
								}
						}
				}
				//Display the button according to the state of
				if(mTreasureTipsJudge.EnterBtn == 2)
				{
						// An EnterBtn value of 2 adds one to BtnNum; the enter button is made
						// active in both branches.
						this.mTreasureTipsJudge.BtnNum +=1;
						this.mBtnEnter.SetActive(true);
				}
				else
				{
						this.mBtnEnter.SetActive(true);
				}
				// A value of 2 hides refining. For items under 4 stars, with EquipID 0, or with a
				// listed main id, all ten diamonds are reset.
				if(mTreasureTipsJudge.RefiningBtn == 2)
				{
						if(this.mEquipmentData.EquipSTARlEVEL < 4 || this.mEquipmentData.EquipID == 0 || this.mEquipmentData.EquipMainId == 15006 || this.mEquipmentData.EquipMainId == 15013 || mEquipmentData.EquipMainId == 14006 || mEquipmentData.EquipMainId == 14013 || mEquipmentData.EquipMainId == 16000)
						{
								for(int i = 10;i>0; i--)
								{
									 HRSceneManager.GetInstance().SetUISpriteName(this.mSpriteDiamond[i],"label_102_15");
									 this.mSpriteDiamond[i].MakePixelPerfect();
								}
						}
						this.mBtnRefining.SetActive(false);
				}
				else
				{
						if(this.mEquipmentData.EquipSTARlEVEL < 4 || this.mEquipmentData.EquipID == 0 || this.mEquipmentData.EquipMainId == 15006 || this.mEquipmentData.EquipMainId == 15013 || mEquipmentData.EquipMainId == 14006 || mEquipmentData.EquipMainId == 14013 || mEquipmentData.EquipMainId == 16000)
						{
								// Otherwise, for the same kinds of items, only the diamonds above
								// the bag entry's DiamondsLv are reset.
								for(int i = 10;i>this.mTreasureTipsAdvanced.DiamondsLv; i--)
								{
									 HRSceneManager.GetInstance().SetUISpriteName(this.mSpriteDiamond[i],"label_102_15");
									 this.mSpriteDiamond[i].MakePixelPerfect();
								}
						}
						this.mBtnRefining.SetActive(true);
				}
				// For each judge flag, a value of 2 hides its button and any other value shows it.
				if(mTreasureTipsJudge.ReplaceBtn == 2)
				{
						this.mBtnReplace.SetActive(false);
				}
				else
				{
						this.mBtnReplace.SetActive(true);
				}
				if(mTreasureTipsJudge.StrengthenBtn == 2)
				{
						this.mBtnStrengthen.SetActive(false);
				}
				else
				{
						this.mBtnStrengthen.SetActive(true);
				}
				if(mTreasureTipsJudge.UnloadBtn == 2)
				{
						this.mBtnUnload.SetActive(false);
				}
				else
				{
						// Here BtnNum drops by one when the flag is not 2, while the unload button
						// stays hidden in both branches.
						this.mTreasureTipsJudge.BtnNum -=1;
						this.mBtnUnload.SetActive(false);
				}
				if(mTreasureTipsJudge.EnterIndiana == 2)
				{
						this.mBtnGoRaiders.SetActive(false);
				}
				else
				{
						this.mBtnGoRaiders.SetActive(true);
				}
				//loading scene name
				this.mLabelSceneName.text =PLocalization.Localize("UITreasureTipsSceneName");
				//loading name
				this.mLabelIconTreasureName.text =this.mEquipmentData.EquipName;
				//loading quality
				this.mLabelEquipQuaLevel.text = this.mEquipmentData.EquipQuaLevel.ToString();
				//Load picture
				HRSceneManager.GetInstance().SetPublicCardImage(mTextureTreasureIcon,mEquipmentData.ImageID,1f);
				// The icon frame is set from the item's Quality; the large icon above uses ImageID
				// at scale 1.
				HRSceneManager.GetInstance().SetEquipCardPanel(mTextureTreasureIconBox,mEquipmentData.Quality);
				//加载描诉
				this.mLabelSynopsis.text = GetPropertySynopsis(SYNOPSISTYPE.Synopsis,this.mEquipmentData);
				//加载描诉属性（判断BagData存在吗）
				if(this.mTreasureTipsAdvanced != null)
				{
						// A bag entry's own GoodsText is used instead of the stat list built from
						// the table data.
						this.mLabelPropertySynopsis.text = this.mTreasureTipsAdvanced.GoodsText;
				}
				else
				{
						this.mLabelPropertySynopsis.text = GetPropertySynopsis(SYNOPSISTYPE.Property,this.mEquipmentData);
				}
				//加载解锁的属性描诉
				this.mLabelUnlockPropertySynopsis.text = GetPropertySynopsis(SYNOPSISTYPE.UnlockProperty, this.mEquipmentData);
				//加载右Wrap数据列表
				AgainArrangementBtn ();
				//Init Left Wrap and Center callback,if u need Change Left Wrap Item Please To Logic Set maxNum
				this.mWrapBigView.maxNum = 2;
				// Each time a page is centred, CenterBack updates the arrow sprites.
				this.mWrapBigView.centerCallback = new UIEventListener.VoidDelegate (CenterBack);
				// The big view holds 2 pages, as set by maxNum just above.
				this.mWrapBigView.Reset (false, true);
				//Init right Wrap 
				this.mListFetters = HRXmlTips.GetInstance ().GetTipsFattersDataList (this.mEquipmentData.EquipMainId);
				// An empty fetters list still gets one row, so UpdateItem can show the "no
				// fetters" message in it.
				if (this.mListFetters.Count > 0) {
						this.mWrapRight.maxNum = this.mListFetters.Count;
				} else {
						this.mWrapRight.maxNum = 1;
				}
				// The callback is set and first is reset to 0 before Reset, so the rebuilt rows
				// start at list index 0.
				this.mWrapRight.updateItemCallback = UpdateItem;
				this.mWrapRight.first = 0;
				this.mWrapRight.Reset (false, true);
				// The view starts on page 0, so the arrows match what CenterBack sets for "0".
				this.mSpriteLeft.gameObject.SetActive (false);
				this.mSpriteRight.gameObject.SetActive (true);
		}

		/// <summary>
		/// Called by mWrapRight for each row it lays out, with the list index; the child paths
		/// ending in 1 are the row's name, text, frame and icon widgets.
		/// </summary>
		private void UpdateItem (GameObject item, int index)
		{
				UILabel itemLabelName = PublicFunction.GetComponentByLocalPath<UILabel> (item, "LabelFettersName1");
				UILabel itemLabelContent = PublicFunction.GetComponentByLocalPath<UILabel> (item, "LabelFettersSay1");
				UISprite itemIconBox = PublicFunction.GetComponentByLocalPath<UISprite> (item, "SpriteBox1");
				UISprite itemIcon = PublicFunction.GetComponentByLocalPath<UISprite> (item, "SpriteImage1");
				// With no fetters only the name label is set, to a localized message inside an
				// NGUI colour tag; the other widgets are left as they are.
				if (this.mListFetters.Count <= 0) {
						itemLabelName.text = string.Format ("[FF00FF]{0}", PLocalization.Localize ("UIMainUITreasureDataTipsNOFetters"));
				} else {
						// index stays within the list because maxNum was set to its Count.
						PublicClass.TreasureFattersData data = this.mListFetters [index];
						//武将数据
						PublicClass.MilitaryGeneralData generalData =HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(data.MilitaryId);
						//在故事中副将的名字（如果玩家上阵了 则显示自己的名字)
						string correlationName = HRXmlMilitaryGeneral.GetInstance ().GetCorrelationNameForID (data.FattersId);
						// The name label gets the correlation name looked up by FattersId, not by
						// the general id.
						itemLabelName.text = correlationName;
						// The content text is the general's name followed directly by the fetters
						// text.
						itemLabelContent.text = generalData.Name + data.FattersContent;
						//如果是名将军传
						PublicClass.MilitaryGeneralData whereGenera = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral ().GetMilitaryGeneralFormWhereIds (mEquipmentData.WhereId);
						// Checks whether the fetters general is the one at the item's WhereId. The
						// two branches make the same calls and differ only in the final true or
						// false passed to SetPublicIconImage.
						if (data.MilitaryId.Equals (whereGenera.GeneralId)) {
								//是否武将戴装备
								if (data.MilitaryId > 99990) {
										PublicClass.ROLESEXTYPE type = PublicClass.ROLESEXTYPE.Boy;
										if (data.MilitaryId == 99999) {
												type = PublicClass.ROLESEXTYPE.Boy;
										} else if (data.MilitaryId == 99998) {
												type = PublicClass.ROLESEXTYPE.Girl;
										}
										HRSceneManager.GetInstance ().SetPublicIconImage (data.MilitaryId, itemIcon, HRLogicRole.GetInstance ().GetRoleIconImageId (type, HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral ().GetMilitaryGeneralFormWhereIds (1).Star), itemIconBox, HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral ().GetMilitaryGeneralFormWhereIds (1).Star - 1, true);
										// Resets the icon tint to opaque white after the image is
										// set.
										itemIcon.color = new Color (1, 1, 1);
								} else {
										// Other generals use the row's IconId, with the frame
										// index equal to the quality from HRLogicTips minus 1.
										HRSceneManager.GetInstance ().SetPublicIconImage (data.MilitaryId, itemIcon, data.IconId, itemIconBox, HRLogicTips.GetInstance ().GetPropsQualityForID (data.MilitaryId) - 1, true);
										itemIcon.color = new Color (1, 1, 1);
								}
						} else {
								//是否武将戴装备
								if (data.MilitaryId > 99990) {
										PublicClass.ROLESEXTYPE type = PublicClass.ROLESEXTYPE.Boy;
										if (data.MilitaryId == 99999) {
												type = PublicClass.ROLESEXTYPE.Boy;
										} else if (data.MilitaryId == 99998) {
												type = PublicClass.ROLESEXTYPE.Girl;
										}
										// Same as the match branch above, except the final flag is
										// false.
										HRSceneManager.GetInstance ().SetPublicIconImage (data.MilitaryId, itemIcon, HRLogicRole.GetInstance ().GetRoleIconImageId (type, HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral ().GetMilitaryGeneralFormWhereIds (1).Star), itemIconBox, HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral ().GetMilitaryGeneralFormWhereIds (1).Star - 1, false);
										itemIcon.color = new Color (1, 1, 1);
								} else {
										// Same as the match branch above, except the final flag is
										// false.
										HRSceneManager.GetInstance ().SetPublicIconImage (data.MilitaryId, itemIcon, data.IconId, itemIconBox, HRLogicTips.GetInstance ().GetPropsQualityForID (data.MilitaryId) - 1, false);
										itemIcon.color = new Color (1, 1, 1);
								}
						}
				}
		}

		/// <summary>
		/// Only items named "0" and "1" change the arrows; on any other name they keep their
		/// current state.
		/// </summary>
		private void CenterBack (GameObject Obj)
		{
				//Display < >
				if (Obj.name.Equals ("0")) {
						this.mSpriteLeft.gameObject.SetActive (false);
						this.mSpriteRight.gameObject.SetActive (true);
				}
				if (Obj.name.Equals ("1")) {
						this.mSpriteLeft.gameObject.SetActive (true);
						this.mSpriteRight.gameObject.SetActive (false);
				}
		}
		/// <summary>
		/// 获取界面上对应的描诉
		/// </summary>
		/// <returns>对应的描诉</returns>
		/// <param name="type">基本的描诉,如果为单一属性的内容</param>
		/// <param name="data">对应的宝物数据</param>
		private string GetPropertySynopsis(SYNOPSISTYPE type, PublicClass.EquipmentData data)
		{
				// Starts empty, so types with no matching branch, and a missing unlock row, return
				// an empty string.
				string strSynopsis=string.Empty;
				if (type == SYNOPSISTYPE.Synopsis) {
						strSynopsis = data.Depict;
				} else if (type == SYNOPSISTYPE.Property) {
						if (data.Atk != 0) {
								// Each nonzero stat adds its localized template filled with the
								// value, then four spaces, then the line feed inside a colour tag
								// closed by [-]. For example, Atk 120 adds the Atk template with
								// "120", followed by "    [00FF00]\n[-]".
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelAtk"), data.Atk.ToString ()), Linefeed);//Attack
						}
						if (data.Def != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelDef"), data.Def.ToString ()), Linefeed);//Armor
						}
						if (data.MagDef != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelMagDef"), data.MagDef.ToString ()), Linefeed);//Defense
						}
						if (data.HP != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelHP"), data.HP.ToString ()), Linefeed);//Health
						}
						if (data.AppAtk1 != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelAppAtk1"), data.AppAtk1.ToString ()), Linefeed);//Addition Attack
						}
						if (data.AppHP1 != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelAppHP1"), data.AppHP1.ToString ()), Linefeed);//Additional Health
						}
						if (data.ApHeal != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelApHeal"), data.ApHeal.ToString ()), Linefeed);//Additional Return
						}
						if (data.Block != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelBlock"), data.Block.ToString ()), Linefeed);//Block
						}
						if (data.DeBlock != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelDeBlock"), data.DeBlock.ToString ()), Linefeed);//Anti blocking
						}
						if (data.Crit != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelCrit"), data.Crit.ToString ()), Linefeed);//Critical
						}
						if (data.DeCrit != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelDeCrit"), data.DeCrit.ToString ()), Linefeed);//Anti critical
						}
						if (data.HIT != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelHIT"), data.HIT.ToString ()), Linefeed);//Hit
						}
						if (data.Dod != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelDod"), data.Dod.ToString ()), Linefeed);//Dodge
						}
						if (data.Exp != 0) {
								strSynopsis += string.Format ("{0}    [00FF00]{1}[-]", string.Format (PLocalization.Localize ("UITipsLabelExp"), data.Exp.ToString ()), Linefeed);//Additional experience
						}
				} else if (type == SYNOPSISTYPE.RefiningProperty) {

				} else if (type == SYNOPSISTYPE.UnlockProperty) {
						// Unlock stats come from HRXmlTips by main id; when no row exists, the
						// empty string is returned.
						PublicClass.TreasureUnlock dataUnlock = HRXmlTips.GetInstance().GetTreasureUnlock(data.EquipMainId);
						if (dataUnlock == null) {
						} else {
							// Each nonzero unlock stat is added in turn. It counts as open when a
							// bag entry exists with GoodsLv of at least 20 here, or 40 for the
							// later stats. Open lines use [782800]; locked lines use [999999] and
							// also append the unlock-level text.
							if(dataUnlock.Hp20 != 0)
							{
								//如果开放
								if(mTreasureTipsAdvanced != null && mTreasureTipsAdvanced.GoodsLv >= 20)
								{
										// The colour tag is put in front of the whole text built
										// so far, not in front of the new line. After two entries,
										// for example, the text starts with the second tag,
										// followed by the first.
										strSynopsis = string.Format("[782800]{0}{1}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelAppHP1"),dataUnlock.Hp20.ToString()));
								}
								else
								{
										strSynopsis = string.Format("[999999]{0}{1}{2}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelAppHP1"),dataUnlock.Hp20.ToString()),string.Format(PLocalization.Localize("UITipsLabelTreasureUnlockLevel"),"20"));
								}
							}
							if(dataUnlock.Atk20 != 0)
							{
									if(mTreasureTipsAdvanced != null && mTreasureTipsAdvanced.GoodsLv >= 20)
									{
											strSynopsis = string.Format("[782800]{0}{1}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelAppAtk1"),dataUnlock.Atk20.ToString()));
									}
									else
									{
											strSynopsis = string.Format("[999999]{0}{1}{2}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelAppAtk1"),dataUnlock.Atk20.ToString()),string.Format(PLocalization.Localize("UITipsLabelTreasureUnlockLevel"),"20"));
									}
							}
							if(dataUnlock.dmg20 != 0)
							{
									if(mTreasureTipsAdvanced != null && mTreasureTipsAdvanced.GoodsLv >= 20)
									{
											strSynopsis = string.Format("[782800]{0}{1}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelReDMG"),dataUnlock.dmg20.ToString()));
									}
									else
									{
											strSynopsis = string.Format("[999999]{0}{1}{2}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelReDMG"),dataUnlock.dmg20.ToString()),string.Format(PLocalization.Localize("UITipsLabelTreasureUnlockLevel"),"20"));
									}
							}
							if(dataUnlock.Redmg20 != 0)
							{
									if(mTreasureTipsAdvanced != null && mTreasureTipsAdvanced.GoodsLv >= 20)
									{
											strSynopsis = string.Format("[782800]{0}{1}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelReMagDMG"),dataUnlock.Redmg20.ToString()));
									}
									else
									{
											strSynopsis = string.Format("[999999]{0}{1}{2}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelReMagDMG"),dataUnlock.Redmg20.ToString()),string.Format(PLocalization.Localize("UITipsLabelTreasureUnlockLevel"),"20"));
									}
							}
							// From here on the threshold is level 40, and the locked text is
							// filled with "40" instead of "20".
							if(dataUnlock.Blok40 != 0)
							{
									if(mTreasureTipsAdvanced != null && mTreasureTipsAdvanced.GoodsLv >= 40)
									{
											strSynopsis = string.Format("[782800]{0}{1}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelBlock"),dataUnlock.Blok40.ToString()));
									}
									else
									{
											strSynopsis = string.Format("[999999]{0}{1}{2}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelBlock"),dataUnlock.Blok40.ToString()),string.Format(PLocalization.Localize("UITipsLabelTreasureUnlockLevel"),"40"));
									}
							}
							if(dataUnlock.Crit40 != 0)
							{
									if(mTreasureTipsAdvanced != null && mTreasureTipsAdvanced.GoodsLv >= 40)
									{
											strSynopsis = string.Format("[782800]{0}{1}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelCrit"),dataUnlock.Crit40.ToString()));
									}
									else
									{
											strSynopsis = string.Format("[999999]{0}{1}{2}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelCrit"),dataUnlock.Crit40.ToString()),string.Format(PLocalization.Localize("UITipsLabelTreasureUnlockLevel"),"40"));
									}
							}
							if(dataUnlock.DeBlok40 != 0)
							{
									if(mTreasureTipsAdvanced != null && mTreasureTipsAdvanced.GoodsLv >= 40)
									{
											strSynopsis = string.Format("[782800]{0}{1}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelDeBlock"),dataUnlock.DeBlok40.ToString()));
									}
									else
									{
											strSynopsis = string.Format("[999999]{0}{1}{2}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelDeBlock"),dataUnlock.DeBlok40.ToString()),string.Format(PLocalization.Localize("UITipsLabelTreasureUnlockLevel"),"40"));
									}
							}
							if(dataUnlock.DeCrit40 != 0)
							{
									if(mTreasureTipsAdvanced != null && mTreasureTipsAdvanced.GoodsLv >= 40)
									{
											strSynopsis = string.Format("[782800]{0}{1}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelDeCrit"),dataUnlock.DeCrit40.ToString()));
									}
									else
									{
											strSynopsis = string.Format("[999999]{0}{1}{2}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelDeCrit"),dataUnlock.DeCrit40.ToString()),string.Format(PLocalization.Localize("UITipsLabelTreasureUnlockLevel"),"40"));
									}
							}
							if(dataUnlock.Dod40 != 0)
							{
									if(mTreasureTipsAdvanced != null && mTreasureTipsAdvanced.GoodsLv >= 40)
									{
											strSynopsis = string.Format("[782800]{0}{1}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelDod"),dataUnlock.Dod40.ToString()));
									}
									else
									{
											strSynopsis = string.Format("[999999]{0}{1}{2}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelDod"),dataUnlock.Dod40.ToString()),string.Format(PLocalization.Localize("UITipsLabelTreasureUnlockLevel"),"40"));
									}
							}
							if(dataUnlock.Heal40 != 0)
							{
									if(mTreasureTipsAdvanced != null && mTreasureTipsAdvanced.GoodsLv >= 40)
									{
											strSynopsis = string.Format("[782800]{0}{1}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelApHeal"),dataUnlock.Heal40.ToString()));
									}
									else
									{
											strSynopsis = string.Format("[999999]{0}{1}{2}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelApHeal"),dataUnlock.Heal40.ToString()),string.Format(PLocalization.Localize("UITipsLabelTreasureUnlockLevel"),"40"));
									}
							}
							if(dataUnlock.Hit40 != 0)
							{
									if(mTreasureTipsAdvanced != null && mTreasureTipsAdvanced.GoodsLv >= 40)
									{
											strSynopsis = string.Format("[782800]{0}{1}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelHIT"),dataUnlock.Hit40.ToString()));
									}
									else
									{
											strSynopsis = string.Format("[999999]{0}{1}{2}\n", strSynopsis,string.Format(PLocalization.Localize("UITipsLabelHIT"),dataUnlock.Hit40.ToString()),string.Format(PLocalization.Localize("UITipsLabelTreasureUnlockLevel"),"40"));
									}
							}
						}
				}
				// Returns Depict for Synopsis, the stat lines for Property, the unlock lines for
				// UnlockProperty, or empty otherwise.
				return strSynopsis;
		}
		/// <summary>
		/// 按钮的重排适应
		/// </summary>
		private void AgainArrangementBtn()
		{
				// BtnNum from 1 to 4 sets padding.x to 310, 105, 42 or 10, so fewer buttons are
				// spaced wider. Any other count returns before Reposition, leaving the layout as
				// it was.
				switch(this.mTreasureTipsJudge.BtnNum)
				{
				case 1:this.mBtnTable.padding.x = 310;break;
				case 2:this.mBtnTable.padding.x = 105;break;
				case 3:this.mBtnTable.padding.x = 42;break;
				case 4:this.mBtnTable.padding.x = 10;break;
				default:return;
				}
				this.mBtnTable.Reposition ();
		}

		/// <summary>
		/// 处理点击事件
		/// </summary>
		/// <param name="click">点击的gameObject</param>
		private void DealClickUIButton(GameObject click)
		{
				if (DebugLogSwitch) {
						Debug.Log (string.Format ("Click={0}", click.name));
				}
				// Replace asks for the equipment list through a notification and then closes this
				// panel.
				if(click.name.Equals("A_BtnReplace"))
				{
						NotificationCenter.DefaultCenter().PostNotification(this,"OpenEquipmentList");
						GTSceneManager.GetInstance().DestoryScene(this);
				}
				else if(click.name.Equals("C_BtnRefining"))
				{
						// Refining needs main role level 34, then GoodsStar above 3 and
						// GoodsQuality above 5, then DiamondsLv below 10. Each failure shows its
						// own warning; for example, level 40, star 4, quality 6 and DiamondsLv 10
						// shows Error13.
						if(HRLogicRole.GetInstance().GetMainRoleData().Level >= 34)
						{
								if(this.mTreasureTipsAdvanced.GoodsStar >3 && this.mTreasureTipsAdvanced.GoodsQuality >5)
								{
										if(this.mTreasureTipsAdvanced.DiamondsLv >= 10)
										{
												HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError13"));
										}
										else
										{
												// The item id is stored in the bag logic before the
												// advanced scene opens; this panel is then
												// destroyed.
												HRLogicBag.GetHRLogicBag().SetMainBagRefiningId(mEquipmentData.EquipID);
												HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBagTreasureAdvanced),PANELTYPE.PanelBoxNoEffect,true);
												GTSceneManager.GetInstance().DestoryScene(this);
										}
								}
								else
								{
										HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError1"));
								}
				
				}
						else
						{
								HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError14"));
						}
				}
				else if(click.name.Equals ("D_BtnStrengthen"))
				{
						// Strengthening opens only below GoodsLv 40, after storing the item id for
						// the strengthen scene; at 40 or above a warning is shown.
						if(this.mTreasureTipsAdvanced.GoodsLv <40)
						{
								HRLogicBag.GetHRLogicBag().SetMainBagStrengthenId(mEquipmentData.EquipID);
								HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBagTreasureStrengthen),PANELTYPE.PanelBoxNoEffect,true);
								GTSceneManager.GetInstance().DestoryScene(this);
						}
						else
						{
								HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError2"));
						}
				}
				else if(click.name.Equals ("E_BtnEnter") || click.name.Equals("BtnClose"))
				{
						// Enter and close share one path: end the novice guide, post
						// StartMainUINoviceTask, then destroy this scene.
						HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
						NotificationCenter.DefaultCenter ().PostNotification (this, "StartMainUINoviceTask");
						GTSceneManager.GetInstance ().DestoryScene (this);
				}
				else if(click.name.Equals ("F_BtnGoRaiders"))
				{
						// The type flag and the item's main id are set on the Indiana logic before
						// HRSceneIndiana is shown.
						HRLogicIndiana.GetHRLogicIndiana().SetIndianaType(true);
						HRLogicIndiana.GetHRLogicIndiana().SetMainIndianaId(mEquipmentData.EquipMainId);
						HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIndiana),PANELTYPE.PanelBoxNoEffect,true);
						GTSceneManager.GetInstance().DestoryScene(this);
				}
		}
	#endregion
}
