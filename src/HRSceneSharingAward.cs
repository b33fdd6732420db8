/*
 * Shows the sharing panel and passes the chosen sharing method to HRLogicSetting. BtnCancel closes
 * the panel, BtnCircleOfFriends shares and then closes it, and BtnSinaMcroblog shares but leaves
 * the panel open.
 */
using UnityEngine;

public class HRSceneSharingAward : GTScene {
    public HRSceneSharingAward() : base() {
    }
    
    protected override void OnStart() {
		
        base.OnStart();
        
    }
    
    protected override void OnOnDestroy() {
		
        base.OnOnDestroy();
        base.StopAllCoroutines();
        
    }
    
    protected override void OnUpdate() {

        base.OnUpdate();

    }
    
    protected override void OnLateUpdate() {

        base.OnLateUpdate();

    }
    
    protected override void OnSecondUpdate() {

        base.OnSecondUpdate();

    }
    
    protected override void OnClickUIButton(GameObject click) {

        base.OnClickUIButton(click);
        DealClickUIButton(click);

    }

    protected override void OnRefreshData() {
        base.OnRefreshData();

    }
//////////////module base function////////////////////////////////////////////////////////////////////////

    protected override void OnInitScenePath()//设置场景界面信息
    {
        base.OnInitScenePath();
        // Message loading is marked finished during path setup, because this panel requests no
        // server data.
        SetMsgOverFlag(true);
        SetScenePath("UI/Setting/PanelSharingAward.prefab");
    }


    //初始化数据
    protected override void OnInitMsgData() {
        base.OnInitMsgData();
    }

    //初始化场景;
    protected override void OnInitSceneData() {
        
        base.OnInitSceneData();
        if (this.mUI == null)
        {
            // Without a UI root there is nothing to set up, so the error is logged and setup
            // stops.
            Debug.LogError("mUI is null");
            return;
        }
    }

    private void DealClickUIButton(Object btn)
    {
        // Buttons are matched by object name, and any other name does nothing.
        if (btn.name.Equals("BtnCancel"))
        {
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (btn.name.Equals("BtnCircleOfFriends"))
        {
            HRLogicSetting.GetInstance().SharingOurGameToEveryBody(PublicClass.THEWAYOFSHARE.CircleOfFriends);
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (btn.name.Equals("BtnSinaMcroblog"))
        {
            // Unlike BtnCircleOfFriends, this share leaves the panel open.
            HRLogicSetting.GetInstance().SharingOurGameToEveryBody(PublicClass.THEWAYOFSHARE.SinaMcroblog);
        }
    }
}
