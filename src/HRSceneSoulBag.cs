/*
 * Builds the bag list screen. It reads every soul entry in the bag from HRLogicSoulSystem, sets up
 * the shared main UI (count text, top tabs, bottom buttons, scroll bar) and passes the count to a
 * JALTENORWrapContent, which calls UpdateItem with a row object and an index. UpdateItem fills the
 * row and renames it and its button parent to the entry's Id; DealClickUIButton later parses that
 * name back into an Id, so the rename is what links a clicked row to its data. An upgrade click
 * stores the Id in HRLogicSoulSystem.GetIdOnly for the star selection screen, and at level 50 or
 * more it shows a warning instead of opening HRSceneSoulUpLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;
using System;
using Ionic.Zlib; // 压缩包

/// <summary>
/// MsgId: 魄系统之祭魂魄包
/// </summary>
public class HRSceneSoulBag : GTScene
{
    #region 控制类成员变量

    /// <summary>
    /// Snapshot taken in InitData; UpdateItem reads it by index, so its order is the order of the
    /// rows.
    /// </summary>
    private List<PublicClass.SoulSystemData> mSoulBagDataList = new List<PublicClass.SoulSystemData>();
    
    #endregion

    #region 视图类成员变量

    private GameObject mItem;
    private JALTENORWrapContent mJALTENORWrapContent;

    #endregion


    #region 生命周期函数

    protected override void OnStart()
    {
        base.OnStart();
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

        SetScenePath("UI/SoulSystem/PanelSoulBag.prefab");
    }

    protected override void OnInitMsgData()
    {
        RegisterMessage();
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            InitData();
        }
    }

    #endregion

    #region 消息监听相关函数

    private void RegisterMessage()
    {

    }

    #endregion

    #region click响应函数

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        if (click.name.Equals("BtnUpgrade"))
        {
            int _soulSystemId = 0; 

            // The Id comes from the name UpdateItem gave the parent. A non-numeric name does
            // nothing, while a parent named 1024 stores Id 1024.
            if(int.TryParse(click.transform.parent.name, out _soulSystemId))
            {
                //让id全局化，上个界面选择星星的时候用
                HRLogicSoulSystem.GetInstance().GetIdOnly = _soulSystemId;

                // A null result is treated as below the level limit, so the upgrade scene opens.
                var _temp = HRLogicSoulSystem.GetInstance().GetDicSoulSystemData(_soulSystemId);

                if (_temp != null && _temp.Lv >= 50)     //满级，再升级不跳转
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulUpLevelLabelDevourRulePrompt2"));
                }
                else//升级
                    HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulUpLevel), PANELTYPE.PanelBoxNoEffect, true, null, true);
            }
        }
        else if (click.name.Equals("BtnSprite"))
        {
            // Unlike the TryParse above, int.Parse throws FormatException when the parent name is
            // not numeric.
            int _soulSystemId = int.Parse(click.transform.parent.name);

            HRLogicSoulSystem.GetInstance().OpenSoulInformationView(PublicClass.OPENSOULINFOWAY.FromSoulBag, _soulSystemId);
        }
    }

    /// <summary>
    /// 魄包_装备
    /// </summary>
    /// <param name="click"></param>
    private void DealClickEquip(GameObject click)
    {
        // The argument is ignored; the method has the shape of a tab callback so it can be stored
        // in LabButtonData.ClickCallback.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulReplacing), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    /// <summary>
    /// 魄包_证道
    /// </summary>
    /// <param name="click"></param>
    private void DealClickClifford(GameObject click)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulClifford), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    #endregion

    #region 自定义函数

    // 初始化魂的具体数据
    private void InitData()
    {
        //从背包中拿到所有的魂魄数据
        mSoulBagDataList = HRLogicSoulSystem.GetInstance().GetAllListSoulSystemDataInBag();            

        //控制主界面UI
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        // Localized prefix followed by count and "/150"; for example, 37 entries give the prefix
        // plus "37/150".
        HRLogicMainUI.GetInstance().SetBottomTextState(PLocalization.Localize("UIShopLabelToken") + mSoulBagDataList.Count.ToString()  + "/150");
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);

        UIScrollView _scrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelList");
        HRLogicMainUI.GetInstance().SetScrollBarState(_scrollView);

        HRLogicMainUI.GetInstance().SetTopLineState(true);        
        HRLogicMainUI.GetInstance().SetTopTitleState(); //设置顶部背景图片和标题文字  

        //设置顶部的三个分支按钮
        List<PublicClass.LabButtonData> buttonList = new List<PublicClass.LabButtonData>();

        PublicClass.LabButtonData labData1 = new PublicClass.LabButtonData();        
        labData1.BtnType = JALTENORImageButton.BTNTYPE.Normal;        
        labData1.ClickCallback = DealClickClifford;
        labData1.BtnName = PLocalization.Localize("UISoulClifford");      //证道

        PublicClass.LabButtonData labData2 = new PublicClass.LabButtonData();        
        labData2.BtnType = JALTENORImageButton.BTNTYPE.Normal;        
        labData2.ClickCallback = DealClickEquip;
        labData2.BtnName = PLocalization.Localize("UISoulReplacing");     //装备

        PublicClass.LabButtonData labData3 = new PublicClass.LabButtonData();        
        labData3.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        // The bag tab routes to the same handler as the rows, so anything it forwards goes through
        // the same name checks.
        labData3.ClickCallback = DealClickUIButton;
        labData3.BtnName = PLocalization.Localize("UISoulBag");           //魄包

        buttonList.Add(labData1);
        buttonList.Add(labData2);
        buttonList.Add(labData3);

        HRLogicMainUI.GetInstance().SetTopButtonState(buttonList);

        // The left, right and center bottom buttons also route to DealClickUIButton.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, PLocalization.Localize("UISoulUpLevel2"), DealClickUIButton);
       
        //显示主场景UI
        HRLogicMainUI.GetInstance().ShowPublicScene();
        
        //魄包初始化
        mItem = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelList/Items/Item").gameObject;
        mJALTENORWrapContent = mItem.transform.parent.GetComponent<JALTENORWrapContent>();        
        // maxNum comes from the same list that UpdateItem indexes into, so they agree in length as
        // long as mSoulBagDataList is not replaced.
        mJALTENORWrapContent.maxNum = mSoulBagDataList.Count;
        mJALTENORWrapContent.clickCallback = DealClickUIButton;
        mJALTENORWrapContent.updateItemCallback = UpdateItem;
        mJALTENORWrapContent.Reset();
    }

    // 触发updateItemCalbback之后更新每一个魂的数据
    private void UpdateItem(GameObject item, int index)
    {
        //获取当前Item的对应数据
        PublicClass.SoulSystemData _dataCurrentItem = mSoulBagDataList[index];
        // Looked up by the entry's Id, not its RuleId, and used below without a null check.
        PublicClass.XmlRuleAttributeData _itemCurrentXmlRuleData = HRXmlSoulSystem.GetInstance().GetRuleAttriDataByIdOnly(_dataCurrentItem.Id);

        //获取控件脚本
        UISprite _spriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon");
        UISprite _spriteType = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteType");
        UILabel _labelName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
        UILabel _labelDescription = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelDescription");
        UILabel _labelWhoGeneral = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelUse");
        UILabel _labelStarNum = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteStar/LabelStar");
        UILabel _labelLevelNum = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteIcon/LabelLevel");
        UILabel _labelSoulEnergy = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteType/Label");

        BoxCollider[] _boxColliders = item.GetComponentsInChildren<BoxCollider>();

        //获取逻辑数据
        GameObject click = null;

        // Finds the collider named BtnSprite and keeps its parent; if there are several, the last
        // one wins, and if there are none, click stays null.
        for (int i = 0; i < _boxColliders.Length; i++ )
        {
            if (_boxColliders[i].name == "BtnSprite")
            {
                click = _boxColliders[i].transform.parent.gameObject;
            }
        }

        if (_spriteIcon != null)
        {
            // The icon uses RuleId together with the XML ImageId. Renaming BtnSprite's parent to
            // the Id is what lets the BtnSprite branch parse it.
            HRSceneManager.GetInstance().SetPublicIconImage(_dataCurrentItem.RuleId, _spriteIcon, _itemCurrentXmlRuleData.ImageId);  
       
            //name赋值为soulSystemId
            click.name = _dataCurrentItem.Id.ToString();
        }

        if (_labelName != null)
        {
            _labelName.text = _itemCurrentXmlRuleData.Name;
        }

        if (_labelLevelNum != null)
        {
            // The level number is inserted into a localized format string.
            _labelLevelNum.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), _dataCurrentItem.Level);
        }

        if (_labelStarNum != null)
        {
            _labelStarNum.text = _dataCurrentItem.Stars.ToString();
        }
        
        if (_labelWhoGeneral != null)
        {
            // Cleared first because rows are reused; without this, a row might keep the name of
            // the general shown for its previous entry.
            _labelWhoGeneral.text = string.Empty;

            //武将不空才执行
            if (_dataCurrentItem.MilitaryId > 0)
            {
                // Looked up only for a positive MilitaryId; the label is filled only when a
                // general with a non-empty name is found.
                PublicClass.MilitaryGeneralData _temp = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(_dataCurrentItem.MilitaryId);

                if (DebugLogSwitch.Equals(true))
                {
                    Debug.LogError("证道Id： " + _dataCurrentItem.Id + " + MilitaryId: " + _dataCurrentItem.MilitaryId + " + 武将名称： " + (_temp != null ? _temp.Name : string.Empty));
                }

                if (_temp != null && !string.IsNullOrEmpty(_temp.Name))
                {
                    _labelWhoGeneral.text = string.Format(PLocalization.Localize("UISoulBagLabelEquipToWho"), _temp.Name);     //装备于：xxx
                }
            }
            
        }

        if (_labelDescription != null)
        {            
            string _currentAttriDescription = HRXmlSoulSystem.GetInstance().GetRuleAttriDescriptionByAttriId(_itemCurrentXmlRuleData.AttriId);

            // With no description, the localized experience label is used with its full-width
            // colon removed, so the text reads that label, then "+", then AttriValue.
            if (string.IsNullOrEmpty(_currentAttriDescription))
            {
                _currentAttriDescription = PLocalization.Localize("UISoulInformationLabelExp").Replace("：", string.Empty);
            }

            _labelDescription.text = _currentAttriDescription + "+" + _itemCurrentXmlRuleData.AttriValue.ToString();
        }
        
        if (_spriteType != null && _labelSoulEnergy != null)
        {
            // The value 17 is passed as given.
            HRSceneManager.GetInstance().SetPublicIconType(_spriteType, _labelSoulEnergy, 17);
        }

        // BtnUpgrade reads its parent's name as the Id, so this rename supplies the Id whenever
        // that parent is the row itself.
        item.name = _dataCurrentItem.Id.ToString();         
      
    }
    #endregion
}
