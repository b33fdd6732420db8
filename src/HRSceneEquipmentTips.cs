/*
 * Shows a tooltip panel for one equipment item, with its stats, suit bonuses and action buttons.
 * The prefab is chosen from a flag in HRLogicTips. Once it loads, InitData finds the widgets by
 * their GameObject names. InitEquipmentTipsData then fills them from the equipment data and button
 * judge in HRLogicTips, and sets button spacing from the judge's button count. Clicks on any
 * BoxCollider go to DealClickUIButton, which matches the clicked object's name. Each button it
 * handles opens another scene or posts a notification, and each one destroys this scene.
 */
using UnityEngine;
using ZalveFen;
using System;
using PublicClass;

/// <summary>
/// 装备界面
/// </summary>
public class HRSceneEquipmentTips : GTScene
{
    #region 全局数据
    /// <summary>
    /// Picks which text GetPropertySynopsis builds: the description, the full stat block, or the
    /// per-level strengthen increments.
    /// </summary>
    private enum SYNOPSISTYPE
    {
        Synopsis,
        Property,
        PropertyAdd
    }

    /// <summary>
    /// OnInitScenePath uses the suit prefab when HRLogicTips reports suit equipment and the plain
    /// prefab otherwise. InitData needs the widget names to match in both.
    /// </summary>
    private string mPrefabName = "UI/MainUI/PanelEquipmentTips.prefab";
    private string mSuitPrefabName = "UI/MainUI/PanelEquipmentTipsSuit.prefab";

    /// <summary>
    /// The width and height of these two sprites are scaled by the star level, so the decoration
    /// grows with the number of stars.
    /// </summary>
    private UISprite mSpriteStar;                        //装饰背景
    private UISprite mSpriteStar1;                     //装饰背景
    private UILabel mLabelSceneName;               //主界面名字
    private UILabel mLabelEquipmentName;        //装备名
    private UILabel mLabelSynopsis;                  //装备详情
    private UILabel mLabelPropertySynopsis;       //装备属性
    private UILabel mLabelLevel;                        //强化等级
    private UILabel mLabelEachlevelPropertyAddSynopsis;      //每级强化增加属性
    private UILabel mLabelGradeNum;//星级
    private UILabel mLabelSuit1Name;                    //1.套装配置1
    private UILabel mLabelSuit2Name;                    //2.套装配置2
    private UILabel mLabelSuit3Name;                    //3.套装配置3
    private UILabel mLabelSuit4Name;                    //4.套装配置4
    /// <summary>
    /// Holds the strengthen level. InitEquipmentTipsData must assign it before it builds the
    /// property text, because the stat totals and the level line multiply by it.
    /// </summary>
    private int StrengthenLv;
    private UnityEngine.GameObject mBtnReplace;   //替换按钮
    private UnityEngine.GameObject mBtnUnload;    //卸载按钮
    private UnityEngine.GameObject mBtnRefining;  //精炼按钮
    private UnityEngine.GameObject mBtnStrengthen;//强化按钮
    private UnityEngine.GameObject mBtnEnter;     //确认按钮
    /// <summary>
    /// The table that lays out the visible action buttons. AgainArrangementBtn sets its horizontal
    /// padding from the button count and then repositions it.
    /// </summary>
    private UITable mBtnTable;
    private UITexture mSpriteEquipmentIcon;
    private UISprite mPanelEquipmentIconBox;
    private UISprite mSpriteSuitIcon1;              //人物1_图标

    private UISprite mSpriteSuitIcon2;              //人物2_图标
    private UISprite mSpriteSuitIcon3;              //人物3_图标
    private UISprite mSpriteSuitIcon4;              //人物4_图标

    private UISprite mSpriteSuitIconbox1;              //人物1_图标
    private UISprite mSpriteSuitIconbox2;              //人物2_图标
    private UISprite mSpriteSuitIconbox3;              //人物3_图标
    private UISprite mSpriteSuitIconbox4;              //人物4_图标
    private UILabel mSuitData1Name;                      //姓名
    private UILabel mSuitData2Name;                      //姓名
    private UILabel mSuitData3Name;                      //姓名
    private UILabel mSuitData1;                          //2件
    private UILabel mSuitData2;                          //3件
    private UILabel mSuitData3;                          //4件
    private UnityEngine.GameObject mSuitPropertyModlu;   //套装属性
    private UISprite mSpriteRace;                   //装备头像_阵营
    private UISprite mSpriteIdentity;                   //装备头像_身份
    private UILabel mLabelIdentity;//身份文本

    /// <summary>
    /// These start as empty instances. InitEquipmentTipsData replaces them with the objects from
    /// HRLogicTips and HRXmlEquipment, so the initial values are never displayed.
    /// </summary>
    private SuitEquipment mSuitEquipment = new SuitEquipment();
    private EquipmentData mEquipmentData = new EquipmentData();
    /// <summary>
    /// BtnNum on this judge is changed in place while the buttons are set up. The changed count
    /// then decides the padding in AgainArrangementBtn.
    /// </summary>
    private EquipmentTipsJudge mEquipmentTipsJudge = new EquipmentTipsJudge();
    /// <summary>
    /// Closes the colour tag that is open and starts a new line, so each stat line in the property
    /// text starts with no colour carried over.
    /// </summary>
    private string Linefeed = "[-]\n";
    /// <summary>
    /// The collider of the object named C_BtnStrengthen, found while click listeners are attached.
    /// InitData passes its transform and size to the novice guide.
    /// </summary>
    private UnityEngine.BoxCollider mNoviceStrengthen;//强化按钮
    #endregion
    #region 接口
    #endregion
    #region 框架
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        if (DebugLogSwitch)
        {

        }
    }
    /// <summary>
    /// Stops any coroutines this scene started, so none keeps running on a scene that has been torn
    /// down.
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
    /// <summary>
    /// The base handling runs first. DealClickUIButton then acts on the clicked object's name.
    /// </summary>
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
    /// Decides which prefab the framework loads. Everything found later by name comes from the
    /// prefab chosen here.
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        if (HRLogicTips.GetInstance().GetSuitEquipmentKey())
        {
            SetScenePath(mSuitPrefabName);
        }
        else
        {
            SetScenePath(mPrefabName);
        }

    }
    /// <summary>
    /// Registers for the notification and then posts it to itself. The registration must come
    /// first, or the post would not reach ReturnUIEquipmentTipsBack and the message-done flag would
    /// not be set.
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUIEquipmentTipsBack");
    }
    /// <summary>
    /// Runs only if the UI object exists. Listeners are attached first, and then InitData resolves
    /// the widgets and fills them.
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // Passing true also returns colliders on inactive children, so buttons hidden in the
            // prefab still get the click listener.
            UnityEngine.BoxCollider[] BoxColliders = mUI.GetComponentsInChildren<UnityEngine.BoxCollider>(true);
            foreach (var Parent in BoxColliders)
            {
                UIEventListener listener = UIEventListener.Get(Parent.gameObject);
                listener.onClick = ClickUIButton;
                // The strengthen button's collider is kept aside for the novice guide step at the
                // end of InitData.
                if (Parent.gameObject.name == "C_BtnStrengthen")
                {
                    mNoviceStrengthen = Parent;
                }
            }
            InitData(mUI);
        }
    }
    #endregion
    #region 函数
    /// <summary>
    /// The observer is registered under the same name as the private handler method, so a post of
    /// that name calls ReturnUIEquipmentTipsBack.
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUIEquipmentTipsBack");
    }

    // 接收返回界面适配
    private void ReturnUIEquipmentTipsBack(Notification ev)
    {
        // Tells the scene framework that message setup is finished.
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// 初始化界面动态数据
    /// </summary>
    private void InitData(UnityEngine.GameObject ui)
    {
        //获取动态数据
        if (ui != null)
        {
            // Each loop matches a child by its exact GameObject name. A child renamed in the
            // prefab leaves its field null, and the fill code that uses that field then fails.
            UILabel[] lb = ui.GetComponentsInChildren<UILabel>(true);
            foreach (var Parent in lb)
            {
                if (Parent.gameObject.name == "LabelEquipmentName")
                {
                    mLabelEquipmentName = Parent;
                }
                else if (Parent.gameObject.name == "LabelSynopsis")
                {
                    mLabelSynopsis = Parent;
                }
                else if (Parent.gameObject.name == "LabelPropertySynopsis")
                {
                    mLabelPropertySynopsis = Parent;
                }
                else if (Parent.gameObject.name == "Labellevel")
                {
                    mLabelLevel = Parent;
                }
                else if (Parent.gameObject.name == "LabelEachlevelPropertyAddSynopsis")
                {
                    mLabelEachlevelPropertyAddSynopsis = Parent;
                }
                else if (Parent.gameObject.name == "LabelSceneName")
                {
                    mLabelSceneName = Parent;
                }
                else if (Parent.gameObject.name == "LabelSuit1Name")
                {
                    mLabelSuit1Name = Parent;
                }
                else if (Parent.gameObject.name == "LabelSuit2Name")
                {
                    mLabelSuit2Name = Parent;
                }
                else if (Parent.gameObject.name == "LabelSuit3Name")
                {
                    mLabelSuit3Name = Parent;
                }
                else if (Parent.gameObject.name == "LabelSuit4Name")
                {
                    mLabelSuit4Name = Parent;
                }
                else if (Parent.gameObject.name == "SuitData1")
                {
                    mSuitData1 = Parent;
                }
                else if (Parent.gameObject.name == "SuitData2")
                {
                    mSuitData2 = Parent;
                }
                else if (Parent.gameObject.name == "SuitData3")
                {
                    mSuitData3 = Parent;
                }
                else if (Parent.gameObject.name == "SuitData1Name")
                {
                    mSuitData1Name = Parent;
                }
                else if (Parent.gameObject.name == "SuitData2Name")
                {
                    mSuitData2Name = Parent;
                }
                else if (Parent.gameObject.name == "SuitData3Name")
                {
                    mSuitData3Name = Parent;
                }
                else if (Parent.gameObject.name == "LabelGradeNum")
                {
                    mLabelGradeNum = Parent;
                }
                else if (Parent.gameObject.name == "LabelIdentity")
                {
                    mLabelIdentity = Parent;
                }
            }
            // Sprites are searched including inactive children, so widgets under a hidden suit
            // group are still found.
            UISprite[] sp = ui.GetComponentsInChildren<UISprite>(true);
            foreach (var Parent in sp)
            {
                if (Parent.gameObject.name == "SpriteStar")
                {
                    mSpriteStar = Parent;
                }
                else if (Parent.gameObject.name == "SpriteStar1")
                {
                    mSpriteStar1 = Parent;
                }
                else if (Parent.gameObject.name == "TextureSuitIcon1")
                {
                    mSpriteSuitIcon1 = Parent;
                }
                else if (Parent.gameObject.name == "TextureSuitIcon2")
                {
                    mSpriteSuitIcon2 = Parent;
                }
                else if (Parent.gameObject.name == "TextureSuitIcon3")
                {
                    mSpriteSuitIcon3 = Parent;
                }
                else if (Parent.gameObject.name == "TextureSuitIcon4")
                {
                    mSpriteSuitIcon4 = Parent;
                }
                else if (Parent.gameObject.name == "TextureSuitIconbox1")
                {
                    mSpriteSuitIconbox1 = Parent;
                }
                else if (Parent.gameObject.name == "TextureSuitIconbox2")
                {
                    mSpriteSuitIconbox2 = Parent;
                }
                else if (Parent.gameObject.name == "TextureSuitIconbox3")
                {
                    mSpriteSuitIconbox3 = Parent;
                }
                else if (Parent.gameObject.name == "TextureSuitIconbox4")
                {
                    mSpriteSuitIconbox4 = Parent;
                }
                else if (Parent.gameObject.name == "PanelEquipmentIconBox")
                {
                    mPanelEquipmentIconBox = Parent;
                }
                else if (Parent.gameObject.name == "SpriteRace")
                {
                    mSpriteRace = Parent;
                }
                else if (Parent.gameObject.name == "SpriteIdentity")
                {
                    mSpriteIdentity = Parent;
                }
            }
            // Buttons and groups are looked up by name through their transforms, so the result is
            // the GameObject itself, which SetActive can toggle.
            UnityEngine.Transform[] tf = ui.GetComponentsInChildren<UnityEngine.Transform>(true);
            foreach (var Parent in tf)
            {
                if (Parent.gameObject.name == "A_BtnReplace")
                {
                    mBtnReplace = Parent.gameObject;
                }
                else if (Parent.gameObject.name == "B_BtnUnload")
                {
                    mBtnUnload = Parent.gameObject;
                }
                else if (Parent.gameObject.name == "C_BtnStrengthen")
                {
                    mBtnStrengthen = Parent.gameObject;
                }
                else if (Parent.gameObject.name == "D_BtnRefining")
                {
                    mBtnRefining = Parent.gameObject;
                }
                else if (Parent.gameObject.name == "E_BtnEnter")
                {
                    mBtnEnter = Parent.gameObject;
                }
                else if (Parent.gameObject.name == "GroupSuitData")
                {
                    mSuitPropertyModlu = Parent.gameObject;
                }
                else if (Parent.gameObject.name == "GroupEquipmentData")
                {

                }
            }
            // Unlike the earlier searches, the texture and table searches leave out inactive
            // children. The icon texture and the button table must be active in the prefab to be
            // found.
            UITexture[] ut = ui.GetComponentsInChildren<UITexture>();
            foreach (var Parent in ut)
            {
                if (Parent.gameObject.name == "SpriteEquipmentIcon")
                {
                    mSpriteEquipmentIcon = Parent;
                }
            }
            UITable[] uit = ui.GetComponentsInChildren<UITable>();
            foreach (var Parent in uit)
            {
                if (Parent.gameObject.name == "GroupTableButton")
                {
                    mBtnTable = Parent;
                }
            }
        }
        // Runs after all lookups, because it writes to every field resolved above.
        InitEquipmentTipsData();
        //引导入口1
        if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1055, mNoviceStrengthen.transform, mNoviceStrengthen.size, false, true))
        {
            // The method ends here once the guide is shown. Nothing follows in either case.
            return;
        }
    }

    private void InitEquipmentTipsData()
    {
        // The equipment data and the button judge are read from HRLogicTips on each call. The
        // fields hold whatever the tips logic last set up.
        mLabelSceneName.text = PLocalization.Localize("UIEquipmentTipsSceneName");
        mEquipmentData = HRLogicTips.GetInstance().GetShowEquipmentdata();
        mEquipmentTipsJudge = HRLogicTips.GetInstance().GetEquipmentTipsJudge();
        HRSceneManager.GetInstance().SetPublicCardImage(mSpriteEquipmentIcon, mEquipmentData.ImageID, 1f);
        HRSceneManager.GetInstance().SetEquipCardPanel(mPanelEquipmentIconBox, mEquipmentData.Quality);

        // Maps the equipment place to an icon type. A place that matches none of the four checks
        // leaves PreID at 0, which is then passed to both the camp and identity setters.
        int PreID = 0;
        if (mEquipmentData.Place == (int)EquipMentPlaceType.Rider)//骑手
        {
            PreID = (int)TipsPreIconType.Icon1;
        }
        else if (mEquipmentData.Place == (int)EquipMentPlaceType.Sport)//体育生
        {
            PreID = (int)TipsPreIconType.Icon2;
        }
        else if (mEquipmentData.Place == (int)EquipMentPlaceType.Math)//数学家
        {
            PreID = (int)TipsPreIconType.Icon3;
        }
        else if (mEquipmentData.Place == (int)EquipMentPlaceType.Fine)//美术生
        {
            PreID = (int)TipsPreIconType.Icon4;
        }
        HRSceneManager.GetInstance().SetPublicCampType(mSpriteRace, PreID);
        HRSceneManager.GetInstance().SetPublicIconType(mSpriteIdentity, mLabelIdentity, PreID);

        // Each star adds 36 to the width and 16 to the height. For example, a star level of 3
        // gives a width of 108 and a height of 48.
        mSpriteStar.width = 36 * mEquipmentData.EquipSTARlEVEL;
        mSpriteStar1.height = 16 * mEquipmentData.EquipSTARlEVEL;
        //判断按钮个数,重新排布
        if (mEquipmentTipsJudge.EnterBtn == 2)
        {
            // The Enter button is shown in both branches. Only a judge value of 2 adds one to
            // BtnNum, which widens the padding case chosen later.
            mEquipmentTipsJudge.BtnNum += 1;
            mBtnEnter.SetActive(true);
        }
        else
        {
            mBtnEnter.SetActive(true);
        }
        // For the Refining, Replace and Strengthen buttons, a judge value of 2 hides the button
        // and any other value shows it. These three checks leave BtnNum unchanged.
        if (mEquipmentTipsJudge.RefiningBtn == 2)
        {
            mBtnRefining.SetActive(false);
        }
        else
        {
            mBtnRefining.SetActive(true);
        }
        if (mEquipmentTipsJudge.ReplaceBtn == 2)
        {
            mBtnReplace.SetActive(false);
        }
        else
        {
            mBtnReplace.SetActive(true);
        }
        if (mEquipmentTipsJudge.StrengthenBtn == 2)
        {
            mBtnStrengthen.SetActive(false);
        }
        else
        {
            mBtnStrengthen.SetActive(true);
        }
        if (mEquipmentTipsJudge.UnloadBtn == 2)
        {
            mBtnUnload.SetActive(false);
        }
        else
        {
            // A value other than 2 takes one off BtnNum.
            mEquipmentTipsJudge.BtnNum -= 1;
            mBtnUnload.SetActive(false);
        }

        // Items that are not part of a suit hide the whole suit group. Everything in the else
        // branch only fills the suit icons and bonus lines.
        if (mEquipmentData.Suit == (int)EquipSuitStatus.EquipSuitNot)//是否是套装
        {
            mSuitPropertyModlu.SetActive(false);
        }
        else
        {
            mSuitPropertyModlu.SetActive(true);
            Boolean Suit1Selace = false;
            Boolean Suit2Selace = false;
            Boolean Suit3Selace = false;
            Boolean Suit4Selace = false;
            int SuitQuantity = 0;
            // Looks up the suit ID for the item's main ID, then the suit record that holds the
            // four member IDs and the 2-, 3- and 4-piece bonuses.
            mSuitEquipment = HRXmlEquipment.GetInstance().GetSuitEquipmentData(HRXmlEquipment.GetInstance().GetSuitIDForID(mEquipmentData.EquipMainId));
            //求出这个ID点亮
            if (mEquipmentData.EquipID != 0)//已经进行过强化判断 强化物ID不为0  强化物强化后的可作为主体的ID有哪些
            {
                // The table string must be underscore-separated integers. Each entry is passed to
                // int.Parse, so a non-numeric or empty entry throws a FormatException.
                string SuitString = HRLogicEquipment.GetHRLogicEquipment().GetSuitTbFromXML(mEquipmentData.EquipID);
                string[] SuitID = SuitString.Split('_');
                // SuitQuantity is the number of entries in the split string, whether or not they
                // match a member. For example, "101_102_103" gives 3, which later turns the 2- and
                // 3-piece bonuses green and leaves the 4-piece bonus grey.
                SuitQuantity = SuitID.Length;
                if (SuitID != null && SuitID.Length >= 0)
                {
                    for (int j = 0; j < SuitID.Length; j++)
                    {
                        // Each entry lights at most one slot, the first of ID1 to ID4 it equals.
                        // Entries that match no member light nothing.
                        if (int.Parse(SuitID[j]) == mSuitEquipment.ID1)
                        {
                            Suit1Selace = true;
                        }
                        else if (int.Parse(SuitID[j]) == mSuitEquipment.ID2)
                        {
                            Suit2Selace = true;
                        }
                        else if (int.Parse(SuitID[j]) == mSuitEquipment.ID3)
                        {
                            Suit3Selace = true;
                        }
                        else if (int.Parse(SuitID[j]) == mSuitEquipment.ID4)
                        {
                            Suit4Selace = true;
                        }
                    }
                }
            }
            // Covers an EquipID of 0 and a table with no matching entry. In both cases only the
            // slot equal to the main ID is lit, or no slot if the main ID is none of the four.
            if (!Suit1Selace && !Suit2Selace && !Suit3Selace && !Suit4Selace)//一个都没点亮就按主体ID点亮对应位置
            {
                if (mEquipmentData.EquipMainId == mSuitEquipment.ID1)
                {
                    Suit1Selace = true;
                }
                else if (mEquipmentData.EquipMainId == mSuitEquipment.ID2)
                {
                    Suit2Selace = true;
                }
                else if (mEquipmentData.EquipMainId == mSuitEquipment.ID3)
                {
                    Suit3Selace = true;
                }
                else if (mEquipmentData.EquipMainId == mSuitEquipment.ID4)
                {
                    Suit4Selace = true;
                }
            }
            // Each slot shows a member's icon and frame, and the lit flag marks whether that slot
            // is active. The member's name goes into the label below it.
            HRSceneManager.GetInstance().SetPublicIconImage(mSuitEquipment.ID1,
                                                                   mSpriteSuitIcon1,
                                                                   HRXmlEquipment.GetInstance().GetEquipmentDataforID(mSuitEquipment.ID1).IconID,
                                                                   mSpriteSuitIconbox1,
                                                                   HRXmlEquipment.GetInstance().GetEquipmentDataforID(mSuitEquipment.ID1).Quality,
                                                                  Suit1Selace);
            mLabelSuit1Name.text = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mSuitEquipment.ID1).EquipName;
            HRSceneManager.GetInstance().SetPublicIconImage(mSuitEquipment.ID2,
                                                                    mSpriteSuitIcon2,
                                                                    HRXmlEquipment.GetInstance().GetEquipmentDataforID(mSuitEquipment.ID2).IconID,
                                                                    mSpriteSuitIconbox2,
                                                                    HRXmlEquipment.GetInstance().GetEquipmentDataforID(mSuitEquipment.ID1).Quality,
                                                                   Suit2Selace);
            mLabelSuit2Name.text = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mSuitEquipment.ID2).EquipName;

            HRSceneManager.GetInstance().SetPublicIconImage(mSuitEquipment.ID3,
                                                                    mSpriteSuitIcon3,
                                                                    HRXmlEquipment.GetInstance().GetEquipmentDataforID(mSuitEquipment.ID3).IconID,
                                                                    mSpriteSuitIconbox3,
                                                                    HRXmlEquipment.GetInstance().GetEquipmentDataforID(mSuitEquipment.ID1).Quality,
                                                                   Suit3Selace);
            mLabelSuit3Name.text = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mSuitEquipment.ID3).EquipName;

            HRSceneManager.GetInstance().SetPublicIconImage(mSuitEquipment.ID4,
                                                                   mSpriteSuitIcon4,
                                                                   HRXmlEquipment.GetInstance().GetEquipmentDataforID(mSuitEquipment.ID4).IconID,
                                                                   mSpriteSuitIconbox4,
                                                                   HRXmlEquipment.GetInstance().GetEquipmentDataforID(mSuitEquipment.ID1).Quality,
                                                                  Suit4Selace);
            mLabelSuit4Name.text = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mSuitEquipment.ID4).EquipName;
            //判断当前点亮了几个
            if (SuitQuantity >= 2)
            {
                // When the threshold is met, the tier title turns green and its bonus text is
                // gold. Otherwise both are grey. The three blocks use thresholds of 2, 3 and 4
                // entries.
                mSuitData1Name.text = string.Format("[00FF00]{0}", PLocalization.Localize("UIEquipmentTipeSuitTwo"));
                mSuitData1.text = string.Format("[-][FDE9A2]{0}", GetSuitSynopsis(mSuitEquipment.Def1, mSuitEquipment.MagDef1, mSuitEquipment.Atk1, mSuitEquipment.HP1));
            }
            else
            {
                mSuitData1Name.text = string.Format("[CCCCCC]{0}", PLocalization.Localize("UIEquipmentTipeSuitTwo"));
                mSuitData1.text = string.Format("[CCCCCC]{0}", GetSuitSynopsis(mSuitEquipment.Def1, mSuitEquipment.MagDef1, mSuitEquipment.Atk1, mSuitEquipment.HP1));
            }
            if (SuitQuantity >= 3)
            {
                mSuitData2Name.text = string.Format("[00FF00]{0}", PLocalization.Localize("UIEquipmentTipeSuitThree"));
                mSuitData2.text = string.Format("[FDE9A2]{0}", GetSuitSynopsis(mSuitEquipment.Def2, mSuitEquipment.MagDef2, mSuitEquipment.Atk2, mSuitEquipment.HP2));
            }
            else
            {
                mSuitData2Name.text = string.Format("[CCCCCC]{0}", PLocalization.Localize("UIEquipmentTipeSuitThree"));
                mSuitData2.text = string.Format("[CCCCCC]{0}", GetSuitSynopsis(mSuitEquipment.Def2, mSuitEquipment.MagDef2, mSuitEquipment.Atk2, mSuitEquipment.HP2));
            }
            if (SuitQuantity >= 4)
            {
                mSuitData3Name.text = string.Format("[00FF00]{0}", PLocalization.Localize("UIEquipmentTipeSuitFour"));
                mSuitData3.text = string.Format("[FDE9A2]{0}", GetSuitSynopsis(mSuitEquipment.Def3, mSuitEquipment.MagDef3, mSuitEquipment.Atk3, mSuitEquipment.HP3));
            }
            else
            {
                mSuitData3Name.text = string.Format("[CCCCCC]{0}", PLocalization.Localize("UIEquipmentTipeSuitFour"));
                mSuitData3.text = string.Format("[CCCCCC]{0}", GetSuitSynopsis(mSuitEquipment.Def3, mSuitEquipment.MagDef3, mSuitEquipment.Atk3, mSuitEquipment.HP3));
            }
        }
        // Must be set before the three GetPropertySynopsis calls below, since the Property text
        // reads StrengthenLv.
        StrengthenLv = mEquipmentData.GoodsLv;//得到强化等级
        mLabelEquipmentName.text = mEquipmentData.EquipName;
        mLabelGradeNum.text = mEquipmentData.EquipQuaLevel.ToString();              //品阶等级
        // The localized level format receives the strengthen level as its only argument.
        mLabelLevel.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), StrengthenLv.ToString());
        // The three calls share mEquipmentData. The Property call can zero refinement values on
        // it, so any later reader of that object sees the changed values.
        mLabelSynopsis.text = GetPropertySynopsis(SYNOPSISTYPE.Synopsis, mEquipmentData);            //装备详情
        mLabelPropertySynopsis.text = GetPropertySynopsis(SYNOPSISTYPE.Property, mEquipmentData);
        mLabelEachlevelPropertyAddSynopsis.text = GetPropertySynopsis(SYNOPSISTYPE.PropertyAdd, mEquipmentData);
        // Runs last, after the show and hide checks have finished changing BtnNum.
        AgainArrangementBtn();
    }
    /// <summary>
    /// Builds NGUI-coloured text for one of three views of the item. Unknown types return an empty
    /// string.
    /// </summary>
    private string GetPropertySynopsis(SYNOPSISTYPE type, EquipmentData data)
    {
        string Str = string.Empty;
        if (type == SYNOPSISTYPE.Synopsis)
        {
            // The description is returned in the gold tag with no other processing.
            Str = string.Format("[FDE9A2]{0}", data.Depict);
            return Str;
        }
        else if (type == SYNOPSISTYPE.Property)
        {
            // The first line shows strengthen level over twice the player's level. For example,
            // level 10 with a player level of 30 reads "10/60".
            Str += string.Format(PLocalization.Localize("UITipsLabebaseLevel"), string.Format("[00ff00]{0}", StrengthenLv.ToString() + "/" + (HRLogicRole.GetInstance().GetMainRoleData().Level * 2).ToString()));
            if (data.Atk != 0)
            {
                int Atk = 0;
                // Each base stat that is nonzero adds any refinement bonus of the same kind into
                // its total, then sets that bonus to zero on the data object. Example: Atk 100,
                // AppAtk 5, level 10 and AtkLimitNow 20 give 100 + 50 + 20 = 170, and no separate
                // attack line follows.
                if (data.SuccinctDatas != null)
                {
                    if (data.SuccinctDatas.AtkLimitNow != 0)
                    {
                        Atk = data.SuccinctDatas.AtkLimitNow;
                        data.SuccinctDatas.AtkLimitNow = 0;
                    }
                }
                Str += Linefeed;
                Str += string.Format(PLocalization.Localize("UITipsLabelbaseAtk"), string.Format("[00ff00]{0}", (data.Atk + (data.AppAtk * StrengthenLv) + Atk).ToString()));
            }
            if (data.Def != 0)
            {
                int Def = 0;
                if (data.SuccinctDatas != null)
                {
                    if (data.SuccinctDatas.DefLimitNow != 0)
                    {
                        Def = data.SuccinctDatas.DefLimitNow;
                        data.SuccinctDatas.DefLimitNow = 0;
                    }
                }
                Str += Linefeed;
                Str += string.Format(PLocalization.Localize("UITipsLabelbaseDef"), string.Format("[00ff00]{0}", (data.Def + (data.AppDef * StrengthenLv) + Def).ToString()));
            }
            if (data.MagDef != 0)
            {
                int MagDef = 0;
                if (data.SuccinctDatas != null)
                {
                    if (data.SuccinctDatas.MagDefLimitNow != 0)
                    {
                        MagDef = data.SuccinctDatas.MagDefLimitNow;
                        data.SuccinctDatas.MagDefLimitNow = 0;
                    }
                }
                Str += Linefeed;
                Str += string.Format(PLocalization.Localize("UITipsLabelbaseMagDef"), string.Format("[00ff00]{0}", (data.MagDef + (data.AppMagDef * StrengthenLv) + MagDef).ToString()));
            }
            if (data.HP != 0)
            {
                int HP = 0;
                if (data.SuccinctDatas != null)
                {
                    if (data.SuccinctDatas.HPLimitNow != 0)
                    {
                        HP = data.SuccinctDatas.HPLimitNow;
                        data.SuccinctDatas.HPLimitNow = 0;
                    }
                }
                Str += Linefeed;
                Str += string.Format(PLocalization.Localize("UITipsLabelbaseHP"), string.Format("[00ff00]{0}", (data.HP + (data.AppHP * StrengthenLv) + HP).ToString()));
            }

            // With no refinement data the base lines are the whole result.
            if (data.SuccinctDatas == null)
            {
                return Str;
            }
            // Only refinement values still nonzero here get their own light-blue line. They are
            // the ones whose base stat was 0, plus the two damage values, which never merge into a
            // base stat. For example, HP 0 with an HPLimitNow of 40 produces a separate HP line
            // showing 40.
            if (data.SuccinctDatas.HPLimitNow != 0)
            {
                Str += Linefeed + "[82D1F9]" + PLocalization.Localize("UITipsLabelbaseHP").Replace("{0}", data.SuccinctDatas.HPLimitNow.ToString());

            }
            if (data.SuccinctDatas.FinReDMGLimitNow != 0)
            {
                Str += Linefeed + "[82D1F9]" + PLocalization.Localize("UITipsLabelbaseFinReDMG").Replace("{0}", data.SuccinctDatas.FinReDMGLimitNow.ToString());

            }
            if (data.SuccinctDatas.FinDMGLimitNow != 0)
            {
                Str += Linefeed + "[82D1F9]" + PLocalization.Localize("UITipsLabelbaseFinDMG").Replace("{0}", data.SuccinctDatas.FinDMGLimitNow.ToString());
            }
            if (data.SuccinctDatas.DefLimitNow != 0)
            {
                Str += Linefeed + "[82D1F9]" + PLocalization.Localize("UITipsLabelbaseDef").Replace("{0}", data.SuccinctDatas.DefLimitNow.ToString());
            }
            if (data.SuccinctDatas.MagDefLimitNow != 0)
            {
                Str += Linefeed + "[82D1F9]" + PLocalization.Localize("UITipsLabelbaseMagDef").Replace("{0}", data.SuccinctDatas.MagDefLimitNow.ToString());

            }
            if (data.SuccinctDatas.AtkLimitNow != 0)
            {
                Str += Linefeed + "[82D1F9]" + PLocalization.Localize("UITipsLabelbaseAtk").Replace("{0}", data.SuccinctDatas.AtkLimitNow.ToString());
            }

            return Str;
        }
        else if (type == SYNOPSISTYPE.PropertyAdd)
        {
            // Lists each nonzero per-level increase in gold, followed by five spaces. When all
            // four increases are 0 the result is an empty string.
            if (data.AppAtk != 0)
            {
                Str += string.Format("[FDE9A2]{0}     ", string.Format(PLocalization.Localize("UITipsLabelAtk"), data.AppAtk.ToString()));
            }
            if (data.AppDef != 0)
            {
                Str += string.Format("[FDE9A2]{0}     ", string.Format(PLocalization.Localize("UITipsLabelDef"), data.AppDef.ToString()));
            }
            if (data.AppMagDef != 0)
            {
                Str += string.Format("[FDE9A2]{0}     ", string.Format(PLocalization.Localize("UITipsLabelMagDef"), data.AppMagDef.ToString()));
            }
            if (data.AppHP != 0)
            {
                Str += string.Format("[FDE9A2]{0}     ", string.Format(PLocalization.Localize("UITipsLabelHP"), data.AppHP.ToString()));
            }
            return Str;
        }
        else
        {
            return Str;
        }
    }

    /// <summary>
    /// Joins the nonzero suit bonuses, each localized with its value put in for {0} and followed by
    /// six spaces. When all four are 0 the result is an empty string, and the tier shows only its
    /// title.
    /// </summary>
    private string GetSuitSynopsis(int def, int magdef, int atk, int hp)
    {
        string Str = string.Empty;
        if (def != 0)
        {
            Str += PLocalization.Localize("UIEquipmentTipeSuitDef").Replace("{0}", def.ToString()) + "      ";
        }
        if (magdef != 0)
        {
            Str += PLocalization.Localize("UIEquipmentTipeSuitMagDef").Replace("{0}", magdef.ToString()) + "      ";
        }
        if (atk != 0)
        {
            Str += PLocalization.Localize("UIEquipmentTipeSuitAtk").Replace("{0}", atk.ToString()) + "      ";
        }
        if (hp != 0)
        {
            Str += PLocalization.Localize("UIEquipmentTipeSuitHP").Replace("{0}", hp.ToString()) + "      ";
        }
        return Str;
    }
    /// <summary>
    /// 重新排布按钮
    /// </summary>
    private void AgainArrangementBtn()
    {
        // Fewer buttons get wider padding so that the row stays spread out. For example, 1 button
        // gives 270 and 4 buttons give 4.
        switch (mEquipmentTipsJudge.BtnNum)
        {
            case 1:
                mBtnTable.padding.x = 270f;
                break;
            case 2:
                mBtnTable.padding.x = 95f;
                break;
            case 3:
                mBtnTable.padding.x = 35f;
                break;
            case 4:
                mBtnTable.padding.x = 4f;
                break;
            default:
                // A count outside 1 to 4 leaves the padding unchanged and skips Reposition.
                return;
        }
        // Applies the new padding by laying out the table again.
        mBtnTable.Reposition();
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    private void DealClickUIButton(GameObject click)
    {
        // Matching is by exact GameObject name. A click on any other collider falls through every
        // branch and does nothing.
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        // Posts OpenEquipmentList so that the list can open, then closes the tips.
        if (click.name.Equals("A_BtnReplace"))
        {
            //替换按钮 企图修改装备
            NotificationCenter.DefaultCenter().PostNotification(this, "OpenEquipmentList");
            GTSceneManager.GetInstance().DestoryScene(this);
        }

        else if (click.name.Equals("B_BtnUnload"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }

        else if (click.name.Equals("D_BtnRefining"))
        {
            // Refining needs a player level of at least 26 and a star level of at least 4. When a
            // check fails, a warning text is shown instead, and the tips close in every case.
            if (HRLogicRole.GetInstance().GetMainRoleData().Level >= 26)
            {
                if (mEquipmentData.EquipSTARlEVEL >= 4)
                {
                    HRLogicEquipment.GetHRLogicEquipment().SetMainSuccinctId(mEquipmentData.EquipID);
                    HRLogicEquipment.GetHRLogicEquipment().SetMainSuccinctId(mEquipmentData.EquipID);
                    HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipmentSuccinct), PANELTYPE.PanelBox);
                }
                else
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIEquipmentTextError1"));
                }
            }
            else
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainLevelDetail").Replace("{0}", (26).ToString() + string.Empty));
            }
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (click.name.Equals("C_BtnStrengthen"))
        {
            // Closes the novice guide, records the item as the main equipment to strengthen, and
            // opens the strengthen scene before closing the tips.
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            HRLogicEquipment.GetHRLogicEquipment().SetMainEquipmentId(mEquipmentData.EquipID);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipmentStrengthen), PANELTYPE.PanelBoxNoEffect);
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (click.name.Equals("E_BtnEnter")
             || click.name.Equals("BtnClose"))
        {
            // Both the confirm button and an object named BtnClose only close the tips.
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
    #endregion

}
