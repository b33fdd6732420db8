/*
 * Shows and changes the equipment of the generals placed in battle positions: a row of avatar
 * buttons and a scrolling card strip pick a position, and six slot widgets (helmet, jewelry,
 * weapon, armor, book, horse) show what the general there wears, together with stats and fetter
 * labels. RefreshData() rebuilds the shared item lists from the bag and equipment logic
 * singletons, and RefreshData(location) reads those lists to fill the slots, so the parameterless
 * call has to come first whenever data may have changed. FilterEquip picks a better item for each
 * slot and sends treasure-change and one-key-equip requests. Their replies arrive as the
 * ReturnTreasureChange and ReturnOneKeyEquip notifications, and the waiting screen is hidden only
 * after both sides have reported. Clicking an empty slot opens HRSceneSelectEquip with the list
 * filtered for that slot type, and clicking a filled slot opens its tips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Ionic.Zip;
using LitJson;
using PublicClass;
using ZalveFen;

/// <summary>
/// Scene behaviour for the team equipment panel; GTScene drives it through the On* overrides, and
/// the notification center drives it through the handler methods.
/// </summary>
public class HRSceneTeamEquip : GTScene
{
    /// <summary>
    /// Battle position shown first when no root number is stored in HRLogicEquipment (the else
    /// branch in InitData).
    /// </summary>
    public int Location = 1; //请求数据位置 
    bool mIsShow = false;
    /// <summary>
    /// This flag and the next are the re-entry gate of FilterEquip. Both are cleared when a one-key
    /// round starts and set back to true either by a successful reply or when no request of that
    /// kind is sent.
    /// </summary>
    bool mIsReturnTreasureChange = true;
    bool mIsReturnOneKeyEquip = true;
    List<BagData> mBookList = new List<BagData>();
    List<BagData> mHorseList = new List<BagData>();
    List<BagData> mBagList = new List<BagData>();
    /// <summary>
    /// Bag items whose WhereId is nonzero, meaning they are placed at some position;
    /// RefreshData(location) matches WhereId against the location.
    /// </summary>
    List<BagData> mUsedTreasureDataList = new List<BagData>();
    List<EquipmentData> mHelmetList = new List<EquipmentData>();
    List<EquipmentData> mWeaponList = new List<EquipmentData>();
    List<EquipmentData> mJewelryList = new List<EquipmentData>();
    List<EquipmentData> mArmorList = new List<EquipmentData>();
    /// <summary>
    /// Equipment whose EquipmentID is nonzero; in this class EquipmentID holds the position of the
    /// wearer and is compared to the location.
    /// </summary>
    List<EquipmentData> mUsedEquipmentDataList = new List<EquipmentData>();
    List<EquipmentData> mEquipmentDataList = new List<EquipmentData>();
    /// <summary>
    /// Generals in battle, sorted ascending by GeneralBattle; the card strip item index and the
    /// avatar order both index into this list.
    /// </summary>
    List<MilitaryGeneralData> mGeneralDataList = new List<MilitaryGeneralData>();
    /// <summary>
    /// Maps a battle position to its index in mGeneralDataList, so SpringList can scroll the card
    /// strip to that general.
    /// </summary>
    Dictionary<int, int> SelectCardIndex = new Dictionary<int, int>();
    /// <summary>
    /// Maps a battle position to the selection highlight sprite of its avatar button; filled once
    /// by CreatingAvatar.
    /// </summary>
    Dictionary<int, UISprite> Select = new Dictionary<int, UISprite>();
    UITexture[] mlistUITexture = null;
    /// <summary>
    /// This flag and the next record whether the treasure reply and the one-key reply have arrived
    /// (or were not needed); CloseShowWaitingScene hides the waiting screen only when both are
    /// true.
    /// </summary>
    bool mCloseReturnTreasureChange = false;
    bool mCloseReturnOneKeyEquip = false;
    /// <summary>
    /// Battle position currently displayed; it is passed on with every equip request and to the
    /// selection scene.
    /// </summary>
    int mLocation = 0;//当前点击的位子
    /// <summary>
    /// Name of the general at mLocation, set by RefreshData(location) and handed to the equipment
    /// and bag logic when items are assigned.
    /// </summary>
    string mGeneralName = "";
    BoxCollider mBtnEquip;
    /// <summary>
    /// Weapon slot collider, captured in RefreshData(location) and used as the anchor for novice
    /// guide 1054.
    /// </summary>
    BoxCollider mWeapon;
    //当前武将
    MilitaryGeneralData mGeneralData;
    List<SelfEquipment> mSelfEquipmentList = new List<SelfEquipment>();
    //一键装备修改的装备ids
    Dictionary<int, EquipmentData> mChangeEquipmentDataDic = new Dictionary<int, EquipmentData>();
    JALTENORWrapContent mWrap;
    /// <summary>
    /// Card texture of the most recently built strip item; DelayAllowLoadOver waits until its
    /// mainTexture is loaded.
    /// </summary>
    UITexture mCenterUITexture;
    DateTime time;
    bool mInitDateTimeFlag;
    /// <summary>
    /// Slot widget clicked last; OpenEquipmentList uses its EquipType to choose which list to show
    /// again.
    /// </summary>
    SelfEquipment mSelfEquipment;
    protected override void OnStart()
    {
        base.OnStart();
        // Blocks the load-over state until DelayAllowLoadOver releases it.
        SetAllowOverFlag(false);
    }
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Saves the card strip's first index so that InitData can restore the same scroll position
        // the next time the scene opens.
        HRLogicArray.GetInstance().setCardFirst(mWrap.GetCurrentFirst());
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
        // Every click that reaches the scene is routed through DealClickUIButton, the same handler
        // used by the avatars and the bottom buttons.
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        // Prefab loaded as this scene's UI root (mUI).
        SetScenePath("UI/Array/PanelTeamEquip.prefab");
    }

    protected override void OnInitMsgData()
    {
        // The notification names registered here match the names of the handler methods in this
        // class; registration happens before the base call, and the message setup is then marked
        // complete.
        RegisterMessage();
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // InitData reads components under mUI, so it runs only when the prefab exists; the
        // load-over coroutine starts either way.
        if (mUI != null)
        {
            InitData();
        }
        StartCoroutine(DelayAllowLoadOver());
    }


    /// <summary>
    /// Polls once per frame until the centre card's texture is loaded, and only then allows the
    /// scene to report it has finished loading.
    /// </summary>
    IEnumerator DelayAllowLoadOver()
    {
        while (mCenterUITexture == null || mCenterUITexture.mainTexture == null)
        {
            yield return 1;
        }
        SetAllowOverFlag(true);
    }

    /// <summary>
    /// 绑定消息接口
    /// </summary>
    void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnTreasureChange");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnOneKeyEquip");
        NotificationCenter.DefaultCenter().AddObserver(this, "OpenEquipmentList");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRefreshData");
    }
    void ReturnRefreshData(Notification ev)
    {
        RefreshData();
    }
    /// <summary>
    /// Reply to SendTreasureChange. It marks the treasure side as arrived before anything else, so
    /// the waiting screen can close even when the result is a failure; on Result 0 it rebuilds the
    /// data and redraws the current position.
    /// </summary>
    void ReturnTreasureChange(Notification ev)
    {
        mCloseReturnTreasureChange = true;
        CloseShowWaitingScene();
        ResultData rd = (ResultData)ev.data;
        if (rd != null && rd.Result == 0)
        {
            RefreshData();
            RefreshData(mLocation);
            mIsReturnTreasureChange = true;
        }
        if (rd != null)
        {
            // The server's Detail text is shown whenever a result object exists, whether it
            // reports success or failure.
            HRSceneManager.GetInstance().AddDisplayWarmingText(rd.Detail);
        }
    }
    /// <summary>
    /// Called from both reply handlers and from the no-request paths of FilterEquip. Resetting both
    /// flags after hiding means the next round has to collect both signals again.
    /// </summary>
    public void CloseShowWaitingScene()
    {
        if (mCloseReturnOneKeyEquip && mCloseReturnTreasureChange)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            mCloseReturnOneKeyEquip = false;
            mCloseReturnTreasureChange = false;
        }
    }
    /// <summary>
    /// Reply to SendOneKeyEquip. On Result 0 it re-reads the equipment list and writes each item
    /// chosen by FilterEquip onto the general locally, refreshes the matching slot widgets, then
    /// rebuilds, redraws and scrolls the card strip back to mLocation.
    /// </summary>
    void ReturnOneKeyEquip(Notification ev)
    {
        mCloseReturnOneKeyEquip = true;
        CloseShowWaitingScene();
        ResultData rd = (ResultData)ev.data;
        if (rd != null && rd.Result == 0)
        {
            mIsReturnOneKeyEquip = true;
            mEquipmentDataList = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(1, 1);
            SelfEquipment[] list = mUI.GetComponentsInChildren<SelfEquipment>(true);
            foreach (SelfEquipment self in list)
            {
                int num = 0;
                // These numbers must match the keys FilterEquip used in mChangeEquipmentDataDic.
                // Book and horse slots keep 0, which is never a key, so they are skipped.
                if (self.EquipType == EQUIPTYPE.Helmet)
                {
                    num = 1;
                }
                else if (self.EquipType == EQUIPTYPE.Jewelry)
                {
                    num = 2;
                }
                else if (self.EquipType == EQUIPTYPE.Weapon)
                {
                    num = 3;
                }
                else if (self.EquipType == EQUIPTYPE.Armor)
                {
                    num = 4;
                }
                EquipmentData data = null;
                if (!mChangeEquipmentDataDic.ContainsKey(num))
                {
                    continue;
                }
                data = mChangeEquipmentDataDic[num];
                //设置武将身上的装备
                HRLogicEquipment.GetHRLogicEquipment().SetEquipmentUseByIDAndLocation(data.EquipID, mLocation, mGeneralName);

                self.PrivateID = data.EquipID;
                self.EquipmentID = data.EquipMainId;
                self.InitDataNew();

                // Guide step 1054 is anchored on the weapon collider captured by the last
                // RefreshData(location).
                HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1054, mWeapon.transform, mWeapon.size);
                
            }
            RefreshData();
            RefreshData(mLocation);
            // Storing the position as the root number makes a reopened scene start on the same
            // general.
            HRLogicEquipment.GetHRLogicEquipment().setRootNum(mLocation);
            mWrap.SpringList(SelectCardIndex[mLocation], 10f);
        }
        if (rd != null)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(rd.Detail);
        }
    }
    /// <summary>
    /// 初始化布局数据
    /// </summary>
    void InitData()
    {
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(true);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIArrayLabelEquipm"));
        HRLogicMainUI.GetInstance().SetTopButtonState();
        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        // The left and right bottom buttons call DealClickUIButton directly and are recognised
        // there by the names BottomBtnLeft and BottomBtnRight.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, PLocalization.Localize("UIRefinFurnaceRefiningPromptYes"), DealClickUIButton);

        HRLogicMainUI.GetInstance().ShowPublicScene();
        RefreshData();
        CreatingAvatar();
        mlistUITexture = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "GroupCard").GetComponentsInChildren<UITexture>();
        mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "GroupCard/CardView/Items");
        // A nonzero stored root number means the scene was shown before, so the saved scroll start
        // and position are restored; otherwise the strip starts at item 0 and shows Location.
        if (HRLogicEquipment.GetHRLogicEquipment().getRootNum() != 0)
        {
            // One strip item per general in battle; the wrap calls OnInitMoveItemData with each
            // item's index into mGeneralDataList.
            mWrap.maxNum = mGeneralDataList.Count;
            mWrap.first = HRLogicArray.GetInstance().getCardFirst();
            mWrap.updateItemCallback = OnInitMoveItemData;
            mWrap.clickCallback = OnClickPanelButton;
            mWrap.centerCallback = OnCenter;
            mWrap.Reset();
            RefreshData(HRLogicEquipment.GetHRLogicEquipment().getRootNum());
        }
        else
        {
            mWrap.maxNum = mGeneralDataList.Count;
            mWrap.first = 0;
            mWrap.updateItemCallback = OnInitMoveItemData;
            mWrap.clickCallback = OnClickPanelButton;
            mWrap.centerCallback = OnCenter;
            mWrap.Reset();
            RefreshData(Location);
        }
        mBtnEquip = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "AnchorCenterBottom/GroupBottom/BtnEquip");
        // Guide 1053 on the equip button has priority. Only when it is not shown is the horse slot
        // searched for, and guide 1130 tried on it.
        bool rst = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1053, mBtnEquip.transform, mBtnEquip.size);
        if (!rst)
        {
            Transform tf = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "GroupButtons");
            if (tf != null)
            {
                SelfEquipment[] sss = tf.GetComponentsInChildren<SelfEquipment>(true);
                if (sss != null && sss.Length > 0)
                {
                    for (int i = 0; i < sss.Length; i++)
                    {
                        SelfEquipment self = sss[i];
                        if (self != null && self.EquipType == EQUIPTYPE.Horse)
                        {
                            BoxCollider box = self.GetComponent<BoxCollider>();
                            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1130, box.transform, box.size);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called when the strip centres an item. Item names are the general's battle position (set in
    /// OnInitMoveItemData), so parsing the name gives the location to draw and store.
    /// </summary>
    void OnCenter(GameObject item)
    {

        int location = int.Parse(item.name);
        RefreshData(location);
        HRLogicEquipment.GetHRLogicEquipment().setRootNum(location);
    }

    /// <summary>
    /// Fills one card of the strip for the general at the given index and names the item after its
    /// battle position so later callbacks can recover the position from it.
    /// </summary>
    void OnInitMoveItemData(GameObject item, int index)
    {
        mCenterUITexture = item.GetComponentInChildren<UITexture>();
        MilitaryGeneralData data = new MilitaryGeneralData();
        data = mGeneralDataList[index];
        item.name = data.GeneralBattle.ToString();
        if (data == null)
            return;
        UISprite CardItem = PublicFunction.GetComponentByLocalPath<UISprite>(item, "BtnCard");

        if (CardItem != null)
        {
            HRSceneManager.GetInstance().SetEquipCardPanel(CardItem, data.Quality);
            UISprite SpriteCamp = PublicFunction.GetComponentByLocalPath<UISprite>(CardItem.gameObject, "SpriteCamp");
            UISprite SpriteStar = PublicFunction.GetComponentByLocalPath<UISprite>(CardItem.gameObject, "SpriteStar");
            UILabel LabelName = PublicFunction.GetComponentByLocalPath<UILabel>(CardItem.gameObject, "LabelName");
            UILabel LabelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(CardItem.gameObject, "LabelLevel");
            UITexture TextureCard = PublicFunction.GetComponentByLocalPath<UITexture>(CardItem.gameObject, "TextureCard");
            if (TextureCard != null)
            {
                // General ids of 99996 and above take their card image from the main role's sex
                // and star count instead of CardImageID.
                if (data.GeneralId >= 99996)
                {
                    int roleImageId = HRLogicRole.GetInstance().GetRoleCardImageId(HRLogicRole.GetInstance().GetMainRoleData().Sex, data.Star); //修改主角卡牌图片为预置的固定图片ID;
                    HRSceneManager.GetInstance().SetPublicCardImage(TextureCard, roleImageId);
                }
                else
                {
                    HRSceneManager.GetInstance().SetPublicCardImage(TextureCard, data.CardImageID);
                }
            }
            if (SpriteCamp != null)
            {
                HRSceneManager.GetInstance().SetPublicCampType(SpriteCamp, data.Camp);
            }
            if (SpriteStar != null)
            {
                // Star strip height grows by 16 per star, so a 3-star general gives height 48.
                SpriteStar.height = 16 * data.Star;
            }
            if (LabelName != null)
            {
                LabelName.text = data.Name;
            }
            if (LabelLevel != null)
            {
                // The localized level format receives the level, and an NGUI bold tag is placed in
                // front of the result.
                LabelLevel.text = "[b]" + string.Format(PLocalization.Localize("UIPublicStringLevelText"), data.Lv);
            }
        }
    }
    void OnClickPanelButton(GameObject go)
    {
        // Only the card button inside a strip item reacts; other clicks on the strip are ignored.
        if (go.name.Equals("BtnCard"))
        {
            OnClickCard();
        }
    }
    /// <summary>
    /// Shared click handler. Avatar buttons carry numeric names (their battle position), and the
    /// other buttons are matched by name.
    /// </summary>
    void DealClickUIButton(GameObject click)
    {
        //点击任意按钮，关闭指引
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        // Any button click first closes the current guide step, so a guide shown for a previous
        // step does not stay on screen.
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
        int location = 0;
        if (int.TryParse(click.name, out location))
        {
            // Only numeric names up to 6 are handled as avatar positions; larger numbers leave the
            // handler with no change.
            if (location > 6)
                return;
            // Full rebuild before the redraw so the slots reflect the latest bag and equipment
            // data; then the root number is stored and the strip scrolls to the matching card.
            RefreshData();
            RefreshData(location);
            HRLogicEquipment.GetHRLogicEquipment().setRootNum(location);
            mWrap.SpringList(SelectCardIndex[location], 10f);
        }
        else if (click.name.Equals("BtnEquip"))
        {
            FilterEquip();
        }
        else if (click.name.Equals("BtnCard"))
        {
            OnClickCard();
        }
        else if (click.name.Equals("BtnEquipment"))
        {
            ClickEquipment(click.GetComponent<SelfEquipment>());
        }
        else if (click.name.Equals("BottomBtnLeft"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeam), PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BottomBtnRight"))
        {
            // After switching to the home scene, a notification asks the home scene to refresh its
            // own data.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true);
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
        }
    }
    //刷新数据
    void RefreshData()
    {
        HRLogicRole.GetInstance().RefreshMainRoleFight();
        mGeneralDataList.Clear();
        mHelmetList.Clear();
        mJewelryList.Clear();
        mWeaponList.Clear();
        mArmorList.Clear();
        mBookList.Clear();
        mHorseList.Clear();
        mUsedEquipmentDataList.Clear();
        mUsedTreasureDataList.Clear();
        Dictionary<int, MilitaryGeneralData> battleDictionary = new Dictionary<int, MilitaryGeneralData>();
        List<MilitaryGeneralData> generalList = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(true);
        foreach (MilitaryGeneralData data in generalList)
        {
            // Generals with position 0 or below are left out. Two generals with the same position
            // would make Dictionary.Add throw.
            if (data.GeneralBattle > 0)
            {
                battleDictionary.Add(data.GeneralBattle, data);
            }
        }
        //得到排序且加了主角的武将列表
        List<int> positions = new List<int>(battleDictionary.Keys);
        // Sorting the keys orders the list by position; for example positions 5, 1 and 3 give the
        // order 1, 3, 5, so index 0 is the general at position 1.
        positions.Sort();
        foreach (int position in positions)
        {
            mGeneralDataList.Add(battleDictionary[position]);
        }
        mBagList = HRLogicBag.GetHRLogicBag().GetListBagData(2, 1);
        mEquipmentDataList = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(1, 1);

        //排列宝物
        foreach (BagData data in mBagList)
        {
            // GoodsType 3 fills the book list and 4 the horse list, the same codes FilterEquip
            // uses for the Book and Horse slots.
            if (data.GoodsType == 3)
            {
                mBookList.Add(data);
            }
            else if (data.GoodsType == 4)
            {
                mHorseList.Add(data);
            }
            // A nonzero WhereId means the treasure is on a general, regardless of its category.
            if (data.WhereId != 0)
            {
                mUsedTreasureDataList.Add(data);
            }
        }

        //排列装备
        foreach (EquipmentData data in mEquipmentDataList)
        {
            // Place 1 to 4 maps to helmet, jewelry, weapon and armor, the same numbering used for
            // mChangeEquipmentDataDic.
            if (data.Place == 1)
            {
                mHelmetList.Add(data);
            }
            else if (data.Place == 2)
            {
                mJewelryList.Add(data);
            }
            else if (data.Place == 3)
            {
                mWeaponList.Add(data);
            }
            else if (data.Place == 4)
            {
                mArmorList.Add(data);
            }
            if (data.EquipmentID != 0)
            {
                mUsedEquipmentDataList.Add(data);
            }
        }
    }
    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="location"></param>
    void RefreshData(int location)
    {

        mLocation = location;
        // Select and mGeneralDataList are indexed together here, so this assumes Select holds one
        // entry per general in the same order, as CreatingAvatar builds it.
        for (int i = 0; i < Select.Count; i++)
        {
            if (mGeneralDataList[i].GeneralBattle == location)
            {
                Select[mGeneralDataList[i].GeneralBattle].gameObject.SetActive(true);
            }
            else
            {
                Select[mGeneralDataList[i].GeneralBattle].gameObject.SetActive(false);
            }
        }
        // Fresh objects stand in for slots with nothing worn, so the widgets receive their default
        // IDs instead of keeping the previous general's items.
        EquipmentData headData = new EquipmentData();
        EquipmentData weaponData = new EquipmentData();
        EquipmentData commodityData = new EquipmentData();
        EquipmentData clothesData = new EquipmentData();

        BagData bookData = new BagData();
        BagData horseData = new BagData();
        MilitaryGeneralData data = new MilitaryGeneralData();

        //谁是排序后的该位置的武将
        for (int i = 0; i < mGeneralDataList.Count; i++)
        {
            if (mGeneralDataList[i].GeneralBattle == location)
            {
                mGeneralData = data = mGeneralDataList[i];
            }
        }
        // Picks the book and horse placed at this position; if several match, the last one in list
        // order wins.
        for (int i = 0; i < mUsedTreasureDataList.Count; i++)
        {
            if (mUsedTreasureDataList[i].WhereId == location)
            {
                if (mUsedTreasureDataList[i].GoodsType == 3)
                {
                    bookData = mUsedTreasureDataList[i];
                }
                else if (mUsedTreasureDataList[i].GoodsType == 4)
                {
                    horseData = mUsedTreasureDataList[i];
                }
            }
        }
        for (int i = 0; i < mUsedEquipmentDataList.Count; i++)
        {
            if (mUsedEquipmentDataList[i].EquipmentID == location)
            {
                if (mUsedEquipmentDataList[i].Place == 1)
                {
                    headData = mUsedEquipmentDataList[i];
                }
                else if (mUsedEquipmentDataList[i].Place == 2)
                {
                    commodityData = mUsedEquipmentDataList[i];
                }
                else if (mUsedEquipmentDataList[i].Place == 3)
                {
                    weaponData = mUsedEquipmentDataList[i];
                }
                else if (mUsedEquipmentDataList[i].Place == 4)
                {
                    clothesData = mUsedEquipmentDataList[i];
                }
            }
        }
        // Every widget is first cleared to zero IDs and redrawn, then given this general's item; a
        // type not covered by the switch stays cleared.
        SelfEquipment[] list = mUI.GetComponentsInChildren<SelfEquipment>(true);
        foreach (SelfEquipment self in list)
        {
            self.PrivateID = 0;
            self.EquipmentID = 0;
            self.InitDataNew();
            switch (self.EquipType)
            {
                case EQUIPTYPE.Helmet:
                    self.PrivateID = headData.EquipID;
                    self.EquipmentID = headData.EquipMainId;
                    self.InitDataNew();
                    break;
                case EQUIPTYPE.Horse:
                    self.PrivateID = horseData.Id;
                    self.EquipmentID = horseData.GoodsId;
                    self.InitDataNew();
                    break;
                case EQUIPTYPE.Jewelry:
                    self.PrivateID = commodityData.EquipID;
                    self.EquipmentID = commodityData.EquipMainId;
                    self.InitDataNew();
                    break;
                case EQUIPTYPE.Weapon:
                    self.PrivateID = weaponData.EquipID;
                    self.EquipmentID = weaponData.EquipMainId;
                    self.InitDataNew();
                    mWeapon = self.GetComponent<BoxCollider>();
                    break;
                case EQUIPTYPE.Armor:
                    self.PrivateID = clothesData.EquipID;
                    self.EquipmentID = clothesData.EquipMainId;
                    self.InitDataNew();
                    break;
                case EQUIPTYPE.Book:
                    self.PrivateID = bookData.Id;
                    self.EquipmentID = bookData.GoodsId;
                    self.InitDataNew();
                    break;
            }
        }
        mGeneralName = data.Name;


        UILabel LabelFetters1 = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterBottom/GroupBottom/GroupLabels/LabelFetters1");
        UILabel LabelFetters2 = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterBottom/GroupBottom/GroupLabels/LabelFetters2");
        UILabel LabelFetters3 = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterBottom/GroupBottom/GroupLabels/LabelFetters3");
        UILabel LabelFetters4 = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterBottom/GroupBottom/GroupLabels/LabelFetters4");
        UILabel LabelFetters5 = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterBottom/GroupBottom/GroupLabels/LabelFetters5");
        UILabel LabelFetters6 = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterBottom/GroupBottom/GroupLabels/LabelFetters6");
        // The static general record lists six fetter ids. Their names are drawn in grey (160/255
        // per channel), and each fetter id present in the general's FettersList turns its label
        // green (84, 196, 101).
        MilitaryGeneralData itemData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(data.GeneralId);
        if (itemData != null)
        {
            LabelFetters1.text = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(itemData.COR1ID);
            LabelFetters2.text = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(itemData.COR2ID);
            LabelFetters3.text = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(itemData.COR3ID);
            LabelFetters4.text = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(itemData.COR4ID);
            LabelFetters5.text = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(itemData.COR5ID);
            LabelFetters6.text = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(itemData.COR6ID);
            LabelFetters1.color = new Color((float)160 / 255, (float)160 / 255, (float)160 / 255);
            LabelFetters2.color = new Color((float)160 / 255, (float)160 / 255, (float)160 / 255);
            LabelFetters3.color = new Color((float)160 / 255, (float)160 / 255, (float)160 / 255);
            LabelFetters4.color = new Color((float)160 / 255, (float)160 / 255, (float)160 / 255);
            LabelFetters5.color = new Color((float)160 / 255, (float)160 / 255, (float)160 / 255);
            LabelFetters6.color = new Color((float)160 / 255, (float)160 / 255, (float)160 / 255);
        }

        // The loop only runs when the static record was found, since it compares against that
        // record's COR ids.
        for (int i = 0; itemData != null && i < data.FettersList.Count; i++)
        {
            if (data.FettersList[i] == itemData.COR1ID)
            {
                LabelFetters1.color = new Color((float)84 / 255, (float)196 / 255, (float)101 / 255);
            }
            else if (data.FettersList[i] == itemData.COR2ID)
            {
                LabelFetters2.color = new Color((float)84 / 255, (float)196 / 255, (float)101 / 255);
            }
            else if (data.FettersList[i] == itemData.COR3ID)
            {
                LabelFetters3.color = new Color((float)84 / 255, (float)196 / 255, (float)101 / 255);
            }
            else if (data.FettersList[i] == itemData.COR4ID)
            {
                LabelFetters4.color = new Color((float)84 / 255, (float)196 / 255, (float)101 / 255);
            }
            else if (data.FettersList[i] == itemData.COR5ID)
            {
                LabelFetters5.color = new Color((float)84 / 255, (float)196 / 255, (float)101 / 255);
            }
            else if (data.FettersList[i] == itemData.COR6ID)
            {
                LabelFetters6.color = new Color((float)84 / 255, (float)196 / 255, (float)101 / 255);
            }
        }


        UILabel LabelLife = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterBottom/GroupBottom/GroupLabels/LabelLife");
        UILabel LabelAttack = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterBottom/GroupBottom/GroupLabels/LabelAttack");
        UILabel LabelPhy = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterBottom/GroupBottom/GroupLabels/LabelPhy");
        UILabel LabelSpel = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterBottom/GroupBottom/GroupLabels/LabelSpel");
        if (LabelLife != null)
        {
            // Each stat label template carries a {0} placeholder that is replaced by the value as
            // text.
            LabelLife.text = PLocalization.Localize("UIArrayLabelLife").Replace("{0}", data.HP.ToString());
        }

        if (LabelAttack != null)
        {
            LabelAttack.text = PLocalization.Localize("UIArrayLabelAttack").Replace("{0}", data.Atk.ToString());
        }

        if (LabelPhy != null)
        {
            LabelPhy.text = PLocalization.Localize("UIArrayLabelPhy").Replace("{0}", data.Def.ToString());
        }

        if (LabelSpel != null)
        {
            LabelSpel.text = PLocalization.Localize("UIArrayLabelSpell").Replace("{0}", data.MagDef.ToString());
        }
    }

    /// <summary>
    /// 生成六个TeamAvatar头像角色精灵
    /// </summary>
    void CreatingAvatar()
    {
        Transform original = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "AnchorCenterTop/GroupTop/GroupAvatar/BtnSpriteAvatar");
        if (original == null)
            return;
        original.parent.localPosition = new Vector2(-275, 180);
        for (int i = 0; i < 6; i++)
        {
            GameObject template_item = Instantiate(original.gameObject) as GameObject;
            template_item.transform.parent = original.parent;
            template_item.transform.localScale = Vector3.one;
            template_item.transform.localPosition = new Vector2(i * 110, 0);
            // Clones with a general are renamed to their position so the shared handler can parse
            // them. The others keep the Unity clone name, which does not parse as a number and
            // matches none of the other names.
            template_item.GetComponent<UIEventListener>().onClick = DealClickUIButton;
            UISprite Sprite = template_item.GetComponent<UISprite>();
            UISprite SpriteQuality = PublicFunction.GetComponentByLocalPath<UISprite>(template_item, "SpriteQuality");
            UISprite SpriteCamp = PublicFunction.GetComponentByLocalPath<UISprite>(template_item, "SpriteCamp");
            UISprite Sprite1 = PublicFunction.GetComponentByLocalPath<UISprite>(template_item, "Sprite");
            UILabel LabelLv = PublicFunction.GetComponentByLocalPath<UILabel>(template_item, "LabelLv");
            UISprite SpriteSelect = PublicFunction.GetComponentByLocalPath<UISprite>(template_item, "SpriteSelect");

            if (i <= mGeneralDataList.Count - 1)
            {
                if (Sprite != null && SpriteQuality != null)
                {
                    int charID = HRLogicTips.GetInstance().GetPropsImageIDForID(mGeneralDataList[i].GeneralId, MakeAssetType.PropIcon);
                    // As for the cards, ids of 99996 and above use a fixed role icon chosen by sex
                    // and star instead of the item icon lookup.
                    if (mGeneralDataList[i].GeneralId >= 99996)
                    {
                        int roleicon = HRLogicRole.GetInstance().GetRoleIconImageId(HRLogicRole.GetInstance().GetMainRoleData().Sex, mGeneralDataList[i].Star); //修改主角图标为预置的固定图片ID;
                        HRSceneManager.GetInstance().SetPublicIconImage(mGeneralDataList[i].GeneralId, Sprite, roleicon, SpriteQuality, mGeneralDataList[i].Quality);
                    }
                    else
                    {
                        HRSceneManager.GetInstance().SetPublicIconImage(mGeneralDataList[i].GeneralId, Sprite, charID, SpriteQuality, mGeneralDataList[i].Quality);
                    }
                }
                if (SpriteCamp != null)
                {
                    HRSceneManager.GetInstance().SetPublicCampType(SpriteCamp, mGeneralDataList[i].Camp);
                }
                if (LabelLv != null)
                {
                    LabelLv.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), mGeneralDataList[i].Lv);
                    //左下角
                    LabelLv.transform.localPosition = new Vector2(-15, -35);
                }
                template_item.name = mGeneralDataList[i].GeneralBattle.ToString();
                // Keys are battle positions, and the values are the highlight sprite and the index
                // i into mGeneralDataList.
                Select.Add(mGeneralDataList[i].GeneralBattle, SpriteSelect);
                SelectCardIndex.Add(mGeneralDataList[i].GeneralBattle, i);
            }
            else
            {
                SpriteSelect.gameObject.SetActive(false);
                int levelMain = HRLogicRole.GetInstance().GetMainRoleData().Level;
                int nowLv = 0;
                bool isCloseFlag = false;
                //判断加号开启状态
                if (i == 1 && levelMain < 2)
                {
                    nowLv = 2;
                    isCloseFlag = true;
                }
                else if (i == 2 && levelMain < 5)
                {
                    nowLv = 5;
                    isCloseFlag = true;
                }
                else if (i == 3 && levelMain < 12)
                {
                    nowLv = 12;
                    isCloseFlag = true;
                }
                else if (i == 4 && levelMain < 16)
                {
                    nowLv = 16;
                    isCloseFlag = true;
                }
                else if (i == 5 && levelMain < 22)
                {
                    nowLv = 22;
                    isCloseFlag = true;
                }

                if (LabelLv != null)
                {
                    if (isCloseFlag)
                    {
                        LabelLv.text = string.Format(PLocalization.Localize("UIArrayLabelOpen2"), nowLv);
                        LabelLv.transform.localPosition = new Vector2(0, -35);
                    }
                    else
                    {
                        LabelLv.enabled = false;
                    }
                }
                if (SpriteQuality != null && isCloseFlag)
                {
                    HRSceneManager.GetInstance().SetUISpriteName(SpriteQuality, "label_107_1");
                    SpriteQuality.MakePixelPerfect();
                    SpriteQuality.transform.localPosition = Vector2.zero;
                }

                if (SpriteCamp != null && Sprite1 != null)
                {
                    SpriteCamp.enabled = false;
                    Sprite1.enabled = false;
                }
            }
        }
        // The template itself is hidden once the six copies exist.
        original.gameObject.SetActive(false);
    }

    /// <summary>
    /// 单击装备槽，调出Tips
    /// </summary>
    /// <param name="self"></param>
    void ClickEquipment(SelfEquipment self)
    {
        //进入装备搜索后关闭指引
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
        mSelfEquipment = self;
        // This rebuild repeats the item part of RefreshData() without touching the general list,
        // so the selection scene gets current data.
        if (self.EquipmentID == 0)
        {
            mHelmetList.Clear();
            mJewelryList.Clear();
            mWeaponList.Clear();
            mArmorList.Clear();
            mBookList.Clear();
            mHorseList.Clear();
            mUsedEquipmentDataList.Clear();
            mUsedTreasureDataList.Clear();
            mBagList = HRLogicBag.GetHRLogicBag().GetListBagData(2, 1);
            mEquipmentDataList = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(1, 1);

            //排列装备
            foreach (EquipmentData data in mEquipmentDataList)
            {
                if (data.Place == 1)
                {
                    mHelmetList.Add(data);
                }
                else if (data.Place == 2)
                {
                    mJewelryList.Add(data);
                }
                else if (data.Place == 3)
                {
                    mWeaponList.Add(data);
                }
                else if (data.Place == 4)
                {
                    mArmorList.Add(data);
                }
                if (data.EquipmentID != 0)
                {
                    mUsedEquipmentDataList.Add(data);
                }
            }

            //排列宝物
            foreach (BagData data in mBagList)
            {
                if (data.GoodsType == 3)
                {
                    mBookList.Add(data);
                }
                else if (data.GoodsType == 4)
                {
                    mHorseList.Add(data);
                }
                if (data.WhereId != 0)
                {
                    mUsedTreasureDataList.Add(data);
                }
            }

            GTScene scene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSelectEquip), PANELTYPE.PanelBox, true);
            HRSceneSelectEquip script = scene.GetComponent<HRSceneSelectEquip>();
            // BagList is set first and then replaced per slot type, so equipment slots pass only
            // EquipmentList and treasure slots pass only BagList.
            script.BagList = mBagList;
            script.Location = mLocation;
            script.GeneralName = mGeneralName;
            switch (self.EquipType)
            {

                case EQUIPTYPE.Helmet:
                    script.EquipmentList = mHelmetList;
                    script.BagList = null;
                    break;
                case EQUIPTYPE.Jewelry:
                    script.EquipmentList = mJewelryList;
                    script.BagList = null;
                    break;
                case EQUIPTYPE.Weapon:
                    script.EquipmentList = mWeaponList;
                    script.BagList = null;
                    break;
                case EQUIPTYPE.Armor:
                    script.EquipmentList = mArmorList;
                    script.BagList = null;
                    break;
                case EQUIPTYPE.Book:
                    script.BagList = mBookList;
                    script.EquipmentList = null;
                    break;
                case EQUIPTYPE.Horse:
                    script.BagList = mHorseList;
                    script.EquipmentList = null;
                    break;
            }
        }
        else
        {
            // Horse and book are treasures and open the treasure tips; every other slot opens the
            // equipment tips.
            if (self.EquipType == EQUIPTYPE.Horse || self.EquipType == EQUIPTYPE.Book)
            {
                HRLogicTips.GetInstance().OpenTips(MAINUITYPE.LineUp, self.PrivateID, TIPSTYPE.Treasure);
            }
            else
            {
                HRLogicTips.GetInstance().OpenTips(MAINUITYPE.LineUp, self.PrivateID, TIPSTYPE.Equipment);
            }
        }
    }

    /// <summary>
    /// 判断物品是否配合本武将羁绊
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    bool isFatterBagData(BagData info)
    {
        bool isFatter = false;
        //武将全部信息
        MilitaryGeneralData itemData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(mLocation);
        // The live general found by position gives the GeneralId, and the static record for that
        // id gives the list of fetter ids.
        MilitaryGeneralData pairData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(itemData.GeneralId);
        List<int> idlist = pairData.CORIDList;
        for (int j = 0; j < idlist.Count; j++)
        {
            int cor = idlist[j];
            string corstr = HRXmlMilitaryGeneral.GetInstance().GetAllCorIDResultForID(cor);
            string[] list = corstr.Split('-');
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i] == info.GoodsId.ToString())
                {
                    isFatter = true;
                    break;
                }
            }
            if (isFatter)
                break;
        }
        return isFatter;
    }

    /// <summary>
    /// 判断物品是否配合本武将羁绊
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    bool isFatterEquipmentData(EquipmentData info)
    {
        bool isFatter = false;
        MilitaryGeneralData itemData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(mLocation);
        MilitaryGeneralData pairData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(itemData.GeneralId);
        List<int> idlist = pairData.CORIDList;
        for (int j = 0; j < idlist.Count; j++)
        {
            int cor = idlist[j];
            string corstr = HRXmlMilitaryGeneral.GetInstance().GetAllCorIDResultForID(cor);
            string[] list = corstr.Split('-');
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i] == info.EquipMainId.ToString())
                {
                    isFatter = true;
                    break;
                }
            }
            if (isFatter)
                break;
        }
        return isFatter;
    }

    /// <summary>
    /// 筛选装备
    /// </summary>
    void FilterEquip()
    {
        //上一步还没有请求完成之前，不进行请求

        if (!mIsReturnOneKeyEquip || !mIsReturnTreasureChange)
            return;

        // Starting a round clears the previous choices and closes the gate until the replies or
        // the no-request paths reopen it.
        mChangeEquipmentDataDic.Clear();
        mIsReturnOneKeyEquip = false;
        mIsReturnTreasureChange = false;

        HRSceneManager.GetInstance().ShowWaitingScene(true);
        List<EquipmentData> equipmentList = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(1, 1);
        List<BagData> bagDataList = HRLogicBag.GetHRLogicBag().GetListBag2Data();
        List<int> equipmentIDs = new List<int>();
        bool isFindBetter = false;
        bool isAllEquiped = false;
        bool isSendTreasure = false;
        SelfEquipment[] list = mUI.GetComponentsInChildren<SelfEquipment>(true);
        foreach (SelfEquipment self in list)
        {
            //找到更优的装备图鉴，则需要显示更优的图鉴信息
            if (self.EquipType == EQUIPTYPE.Horse || self.EquipType == EQUIPTYPE.Book)
            {
                BagData bigInfo = null;
                int type = 0;
                if (self.EquipType == EQUIPTYPE.Horse)
                {
                    type = 4;
                }
                else
                {
                    type = 3;
                }
                foreach (BagData info in bagDataList)
                {
                    bool isFatterInfo = false;
                    // Only treasures not placed on anyone (WhereId 0) and of the slot's category
                    // are candidates.
                    if (info.WhereId == 0 && info.GoodsType == type)
                    {
                        isFatterInfo = isFatterBagData(info);
                        if (self.EquipmentID == 0)
                        {
                            //判断对比属性是不是相最大的
                            //如果找到的属性配合，则直接判断
                            if (isFatterInfo)
                            {
                                if (bigInfo == null)
                                {
                                    bigInfo = info;
                                }
                                else if (isFatterBagData(bigInfo))
                                {
                                    if (bigInfo.GoodsLv < info.GoodsLv)
                                    {
                                        bigInfo = info;
                                    }
                                }
                                else
                                {
                                    bigInfo = info;
                                    continue;
                                }
                            }
                            else
                            {
                                if (bigInfo == null)
                                {
                                    bigInfo = info;
                                }
                                else
                                {
                                    if (isFatterBagData(bigInfo))
                                    {
                                        continue;
                                    }
                                    else if (bigInfo.GoodsQuality < info.GoodsQuality && info.GoodsType == bigInfo.GoodsType)
                                    {
                                        bigInfo = info;
                                    }
                                    else if (bigInfo.GoodsQuality == info.GoodsQuality && bigInfo.GoodsLv < info.GoodsLv && info.GoodsType == bigInfo.GoodsType)
                                    {
                                        bigInfo = info;
                                    }
                                }
                            }
                        }
                        // When the slot already holds a treasure, the comparison starts from the
                        // worn item found by PrivateID, so a candidate has to beat it to replace
                        // it.
                        if (self.EquipmentID != 0)
                        {
                            BagData data = null;
                            if (bigInfo == null)
                            {
                                bigInfo = data = bagDataList.Find(p => p.Id == self.PrivateID);
                            }
                            else
                            {
                                data = bigInfo;
                            }
                            //身上的属性是否相配
                            if (isFatterInfo)
                            {
                                if (isFatterBagData(data))
                                {
                                    if (data.GoodsLv < info.GoodsLv)
                                    {
                                        bigInfo = info;
                                    }
                                }
                                else
                                {
                                    bigInfo = info;
                                }
                            }
                            else
                            {
                                if (isFatterBagData(data))
                                {
                                    continue;
                                }
                                else if (data.GoodsQuality < info.GoodsQuality && info.GoodsType == data.GoodsType)
                                {
                                    bigInfo = info;
                                }
                                else if (data.GoodsQuality == info.GoodsQuality && data.GoodsLv < info.GoodsLv && info.GoodsType == data.GoodsType)
                                {
                                    bigInfo = info;
                                }
                            }
                        }
                    }
                }
                // Find returns the worn treasure (or null when none is worn). A different
                // reference means the best choice is not what the slot already holds.
                bool isUpdate = false;
                if (bigInfo != bagDataList.Find(p => p.Id == self.PrivateID))
                {
                    isUpdate = true;
                }
                if (bigInfo != null)
                {
                    if (self.EquipmentID == 0 || isUpdate)
                    {
                        if (bigInfo.GoodsType == 3 && self.EquipType == EQUIPTYPE.Book)
                        {
                            // The widget and the bag data are updated right away, while the server
                            // request is sent; the reply arrives later through
                            // ReturnTreasureChange.
                            isSendTreasure = true;
                            self.EquipmentID = bigInfo.GoodsId;
                            self.PrivateID = bigInfo.Id;
                            //设置武将宝物装备
                            HRLogicArray.GetInstance().SendTreasureChange(mLocation, bigInfo.Id, "ReturnTreasureChange");
                            HRLogicBag.GetHRLogicBag().SetBag2DataUseByIDAndLocation(bigInfo.Id, mLocation, mGeneralName);

                        }
                        else if (bigInfo.GoodsType == 4 && self.EquipType == EQUIPTYPE.Horse)
                        {
                            isSendTreasure = true;
                            self.EquipmentID = bigInfo.GoodsId;
                            self.PrivateID = bigInfo.Id;
                            //设置武将宝物装备
                            HRLogicArray.GetInstance().SendTreasureChange(mLocation, bigInfo.Id, "ReturnTreasureChange");
                            HRLogicBag.GetHRLogicBag().SetBag2DataUseByIDAndLocation(bigInfo.Id, mLocation, mGeneralName);
                        }
                        isFindBetter = true;
                    }
                    else
                    {
                        //当没替换时需要关闭等待界面
                        mIsReturnTreasureChange = true;
                        mCloseReturnTreasureChange = true;
                        CloseShowWaitingScene();
                        continue;
                    }
                }
                else
                {
                    //当没替换时需要关闭等待界面
                    mIsReturnTreasureChange = true;
                    mCloseReturnTreasureChange = true;
                    CloseShowWaitingScene();
                    continue;
                }
            }
            else
            {
                // Equipment slots use the same ranking as treasures, with EquipQuaLevel in place
                // of GoodsQuality and with candidates limited to unworn items of the slot's Place.
                EquipmentData bigInfoEquipment = null;
                int equiptype = 0;
                if (self.EquipType == EQUIPTYPE.Helmet)
                {
                    equiptype = 1;
                }
                else if (self.EquipType == EQUIPTYPE.Jewelry)
                {
                    equiptype = 2;
                }
                else if (self.EquipType == EQUIPTYPE.Weapon)
                {
                    equiptype = 3;
                }
                else if (self.EquipType == EQUIPTYPE.Armor)
                {
                    equiptype = 4;
                }
                foreach (EquipmentData info in equipmentList)
                {
                    bool isFatterInfo = false;//是否匹配羁绊
                    if (info.EquipmentID == 0 && info.Place == equiptype)
                    {
                        isFatterInfo = isFatterEquipmentData(info);
                        if (self.EquipmentID == 0)
                        {
                            //判断对比属性是不是相最大的
                            //如果找到的属性配合，则直接判断
                            if (isFatterInfo)
                            {
                                if (bigInfoEquipment == null)
                                {
                                    bigInfoEquipment = info;
                                }
                                else if (isFatterEquipmentData(bigInfoEquipment))
                                {
                                    if (bigInfoEquipment.GoodsLv < info.GoodsLv)
                                    {
                                        bigInfoEquipment = info;
                                    }
                                }
                                else
                                {
                                    bigInfoEquipment = info;
                                    continue;
                                }
                            }
                            else
                            {
                                if (bigInfoEquipment == null)
                                {
                                    bigInfoEquipment = info;
                                }
                                else
                                {
                                    if (isFatterEquipmentData(bigInfoEquipment))
                                    {
                                        continue;
                                    }
                                    else if (bigInfoEquipment.EquipQuaLevel < info.EquipQuaLevel && info.GoodsType == bigInfoEquipment.GoodsType)
                                    {
                                        bigInfoEquipment = info;
                                    }
                                    else if (bigInfoEquipment.EquipQuaLevel == info.EquipQuaLevel && bigInfoEquipment.GoodsLv < info.GoodsLv && info.GoodsType == bigInfoEquipment.GoodsType)
                                    {
                                        bigInfoEquipment = info;
                                    }
                                }
                            }
                        }
                        if (self.EquipmentID != 0)
                        {
                            EquipmentData data = null;
                            if (bigInfoEquipment == null)
                            {
                                // With nothing better found yet, the worn item is located by
                                // PrivateID and used as the baseline for the comparison.
                                bigInfoEquipment = data = equipmentList.Find(p => p.EquipID == self.PrivateID);
                            }
                            else
                            {
                                data = bigInfoEquipment;
                            }
                            //身上的属性是否相配
                            if (isFatterInfo)
                            {
                                if (isFatterEquipmentData(data))
                                {
                                    if (data.GoodsLv < info.GoodsLv)
                                    {
                                        bigInfoEquipment = info;
                                    }
                                }
                                else
                                {
                                    bigInfoEquipment = info;
                                }
                            }
                            else
                            {
                                if (isFatterEquipmentData(data))
                                {
                                    continue;
                                }
                                else if (data.EquipQuaLevel < info.EquipQuaLevel && info.GoodsType == data.GoodsType)
                                {
                                    bigInfoEquipment = info;
                                }
                                else if (data.EquipQuaLevel == info.EquipQuaLevel && data.GoodsLv < info.GoodsLv && info.GoodsType == data.GoodsType)
                                {
                                    bigInfoEquipment = info;
                                }
                            }
                        }

                    }
                }

                //判断是否当前身上装备的物品更好
                if (bigInfoEquipment == null)
                    continue;
                bool isUpdate = false;
                if (bigInfoEquipment != equipmentList.Find(p => p.EquipID == self.PrivateID))
                {
                    isUpdate = true;
                }
                // Candidates were limited to unworn items, so a nonzero EquipmentID here means the
                // best remains the item found by PrivateID, the one already worn; it is only
                // logged and nothing is queued.
                if (bigInfoEquipment.EquipmentID != 0)
                {
                    Debug.Log("bigInfo被装备了" + bigInfoEquipment.EquipID + "|||" + bigInfoEquipment.EquipName);
                }
                else
                {
                    if (self.EquipmentID == 0 || isUpdate)
                    {
                        if (bigInfoEquipment.Place == 1 && self.EquipType == EQUIPTYPE.Helmet)
                        {
                            equipmentIDs.Add(bigInfoEquipment.EquipID);
                            // The key is the slot number from above, which ReturnOneKeyEquip
                            // recomputes from each widget's EquipType to apply the item.
                            mChangeEquipmentDataDic.Add(equiptype, bigInfoEquipment);
                        }
                        else if (bigInfoEquipment.Place == 2 && self.EquipType == EQUIPTYPE.Jewelry)
                        {
                            equipmentIDs.Add(bigInfoEquipment.EquipID);
                            mChangeEquipmentDataDic.Add(equiptype, bigInfoEquipment);
                        }
                        else if (bigInfoEquipment.Place == 3 && self.EquipType == EQUIPTYPE.Weapon)
                        {
                            equipmentIDs.Add(bigInfoEquipment.EquipID);
                            mChangeEquipmentDataDic.Add(equiptype, bigInfoEquipment);
                        }
                        else if (bigInfoEquipment.Place == 4 && self.EquipType == EQUIPTYPE.Armor)
                        {
                            equipmentIDs.Add(bigInfoEquipment.EquipID);
                            mChangeEquipmentDataDic.Add(equiptype, bigInfoEquipment);
                        }
                    }

                    if (equipmentIDs.Count > 0 && equipmentIDs != null)
                    {
                        isAllEquiped = true;
                    }

                }
            }
        }

        // If any treasure request went out, the treasure side must wait for its reply again,
        // overriding a done mark set by another treasure slot that had no change.
        if (isSendTreasure)
        {
            mIsReturnTreasureChange = false;
            mCloseReturnTreasureChange = false;
        }

        // A warning is shown when no slot received a better item of either kind.
        if (!isFindBetter && !isAllEquiped)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArrayWarningOneKeyEquip"));
        }

        // The chosen equipment ids are joined with underscores, for example 11, 42 and 7 become
        // "11_42_7", and sent for mLocation; the reply arrives as ReturnOneKeyEquip.
        string mess = string.Empty;
        if (equipmentIDs.Count > 0 && equipmentIDs != null)
        {
            for (int i = 0; i < equipmentIDs.Count; i++)
            {
                if (i < equipmentIDs.Count - 1)
                {
                    mess += equipmentIDs[i] + "_";
                }
                else
                {
                    mess += equipmentIDs[i];
                }
            }
            HRLogicArray.GetInstance().SendOneKeyEquip(mess, mLocation, "ReturnOneKeyEquip");
        }
        else
        {
            // Nothing to send, so the one-key side is marked done at once; the waiting screen
            // closes here if the treasure side is done as well.
            mIsReturnOneKeyEquip = true;
            mCloseReturnOneKeyEquip = true;
            CloseShowWaitingScene();
        }
    }

    /// <summary>
    /// 返回武将装备
    /// </summary>
    void OpenEquipmentList()
    {
        mHelmetList.Clear();
        mJewelryList.Clear();
        mWeaponList.Clear();
        mArmorList.Clear();
        mBookList.Clear();
        mHorseList.Clear();
        mUsedEquipmentDataList.Clear();
        mUsedTreasureDataList.Clear();
        mBagList = HRLogicBag.GetHRLogicBag().GetListBagData(2, 1);
        mEquipmentDataList = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(1, 1);

        //排列装备
        foreach (EquipmentData data in mEquipmentDataList)
        {
            if (data.Place == 1)
            {
                mHelmetList.Add(data);
            }
            else if (data.Place == 2)
            {
                mJewelryList.Add(data);
            }
            else if (data.Place == 3)
            {
                mWeaponList.Add(data);
            }
            else if (data.Place == 4)
            {
                mArmorList.Add(data);
            }
            if (data.EquipmentID != 0)
            {
                mUsedEquipmentDataList.Add(data);
            }
        }

        //排列宝物
        foreach (BagData data in mBagList)
        {
            if (data.GoodsType == 3)
            {
                mBookList.Add(data);
            }
            else if (data.GoodsType == 4)
            {
                mHorseList.Add(data);
            }
            if (data.WhereId != 0)
            {
                mUsedTreasureDataList.Add(data);
            }
        }

        GTScene scene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSelectEquip), PANELTYPE.PanelBoxNoEffect, true);
        HRSceneSelectEquip script = scene.GetComponent<HRSceneSelectEquip>();
        script.BagList = mBagList;
        script.Location = mLocation;
        script.GeneralName = mGeneralName;
        switch (mSelfEquipment.EquipType)
        {

            case EQUIPTYPE.Helmet:
                script.EquipmentList = mHelmetList;
                script.BagList = null;
                break;
            case EQUIPTYPE.Jewelry:
                script.EquipmentList = mJewelryList;
                script.BagList = null;
                break;
            case EQUIPTYPE.Weapon:
                script.EquipmentList = mWeaponList;
                script.BagList = null;
                break;
            case EQUIPTYPE.Armor:
                script.EquipmentList = mArmorList;
                script.BagList = null;
                break;
            case EQUIPTYPE.Book:
                script.BagList = mBookList;
                script.EquipmentList = null;
                break;
            case EQUIPTYPE.Horse:
                script.BagList = mHorseList;
                script.EquipmentList = null;
                break;
        }
    }
    /// <summary>
    /// Opens the general tips for the current card; ids above 99990 use the protagonist tips type
    /// and all others use the line-up type.
    /// </summary>
    void OnClickCard()
    {
        if (mGeneralData.GeneralId > 99990)
        {
            HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Protagonist, mGeneralData.Id, TIPSTYPE.Generals);
        }
        else
        {
            HRLogicTips.GetInstance().OpenTips(MAINUITYPE.LineUp, mGeneralData.Id, TIPSTYPE.Generals);
        }
    }
}
