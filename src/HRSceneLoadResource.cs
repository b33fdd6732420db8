/*
 * Shows the resource loading panel with a localised status line and a moving-dot animation, then
 * hands control to an update manager component attached to the panel. The message stage is marked
 * finished only after a coroutine has loaded the public font and localisation reports that it has
 * finished loading. Each late update keeps the background texture filled from the logo texture and
 * closes the flash panel once, the first time both textures are present. A once-per-second update
 * advances the dot animation, and ResetSecondEffect and CloseSecondEffect set it back from
 * outside.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// 资源加载场景
/// </summary>
public class HRSceneLoadResource : GTScene
{
    /// <summary>
    /// 关闭界面闪烁界面标记
    /// </summary>
    bool mClosePanelFlashFlag;

    /// <summary>
    /// logo图
    /// </summary>
    UITexture mTexLogo;

    /// <summary>
    /// 背景图
    /// </summary>
    UITexture mTexBg;

    /// <summary>
    /// Holds the moving-dot text; it stays null until InitData finds it, and UpdateSecondEffect
    /// does nothing while it is null.
    /// </summary>
    UILabel mLabelEffect;

    /// <summary>
    /// Position of the highlighted dot, kept between 0 and 5 by UpdateSecondEffect.
    /// </summary>
    int mSecondCount;
    /**************************************************************************/
    //protected override
    /// <summary>
    /// 开始
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// 销毁
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        StopAllCoroutines();
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// 延迟更新
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();

        // 解决大图显示不出Texture问题
        if ((mTexBg != null) && (mTexLogo != null))
        {
            // Runs every frame because the background can still lack a texture after InitData; it
            // borrows the logo's texture whenever the background has none.
            if ((mTexBg.mainTexture == null) && (mTexLogo.mainTexture != null))
            {
                mTexBg.mainTexture = mTexLogo.mainTexture;
            }

            // The flag limits the flash panel to closing once, on the first frame that both
            // textures are present.
            if (mClosePanelFlashFlag == false)
            {
                if (mTexBg.mainTexture != null && mTexLogo.mainTexture != null)
                {
                    mClosePanelFlashFlag = true;
                    HRSceneManager.GetInstance().ClosePanelFlash(false, 0.5f);
                }
            }
        }
    }

    /// <summary>
    /// One秒更新
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();

        UpdateSecondEffect();
    }

    /// <summary>
    /// 点击UI按钮
    /// </summary>
    /// <param name="click"></param>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    /// <summary>
    /// 初始化场景PATH
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        // One game type gets its own loading prefab; every other type uses the default one.
        if (GTSdkInformation.GetInstance().GetGameType() == PublicClass.PUBLICGAMETYPE.FangKaiNaYaoJing)
        {
            SetScenePath("Local/PanelLoadResource3.prefab", false);
        }
        else
        {
            SetScenePath("Local/PanelLoadResource.prefab", false);
        }
    }

    /// <summary>
    /// 初始化消息数据
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        // The message stage is left unfinished here; the coroutine sets the flag once the font and
        // localisation are ready.
        StartCoroutine(DelayLoadPublicFontAsset());
    }

    /// <summary>
    /// 初始化场景数据
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            InitData(mUI);
        }
    }

    /***************************************************************/
    /// <summary>
    /// 延迟加载公共字体Asset
    /// </summary>
    /// <returns></returns>
    IEnumerator DelayLoadPublicFontAsset()
    {
        yield return StartCoroutine(GTResourceManager.DelayLoadLocalPublicFontAsset());

        // Polls once per frame until localisation reports that loading is over; until then the
        // message stage stays unfinished.
        while (PLocalization.GetInstance().GetLoadOverFlag() == false)
        {
            yield return 1;
        }

        SetMsgOverFlag(true);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="ui"></param>
    void InitData(GameObject ui)
    {
        if (ui != null)
        {
            // 文字部分
            UILabel label = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "GroupText/LabelText");
            label.trueTypeFont = GTResourceManager.GetDynamicFontTTF();
            label.text = PLocalization.Localize("UILoginLabelUpdateResourceCheckingResourceFile");

            UILabel labelEnter = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "GroupText/BtnEnter/Label");
            labelEnter.trueTypeFont = GTResourceManager.GetDynamicFontTTF();
            labelEnter.text = PLocalization.Localize("UILoginBtnDownloadResource");
            // The enter button, which is this label's parent, starts hidden.
            labelEnter.transform.parent.gameObject.SetActive(false);

            UILabel labelEffect = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "GroupText/GroupEffect");
            mLabelEffect = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "GroupText/GroupEffect/LabelEffect");
            labelEffect.trueTypeFont = GTResourceManager.GetDynamicFontTTF();
            mLabelEffect.trueTypeFont = GTResourceManager.GetDynamicFontTTF();

            labelEffect.text = string.Empty;

            mLabelEffect.color = Color.white;
            // Starts at dot position 0, matching the reset state; the tags colour that one dot
            // green while the label's own colour is white.
            mLabelEffect.text = "[00FF00].[-].....";

            mTexLogo = PublicFunction.GetComponentByLocalPath<UITexture>(ui, "TextureLogo");
            mTexBg = PublicFunction.GetComponentByLocalPath<UITexture>(ui, "TextureBg");

            if ((mTexBg != null) && (mTexLogo != null))
            {
                if ((mTexBg.mainTexture == null) && (mTexLogo.mainTexture != null))
                {
                    mTexBg.mainTexture = mTexLogo.mainTexture;
                }
            }

            // The update manager is attached to the panel object, so destroying the panel also
            // removes it; it receives this scene as its owner.
            GTUpdateManager gtUpdateManager = ui.AddComponent<GTUpdateManager>();
            gtUpdateManager.StartInitData(this);
        }
    }

    /// <summary>
    /// 更新秒特效
    /// </summary>
    void UpdateSecondEffect()
    {
        if (mLabelEffect != null)
        {
            // The counter is raised before drawing, so the first tick after InitData shows
            // position 1. After 5 it wraps to 0, giving a six-second cycle 1, 2, 3, 4, 5, 0.
            mSecondCount++;
            if (mSecondCount >= 6)
            {
                mSecondCount = 0;
            }

            // Each case moves the green-tagged dot one place to the right within a row of six
            // dots.
            switch (mSecondCount)
            {
                case 0:
                    mLabelEffect.text = "[00FF00].[-].....";
                    break;

                case 1:
                    mLabelEffect.text = ".[00FF00].[-]....";
                    break;

                case 2:
                    mLabelEffect.text = "..[00FF00].[-]...";
                    break;

                case 3:
                    mLabelEffect.text = "...[00FF00].[-]..";
                    break;

                case 4:
                    mLabelEffect.text = "....[00FF00].[-].";
                    break;

                case 5:
                    mLabelEffect.text = ".....[00FF00].[-]";
                    break;
            }
        }
    }

    /// <summary>
    /// 重置秒特效
    /// </summary>
    public void ResetSecondEffect()
    {
        mSecondCount = 0;
        // Unlike UpdateSecondEffect, this method does not check mLabelEffect, so it needs InitData
        // to have found the label first; the same holds for CloseSecondEffect.
        mLabelEffect.text = "[00FF00].[-].....";
    }

    /// <summary>
    /// 关闭秒特效
    /// </summary>
    public void CloseSecondEffect()
    {
        mSecondCount = 0;
        // Shows six plain dots with no highlight and sets the counter back to 0.
        mLabelEffect.text = "......";
    }
}
