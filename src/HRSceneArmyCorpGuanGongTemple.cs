/*
 * Main panel of the Guan Gong temple building. It registers itself as the TEMPLE scene with
 * HRLogicArmyCorp, asks for temple data, and marks its messages as done only when the init reply
 * arrives. Scene setup sets up the shared main UI frame, fills the level, contribution,
 * construction and upgrade-cost labels, and enables or disables the visit button from
 * HRLogicArmyCorp.GetTempFlag. A visit sends a request. Its reply updates the button again, shows
 * the reward list on success and refreshes the labels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PublicClass;
using ZalveFen;



public class HRSceneArmyCorpGuanGongTemple : GTScene
{
     /// <summary>
     /// Set in OnInitSceneData. The visit reply and the once-a-second check change its state.
     /// </summary>
     JALTENORImageButton mBtnBtnVisit;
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
	protected override void  OnLateUpdate()
	{ 
		base.OnLateUpdate();
	}
    /// <summary>
    /// Re-enables the visit button only when the local hour and minute are both 0 and the UTC
    /// second is 0. The test matches only within that one second, so the button comes back only if
    /// this update runs during it.
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
       
        if(mBtnBtnVisit!= null)
        {
            if(DateTime.Now.Hour == 0)
            {
                if (DateTime.Now.Minute == 0)
                {
                    if (DateTime.UtcNow.Second == 0)
                    {
                        mBtnBtnVisit.currentType = JALTENORImageButton.BTNTYPE.Normal;
                    }
                }
            }
        }

    }



    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        if (click.name == "BtnVisit")
        {
           

            // The button state is not changed here. It is updated when the visit reply arrives.
            HRLogicArmyCorp.GetInstance().SendArmyCorpGuanGongTempleVisit("ReturnArmyCorpGuanGongTempleVisit");
        }
        else if(click.name == "BtnReward")
        {
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneArmyCorpGuanGongTempleReward), PANELTYPE.PanelBox);
        }

    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();

    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/ArmyCorp/PanelArmyCorpGuanGongTemple.prefab");
        // Tells the army corps logic that the temple scene is now the active building scene,
        // passing this instance.
        HRLogicArmyCorp.GetInstance().SetArmycorpSceneType(PublicClass.ARMYCORPSCENETYPE.TEMPLE, this);
    }

    protected override void OnInitMsgData()
    {
        RegisterMessage();
        base.OnInitMsgData();
        // The request is sent after the observers are registered, so the reply cannot arrive
        // before ReturnArmyCorpGuanGongTempleInit is listening. SetMsgOverFlag is left to that
        // handler.
        HRLogicArmyCorp.GetInstance().SendArmyCorpGuanGongTempleInit("ReturnArmyCorpGuanGongTempleInit");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // Sets up the shared main UI for this panel: top bar on, chat and mail off, a black
        // backdrop, and every bottom button, arrow, scroll bar and title slot turned off or
        // cleared.
        HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);


        HRLogicMainUI.GetInstance().SetBottomBtnState(false, true);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(false);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
        HRLogicMainUI.GetInstance().SetBottomTextState(null);

        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "btn_130_n", null);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "btn_131_n", null);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);

        HRLogicMainUI.GetInstance().ShowPublicScene();


        ReflashMSG();

        if (mUI != null)
        {
            // Searches inactive children too, so BtnVisit is found even if it is hidden at this
            // point.
            JALTENORImageButton[] UiImgBtns = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
            for (int i = 0, imax = UiImgBtns.Length; i < imax; i++)
            {
                JALTENORImageButton UiImgBtn = UiImgBtns[i];
                if (UiImgBtn.name == "BtnVisit")
                {
                    mBtnBtnVisit = UiImgBtn;
                    if (HRLogicArmyCorp.GetInstance().GetTempFlag() == true)
                    {
                        mBtnBtnVisit.currentType = JALTENORImageButton.BTNTYPE.Normal;
                    }
                    else
                    {
                        mBtnBtnVisit.currentType = JALTENORImageButton.BTNTYPE.Disabled;
                    }
                }

            }



            //加载底部背景
            PAutoUITexture BgTexture = PublicFunction.GetComponentByLocalPath<PAutoUITexture>(mUI, "PanelBg/BG/Background");
            BgTexture.InitData("Texture/BackGround/Bg_105.jpg", true);
        }



    }
     UILabel mLabelNum;
     UILabel mLabel;
  float mLabelX;
     UILabel mLabelLeft;
    /// <summary>
    /// Fills the temple labels by name. Each number label is moved to an x offset equal to the
    /// width of its caption label, so it sits right after the caption.
    /// </summary>
    void ReflashMSG()
    {
       
        UILabel[] UiLabels = mUI.GetComponentsInChildren<UILabel>(true);
        for (int i = 0, imax = UiLabels.Length; i < imax; i++)
        {

            UILabel UiLabel = UiLabels[i];




            if (UiLabel.gameObject.name == "LabelLVNUM")
            {
                UiLabel.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().TempleLevel.ToString());
            }
            else if (UiLabel.name == "LabelPersonalContributionNum")
            {

                UILabel label = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorTop/GroupTop/TopLeftInfor/LabelContribution");
                float Xpoint = label.width;
                UiLabel.text = HRLogicArmyCorp.GetInstance().GetContribution().ToString();
                UiLabel.transform.localPosition = new Vector3(Xpoint, 0, 0);
            }
            else if (UiLabel.name == "LabelConstructionNum")
            {

                UILabel label = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorTop/GroupTop/TopLeftInfor/LabelConstruction");
                float Xpoint = label.width;
                UiLabel.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Build.ToString();
                UiLabel.transform.localPosition = new Vector3(Xpoint, 0, 0);
            }
            else if (UiLabel.name == "LabelUpgradeNeedNum")
            {

                UILabel label = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorTop/GroupTop/TopLeftInfor/LabelUpgradeNeed");
                float Xpoint = label.width;
                // Shows the construction cost of the next level. For example, a temple at level 3
                // shows the cost for level 4.
                UiLabel.text = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel((int)PublicClass.ARMYCORPBULID.TEMPLE, HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().TempleLevel + 1).ToString();
                UiLabel.transform.localPosition = new Vector3(Xpoint, 0, 0);
            }
            else if (UiLabel.name == "LabelDayReward")
            {
                UiLabel.text = HRLogicArmyCorp.GetInstance().GetSurplusVisitNum().ToString();
            }
            // These lookups and the placement sit inside the loop, so they run once for each label
            // found. The result is the same each time: the day-reward label moved to the right
            // edge of its parent label.
            mLabel = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorTop/GroupTop/TopLeftInfor/Labe/LabelDayReward");
            mLabelLeft = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorTop/GroupTop/TopLeftInfor/Labe");
            mLabelX = mLabelLeft.width;
            mLabel.transform.localPosition = new Vector3(mLabelX, 0, 0);
        }


    }
    //函数定义--------------------------------------------------------------------------------------------------

    //消息注册
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpGuanGongTempleVisit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpGuanGongTempleInit");

    }

    //消息接收
    void ReturnArmyCorpConstruct(Notification ev)
    {

    }
    /// <summary>
    /// This handler is not registered in RegisterMessage, so only ReturnArmyCorpGuanGongTempleInit
    /// ends the wait for messages here.
    /// </summary>
    void ReturnArmyHallInits(Notification ev)
    {
        SetMsgOverFlag(true);
    }
    void ReturnArmyCorpGuanGongTempleInit(Notification ev)
    {
        SetMsgOverFlag(true);
    }
    /// <summary>
    /// The button state is refreshed from GetTempFlag whatever the result. The reward prompt
    /// appears only for Result 0, and the labels are rebuilt in every case so the remaining-visit
    /// count updates.
    /// </summary>
    void ReturnArmyCorpGuanGongTempleVisit(Notification ev)
    {
        if (HRLogicArmyCorp.GetInstance().GetTempFlag() == true)
        {
            mBtnBtnVisit.currentType = JALTENORImageButton.BTNTYPE.Normal;
        }
        else
        {
            mBtnBtnVisit.currentType = JALTENORImageButton.BTNTYPE.Disabled;
        }
        ResultData data = (ResultData)ev.data;

        if (data.Result == 0)
        {
            GiftPrompt();
        }
        ReflashMSG();
    }

    /// <summary>
    /// Builds a two-entry reward list from the reward row for the current temple level. Prop
    /// 24001's quality, icon, name and id go with the row's Silver amount, and prop 24006's go with
    /// its Prestige amount. The list is then passed to the shared reward pop-up.
    /// </summary>
    private void GiftPrompt()
    {
        ArmyCorpTempleRewardData data = HRXmlArmyCorp.GetInstance().GetArmyCorpTempleRewardDataByLevel(HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().TempleLevel);
        List<PublicRewardData> list = new List<PublicRewardData>();

        list.Clear();

        int Silver = data.Silver;
        int Prestige = data.Prestige;

        PublicRewardData label1 = new PublicRewardData();
        PublicRewardData label2 = new PublicRewardData();

        PropsData Silverdata = HRXmlProps.GetInstance().GetPropsDataForID(24001);
        label1.Level = Silverdata.Quality;
        label1.ImageId = Silverdata.IconID;
        label1.Name = Silverdata.Name;
        label1.Id = Silverdata.ItemID;
        label1.Num = Silver;
        list.Add(label1);

        PropsData prestigeData = HRXmlProps.GetInstance().GetPropsDataForID(24006);
        label2.Level = prestigeData.Quality;
        label2.ImageId = prestigeData.IconID;
        label2.Name = prestigeData.Name;
        label2.Id = prestigeData.ItemID;
        label2.Num = Prestige;
        list.Add(label2);

        HRSceneManager.GetInstance().ShowSceneGetRewardList(list, string.Empty);



    }

}
