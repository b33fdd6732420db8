/*
 * Runs a chat window with world, private, legion and contact-GM tabs, along with an emoji picker,
 * hold-to-record voice messages and a list of common feedback questions. Setup happens in a fixed
 * order: OnInitMsgData registers notification observers, then OnInitSceneData configures the
 * shared main UI, caches named child objects in InitData and wires collider clicks. After that,
 * OnClickUIButton sends each click to DealClickUIButton, which branches on the clicked object's
 * name. Outgoing requests go through the HRLogicChat singleton with a callback name that matches
 * an observer method registered here; those handlers push ChatData into one of two ChatPanel
 * instances. The current tab is shared with HRLogicChat through mChatType, mVoiceChatType and
 * mPrivateName.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ZalveFen;
using PublicClass;
using UnityEngine;

/// <summary>
/// 聊天
/// </summary>
public class HRSceneChat : GTScene
{
    GameObject mNowRadioObj = null;
    GameObject mGMType1 = null;
    GameObject mGMType2 = null;
    GameObject mGMType3 = null;
    GameObject mGMType4 = null;

    GameObject mAnchorTop0 = null;
    /// <summary>
    /// GM question-type button that is currently shown as Downed. InitData sets it to GMType1, and
    /// each GMTypeN click first resets it to Normal before pressing the new one, so the newest
    /// choice is the pressed one.
    /// </summary>
    JALTENORImageButton mGMTypeNow;
    /// <summary>
    /// Send button of the GM tab. It is shown in write mode (mFeedbackType 1) with the localized
    /// send label and hidden in the question-list mode (mFeedbackType 2).
    /// </summary>
    JALTENORImageButton mGMYes = null;
    JALTENORImageButton mGMButton1;
    JALTENORImageButton mGMButton2;
    /// <summary>
    /// Scroll area and backdrop for the common-question list. They are shown only by GMButton2 and
    /// hidden again whenever SetTagType runs.
    /// </summary>
    GameObject mPanelProblemMove = null;
    GameObject mPanelProblemMoveBk = null;
    GameObject mConsultingList = null;
    /// <summary>
    /// Text box for GM feedback. It is sent with mGMType on GMYes and cleared only when the
    /// feedback reply has Result 0.
    /// </summary>
    UIInput mInputMessageGM;
    UIInput mInputMessage = null;
    /// <summary>
    /// Target role name for private chat. Voice messages also send its value as the recipient name,
    /// whatever tab is open.
    /// </summary>
    UIInput mInputName = null;

    /// <summary>
    /// 按钮
    /// </summary>
    GameObject mPrivate = null;
    GameObject mMessage = null;
    GameObject mContactGM = null;
    GameObject mRadio = null;
    GameObject mPanelMovePrivate = null;

    GameObject mPanelMove = null;
    GameObject mPanelExpression = null;
    GameObject mPanelBak2 = null;
    /// <summary>
    /// Template button for the first emoji category. InitData renames it Face1 and clones it once
    /// for each further category, so the category click handler finds the buttons by the names
    /// Face1, Face2 and so on.
    /// </summary>
    GameObject mBtnE = null;
    /// <summary>
    /// Hidden template cell for a single emoji. CloningExpression clones it once per emoji the
    /// first time the picker opens.
    /// </summary>
    Transform mE1;
    /// <summary>
    /// Hidden template row for a common question. CloneProblemMove clones it, and DestroyChild
    /// removes the rows through their parent named P1 under mItem.
    /// </summary>
    GameObject mP1;
    GameObject mItem;
    /// <summary>
    /// Category labels, read by key from 1 up to Count. InitData and the Face click loop both
    /// assume the keys are consecutive integers starting at 1, so a gap would make the
    /// mExpTypeDic[i + 1] lookup throw.
    /// </summary>
    Dictionary<int, string> mExpTypeDic;
    /// <summary>
    /// Category button currently shown as Downed. It starts as mBtnE (Face1) and is swapped on each
    /// Face click.
    /// </summary>
    GameObject mNowDownFace = null;
    /// <summary>
    /// Stays 0 until the picker is opened for the first time. At that point the emoji cells are
    /// cloned once, and later opens only toggle the panel's visibility.
    /// </summary>
    private int mIsOpenExpression = 0;

    //[标签页标记]
    private int mTagType = 0;
    /// <summary>
    /// Open or closed state of the emoji panel, held in mOpenClose. The expression toggle branches
    /// on it, and ClosPanelExpression resets it to Close.
    /// </summary>
    private enum OPENORCLOSE
    {
        Open,
        Close,
    }

    GameObject mBtnHoldDownSpeak;
    /// <summary>
    /// Input mode toggled by BtnHoldDown: 0 is text mode with the send button enabled; 1 shows the
    /// hold-to-speak button and disables the send button.
    /// </summary>
    int mBtnHoldDownSpeakYes = 0;
    public JALTENORImageButton mBtnChatYes;
    TweenColor mRecordingPromptTc;
    UISprite mRecordingPromptUs;
    UILabel mRecordingPromptLabel;

    /// <summary>
    /// Unread badges on the Private and Legion tabs. ReturnChatCorner sets them for tabs that are
    /// not open, and SetTagType hides the badge of the tab being opened.
    /// </summary>
    GameObject mPrivateCorner;
    GameObject mArmyCorner;

    /// <summary>
    /// Identity map filled with 96 emoji IDs (1101–1148 and 2101–2148) in InitData. Dictionary.Add
    /// throws on a duplicate key, so InitData must run only once per scene instance.
    /// </summary>
    public Dictionary<int, int> mDic = new Dictionary<int, int>();
    /// <summary>
    /// Full emoji table from HRXmlChat. Clones and the overflow branch of the pool refresh index it
    /// by position, so cell i always shows entry i of this list.
    /// </summary>
    List<PublicClass.ExpressionData> mExpressionDataDic = new List<ExpressionData>();

    private string UIPublicPromptTitlePrompt;
    private string UIPublicPromptBtnEnter;

    private OPENORCLOSE mOpenClose = OPENORCLOSE.Close;
    private Vector4 mSize;
    private Vector3 mPos;
    /// <summary>
    /// mChatPanel shows world and legion messages using the S1 template; mChatPanel2 shows private
    /// messages using the R1 template.
    /// </summary>
    private ChatPanel mChatPanel = null;
    private ChatPanel mChatPanel2 = null;
    private UIScrollBar mSpritePanelBar = null;
    private UIScrollBar mSpritePanelBar2 = null;
    /// <summary>
    /// GM question type from 1 to 4, chosen by the GMTypeN buttons and sent with each feedback
    /// message. It defaults to 1, matching the button InitData marks as selected.
    /// </summary>
    private int mGMType = 1;

    //更新聊天信息类表
    List<ChatData> mChatDataList = new List<ChatData>();
    /// <summary>
    /// Contact-GM sub-mode: 1 means writing feedback, 2 means browsing the common-question list.
    /// GMYes sends in mode 1 and closes the scene in mode 2.
    /// </summary>
    int mFeedbackType = 1;
    List<ProblemData> mProblemDataList = new List<ProblemData>();

    //表情种类
    int mType = 1;
    //起始的表情Index
    int TnitialSerialID = 0;
    /// <summary>
    /// Pool of cloned emoji cells in creation order. When the category changes, the cells are
    /// reused by hiding all of them and re-showing and renaming as many as needed, instead of
    /// cloning again.
    /// </summary>
    List<GameObject> LoadingList = new List<GameObject>();

    //装表情预设
    int mLoadingNums = 0;

    UIPanel mPanelFirst = null;

    GameObject mS1;
    GameObject mR1;

    /// <summary>
    /// Y position of the question row being placed. CloneProblemMove resets it to 270, and
    /// ProblemInitData moves it down by the height of the previous row.
    /// </summary>
    float CloneProblemCoordinates = 270;

    Vector4 mV41;
    Vector4 mV42;
    Vector4 mV43;
    Vector4 mV44;
    //录制中
    private bool InRecording = false;
    /// <summary>
    /// Localized prefix and suffix around the seconds left, shown while recording.
    /// </summary>
    private string str1;
    private string str2;
    /// <summary>
    /// Ticks of the one-second recording timer. It is reset only in SendSpeakInfo and also decides
    /// whether a recording is long enough to send.
    /// </summary>
    private int NowInt = 0;
    private StringBuilder mPlayBuilder = null;
    /// <summary>
    /// Local Y of the BK element of the previously placed question row, used to stack the next row
    /// below it.
    /// </summary>
    private float NextFloat = 0;
    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        // Resets the first-open flag so a new instance clones emoji cells again; StopAllCoroutines
        // halts LoadAllChat if the scene is destroyed within its frames.
        mIsOpenExpression = 0;
        base.OnOnDestroy();
        StopAllCoroutines();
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
        // The base handler runs first; then the click is dispatched by object name.
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        // Prefab this scene loads as its UI root (mUI).
        SetScenePath("UI/Chat/PanelChat.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers must be registered before the post below, because this scene observes
        // ReturnUIChatBack itself and would otherwise miss it.
        RegisterMessage();
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUIChatBack");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // Without a loaded UI root, nothing is cached or wired and the scene stays empty.
        if (mUI != null)
        {
            var armyCorpMainScene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneArmyCorpMainScene));
            var armyMilitaryAffairs = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneArmyMilitaryAffairs));
            // When the legion main scene is open without the military-affairs scene, the chat
            // opens on the legion channel. This is set before InitPublicSceneData so the Legion
            // tab is built as Downed.
            if (armyCorpMainScene != null && armyMilitaryAffairs == null)
            {
                HRLogicChat.GetInstance().mChatType = CHATTYPE.Legion;
            }
            InitPublicSceneData();
            InitData(mUI);
            // Passing true includes inactive objects, so buttons on hidden panels and the Face
            // clones already made in InitData are wired too. Emoji cells cloned later get their
            // own listener in CloningExpression.
            var bolx = mUI.GetComponentsInChildren<BoxCollider>(true);
            for (int i = 0, max = bolx.Length; i < max; i++)
            {
                BoxCollider bol = bolx[i];
                UIEventListener listen = UIEventListener.Get(bol.gameObject);
                listen.onClick = ClickUIButton;
                if (mUI.GetComponentInChildren<UIScrollView>() != null)
                {
                    UIScrollView __ScrollView = mUI.GetComponentInChildren<UIScrollView>();
                }
            }
        }
    }

    /// <summary>
    /// Sets the shared main-UI frame for this window: it hides the chat and mail icons and the
    /// arrows, shows the top line, builds the tab buttons through SetButtonType and calls
    /// ShowPublicScene last, so all settings are in place before the frame is shown.
    /// </summary>
    private void InitPublicSceneData()
    {
        //设置右下角，是否显示聊天图标
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        //设置右下角，是否显示邮件图标
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        //设置中间UI的显示状态
        HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
        //隐藏黑色背景框
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        //设置大面板状态
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        //是否显示左右箭头按钮
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        //设置滚动条浏览器
        HRLogicMainUI.GetInstance().SetScrollBarState(null);

        //设置顶部线条的状态
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        //是否有顶部title
        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        //显示标页按钮
        SetButtonType();
        //是否显示滚动条文字
        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        //是否显示左边按钮文本
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, null, null);
        //是否显示右边按钮文本
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, null, null);
        //是否显示中间按钮文本
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, null, null);

        //通知显示公共界面
        HRLogicMainUI.GetInstance().ShowPublicScene();
    }

    /// <summary>
    /// Builds the four top tabs. World, Private and Legion show as Downed when
    /// HRLogicChat.mChatType matches them, and each tab's callback switches the channel and calls
    /// SetTagType.
    /// </summary>
    private void SetButtonType()
    {
        //设置顶部标签页
        List<LabButtonData> listData = new List<LabButtonData>();
        bool bolAllSelect = true;
        //聊天按钮
        LabButtonData btnChatWorld = new LabButtonData();
        btnChatWorld.BtnName = PLocalization.Localize("UIChatTopButtonWorld");
        if (HRLogicChat.GetInstance().mChatType == CHATTYPE.World)
        {
            btnChatWorld.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            bolAllSelect = false;
        }
        else
        {
            btnChatWorld.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        }
        btnChatWorld.ClickCallback = ClickBtnChatWorld;
        listData.Add(btnChatWorld);
        //私聊按钮
        LabButtonData btnChatPrivate = new LabButtonData();
        btnChatPrivate.BtnName = PLocalization.Localize("UIChatTopButtonPrivate");
        if (HRLogicChat.GetInstance().mChatType == CHATTYPE.Private)
        {
            btnChatPrivate.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            bolAllSelect = false;
        }
        else
        {
            btnChatPrivate.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        }
        btnChatPrivate.ClickCallback = ClickBtnChatPrivate;
        listData.Add(btnChatPrivate);
        //军团聊天按钮
        LabButtonData btnChatArmyCorp = new LabButtonData();
        btnChatArmyCorp.BtnName = PLocalization.Localize("UIChatTopButtonLegion");
        if (HRLogicChat.GetInstance().mChatType == CHATTYPE.Legion)
        {
            btnChatArmyCorp.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            bolAllSelect = false;
        }
        else
        {
            btnChatArmyCorp.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        }
        btnChatArmyCorp.ClickCallback = ClickBtnChatArmyCorp;
        listData.Add(btnChatArmyCorp);
        //联系GM
        LabButtonData btnContactGM = new LabButtonData();
        btnContactGM.BtnName = PLocalization.Localize("UIChatTopButtonContact");
        if (bolAllSelect)
        {
            btnContactGM.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        }
        else
        {
            btnContactGM.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        }
        btnContactGM.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        btnContactGM.ClickCallback = ClickBtnContactGM;
        listData.Add(btnContactGM);
        //设置按钮
        HRLogicMainUI.GetInstance().SetTopButtonState(listData);
    }

    #region 初始化消息等处理

    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegisterMessage()
    {
        // Each name registered here matches a handler method in this class, and the same names are
        // passed to HRLogicChat as reply callbacks.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUIChatBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAddItemExpression");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAddItemAllExpressionWorld");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAddItemAllExpressionLegion");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAddItemExpressionPrive");
        //刷新消息
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAddItemAllExpressionWorldRefresh");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAddItemAllExpressionPrivateRefresh");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAddItemAllExpressionPrivate");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAddItemAllExpressionLegionRefresh");

        // ReturnPrivateName opens the private tab with a chosen name; ReturnChatCorner updates the
        // unread badges; PlayChatRecording plays a received voice clip.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnPrivateName");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSpeakInfo");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnFeedbackList");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnFeedback");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnChatCorner");
        NotificationCenter.DefaultCenter().AddObserver(this, "PlayChatRecording");
    }

    /// <summary>
    /// 私聊填写角色名
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnPrivateName(Notification ev)
    {
        // Used when another screen asks to whisper a role. The name is copied before SetTagType,
        // which copies it again and then clears mPrivateName. SetButtonType is rebuilt because
        // this path does not go through a tab click, so the Private tab would not otherwise be
        // marked Downed.
        HRLogicChat.GetInstance().mChatType = CHATTYPE.Private;
        mInputName.value = HRLogicChat.GetInstance().mPrivateName;
        SetTagType(2);
        SetButtonType();
    }
    #region 角标
    private void ReturnChatCorner(Notification ev)
    {
        // The tab that is currently open is skipped. For each other tab, a positive unread counter
        // shows the badge and is reset to 0, so each batch of new messages is counted once; a
        // counter of 0 hides the badge.
        var chatType = HRLogicChat.GetInstance().mChatType;
        if (chatType != CHATTYPE.Private)
        {
            int privateNums = HRLogicChat.GetInstance().mPrivateChatDataListNowNums;
            if (privateNums > 0)
            {
                mPrivateCorner.SetActive(true);
                HRLogicChat.GetInstance().mPrivateChatDataListNowNums = 0;
            }
            else
            {
                mPrivateCorner.SetActive(false);
            }
        }
        if (chatType != CHATTYPE.Legion)
        {
            int legionNums = HRLogicChat.GetInstance().mLegionChatDataListNowNums;
            if (legionNums > 0)
            {
                mArmyCorner.SetActive(true);
                HRLogicChat.GetInstance().mLegionChatDataListNowNums = 0;
            }
            else
            {
                mArmyCorner.SetActive(false);
            }
        }
    }

    #endregion
    /// <summary>
    /// 生成表情
    /// </summary>
    private void ReturnAddItemExpression(Notification ev)
    {
        // Reply to a world or legion send. Result 0 fetches the filtered message from HRLogicChat
        // and routes it to the main panel: ChatData.Type 0 goes out as panel type 1 (world), any
        // other Type as 3 (legion). Codes 3 and 4 show prompts, and other codes do nothing.
        var result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            PublicClass.ChatData cha = HRLogicChat.GetInstance().GetContentFiltering();
            int type = 1;
            if (cha.Type == 0)
            {
                type = 1;
            }
            else
            {
                type = 3;
            }
            LoadingChatItem(cha, type, false);
        }
        else if (result.Result == 3)
        {
            HRSceneManager.GetInstance().ShowScenePromptText(UIPublicPromptTitlePrompt, PLocalization.Localize("UIChatTopLabelNoJoin"), string.Empty, string.Empty, string.Empty, UIPublicPromptBtnEnter, string.Empty, true);
        }
        else if (result.Result == 4)
        {
            HRSceneManager.GetInstance().ShowScenePromptText(UIPublicPromptTitlePrompt, PLocalization.Localize("UIChatTopLabelNoLevelWorld"), string.Empty, string.Empty, string.Empty, UIPublicPromptBtnEnter, string.Empty, true);
        }
    }

    /// <summary>
    /// 生成私人表情
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnAddItemExpressionPrive(Notification ev)
    {
        // Reply to a private send. On Result 0 the filtered message goes to the private panel
        // (type 2). Codes 1, 2 and 3 each show a different localized prompt, and other codes are
        // ignored.
        var result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            LoadingChatItem(HRLogicChat.GetInstance().GetPrivateContentFiltering(), 2, false);
        }
        else if (result.Result == 1)
        {
            HRSceneManager.GetInstance().ShowScenePromptText(UIPublicPromptTitlePrompt, PLocalization.Localize("UIChatTopLabelNoName"), string.Empty, string.Empty, string.Empty, UIPublicPromptBtnEnter, string.Empty, true);
        }
        else if (result.Result == 2)
        {
            HRSceneManager.GetInstance().ShowScenePromptText(UIPublicPromptTitlePrompt, PLocalization.Localize("UIChatTopLabelNoOnline"), string.Empty, string.Empty, string.Empty, UIPublicPromptBtnEnter, string.Empty, true);
        }
        else if (result.Result == 3)
        {
            HRSceneManager.GetInstance().ShowScenePromptText(UIPublicPromptTitlePrompt, PLocalization.Localize("UIChatTopLabelNoLeve"), string.Empty, string.Empty, string.Empty, UIPublicPromptBtnEnter, string.Empty, true);
        }
    }

    /// <summary>
    /// 生成世界表情World
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnAddItemAllExpressionWorld(Notification ev)
    {
        // Initial world history requested by LoadAllChat. Each entry goes to the main panel as
        // type 1, and an empty list adds nothing.
        mChatDataList = HRLogicChat.GetInstance().GetWlrldChatDataList();
        int count = mChatDataList.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                LoadingChatItem(mChatDataList[i], 1, false);
            }
        }
    }

    /// <summary>
    /// 刷新世界聊天
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnAddItemAllExpressionWorldRefresh(Notification ev)
    {
        // mChatDataList is cleared first, so on a non-zero Result it stays null until the next
        // handler replaces it. On success only the newly arrived world messages
        // (mWlrldChatDataListNow) are appended.
        mChatDataList = null;
        var result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            mChatDataList = HRLogicChat.GetInstance().mWlrldChatDataListNow;
            for (int max = mChatDataList.Count, i = 0; i < max; i++)
            {
                LoadingChatItem(mChatDataList[i], 1, false);
            }
        }
    }

    /// <summary>
    /// 生成私人表情All
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnAddItemAllExpressionPrivate(Notification ev)
    {
        // Initial private history requested by LoadAllChat. LoadingChatItem routes type 2 entries
        // to the private panel and resets the private unread counter.
        mChatDataList = null;
        mChatDataList = HRLogicChat.GetInstance().GetPrivateChatDataList();
        int count = mChatDataList.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                LoadingChatItem(mChatDataList[i], 2, false);
            }
        }
    }

    /// <summary>
    /// 生成私人表情All刷新
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnAddItemAllExpressionPrivateRefresh(Notification ev)
    {
        // Appends newly arrived private messages only when Result is 0; on failure the previous
        // mChatDataList is kept.
        var result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            mChatDataList = HRLogicChat.GetInstance().mPrivateChatDataListNow;
            for (int max = mChatDataList.Count, i = 0; i < max; i++)
            {
                LoadingChatItem(mChatDataList[i], 2, false);
            }
        }
    }

    /// <summary>
    /// 生成军团表情All
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnAddItemAllExpressionLegion(Notification ev)
    {
        // Initial legion history. It shares the main panel with world chat but is tagged type 3.
        mChatDataList = null;
        mChatDataList = HRLogicChat.GetInstance().GetLegionChatDataList();
        int count = mChatDataList.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                LoadingChatItem(mChatDataList[i], 3, false);
            }
        }
    }

    /// <summary>
    /// 刷新军团聊天
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnAddItemAllExpressionLegionRefresh(Notification ev)
    {
        // Appends newly arrived legion messages on Result 0.
        var result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            mChatDataList = HRLogicChat.GetInstance().mLegionChatDataListNow;
            for (int max = mChatDataList.Count, i = 0; i < max; i++)
            {
                LoadingChatItem(mChatDataList[i], 3, false);
            }
        }
    }

    /// <summary>
    /// 返回UI界面
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnUIChatBack(Notification ev)
    {
        // Reached right after registration through the self-post in OnInitMsgData, which marks
        // message setup as finished.
        SetMsgOverFlag(true);
    }
    #endregion

    #region 按钮点击

    /// <summary>
    /// The tab callbacks do the same as the Button1–Button4 branches of DealClickUIButton, so both
    /// kinds of tab buttons behave alike.
    /// </summary>
    private void ClickBtnChatWorld(GameObject clickBtn)
    {
        HRLogicChat.GetInstance().mChatType = PublicClass.CHATTYPE.World;
        SetTagType(1);
    }

    private void ClickBtnChatPrivate(GameObject clickBtn)
    {
        // mVoiceChatType is 2 while the private tab is open. Clicking it again is ignored, so the
        // typed name and message are not wiped by SetTagType.
        if (HRLogicChat.GetInstance().mVoiceChatType != 2)
        {
            HRLogicChat.GetInstance().mChatType = PublicClass.CHATTYPE.Private;
            SetTagType(2);
        }
    }

    private void ClickBtnChatArmyCorp(GameObject clickBtn)
    {
        HRLogicChat.GetInstance().mChatType = PublicClass.CHATTYPE.Legion;
        SetTagType(3);
    }

    /// <summary>
    /// No mChatType is set here, because SetTagType(4) switches it to CHATTYPE.GM itself.
    /// </summary>
    private void ClickBtnContactGM(GameObject clickBtn)
    {
        SetTagType(4);
    }

    /// <summary>
    /// 处理按钮点击
    /// </summary>
    /// <param name="clickBtn"></param>
    private void DealClickUIButton(GameObject clickBtn)
    {
        int index = 0;
        int.TryParse(clickBtn.name, out index);
        //[停止录音 -> 发送语音]
        if (clickBtn.name.Equals("BtnHoldDown"))
        {
            if (mBtnHoldDownSpeakYes == 0)
            {
                mBtnHoldDownSpeak.SetActive(true);
                mBtnHoldDownSpeakYes = 1;
                if (mBtnChatYes != null)
                {
                    mBtnChatYes.currentType = JALTENORImageButton.BTNTYPE.Disabled;
                }
            }
            else if (mBtnHoldDownSpeakYes == 1)
            {
                mBtnHoldDownSpeak.SetActive(false);
                mBtnHoldDownSpeakYes = 0;
                if (mBtnChatYes != null)
                {
                    mBtnChatYes.currentType = JALTENORImageButton.BTNTYPE.Normal;
                }
            }
        }

        //[ 1 世界 2 私人 3 军团 4联系GM] 
        else if (clickBtn.name.Equals("Button1"))
        {
            HRLogicChat.GetInstance().mChatType = PublicClass.CHATTYPE.World;
            SetTagType(1);
        }
        else if (clickBtn.name.Equals("Button2"))
        {
            if (HRLogicChat.GetInstance().mVoiceChatType != 2)
            {
                HRLogicChat.GetInstance().mChatType = PublicClass.CHATTYPE.Private;
                SetTagType(2);
            }
        }
        else if (clickBtn.name.Equals("Button3"))
        {
            HRLogicChat.GetInstance().mChatType = PublicClass.CHATTYPE.Legion;
            SetTagType(3);
        }
        else if (clickBtn.name.Equals("Button4"))
        {
            SetTagType(4);
        }

        else if (clickBtn.name.Equals("GMButton1"))
        {

            // Switches to write-feedback mode: the question rows cloned earlier are destroyed, the
            // text area is shown again, and the send button gets the localized send label.
            mFeedbackType = 1;
            DestroyChild(mItem, "P1");
            mAnchorTop0.SetActive(true);
            mConsultingList.SetActive(true);
            mPanelProblemMove.SetActive(false);
            mPanelProblemMoveBk.SetActive(false);
            mGMYes.gameObject.SetActive(true);
            mGMYes.label.text = PLocalization.Localize("UIChatSend");
            mGMButton1.currentType = JALTENORImageButton.BTNTYPE.Downed;
            mGMButton2.currentType = JALTENORImageButton.BTNTYPE.Normal;
        }
        //常见问题列表 
        else if (clickBtn.name.Equals("GMButton2"))
        {
            mFeedbackType = 2;
            // Asks for the common questions; ReturnFeedbackList builds the rows when the reply
            // arrives. The send button is hidden because GMYes in this mode would close the scene.
            HRLogicChat.GetInstance().SendFeedbackList("ReturnFeedbackList");
            mAnchorTop0.SetActive(false);
            mConsultingList.SetActive(false);
            mPanelProblemMove.SetActive(true);
            mPanelProblemMoveBk.SetActive(true);
            mGMYes.gameObject.SetActive(false);
            mGMButton2.currentType = JALTENORImageButton.BTNTYPE.Downed;
            mGMButton1.currentType = JALTENORImageButton.BTNTYPE.Normal;
        }

        //确定发送反馈
        else if (clickBtn.name.Equals("GMYes"))
        {
            // Empty feedback is refused with a warning and never sent. In question-list mode the
            // same button closes the chat scene.
            if (mFeedbackType == 1)
            {
                if (mInputMessageGM.value != string.Empty)
                {
                    HRLogicChat.GetInstance().SendFeedback("ReturnFeedback", mInputMessageGM.value, mGMType);
                }
                else
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIChatGMContentError"));
                }
            }
            else if (mFeedbackType == 2)
            {
                GTSceneManager.GetInstance().DestoryScene(this);
            }
        }

        //发送信息
        else if (clickBtn.name.Equals("BtnChatYes"))
        {
            // mTagType 1 means the private tab, since SetTagType maps type 2 to 1. Checks run in
            // order: empty name, empty message, role level below 15, then the player's own name.
            // Only when all pass is the private message sent, and the input is cleared before the
            // reply arrives.
            if (mTagType == 1)
            {
                if (mInputName != null)
                {
                    if (mInputName.value == string.Empty)
                    {
                        string str = PLocalization.Localize("UIChatTopLabelNoInputName");
                        HRSceneManager.GetInstance().ShowScenePromptText(UIPublicPromptTitlePrompt, str, string.Empty, string.Empty, string.Empty, UIPublicPromptBtnEnter, string.Empty, true);
                    }
                    else if (mInputMessage.value == string.Empty)
                    {
                        string str = PLocalization.Localize("UIChatTopLabelNoMessage");
                        HRSceneManager.GetInstance().ShowScenePromptText(UIPublicPromptTitlePrompt, str, string.Empty, string.Empty, string.Empty, UIPublicPromptBtnEnter, string.Empty, true);
                    }
                    else if (HRLogicRole.GetInstance().GetMainRoleData().Level < 15)
                    {
                        HRSceneManager.GetInstance().ShowScenePromptText(UIPublicPromptTitlePrompt, PLocalization.Localize("UIChatTopLabelNoLeve"), string.Empty, string.Empty, string.Empty, UIPublicPromptBtnEnter, string.Empty, true);
                    }
                    else if (mInputName.value.Equals(HRLogicRole.GetInstance().GetMainRoleData().UName))
                    {
                        string str = PLocalization.Localize("UIChatTopLabelNoNameContent");
                        HRSceneManager.GetInstance().ShowScenePromptText(UIPublicPromptTitlePrompt, str, string.Empty, string.Empty, string.Empty, UIPublicPromptBtnEnter, string.Empty, true);
                    }
                    else
                    {
                        HRLogicChat.GetInstance().SendPrivateChat("ReturnAddItemExpressionPrive", mInputName.value, mInputMessage.value);
                        mInputMessage.value = string.Empty;
                    }
                }
            }
            else
            {
                // World (mTagType 0) and legion (mTagType 2) share SendWorldChat, with mTagType
                // telling the channel apart. The reply arrives at ReturnAddItemExpression.
                if (mInputMessage.value == string.Empty)
                {
                    string str = PLocalization.Localize("UIChatTopLabelNoMessage");
                    HRSceneManager.GetInstance().ShowScenePromptText(UIPublicPromptTitlePrompt, str, string.Empty, string.Empty, string.Empty, UIPublicPromptBtnEnter, string.Empty, true);
                }
                else
                {
                    HRLogicChat.GetInstance().SendWorldChat("ReturnAddItemExpression", mTagType, mInputMessage.value);
                    mInputMessage.value = string.Empty;
                }
            }
            // The emoji panel closes after every send attempt, including the ones refused above.
            ClosPanelExpression();
        }
        //[打开表情关闭表情]
        else if (clickBtn.name.Equals("BtnExpressionBut"))
        {
            // The first open builds the emoji cells for category 1; later opens skip cloning and
            // only toggle the panel.
            if (mIsOpenExpression == 0)
            {
                mIsOpenExpression = 1;
                ExpressionLoading(1, true);
            }

            // The toggle only flips visibility and requires both panels to carry a TweenPosition.
            // If either is missing, mOpenClose stays unchanged and nothing is shown.
            if (mPanelExpression != null && mPanelBak2 != null)
            {
                TweenPosition tweenPositionPanel = mPanelExpression.GetComponent<TweenPosition>();
                TweenPosition tweenPositionPanel2 = mPanelBak2.GetComponent<TweenPosition>();
                if (mOpenClose == OPENORCLOSE.Close)
                {
                    if (tweenPositionPanel != null && tweenPositionPanel2 != null)
                    {
                        mPanelExpression.SetActive(true);
                        mPanelBak2.SetActive(true);
                        mOpenClose = OPENORCLOSE.Open;
                    }
                }
                else if (mOpenClose == OPENORCLOSE.Open)
                {
                    if (tweenPositionPanel != null && tweenPositionPanel2 != null)
                    {
                        mPanelExpression.SetActive(false);
                        mPanelBak2.SetActive(false);
                        mOpenClose = OPENORCLOSE.Close;
                    }
                }
            }
        }
        //关闭界面
        else if (clickBtn.name.Equals("BtnCloseChat"))
        {
            // Resets the channel to Null before closing, so the next opening of the scene starts
            // with no tab preselected unless another screen sets mChatType.
            HRLogicChat.GetInstance().mChatType = PublicClass.CHATTYPE.Null;
            GTSceneManager.GetInstance().DestoryScene(this);
        }

        //[问题GM类型]
        else if (clickBtn.name.Equals("GMType1"))
        {
            // Each GMTypeN branch records its number for the feedback request and moves the Downed
            // look from the previous button to the clicked one.
            mGMType = 1;
            mGMTypeNow.currentType = JALTENORImageButton.BTNTYPE.Normal;
            var gM = clickBtn.gameObject.GetComponent<JALTENORImageButton>();
            gM.currentType = JALTENORImageButton.BTNTYPE.Downed;
            mGMTypeNow = clickBtn.gameObject.GetComponent<JALTENORImageButton>();
        }
        else if (clickBtn.name.Equals("GMType2"))
        {
            mGMType = 2;
            mGMTypeNow.currentType = JALTENORImageButton.BTNTYPE.Normal;
            var gM = clickBtn.gameObject.GetComponent<JALTENORImageButton>();
            gM.currentType = JALTENORImageButton.BTNTYPE.Downed;
            mGMTypeNow = clickBtn.gameObject.GetComponent<JALTENORImageButton>();
        }
        else if (clickBtn.name.Equals("GMType3"))
        {
            mGMType = 3;
            mGMTypeNow.currentType = JALTENORImageButton.BTNTYPE.Normal;
            var gM = clickBtn.gameObject.GetComponent<JALTENORImageButton>();
            gM.currentType = JALTENORImageButton.BTNTYPE.Downed;
            mGMTypeNow = clickBtn.gameObject.GetComponent<JALTENORImageButton>();
        }
        else if (clickBtn.name.Equals("GMType4"))
        {
            mGMType = 4;
            mGMTypeNow.currentType = JALTENORImageButton.BTNTYPE.Normal;
            var gM = clickBtn.gameObject.GetComponent<JALTENORImageButton>();
            gM.currentType = JALTENORImageButton.BTNTYPE.Downed;
            mGMTypeNow = clickBtn.gameObject.GetComponent<JALTENORImageButton>();
        }

        //点表情发消息给聊天
        else if (clickBtn.name.StartsWith("Exp_"))
        {
            // The emoji ID comes from the cell name. For example, Exp_1105 parses to 1105 and
            // appends the token <1105> to the message. IDs strictly between 1100 and 2100 are
            // always allowed; IDs strictly between 2100 and 3100 need a VIP level above 0.
            // Anything else, including an unparsable name (which gives 0), adds nothing.
            string str = clickBtn.name.Replace("Exp_", "");
            int strID = 0;

            int.TryParse(str, out strID);

            if (mInputMessage != null)
            {
                if (strID < 2100 && strID > 1100)
                {
                    var sb = new StringBuilder(mInputMessage.value);
                    sb.Append("<");
                    sb.Append(strID.ToString());
                    sb.Append(">");
                    mInputMessage.value = sb.ToString();

                }
                else if (strID > 2100 && strID < 3100)
                {
                    if (HRLogicVip.GetInstance().GetVIPLevel() > 0)
                    {
                        var sb = new StringBuilder(mInputMessage.value);
                        sb.Append("<");
                        sb.Append(strID.ToString());
                        sb.Append(">");
                        mInputMessage.value = sb.ToString();
                    }
                }
            }
        }

        else if (clickBtn.name.StartsWith("BtnRole_"))
        {

            // The role ID comes from the button name. The player's own ID opens the role tips
            // panel; any other ID, including 0 from a failed parse, goes to OpenFriendInfo.
            string str = clickBtn.name.Replace("BtnRole_", "");
            long strID = 0;

            long.TryParse(str, out strID);
            if (strID == HRLogicRole.GetInstance().GetMainRoleData().RoleId)
            {
                GTSceneManager.GetInstance().ShowScene(typeof(HRSceneMainUIRoleTips), PANELTYPE.PanelBox);
            }
            else
            {
                HRLogicChat.GetInstance().OpenFriendInfo(strID);
            }
        }

        //点击表情索引
        else if (clickBtn.name.StartsWith("Face"))
        {
            // Finds which category button was clicked by rebuilding each name Face1…FaceN. For
            // example, a click on Face3 matches at i = 2, moves the Downed look and reloads the
            // pool with category 3.
            for (int i = 0; i < mExpTypeDic.Count; i++)
            {
                var nameStr = new StringBuilder("Face");
                nameStr.Append((i + 1).ToString());
                if (clickBtn.name.Equals(nameStr.ToString()))
                {
                    mNowDownFace.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
                    clickBtn.gameObject.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Downed;
                    mNowDownFace = clickBtn.gameObject;
                    ExpressionLoading(i + 1, false);
                }
            }
        }
        //关闭表情界面
        else if (clickBtn.name.Equals("CloseLook"))
        {
            ClosPanelExpression();
        }
    }

    /// <summary>
    /// Hides the emoji panel and its backdrop and records the closed state. It dereferences both
    /// objects, so PanelExpression and PanelBak2 must exist in the prefab; SetTagType calls this
    /// during InitData.
    /// </summary>
    private void ClosPanelExpression()
    {
        mPanelExpression.SetActive(false);
        mPanelBak2.SetActive(false);
        mOpenClose = OPENORCLOSE.Close;
    }

    #endregion


    #region 界面数据


    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="ui"></param>
    private void InitData(GameObject ui)
    {
        //导入表情缓存
        HRLogicChat.GetInstance().mChatDisplayDataByString.Clear();
        // Caches UI parts by exact object name in one pass over all descendants, including
        // inactive ones. If several objects share a name, the last one visited wins.
        // Button2–Button4, PrivateCornerLabel and ArmyLabel are matched only to be skipped.
        if (ui != null)
        {

            Transform[] allChildrenList = ui.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in allChildrenList)
            {
                if (t.gameObject.name == "AnchorTop0")
                {
                    mAnchorTop0 = t.gameObject;
                }
                else if (t.gameObject.name == "Button2")
                {
                    continue;
                }
                else if (t.gameObject.name == "Button3")
                {
                    continue;
                }
                else if (t.gameObject.name == "Button4")
                {
                    continue;
                }
                else if (t.gameObject.name == "GMButton2")
                {
                    mGMButton2 = t.gameObject.GetComponent<JALTENORImageButton>();
                }
                else if (t.gameObject.name == "GMButton1")
                {
                    mGMButton1 = t.gameObject.GetComponent<JALTENORImageButton>();
                }
                else if (t.gameObject.name == "Private")
                {
                    mPrivate = t.gameObject;
                }

                else if (t.gameObject.name == "Private")
                {
                    mPrivate = t.gameObject;
                }
                else if (t.gameObject.name == "Message")
                {
                    mMessage = t.gameObject;
                }
                else if (t.gameObject.name == "ContactGM")
                {
                    mContactGM = t.gameObject;
                }
                else if (t.gameObject.name == "Radio")
                {
                    mRadio = t.gameObject;
                }
                //[私人/世界聊天层容器] 
                else if (t.gameObject.name == "PanelMove")
                {
                    mPanelMove = t.gameObject;
                    // The ChatPanel on PanelMove shows world and legion messages; the one on
                    // PanelMovePrivate shows private messages.
                    mChatPanel = mPanelMove.GetComponent<ChatPanel>();
                }
                else if (t.gameObject.name == "PanelMovePrivate")
                {
                    mPanelMovePrivate = t.gameObject;
                    mChatPanel2 = mPanelMovePrivate.GetComponent<ChatPanel>();
                }
                //画表情
                else if (t.gameObject.name == "E1")
                {
                    mE1 = t.gameObject.transform;
                    // The emoji, world-message and private-message templates are hidden so that
                    // only their clones appear.
                    mE1.gameObject.SetActive(false);
                }
                else if (t.gameObject.name == "S1")
                {
                    mS1 = t.gameObject;
                    mS1.SetActive(false);
                }
                else if (t.gameObject.name == "R1")
                {
                    mR1 = t.gameObject;
                    mR1.SetActive(false);
                }
                else if (t.gameObject.name == "PanelExpression")
                {
                    mPanelExpression = t.gameObject;
                }
                else if (t.gameObject.name == "PanelBak2")
                {
                    mPanelBak2 = t.gameObject;
                }
                else if (t.gameObject.name == "BtnE")
                {
                    mBtnE = t.gameObject;
                }

                else if (t.gameObject.name == "Item")
                {
                    mItem = t.gameObject;
                }

                else if (t.gameObject.name == "P1")
                {
                    mP1 = t.gameObject;
                }
                else if (t.gameObject.name == "InputMessage")
                {
                    mInputMessage = t.gameObject.GetComponent<UIInput>();
                }
                else if (t.gameObject.name == "InputName")
                {
                    mInputName = t.gameObject.GetComponent<UIInput>();
                }
                else if (t.gameObject.name == "GMType1")
                {
                    // GMType1 is the starting selection, matching the default mGMType of 1.
                    mGMTypeNow = t.gameObject.GetComponent<JALTENORImageButton>();
                }
                //长按
                else if (t.gameObject.name == "BtnHoldDownSpeak")
                {
                    mBtnHoldDownSpeak = t.gameObject;
                    UIEventListener listener = UIEventListener.Get(mBtnHoldDownSpeak.gameObject);
                    // Uses press and release instead of click: pressing starts recording, and
                    // releasing sends it through OnGodWillPress.
                    listener.onPress = OnGodWillPress;
                }
                else if (t.gameObject.name == "BtnChatYes")
                {
                    mBtnChatYes = t.gameObject.GetComponent<JALTENORImageButton>();
                }
                else if (t.gameObject.name == "Recording")
                {
                    mRecordingPromptTc = t.gameObject.GetComponent<TweenColor>();
                    mRecordingPromptUs = t.gameObject.GetComponent<UISprite>();
                }
                else if (t.gameObject.name == "RecordingPromptLabel")
                {
                    mRecordingPromptLabel = t.gameObject.GetComponent<UILabel>();
                    // Text shown before the countdown takes over; ForTimeSportSpeak replaces it
                    // each second while recording.
                    mRecordingPromptLabel.text = "正在录音";
                }
                else if (t.gameObject.name == "ConsultingList")
                {
                    mConsultingList = t.gameObject;
                }
                else if (t.gameObject.name == "PanelProblemMove")
                {
                    mPanelProblemMove = t.gameObject;
                }
                else if (t.gameObject.name == "PanelProblemMoveBk")
                {
                    mPanelProblemMoveBk = t.gameObject;
                }
                else if (t.gameObject.name == "GMYes")
                {
                    mGMYes = t.gameObject.GetComponent<JALTENORImageButton>();
                }
                else if (t.gameObject.name == "InputMessageGM")
                {
                    mInputMessageGM = t.gameObject.GetComponent<UIInput>();
                }
                else if (t.gameObject.name == "PrivateCorner")
                {
                    mPrivateCorner = t.gameObject;
                }
                else if (t.gameObject.name == "PrivateCornerLabel")
                {
                    continue;
                }
                else if (t.gameObject.name == "ArmyCorner")
                {
                    mArmyCorner = t.gameObject;
                }
                else if (t.gameObject.name == "ArmyLabel")
                {
                    continue;
                }
                else if (t.gameObject.name == "PanelBar")
                {
                    mSpritePanelBar = t.gameObject.GetComponent<UIScrollBar>();
                    // Both scroll bars start at the top with a full-size thumb, before any
                    // messages are added.
                    mSpritePanelBar.value = 0f;
                    mSpritePanelBar.barSize = 1f;
                }
                else if (t.gameObject.name == "PanelBar2")
                {
                    mSpritePanelBar2 = t.gameObject.GetComponent<UIScrollBar>();
                    mSpritePanelBar2.value = 0f;
                    mSpritePanelBar2.barSize = 1f;
                }
            }

            // Each panel uses the same template for both of its cell slots: S1 for world and
            // legion, R1 for private.
            if (mChatPanel != null)
            {
                mChatPanel.scrollBar = mSpritePanelBar;
                mChatPanel.ChatCell = mS1;
                mChatPanel.ChatCell2 = mS1;
            }
            if (mChatPanel2 != null)
            {
                mChatPanel2.scrollBar = mSpritePanelBar2;
                mChatPanel2.ChatCell = mR1;
                mChatPanel2.ChatCell2 = mR1;
            }
            // Registers the two emoji ID ranges 1101–1148 and 2101–2148. These are the ranges the
            // Exp_ click branch treats as free and VIP emojis.
            for (int i = 1101; i <= 1148; i++)
            {
                mDic.Add(i, i);
            }

            for (int i = 2101; i <= 2148; i++)
            {
                mDic.Add(i, i);
            }

            //[获取表情数量_填充表情分类]
            mExpTypeDic = HRXmlChat.GetInstance().GetExpTypeDic();
            mExpressionDataDic = HRXmlChat.GetInstance().GetExpressionDataDic();

            for (int i = 0; i < mExpressionDataDic.Count; i++)
            {
                // Stores the text token for each emoji in HRLogicChat, which was cleared at the
                // start of InitData. For example, ImagesID 1105 becomes <1105>, the same form the
                // Exp_ click appends to the message.
                HRLogicChat.GetInstance().mChatDisplayDataByString.Add("<" + mExpressionDataDic[i].ImagesID.ToString() + ">");
            }

            // Creates a button for each category after the first, 160 units apart. For example,
            // with three categories, Face2 sits 160 and Face3 320 to the right of Face1, labelled
            // with keys 2 and 3.
            for (int i = 1; i < mExpTypeDic.Count; i++)
            {
                GameObject go = Instantiate(mBtnE) as GameObject;
                go.transform.parent = mBtnE.transform.parent;
                go.transform.localPosition = new Vector3(mBtnE.transform.localPosition.x + 160 * i,
                                                         mBtnE.transform.localPosition.y, 0);
                go.transform.localScale = mBtnE.transform.localScale;
                go.transform.localRotation = mBtnE.transform.localRotation;
                go.name = "Face" + (i + 1).ToString();
                JALTENORImageButton mFaceImageButton = go.GetComponent<JALTENORImageButton>();
                if (mFaceImageButton != null)
                {
                    mFaceImageButton.label.text = mExpTypeDic[i + 1];
                    mFaceImageButton.currentType = JALTENORImageButton.BTNTYPE.Normal;
                }
            }

            // The template itself becomes Face1, labelled with key 1 and marked as the selected
            // category.
            mNowDownFace = mBtnE;
            mBtnE.name = "Face1";
            JALTENORImageButton tempEx = mBtnE.GetComponent<JALTENORImageButton>();
            if (tempEx != null)
            {
                tempEx.label.text = mExpTypeDic[1];
                mBtnE.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Downed;
            }
            // Cached prompt title and confirm label, used by every popup the handlers show.
            UIPublicPromptTitlePrompt = PLocalization.Localize("UIPublicPromptTitlePrompt");
            UIPublicPromptBtnEnter = PLocalization.Localize("UIPublicPromptBtnEnter");
        }

        // Opens the tab that matches the current channel. GM and Null call no SetTagType, so the
        // window keeps the prefab's layout.
        if (HRLogicChat.GetInstance().mChatType == CHATTYPE.World)
        {
            SetTagType(1);
        }
        else if (HRLogicChat.GetInstance().mChatType == CHATTYPE.Private)
        {
            SetTagType(2);
        }
        else if (HRLogicChat.GetInstance().mChatType == CHATTYPE.Legion)
        {
            SetTagType(3);
        }
        // History for the three channels is requested only after all UI references are cached,
        // because the reply handlers write into the panels.
        StartCoroutine(LoadAllChat());
    }

    /// <summary>
    /// 加载全部聊天记录
    /// </summary>
    private IEnumerator LoadAllChat()
    {
        // Each yield of a plain value resumes on the next frame, so the world, private and legion
        // history requests go out on three successive frames.
        HRLogicChat.GetInstance().SendWlrldChatInit("ReturnAddItemAllExpressionWorld");
        yield return 2;
        HRLogicChat.GetInstance().SendPrivateChatInit("ReturnAddItemAllExpressionPrivate");
        yield return 2;
        HRLogicChat.GetInstance().SendLegionChatInit("ReturnAddItemAllExpressionLegion");
        yield return 2;
    }

    /// <summary>
    /// 解除孩子预制体
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="str"></param>
    private void DestroyChild(GameObject obj, string str)
    {
        // Looks only at direct children of obj whose name equals str, and hands each match to
        // PublicFunction.DestoryTargeAllChildren together with obj.
        foreach (Transform trans in obj.transform)
        {
            if (trans.gameObject.name == str)
            {
                PublicFunction.DestoryTargeAllChildren(obj, trans.gameObject);
            }
        }
    }

    /// <summary>
    /// 初始化标准信息
    /// </summary>
    private void SetTagType(int type)
    {
        // Shared reset for every tab switch: it hides the question list, removes cloned question
        // rows, clears the message box and closes the emoji panel. It also stores type in
        // mVoiceChatType, which guards the private tab and picks the voice channel.
        mAnchorTop0.SetActive(true);
        mPanelProblemMove.SetActive(false);
        mPanelProblemMoveBk.SetActive(false);
        mPanelMovePrivate.SetActive(false);
        DestroyChild(mItem, "P1");
        mInputMessage.value = string.Empty;
        ClosPanelExpression();
        HRLogicChat.GetInstance().mVoiceChatType = type;
        //systemChannel 1 世界 2 私聊 3军团  4 GM
        if (type == 1)
        {
            // mTagType holds type minus 1 (world 0, private 1, legion 2, GM 3). The send button
            // branches on this value, and SendWorldChat receives it as the channel.
            mTagType = 0;
        }
        else if (type == 2)
        {
            // Opening private chat clears its unread counter and badge, and fills in a pending
            // whisper name if another screen set one.
            HRLogicChat.GetInstance().mPrivateChatDataListNowNums = 0;
            mPrivateCorner.SetActive(false);
            mTagType = 1;
            if (HRLogicChat.GetInstance().mPrivateName != string.Empty)
            {
                mInputName.value = HRLogicChat.GetInstance().mPrivateName;
            }
        }
        else if (type == 3)
        {
            mArmyCorner.SetActive(false);
            mTagType = 2;
        }
        else if (type == 4)
        {
            // The GM tab always opens in write mode with GMButton1 pressed, and it is the only
            // path here that sets mChatType to GM.
            mFeedbackType = 1;
            mTagType = 3;
            mGMButton1.currentType = JALTENORImageButton.BTNTYPE.Downed;
            mGMButton2.currentType = JALTENORImageButton.BTNTYPE.Normal;
            mConsultingList.SetActive(true);
            mPanelProblemMove.SetActive(false);
            mPanelProblemMoveBk.SetActive(false);
            mGMYes.gameObject.SetActive(true);
            mGMYes.label.text = PLocalization.Localize("UIChatSend");
            HRLogicChat.GetInstance().mChatType = CHATTYPE.GM;
        }
        // Chat tabs show the message bar and the main panel; the private tab then swaps to the
        // private panel and name field, and only the world tab shows the Radio object.
        // SwitchChatType is called on the panel that stays visible.
        if (type < 4)
        {
            mMessage.SetActive(true);
            mContactGM.SetActive(false);
            mPanelMove.SetActive(true);
            mPanelMovePrivate.SetActive(false);
            if (type == 1)
            {
                mRadio.SetActive(true);
                mPrivate.SetActive(false);
                mChatPanel.SwitchChatType();
            }
            else if (type == 2)
            {
                mRadio.SetActive(false);
                mPrivate.SetActive(true);
                mPanelMove.SetActive(false);
                mPanelMovePrivate.SetActive(true);
                mChatPanel2.SwitchChatType();
            }
            else if (type == 3)
            {
                mRadio.SetActive(false);
                mPrivate.SetActive(false);
                mChatPanel.SwitchChatType();
            }
        }
        else
        {
            mMessage.SetActive(false);
            mContactGM.SetActive(true);
            mPanelMove.SetActive(false);
        }
        // The pending whisper name is used once and cleared on every tab switch, so a later manual
        // switch does not reuse it.
        HRLogicChat.GetInstance().mPrivateName = string.Empty;

        // Repositions the message grid after the visibility changes above; nothing happens if no
        // ChatGrid is found.
        ChatGrid _ChatGrid = GetComponentInChildren<ChatGrid>();
        if (_ChatGrid != null)
        {
            _ChatGrid.Reposition();
        }
    }
    #endregion

    #region 显示表情更新数据

    /// <summary>
    /// 表情加载
    /// </summary>
    private void ExpressionLoading(int Type, bool One)
    {
        // Counts the emojis of the given category. On the first open (One true) the panel position
        // is set, the starting ID is found and that many cells are cloned. Later calls reuse the
        // pool through the two-argument overload.
        int Num = 0;
        if (One == true)
        {
            mPanelExpression.transform.localPosition = new Vector3(0, -39, 0);
            for (int a = 0; a < mExpressionDataDic.Count; a++)
            {
                if (mExpressionDataDic[a].Type == Type)
                {
                    Num = Num + 1;
                }
            }
            ExpressionInitData(Type, mExpressionDataDic, Num);
            CloningExpression(mE1.gameObject, Num);
        }
        else
        {
            for (int a = 0; a < mExpressionDataDic.Count; a++)
            {
                if (mExpressionDataDic[a].Type == Type)
                {
                    Num = Num + 1;
                }
            }
            ExpressionInitData(Type, Num);
        }
    }

    /// <summary>
    /// 克隆表情
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="nums"></param>
    private void CloningExpression(GameObject obj, int nums)
    {
        // Each clone is placed under the template's parent with its scale and rotation, and gets a
        // click listener because it did not exist when OnInitSceneData wired the colliders. It is
        // then named, given its sprite and positioned from its index.
        for (int i = 0; i < nums; i++)
        {
            GameObject gameEq = Instantiate(obj) as GameObject;
            gameEq.SetActive(true);
            gameEq.transform.parent = obj.transform.parent;
            gameEq.transform.localScale = obj.transform.localScale;
            gameEq.transform.localEulerAngles = obj.transform.localEulerAngles;
            UIEventListener listen = UIEventListener.Get(gameEq.gameObject);
            listen.onClick = ClickUIButton;
            ExpressionInitData(gameEq, i);
        }
    }

    /// <summary>
    /// 表情信息初始化_复制
    /// </summary>
    private void ExpressionInitData(int type, List<ExpressionData> exp, int nums)
    {
        // Records the category, resets the clone counter and empties the pool before cloning.
        // TnitialSerialID becomes the ImagesID of the first table entry in this category.
        mType = type;
        mLoadingNums = 0;
        mExpressionDataDic = exp;
        LoadingList.Clear();
        for (int i = 0; i < mExpressionDataDic.Count; i++)
        {
            if (mExpressionDataDic[i].Type == mType)
            {
                TnitialSerialID = mExpressionDataDic[i].ImagesID;
                break;
            }
        }
    }

    /// <summary>
    /// 表情信息初始化
    /// </summary>
    private void ExpressionInitData(int type, int nums)
    {
        // Finds the first ImagesID of the category, then hides every pooled cell before showing
        // the ones needed.
        mType = type;
        for (int i = 0; i < mExpressionDataDic.Count; i++)
        {
            if (mExpressionDataDic[i].Type == type)
            {
                TnitialSerialID = mExpressionDataDic[i].ImagesID;
                break;
            }
        }
        for (int i = 0; i < LoadingList.Count; i++)
        {
            LoadingList[i].SetActive(false);
        }

        // When the pool is large enough, cell i becomes Exp_(TnitialSerialID + i). This assumes
        // the category's IDs are consecutive; for example, a start ID of 2101 with 48 emojis gives
        // Exp_2101 to Exp_2148.
        if (nums <= LoadingList.Count)
        {
            for (int i = 0; i < nums; i++)
            {
                LoadingList[i].SetActive(true);
                UISprite sprite = LoadingList[i].GetComponent<UISprite>();
                if (sprite != null)
                {
                    LoadingList[i].name = "Exp_" + (i + TnitialSerialID).ToString();
                    HRSceneManager.GetInstance().SetPublicExpressionImage(sprite, i + TnitialSerialID);
                }
            }
        }
        else
        if (nums > LoadingList.Count)
        {
            // When the category has more emojis than the pool holds, every pooled cell is shown
            // using the table entries at the same positions instead of the start ID.
            for (int i = 0; i < LoadingList.Count; i++)
            {
                LoadingList[i].SetActive(true);
                UISprite sprite = LoadingList[i].GetComponent<UISprite>();
                if (sprite != null)
                {
                    LoadingList[i].name = "Exp_" + mExpressionDataDic[i].ImagesID.ToString();
                    HRSceneManager.GetInstance().SetPublicExpressionImage(sprite, mExpressionDataDic[i].ImagesID);
                }
            }
        }
    }
    /// <summary>
    /// 表情信息初始化
    /// </summary>
    /// <param name="obj"></param>
    private void ExpressionInitData(GameObject obj, int index)
    {
        // Lays cells out in rows of 9, 63.5 units apart horizontally and 60 units apart
        // vertically. For example, index 10 is column 1, row 1, which gives x = -191.5 and y = 45.
        obj.name = "Exp_" + mExpressionDataDic[index].ImagesID.ToString();
        
        UISprite mSprite = obj.GetComponent<UISprite>();
        if (mSprite != null)
        {
            HRSceneManager.GetInstance().SetPublicExpressionImage(mSprite, mExpressionDataDic[index].ImagesID);
        }
        obj.transform.localPosition = new Vector3(-255 + index % 9 * 63.5f, 105 - 60 * (index / 9), 0);
        LoadingList.Add(obj);
        mLoadingNums++;
    }
    #endregion

    #region 加载聊天信息

    /// <summary>
    /// 处理聊天信息
    /// </summary>
    /// <param name="cha"></param>
    /// <param name="type"></param>
    /// <param name="Speak"></param>
    private void LoadingChatItem(ChatData cha, int type, bool Speak)
    {
        // The message is drawn on the right-hand side (dirType 1) when the sender is the player or
        // the localized "you" label; otherwise it goes on the left. The whole method is skipped
        // when mChatPanel is missing, even for private messages.
        if (mChatPanel != null)
        {
            int dirType = 0;
            if (cha.PlayName.Equals(HRLogicRole.GetInstance().GetMainRoleData().UName) || cha.PlayName.Equals(PLocalization.Localize("UIChatTopLabelPromptYou")))
            {
                dirType = 1;
            }
            else
            {
                dirType = 0;
            }

            if (type == 2)
            {
                // Private messages that are displayed while this window is open count as read, so
                // the unread counter is cleared.
                HRLogicChat.GetInstance().mPrivateChatDataListNowNums = 0;
                mChatPanel2.OnSendBtnClick(type, dirType, cha);
            }
            else
            {
                mChatPanel.OnSendBtnClick(type, dirType, cha);
            }
        }
    }

    #endregion

    #region 语音聊天
    /// <summary>
    /// 长按录音
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="state"></param>
    private void OnGodWillPress(GameObject obj, bool state)
    {
        // The countdown texts are reloaded on every press or release. Pressing pauses the music,
        // starts the microphone and starts the one-second countdown. Releasing sends only while
        // InRecording is still true, so a recording the timer has already sent is not sent again.
        str1 = PLocalization.Localize("UIChatPlay3");
        str2 = PLocalization.Localize("UIChatPlay4");
        if (state)
        {
            HRMusicManager.GetInstance().PauseMusic();
            MicroPhoneInput.getInstance().StartRecord();
            InRecording = true;
            // Calls ForTimeSportSpeak right away and then once per second until SendSpeakInfo
            // cancels it.
            InvokeRepeating("ForTimeSportSpeak", 0, 1);
            mRecordingPromptUs.alpha = 255;
        }
        else
        {
            if (InRecording)
            {
                //给服务器发送语音
                SendSpeakInfo();
            }
        }
    }

    /// <summary>
    /// 语音发送倒计时
    /// </summary>
    private void ForTimeSportSpeak()
    {
        // Shows the seconds left as 11 minus the ticks so far (11, 10, …, 1). When the counter
        // reaches 11, it clears InRecording and sends automatically, which caps a recording at
        // about 11 seconds.
        if (NowInt == 11)
        {
            InRecording = false;
            SendSpeakInfo();
            return;
        }
        if (NowInt < 11)
        {
            int sum = 11 - NowInt;
            mPlayBuilder = new StringBuilder(str1);
            mPlayBuilder.Append(sum.ToString());
            mPlayBuilder.Append(str2);
            mRecordingPromptLabel.text = mPlayBuilder.ToString();
        }
        NowInt++;
    }

    /// <summary>
    /// 发送语音
    /// </summary>
    private void SendSpeakInfo()
    {
        // Always stops the microphone, resets the prompt, restores the music and cancels the
        // countdown, whether or not the clip is long enough to send.
        MicroPhoneInput.getInstance().StopRecord();
        mRecordingPromptLabel.text = PLocalization.Localize("UIChatPlay1");
        mRecordingPromptTc.enabled = false;
        mRecordingPromptTc.PlayForward();
        HRMusicManager.GetInstance().PlayMusic();
        CancelInvoke("ForTimeSportSpeak");

        // Fewer than 3 ticks counts as too short, and only a warning is shown. Otherwise the
        // reported length is ticks minus 1; for example, a release after 5 ticks sends a length of
        // 4. Role level below 15 blocks the send, and the counter is reset in every case.
        if (NowInt > 2)
        {
            byte[] soundData = MicroPhoneInput.getInstance().GetClipData();
            if (HRLogicRole.GetInstance().GetMainRoleData().Level < 15)
            {
                HRSceneManager.GetInstance().ShowScenePromptText(UIPublicPromptTitlePrompt, PLocalization.Localize("UIChatTopLabelPlayNoLeve"), string.Empty, string.Empty, string.Empty, UIPublicPromptBtnEnter, string.Empty, true);
            }
            else
            {
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                // A waiting overlay is shown while the voice upload is pending; the clip goes to
                // the channel in mVoiceChatType with the name-box value as recipient.
                HRLogicChat.GetInstance().SendVoiceChat("ReturnSpeakInfo", HRLogicChat.GetInstance().mVoiceChatType, mInputName.value, NowInt - 1, soundData, 1);
            }
            NowInt = 0;
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIChatPlay5"));
            NowInt = 0;
        }
    }

    /// <summary>
    /// Callback for when playback ends: it resumes the music, stops the speaker animation on the
    /// current voice bubble and restores its static sprite.
    /// </summary>
    private void playStop()
    {
        HRMusicManager.GetInstance().PlayMusic();
        JALTENORSpriteAnimation animation = HRLogicChat.GetInstance().mNowRadioObj.GetComponent<JALTENORSpriteAnimation>();
        UISprite sprite = HRLogicChat.GetInstance().mNowRadioObj.GetComponent<UISprite>();
        if (animation != null)
        {
            animation.enabled = false;
            HRSceneManager.GetInstance().SetUISpriteName(sprite, "label_133_1");
        }
    }

    /// <summary>
    /// 返回发送信息
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnSpeakInfo(Notification ev)
    {
    }
    /// <summary>
    /// Plays the voice clip HRLogicChat has stored in mNowRecordingData on its current voice
    /// bubble. The bubble's animation runs and the music pauses until playStop is called back.
    /// </summary>
    private void PlayChatRecording(Notification ev)
    {
        JALTENORSpriteAnimation animation = HRLogicChat.GetInstance().mNowRadioObj.GetComponent<JALTENORSpriteAnimation>();
        if (animation != null)
        {
            animation.enabled = true;
        }
        HRMusicManager.GetInstance().PauseMusic();
        byte[] save = HRLogicChat.GetInstance().mNowRecordingData;
        MicroPhoneInput.getInstance().PlayClipData(save, playStop);
    }
    #endregion

    #region 反馈问题列表
    /// <summary>
    /// 常见问题列表
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnFeedbackList(Notification ev)
    {
        // Builds one row for each question received. mProblemDataList must be set before the rows
        // are built, because ProblemInitData reads it by index.
        mProblemDataList = HRLogicChat.GetInstance().mProblemDataList;
        CloneProblemMove(mProblemDataList.Count);
    }

    /// <summary>
    /// 反回反馈
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnFeedback(Notification ev)
    {
        // Only a successful reply (Result 0) clears the feedback box, so on failure the text stays
        // for another try.
        ResultData resu = (ResultData)ev.data;
        if (resu.Result == 0)
        {
            mInputMessageGM.value = string.Empty;
        }
    }

    /// <summary>
    /// 克隆问题
    /// </summary>
    /// <param name="nums"></param>
    private void CloneProblemMove(int nums)
    {
        // The template is hidden and the starting height reset. Clones are named 0, 1, … and laid
        // out top-down, then the scroll view is reset to show the first row.
        mP1.SetActive(false);
        CloneProblemCoordinates = 270;
        for (int i = 0; i < nums; i++)
        {
            GameObject gameEq = Instantiate(mP1) as GameObject;
            gameEq.SetActive(true);
            gameEq.transform.parent = mP1.transform.parent;
            gameEq.transform.localScale = mP1.transform.localScale;
            gameEq.transform.localEulerAngles = mP1.transform.localEulerAngles;
            gameEq.name = i.ToString();
            gameEq.SetActive(true);
            ProblemInitData(gameEq, i);
        }
        UIScrollView mUIScrollView = NGUITools.FindInParents<UIScrollView>(mP1);
        if (mUIScrollView != null)
        {
            mUIScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// 问题初始化
    /// </summary>
    /// <param name="item"></param>
    private void ProblemInitData(GameObject item, int index)
    {
        // Finds the row's parts by exact name among all of its descendants. The parts Issue,
        // Answer, Name, Sprite2, BK and GmName must all exist, because they are used without null
        // checks.
        UILabel Issue = null;
        UILabel Answer = null;
        UILabel Name = null;
        GameObject Sprite2 = null;
        GameObject BK = null;
        Transform[] GetTransform = item.GetComponentsInChildren<Transform>(true);
        GameObject mGmName = null;
        for (int n = 0; n < GetTransform.Length; n++)
        {
            Transform get = GetTransform[n];
            if (get.gameObject.name == "Issue")
            {
                Issue = get.gameObject.GetComponent<UILabel>();
            }
            else if (get.gameObject.name == "Answer")
            {
                Answer = get.gameObject.GetComponent<UILabel>();
            }
            else if (get.gameObject.name == "Name")
            {
                Name = get.gameObject.GetComponent<UILabel>();
            }
            else if (get.gameObject.name == "Sprite2")
            {
                Sprite2 = get.gameObject;
            }
            else if (get.gameObject.name == "BK")
            {
                BK = get.gameObject;
            }
            else if (get.gameObject.name == "GmName")
            {
                mGmName = get.gameObject;
            }
        }

        // Fills the question and answer, then shows the player's name with one colour tag for Boy
        // and another otherwise.
        Issue.text = mProblemDataList[index].Questions;
        Answer.text = mProblemDataList[index].Answer;
        Name.text = HRLogicRole.GetInstance().GetMainRoleData().UName;
        if (HRLogicRole.GetInstance().GetMainRoleData().Sex == ROLESEXTYPE.Boy)
        {
            Name.text = PublicFunction.SetLabelColor("[00FFFF]", Name.text, "[-]");
        }
        else
        {
            Name.text = PublicFunction.SetLabelColor("[FF00FF]", Name.text, "[-]");
        }

        // A question taller than 25 pushes Sprite2 and the answer down by the extra height, and BK
        // is placed 15 below the answer's bottom. For example, an Issue of height 50 moves both
        // down 25.
        Sprite2.transform.localPosition = new Vector3(Sprite2.transform.localPosition.x, Sprite2.transform.localPosition.y - (Issue.localSize.y - 25), 0);
        Answer.transform.localPosition = new Vector3(Answer.transform.localPosition.x, Answer.transform.localPosition.y - (Issue.localSize.y - 25), 0);
        BK.transform.localPosition = new Vector3(BK.transform.localPosition.x, Answer.transform.localPosition.y - Answer.localSize.y - 15, 0);

        // The first row sits at 270; each later row moves down by the previous row's BK offset
        // plus 10. For example, a first row with BK at -120 places the second row at 270 - 120 -
        // 10 = 140.
        if (index != 0)
        {
            CloneProblemCoordinates = CloneProblemCoordinates + NextFloat - 10;
        }

        NextFloat = BK.transform.localPosition.y;
        item.transform.localPosition = new Vector3(0, CloneProblemCoordinates, 0);
        mGmName.transform.localPosition = new Vector3(mGmName.transform.localPosition.x, Sprite2.transform.localPosition.y - 20, mGmName.transform.localPosition.z);
    }
    #endregion
}
