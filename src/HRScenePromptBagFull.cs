using UnityEngine;
using ZalveFen;

/// <summary>
/// 背包已满提示框
/// Tells the player which bag is full (PublicClass.BAGINFOTYPE) and leads to the screens that
/// free space: the bag itself, its sell screen and its expansion prompt. The bag logics open
/// those screens on the ShowSceneTo* notifications.
/// </summary>
public class HRScenePromptBagFull : GTScene
{
    // Notifications for arrange, sell and expand, indexed by BAGINFOTYPE - 1. Fragments have no
    // sell screen, so their sell button is hidden.
    private static readonly string[,] mBagFunctions = new string[,]
    {
        { "ShowSceneToHRSceneBagChip", "ShowSceneToHRSceneBagSell2", "ShowSceneToHRSceneBagChipExtended" },
        { "ShowSceneToHRSceneEquipment", "ShowSceneToHRSceneEquipmentSell", "ShowSceneToHRSceneEquipmentExtended" },
        { "ShowSceneToHRSceneMilitaryGeneral", "ShowSceneToHRSceneMilitaryGeneralSell", "ShowSceneToHRSceneMilitaryGeneralExtended" },
        { "ShowSceneToHRSceneBag", "ShowSceneToHRSceneBagSell", "ShowSceneToHRSceneBagExtended" },
        { "ShowSceneToHRSceneEquipmentChip", "", "ShowSceneToHRSceneEquipmentChipExtended" },
    };

    private int mBagType = (int)PublicClass.BAGINFOTYPE.PROP;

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
        SetScenePath("UI/Bag/PanelPromptBagFull.prefab");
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

    /// <summary>
    /// Called right after the scene is opened, while it still loads; the text is set once the
    /// layout is there.
    /// </summary>
    public void SetData(int type)
    {
        mBagType = type;
        if (GetLoadOverFlag() && mUI != null)
        {
            InitData(mUI);
        }
    }

    private void InitData(GameObject ui)
    {
        UILabel label = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "LabelText");
        if (label != null)
        {
            label.text = PLocalization.Localize(string.Format("UIPublicPromptBagFull{0}", mBagType));
        }
        Transform btnSell = PublicFunction.GetComponentByLocalPath<Transform>(ui, "BtnSell");
        if (btnSell != null)
        {
            btnSell.gameObject.SetActive(!string.IsNullOrEmpty(mBagFunctions[mBagType - 1, 1]));
        }
    }

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        string function = string.Empty;
        if (click.name.Equals("BtnArrange"))
        {
            function = mBagFunctions[mBagType - 1, 0];
        }
        else if (click.name.Equals("BtnSell"))
        {
            function = mBagFunctions[mBagType - 1, 1];
        }
        else if (click.name.Equals("BtnExpand"))
        {
            function = mBagFunctions[mBagType - 1, 2];
        }

        // The prompt closes on every button; the chosen screen opens after it.
        GTSceneManager.GetInstance().DestoryScene(this);
        if (!string.IsNullOrEmpty(function))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, function);
        }
    }
}
