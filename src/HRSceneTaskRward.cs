/*
 * Shows the daily-task tier reward panel: it lists the gifts of the 30, 60 or 100 point tier and
 * lets the player claim a tier that is ready. The scene lifecycle runs in order: OnInitScenePath
 * names the prefab, OnInitMsgData registers observers and requests the daily task list,
 * ReturnInitDailyTasks closes the panel on a failed reply, and OnInitSceneData wires clicks and
 * calls InitData. InitData fills the caption, sets the claim button and feeds rows to a wrap
 * content through InitItemDatas. A claim sends SendTaskGift with a tier-specific callback name,
 * and the matching ReturnTaskGift handler builds the reward list from that tier's table, shows it
 * and destroys this scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;

/// <summary>
/// 类名：UI类--任务奖励
/// 描述：任务奖励的UI
/// </summary>
public class HRSceneTaskRward : GTScene
{
    #region 成员属性
    /// <summary>
    /// Set to the collider object named "Item" found while wiring clicks in OnInitSceneData.
    /// </summary>
    protected GameObject mItem;
    /// <summary>
    /// Parent of the reward rows; InitData reads its JALTENORWrapContent, so OnInitSceneData must
    /// set this before it calls InitData.
    /// </summary>
    protected GameObject mItems;
    protected int mNum;
    /// <summary>
    /// Claim button, looked up again on every InitData call; the reward handlers disable and
    /// relabel it after a successful claim.
    /// </summary>
    protected JALTENORImageButton mBtn;
    #endregion


    #region  Unity引擎提供的函数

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

    #endregion


    #region  回调函数

    // 点击UI按钮
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        // Collider clicks wired in OnInitSceneData reach DealClickUIButton through this override;
        // row clicks from the wrap content reach it directly through clickCallback.
        DealClickUIButton(click);
    }
    // 刷新数据
    protected override void OnRefreshData()
    {
        base.OnRefreshData();

        mNum = 0;
    }

    // 加载场景的PREFAB路径
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/GiftPack/PanelTaskRward.prefab");
    }

    // 加载场景相关信息
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Registering first means the ReturnInitDailyTasks reply already has an observer when the
        // request below is answered.
        RegisterMessage();
        //请求 每日任务列表,接口为：reqInitDailyTasks
        HRLogicDailyTasks.GetInstance().SendInitDailyTasks("ReturnInitDailyTasks");
    }

    // 初始化场景数据
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // Passing true includes inactive children, so colliders on hidden objects also get the
            // click handler.
            BoxCollider[] boxClider = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider item in boxClider)
            {
                //基本方法加载
                UIEventListener onClick = UIEventListener.Get(item.gameObject);
                // Assigning rather than adding replaces any handler already on the listener.
                onClick.onClick = ClickUIButton;
                if (item.gameObject.name == "Item")
                {
                    mItem = item.gameObject;
                }
            }
        }
        // Looks up the Items container by path under this object; InitData needs it for the wrap
        // content.
        mItems = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelTaskRward/PanelShow/Items").gameObject;
        InitData();
    }

    #endregion

    #region  自定义函数

    /// <summary>
    /// 事件注册  消息处理
    /// </summary>
    private void RegisterMessage()
    {
        // Each name matches a handler method below and a callback name handed to
        // SendInitDailyTasks or SendTaskGift; ReturnTaskGift, ReturnTaskGift1 and ReturnTaskGift2
        // serve the 30, 60 and 100 tiers.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitDailyTasks");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnTaskGift");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnTaskGift1");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnTaskGift2");
    }

    /// <summary>
    /// 请求 每日任务列表,接口为：reqInitDailyTasks 返回
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnInitDailyTasks(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        // A non-zero result closes the panel at once and returns before the message flag is set.
        if (result.Result != 0)
        {
            GTSceneManager.GetInstance().DestoryScene(this);
            return;
        }
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// 点击宝箱
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnTaskGift(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        // Only a zero result is handled; any other result leaves the panel and the button as they
        // are.
        if (result.Result == 0)
        {
            // Refreshes caption, button and rows from the current integration before the box state
            // is set.
            InitData();
            HRLogicDailyTasks.GetInstance().SetBoxState(HRLogicDailyTasks.OPENDASK.WOODBOX);
            int integration = HRLogicDailyTasks.GetInstance().GetIntegration();
            PublicClass.DailyTasks dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(integration);
            // The reward list is built from the fixed 30-point tier table, the tier this handler
            // claims, whatever integration value was read above.
            dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(30);
            List<PublicClass.PublicRewardData> list = new List<PublicClass.PublicRewardData>();
            list.Clear();
            // Each gift becomes one PublicRewardData: the type from GetTipsTypeforID picks the
            // table for name, quality and image, while Id and Num are copied for every type.
            for (int i = 0; i < dailyTasks.DailyTasksGiftList.Count; i++)
            {
                PublicClass.PublicRewardData messageData = new PublicClass.PublicRewardData();
                PublicClass.TIPSTYPE tiptype = HRLogicTips.GetInstance().GetTipsTypeforID(dailyTasks.DailyTasksGiftList[i].Goodsid);
                ///装备
                if (tiptype == PublicClass.TIPSTYPE.Equipment)
                {
                    PublicClass.EquipmentData mEquipmentData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(dailyTasks.DailyTasksGiftList[i].Goodsid);
                    // Equipment uses ImageID, while the Treasure branch below uses IconID of the
                    // same equipment record.
                    int ImageID1 = mEquipmentData.ImageID;
                    messageData.Level = mEquipmentData.Quality;
                    messageData.ImageId = ImageID1;
                    messageData.Name = mEquipmentData.EquipName;

                }
                else if (tiptype == PublicClass.TIPSTYPE.Generals)
                {
                    PublicClass.MilitaryGeneralData mOneLordData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(dailyTasks.DailyTasksGiftList[i].Goodsid);
                    int getPropsImageIDForID2 = mOneLordData.IconImageID;
                    messageData.Name = mOneLordData.Name;
                    messageData.Level = mOneLordData.Quality;
                    messageData.ImageId = getPropsImageIDForID2;
                }
                else if (tiptype == PublicClass.TIPSTYPE.Props)
                {
                    PublicClass.PropsData mPropsData = HRXmlProps.GetInstance().GetPropsDataForID(dailyTasks.DailyTasksGiftList[i].Goodsid);

                    // Props resolve their image through GetPropsImageIDForID with the props
                    // record's ItemID rather than the gift id.
                    int getPropsImageIDForID1 = HRLogicTips.GetInstance().GetPropsImageIDForID(mPropsData.ItemID, MakeAssetType.PropIcon);
                    messageData.Level = mPropsData.Quality;
                    messageData.ImageId = getPropsImageIDForID1;
                    messageData.Name = mPropsData.Name;
                }
                else if (tiptype == PublicClass.TIPSTYPE.Treasure)
                {
                    PublicClass.EquipmentData mEquipmentData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(dailyTasks.DailyTasksGiftList[i].Goodsid);
                    int IconID = mEquipmentData.IconID;
                    messageData.Name = mEquipmentData.EquipName;
                    messageData.Level = mEquipmentData.Quality;
                    messageData.ImageId = IconID;
                }

                // Set for every gift; a type matching no branch keeps the default Name, Level and
                // ImageId.
                messageData.Id = dailyTasks.DailyTasksGiftList[i].Goodsid;
                messageData.Num = dailyTasks.DailyTasksGiftList[i].GoodsNum;
                 list.Add(messageData);
             }

            // Shows the reward list, closes this panel, disables and relabels the claim button,
            // then posts ReturnOnClickDalilyTaskGift for other observers.
            HRSceneManager.GetInstance().ShowSceneGetRewardList(list, string.Empty);
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
            mBtn.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            mBtn.GetComponentInChildren<UILabel>().text = PLocalization.Localize("UIDailyTasksLable9");
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnOnClickDalilyTaskGift");
        }
    }
    /// <summary>
    /// Same flow as ReturnTaskGift for the 60-point tier: box state SLIVERBOX and the reward list
    /// built from the 60 table.
    /// </summary>
    private void ReturnTaskGift1(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        if (result.Result == 0)
        {
            InitData();
            HRLogicDailyTasks.GetInstance().SetBoxState(HRLogicDailyTasks.OPENDASK.SLIVERBOX);
            int integration = HRLogicDailyTasks.GetInstance().GetIntegration();
            PublicClass.DailyTasks dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(integration);
            // Built from the fixed 60-point tier table regardless of the integration value read
            // above.
            dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(60);
            List<PublicClass.PublicRewardData> list = new List<PublicClass.PublicRewardData>();
            list.Clear();
            for (int i = 0; i < dailyTasks.DailyTasksGiftList.Count; i++)
            {
                PublicClass.PublicRewardData messageData = new PublicClass.PublicRewardData();
                PublicClass.TIPSTYPE tiptype = HRLogicTips.GetInstance().GetTipsTypeforID(dailyTasks.DailyTasksGiftList[i].Goodsid);
                ///装备
                if (tiptype == PublicClass.TIPSTYPE.Equipment)
                {
                    PublicClass.EquipmentData mEquipmentData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(dailyTasks.DailyTasksGiftList[i].Goodsid);

                    int ImageID1 = mEquipmentData.ImageID;
                    messageData.Level = mEquipmentData.Quality;
                    messageData.ImageId = ImageID1;
                    messageData.Name = mEquipmentData.EquipName;
                    
                }
                else if (tiptype == PublicClass.TIPSTYPE.Generals)
                {
                    PublicClass.MilitaryGeneralData mOneLordData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(dailyTasks.DailyTasksGiftList[i].Goodsid);
                    int getPropsImageIDForID2 = mOneLordData.IconImageID;
                    messageData.Name = mOneLordData.Name;
                    messageData.Level = mOneLordData.Quality;
                    messageData.ImageId = getPropsImageIDForID2;
                }
                else if (tiptype == PublicClass.TIPSTYPE.Props)
                {
                    PublicClass.PropsData mPropsData = HRXmlProps.GetInstance().GetPropsDataForID(dailyTasks.DailyTasksGiftList[i].Goodsid);

                    int getPropsImageIDForID1 = HRLogicTips.GetInstance().GetPropsImageIDForID(mPropsData.ItemID, MakeAssetType.PropIcon);
                    messageData.Level = mPropsData.Quality;
                    messageData.ImageId = getPropsImageIDForID1;
                    messageData.Name = mPropsData.Name;
                }
                else if (tiptype == PublicClass.TIPSTYPE.Treasure)
                {
                    PublicClass.EquipmentData mEquipmentData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(dailyTasks.DailyTasksGiftList[i].Goodsid);
                    int IconID = mEquipmentData.IconID;
                    messageData.Name = mEquipmentData.EquipName;
                    messageData.Level = mEquipmentData.Quality;
                    messageData.ImageId = IconID;
                }

                messageData.Id = dailyTasks.DailyTasksGiftList[i].Goodsid;
                messageData.Num = dailyTasks.DailyTasksGiftList[i].GoodsNum;
                 list.Add(messageData);
             }

            HRSceneManager.GetInstance().ShowSceneGetRewardList(list, string.Empty);
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
            mBtn.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            mBtn.GetComponentInChildren<UILabel>().text = PLocalization.Localize("UIDailyTasksLable9");
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnOnClickDalilyTaskGift");
        }
    }
    /// <summary>
    /// Same flow for the 100-point tier with box state GOLDBOX, plus a special case for gift id
    /// 17017.
    /// </summary>
    private void ReturnTaskGift2(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        if (result.Result == 0)
        {
            InitData();
            HRLogicDailyTasks.GetInstance().SetBoxState(HRLogicDailyTasks.OPENDASK.GOLDBOX);
            int integration = HRLogicDailyTasks.GetInstance().GetIntegration();
            PublicClass.DailyTasks dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(integration);
            dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(100);
            List<PublicClass.PublicRewardData> list = new List<PublicClass.PublicRewardData>();
            list.Clear();
            for (int i = 0; i < dailyTasks.DailyTasksGiftList.Count; i++)
            {
                PublicClass.PublicRewardData messageData = new PublicClass.PublicRewardData();
                PublicClass.TIPSTYPE tiptype = HRLogicTips.GetInstance().GetTipsTypeforID(dailyTasks.DailyTasksGiftList[i].Goodsid);

                // Gift id 17017 takes name, level and image from the soul-system rule record; the
                // type branches below exclude that id so these values are not overwritten.
                if (dailyTasks.DailyTasksGiftList[i].Goodsid == 17017)
                {
                    PublicClass.XmlRuleAttributeData ruleData = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(17017);
                    int ImageID3 = ruleData.ImageId;
                    // Uses the rule's Level here, whereas the row view in InitItemDatas derives
                    // quality from Stars.
                    messageData.Level = ruleData.Level;
                    messageData.ImageId = ImageID3;
                    messageData.Name = ruleData.Name;

                }
                ///装备
                if (tiptype == PublicClass.TIPSTYPE.Equipment && dailyTasks.DailyTasksGiftList[i].Goodsid != 17017)
                {
                    PublicClass.EquipmentData mEquipmentData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(dailyTasks.DailyTasksGiftList[i].Goodsid);
              
                    int ImageID1 = mEquipmentData.ImageID;
                    messageData.Level = mEquipmentData.Quality;
                    messageData.ImageId = ImageID1;
                    messageData.Name = mEquipmentData.EquipName;

                }
                else if (tiptype == PublicClass.TIPSTYPE.Generals && dailyTasks.DailyTasksGiftList[i].Goodsid != 17017)
                {
                    PublicClass.MilitaryGeneralData mOneLordData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(dailyTasks.DailyTasksGiftList[i].Goodsid);
              
                    int getPropsImageIDForID2 = mOneLordData.IconImageID;
                    messageData.Name = mOneLordData.Name;
                    messageData.Level = mOneLordData.Quality;
                    messageData.ImageId = getPropsImageIDForID2;
                }
                else if (tiptype == PublicClass.TIPSTYPE.Props && dailyTasks.DailyTasksGiftList[i].Goodsid != 17017)
                {
                    PublicClass.PropsData mPropsData = HRXmlProps.GetInstance().GetPropsDataForID(dailyTasks.DailyTasksGiftList[i].Goodsid);
                    int getPropsImageIDForID1 = HRLogicTips.GetInstance().GetPropsImageIDForID(mPropsData.ItemID, MakeAssetType.PropIcon);
                    messageData.Level = mPropsData.Quality;
                    messageData.ImageId = getPropsImageIDForID1;
                    messageData.Name = mPropsData.Name;
                }
                else if (tiptype == PublicClass.TIPSTYPE.Treasure && dailyTasks.DailyTasksGiftList[i].Goodsid != 17017)
                {
                    PublicClass.EquipmentData mEquipmentData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(dailyTasks.DailyTasksGiftList[i].Goodsid);
                    int IconID = mEquipmentData.IconID;
                    messageData.Name = mEquipmentData.EquipName;
                    messageData.Level = mEquipmentData.Quality;
                    messageData.ImageId = IconID;
                }

                messageData.Id = dailyTasks.DailyTasksGiftList[i].Goodsid;
                messageData.Num = dailyTasks.DailyTasksGiftList[i].GoodsNum;
              
                 list.Add(messageData);
             }
            HRSceneManager.GetInstance().ShowSceneGetRewardList(list, string.Empty);
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
            mBtn.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            mBtn.GetComponentInChildren<UILabel>().text = PLocalization.Localize("UIDailyTasksLable9");
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnOnClickDalilyTaskGift");
        }
    }
    #endregion
    
    #region  初始化界面数据

    /// <summary>
    /// Rebuilds the panel from HRLogicDailyTasks: the caption names the tier in reach, the claim
    /// button is enabled only for a ready tier, and the wrap content is reset with that tier's
    /// gifts. Called on scene init and again at the start of each successful claim handler.
    /// </summary>
    private void InitData()
    {
        int integration = HRLogicDailyTasks.GetInstance().GetIntegration();
        PublicClass.DailyTasks dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(integration);
        UILabel label1 = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelTaskRward/PanelBack/Label");

        mBtn = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(gameObject, "PanelTaskRward/PanelBack/BtnGetTask");
        // Disabled by default; only the tier checks below can turn it back to Normal.
        mBtn.currentType = JALTENORImageButton.BTNTYPE.Disabled;

        // Caption tier: integration 20 shows 30, 45 shows 60, 75 shows 100; exactly 30 or 60 shows
        // that same value.
        if (integration <= 30)
        {
            label1.text = PLocalization.Localize("UIDailyTasksLable7").Replace("{0}", 30.ToString());
        }
        else if (integration > 30 && integration <= 60)
        {
            label1.text = PLocalization.Localize("UIDailyTasksLable7").Replace("{0}", 60.ToString());
        }
        else if (integration > 60)
        {
            label1.text = PLocalization.Localize("UIDailyTasksLable7").Replace("{0}", 100.ToString());
        }

        // A tier is ready when the points reached are at least the tier and integration equals it
        // exactly, e.g. points 65 with integration 60 takes the 60 branch; GetBtnType for that
        // tier must then be 2 to enable the button, otherwise the button gets the
        // UIDailyTasksLable9 text and stays disabled.
        int getPoints = HRLogicDailyTasks.GetInstance().GetGottaPoints();
        int integration2 = HRLogicDailyTasks.GetInstance().GetIntegration();
        if (getPoints >= 30 && integration2 == 30)
        {
            if (HRLogicDailyTasks.GetInstance().GetBtnType1() == 2)
            {
                mBtn.currentType = JALTENORImageButton.BTNTYPE.Normal;
            }
            else {
                mBtn.GetComponentInChildren<UILabel>().text = PLocalization.Localize("UIDailyTasksLable9");
            }

        }
        else if (getPoints >= 60 && integration2 == 60)
        {
            if (HRLogicDailyTasks.GetInstance().GetBtnType2() == 2)
            {
                mBtn.currentType = JALTENORImageButton.BTNTYPE.Normal;
            }
            else {
                mBtn.GetComponentInChildren<UILabel>().text = PLocalization.Localize("UIDailyTasksLable9");
            }
        }
        else if (getPoints >= 100 && integration2 == 100)
        {
            if (HRLogicDailyTasks.GetInstance().GetBtnType3() == 2)
            {
                mBtn.currentType = JALTENORImageButton.BTNTYPE.Normal;
            }
            else {
                mBtn.GetComponentInChildren<UILabel>().text = PLocalization.Localize("UIDailyTasksLable9");
            }
        }

        // The row count is the gift count of the tier table that InitItemDatas reads. Reset rebuilds
        // the rows through InitItemDatas.
        dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(integration <= 30 ? 30 : (integration <= 60 ? 60 : 100));
        // first restarts the rows at 0, updateItemCallback fills each row by index, and
        // clickCallback sends row clicks straight to DealClickUIButton.
        JALTENORWrapContent mMissionListWrapContent = mItems.GetComponent<JALTENORWrapContent>();
        mMissionListWrapContent.first = 0;

        mMissionListWrapContent.maxNum = dailyTasks.DailyTasksGiftList.Count;
        mMissionListWrapContent.updateItemCallback = InitItemDatas;
        mMissionListWrapContent.clickCallback = DealClickUIButton;
        mMissionListWrapContent.Reset(false, true);
    }
    /// <summary>
    /// Fills one wrap-content row for a gift index: name and count labels, then icon, quality frame
    /// and label color by item type.
    /// </summary>
    private void InitItemDatas(GameObject item, int index)
    {
        // A null row is skipped with nothing drawn.
        if (item == null)
        {
            return;
        }
        int integration = HRLogicDailyTasks.GetInstance().GetIntegration();
        PublicClass.DailyTasks dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(integration);
        // Tier table from integration: up to 30 reads the 30 table, above 30 and below 60 the 60
        // table, above 60 the 100 table.
        if (integration <= 30)
        {
            dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(30);
        }
        else if (integration > 30 && integration < 60)
        {
            dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(60);
        }
        else if (integration > 60)
        {
            dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(100);
        }
        UILabel label = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "Group1/Group/LabelGoodsName");
        UILabel label1 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "Group1/Group/LabelNum");
        UISprite GoodsSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "Group1/Group/SpriteGoods");
        UISprite QualitySprite = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "Group1/Group/SpriteQuality");

        // index must lie within the chosen table's DailyTasksGiftList; the wrap content's maxNum
        // is the gift count InitData reads.
        label.text = dailyTasks.DailyTasksGiftList[index].GoodsName;
        label1.text = dailyTasks.DailyTasksGiftList[index].GoodsNum.ToString();
        PublicClass.TIPSTYPE itemtpye = HRLogicTips.GetInstance().GetTipsTypeforID(dailyTasks.DailyTasksGiftList[index].Goodsid);
        // Equipment, Generals and Props all take the icon id from GetPropsImageIDForID with the
        // gift id and PropIcon and differ only in where quality is read; other types leave icon
        // and label color untouched.
        if (itemtpye == PublicClass.TIPSTYPE.Equipment)
        {
            PublicClass.EquipmentData data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(dailyTasks.DailyTasksGiftList[index].Goodsid);
            int ImageId = HRLogicTips.GetInstance().GetPropsImageIDForID(dailyTasks.DailyTasksGiftList[index].Goodsid,MakeAssetType.PropIcon);
            HRSceneManager.GetInstance().SetPublicIconImage(
                dailyTasks.DailyTasksGiftList[index].Goodsid, GoodsSprite, ImageId, QualitySprite, data.Quality, true);
            HRSceneManager.GetInstance().SetPublicLabelColor(label, data.Quality);
        }
        else if (itemtpye == PublicClass.TIPSTYPE.Generals)
        {
            PublicClass.MilitaryGeneralData datas = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(dailyTasks.DailyTasksGiftList[index].Goodsid);
            int ImageId = HRLogicTips.GetInstance().GetPropsImageIDForID(dailyTasks.DailyTasksGiftList[index].Goodsid, MakeAssetType.PropIcon);
            HRSceneManager.GetInstance().SetPublicIconImage(
                dailyTasks.DailyTasksGiftList[index].Goodsid, GoodsSprite, ImageId, QualitySprite, datas.Quality, true);
            HRSceneManager.GetInstance().SetPublicLabelColor(label, datas.Quality);
        }

        else if (itemtpye == PublicClass.TIPSTYPE.Props)
        {
            PublicClass.PropsData propsdata = HRXmlProps.GetInstance().GetPropsDataForID(dailyTasks.DailyTasksGiftList[index].Goodsid);
            int ImageId = HRLogicTips.GetInstance().GetPropsImageIDForID(dailyTasks.DailyTasksGiftList[index].Goodsid, MakeAssetType.PropIcon);
            HRSceneManager.GetInstance().SetPublicIconImage(
                dailyTasks.DailyTasksGiftList[index].Goodsid, GoodsSprite, ImageId, QualitySprite, propsdata.Quality, true);
            HRSceneManager.GetInstance().SetPublicLabelColor(label, propsdata.Quality);
        }

        // Runs after the type branches, so for id 17017 the rule record's image and star-based
        // quality replace whatever they set.
        if (dailyTasks.DailyTasksGiftList[index].Goodsid == 17017)
        {
            PublicClass.XmlRuleAttributeData ruleData = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(17017);
            // Quality is stars minus one, floored at 1: 4 stars give 3, 2 stars give 1, and 1 star
            // gives 0, raised to 1.
            int Star1 = ruleData.Stars-1;
            if (Star1 <= 1)
            {
                Star1 = 1;
            }
            HRSceneManager.GetInstance().SetPublicIconImage(
                17017, GoodsSprite, ruleData.ImageId, QualitySprite, Star1, true);
            HRSceneManager.GetInstance().SetPublicLabelColor(label, Star1);

        }

    }

    #endregion

    #region  自定义处理处理UI事件的通用方法，通常所有的按钮点击都会通过它来处理

    /// <summary>
    /// 点击处理UI按钮事件，处理UI事件的通用方法，通常所有的按钮点击都会通过它来处理
    /// </summary>
    /// <param name="clickBtn">点击的按钮</param>
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }

        // Dispatches on the clicked object's name: BtnClose closes, BtnGetTask claims a tier,
        // BtnGroup opens details for a reward row.
        if (clickBtn.name.Equals("BtnClose"))
        {
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (clickBtn.name.Equals("BtnGetTask"))
        {
            // A true result from the bag check stops the claim before any request is sent.
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return;
            }
            
            int getPoints = HRLogicDailyTasks.GetInstance().GetGottaPoints();
            int integration = HRLogicDailyTasks.GetInstance().GetIntegration();
            
            // The tier conditions match those in InitData, and each tier's request carries its own
            // callback name so the reply reaches the matching handler; e.g. points 100 with
            // integration 100 sends the 100 request answered by ReturnTaskGift2.
            if (getPoints >= 30 && integration == 30)
            {
                HRLogicDailyTasks.GetInstance().SendTaskGift("ReturnTaskGift", 30);

            }
            else if (getPoints >= 60 && integration == 60)
            {
                HRLogicDailyTasks.GetInstance().SendTaskGift("ReturnTaskGift1", 60);
    
            }
            else if (getPoints >= 100 && integration == 100)
            {
                HRLogicDailyTasks.GetInstance().SendTaskGift("ReturnTaskGift2", 100);


            }
            else {
                // No tier is ready: shows the UIDailyTasksLable13 warning instead of sending
                // anything.
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIDailyTasksLable13"));
            }
        }

            
        else if (clickBtn.name.Equals("BtnGroup"))
        {
            int index = 0;
            // The row index is the name of the button's great-grandparent; if that name doesn't
            // parse, TryParse leaves index at 0.
            int.TryParse(clickBtn.transform.parent.parent.parent.name, out index);
            int integration = HRLogicDailyTasks.GetInstance().GetIntegration();
            PublicClass.DailyTasks dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(integration);
            // Same tier choice as InitItemDatas, so index addresses the gift list the row was
            // drawn from.
            if (integration <= 30)
            {
                dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(30);
            }
            else if (integration > 30 && integration < 60)
            {
                dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(60);
            }
            else if (integration > 60)
            {
                dailyTasks = HRXmlDailyTasks.GetInstance().GetDicDaliyTaskDataforIntegration(100);
            }
            // Gift 17017 opens the soul information view; every other id opens the generic tips
            // with its id and count.
            if (dailyTasks.DailyTasksGiftList[index].Goodsid == 17017)
            {
                HRLogicSoulSystem.GetInstance().OpenSoulInformationView(17017);
            }
            else
            {
                HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Home, dailyTasks.DailyTasksGiftList[index].Goodsid, dailyTasks.DailyTasksGiftList[index].GoodsNum);
            }

        }

    }

    #endregion
}
