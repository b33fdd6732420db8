/*
 * Fills the fixed set of mystery-shop item slots from the server's purchase list and a static
 * catalog. InitData stores both lists and walks the slot objects in order, calling SetItemInfo
 * with each slot's index into the purchase list. SetItemInfo caches the slot's widgets by child
 * name and sets the buy button's clickability from BuyNum. It then finds the matching catalog
 * entry and writes name, price, remaining count and icon. It also encodes the slot index, item id,
 * currency and price into the slot and button names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class HRPlaneMysteryShop : MonoBehaviour
{
    /// <summary>
    /// Slot objects; position i is filled from entry i of mPublicRewardData, so that list needs at
    /// least as many entries as there are slots.
    /// </summary>
    List<GameObject> mItemList;
    UILabel mNameLabel;
    UILabel mSoulOfJadeNums;
    UILabel mExchangeNum;
    UISprite mSpriteGoods;
    UISprite mSpriteGoodsCase;
    UISprite mSoulOfJade;
    GameObject mBtnBuyTo;
    UILabel mPropsNums;
    UILabel mTypesLabel;
    private GameObject mNowDownObj;

    /// <summary>
    /// Per-slot purchase data giving Id, Nums, BuyNum and Typ.
    /// </summary>
    List<PublicClass.MysteryShopData> mPublicRewardData = new List<PublicClass.MysteryShopData>();
    /// <summary>
    /// Catalog rows holding names and prices, matched to purchase entries by Id and Nums.
    /// </summary>
    List<PublicClass.MysteryShopData> mListMilitaryGeneralData = new List<PublicClass.MysteryShopData>();

    public void InitData(List<PublicClass.MysteryShopData> list, List<GameObject> itemList)
    {
        mItemList = itemList;
        mPublicRewardData = list;
        mListMilitaryGeneralData = HRXmlCumulative.GetInstance().GetMysteryShopData();
        for (int i = 0; i < mItemList.Count; i++)
        {
            SetItemInfo(mItemList[i], i);
        }
    }

    private void SetItemInfo(GameObject obj, int index)
    {
        // Inactive children are included. The widget fields are shared by all slots and are
        // overwritten on each call.
        Transform[] temp = obj.GetComponentsInChildren<Transform>(true);
        foreach (Transform tran in temp)
        {
            if (tran.gameObject.name == "NameLabel")
            {
                mNameLabel = tran.gameObject.GetComponent<UILabel>();
                continue;
            }
            else if (tran.gameObject.name == "SoulOfJadeNums")
            {
                mSoulOfJadeNums = tran.gameObject.GetComponent<UILabel>();
                continue;
            }
            else if (tran.gameObject.name == "ExchangeNum")
            {
                mExchangeNum = tran.gameObject.GetComponent<UILabel>();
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
            else if (tran.gameObject.name == "SoulOfJade")
            {
                mSoulOfJade = tran.gameObject.GetComponent<UISprite>();
                continue;
            }
            else if (tran.gameObject.name.StartsWith("BtnBuyTo"))
            {
                mBtnBuyTo = tran.gameObject;
                continue;
            }
            else if (tran.gameObject.name == "PropsNums")
            {
                mPropsNums = tran.gameObject.GetComponent<UILabel>();
                // Hidden by default; shown only when the matched catalog entry gives more than one
                // unit.
                mPropsNums.gameObject.SetActive(false);
                continue;
            }
            else if (tran.gameObject.name == "TypesLabel")
            {
                mTypesLabel = tran.gameObject.GetComponent<UILabel>();
                continue;
            }
        }

        // A bought entry gets a disabled collider and a half-transparent sprite; otherwise the
        // collider takes clicks and the sprite is almost fully transparent.
        if (mPublicRewardData[index].BuyNum > 0)
        {
            UISprite mSprite = mBtnBuyTo.GetComponent<UISprite>();
            BoxCollider mCollider = mBtnBuyTo.GetComponent<BoxCollider>();
            mCollider.enabled = false;
            if (mSprite != null)
            {
                mSprite.alpha = 0.5f;
            }
        }
        else
        {
            UISprite mSprite = mBtnBuyTo.GetComponent<UISprite>();
            BoxCollider mCollider = mBtnBuyTo.GetComponent<BoxCollider>();
            mCollider.enabled = true;
            if (mSprite != null)
            {
                mSprite.alpha = 0.003f;
            }
        }
        // Example: index 2 with Id 30001 names the slot S2_30001.
        obj.name = "S" + index.ToString() + "_" + mPublicRewardData[index].Id.ToString();

        if (mListMilitaryGeneralData != null)
        {
            for (int i = 0; i < mListMilitaryGeneralData.Count; i++)
            {
                // Both Id and Nums must match, so one item sold in different bundle sizes maps to
                // different catalog rows; the break below makes the first match win.
                if (mPublicRewardData[index].Id == mListMilitaryGeneralData[i].Id && mPublicRewardData[index].Nums == mListMilitaryGeneralData[i].Nums)
                {
                    if (mNameLabel != null)
                    {
                        mNameLabel.text = mListMilitaryGeneralData[i].Name;
                    }
                    if (mExchangeNum != null)
                    {
                        mExchangeNum.text = PLocalization.Localize("UIMySterySHopLabelExchangeNum");
                        // Shows 1 minus BuyNum: with 0 bought it shows 1, with 1 bought it shows
                        // 0.
                        mExchangeNum.text = mExchangeNum.text.Replace("{0}", (1 - mPublicRewardData[index].BuyNum).ToString());
                    }
                    if (mPropsNums != null && mListMilitaryGeneralData[i].Nums > 1)
                    {
                        mPropsNums.gameObject.SetActive(true);
                        mPropsNums.text = mListMilitaryGeneralData[i].Nums.ToString();
                    }


                    // Typ 1 prices in jade and Typ 2 in gold; any other Typ leaves the currency
                    // sprite, price text and button name unchanged.
                    if (mPublicRewardData[index].Typ == 1)
                    {
                        if (mSoulOfJade != null)
                        {
                            HRSceneManager.GetInstance().SetUISpriteName(mSoulOfJade, "label_102_13");
                        }
                        mTypesLabel.text = PLocalization.Localize("UIMySteryShopSouJdeSprite");
                        if (mSoulOfJadeNums != null)
                        {
                            mSoulOfJadeNums.text = mListMilitaryGeneralData[i].Jade.ToString();
                        }
                        // The button name carries slot number, currency type, price and count;
                        // e.g. index 0, Jade 50 and Nums 2 give BtnBuyTo_1_1_50_2.
                        StringBuilder sb = new StringBuilder("BtnBuyTo_");
                        //花费魂玉购买购买类型为1
                        sb.Append((index + 1).ToString());
                        sb.Append("_" + 1 + "_");
                        sb.Append(mListMilitaryGeneralData[i].Jade.ToString());
                        sb.Append("_"+mListMilitaryGeneralData[i].Nums.ToString());
                        mBtnBuyTo.name = sb.ToString();
                    }
                    else if (mPublicRewardData[index].Typ == 2)
                    {
                        if (mSoulOfJade != null)
                        {
                            HRSceneManager.GetInstance().SetUISpriteName(mSoulOfJade, "label_102_4");
                        }
                        mTypesLabel.text = PLocalization.Localize("UIMySteryShopGoldSprite");
                        if (mSoulOfJadeNums != null)
                        {
                            mSoulOfJadeNums.text = mListMilitaryGeneralData[i].RoleMoney.ToString();
                        }
                        // Same layout with currency type 2 and RoleMoney; e.g. index 3, RoleMoney
                        // 2000 and Nums 1 give BtnBuyTo_4_2_2000_1.
                        StringBuilder sb1 = new StringBuilder("BtnBuyTo_");
                        //花费金币购买购买类型为2
                        sb1.Append((index + 1).ToString());
                        sb1.Append("_" + 2 + "_");
                        sb1.Append(mListMilitaryGeneralData[i].RoleMoney.ToString());
                        sb1.Append("_"+mListMilitaryGeneralData[i].Nums.ToString());
                        mBtnBuyTo.name = sb1.ToString();
                    }
                    int quality = 0;
                    int imageid = 0;
                    int id = 0;
                    // The item's kind picks the table that supplies quality and the id used for
                    // the icon; a kind with no branch gets quality 4 and keeps id 0.
                    PublicClass.TIPSTYPE typeId = HRLogicTips.GetInstance().GetTipsTypeforID(mPublicRewardData[index].Id);
                    if (typeId == PublicClass.TIPSTYPE.Props)
                    {
                        PublicClass.PropsData mData = HRXmlProps.GetInstance().GetPropsDataForID(mPublicRewardData[index].Id);
                        quality = mData.Quality;
                        id = mData.ItemID;
                    }
                    else if (typeId == PublicClass.TIPSTYPE.Generals)
                    {
                        PublicClass.MilitaryGeneralData mData2 = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(mPublicRewardData[index].Id);
                        quality = mData2.Quality;
                        id = mData2.GeneralId;
                    }
                    else if (typeId == PublicClass.TIPSTYPE.Equipment)
                    {
                        PublicClass.EquipmentData mData3 = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mPublicRewardData[index].Id);
                        quality = mData3.Quality;
                        id = mData3.EquipMainId;
                    }
                    else
                    {
                        quality = 4;
                    }
                    // Name colour and icon frame both follow the quality found above.
                    imageid = HRLogicTips.GetInstance().GetPropsImageIDForID(id, MakeAssetType.PropIcon);
                    HRSceneManager.GetInstance().SetPublicLabelColor(mNameLabel, quality);
                    HRSceneManager.GetInstance().SetPublicIconImage(id, mSpriteGoods, imageid, mSpriteGoodsCase, quality, true);
                    break;
                }
            }
        }
    }
}
