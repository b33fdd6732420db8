/*
 * Lets the player type an activation code and sends it to the login logic for checking, with a
 * small budget of failures. Message setup registers for the check-result notification, and the
 * enter button sends the code with that notification name as the reply target. On success the
 * scene destroys itself and forwards the result to the login background scene's verification
 * handler, which continues the login flow. Repeated failures end the application.
 */
using UnityEngine;
using ZalveFen;

/// <summary>
/// 登陆激活码场景
/// </summary>
public class HRSceneLoginActiveCode : GTScene
{
    /// <summary>
    /// 输入码
    /// </summary>
    UIInput mInputCode;

    /// <summary>
    /// 输入码次数
    /// </summary>
    int mInputCodeNum = 3;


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
    }

    /// <summary>
    /// One秒更新
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    /// <summary>
    /// 点击UI按钮
    /// </summary>
    /// <param name="click"></param>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);

        // 处理点击按钮
        DealClickUIButton(click);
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

        SetScenePath("UI/Login/PanelActiveCode.prefab");
    }

    /// <summary>
    /// 初始化消息数据
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        RegisterMessage();
        SetMsgOverFlag(true);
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
    /// 注册消息
    /// </summary>
    void RegisterMessage()
    {
        // The observed name matches the handler method below and the reply name passed with each
        // check request.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginCheckActiveCodeBack");
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="ui"></param>
    void InitData(GameObject ui)
    {
        if (ui != null)
        {
            mInputCode = PublicFunction.GetComponentByLocalPath<UIInput>(ui, "InputCode");
        }
    }

    /// <summary>
    /// 处理UI按钮的事件
    /// </summary>
    /// <param name="click"></param>
    void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        if (click.name.Equals("BtnEnter"))
        {
            if (mInputCode != null)
            {
                // The code is sent in the activating state, unlike the verification state the
                // login background uses for a stored code. The waiting panel is shown only when
                // the send reports true.
                bool result = HRLogicLogin.GetInstance().SendCheckGameActiveCode(mInputCode.value, PublicClass.LOGINACTIVECODESTATE.Activating,
                    "ReturnSceneLoginCheckActiveCodeBack");
                if (result)
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                }
            }
        }
    }

    /// <summary>
    /// 返回场景登陆检视激活码 的回调
    /// </summary>
    /// <param name="ev"></param>
    void ReturnSceneLoginCheckActiveCodeBack(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData resultData = (ResultData)ev.data;

        // Result 0 is success; a null payload or any other result takes the failure branch.
        if ((resultData != null) && (resultData.Result == 0))
        {
            GTSceneManager.GetInstance().DestoryScene(this);

            // This entry box is destroyed first, and then the same result is posted to the login
            // background, whose verification handler treats 0 as success and goes on to
            // InitLoginData.
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnSceneLoginBgCheckActiveCodeVerificationBack", resultData);
        }
        else
        {
            // 重试3次
            mInputCodeNum--;
            // The count starts at 3 and the application quits when it drops below 0. The first
            // three failures leave it at 2, 1 and 0 with the box still open; the fourth sets it to
            // -1 and quits.
            if (mInputCodeNum < 0)
            {
                Application.Quit();
            }
        }
    }
}
