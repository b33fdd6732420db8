/*
 * Shows the detail view for the elite stage picked in HRSceneEliteDuplicate, using the open id
 * stored in HRLogicDuplicate. OnInitSceneData sets the shared main UI and lays out the reward
 * icons in rows of five. It then fills a one-item wrap list with the stage icon, silver, soul,
 * remaining attempts and name. Clicking that item checks the remaining attempts and the bag, then
 * sends a check request. A reply with Result 0 opens the embattle scene. The top tabs switch to
 * the other stage screens, with level gates on elite and activity.
 */
using System;
using System.Collections.Generic;
using PublicClass;

public class HRSceneEliteDuplicatePass : GTScene
{
    /// <summary>
    /// Copied once from the open elite id in OnInitSceneData; updateItem uses it to look up the
    /// stage.
    /// </summary>
    private int                             mCurrentDuplicateId;

	/// <summary>
	/// Starts as an empty object so it is never null before OnInitSceneData replaces it with the
	/// configured reward.
	/// </summary>
	private DuplicateEliteReward            mDuplicateEliteReward = new DuplicateEliteReward();      //奖励数据
	
	/// <summary>
	/// 构造函数
	/// </summary>
	public HRSceneEliteDuplicatePass()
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

        SetScenePath("UI/Duplicate/PanelEliteDuplicatePass.prefab");
    }

    /// <summary>
    /// 初始化时需要发的消息
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        // No request has to finish before the UI is built, so the flag is set at once; the
        // observer is for the later check reply.
        SetMsgOverFlag(true);

        RegisterMessage();
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

	    //主页音乐
	    HRMusicManager.GetInstance().PlayMusic(MUSICTYPE.Home);

        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);

        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        UIScrollView scrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelList");
        // The scroll bar is bound to the PanelList scroll view, which the reward icons also
        // forward drags to.
        HRLogicMainUI.GetInstance().SetScrollBarState(scrollView);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);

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
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "返回", null);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "主页", null);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "确定", null);

        HRLogicMainUI.GetInstance().ShowPublicScene();

        HRLogicDuplicate.GetInstance().RefreshDuplicatePromptPointState();

		// Both lines read the same open id; the reward and the item display therefore describe the
		// same stage.
		mCurrentDuplicateId = HRLogicDuplicate.GetInstance().GetOpenElitsDuplicateId();
		mDuplicateEliteReward = HRXmlDuplicate.GetInstance().GetDuplicateEliteRewardById(HRLogicDuplicate.GetInstance().GetOpenElitsDuplicateId());
		UnityEngine.Transform item = PublicFunction.GetComponentByLocalPath<UnityEngine.Transform>(mUI, "PanelList/GroupTitle/Model");
		UIScrollView dragScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelList");
		if (item != null)
		{
			// Rewards fill a grid five per row from (-260, -100), 130 apart across and 160 down.
			// With no rewards the loop is skipped and the template keeps its prefab state.
			UnityEngine.Vector3 srcPos = new UnityEngine.Vector3(-260, -100,0);
			UnityEngine.Vector2 gap = new UnityEngine.Vector2(130, 160);
			for (int i = 0; i < mDuplicateEliteReward.ListGoods.Count; ++i)
			{
                UnityEngine.GameObject reward = null;
				//克隆出来
				if (i == mDuplicateEliteReward.ListGoods.Count - 1)
				{
					// The last reward reuses the template and earlier ones are clones, so no
					// unfilled template is left showing.
					reward = item.gameObject;
				}
				else
				{
                    reward = UnityEngine.Object.Instantiate(item.gameObject) as UnityEngine.GameObject;
					// Cloned under the template's parent so the local positions below use the same
					// space.
					reward.transform.parent = item.parent;
				}
				
				float j = i % 5;
				// i / 5 is integer division before the float conversion: for i = 7, j = 2 and k =
				// -1, giving position (0, -260).
				float k = -1 * (i / 5);
				reward.transform.localPosition = srcPos + new UnityEngine.Vector3(gap.x * j, gap.y * k,0);
				reward.transform.localEulerAngles = UnityEngine.Vector3.zero;
				reward.transform.localScale = UnityEngine.Vector3.one;
				//奖励初始化信息
				InitRewardData(reward, mDuplicateEliteReward.ListGoods[i]);
                //添加滑动地图功能
                UnityEngine.BoxCollider collder = reward.GetComponent<UnityEngine.BoxCollider>();
                // Only icons with an enabled collider get the tip click and drag forwarding;
                // forwarding lets a drag that starts on an icon still scroll PanelList.
                if (collder != null && collder.enabled)
                {
                    UIEventListener.Get(reward).onClick = OnIconClick;
                    UIDragScrollView dragView = reward.GetComponent<UIDragScrollView>();
                    if (dragView == null)
                    {
                        dragView = reward.AddComponent<UIDragScrollView>();
                    }
                    dragView.scrollView = dragScrollView;
                }
			}
		}

		JALTENORWrapContent mJALTENORWrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelList/Items");
		mJALTENORWrapContent.clickCallback = OnItemClick;
		mJALTENORWrapContent.updateItemCallback = updateItem;
		mJALTENORWrapContent.maxNum = 1;
		mJALTENORWrapContent.Reset(true, true);
    }

	/// <summary>
	/// 奖励初始化信息
	/// </summary>
	private void InitRewardData(UnityEngine.GameObject reward, int propId)
	{
		if (reward != null)
		{
			reward.name = propId.ToString();

			int bgType = 0;
			int picType = 0;
			string name = HRLogicDuplicate.GetInstance().GetNameByID(propId, ref bgType, ref picType);
            UISprite spriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(reward, "SpriteIcon");
            UISprite spriteIconQulity = PublicFunction.GetComponentByLocalPath<UISprite>(reward, "SpriteIcon/SpriteIconQulity");
	        HRSceneManager.GetInstance().SetPublicIconImage(propId, spriteIcon, picType, spriteIconQulity, bgType, true);

            UILabel label = PublicFunction.GetComponentByLocalPath<UILabel>(reward, "LabelIcon");
			// LabelIcon is used without a null check, so the reward template must contain it.
			label.text = name;
			HRSceneManager.GetInstance().SetPublicLabelColor(label, bgType);
		}
	}

	//点击了
	private void OnIconClick(UnityEngine.GameObject go)
	{
		// Parses the prop id from the icon name and opens its tip; names that don't parse, or give
		// zero or less, do nothing.
		if (go != null)
		{
			int Prop_ID = 0;
			int.TryParse(go.name, out Prop_ID);
			if (Prop_ID > 0)
			{
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Shop, Prop_ID, 1);
			}
		}
	}

	/// <summary>
	/// Fills the single list item; index is unused because maxNum is 1. The icon comes from wave 1
	/// of difficulty 1 of the highest pass in the duplicate named by the elite's UnlockDuplicateId.
	/// Silver and soul come from the reward loaded in OnInitSceneData.
	/// </summary>
	void updateItem(UnityEngine.GameObject item, int index)
	{
		item.name = mCurrentDuplicateId.ToString();
		// eliteDuplicate is used without a null check, so mCurrentDuplicateId must have unlock
		// info.
		DuplicateEliteUnlockInfo eliteDuplicate = HRXmlDuplicate.GetInstance().GetDuplicateEliteUnlockInfoById(mCurrentDuplicateId);
		int preDuplicateId = HRXmlDuplicate.GetInstance().GetMaxPassDataIdByDuplicateId(eliteDuplicate.UnlockDuplicateId);
		UISprite spriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon");
		UISprite spriteIconQulity = PublicFunction.GetComponentByLocalPath<UISprite>(spriteIcon.gameObject, "SpriteIconQulity");
        DuplicatePassLocationData data = HRXmlDuplicate.GetInstance().GetDuplicatePassLocationDataByPassIdAndDifficultyIdAndWaveNum(preDuplicateId, 1, 1);
		if (spriteIcon && data != null)
		{
			int picType = data.IconId;
            HRSceneManager.GetInstance().SetPublicIconImage(preDuplicateId, spriteIcon, picType, spriteIconQulity, 4, true, false, false);
		}

		UILabel SliverNum = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelSliverNum");
		if (SliverNum)
		{
			SliverNum.text = mDuplicateEliteReward.Silver.ToString();
		}

		UILabel SoulNum = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelSoulNum");
		if (SoulNum)
		{
			SoulNum.text = mDuplicateEliteReward.Soul.ToString();
		}
		UILabel SurplusNum = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelSurplusNum");
		if (SurplusNum)
		{
			// The remaining attempt count is inserted into the localized template.
			SurplusNum.text = string.Format(PLocalization.Localize("UIPanelDuplicatePass8"), HRLogicDuplicate.GetInstance().GetRemainderNum());
		}
		UILabel Name = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
		if (Name)
		{
            Name.text = eliteDuplicate.Name;
		}
	}

	//次数item点击了
	private void OnItemClick(UnityEngine.GameObject go)
	{
		// With no attempts left only a warning is shown; otherwise a full bag stops the click
		// before the check is sent.
		if (HRLogicDuplicate.GetInstance().GetRemainderNum() > 0)
		{
			if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
			{
				return;
			}
            // The reply name matches the observer added in RegisterMessage and the handler below.
            HRLogicDuplicate.GetInstance().SendElitesDuplicateCheck(HRLogicDuplicate.GetInstance().GetOpenElitsDuplicateId(), "ReturnSendElitesDuplicateCheck");
		}
		else
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIEliteDuplicateRewardThree103"));
		}
	}

    private void RegisterMessage()
	{
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendElitesDuplicateCheck");
    }

    private void ReturnSendElitesDuplicateCheck(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        // Any nonzero Result stops here; only Result 0 goes on to the embattle scene.
        if (result.Result != 0)
        {
            return;
        }

        // Passes this scene's type and a return message name to the embattle scene.
        HRLogicArray.GetInstance().OpenHRSceneEmbattle(false, typeof(HRSceneEliteDuplicatePass), "ReturnHRSceneDuplicatePassEliteDuplicatePass");
    }
	
    /// <summary>
    /// 点击普通副本
    /// </summary>
    private void OnDuplicateOrdinaryClick(UnityEngine.GameObject btn)
    {
        HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.DUPLICATE);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneNormalDuplicate), ZalveFen.PANELTYPE.PanelBoxNoEffect,
            true, null, true);
    }

    /// <summary>
    /// 点击精英副本
    /// </summary>
    private void OnDuplicateElicateClick(UnityEngine.GameObject btn)
    {
        // Elite stages need level 15, activity stages 25; on failure a warning shows and the
        // previous top tab state is restored.
        if (HRLogicRole.GetInstance().GetMainRoleData().Level < 15)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHRPanelOrdinaryDuplicate9"));
            HRLogicMainUI.GetInstance().ReBackTopButtonLastClickState();
            return;
        }
        HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.ELITS);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEliteDuplicate), ZalveFen.PANELTYPE.PanelBoxNoEffect,
            true, null, true);
    }

    /// <summary>
    /// 点击活动副本
    /// </summary>
    private void OnActivitiesDuplicateClick(UnityEngine.GameObject btn)
    {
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
}
