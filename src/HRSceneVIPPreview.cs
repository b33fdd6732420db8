/*
 * Preview dialog listing the entries of a gift pack. The caller sets GiftInfo; OnInitSceneData
 * passes mUI to InitData, which writes the pack name into the title and gives the entry count to a
 * JALTENORWrapContent list. The list calls IntiData with an item object and its index to fill
 * name, count, description and icons, and passes clicks to DealClickUIButton. Entries with ID
 * 20000 or above come from the props table, lower IDs from the equipment table. BtnClose and
 * BtnEnter both close the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
#pragma warning disable 414

public class HRSceneVIPPreview : GTScene {

    /// <summary>
    /// Must be filled before OnInitSceneData runs, because InitData reads its name and entry list
    /// there.
    /// </summary>
    public PublicClass.ShopGiftXmlInfo GiftInfo = new PublicClass.ShopGiftXmlInfo();
    /// <summary>
    /// Replaced by GiftInfo.GiftInfoList in InitData; IntiData indexes into it.
    /// </summary>
    private List<PublicClass.ShopGiftXmlInfo.GiftInfo> GiftInfoList = new List<PublicClass.ShopGiftXmlInfo.GiftInfo>();

    public HRSceneVIPPreview()
    {

    }

    //初始化
    protected override  void OnStart()
    {
        base.OnStart();
    }
	
	protected override  void OnOnDestroy()
	{
		base.OnOnDestroy();
		StopAllCoroutines();
	}
	
	protected override  void OnUpdate()
	{
		base.OnUpdate();
	}
	
	protected override  void OnLateUpdate()
	{
		base.OnLateUpdate();
	}
	
	protected override  void OnSecondUpdate()
	{
		base.OnSecondUpdate();
	}
	
	protected override  void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
        DealClickUIButton(click);
	}
	protected override  void OnRefreshData()
	{
		base.OnRefreshData();
	}

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Shop/PanelVIPPreview.prefab");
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
            // Runs only when the prefab's UI object exists; without it the list is never set up.
            InitData(mUI);
        }
    }
    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegisterMessage()
    {
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData(GameObject ui)
    {
        // The path "PanelShow/Items" must exist and hold a JALTENORWrapContent. Otherwise this throws.
        GameObject gameobject = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelShow/Items").gameObject;
        // The title replaces {0} in the localized string with GiftName.
        UILabel labelLv = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelBack/LabelLv");
        labelLv.text = PLocalization.Localize("UIShopPacksLabelName").Replace("{0}", GiftInfo.GiftName);
        GiftInfoList = GiftInfo.GiftInfoList;
        JALTENORWrapContent wrap = gameobject.GetComponent<JALTENORWrapContent>();
        wrap.first = 0;
        // maxNum is the entry count of the same list that IntiData indexes by position.
        wrap.maxNum = GiftInfo.GiftInfoList.Count;
        // IntiData fills the item objects handed to it. List clicks go to the same
        // DealClickUIButton that handles the panel buttons.
        wrap.updateItemCallback = IntiData;
        wrap.clickCallback = DealClickUIButton;
        wrap.Reset(false, true);
    }
    /// <summary>
    /// 初始化每一項大禮包內容
    /// </summary>
    private void IntiData(GameObject item, int index)
    {
        UILabel LabelName = null;    //名称
        UILabel LabelNum = null;    //数量
        UILabel LabelExplanation = null; // 解釋
        UISprite SpriteMain = null;    //主Icon
        UISprite SpriteQuality = null;    //副Icon
        UISprite SpriteCamp = null;    //阵营
        UISprite SpriteType = null;    //类型


        // Children are found by exact name, inactive ones included. A name that is absent leaves
        // its local null.
        UILabel[] labels = item.GetComponentsInChildren<UILabel>(true);
        foreach (UILabel label in labels)
        {
            if (label.name == "LabelName")
            {
                LabelName = label;
            }
            else if (label.name == "LabelNum")
            {
                LabelNum = label;
            }
            else if (label.name == "LabelExplanation")
            {
                LabelExplanation = label;
            }
        }

        UISprite[] sprites = item.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite sprite in sprites)
        {
            if (sprite.name == "SpriteMain")
            {
                SpriteMain = sprite;
            }
            else if (sprite.name == "SpriteQuality")
            {
                SpriteQuality = sprite;
            }
            else if (sprite.name == "SpriteCamp")
            {
                SpriteCamp = sprite;
            }
            else if (sprite.name == "SpriteType")
            {
                SpriteType = sprite;
            }
        }
        // LabelNum is set for any entry. Name, description and icons change only when the table
        // lookup returns data; otherwise they keep what the item already showed.
        if (GiftInfoList != null)
        {
            PublicClass.ShopGiftXmlInfo.GiftInfo gf = GiftInfoList[index];
            LabelNum.text = PLocalization.Localize("UIShopPacksLabelNum").Replace("{0}", gf.Num.ToString());
            // IDs of 20000 and up are read from the props table, lower IDs from the equipment
            // table.
            if (gf.ID >= 20000)
            {
                PublicClass.PropsData propsdate = HRXmlProps.GetInstance().GetPropsDataForID(gf.ID);
                if (propsdate != null)
                {
                    // Props use icon type 1 on both the camp and type sprites.
                    HRLogicBag.GetHRLogicBag().SetSmallIconType(SpriteCamp, 1);
                    HRSceneManager.GetInstance().SetPublicIconType(SpriteType, 1);
                    LabelName.text = propsdate.Name;
                    HRSceneManager.GetInstance().SetPublicLabelColor(LabelName, propsdate.Quality);
                    LabelExplanation.text = propsdate.Depict;
                    HRSceneManager.GetInstance().SetPublicIconImage(propsdate.ItemID, SpriteMain, propsdate.IconID, SpriteQuality, propsdate.Quality,true);
                    // The main icon at depth 4 is drawn over the quality frame at depth 3.
                    SpriteMain.depth = 4;
                    SpriteQuality.depth = 3;
                }
            }
            else
            {
                PublicClass.EquipmentData equipdate = HRXmlEquipment.GetInstance().GetEquipmentDataforID(gf.ID);
                if (equipdate != null)
                {
                    // Place 1 to 6 maps to icon type 10 + Place, so Place 3 gives 13 on both
                    // sprites. Any other Place leaves both sprites unchanged.
                    switch (equipdate.Place)
                    {
                        case 1:
                            HRLogicBag.GetHRLogicBag().SetSmallIconType(SpriteCamp, 11);
                            HRSceneManager.GetInstance().SetPublicIconType(SpriteType, 11);
                            break;
                        case 2:
                            HRLogicBag.GetHRLogicBag().SetSmallIconType(SpriteCamp, 12);
                            HRSceneManager.GetInstance().SetPublicIconType(SpriteType, 12);
                            break;
                        case 3:
                            HRLogicBag.GetHRLogicBag().SetSmallIconType(SpriteCamp, 13);
                            HRSceneManager.GetInstance().SetPublicIconType(SpriteType, 13);
                            break;
                        case 4:
                            HRLogicBag.GetHRLogicBag().SetSmallIconType(SpriteCamp, 14);
                            HRSceneManager.GetInstance().SetPublicIconType(SpriteType, 14);
                            break;
                        case 5:
                            HRLogicBag.GetHRLogicBag().SetSmallIconType(SpriteCamp, 15);
                            HRSceneManager.GetInstance().SetPublicIconType(SpriteType, 15);
                            break;
                        case 6:
                            HRLogicBag.GetHRLogicBag().SetSmallIconType(SpriteCamp, 16);
                            HRSceneManager.GetInstance().SetPublicIconType(SpriteType, 16);
                            break;
                    }
                    LabelName.text = equipdate.EquipName;
                    HRSceneManager.GetInstance().SetPublicLabelColor(LabelName, equipdate.Quality);
                    LabelExplanation.text = equipdate.Depict;
                    // Equipment passes EquipMainId where props pass ItemID, with the same depth
                    // order set after.
                    HRSceneManager.GetInstance().SetPublicIconImage(equipdate.EquipMainId, SpriteMain, equipdate.IconID, SpriteQuality, equipdate.Quality,true);
                    SpriteMain.depth = 4;
                    SpriteQuality.depth = 3;
                }
            }
            // The item object is renamed to its entry ID, so an ID of 305 names it "305".
            item.name = gf.ID.ToString();
        }
    }

    /// <summary>
    /// 按键处理
    /// </summary>
    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        // BtnEnter closes the dialog just as BtnClose does. Any other name, including item names
        // set to IDs, does nothing.
        if (click.name.Equals("BtnClose") || click.name.Equals("BtnEnter"))
        {
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
};  
