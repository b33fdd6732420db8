/*
 * Shows the server-selection panel. Once the prefab is loaded, InitData sorts the server list
 * taken from HRLogicLogin, shows the most recent server as a shortcut button and fills a recycling
 * list whose items are named after each server. Clicking the shortcut or a list item whose name
 * starts with "S" stores that server as current, posts "RefreshSceneLoginMainData" and closes the
 * panel.
 */
using UnityEngine;
using PublicClass;
using System.Collections.Generic;
using ZalveFen;
using LitJson;

/// <summary>
/// 登录-选择服务器.
/// </summary>
public class HRSceneLoginServerList : GTScene
{
    /// <summary>
    /// 所有服务器数据
    /// </summary>
    private List<LoginServerData> mAllServerData = new List<LoginServerData>();

    public HRSceneLoginServerList()
    {

    }

	protected override void OnStart()
    {
        base.OnStart();
    }

	protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops coroutines running on this scene so none continue after it is destroyed.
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
        SetScenePath("UI/Login/PanelServerList.prefab");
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
        // Setup is skipped when the prefab instance is missing.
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
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUILoginGetServerListBack");
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="ui"></param>
    private void InitData(UnityEngine.GameObject ui)
    {
        if (ui == null)
            return;

        mAllServerData.Clear();
        List<LoginServerData> tempLatelyServerData = new List<LoginServerData>();
        //初始化服务器数据
        mAllServerData = HRLogicLogin.GetInstance().GetServerList();
        mAllServerData.Sort(delegate(LoginServerData a, LoginServerData b)
        {
            return b.ServerIndex.CompareTo(a.ServerIndex);
        });
        for (int i = 0; i < mAllServerData.Count; i++)
        {
            LoginServerData tempServerData = mAllServerData[i];
            // Servers with LastLoginState above 0 count as used before. Sorting them in ascending
            // order of that value puts the smallest state first, and that entry becomes the
            // shortcut.
            if (tempServerData.LastLoginState > 0)
            {//上次登陆的
                tempLatelyServerData.Add(tempServerData);
            }
        }
        tempLatelyServerData.Sort(delegate(LoginServerData a, LoginServerData b)
        {
            return a.LastLoginState.CompareTo(b.LastLoginState) ;
        });
        //上次登陆的服务器
        UILabel latelyLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "BtnLastServer/LabelLastServer");
        UILabel latelyLabel2 = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "LabelLast");
        UISprite cutOffSprite = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "SpritePanel");
        if (tempLatelyServerData.Count > 0)
        {
            int sateNum = (int)tempLatelyServerData[0].ServerState;
            // The localization key is built from the state number, so state 2 gives
            // "UILoginServerStateText2". That text is a format string that takes the server index
            // and the server name.
            string stateString = PLocalization.Localize(string.Format("UILoginServerStateText{0}", sateNum.ToString()));
            latelyLabel.text = string.Format(stateString, tempLatelyServerData[0].ServerIndex.ToString(), tempLatelyServerData[0].ServerName);
            // Naming the shortcut's button "S{index}" lets DealClickUIButton treat it like a list
            // item.
            latelyLabel.transform.parent.gameObject.name = string.Format("S{0}", tempLatelyServerData[0].ServerIndex.ToString());
            // The divider sprite is 550 high when the shortcut row is shown and 450 when it is
            // hidden.
            cutOffSprite.height = 550;
        }
        else
        {
            latelyLabel.transform.parent.gameObject.SetActive(false);
            latelyLabel2.gameObject.SetActive(false);
            cutOffSprite.height = 450;
        }
        JALTENORWrapContent wrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(ui, "PanelAll/Items");
        // The recycling list asks UpdateItemData to fill indexes from 0 to Count-1 and passes item
        // clicks to DealClickUIButton.
        wrap.maxNum = mAllServerData.Count;
        wrap.first = 0;
        wrap.updateItemCallback = UpdateItemData;
        wrap.clickCallback = DealClickUIButton;
        wrap.Reset(false, true);
    }
    /// <summary>
    /// 循环显示列表的刷新内容
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    private void UpdateItemData(GameObject item, int index)
    {
        // Indexes outside the current list, and a null item, are ignored.
        if (item != null && index >= 0 && index < mAllServerData.Count)
        {
            LoginServerData serverData = mAllServerData[index];
            // The item name is what a click passes to SetCurrentLoginServerDataByIndexName; a
            // click is acted on only when that name starts with "S".
            item.name = serverData.ServerIndexName;
            UILabel label = item.GetComponent<UILabel>();
            int sateNum = (int)serverData.ServerState;
            string stateString = PLocalization.Localize(string.Format("UILoginServerStateText{0}", sateNum.ToString()));
            label.text = string.Format(stateString, serverData.ServerIndex.ToString(), serverData.ServerName);
        }
    }

    /// <summary>
    /// 处理UIButton的单击事件
    /// </summary>
    /// <param name="click"></param>
    private void DealClickUIButton(UnityEngine.GameObject click)
    {
        // BtnClose is checked first, and any other name starting with "S" counts as a server
        // choice.
        if (click.name.Equals("BtnClose"))
        {
            this.StopAllCoroutines();
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (click.name.StartsWith("S"))
        {
            this.StopAllCoroutines();
            HRLogicLogin.GetInstance().SetCurrentLoginServerDataByIndexName(click.name);
            NotificationCenter.DefaultCenter().PostNotification(this, "RefreshSceneLoginMainData");
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
}
