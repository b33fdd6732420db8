/*
 * Runs the lineup screen, where the player arranges cards across six slots and then saves the
 * lineup or leaves. OnStart blocks the scene from finishing. OnInitMsgData registers observers and
 * asks HRLogicArray for the lineup. When the reply succeeds, OnInitSceneData sets up the shared UI
 * and fills each slot through SetEmbattleDisplay, and WaitLoadingEnd clears the waiting screen
 * once card images arrive. OnPress, OnDrag and OnRelease share the held card in mTextureLocation
 * and its depth-raised parts; dropping a card swaps it into another slot or tweens it back through
 * SpriteDrift. The bottom buttons and BtnBack read each slot's card name as a general id and send
 * it back through HRLogicArray, whose replies come back as notifications named after the handler
 * methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ZalveFen;
using PublicClass;

public class HRSceneEmbattle : GTScene
{
    /// <summary>
    /// Replaced by HRLogicArray's list in OnInitSceneData; each entry's LocationID is matched
    /// against a texture named "Location{id}" in SetEmbattleDisplay.
    /// </summary>
    private List<EmbattleInfo> mEmbattleInfoList = new List<EmbattleInfo>();
    /// <summary>
    /// One listener per BoxCollider under the panel; SpriteDrift and SpriteDriftFinished walk it to
    /// switch the BtnLocation slot colliders off and on around the return tween.
    /// </summary>
    private List<UIEventListener> mEventListenerList = new List<UIEventListener>();
    /// <summary>
    /// The difficulty Group button currently in the Downed state; ButtonEvent sets it back to
    /// Normal when another Group is chosen.
    /// </summary>
    private JALTENORImageButton mCurrentDuplicateType = null;
    /// <summary>
    /// Offset from the pointer to the held card in local space, measured in OnPress and added in
    /// OnDrag so the card keeps its grip point instead of jumping under the pointer.
    /// </summary>
    private Vector3 mPosCount = Vector3.zero;
    private Camera MainCamera;
    private UITexture mTextureLocation;
    private UILabel mLabelName;
    private UISprite mSpriteCamp;
    private UISprite mSpriteQuality;
    private UISprite mSpriteStar;
    /// <summary>
    /// Set only while a card is tweening back to its slot; SpriteDrift reads it to refuse a second
    /// tween.
    /// </summary>
    private TweenPosition mTweenPos;
    /// <summary>
    /// Every card texture filled by SetEmbattleDisplay; WaitLoadingEnd polls their mainTexture to
    /// decide when loading is over.
    /// </summary>
    private List<UITexture> mTextureList = new List<UITexture>();
    private GameObject mLock;
    private String mRoleName;
    private RaycastHit mHitInfo;
    /// <summary>
    /// Set by WaitLoadingEnd when the card images are ready, or when there are no cards at all.
    /// </summary>
    private bool mLoadingEnd = false;
    private bool mInitOver = false;
    private bool mFromOther = false;

    protected override void OnStart()
    {
        base.OnStart();
        // Removes the Rigidbody on the camera's grandparent transform, if there is one.
        Rigidbody obj = HRSceneManager.GetInstance().GetMainCamera().transform.parent.parent.GetComponent <Rigidbody>();
        if (obj != null)
        {
            GameObject.Destroy(obj);
        }
		// Keeps the scene from being marked over until WaitLoadingEnd sets the flag back to true.
		SetAllowOverFlag(false);
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops WaitLoadingEnd and any pending ChangeTextureSize coroutines started by this scene.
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
        ButtonEvent(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        // Prefab loaded as mUI; every child path used below is relative to it.
        SetScenePath("UI/Array/PanelEmbattle.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are registered before the request goes out, so the callback name passed to
        // SendEmbattleInit has a matching observer and method when the reply arrives.
        RegisterMessage();
        // The waiting screen stays up until ReturnEmbattleInit fails or WaitLoadingEnd finishes.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicArray.GetInstance().SendEmbattleInit("ReturnEmbattleInit");

    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // Started before the cards exist. mTextureList is still empty, so the coroutine yields one
        // frame first, and InitEmbattleDisplay below fills the list before the empty check runs.
        StartCoroutine(WaitLoadingEnd());
        if (mUI != null)
        {
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(false);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(null);

            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIPanelOrdinaryDuplicateUI2"));
            HRLogicMainUI.GetInstance().SetTopButtonState(null);

            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            // The left, right and center bottom buttons all go to OnBattleClick, which tells them
            // apart by the clicked object's name.
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", OnBattleClick);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", OnBattleClick);
            // When IsShowCenterButton is true, the center button is hidden and gets no handler;
            // otherwise it shows a localized label.
            if (HRLogicArray.GetInstance().IsShowCenterButton)
            {
                HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
            }
            else
            {
                HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize("UIPanelDuplicatePass5"), OnBattleClick);
            }
            HRLogicMainUI.GetInstance().ShowPublicScene();
            // Lock overlay on slot 1; it is hidden below only at role level 12 or higher, the same
            // threshold OnRelease uses to refuse drops on that slot.
            mLock = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "AnchorCenterTop/PanelFront/BtnLocation1/Lock").gameObject;
            MainCamera = HRSceneManager.GetInstance().GetMainCamera();
            // Every collider gets click, press and drag handlers. Press and drag then ignore any
            // object whose name is not "BtnLocation" plus one character.
            BoxCollider[] collider = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider col in collider)
            {
                UIEventListener eventListener = UIEventListener.Get(col.gameObject);
                eventListener.onClick = ClickUIButton;
                eventListener.onPress = PressUIButton;
                eventListener.onDrag = DragUIButton;
                mEventListenerList.Add(eventListener);
            }

            // Removes every Rigidbody under the panel.
            Rigidbody[] rigidbody = mUI.GetComponentsInChildren<Rigidbody>();
            foreach (Rigidbody rig in rigidbody)
            {
                GameObject.Destroy(rig);
            }

            if (HRLogicRole.GetInstance().GetMainRoleData().Level >= 12)
            {
                mLock.SetActive(false);
            }

            // The list must be assigned before InitEmbattleDisplay, which iterates it.
            mEmbattleInfoList = HRLogicArray.GetInstance().GetEmbattleInfoList;
            InitEmbattleDisplay();
            if (mFromOther && !mInitOver)
            {
                mInitOver = true;
            }

            // The starting difficulty is one above the stars earned, capped at the unlocked count.
            // For example, StarNum 1 with Difficulty 3 gives 2, and StarNum 2 with Difficulty 2
            // gives 3, which is capped to 2.
            if (HRLogicArray.GetInstance().IsShowDuplicateType)
            {
                DuplicateCommonServer.PassData passData = HRLogicDuplicate.GetInstance().GetDuplicateCommonServerPassDataById(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId(), HRLogicDuplicate.GetInstance().GetCurrentInPassId());
                HRLogicDuplicate.GetInstance().CurrentSelectType = passData.StarNum + 1;
                DuplicateCommonUnlockInfo unlockInfo = HRXmlDuplicate.GetInstance().GetDuplicateCommonUnlockInfoByDuplicateId(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId());
                if (HRLogicDuplicate.GetInstance().CurrentSelectType > unlockInfo.Difficulty)
                {
                    HRLogicDuplicate.GetInstance().CurrentSelectType = unlockInfo.Difficulty;
                }
                JALTENORImageButton _Type1 = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mUI, "AnchorCenterBottom/SpriteDuplicateType/Group2");
                JALTENORImageButton _Type2 = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mUI, "AnchorCenterBottom/SpriteDuplicateType/Group3");
                if (_Type1 != null && _Type2 != null)
                {
                    // With no stars, Group2 and Group3 are greyed out and made unclickable; with
                    // one star, only Group3 is. Two or more stars leave both untouched.
                    if (passData.StarNum == 0)
                    {
                        HRSceneManager.GetInstance().SetUISpriteName(_Type1.target, "label_103_1");
                        HRSceneManager.GetInstance().SetUISpriteName(_Type2.target, "label_103_1");
                        _Type1.boxCollider.enabled = false;
                        _Type2.boxCollider.enabled = false;
                    }
                    else if (passData.StarNum == 1)
                    {
                        HRSceneManager.GetInstance().SetUISpriteName(_Type2.target, "label_103_1");
                        _Type2.boxCollider.enabled = false;
                    }
                    // Independently of stars, Difficulty 1 hides Group2 and Group3, and Difficulty
                    // 2 hides Group3.
                    if (unlockInfo.Difficulty == 1)
                    {
                        _Type1.gameObject.SetActive(false);
                        _Type2.gameObject.SetActive(false);
                    }
                    else if (unlockInfo.Difficulty == 2)
                    {
                        _Type2.gameObject.SetActive(false);
                    }
                }
            }
            // The button for the current select type starts Downed. When IsShowDuplicateType is
            // false, the whole group is hidden just below and CurrentSelectType keeps whatever
            // value HRLogicDuplicate already held.
            mCurrentDuplicateType = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mUI, string.Format("AnchorCenterBottom/SpriteDuplicateType/Group{0}", HRLogicDuplicate.GetInstance().CurrentSelectType));
            mCurrentDuplicateType.currentType = JALTENORImageButton.BTNTYPE.Downed;
            Transform ty = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "AnchorCenterBottom/SpriteDuplicateType");
            ty.gameObject.SetActive(HRLogicArray.GetInstance().IsShowDuplicateType);
            int duplicateId = HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId();
            int passId = HRLogicDuplicate.GetInstance().GetCurrentInPassId();
            // Only for this one duplicate and pass pair does the scene open novice guide step
            // 1122.
            if (duplicateId == 87002 && passId == 80014)
            {
                HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1122);
            }
        }
    }

    private void OnBattleClick(GameObject click)
    {
        // While guide event 1120 is current, the guide is closed with a false argument; any other
        // event uses the default close.
        if (HRLogicNoviceGuide.GetInstance().GetCurrentEventId() == 1120)
        {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
        }
        else
        {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ColseEmbattle");
        List<EmbattleInfo> embattleInfoList = new List<EmbattleInfo>();
        bool isModify = false;
        // Slots 1 to 6 are read in order. An inactive card texture is skipped by
        // GetComponentInChildren, so an empty slot keeps "0" and still adds an entry with id 0. A
        // filled slot gives the id that SetEmbattleDisplay wrote into the texture name, and it
        // keeps that name after a drag swap.
        for (int i = 1; i <= 6; ++i)
        {
            Transform locationTransform = PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelEmbattle/AnchorCenterTop/PanelFront/BtnLocation" + i.ToString());
            string str005 = "0";
            if (locationTransform.GetComponentInChildren<UITexture>() != null)
            {
                str005 = locationTransform.GetComponentInChildren<UITexture>().name;
            }
            int generalId = 0;
            if (int.TryParse(str005, out generalId))
            {
                EmbattleInfo info = new EmbattleInfo();
                info.GeneralsID = generalId;
                embattleInfoList.Add(info);


                // A slot counts as changed only when HRLogicArray has stored info for that
                // location with a different id. For example, stored 101 and now 205 sets isModify;
                // a location with no stored info never does.
                EmbattleInfo TempEmbattleInfo = HRLogicArray.GetInstance().GetDicEmbattleInfoByLocation(i);
                if (TempEmbattleInfo != null && TempEmbattleInfo.GeneralsID != generalId)
                {
                    isModify = true;
                }
            }
        }
        LogManager.Log(this, string.Format("OnBattleClick/Modify={0}", isModify.ToString()));
        // Each button saves first only when something changed and reaches its destination in the
        // matching Return handler; otherwise it navigates straight away. The center path shows the
        // waiting screen in both cases and does not hide it here.
        if (click.name.Equals("BottomBtnLeft"))
        {
            if (isModify)
            {
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                HRLogicArray.GetInstance().SendEmbattleChange(embattleInfoList, "ReturnSaveEmbattleChangeLeft");
            }
            else
            {
                HRLogicMainUI.GetInstance().MainShowScene(HRLogicArray.GetInstance().ReturnBackSceneType, PANELTYPE.PanelBoxNoEffect, true, this);
            }
        }
        else if (click.name.Equals("BottomBtnCenter"))
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            if (isModify)
            {
                HRLogicArray.GetInstance().SendEmbattleChange(embattleInfoList, "ReturnSaveEmbattleChangeCenter");
            }
            else
            {
                NotificationCenter.DefaultCenter().PostNotification(this, HRLogicArray.GetInstance().ReturnBottomBtnCenter);
            }
        }
        else if (click.name.Equals("BottomBtnRight"))
        {
            if (isModify)
            {
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                HRLogicArray.GetInstance().SendEmbattleChange(embattleInfoList, "ReturnSaveEmbattleChangeRight");   
            }
            else
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelBox, true, null);
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
            }
        }
    }

    private void ReturnSaveEmbattleChangeLeft(Notification ev)
    {
        // Leaves to ReturnBackSceneType only on Result 0; the waiting screen is hidden either way,
        // so a failed save leaves the player on this screen.
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            HRLogicMainUI.GetInstance().MainShowScene(HRLogicArray.GetInstance().ReturnBackSceneType, PANELTYPE.PanelBoxNoEffect, true, this);
        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    private void ReturnSaveEmbattleChangeCenter(Notification ev)
    {
        // On success the waiting screen stays and the same ReturnBottomBtnCenter notification is
        // posted as in the unchanged path of OnBattleClick; on failure it is hidden.
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            NotificationCenter.DefaultCenter().PostNotification(this, HRLogicArray.GetInstance().ReturnBottomBtnCenter);
        }
        else
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
        }
    }

    private void ReturnSaveEmbattleChangeRight(Notification ev)
    {
        // On Result 0 it goes home and posts the home refresh; the waiting screen is hidden
        // whatever the result.
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelBox, true, null);
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");   
        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    private void RegisterMessage()
    {
        // Each notification name matches a method of this class and a callback name handed to
        // HRLogicArray.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnEmbattleRevise");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnEmbattleInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSaveEmbattleChangeLeft");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSaveEmbattleChangeCenter");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSaveEmbattleChangeRight"); 
    }

    private void ReturnEmbattleRevise(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        // On a null result no warning text is shown.
        if (resultData != null && resultData.Result == 0)
        {
        }
        else if (resultData != null)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(resultData.Detail);   
        }
        // The scene is destroyed after the BtnBack save whether it succeeded or not; only a
        // failure also shows its detail text.
        GTSceneManager.GetInstance().DestoryScene(this);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    private void ReturnEmbattleInit(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData != null && resultData.Result == 0)
        {
            // Success only marks the message step done; the waiting screen is left for
            // WaitLoadingEnd to hide.
            this.SetMsgOverFlag(true);
        }
        else
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            // On failure the scene is destroyed, and the detail text is shown only when a result
            // object came back.
            if (resultData != null)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(resultData.Detail);
            }
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
    void InitEmbattleDisplay()
    {
        // Cached before any slot is filled, because SetEmbattleDisplay uses it as the label of the
        // main role's card.
        mRoleName = HRLogicRole.GetInstance().GetMainRoleData().UName;
        if (mEmbattleInfoList != null)
        {
            foreach (var Info in mEmbattleInfoList)
            {
                SetEmbattleDisplay(Info);
            }
        }
    }

    void PressUIButton(GameObject button, bool press)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Button: " + button.name + ", Press: " + press);
        }
        // Dropping the last character lets only names like BtnLocation1 through BtnLocation6 pass,
        // so other buttons never start a drag.
        if (!button.name.Substring(0, button.name.Length - 1).Equals("BtnLocation"))
        {
            return;
        }
        if (press)
        {
            OnPress(button);
        }
        else
        {
            OnRelease(button);
        }
    }

    void DragUIButton(GameObject button, Vector2 delta)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Button: " + button.name + ", Delta:(" + delta.x + "," + delta.y + ").");
        }
        if (!button.name.Substring(0, button.name.Length - 1).Equals("BtnLocation"))
        {
            return;
        }
        OnDrag(button);
    }

    void ButtonEvent(GameObject button)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + button.name);
        }
        // Collects the slots the same way as OnBattleClick but always sends the change, with no
        // check for modifications; the reply goes to ReturnEmbattleRevise.
        if (button.name.Equals("BtnBack"))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ColseEmbattle");
            List<EmbattleInfo> embattleInfoList = new List<EmbattleInfo>();
            for (int i = 1; i <= 6; ++i)
            {
                Transform locationTransform = PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelEmbattle/AnchorCenterTop/PanelFront/BtnLocation" + i.ToString());
                string str005 = "0";
                if (locationTransform.GetComponentInChildren<UITexture>() != null)
                {
                    str005 = locationTransform.GetComponentInChildren<UITexture>().name;
                }
                int generalId = 0;
                if (int.TryParse(str005, out generalId))
                {
                    EmbattleInfo info = new EmbattleInfo();
                    info.GeneralsID = generalId;
                    embattleInfoList.Add(info);
                }
            }
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            HRLogicArray.GetInstance().SendEmbattleChange(embattleInfoList, "ReturnEmbattleRevise");
        }
        else if (button.name.Contains("Group"))
        {
            // The difficulty number comes from the button name, such as Group3 giving 3. With
            // StarNum 0, tapping Group2 fails 2 > 1, so CurrentSelectType becomes 0 and the
            // highlight is left unchanged.
            int selectId = int.Parse(button.gameObject.name.Replace("Group", string.Empty));
            DuplicateCommonServer.PassData passData = HRLogicDuplicate.GetInstance().GetDuplicateCommonServerPassDataById(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId(), HRLogicDuplicate.GetInstance().GetCurrentInPassId());
            if (selectId > passData.StarNum + 1)
            {
                HRLogicDuplicate.GetInstance().CurrentSelectType = passData.StarNum;
                return;
            }
            DuplicateCommonUnlockInfo unlockInfo = HRXmlDuplicate.GetInstance().GetDuplicateCommonUnlockInfoByDuplicateId(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId());
            // A choice above the unlocked difficulty sets the select type to that cap and also
            // returns without moving the highlight.
            if (selectId > unlockInfo.Difficulty)
            {
                HRLogicDuplicate.GetInstance().CurrentSelectType = unlockInfo.Difficulty;
                return;
            }
            // Only a different button swaps the states, so tapping the current one just writes the
            // same select type again.
            JALTENORImageButton _select = button.GetComponent<JALTENORImageButton>();
            if (mCurrentDuplicateType != _select)
            {
                _select.currentType = JALTENORImageButton.BTNTYPE.Downed;
                mCurrentDuplicateType.currentType = JALTENORImageButton.BTNTYPE.Normal;
                mCurrentDuplicateType = _select;
            }
            HRLogicDuplicate.GetInstance().CurrentSelectType = selectId;
        }
    }

    /// <summary>
    /// 按住阵容头像上时
    /// </summary>
    /// <param name="button"></param>
    void OnPress(GameObject button)
    {
        // 屏幕坐标转换为世界坐标
        Vector3 mouseWorldPosition = MainCamera.ScreenToWorldPoint(Input.mousePosition);
        // Walks every descendant of the pressed slot. Any UITexture becomes the held card at depth
        // 20, and the last one found wins. The name, camp and star parts go to depth 22 and
        // quality to 21 so they draw above the card; they are cached for the depth reset after the
        // drop.
        foreach (var transInfo in button.GetComponentsInChildren<Transform>())
        {
            if (transInfo.GetComponent<UITexture>() != null)
            {
                mTextureLocation = transInfo.GetComponent<UITexture>();
                mTextureLocation.depth = 20; // 选中的卡在最前面
            }
            else if (transInfo.name.Equals("LabelName"))
            {
                mLabelName = transInfo.GetComponent<UILabel>();
                mLabelName.depth = 22; //名字贴在最前面
            }
            else if (transInfo.name.Equals("SpriteCamp"))
            {
                mSpriteCamp = transInfo.GetComponent<UISprite>();
                mSpriteCamp.depth = 22;
            }
            else if (transInfo.name.Equals("SpriteQuality"))
            {
                mSpriteQuality = transInfo.GetComponent<UISprite>();
                mSpriteQuality.depth = 21;
            }
            else if (transInfo.name.Equals("SpriteStar"))
            {
                mSpriteStar = transInfo.GetComponent<UISprite>();
                mSpriteStar.depth = 22;
            }
        }
        // Briefly moves the card to the pointer to read the pointer in local space, stores the old
        // position minus that point, then puts the card back. For example, card (0,0) and pointer
        // (30,-10) give an offset of (-30,10).
        if (mTextureLocation != null)
        {
            Vector3 oldPos = mTextureLocation.transform.localPosition;
            mTextureLocation.transform.position = mouseWorldPosition; 
            Vector3 newPos = mTextureLocation.transform.localPosition; 
            mPosCount = new Vector3(oldPos.x - newPos.x, oldPos.y - newPos.y, 0);  //获取候选的卡片的中心位置
            mTextureLocation.transform.localPosition = oldPos;
            // Restarts the scale tween from its start on each press.
            mTextureLocation.GetComponent<TweenScale>().ResetToBeginning();
            mTextureLocation.GetComponent<TweenScale>().Play(true);
        }
    }

    /// <summary>
    /// 拖拽阵容头像时
    /// </summary>
    /// <param name="button"></param>
    void OnDrag(GameObject button)
    {
        // 屏幕坐标转换为世界坐标
        Vector3 mouseWorldPosition = MainCamera.ScreenToWorldPoint(Input.mousePosition);       
        if (mTextureLocation != null)
        {
            // 设置被拖拽的
            mTextureLocation.transform.position = mouseWorldPosition;
            // The variable is reused to hold the pointer in local space. With the example offset
            // (-30,10), a pointer at (50,5) places the card at (20,15).
            mouseWorldPosition = mTextureLocation.transform.localPosition;
            mTextureLocation.transform.localPosition = new Vector3(mouseWorldPosition.x + mPosCount.x ,  mouseWorldPosition.y + mPosCount.y, 0);
        }
    }
    
    /// <summary>
    /// 释放阵容头像
    /// </summary>
    /// <param name="button"></param>
    void OnRelease(GameObject button)
    {
        // 如果选中的是UI, 那么结束拖拽
        if (mTextureLocation != null)
        {
            // Stops the press scale tween and fixes the card at 0.86 scale, whatever the drop
            // result.
            mTextureLocation.GetComponent<TweenScale>().enabled = false;
            mTextureLocation.transform.localScale = new Vector3(0.86f, 0.86f, 0.86f);
        }

        Camera mainCamera = MainCamera;
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);

        UITexture mtexture = null;

        // 检测射线碰撞到了什么物体，计算射线碰撞的目标离发射射线的原点有多远，如果碰撞到了碰撞器，那么输出对应信息
        if (Physics.Raycast(ray, out mHitInfo, 100000000 /*很远但不要超过可视范围*/))
        {
            if (mTextureLocation != null)
            {
                // Collects the hit slot's card child, including an inactive one for an empty slot;
                // the last texture whose name differs from the slot wins.
                foreach (UITexture info in mHitInfo.transform.GetComponentsInChildren<UITexture>(true))
                {
                    if (info.name != mHitInfo.transform.name)
                    {
                        mtexture = info;
                    }
                }
            }
            
            string hitName = mHitInfo.transform.name;
            // Slot 1 refuses drops below role level 12, and the card tweens back.
            if (hitName == "BtnLocation1" && (HRLogicRole.GetInstance().GetMainRoleData().Level < 12))
            {
                SpriteDrift();
            }
            else if (hitName.Substring(0, hitName.Length - 1).Equals("BtnLocation") && hitName != button.name) //只有在如果Location1的等级小于该等级的时候，才不能操作Location1该区域
            {
                if (mtexture != null)
                {
                    mtexture.transform.parent = button.transform;
                    mTextureLocation.transform.parent = mHitInfo.transform;

                    mTextureLocation.depth = 5;
                    mTextureLocation.transform.localPosition = new Vector3(0, 0, 0);

                    mtexture.transform.localPosition = new Vector3(0, 0, 0);
                    
                    mLabelName.depth = 8; 
                    mSpriteQuality.depth = 7;
                    mSpriteCamp.depth = 8;
                    mSpriteStar.depth = 8;
                    
                    mTextureLocation = null;
                }
            }
            else
            {
                // A drop on the same slot or on a non-slot collider sends the card back.
                SpriteDrift();

            }
        }
        else
        {
            SpriteDrift();
        }
    }

    /// <summary>
    /// 阵容头像回到原来位置
    /// </summary>
    void SpriteDrift()
    {
        // Works only with a card held and no return tween running; otherwise it returns at once.
        if (mTweenPos == null && mTextureLocation != null)
        {
            mTweenPos = mTextureLocation.gameObject.AddComponent<TweenPosition>();
        }
        else
        {
            return;
        }
        // Slot colliders are switched off during the 0.25 second tween so no new press can pick up
        // a card mid-flight; SpriteDriftFinished switches them back on.
        for (int i = 0; i < mEventListenerList.Count; ++i)
        {
            if (mEventListenerList[i].name.StartsWith("BtnLocation"))
            {
                mEventListenerList[i].GetComponent<BoxCollider>().enabled = false;
            }
        }
        mTweenPos.enabled = true;
        mTweenPos.from = mTextureLocation.transform.localPosition;
        mTweenPos.to = new Vector3(0, 0, 0);
        mTweenPos.duration = 0.25f;
        // When the tween ends it calls SpriteDriftFinished by name on this scene's object.
        mTweenPos.eventReceiver = this.gameObject;
        mTweenPos.callWhenFinished = "SpriteDriftFinished";
    }

    void SpriteDriftFinished()
    {
        // Restores the same resting depths as the swap path: card 5, quality 7, and name, camp and
        // star 8.
        mTextureLocation.depth = 5;
        mLabelName.depth = 8;
        mSpriteQuality.depth = 7;
        mSpriteCamp.depth = 8;
        mSpriteStar.depth = 8;
        // Removes the tween component and clears the held card.
        GameObject.Destroy(mTweenPos);
        mTextureLocation = null;
        for (int i = 0; i < mEventListenerList.Count; ++i)
        {
            if (mEventListenerList[i].name.StartsWith("BtnLocation"))
            {
                mEventListenerList[i].GetComponent<BoxCollider>().enabled = true;
            }

        }
    }

    /// <summary>
    /// 设置阵容出现的方法
    /// </summary>
    /// <param name="info">武将信息</param>
    void SetEmbattleDisplay(EmbattleInfo info)
    {
        // Looks for slot textures named "Location{LocationID}", including inactive ones, and
        // activates the match.
        string location = string.Format("Location{0}", info.LocationID);
        UITexture[] textureList = mUI.GetComponentsInChildren<UITexture>(true);
        foreach (UITexture texture in textureList)
        {
            if (texture.name == location)
            {
                mTextureList.Add(texture);
                UISprite cSpriteCamp = PublicFunction.GetComponentByLocalPath<UISprite>(texture.gameObject, "SpriteCamp");//武将阵营
                UISprite cSpriteQuality = PublicFunction.GetComponentByLocalPath<UISprite>(texture.gameObject, "SpriteQuality");//武将品阶
                UISprite cSpriteStar = PublicFunction.GetComponentByLocalPath<UISprite>(texture.gameObject, "SpriteStar");//武将星级
                UILabel cLabelName = PublicFunction.GetComponentByLocalPath<UILabel>(texture.gameObject, "LabelName");
                texture.gameObject.SetActive(true);
                // Renaming the texture to the general id is what OnBattleClick and ButtonEvent
                // later parse back into the lineup.
                texture.name = info.GeneralsID.ToString();
                // Quality level: 1 star gives 1, n stars above 1 give n-1, and 0 or fewer give 0.
                // For example, 4 stars give quality 3.
                int starLv = 0;
                if (info.GeneralStar == 1)
                {
                    starLv = 1;
                }
                else if (info.GeneralStar > 1)
                {
                    starLv = info.GeneralStar - 1;
                }
                if (cSpriteCamp != null)
                {
                    HRSceneManager.GetInstance().SetPublicCampType(cSpriteCamp, info.GeneralCamp);//设置武将阵营
                }
                if (cSpriteQuality != null)
                {
                    HRSceneManager.GetInstance().SetGeneralCardPanel(cSpriteQuality, starLv);//设置武将品阶
                }
                if (cSpriteStar != null)
                {
                    // Star strip height grows by 16 per star, so 3 stars give 48.
                    cSpriteStar.height = 16 * info.GeneralStar;
                    cSpriteStar.depth = 10;
                }
                if (cLabelName != null)
                {
                    //主角显示名字，其他人显示
                    if (info.GeneralsID > 99990)
                    {
                        cLabelName.text = mRoleName;
                    }
                    else
                    {
                        cLabelName.text = info.GeneralName;
                    }
                }
                //主角单独把卡片区分开来。
                if (info.GeneralsID >= 99990)
                {
                    // The main role's card image is looked up from the role's sex and the card's
                    // star count rather than from CardID.
                    int RoleCardID = HRLogicRole.GetInstance().GetRoleCardImageId(HRLogicRole.GetInstance().GetMainRoleData().Sex, info.GeneralStar);
                    HRSceneManager.GetInstance().SetPublicCardImage(texture, RoleCardID, 1);
                }
                else
                {
                    HRSceneManager.GetInstance().SetPublicCardImage(texture, info.CardID, 1);
                }
                // Called with a multiple of 1, so the size stays the same; the coroutine's visible
                // effect is setting the color to opaque white one frame later.
                StartCoroutine(ChangeTextureSize(texture, 1));
            }
        }
        AddUISprite();
    }

    IEnumerator ChangeTextureSize(UITexture texture, float multiple)
    {
        // Waits one frame before touching the texture.
        yield return 1;
        texture.height = (int)(texture.height * multiple);
        texture.width = (int)(texture.width * multiple);
        texture.color = new Color(1, 1, 1, 1);
    }

    
    /// <summary>
    /// For each filled card it waits until the texture is assigned. With an empty lineup the loop
    /// ends after one frame.
    /// </summary>
    IEnumerator WaitLoadingEnd()
    {
        while (!mLoadingEnd)
        {
            int k = 0;
            foreach (UITexture texture in mTextureList)
            {
                LogManager.Log(this, k);
                k++;
                // Blocks on each card in turn until its image is assigned; k is only logged.
                while (texture.mainTexture == null)
                {
                    yield return 1;
                }
                mLoadingEnd = true;
            }
            yield return 1;
            // Checked after the yield so that cards added later in the same OnInitSceneData call
            // are seen first.
            if (mTextureList.Count == 0)
            {
                mLoadingEnd = true;
            }
        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
		// Pairs with the false flag set in OnStart; the scene may finish only after the cards have
		// loaded.
		SetAllowOverFlag(true);
    }


    public void AddUISprite()
    {
    }
}
