/*
 * Lists the souls in the bag as selectable rows and sends a replacement request for the chosen
 * one. Scene data init loads the bag list and sets up the shared main-UI frame with its three
 * bottom buttons. It then hands the list count and the item callback to the wrap content, which
 * fills each row through UpdateItem. A row's check button stores the soul id read back from the
 * row's name, and the center bottom button sends that id with the current location and plaid from
 * HRLogicSoulSystem. The reply arrives as the ReturnSoulReplacing notification, registered at
 * start, which reports the result, hides the waiting screen and, on success, returns to
 * HRSceneSoulReplacing.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;

//----------------------------------------------------------------------------
// 系        列：证道系统
// 内        容：证道替换(以前的命名方式所以归类到这个文件里，不要建立 HRSceneSoulBagChange)
//----------------------------------------------------------------------------
public class HRSceneSoulReplace : GTScene
{
    /// <summary>
    /// The template row at PanelList/Items/Item; its parent carries the wrap content that drives
    /// the list.
    /// </summary>
    private GameObject                          mItem;
    private JALTENORWrapContent                      mJALTENORWrapContent;
    /// <summary>
    /// Id of the checked soul, read from the clicked row's name. It is 0 until a row is checked,
    /// and the center button sends whatever value it holds.
    /// </summary>
    private int                                 mPrivateID;
    /// <summary>
    /// Bag souls, indexed by the item index that the wrap content passes to UpdateItem; its count
    /// becomes the wrap's maxNum.
    /// </summary>
    private List<PublicClass.SoulSystemData>    mSoulBagDataList = new List<PublicClass.SoulSystemData>();

    protected override void OnStart()
    {
        base.OnStart();

        // Registered at start so that the reply to SendSoulChange, which names this same
        // notification, is received.
        RegisterMessage();
    }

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

    //-----------------------------------------------------------------
    //功能:    刷新场景。
    //-----------------------------------------------------------------
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    //-----------------------------------------------------------------
    //功能:    初始化者窗口路径。
    //-----------------------------------------------------------------
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/SoulSystem/PanelSoulReplace.prefab");
    }

    //-----------------------------------------------------------------
    //功能:    是否请求消息。
    //-----------------------------------------------------------------
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }

    //-----------------------------------------------------------------
    //功能:    初始化窗口中欲显示的数据。
    //-----------------------------------------------------------------
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            mSoulBagDataList = HRLogicSoulSystem.GetInstance().GetAllListSoulSystemDataInBag();
            mSoulBagDataList.Reverse();
            InitData();
        }
    }

    //-----------------------------------------------------------------
    //功能:    注册消息。
    //-----------------------------------------------------------------
    private void RegisterMessage()
    {
        // The notification name is the same string as the handler method below and as the callback
        // name passed to SendSoulChange.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSoulReplacing");
    }

    //-----------------------------------------------------------------
    //功能:    处理替换证道协议。
    //-----------------------------------------------------------------
    private void ReturnSoulReplacing(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
		// Result 0 counts as success. Any other result shows the detail text carried in the reply,
		// and a null payload shows nothing.
		if (data != null && data.Result == 0)
        {
            // The success text depends on GetIsRePlace. In either case the view returns to
            // HRSceneSoulReplacing and the main role's fight value is refreshed.
            if (HRLogicSoulSystem.GetInstance().GetIsRePlace())
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArrayWarningOneKeySoulOK"));
            }
            else
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArrayWarningOneKeySoulOK1"));
            }

            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulReplacing), PANELTYPE.PanelBoxNoEffect, true);
            HRLogicRole.GetInstance().RefreshMainRoleFight();
		}
		else
		{
            if (data != null) HRSceneManager.GetInstance().AddDisplayWarmingText(data.Detail);
		}
		// Runs on every reply, success or not, and closes the waiting screen that the center
		// button opened before sending.
		HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    private void InitData()
    {
        UIScrollView scrollView   = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelList");
        // Sets up the shared main-UI frame for this list: chat, mail and the bottom bar are
        // hidden, and the black sprite and top line are shown. The title is then set and all three
        // bottom buttons are routed to DealClickUIButton before ShowPublicScene.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(scrollView);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIArraySoulChoose"));
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n",    DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n",    DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize("UISoulUpLevel2"),    DealClickUIButton);
        HRLogicMainUI.GetInstance().ShowPublicScene();

        // The list is fetched again here, and its count sets how many items the wrap content
        // serves.
        mSoulBagDataList = HRLogicSoulSystem.GetInstance().GetAllListSoulSystemDataInBag();
        mItem = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelList/Items/Item").gameObject;
        mJALTENORWrapContent = mItem.transform.parent.GetComponent<JALTENORWrapContent>();
        mJALTENORWrapContent.maxNum = mSoulBagDataList.Count;
        // Row clicks and row refreshes go through these callbacks, and Reset comes after they are
        // assigned so the first fill already uses them.
        mJALTENORWrapContent.clickCallback = DealClickUIButton;
        mJALTENORWrapContent.updateItemCallback = UpdateItem;
        mJALTENORWrapContent.Reset(true, true);
    }

    //-----------------------------------------------------------------
    //功能:    处理现象按钮。
    //-----------------------------------------------------------------
    private void DealClickUIButton(GameObject click)
    {
        if(DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
        
        if (click.name.Equals("BtnCheck"))
        {
            // UpdateItem names each row with its soul id, so the check button's parent name gives
            // the id. If parsing fails, TryParse sets mPrivateID to 0.
            if (int.TryParse(click.transform.parent.name, out mPrivateID))
            {
            }
        }
        else if (click.name.Equals("BottomBtnLeft"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulReplacing), PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BottomBtnCenter"))
        {
            // The waiting screen stays up until ReturnSoulReplacing handles the reply.
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            HRLogicArray.GetInstance().SendSoulChange(mPrivateID, HRLogicSoulSystem.GetInstance().GetNowLocation, HRLogicSoulSystem.GetInstance().GetNowPlaid, "ReturnSoulReplacing");
        }
        else if (click.name.Equals("BottomBtnRight"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelBox, true);
            // After switching to the home scene, this notification tells the home scene to
            // refresh.
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
        }
    }
    //-----------------------------------------------------------------
    //功能:    更新列表。
    //-----------------------------------------------------------------
    private void UpdateItem(GameObject item, int index)
    {
        PublicClass.SoulSystemData soulBagData = mSoulBagDataList[index];
        PublicClass.XmlRuleAttributeData attributeData = HRXmlSoulSystem.GetInstance().GetRuleAttriDataByIdOnly(soulBagData.Id);

        UISprite spriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon");
        UISprite spriteType = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteType");
        UILabel labelName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
        UILabel labelDescription = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelDescription");
        UILabel labelUse = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelUse");
        UILabel starLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteStar/LabelStar");
        UILabel levelLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteIcon/LabelLevel");
        UILabel battleLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteType/Label");
        UIToggle btnCheck = PublicFunction.GetComponentByLocalPath<UIToggle>(item, "BtnCheck");
        if (btnCheck != null)
        {
            // The toggle is set in both branches, so an item object filled again for a different
            // index shows only the stored selection.
            if (soulBagData.Id == mPrivateID)
            {
                btnCheck.value = true;
            }
            else
            {
                btnCheck.value = false;
            }
        }
        if (spriteIcon != null)
        {
            HRSceneManager.GetInstance().SetPublicIconImage(soulBagData.RuleId, spriteIcon, attributeData.ImageId, null, 1, true);
        }
        if (labelName != null)
        {
            labelName.text = attributeData.Name;
        }
        if (levelLabel != null)
        {
            levelLabel.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), soulBagData.Lv);
        }
        if (starLabel != null)
        {
            starLabel.text =soulBagData.Stars.ToString();
        }
        if (labelUse != null)
        {
            // Cleared first so that a soul with no general assigned, or one whose general lookup
            // yields no name, shows no usage text.
            labelUse.text = string.Empty;
            //添加是否被使用的标记
            if (soulBagData.MilitaryId > 0)
            {
                PublicClass.MilitaryGeneralData militaryData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(soulBagData.MilitaryId);
                if (DebugLogSwitch.Equals(true)) 
                {
                    Debug.LogError("证道Id： " + soulBagData.Id + " + " + "MilitaryId: " + soulBagData.MilitaryId + " + " + "武将名称： " + (militaryData != null ? militaryData.Name : string.Empty));
                }
                if (militaryData != null && !string.IsNullOrEmpty(militaryData.Name))
                {
                    labelUse.text = string.Format(PLocalization.Localize("UISoulBagLabelEquipToWho"), militaryData.Name);
                }
            }
        }
        if (labelDescription != null)
        {
#region--------处理描述与经验值的赋值---------------
            // Uses the attribute's description, or falls back to the localized experience label
            // with its full-width colon removed. For example, a description of Attack with
            // AttriValue 50 gives "Attack+50".
            string type = HRXmlSoulSystem.GetInstance().GetRuleAttriDescriptionByAttriId(attributeData.AttriId);
            if (string.IsNullOrEmpty(type))
            {
                type = PLocalization.Localize("UISoulInformationLabelExp").Replace("：",string.Empty);
            }

            labelDescription.text = type + "+" + attributeData.AttriValue.ToString();
#endregion --------------------------------------------
        }
        if (spriteType != null && battleLabel != null)
        {
            HRSceneManager.GetInstance().SetPublicIconType(spriteType, battleLabel, 17);
        }

        // The row is named with the soul id so the BtnCheck branch can read it back from the check
        // button's parent.
        item.name = soulBagData.Id.ToString();
    }
}
