/*
 * Builds a general-picking screen with two modes chosen by Location: 0 lets the player pick
 * several partners up to a cap set by the main role's level, and any other value picks one general
 * for that formation slot. InitData fills the labels and list, passes InitItem, InitItemFinish and
 * DealClickUIButton to the wrap content as callbacks, and sets up the shared main UI frame. Clicks
 * change mPrivateID, mNow and mSelectedList, and the center button sends the choice through
 * HRLogicArray. The "GeneralsBattleReturn" reply, registered in OnInitMsgData, records battle
 * positions and switches scene. OnUpdate runs RefreshCurrentList every frame so each visible row's
 * toggle and lock state follows the current selection.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;

public class HRSceneMembers : GTScene
{
    /// <summary>
    /// Rows shown in the list. The wrap content's maxNum is this list's Count, and InitItem indexes
    /// straight into it. Partner mode fills it from GetListMilitaryGeneralData(1, 1), and slot mode
    /// from GetGeneralsAreBattle(false).
    /// </summary>
    private List<PublicClass.MilitaryGeneralData> mGeneralDataList = new List<PublicClass.MilitaryGeneralData>(); // 将领list
    /// <summary>
    /// Used in partner mode only: the chosen generals in click order. On success each one's index i
    /// becomes battle position -(i + 1). InitData seeds it with generals whose GeneralBattle is
    /// already negative, so earlier picks start out checked.
    /// </summary>
    private List<PublicClass.MilitaryGeneralData> mSelectedList = new List<PublicClass.MilitaryGeneralData>(); //  已选列表
    private UILabel mLabelSelected;                                             // 已选将领
    private UILabel mLabelHave;                                                 // 已有将领
    /// <summary>
    /// Read once in InitData and used only to pick mMax.
    /// </summary>
    private int mRoleLevel;                                                     // 主角等级
    /// <summary>
    /// Selection cap. In partner mode it comes from level bands, so level 35 falls in 30–39 and
    /// gives 2. Below 25 no band matches and it stays 0. Slot mode sets it to 1.
    /// </summary>
    private int mMax;                                                           // 最大将领数
    private UIPanel mPanelList;                                                 // 显示将领list
    /// <summary>
    /// Id parsed from the front of the clicked row's name. In slot mode 0 means nothing is chosen,
    /// and the center button checks for this before sending.
    /// </summary>
    private int mPrivateID;                                                     // 将领唯一ID
    /// <summary>
    /// Toggle clicked last. Slot mode needs it to be non-null before sending.
    /// </summary>
    private UIToggle mUIToggle;                                                 // 点击的将领
    private JALTENORWrapContent mJALTENORWrapContent;                                     // Item管理
    /// <summary>
    /// Number of selections. InitPartners and RefreshCurrentList compare it with mMax and lock all
    /// unchecked rows when the two are equal.
    /// </summary>
    private int mNow;                                                           // 已选将领

    /// <summary>
    /// Must be set before InitData runs, since nearly every step branches on it. Zero means partner
    /// mode. Any other value is passed to SendGeneralsBattle and SetGeneralBattleByIDAndLocation as
    /// the slot.
    /// </summary>
    public int Location;                                                        // 哪个阵型位置的

    /// <summary>
    /// These three sprite fields are overwritten for each row processed by InitItem or
    /// RefreshCurrentList, so they only refer to the row handled last.
    /// </summary>
    private UISprite mSpriteState;                                              // 选择状态精灵
    private UISprite mSpriteToggle;                                             // 选择按钮状态精灵
    /// <summary>
    /// Dark overlay turned on for rows that cannot be picked.
    /// </summary>
    private UISprite mSpriteBlack;

    public HRSceneMembers() : base() { }
    // 显示某个场景时执行
    override protected void OnStart()
    {
        base.OnStart();
    }
    // 关闭某个场景时执行
    override protected void OnOnDestroy()
    {
        base.OnOnDestroy();
        StopAllCoroutines();
    }
    // 每帧负责调用
    override protected void OnUpdate()
    {
        // Runs before the base update. RefreshCurrentList uses mJALTENORWrapContent, which
        // InitData assigns.
        RefreshCurrentList();
        base.OnUpdate();
    }
    // 每帧后负责调用
    override protected void OnLateUpdate()
    {
        base.OnLateUpdate();
    }
    // 每秒负责调用
    override protected void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }
    // 点击UIButton执行
    override protected void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        // The base class handles the click first, then this scene dispatches on the clicked
        // object's name.
        DealClickUIButton(click);
    }
    // 刷新数据
    override protected void OnRefreshData()
    {
        base.OnRefreshData();
    }
    // 场景路径
    override protected void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Array/PanelMembers.prefab");
    }
    // 初始化消息参数 仅负责场景 不负责UI
    override protected void OnInitMsgData()
    {
        // The observer is registered before base initialisation, and then the message setup is
        // flagged as done.
        RegisterMessage();
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }
    // 初始化场景数据 负责场景 以及UI 等资源数据分离
    override protected void OnInitSceneData()
    {
        base.OnInitSceneData();
        // InitData reads widgets under mUI, so it is skipped while the UI root is null.
        if (mUI != null)
        {
            InitData();
        }
    }

    /// <summary>
    /// 注册消息分发
    /// </summary>
    private void RegisterMessage()
    { 
        // This name is the reply name passed to both send calls, and it matches the
        // GeneralsBattleReturn handler below.
        NotificationCenter.DefaultCenter().AddObserver(this, "GeneralsBattleReturn");
    }
    private void InitData()
    {
        mPanelList = PublicFunction.GetComponentByLocalPath<UIPanel>(mUI, "PanelList");

        // Both labels are found by GameObject name. The prefab must contain them, since later
        // lines set their text without null checks.
        List<UILabel> tempList = GetListLabel();
        foreach (UILabel temp in tempList)
        {
            if (temp.name.Equals("LabelText1"))
            {
                mLabelSelected = temp;
            }
            else if (temp.name.Equals("LabelText2"))
            {
                mLabelHave = temp;
            }
        }

        mRoleLevel = HRLogicRole.GetInstance().GetMainRoleData().Level;
        if (Location == 0)
        {
            mGeneralDataList = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(1, 1);
            // Negative GeneralBattle values are the partner positions that GeneralsBattleReturn
            // assigns. Each one found here is counted into mNow and added to mSelectedList.
            List<PublicClass.MilitaryGeneralData> haverGeneralDatas = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(true);
            for (int i = 0; i < haverGeneralDatas.Count; i++)
            {
                PublicClass.MilitaryGeneralData tempInfo = haverGeneralDatas[i];
                if (tempInfo.GeneralBattle < 0)
                {
                    mNow++;
                    mSelectedList.Add(tempInfo);
                }
            }
            // Holds the lowest level of the next band, for display. It stays empty at level 80 and
            // above, where mMax is 6 and the label is hidden instead.
            string condition = string.Empty;
            // Level bands map to a cap and to the next unlock level shown. For example, level 45
            // gives mMax 3 and displays 50.
            if (mRoleLevel >= 25 && mRoleLevel < 30)
            {
                mMax = 1;
                condition = 30.ToString();
            }
            else if (mRoleLevel >= 30 && mRoleLevel < 40)
            {
                mMax = 2;
                condition = 40.ToString();
            }
            else if (mRoleLevel >= 40 && mRoleLevel < 50)
            {
                mMax = 3;
                condition = 50.ToString();
            }
            else if (mRoleLevel >= 50 && mRoleLevel < 60)
            {
                mMax = 4;
                condition = 60.ToString();
            }
            else if (mRoleLevel >= 60 && mRoleLevel < 80)
            {
                mMax = 5;
                condition = 80.ToString();
            }
            else if (mRoleLevel >= 80)
            {
                mMax = 6;
            }
            mLabelSelected.text = string.Format(PLocalization.Localize("UIArrayLabelSelectedPartner"), mNow, mMax);
            if (mMax < 6)
            {
                mLabelHave.text = string.Format(PLocalization.Localize("UIArrayLabelPartnerOpenNext"), condition);
            }
            else
            {
                mLabelHave.gameObject.SetActive(false);
            }
            // The two modes place the labels at different x offsets.
            mLabelHave.transform.localPosition = new Vector3(-30f, 0f, 0f);
            mLabelSelected.transform.localPosition = new Vector3(-180f, 0f, 0f);
        }
        else
        {
            // Slot mode allows a single pick, so mMax is 1, mNow starts at 0, and mSelectedList
            // stays empty.
            mGeneralDataList = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(false);
            mMax = 1;
            mNow = 0;

            mLabelHave.transform.localPosition = new Vector3(0f, 0f, 0f);
            mLabelSelected.transform.localPosition = new Vector3(-144f, 0f, 0f);
            mLabelSelected.text = string.Format(PLocalization.Localize("UIArrayLabelSelected"), mNow, mMax);
            // Shows the listed count against the roster capacity.
            mLabelHave.text = string.Format(PLocalization.Localize("UIArrayLabelHave"), mGeneralDataList.Count, HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralTreasureCapacityMaxNum());
        }
        UIScrollView tempScrollView = mPanelList.GetComponent<UIScrollView>();
        mJALTENORWrapContent = mPanelList.GetComponentInChildren<JALTENORWrapContent>();
        // The wrap content asks for indices up to maxNum through updateItemCallback. This keeps
        // InitItem's index within mGeneralDataList.
        mJALTENORWrapContent.maxNum = mGeneralDataList.Count;
        mJALTENORWrapContent.clickCallback = DealClickUIButton;
        mJALTENORWrapContent.updateItemCallback = InitItem;
        mJALTENORWrapContent.moveEffectFinishCallback = InitItemFinish;
        // Called after all callbacks are wired, so the first rows it builds go through InitItem.
        mJALTENORWrapContent.Reset(true, true);

        // Sets up the shared main frame for this panel: chat, mail and the bottom bar are hidden,
        // and the black backdrop, top line and title are shown.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(tempScrollView);
        HRLogicMainUI.GetInstance().SetTopLineState(true);

        if (Location == 0)
        {
            HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIChooseFriend"));
        }
        else
        {
            HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIMilitaryChooseGeneral"));
        }

        HRLogicMainUI.GetInstance().SetTopButtonState(null);
        // The bottom text combines the selection count with the roster count. DealClickUIButton
        // rewrites it after each parsed toggle click.
        HRLogicMainUI.GetInstance().SetBottomTextState(string.Format("{0}  {1}", string.Format(PLocalization.Localize("UIArrayLabelSelected"), mNow, mMax),
            string.Format(PLocalization.Localize("UIArrayLabelHave"), mGeneralDataList.Count, HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralTreasureCapacityMaxNum())));
        // All three bottom buttons use DealClickUIButton, which tells them apart by the names
        // BottomBtnLeft, BottomBtnRight and BottomBtnCenter.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize("UIArmyCorpDuplicate23"), DealClickUIButton);
        HRLogicMainUI.GetInstance().ShowPublicScene();

        // Tries three guide ids in order and stops at the first that shows. If one shows, a
        // waiting scene is raised, and DealShowNoviceGuide lowers it once row 0 finishes its move
        // effect.
        bool haveNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1005, null, Vector2.zero, false, false);
        if (!haveNoviceGuide)
        {
            haveNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1033, null, Vector2.zero, false, false);
        }
        if (!haveNoviceGuide)
        {
            haveNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1070, null, Vector2.zero, false, false);
        }
        if (haveNoviceGuide)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true, false);
        }
    }
    /// <summary>
    /// UIButton被点击响应
    /// parm : 参数
    /// </summary>
    private void DealClickUIButton(GameObject click)
    {
        // The toggle's parent is the row, which InitItem names either "Id" or "Id_GeneralId".
        // Splitting on '_' gives the Id in both cases, so "1203_45" yields 1203.
        if (click.name.Equals("BtnToggle"))
        {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            mUIToggle = click.GetComponent<UIToggle>();
            string[] temp = click.transform.parent.name.Split('_');
            // If the name does not parse, the click changes nothing.
            if (int.TryParse(temp[0], out mPrivateID))
            {
                // Slot mode holds one choice, so the label reads only 1/1 or 0/1. Unchecking
                // resets mPrivateID to 0, which the center button treats as no choice.
                if (Location != 0)
                {
                    if (mUIToggle.value)
                    {
                        mLabelSelected.text = string.Format(PLocalization.Localize("UIArrayLabelSelected"), 1, 1);
                    }
                    else
                    {
                        mPrivateID = 0;
                        mLabelSelected.text = string.Format(PLocalization.Localize("UIArrayLabelSelected"), 0, 1);
                    }
                }
                else
                {
                    if (mUIToggle.value)
                    {
                        // At 6 selections the click returns before any change to the count or the
                        // list.
                        if (mNow >= 6)
                        {
                            return;
                        }
                        mNow++;
                        // Adds every entry whose Id matches the parsed id.
                        foreach (PublicClass.MilitaryGeneralData tempInfo in mGeneralDataList)
                        {
                            if (tempInfo.Id == mPrivateID)
                            {
                                mSelectedList.Add(tempInfo);
                            }
                        }
                    }
                    else
                    {
                        // Unchecking decrements the count and removes only the first entry with
                        // the matching Id.
                        mNow--;
                        for (int i = 0; i < mSelectedList.Count; i++)
                        {
                            if (mSelectedList[i].Id == mPrivateID)
                            {
                                mSelectedList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                    mLabelSelected.text = string.Format(PLocalization.Localize("UIArrayLabelSelectedPartner"), mNow, mMax);
                    // Reapplies lock states right away with the new count, instead of waiting for
                    // the next OnUpdate.
                    RefreshCurrentList();
                }

                HRLogicMainUI.GetInstance().SetBottomTextState(string.Format("{0}  {1}",
            string.Format(PLocalization.Localize("UIArrayLabelSelected"), mNow, mMax),
            string.Format(PLocalization.Localize("UIArrayLabelHave"), mGeneralDataList.Count, HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralTreasureCapacityMaxNum())));
            }
        }
        else if (click.name.Equals("BottomBtnCenter"))
        {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            if (Location != 0)
            {
                // Sends only when a toggle was clicked and an id is still chosen. Otherwise it
                // shows a warning text.
                if (mUIToggle != null && mPrivateID != 0)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                    HRLogicArray.GetInstance().SendGeneralsBattle(Location, mPrivateID, "GeneralsBattleReturn");
                }
                else
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText("你没有选择任何魔灵！");
                }
            }
            else
            {
                // Partner mode sends the whole mSelectedList, which may be empty. The waiting
                // scene stays up until GeneralsBattleReturn hides it.
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                HRLogicArray.GetInstance().SendPartnersChange(mSelectedList, "GeneralsBattleReturn");
            }
        }
        else if (click.name.Equals("BottomBtnLeft"))
        {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            // The left button goes back to the scene that matches the mode.
            if (Location == 0)
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFatter), PANELTYPE.PanelBoxNoEffect);
            }
            else
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeam), PANELTYPE.PanelBoxNoEffect);
            }
        }
        else if (click.name.Equals("BottomBtnRight"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene);
            // After switching to home, a notification is posted so the home scene can refresh.
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
        }
        else if (click.name.Equals("SpritePanelCamp"))
        {
            // The camp icon opens a tips panel but is ignored while a guide is active. The row is
            // the grandparent of the clicked sprite, and its name must parse as an int for the
            // tips to open.
            if (HRLogicNoviceGuide.GetInstance().HaveNoviceGuide())
            {
                return;
            }
            int tempID = 0;
            if (int.TryParse(click.transform.parent.parent.name, out tempID))
            {
                HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.General, tempID, PublicClass.TIPSTYPE.Generals);
            }
        }
    }
    /// <summary>
    /// 出战将领返回
    /// parm : 返回
    /// </summary>
    private void GeneralsBattleReturn(Notification ev)
    {
        // If the data is null, no state changes, but the waiting scene is still hidden below.
        ResultData tempResult = (ResultData)ev.data;
        if (tempResult != null)
        {
            // A Result of 0 is the only case that stores positions and leaves the scene.
            if (tempResult.Result == 0)
            {
                if (Location != 0)
                {
                    HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetGeneralBattleByIDAndLocation(mPrivateID, Location);
                    HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeam), PANELTYPE.PanelBoxNoEffect);
                }
                else
                {
                    for (int i = 0; i < mSelectedList.Count; i++)
                    {
                        // Positions are negative and follow click order, so three picks get -1, -2
                        // and -3. InitData reads these back through the GeneralBattle < 0 test.
                        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetGeneralBattleByIDAndLocation(mSelectedList[i].Id, -(i + 1));
                    }
                    HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFatter), PANELTYPE.PanelBoxNoEffect);
                }
                // The main role's fight value is recomputed after any successful change.
                HRLogicRole.GetInstance().RefreshMainRoleFight();
            }
        }
        // The waiting scene is hidden in every case. Detail is shown for any non-null result,
        // including a successful one.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        if (tempResult != null)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(tempResult.Detail);
        }
    }
    /// <summary>
    /// Item管理
    /// </summary>
    private void InitItem(GameObject item, int index)
    {
        if (item != null)
        {
            // The new instance is replaced whenever the list exists. The index stays in range
            // because maxNum equals the list's Count.
            PublicClass.MilitaryGeneralData tempInfo = new PublicClass.MilitaryGeneralData();
            if (mGeneralDataList != null)
            {
                tempInfo = mGeneralDataList[index];
            }

            UILabel labelName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
            UILabel labelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteIcon/LabelLevel");
            UILabel labelData1 = PublicFunction.GetComponentByLocalPath<UILabel>(item, "GroupData/SpriteData1/LabelData1");
            UILabel labelData2 = PublicFunction.GetComponentByLocalPath<UILabel>(item, "GroupData/SpriteData2/LabelData2");
            UILabel labelData3 = PublicFunction.GetComponentByLocalPath<UILabel>(item, "GroupData/SpriteData3/LabelData3");
            UILabel labelData4 = PublicFunction.GetComponentByLocalPath<UILabel>(item, "GroupData/SpriteData4/LabelData4");
            UILabel labelType = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteType/Label");
            UISprite spriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon");
            UISprite spriteIconQulity = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon/SpriteIconQulity");
            UISprite spriteCamp = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon/SpritePanelCamp/SpriteCamp");
            UISprite spriteType = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteType");
            // The row's three sprites are kept in fields so that InitTeam or InitPartners can work
            // on this row.
            mSpriteState = PublicFunction.GetComponentByLocalPath<UISprite>(item, "BtnToggle/Checkmark");
            mSpriteToggle = PublicFunction.GetComponentByLocalPath<UISprite>(item, "BtnToggle/Background");
            mSpriteBlack = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteBlack");
            UIEventListener tempUIEventListener = spriteCamp.transform.parent.GetComponent<UIEventListener>();
            // The overlay starts off, and the partner-mode checks may turn it back on.
            mSpriteBlack.enabled = false;

            if (tempUIEventListener != null)
            {
                // Clicks on the camp icon reach DealClickUIButton under the name
                // "SpritePanelCamp".
                tempUIEventListener.onClick = DealClickUIButton;
            }

            if (labelName != null)
            {
                labelName.text = tempInfo.Name;
                HRSceneManager.GetInstance().SetPublicLabelColor(labelName, tempInfo.Quality);
            }
            if (labelLevel != null)
            {
                labelLevel.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), tempInfo.Lv);
            }
            if (labelData1 != null)
            {
                labelData1.text = tempInfo.Atk.ToString();
            }
            if (labelData2 != null)
            {
                labelData2.text = tempInfo.HP.ToString();
            }
            if (labelData3 != null)
            {
                labelData3.text = tempInfo.Def.ToString();
            }
            if (labelData4 != null)
            {
                labelData4.text = tempInfo.MagDef.ToString();
            }

            int tempImageID = 0;
            tempImageID = HRLogicTips.GetInstance().GetPropsImageIDForID(tempInfo.GeneralId, MakeAssetType.PropIcon);
            // A GeneralId of 99996 or more takes its icon from the main role's sex and star, not
            // from the props image lookup.
            if (tempInfo.GeneralId >= 99996) //主角用主角图标
            {
                int tempMainRoleIcon = HRLogicRole.GetInstance().GetRoleIconImageId(HRLogicRole.GetInstance().GetMainRoleData().Sex, tempInfo.Star);
                HRSceneManager.GetInstance().SetPublicIconImage(tempInfo.GeneralId, spriteIcon, tempMainRoleIcon, spriteIconQulity, tempInfo.Quality, true);
            }
            else
            {
                HRSceneManager.GetInstance().SetPublicIconImage(tempInfo.GeneralId, spriteIcon, tempImageID, spriteIconQulity, tempInfo.Quality, true);
            }
            if (spriteType != null && labelType != null)
            {
                // The type index is chosen by range: GeneralId 99990 or more gives 9, otherwise
                // Moster equal to 1 gives 10, and anything else gives 3.
                if (tempInfo.GeneralId >= 99990)
                {
                    HRSceneManager.GetInstance().SetPublicIconType(spriteType, labelType, 9);
                }
                else if (tempInfo.Moster == 1)
                {
                    HRSceneManager.GetInstance().SetPublicIconType(spriteType, labelType, 10);
                }
                else
                {
                    HRSceneManager.GetInstance().SetPublicIconType(spriteType, labelType, 3);
                }
            }
            HRSceneManager.GetInstance().SetPublicCampType(spriteCamp, tempInfo.Camp);

            // The row name starts as the bare Id. In partner mode InitPartners replaces it with
            // "Id_GeneralId", and the name checks in RefreshCurrentList depend on that form.
            item.name = tempInfo.Id.ToString();

            if (Location != 0)
            {
                InitTeam(item);
            }
            else
            {
                InitPartners(item, tempInfo);
            }
        }
    }
    /// <summary>
    /// Applies the slot-mode sprites and checks the toggle only on the row whose name equals
    /// mPrivateID. This way the single choice follows the right row as rows are reused.
    /// mSpriteToggle is used here without a null check.
    /// </summary>
    private void InitTeam(GameObject item)
    {
        if (mSpriteState != null)
        {
            HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_101_1");
            mSpriteState.MakePixelPerfect();
        }
        if (mSpriteToggle != null)
        {
            HRSceneManager.GetInstance().SetUISpriteName(mSpriteToggle, "label_101_2");
            mSpriteToggle.MakePixelPerfect();
        }
        UIToggle tempUIToggle = mSpriteToggle.transform.parent.GetComponent<UIToggle>();
        tempUIToggle.optionCanBeNone = true;
        tempUIToggle.value = item.name.Equals(mPrivateID.ToString());
    }
    /// <summary>
    /// Resets the row to unlocked and unchecked, then applies the rules in order. A selected row
    /// gets checked. A row sharing a selected GeneralId is locked. When the cap is reached, every
    /// unchecked row is locked and the method returns. Finally, a row whose general is in a
    /// positive battle slot is locked.
    /// </summary>
    private void InitPartners(GameObject item, PublicClass.MilitaryGeneralData info)
    {
        item.name = string.Format("{0}_{1}", info.Id, info.GeneralId);
        if (mSpriteState != null)
        {
            HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_103_2");
            mSpriteState.MakePixelPerfect();
        }
        if (mSpriteToggle != null)
        {
            HRSceneManager.GetInstance().SetUISpriteName(mSpriteToggle, "label_103_3");
            mSpriteToggle.MakePixelPerfect();
            // In NGUI a toggle group of 0 means no radio group, so several partner rows can be
            // checked at once.
            mSpriteToggle.transform.parent.GetComponent<UIToggle>().group = 0;
        }
        UIToggle tempUIToggle = mSpriteToggle.transform.parent.GetComponent<UIToggle>();
        tempUIToggle.enabled = true;
        tempUIToggle.optionCanBeNone = true;
        tempUIToggle.value = false;
        mSpriteState.alpha = 0;
        mSpriteState.transform.localPosition = new Vector2(0f, 0f);
        mSpriteToggle.enabled = true;
        tempUIToggle.GetComponent<BoxCollider>().enabled = true;
        Destroy(tempUIToggle.GetComponent<TweenAlpha>());

        //已选
        for (int i = 0; i < mSelectedList.Count; i++)
        {
            // The "_" suffix makes the match exact: Id 12 matches "12_45" but not "120_45". A
            // different row with the same GeneralId as a selected general is locked instead, so
            // one GeneralId cannot be picked twice.
            if (item.name.StartsWith(mSelectedList[i].Id.ToString() + "_"))
            {
                tempUIToggle.value = true;
                break;
            }
            else if (mSelectedList[i].GeneralId.Equals(info.GeneralId))
            {
                tempUIToggle.GetComponent<BoxCollider>().enabled = false;
                tempUIToggle.enabled = false;
                HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_103_1");
                mSpriteState.MakePixelPerfect();
                Destroy(tempUIToggle.GetComponent<TweenAlpha>());
                mSpriteState.alpha = 255;
                mSpriteBlack.enabled = true;
            }
        }
        //已满
        if (mMax == mNow && tempUIToggle.value == false)
        {
            tempUIToggle.GetComponent<BoxCollider>().enabled = false;
            tempUIToggle.enabled = false;
            Destroy(tempUIToggle.GetComponent<TweenAlpha>());
            mSpriteState.alpha = 255;
            mSpriteBlack.enabled = true;

            if (info.GeneralId > 99990)
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_124_1");
                mSpriteState.MakePixelPerfect();
                mSpriteState.transform.localPosition = new Vector2(17f, 0f);
                mSpriteToggle.enabled = false;
            }
            else
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_103_1");
                mSpriteState.MakePixelPerfect();
            }
            return;
        }
        //已在出征
        List<PublicClass.MilitaryGeneralData> sendGeneralDatas = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(true);
        for (int i = 0; i < sendGeneralDatas.Count; i++)
        {
            PublicClass.MilitaryGeneralData tempInfo = sendGeneralDatas[i];
            if (tempInfo.GeneralId.Equals(info.GeneralId) && tempInfo.GeneralBattle > 0)
            {
                tempUIToggle.GetComponent<BoxCollider>().enabled = false;
                tempUIToggle.enabled = false;
                Destroy(tempUIToggle.GetComponent<TweenAlpha>());
                mSpriteState.alpha = 255;
                mSpriteBlack.enabled = true;

                if (tempInfo.GeneralId > 99990)
                {
                    HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_124_1");
                    mSpriteState.MakePixelPerfect();
                    mSpriteState.transform.localPosition = new Vector2(17f, 0f);
                    mSpriteToggle.enabled = false;
                }
                else
                {
                    HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_103_1");
                    mSpriteState.MakePixelPerfect();
                }
            }
        }
    }
    /// <summary>
    /// The wrap content calls this after a row's move effect finishes.
    /// </summary>
    private void InitItemFinish(GameObject item,int index)
    {
        DealShowNoviceGuide(item, index);
    }
    private void DealShowNoviceGuide(GameObject item, int index)
    {
        // Only row 0 anchors the guide. It hides the waiting scene raised in InitData, then offers
        // the same three guide ids, placed at the row and sized from the toggle collider.
        if (index == 0)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            BoxCollider tempBoxCollider = mSpriteToggle.transform.parent.GetComponent<BoxCollider>();
            bool haveNovice = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1005, item.transform, tempBoxCollider.size, false, true);
            if (!haveNovice)
            {
                haveNovice = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1033, item.transform, tempBoxCollider.size, false, true);
            }
            if (!haveNovice)
            {
                haveNovice = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1070, item.transform, tempBoxCollider.size, false, true);
            }
            if (haveNovice)
            {
                // While a guide points at this row, dragging from its toggle and camp icon is
                // turned off so the list does not scroll under the guide.
                UIDragScrollView dragScrollView = PublicFunction.GetComponentByLocalPath<UIDragScrollView>(item, "BtnToggle");
                UIDragScrollView dragScrollView1 = PublicFunction.GetComponentByLocalPath<UIDragScrollView>(item, "SpriteIcon/SpritePanelCamp");
                if (dragScrollView != null)
                {
                    dragScrollView.enabled = false;
                }
                if (dragScrollView1 != null)
                {
                    dragScrollView1.enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// 刷新当前列表
    /// </summary>
    private void RefreshCurrentList()
    {
        // Runs every frame over every child row of the wrap content. It resets unchecked rows,
        // then reapplies the selected, full and in-battle rules by reading each row's
        // "Id_GeneralId" name. Slot-mode names have no '_', mSelectedList is empty and mNow stays
        // 0, so there only the reset and sprite steps apply.
        Transform _trans = mJALTENORWrapContent.transform;
        for (int i = 0; i < _trans.childCount; i++)
        {
            Transform _item = _trans.GetChild(i);
            mSpriteState = PublicFunction.GetComponentByLocalPath<UISprite>(_item.gameObject, "BtnToggle/Checkmark");
            mSpriteToggle = PublicFunction.GetComponentByLocalPath<UISprite>(_item.gameObject, "BtnToggle/Background");
            mSpriteBlack = PublicFunction.GetComponentByLocalPath<UISprite>(_item.gameObject, "SpriteBlack");
            UIToggle tempUIToggle = mSpriteToggle.transform.parent.GetComponent<UIToggle>();
            tempUIToggle.optionCanBeNone = true;
            if (!tempUIToggle.value)
            {
                tempUIToggle.enabled = true;
                tempUIToggle.value = false;
                mSpriteState.alpha = 0;
                mSpriteState.transform.localPosition = new Vector2(0f, 0f);
                mSpriteToggle.enabled = true;
                mSpriteBlack.enabled = false;
            }
            // Sets the mode's default checkmark unless the row already shows label_103_2. In
            // partner mode this turns a locked label_103_1 or label_124_1 back to the default
            // before the rules run again.
            if (!mSpriteState.spriteName.Equals("label_103_2"))
            {
                if (Location != 0)
                {
                    HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_101_1");
                }
                else
                {
                    HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_103_2");
                }
            }
            mSpriteState.MakePixelPerfect();
            tempUIToggle.GetComponent<BoxCollider>().enabled = true;

            //已选
            for (int t = 0; t < mSelectedList.Count; t++)
            {
                if (_item.name.StartsWith(mSelectedList[t].Id.ToString() + "_"))
                {
                    tempUIToggle.value = true;
                    break;
                }
                else if (_item.name.EndsWith("_" + mSelectedList[t].GeneralId.ToString()))
                {
                    tempUIToggle.GetComponent<BoxCollider>().enabled = false;
                    tempUIToggle.enabled = false;
                    HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_103_1");
                    mSpriteState.MakePixelPerfect();
                    mSpriteState.alpha = 255;
                    mSpriteBlack.enabled = true;
                }
            }
            //已满
            if (mMax == mNow && tempUIToggle.value == false)
            {
                tempUIToggle.GetComponent<BoxCollider>().enabled = false;
                tempUIToggle.enabled = false;
                HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_103_1");
                mSpriteState.MakePixelPerfect();
                mSpriteState.alpha = 255;
                mSpriteBlack.enabled = true;
            }
            //已在出征
            List<PublicClass.MilitaryGeneralData> sendGeneralDatas = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(true);
            for (int k = 0; k < sendGeneralDatas.Count; k++)
            {
                PublicClass.MilitaryGeneralData tempInfo = sendGeneralDatas[k];
                // Matching the GeneralId with a "_" prefix keeps it exact: row "1203_45" matches
                // GeneralId 45, while "1203_145" does not.
                if (_item.name.EndsWith("_" + tempInfo.GeneralId.ToString()) && tempInfo.GeneralBattle > 0)
                {
                    tempUIToggle.GetComponent<BoxCollider>().enabled = false;
                    tempUIToggle.enabled = false;
                    mSpriteState.alpha = 255;
                    mSpriteBlack.enabled = true;

                    if (tempInfo.GeneralId > 99990)
                    {
                        HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_124_1");
                        mSpriteState.MakePixelPerfect();
                        mSpriteState.transform.localPosition = new Vector2(17f, 0f);
                        mSpriteToggle.enabled = false;
                    }
                    else
                    {
                        HRSceneManager.GetInstance().SetUISpriteName(mSpriteState, "label_103_1");
                        mSpriteState.MakePixelPerfect();
                    }
                }
            }
        }
    }
}
