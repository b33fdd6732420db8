/*
 * Shows a scrollable list of combat report entries taken from HRLogicCombat. Message init starts
 * WaitLoading, which waits until the report has finished loading and the UI prefab is up. It then
 * hooks click handlers onto every collider and finds the "PanelContestReward" scroll view, and
 * ContestInitData points that view's wrap content at the entry dictionary. The wrap content calls
 * Initdata for each visible row, which fills the row and renames it to its CombatID. Clicking that
 * row's "BtnReport" reads the name back and asks for the report by mail.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ZalveFen;
using PublicClass;

public class HRScenePeopleReport : GTScene
{

    private UIScrollView mPanelContestReward;
    private UILabel mLabelRankReward;
    private GameObject mReward1;
    private GameObject mReward2;
    private GameObject mReward3;
    private UILabel mLanelGoodsName1;
    private UILabel mLanelGoodsName2;
    private UILabel mLanelGoodsName3;
    private UILabel mLanelGoodsNum1;
    private UILabel mLanelGoodsNum2;
    private UILabel mLanelGoodsNum3;
    private UISprite mSprite1;
    private UISprite mSprite2;
    private UISprite mSpritebox1;
    private UISprite mSpritebox2;
    private UISprite mSpritebox3;

    public List<int> i = new List<int>();
    /// <summary>
    /// Localized when the instance is created; Initdata uses it as a format string, passing the
    /// entry's Round as the first argument.
    /// </summary>
    private string mRewadRankLater = PLocalization.Localize("UICombatPeopleChinese2");
    /// <summary>
    /// Keys are 1-based, so wrap-content index 0 reads key 1. ContestInitData replaces this with
    /// the dictionary held by HRLogicCombat.
    /// </summary>
    private Dictionary<int, CombatCardPeopleNews> mContestRewardDic = new Dictionary<int, CombatCardPeopleNews>();


    protected override void OnStart()
    {
        base.OnStart();
        if (DebugLogSwitch)
        {
        }
    }
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Ends WaitLoading if the scene is destroyed while it is still polling.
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
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // OnInitSceneData only calls the base, so a refresh does not rebuild the list.
        OnInitSceneData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Combat/PanelPeopleReport.prefab");
    }



    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        // RegisterMessage is empty, so the coroutine does all of the setup.
        StartCoroutine(WaitLoading());
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
    }

    /// <summary>
    /// 等待数据加载完成
    /// </summary>
    IEnumerator WaitLoading()
    {
        SetMsgOverFlag(true);
        // Held false until both waits below finish, then set true at the end of waiting.
        SetAllowOverFlag(false);
        // Polls once per frame and keeps the waiting scene shown until the report load flag
        // clears.
        while (HRLogicCombat.GetInstance().mLoadingReport)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            yield return 1;
        }

        // Data can be ready before the prefab, so this second wait keeps mUI from being searched
        // too early.
        while (!GetLoadUIFlag())
        {
            yield return 1;
        }

        SetAllowOverFlag(true);
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        // If mUI is null nothing gets wired, mPanelContestReward stays unset, and ContestInitData
        // then skips the list.
        if (mUI != null)
        {
            // Passing true includes inactive children, so buttons that are hidden now still get
            // the click handler.
            BoxCollider[] mColliders = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider mCollider in mColliders)
            {
                UIEventListener mlistener = UIEventListener.Get(mCollider.gameObject);
                mlistener.onClick = ClickUIButton;
            }

            Transform[] trage = mUI.GetComponentsInChildren<Transform>(true);
            foreach (Transform tra in trage)
            {
                if (tra.gameObject.name == "Item")
                {

                }
            }

            UIScrollView[] Views = mUI.GetComponentsInChildren<UIScrollView>(true);
            foreach (UIScrollView View in Views)
            {

                // If several views share this name, the last one found is kept.
                if (View.gameObject.name == "PanelContestReward")
                {
                    mPanelContestReward = View;

                }
            }
        }
        ContestInitData();
    }




    private void RegisterMessage()
    {

    }

    private void ContestInitData()
    {

        mContestRewardDic = HRLogicCombat.GetInstance().GetmDicCombatPeopleReportNews();

        if (mPanelContestReward != null)
        {
            int nItemCount = mContestRewardDic.Count;
            // With 3 entries, maxNum is 3 and rows get indices 0 to 2, which read keys 1 to 3.
            // Reset rebuilds the rows from index 0.
            GameObject mViewItems = PublicFunction.FindChildByNameInTager(mPanelContestReward.gameObject, "Items");
            JALTENORWrapContent mWrapScript = mViewItems.GetComponent<JALTENORWrapContent>();
            mWrapScript.maxNum = nItemCount;
            mWrapScript.first = 0;
            mWrapScript.updateItemCallback = Initdata;
            mWrapScript.clickCallback = DealClickUIButton;
            mWrapScript.Reset(false, true);
        }

    }

    /// <summary>
    /// Handles both the scene's own colliders and clicks forwarded by the wrap content.
    /// </summary>
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log(string.Format("Click={0}", clickBtn.name));
        }

        if (clickBtn.name.Equals("BtnClose"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (clickBtn.name.Contains("BtnReport"))
        {
            int mId = 0;
            // Initdata renamed the parent row to its CombatID, so this recovers the ID. A name
            // that is not a number, or "0", leaves mId at 0 and nothing is sent.
            int.TryParse(clickBtn.transform.parent.name, out mId);
            if (mId != 0)
            {
                HRLogicCombat.GetInstance().SendCombatListGetByMail(mId);
            }
        }

    }

    /// <summary>
    /// A row whose key index+1 is missing logs a warning and keeps whatever it showed before.
    /// </summary>
    void Initdata(GameObject item, int index)
    {

        if (!mContestRewardDic.ContainsKey(index + 1))
        {
            Debug.LogWarning((index + 1).ToString() + "is null");
            return;
        }
        UILabel[] Labers = item.GetComponentsInChildren<UILabel>(true);

        foreach (UILabel s in Labers)
        {
            // Children are matched by object name, so renaming them in the prefab silently stops
            // them being filled.
            if (s.gameObject.name == "LabelRankReward")
            {
                s.text = string.Format(mRewadRankLater, mContestRewardDic[index + 1].Round);
            }
            else if (s.gameObject.name == "LanelGoodsName1")
            {
                mLanelGoodsName1 = s;
                mLanelGoodsName1.text = mContestRewardDic[index + 1].Name1;
            }
            else if (s.gameObject.name == "LanelGoodsName2")
            {
                mLanelGoodsName2 = s;
                mLanelGoodsName2.text = mContestRewardDic[index + 1].Name2;
            }

        }

        UISprite[] sprs = item.GetComponentsInChildren<UISprite>(true);

        foreach (UISprite Spr in sprs)
        {

            if (Spr.gameObject.name == "Sprite1")
            {
                // These fields are overwritten for each row and used later in this same call, so
                // they only ever point at the row being filled.
                mSprite1 = Spr;
            }
            else if (Spr.gameObject.name == "Sprite2")
            {
                mSprite2 = Spr;
            }
            else if (Spr.gameObject.name == "Sprite0")
            {
                // Type 1 picks one header sprite and any other value picks the other.
                if (mContestRewardDic[index + 1].Type == 1)
                {
                    GTResourceManager.SetSpriteName(Spr, "text_130_3");
                }
                else
                {
                    GTResourceManager.SetSpriteName(Spr, "text_129_4");
                }

            }
            else if (Spr.gameObject.name == "Spritebox1")
            {
                mSpritebox1 = Spr;
            }
            else if (Spr.gameObject.name == "Spritebox2")
            {
                mSpritebox2 = Spr;
            }
        }

        // Monster-table icons ignore Quality; it only matters for the two role IDs in
        // ReturnImageIDByShowID.
        int image1ID = ReturnImageIDByShowID(mContestRewardDic[index + 1].CardShowID1, mContestRewardDic[index + 1].Quality1);
        int image2ID = ReturnImageIDByShowID(mContestRewardDic[index + 1].CardShowID2, mContestRewardDic[index + 1].Quality2);
        // The report button is shown or hidden per row, following the combat logic's open flag at
        // the time the row is filled.
        if (!HRLogicCombat.GetInstance().mOpenReoprt)
        {
            GameObject LookbtnObj = PublicFunction.GetComponentByLocalPath<Transform>(item, "BtnReport").gameObject;
            NGUITools.SetActive(LookbtnObj, false);
        }
        else
        {
            GameObject LookbtnObj = PublicFunction.GetComponentByLocalPath<Transform>(item, "BtnReport").gameObject;
            NGUITools.SetActive(LookbtnObj, true);
        }


        // A quality of 1 or less is raised to 2 and written back into the shared entry, so the
        // value passed below as Quality-1 is at least 1. For example, 0 becomes 2 and passes 1,
        // while 4 stays and passes 3.
        if (mContestRewardDic[index + 1].Quality1 - 1 <= 0)
        {
            mContestRewardDic[index + 1].Quality1 = 2;
        }

        if (mContestRewardDic[index + 1].Quality2 - 1 <= 0)
        {
            mContestRewardDic[index + 1].Quality2 = 2;
        }
        
        HRSceneManager.GetInstance().SetPublicIconImage(mContestRewardDic[index + 1].CardShowID1, mSprite1, image1ID, mSpritebox1, mContestRewardDic[index + 1].Quality1 - 1, true);
        HRSceneManager.GetInstance().SetPublicIconImage(mContestRewardDic[index + 1].CardShowID2, mSprite2, image2ID, mSpritebox2, mContestRewardDic[index + 1].Quality2 - 1, true);

         
        // The row is named after its CombatID so that DealClickUIButton can read the ID from the
        // button's parent.
        item.transform.name = mContestRewardDic[index + 1].CombatID.ToString();
    }

    /// <summary>
    /// Looks in the monster table first, then treats 99999 and 99998 as the boy and girl role icons
    /// at the given quality, then tries the army corps duplicate data. It returns 0 when none
    /// match.
    /// </summary>
    public int ReturnImageIDByShowID(int ID,int Quality)
    {
        PublicClass.Monster info = HRXmlCombat.GetInstance().GetMonsterForID(ID);
        
        if (info != null)
        {
            Debug.LogError(ID + " info1.IconID = " + info.IconID);
            return info.IconID;
        }

        if(ID == 99999)
        {
            return HRLogicRole.GetInstance().GetRoleIconImageId(ROLESEXTYPE.Boy, Quality);
        }
        if(ID == 99998)
        {
            return HRLogicRole.GetInstance().GetRoleIconImageId(ROLESEXTYPE.Girl, Quality);
        }
        PublicClass.ArmyCorpDuplicateData info1 = HRXmlVip.GetInstance().GetArmyCorpDuplicatedataMonsterForid(ID);

        if (info1 != null)
        {
            Debug.LogError(ID + " info2.IconID = " + info1.Iconid);
            return info1.Iconid;
        }
        return 0;
    }
}
