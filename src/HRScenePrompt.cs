using UnityEngine;
using ZalveFen;

/// <summary>
/// 通用提示框
/// The prompt HRSceneManager opens for confirmations and network errors. Enter posts its
/// notification with 1, Cancel with 2 and Close with 3, then the prompt closes. An empty cancel
/// text leaves Enter alone in the centre. With closeEnable (a network prompt during combat) the
/// close button only moves the prompt out of sight; CorrectToPosZero brings it back.
/// </summary>
public class HRScenePrompt : GTScene
{
    private string mTitle = string.Empty;
    private string mText = string.Empty;
    private string mReturnEnter = string.Empty;
    private string mReturnCancel = string.Empty;
    private string mReturnClose = string.Empty;
    private string mBtnEnterName = string.Empty;
    private string mBtnCancelName = string.Empty;
    private bool mIsClose;
    private bool mCloseEnable;

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        StopAllCoroutines();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("Public/PanelPromptText.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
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

    public void InitPromptData(string title, string text, string returnEnter, string returnCancel, string returnClose,
        string btnEnterName, string btnCancelName, bool isClose)
    {
        InitPromptData(title, text, returnEnter, returnCancel, returnClose, btnEnterName, btnCancelName, isClose, false);
    }

    /// <summary>
    /// The scene is still loading when this is called, so the texts are kept and shown once the
    /// layout is there.
    /// </summary>
    public void InitPromptData(string title, string text, string returnEnter, string returnCancel, string returnClose,
        string btnEnterName, string btnCancelName, bool isClose, bool closeEnable)
    {
        mTitle = title;
        mText = text;
        mReturnEnter = returnEnter;
        mReturnCancel = returnCancel;
        mReturnClose = returnClose;
        mBtnEnterName = btnEnterName;
        mBtnCancelName = btnCancelName;
        mIsClose = isClose;
        mCloseEnable = closeEnable;
        if (GetLoadOverFlag() && mUI != null)
        {
            InitData(mUI);
        }
    }

    /// <summary>
    /// Puts a prompt moved aside back in the middle of the screen.
    /// </summary>
    public void CorrectToPosZero()
    {
        if (mUI != null)
        {
            mUI.transform.localPosition = Vector3.zero;
        }
    }

    private void InitData(GameObject ui)
    {
        UILabel labelTitle = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanelText/LabelTitle");
        if (labelTitle != null)
        {
            labelTitle.text = mTitle;
        }
        UILabel labelText = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanelText/LabelText");
        if (labelText != null)
        {
            labelText.text = mText;
        }

        JALTENORImageButton btnEnter = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "BtnEnter");
        JALTENORImageButton btnCancel = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "BtnCancel");
        if (btnEnter != null && btnEnter.label != null)
        {
            btnEnter.label.text = mBtnEnterName;
        }
        if (btnCancel != null)
        {
            if (string.IsNullOrEmpty(mBtnCancelName))
            {
                // Only Enter is left; it moves to x = 0 so it sits alone in the centre.
                btnCancel.gameObject.SetActive(false);
                if (btnEnter != null)
                {
                    btnEnter.transform.localPosition = new Vector3(0, btnEnter.transform.localPosition.y, btnEnter.transform.localPosition.z);
                }
            }
            else if (btnCancel.label != null)
            {
                btnCancel.label.text = mBtnCancelName;
            }
        }

        Transform btnClose = PublicFunction.GetComponentByLocalPath<Transform>(ui, "BtnClose");
        if (btnClose != null)
        {
            btnClose.gameObject.SetActive(mIsClose || mCloseEnable);
        }
    }

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        if (click.name.Equals("BtnEnter"))
        {
            ClosePrompt(mReturnEnter, 1);
        }
        else if (click.name.Equals("BtnCancel"))
        {
            ClosePrompt(mReturnCancel, 2);
        }
        else if (click.name.Equals("BtnClose"))
        {
            if (mCloseEnable)
            {
                // The prompt stays open, out of sight, so the combat can be watched to its end.
                if (mUI != null)
                {
                    mUI.transform.localPosition = new Vector3(0, 10000, 0);
                }
            }
            else
            {
                ClosePrompt(mReturnClose, 3);
            }
        }
    }

    /// <summary>
    /// The prompt is closed before the notification goes out, so a handler may open a new one.
    /// </summary>
    private void ClosePrompt(string returnFunction, int clickType)
    {
        GTSceneManager.GetInstance().DestoryScene(this);
        if (!string.IsNullOrEmpty(returnFunction))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, returnFunction, clickType);
        }
    }
}
