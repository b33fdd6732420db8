/*
 * Builds the post-combat settlement panel for dungeon-style battles. When scene data is
 * initialised it finds the named child widgets, reads the result and reward totals from
 * HRLogicCombat and the main role's level and exp, then plays either the victory reveal or the
 * failure group. On victory, number and fill tweens run for mTime while OnUpdate copies their live
 * values into labels; SetLastNum then writes the final values. The result panels are scaled up
 * either at that point or when the level-up notification arrives. Reward items are merged by ID,
 * placed on a grid by GetTablePosition and cloned from a hidden template. mEnd gates the OK button
 * until the reveal has finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class HRSceneCombatSettlementCopy : GTScene
{
    /// <summary>
    /// True only while the victory tweens run, from OnInitSceneData until SetLastNum finishes.
    /// OnUpdate mirrors tween values into the labels only while it is set.
    /// </summary>
    public bool mBegin;
    /// <summary>
    /// Set once the result panels may be dismissed: at once on failure, otherwise by SetLastNum or
    /// OnRoleUpLevelClicked. DealClickUIButton ignores BtnOK until it is true.
    /// </summary>
    public bool mEnd;
    /// <summary>
    /// Used both as the tween duration and as the SetLastNum delay, so the final numbers are
    /// written exactly when the tweens should have finished.
    /// </summary>
    protected float mTime = 0.8f;

    public UILabel mLabelFailure;
    public UILabel mLabelTheme;
    public GameObject mThemeGroupFail;
    public GameObject mThemeGroupVic;
    public GameObject mThemeGroup;
    public GameObject mGroupShow;
    public GameObject mPanelShow;
    public GameObject mFailure;
    public GameObject mPrefab;
    public GameObject mItem;
    public GameObject mVictory;
    /// <summary>
    /// Main role level captured before the reward display. It is the base that UpdataLabelLevel
    /// adds whole levels to.
    /// </summary>
    protected int mLevel0;
    protected int mLevel1;
    public UISprite mSprite0;
    public UISprite mSprite1;
    public UISprite mSprite2;
    public UISprite mSprite3;
    /// <summary>
    /// The exp bar: its fillAmount starts at the pre-combat exp ratio and is tweened by
    /// PTweenFilled.
    /// </summary>
    public UISprite mSprite4;
    public UISprite mSprite5;
    public UISprite mSprite6;
    public UISprite mSprite7;
    public PublicClass.COMBATTYPE mType;

    public UILabel mLabelExp;
    public UILabel mLabelGold;
    public UILabel mLabelLevel;
    public UILabel mLabelLevel2;
    public UILabel mLabelName;
    public UILabel mLabelSoul;
    public UILabel mLabelFight;
    /// <summary>
    /// Cell centres for reward items, indexed by item position in DelayCreateItems.
    /// </summary>
    public List<Vector2> mlistPosition;

    /// <summary>
    /// Combat result from HRLogicCombat.GetmResult; true takes the victory path.
    /// </summary>
    public bool VictoryOrFailure = true;
    public bool mStart;
    /// <summary>
    /// Overwritten with the raw reward count before duplicate IDs are merged.
    /// </summary>
    public int mNum = 10;

    /// <summary>
    /// Scene初始化
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        if (DebugLogSwitch)
        {
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    protected override void OnOnDestroy()
    {
        // After base cleanup, stops SetLastNum and DelayCreateItems so neither touches widgets of
        // a destroyed scene, then calls ShowWaitingScene(false).
        base.OnOnDestroy();

        // 是否处理中断
        base.StopAllCoroutines();

        // 打开等待
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Per-frame copy of tween progress into the exp, gold and soul labels and the level label;
        // idle outside the victory tween window.
        if (mBegin)
        {
            UpdataLabelNum(mLabelExp);
            UpdataLabelNum(mLabelGold);
            UpdataLabelNum(mLabelSoul);
            UpdataLabelLevel();
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    /// <summary>
    /// OnClick
    /// </summary>
    /// <param name="click"></param>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);

        // 响应
        DealClickUIButton(click);
    }

    /// <summary>
    /// OnSecondUpdate
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    /// <summary>
    /// OnInitScenePath
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("UI/Combat/PanelCombatSettlementCopy.prefab");
    }

    /// <summary>
    /// OnInitMsgData
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        // The level-up observer is registered before the message setup is flagged as done.
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// OnInitSceneData
    /// </summary>
    protected override void OnInitSceneData()
    {
        // Sets up the whole settlement view in one pass, reading live combat and role data. The
        // widget lookups must run before any field such as mSprite4 or mLabelExp is used below.
        base.OnInitSceneData();

        // 初始化数据
        if (mUI != null)
        {
            // Every collider in the UI routes its clicks into OnClickUIButton and from there into
            // DealClickUIButton, which dispatches on the button name.
            HRLogicCombat.GetInstance().SetmIsCombatIng(false);
            BoxCollider[] childTarges = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider gam in childTarges)
            {
                UIEventListener listener = UIEventListener.Get(gam.gameObject);
                listener.onClick = this.OnClickUIButton;
            }
            
            // Pre-display level, its exp requirement and the current exp. Their ratio is the
            // starting point of the exp bar.
            mLevel0 = HRLogicRole.GetInstance().GetMainRoleData().Level;
            float cuisp = HRXmlTips.GetInstance().GetRoleUpLevelDataByLevel(mLevel0).Exp;
            float cu = (float)HRLogicRole.GetInstance().GetMainRoleData().Exp;
            HRLogicRole.GetInstance().SetDelaySaveMainRoleDataFlag(false);
            HRLogicBag.GetHRLogicBag().SetCombatType(false);

            // 加载组件
            Transform[] childrens = this.transform.GetComponentsInChildren<Transform>(true);
            foreach (Transform c in childrens)
            {
                if (c.name == "LabelTheme")
                {
                    mLabelTheme = c.GetComponentInChildren<UILabel>();
                }
                else if (c.name == "LabelFailure")
                {
                    mLabelFailure = c.GetComponentInChildren<UILabel>();
                }
                else if (c.name == "Failure")
                {
                    mFailure = c.gameObject;
                }
                else if (c.name == "Victory")
                {
                    mVictory = c.gameObject;
                }
                else if (c.name == "Sprite0")
                {
                    mSprite0 = c.GetComponent<UISprite>();
                }
                else if (c.name == "Sprite1")
                {
                    mSprite1 = c.GetComponent<UISprite>();
                }
                else if (c.name == "Sprite2")
                {
                    mSprite2 = c.GetComponent<UISprite>();
                }
                else if (c.name == "Sprite3")
                {
                    mSprite3 = c.GetComponent<UISprite>();
                }
                else if (c.name == "Sprite4")
                {
                    mSprite4 = c.GetComponent<UISprite>();
                } 
                else if (c.name == "Sprite5")
                {
                    mSprite5 = c.GetComponent<UISprite>();
                }
                else if (c.name == "Sprite6")
                {
                    mSprite6 = c.GetComponent<UISprite>();
                }
                else if (c.name == "Sprite7")
                {
                    mSprite7 = c.GetComponent<UISprite>();
                }
                else if (c.name == "Item0")
                {
                    mPrefab = c.gameObject;
                }
                else if (c.name == "Items")
                {
                    mItem = c.gameObject;
                }
                else if (c.name == "ThemeGroupVic")
                {
                    mThemeGroupVic = c.gameObject;
                }
                else if (c.name == "ThemeGroupFail")
                {
                    mThemeGroupFail = c.gameObject;
                }
                else if (c.name == "ThemeGroup")
                {
                    mThemeGroup = c.gameObject;
                }
                else if (c.name == "GroupShow")
                {
                    mGroupShow = c.gameObject;
                }
                else if (c.name == "PanelShow")
                {
                    mPanelShow = c.gameObject;
                }
                else if (c.name == "LabelExp")
                {
                    mLabelExp = c.GetComponent<UILabel>();
                }
                else if (c.name == "LabelGold")
                {
                    mLabelGold = c.GetComponent<UILabel>();
                }
                else if (c.name == "LabelLevel")
                {
                    mLabelLevel = c.GetComponent<UILabel>();
                }
                else if (c.name == "LabelLevel2")
                {
                    mLabelLevel2 = c.GetComponent<UILabel>();
                }
                else if (c.name == "LabelName")
                {
                    mLabelName = c.GetComponent<UILabel>();
                }
                else if (c.name == "LabelSoul")
                {
                    mLabelSoul = c.GetComponent<UILabel>();
                }
                else if (c.name == "LabelFight")
                {
                    mLabelFight = c.GetComponent<UILabel>();
                }
            }
            NGUITools.SetActive(mVictory, false);
            NGUITools.SetActive(mFailure, false);
            // Both panels are shrunk to near zero rather than deactivated. They stay invisible
            // until something scales them back to 1: the no-level-up branch, SetLastNum or
            // OnRoleUpLevelClicked.
            mPanelShow.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            mGroupShow.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            VictoryOrFailure = HRLogicCombat.GetInstance().GetmResult();
            mLabelFight.text = HRLogicRole.GetInstance().GetMainRoleData().Fight.ToString();
            int exp = HRLogicCombat.GetInstance().GetmExpNum();
            int gold = HRLogicCombat.GetInstance().GetmGold();
            int soul = HRLogicCombat.GetInstance().GetmSoulNum();
            int level = HRLogicRole.GetInstance().GetMainRoleData().Level;
            string str = string.Empty;
            float isp = HRXmlTips.GetInstance().GetRoleUpLevelDataByLevel(level).Exp;
            float n = (float)HRLogicRole.GetInstance().GetMainRoleData().Exp;
            // The bar starts at the pre-combat ratio, for example 50 of 100 exp gives 0.5, and is
            // pinned to 1 when the current ratio already reaches or passes 1.
            mSprite4.fillAmount = cu / cuisp;
            if ((n / isp) >= 1f)
            {
                mSprite4.fillAmount = 1f;
            }
            // Labels start at zero so the tweens visibly count up to the reward totals.
            mLabelExp.text = 0.ToString();
            mLabelGold.text = 0.ToString();
            mLabelSoul.text = 0.ToString();
            mLabelLevel2.text = mLevel0.ToString();

            if (VictoryOrFailure)
            {
                PTweenNum.Begin(mLabelGold.gameObject, mTime, gold);
                PTweenNum.Begin(mLabelExp.gameObject, mTime, exp);
                PTweenNum.Begin(mLabelSoul.gameObject, mTime, soul);
                if (level > mLevel0)
                {
                    // On a level-up the target is pushed past 1. For example 30 of 200 exp gives
                    // 0.15 + 1.001 = 1.151, so once the tween crosses 1 UpdataLabelLevel shows
                    // mLevel0 + 1. The extra 0.001 keeps the target above 1 even at zero exp,
                    // because that check uses a strict greater-than.
                    PTweenFilled.Begin(mSprite4.gameObject, mTime, (n / isp) + 1.001f);
                }
                else
                {
                    PTweenFilled.Begin(mSprite4.gameObject, mTime, (n / isp));
                    // With no level-up there is nothing to wait for, so the panels appear
                    // immediately. mEnd is still left to SetLastNum.
                    mPanelShow.transform.localScale = new Vector3(1f, 1f, 1f);
                    mGroupShow.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                // The name label is cleared first; each known combat type below overwrites it, and
                // other types leave it empty.
                mLabelName.text = str;
                StartCoroutine(SetLastNum());
                mBegin = true;
                NGUITools.SetActive(mVictory, true);
                // The template item is hidden so only its clones appear, and clones inherit this
                // inactive state.
                NGUITools.SetActive(mPrefab, false);
                CreatThingsList();
                mType = HRLogicCombat.GetInstance().GetmType();
                if (mType == PublicClass.COMBATTYPE.NomerMonster)
                {
                    int bLevel = HRLogicCombat.GetInstance().GetmLevel();
                    // Only this type passes the real combat level to the star display; every other
                    // type passes 0.
                    SetCopyLevel(bLevel);
                    string mdecribe = HRLogicCombat.GetInstance().GetmCopyName();
                    mLabelName.text = mdecribe;
                }
                else if (mType == PublicClass.COMBATTYPE.SpecialMonster)
                {
                    SetCopyLevel(0);
                    string mdecribe = HRLogicCombat.GetInstance().GetmCopyName();
                    mLabelName.text = mdecribe;
                }
                else if (mType == PublicClass.COMBATTYPE.ActivityMonster)
                {
                    SetCopyLevel(0);
                    string a = PLocalization.Localize("UICombatCopy2");
                    mLabelName.text = a;
                }
                else if (mType == PublicClass.COMBATTYPE.Panda)
                {
                    SetCopyLevel(0);
                    string a = PLocalization.Localize("UICombatCopy1");
                    mLabelName.text = a;
                }
                else if (mType == PublicClass.COMBATTYPE.Testtower)
                {
                    SetCopyLevel(0);
                    string mdecribe = HRLogicCombat.GetInstance().GetmCopyName();
                    mLabelName.text = mdecribe;
                }
            }
            else
            {
                // Failure has no tweens, so the OK button is enabled at once and mBegin stays
                // false. The result panels keep their 0.001 scale on this path.
                mEnd = true;
                NGUITools.SetActive(mFailure, true);
                mType = HRLogicCombat.GetInstance().GetmType();
                if (mType == PublicClass.COMBATTYPE.NomerMonster)
                {
                    int bLevel = HRLogicCombat.GetInstance().GetmLevel();
                    // On failure every type shows the star slots with none reached.
                    SetCopyLevel(0);
                    string mdecribe = HRLogicCombat.GetInstance().GetmCopyName();
                    mLabelName.text = mdecribe;
                }
                else if (mType == PublicClass.COMBATTYPE.SpecialMonster)
                {
                    SetCopyLevel(0);
                    string mdecribe = HRLogicCombat.GetInstance().GetmCopyName();
                    mLabelName.text = mdecribe;
                }
                else if (mType == PublicClass.COMBATTYPE.ActivityMonster)
                {
                    SetCopyLevel(0);
                    string a = PLocalization.Localize("UICombatCopy2");
                    mLabelName.text = a;
                }
                else if (mType == PublicClass.COMBATTYPE.Panda)
                {
                    SetCopyLevel(0);
                    string a = PLocalization.Localize("UICombatCopy1");
                    mLabelName.text = a;
                }
                else if (mType == PublicClass.COMBATTYPE.Testtower)
                {
                    SetCopyLevel(0);
                    string mdecribe = HRLogicCombat.GetInstance().GetmCopyName();
                    mLabelName.text = mdecribe;
                }
            }
        }
        // 开始主题播放
        ThemePlay theme = GetComponentInChildren<ThemePlay>();
        if (theme != null)
        {
            theme.PlayV();
        }
        // WaitForSeconds in SetLastNum uses scaled time, so the time scale is reset to 1 to make
        // the 0.8 s delay last real time.
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Runs once per victory. It writes the exact totals after the tweens, stops the per-frame
    /// mirroring, and reveals the panels unless the role logic reports that its level-up scene
    /// takes priority.
    /// </summary>
    private IEnumerator SetLastNum()
    {
        yield return new WaitForSeconds(mTime);
        int Exp = HRLogicCombat.GetInstance().GetmExpNum();
        int Gold = HRLogicCombat.GetInstance().GetmGold();
        int Soul = HRLogicCombat.GetInstance().GetmSoulNum();
        mLabelExp.text = Exp.ToString();
        mLabelGold.text = Gold.ToString();
        mLabelSoul.text = Soul.ToString();
        mBegin = false;
        // When DelayShowSceneRoleUpLevel returns true, the reveal and mEnd are left to
        // OnRoleUpLevelClicked.
        if (!HRLogicRole.GetInstance().DelayShowSceneRoleUpLevel())
        {
            mPanelShow.transform.localScale = new Vector3(1f, 1f, 1f);
            mGroupShow.transform.localScale = new Vector3(1f, 1f, 1f);
            mEnd = true;
        }
    }

    /// <summary>
    /// Target of the observer added in RegisterMessage; performs the same reveal as the end of
    /// SetLastNum.
    /// </summary>
    private void OnRoleUpLevelClicked()
    {
        mPanelShow.transform.localScale = new Vector3(1f, 1f, 1f);
        mGroupShow.transform.localScale = new Vector3(1f, 1f, 1f);
        mEnd = true;
    }

    /// 设置副本等级
    private void SetCopyLevel(int level)
    {
        mSprite1.enabled = false;
        mSprite2.enabled = false;
        mSprite3.enabled = false;
        mSprite5.enabled = false;
        mSprite6.enabled = false;
        int num = HRLogicCombat.GetInstance().GetmAllStar();
        // With any non-negative level, including the 0 that most callers pass, the label defaults
        // to UICombatLevel1.
        if (level >= 0)
        {
            string a = PLocalization.Localize("UICombatLevel1");
            mLabelLevel.text = a;
        }
        if (num == 1)
        {
            mSprite2.enabled = true;
            HRSceneManager.GetInstance().SetUISpriteName(mSprite2, "label_108_2");
            if (level >= 1)
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSprite2, "label_108_1");
                string a = PLocalization.Localize("UICombatLevel1");
                mLabelLevel.text = a;
            }
        }
        else if (num == 2)
        {
            mSprite5.enabled = true;
            mSprite6.enabled = true;
            HRSceneManager.GetInstance().SetUISpriteName(mSprite5, "label_108_2");
            HRSceneManager.GetInstance().SetUISpriteName(mSprite6, "label_108_2");
            if (level >= 1)
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSprite5, "label_108_1");
                string a = PLocalization.Localize("UICombatLevel1");
                mLabelLevel.text = a;
            }
            if (level >= 2)
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSprite6, "label_108_1");
                string a = PLocalization.Localize("UICombatLevel2");
                mLabelLevel.text = a;
            }
        }
        else if (num == 3)
        {
            mSprite1.enabled = true;
            mSprite2.enabled = true;
            mSprite3.enabled = true;
            HRSceneManager.GetInstance().SetUISpriteName(mSprite2, "label_108_2");
            HRSceneManager.GetInstance().SetUISpriteName(mSprite1, "label_108_2");
            HRSceneManager.GetInstance().SetUISpriteName(mSprite3, "label_108_2");
            if (level >= 1)
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSprite1, "label_108_1");
                string a = PLocalization.Localize("UICombatLevel1");
                mLabelLevel.text = a;
            }
            if (level >= 2)
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSprite2, "label_108_1");
                string a = PLocalization.Localize("UICombatLevel2");
                mLabelLevel.text = a;
            }
            if (level >= 3)
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSprite3, "label_108_1");
                string a = PLocalization.Localize("UICombatLevel3");
                mLabelLevel.text = a;
            }
        }
    }

    /// <summary>
    /// RegisterMessage
    /// </summary>
    private void RegisterMessage()
    {
        // Observes the notification named after OnRoleUpLevelClicked, so the delayed reveal can be
        // triggered from outside this scene.
        NotificationCenter.DefaultCenter().AddObserver(this, "OnRoleUpLevelClicked");
    }


    /// <summary>
    /// 备用
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnUILoadingBack(Notification ev)
    {

    }

    /// 响应按钮
    private void DealClickUIButton(GameObject clickBtn)
    {
        // 处理跳入关卡
        if (clickBtn.name.Equals("BtnTrainingWillBe"))
        {
        }

        else if (clickBtn.name.Equals("BtnOK"))
        {
            // Clicks before the reveal finishes are dropped, so the reward display cannot be
            // skipped mid-animation.
            if (!mEnd)
            {
                return;
            }
            // HRLogicCombat handles closing the settlement, and the duplicate logic's
            // FloagSupriseReward flag is set afterwards.
            HRLogicCombat.GetInstance().OnEndPlayCombatClick(gameObject);
            HRLogicDuplicate.GetInstance().FloagSupriseReward = true;
        }
        else if (clickBtn.name.Equals("BtnOther"))
        {

        }
        // 处理跳入宠物
        else if (clickBtn.name.Equals("BtnPets"))
        {
            string str = PLocalization.Localize("UICombatNoOpen");
            HRSceneManager.GetInstance().AddDisplayWarmingText(str);
        }
        // 处理重播
        else if (clickBtn.name.Equals("BtnRePlay"))
        {
            // Posts the replay notification before destroying this scene, so observers still get
            // this object as the sender.
            NotificationCenter.DefaultCenter().PostNotification(this, "OnReplayCombatClicked");
            // 销毁Scene
            UnityEngine.Object.Destroy(gameObject);
        }

        else if (clickBtn.name.Equals("BtnGeneralsStrengthen"))
        {

        }

        else if (clickBtn.name.Equals("BtnEquipmentStrengthen"))
        {

        }

        else if (clickBtn.name.Equals("BtnShare"))
        {
            HRLogicSetting.GetInstance().SharingOurGameToEveryBody();
        }
    }


    //生成奖励
    private void CreatThingsList()
    {
        List<PublicClass.CombatGet> listGet = new List<PublicClass.CombatGet>();// 欲放置的List
        listGet = HRLogicCombat.GetInstance().GetmListGetAllByType(0, 9);
        int Num = listGet.Count;
        mNum = Num;
        // 禁用预设显示
        NGUITools.SetActive(mPrefab, false);
        Vector2 mOffset = new Vector2(10, 0);
        Vector2 mSize = new Vector2(110f, 140f);
        mlistPosition = new List<Vector2>();
        // Cells are computed for the raw count, which is never smaller than the merged list, so
        // every merged index has a position. The grid has 3 columns and 2 rows per page.
        mlistPosition = GetTablePosition(Num, 2, 3, mOffset, mSize, false);
        StartCoroutine(DelayCreateItems(ChooseLise(listGet)));

    }

    //选择装进listPos0的物品类型
    private List<PublicClass.CombatGet> ChooseLise(List<PublicClass.CombatGet> list0)
    {
        List<PublicClass.CombatGet> listPos0 = new List<PublicClass.CombatGet>();
        for (int i = 0; i < list0.Count; i++)
        {

            if (JudgeHaveSameProp(listPos0, list0[i]) == false)
            {
                listPos0.Add(list0[i]);
            }
            else 
            {
                for (int m = 0; m < listPos0.Count; m++)
                {
                    if (listPos0[m].ID == list0[i].ID)
                    {
                        listPos0[m].Num = list0[i].Num + listPos0[m].Num;
                    }
                }
            }
        }
        return listPos0;
    }

    /// <summary>
    /// Returns true only if an entry with the same ID is already present, the ID exists in the
    /// props table and the ID is not 20016. Equipment, generals and that ID therefore always stay
    /// as separate entries.
    /// </summary>
    private bool JudgeHaveSameProp(List<PublicClass.CombatGet> list0, PublicClass.CombatGet get)
    {
        for (int i = 0; i < list0.Count; i++)
        {
            if (list0[i].ID == get.ID && HRXmlProps.GetInstance().GetPropsDataForID(get.ID) != null && get.ID != 20016)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// All items are created before the single yield, so they are built synchronously during the
    /// StartCoroutine call.
    /// </summary>
    private IEnumerator DelayCreateItems(List<PublicClass.CombatGet> list0)
    {
        // 通过LoadNewTargeByProtery函数生成奖励的物品
        for (int i = 0; i < list0.Count; i++)
        {
            Vector2 pos = mlistPosition[i];
            LoadNewTargeByProtery(pos, i, list0[i]);
        }
        yield return 1;
    }


    /// <summary>
    /// Clones the template, places it in its grid cell under mItem and fills in its SelfPropShow
    /// display data.
    /// </summary>
    private GameObject LoadNewTargeByProtery(Vector2 pos, int i, PublicClass.CombatGet data)
    {
        GameObject targe = null;

        // 将预设导入，赋给targe
        if (mPrefab != null)
        {
            targe = Instantiate(mPrefab) as GameObject;
        }

        // 重新将物体显示
        if (targe != null)
        {
            // The template was deactivated earlier and the clone copies that state, so it must be
            // switched on.
            NGUITools.SetActive(targe, true);
        }

        // 判断赋值是否成功
        if (targe == null)
        {
            Debug.LogError("targe is NUll !");
        }

        // 设置物体名字
        targe.name = i.ToString();
        targe.transform.parent = mItem.transform;

        // 设置父节点到子节点的坐标和旋转（局部）
        targe.transform.localPosition = new Vector3(pos.x, pos.y, -0.1f);
        // Reparenting keeps world scale and rotation, so the local values are reset to match the
        // template layout.
        targe.transform.localScale = new Vector3(1f, 1f, 1f);
        targe.transform.localEulerAngles = new Vector3(0, 0, 0);

        SelfPropShow self = targe.GetComponent<SelfPropShow>();
        if (self != null)
        {
            self.mID = data.ID;
            self.mNum = data.Num;
            self.mName = GetNameByID(data.ID);
            self.InitData();
        }
        return targe;
    }

    /// <summary>
    /// Resolves a display name by searching the props, equipment and general tables in that order;
    /// the first match wins. ID 98000 takes the name of props entry 24001, and an unknown ID gives
    /// an empty string.
    /// </summary>
    private string GetNameByID(int id)
    {
        PublicClass.PropsData props = HRXmlProps.GetInstance().GetPropsDataForID(id);
        if (props != null)
        {
            return props.Name;
        }
        PublicClass.EquipmentData equip = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
        if (equip != null)
        {
            return equip.EquipName;
        }
        PublicClass.MilitaryGeneralData military = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id);
        if (military != null)
        {
            return military.Name;
        }
        if (id == 98000)
        {
            PublicClass.PropsData legend = HRXmlProps.GetInstance().GetPropsDataForID(24001);
            return legend.Name;
        }
        return string.Empty;
    }


    // 备选方案更新计数
    private void UpdataLabelNum(UILabel label)
    {
        // Reads the live value of the PTweenNum started in OnInitSceneData; a label without that
        // component is left unchanged.
        PTweenNum tweenNum = label.transform.GetComponent<PTweenNum>();
        if (tweenNum != null)
        {
            label.text = tweenNum.GetNum().ToString();
        }
    }

    // 更新的等级
    private void UpdataLabelLevel()
    {
        // The whole part of the fill tween's real amount counts levels gained. Example: with
        // mLevel0 10 and an amount of 1.4, the label shows 11. Any amount up to and including 1
        // shows mLevel0.
        PTweenFilled tween = mSprite4.GetComponent<PTweenFilled>();
        if (tween != null)
        {
            if (tween.GetRealAmount() > 1f)
            {
                int Num = mLevel0 + (int)tween.GetRealAmount();
                mLabelLevel2.text = Num.ToString();
            }
            else
            {
                int Num = mLevel0;
                mLabelLevel2.text = Num.ToString();
            }
        }
    }

    // 销毁所有的子物体
    public void DestoryTargeChildrenAll(GameObject targe)
    {
        // Destroy is deferred to the end of the frame, so childCount does not shrink during the
        // loop and every child is reached.
        Transform binder = targe.transform;
        if (binder == null)
        {
            Debug.LogError("DestoryTargeChildren / tran is Null !");
            return;
        }

        // 销毁所有子物体
        if (binder.childCount > 0)
        {
            for (int i = 0; i < binder.childCount; i++)
            {
                Destroy(binder.GetChild(i).gameObject);
            }
        }
    }

    // 获得排列坐标,坐标以左上角为原点
    public List<Vector2> GetTablePosition(int allNum, int lineCount, int perLineCount, Vector2 offset, Vector2 size, bool dir)
    {
        List<Vector2> listPos = new List<Vector2>();
        listPos.Clear();

        Vector2 fPos = Vector2.zero;

        // A zero row or column count would divide by zero in the page index, so the empty list is
        // returned instead.
        if (lineCount == 0 || perLineCount == 0)
        {
            Debug.LogError("lineCount == 0 || perCount == 0");
            return listPos;
        }

        // fPos是最后返回的坐标,以transform为坐标原点
        for (int i = 0; i < allNum; i++)
        {
            //单屏显示总数
            int nScreenIndex = i / (lineCount * perLineCount);
            //单屏显示内,顺序
            int nTemp = i % (lineCount * perLineCount);
            if (dir) //横向排列
            {
                int nLine = nTemp % perLineCount;
                // Each horizontal page is perLineCount cells plus their margins wide, and later
                // pages shift right by that width.
                fPos.x = (size.x * perLineCount + offset.x * perLineCount * 2) * nScreenIndex + size.x * nLine + offset.x * (2 * nLine + 1) + size.x / 2;
                int nIndex = nTemp / perLineCount;
                fPos.y = (size.y * nIndex) + offset.y * (2 * nIndex + 1) + size.y / 2;

                fPos.y *= -1;
            }
            else//纵向排列
            {
                int nLine = nTemp % perLineCount;
                // Example with the reward call (2 rows, 3 columns, offset (10,0), size (110,140)):
                // i = 4 gives x = 110 + 10 × 3 + 55 = 195 and y = −(140 + 70) = −210. i = 7 starts
                // page 1 and gives (195, −350).
                fPos.x = size.x * nLine + offset.x * (2 * nLine + 1) + size.x / 2;
                int nIndex = nTemp / perLineCount;
                fPos.y = (size.y * lineCount + offset.y * lineCount * 2) * nScreenIndex + size.y * nIndex + offset.y * (2 * nIndex + 1) + size.y / 2;
                fPos.y *= -1;
            }

            listPos.Add(fPos);
        }
        return listPos;
    }
}
