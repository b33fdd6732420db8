/*
 * Shows the system mail list in a scrolling wrap view and handles reading mail and collecting all
 * mail items. OnInitMsgData registers the notification observers, shows the waiting screen and
 * requests mail data with argument 12. The reply is posted as "ReturnSceneMailMessage", which
 * hides the waiting screen and sets the message-over flag. InitData copies the mail list into
 * mListFriends3 and hands the wrap content two callbacks, InitItemData to fill rows and
 * DealClickUIButton to handle clicks; both look up mail in that list by row index. A click on
 * BtnGetTask sends a request whose reply, ReturnMailAllGet, turns the returned gift list into
 * reward entries and opens the gift scene.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class HRSceneMailMailSystem : GTScene
{

    private GameObject mGameObjectItems = null;
    private GameObject mItem = null;
    private GameObject mItems = null;
    protected UIScrollView mUIScrollView = null;
    private GameObject mErrorSprite = null;
    private UILabel mErrorSpriteLabel = null;
    private UILabel mInfoLabel = null;
    private GameObject mBtnGetTask = null;

    /// <summary>
    /// Filled in InitData from HRLogicMail; InitItemData and DealClickUIButton both index it by row
    /// number, so it must keep the order and count the wrap content was sized with.
    /// </summary>
    private List<PublicClass.LogicMailData> mListFriends3 = new List<PublicClass.LogicMailData>();
    /// <summary>
    /// Used only as the text after the slash in the bottom counter built by SetType; nothing here
    /// limits the list to this number.
    /// </summary>
    private string mMaxMailNums = "50";

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops any coroutines still running on this scene once it is destroyed.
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

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        // Clicks from the base scene and clicks that the wrap content routes through clickCallback
        // both end up in DealClickUIButton.
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    /// <summary>
    /// 此函数将自动调用
    /// 作用 为初始化此场景的路径
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        //设定打开的路径
        SetScenePath("UI/Mail/PanelMailVit.prefab");
    }

    /// <summary>
    /// 此函数将自动被调用
    /// 作用 为初始化此场景的消息数据
    /// </summary>
    protected override void OnInitMsgData()
    {
        //初始化消息响应函数
        RegisterMessage();

        // RegisterMessage runs first so the observers for the reply names are in place before the
        // request below goes out.
        base.OnInitMsgData();

        //显示等待界面
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        // The callback name passed here matches an observer added in RegisterMessage and the
        // handler method of the same name. The player mail scene uses the same request with 11
        // instead of 12.
        HRLogicMail.GetInstance().SendGetMailInitData("ReturnSceneMailMessage", 12);
    }

    /// <summary>
    /// 此函数将自动被调用
    /// 作用 为初始化此场景的UI数据
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        //初始化UI数据
        if (mUI != null)
        {
            InitData(mUI);
        }  
    }

    /// <summary>
    /// 注册消息响应函数
    /// </summary>
    private void RegisterMessage()
    {
        // Each registered name matches a private handler method in this class and a callback name
        // passed to HRLogicMail requests.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneMailMessage");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnDeleteMessageMail");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMailType");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMailAllGet");
    }

    private void ReturnMailType(Notification ev)
    {
        // The indicator is updated only when the result is SUCCESS; other results leave it
        // unchanged.
        ResultData data = ((ResultData)ev.data);
        if (data.Result == (int)PublicClass.RESULTTYPE.SUCCESS)
        {
            // If GetSystemsMail returns 0, top button 3 gets point state 0, and any other value
            // gets -1. InitData uses the same pair: 0 when some mail is unread, -1 when all are
            // read.
            if (HRLogicMail.GetInstance().GetSystemsMail() == 0)
            {
                HRLogicMainUI.GetInstance().SetTopButtonPointState(3, 0);
            }
            else
            {
                HRLogicMainUI.GetInstance().SetTopButtonPointState(3, -1);
            }
        }
    }

    /// <summary>
    /// 返回系统邮件 消息
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnSceneMailMessage(Notification ev)
    {
        //关闭等待界面
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        // Ends the waiting state begun in OnInitMsgData.
        SetMsgOverFlag(true);
    }

    private void ReturnDeleteMessageMail(Notification ev)
    {
        ResultData data = ((ResultData)ev.data);

        if (data.Result == (int)PublicClass.RESULTTYPE.SUCCESS)
        {

        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData(GameObject ui)
    {
        // Takes the list that HRLogicMail currently holds. Row filling and click handling read
        // from this field from now on.
        mListFriends3 = HRLogicMail.GetInstance().GetListMailData();

        // Starts at 1 and drops to 0 if any mail has IsRead 0. For example, IsRead values 1, 0, 1
        // give 0. An empty list leaves it at 1.
        int isRead = 1;
        for (int i = 0; i < mListFriends3.Count; i++)
        {
            if (mListFriends3[i].IsRead == 0)
            {
                isRead = 0;
            }
        }

        // Any unread mail sets top button 3 to state 0. If all mail is read, or the list is empty,
        // the state is set to -1 and SetSystemsMail(-1) is called as well.
        if (isRead == 0)
        {
            HRLogicMainUI.GetInstance().SetTopButtonPointState(3, 0);
        }
        else
        {
            HRLogicMainUI.GetInstance().SetTopButtonPointState(3, -1);
            HRLogicMail.GetInstance().SetSystemsMail(-1);
        }

        if (ui != null)
        {
            //  公共部分
            mGameObjectItems = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelMove/Items").gameObject;
            mUIScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(ui, "PanelMove");
            mErrorSprite = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelInfo/ErrorSprite").gameObject;
            mErrorSpriteLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelInfo/ErrorSprite/Label");
            mInfoLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelInfo/AchorButtom/Info/Label");


            // Searches every descendant of this scene, inactive ones included because of the true
            // argument, for an object named BtnGetTask. If several match, the last one found is
            // kept.
            Transform[] t = this.GetComponentsInChildren<Transform>(true);
            foreach (Transform item in t)
            {
                if (item.name == "BtnGetTask")
                {
                    mBtnGetTask = item.gameObject;
                }
            } 
          
            mBtnGetTask.gameObject.SetActive(true);


            int num = 0;
            num = mListFriends3.Count;
            // Writes the mail count into the bottom text before the list is built.
            SetType(num);
            mInfoLabel.text = PLocalization.Localize("UIBottonContentLimit");

            // With at least one mail, the empty-state sprite is hidden. The wrap content is then
            // sized to num rows starting at 0 and given the row-fill and click callbacks before
            // Reset rebuilds it.
            if (num > 0)
            {
                mErrorSprite.SetActive(false);

                JALTENORWrapContent mWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();

                mWrapContent.maxNum = num;
                mWrapContent.first = 0;
                mWrapContent.updateItemCallback = InitItemData;
                mWrapContent.clickCallback = DealClickUIButton;
                mWrapContent.Reset();
            }
            else
            {
                // With no mail, the error sprite stays as it is in the prefab and only its label
                // text is set.
                mErrorSpriteLabel.text = PLocalization.Localize("UIMainSystemError");
            }
        }
    }

    /// <summary>
    /// Fills one reused row for the mail at index. Children are found by fixed local paths, the
    /// level and name labels are hidden, and the icon is set to a fixed sprite sized 88 by 70.
    /// </summary>
    private void InitItemData(GameObject item, int index)
    {
        UISprite iconSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon");
        UILabel iconLevelLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "RoldInfo/Lv");
        UILabel iconNameLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "RoldInfo/Name");
        UILabel info = PublicFunction.GetComponentByLocalPath<UILabel>(item, "RoldInfo/Info");
        GameObject HeroRuleListBtn = PublicFunction.GetComponentByLocalPath<Transform>(item, "BtnAll").gameObject;
        UILabel BtnAllLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "BtnAll/Label");
        UISprite read = PublicFunction.GetComponentByLocalPath<UISprite>(item, "Read");
        UILabel ReadLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "Read/Label");
        UILabel ReadLabel2 = PublicFunction.GetComponentByLocalPath<UILabel>(item, "RoldInfo/Label");
        UISprite uiPlayerInfoSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item, "RoldInfo");
        UISprite AttachmentSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon/Attachment");
        HeroRuleListBtn.SetActive(false);
        uiPlayerInfoSprite.enabled = false;

        // The index comes from the wrap content, which was sized to mListFriends3.Count in
        // InitData.
        PublicClass.LogicMailData logicMail = mListFriends3[index];
        iconLevelLabel.text = 99.ToString();
        iconNameLabel.gameObject.SetActive(false);
        iconLevelLabel.gameObject.SetActive(false);
        
        // An IcoList value other than "0" sets the attachment sprite to 22 by 46 at depth 5;
        // otherwise its size and depth are not touched here.
        if(logicMail.IcoList!="0")
        {
            AttachmentSprite.depth =5;
            AttachmentSprite.width = 22;
            AttachmentSprite.height = 46;
        }

        info.text = logicMail.Date;

        HRLogicFriend.GetInstance().SetHeadSprite(iconSprite, PublicClass.ROLESEXTYPE.Girl);
        // SetUISpriteName runs after SetHeadSprite, so the fixed sprite name is the last one
        // applied to the icon.
        HRSceneManager.GetInstance().SetUISpriteName(iconSprite, "label_130_1");
        iconSprite.width = 88;
        iconSprite.height = 70;

        if (BtnAllLabel != null)
        {
            BtnAllLabel.text = "+10";
        }

        // Unread mail (IsRead 0) gets a green tint and the UIMailRead2 text, and read mail gets a
        // red tint and UIMailRead1. DealClickUIButton switches a row to the read style when it is
        // clicked.
        if (logicMail.IsRead == 0)
        {
            read.color = new Color(0.0f, 0.58f, 0.0f);
            ReadLabel.text = PLocalization.Localize("UIMailRead2");
        }
        else
        {
            read.color = new Color(0.58f, 0.0f, 0.0f);
            ReadLabel.text = PLocalization.Localize("UIMailRead1");
        }

        ReadLabel2.applyGradient = false;
        ReadLabel2.effectStyle = UILabel.Effect.None;
        // For mail type 50 the title is split on '_'. A title "A_B" shows "A" here, and
        // DealClickUIButton uses "B" as the body. A title without '_' is shown whole.
        if (logicMail.MailTypeId == 50)
        {
            string[] parts = logicMail.Title.Split('_');
            if (parts.Length > 1)
            {
                ReadLabel2.text = parts[0];
            }
            else
            {
                ReadLabel2.text = logicMail.Title;
            }
        }
        else
        {
            //邮件21 和 22 都用 20号配置
            PublicClass.XmlMailData mailInfo = null;
            if (logicMail.MailTypeId == 21 || logicMail.MailTypeId == 22)
            {
                mailInfo = HRXmlMail.GetInstance().GetDicXmlMailData(20);
            }
            else
            {
                mailInfo = HRXmlMail.GetInstance().GetDicXmlMailData(logicMail.MailTypeId);
            }

            // When no XML record exists for the type, the row is hidden, an error is logged and
            // the label keeps its previous text.
            if (mailInfo == null)
            {
                item.SetActive(false);
                Debug.LogError("邮件XML数据错误  邮件MailTypeId =" + logicMail.MailTypeId);
                return;
            }

            // The row label shows the Name of the record found for this type.
            string mailContent = mailInfo.Name;
            ReadLabel2.text = mailContent;
        }
    }
    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="num"></param>
    private void SetType(int num)
    {
        // Builds the localized UIBottonTitle1 prefix, the count, a slash and mMaxMailNums. For
        // example, 7 mails give the prefix followed by "7/50".
        StringBuilder builder = new StringBuilder(PLocalization.Localize("UIBottonTitle1"));
        builder.Append(num.ToString());
        builder.Append("/");
        builder.Append(mMaxMailNums.ToString());
        HRLogicMainUI.GetInstance().SetBottomTextState(builder.ToString());
    }

    /// <summary>
    /// 处理点击事件
    /// </summary>
    /// <param name="click"></param>
    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        // Rows are named by their index, so the Read button's parent name parses to the position
        // in mListFriends3. If parsing fails, TryParse leaves index at 0.
        if (click.name.Equals("Read"))
        {
            int index = 0;

            int.TryParse(click.transform.parent.name, out index);
            string constentAll = string.Empty;
            PublicClass.LogicMailData mailData = mListFriends3[index];

            // Type 50 takes its body from the part after '_' in the title. A title without '_'
            // uses the localized UIMailSystemPlayContent text instead.
            if (mailData.MailTypeId == 50)
            {
                string[] parts = mailData.Title.Split('_');
                if (parts.Length > 1)
                {
                    constentAll = parts[1];
                }
                else
                {
                    constentAll = PLocalization.Localize("UIMailSystemPlayContent");
                }
            }
            else
            {
                //得到基础内容 21 和 22 都用 20号配置
                PublicClass.XmlMailData mailInfo = null;
                if (mailData.MailTypeId == 21 || mailData.MailTypeId == 22)
                {
                    mailInfo = HRXmlMail.GetInstance().GetDicXmlMailData(20);
                }
                else
                {
                    mailInfo = HRXmlMail.GetInstance().GetDicXmlMailData(mailData.MailTypeId);
                }

                // Details is a format string filled from ListContentParam entries 0 to 3. Missing
                // entries come back as null from GetContentParamFromList, and string.Format writes
                // a null argument as empty text.
                constentAll = string.Format(mailInfo.Details, GetContentParamFromList(mailData.ListContentParam, 0), GetContentParamFromList(mailData.ListContentParam, 1), GetContentParamFromList(mailData.ListContentParam, 2), GetContentParamFromList(mailData.ListContentParam, 3));
            }

            //timeStamp 1 是玩家邮件 2 是系统邮件
            int timeStamp = 2;
            // An IcoList value other than "0" raises the value to 3. The value, the body text and
            // the row object are then passed to HRLogicMail for the reader scene to show, and the
            // read mark is sent with "ReturnMailType" as the reply name.
            if (mailData.IcoList != "0")
            {
                timeStamp = 3;
            }
            //发送给邮件阅读界面显示
            HRLogicMail.GetInstance().SetMailMessageAllType(mailData.MailId, mailData.IcoList, GetContentParamFromList(mailData.ListContentParam, 0), timeStamp, constentAll, 0, click.transform.parent.gameObject);

            //打开阅读界面
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMailMessageAll), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);

            //发送阅读 邮件 标记
            HRLogicMail.GetInstance().SendMailAnnotation("ReturnMailType",mailData.MailId);

            // Only an unread row is restyled to the read look here. IsRead is then set to 1 on
            // mailData whatever its old value.
            if (mailData.IsRead == 0)
            {
                UISprite read = click.GetComponent<UISprite>();
                read.color = new Color(0.58f, 0.0f, 0.0f);
                UILabel ReadLabel = PublicFunction.GetComponentByLocalPath<UILabel>(click, "Label");
                ReadLabel.text = PLocalization.Localize("UIMailRead1");
            }
            mailData.IsRead = 1;
        }
        else if (click.name.Equals("BtnGetTask"))
        {
            // The reply arrives under "ReturnMailAllGet", which RegisterMessage subscribes to.
            HRLogicMail.GetInstance().SendMailAllGet("ReturnMailAllGet");
        }
    }

    private void ReturnMailAllGet(Notification ev)
    {
        // Nothing happens unless the result is SUCCESS.
        ResultData data = (ResultData)ev.data;
        if (data.Result == (int)PublicClass.RESULTTYPE.SUCCESS)
        {
            // Each GoodsMailData becomes one PublicRewardData. The tips type of GoodsID picks the
            // table for name, quality and icon: equipment, general, props or treasure. A type
            // matching none of these gets only Id and Num.
            List<PublicClass.GoodsMailData> goodsmailList = HRLogicMail.GetInstance().GetMailGiftList();
            List<PublicClass.PublicRewardData> gameAwardList = new List<PublicClass.PublicRewardData>();
            gameAwardList.Clear();
            for (int i = 0; i < goodsmailList.Count; i++)
            {
                PublicClass.PublicRewardData publicRewardData = new PublicClass.PublicRewardData();
                PublicClass.TIPSTYPE tipsType = HRLogicTips.GetInstance().GetTipsTypeforID(goodsmailList[i].GoodsID);
                // Each branch excludes 17017, so that ID skips the table lookups and is filled
                // only by the block further down.
                if (tipsType == PublicClass.TIPSTYPE.Equipment && goodsmailList[i].GoodsID != 17017)
                {
                    PublicClass.EquipmentData equipData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(goodsmailList[i].GoodsID);
                    int sprikeID = equipData.IconID;
                    publicRewardData.Level = equipData.Quality;
                    publicRewardData.ImageId = sprikeID;
                    publicRewardData.Name = equipData.EquipName;
                }
                else if (tipsType == PublicClass.TIPSTYPE.Generals && goodsmailList[i].GoodsID != 17017)
                {
                    PublicClass.MilitaryGeneralData generalsData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(goodsmailList[i].GoodsID);
                    int sprikeID = generalsData.IconImageID;
                    publicRewardData.Name = generalsData.Name;
                    publicRewardData.Level = generalsData.Quality;
                    publicRewardData.ImageId = sprikeID;
                }
                else if (tipsType == PublicClass.TIPSTYPE.Props && goodsmailList[i].GoodsID != 17017)
                {
                    PublicClass.PropsData propsData = HRXmlProps.GetInstance().GetPropsDataForID(goodsmailList[i].GoodsID);
                    // For props, the icon comes from GetPropsImageIDForID with the PropIcon asset
                    // type, not from the props record.
                    int sprikeID = HRLogicTips.GetInstance().GetPropsImageIDForID(propsData.ItemID, MakeAssetType.PropIcon);
                    publicRewardData.Level = propsData.Quality;
                    publicRewardData.ImageId = sprikeID;
                    publicRewardData.Name = propsData.Name;
                }
                //126 兵书
                else if (tipsType == PublicClass.TIPSTYPE.Treasure && goodsmailList[i].GoodsID != 17017)
                {
                    // Treasure goods are read from the equipment table, the same as equipment.
                    PublicClass.EquipmentData treasureData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(goodsmailList[i].GoodsID);
                    int sprikeID = treasureData.IconID;
                    publicRewardData.Name = treasureData.EquipName;
                    publicRewardData.Level = treasureData.Quality;
                    publicRewardData.ImageId = sprikeID;
                }

                //拉拢ruleList的ID是17017，换星理特殊处理
                if (goodsmailList[i].GoodsID == 17017)
                {
                    // For 17017, only ImageId and Level come from the rule attribute record, and
                    // Name is left unset.
                    PublicClass.XmlRuleAttributeData data1 = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(17017);

                    publicRewardData.ImageId = data1.ImageId;

                    // Level is Stars minus 1, raised to at least 1. Stars 4 gives 3, and Stars 1
                    // or 2 give 1.
                    int quality = data1.Stars - 1;

                    if (quality <= 1)
                    {
                        quality = 1;
                    }

                    publicRewardData.Level = quality;
                }

                // Id and Num are set for every entry, whichever branch ran.
                publicRewardData.Id = goodsmailList[i].GoodsID;
                publicRewardData.Num = goodsmailList[i].GoodsNum;

                gameAwardList.Add(publicRewardData);
            }

            //弹出宝箱打开
            GTScene  gift =HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneGetOpenGift), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
            // MainShowScene returns the scene it showed, and its HRSceneGetOpenGift fields are
            // filled afterwards: the count, the reward list and two fixed settings.
            HRSceneGetOpenGift mGet = gift.GetComponent<HRSceneGetOpenGift>();
            mGet.mNum = goodsmailList.Count;
            mGet.mList = gameAwardList;
            mGet.mLablebol = 3;
            mGet.mBackScene = 2;
        }
    }

    /// <summary>
    /// Returns the entry at key, or null when the list is null or key is out of range. For example,
    /// a list of 2 entries with key 3 returns null.
    /// </summary>
    private string GetContentParamFromList(List<string> listContentParam, int key)
    {
        if (listContentParam == null)
        {
            return null;
        }

        if (key >= 0 && key < listContentParam.Count)
        {
            return listContentParam[key];
        }

        return null;
    }
    private string GetContentSystem()
    {
        return string.Empty;
    }
}
