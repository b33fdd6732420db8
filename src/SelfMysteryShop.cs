/*
 * Drives one row of the mystery shop. InitData stores the shop's reward list, loads the full shop
 * table and binds the buy button. InitInfo fills the row for the reward at position mIndex - 1 and
 * encodes currency type and price into the buy button's name. A buy click decodes that name and
 * sends an exchange request, checking gold first when the price is in gold. A click on the goods
 * icon opens item tips. mIndex is read by both paths and must be set before them.
 */
using UnityEngine;
using PublicClass;
using System.Collections.Generic;
using System;

public class SelfMysteryShop : MonoBehaviour
{
    public UILabel mNameLabel;

    public UILabel mPropsNums;

    public UISprite mSpriteGoods;

    public UISprite mSpriteGoodsCase;

    public GameObject mICON;

    public UISprite mSoulOfJade;

    public UILabel mSoulOfJadeNums;

    public UILabel mLabel;

    public GameObject mBtnBuyTo;

    /// <summary>
    /// mIndex is 1-based and selects position mIndex - 1 in mPublicRewardData.
    /// </summary>
    public int mId = 0;

    public int mIndex = 0;

    public bool mCurrency = false;

    /// <summary>
    /// The full shop table from HRXmlCumulative, searched by reward id for names, prices and icons.
    /// </summary>
    private List<MysteryShopData> mListMilitaryGeneralData = new List<MysteryShopData>();

    /// <summary>
    /// The reward list given to InitData, indexed by mIndex - 1.
    /// </summary>
    private List<MysteryShopData> mPublicRewardData = new List<MysteryShopData>();

    public void InitData(List<MysteryShopData> list)
    {
        this.mPublicRewardData = list;

        this.mListMilitaryGeneralData = HRXmlCumulative.GetInstance().GetMysteryShopData();

        UIEventListener uie = UIEventListener.Get(mBtnBuyTo);
        uie.onClick = this.OnClickPanelButton;

    }

    void OnClickPanelButton(GameObject click)
    {
        if (click.name.StartsWith("BtnBuyTo"))
        {
            // Records the clicked row's buy button on the shop logic before any check runs.
            HRLogicMysteryShop.GetInstance().mNowMysteryShopObject = this.mBtnBuyTo;

            // InitInfo builds the name as BtnBuyTo_<type>_<price>, so BtnBuyTo_2_500 splits into
            // BtnBuyTo, 2 and 500.
            string[] str = click.name.Split('_');

			int Id = this.mIndex;

            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return;
            }

            // Type 1 is sent without a local price check.
            if(str[1] == "1")
            {
                HRLogicMysteryShop.GetInstance().SendMysteryShopExchange("ReturnPlaneMysteryShop" ,Id);
            }
            else
            {
                int num = 0;
                // A price that fails to parse stays 0 and is checked as 0.
                int.TryParse(str[2], out num);
                // When gold falls short, no request is sent.
                if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(num))
                {
                    HRLogicMysteryShop.GetInstance().SendMysteryShopExchange("ReturnPlaneMysteryShop" ,Id);
                }
            }

        }
        else if(click.name == "SpriteGoods")
        {
            int Id = this.mIndex;
            int register = 0;

            TIPSTYPE tipsType = HRLogicTips.GetInstance().GetTipsTypeforID(mPublicRewardData[Id - 1].Id);

            // Finds the shop entry with the same id. If several match, the last one's CompleteId
            // is used; with none, register stays 0.
            for (int i = 0;i < this.mListMilitaryGeneralData.Count;i ++)
            {
                if (mPublicRewardData[Id - 1].Id == this.mListMilitaryGeneralData[i].Id)
                {
                    register = this.mListMilitaryGeneralData[i].CompleteId;
                }
            }
            if (tipsType == TIPSTYPE.Props)
            {
                if (Id > 22001 && Id < 23000)
                {
                    HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Activity, register, mPublicRewardData[Id - 1].Nums);
                }
                else
                {
                    HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Activity, register, mPublicRewardData[Id - 1].Nums);
                }
            }
            else if (tipsType == TIPSTYPE.Generals)
            {
                // Generals always show a count of 1; other kinds show the reward's Nums.
                HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Activity, register, 1);
            }
            else
            {
                HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Activity, register, mPublicRewardData[Id - 1].Nums);
            }
        }
    }

    public void InitInfo(int index)
    {
        // The index argument is overwritten, so the row shown depends only on mIndex; mIndex 1
        // shows entry 0.
        index = this.mIndex - 1;

        if (this.mBtnBuyTo != null)
        {
            JALTENORImageButton mJALTENORImageButton = mBtnBuyTo.GetComponent<JALTENORImageButton>();

            if(mJALTENORImageButton != null)
            {
                // Each refresh first makes the button usable with the price showing; BuyNum may
                // disable it again below.
                mJALTENORImageButton.currentType = JALTENORImageButton.BTNTYPE.Normal;
            }

            this.mSoulOfJade.gameObject.SetActive(true);

            this.mLabel.gameObject.SetActive(false);
        }

        if (this.mListMilitaryGeneralData != null)
        {
            for (int i = 0; i < this.mListMilitaryGeneralData.Count; i++)
            {
                // An entry matches only when both its id and its count equal the reward's. The
                // first match fills the row and the loop breaks.
                if (this.mPublicRewardData[index].Id == this.mListMilitaryGeneralData[i].Id &&
                    this.mPublicRewardData[index].Nums == this.mListMilitaryGeneralData[i].Nums)
                {
                    if (this.mNameLabel != null)
                    {
                        this.mNameLabel.text = this.mListMilitaryGeneralData[i].Name;
                    }

                    //道具个数
                    if (this.mPropsNums != null && this.mListMilitaryGeneralData[i].Nums > 1)
                    {
                        this.mPropsNums.gameObject.SetActive(true);

                        this.mPropsNums.text = this.mListMilitaryGeneralData[i].Nums.ToString();
                    }

                    //设置货币
                    if (this.mPublicRewardData[index].Typ == 1)
                    {
                        //魂玉
                        if (this.mSoulOfJade != null)
                        {
                            HRSceneManager.GetInstance().SetUISpriteName(mSoulOfJade, "label_201_1");
                        }
                        if (this.mSoulOfJadeNums != null)
                        {
                            this.mSoulOfJadeNums.text = this.mListMilitaryGeneralData[i].Jade.ToString();
                        }
                        // Encodes type 1 and the jade price into the button name, which
                        // OnClickPanelButton reads back.
                        this.mBtnBuyTo.name = "BtnBuyTo_1_" + this.mListMilitaryGeneralData[i].Jade;
                    }
                    else if (this.mPublicRewardData[index].Typ == 2)
                    {
                        //金币
                        if (this.mSoulOfJade != null)
                        {
                            HRSceneManager.GetInstance().SetUISpriteName(mSoulOfJade, "btn_220_n");
                        }
                        if (this.mSoulOfJadeNums != null)
                        {
                            this.mSoulOfJadeNums.text = this.mListMilitaryGeneralData[i].RoleMoney.ToString();
                        }
                        // Type 2 encodes the gold price the same way; any other Typ leaves the
                        // name and price display unchanged.
                        this.mBtnBuyTo.name = "BtnBuyTo_2_" + this.mListMilitaryGeneralData[i].RoleMoney;
                    }

                    // Ids from 22000 to 22999 show the extra icon.
                    if (this.mListMilitaryGeneralData[i].Id >= 22000 && this.mListMilitaryGeneralData[i].Id <= 22999)
                    {
                        this.mICON.SetActive(true);
                    }
                    else
                    {
                        this.mICON.SetActive(false);
                    }

                    // Any BuyNum above 0 disables the button and replaces the price with a
                    // localized label.
                    if (this.mPublicRewardData[index].BuyNum > 0)
                    {
                        JALTENORImageButton pbtn = mBtnBuyTo.GetComponent<JALTENORImageButton>();

                        pbtn.currentType = JALTENORImageButton.BTNTYPE.Disabled;

                        pbtn.label.text = PLocalization.Localize("UIMySteryShopLabel1GoldTags");

                        this.mSoulOfJade.gameObject.SetActive(false);

                        this.mLabel.gameObject.SetActive(true);
                        this.mLabel.text = PLocalization.Localize("UIMySteryShopLabel1GoldTags");
                    }

                    TIPSTYPE TipsType = HRLogicTips.GetInstance().GetTipsTypeforID(this.mPublicRewardData[index].Id);
                    // Quality comes from a different field per reward kind: Quality for props,
                    // Star for generals, EquipSTARlEVEL for equipment, and 4 for anything else.
                    int quality;
                    if (TipsType == TIPSTYPE.Props)
                    {
                        PropsData csv = HRXmlProps.GetInstance().GetPropsDataForID(this.mPublicRewardData[index].Id);
                        quality = csv.Quality;
                    }
                    else if (TipsType == TIPSTYPE.Generals)
                    {
                        MilitaryGeneralData csv = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(this.mPublicRewardData[index].Id);
                        quality = csv.Star;
                    }
                    else if (TipsType == TIPSTYPE.Equipment)
                    {
                        EquipmentData csv = HRXmlEquipment.GetInstance().GetEquipmentDataforID(this.mPublicRewardData[index].Id);
                        quality = csv.EquipSTARlEVEL;
                    }
                    else
                    {
                        quality = 4;
                    }
                    HRSceneManager.GetInstance().SetPublicLabelColor(mNameLabel, quality);                    
                    if( mSpriteGoods != null && mSpriteGoodsCase != null )
                    {
                        // The frame image id is looked up from the entry's ImgId as a prop icon.
                        int minImageId = HRLogicTips.GetInstance().GetPropsImageIDForID(this.mListMilitaryGeneralData[i].ImgId, MakeAssetType.PropIcon);
                        HRSceneManager.GetInstance().SetPublicIconImage(this.mListMilitaryGeneralData[i].ImgId, mSpriteGoods, minImageId, mSpriteGoodsCase, quality, true);
                    }

                    break;
                }
            }
        }
    }
}
