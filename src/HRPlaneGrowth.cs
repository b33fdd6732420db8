/*
 * Fills one row of a level-growth reward list and handles claiming it. A caller is expected to
 * pass the whole growth list to InitData first, because both the row fill and the click handler
 * index mGrowthData by row. OnInitMoveItemData registers for the server reply and then fills the
 * row from that list, the shop logic's claim-state dictionary and the main role's level. A click
 * on BtnBuyTo sends a claim request. When the reply reports success, the clicked row's button is
 * disabled and relabelled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HRPlaneGrowth : MonoBehaviour
{
    /// <summary>
    /// Row index of the last BtnBuyTo click, read from the clicked button's parent name.
    /// </summary>
    private int mDownID;
    /// <summary>
    /// Row object of the last click; ChangeIcon1 needs this set by a click before any reply
    /// arrives.
    /// </summary>
    private GameObject mDownObj;
    private UILabel mTitleLabel;
    private UILabel mContentLabel;
    private UISprite mSpriteGoods;
    private UISprite mSpriteGoodsCase;
    private UILabel mGoldNumLabel;
    private GameObject mBtnBuyTo;
    private List<UILabel> mBtnBuyToLabel = new List<UILabel>();
    private JALTENORImageButton mBtnToJaltenor;
    /// <summary>
    /// Growth id to claim state from the shop logic; the value 2 marks a claimed entry, and an id
    /// that is not present reads as 0.
    /// </summary>
    private Dictionary<int, int> mGrowthDataDic = new Dictionary<int, int>();
    private List<PublicClass.GrowthData> mGrowthData = new List<PublicClass.GrowthData>();
    PublicClass.RoleMessage mMainRoleData = new PublicClass.RoleMessage();


    public void OnInitMoveItemData(GameObject item, int index)
    {
        // Registration comes first so that the reply to a claim made from this row reaches
        // ReturnGrowthReceiveReturn.
        RegisterMessage();
        InitItemData(item, index);
    }

    //这是一个方法
    public void OnClickPanelButton(GameObject click)
    {
        if (click.name == "BtnBuyTo")
        {
            int downID = 0;
            // The parent row's name is read as the index into mGrowthData; a name that doesn't
            // parse leaves 0, so the first entry is used.
            int.TryParse(click.gameObject.transform.parent.name, out downID);
            mDownID = downID;
            mDownObj = click.transform.parent.gameObject;
            // The entry is handed to the shop logic before the request, and the request names
            // ReturnGrowthReceiveReturn as the notification to raise on reply.
            HRLogicMysteryShop.GetInstance().SetGrowthData(mGrowthData[mDownID]);
            HRLogicMysteryShop.GetInstance().SendReceiveGrowth("ReturnGrowthReceiveReturn", mGrowthData[mDownID].id);
            return;
        }
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGrowthReceiveReturn");
    }

    public void InitData(List<PublicClass.GrowthData> list)
    {
        mGrowthData = list;
    }

    public void InitItemData(GameObject obj, int index)
    {
        mGrowthDataDic = HRLogicMysteryShop.GetInstance().GetGrowthDataDic();
        // Passing true includes inactive children. The cached widget fields are overwritten on
        // each call, so they point at the last row filled; only the button label list grows across
        // calls.
        Transform[] temp = obj.GetComponentsInChildren<Transform>(true);
        foreach (Transform tran in temp)
        {
            if (tran.gameObject.name == "TitleLabel")
            {
                mTitleLabel = tran.gameObject.GetComponent<UILabel>();
                continue;
            }
            else if (tran.gameObject.name == "ContentLabel")
            {
                mContentLabel = tran.gameObject.GetComponent<UILabel>();
                continue;
            }
            else if (tran.gameObject.name == "SpriteGoods")
            {
                mSpriteGoods = tran.gameObject.GetComponent<UISprite>();
                continue;
            }
            else if (tran.gameObject.name == "SpriteGoodsCase")
            {
                mSpriteGoodsCase = tran.gameObject.GetComponent<UISprite>();
                continue;
            }
            else if (tran.gameObject.name == "GoldNumLabel")
            {
                mGoldNumLabel = tran.gameObject.GetComponent<UILabel>();
                continue;
            }
            else if (tran.gameObject.name == "BtnBuyTo")
            {
                mBtnBuyTo = tran.gameObject;
                mBtnToJaltenor = mBtnBuyTo.GetComponent<JALTENORImageButton>();
                continue;
            }
            else if (tran.gameObject.name == "BtnBuyToLabel")
            {
                mBtnBuyToLabel.Add(tran.gameObject.GetComponent<UILabel>());
                continue;
            }
        }

        // YesOnNo equal to 1 hides the claim button; the state checks below still run on the
        // hidden button.
        if (mGrowthData[index].YesOnNo == 1)
        {
            mBtnBuyTo.SetActive(false);
        }

        mMainRoleData = HRLogicRole.GetInstance().GetMainRoleData();
        if (mTitleLabel != null)
        {
            mTitleLabel.text = PLocalization.Localize("UIMySteryShopLabel13") ;
            mTitleLabel.text = mTitleLabel.text.Replace("{0}", mGrowthData[index].Level.ToString());
        }

        if (mBtnBuyTo != null)
        {
            int state = 0;
            // Example: state 2 disables the button and shows the claimed text. An absent id gives
            // 0, and the button is then disabled only while the role's level is below the entry's
            // Level, e.g. role level 28 against Level 30.
            mGrowthDataDic.TryGetValue(mGrowthData[index].id, out state);
            if (state == 2)
            {
                mBtnToJaltenor.currentType = JALTENORImageButton.BTNTYPE.Disabled;
                mBtnToJaltenor.label.text = PLocalization.Localize("UIMySteryShopLabelGrowth");
            }
            else if (mMainRoleData.Level < mGrowthData[index].Level)
            {
                mBtnToJaltenor.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            }
        }


        if (mContentLabel != null)
        {
            mContentLabel.text = PLocalization.Localize("UIMySteryShopLabel14") ;
            // The localized template takes {0} as the required level and {1} as the gold amount.
            mContentLabel.text = string.Format(mContentLabel.text,mGrowthData[index].Level.ToString(),mGrowthData[index].Gold.ToString());
        }
        if (mSpriteGoodsCase != null && mSpriteGoods != null)
        {
            // The icon always shows item 24002 whatever the row; only the gold count differs from
            // row to row.
            PublicClass.PropsData mData = HRXmlProps.GetInstance().GetPropsDataForID(24002);
            int imageid = HRLogicTips.GetInstance().GetPropsImageIDForID(24002, 1); ;
            HRSceneManager.GetInstance().SetPublicIconImage(24002, mSpriteGoods, imageid, mSpriteGoodsCase, mData.Quality, true);
            if (mGoldNumLabel != null)
            {
                mGoldNumLabel.text = mGrowthData[index].Gold.ToString();
            }
        }
    }


    //这是一个事件
    private void ReturnGrowthReceiveReturn(Notification ev)
    {
        ResultData mData = (ResultData)ev.data;

        // Result 0 is success; any other result leaves the button as it was.
        if (mData.Result == 0)
        {
            ChangeIcon1(HRLogicFriend.GetInstance().GetGivingFriendGoodsName());
        }
    }

    public void ChangeIcon1(int name)
    {
        // Looks up BtnBuyTo under the row saved by the last click rather than a field cached by
        // InitItemData, so the clicked row is updated even after later rows were filled.
        JALTENORImageButton mCorpsButton = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mDownObj.gameObject, "BtnBuyTo");
        if (mCorpsButton != null)
        {
            mCorpsButton.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            mCorpsButton.label.text = PLocalization.Localize("UIMySteryShopLabelGrowth");
        }
    }
}
