/*
 * Runs the treasure-dig panel, loaded from a fixed prefab path. OnInitMsgData registers three
 * notification names and asks the mystery-shop logic for the panel's start data; the matching
 * reply only marks the message stage done. OnInitSceneData sets up the shared main UI bars, fills
 * the count and time labels, and routes clicks from the active colliders to DealClickUIButton. The
 * dig buttons check gold, free tries and bag space before sending a dig request, and ReturnDig
 * turns the shop logic's treasure list into reward rows for a gift popup. The gold or free-try
 * label is rebuilt every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PublicClass;
using ZalveFen;

public class HRScenUnchartenTreaure : GTScene
{		     	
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
        this.StopAllCoroutines();
    }
	protected override void OnUpdate()
	{
		base.OnUpdate();
        // Called every frame, so the free-try text and gold icon follow any change in GetFreeTime
        // without another refresh call; each call also repeats the two path lookups.
        RefashGoldLable();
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
        // The base handling runs first; then the click is routed by the clicked object's name.
        DealClickUIButton(click);
	}
    protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/MysteryShop/PanelUnchartedTreasure.prefab");
	}
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        // The request goes out after RegisterMessage so its reply name already has an observer;
        // the reply reaches ReturnUnchartedTreasureInit.
        HRLogicMysteryShop.GetInstance().SendUnchartedTreasureInit("ReturnUnchartedTreasureInit");
    }
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // Runs before the null check below, and its UnchartenInit step already reads labels under
        // mUI.
        InitXmlData(mUI);

        //初始化按钮送事件
        if (mUI != null)
        {
            // Without the includeInactive argument Unity returns colliders on active objects only,
            // so buttons hidden at this point get no click handler.
            BoxCollider[] temp = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider btncol in temp)
            {
                UIEventListener uil = UIEventListener.Get(btncol.gameObject);
                // Assigning rather than adding replaces any click handler already on that
                // listener.
                uil.onClick = ClickUIButton;
            }
        }
    }
    #region 数据处理

    private void RegisterMessage()
    {
        // Each registered name matches a private handler method of the same name below.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUnchartedTreasureInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnDig");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGiftShow");
    }

    private void ReturnUnchartedTreasureInit(Notification ev)
    {
        // Only marks the message stage as finished; nothing from the reply is read here.
        SetMsgOverFlag(true);
    }

    //返回挖宝信息
    private void ReturnDig(Notification ev)
    {
        ResultData resuleData = ev.data as ResultData;
        // A Result of 0 takes the success path; any other value does nothing.
        if (resuleData.Result == 0)
        {
            //获取道具名字 物品名字 历史记录
            List<IndianaDataTen> TempList = HRLogicMysteryShop.GetInstance().GetListTreasure();
            List<PublicRewardData> ListTemp = new List<PublicRewardData>();
            ListTemp.Clear();
            for (int i = 0; i < TempList.Count; i++)
            {
                PublicRewardData DataTemp = new PublicRewardData();
                // The tips type picks the table that supplies name and quality: Equipment and
                // Treasure both read equipment data, Fashion reads fashion data with EquipQualevel
                // as its level, and any other type leaves Name and Level at their defaults.
                TIPSTYPE TempTypes = HRLogicTips.GetInstance().GetTipsTypeforID(TempList[i].Propsid);
                if (TIPSTYPE.Equipment == TempTypes)
                {
                    EquipmentData TempData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(TempList[i].Propsid);
                    DataTemp.Level = TempData.Quality;
                    DataTemp.Name = TempData.EquipName;
                }
                else if (TIPSTYPE.Generals == TempTypes)
                {
                    MilitaryGeneralData TempData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(TempList[i].Propsid);
                    DataTemp.Name = TempData.Name;
                    DataTemp.Level = TempData.Quality;
                }
                else if (TIPSTYPE.Props == TempTypes)
                {
                    PropsData TempData = HRXmlProps.GetInstance().GetPropsDataForID(TempList[i].Propsid);
                    DataTemp.Level = TempData.Quality;
                    DataTemp.Name = TempData.Name;
                }
                else if (TIPSTYPE.Treasure == TempTypes)
                {
                    EquipmentData TemdData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(TempList[i].Propsid);
                    DataTemp.Name = TemdData.EquipName;
                    DataTemp.Level = TemdData.Quality;
                }
                else if (TIPSTYPE.Fashion == TempTypes)
                {
                    FashionData Temp = HRXmlEquipment.GetInstance().GetFashionDataforID(TempList[i].Propsid);
                    DataTemp.Name = Temp.Fashion;
                    DataTemp.Level = Temp.EquipQualevel;
                }
                DataTemp.Id = TempList[i].Propsid;
                DataTemp.ImageId = TempList[i].Iconid;
                // Each list entry counts as one item, so the same prop dug twice gives two rows
                // rather than one row of 2.
                DataTemp.Num = 1;
                ListTemp.Add(DataTemp);
            }

            // The gift scene is opened first, and its list and flag are set on the returned
            // component afterwards.
            GTScene ShowScene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIndiandTenGift), PANELTYPE.PanelBoxNoEffect, true);
            HRSceneIndiandTenGift ScenControllertwo = ShowScene.GetComponent<HRSceneIndiandTenGift>();
            ScenControllertwo.mList = ListTemp;
            ScenControllertwo.mListBool = 2;
        }

    }

    //物品预览信息
    private void ReturnGiftShow(Notification ev)
    {
        ResultData resuleData = ev.data as ResultData;
        if (resuleData.Result == 0)
        {
            // Only opens the preview scene; no data from the reply is passed to it.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneLookGift), PANELTYPE.PanelBoxNoEffect, true);
        }
    }

	#endregion
    #region SceneDataInit

	#endregion

    #region 私有函数
    private void DealClickUIButton(GameObject click)
    {
		if (DebugLogSwitch)
		{
			Debug.Log("Click="+click.name);
		}
        // Buttons are matched by GameObject name, so renaming an object in the prefab cuts it off
        // from its action.
        if (click.name.Equals("BtnDigOnce"))
        {
            // The gold check is 20 for one dig and 100 for five, 20 per dig; a single dig skips it
            // while free tries remain.
            if (HRLogicMysteryShop.GetInstance().GetFreeTime() != 0 || HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(20))
            {
                // If the bag is full no request is sent, and this code shows no message.
                if (!HRSceneManager.GetInstance().JudgeBagIfFullByData())
                    HRLogicMysteryShop.GetInstance().SendDigtreasure("ReturnDig", 1);
            }
        }
        else if (click.name.Equals("BtnDigFive"))
        {
            // The five-dig has no free-try branch and always needs the gold check to pass.
            if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(100))
            {
                if (!HRSceneManager.GetInstance().JudgeBagIfFullByData())
                    HRLogicMysteryShop.GetInstance().SendDigtreasure("ReturnDig", 5);
            }
        }
        else if (click.name.Equals("BtnGiftLook"))
        {
            // The preview request is sent without any gold or bag check.
            HRLogicMysteryShop.GetInstance().SendDigtreasureShow("ReturnGiftShow");
        }
    }

    //初始化界面
    private void InitXmlData(GameObject ui)
    {
        // Sets up the shared main UI for a popup-style panel: chat, mail, bottom bar, arrows and
        // top line are hidden and the dark background is shown.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);//关闭底部接口
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(false);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        HRLogicMainUI.GetInstance().SetTopTitleState(string.Empty);
        HRLogicMainUI.GetInstance().SetBottomTextState(string.Empty);
        // The left bottom button opens HRSceneReward and the right one goes home, through the two
        // click methods at the end of this class.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true,true,"btn_130_n",this.ClickBtnLeftState);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", this.ClickBtnRightState);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);        
        HRLogicMainUI.GetInstance().ShowPublicScene();
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
        // Runs last, after the shared bars are set up.
        UnchartenInit();
    }

    //寻宝信息
    private void UnchartenInit()
    {
        UILabel LabelNum = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelBg/Centerdown/LabelNum");
        UILabel LabelTime = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelBg/Centerdown/LabelTime");
        // The template's {0} becomes GetAllNum minus GetFreeTime; for example, 5 and 2 give "3".
        LabelNum.text = PLocalization.Localize("UITOPTitle9").Replace("{0}", (HRLogicMysteryShop.GetInstance().GetAllNum() - HRLogicMysteryShop.GetInstance().GetFreeTime()).ToString());
        // The time text is shown exactly as the shop logic returns it.
        LabelTime.text = HRLogicMysteryShop.GetInstance().GetFastTime();

        RefashGoldLable();
        
    }
    //刷新底部元宝Lable
    private void RefashGoldLable()
    {
        UILabel LabelPay = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelBg/Centerbotton/LabelGold");
        UISprite SpritePay = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelBg/Centerbotton/SpriteGold");
        // With free tries left, the label shows the free count (3 fills {0} with "3"), the gold
        // sprite is hidden and the label moves to x −150; with none, it shows fixed text next to
        // the sprite at x −121.
        if (HRLogicMysteryShop.GetInstance().GetFreeTime() != 0)
        {
            LabelPay.text = PLocalization.Localize("UIArmyCorpDuplicate50").Replace("{0}", HRLogicMysteryShop.GetInstance().GetFreeTime().ToString());
            SpritePay.enabled = false;
            LabelPay.transform.localPosition = new Vector3(-150, 48, 0);
        }
        else
        {
            LabelPay.text = PLocalization.Localize("UIArmyCorpDuplicate46");
            SpritePay.enabled = true;
            LabelPay.transform.localPosition = new Vector3(-121, 48, 0);
        }
    }

    /// <summary>
    /// 先默认写详细页面 回到神秘商店
    /// </summary>
    /// <param name="click"></param>
    private void ClickBtnLeftState(GameObject click)
    {
        // Opens HRSceneReward as a box panel with no effect.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReward), PANELTYPE.PanelBoxNoEffect, true);
    }

    /// <summary>
    /// 回到主界面
    /// </summary>
    /// <param name="click"></param>
    private void ClickBtnRightState(GameObject click)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true);
        // The home refresh notification is posted after the home scene is shown, so its observers
        // refresh the new home view.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }
    #endregion
}
