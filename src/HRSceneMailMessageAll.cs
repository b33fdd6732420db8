/*
 * Shows one mail item taken from HRLogicMail in one of three layouts chosen by its Type. Type 1 is
 * a player message with delete, return and reply buttons. Type 2 is a system notice with return
 * and delete. Any other type adds attachment icons and a receive button. OnInitSceneData calls
 * InitData once the prefab UI exists, and clicks flow through OnClickUIButton to
 * DealClickUIButton, which opens another scene or closes the list scene and sends a request.
 * Server replies come back as the notifications registered in OnInitMsgData: ReturnMessageReceive
 * builds the reward popup from the same "id-num_id-num" IcoList that ClontItem draws, and
 * ReturnMessageDelete reopens the list through the ShowScene coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using ZalveFen;
using PublicClass;

//公告消息界面场景
public class HRSceneMailMessageAll : GTScene
{
    /*-----UI控件变量-----*/
    private UISprite mSpriteIcon;   //图片
    private GameObject mMessageInfo;    //发件人信息控件物体
    private UILabel mMessageInfoLabel;  //发件人信息
    private GameObject mInput;       //信件内容
    private UILabel mInputLabel;    //信件内容
    private UISprite mInputSprite;  //信件内容背景
    private UILabel mBtnCenterLabel;    //中间按键
    private UILabel mBtnBtnReturnLabel;    //右面的按键
    private UILabel mLabelTitle; //添加标题
    private UISprite mSpritePanel; //背景
    /// <summary>
    /// Filled in InitData and read by every click and reply handler; those handlers depend on
    /// InitData having run first.
    /// </summary>
    private MailMessageInfoDate mMailMessageInfoDate;   //信件详细数据
    /// <summary>
    /// Moved to a different position for each mail type in InitData.
    /// </summary>
    private GameObject mBottom; //邮件列表物件	
    private GameObject mBtnDelete;
    private UILabel mBtnDeleteLabel;
    private UILabel mInputContent;
    public HRSceneMailMessageAll()
    {
    }
    /*-----继续父类定义函数-----*/
    protected override void OnStart()
    {
        base.OnStart();
    }
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops any ClontItem or ShowScene coroutine still pending on this scene, so it does not
        // keep running while the scene is being torn down.
        base.StopAllCoroutines();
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
    //ui按键响应函数
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        // The base handling runs first, then this scene dispatches on the clicked object's name.
        DealClickUIButton(click);
    }
    // 界面监听数据刷新、重新加载函数
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }
    // 初始化场景唯一配置文件
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        //设置场景配置文件路径UI + Sence+ Prefab
        SetScenePath("UI/Mail/PanelMailMeaagesAll.prefab");
    }
    // 初始化信息监听传输变量
    protected override void OnInitMsgData()
    {
        // The two observed names are the same strings later passed as callback names to
        // SendMailDelete and SendMailReceive, and they match the handler methods below.
        RegisterMessage();
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }
    //初始化本场景所需数据
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // InitData runs only once the prefab has produced mUI; the click and reply handlers rely
        // on the fields it fills.
        if(mUI != null)
            InitData(mUI);
    }

    //注册消息监听
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this,"ReturnMessageReceive");
        NotificationCenter.DefaultCenter().AddObserver(this,"ReturnMessageDelete");
    }

    //收到返回删除信件响应
    private void ReturnMessageDelete(Notification ev)
    {
        // A Result of 0 counts as success; any other value only hides the waiting overlay and
        // leaves this scene open.
        ResultData resultData = (ResultData)ev.data;
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        if(resultData.Result == 0)
        {
            // A player message (type 1) goes back to the message list; every other type goes back
            // to the system mail list.
            if(mMailMessageInfoDate.Type == 1)
            {
                StartCoroutine(ShowScene(typeof(HRSceneMailMessage)));
            }
            else
            {
                StartCoroutine(ShowScene(typeof(HRSceneMailMailSystem)));
            }
        }
    }

    //收到返回领取信件响应
    private void ReturnMessageReceive(Notification ev)
    {
        // Same rule as for delete: only a Result of 0 builds and shows the reward popup.
        ResultData resultData = (ResultData)ev.data;
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        if(resultData.Result == 0)
        {
            List<IndianaDataTen> listCheck = new List<IndianaDataTen>();//查看物品
            // IcoList holds '_'-separated "id-count" entries. For example, "1-100_2-100" gives two
            // entries: id 1 with count 100 and id 2 with count 100.
            string[] mailStr = mMailMessageInfoDate.IcoList.Split('_');
            for(int i=0;i<mailStr.Length;i++)
            {
                IndianaDataTen check1 =new IndianaDataTen();
                string[] check = mailStr[i].Split('-');
                // TryParse writes 0 when the text is not a number, so a bad field becomes id 0 or
                // count 0.
                int.TryParse(check[0],out check1.Propsid);
                int.TryParse(check[1],out check1.PropsNum);
                listCheck.Add(check1);
            }
            List<PublicClass.PublicRewardData> resultCheck = new List<PublicClass.PublicRewardData>();//用于界面显示的数据传递
            resultCheck.Clear();
            for(int i=0;i<listCheck.Count;i++)
            {
                PublicClass.PublicRewardData newData = new PublicClass.PublicRewardData();
                // The id's tips type picks the table that supplies name, quality and icon.
                // Treasure reads the equipment table, as Equipment does. Ids of any other type
                // keep the default name, quality and icon and only get their id and count.
                TIPSTYPE type = HRLogicTips.GetInstance().GetTipsTypeforID(listCheck[i].Propsid);
                if(type == TIPSTYPE.Equipment)
                {
                    EquipmentData data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(listCheck[i].Propsid);
                    int iconId = data.IconID;
                    newData.Level = data.Quality;
                    newData.ImageId = iconId;
                    newData.Name = data.EquipName;
                }
                else if(type == TIPSTYPE.Generals)
                {
                    MilitaryGeneralData milData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(listCheck[i].Propsid);
                    int iconId = milData.IconImageID;
                    newData.Name = milData.Name;
                    newData.Level = milData.Quality;
                    newData.ImageId = iconId;
                }
                else if(type == TIPSTYPE.Props)
                {
                    PropsData prdata = HRXmlProps.GetInstance().GetPropsDataForID(listCheck[i].Propsid);
                    // For props, the icon is looked up by the table's ItemID, not by the reward
                    // id.
                    int iconId = HRLogicTips.GetInstance().GetPropsImageIDForID(prdata.ItemID,MakeAssetType.PropIcon);
                    newData.Level = prdata.Quality;
                    newData.ImageId = iconId;
                    newData.Name = prdata.Name;
                }
                else if(type == TIPSTYPE.Treasure)
                {
                    EquipmentData data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(listCheck[i].Propsid);
                    int iconId = data.IconID;
                    newData.Name = data.EquipName;
                    newData.Level = data.Quality;
                    newData.ImageId = iconId;
                }
                newData.Id = listCheck[i].Propsid;
                newData.Num = listCheck[i].PropsNum;
                resultCheck.Add(newData);
            }
            // Opens the reward popup as a box panel and hands it the entry count, the built list
            // and two numeric settings that HRSceneGetOpenGift reads.
            GTScene sceneBox = ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneGetOpenGift),ZalveFen.PANELTYPE.PanelBox);
            HRSceneGetOpenGift open = sceneBox.GetComponent<HRSceneGetOpenGift>();
            open.mNum = listCheck.Count;
            open.mList = resultCheck;
            open.mBackScene = 2;
            open.mLablebol = 3;
        }
    }
    /*-----自定义函数-----*/
    //初始化界面数据
    private void InitData(GameObject ui)
    {
        if(ui != null)
        {
            // Reads the currently selected mail from HRLogicMail.
            mMailMessageInfoDate = HRLogicMail.GetInstance().GetMailMessageAllType();
            mSpritePanel = PublicFunction.GetComponentByLocalPath<UISprite>(ui,"SpritePanel");
            mLabelTitle = PublicFunction.GetComponentByLocalPath<UILabel>(ui,"LabelTitle");
            mBtnCenterLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui,"Bottom/BtnCenter/LabelText");
            mBtnBtnReturnLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui,"Bottom/BtnReturn/LabelText");
            mInputSprite = PublicFunction.GetComponentByLocalPath<UISprite>(ui,"Input/Sprite");
            mInputLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui,"Input/Label");
            mInputContent = PublicFunction.GetComponentByLocalPath<UILabel>(ui,"Input/Content");
            mInput = PublicFunction.GetComponentByLocalPath<Transform>(ui,"Input").gameObject;
            mMessageInfoLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui,"MessageInfo/Label");
            mMessageInfo = PublicFunction.GetComponentByLocalPath<Transform>(ui,"MessageInfo").gameObject;
            mSpriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(ui,"PanelMove/SpriteIcon");
            mBottom = PublicFunction.GetComponentByLocalPath<Transform>(ui,"Bottom").gameObject;
            mBtnDelete = PublicFunction.GetComponentByLocalPath<Transform>(ui,"Bottom/BtnDelete").gameObject;
            mBtnDeleteLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui,"Bottom/BtnDelete/LabelText");
            // The delete button starts hidden; only the type 1 layout shows it again.
            mBtnDelete.SetActive(false);
        }
        // Read again outside the null check; the branches below choose the layout from Type.
        mMailMessageInfoDate = HRLogicMail.GetInstance().GetMailMessageAllType();
        // Player message: the attachment icon and input background are hidden, the content goes
        // into mInputLabel, the sender line is shown, and the right button becomes reply.
        if(mMailMessageInfoDate.Type == 1)
        {
            mBtnDelete.SetActive(true);
            mSpriteIcon.gameObject.SetActive(false);
            mMessageInfo.transform.localPosition = new Vector3(-224,145,0);
            mLabelTitle.transform.localPosition = new Vector3(0,225,0);
            mInput.transform.localPosition = new Vector3(0,-24,0);
            mBottom.transform.localPosition = new Vector3(0,-215,0);
            mInputSprite.gameObject.SetActive(false);
            mInputLabel.text = mMailMessageInfoDate.Conten;
            mMessageInfoLabel.text = PLocalization.Localize("UIMailMessageSender").Replace("{0}", mMailMessageInfoDate.Sender);
            // The panel height is set to 590 for types 1 and 2; the attachment layout keeps the
            // prefab height.
            mSpritePanel.height = 590;
            mLabelTitle.text = PLocalization.Localize("UIMailBtnMessageMail");
            mBtnDeleteLabel.text = PLocalization.Localize("UIMailMessageDelete");
            mBtnCenterLabel.text = PLocalization.Localize("UIMailMessageReturn");
            mBtnBtnReturnLabel.text = PLocalization.Localize("UIMailMessageReply");
        }
        else if(mMailMessageInfoDate.Type == 2)
        {
            mSpriteIcon.gameObject.SetActive(false);
            mMessageInfo.SetActive(false);
            mLabelTitle.transform.localPosition = new Vector3(0,225,0);
            mInput.transform.localPosition = new Vector3(0,10,0);
            mBottom.transform.localPosition = new Vector3(0,-200,0);
            mInputSprite.gameObject.SetActive(true);
            // A top-left pivot makes the greeting grow down and right from its corner.
            mInputLabel.pivot = UIWidget.Pivot.TopLeft;
            mInputLabel.text = PLocalization.Localize("UIMailSystemPlayName").Replace("{0}", HRLogicRole.GetInstance().GetMainRoleData().UName);
            // The two leading spaces indent the body text.
            mInputContent.text = "  "+mMailMessageInfoDate.Conten;
            mMessageInfoLabel.text = PLocalization.Localize("UIMailMessageSender").Replace("{0}", mMailMessageInfoDate.Sender);
            mSpritePanel.height = 590;
            mLabelTitle.text = PLocalization.Localize("UIMailBtnSystemMail");
            mBtnCenterLabel.text = PLocalization.Localize("UIMailMessageReturn");
            mBtnBtnReturnLabel.text = PLocalization.Localize("UIMailMessageDelete");
            mBtnBtnReturnLabel.transform.parent.transform.localPosition = new Vector3(145,0,0);
            mBtnCenterLabel.transform.parent.transform.localPosition = new Vector3(-145,0,0);
        }
        else
        {
            mBtnDelete.SetActive(false);
            mInputSprite.gameObject.SetActive(true);
            mMessageInfo.SetActive(false);
            mInputLabel.pivot = UIWidget.Pivot.TopLeft;
            mInputLabel.text = PLocalization.Localize("UIMailSystemPlayName").Replace("{0}", HRLogicRole.GetInstance().GetMainRoleData().UName);
            mInputContent.text = "  "+mMailMessageInfoDate.Conten;
            mMessageInfoLabel.text = PLocalization.Localize("UIMailMessageSender").Replace("{0}", mMailMessageInfoDate.Sender);
            mLabelTitle.text = PLocalization.Localize("UIMailBtnSystemMail");
            mBtnDeleteLabel.text = PLocalization.Localize("UIMailMessageDelete");
            mBtnCenterLabel.text = PLocalization.Localize("UIMailMessageReturn");
            mBtnBtnReturnLabel.text = PLocalization.Localize("UIMailMessageReceive");
            // The coroutine runs at once up to its first yield, so the first icon is built before
            // the button moves below.
            StartCoroutine(ClontItem());
            mBtnBtnReturnLabel.transform.parent.transform.localPosition = new Vector3(145,0,0);
            mBtnCenterLabel.transform.parent.transform.localPosition = new Vector3(-145,0,0);
        }
    }

    //处理按键响应
    private void DealClickUIButton(GameObject click)
    {
        // The click name is logged only when DebugLogSwitch is set.
        if(DebugLogSwitch)
            Debug.Log("Click="+click.name);
        // For type 1, the center button closes only this scene; for other types it reopens the
        // system mail list through MainShowScene.
        if(click.name.Equals("BtnCenter"))
        {
            if(mMailMessageInfoDate.Type == 1)
            {
                GTSceneManager.GetInstance().DestoryScene(this);
            }
            else
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMailMailSystem),PANELTYPE.PanelBoxNoEffect,true,null,true);
            }
        }
        else if(click.name.Equals("BtnReturn"))
        {
            // When JudgeBagIfFullByData returns true, the right button does nothing, whatever the
            // mail type.
            if(HRSceneManager.GetInstance().JudgeBagIfFullByData())
                return;
            if(mMailMessageInfoDate.Type == 1)
            {
                // Reply: the sender's Id is passed to the friend logic as a FriendData, then the
                // friend message scene is opened over this one.
                FriendData friend = new FriendData();
                friend.FriendId = mMailMessageInfoDate.Id;
                HRLogicFriend.GetInstance().SetDownFriendData(friend);
                GTScene scene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFriendMessage),PANELTYPE.PanelBoxNoEffect,false,null,true);
            }
            else if(mMailMessageInfoDate.Type == 2)
            {
                // The mail list saved in HRLogicMail.mNowGTScene is destroyed before the request.
                // ReturnMessageDelete later opens a new list through ShowScene, which stores it
                // back into mNowGTScene.
                GTScene target = HRLogicMail.GetInstance().mNowGTScene;
				GTSceneManager.GetInstance().DestoryScene(target);
                // The waiting overlay is hidden again by the reply handler, whatever the result.
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                HRLogicMail.GetInstance().SendMailDelete("ReturnMessageDelete",mMailMessageInfoDate.MailTypeId);
            }
            else if(mMailMessageInfoDate.Type == 3)
            {
                GTScene target = HRLogicMail.GetInstance().mNowGTScene;
                GTSceneManager.GetInstance().DestoryScene(target);
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                HRLogicMail.GetInstance().SendMailReceive("ReturnMessageReceive",mMailMessageInfoDate.MailTypeId);
            }
        }
        else if(click.name.Equals("SpriteIconQulity"))
        {

            int id;
            int quality;
            // The clicked frame's parent is a clone that ClontItem named "id-num"; the first part
            // is the reward id.
            string num = click.transform.parent.name;
            string[] nums = num.Split('-');
            int.TryParse(nums[0],out id);
            int.TryParse(nums[1],out quality);
            HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Home,id,quality);
        }
        else if(click.name.Equals("BtnDelete"))
        {
            // Reached from the delete button shown only for type 1. It closes the saved list and
            // sends the delete without showing the waiting overlay, though ReturnMessageDelete
            // still hides it.
            GTScene target = HRLogicMail.GetInstance().mNowGTScene;
			GTSceneManager.GetInstance().DestoryScene(target);
            HRLogicMail.GetInstance().SendMailDelete("ReturnMessageDelete",mMailMessageInfoDate.MailTypeId);
        }
    }

    //通过类型打开场景
    private IEnumerator ShowScene(Type SceneType)
    {
        //清空当前保存对象
        HRLogicMail.GetInstance().SetMailMenuTypeDefaultVale();
        // Yielding an int waits one frame. The list opens a frame after the menu state is reset.
        yield return 3;
        // The new list is stored so later delete or receive clicks can close it.
        HRLogicMail.GetInstance().mNowGTScene = HRLogicMainUI.GetInstance().MainShowScene(SceneType,PANELTYPE.PanelBoxNoEffect,true,null,true);
        yield return 3;
        // This scene is destroyed a frame after the list opens, as the last step.
        GTSceneManager.GetInstance().DestoryScene(this);
    }

    //克隆物品
    private IEnumerator ClontItem()
    {  
        // With no attachment string, the template is just hidden: no clones are made and no
        // listeners are rebound.
        if(mMailMessageInfoDate.IcoList != string.Empty)//物品克隆
        {
            // The template is shown during cloning and hidden again once every entry is placed.
            mSpriteIcon.gameObject.SetActive(true);
            //1-100_2-100
            string[] propsAarr = mMailMessageInfoDate.IcoList.Split('_');
            int id = 0;
            int num = 0;

            // Each "id-num" entry gets a clone placed 120 units right of the previous one. For
            // example, the third entry (i = 2) sits at the template's x + 240.
            for(int i=0,max=propsAarr.Length;i<max;i++)
            {
                string[] pros = propsAarr[i].Split('-');
                int.TryParse(pros[0],out id);
                int.TryParse(pros[1],out num);

                GameObject item = UnityEngine.Object.Instantiate(mSpriteIcon.gameObject) as GameObject;
                item.SetActive(true);
                item.transform.parent = mSpriteIcon.transform.parent;
                item.transform.localEulerAngles = mSpriteIcon.transform.localEulerAngles;
                item.transform.localScale = mSpriteIcon.transform.localScale;
                item.transform.localPosition = new Vector3(mSpriteIcon.transform.localPosition.x+120*i,mSpriteIcon.transform.localPosition.y,0);
                // The name uses the reward id before it is remapped below; the SpriteIconQulity
                // click branch parses it back.
                item.name = id+"-"+num;

                UISprite SpriteIcon = item.GetComponent<UISprite>();
                UISprite SpriteIconBK = PublicFunction.GetComponentByLocalPath<UISprite>(item,"SpriteIconQulity");
                UILabel LabelNums = PublicFunction.GetComponentByLocalPath<UILabel>(item,"LabelNums");
                LabelNums.text = "x"+num.ToString();

                TIPSTYPE type = HRLogicTips.GetInstance().GetTipsTypeforID(id);
                int quality = 0;
                // Id 17017 skips all three table lookups and falls through to the default branch.
                if(type == TIPSTYPE.Props&&id != 17017)
                {
                    PropsData prd = HRXmlProps.GetInstance().GetPropsDataForID(id);
                    quality = prd.Quality;
                    // Each table branch replaces id with that table's ItemID, GeneralId or
                    // EquipMainId, and that is the id the icon lookup and SetPublicIconImage
                    // receive.
                    id = prd.ItemID;
                }
                else if(type == TIPSTYPE.Generals&&id!=17017)
                {
                    MilitaryGeneralData md = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id);
                    quality = md.Quality;
                    id = md.GeneralId;
                }
                else if(type == TIPSTYPE.Equipment&&id!=17017)
                {
                    EquipmentData ed = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
                    quality = ed.Quality;
                    id = ed.EquipMainId;
                }
                else
                {
                    // Other types and id 17017 get quality 4; for 17017 the block below overrides
                    // it.
                    quality = 4;
                }
                int iconId = 0;
                if(id != 17017)
                {
                    iconId = HRLogicTips.GetInstance().GetPropsImageIDForID(id,MakeAssetType.PropIcon);
                }
                if(id == 17017)
                {
                    // Id 17017 takes its icon and stars from HRXmlSoulSystem's rule 17017.
                    XmlRuleAttributeData attr = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(17017);
                    iconId = attr.ImageId;
                    //赋予残魂星级之前带有颜色
                    quality = attr.Stars - 1;
                    if(quality <= 1)
                    {
                        quality = 1;
                    }
                }
                HRSceneManager.GetInstance().SetPublicIconImage(id,SpriteIcon,iconId,SpriteIconBK,quality,true);    
                // Waiting one frame after each icon spreads the cloning over frames.
                yield return 2;

            }
            mSpriteIcon.gameObject.SetActive(false);
            yield return 1;
            // After one more frame, every BoxCollider under the UI, including those on the new
            // clones, gets ClickUIButton as its onClick, so clicks on the clones reach the button
            // handling.
            BoxCollider[] triggers = mUI.GetComponentsInChildren<BoxCollider>();
            foreach(BoxCollider trigger in triggers)
            {
                UIEventListener listener = UIEventListener.Get(trigger.gameObject);
                listener.onClick = ClickUIButton;
            }
        }
        else
        {
            mSpriteIcon.gameObject.SetActive(false);
        }
    }
}
