/*
 * Shows the contest leaderboard. OnInitMsgData registers for the "ReturnContestRankBack"
 * notification and asks HRLogicContest for the rank list. The reply either marks message loading
 * as done or closes the scene. OnInitSceneData binds click listeners and caches the player's own
 * rank and score labels and the scroll view. ContestInitData then fills those labels and sizes a
 * JALTENORWrapContent to the list length. The wrap content calls Initdata for each row it fills;
 * Initdata renames the row to the entry's RoleId, caches that row's widgets in shared fields, and
 * InitFun writes the entry into them.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;
/// <summary>
/// UI:层面部分
/// </summary>
public class HRSceneContestRank : GTScene {

    /// <summary>
    /// 排行榜List
    /// </summary>
    private UIScrollView mPanelContestRank;

    /// <summary>
    /// 我的排名
    /// </summary>
    private UILabel mLabelMyRank = null;

    /// <summary>
    /// 我的分数
    /// </summary>
    private UILabel mLabelMyScore = null;

    /// <summary>
    /// 排名
    /// </summary>
    private UILabel mLabelRank = null;
   
    /// <summary>
    /// 等级
    /// </summary>
    private UILabel mLabelLevel = null;

    /// <summary>
    /// 角色名字
    /// </summary>
    private UILabel mLanelName = null;

    /// <summary>
    /// 分会
    /// </summary>
    private UILabel mLanelUnion = null;

    /// <summary>
    /// 积分
    /// </summary>
    private UILabel mLabelScore = null;

    /// <summary>
    /// 排名标号
    /// </summary>
    private UISprite mRankSprite = null;

    /// <summary>
    /// 背景光效
    /// </summary>
    private UISprite mSpriteFloor = null;

    /// <summary>
    /// 角色头像
    /// </summary>
    private UISprite mSprite = null;

    /// <summary>
    /// 头像框
    /// </summary>
    private UISprite mSpritebox = null;

    public List<int> i = new List<int>();
    
    /// <summary>
    /// Rank entries from HRLogicContest. Initdata re-reads them for every row and InitFun indexes
    /// them by the row index it receives.
    /// </summary>
    private List<PublicClass.ContestRank> mContestRankDic = new List<PublicClass.ContestRank>();

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        if (DebugLogSwitch)
        {
        }
    }

    /// <summary>
    /// On the on destroy.
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops any coroutines still running on this component once the scene is destroyed.
        StopAllCoroutines();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// Ons the late update.
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    /// <summary>
    /// Ons the second update.
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }
    /// <summary>
    /// Ons the click UI button.
    /// </summary>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        // Static buttons and list rows share one handler, because ContestInitData also sets
        // DealClickUIButton as the wrap content's clickCallback.
        DealClickUIButton(click);
    }

    /// <summary>
    /// OnRefreshData
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // A refresh repeats the full scene setup: listener binding, widget lookup and list sizing
        // from the current contest data.
        OnInitSceneData();
    }

    /// <summary>
    /// OnInitScenePath
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        // Prefab path that this scene loads as its UI.
        SetScenePath("UI/MainUI/PanelContestRank.prefab");
    }

    /// <summary>
    /// On the init message data.
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // The observer is registered before the request is sent, so the reply notification has a
        // receiver when it is posted.
        RegisterMessage();
        // The argument is the same notification name that RegisterMessage observes.
        HRLogicContest.GetInstance().SendContestRank("ReturnContestRankBack");
    }

    /// <summary>
    /// OnInitSceneData
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // When mUI is null the widget lookups are skipped and the cached fields keep whatever
        // values they already had.
        if (mUI != null)
        {
            // Passing true also collects colliders on inactive children, so buttons that are
            // hidden now still get a listener.
            BoxCollider[] bcs = mUI.GetComponentsInChildren<BoxCollider>(true);
            for (int i = 0; i < bcs.Length; ++i)
            {
                UIEventListener uieli = UIEventListener.Get(bcs[i].gameObject);
                // Assigning onClick, rather than adding to it, replaces any earlier handler, so
                // repeated refreshes do not stack click calls.
                uieli.onClick = ClickUIButton;
            }
            #region button
            JALTENORImageButton[] pBtn = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
            for (int i = 0; i < pBtn.Length; i++)
            {
                if (pBtn[i].gameObject.name == "BtnContest")
                {
                }
            }
#endregion
            #region label
            UILabel[] uiLabels = mUI.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < uiLabels.Length; ++i)
            {
                // Widgets are matched by GameObject name; if two objects share a name, the last
                // one found wins.
                if (uiLabels[i].gameObject.name == "LabelMyRank")
                {
                    mLabelMyRank = uiLabels[i];
                }
                else if (uiLabels[i].gameObject.name == "LabelMyScore")
                {
                    mLabelMyScore = uiLabels[i];
                }
            }
            #endregion
            #region Transform
            Transform[] trans = mUI.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < trans.Length; ++i)
            {
                if (trans[i].gameObject.name == "Item")
                {
                }
            }
            #endregion
            #region Sprite
            UISprite[] uiSprites = mUI.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < uiSprites.Length; ++i)
            {
                if (uiSprites[i].gameObject.name == "SpriteEffectTargetStar1")
                {
                }
            }
            #endregion
            #region ScrollView
            UIScrollView[] svs = mUI.GetComponentsInChildren<UIScrollView>(true);
            for (int i = 0; i < svs.Length; ++i)
            {
                if (svs[i].gameObject.name == "PanelContestRank")
                {
                    // If no scroll view has this name, mPanelContestRank stays null and
                    // ContestInitData skips the list setup.
                    mPanelContestRank = svs[i];
                }
            }
            #endregion
        }
        // This runs whether or not mUI was found, and it reads the label fields set above.
        ContestInitData();
    }

    /// <summary>
    /// Registers the message.
    /// </summary>
    private void RegisterMessage()
    {
        // Observes the notification name that OnInitMsgData passes to SendContestRank.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnContestRankBack");
    }

    /// <summary>
    /// ContestCallback.
    /// </summary>
    /// <param name="ev">Notify event.</param>
    private void ReturnContestRankBack(Notification ev)
    {
        // A direct cast throws if data holds some other type; null data yields null and takes the
        // destroy branch below.
        ResultData tResultData = (ResultData)ev.data;
        // A Result of 0 is the only value treated as success.
        if (tResultData != null && tResultData.Result == 0)
        {
            //设置加载结束
            SetMsgOverFlag(true);
        }
        else
        {
            // Any other result, or a missing one, closes the rank scene.
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    /// <summary>
    /// ContestInitData
    /// </summary>
    private void ContestInitData()
    {
        // This local copy only supplies the row count; Initdata fetches the list again for each
        // row.
        List<PublicClass.ContestRank> ContestRankDic = HRLogicContest.GetInstance().GetContestRank();
        mLabelMyRank.text = HRLogicContest.GetInstance().GetRank().ToString();
        mLabelMyScore.text = HRLogicContest.GetInstance().GetIntegration().ToString();
        if (mPanelContestRank != null)
        {
            int count = ContestRankDic.Count;
            // The wrap content component sits on a child named "Items" under the scroll view.
            GameObject tWrapContentLeft = PublicFunction.FindChildByNameInTager(mPanelContestRank.gameObject, "Items");
            JALTENORWrapContent JALTENORWrapContent = tWrapContentLeft.GetComponent<JALTENORWrapContent>();
            // maxNum is set to the entry count. Initdata indexes the rank list with the row index,
            // so the list must still hold that many entries when rows are filled.
            JALTENORWrapContent.maxNum = count;
            JALTENORWrapContent.first = 0f;
            // The wrap content calls Initdata with a row object and its index whenever it needs
            // that row filled.
            JALTENORWrapContent.updateItemCallback = Initdata;
            JALTENORWrapContent.clickCallback = DealClickUIButton;
            JALTENORWrapContent.Reset(false, true);
        }
    }


    /// <summary>
    /// DealClickUIButton
    /// </summary>
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log(string.Format("Click={0}", clickBtn.name));
        }
        // Equals is an exact, case-sensitive match on the clicked object's name.
        if (clickBtn.name.Equals("BtnClose"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (clickBtn.name.Equals("BtnAS"))
        {
            long tempValue = 0;
            // On a non-numeric name TryParse leaves tempValue at 0. A parent named "10052" yields
            // 10052; Initdata names rows after RoleId for this lookup.
            long.TryParse(clickBtn.transform.parent.name, out tempValue);
            HRLogicArray.GetInstance().ShopOtherArray(tempValue);
        }
    }

    #region private function
    private void Initdata(GameObject item, int index)
    {
        mContestRankDic = HRLogicContest.GetInstance().GetContestRank();
        // Renaming the row to RoleId lets a "BtnAS" click recover the role id from its parent's
        // name.
        item.name = mContestRankDic[index].RoleId.ToString();
        UILabel[] labels = item.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; ++i)
        {
            if (labels[i].gameObject.name == "LabelRank")
            {
                // These fields are shared by all rows and are overwritten on each call, so they
                // only refer to the row currently being filled.
                mLabelRank = labels[i];
            }
            else if (labels[i].gameObject.name == "LabelLevel")
            {
                mLabelLevel = labels[i];
            }
            else if (labels[i].gameObject.name == "LanelName")
            {
                mLanelName = labels[i];
            }
            else if (labels[i].gameObject.name == "LanelUnion")
            {
                mLanelUnion = labels[i];
            }
            else if (labels[i].gameObject.name == "LabelScore")
            {
                mLabelScore = labels[i];
            }
        }
        UISprite[] sprites = item.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < sprites.Length; ++i)
        {
            if (sprites[i].gameObject.name == "SpriteHead")
            {
                mSprite = sprites[i];
            }
            else if (sprites[i].gameObject.name == "Spritebox1")
            {
                mSpritebox = sprites[i];
            }
            else if (sprites[i].gameObject.name == "SpriteFloor")
            {
                mSpriteFloor = sprites[i];
            }
            else if (sprites[i].gameObject.name == "RankSprite")
            {
                mRankSprite = sprites[i];
            }
        }
        // If a row lacks one of the named widgets, InitFun writes into the field left over from
        // the previous row.
        InitFun(index);
    }

    private void InitFun(int index)
    {
        // The rank text is cleared first; only ranks outside the top three write it again below.
        mLabelRank.text = string.Empty;
        mLabelLevel.text = mContestRankDic[index].RoleLevel.ToString();
        // The score line shows a localized caption, then the score in green using label color
        // markup. For example, a score of 1500 shows the caption and then "1500" in green on the
        // next line.
        mLabelScore.text = string.Format("{0}\n[00ff00]{1}", PLocalization.Localize("UIContestLabelIntegration"), mContestRankDic[index].Score.ToString());
        mLanelName.text = mContestRankDic[index].RoleName;
        // The guild label shows the guild name, or is cleared when the player has none.
        if (mContestRankDic[index].RoleArmyCorp != string.Empty)
        {
            // A non-empty guild name is wrapped in 【】, for example "Alpha" becomes 【Alpha】.
            mLanelUnion.text = string.Format("【{0}】",mContestRankDic[index].RoleArmyCorp);
        }
        else
        {
            mLanelUnion.text = string.Empty;
        }

        #region 更新排行榜
        // Ranks 1 to 3 show a badge sprite instead of text and tint the floor. Color takes
        // channels from 0 to 1, so each byte is divided by 255; for example, 210/255 is about
        // 0.82.
        if (mContestRankDic[index].Rank == 1)
        {
            mRankSprite.gameObject.SetActive(true);
            HRSceneManager.GetInstance().SetUISpriteName(mRankSprite, "label_143_1");
            mSpriteFloor.color = new Color(255f / 255f, 210f / 255f, 70f / 255f);
        }
        else if (mContestRankDic[index].Rank == 2)
        {
            mRankSprite.gameObject.SetActive(true);
            HRSceneManager.GetInstance().SetUISpriteName(mRankSprite, "label_143_2");
            mSpriteFloor.color = new Color(255f / 255f, 110f / 255f, 180f / 255f);
        }
        else if (mContestRankDic[index].Rank == 3)
        {
            mRankSprite.gameObject.SetActive(true);
            HRSceneManager.GetInstance().SetUISpriteName(mRankSprite, "label_143_3");
            mSpriteFloor.color = new Color(170f / 255f, 0f / 255f, 255f / 255f);
        }
        else
        {
            // From rank 4 on, the badge is hidden and the rank number is inserted into the
            // localized pattern; rank 7 fills {0} with "7".
            mRankSprite.gameObject.SetActive(false);
            mLabelRank.text = string.Format(PLocalization.Localize("UITrialTowerRankingLsitLabelRangkingValue0"), mContestRankDic[index].Rank.ToString());         
        }
        // The icon id is taken from the entry's sex, cast to ROLESEXTYPE, and its star value. The
        // star value is also passed for the frame sprite mSpritebox.
        HRSceneManager.GetInstance().SetPublicIconImage(HRLogicRole.GetInstance().GetRoleIconImageId((PublicClass.ROLESEXTYPE)mContestRankDic[index].RoleSex, mContestRankDic[index].RoleStar),
            mSprite, HRLogicRole.GetInstance().GetRoleIconImageId((PublicClass.ROLESEXTYPE)mContestRankDic[index].RoleSex, mContestRankDic[index].RoleStar),
            mSpritebox, mContestRankDic[index].RoleStar, true);
        #endregion
    }
    #endregion

}
