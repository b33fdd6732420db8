/*
 * Shows the elite stage picker as a paged list with one page per unlocked scene. Each page shows a
 * map texture with that scene's unlocked elite stages placed on it. OnInitMsgData registers for
 * the init reply and sends the request; the reply handler only sets the message-over flag.
 * OnInitSceneData configures the shared main UI, builds the three top tabs, loads the page ids
 * into mListDuplicate, wires the wrap content callbacks and restores the page saved by
 * OnOnDestroy. UpdateItemData fills each page, and clicking a stage node stores its id and opens
 * HRSceneEliteDuplicatePass.
 */
using System;
using System.Collections.Generic;
using PublicClass;

public class  HRSceneEliteDuplicate : GTScene
{
    /// <summary>
    /// Set only in OnInitSceneData from mUI, so OnOnDestroy and InitLeftRightArrowState check it
    /// for null before use.
    /// </summary>
    private JALTENORWrapContent               mJALTENORWrapContent;                       //翻页效果

    /// <summary>
    /// Scene ids in page order: wrap content index n shows mListDuplicate[n], and maxNum is set
    /// from its Count.
    /// </summary>
    private List<int> mListDuplicate = new List<int>();
   
    /// <summary>
    /// 构造函数
    /// </summary>
    public HRSceneEliteDuplicate()
    {
     
    }

    /// <summary>
    /// 场景开始(自定义)
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();  
    }
    /// <summary>
    /// 每当场景对应panel被销毁时，此方法会被调用(自定义)
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        if (mJALTENORWrapContent != null)
        {
            // Stores the current first page so the next OnInitSceneData reopens on it instead of
            // falling back to the last page.
            HRLogicDuplicate.GetInstance().SetEliteDuplicateSaveFirst(mJALTENORWrapContent.GetCurrentFirst());
        }

        //停止协程
        StopAllCoroutines();
    }
    /// <summary>
    /// 在MonoBehaviour.Update()调用之前(自定义)
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }
    /// <summary>
    /// 在MonoBehaviour.LateUpdate()被调用之后(自定义)
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }
    /// <summary>
    /// 异步调用(自定义)
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }
    /// <summary>
    /// 处理按钮事件(自定义)
    /// </summary>
    /// <param name="click">事件触发对象</param>
    protected override void OnClickUIButton(UnityEngine.GameObject click)
    {
        //调用基类方法
        base.OnClickUIButton(click);
    }
   
    /// <summary>
    /// 刷新显示数据
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }
   
    /// <summary>
    /// 资源加载路径(自定义)
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

         SetScenePath("UI/Duplicate/PanelEliteDuplicate.prefab");
    }

    /// <summary>
    /// 初始化时需要发的消息
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        // Registering before sending means the reply handler is already in place when the answer
        // arrives.
        RegisterMessage();

        // The reply name passed here is the one registered in RegisterMessage and the name of the
        // handler method below; keep all three matching.
        HRLogicDuplicate.GetInstance().SendDuplicateJudgeInit("ReturnSceneEliteDuplicateJudgeInit");
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // Everything below needs the loaded panel; without mUI the UI and list are left untouched.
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

            // Tabs go ordinary, elite, activity; elite is created Downed because this screen is
            // that tab, and its callback is empty so pressing it again does nothing.
            List<PublicClass.LabButtonData> listButtonData = new List<PublicClass.LabButtonData>();

            PublicClass.LabButtonData stExpData2 = new PublicClass.LabButtonData();
            stExpData2.BtnName = PLocalization.Localize("UIDuplicateType2");
            stExpData2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            stExpData2.ClickCallback = OnDuplicateOrdinaryClick;
            listButtonData.Add(stExpData2);

            PublicClass.LabButtonData stExpData1 = new PublicClass.LabButtonData();
            stExpData1.BtnName = PLocalization.Localize("UIDuplicateType1");
            stExpData1.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            stExpData1.ClickCallback = OnDuplicateElicateClick;            
            listButtonData.Add(stExpData1);

            PublicClass.LabButtonData stExpData3 = new PublicClass.LabButtonData();
            stExpData3.BtnName = PLocalization.Localize("UIDuplicateType3");
            stExpData3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            stExpData3.ClickCallback = OnActivitiesDuplicateClick;
            listButtonData.Add(stExpData3);

            HRLogicMainUI.GetInstance().SetTopButtonState(listButtonData);

            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, null, null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, null, null);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, null, null);

            HRLogicMainUI.GetInstance().ShowPublicScene();

            HRLogicDuplicate.GetInstance().RefreshDuplicatePromptPointState();

            // Guide 1087 is first asked with no target; if it opens, the waiting scene is shown
            // until ItemMoveFinsihBack finds the node and hides it.
            bool isOpen = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1087, null, UnityEngine.Vector2.zero, false, false);
            if (isOpen)
            {
                HRSceneManager.GetInstance().ShowWaitingScene(true, false);
            }

            mListDuplicate = HRLogicDuplicate.GetInstance().GetUnlockElitesScenes();

            mJALTENORWrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelList/Items");
            mJALTENORWrapContent.clickCallback = OnItemClick;
            mJALTENORWrapContent.updateItemCallback = UpdateItemData;
            mJALTENORWrapContent.moveEffectFinishCallback = ItemMoveFinsihBack;
            mJALTENORWrapContent.centerCallback = ItemMoveCenterBack;
            // With no unlocked scenes maxNum is 0 and UpdateItemData has nothing to fill.
            mJALTENORWrapContent.maxNum = mListDuplicate.Count;            
            float first = HRLogicDuplicate.GetInstance().GetEliteDuplicateSaveFirst();
	        // A negative saved value means no page was saved, so the list opens on the last page;
	        // with 4 scenes, first becomes 3.
	        if (first < 0)
	        {
		        first = mJALTENORWrapContent.maxNum - 1;
	        }
	        mJALTENORWrapContent.first = first;
            // Called after the callbacks and first are set so the initial fill already uses them.
            mJALTENORWrapContent.Reset(false, true);
            
            // The cast drops any fraction of the saved float position when picking the arrow
            // state.
            InitLeftRightArrowState((int)first);
	    }
        
    }

    /// <summary>
    /// Runs when a page snaps to the center; it looks up that page's index and updates the arrows
    /// to match.
    /// </summary>
    private void ItemMoveCenterBack(UnityEngine.GameObject item)
    {
        if (mJALTENORWrapContent != null && item != null)
	    {
		    int index = mJALTENORWrapContent.GetIndex(item);

            InitLeftRightArrowState(index);
	    }
    }

    /// <summary>
    /// With more than one page, index 0 or less passes 1, the last index or beyond passes -1, and
    /// any other passes 2; with one page or none the arrows are hidden. For maxNum 3: index 0 gives
    /// 1, index 1 gives 2, index 2 gives -1.
    /// </summary>
    private void InitLeftRightArrowState(int index)
    {
        if (mJALTENORWrapContent != null)
	    {
		    if (mJALTENORWrapContent.maxNum > 1)
		    {
                if (index <= 0)
                {
                    HRLogicMainUI.GetInstance().SetLeftRightArrowState(true, 1);
                }
                else if (index >= mJALTENORWrapContent.maxNum - 1)
                {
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
    /// Only the move finishing on page 0 is handled; the guide is retried with the collider under
    /// child "88000" as its target and size.
    /// </summary>
    private void ItemMoveFinsihBack(UnityEngine.GameObject item, int index)
    {
        if (index == 0)
	    {
            UnityEngine.BoxCollider pos = PublicFunction.GetComponentByLocalPath<UnityEngine.BoxCollider>(item, "88000", false);
            if (pos != null)
            {
                bool isOpen = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1087, pos.transform, new UnityEngine.Vector2(pos.size.x, pos.size.y), false, true);
                if (isOpen)
                {
                    // The guide opened on a real target, so the waiting scene shown in
                    // OnInitSceneData is no longer needed.
                    HRSceneManager.GetInstance().ShowWaitingScene(false);

                    UIDragScrollView dragScrollView = pos.GetComponent<UIDragScrollView>();
                    if (dragScrollView != null)
                    {
                        // Stops drags on the guided node from being passed to the scroll view, so
                        // the page can't be dragged away while the guide points at it.
                        dragScrollView.enabled = false;
                    }
                }
            }
	    }
    }
    
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneEliteDuplicateJudgeInit");
    }

    private void ReturnSceneEliteDuplicateJudgeInit(Notification ev)
    {
        // The reply data is not read; the reply only marks the initial message step as done.
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// 点击普通副本
    /// </summary>
    private void OnDuplicateOrdinaryClick(UnityEngine.GameObject btn)
    {
        // The back type is set before switching scenes so the next screen sees it.
        HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.DUPLICATE);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneNormalDuplicate), ZalveFen.PANELTYPE.PanelBoxNoEffect,
            true, null, true);
    }

    /// <summary>
    /// 点击精英副本
    /// </summary>
    private void OnDuplicateElicateClick(UnityEngine.GameObject btn)
    {

    }

    /// <summary>
    /// 点击活动副本
    /// </summary>
    private void OnActivitiesDuplicateClick(UnityEngine.GameObject btn)
    {
        // Activity stages need level 25; below that a warning shows and the top tab is restored so
        // the activity tab is not left pressed.
        if (HRLogicRole.GetInstance().GetMainRoleData().Level < 25)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHRPanelOrdinaryDuplicate7"));
            HRLogicMainUI.GetInstance().ReBackTopButtonLastClickState();
            return;
        }

        HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.ACTIVE);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivityDuplicatePass), ZalveFen.PANELTYPE.PanelBoxNoEffect,
            true, null, true);
    }

    private void OnItemClick(UnityEngine.GameObject btn)
    {

    }

    /// <summary>
    /// Fills page index. Pages past the list are removed. A zero id leaves the page as it was.
    /// Child i of the page shows the scene's i-th unlocked elite, and children beyond the list are
    /// hidden, so the page needs at least as many children as the scene has elites, or GetChild
    /// fails.
    /// </summary>
    private void UpdateItemData(UnityEngine.GameObject item, int index)
    {
        if (index >= mListDuplicate.Count)
        {
            mJALTENORWrapContent.RemoveItem(item);
            return;
        }
        int dunId = mListDuplicate[index];
        // 章节id
        if (dunId == 0)
        {
            return;
        }
        // The page is named after its scene id; CreateDuplicateByDuplicateData then names each
        // child after its elite id.
        item.name = dunId.ToString();

        // The page's PAutoUITexture is reused when this page is refilled.
        PAutoUITexture pAutoUITexture = item.GetComponent<PAutoUITexture>();
        if (pAutoUITexture == null)
        {
            pAutoUITexture = item.AddComponent<PAutoUITexture>();
        }
        // Runs as a coroutine so the map texture loads over frames; StopAllCoroutines in
        // OnOnDestroy ends loads still pending.
        StartCoroutine(pAutoUITexture.InitData(string.Format("Texture/Map/Duplicate/Map/{0}.jpg", dunId), true));

        // 该副本下解锁精英副本
        List<int> listID = HRLogicDuplicate.GetInstance().GetUnlockElitesListByScene(dunId);
        int newIndex = HRLogicDuplicate.GetInstance().GetNewElitsDuplicateId();
        for (int i = 0; i < listID.Count; ++i)
        {
            item.transform.GetChild(i).gameObject.SetActive(true);

            int newType = 0;
            // Only the elite equal to the last entry of the global unlock list gets a marker: 1 if
            // it is also the new id, otherwise 2. With list [101, 102, 105] and new id 105, node
            // 105 gets 1; once the new id is cleared to 0 it gets 2.
            if (listID[i] == HRLogicDuplicate.GetInstance().GetUnlockElitesList()[HRLogicDuplicate.GetInstance().GetUnlockElitesList().Count - 1])
            {
                if (listID[i] == newIndex)
                {
                    newType = 1;
                }
                else
                {
                    newType = 2;
                }
            }
            CreateDuplicateByDuplicateData(item.transform.GetChild(i).gameObject, listID[i], dunId, newType);
        }
        for (int j = listID.Count; j < item.transform.childCount; j++)
        {
            item.transform.GetChild(j).gameObject.SetActive(false);
        }
    }
     
    /// <summary>
    /// Fills one stage node. It returns early on a null node or when no editor data exists for the
    /// id. It sets the click handler, the name and the position from the editor coordinate.
    /// newState 1 shows SpriteNewFlag with a looping sprite animation, 2 shows SpriteNew, and any
    /// other value hides both.
    /// </summary>
    private void CreateDuplicateByDuplicateData(UnityEngine.GameObject item, int id, int sceneId, int newState)
    {
        if (item == null)
        {
            return;
        }
        DuplicatePassDataEdit duplicate = HRXmlDuplicate.GetInstance().GetDuplicateEliteEditorByDunID(id);
        if (duplicate == null)
        {
            return;
        }
        var duplicateElite = HRXmlDuplicate.GetInstance().GetDuplicateEliteUnlockInfoById(id);

        UIEventListener.Get(item).onClick = OnEliteDuplicateClick;
        // OnEliteDuplicateClick reads the elite id back from this name.
        item.name = id.ToString();
        item.transform.localPosition = new UnityEngine.Vector3(duplicate.Coordinate.x, duplicate.Coordinate.y);
        UISprite UfinishedDuplicate = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteNewFlag");
        UISprite USpriteNewDuplicate = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteNew");
        UILabel ULabel_Name = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
        if (ULabel_Name != null)
            ULabel_Name.text = duplicateElite.Name;

        // SpriteNewFlag and SpriteNew are used without null checks, so the node template must
        // contain both.
        if (newState == 1)
        {
            USpriteNewDuplicate.gameObject.SetActive(false);
            UfinishedDuplicate.gameObject.SetActive(true);
            UISprite spriteNewAnim = PublicFunction.GetComponentByLocalPath<UISprite>(UfinishedDuplicate.gameObject, "SpriteAnim");
            if (spriteNewAnim != null)
            {
                JALTENORSpriteAnimation spriteAnima = spriteNewAnim.gameObject.AddComponent<JALTENORSpriteAnimation>();
                spriteAnima.FPS = 5;
                spriteAnima.Prefix = "label_125_2_effect_";
                spriteAnima.LoopType = JALTENORSpriteAnimation.LOOPTYPE.Loop;
                spriteAnima.Snap = true;
                spriteAnima.MultiAtlas = true;
            }
        }
        else if (newState == 2)
        {
            USpriteNewDuplicate.gameObject.SetActive(true);
            UfinishedDuplicate.gameObject.SetActive(false);
        }
        else
        {
            USpriteNewDuplicate.gameObject.SetActive(false);
            UfinishedDuplicate.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reads the elite id from the node name; a name that does not parse gives 0 and the click is
    /// ignored.
    /// </summary>
    private void OnEliteDuplicateClick(UnityEngine.GameObject btn)
    {
        int level = 0;
        int.TryParse(btn.name, out level);
        if (level == 0)
        {
            return;
        }

        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
        // Clearing the new id makes the latest elite show marker 2 instead of 1 on later
        // refreshes.
        HRLogicDuplicate.GetInstance().SetNewElitsDuplicateId(0);
        // HRSceneEliteDuplicatePass reads this id back in its OnInitSceneData, so it must be set
        // before the scene is shown.
        HRLogicDuplicate.GetInstance().SetOpenElitsDuplicateId(level);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEliteDuplicatePass), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, this, true);
    }
}
