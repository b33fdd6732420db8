/*
 * Runs the Destiny upgrade panel. It asks a logic singleton for the player's destiny state, shows
 * the stars, silver and stat gains of the next level from an XML-backed dictionary keyed by level,
 * and sends a promote request when the light-up button is pressed. Startup goes OnInitMsgData →
 * ReturnSceneInitDestinyResult → OnInitSceneData. There, SearchForGameObject must bind the UI
 * before InitDestinyWindowInfo, TransformStarObject and UpDateDestinyTheSameInfo read it;
 * OnRefreshData repeats the request through ReturnSceneInitDestinyResult2. A successful promote
 * plays tween effects, and only when GroupEffect1 finishes does LeftAndMiddleAndRightStarEffect
 * advance mDestinyLevel, apply the gains locally and redraw. mTweenNumber is the shared busy flag:
 * clicks and effects start only at 0, and it is 1 while an animation runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;
using PublicClass;
using UnityEngine;

/// <summary>
/// 界面_运势
/// </summary>
public class HRSceneDestiny : GTScene
{
    //剩余副本星数Label
    UILabel mLabelEctypeStarAmount;
    //左列 显示属性增加Label
    UILabel mLabelLeftNextAttributeValue;
    //中列 显示属性增加Label
    UILabel mLabelMiddleNextAttributeValue;
    //右列 显示属性增加Label
    UILabel mLabelRightNextAttributeValue;
    //升级 所需要的星数
    UILabel mLabelNeedStarAmount;
    //升级 所需要的银币
    UILabel mLabelNeedSilverCoins;
    //继续点亮至灵根仙胎Label
    UILabel mLabelDivinePrompt;
    //统帅Label
    UILabel mLabelCommander;
    //武力Label
    UILabel mLabelForce;
    //智力Label
    UILabel mLabelIntelligence;
    //攻击Label
    UILabel mLabelAttack;
    //防御Label
    UILabel mLabelPhysicalDefense;
    //生命Label
    UILabel mLabelLife;
    //法防Label
    UILabel mLabelMagicDefense;

    //==== 特效播放

    //用于判断特效是否播放完
    int mTweenNumber;
    //播放左中右星星 Tweener
    UIPlayTween mPTBtnMiddleStar;

    /// <summary>
    /// Effect groups bound by GameObject name in SearchForGameObject. GroupEffect1 plays on every
    /// successful promote and its finish callback drives the data update; the others are picked by
    /// star cost, so a cost of 3 to 6 plays exactly as many groups as stars.
    /// </summary>
    TweenPosition mTPGroupEffect1;
    TweenPosition mTPGroupEffect2;
    TweenPosition mTPGroupEffect3;
    TweenPosition mTPGroupEffect4;
    TweenPosition mTPGroupEffect5;
    TweenPosition mTPGroupEffect6;
    TweenPosition mTPGroupEffect7;

    /// <summary>
    /// 由服务器那边传回来的数据 用于判断各个灵根状态
    /// </summary>
    LogicDestinyData mLogicDestinyData;

    /// <summary>
    /// 灵根等级
    /// </summary>
    int mDestinyLevel;

    /// <summary>
    /// 星星数量 可以由服务器那边更新
    /// </summary>
    int mStarsAmount;

    int mStarsNeed;
    //点亮星星按钮
    JALTENORImageButton mBtnActivateStar1;
    /// <summary>
    /// Particle template found under the panel and kept inactive; each finished promote animation
    /// shows a short-lived clone of it.
    /// </summary>
    GameObject mxuyuan_3;
    /// <summary>
    /// Shown only when mDestinyLevel is not below the dictionary's entry count, that is, when there
    /// is no next level to buy.
    /// </summary>
    UILabel mLabelMax;

    /// <summary>
    /// 灵根 数据
    /// </summary>
    Dictionary<int, XmlDestinyData> mDicXmlDestinyData = new Dictionary<int, XmlDestinyData>();

    /// <summary>
    /// 灵根 下个数据
    /// </summary>
    XmlDestinyData mXmlDestinyData = new XmlDestinyData();

    /// <summary>
    /// 灵根 属性临时使用 第二步
    /// </summary>
    XmlDestinyData mXmlDestinyDataTemp = new XmlDestinyData();

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Fly texts queued by DataProcessing are held by the scene manager, so they are cleared
        // when this panel goes away.
        HRSceneManager.GetInstance().ClearUpFlyTextList();
        // Stops OpenBtn if it is still inside its 1.2-second wait, since it would otherwise write
        // to the button and labels of a destroyed panel.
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
        // Every button click of this panel goes through DealClickUIButton, which dispatches on the
        // GameObject name.
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        //灵根等级 数据
        mDicXmlDestinyData = new Dictionary<int, XmlDestinyData>();
        // Resetting to 0 here lets clicks through again even if a promote animation was cut short.
        mTweenNumber = 0;
        mLogicDestinyData = new LogicDestinyData();
        mXmlDestinyData = new XmlDestinyData();
        mXmlDestinyDataTemp = new XmlDestinyData();
        // The waiting overlay stays up until the reply handler hides it.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // The string is the notification name the reply is posted under; it must match an observer
        // added in RegisterMessage and a handler method of the same name.
        HRLogicDestiny.GetInstance().SendGetDestinyInitData("ReturnSceneInitDestinyResult2");
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Destiny/PanelDestiny.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are registered before the request goes out, so the reply to the init request
        // has a listener.
        RegisterMessage();
        LogManager.Log(this, "初始化请求发送");
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // First init request. Its handler only flags the messages as done or destroys the scene;
        // the drawing happens in OnInitSceneData, not in the handler.
        HRLogicDestiny.GetInstance().SendGetDestinyInitData("ReturnSceneInitDestinyResult");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // Everything below searches mUI's children, so when it is null nothing is drawn and only
        // an optional error is logged.
        if (mUI != null)
        {
            // Configures the shared main UI for a small panel: chat and mail off, bottom buttons
            // and black backdrop on, arrows, scroll bar, top bar and the three bottom buttons set
            // to their off or empty states.
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            //bottombtn
            HRLogicMainUI.GetInstance().SetBottomBtnState(true);
            //黑色背景
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            //不是大板子
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            //箭头
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            //左右翻页按钮
            HRLogicMainUI.GetInstance().SetScrollBarState(null);
            HRLogicMainUI.GetInstance().SetTopLineState(false); //顶部边
            HRLogicMainUI.GetInstance().SetTopTitleState(null);//顶部Title
            HRLogicMainUI.GetInstance().SetTopButtonState(null);//顶部按钮
            HRLogicMainUI.GetInstance().SetBottomTextState(null);//底部Text
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "返回", null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "主页", null);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "开始", null);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            // Must run before InitDestinyWindowInfo, which dereferences the GroupEffect fields
            // bound here.
            SearchForGameObject();

            //灵根初始数据
            InitDestinyWindowInfo();
            //布局星星
            if (mDicXmlDestinyData.Count > mDestinyLevel)
            {
                // The preview key is one above mDestinyLevel. For example, a server DestinyLevel
                // of 5 gives mDestinyLevel 4 and previews entry 5, the level the next promote
                // buys. The guard skips the preview when mDestinyLevel is not below the number of
                // entries.
                TransformStarObject(mDestinyLevel + 1);
            }
            //更新界面统一数据数据
            UpDateDestinyTheSameInfo();
        }
        else
        {
            if (DebugLogSwitch.Equals(true))
            {
                Debug.LogError("PanelDestiny is null");
            }

        }
    }

    /// <summary>
    /// 注册跳转消息
    /// </summary>
    void RegisterMessage()
    {
        // Each name matches a method below with the same name that takes a Notification.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneInitDestinyResult");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneInitDestinyResult2");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneDestinyPromoteResult");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnEctypeStarAmountNotEnoughPromptResult");
    }

    /// <summary>
    /// 初始化灵根 数据
    /// </summary>
    void ReturnSceneInitDestinyResult(Notification ev)
    {
        // The overlay is hidden on both outcomes.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData resultData = (ResultData)ev.data;
        // Result 0 is success; any other value destroys the panel instead of flagging it ready.
        if (resultData.Result == 0)
        {
            //数据填充完成 并请求了消息
            SetMsgOverFlag(true);
        }
        else
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    /// <summary>
    /// 处理 灵根刷新数据返回
    /// </summary>
    void ReturnSceneInitDestinyResult2(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // Reloads the table and server state, then repeats the same preview and refresh steps
            // as OnInitSceneData. Unlike the first handler, a non-zero Result here leaves the
            // panel as it was.
            InitDestinyWindowInfo();
            LogManager.Log(this, "mDestinyLevel ====" + mDestinyLevel);
            //布局星星
            if (mDicXmlDestinyData.Count > mDestinyLevel)
            {
                TransformStarObject(mDestinyLevel + 1);
            }
            //更新界面统一数据数据
            UpDateDestinyTheSameInfo();
        }
    }

    /// <summary>
    /// 原灵根进阶
    /// </summary>
    void ReturnSceneDestinyPromoteResult(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // The sound plays on every successful reply, even when an animation is already running
            // and the effects below are skipped.
            HRMusicManager.GetInstance().PlayVoice("ui_005", 1);
            // Keeps a second success reply from starting the effects twice. The flag returns to 0
            // only in LeftAndMiddleAndRightStarEffect, OnRefreshData or the star-prompt handler.
            if (mTweenNumber == 0)
            {
                //显示星星
                //点击不可用
                mBtnActivateStar1.currentType = JALTENORImageButton.BTNTYPE.Disabled;
                mTweenNumber = 1;

                // mXmlDestinyData still holds the entry the click handler loaded for mDestinyLevel
                // + 1, so this is the star cost of the promote just requested.
                int starCount = mXmlDestinyData.Stars;
                // Groups per cost: 3 → 2,3; 4 → 3,4,6; 5 → 2,3,4,6; 6 → 3,4,5,6,7. With
                // GroupEffect1 below, that is one group per star. Any other cost plays
                // GroupEffect1 alone.
                switch (starCount)
                {
                    case 3:
                        mTPGroupEffect2.gameObject.SetActive(true);
                        mTPGroupEffect2.ResetToBeginning();
                        mTPGroupEffect2.PlayForward();
                        mTPGroupEffect3.gameObject.SetActive(true);
                        mTPGroupEffect3.ResetToBeginning();
                        mTPGroupEffect3.PlayForward();
                        break;

                    case 4:
                        mTPGroupEffect3.gameObject.SetActive(true);
                        mTPGroupEffect3.ResetToBeginning();
                        mTPGroupEffect3.PlayForward();
                        mTPGroupEffect4.gameObject.SetActive(true);
                        mTPGroupEffect4.ResetToBeginning();
                        mTPGroupEffect4.PlayForward();
                        mTPGroupEffect6.gameObject.SetActive(true);
                        mTPGroupEffect6.ResetToBeginning();
                        mTPGroupEffect6.PlayForward();
                        break;

                    case 5:
                        mTPGroupEffect2.gameObject.SetActive(true);
                        mTPGroupEffect2.ResetToBeginning();
                        mTPGroupEffect2.PlayForward();
                        mTPGroupEffect3.gameObject.SetActive(true);
                        mTPGroupEffect3.ResetToBeginning();
                        mTPGroupEffect3.PlayForward();
                        mTPGroupEffect4.gameObject.SetActive(true);
                        mTPGroupEffect4.ResetToBeginning();
                        mTPGroupEffect4.PlayForward();
                        mTPGroupEffect6.gameObject.SetActive(true);
                        mTPGroupEffect6.ResetToBeginning();
                        mTPGroupEffect6.PlayForward();
                        break;

                    case 6:
                        mTPGroupEffect5.gameObject.SetActive(true);
                        mTPGroupEffect5.ResetToBeginning();
                        mTPGroupEffect5.PlayForward();
                        mTPGroupEffect3.gameObject.SetActive(true);
                        mTPGroupEffect3.ResetToBeginning();
                        mTPGroupEffect3.PlayForward();
                        mTPGroupEffect4.gameObject.SetActive(true);
                        mTPGroupEffect4.ResetToBeginning();
                        mTPGroupEffect4.PlayForward();
                        mTPGroupEffect6.gameObject.SetActive(true);
                        mTPGroupEffect6.ResetToBeginning();
                        mTPGroupEffect6.PlayForward();
                        mTPGroupEffect7.gameObject.SetActive(true);
                        mTPGroupEffect7.ResetToBeginning();
                        mTPGroupEffect7.PlayForward();
                        break;
                }
                // GroupEffect1 plays for every cost and carries the finish callback, so the level
                // advance waits for this tween to end.
                mTPGroupEffect1.gameObject.SetActive(true);
                // The callback is set before PlayForward so it is in place when the tween starts.
                mTPGroupEffect1.SetOnFinished(LeftAndMiddleAndRightStarEffect);
                mTPGroupEffect1.ResetToBeginning();
                mTPGroupEffect1.PlayForward();
            }
        }
        // Runs whatever the Result was. mDestinyLevel has not advanced yet, so 76 here means the
        // requested promote started from level 76.
        MilitaryGeneralData generalData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1);
        // The click handler sends a level-76 request only when this general exists with Star of 4
        // or more, and Star > 3 is the same test. Passing it hides the prompt label and opens
        // HRSceneMilitaryGeneralUpLv for that general.
        if (mDestinyLevel == 76 && generalData != null && generalData.Star > 3)
        {
            mLabelDivinePrompt.enabled = false;
            if (generalData != null)
            {
                HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMainAdvancedMilitaryGeneralId(generalData.Id);
                GTSceneManager.GetInstance().ShowScene(typeof(HRSceneMilitaryGeneralUpLv), PANELTYPE.PanelBoxNoEffect);
            }
        }
    }

    /// <summary>
    /// 副本星数量不足并收到消息
    /// </summary>
    void ReturnEctypeStarAmountNotEnoughPromptResult(Notification ev)
    {
        // The prompt reports the player's choice as an int: 1 opens the normal duplicate scene,
        // and any other value only logs.
        int iNeedEctype = (int)ev.data;
        // The busy flag is cleared on either choice.
        mTweenNumber = 0;
        if (iNeedEctype == 1)
        {
            if (DebugLogSwitch == true)
            {
                Debug.Log("进入副本");
            }
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneNormalDuplicate), PANELTYPE.PanelBoxNoEffect, false, this, true);
        }
        else
        {
            if (DebugLogSwitch == true)
            {
                Debug.Log("取消");
            }
        }
    }

    /// <summary>
    /// 获取GameObject
    /// </summary>
    void SearchForGameObject()
    {
        // The true argument includes inactive children, so effect groups that are currently
        // switched off are still found.
        TweenPosition[] childTweenPos = mUI.transform.GetComponentsInChildren<TweenPosition>(true);
        for (int i = 0; i < childTweenPos.Length; i++)
        {
            // Matching is by exact GameObject name; if two children share a name, the later one in
            // the array wins.
            if (childTweenPos[i].gameObject.name == "GroupEffect1")
            {
                mTPGroupEffect1 = childTweenPos[i];
            }
            else if (childTweenPos[i].gameObject.name == "GroupEffect2")
            {
                mTPGroupEffect2 = childTweenPos[i];
            }
            else if (childTweenPos[i].gameObject.name == "GroupEffect3")
            {
                mTPGroupEffect3 = childTweenPos[i];
            }
            else if (childTweenPos[i].gameObject.name == "GroupEffect4")
            {
                mTPGroupEffect4 = childTweenPos[i];
            }
            else if (childTweenPos[i].gameObject.name == "GroupEffect5")
            {
                mTPGroupEffect5 = childTweenPos[i];
            }

            else if (childTweenPos[i].gameObject.name == "GroupEffect6")
            {
                mTPGroupEffect6 = childTweenPos[i];
            }
            else if (childTweenPos[i].gameObject.name == "GroupEffect7")
            {
                mTPGroupEffect7 = childTweenPos[i];
            }
        }


        // xuyuan_3 is hidden at once, so the template itself never shows; only clones made after a
        // promote are switched on.
        PFixParticle[] fixParts = mUI.transform.GetComponentsInChildren<PFixParticle>(true);
        for (int i = 0; i < fixParts.Length; i++)
        {
            if (fixParts[i].gameObject.name == "xuyuan_3")
            {
                mxuyuan_3 = fixParts[i].gameObject;
                mxuyuan_3.SetActive(false);
            }
        }


        JALTENORImageButton[] childImageButton = mUI.transform.GetComponentsInChildren<JALTENORImageButton>(true);
        for (int i = 0; i < childImageButton.Length; i++)
        {
            if (childImageButton[i].gameObject.name == "BtnActivateStar1")
            {
                mBtnActivateStar1 = childImageButton[i];
                // Shows novice guide step 1100 pointing at the button with a (150, 80) offset.
                // Clicking this button or BtnSpriteAttriBg closes it.
                HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1100, mBtnActivateStar1.transform, new Vector2(150, 80), false, true);
            }
        }


        // Same name-based binding for labels. A label that is not found stays null, and most
        // writers below test for null before using it.
        UILabel[] childLabel = mUI.transform.GetComponentsInChildren<UILabel>(true);
        foreach (UILabel label in childLabel)
        {
            if (label.name.Equals("LabelEctypeStarAmount"))
            {
                mLabelEctypeStarAmount = label;
            }
            else if (label.name.Equals("LabelLeftNextAttributeValue"))
            {
                mLabelLeftNextAttributeValue = label;
            }
            else if (label.name.Equals("LabelMiddleNextAttributeValue"))
            {
                mLabelMiddleNextAttributeValue = label;
            }
            else if (label.name.Equals("LabelRightNextAttributeValue"))
            {
                mLabelRightNextAttributeValue = label;
            }
            else if (label.name.Equals("LabelNeedStarAmount"))
            {
                mLabelNeedStarAmount = label;
            }
            else if (label.name.Equals("LabelNeedSilverCoins"))
            {
                mLabelNeedSilverCoins = label;
            }
            else if (label.name.Equals("LabelDivinePrompt"))
            {
                mLabelDivinePrompt = label;
            }
            else if (label.name.Equals("LabelCommander"))
            {
                mLabelCommander = label;
            }
            else if (label.name.Equals("LabelForce"))
            {
                mLabelForce = label;
            }
            else if (label.name.Equals("LabelIntelligence"))
            {
                mLabelIntelligence = label;
            }
            else if (label.name.Equals("LabelAttack"))
            {
                mLabelAttack = label;
            }
            else if (label.name.Equals("LabelPhysicalDefense"))
            {
                mLabelPhysicalDefense = label;
            }
            else if (label.name.Equals("LabelLife"))
            {
                mLabelLife = label;
            }
            else if (label.name.Equals("LabelMagicDefense"))
            {
                mLabelMagicDefense = label;
            }
            else if (label.name.Equals("LabelMax"))
            {
                mLabelMax = label;
            }
        }

        // Loads the background texture by path onto a fixed child; the call expects that child to
        // exist.
        PAutoUITexture texture = PublicFunction.GetComponentByLocalPath<PAutoUITexture>(mUI, "PanelShow/TextureBG");
        texture.InitData("Texture/BackGround/Bg_103.jpg", true);
    }

    /// <summary>
    /// 初始化灵根界面 数据
    /// </summary>
    void InitDestinyWindowInfo()
    {
        //灵根等级 数据
        mDicXmlDestinyData = HRXmlDestiny.GetInstance().GetXmlDestinyData();
        //由服务器那边
        mLogicDestinyData = HRLogicDestiny.GetInstance().GetLogicDestinyData();
        if (mLabelEctypeStarAmount != null)
        {
            // Shows the server star count as bold "x N". UpDateDestinyTheSameInfo later rewrites
            // it from the local mStarsAmount.
            mLabelEctypeStarAmount.text = "[b]" + "x " + mLogicDestinyData.StarAmount.ToString() + "[/b]";
        }
        // mDestinyLevel is kept one below the server level. Server 5 becomes 4, so key
        // mDestinyLevel + 1 = 5 is the next level to buy.
        mDestinyLevel = mLogicDestinyData.DestinyLevel - 1;
        mStarsAmount = mLogicDestinyData.StarAmount;

        //属性的初始化
        mXmlDestinyDataTemp.HP = mLogicDestinyData.HP;
        // The running totals start from the server's values; DataProcessing then adds each new
        // level's gains on top without asking the server again.
        mXmlDestinyDataTemp.Atk = mLogicDestinyData.Attack;
        mXmlDestinyDataTemp.Def = mLogicDestinyData.PhysicalDefense;
        mXmlDestinyDataTemp.MagDef = mLogicDestinyData.MagicDefense;
        mXmlDestinyDataTemp.Command = mLogicDestinyData.Command;
        mXmlDestinyDataTemp.Str = mLogicDestinyData.Force;
        mXmlDestinyDataTemp.Int = mLogicDestinyData.Intelligence;

        // All effect groups start hidden and are shown only while a promote animation plays.
        mTPGroupEffect1.gameObject.SetActive(false);
        mTPGroupEffect2.gameObject.SetActive(false);
        mTPGroupEffect3.gameObject.SetActive(false);
        mTPGroupEffect4.gameObject.SetActive(false);
        mTPGroupEffect5.gameObject.SetActive(false);
        mTPGroupEffect6.gameObject.SetActive(false);
        mTPGroupEffect7.gameObject.SetActive(false);
    }

    /// <summary>
    /// 判断是否有下个 灵根的数据
    /// </summary>
    bool JudgeDicValueIsNull(int key)
    {
        // Returns true when the key exists. As a side effect, the out argument overwrites
        // mXmlDestinyData, so after a miss it is null; callers read it only after checking the
        // result.
        if (mDicXmlDestinyData.TryGetValue(key, out mXmlDestinyData))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 对数据性加工
    /// </summary>
    void DataProcessing()
    {
        // Moves to the level just bought, then loads its entry. For example, from 4 the entry for
        // key 5 supplies the gains and the star cost.
        mDestinyLevel++;
        mXmlDestinyData = null;
        // A missing key means there is no further level. The middle group shows the max text, the
        // side groups are hidden, and stars and stats stay unchanged.
        if (JudgeDicValueIsNull(mDestinyLevel) == false)
        {
            //已满级
            mLabelMiddleNextAttributeValue.transform.parent.gameObject.SetActive(true);
            mLabelMiddleNextAttributeValue.text = PLocalization.Localize("UIDestinyLabel2");
            mLabelLeftNextAttributeValue.transform.parent.gameObject.SetActive(false);
            mLabelRightNextAttributeValue.transform.parent.gameObject.SetActive(false);
            return;
        }

        // The local star balance drops by the entry's cost; 20 stars and a cost of 3 leave 17.
        // Silver is not tracked here.
        mStarsAmount -= mXmlDestinyData.Stars;
        // Each nonzero stat is added to the running totals and queued as a bold "name +value" fly
        // text.
        if (mXmlDestinyData.HP != 0)
        {
            mXmlDestinyDataTemp.HP += mXmlDestinyData.HP;
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelLifeName") + " +" + mXmlDestinyData.HP.ToString());
        }
        if (mXmlDestinyData.Atk != 0)
        {
            mXmlDestinyDataTemp.Atk += mXmlDestinyData.Atk;
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelAttackName") + " +" + mXmlDestinyData.Atk.ToString());
        }
        if (mXmlDestinyData.Def != 0)
        {
            mXmlDestinyDataTemp.Def += mXmlDestinyData.Def;
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelPhysicalDefenseName") + " +" + mXmlDestinyData.Def.ToString());
        }
        if (mXmlDestinyData.MagDef != 0)
        {
            mXmlDestinyDataTemp.MagDef += mXmlDestinyData.MagDef;
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelMagicDefenseName") + " +" + mXmlDestinyData.MagDef.ToString());
        }
        if (mXmlDestinyData.Command != 0)
        {
            mXmlDestinyDataTemp.Command += mXmlDestinyData.Command;
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelCommanderName") + " +" + mXmlDestinyData.Command.ToString());
        }
        if (mXmlDestinyData.Str != 0)
        {
            mXmlDestinyDataTemp.Str += mXmlDestinyData.Str;
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelForceName") + " +" + mXmlDestinyData.Str.ToString());
        }
        if (mXmlDestinyData.Int != 0)
        {
            mXmlDestinyDataTemp.Int += mXmlDestinyData.Int;
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelIntelligenceName") + " +" + mXmlDestinyData.Int.ToString());
        }
        // Passes the reduced balance and the new level back to the logic singleton.
        HRLogicDestiny.GetInstance().SetCurrentStar(mStarsAmount, mDestinyLevel);
    }

    /// <summary>
    /// 更新界面统一数据数据
    /// </summary>
    void UpDateDestinyTheSameInfo()
    {
        // Levels below the entry count still have a next level. At or above it, the cost labels
        // show "---", the button is disabled and the max label appears.
        if (mDestinyLevel < mDicXmlDestinyData.Count)
        {
            mLabelMax.gameObject.SetActive(false);
        }
        else
        {
            mLabelNeedSilverCoins.text = "---";
            mLabelNeedStarAmount.text = "---";
            mBtnActivateStar1.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            mLabelMax.gameObject.SetActive(true);
        }

        if (mStarsAmount < mXmlDestinyData.Stars)
        {
            mBtnActivateStar1.currentType = JALTENORImageButton.BTNTYPE.Normal;
        }
        if (HRLogicRole.GetInstance().GetMainRoleData().Silver < mXmlDestinyData.Silver)
        {
            mBtnActivateStar1.currentType = JALTENORImageButton.BTNTYPE.Normal;
        }
        if (mLabelEctypeStarAmount != null)
        {
            // Shows the local balance rather than the server value, so it already reflects
            // DataProcessing's deduction.
            mLabelEctypeStarAmount.text = "[b]" + "x" + mStarsAmount.ToString() + "[/b]";
        }
        //特别处理
        if (mLabelDivinePrompt != null && mLabelDivinePrompt)
        {
            // Below 77, the prompt counts the levels left to 77: at 70 it shows 7, and at 76 it
            // uses the second text with 1. At exactly 77 the label is switched off; above 77 it is
            // left alone. The outer test also uses UnityEngine.Object's bool conversion, which is
            // false for a destroyed label.
            if (mDestinyLevel < 77)
            {
                if (mDestinyLevel == 76)
                {
                    mLabelDivinePrompt.text = string.Format(PLocalization.Localize("UIDestinyLabelDivinePrompt2"), 1);
                }
                else
                {
                    mLabelDivinePrompt.text = string.Format(PLocalization.Localize("UIDestinyLabelDivinePrompt1"), (77 - mDestinyLevel).ToString());
                }
            }
            else if (mLabelDivinePrompt.enabled.Equals(true) && mDestinyLevel == 77)
            {
                mLabelDivinePrompt.enabled = false;
            }
        }
        if (mLabelCommander != null)
        {
            // The three primary stats show running totals behind a bold tag and a plus sign.
            mLabelCommander.text = "[b]" + "+" + mXmlDestinyDataTemp.Command.ToString() + "[b]";
        }
        if (mLabelForce != null)
        {
            mLabelForce.text = "[b]" + "+" + mXmlDestinyDataTemp.Str.ToString() + "[b]";
        }
        if (mLabelIntelligence != null)
        {
            mLabelIntelligence.text = "[b]" + "+" + mXmlDestinyDataTemp.Int.ToString() + "[b]";
        }

        if (mLabelAttack != null)
        {
            // The four combat stats below show their totals with only a plus sign.
            mLabelAttack.text = "+" + mXmlDestinyDataTemp.Atk.ToString();
        }
        if (mLabelPhysicalDefense != null)
        {
            mLabelPhysicalDefense.text = "+" + mXmlDestinyDataTemp.Def.ToString();
        }
        if (mLabelLife != null)
        {
            mLabelLife.text = "+" + mXmlDestinyDataTemp.HP.ToString();
        }
        if (mLabelMagicDefense != null)
        {
            mLabelMagicDefense.text = "+" + mXmlDestinyDataTemp.MagDef.ToString();
        }
    }
    ///星星变化
    void TransformStarObject(int level)
    {
        // Picks the preview layout by how many stats the entry for level raises. No table or no
        // entry hides everything; zero stats shows only the cost; one stat uses the middle group;
        // two use the left and right groups; three or more leave the labels as they were. Each
        // showing branch also loads mXmlDestinyData for level, so later reads see this entry.
        Dictionary<string, int> dicAttValue = GetValidAttributeValueAount(level);
        if (dicAttValue == null)
        {
            SetAllLabelNextAttActive(false);
        }
        else if (dicAttValue.Count == 0)
        {
            // This branch looks up the passed level, so mXmlDestinyData ends up as the next
            // entry before its cost is shown.
            if (JudgeDicValueIsNull(level).Equals(false))
            {
                return;
            }
            AssignLabelNextAttribute(string.Empty, 0, mXmlDestinyData.Stars, mXmlDestinyData.Silver);
        }
        else if (dicAttValue.Count == 1)
        {
            // The loop body runs once, because the dictionary holds exactly one pair here.
            foreach (KeyValuePair<string, int> keyValue in dicAttValue)
            {
                if (JudgeDicValueIsNull(level).Equals(false))
                {
                    SetAllLabelNextAttActive(false);
                }
                else
                {
                    AssignLabelNextAttribute(PLocalization.Localize(keyValue.Key), keyValue.Value, mXmlDestinyData.Stars, mXmlDestinyData.Silver);
                }
            }
        }
        else if (dicAttValue.Count == 2)
        {
            // The keys are copied into a list so they can be addressed as first and second; the
            // first enumerated key goes to the left group.
            List<string> temp = new List<string>();
            foreach (KeyValuePair<string, int> keyVaule in dicAttValue)
            {
                temp.Add(keyVaule.Key);
            }
            if (JudgeDicValueIsNull(level).Equals(false))
            {
                SetAllLabelNextAttActive(false);
            }
            else
            {
                AssignLabelNextAttribute(PLocalization.Localize(temp[0]), dicAttValue[temp[0]], PLocalization.Localize(temp[1]), dicAttValue[temp[1]], mXmlDestinyData.Stars, mXmlDestinyData.Silver);
            }
        }
    }


    /// <summary>
    /// 得到有效属性加值数
    /// </summary>
    Dictionary<string, int> GetValidAttributeValueAount(int level)
    {
        // Returns null when there is no table or no entry for level. Otherwise it returns the
        // localization key and value of every stat above zero; an entry with Atk 20 and HP 100 and
        // nothing else yields two pairs.
        if (mDicXmlDestinyData == null || mDicXmlDestinyData.Count <= 0)
        {
            return null;
        }
        // This new object is replaced by TryGetValue's out value, which is null on a miss.
        XmlDestinyData data = new XmlDestinyData();
        if (mDicXmlDestinyData.TryGetValue(level, out data).Equals(false))
        {
            return null;
        }
        Dictionary<string, int> dicValidAttValue = new Dictionary<string, int>();
        // Only positive values are previewed, while DataProcessing applies any nonzero value.
        if (data.Atk > 0)
        {
            dicValidAttValue.Add("UIDestinyLabelAttackName", data.Atk);
        }
        if (data.HP > 0)
        {
            dicValidAttValue.Add("UIDestinyLabelLifeName", data.HP);
        }
        if (data.Def > 0)
        {
            dicValidAttValue.Add("UIDestinyLabelPhysicalDefenseName", data.Def);
        }
        if (data.MagDef > 0)
        {
            dicValidAttValue.Add("UIDestinyLabelMagicDefenseName", data.MagDef);
        }
        if (data.Command > 0)
        {
            dicValidAttValue.Add("UIDestinyLabelCommanderName", data.Command);
        }
        if (data.Str > 0)
        {
            dicValidAttValue.Add("UIDestinyLabelForceName", data.Str);
        }
        if (data.Int > 0)
        {
            dicValidAttValue.Add("UIDestinyLabelIntelligenceName", data.Int);
        }
        return dicValidAttValue;
    }

    /// <summary>
    /// 设置所有文本隐藏
    /// </summary>
    void SetAllLabelNextAttActive(bool allLabelNextAttFlag)
    {
        // The argument is not used; all three attribute groups and both cost labels are hidden.
        SetAllLabelNextAttActive(false, false, false, false);
    }

    /// <summary>
    /// 设置或者某几个文本是否可以激活
    /// </summary>
    void SetAllLabelNextAttActive(bool leftGroupFlag, bool midGroupFlag, bool rightGroupFlag, bool labelNeedSilverAndNeedStarsFlag)
    {
        // Each group is toggled through the label's parent object, so the label and its siblings
        // show or hide together. Null labels are skipped.
        if (mLabelLeftNextAttributeValue != null)
        {
            mLabelLeftNextAttributeValue.transform.parent.gameObject.SetActive(leftGroupFlag);
        }
        if (mLabelMiddleNextAttributeValue != null)
        {
            mLabelMiddleNextAttributeValue.transform.parent.gameObject.SetActive(midGroupFlag);
        }
        if (mLabelRightNextAttributeValue != null)
        {
            mLabelRightNextAttributeValue.transform.parent.gameObject.SetActive(rightGroupFlag);
        }

        if (mLabelNeedStarAmount != null)
        {
            // The star cost and the silver cost share one flag.
            mLabelNeedStarAmount.transform.parent.gameObject.SetActive(labelNeedSilverAndNeedStarsFlag);
        }

        if (mLabelNeedSilverCoins != null)
        {
            mLabelNeedSilverCoins.transform.parent.gameObject.SetActive(labelNeedSilverAndNeedStarsFlag);
        }
    }

    /// <summary>
    /// 指定 显示标签属性
    /// </summary>
    void AssignLabelNextAttribute(string strMidAttName, int midAttValue, int needStarCount, int needSilverCoins)
    {
        // Turns the middle and cost groups on and the sides off. An empty name, which is the
        // zero-stat case, then hides the middle group again, leaving only the cost.
        SetAllLabelNextAttActive(false, true, false, true);
        if (mLabelMiddleNextAttributeValue != null)
        {
            if (strMidAttName == string.Empty)
            {
                mLabelMiddleNextAttributeValue.transform.parent.gameObject.SetActive(false);
            }
            // NGUI markup: the name, two spaces, then a bold green "+value"; a value of 20 renders
            // as a green "+20" after the name.
            mLabelMiddleNextAttributeValue.text = strMidAttName + "  " + "[b][00FF00]" + "+" + midAttValue.ToString() + "[-][/b]";
        }
        if (mLabelNeedStarAmount != null)
        {
            // The cost reads like "x3" for a three-star level.
            mLabelNeedStarAmount.text = "x" + needStarCount.ToString();
        }

        if (mLabelNeedSilverCoins != null)
        {
            mLabelNeedSilverCoins.text = needSilverCoins.ToString() + "";
        }
    }

    /// <summary>
    /// 指定 显示标签属性
    /// </summary>
    void AssignLabelNextAttribute(string strLeftAttName, int leftAttValue, string strRightAttName, int rightAttValue, int needStarCount, int needSilverCoins)
    {
        // The two-stat layout uses the left and right groups and hides the middle one.
        SetAllLabelNextAttActive(true, false, true, true);

        if (mLabelLeftNextAttributeValue != null)
        {
            mLabelLeftNextAttributeValue.text = strLeftAttName + "  " + "[b][00FF00]" + "+" + leftAttValue.ToString() + "[-][/b]";
        }
        if (mLabelRightNextAttributeValue != null)
        {
            mLabelRightNextAttributeValue.text = strRightAttName + "  " + "[b][00FF00]" + "+" + rightAttValue.ToString() + "[-][/b]";
        }
        if (mLabelNeedStarAmount != null)
        {
            mLabelNeedStarAmount.text = "x" + needStarCount.ToString();
        }
        if (mLabelNeedSilverCoins != null)
        {
            mLabelNeedSilverCoins.text = needSilverCoins.ToString() + "";
        }
    }

    /// <summary>
    /// Finish callback of GroupEffect1. DataProcessing advances mDestinyLevel first, so
    /// TransformStarObject(mDestinyLevel + 1) previews the level after the one just bought.
    /// </summary>
    void LeftAndMiddleAndRightStarEffect()
    {
        // The busy flag clears here, while the button stays disabled until OpenBtn sets it back to
        // Normal.
        mTweenNumber = 0;
        DataProcessing();
        TransformStarObject(mDestinyLevel + 1);
        //关闭特效
        mTPGroupEffect1.gameObject.SetActive(false);
        mTPGroupEffect2.gameObject.SetActive(false);
        mTPGroupEffect3.gameObject.SetActive(false);
        mTPGroupEffect4.gameObject.SetActive(false);
        mTPGroupEffect5.gameObject.SetActive(false);
        mTPGroupEffect6.gameObject.SetActive(false);
        mTPGroupEffect7.gameObject.SetActive(false);

        if (mxuyuan_3 != null)
        {
            // A fresh clone of the particle template plays under the same parent and is destroyed
            // after 0.8 seconds.
            GameObject copyGo = Instantiate(mxuyuan_3) as GameObject;
            copyGo.transform.parent = mxuyuan_3.transform.parent;
            copyGo.transform.localPosition = Vector3.one;
            copyGo.transform.localScale = Vector3.one;
            copyGo.transform.localEulerAngles = Vector3.zero;
            Transform effect = PublicFunction.GetComponentByLocalPath<Transform>(copyGo, "aaplane_2");
            // The child "aaplane_2" is scaled to (30, 10, 0) and placed 195 units up in its
            // parent's space.
            effect.localScale = new Vector3(30, 10, 0);
            effect.localPosition = new Vector3(0, 195, 0);
            copyGo.SetActive(true);
            Destroy(copyGo, 0.8f);
            StartCoroutine(OpenBtn());
        }

    }

    IEnumerator OpenBtn()
    {
        // The 1.2-second wait outlasts the clone's 0.8-second lifetime, so the button comes back
        // after the particle is gone.
        yield return new WaitForSeconds(1.2f);
        // Recomputes the role's fight value, re-enables the button and redraws the totals, star
        // balance and prompt.
        HRLogicRole.GetInstance().RefreshMainRoleFight();
        mBtnActivateStar1.currentType = JALTENORImageButton.BTNTYPE.Normal;
        UpDateDestinyTheSameInfo();
    }

    void DealClickUIButton(UnityEngine.Object btn)
    {
        if (DebugLogSwitch.Equals(true))
        {
            Debug.LogError(btn.name);
        }
        //点击点亮按钮点击事件
        if (btn.name.Equals("BtnActivateStar1") && mTweenNumber == 0)
        {
            // Clicks during an animation never get here, because of the mTweenNumber test above.
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            if (mDicXmlDestinyData == null && mDicXmlDestinyData.Count == 0 && mLogicDestinyData == null)
            {
                //初始值没有变
                return;
            }
            // Loads the next level's entry into mXmlDestinyData; the checks below and the later
            // promote reply both read it.
            if (JudgeDicValueIsNull(mDestinyLevel + 1).Equals(false))
            {
                //当前灵根是最后的一个 不会有新的且取不到数据
                Debug.LogError("key=" + (mDestinyLevel + 1).ToString() + "该灵根不存在");
            }
            else
            {
                bool successDestinyFlag = true;//星星数量是否足够
                bool successSilverCoinFlag = true;//银币是否足够
                // With too few stars, a prompt opens whose reply goes to
                // ReturnEctypeStarAmountNotEnoughPromptResult, and no request is sent.
                if (mStarsAmount < mXmlDestinyData.Stars)
                {
                    successDestinyFlag = false;
                    HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UIDestinyEctypeStarAmountNotEnoughPrompt"), "ReturnEctypeStarAmountNotEnoughPromptResult");
                    return;
                }
                // Silver is checked by the role logic; on failure only a warning with the required
                // amount is shown, and nothing is sent.
                if (HRLogicRole.GetInstance().JudgeRoleSilverIfEnough(mXmlDestinyData.Silver, true).Equals(false))
                {
                    successSilverCoinFlag = false;
                    HRSceneManager.GetInstance().AddDisplayWarmingText(string.Format(PLocalization.Localize("UIDestinySilverCoinsNotEnoughPrompt"), mXmlDestinyData.Silver));
                    return;
                }

                if (successDestinyFlag.Equals(true) && successSilverCoinFlag.Equals(true))
                {
                    MilitaryGeneralData generalData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1);
                    // At level 76 the promote is also blocked unless the general looked up with
                    // argument 1 exists with at least 4 stars.
                    if (mDestinyLevel == 76 && (generalData == null || generalData.Star < 4))
                    {
                        HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIDestinyUpRoleError"));
                        return;
                    }
                    // This is the only place a promote request is sent; its reply goes to
                    // ReturnSceneDestinyPromoteResult.
                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                    HRLogicDestiny.GetInstance().SendGetDestinyPromoteData("ReturnSceneDestinyPromoteResult");
                }
            }
        }
        else if (btn.name.Equals("BtnSpriteAttriBg"))
        {
            // The attribute background only dismisses the novice guide.
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        }
        else if (btn.name.Equals("BtnReturn"))
        {
            // Return switches the main UI back to HRSceneHome.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, false, this, true);
        }
    }
}
