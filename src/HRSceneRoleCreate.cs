/*
 * Runs a two-step role creation screen. First the player picks a sex, and the boy and girl figures
 * swap by tween. Then a naming step lets the player request a random name and send the role for
 * creation. Button clicks come in through OnClickUIButton and are routed by GameObject name in
 * DealClickUIButton. Server replies come back as notifications whose names match the private
 * handler methods. mRoleSex is the shared state read by both steps and by every request sent to
 * HRLogicRole. A successful creation leads to a login request, and a successful login starts the
 * coroutine that leaves the scene.
 */
using System;
using UnityEngine;
using PublicClass;

public class HRSceneRoleCreate : GTScene
{
    #region 控件变量
    private Transform mGroupRoleName = null;
    private Transform mGroupRoleSex = null;
    private UIInput mInputRoleName = null;
    private PTweenRoleEffect mTweenBoy = null;
    private PTweenRoleEffect mTweenGirl = null;
    private JALTENORImageButton mBtnBoy = null;
    private JALTENORImageButton mBtnGirl = null;
    private UISprite mSpriteBlack = null;
    #endregion
    #region 内部参数
    /// <summary>
    /// Selected sex. It starts as Boy to match the pressed BtnBoy set in InitData, and only
    /// ExchangeRoleSexFunction changes it after that.
    /// </summary>
    private PublicClass.ROLESEXTYPE mRoleSex = PublicClass.ROLESEXTYPE.Boy;
    /// <summary>
    /// Collider of the figure kept for the naming step. It is disabled there so the remaining
    /// figure cannot be clicked to toggle sex, and re-enabled when the player returns to the sex
    /// step.
    /// </summary>
    private BoxCollider mBoxTween = null;
    #endregion

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stopping coroutines cancels a pending login scene jump, and the waiting overlay is
        // hidden so it does not outlive the scene that showed it.
        StopAllCoroutines();
        HRSceneManager.GetInstance().ShowWaitingScene(false);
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

        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("UI/Role/PanelRoleCreate.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        RegisterMessage();

        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            InitData(mUI);
        }
    }

    private void RegisterMessage()
    {
        // These names are the same strings passed as callbacks with the HRLogicRole requests
        // below, so each reply reaches the private method of that name.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneRoleCreateGetRandomRoleNameBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneRoleCreateFinishBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneRoleLoginFinishBack");
    }

    private void InitData(GameObject ui)
    {
        if (ui != null)
        {
            mGroupRoleName = ui.GetComponentByLocalPath<Transform>("AnchorBottom/GroupRoleName");
            mGroupRoleSex = ui.GetComponentByLocalPath<Transform>("AnchorBottom/GroupRoleSex");
            mInputRoleName = ui.GetComponentByLocalPath<UIInput>("AnchorBottom/GroupRoleName/InputRoleName");
            // Value and placeholder are both cleared so the name field stays blank until a random
            // name or typed text fills it.
            mInputRoleName.value = string.Empty;
            mInputRoleName.defaultText = string.Empty;

            mTweenBoy = ui.GetComponentByLocalPath<PTweenRoleEffect>("AnchorTop/GroupStand/BtnSpriteBoy");
            mTweenGirl = ui.GetComponentByLocalPath<PTweenRoleEffect>("AnchorTop/GroupStand/BtnSpriteGirl");
            mBtnBoy = ui.GetComponentByLocalPath<JALTENORImageButton>("AnchorBottom/GroupRoleSex/BtnBoy");
            mBtnGirl = ui.GetComponentByLocalPath<JALTENORImageButton>("AnchorBottom/GroupRoleSex/BtnGirl");
            // BtnBoy starts pressed to match the initial mRoleSex.
            mBtnBoy.currentType = JALTENORImageButton.BTNTYPE.Downed;
            mBtnGirl.currentType = JALTENORImageButton.BTNTYPE.Normal;
            // Must come after the group and tween lookups above, because ExchangeRoleSceneFunction
            // uses them without null checks; true opens the sex step with both figures visible.
            ExchangeRoleSceneFunction(true);
            mSpriteBlack = ui.GetComponentByLocalPath<UISprite>("SpriteBlack");
            // On the Android_DK platform the black cover is hidden at once and no movie plays; on
            // other platforms the intro movie plays first.
            if (GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.Android_DK)//暂不播放新手动画
            {
                mSpriteBlack.gameObject.SetActive(false);
            }
            else
            {
                // In test mode the movie can be skipped by any input; otherwise its controls are
                // hidden.
                if (HRLogicLogin.GetInstance().GetCurrentGameTestMode())
                {
                    Handheld.PlayFullScreenMovie("Res/CopyFolder/GameMovie.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
                }
                else
                {
                    Handheld.PlayFullScreenMovie("Res/CopyFolder/GameMovie.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);
                }
                // The black sprite fades to alpha 0 over 0.5 seconds, then TweenFinishCallback
                // deactivates it so it no longer sits over the UI.
                TweenAlpha.Begin(mSpriteBlack.gameObject, 0.5f, 0).SetOnFinished(new EventDelegate.Callback(TweenFinishCallback));
            }
        }
    }

    private void TweenFinishCallback()
    {
        mSpriteBlack.gameObject.SetActive(false);
    }

    private void DealClickUIButton(GameObject click)
    {
        // Back returns from the naming step to the sex step without changing the selected sex.
        if (click.name.Equals("BtnBack"))
        {
            ExchangeRoleSceneFunction(true);
        }
        else if (click.name.Equals("BtnSpriteBoy") || click.name.Equals("BtnSpriteGirl"))
        {
            // Clicking either figure toggles the sex, so Boy becomes Girl and Girl becomes Boy.
            if (mRoleSex == ROLESEXTYPE.Boy)
            {
                ExchangeRoleSexFunction(ROLESEXTYPE.Girl);
            }
            else
            {
                ExchangeRoleSexFunction(ROLESEXTYPE.Boy);
            }
        }
        else if (click.name.Equals("BtnBoy"))
        {
            ExchangeRoleSexFunction(ROLESEXTYPE.Boy);
        }
        else if (click.name.Equals("BtnGirl"))
        {
            ExchangeRoleSexFunction(ROLESEXTYPE.Girl);
        }
        else if (click.name.Equals("BtnRandom"))
        {
            // A non-empty cached name is used at once. An empty one sends a request for the
            // current sex, and ReturnSceneRoleCreateGetRandomRoleNameBack fills the field when the
            // reply arrives.
            string randomName = HRLogicRole.GetInstance().GetRoleRandomName();
            if (randomName != string.Empty)
            {
                if (mInputRoleName != null)
                {
                    mInputRoleName.value = randomName;
                    mInputRoleName.defaultText = randomName;
                }
            }
            else
            {
                HRLogicRole.GetInstance().SendGetRoleRandomName(mRoleSex, "ReturnSceneRoleCreateGetRandomRoleNameBack");
                HRSceneManager.GetInstance().ShowWaitingScene(true);
            }
        }
        else if (click.name.Equals("BtnNext"))
        {
            // Entering the naming step hides the unselected figure and at once asks for a random
            // name matching the chosen sex. The waiting overlay stays up until the reply handler
            // hides it.
            ExchangeRoleSceneFunction(false);
            HRLogicRole.GetInstance().SendGetRoleRandomName(mRoleSex, "ReturnSceneRoleCreateGetRandomRoleNameBack");
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            ZalveFen.GTResourceManager.ClearCachedResource();
        }
        else if (click.name.Equals("BtnCreate"))
        {
            if (mInputRoleName != null)
            {
                string sendRoleName = mInputRoleName.value;
                // The role is sent only if JudgeRoleNameEnable accepts the typed name; otherwise
                // nothing is sent and no overlay appears.
                if (HRLogicRole.GetInstance().JudgeRoleNameEnable(sendRoleName) == true)
                {
                    HRLogicRole.GetInstance().SendRoleCreate(mRoleSex, sendRoleName, "ReturnSceneRoleCreateFinishBack");
                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                }
            }
        }
    }

    /// <summary>
    /// Plays both figure tweens forward for Girl or in reverse for Boy and swaps which sex button
    /// shows as pressed. Choosing the sex already selected does nothing, so repeated clicks do not
    /// replay the tween. Both tweens are enabled before playing.
    /// </summary>
    private void ExchangeRoleSexFunction(ROLESEXTYPE sex)
    {
        if (mTweenBoy != null && mTweenGirl != null)
        {
            if (mRoleSex != sex)
            {
                if (!mTweenBoy.enabled)
                {
                    mTweenBoy.enabled = true;
                }
                if (!mTweenGirl.enabled)
                {
                    mTweenGirl.enabled = true;
                }
                if (sex == ROLESEXTYPE.Boy)
                {
                    mTweenBoy.PlayReverse();
                    mTweenGirl.PlayReverse();
                    mBtnBoy.currentType = JALTENORImageButton.BTNTYPE.Downed;
                    mBtnGirl.currentType = JALTENORImageButton.BTNTYPE.Normal;
                }
                else
                {
                    mTweenBoy.PlayForward();
                    mTweenGirl.PlayForward();
                    mBtnBoy.currentType = JALTENORImageButton.BTNTYPE.Normal;
                    mBtnGirl.currentType = JALTENORImageButton.BTNTYPE.Downed;
                }
                mRoleSex = sex;
            }
        }
    }

    /// <summary>
    /// Switches between the sex step (true) and the naming step (false), with exactly one bottom
    /// group active. In the naming step only the chosen figure stays active, and its BoxCollider is
    /// stored in mBoxTween and disabled. Going back to the sex step reactivates both figures and
    /// re-enables that collider.
    /// </summary>
    private void ExchangeRoleSceneFunction(bool isRoleSex)
    {
        mGroupRoleName.gameObject.SetActive(!isRoleSex);
        mGroupRoleSex.gameObject.SetActive(isRoleSex);
        if (isRoleSex)
        {
            mTweenBoy.gameObject.SetActive(true);
            mTweenGirl.gameObject.SetActive(true);

            if (mBoxTween != null)
            {
                mBoxTween.enabled = true;
            }
        }
        else
        {
            if (mRoleSex == ROLESEXTYPE.Boy)
            {
                mTweenGirl.gameObject.SetActive(false);
                mBoxTween = mTweenBoy.GetComponent<BoxCollider>();
            }
            else
            {
                mTweenBoy.gameObject.SetActive(false);
                mBoxTween = mTweenGirl.GetComponent<BoxCollider>();
            }

            if (mBoxTween != null)
            {
                mBoxTween.enabled = false;
            }
        }
    }

    #region 消息处理

    private void ReturnSceneRoleCreateGetRandomRoleNameBack(Notification ev)
    {
        // Hides the overlay and copies whatever name HRLogicRole now holds into both the value and
        // the placeholder.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        if (mInputRoleName != null)
        {
            string randomName = HRLogicRole.GetInstance().GetRoleRandomName();
            mInputRoleName.value = randomName;
            mInputRoleName.defaultText = randomName;
        }
    }

    private void ReturnSceneRoleCreateFinishBack(Notification ev)
    {
        // Only a Result of 0 counts as success. On success the overlay stays up because the login
        // request follows at once; it is hidden only on failure.
        ResultData data = (ResultData)ev.data;
        if (data != null && data.Result == 0)
        {
            HRLogicRole.GetInstance().SendRoleLogin(true, "ReturnSceneRoleLoginFinishBack");
        }
        else
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
        }
    }

    private void ReturnSceneRoleLoginFinishBack(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data != null && data.Result == 0)
        {
            // The jump coroutine runs on this scene, so StopAllCoroutines in OnOnDestroy cancels
            // it if the scene is destroyed first.
            StartCoroutine(HRLogicLogin.GetInstance().DelayLoadingAndJumpScene(this));
        }
        else
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
        }
    }
    #endregion
}
