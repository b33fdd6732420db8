using UnityEngine;
using ZalveFen;

/// <summary>
/// 测试服务器地址界面
/// Opened instead of the first scene when HRServerManager.mModifyIP is set. It shows the account
/// server address, lets the tester change it and then starts the game as usual.
/// </summary>
public class HRSceneTestData : GTScene
{
    private UIInput mInputIP = null;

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
        SetScenePath("Public/PanelTestData.prefab");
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
            mInputIP = PublicFunction.GetComponentByLocalPath<UIInput>(mUI, "InputIP");
            if (mInputIP != null)
            {
                mInputIP.value = TpNetSpace.TpNetPublic.PHPLinkAccount;
            }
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
            // An empty input keeps the address the server manager chose.
            if (mInputIP != null && !string.IsNullOrEmpty(mInputIP.value))
            {
                TpNetSpace.TpNetPublic.PHPLinkAccount = mInputIP.value.Trim();
            }
            LogManager.Log(this, string.Format("PHPLinkAccount={0}", TpNetSpace.TpNetPublic.PHPLinkAccount));

            // Network-layer scenes are not closed by a scene change, so this one closes itself.
            GTSceneManager.GetInstance().InitData(HRSceneManager.FirstSceneType, PANELTYPE.PanelScene);
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
}
