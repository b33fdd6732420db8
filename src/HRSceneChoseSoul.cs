/*
 * Lets the player pick which star levels, from 1 to 3, to include in a selection, using three
 * toggles backed by a list of chosen star numbers. On scene data init it finds the toggles and
 * label, loads the current selection from HRLogicSoulSystem, checks the matching toggles and sets
 * the select-all or cancel label. Every click first briefly enables a blocking collider and then
 * updates the list; a star level above the current item's Stars value is refused with a warning.
 * BtnSure hands the list to an open HRSceneSoulUpLevel and to HRLogicSoulSystem before closing the
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;
using Ionic.Zlib;

/// <summary>
/// 选择星数
/// </summary>
public class HRSceneChoseSoul : GTScene
{
    #region 控制类成员变量

    /// <summary>
    /// selected {1,2,3}
    /// </summary>
    private List<int> mListRuleStars = new List<int>();

    private UILabel mLabelChoseOrCancel;

    /// <summary>
    /// Filled in the fixed order 1, 2 and 3 stars, so index i holds the toggle for star i + 1;
    /// ChoseAllStars depends on this order.
    /// </summary>
    private List<UIToggle> mListUIToggle;

    public List<PublicClass.SoulSystemData> SoulSystemDataList = new List<PublicClass.SoulSystemData>();

    public HRSceneSoulUpLevel SceneSoulUpLevel;

    #endregion

    #region 视图类成员变量

    /// <summary>
    /// Kept disabled except during the 0.2 second window that ButtonOcclusion opens after each
    /// click.
    /// </summary>
    private BoxCollider mOcclusion;

    #endregion

    #region 生命周期函数

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        // Ends any ButtonOcclusion still waiting, so it does not touch the collider after the
        // scene is destroyed.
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

    #region 消息处理相关函数

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    #endregion

    #region OnInitXXX相关函数

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetMsgOverFlag(true);
        SetScenePath("UI/SoulSystem/PanelChoseSoul.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // SearchForGameObject must run first, because InitChoseSoulWindowInfo uses the toggle list
        // and label that it fills in.
        if (mUI != null)
        {
            SearchForGameObject();
            InitChoseSoulWindowInfo();
        }
        else
        {
            if (DebugLogSwitch.Equals(true))
                Debug.LogError("mUI is null");
        }
    }

    #endregion

    #region click响应函数

    private void DealClickUIButton(GameObject btn)
    {
        // Started for every button, including BtnClose and BtnSure, before the button name is
        // checked.
        StartCoroutine(ButtonOcclusion());

        if (btn.name.Equals("BtnClose"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (btn.name.Equals("BtnChose1Star"))
        {
            AddOrRemoveBtnChoseToList(btn, 1);
            
            SetLabelChoseOrCancelText();
        }
        else if (btn.name.Equals("BtnChose2Star"))
        {
            // The star limit comes from the XML rule data of the Id stored in
            // HRLogicSoulSystem.GetIdOnly. For example, with Stars 1 this branch shows the warning
            // and unchecks the toggle, and the list stays unchanged.
            if (HRXmlSoulSystem.GetInstance().GetRuleAttriDataByIdOnly(HRLogicSoulSystem.GetInstance().GetIdOnly).Stars < 2)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulSystemError2"));
                btn.GetComponent<UIToggle>().value = false;
            }
            else
            {
                AddOrRemoveBtnChoseToList(btn, 2);

                SetLabelChoseOrCancelText();
            }
        }
        else if (btn.name.Equals("BtnChose3Star"))
        {
            if (HRXmlSoulSystem.GetInstance().GetRuleAttriDataByIdOnly(HRLogicSoulSystem.GetInstance().GetIdOnly).Stars < 3)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulSystemError2"));
                btn.GetComponent<UIToggle>().value = false;
            }
            else
            {
                AddOrRemoveBtnChoseToList(btn, 3);

                SetLabelChoseOrCancelText();
            }
        }
        else if (btn.name.Equals("BtnChoseOrCancel"))
        {
            // Three or more entries count as all selected and are cleared. Otherwise stars up to
            // min(Stars, 3) are selected; for example, Stars 2 checks toggles 1 and 2 and lists 1
            // and 2, and the label stays on select all because the count is still below 3.
            if (mListRuleStars.Count >= 3)
            {
                NoChoseAllStars();
                SetLabelChoseOrCancelText();
            }
            else
            {
                if (HRXmlSoulSystem.GetInstance().GetRuleAttriDataByIdOnly(HRLogicSoulSystem.GetInstance().GetIdOnly).Stars < 4)
                    ChoseAllStars(HRXmlSoulSystem.GetInstance().GetRuleAttriDataByIdOnly(HRLogicSoulSystem.GetInstance().GetIdOnly).Stars);
                else
                    ChoseAllStars(3);

                SetLabelChoseOrCancelText();
            }
        }
        else if (btn.name.Equals("BtnSure"))
        {
            // The up-level scene gets the list before it is stored in HRLogicSoulSystem and before
            // this scene is destroyed.
            ChangeSelectedRulesList();
            HRLogicSoulSystem.GetInstance().SetListHitRuleStars(mListRuleStars);
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    #endregion

    #region 自定义函数
    /// <summary>
    /// 把「选择规则页面」的数据传送到「魂魄升级页面」
    /// </summary>
    private void ChangeSelectedRulesList()
    {
        // When the lookup yields null, the send below is skipped and only HRLogicSoulSystem
        // receives the list.
        SceneSoulUpLevel = (HRSceneSoulUpLevel)GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneSoulUpLevel));

        if(SceneSoulUpLevel != null)
        {
            SceneSoulUpLevel.ReturnSceneChoseRuleNoticeData(mListRuleStars);
        }
    }

    private void SearchForGameObject()
    {
        SoulSystemDataList.Reverse();
        
        mOcclusion = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "PanelShow/SpriteLine");
        // Starts disabled so clicks get through until ButtonOcclusion enables it.
        mOcclusion.enabled = false;

        mLabelChoseOrCancel = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelShow/BtnChoseOrCancel/LabelChoseOrCancel");

        UIToggle btn1Star = PublicFunction.GetComponentByLocalPath<UIToggle>(mUI, "PanelShow/GroupOneStar/BtnChose1Star");
        UIToggle btn2Star = PublicFunction.GetComponentByLocalPath<UIToggle>(mUI, "PanelShow/GroupTwoStar/BtnChose2Star");
        UIToggle btn3Star = PublicFunction.GetComponentByLocalPath<UIToggle>(mUI, "PanelShow/GroupThreeStar/BtnChose3Star");

        mListUIToggle = new List<UIToggle>();
        mListUIToggle.Add(btn1Star);
        mListUIToggle.Add(btn2Star);
        mListUIToggle.Add(btn3Star);
    }

    private void InitChoseSoulWindowInfo()
    {
        // This is a copy of the list held by HRLogicSoulSystem, so edits here change the shared
        // selection only when BtnSure is pressed.
        mListRuleStars = HRLogicSoulSystem.GetInstance().GetListHitRuleStars();
        
        SetToggleActive();

        SetLabelChoseOrCancelText();
    }

    /// <summary>
    /// 根据选择规则页面传过来的星数，给toggle激活
    /// </summary>
    private void SetToggleActive()
    {
        for (int i = 0; i < mListUIToggle.Count; i++)
        {
            UIToggle tempToggle = mListUIToggle[i];

            // Toggles are only ever switched on here; a toggle whose star is not listed keeps the
            // value it had in the prefab.
            if (tempToggle.name.Equals("BtnChose1Star") && mListRuleStars.Contains(1))
            {
                tempToggle.value = true;
            }
            else if (tempToggle.name.Equals("BtnChose2Star") && mListRuleStars.Contains(2))
            {
                tempToggle.value = true;
            }
            else if (tempToggle.name.Equals("BtnChose3Star") && mListRuleStars.Contains(3))
            {
                tempToggle.value = true;
            }
        }
    }

    private void AddOrRemoveBtnChoseToList(GameObject obj, int star)
    {
        if (obj == null)
        {
            return;
        }

        UIToggle _toggle = obj.GetComponent<UIToggle>();

        if (_toggle == null)
        {
            return;
        }

        // The toggle's value is read after the click has changed it. A checked toggle whose star
        // is missing adds the star; every other case removes it, and List.Remove does nothing when
        // the star is absent.
        if (_toggle.value && !mListRuleStars.Contains(star))
        {
            mListRuleStars.Add(star);
        }
        else
        {
            mListRuleStars.Remove(star);
        }
    }

    private void NoChoseAllStars()
    {
        for (int i = 0; i < mListUIToggle.Count; i++)
        {
            UIToggle toggle = mListUIToggle[i];

            toggle.value = false;
        }

        mListRuleStars.Clear();
    }

    private void ChoseAllStars(int star)
    {
        // star must not exceed mListUIToggle.Count, which is 3; the BtnChoseOrCancel branch caps
        // it at 3.
        for (int i = 0; i < star; i++)
        {
            UIToggle toggle = mListUIToggle[i];

            toggle.value = true;
        }

        // Adds stars 1 through star, for example 1, 2 and 3 when star is 3, skipping any already
        // present.
        for (int i = 1; i < star + 1; i++ )
        {
            if (!mListRuleStars.Contains(i))
            {
                 mListRuleStars.Add(i);
            }
        }
        
    }

    private void SetLabelChoseOrCancelText()
    {
        if(mLabelChoseOrCancel != null)
        {
            // The same threshold of three that BtnChoseOrCancel uses to decide between clearing
            // and selecting all.
            if(mListRuleStars.Count >= 3)
            {
                mLabelChoseOrCancel.text = PLocalization.Localize("UIChooseSoulLabelBtnCancelChose");
            }
            else
            {
                mLabelChoseOrCancel.text = PLocalization.Localize("UIChooseSoulLabelBtnChoseAll");
            }
        }
    }
    private IEnumerator ButtonOcclusion()
    {
        mOcclusion.enabled = true;
        // The collider blocks input for 0.2 seconds after each click.
        yield return new WaitForSeconds(0.2f);
        mOcclusion.enabled = false;
    }

    #endregion
}
