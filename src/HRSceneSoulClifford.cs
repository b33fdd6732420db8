/*
 * Runs the soul-system rule-drawing panel: it builds a fixed five-realm cost table, sets up the
 * shared main UI chrome, and fills a wrapping list that shows the player's soul entries five to a
 * row. Button clicks check bag space and currency, then send a single, ten-times or beacon draw
 * request to HRLogicSoulSystem, passing a notification name. Each name matches a handler method
 * registered with NotificationCenter in RegisterMessage. The handlers re-read the realm id,
 * refresh mNeedCoins and redraw the realm sprites. The activation push then either rebuilds the
 * whole list, when mIsTen marks a ten-draw, or appends one cell to the last row.
 * mSoulSystemDataList, mSoulItem, mNeedCoins, mIsTen and mTokenAmount are the state shared across
 * these steps.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using ZalveFen;

public class HRSceneSoulClifford:GTScene
{

    /// <summary>
    /// Template row found under PanelList/Items/Item in InitData; its parent carries the
    /// JALTENORWrapContent that manages all rows.
    /// </summary>
    private GameObject mItem;
    /// <summary>
    /// Unsorted snapshot of every soul entry, re-read in InitData and on each activation push;
    /// CreateRule maps row n to entries 5n through 5n+4.
    /// </summary>
    private List<PublicClass.SoulSystemData> mSoulSystemDataList = new List<PublicClass.SoulSystemData>();
    /// <summary>
    /// Cell template last passed to CreateRule; AddRuleObject clones it to append a single new cell
    /// without rebuilding the list.
    /// </summary>
    private GameObject mSoulItem;
    /// <summary>
    /// Wrapping list of rows: maxNum is the row count and first is set to the last row index, with
    /// RefreshItem filling each row.
    /// </summary>
    private JALTENORWrapContent mJALTENORWrapContent;

    private List<UISprite> mSpriteRealmQuaList = new List<UISprite>();                      //境界品质图片
    private List<UISprite> mSpriteRealmList = new List<UISprite>();                         //境界图片
    private List<UISprite> mSpritePointerList = new List<UISprite>();                       //境界指针
    private List<UISprite> mBtnCliffordList = new List<UISprite>();                         //获取法则按钮
    /// <summary>
    /// Filled in InitData with realm ids 1 to 5; handlers match Id against GetRealmId to pick the
    /// single-draw cost.
    /// </summary>
    private List<PublicClass.SoulRealmAndNendGoldData> ListSoulRealmAndNendGoldData = new List<PublicClass.SoulRealmAndNendGoldData>();//境界和获取法则所需的灵石
    /// <summary>
    /// Checked by JudgeRoleSilverIfEnough before a single draw; it keeps its previous value when
    /// the realm id matches no table entry.
    /// </summary>
    private int mNeedCoins;                                                                 //获取法则的所需灵石
    /// <summary>
    /// Set after a successful activation push; CreateRule reads it together with the last index and
    /// mSoulItem.
    /// </summary>
    private bool mIsMessageReturn;
    /// <summary>
    /// Bag count of the beacon token, taken when the beacon button is clicked and read again when
    /// the beacon response arrives.
    /// </summary>
    private int mTokenAmount;
    /// <summary>
    /// Cleared at the top of every click, set when a ten-draw is sent and again when its response
    /// succeeds; ReturnSoulActivePush uses it to choose between a full rebuild and a single append.
    /// </summary>
    private bool mIsTen;                                                                    //10连转开关是否
    /// <summary>
    /// Four pointer sprites fetched by fixed path in InitData; SetRealmDisplay gives the current
    /// realm's pointer label_157_2 and the others label_157_1.
    /// </summary>
    private UISprite mSpritePointer0, mSpritePointer1, mSpritePointer2, mSpritePointer3;    //境界指针

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops any coroutines running on this component once the scene is torn down.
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

        // Scene buttons, list cells, the first top tab and the bottom buttons all route to
        // DealClickUIButton, so its name checks decide every action.
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        // Prefab that the base scene loads as mUI.
        SetScenePath("UI/SoulSystem/PanelSoulClifford.prefab");
    }

    protected override void OnInitMsgData()
    {
        // Observers are added before the base initialization and before the done flag is set, so
        // the handlers are in place once the scene counts its message data as ready.
        RegisterMessage();
        base.OnInitMsgData();
        SetMsgOverFlag(true);//场景数据初始化完毕
    }
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // InitData looks up children of mUI by path, so it runs only when the UI instance exists.
        if (mUI != null)
        {
            InitData();
        }
    }
    //消息初始化
    private void RegisterMessage()
    {
        // Each name is also passed as the callback name in the send calls, so a response is
        // delivered to the method of the same name.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSoulRealizate");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSoulRealizate10");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSoulActivePush");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSoulImmortalBeacon");
    }
    /// <summary>
    /// 成功的获取10连法则返回队列
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnSoulRealizate10(Notification ev)
    {
        // A Result of 0 means success; any other value skips the refresh and only shows Detail.
        ResultData resultobj = (ResultData)ev.data;
        if (resultobj != null && resultobj.Result == 0)
        {
            // Set again because every click clears it; the activation push that follows reads it
            // to rebuild the whole list, since ten new entries can span several rows.
            mIsTen = true;
            // Lists the names of all entries gained in this draw in one message.
            ShowGetRuleName();


            // No break is used, so the loop checks all five entries; ids are unique, so at most
            // one matches. For example, realm id 3 gives mNeedCoins 12000.
            foreach (PublicClass.SoulRealmAndNendGoldData SoulRealmAndNendGoldData in ListSoulRealmAndNendGoldData)
            {
                if (SoulRealmAndNendGoldData.Id == HRLogicSoulSystem.GetInstance().GetRealmId())
                {
                    mNeedCoins = SoulRealmAndNendGoldData.NeedGold;
                }
            }

            // Redraws the draw button, quality sprites and pointers for the realm id held after
            // the draw.
            SetRealmDisplay(HRLogicSoulSystem.GetInstance().GetRealmId());

        }
        else
        {

        }

        // Detail is shown whether or not Result was 0.
        HRSceneManager.GetInstance().AddDisplayWarmingText(resultobj.Detail);
    }

    /// <summary>
    /// 成功法则入背包回应-
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnSoulRealizate(Notification ev)
    {
        ResultData resultobj = (ResultData)ev.data;
        if (resultobj != null && resultobj.Result == 0)
        {
            foreach (PublicClass.SoulRealmAndNendGoldData SoulRealmAndNendGoldData in ListSoulRealmAndNendGoldData)
            {
                if (SoulRealmAndNendGoldData.Id == HRLogicSoulSystem.GetInstance().GetRealmId())
                {
                    mNeedCoins = SoulRealmAndNendGoldData.NeedGold;
                }
            }
            SetRealmDisplay(HRLogicSoulSystem.GetInstance().GetRealmId());
            // The newest entry is found by matching GetLastSoulDataId against the snapshot in
            // mSoulSystemDataList.
            int lastid = HRLogicSoulSystem.GetInstance().GetLastSoulDataId();
            PublicClass.SoulSystemData temp = mSoulSystemDataList.Find(
                delegate(PublicClass.SoulSystemData sData)
                {
                    return sData.Id == lastid;
                }
            );

            string name = null;

            // The star count picks the NGUI color tag wrapped around the name ([-] closes it): 1
            // and 2 give white, 3 to 5 each give their own color, and any other value leaves name
            // null.
            switch (temp.Stars)
            {
                case 1: name = "[ffffff]" + temp.Name + "[-]"; break;
                case 2: name = "[ffffff]" + temp.Name + "[-]"; break;
                case 3: name = "[00ccff]" + temp.Name + "[-]"; break;
                case 4: name = "[ff00ff]" + temp.Name + "[-]"; break;
                case 5: name = "[ff7f00]" + temp.Name + "[-]"; break;
                default: break;
            }

            // The colored name fills the placeholder of the localized success text.
            HRSceneManager.GetInstance().AddDisplayWarmingText(string.Format(PLocalization.Localize("UISoulSystemLabelSuccess"), name));
        }
        else
        {

        }

        HRSceneManager.GetInstance().AddDisplayWarmingText(resultobj.Detail);
    }

    /// <summary>
    /// 激活推送
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnSoulActivePush(Notification ev)
    {
        ResultData resultobj = (ResultData)ev.data;
        // The snapshot is re-read before the result check, so even a failed push replaces
        // mSoulSystemDataList.
        mSoulSystemDataList = HRLogicSoulSystem.GetInstance().GetAllListSoulSystemDataNotSort();
        if (resultobj != null && resultobj.Result == 0)
        {
            SetRealmDisplay(HRLogicSoulSystem.GetInstance().GetRealmId());
            mIsMessageReturn = true;
            int temp = 0;
            // Row count is Count divided by 5, rounded up. For example, 12 entries give 12 % 5 =
            // 2, so the third branch yields 3 rows. With 0 entries the first branch wins and gives
            // 0 rows, because 0 % 5 is 0.
            if (mSoulSystemDataList.Count % 5 == 0)
            {
                temp = mSoulSystemDataList.Count / 5;
            }
            else if (mSoulSystemDataList.Count < 5)
            {
                temp = 1;
            }
            else if (mSoulSystemDataList.Count % 5 != 0)
            {
                temp = mSoulSystemDataList.Count / 5 + 1;
            }

            // After a ten-draw the rows are destroyed and the wrap content is rebuilt exactly as
            // in InitData, with first pointing at the last row.
            if (mIsTen)
            {
                mJALTENORWrapContent.DestoryAllItem(false);
                mJALTENORWrapContent.maxNum = temp;
                mJALTENORWrapContent.first = temp - 1;
                mJALTENORWrapContent.clickCallback = DealClickUIButton;
                mJALTENORWrapContent.updateItemCallback = new JALTENORWrapContent.Callback(RefreshItem);
                mJALTENORWrapContent.Reset(false, true);
            }
            else
            {
                // A remainder of 1 means the new entry opened a new row, so one row is appended
                // and the list springs to it. For example, 11 entries spring to 11 / 5 + 1 = 3.
                if (mSoulSystemDataList.Count % 5 == 1)
                {
                    mJALTENORWrapContent.AppentItem(1);
                    mJALTENORWrapContent.SpringList(mSoulSystemDataList.Count / 5 + 1, 10.0f);
                }
                else
                {
                    // Otherwise the new cell fits into the existing last row through
                    // AddRuleObject. For example, 12 entries spring to 12 / 5 = 2 before the list
                    // refreshes.
                    AddRuleObject();
                    mJALTENORWrapContent.SpringList(mSoulSystemDataList.Count / 5, 10.0f);
                    mJALTENORWrapContent.RefreshList();
                }
            }
        }
        else
        {

        }

        // Hides the waiting overlay shown when the request was sent, on success or failure.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        HRSceneManager.GetInstance().AddDisplayWarmingText(resultobj.Detail);
    }

    /// <summary>
    /// 免费获取法则回应
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnSoulImmortalBeacon(Notification ev)
    {
        ResultData resultobj = (ResultData)ev.data;
        if (resultobj != null && resultobj.Result == 0)
        {

            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulImmortalTitle"));
            // mTokenAmount was read at click time; a positive count means the token path was
            // taken, so the local bag entry for the same item id is updated.
            if (mTokenAmount > 0)
            {
                HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(21021, 1);
            }
            // Same cost lookup as in the other handlers, run after the beacon response.
            foreach (PublicClass.SoulRealmAndNendGoldData SoulRealmAndNendGoldData in ListSoulRealmAndNendGoldData)
            {
                if (SoulRealmAndNendGoldData.Id == HRLogicSoulSystem.GetInstance().GetRealmId())
                {
                    mNeedCoins = SoulRealmAndNendGoldData.NeedGold;
                }
            }
            SetRealmDisplay(HRLogicSoulSystem.GetInstance().GetRealmId());
        }
        else
        {

        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        HRSceneManager.GetInstance().AddDisplayWarmingText(resultobj.Detail);
    }
    //数据初始化
    private void InitData()
    {
        // Clearing first keeps a repeated InitData from appending a second set of five realms.
        if (ListSoulRealmAndNendGoldData.Count > 0)
        {
            ListSoulRealmAndNendGoldData.Clear();
        }
        // Five realm entries with ids 1 to 5, NGUI-colored names and costs rising from 4000 to
        // 30000.
        PublicClass.SoulRealmAndNendGoldData Elyat = new PublicClass.SoulRealmAndNendGoldData();//依略特
        PublicClass.SoulRealmAndNendGoldData Chichi = new PublicClass.SoulRealmAndNendGoldData();//琪琪
        PublicClass.SoulRealmAndNendGoldData Seakeefe = new PublicClass.SoulRealmAndNendGoldData();//塞克菲里
        PublicClass.SoulRealmAndNendGoldData Luxinda = new PublicClass.SoulRealmAndNendGoldData();//露辛达
        PublicClass.SoulRealmAndNendGoldData Serafina = new PublicClass.SoulRealmAndNendGoldData();//塞拉女神

        //1--依略特,2--琪琪,3--塞克菲里,4--露辛达,5--塞拉女神
        Elyat.Id = 1;
        Elyat.Name = "[C0C0C0]" + "依略特" + "[-]";
        Elyat.NeedGold = 4000;
        ListSoulRealmAndNendGoldData.Add(Elyat);


        Chichi.Id = 2;
        Chichi.Name = "[00FF00]" + "琪琪" + "[-]";
        Chichi.NeedGold = 8000;
        ListSoulRealmAndNendGoldData.Add(Chichi);

        Seakeefe.Id = 3;
        Seakeefe.Name = "[00CCFF]" + "塞克菲里" + "[-]";
        Seakeefe.NeedGold = 12000;
        ListSoulRealmAndNendGoldData.Add(Seakeefe);

        Luxinda.Id = 4;
        Luxinda.Name = "[FF00FF]" + "露辛达" + "[-]";
        Luxinda.NeedGold = 20000;
        ListSoulRealmAndNendGoldData.Add(Luxinda);

        Serafina.Id = 5;
        Serafina.Name = "[FF7F00]" + "塞拉女神" + "[-]";
        Serafina.NeedGold = 30000;
        ListSoulRealmAndNendGoldData.Add(Serafina);

        #region 初始化界面
        // Sets up the shared main UI for this panel: chat and mail hidden, bottom buttons and
        // black backdrop shown, arrows, scroll bar and top title cleared.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        // Three top tabs. The first, drawn as Downed, is this panel and routes to
        // DealClickUIButton; the other two open the replacing and bag scenes.
        List<PublicClass.LabButtonData> labButtonDataList = new List<PublicClass.LabButtonData>();
        PublicClass.LabButtonData labButtonData1 = new PublicClass.LabButtonData();

        labButtonData1.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        labButtonData1.ClickCallback = DealClickUIButton;
        labButtonData1.BtnName = PLocalization.Localize("UISoulClifford");

        PublicClass.LabButtonData labButtonData2 = new PublicClass.LabButtonData();
        labButtonData2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        labButtonData2.ClickCallback = DealClickEquip;
        labButtonData2.BtnName = PLocalization.Localize("UISoulReplacing");

        PublicClass.LabButtonData labButtonData3 = new PublicClass.LabButtonData();
        labButtonData3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        labButtonData3.ClickCallback = DealClickBag;
        labButtonData3.BtnName = PLocalization.Localize("UISoulBag");
        labButtonDataList.Add(labButtonData1);
        labButtonDataList.Add(labButtonData2);
        labButtonDataList.Add(labButtonData3);
        HRLogicMainUI.GetInstance().SetTopButtonState(labButtonDataList);

        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        // The bottom left, right and center buttons also report to DealClickUIButton, where their
        // names match no branch.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, PLocalization.Localize("UISoulUpLevel2"), DealClickUIButton);
        HRLogicMainUI.GetInstance().ShowPublicScene();
        #endregion

        // Pointer sprites are fetched individually by path because SetRealmDisplay addresses them
        // one by one.
        mSpritePointer0 = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "AnchorCenterBottom/GroupBack/GroupCenter/SpritePointer0");
        mSpritePointer1 = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "AnchorCenterBottom/GroupBack/GroupCenter/SpritePointer1");
        mSpritePointer2 = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "AnchorCenterBottom/GroupBack/GroupCenter/SpritePointer2");
        mSpritePointer3 = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "AnchorCenterBottom/GroupBack/GroupCenter/SpritePointer3");
        // Sorts sprites by name prefix. SpriteRealmQua must be tested before SpriteRealm, because
        // every SpriteRealmQua name also starts with SpriteRealm.
        foreach (UISprite mSprite in GetListSprite())
        {
            if (mSprite.name.StartsWith("SpritePointer"))
            {
                mSpritePointerList.Add(mSprite);
            }
            else if (mSprite.name.StartsWith("SpriteRealmQua"))
            {
                mSpriteRealmQuaList.Add(mSprite);
            }
            else if (mSprite.name.StartsWith("SpriteRealm"))
            {
                // A realm sprite ending in n (0 to 4) gets icon id 10001 + n, matching the ids
                // SetRealmDisplay uses later.
                if (mSprite.name.EndsWith("0"))
                {
                    HRSceneManager.GetInstance().SetPublicIconImage(99999, mSprite, 10001, null, 1, true);
                }
                else if (mSprite.name.EndsWith("1"))
                {
                    HRSceneManager.GetInstance().SetPublicIconImage(99999, mSprite, 10002, null, 1, true);
                }
                else if (mSprite.name.EndsWith("2"))
                {
                    HRSceneManager.GetInstance().SetPublicIconImage(99999, mSprite, 10003, null, 1, true);
                }
                else if (mSprite.name.EndsWith("3"))
                {
                    HRSceneManager.GetInstance().SetPublicIconImage(99999, mSprite, 10004, null, 1, true);
                }
                else if (mSprite.name.EndsWith("4"))
                {
                    HRSceneManager.GetInstance().SetPublicIconImage(99999, mSprite, 10005, null, 1, true);
                }
                mSpriteRealmList.Add(mSprite);
            }
            else if (mSprite.name.StartsWith("BtnClifford"))
            {
                mBtnCliffordList.Add(mSprite);
            }
        }

        // Row count uses the same rounding as ReturnSoulActivePush: for example, 7 entries give 2
        // rows.
        mSoulSystemDataList = HRLogicSoulSystem.GetInstance().GetAllListSoulSystemDataNotSort();
        int mDifferent = 0;
        if (mSoulSystemDataList.Count % 5 == 0)
        {
            mDifferent = mSoulSystemDataList.Count / 5;
        }
        else if (mSoulSystemDataList.Count < 5)
        {
            mDifferent = 1;
        }
        else if (mSoulSystemDataList.Count % 5 != 0)
        {
            mDifferent = mSoulSystemDataList.Count / 5 + 1;
        }
        // The template row's parent holds the wrap content, which is configured and reset before
        // the realm display is drawn.
        mItem = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "AnchorCenterTop/Group1/PanelList/Items/Item").gameObject;
        mJALTENORWrapContent = mItem.transform.parent.GetComponent<JALTENORWrapContent>();
        mJALTENORWrapContent.maxNum = mDifferent;
        mJALTENORWrapContent.first = mDifferent - 1;
        mJALTENORWrapContent.clickCallback = DealClickUIButton;
        mJALTENORWrapContent.updateItemCallback = new JALTENORWrapContent.Callback(RefreshItem);
        mJALTENORWrapContent.Reset(false, true);

        // The cost must be known before any draw click, so it is looked up here from the current
        // realm id.
        foreach (PublicClass.SoulRealmAndNendGoldData SoulRealmAndNendGoldData in ListSoulRealmAndNendGoldData)
        {
            if (SoulRealmAndNendGoldData.Id == HRLogicSoulSystem.GetInstance().GetRealmId())
            {
                mNeedCoins = SoulRealmAndNendGoldData.NeedGold;
            }
        }

        SetRealmDisplay(HRLogicSoulSystem.GetInstance().GetRealmId());
    }
    //界面各种按钮的响应
    void DealClickUIButton(GameObject click)
    {
        // Cleared on every click; only the ten-draw branch sets it back, so a later single draw
        // takes the append path in ReturnSoulActivePush.
        mIsTen = false;
        if (DebugLogSwitch == true)
        {
            Debug.Log("Click=" + click.name);
        }
        // BtnEnter is matched but has no action.
        if (click.name.Equals("BtnEnter"))
        {

        }
        //获取法则
        else if (click.name.StartsWith("BtnClifford"))
        {
            //判断时否是列表已满
            if (HRLogicSoulSystem.GetInstance().GetAllListSoulSystemDataInBagAmount() >= 150)
            {
                GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptSoulSystem), ZalveFen.PANELTYPE.PanelBox);
                return;
            }
            else
            {
                // A single draw costs mNeedCoins, the realm-dependent price set by the last
                // lookup.
                if (HRLogicRole.GetInstance().JudgeRoleSilverIfEnough(mNeedCoins, true))
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                    // Requests one draw; the response arrives at ReturnSoulRealizate.
                    HRLogicSoulSystem.GetInstance().SendSoulRealization(1, "ReturnSoulRealizate");
                }
            }
        }
        else if (click.name.Equals("BtnIntroduction"))
        {
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneSoulIntroduction), ZalveFen.PANELTYPE.PanelBox);
        }
        else if (click.name.Equals("BtnRealizate10Times"))
        {
            //判断时否是列表已满
            if (HRLogicSoulSystem.GetInstance().GetAllListSoulSystemDataInBagAmount() >= 150)
            {
                HRSceneManager.GetInstance().ShowWaitingScene(false);
                GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptSoulSystem), ZalveFen.PANELTYPE.PanelBox);

                return;
            }
            else
            {
                // The ten-draw uses a fixed 300000 check regardless of realm, and shows its own
                // error text when that check fails.
                if (HRLogicRole.GetInstance().JudgeRoleSilverIfEnough(300000, false))
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                    mIsTen = true;
                    // Requests ten draws; the response arrives at ReturnSoulRealizate10.
                    HRLogicSoulSystem.GetInstance().SendSoulRealization(10, "ReturnSoulRealizate10");
                }
                else
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulSystemError1"));
                }
            }
        }
        else if (click.name.Equals("BtnImmortalBeacon"))
        {
            ClickBtnImmortalBeacon();
        }
        else if (click.name.Equals("BtnListRule"))
        {
            // CreateRule and AddRuleObject name each cell after its entry Id, so the clicked
            // button's parent name parses back to that id.
            int soulId = int.Parse(click.transform.parent.name);
            HRLogicSoulSystem.GetInstance().OpenSoulInformationView(PublicClass.OPENSOULINFOWAY.FromSoulList, soulId);
        }
    }

    void DealClickEquip(GameObject click)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulReplacing), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    void DealClickBag(GameObject click)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulBag), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    private void RefreshItem(GameObject item, int index)
    {
        // The row's child named 0 is the cell template; the row is cleared through
        // DestoryTargeAllChildren before CreateRule clones fresh cells from it.
        GameObject mTempItem = PublicFunction.GetComponentByLocalPath<Transform>(item, "0").gameObject;
        PublicFunction.DestoryTargeAllChildren(item, mTempItem);
        CreateRule(mTempItem, index);
    }


    private void CreateRule(GameObject item, int index)
    {
        // Kept so AddRuleObject can clone the same template when a single draw adds an entry.
        mSoulItem = item;
        // Row index n covers entries 5n up to 5n+4. For example, index 2 covers 10 to 14.
        int count = (index + 1) * 5;
        int initialisationNumber = count - 5;
        for (int i = initialisationNumber; i < count; ++i)
        {
            GameObject temp = null;
            // The last row may be partial, so the loop stops at the end of the snapshot.
            if (i > mSoulSystemDataList.Count - 1)
            {
                break;
            }
            PublicClass.SoulSystemData SoulSystemData = mSoulSystemDataList[i];

            PublicClass.XmlRuleAttributeData RuleAttributeData = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(SoulSystemData.SoulId);

            temp = Instantiate(item) as GameObject;
            // Layer应该和原有的对象同层
            temp.transform.parent = item.transform.parent;
            temp.transform.localScale = Vector2.one;

            // The column runs from 1 to 5, with a remainder of 0 mapped to 5. x = -285 + (column -
            // 1) * 142.5 gives columns at -285, -142.5, 0, 142.5 and 285; for example, i = 7 gives
            // column 3 and x = 0.
            int index2 = (i + 1) % 5;
            if ((i + 1) % 5 == 0)
            {
                index2 = 5;
            }


            float offPosition = -285 + (index2 - 1) * 142.5f;
            temp.transform.localPosition = new Vector2(offPosition, item.transform.localPosition.y);

            UISprite SpriteRule = PublicFunction.GetComponentByLocalPath<UISprite>(temp, "BtnListRule/SpriteRule");
            UISprite SpriteRuleQuality = PublicFunction.GetComponentByLocalPath<UISprite>(temp, "SpriteRuleQuality");
            UILabel LabelRuleName = PublicFunction.GetComponentByLocalPath<UILabel>(temp, "LabelRuleName");
            UILabel LabelRuleLevel = PublicFunction.GetComponentByLocalPath<UILabel>(temp, "LabelRuleLevel");

            UIEventListener BtnListRule = PublicFunction.GetComponentByLocalPath<UIEventListener>(temp, "BtnListRule");
            if (BtnListRule != null)
            {
                BtnListRule.onClick = DealClickUIButton;
                BtnListRule.GetComponent<UIDragScrollView>().enabled = true;
            }
            if (LabelRuleName != null)
            {
                LabelRuleName.text = string.Format("[b]{0}", RuleAttributeData.Name);
                // The color index is the star count minus one, passed through
                // PublicFunction.StarConditions.
                int Stars = SoulSystemData.Stars - 1;
                Stars = PublicFunction.StarConditions(Stars);
                HRSceneManager.GetInstance().SetPublicLabelColor(LabelRuleName, Stars);
            }
            if (LabelRuleLevel != null)
            {
                LabelRuleLevel.text = string.Format("[b]{0}", string.Format(PLocalization.Localize("UIPublicStringLevelText"), SoulSystemData.Lv));
            }
            if (SpriteRule != null)
            {
                HRSceneManager.GetInstance().SetPublicIconImage(SoulSystemData.SoulId, SpriteRule, RuleAttributeData.ImageId, null, SoulSystemData.QuaLevel, true);
            }
            if (SpriteRuleQuality != null)
            {
                SpriteRuleQuality.enabled = true;
            }
            if (mSoulSystemDataList.Count - 1 == i && mIsMessageReturn && mSoulItem != null)
            {

            }
            // The template stays hidden and only the clones show; each clone is named after its Id
            // for the BtnListRule click lookup.
            item.SetActive(false);
            temp.SetActive(true);
            temp.name = SoulSystemData.Id.ToString();
        }
    }

    /// <summary>
    /// 设置境界图片和获取名字显示
    /// </summary>
    private void SetRealmDisplay(int realm)
    {
        // Only the button named BtnClifford plus the realm id stays active, so exactly one draw
        // button shows when that name exists.
        foreach (UISprite mBtnClifford in mBtnCliffordList)
        {
            if (mBtnClifford.name.Equals("BtnClifford" + realm.ToString()))
            {
                mBtnClifford.gameObject.SetActive(true);
            }
            else
            {
                mBtnClifford.gameObject.SetActive(false);
            }
        }

        // Quality sprites are numbered from 0, so realm id r matches the suffix r - 1. For
        // example, realm 3 highlights the sprite ending in 2 with icon 4, and the others get icon
        // 1.
        foreach (UISprite mSpriteRealmQua in mSpriteRealmQuaList)
        {
            if (mSpriteRealmQua.name.EndsWith((realm - 1).ToString()))
            {
                GTResourceManager.SetSpriteIcon(mSpriteRealmQua, "4", true);
            }
            else
            {
                GTResourceManager.SetSpriteIcon(mSpriteRealmQua, "1", false);
            }
        }

        // Realm sprite n is drawn with its last argument true only when the realm id equals n + 1.
        // There are four pointers for five realms, and realm 5 leaves all four at label_157_1.
        foreach (UISprite mSpriteRealm in mSpriteRealmList)
        {
            switch (mSpriteRealm.name)
            {
                case "SpriteRealm0":
                    if (HRLogicSoulSystem.GetInstance().GetRealmId() == 1)
                    {
                        HRSceneManager.GetInstance().SetPublicIconImage(99999, mSpriteRealm, 10001, null, 1, true);
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer0, "label_157_2");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer1, "label_157_1");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer2, "label_157_1");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer3, "label_157_1");
                    }
                    else
                    {
                        HRSceneManager.GetInstance().SetPublicIconImage(99999, mSpriteRealm, 10001, null, 1, false);
                    }
                    break;
                case "SpriteRealm1":
                    if (HRLogicSoulSystem.GetInstance().GetRealmId() == 2)
                    {
                        HRSceneManager.GetInstance().SetPublicIconImage(99999, mSpriteRealm, 10002, null, 1, true);
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer0, "label_157_1");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer1, "label_157_2");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer2, "label_157_1");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer3, "label_157_1");
                    }
                    else
                    {
                        HRSceneManager.GetInstance().SetPublicIconImage(99999, mSpriteRealm, 10002, null, 1, false);
                    }
                    break;
                case "SpriteRealm2":
                    if (HRLogicSoulSystem.GetInstance().GetRealmId() == 3)
                    {
                        HRSceneManager.GetInstance().SetPublicIconImage(99999, mSpriteRealm, 10003, null, 1, true);
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer0, "label_157_1");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer1, "label_157_1");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer2, "label_157_2");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer3, "label_157_1");
                    }
                    else
                    {
                        HRSceneManager.GetInstance().SetPublicIconImage(99999, mSpriteRealm, 10003, null, 1, false);
                    }
                    break;
                case "SpriteRealm3":
                    if (HRLogicSoulSystem.GetInstance().GetRealmId() == 4)
                    {
                        HRSceneManager.GetInstance().SetPublicIconImage(99999, mSpriteRealm, 10004, null, 1, true);
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer0, "label_157_1");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer1, "label_157_1");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer2, "label_157_1");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer3, "label_157_2");
                    }
                    else
                    {
                        HRSceneManager.GetInstance().SetPublicIconImage(99999, mSpriteRealm, 10004, null, 1, false);
                    }
                    break;
                case "SpriteRealm4":
                    if (HRLogicSoulSystem.GetInstance().GetRealmId() == 5)
                    {
                        HRSceneManager.GetInstance().SetPublicIconImage(99999, mSpriteRealm, 10005, null, 1, true);
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer0, "label_157_1");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer1, "label_157_1");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer2, "label_157_1");
                        HRSceneManager.GetInstance().SetUISpriteName(mSpritePointer3, "label_157_1");
                    }
                    else
                    {
                        HRSceneManager.GetInstance().SetPublicIconImage(99999, mSpriteRealm, 10005, null, 1, false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 当获取法则消息返回添加一个面板在第一个的
    /// </summary>
    private void AddRuleObject()
    {
        // Called after a single draw, once the snapshot already holds the new entry, to place that
        // one cell into the current last row.
        GameObject temp = null;
        int lastid = HRLogicSoulSystem.GetInstance().GetLastSoulDataId();
        PublicClass.SoulSystemData temp2 = mSoulSystemDataList.Find(
           delegate(PublicClass.SoulSystemData sData)
           {
               return sData.Id == lastid;
           }
       );

        PublicClass.XmlRuleAttributeData RuleAttributeData = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(temp2.SoulId);

        temp = Instantiate(mSoulItem) as GameObject;
        temp.transform.parent = mSoulItem.transform.parent;
        temp.transform.localScale = Vector2.one;

        // The column comes from the new Count. For example, 12 entries give column 2 and x =
        // -142.5, while 10 entries map the remainder 0 to column 5 and x = 285.
        int index2 = (mSoulSystemDataList.Count) % 5;

        if (mSoulSystemDataList.Count % 5 == 0)
        {
            index2 = 5;
        }

        float offPosition = -285 + (index2 - 1) * 142.5f;
        temp.transform.localPosition = new Vector2(offPosition, mSoulItem.transform.localPosition.y);


        UISprite SpriteRule = PublicFunction.GetComponentByLocalPath<UISprite>(temp, "BtnListRule/SpriteRule");
        UISprite SpriteRuleQuality = PublicFunction.GetComponentByLocalPath<UISprite>(temp, "SpriteRuleQuality");
        UILabel LabelRuleName = PublicFunction.GetComponentByLocalPath<UILabel>(temp, "LabelRuleName");
        UILabel LabelRuleLevel = PublicFunction.GetComponentByLocalPath<UILabel>(temp, "LabelRuleLevel");

        UIEventListener BtnListRule = PublicFunction.GetComponentByLocalPath<UIEventListener>(temp, "BtnListRule");
        TweenPosition mTweenPosition = temp.GetComponent<TweenPosition>();

        if (BtnListRule != null)
        {
            BtnListRule.onClick = DealClickUIButton;
            BtnListRule.GetComponent<UIDragScrollView>().enabled = true;
        }
        if (LabelRuleName != null)
        {
            LabelRuleName.text = string.Format("[b]{0}", RuleAttributeData.Name);
        }
        if (LabelRuleLevel != null)
        {
            LabelRuleLevel.text = string.Format("[b]{0}", string.Format(PLocalization.Localize("UIPublicStringLevelText"), temp2.Lv));
        }
        if (SpriteRule != null)
        {
            HRSceneManager.GetInstance().SetPublicIconImage(temp2.SoulId, SpriteRule, RuleAttributeData.ImageId, null, temp2.QuaLevel, true);
        }
        if (SpriteRuleQuality != null)
        {
            SpriteRuleQuality.enabled = true;
        }
        if (mTweenPosition != null)
        {
        }
        // The template is moved to the new cell's x at y 0 before the clone is shown.
        mSoulItem.transform.localPosition = new Vector3(offPosition, 0, 0);
        temp.SetActive(true);
        // Named after the entry Id so a click on its BtnListRule can parse the id from the parent.
        temp.name = temp2.Id.ToString();
    }
    /// <summary>
    /// 点击免费获得法则小面板
    /// </summary>
    private void ClickBtnImmortalBeacon()
    {

        // The token count is stored so ReturnSoulImmortalBeacon knows which payment path was
        // taken.
        mTokenAmount = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(21021);

        // At realm 4 or above the beacon is refused with a prompt and no request is sent.
        if (HRLogicSoulSystem.GetInstance().GetRealmId() >= 4)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulSystemLabelBtnImmortalBeaconPrompt1"));

            return;
        }
        else
        {
            // With a token in the bag, only bag space is checked before sending the request.
            if (mTokenAmount > 0)
            {
                if (HRLogicSoulSystem.GetInstance().GetAllListSoulSystemDataInBagAmount() >= 150)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulSystemLabelUnEnoughPlacePrompt"));

                    return;
                }
                else
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                    HRLogicSoulSystem.GetInstance().SendImmortalGuiding("ReturnSoulImmortalBeacon");

                    return;
                }
            }
            else
            {
                // Without a token, a gold check of 50 comes first; on failure only a debug log and
                // hiding the overlay happen here.
                if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(50) == false)
                {
                    if (DebugLogSwitch.Equals(true))
                    {
                        Debug.Log("灵石不足");
                    }
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                    return;
                }
                else
                {


                    // The bag-space check runs after the gold check on this path, and both paths
                    // send the same request and callback name.
                    if (HRLogicSoulSystem.GetInstance().GetAllListSoulSystemDataInBagAmount() >= 150)
                    {
                        HRSceneManager.GetInstance().ShowWaitingScene(false);
                        HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulSystemLabelUnEnoughPlacePrompt"));

                        return;
                    }

                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                    HRLogicSoulSystem.GetInstance().SendImmortalGuiding("ReturnSoulImmortalBeacon");
                    return;
                }

            }
        }

    }
    /// <summary>
    /// 获得法则时的提示
    /// </summary>
    private void ShowGetRuleName()
    {
        // Entries gained by the last draw. An empty list logs an error and shows no message.
        List<PublicClass.SoulSystemData> mListGetSoulSystemData = HRLogicSoulSystem.GetInstance().GetListGetSoulSystemData();
        if (mListGetSoulSystemData.Count < 1)
        {
            Debug.LogError("获得0个法则");
            return;
        }
        // The localized header starts the message; the StringBuilder grows past its initial
        // 128-character capacity as needed.
        StringBuilder sb = new StringBuilder(PLocalization.Localize("UISoulSystemLabelGetRulePrompt"), 128);

        for (int i = 0, im = mListGetSoulSystemData.Count; i < im; i++)
        {
            // The color index is the star count minus one, passed through StarConditions as in
            // CreateRule; each name is preceded by a blank line.
            int index = mListGetSoulSystemData[i].Stars - 1;
            index = PublicFunction.StarConditions(index);

            sb.Append("\n");
            sb.Append("\n");
            sb.Append(HRSceneManager.GetInstance().GetPublicNameColor(HRXmlSoulSystem.GetInstance().GetRuleNameFromXmlRuleAttributeData(mListGetSoulSystemData[i].SoulId), index));

        }
        HRSceneManager.GetInstance().AddDisplayWarmingText(sb.ToString());
    }
    
    
}
