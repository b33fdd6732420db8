/*
 * Shows the player's fashion bag as a scrolling list, lets the player pick one entry, and then
 * either applies it or leaves the scene. When mUI exists, OnInitSceneData calls InitData. InitData
 * loads the bag list from HRLogicFashion, connects the wrap content's row and click callbacks to
 * InitItem and DealClickUIButton, and sets up the shared main-UI frame. mPrivateID holds the
 * chosen fashion id: a toggle click sets it, and while it is 0 InitItem adopts the worn row. The
 * center button sends mPrivateID with the reply name "ReturnChangeFaction", or, with nothing
 * chosen, calls ReturnChangeFaction directly, which returns to the fashion scene and flies up stat
 * bonuses.
 */
using UnityEngine;
using System.Collections.Generic;
using PublicClass;

public class HRSceneSelectFashion : GTScene
{
    /// <summary>
    /// Bag entries loaded by InitData; a row index in the wrap content is used directly as an index
    /// into this list.
    /// </summary>
    public List<FashionBag> BagList;
    /// <summary>
    /// Location is passed on unchanged to SetBag2DataUseByIDAndLocation and to the team equip scene
    /// opened after a successful change.
    /// </summary>
    public int Location;
    /// <summary>
    /// Passed with the selected id and Location to SetBag2DataUseByIDAndLocation when a change
    /// succeeds.
    /// </summary>
    public string GeneralName;

    /// <summary>
    /// List view under "PanelList/Items"; it calls InitItem for each visible row and shows maxNum
    /// rows in total.
    /// </summary>
    private JALTENORWrapContent mWrapContent;
    /// <summary>
    /// Chosen fashion id, where 0 means nothing is chosen; a nonzero value with a loaded list makes
    /// the center button send a request instead of returning at once.
    /// </summary>
    private int mPrivateID;

    protected override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// 销毁时
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops any coroutines this component started, so none keep running after the scene is
        // destroyed.
        StopAllCoroutines();
    }

    /// <summary>
    /// 逐帧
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
    /// 每秒
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }
    /// <summary>
    /// 处理按钮点击情况
    /// </summary>
    /// <param name="click">按钮对象</param>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        // Button clicks from the base scene go to the same handler that the list and the
        // bottom-bar buttons use.
        DealClickUIButton(click);
    }

    /// <summary>
    /// 刷新当前场景
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }
    /// <summary>
    /// 设置场景prefab路径
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Fashion/PanelSelectFashion.prefab");
    }

    /// <summary>
    /// 本场景的附加数据初始化
    /// </summary>
    protected override void OnInitMsgData()
    {
        // The observer is added before the base initialization; its name matches the reply name
        // that the center button passes to SendFashionTobodyData.
        RegisterMessage();
        base.OnInitMsgData();
        SetMsgOverFlag(true) ;
    }
    /// <summary>
    /// 本场景的初始化数据
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();    
        
        // InitData looks up child components under mUI, so it is skipped while the UI object is
        // missing.
        if (mUI != null)
        {
            InitData();
        }                        
    }
    /// <summary>
    /// 注册消息
    /// </summary>
    void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnChangeFaction");
    }
    /// <summary>
    /// Handles a result notification: result code 0 means success, and in that case the chosen id
    /// is recorded with Location and GeneralName when a list was loaded, then the team equip scene
    /// opens at the same Location. Any non-null result, successful or not, shows its Detail as a
    /// warning text.
    /// </summary>
    void ReturnChangeFashion(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        if (result != null && result.Result == 0)
        {
            if (BagList != null)
            {
                HRLogicBag.GetHRLogicBag().SetBag2DataUseByIDAndLocation(mPrivateID, Location, GeneralName);
            }
            HRSceneTeamEquip scene = (HRSceneTeamEquip)HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeamEquip), ZalveFen.PANELTYPE.PanelBoxNoEffect);
            if (scene != null)
            {
                scene.Location = Location;
            }
        }
        if (result != null)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(result.Detail);
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitData()
    {
        // count stays 0 when HRLogicFashion returns no list, so the wrap content shows no rows.
        int count = 0;
        BagList = HRLogicFashion.GetInstance().GetmListFashionBag();
        if (BagList != null)
        {
            count = BagList.Count;            
        }

        mWrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelList/Items");
        // Rows are filled lazily through InitItem, and clicks inside rows are handled by the same
        // DealClickUIButton as the bottom bar.
        mWrapContent.updateItemCallback = InitItem;
        mWrapContent.clickCallback = DealClickUIButton;
        mWrapContent.maxNum = count;
        // Called after maxNum is set, so the list is rebuilt with the new row count.
        mWrapContent.Reset(false, true);

        #region MainUI setting

        // Hides chat, mail and the default bottom buttons, and shows the black backdrop, the top
        // line and the title for this panel.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);   
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false);
        // The scroll bar is bound to the scroll view that is the parent of the wrap content.
        HRLogicMainUI.GetInstance().SetScrollBarState(mWrapContent.transform.parent.GetComponent<UIScrollView>());
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState("[b]" + PLocalization.Localize("UIFashionSelect"));
        HRLogicMainUI.GetInstance().SetTopButtonState();
        HRLogicMainUI.GetInstance().SetBottomTextState();
        // The left, right and center bottom buttons all call DealClickUIButton, which tells them
        // apart by their object names.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize("UIChatSend"), DealClickUIButton);
        HRLogicMainUI.GetInstance().ShowPublicScene();

        #endregion 
    }
    /// <summary>
    /// Switches back to the fashion scene, then takes the entry from GetWhereFashionBag and flies
    /// up seven stat bonuses. Each bonus is the base value plus Level times the per-level add:
    /// Command 10, CommandAdd 2 and Level 3 give 10 + 3 × 2 = 16, formatted by CountNumType. If no
    /// fashion data matches the id, it returns after the scene switch.
    /// </summary>
    void ReturnChangeFaction()
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFashion), ZalveFen.PANELTYPE.PanelBoxNoEffect);
        FashionBag bag = HRLogicFashion.GetInstance().GetWhereFashionBag();
        PublicClass.FashionData data = HRXmlEquipment.GetInstance().GetFashionDataforID(bag.FashionID);
        if (data == null)
        {
            return;
        }
        string count = HRLogicFashion.GetInstance().CountNumType(data.Command + (bag.Level * data.CommandAdd));
        HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelCommanderName") + " +" + count);
        count = HRLogicFashion.GetInstance().CountNumType(data.Str + (bag.Level * data.StrAdd));
        HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelForceName") + " +" + count);
        count = HRLogicFashion.GetInstance().CountNumType(data.Ints + (bag.Level * data.IntsAdd));
        HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelIntelligenceName") + " +" + count);
        count = HRLogicFashion.GetInstance().CountNumType(data.Atk + (bag.Level * data.AtkAdd));
        HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelAttackName") + " +" + count);
        count = HRLogicFashion.GetInstance().CountNumType(data.Def + (bag.Level * data.DefAdd));
        HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelPhysicalDefenseName") + " +" + count);
        count = HRLogicFashion.GetInstance().CountNumType(data.HP + (bag.Level * data.HPAdd));
        HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelLifeName") + " +" + count);
        count = HRLogicFashion.GetInstance().CountNumType(data.Magdef + (bag.Level * data.MagDefAdd));
        HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelMagicDefenseName") + " +" + count);
    }

    /// <summary>
    /// Tells clicks apart by the clicked object's name; names that match no branch do nothing.
    /// </summary>
    void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
        if (click.name.Equals("BtnToggle"))
        {
            int id = 0;
            // InitItem renames each row to its bag id, so the toggle's parent name parses to that
            // id; a name that is not a number leaves the current choice unchanged.
            if (int.TryParse(click.transform.parent.name, out id))
            {
                mPrivateID = id;
            }
        }
        else if (click.name.Equals("BottomBtnLeft"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFashion), ZalveFen.PANELTYPE.PanelBoxNoEffect);
        }
        else if (click.name.Equals("BottomBtnCenter"))
        {
            // With a list and a choice, a request goes out whose reply arrives under
            // "ReturnChangeFaction"; otherwise the return path runs at once without a request.
            if (BagList != null && mPrivateID != 0)
            {
                HRLogicFashion.GetInstance().SendFashionTobodyData(mPrivateID, "ReturnChangeFaction");
            }
            else
            {
                ReturnChangeFaction();
            }
        }
        else if (click.name.Equals("BottomBtnRight"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelBox);
            // Opens the home scene first, then posts the refresh notification for it.
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
        }
        else if (click.name.Equals("SpriteIconQulity"))
        {
            int id = 0;
            // The quality icon sits two levels below the row object, so its grandparent's name
            // holds the bag id.
            if (int.TryParse(click.transform.parent.parent.name, out id))
            {
                HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.General, id, PublicClass.TIPSTYPE.Fashion);
            }
        }        
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    void InitItem(GameObject item, int index)
    {
        UILabel LabelName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
        UILabel LabelUse = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelUse");
        UILabel LabelGrade = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelGrade");
        UILabel LabelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteIcon/LabelLevel");
        UILabel LabelData1 = PublicFunction.GetComponentByLocalPath<UILabel>(item, "GroupData/SpriteData1/LabelData1");
        UILabel LabelData2 = PublicFunction.GetComponentByLocalPath<UILabel>(item, "GroupData/SpriteData2/LabelData2");
        UILabel LabelData3 = PublicFunction.GetComponentByLocalPath<UILabel>(item, "GroupData/SpriteData3/LabelData1");
        UILabel LabelData4 = PublicFunction.GetComponentByLocalPath<UILabel>(item, "GroupData/SpriteData4/LabelData1");
        UILabel LabelDescription = PublicFunction.GetComponentByLocalPath<UILabel>(item, "GroupData/LabelDescription");
        UILabel LabelKind = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteType/Label");
        UISprite SpriteIconGeneral = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon");
        UISprite SpriteIconQulity = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon/SpriteIconQulity");
        UISprite SpriteKind = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteType");
        UIToggle BtnToggle = PublicFunction.GetComponentByLocalPath<UIToggle>(item, "BtnToggle");

        // Static fashion data for the row is looked up by the bag entry's FashionID; if none is
        // found, nothing in the row is changed.
        FashionData FashionData = HRXmlEquipment.GetInstance().GetFashionDataforID(BagList[index].FashionID);
        if (BagList != null && FashionData != null)
        {
            #region Button Setting 
            if (BtnToggle != null)
            {
                // With optionCanBeNone set and value reset to false, each redraw can uncheck a row
                // that a reused item object had left checked.
                BtnToggle.optionCanBeNone = true ;
                BtnToggle.enabled = true;
                BtnToggle.value = false;
                // Checks the row that matches the current choice; while nothing is chosen, it
                // checks the worn row (Where == 1) instead.
                if (mPrivateID != 0 ? BagList[index].id == mPrivateID : BagList[index].Where == 1)
                {
                    BtnToggle.value = true ;                    
                }
            }
            #endregion

            #region Lable Setting

            if (LabelName != null)
            {
                LabelName.text = FashionData.Fashion;
            }
            if (LabelUse != null)
            {
                LabelUse.enabled = false;               
                if (BagList[index].Where == 1)
                {
                    // Drawing a worn row (Where == 1) sets the selection to it only while nothing
                    // is selected yet, so a pick made earlier with the toggle is kept.
                    if (mPrivateID == 0)
                    {
                        mPrivateID = BagList[index].id;
                    }
                    LabelUse.enabled = true;
                    LabelUse.enabled = true;
                    // Fills the localized "in use" text, with its {0} placeholder removed.
                    LabelUse.text = PLocalization.Localize("UIArrayLabelUseIn").Replace("{0}", string.Empty);
                }
            }
            if (LabelGrade != null)
            {
                LabelGrade.text = PLocalization.Localize("UIArrayLabelGrade").Replace("{0}", FashionData.EquipQualevel.ToString());
            }
            if (LabelLevel != null)
            {
                // The localized level format receives the bag entry's Level as its argument.
                LabelLevel.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), BagList[index].Level);
            }            
            if (SpriteKind != null && LabelKind != null)
            {
                HRSceneManager.GetInstance().SetPublicIconType(SpriteKind, LabelKind, 18);                
            }
            if (SpriteIconGeneral != null && SpriteIconQulity != null)
            {
                int num = 0;
                // Maps the star count to the frame argument of SetPublicIconImage: 0 to 2 stars
                // give 1, and more give Stars - 1, so 5 stars give 4.
                if (FashionData.Stars <= 2)
                {
                    num = 1;
                }
                else
                {
                    num = FashionData.Stars - 1;
                }
                HRSceneManager.GetInstance().SetPublicIconImage(FashionData.FashionID, SpriteIconGeneral, FashionData.IconID, SpriteIconQulity, num, true, true);                
            }
            if (LabelData1 != null && LabelData2 != null)
            {
                // The four stat labels use the same base plus Level times per-level add formula as
                // the fly-up texts, here for attack, HP, defense and magic defense.
                LabelData1.text = HRLogicFashion.GetInstance().CountNumType(FashionData.Atk + BagList[index].Level * FashionData.AtkAdd).ToString();
                LabelData2.text = HRLogicFashion.GetInstance().CountNumType(FashionData.HP + BagList[index].Level * FashionData.HPAdd).ToString();
                LabelData3.text = HRLogicFashion.GetInstance().CountNumType(FashionData.Def + BagList[index].Level * FashionData.DefAdd).ToString();
                LabelData4.text = HRLogicFashion.GetInstance().CountNumType(FashionData.Magdef + BagList[index].Level * FashionData.MagDefAdd).ToString(); ;
                               
                // Builds one line with command, force and intelligence; each localized name is
                // wrapped in [FF6600]…[-] color markup and the groups are separated by padding
                // spaces.
                LabelDescription.text =
                    "[FF6600]" + PLocalization.Localize("UIDestinyLabelCommanderName1") + "[-]"
                    + HRLogicFashion.GetInstance().CountNumType(FashionData.Command + BagList[index].Level * FashionData.CommandAdd).ToString()
                    + "         [FF6600]" + PLocalization.Localize("UIDestinyLabelForceName1") + "[-]"
                    + HRLogicFashion.GetInstance().CountNumType(FashionData.Str + BagList[index].Level * FashionData.StrAdd).ToString()
                    + "        [FF6600]" + PLocalization.Localize("UIDestinyLabelIntelligenceName1") + "[-]"
                    + HRLogicFashion.GetInstance().CountNumType(FashionData.Ints + BagList[index].Level * FashionData.IntsAdd).ToString()
                    ;
            }
            #endregion

            // The row object is renamed to its bag id, which the toggle and quality icon clicks
            // later parse back.
            item.name = BagList[index].id.ToString();
        }
    }
}
