/*
 * Drives the normal stage selection screen. On scene init it sets up the shared main UI frame,
 * caches the unlocked page list and binds a wrap-content scroller whose callbacks fill pages and
 * react to scrolling. UpdateItem fills a page object for a given index, and
 * CreateDuplicateByDuplicateData lays out each stage node with its name, new-flag animation and
 * three star states. Pages are renamed to scene ids and nodes to stage ids, and later callbacks
 * read those names back: the move-finish handler matches them to start novice guides, and the
 * stage click parses one to choose the stage to enter. The scroll position is saved to the
 * duplicate logic singleton on destroy and read back on the next init.
 */
using UnityEngine;
using PublicClass;
using System.Collections.Generic;
using System;
using ZalveFen;

/// <summary>
/// 普通副本界面
/// </summary>
public class HRSceneNormalDuplicate : GTScene
{
    // 普通副本关卡列表控件
    private JALTENORWrapContent mJALTENORWrapContent;
    // 活动副本数量文本
    private UILabel mLabeActivityNum;
    // 当前解锁的副本数据
    private List<DuplicatePassDataEdit> mListDuplicateCommonServer = new List<DuplicatePassDataEdit>();

    #region GTScene方法
    protected override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// Saves the scroller's current first index before teardown so the next OnInitSceneData can
    /// restore it; this is skipped when the UI was never built and the scroller is still null.
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        if (mJALTENORWrapContent != null)
        {
            HRLogicDuplicate.GetInstance().SetNormalDuplicateSaveFirst(mJALTENORWrapContent.GetCurrentFirst());
        }

        // Stops the background texture loads started in UpdateItem so none of them keep running
        // after the scene is gone.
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

    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();

    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        // Later child lookups, such as PanelList/Items, are local paths inside this prefab.
        SetScenePath("UI/Duplicate/PanelOrdinaryDuplicate.prefab");

    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        SetMsgOverFlag(true);
        RegisterMessage();
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // Resets a separate saved value, the pass save-first, to 0; it is not the page position
        // read further down.
        HRLogicDuplicate.GetInstance().SetNormalDuplicatePassSaveFirst(0);

        // All screen setup depends on the loaded prefab; when mUI is null the scroller stays null,
        // and the destroy and arrow methods check for that.
        if (mUI != null)
        {
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(true);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(null);
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(null);

            // Three top tabs in order: normal, elite and activity. The normal tab starts Downed
            // because this screen is that tab, and the other two start Normal.
            List<LabButtonData> listLabButtonData = new List<LabButtonData>();
            LabButtonData ordinaryLabButtonData = new LabButtonData();
            ordinaryLabButtonData.BtnName = PLocalization.Localize("UIDuplicateType2");
            ordinaryLabButtonData.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            ordinaryLabButtonData.ClickCallback = OnDuplicateOrdinaryClick;
            listLabButtonData.Add(ordinaryLabButtonData);

            LabButtonData elicateLabButtonData = new LabButtonData();
            elicateLabButtonData.BtnName = PLocalization.Localize("UIDuplicateType1");
            elicateLabButtonData.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            elicateLabButtonData.ClickCallback = OnDuplicateElicateClick;
            listLabButtonData.Add(elicateLabButtonData);

            LabButtonData activitiesLabButtonData = new LabButtonData();
            activitiesLabButtonData.BtnName = PLocalization.Localize("UIDuplicateType3");
            activitiesLabButtonData.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            activitiesLabButtonData.ClickCallback = OnActivitiesDuplicateClick;
            listLabButtonData.Add(activitiesLabButtonData);

            HRLogicMainUI.GetInstance().SetTopButtonState(listLabButtonData);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "返回", null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "主页", null);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "确定", null);

            HRLogicMainUI.GetInstance().ShowPublicScene();

            HRLogicDuplicate.GetInstance().RefreshDuplicatePromptPointState();
            // The cached page list is the scroller's data source: its Count becomes maxNum, and
            // UpdateItem indexes into it.
            mListDuplicateCommonServer = HRLogicDuplicate.GetInstance().GetUnlockDuplicatePassDataEdit();

            mJALTENORWrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelList/Items");
            // These four callbacks link the scroller back to this class: page clicks, page fills,
            // scroll-stop handling for guides, and arrow updates when a page is centred.
            mJALTENORWrapContent.clickCallback = OnItemClick;
            mJALTENORWrapContent.updateItemCallback = UpdateItem;
            mJALTENORWrapContent.moveEffectFinishCallback = ItemMoveFinishBack;
            mJALTENORWrapContent.centerCallback = ItemMoveCenterBack;
            mJALTENORWrapContent.maxNum = mListDuplicateCommonServer.Count;
            float saveFirst = HRLogicDuplicate.GetInstance().GetNormalDuplicateSaveFirst();
            // A negative saved value is replaced by the last page index. For example, 5 unlocked
            // pages give first = 4, and 0 pages give -1.
            if (saveFirst < 0)
            {
                saveFirst = mJALTENORWrapContent.maxNum - 1;
            }
            mJALTENORWrapContent.first = saveFirst;
            mJALTENORWrapContent.Reset(false, true);

            // The float is truncated to an int so the arrows match the page the scroller starts
            // on.
            InitLeftRightArrowState((int)saveFirst);
        }
    }
    #endregion

    /// <summary>
    /// 当有Item移动到中间的时候触发的事件
    /// </summary>
    /// <param name="item"></param>
    private void ItemMoveCenterBack(GameObject item)
    {
        if (mJALTENORWrapContent != null)
        {
            if (item != null)
            {
                // GetIndex maps the centred GameObject back to its page index, so the arrows
                // follow swipes as well as the starting position.
                int index = mJALTENORWrapContent.GetIndex(item);
                InitLeftRightArrowState(index);
            }
        }
    }

    /// <summary>
    /// 初始化左右箭头的状态
    /// </summary>
    /// <param name="index"></param>
    private void InitLeftRightArrowState(int index)
    {
        if (mJALTENORWrapContent != null)
        {
            // Arrows appear only with two or more pages; with one page or none they are hidden
            // with mode 0. Otherwise the second argument is 1 on the first page, -1 on the last
            // and 2 in between, so maxNum 3 gives 1, 2 and -1 for indices 0, 1 and 2.
            if (mJALTENORWrapContent.maxNum > 1)
            {
                if (index <= 0)
                {
                    // 最开始
                    HRLogicMainUI.GetInstance().SetLeftRightArrowState(true, 1);
                }
                else if (index >= mJALTENORWrapContent.maxNum - 1)
                {
                    // 最尾
                    HRLogicMainUI.GetInstance().SetLeftRightArrowState(true, -1);
                }
                else
                {
                    HRLogicMainUI.GetInstance().SetLeftRightArrowState(true, 2);
                }
            }
            else
            {
                HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            }
        }

    }

    /// <summary>
    /// 当列表滚轮移动到最终点抛出的事件
    /// 这里处理了新手指引
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    private void ItemMoveFinishBack(GameObject item, int index)
    {
        if (item != null)
        {
            // UpdateItem names pages by scene id, and CreateDuplicateByDuplicateData names stage
            // nodes by stage id, so these string checks find one particular page and a stage node
            // inside it.
            if (item.name.Equals("111"))
            {
                BoxCollider colCombat = PublicFunction.GetComponentByLocalPath<BoxCollider>(item, "87000", false);
                if (colCombat != null)
                {
                    // The guides are tried one after another, and the chain stops at the first
                    // call that returns true, so at most one guide is shown per scroll stop.
                    bool returnBool = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1008, colCombat.transform, new Vector2(colCombat.size.x, colCombat.size.y), false, true);
                    if (!returnBool)
                    {
                        returnBool = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1019, colCombat.transform, new Vector2(colCombat.size.x, colCombat.size.y), false, true);
                    }
                    if (!returnBool)
                    {
                        returnBool = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1041, colCombat.transform, new Vector2(colCombat.size.x, colCombat.size.y), false, true);
                    }
                    if (!returnBool)
                    {
                        // The last attempt switches to a different stage node and runs only if
                        // that node is active. If the node is missing, colCombat becomes null, but
                        // returnBool stays false, so the block below is skipped.
                        colCombat = PublicFunction.GetComponentByLocalPath<BoxCollider>(item, "87001", false);
                        if (colCombat != null)
                        {
                            if (colCombat.gameObject.activeSelf)
                            {
                                returnBool = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1125, colCombat.transform, new Vector2(colCombat.size.x, colCombat.size.y), false, true);
                            }
                        }
                    }
                    // Only the drag script on the node the guide points at is turned off; the
                    // other nodes still scroll the list.
                    if (returnBool)
                    {
                        // 显示新手指引成功了，禁用掉List滚动，防止玩家出错
                        UIDragScrollView uIDragScrollView = colCombat.GetComponent<UIDragScrollView>();
                        if (uIDragScrollView != null)
                        {
                            uIDragScrollView.enabled = false;
                        }
                    }
                }
            }
        }
    }

    private void RegisterMessage()
    {
    }

    /// <summary>
    /// 点击到普通副本
    /// </summary>
    /// <param name="btn"></param>
    private void OnDuplicateOrdinaryClick(GameObject btn)
    {
    }

    /// <summary>
    /// 点击到精英副本
    /// </summary>
    /// <param name="btn"></param>
    private void OnDuplicateElicateClick(GameObject btn)
    {
        // Elite stages need role level 15. On failure a warning appears, and the top tabs go back
        // to the previous selection, so the elite tab does not stay pressed while this screen
        // remains.
        if (HRLogicRole.GetInstance().GetMainRoleData().Level < 15)
        {
            // 显示文字，等级不足
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHRPanelOrdinaryDuplicate9"));

            HRLogicMainUI.GetInstance().ReBackTopButtonLastClickState();

            return;
        }
        // 新手引导关闭
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEliteDuplicate), PANELTYPE.PanelBoxNoEffect, true, null, true);

        
    }


    /// <summary>
    /// 当点击到活动副本的时候
    /// </summary>
    /// <param name="btn"></param>
    private void OnActivitiesDuplicateClick(GameObject btn)
    {
        // Uses the same pattern as the elite tab but requires role level 25; the return type is
        // set before the scene switch.
        if (HRLogicRole.GetInstance().GetMainRoleData().Level < 25)
        {
            // 显示文字，等级不足
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHRPanelOrdinaryDuplicate7"));

            HRLogicMainUI.GetInstance().ReBackTopButtonLastClickState();

            return;
        }

        // 设置下个界面的返回
        HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.ACTIVE);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivityDuplicatePass), PANELTYPE.PanelBoxNoEffect, true, null, true);

    }

    /// <summary>
    /// 当Item被点击到的时候
    /// </summary>
    /// <param name="btn"></param>
    private void OnItemClick(GameObject btn)
    {
    }

    /// <summary>
    /// 更新滚动列表
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    private void UpdateItem(GameObject item, int index)
    {
        // Indices outside the cached page list are ignored and the item is left as it was; the
        // list stays empty until OnInitSceneData fills it.
        if (index >= 0 && index < mListDuplicateCommonServer.Count)
        {
            DuplicatePassDataEdit itemDuplicatePassDataEdit = mListDuplicateCommonServer[index];
            if (itemDuplicatePassDataEdit != null)
            {
                // The page object takes its scene id as its name, and ItemMoveFinishBack compares
                // against this name.
                item.name = itemDuplicatePassDataEdit.SceneId.ToString();

                // 刷新Item内容
                PAutoUITexture background = item.GetComponent<PAutoUITexture>();
                if (background == null)
                {
                    background = item.AddComponent<PAutoUITexture>();
                }
                // The background component is added once and then reused. Its texture loads in a
                // coroutine owned by this scene, which OnOnDestroy stops.
                StartCoroutine(background.InitData("Texture/Map/Duplicate/Map/" + itemDuplicatePassDataEdit.SceneId.ToString() + ".jpg", true));

                List<DuplicateCommonServer> list = HRLogicDuplicate.GetInstance().GetDuplicateCommonServerListBySceneId(itemDuplicatePassDataEdit.SceneId);
                // Child slots are paired with stages by position: slot i shows stage i and extra
                // slots are hidden. With 6 slots and 4 stages, slots 0-3 are shown and slots 4 and
                // 5 are hidden; stages beyond the slot count are not shown.
                for (int i = 0; i < item.transform.childCount; i++)
                {
                    if (i >= 0 && i < list.Count)
                    {
                        item.transform.GetChild(i).gameObject.SetActive(true);
                        bool isNew = false;
                        // Only the last stage on the last unlocked page is flagged new. For
                        // example, with 4 pages where page 3 holds 5 stages, only index 3, slot 4
                        // gets isNew.
                        if (index == mListDuplicateCommonServer.Count- 1 && i == list.Count - 1)
                        {
                            isNew = true;
                        }
                        CreateDuplicateByDuplicateData(item.transform.GetChild(i).gameObject, list[i], itemDuplicatePassDataEdit.SceneId, isNew);
                    }
                    else
                    {
                        item.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }

    }

    /// <summary>
    /// 根据副本数据，显示显示副本
    /// </summary>
    /// <param name="itemGameObject"></param>
    /// <param name="data"></param>
    private void CreateDuplicateByDuplicateData(GameObject item, DuplicateCommonServer data, int sceneId, bool isNew)
    {
        // Returns without touching the node when the inputs are missing or there is no pass data
        // for this scene and stage, so the node keeps whatever it showed before.
        if (item == null || data == null)
        {
            return;
        }

        DuplicatePassDataEdit itemEdit = HRXmlDuplicate.GetInstance().GetDuplicatePassDataBySceneAndId(sceneId,data.Id);
        if (itemEdit == null)
        {
            return;
        }
        DuplicateCommonUnlockInfo unlockinfo = HRXmlDuplicate.GetInstance().GetDuplicateCommonUnlockInfoByDuplicateId(data.Id);

        UIEventListener listener = UIEventListener.Get(item);
        // Each node gets the stage click handler, and its name becomes the stage id that
        // OnDuplicateClick parses back.
        listener.onClick = OnDuplicateClick;

        item.name = data.Id.ToString();
        List<DuplicateReward> listRewardDuplicateEdit = HRXmlDuplicate.GetInstance().GetListDuplicateRewardById(data.Id);

        // The node's position comes from the pass data's coordinate, with z left at 0.
        item.transform.localPosition = new Vector3(itemEdit.Coordinate.x, itemEdit.Coordinate.y);

        UISprite srpiteNewFlag = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SrpiteNewFlag");
        UISprite srpiteNew = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteNew");
        UILabel labelName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
        UISprite star1 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "Star1");
        UISprite star2 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "Star2");
        UISprite star3 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "Star3");

        //关卡名称
        if (labelName != null)
        {
            labelName.text = unlockinfo.Name;
        }

        srpiteNew.gameObject.SetActive(isNew);

        // Zero stars earned means the new-flag sprite, with a looping frame animation, is shown in
        // place of all three stars.
        if (HRLogicDuplicate.GetInstance().GetDuplicateCurrentGetStarNum(data.Id) == 0)
        {
            srpiteNewFlag.gameObject.SetActive(true);

            star1.gameObject.SetActive(false);
            star2.gameObject.SetActive(false);
            star3.gameObject.SetActive(false);

            UISprite spriteAnim = PublicFunction.GetComponentByLocalPath<UISprite>(srpiteNewFlag.gameObject, "SpriteAnim");
            if (spriteAnim != null)
            {
                // Reuses the JALTENORSpriteAnimation already on the slot, and adds one only when
                // none is there yet.
                JALTENORSpriteAnimation jalteNorSpriteAnimation = spriteAnim.gameObject.GetComponent<JALTENORSpriteAnimation>();
                if (jalteNorSpriteAnimation == null)
                {
                    jalteNorSpriteAnimation = spriteAnim.gameObject.AddComponent<JALTENORSpriteAnimation>();
                }
                // The animation is set up again on every refresh: 5 frames a second from sprites
                // that share the given prefix, drawn across several atlases.
                jalteNorSpriteAnimation.FPS = 5;
                jalteNorSpriteAnimation.Prefix = "label_125_2_effect_";
                jalteNorSpriteAnimation.LoopType = JALTENORSpriteAnimation.LOOPTYPE.Loop;
                jalteNorSpriteAnimation.Snap = true;
                jalteNorSpriteAnimation.MultiAtlas = true;
            }
        }
        else
        {
            srpiteNewFlag.gameObject.SetActive(false);

            List<UISprite> listStar = new List<UISprite>();
            listStar.Add(star1);
            listStar.Add(star2);
            listStar.Add(star3);
            for (int i = 0; i < 3; i++)
            {
                UISprite itemStar = listStar[i];
                TweenScale itemTweenScale = itemStar.GetComponent<TweenScale>();
                // Star i is tied to box type i + 1, so Star1 to Star3 map to box types 1 to 3.
                HRLogicDuplicate.OPENBOXTYPE boxtype = (HRLogicDuplicate.OPENBOXTYPE)(i + 1);
                int boxstate = HRLogicDuplicate.GetInstance().GetBoxStateByDuplicateId(data.Id, boxtype);
                // State 2 and state 0 show a still star, using label_108_1 and label_108_2 in
                // turn; state 1 shows a pulsing label_108_1; any other value hides the star.
                if (boxstate == 2)
                {
                    // 表示开过了
                    HRSceneManager.GetInstance().SetUISpriteName(itemStar, "label_108_1");
                    itemStar.gameObject.SetActive(true);
                    if (itemTweenScale != null)
                    {
                        // Destroy takes effect at the end of the frame, so the transform can still
                        // be reached here; the scale reset removes any size left over from a
                        // pulse.
                        GameObject.Destroy(itemTweenScale);
                        itemTweenScale.transform.localScale = Vector3.one;
                    }
                }
                else if (boxstate == 1)
                {
                    // 表示现在可以开
                    HRSceneManager.GetInstance().SetUISpriteName(itemStar, "label_108_1");
                    itemStar.gameObject.SetActive(true);
                    if (itemTweenScale != null)
                    {
                        // An existing tween is simply re-enabled. A new one pulses between scale 1
                        // and 1.2 every half second with ease-in-out ping-pong.
                        itemTweenScale.enabled = true;
                    }
                    else
                    {
                        itemTweenScale = itemStar.gameObject.AddComponent<TweenScale>();
                        itemTweenScale.from = Vector3.one;
                        itemTweenScale.to = Vector3.one * 1.2f;
                        itemTweenScale.style = UITweener.Style.PingPong;
                        itemTweenScale.method = UITweener.Method.EaseInOut;
                        itemTweenScale.duration = 0.5f;
                    }
                }
                else if (boxstate == 0)
                {
                    // 表示开启条件不满足
                    HRSceneManager.GetInstance().SetUISpriteName(itemStar, "label_108_2");
                    itemStar.gameObject.SetActive(true);
                    if (itemTweenScale != null)
                    {
                        GameObject.Destroy(itemTweenScale);
                        itemTweenScale.transform.localScale = Vector3.one;
                    }
                }
                else
                {
                    itemStar.gameObject.SetActive(false);
                }
            }

            // The stars sit at y 40 and are placed by reward count: one reward puts all three at x
            // 0, two use -20 and 20, and three or more use -40, 0 and 40.
            if (listRewardDuplicateEdit.Count == 1)
            {
                star1.transform.localPosition = new Vector3(0, 40);
                star2.transform.localPosition = new Vector3(0, 40);
                star3.transform.localPosition = new Vector3(0, 40);
            }
            else if (listRewardDuplicateEdit.Count == 2)
            {
                star1.transform.localPosition = new Vector3(-20, 40);
                star2.transform.localPosition = new Vector3(20, 40);
                star3.transform.localPosition = new Vector3(20, 40);
            }else
            {
                star1.transform.localPosition = new Vector3(-40, 40);
                star2.transform.localPosition = new Vector3(0, 40);
                star3.transform.localPosition = new Vector3(40, 40);
            }
        }



    }

    /// <summary>
    /// 点击到副本关卡的时候
    /// </summary>
    /// <param name="btn"></param>
    private void OnDuplicateClick(GameObject btn)
    {
        // 新手引导关闭
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

        // The node name was set to the stage id in CreateDuplicateByDuplicateData. TryParse leaves
        // 0 when the name is not a number, and 0 is treated as no stage.
        int duplicateId = 0;
        int.TryParse(btn.name, out duplicateId);

        if (duplicateId == 0)
        {
            // 表示准备的副本数据有误哦
            return;
        }
        //可以进副本，记录当前进入副本ID
        HRLogicDuplicate.GetInstance().SetCurrentInDuplicateId(duplicateId);
        // The stage id is stored before the pass scene opens, and this scene is passed as the
        // fourth argument, where the tab switches pass null.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneNormalDuplicatePass), PANELTYPE.PanelBoxNoEffect, true, this, true);
    }
}
