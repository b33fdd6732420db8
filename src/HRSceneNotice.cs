/*
 * Shows a notice page in a native web view laid over the panel's center sprite. Scene
 * initialisation records that sprite's local position and size and fetches the URL from the login
 * logic. The view is opened after the opening effect ends and again on every data refresh. It is
 * closed when the enter button is clicked or when the scene is destroyed.
 */
using System;
using ZalveFen;
using UnityEngine;


public class HRSceneNotice : GTScene
{
    /// <summary>
    /// Both stay zero if SpriteCenter is not found, and the web view rectangle is then zero-sized
    /// at the origin. Position and size are passed through in the sprite's local units.
    /// </summary>
    private Vector3 mStartPos = Vector3.zero;
    private Vector3 mSize = Vector3.zero;
    private string mNoticeUrl = string.Empty;

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        StopAllCoroutines();
        // Closes the view even when the scene is destroyed by something other than the enter
        // button.
        GTSdkInformation.GetInstance().CloseWebView();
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

        OpenWebView();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("UI/Notice/PanelNotice.prefab");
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

    protected override void OnPlayFinishEffect()
    {
        base.OnPlayFinishEffect();
        OpenWebView();
    }

    private void RegisterMessage()
    {
    }

    private void InitData(GameObject ui)
    {
        UISprite spriteContent = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "SpriteCenter");
        if (spriteContent != null)
        {
            mStartPos = spriteContent.transform.localPosition;
            mSize = new Vector3(spriteContent.width, spriteContent.height, 0.0f);
        }
        // The URL is read once, at scene initialisation, and reused by every OpenWebView call.
        this.mNoticeUrl = HRLogicLogin.GetInstance().GetNoticeWebViewUrl();
    }

    private void OpenWebView()
    {
        // x and y come from the sprite's local position, width and height from its size; z is
        // dropped.
        GTSdkInformation.GetInstance().LoadWebViewUrl(this.mNoticeUrl, new Rect(mStartPos.x, mStartPos.y, mSize.x, mSize.y));
    }

    private void DealClickUIButton(UnityEngine.Object  click)
    {
        // The view is closed before the scene is destroyed; OnOnDestroy then closes it a second
        // time.
        if (click.name.CompareTo("BtnEnter") == 0)
        {
           GTSdkInformation.GetInstance().CloseWebView();
           GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
}
