/*
 * Builds the settings screen. A scrolling list of setting rows is drawn through a wrap content,
 * and three top tabs on the shared main UI switch between that list (system), a function web page
 * and a notice web page. The chosen tab is stored in HRLogicSetting, so reopening the scene
 * restores it, and destroying the scene closes the web view and resets the tab to Function. Rows
 * are identified by BtnName, which UpdateItemCallback copies onto the clickable objects so
 * DealClickUIButton can dispatch by GameObject name.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;
using System;

public class HRSceneSetting : GTScene
{
    //background精灵，设置界面中函数和公告的背景
    private UISprite mSpriteBg;
    //功能页连接
    private string mFunctionUrl;
    //公告页连接
    private string mNoticeUrl;
    //wrap组件
    private JALTENORWrapContent mWrap;
    private JALTENORImageButton mPBtnMusic;
    private JALTENORImageButton mPBtnVoices;
    //原始对齐点
    private GameObject mStartPos;
    //游动条
    private GameObject mMove;
    /// <summary>
    /// Scroll view of PanelMove1, handed to the main UI scroll bar while the list is showing.
    /// </summary>
    private UIScrollView mScrollView;

    //设置界面每一项的标题和按钮的的名称
    List<PublicClass.SettingInfo> SettingList;

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        StopAllCoroutines();
        // Closes the web page opened by the function or notice tab.
        GTSdkInformation.GetInstance().CloseWebView();


        // Resetting here makes the next open start on the function tab.
        HRLogicSetting.GetInstance().SetReturnSettingState((int)SettingReturnState.Function);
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

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Setting/PanelSetting.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        RegisterMessage();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // The list must be built first, because the platform filters below and
            // InitSettingWindowInfo both read SettingList.
            LoadListDate();
            // Both components are found by paths inside the loaded prefab. InitSettingWindowInfo
            // and the tab callbacks use them directly.
            mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelMove1/Items");
            mSpriteBg = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "SpriteBG");
            // Read before the tabs are built, to choose which one starts pressed.
            int state = HRLogicSetting.GetInstance().GetReturnSettingState();

            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(true);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(false);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(null);
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(null);
            List<PublicClass.LabButtonData> list = new List<PublicClass.LabButtonData>();
            PublicClass.LabButtonData data1 = new PublicClass.LabButtonData();
            PublicClass.LabButtonData data2 = new PublicClass.LabButtonData();
            PublicClass.LabButtonData data3 = new PublicClass.LabButtonData();
            // Tab labels are localized. The callbacks fun1, fun2 and fun3 handle the system,
            // function and notice tabs.
            data1.BtnName = PLocalization.Localize("UISetttingItemSystem");
            data1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            data1.ClickCallback = fun1;
            data2.BtnName = PLocalization.Localize("UISetttingItemStrategy");
            data2.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            data2.ClickCallback = fun2;
            data3.BtnName = PLocalization.Localize("UISetttingItemNotice");
            data3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            data3.ClickCallback = fun3;
            // Exactly one tab ends up Downed. An unknown state keeps the defaults set above, with
            // the function tab pressed.
            switch (state)
            {
                case (int)SettingReturnState.System:
                    {
                        data1.BtnType = JALTENORImageButton.BTNTYPE.Downed;
                        data2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                        data3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                        break;
                    }
                case (int)SettingReturnState.Function:
                    {

                        data1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                        data2.BtnType = JALTENORImageButton.BTNTYPE.Downed;
                        data3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                        break;
                    }
                case (int)SettingReturnState.Notice:
                    {
                        data1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                        data2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                        data3.BtnType = JALTENORImageButton.BTNTYPE.Downed;
                        break;
                    }
            }
            list.Add(data1);
            list.Add(data2);
            list.Add(data3);
            HRLogicMainUI.GetInstance().SetTopButtonState(list);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, string.Empty, null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, string.Empty, null);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            // Must run before InitSettingWindowInfo, which uses mMove, mStartPos and mScrollView
            // found here.
            SearchForGameObject();
            // The gift exchange row is kept only when the account allows exchange codes; otherwise
            // it is removed.
            if (HRLogicLogin.GetInstance().GetCurrentAccountAllowShowExchangeCodeFlag() == true)
            {

            }
            else
            {
                for (int index = 0; index < SettingList.Count; index++)
                {
                    if (SettingList[index].BtnName.Equals("BtnGiftExchange"))
                    {
                        SettingList.Remove(SettingList[index]);
                    }
                }
            }
            //部分安卓渠道不显示登录退出
            if (GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.Android_MMY
                || GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.Android_YYH)
            {
                // Row names are unique in LoadListDate, so removing inside the loop drops only the
                // one matching row.
                for (int index = 0; index < SettingList.Count; index++)
                {
                    if (SettingList[index].BtnName.Equals("BtnLoginOut"))
                    {
                        SettingList.Remove(SettingList[index]);
                    }
                }
            }

            //游戏社区只在部分iOS渠道显示
            if (GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.IOS_PP
                || GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.IOS_KY
                || GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.IOS_DJ
                || GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.IOS_AS)
            {
               
            }
            else
            {
                for (int index = 0; index < SettingList.Count; index++)
                {
                    if (SettingList[index].BtnName.Equals("BtnGameCommunity"))
                    {
                        SettingList.Remove(SettingList[index]);
                    }
                }
            }

            // Both branches remove the sharing-reward row, so it never reaches the list.
            if (GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.IOS_APP)
            {
                for (int index = 0; index < SettingList.Count; index++)
                {
                    if (SettingList[index].BtnName.Equals("BtnSharingAward"))
                    {
                        SettingList.Remove(SettingList[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < SettingList.Count; index++)
                {
                    if (SettingList[index].BtnName.Equals("BtnSharingAward"))
                    {
                        SettingList.Remove(SettingList[index]);
                    }
                }
            }

            // maxNum is taken from the list after all removals, so the wrap shows only the
            // remaining rows.
            InitSettingWindowInfo();
        }
        else if (DebugLogSwitch == true)
        {
            Debug.LogError("mUI is null");
        }
    }

    private void RegisterMessage()
    {
        //注册接收自动刷新角色信息返回数据
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoRefreshRoleData");
    }

    /// <summary>
    /// 打开功能页
    /// </summary>
    private void OpenFunction()
    {
        // The URL is fetched once and then cached for the life of the scene.
        if (string.IsNullOrEmpty(mFunctionUrl) == true)
        {
            mFunctionUrl = HRLogicLogin.GetInstance().GetRaidersWebViewUrl();
        }
        // The page is placed at mStartPos's local position and sized to the background sprite,
        // covering the area the list leaves when moved aside.
        GTSdkInformation.GetInstance().LoadWebViewUrl(mFunctionUrl, new Rect(mStartPos.transform.localPosition.x, mStartPos.transform.localPosition.y, mSpriteBg.width, mSpriteBg.height));
    }

    /// <summary>
    /// 打开公告页
    /// </summary>
    private void OpenNotice()
    {
        // Same caching and placement as OpenFunction, using the notice URL.
        if (string.IsNullOrEmpty(mNoticeUrl) == true)
        {
            mNoticeUrl = HRLogicLogin.GetInstance().GetNoticeWebViewUrl();
        }
        GTSdkInformation.GetInstance().LoadWebViewUrl(mNoticeUrl, new Rect(mStartPos.transform.localPosition.x, mStartPos.transform.localPosition.y, mSpriteBg.width, mSpriteBg.height));
    }

    //游戏设置
    private void fun1(GameObject obj)
    {
        // The spring is disabled so it cannot pull the panel away from the position set below.
        if ((mMove.GetComponent<SpringPanel>()) != null)
        {
            mMove.GetComponent<SpringPanel>().enabled = false;
        }
        // Hiding the background shows the list area again.
        mSpriteBg.gameObject.SetActive(false);
        // Uses the same position and clip offset as InitSettingWindowInfo, returning the list to
        // its starting place.
        mMove.transform.localPosition = new Vector3(0, -38, 0);
        mMove.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        HRLogicSetting.GetInstance().SetReturnSettingState((int)SettingReturnState.System);
        GTSdkInformation.GetInstance().CloseWebView();
    }

    //游戏功能
    private void fun2(GameObject obj)
    {
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        // Moving the list to x 1000 moves it aside while the web page is shown.
        mMove.transform.localPosition = new Vector3(1000f, 0, 0);
        mSpriteBg.gameObject.SetActive(true);
        HRLogicSetting.GetInstance().SetReturnSettingState((int)SettingReturnState.Function);
        // Any open page is closed before the new one is loaded.
        GTSdkInformation.GetInstance().CloseWebView();
        OpenFunction();
        
    }

    //游戏公告
    private void fun3(GameObject obj)
    {
        // Works like fun2 but records Notice and opens the notice page.
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        mSpriteBg.gameObject.SetActive(true);
        mMove.transform.localPosition = new Vector3(1000f, 0, 0);
        HRLogicSetting.GetInstance().SetReturnSettingState((int)SettingReturnState.Notice);
        GTSdkInformation.GetInstance().CloseWebView();
        OpenNotice();
    }

    private void SearchForGameObject()
    {
        //游戏设置界面
        UIPanel[] panels = mUI.transform.GetComponentsInChildren<UIPanel>(true);
        foreach (UIPanel panel in panels)
        {
            // Resets the scroll of any panel named PanelMove back to its start.
            if (panel.name.Equals("PanelMove") == true)
            {
                if (panel.GetComponent<UIScrollView>() != null)
                {
                    panel.GetComponent<UIScrollView>().ResetPosition();
                }
            }
        }
        mScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove1");
        //边界线
        mStartPos = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "GameObject").gameObject;
        // mMove and mScrollView refer to the same PanelMove1 object: mMove is repositioned on tab
        // switches, and mScrollView feeds the scroll bar.
        mMove = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelMove1").gameObject;
    }

    private void InitSettingWindowInfo()
    {
        // Starts in the list view before the stored tab is checked below.
        mMove.transform.localPosition = new Vector3(0, -38, 0);
        mSpriteBg.gameObject.SetActive(false);

        mWrap.first = 0;
        mWrap.maxNum = SettingList.Count;
        // Row clicks reach DealClickUIButton with the row's object, whose name UpdateItemCallback
        // set.
        mWrap.clickCallback = DealClickUIButton;
        mWrap.updateItemCallback = UpdateItemCallback;
        mWrap.Reset(false, true);
        HRLogicMainUI.GetInstance().SetScrollBarState(mScrollView);
        // Any stored tab other than System opens the function page here.
        if (HRLogicSetting.GetInstance().GetReturnSettingState() != (int)SettingReturnState.System)
        {
            mMove.transform.localPosition = new Vector3(1000f, 0, 0);
            mSpriteBg.gameObject.SetActive(true);
            OpenFunction();
        }
    }

    private void UpdateItemCallback(GameObject item, int index)
    {
        LogManager.Log(this, "index===" + index);
        UISprite spriteImage = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteImage");
        UISprite spriteBg = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteBg");
        UILabel label = PublicFunction.GetComponentByLocalPath<UILabel>(item, "Label");
        UILabel labelButton = PublicFunction.GetComponentByLocalPath<UILabel>(item, "Button/Label");
        GameObject ButtonONorOFF = PublicFunction.GetComponentByLocalPath<Transform>(item, "ButtonONorOFF").gameObject;
        PublicClass.SettingInfo data = SettingList[index];
        if (data != null)
        {
            // Odd and even rows get two slightly different background colors.
            if (index % 2 == 1)
            {
                spriteBg.color = new Color(0.38f, 0.29f, 0.471f);
            }
            else
            {
                spriteBg.color = new Color(0.333f, 0.243f, 0.424f);
            }
            HRSceneManager.GetInstance().SetUISpriteName(spriteImage, data.picName);
            label.text = data.Name;
            // Rows 0 and 1 are music and voice, because LoadListDate adds them first and the
            // filters remove only later rows. These two rows get the on/off toggle instead of a
            // button.
            if (index == 0)
            {
                labelButton.transform.parent.gameObject.SetActive(false);
                ButtonONorOFF.SetActive(true);
                // Renaming the toggle to the row's BtnName lets DealClickUIButton find it by name.
                ButtonONorOFF.name = data.BtnName;
                // Only a volume above 0.5 counts as on. For example, a volume of 0.5 shows OFF,
                // and clicking it then sets the volume to 0.
                if (HRMusicManager.GetInstance().GetMusicVolume() > 0.5f)
                {
                    SetSpriteONorOFF(true, ButtonONorOFF);
                }
                else
                {
                    SetSpriteONorOFF(false, ButtonONorOFF);
                }
            }
            else if (index == 1)
            {
                labelButton.transform.parent.gameObject.SetActive(false);
                ButtonONorOFF.SetActive(true);
                ButtonONorOFF.name = data.BtnName;
                if (HRMusicManager.GetInstance().GetVoiceVolume() > 0.5f)
                {
                    SetSpriteONorOFF(true, ButtonONorOFF);
                }
                else
                {
                    SetSpriteONorOFF(false, ButtonONorOFF);
                }
            }
            else
            {
                labelButton.transform.parent.gameObject.SetActive(true);
                ButtonONorOFF.SetActive(false);
                // The button takes the row's BtnName so that a click dispatches to the matching
                // branch.
                labelButton.transform.parent.gameObject.name = data.BtnName;
                labelButton.text = data.BtnLabel;
            }

        }
    }

    /// <summary>
    /// ON moves the knob to x 50 and the label to the left; OFF mirrors both. The background sprite
    /// and the localized text change with them.
    /// </summary>
    void SetSpriteONorOFF(bool state, GameObject obj)
    {
        if (state == true)
        {
            PublicFunction.GetComponentByLocalPath<UISprite>(obj, "sprite").transform.localPosition = new Vector3(50, 0, 0);
            UISprite spritebg = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "Background");
            HRSceneManager.GetInstance().SetUISpriteName(spritebg, "btn_140_n");
            UILabel labelstate = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "Label");
            labelstate.text = PLocalization.Localize("UISetttingON");
            labelstate.transform.localPosition = new Vector3(-20, -3, 0);
        }
        else
        {
            PublicFunction.GetComponentByLocalPath<UISprite>(obj, "sprite").transform.localPosition = new Vector3(-50, 0, 0);
            UISprite spritebg = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "Background");
            HRSceneManager.GetInstance().SetUISpriteName(spritebg, "btn_140_w");
            UILabel labelstate = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "Label");
            labelstate.text = PLocalization.Localize("UISetttingOFF");
            labelstate.transform.localPosition = new Vector3(20, -3, 0);
        }
    }

    private void DealClickUIButton(GameObject btn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log(btn.name);
        }
        


        
       // Dispatch is by GameObject name, so each name here must match a BtnName from LoadListDate.
       if (btn.name.Equals("BtnSharingAward"))
        {
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneSharingAward), null, PANELTYPE.PanelBox);
        } 
        else if (btn.name.Equals("BtnMusic"))
        {
            // Toggles between full volume and silence using the same 0.5 threshold as
            // UpdateItemCallback, so the shown state matches the new volume.
            if (HRMusicManager.GetInstance().GetMusicVolume() < 0.5f)
            {
                HRMusicManager.GetInstance().SetMusicVolume(1f);
                SetSpriteONorOFF(true, btn);
            }
            else
            {
                HRMusicManager.GetInstance().SetMusicVolume(0f);
                SetSpriteONorOFF(false, btn);
            }
        }
        else if (btn.name.Equals("BtnVoices"))
        {
            if (HRMusicManager.GetInstance().GetVoiceVolume() < 0.5f)
            {
                HRMusicManager.GetInstance().SetVoiceVolume(1f);
                SetSpriteONorOFF(true, btn);
            }
            else
            {
                HRMusicManager.GetInstance().SetVoiceVolume(0f);
                SetSpriteONorOFF(false, btn);
            }
        }
        else if (btn.name.Equals("BtnIllustrated"))
        {
            //画图书界面
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIllustrations), PANELTYPE.PanelBoxNoEffect, false, this, true);
            // The settings scene closes itself after asking the main UI to show the illustrations
            // scene.
            GTSceneManager.GetInstance().DestoryScene(this);

        }
        else if (btn.name.Equals("BtnGameCommunity"))
        {
            //进入论坛
            GTSdkInformation.GetInstance().EnterGameCenter();
        }
        else if (btn.name.Equals("BtnLoginOut"))
        {
            // Log-out is handled by whatever observes ReturnEnterBackReLogin; this scene only
            // posts the notification.
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnEnterBackReLogin");
        }
        else if (btn.name.Equals("BtnGiftExchange"))
        {
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneGiftExchange), null, PANELTYPE.PanelBox);
        }

    }

    /// <summary>
    /// 加载设置列表数据
    /// </summary>
    private void LoadListDate()
    {
        // The list is rebuilt fresh on each call. Order matters, because UpdateItemCallback treats
        // index 0 as music and index 1 as voice.
        SettingList = new List<PublicClass.SettingInfo>();
        PublicClass.SettingInfo data1 = new PublicClass.SettingInfo();
        PublicClass.SettingInfo data2 = new PublicClass.SettingInfo();
        PublicClass.SettingInfo data3 = new PublicClass.SettingInfo();
        PublicClass.SettingInfo data4 = new PublicClass.SettingInfo();
        PublicClass.SettingInfo data5 = new PublicClass.SettingInfo();
        PublicClass.SettingInfo data6 = new PublicClass.SettingInfo();
        PublicClass.SettingInfo data7 = new PublicClass.SettingInfo();
        // BtnName is the key used by the platform filters and by click dispatch. BtnLabel is empty
        // for the two toggle rows because they show no button.
        data1.BtnName = "BtnMusic";
        data1.BtnLabel = string.Empty;
        data1.Name = PLocalization.Localize("UISetttingItemBGMusic");
        data1.picName = "label_137_4";
        SettingList.Add(data1);

        data2.BtnName = "BtnVoices";
        data2.BtnLabel = string.Empty;
        data2.Name = PLocalization.Localize("UISetttingItemGameVoices");
        data2.picName = "label_137_3";
        SettingList.Add(data2);

        data3.BtnName = "BtnGiftExchange";
        data3.BtnLabel = PLocalization.Localize("UISetttingBtnLabelExchange");
        data3.Name = PLocalization.Localize("UISetttingItemGiftExchange");
        data3.picName = "label_137_2";
        SettingList.Add(data3);

        data4.BtnName = "BtnIllustrated";
        data4.BtnLabel = PLocalization.Localize("UISetttingBtnLabelLookOver");
        data4.Name = PLocalization.Localize("UISetttingItemIllustrated");
        data4.picName = "label_137_5";
        SettingList.Add(data4);

        data5.BtnName = "BtnLoginOut";
        data5.BtnLabel = PLocalization.Localize("UISetttingBtnLabelSure");
        data5.Name = PLocalization.Localize("UISetttingItemLoginOut");
        data5.picName = "label_137_1";
        SettingList.Add(data5);
        //游戏论坛
        data6.BtnName = "BtnGameCommunity";
        data6.BtnLabel = PLocalization.Localize("UISetttingBtnLabelComeIn");
        data6.Name = PLocalization.Localize("UISetttingItemGameCommunity");
        data6.picName = "label_137_1";
        SettingList.Add(data6);

        //分享得奖励
        data7.BtnName = "BtnSharingAward";
        data7.BtnLabel = PLocalization.Localize("UISetttingBtnLabelSharing");
        data7.Name = PLocalization.Localize("UISetttingItemSharingAward");
        data7.picName = "label_137_1";
        SettingList.Add(data7);
    }
}
