/*
 * Shows a panel that offers to open treasure hunting either with a free attempt or for gold, then
 * sends the chosen request. On scene-data init it wires every BoxCollider under the UI to the
 * shared click handler, finds the free-count label and its parent node, and reads the remaining
 * free count. OnRefreshData reads that count again later. On either purchase button,
 * DealClickUIButton destroys this scene first and then posts the open request to HRLogicIndiana.
 */
using UnityEngine;
using PublicClass;
using ZalveFen;

public class HRSceneIndianaFreeWar : GTScene {

    protected UILabel mLabelFreeWar;        //免费次数
    protected GameObject mFreeWar;
    /// <summary>
    /// Remaining free count cached by InitPropsList; the BtnGet1 branch tests this cached value
    /// rather than asking the logic again.
    /// </summary>
    protected int mFreeWarNum;
    public HRSceneIndianaFreeWar(){}
    protected override void OnStart(){
        base.OnStart();
        if (DebugLogSwitch){}
    }
    protected override void OnOnDestroy(){
        base.OnOnDestroy();
        StopAllCoroutines();
    }
    protected override void OnUpdate(){ base.OnUpdate(); }
    protected override void OnLateUpdate(){ base.OnLateUpdate(); }
    protected override void OnSecondUpdate(){ base.OnSecondUpdate(); }
    protected override void OnClickUIButton(GameObject click){
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }
    protected override void OnRefreshData(){
        base.OnRefreshData();
        InitPropsList();
    }
    protected override void OnInitScenePath(){
        base.OnInitScenePath();
        this.SetScenePath("UI/Indiana/PanelIndianaFreeWar.prefab");
    }
    protected override void OnInitMsgData(){
        base.OnInitMsgData(); 
        RegisterMessage();
        SetMsgOverFlag(true);
    }
    protected override void OnInitSceneData(){
        base.OnInitSceneData(); 
        if (mUI != null){
            BoxCollider[] buttons = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider button in buttons){
                UIEventListener listener = UIEventListener.Get(button.gameObject);
                listener.onClick = new UIEventListener.VoidDelegate(ClickUIButton);
            }
            // Both lookups must succeed before InitPropsList runs, because it writes to mFreeWar
            // and mLabelFreeWar without checking them.
            mLabelFreeWar = PublicFunction.GetComponentByLocalPath<UILabel> (this.gameObject, "PanelIndianaFreeWar/PanelBack/FreeWar/LabelFreeWar");
            mFreeWar = PublicFunction.GetComponentByLocalPath<Transform> (this.gameObject, "PanelIndianaFreeWar/PanelBack/FreeWar").gameObject;
            InitPropsList();
        }
    }
    //注册消息
    private void RegisterMessage(){
        NotificationCenter.DefaultCenter().AddObserver(this, "GotoSceneIndianaIng");
    }
    private void GotoSceneIndianaIng(Notification ev){
    }
    private void InitPropsList(){
        mFreeWarNum = HRLogicIndiana.GetHRLogicIndiana().GetLessNum();
        // A count of zero or less hides the whole FreeWar node; a count of 3 shows it with the
        // label text "3".
        if (mFreeWarNum <= 0){
            mFreeWar.SetActive(false);
        } else {
            mFreeWar.SetActive(true);
            mLabelFreeWar.text = mFreeWarNum.ToString();
        }
    }
    //点击事件
    private void DealClickUIButton(GameObject clickBtn){
        if(DebugLogSwitch){ Debug.Log("Click=" + clickBtn.name); }

        if (clickBtn.name.Equals("BtnGet1")){
            // The free attempt is used only while the cached count is above zero; otherwise a
            // localized warning is shown and the scene stays open.
            if(mFreeWarNum>0){
                GTSceneManager.GetInstance().DestoryScene(this);
                HRLogicIndiana.GetHRLogicIndiana().SendFreeWarOpenData((int)Indiana_Table_Pb.Indiana_Operate.FreeTime_Operate,string.Empty);
            } else {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError7"));
            }
        }
        if (clickBtn.name.Equals("BtnGet2")){
            // Gold is checked against a fixed cost of 20; when the check fails, this handler does
            // nothing more.
            if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(20)){
                GTSceneManager.GetInstance().DestoryScene(this);
                HRLogicIndiana.GetHRLogicIndiana().SendFreeWarOpenData((int)Indiana_Table_Pb.Indiana_Operate.COIN_Operate,string.Empty);
            }
			
        }else if (clickBtn.name.Equals("BtnBack")){
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        
    }
}
