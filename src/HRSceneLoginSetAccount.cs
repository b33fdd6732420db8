/*
 * Shows the account login panel. On load it fills the account field from HRLogicLogin, and after
 * an earlier successful login the password field too. Before any login has succeeded, it hides the
 * close and modify-password buttons and moves the register and login buttons to either side.
 * Pressing login sends the credentials; a successful reply requests the server list, and a
 * successful list reply refreshes the main login scene and then opens it or closes this panel.
 */
using UnityEngine;
using PublicClass;
using ZalveFen;
using System;

/// <summary>
/// 登录-登陆账户界面.
/// </summary>
public class HRSceneLoginSetAccount : GTScene
{
    /// <summary>
    /// PInputLanguage and UIInput are taken from the same two objects: the first is used to clear
    /// input, the second to read and write the field values.
    /// </summary>
    PInputLanguage mPInputLanguageAccount = null;
    PInputLanguage mPInputLanguagePassword = null;
    UIInput mInputAccount = null;
    UIInput mInputPassword = null;

    public HRSceneLoginSetAccount()
    {

    }
    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        this.StopAllCoroutines();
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

    protected override void OnClickUIButton(UnityEngine.GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    /// <summary>
    /// 将UI的预制体路径放在这里
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Login/PanelSetAccount.prefab");
    }

    /// <summary>
    /// 监听接收到的消息的处理
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        //需要覆写RegisterMessageOver()函数
        SetMsgOverFlag(true);
    }
    /// <summary>
    /// UI_GTSceneManager中的ShowScene会等到3D预制体加载、消息监听、场景数据刷新等等函数调用完毕后再调用此函数
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            InitData(mUI);
        }
    }

    /// <summary>
    /// 消息中心注册接收消息监听后处理函数
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginSetAccountLoginAccountBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginSetAccountGetServerListBack");
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="ui"></param>
    private void InitData(UnityEngine.GameObject ui)
    {
        if (ui != null)
        {
            mPInputLanguageAccount = PublicFunction.GetComponentByLocalPath<PInputLanguage>(ui, "InputAccount");
            mPInputLanguagePassword = PublicFunction.GetComponentByLocalPath<PInputLanguage>(ui, "InputPassword");
            mInputAccount = PublicFunction.GetComponentByLocalPath<UIInput>(ui, "InputAccount");
            mInputPassword = PublicFunction.GetComponentByLocalPath<UIInput>(ui, "InputPassword");

            // A false flag means no login has succeeded yet, so the panel offers no way to close
            // it or change the password.
            if (!HRLogicLogin.GetInstance().GetAccountLoginSuccessFlag())
            {//首次
                JALTENORImageButton jalteNorImageBtnModifyPassword = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "BtnModifyPassword");
                if (jalteNorImageBtnModifyPassword != null)
                    jalteNorImageBtnModifyPassword.gameObject.SetActive(false);
                JALTENORImageButton jalteNorImageBtnClose = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "BtnClose");
                if (jalteNorImageBtnClose != null)
                    jalteNorImageBtnClose.gameObject.SetActive(false);
                JALTENORImageButton jalteNorImageBtnRegester = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "BtnRegester");
                // With close and modify hidden, the two remaining buttons move to x = -120 and x =
                // 120, keeping their y and z.
                if (jalteNorImageBtnRegester != null)
                    jalteNorImageBtnRegester.transform.localPosition = new Vector3(-120.0f, jalteNorImageBtnRegester.transform.localPosition.y, jalteNorImageBtnRegester.transform.localPosition.z);
                JALTENORImageButton jalteNorImageBtnLogin = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "BtnLogin");
                if (jalteNorImageBtnLogin != null)
                    jalteNorImageBtnLogin.transform.localPosition = new Vector3(120.0f, jalteNorImageBtnLogin.transform.localPosition.y, jalteNorImageBtnLogin.transform.localPosition.z);
                
                //加载账号
                string tempAccount = HRLogicLogin.GetInstance().GetCurrentAccount();
                if (!string.IsNullOrEmpty(tempAccount))
                {
                    mInputAccount.value = tempAccount;
                }
            }
            else
            {//回填
                // After a successful login the account is always refilled, and the password only
                // when one is stored.
                mInputAccount.value = HRLogicLogin.GetInstance().GetCurrentAccount();
                string passWords = HRLogicLogin.GetInstance().GetCurrentPassword();
                if (!string.IsNullOrEmpty(passWords))
                {//加载账号
                    mInputPassword.value = passWords;
                }
            }

            if (HRServerManager.GetInstance().mModifyIP)
            {
                // With mModifyIP set, a characterLimit of 0 removes the length limit on the
                // account field.
                mInputAccount.characterLimit = 0;
            }
        }
    }

    /// <summary>
    /// 处理UIButton的单击事件
    /// </summary>
    /// <param name="click"></param>
    private void DealClickUIButton(UnityEngine.GameObject click)
    {
        if (DebugLogSwitch == true)
            Debug.Log("Click=" + click.name);
        if (click.name.Equals("BtnClose"))
        {//关闭
            // Closing is refused until a login has succeeded, which matches the hidden close
            // button before the first login.
            if (HRLogicLogin.GetInstance().GetAccountLoginSuccessFlag())
                GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (click.name.Equals("BtnLogin"))
        {//登陆账号
            if (mInputAccount != null && mInputPassword != null)
            {
                // The waiting overlay is shown only when SendAccountLogin reports that the request
                // was sent, so a send that is not made leaves the panel usable.
                bool tempSendSuccess = HRLogicLogin.GetInstance().SendAccountLogin(mInputAccount.value, mInputPassword.value, "ReturnSceneLoginSetAccountLoginAccountBack");
                if (tempSendSuccess)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                }
            }
        }
        else if (click.name.Equals("BtnModifyPassword"))
        {//修改密码
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginModifyPassword), this, PANELTYPE.PanelBox);
        }
        else if (click.name.Equals("BtnRegester"))
        {//注册账号
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginRegesterAccount), this, PANELTYPE.PanelBox);
        }
        else if (click.name.Equals("BtnClear"))
        {//清除输入框
            // Each field is cleared only if InitData found its component.
            if (mPInputLanguageAccount != null)
            {
                mPInputLanguageAccount.ResetInput();
            }
            if (mPInputLanguagePassword != null)
            {
                mPInputLanguagePassword.ResetInput();
            }
        }
    }

    /// <summary>
    /// 返回登陆账号消息
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnSceneLoginSetAccountLoginAccountBack(Notification ev)
    {
        ResultData resourceData = (ResultData)ev.data;
        // On success the overlay stays up while the server list is fetched; on failure or a null
        // reply it is hidden here.
        if (resourceData != null && resourceData.Result == 0)
        {
            HRLogicLogin.GetInstance().SendGetServerListAllData("ReturnSceneLoginSetAccountGetServerListBack");
        }
        else
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
        }
    }
    /// <summary>
    /// 返回区服列表消息
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnSceneLoginSetAccountGetServerListBack(Notification ev)
    {
        // The overlay is hidden for every server-list reply, whether it succeeded or not.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData resourceData = (ResultData)ev.data;
        if (resourceData != null && resourceData.Result == 0)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "RefreshSceneLoginMainData");
            // If the main login scene is not open, it is shown and this panel stays; if it is
            // already open, this panel is destroyed.
            GTScene loginMainGTSscene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneLoginMain));
            if (loginMainGTSscene == null)
            {
                GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginMain), this, PANELTYPE.PanelBox);
            }
            else
            {
                GTSceneManager.GetInstance().DestoryScene(this);
            }
        }
    }
}
