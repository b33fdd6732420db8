/*
 * Shows the player mail list in the same mail panel prefab and opens a mail's text when its Read
 * button is clicked. OnInitMsgData registers observers, shows the waiting screen and requests mail
 * data with argument 11. It also resets the mail counter and clears the point on top button 2.
 * InitData copies the list into mListFriends3 and gives the wrap content InitItemData and
 * DealClickUIButton, which both index that list by row number. Each mail's first content parameter
 * holds a sender part and a body part split by a full-width colon. Rows show the sender part, and
 * a click passes both parts to the reader scene.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class HRSceneMailMessage : GTScene
{
    private GameObject mGameObjectItems = null;
    private GameObject mItem = null;
    private GameObject mItems = null;
    protected UIScrollView mUIScrollView = null;
    private GameObject mErrorSprite = null;
    private UILabel mErrorSpriteLabel = null;
    private UILabel mInfoLabel = null;

    /// <summary>
    /// Shared by InitItemData and DealClickUIButton, which index it by the row index the wrap
    /// content was sized with.
    /// </summary>
    private List<PublicClass.LogicMailData> mListFriends3 = new List<PublicClass.LogicMailData>();
    private string mMaxMailNums = "50";

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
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

        base.OnInitMsgData();

        //显示等待界面
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        // The same request as the system mail scene, with argument 11. Its reply is observed as
        // "ReturnSceneMailMessage".
        HRLogicMail.GetInstance().SendGetMailInitData("ReturnSceneMailMessage", 11);

        // Resets the counter kept by HRLogicMail to -1 and sets point state -1 on top button 2 as
        // soon as the scene starts loading.
        HRLogicMail.GetInstance().mMessageMailData = -1;

        //去掉三角
        HRLogicMainUI.GetInstance().SetTopButtonPointState(2, -1);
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
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneMailMessage");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnDeleteMessageMail");
    }

    /// <summary>
    /// 返回玩家邮件 消息
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnSceneMailMessage(Notification ev)
    {
        //关闭等待界面
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        // Hides the waiting screen and sets the message-over flag once the mail data reply
        // arrives.
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData(GameObject ui)
    {
        if (ui != null)
        {
            //  公共部分
            mGameObjectItems = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelMove/Items").gameObject;
            mUIScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(ui, "PanelMove");
            mErrorSprite = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelInfo/ErrorSprite").gameObject;
            mErrorSpriteLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelInfo/ErrorSprite/Label");
            mInfoLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelInfo/AchorButtom/Info/Label");

            int num = 0;
            // Unlike the system mail scene, the list is read only when ui is not null.
            mListFriends3 = HRLogicMail.GetInstance().GetListMailData();
            num = mListFriends3.Count;
            SetType(num);
            mInfoLabel.text = PLocalization.Localize("UIBottonContentLimit");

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
                // With no mail, only the error label text is set, using UIMainError.
                mErrorSpriteLabel.text = PLocalization.Localize("UIMainError");
            }
        }
    }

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

        HeroRuleListBtn.SetActive(false);

        PublicClass.LogicMailData logicMail = mListFriends3[index];
        // The level label shows the mail's Lv value.
        iconLevelLabel.text = mListFriends3[index].Lv.ToString();

        // The first content parameter is expected to look like "A：B" with a full-width colon, and
        // the row name shows the part before it, "A" here.
        string chengHu = GetContentParamFromList(logicMail.ListContentParam, 0);

        iconNameLabel.text = chengHu.Split('：')[0];

        info.text = logicMail.Date;
        // The head is first set for Boy and switched to Girl when Sex is not 1.
        HRLogicFriend.GetInstance().SetHeadSprite(iconSprite, PublicClass.ROLESEXTYPE.Boy);
        if (logicMail.Sex != 1)
        {
            HRLogicFriend.GetInstance().SetHeadSprite(iconSprite, PublicClass.ROLESEXTYPE.Girl);
        }

        if (BtnAllLabel != null)
        {
            BtnAllLabel.text = "+10";
        }

        // Unread mail (IsRead 0) gets green and UIMailRead2, and read mail gets red and
        // UIMailRead1.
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
    }
    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="num"></param>
    private void SetType(int num)
    {
        // Same counter format as the system mail scene, with the UIBottonTitle3 prefix, for
        // example the prefix followed by "3/50".
        StringBuilder builder = new StringBuilder(PLocalization.Localize("UIBottonTitle3"));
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

        if (click.name.Equals("Read"))
        {
            int index = 0;

            // The parent row's name parses to the index in mListFriends3. A failed parse leaves
            // the index at 0.
            int.TryParse(click.transform.parent.name, out index);
            PublicClass.LogicMailData mailData = mListFriends3[index];

            string wStringChar = GetContentParamFromList(mailData.ListContentParam, 0);

            // For "A：B", parts[0] is "A", passed as the sender, and parts[1] is "B", passed as the
            // body and also written to the error log.
            string[] parts = wStringChar.Split('：');
            UnityEngine.Debug.LogError(parts[1]);

            // Passes type 1, an empty IcoList and the mail's PlayerOrCombatOrUnionId, unlike the
            // system mail scene, then opens the reader scene as a PanelBox.
            HRLogicMail.GetInstance().SetMailMessageAllType(mailData.MailId, string.Empty, parts[0], 1, parts[1], mailData.PlayerOrCombatOrUnionId, click.transform.parent.gameObject);
            ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneMailMessageAll), ZalveFen.PANELTYPE.PanelBox);

            //发送阅读 邮件 标记
            HRLogicMail.GetInstance().SendMailAnnotation(string.Empty,mailData.MailId);

            // The read mark is sent with an empty reply name, so no handler here reacts to it. The
            // row is restyled locally instead, and IsRead is set to 1 on mailData.
            if (mailData.IsRead == 0)
            {
                UISprite read = click.GetComponent<UISprite>();
                read.color = new Color(0.58f, 0.0f, 0.0f);
                UILabel ReadLabel = PublicFunction.GetComponentByLocalPath<UILabel>(click, "Label");
                ReadLabel.text = PLocalization.Localize("UIMailRead1");
            }
            mailData.IsRead = 1;
        }
    }

    /// <summary>
    /// Returns the entry at key, or null when the list is null or key is outside 0 to Count minus
    /// 1.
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
}
