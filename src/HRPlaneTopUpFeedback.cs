/*
 * Fills one row of the top-up or consumption feedback list and handles claiming and item tips.
 * InitData must run first: it fixes the mode (1 for top-up, 2 for consumption), the claim-state
 * dictionary, both running totals and the matching tier list. OnInitMoveItemData then registers
 * for the reply and fills the row at the given index. Each row shows up to seven reward slots, a
 * title with the tier's threshold and current total, and a claim button. OnClickPanelButton opens
 * tips for a slot or sends a claim. ReturnCumulative disables the claimed button and shows the
 * rewards on success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HRPlaneTopUpFeedback : MonoBehaviour
{
    /// <summary>
    /// Reward strings of the tier last claimed, kept so the reward popup can be built when the
    /// reply arrives.
    /// </summary>
    List<string> mGoodsListReward;
    UILabel mItemTiele;
    /// <summary>
    /// 1 selects top-up feedback and 2 consumption feedback; other values load no tier list.
    /// </summary>
    private int mType;
    private GameObject mNowDownObj;
    private int mNowCumulativeNums;
    private int mNowTopUpNums;
    /// <summary>
    /// Tier threshold to claim state; 1 marks a claimed tier, and a threshold that is not present
    /// reads as 0.
    /// </summary>
    Dictionary<int, int> mConsumptionAmountDic = new Dictionary<int, int>();
    /// <summary>
    /// Tiers for the current mode, in the same order as the shop logic's list, so one row index
    /// addresses both.
    /// </summary>
    List<PublicClass.ActivityGoodsData> mCumulativeDataList = new List<PublicClass.ActivityGoodsData>();

    /// <summary>
    /// The seven reward slots of the row being filled; overwritten on each fill.
    /// </summary>
    GameObject mN1;
    GameObject mN2;
    GameObject mN3;
    GameObject mN4;
    GameObject mN5;
    GameObject mN6;
    GameObject mN7;
    UIPanel mContentDataPanel;
    /// <summary>
    /// Claim button of the last BtnBuyTo click; ReturnCumulative updates it and reads its row from
    /// its parent.
    /// </summary>
    GameObject mNowDownBut;
    GameObject mBtnNadd = null;
    UIScrollView mUIScrollView;

    public void OnInitMoveItemData(GameObject item, int index)
    {
        RegisterMessage();
        InitItemData(item, index);
    }

    //这是一个方法
    public void OnClickPanelButton(GameObject click)
    {
        // A click on a slot's icon: the parent slot was renamed BtnId{id} by SetItem, so stripping
        // the prefix gives the id, e.g. BtnId24002 gives 24002; the tip opens with a count of 0.
        if(click.name.Equals("SpriteGoods"))
        {
            string numStr=click.transform.parent.name.Replace("BtnId", string.Empty);
            int id=0;
            int.TryParse(numStr, out id);
            HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Activity, id, 0);
        }
        else if (click.name.StartsWith("BtnId"))
        {
            // A click on the slot itself: the id comes from its own name and the count from the
            // label SetItem wrote; text that doesn't parse gives 0.
            string numStr = click.name.Replace("BtnId", string.Empty);
            int id = 0;
            int.TryParse(numStr, out id);
            UILabel mLabelNums=PublicFunction.GetComponentByLocalPath<UILabel>(click.gameObject, "SpriteGoods/GoldNumLabel");
            int nums = 0;
            int.TryParse(mLabelNums.text, out nums);
            HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Activity, id, nums);
        }
        else if (click.name.Equals("BtnBuyTo"))
        {
            int downID = 0;
            // InitItemData renamed the row to its index, so the parent name gives the tier index;
            // a failed parse gives 0.
            int.TryParse(click.transform.parent.name, out downID);
            mNowDownBut = click.gameObject;
            List<int> goodsIDList = new List<int>();
                if (mType == 2)
                {
                    // Each entry has the form id-count; only the id part is collected for the bag
                    // check, and int.Parse throws on a malformed entry.
                    List<string> mGoodsList = HRLogicMysteryShop.GetInstance().GetConsumptionList[downID].ActivityGoodsList;
                    mGoodsListReward = mGoodsList;
                    goodsIDList = new List<int>();
                    for (int i = 0; i < mGoodsList.Count; i++)
                    {
                        goodsIDList.Add(int.Parse(mGoodsList[i].Split('-')[0]));
                    }
                    // When the bag can't hold the rewards, no request is sent and no waiting
                    // screen is shown.
                    if (HRSceneManager.GetInstance().JudgeBagIfFullByData(goodsIDList))
                    {
                        return;
                    }
                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                    // The tier is identified to the server by its LimitGold, and the reply is
                    // routed to ReturnCumulative.
                    HRLogicMysteryShop.GetInstance().SendCumulativeReceive("ReturnCumulative", mCumulativeDataList[downID].LimitGold);
                }
                else if (mType == 1)
                {
                    List<string> mGoodsList = HRLogicMysteryShop.GetInstance().GetTopUpFeedbackList[downID].ActivityGoodsList;
                    mGoodsListReward = mGoodsList;
                    goodsIDList = new List<int>();
                    for (int i = 0; i < mGoodsList.Count; i++)
                    {
                        goodsIDList.Add(int.Parse(mGoodsList[i].Split('-')[0]));
                    }
                    if (HRSceneManager.GetInstance().JudgeBagIfFullByData(goodsIDList))
                    {
                        return;
                    }
                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                    // Same flow for top-up tiers through the top-up request; both modes share the
                    // ReturnCumulative callback.
                    HRLogicMysteryShop.GetInstance().SendTopUpFeedbackReceive("ReturnCumulative", mCumulativeDataList[downID].LimitGold);
                }
        }
    }


    private void RegisterMessage()
    {
        // Subscribes this component to the reply name used by both claim requests.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnCumulative");
    }
    //这是一个事件
    private void ReturnCumulative(Notification ev)
    {
        ResultData mData = (ResultData)ev.data;
        // The waiting screen opened before the request is closed whatever the result.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        if (mData.Result == 0)
        {
            // Only the button saved at click time is changed; on a non-zero result nothing else
            // happens.
            JALTENORImageButton mCorpsButton = mNowDownBut.GetComponent<JALTENORImageButton>();
            if (mCorpsButton != null)
            {
                mCorpsButton.currentType = JALTENORImageButton.BTNTYPE.Disabled;
                mCorpsButton.label.text = PLocalization.Localize("UIMySteryShopLabelGrowth");
            }
            if (mType == 2)//消费回馈！
            {
               
                int down = 0;
                // The tier index is read again from the row's name and passed with the saved
                // reward strings to build the popup list.
                int.TryParse(mNowDownBut.transform.parent.name, out down);
                List<PublicClass.PublicRewardData> rewardList=HRXmlCumulative.GetInstance().GetTopUpPublicRewardDataList(down, mGoodsListReward);
                HRSceneManager.GetInstance().ShowSceneGetRewardList(rewardList, string.Empty);
            }
            else if (mType == 1)//充值回馈！
            {
                int down = 0;
                int.TryParse(mNowDownBut.transform.parent.name, out down);
                // Identical to the consumption branch; the mode only decided which request was
                // sent.
                List<PublicClass.PublicRewardData> rewardList = HRXmlCumulative.GetInstance().GetTopUpPublicRewardDataList(down, mGoodsListReward);
                HRSceneManager.GetInstance().ShowSceneGetRewardList(rewardList, string.Empty);
            }
        }
        
    }
    public void InitData(int type,Dictionary<int, int> dic)
    {
        mType = type;
        mConsumptionAmountDic = dic;

        // Both totals are read whatever the mode; the title and button checks use the one that
        // matches mType.
        mNowCumulativeNums = HRLogicMysteryShop.GetInstance().ConsumptionAmount;
        mNowTopUpNums = HRLogicMysteryShop.GetInstance().TopUpFeedbackAmount;

        // An mType other than 1 or 2 keeps the previous list, which InitItemData then indexes.
        if (mType == 2)
        {
            mCumulativeDataList = HRLogicMysteryShop.GetInstance().GetConsumptionList;
        }
        else if (mType == 1)
        {
            mCumulativeDataList = HRLogicMysteryShop.GetInstance().GetTopUpFeedbackList;
        }
    }
    private void InitItemData(GameObject obj, int index)
    {
        mItemTiele = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "ItemTiele");
        GameObject mBtnBuyTo = PublicFunction.GetComponentByLocalPath<Transform>(obj, "BtnBuyTo").gameObject;
        if (mBtnBuyTo != null)
        {
            UIEventListener mListener = UIEventListener.Get(mBtnBuyTo.gameObject);
            // Assigning onClick replaces any earlier handler, so filling the same row again does
            // not add a second one.
            mListener.onClick = OnClickPanelButton;
        }
        GameObject mContentData = PublicFunction.GetComponentByLocalPath<Transform>(obj, "ContentData/ItemS").gameObject;

        // Without the true flag only active children are found, unlike the other child scans in
        // these classes.
        Transform[] temp = mContentData.GetComponentsInChildren<Transform>();
        foreach (Transform tran in temp)
        {
            if (tran.gameObject.name == "N1")
            {
                mN1 = tran.gameObject;
                continue;
            }
            else if (tran.gameObject.name == "N2")
            {
                mN2 = tran.gameObject;
                continue;
            }
            else if (tran.gameObject.name == "N3")
            {
                mN3 = tran.gameObject;
                continue;
            }
            else if (tran.gameObject.name == "N4")
            {
                mN4 = tran.gameObject;
                continue;
            }
            else if (tran.gameObject.name == "N5")
            {
                mN5 = tran.gameObject;
                continue;
            }
            else if (tran.gameObject.name == "N6")
            {
                mN6 = tran.gameObject;
                continue;
            }
            else if (tran.gameObject.name == "N7")
            {
                mN7 = tran.gameObject;
                continue;
            }
        }

        GameObject mPanel = PublicFunction.GetComponentByLocalPath<Transform>(obj, "ContentData").gameObject;
        // The scroll view is kept so SetItem can attach drag forwarding to each slot.
        mUIScrollView = mPanel.GetComponent<UIScrollView>();
        if (mPanel != null)
        {
            mContentDataPanel= mPanel.GetComponent<UIPanel>();
        }
        if (mContentDataPanel != null)
        {
            mContentDataPanel.enabled = true;
        }

        JALTENORImageButton mButton = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(obj, "BtnBuyTo");
        // Up to seven id-count entries fill slots N1 to N7 in order, and entries past the seventh
        // are ignored. Example: 24002-5 calls SetItem(5, 24002, mN1).
        List<string> mGoodsList = mCumulativeDataList[index].ActivityGoodsList;
        if (mGoodsList.Count > 0)
        {
            string[] values = mGoodsList[0].Split('-');
            // An id of 0 leaves the slot as it is and still active; only a missing entry hides the
            // slot.
            if (int.Parse(values[0]) != 0)
            {
                SetItem(int.Parse(values[1]), int.Parse(values[0]), mN1);
            }
        }
        else
        {
            mN1.SetActive(false);
        }

        if (mGoodsList.Count > 1)
        {
            string[] values = mGoodsList[1].Split('-');
            if (int.Parse(values[0]) != 0)
            {
                SetItem(int.Parse(values[1]), int.Parse(values[0]), mN2);
            }
        }
        else
        {
            mN2.SetActive(false);
        }

        if (mGoodsList.Count > 2)
        {
            string[] values = mGoodsList[2].Split('-');
            if (int.Parse(values[0]) != 0)
            {
                SetItem(int.Parse(values[1]), int.Parse(values[0]), mN3);
            }
        }
        else
        {
            mN3.SetActive(false);
        }

        if (mGoodsList.Count > 3)
        {
            string[] values = mGoodsList[3].Split('-');
            if (int.Parse(values[0]) != 0)
            {
                SetItem(int.Parse(values[1]), int.Parse(values[0]), mN4);
            }
        }
        else
        {
            mN4.SetActive(false);
        }

        if (mGoodsList.Count > 4)
        {
            string[] values = mGoodsList[4].Split('-');
            if (int.Parse(values[0]) != 0)
            {
                SetItem(int.Parse(values[1]), int.Parse(values[0]), mN5);
            }
        }
        else
        {
            mN5.SetActive(false);
        }

        if (mGoodsList.Count > 5)
        {
            string[] values = mGoodsList[5].Split('-');
            if (int.Parse(values[0]) != 0)
            {
                SetItem(int.Parse(values[1]), int.Parse(values[0]), mN6);
            }
        }
        else
        {
            mN6.SetActive(false);
        }

        if (mGoodsList.Count > 6)
        {
            string[] values = mGoodsList[6].Split('-');
            if (int.Parse(values[0]) != 0)
            {
                SetItem(int.Parse(values[1]), int.Parse(values[0]), mN7);
            }
        }
        else
        {
            mN7.SetActive(false);
        }
        if (mItemTiele != null)
        {
            if (mType == 1)//充值回馈
            {
                mItemTiele.text = PLocalization.Localize("UIMysteryShopTopUpFeedbackItemTiele");
                int state = 0;
                // Claim state is looked up by the tier's LimitGold, the same key the claim request
                // sends.
                mConsumptionAmountDic.TryGetValue(mCumulativeDataList[index].LimitGold, out state);
                if (mButton != null)
                {
                    // A claimed tier is disabled with the claimed text. Otherwise the button
                    // becomes Normal once the top-up total reaches LimitGold, and below that it
                    // keeps the type it already had.
                    if (state == 1)
                    {
                        mButton.currentType = JALTENORImageButton.BTNTYPE.Disabled;
                        mButton.label.text = PLocalization.Localize("UIMySteryShopLabelGrowth");
                    }
                    else
                    {
                        if (mNowTopUpNums >= mCumulativeDataList[index].LimitGold)
                        {
                            mButton.currentType = JALTENORImageButton.BTNTYPE.Normal;
                        }
                    }
                }
                // The template gets LimitGold, the current total and LimitGold again; e.g.
                // LimitGold 1000 and a total of 650 give 1000, 650, 1000.
                mItemTiele.text = string.Format(mItemTiele.text, mCumulativeDataList[index].LimitGold.ToString(), mNowTopUpNums.ToString(), mCumulativeDataList[index].LimitGold.ToString());
                // The row's name becomes its index so a BtnBuyTo click can recover it; this
                // happens only when the title label exists.
                obj.name = index.ToString();
            }
            else if (mType == 2)//消费回馈
            {
                mItemTiele.text = PLocalization.Localize("UIMysteryShopTopUpFeedbackItemTiele2") ;
                int state = 0;
                mConsumptionAmountDic.TryGetValue(mCumulativeDataList[index].LimitGold, out state);
                if (mButton != null)
                {
                    if (state == 1)
                    {
                        mButton.currentType = JALTENORImageButton.BTNTYPE.Disabled;
                        mButton.label.text = PLocalization.Localize("UIMySteryShopLabelGrowth");
                    }
                    else
                    {
                        // Same rule as for top-up, but checked against the consumption total.
                        if (mNowCumulativeNums >= mCumulativeDataList[index].LimitGold)
                        {
                            mButton.currentType = JALTENORImageButton.BTNTYPE.Normal;
                        }
                    }
                }
                mItemTiele.text = string.Format(mItemTiele.text, mCumulativeDataList[index].LimitGold.ToString(), mNowCumulativeNums.ToString(), mCumulativeDataList[index].LimitGold.ToString());
                obj.name = index.ToString();
            }
        }
    }

    private void SetItem(int nums, int id, GameObject item)
    {
        // The slot name carries the raw reward id for the tip click handlers.
        item.name = "BtnId" + id;
        UILabel mLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "Name");
        UILabel mNumLable = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteGoods/GoldNumLabel");
        UISprite mSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteGoods");
        UISprite mSpriteCase = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteGoodsCase");
        BoxCollider mCollider = item.GetComponent<BoxCollider>();
        // A new drag component is added on each call; it forwards drags on the slot to the row's
        // scroll view, so dragging a slot still scrolls the list.
        UIDragScrollView mDragScrollView = item.AddComponent<UIDragScrollView>();
        if (mDragScrollView != null)
        {
            mDragScrollView.scrollView = mUIScrollView;
        }
        if (mCollider != null)
        {
            // The collider is enabled so the slot can receive clicks.
            mCollider.enabled = true;
        }
        if (mNumLable != null)
        {
            mNumLable.text = nums.ToString();
        }

        int quality = 0;
        // Without a Name label the lookup is skipped, so quality stays 0 and the raw id is used
        // for the icon.
        if (mLabel != null)
        {
            PublicClass.TIPSTYPE typeid = HRLogicTips.GetInstance().GetTipsTypeforID(id);
            // Each branch swaps id for the table's display id; equipment uses its star level as
            // quality, while treasure reads the same table but uses Quality.
            if (typeid == PublicClass.TIPSTYPE.Equipment) //武器
            {
                PublicClass.EquipmentData mData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
                quality = mData.EquipSTARlEVEL;
                mLabel.text = mData.EquipName;
                id = mData.EquipMainId;
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabel, quality);
            }
            else if (typeid == PublicClass.TIPSTYPE.Generals)//武将
            {
                PublicClass.MilitaryGeneralData mData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id);
                quality = mData.Quality;
                mLabel.text = mData.Name;
                id = mData.GeneralId;
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabel, quality);
            }
            else if (typeid == PublicClass.TIPSTYPE.Props)//道具
            {
                PublicClass.PropsData mData = HRXmlProps.GetInstance().GetPropsDataForID(id);
                mLabel.text = mData.Name;
                quality = mData.Quality;
                id = mData.ItemID;
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabel, quality);
            }
            else if (typeid == PublicClass.TIPSTYPE.Treasure)//宝具
            {
                PublicClass.EquipmentData mData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
                mLabel.text = mData.EquipName;
                quality = mData.Quality;
                id = mData.EquipMainId;
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabel, quality);
            }
            else
            {
                // Unknown kinds keep the raw id and get quality 4.
                quality = 4;
            }
        }
       
        int imageid = HRLogicTips.GetInstance().GetPropsImageIDForID(id, MakeAssetType.PropIcon);
        HRSceneManager.GetInstance().SetPublicIconImage(id, mSprite, imageid, mSpriteCase, quality, true);
    }
}
