/*
 * Drives the equipment strengthening panel: it shows the selected equipment's icon, name, level,
 * stat rows and gold cost, and sends single or automatic strengthen requests. InitData rebuilds
 * every label from the stored equipment and its template. Replies arrive as notifications, and the
 * callbacks start coroutines that play an effect, then a floating label, then redraw the labels
 * through BuildLabelLvUpShow1. That redraw uses the locally counted mMyLvUpShowNum rather than
 * re-reading the level. Two flags set from the click handler and the coroutines keep a new request
 * from starting while results are still animating.
 */
using UnityEngine;
using System.Collections;
using ZalveFen;
using System;
using System.Collections.Generic;

/// <summary>
/// GTScene calls the OnInit hooks in its own order. OnInitSceneData looks up every widget before
/// calling InitData, so any later refresh expects those references to be set.
/// </summary>
public class HRSceneEquipmentStrengthen : GTScene
{
    /// <summary>
    /// Lock for a single strengthen. DealClickUIButton sets it when a request goes out, and
    /// BuildLabelLvUpShowGoTime clears it two seconds after the reply. While it is true, further
    /// BtnStrengthen taps do nothing.
    /// </summary>
    protected bool mSignLvUpShowTypeOne = false;                                //这个东西控制点击强化一次
    /// <summary>
    /// True only while BuildLabelLvUpShows is stepping through an automatic result list. It blocks
    /// both strengthen buttons until the last entry's two-second slot has passed.
    /// </summary>
    protected bool mSignLvUpShowType = false;                                   //是否在特效界面
    /// <summary>
    /// Level the panel currently shows. InitData seeds it from GoodsLv, and each animated step adds
    /// that step's lv to it, so it can run ahead of the stored data until the next InitData.
    /// </summary>
    protected int mMyLvUpShowNum;                                               //强化玩数据的临时存储    
    /// <summary>
    /// Template only: BuildLabelLvUpShow1 clones it once per step, and the template itself is never
    /// shown by this code.
    /// </summary>
    protected UILabel mLabelLvUpShow;                                           //强化成功后 显示的提示信息
    /// <summary>
    /// Template effect object that BuildLabelLvUpShow2 clones for each step; each clone is
    /// destroyed after 0.5 seconds.
    /// </summary>
    protected GameObject mSpriteLvUpShow;                                       //强化成功后 0.5秒钟特效

    /// <summary>
    /// OnInitSceneData reads this button's transform and the BoxCollider in its children with no
    /// null check. The prefab must therefore contain a child named BtnStrengthenAll that has a
    /// collider.
    /// </summary>
    protected GameObject mBtnStrengthenAll;
    protected UILabel mLabelLv;                                                 //【强化等级】label  
    protected UILabel mLabelName;                                               //名字
    protected UILabel mLabelLvUp;                                               //当前强化等级
    protected UILabel mLabelLvUpWill;                                           //强化后预想等级
    protected UITexture mSpriteTreasureIcon;                                    //icon
    protected UISprite mSpriteTreasureIconCase;                                 //处理方框
    protected UILabel mSpriteTreasureIconCase1;                                 //tape
    protected UISprite mSpriteTreasureIconCase2;                                //装备类型
    protected UISprite mSpriteTreasureIconCase3;                                //星星数量
    protected UILabel mLabelCose;

    /// <summary>
    /// Holds the first stat row. Its scale and x position are reset for every Place value.
    /// </summary>
    protected GameObject mStrengthenLv2;                                        //强化等级2 攻击武器
    protected UILabel mLabelPropertyText1;                                      //属性类型
    protected UILabel mLabelProperty1;                                          //强化属性
    protected UILabel mLabelPropertyWill1;                                      //预想属性

    /// <summary>
    /// Holds the second stat row. Places 2 and 3 shrink it to 0.001 scale to hide it, and Places 1
    /// and 4 restore it to full size.
    /// </summary>
    protected GameObject mStrengthenLv3;                                        //强化等级3  防守武器
    protected UILabel mLabelPropertyText2;                                      //属性类型2
    protected UILabel mLabelProperty2;                                          //强化属性
    protected UILabel mLabelPropertyWill2;                                      //预想属性

    protected int mMainEquipmentId;                                             //强化装备ID

    int mNumLabel1;
    int mNumLabel2;
    int mNumLabel3;
    int mNumLabel4;
    /// <summary>
    /// lv of the latest animated step. BuildLabelLvUpShow1 writes it as its last action, and
    /// SetLabelUpShow reads it straight afterwards to size the floating texts.
    /// </summary>
    int mNumMainLv;
    /// <summary>
    /// Gold cost that BtnStrengthen sends. It is picked by star level from the strengthen table
    /// row, and it keeps its previous value when the star level is outside 2 to 5.
    /// </summary>
    protected int mCoseGoldNum;                                                 //强化花费金币数量

    protected override void OnStart()
    {
        base.OnStart();

        //-----------------debug
        if (this.DebugLogSwitch)
        {

        }
    }
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        // Cancels any effect, label or lock-reset coroutine that is still waiting, so none of them
        // runs against this panel after teardown.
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
        // Every UI click passes through here after the base handling; the button name decides the
        // action.
        this.DealClickUIButton(click);
    }

    //--------------------------------override
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // Redraws the panel from the stored equipment data. This drops any level that was counted
        // locally during animations.
        this.InitData();
    }
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        // Prefab loaded as this scene's UI. The child names searched in OnInitSceneData must exist
        // inside it.
        SetScenePath("UI/Equipment/PanelEquipmentStrengthen.prefab");
    }
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        this.SetMsgOverFlag(true);

        // Subscribes to five notification names that match the private callbacks below. Two of
        // those names are also passed with the requests in DealClickUIButton.
        this.RegisterMessage();
    }
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (this.mUI != null)
        {
            // The true argument includes inactive children, so hidden templates such as
            // LabelLvUpShow are found. If two children share a name, the one visited later
            // overwrites the earlier reference.
            Transform[] GO = this.mUI.GetComponentsInChildren<Transform>(true);

            foreach (Transform ts in GO)
            {
                if (ts.gameObject.name == "LabelName")
                {
                    mLabelName = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "LabelLvUpShow")
                {
                    mLabelLvUpShow = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "SpriteLvUpShow")
                {
                    mSpriteLvUpShow = ts.gameObject;
                }
                else if (ts.gameObject.name == "LabelLv")
                {
                    mLabelLv = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "LabelLvUp")
                {
                    mLabelLvUp = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "LabelLvUpWill")
                {
                    mLabelLvUpWill = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "StrengthenLv2")
                {
                    mStrengthenLv2 = ts.gameObject;
                }
                else if (ts.gameObject.name == "LabelPropertyText1")
                {
                    mLabelPropertyText1 = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "LabelProperty1")
                {
                    mLabelProperty1 = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "LabelPropertyWill1")
                {
                    mLabelPropertyWill1 = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "StrengthenLv3")
                {
                    mStrengthenLv3 = ts.gameObject;
                }
                else if (ts.gameObject.name == "LabelPropertyText2")
                {
                    mLabelPropertyText2 = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "LabelProperty2")
                {
                    mLabelProperty2 = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "LabelPropertyWill2")
                {
                    mLabelPropertyWill2 = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "LabelCose")
                {
                    mLabelCose = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "SpriteTreasureIcon")
                {
                    mSpriteTreasureIcon = ts.GetComponent<UITexture>();
                }
                else if (ts.gameObject.name == "SpriteTreasureIconCase")
                {
                    mSpriteTreasureIconCase = ts.GetComponent<UISprite>();
                }
                else if (ts.gameObject.name == "SpriteTreasureIconCase1")
                {
                    mSpriteTreasureIconCase1 = ts.GetComponent<UILabel>();
                }
                else if (ts.gameObject.name == "SpriteTreasureIconCase2")
                {
                    mSpriteTreasureIconCase2 = ts.GetComponent<UISprite>();
                }
                else if (ts.gameObject.name == "SpriteTreasureIconCase3")
                {
                    mSpriteTreasureIconCase3 = ts.GetComponent<UISprite>();
                }
                else if (ts.gameObject.name == "BtnStrengthenAll")
                {
                    mBtnStrengthenAll = ts.gameObject;
                }
            }
        }

        // Sets up the shared main frame for this panel: chat, mail and bottom bar hidden, dark
        // backdrop and top line shown, a localized title, and only the left and right bottom
        // buttons enabled.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIEquipmentText10"));
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        // The left bottom button goes to OnClickBtn3 and the right one to OnClickBtn4; the centre
        // button is disabled just below.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", new UIEventListener.VoidDelegate(this.OnClickBtn3));
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", new UIEventListener.VoidDelegate(this.OnClickBtn4));
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false,string.Empty,null);
        HRLogicMainUI.GetInstance().ShowPublicScene();

        //-------------------new
        HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1056, mBtnStrengthenAll.transform, (Vector2)this.mBtnStrengthenAll.GetComponentInChildren<BoxCollider>().size, false, true);

        // Runs last because InitData writes to the label and row references found by the loop
        // above.
        this.InitData();
    }
    //-------------------
    #region 底部button
    private void OnClickBtn3(GameObject go)
    {
        // Any open guide step is closed before leaving, because the guide is anchored on this
        // panel's button.
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        // If getRootNum returns 0, the code sets equipment type 1 and the move-first flag and
        // opens HRSceneEquipment. Any other value opens HRSceneTeamEquip instead.
        if (HRLogicEquipment.GetHRLogicEquipment().getRootNum() == 0)
        {
            HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(1);
            HRLogicEquipment.GetHRLogicEquipment().setIsMoveFirst(true);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
        else
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeamEquip), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
        //-------------------------
    
    }
    private void OnClickBtn4(GameObject go)
    {
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

        // Opens the home scene, then posts ReturnRefreshHomeScene so that observers of that name
        // can refresh.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true, null, true);

        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }
    #endregion 
    #region 注册消息区域
    private void RegisterMessage()
    {
        // The name must match the callback string in the BtnStrengthen request for the reply to
        // reach ReturnEquipmentStrengthenFuntion.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnEquipmentStrengthenFuntion");
        // Pairs with the callback string in the BtnStrengthenAll request.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnEquipmentStrengthenAutomaticFuntion");
        NotificationCenter.DefaultCenter().AddObserver(this, "DestroyEquipmentSuccinctdFuntion");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoRefreshRoleData");
        NotificationCenter.DefaultCenter().AddObserver(this, "GotoTheLastSceneEquipmentSuccinctFuntion");
    }

    //-------------回调区域
    //-----退出界面捡取装备消息
    private void DestroyEquipmentSuccinctdFuntion(Notification ev)
    {
        // Resets the equipment type to 1, the same value OnClickBtn3 sets before going back to the
        // equipment list.
        HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(1);
    }

    private void GotoTheLastSceneEquipmentSuccinctFuntion(Notification ev)
    {
        HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(1);
    }
    //----回调
    private void ReturnEquipmentStrengthenFuntion(Notification ev)
    {
        // Number of levels gained by the single request, read from HRLogicEquipment after the
        // reply.
        int lv = HRLogicEquipment.GetHRLogicEquipment().GetReturnEquipmentStrengthenLevel();

        // Only a positive gain plays the effect and redraws the panel. A reply of 0 or less leaves
        // the labels unchanged.
        if (lv > 0)
        {
            StartCoroutine(BuildLabelLvUpShow(lv));
        }

        // Started for every reply, including a zero gain, so the single-click lock always clears
        // two seconds after the reply arrives.
        StartCoroutine(BuildLabelLvUpShowGoTime());
    }

    //-----一键强化装备消息回调
    private void ReturnEquipmentStrengthenAutomaticFuntion(Notification ev)
    {
        // The automatic result list is read inside the coroutine rather than here.
        StartCoroutine(BuildLabelLvUpShows());
    }

    //消息处理区域
    #endregion 

    //数据处理
    #region 数据处理
    /// <summary>
    /// 选中装备加载
    /// </summary> 
    private void InitData()
    {
        // Reads the selected equipment ID and its stored instance. If that instance is missing,
        // the method logs and returns before touching any widget.
        mMainEquipmentId = HRLogicEquipment.GetHRLogicEquipment().GetMainEquipmentId();
        PublicClass.EquipmentData mainEquipmentData = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(mMainEquipmentId);

        if (mainEquipmentData == null)
        {
            Debug.LogError("mMainEquipmentId异常 = " + mMainEquipmentId);
            return;
        }

        // Template row looked up by EquipMainId. It supplies the base stats and the per-level
        // increments (the App fields) used below.
        PublicClass.EquipmentData mainEquipTemplateData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mainEquipmentData.EquipMainId);

        if (mainEquipTemplateData == null)
        {
            Debug.LogError("装备id异常 = " + mainEquipmentData.EquipMainId);
            return;
        }

        //处理装备状态
        int ncardStar = mainEquipmentData.EquipSTARlEVEL - 1;        //品质

        // Frame and name colour use the star level minus one, with 1 as the minimum. For example,
        // star 4 gives 3, and stars 1 and 2 both give 1.
        if (ncardStar <= 1)
        {
            ncardStar = 1;
        }
        // Image ID resolved from the template ID and then drawn into the icon texture at 0.9
        // scale.
        int nId = HRLogicTips.GetInstance().GetPropsImageIDForID(mainEquipmentData.EquipMainId,1);

        HRSceneManager.GetInstance().SetPublicCardImage(mSpriteTreasureIcon, nId , 0.9f);
        HRSceneManager.GetInstance().SetEquipCardPanel(mSpriteTreasureIconCase, ncardStar);
        HRLogicEquipment.GetHRLogicEquipment().SetEquipmentDataCardDatas(mSpriteTreasureIconCase1, mSpriteTreasureIconCase2, mSpriteTreasureIconCase3, mainEquipmentData.EquipMainId);

        //设置名字
        if (this.mLabelName != null)
        {
            this.mLabelName.text = mainEquipmentData.EquipName;
            HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, ncardStar);
        }

        // Re-reads the same ID as at the start of the method, so the value does not change here.
        mMainEquipmentId = HRLogicEquipment.GetHRLogicEquipment().GetMainEquipmentId();

        //强化等级
        if (this.mLabelLv != null)
        {
            this.mLabelLv.text = string.Format("Lv {0}", mainEquipmentData.GoodsLv);

            // mMyLvUpShowNum is only seeded when the level label exists. Without that label it
            // keeps its old value for the table lookup below.
            mMyLvUpShowNum = mainEquipmentData.GoodsLv;
        }

        // Strengthen table row chosen by the shown level and the instance's Place. The gold cost
        // further down comes from it.
        PublicClass.EquipmentStrengthenData EquipmentStrengthenDatas = HRXmlEquipment.GetInstance().GetEquipmentStrengthenDataforID(mMyLvUpShowNum, mainEquipmentData.Place);

        // The template's Place decides which stats appear. Place 1 shows MagDef and HP, 2 shows HP
        // only, 3 shows Atk only, 4 shows Def and HP, and any other value only logs an error.
        if (mainEquipTemplateData.Place == 1)
        {
            mStrengthenLv2.transform.localScale = new Vector3(1, 1, 1);
            mStrengthenLv3.transform.localScale = new Vector3(1, 1, 1);

            //属性1
            mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText2");
            // Current value is the base plus the increment times the level, and the preview adds
            // one more increment. For example, base 40, increment 4 and level 3 give "+52" now and
            // "+56" next.
            mNumLabel4 = (int)(mainEquipTemplateData.MagDef + mainEquipTemplateData.AppMagDef * mainEquipmentData.GoodsLv);
            mLabelProperty1.text = string.Format("+{0}", mNumLabel4);
            mLabelPropertyWill1.text = string.Format("+{0}", mainEquipTemplateData.MagDef + mainEquipTemplateData.AppMagDef * mainEquipmentData.GoodsLv + mainEquipTemplateData.AppMagDef);
            
            //属性2
            mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText4");
            mNumLabel1 = (int)(mainEquipTemplateData.HP + mainEquipTemplateData.AppHP * mainEquipmentData.GoodsLv);
            mLabelProperty2.text = string.Format("+{0}", mNumLabel1);
            mLabelPropertyWill2.text = string.Format("+{0}", mainEquipTemplateData.HP + mainEquipTemplateData.AppHP * mainEquipmentData.GoodsLv + mainEquipTemplateData.AppHP);
        }
        else if (mainEquipTemplateData.Place == 2)
        {
            mStrengthenLv2.transform.localScale = new Vector3(1, 1, 1);
            // With the second row hidden, the first row is moved to x = 0. Places 1 and 4 leave
            // its position as it is.
            mStrengthenLv2.transform.localPosition = new Vector3(0, mStrengthenLv2.transform.localPosition.y, mStrengthenLv2.transform.localPosition.z);
            mStrengthenLv3.transform.localScale = new Vector3(0.001f, 0.001f, 1);

            //属性1
            mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");
            mNumLabel1 = (int)(mainEquipTemplateData.HP + mainEquipTemplateData.AppHP * mainEquipmentData.GoodsLv);
            mLabelProperty1.text = string.Format("+{0}", mNumLabel1);
            mLabelPropertyWill1.text = string.Format("+{0}", mainEquipTemplateData.HP + mainEquipTemplateData.AppHP * mainEquipmentData.GoodsLv + mainEquipTemplateData.AppHP);
            
            //属性2
            mLabelPropertyText2.text = string.Empty;
            mLabelProperty2.text = string.Empty;
            mLabelPropertyWill2.text = string.Empty;
        }
        else if (mainEquipTemplateData.Place == 3)
        {
            mStrengthenLv2.transform.localScale = new Vector3(1, 1, 1);
            mStrengthenLv2.transform.localPosition = new Vector3(0, mStrengthenLv2.transform.localPosition.y, mStrengthenLv2.transform.localPosition.z);
            mStrengthenLv3.transform.localScale = new Vector3(0.001f, 0.001f, 1);

            //属性1
            mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText1");
            mNumLabel2 = (int)(mainEquipTemplateData.Atk + mainEquipTemplateData.AppAtk * mainEquipmentData.GoodsLv);
            mLabelProperty1.text = string.Format("+{0}", mNumLabel2);
            mLabelPropertyWill1.text = string.Format("+{0}", mainEquipTemplateData.Atk + mainEquipTemplateData.AppAtk * mainEquipmentData.GoodsLv + mainEquipTemplateData.AppAtk);
            
            //属性2
            mLabelPropertyText2.text = string.Empty;
            mLabelProperty2.text = string.Empty;
            mLabelPropertyWill2.text = string.Empty;
        }
        else if (mainEquipTemplateData.Place == 4)
        {
            mStrengthenLv2.transform.localScale = new Vector3(1, 1, 1);
            mStrengthenLv3.transform.localScale = new Vector3(1, 1, 1);

            //属性1
            mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText3");
            mNumLabel3 = (int)(mainEquipTemplateData.Def + mainEquipTemplateData.AppDef * mainEquipmentData.GoodsLv);
            mLabelProperty1.text = string.Format("+{0}", mNumLabel3);
            mLabelPropertyWill1.text = string.Format("+{0}", mainEquipTemplateData.Def + mainEquipTemplateData.AppDef * mainEquipmentData.GoodsLv + mainEquipTemplateData.AppDef);
            
            //属性2
            mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText4");
            mNumLabel1 = (int)(mainEquipTemplateData.HP + mainEquipTemplateData.AppHP * mainEquipmentData.GoodsLv);
            mLabelProperty2.text = string.Format("+{0}", mNumLabel1);
            mLabelPropertyWill2.text = string.Format("+{0}", mainEquipTemplateData.HP + mainEquipTemplateData.AppHP * mainEquipmentData.GoodsLv + mainEquipTemplateData.AppHP);
        }
        else
        {
            Debug.LogError("装备类型异常");
        }

        if (this.mLabelLvUp != null)
        {
            this.mLabelLvUp.text = string.Format("Lv.{0}", mainEquipmentData.GoodsLv);
        }
        if (this.mLabelLvUpWill != null)
        {
            // The preview is always exactly one level above the stored level.
            this.mLabelLvUpWill.text = string.Format("Lv.{0}", mainEquipmentData.GoodsLv + 1);
        }
        // Cost is only updated when both the cost label and the table row exist. For example, star
        // 3 reads StrengthenStar3, while star 1 leaves the previous cost both in the field and on
        // the label.
        if (this.mLabelCose != null && EquipmentStrengthenDatas != null)
        {
            if (mainEquipmentData.EquipSTARlEVEL == 2)
            {
                mCoseGoldNum = EquipmentStrengthenDatas.StrengthenStar2;
            }
            else if (mainEquipmentData.EquipSTARlEVEL == 3)
            {
                mCoseGoldNum = EquipmentStrengthenDatas.StrengthenStar3;
            }
            else if (mainEquipmentData.EquipSTARlEVEL == 4)
            {
                mCoseGoldNum = EquipmentStrengthenDatas.StrengthenStar4;
            }
            else if (mainEquipmentData.EquipSTARlEVEL == 5)
            {
                mCoseGoldNum = EquipmentStrengthenDatas.StrengthenStar5;
            }
            mLabelCose.text = mCoseGoldNum.ToString();
        }
    }

    /// <summary>
    /// 强化成功的显示
    /// </summary>
    private void SetLabelUpShow()
    {
        // Re-fetches the instance and template each time so that the floating texts follow the
        // current selection.
        mMainEquipmentId = HRLogicEquipment.GetHRLogicEquipment().GetMainEquipmentId();
        PublicClass.EquipmentData mainequipmentData = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(mMainEquipmentId);

        if (mainequipmentData == null)
        {
            Debug.LogError("mMainEquipmentId异常 = " + mMainEquipmentId);
            return;
        }

        PublicClass.EquipmentData mainEquipTemplateData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mainequipmentData.EquipMainId);

        //显示飘浮字
        if (mainEquipTemplateData.AppHP * mNumMainLv > 0)
        {
            // Each floating text is the increment times the lv of the last step. For example, an
            // HP increment of 10 with a step of 2 puts "20" in place of {0}. A non-positive
            // product shows no text for that stat.
            HRSceneManager.GetInstance().AddUpFlyTextToList(string.Format("[b]{0}", PLocalization.Localize("UIEquipmentTipeSuitHP").Replace("{0}", (mainEquipTemplateData.AppHP * mNumMainLv).ToString())));
        }

        if (mainEquipTemplateData.AppAtk* mNumMainLv > 0)
        {
            HRSceneManager.GetInstance().AddUpFlyTextToList(string.Format("[b]{0}", PLocalization.Localize("UIEquipmentTipeSuitAtk").Replace("{0}", (mainEquipTemplateData.AppAtk* mNumMainLv).ToString())));
        }

        if (mainEquipTemplateData.AppDef * mNumMainLv > 0)
        {
            HRSceneManager.GetInstance().AddUpFlyTextToList(string.Format("[b]{0}", PLocalization.Localize("UIEquipmentTipeSuitDef").Replace("{0}", (mainEquipTemplateData.AppDef* mNumMainLv).ToString())));
        }

        if (mainEquipTemplateData.AppMagDef* mNumMainLv > 0)
        {
            HRSceneManager.GetInstance().AddUpFlyTextToList(string.Format("[b]{0}", PLocalization.Localize("UIEquipmentTipeSuitMagDef").Replace("{0}", (mainEquipTemplateData.AppMagDef* mNumMainLv).ToString())));
        }
    }

    //强化界面特效控制部分
    #region 强化界面特效控制部分
    private void BuildLabelLvUpShow1(int lv)
    {
        // Clones the hidden template label under the same parent with the same rotation, scale and
        // position, then makes the clone visible.
        GameObject ojc = UnityEngine.Object.Instantiate(this.mLabelLvUpShow.gameObject) as GameObject;
        ojc.name = "StrengthenLvShowWith";
        ojc.transform.parent = this.mLabelLvUpShow.transform.parent;
        ojc.transform.localEulerAngles = this.mLabelLvUpShow.transform.localEulerAngles;
        ojc.transform.localScale = this.mLabelLvUpShow.transform.localScale;
        ojc.transform.localPosition = this.mLabelLvUpShow.transform.localPosition;
        ojc.SetActive(true);

        if (this.mLabelLv != null)
        {
            // Adds the step's gain to the shown level, so 5 plus a step of 2 shows 7. The label
            // changes to "level/limit", where the limit is twice the main role's level, for
            // example "7/20" at role level 10.
            mMyLvUpShowNum += lv;

            this.mLabelLv.text = string.Format("{0}{1}{2}", mMyLvUpShowNum, "/", HRLogicRole.GetInstance().GetMainRoleData().Level*2);
        }

        // The ID and instance are read again; if the instance is missing, the method returns after
        // the clone and level label were already made.
        mMainEquipmentId = HRLogicEquipment.GetHRLogicEquipment().GetMainEquipmentId();
        PublicClass.EquipmentData mainEquipmentData = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(mMainEquipmentId);

        if (mainEquipmentData == null)
        {
            Debug.LogError("强化的id异常 = " + mMainEquipmentId);
            return;
        }

        PublicClass.EquipmentData mainEquipTemplateData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mainEquipmentData.EquipMainId);

        if (mainEquipTemplateData == null)
        {
            Debug.LogError("装备id异常 = " + mainEquipmentData.EquipMainId);
            return;
        }

        // The table row is looked up with the new shown level, so the cost below becomes the price
        // of the next step. A missing row returns before the stat rows, cost and level labels
        // change.
        PublicClass.EquipmentStrengthenData EquipmentStrengthenDatas = HRXmlEquipment.GetInstance().GetEquipmentStrengthenDataforID(mMyLvUpShowNum, mainEquipmentData.Place);

        if (EquipmentStrengthenDatas == null)
        {
            Debug.LogError("装备id异常 mMyLvUpShowNum = " + mMyLvUpShowNum);
            return;
        }

        // Same Place layout as InitData, except that every value uses mMyLvUpShowNum in place of
        // the stored GoodsLv. This keeps the rows in step with the animation.
        if (mainEquipTemplateData.Place == 1)
        {
            mStrengthenLv2.transform.localScale = new Vector3(1, 1, 1);
            mStrengthenLv3.transform.localScale = new Vector3(1, 1, 1);

            //属性1
            mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText2");
            mLabelProperty1.text = string.Format("+{0}", mainEquipTemplateData.MagDef + mainEquipTemplateData.AppMagDef * mMyLvUpShowNum);
            mLabelPropertyWill1.text = string.Format("+{0}", mainEquipTemplateData.MagDef + mainEquipTemplateData.AppMagDef * mMyLvUpShowNum + mainEquipTemplateData.AppMagDef);
            
            //属性2
            mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText4");
            mLabelProperty2.text = string.Format("+{0}", mainEquipTemplateData.HP + mainEquipTemplateData.AppHP * mMyLvUpShowNum);
            mLabelPropertyWill2.text = string.Format("+{0}", mainEquipTemplateData.HP + mainEquipTemplateData.AppHP * mMyLvUpShowNum + mainEquipTemplateData.AppHP);
        }
        else if (mainEquipTemplateData.Place == 2)
        {
            mStrengthenLv2.transform.localScale = new Vector3(1, 1, 1);
            mStrengthenLv3.transform.localScale = new Vector3(0.001f, 0.001f, 1);

            //属性1
            mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");
            mLabelProperty1.text = string.Format("+{0}", mainEquipTemplateData.HP + mainEquipTemplateData.AppHP * mMyLvUpShowNum);
            mLabelPropertyWill1.text = string.Format("+{0}", mainEquipTemplateData.HP + mainEquipTemplateData.AppHP * mMyLvUpShowNum + mainEquipTemplateData.AppHP);
            
            //属性2
            mLabelPropertyText2.text = string.Empty;
            mLabelProperty2.text = string.Empty;
            mLabelPropertyWill2.text = string.Empty;
        }
        else if (mainEquipTemplateData.Place == 3)
        {
            mStrengthenLv2.transform.localScale = new Vector3(1, 1, 1);
            mStrengthenLv3.transform.localScale = new Vector3(0.001f, 0.001f, 1);

            //属性1
            mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText1");
            mLabelProperty1.text = string.Format("+{0}", mainEquipTemplateData.Atk + mainEquipTemplateData.AppAtk * mMyLvUpShowNum);
            mLabelPropertyWill1.text = string.Format("+{0}", mainEquipTemplateData.Atk + mainEquipTemplateData.AppAtk * mMyLvUpShowNum + mainEquipTemplateData.AppAtk);
           
            //属性2
            mLabelPropertyText2.text = string.Empty;
            mLabelProperty2.text = string.Empty;
            mLabelPropertyWill2.text = string.Empty;
        }
        else if (mainEquipTemplateData.Place == 4)
        {
            mStrengthenLv2.transform.localScale = new Vector3(1, 1, 1);
            mStrengthenLv3.transform.localScale = new Vector3(1, 1, 1);

            //属性1
            mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText3");
            mLabelProperty1.text = string.Format("+{0}", mainEquipTemplateData.Def + mainEquipTemplateData.AppDef * mMyLvUpShowNum);
            mLabelPropertyWill1.text = string.Format("+{0}", mainEquipTemplateData.Def + mainEquipTemplateData.AppDef * mMyLvUpShowNum + mainEquipTemplateData.AppDef);
            
            //属性2
            mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText4");
            mLabelProperty2.text = string.Format("+{0}", mainEquipTemplateData.HP + mainEquipTemplateData.AppHP * mMyLvUpShowNum);
            mLabelPropertyWill2.text = string.Format("+{0}", mainEquipTemplateData.HP + mainEquipTemplateData.AppHP * mMyLvUpShowNum + mainEquipTemplateData.AppHP);
        }
        else
        {
            Debug.LogError("装备类型异常");
        }

        if (this.mLabelCose != null)
        {
            if (mainEquipmentData.EquipSTARlEVEL == 2)
            {
                mCoseGoldNum = EquipmentStrengthenDatas.StrengthenStar2;
            }
            else if (mainEquipmentData.EquipSTARlEVEL == 3)
            {
                mCoseGoldNum = EquipmentStrengthenDatas.StrengthenStar3;
            }
            else if (mainEquipmentData.EquipSTARlEVEL == 4)
            {
                mCoseGoldNum = EquipmentStrengthenDatas.StrengthenStar4;
            }
            else if (mainEquipmentData.EquipSTARlEVEL == 5)
            {
                mCoseGoldNum = EquipmentStrengthenDatas.StrengthenStar5;
            }
            mLabelCose.text = mCoseGoldNum.ToString();
        }

        if (this.mLabelLvUp != null)
        {
            // The current and preview labels follow the locally counted level and stay one apart.
            this.mLabelLvUp.text = string.Format("Lv.{0}", mMyLvUpShowNum);
        }
        
        if (this.mLabelLvUpWill != null)
        {
            this.mLabelLvUpWill.text = string.Format("Lv.{0}", mMyLvUpShowNum + 1);
        }
        
        UILabel GOLabel = ojc.GetComponent<UILabel>();

        // A gain of 1 or less shows only the localized gain line with the number. A larger gain
        // puts an extra localized line above it.
        if (lv <= 1)
        {
            if (GOLabel != null)
            {
                GOLabel.text = PLocalization.Localize("UIEquipmentStrengthenTextShow2").Replace("{0}", lv.ToString());
            }
        }
        else
        {
            if (GOLabel != null)
            {
                GOLabel.text = string.Format("{0}{1}{2}", PLocalization.Localize("UIEquipmentStrengthenTextShow1"), "\n", PLocalization.Localize("UIEquipmentStrengthenTextShow2").Replace("{0}", lv.ToString()));
            }
        }

        // The clone is destroyed after 1.5 seconds, so clones from different steps can briefly
        // overlap.
        UnityEngine.Object.Destroy(ojc, 1.5f);
        // Set last so that SetLabelUpShow, called right after this method, sizes its texts by this
        // step's gain.
        mNumMainLv = lv;
    }
    private void BuildLabelLvUpShow2(int lv)
    {
        // Effect clone placed at a fixed local offset of (100, 20) and tilted 10 degrees, ignoring
        // the template's own position.
        GameObject ojc = UnityEngine.Object.Instantiate(mSpriteLvUpShow.gameObject) as GameObject;
        ojc.name = "StrengthenLvShowWith";
        ojc.transform.parent = mSpriteLvUpShow.transform.parent;
        ojc.transform.localEulerAngles = new Vector3(0, 0, 10);
        ojc.transform.localScale =mSpriteLvUpShow.transform.localScale;
        ojc.transform.localPosition = new Vector3(100, 20, 0);
        ojc.SetActive(true);

        // Plays a sound clip with the two float settings shown; the clone is removed after 0.5
        // seconds.
        HRMusicManager.GetInstance().PlayVoice("zbqh", 1f, 0.3f);
        UnityEngine.Object.Destroy(ojc, 0.5f);
    }
    IEnumerator BuildLabelLvUpShow(int lv)
    {
        // The effect starts first, and the wait below matches the effect clone's 0.5-second
        // lifetime.
        BuildLabelLvUpShow2(lv);

        yield return new WaitForSeconds(0.5f);

        // The label and stat update and the floating texts come after the effect has gone, in that
        // order, because SetLabelUpShow relies on mNumMainLv being set here.
        BuildLabelLvUpShow1(lv);
        SetLabelUpShow();
    }

    IEnumerator BuildLabelLvUpShows()
    {
        // Blocks both strengthen buttons for the whole playback.
        mSignLvUpShowType = true;

        // One entry per automatic step. Each value is treated as that step's level gain.
        List<int> lists = HRLogicEquipment.GetHRLogicEquipment().GetReturnEquipmentStrengthenAutomaticListInt();

        if (lists.Count >= 1)
        {
            for (int i = 0; i < lists.Count; i++)
            {
                // Each entry runs its own one-second sequence, and the two-second spacing keeps
                // steps from overlapping. For example, three entries keep the lock for about six
                // seconds.
                StartCoroutine(BuildLabelLvUpShow(lists[i]));

                yield return new WaitForSeconds(2.0f);
            }
        }

        // With an empty list, the flag clears in the same frame it was set.
        mSignLvUpShowType = false;
    }
    IEnumerator BuildLabelLvUpShowGoTime()
    {
        yield return new WaitForSeconds(2.0f);

        // Clears the single-click lock two seconds after a single reply, which re-enables
        // BtnStrengthen.
        mSignLvUpShowTypeOne = false;
    }

    #endregion 
    #endregion 

    //界面处理区域
    #region 界面处理区域

    /// <summary>
    /// 处理按钮区域
    /// </summary>
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (this.DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }
        // Close ends the guide and sets the change-type flag on HRLogicMilitaryGeneral, then
        // destroys this scene and empties the shared floating-text queue.
        if (clickBtn.name.Equals("BtnClose"))
        {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetChangeType(true);
            GTSceneManager.GetInstance().DestoryScene(this);

            HRSceneManager.GetInstance().ClearUpFlyTextList();
        }

        //强化
        else if (clickBtn.name.Equals("BtnStrengthen"))
        {
            // A single strengthen needs both flags clear, so it cannot start during automatic
            // playback or while a previous single request is still locked.
            if (!mSignLvUpShowType && !mSignLvUpShowTypeOne)            //这个东西控制点击强化一次
            {
                mSignLvUpShowTypeOne = true;

                // Sends the cost computed by the latest InitData or BuildLabelLvUpShow1, together
                // with the callback name registered in RegisterMessage.
                HRLogicEquipment.GetHRLogicEquipment().SendEquipmentStrengthen(mCoseGoldNum, mMainEquipmentId, "ReturnEquipmentStrengthenFuntion");
            }
        }
        else if (clickBtn.name.Equals("BtnStrengthenAll"))//一键强化
        {
            // The automatic request checks only the playback flag, which is set once the reply
            // starts playing, not when the request is sent.
            if (!mSignLvUpShowType)
            {
                HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
                // Closes the guide shown on this button, then sends the automatic request with its
                // own callback name.
                HRLogicEquipment.GetHRLogicEquipment().SendEquipmentStrengthenAutomatic(mMainEquipmentId, "ReturnEquipmentStrengthenAutomaticFuntion");
            }
        }
    }
    #endregion 
}
