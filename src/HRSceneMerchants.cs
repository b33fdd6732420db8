/*
 * Shows the result of a shop recruitment draw and lets the player draw again or leave. Server
 * replies arrive as notifications under names registered in OnInitScenePath; each handler sets
 * IsOnce and sometimes ReuitrType, then calls FindChirndre, which rebinds the widgets by name and
 * passes control to InItData. InItData builds either the single-card panel (InitOnce, then
 * ShowGvide) or the ten-card grid, whose cards start at near-zero scale and are animated later by
 * CardPostion, AddListData and RotationGameobject. Button clicks pass through DealClickUIButton,
 * which sends the next recruit request together with the name of the reply message to handle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;
using PublicClass;

public class HRSceneMerchants : GTScene
{
    /// <summary>
    /// Container of the single-draw result; InItData hides it only in the ten-draw path, and
    /// CardShow is what activates it and resets its scale to 1.
    /// </summary>
    protected GameObject mPanelOnce;
    /// <summary>
    /// Container of the ten-card grid; InItData turns it on for a ten-draw and off for a single
    /// draw.
    /// </summary>
    protected GameObject mPanelTen;

    //单抽
    protected UILabel mLabelName;
    /// <summary>
    /// Card art of a single-draw result; its parent's name is overwritten with the general's id in
    /// InitOnce so that a click on it can recover that id.
    /// </summary>
    protected UITexture mTextureRole;
    /// <summary>
    /// The five star sprites below are switched on cumulatively by InitOnce from the general's Star
    /// value, so a 3-star general shows stars 1 to 3.
    /// </summary>
    protected UISprite mSpriteStars;
    protected UISprite mSpriteStars2;
    protected UISprite mSpriteStars3;
    protected UISprite mSpriteStars4;
    protected UISprite mSpriteQuality;
    protected UISprite mSpriteStars5;
    protected UISprite mSpriteCamp;


    protected GameObject mBtnGeneral;
    protected GameObject mBtnGod;
    protected GameObject mBtnClose;
    protected UILabel mLableToken;
    protected UISprite mSpriteGod;
    protected UISprite mSpriteGod1;
    protected UILabel mLableGod1;
    protected UILabel mLableGod2;
    protected UILabel mLabelNum;

    /// <summary>
    /// General shown by the single-draw panel; FindChirndre replaces it with the shop's recruit
    /// data each time a reply is handled.
    /// </summary>
    protected PublicClass.MilitaryGeneralData mGeneralData = new PublicClass.MilitaryGeneralData();

    protected PublicClass.MilitaryGeneralData mGeneralDatass;

    /// <summary>
    /// Ids of the ten drawn generals, read by index in the same order the card components are found
    /// under this scene.
    /// </summary>
    protected List<int> mGeneralIDList = new List<int>();
    /// <summary>
    /// Only the five-star cards of a ten-draw; its Count selects the layout in AddListData and the
    /// cards are moved and spun there.
    /// </summary>
    protected List<GameObject> list = new List<GameObject>();


    /// <summary>
    /// All cards of a ten-draw in hierarchy order; the fixed grid in InItData indexes it 0 to 9, so
    /// it needs at least ten entries.
    /// </summary>
    protected List<GameObject> mlistGenter = new List<GameObject>();
    /// <summary>
    /// True shows the single-draw panel, false the ten-card grid; set by the reply handlers before
    /// FindChirndre runs.
    /// </summary>
    public bool IsOnce = false;
    /// <summary>
    /// Chooses what BtnClose does: 0 returns to the shop scene, any other value destroys this scene
    /// and any HRSceneGetEffect scene.
    /// </summary>
    public int mBagtype;

    protected UISprite mSpriteGen;
    protected UILabel mLabelMomentGod;
    protected UISprite mSpriteMomentGod;
    protected GameObject mPanelBack;
    protected UISprite mSpriteGet;
    /// <summary>
    /// Stays true after the first ShowGvide on this instance, so the novice guide on the close
    /// button is shown at most once per scene instance.
    /// </summary>
    private bool mDealNoviceGuideFlag = false;
    protected bool BOL = true;
    /// <summary>
    /// Selects the single-draw layout in InitOnce and the recruit kind BtnGeneral sends: 1 and 2
    /// reuse the same recruit mode, any other value sends kind 3; ReturnMerchant sets it to 3.
    /// </summary>
    public int ReuitrType = 0;
    #region base method

    protected override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// Stops this scene's coroutines so delayed card animations and panel toggles do not run after
    /// teardown.
    /// </summary>
    protected override void OnOnDestroy()
    {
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

    /// <summary>
    /// Every button click reaches here through the listeners attached in OnInitSceneData; the base
    /// handling runs before the scene's own dispatch.
    /// </summary>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    /// <summary>
    /// Registers the notification names in the same step that sets the prefab path, so handlers are
    /// in place before any recruit reply arrives.
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Shop/PanelShopGeneralWill.prefab");
        RegisterMessage();
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Marks message data as complete immediately; this scene waits on no data before building
        // its UI.
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // The null check covers only listener wiring; FindChirndre below still reads mUI and needs
        // the prefab instance to exist.
        if (mUI != null)
        {
            // The true argument includes inactive children, so buttons inside hidden panels also
            // receive click listeners.
            BoxCollider[] mColliderArray = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider collider in mColliderArray)
            {
                UIEventListener.Get(collider.gameObject).onClick = ClickUIButton;
            }
        }

        // Binds widgets and builds the initial panel from whatever IsOnce and ReuitrType were set
        // to before the scene was initialised.
        FindChirndre();
    }
    #endregion




    /// <summary>
    /// Each notification name matches a method of this class below; the names are also handed to
    /// HRLogicShop and HRLogicCombat as reply targets.
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "GetShowScene");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMerchants");
        NotificationCenter.DefaultCenter().AddObserver(this, "GetShowScene1");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMerchant");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMerchantss");
    }

    /// <summary>
    /// Called by name after the ten-draw get effect (see ReturnMerchants) to start the staged
    /// reveal of the ten cards.
    /// </summary>
    private void GetShowScene()
    {
        StartCoroutine(CardPostion(mlistGenter));
    }

    private void GetShowScene1()
    {
        StartCoroutine(CardShow());
    }

    /// <summary>
    /// Reply to a ten-draw. The waiting overlay is dismissed before the result check, so it also
    /// goes away when the draw fails; on success the get effect is played and the grid is rebuilt
    /// with IsOnce false.
    /// </summary>
    private void ReturnMerchants(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData data = (ResultData)ev.data;
        if (data.Result == 0)
        {
            HRLogicCombat.GetInstance().ShowGetEffect(4, "GetShowScene");
            IsOnce = false;
            FindChirndre();
        }
    }

    /// <summary>
    /// Reply to a kind-3 single draw. CardShow waits 0.1 s before touching the panel, so
    /// FindChirndre below has already rebuilt it by the time the panel is activated.
    /// </summary>
    private void ReturnMerchant(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData data = (ResultData)ev.data;
        if (data.Result == 0)
        {
            StartCoroutine(CardShow());
            IsOnce = true;
            ReuitrType = 3;
            FindChirndre();
        }
    }

    /// <summary>
    /// Reply to kind 1 or 2 single draws; ReuitrType is left unchanged so the same layout and
    /// request kind repeat. The bag notification is posted whether or not the draw succeeded.
    /// </summary>
    private void ReturnMerchantss(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData data = (ResultData)ev.data;
        if (data.Result == 0)
        {
            IsOnce = true;
            FindChirndre();
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnBagUseGoodsPush2");
    }

    /// <summary>
    /// Scans the whole prefab, inactive objects included, by exact object name; if several objects
    /// share a name the last one found wins. It runs again on every successful reply, so it also
    /// acts as the scene refresh.
    /// </summary>
    private void FindChirndre()
    {
        Transform[] mTransformList = mUI.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in mTransformList)
        {
            if (t.name == "PanelOnce")
            {
                mPanelOnce = t.gameObject;
            }
            else if (t.name == "PanelTen")
            {
                mPanelTen = t.gameObject;
            }
            else if (t.name == "PanelBack")
            {
                mPanelBack = t.gameObject;
            }
            else if (t.name == "BtnClose")
            {
                mBtnClose = t.gameObject;
            }
            else if (t.name == "BtnGeneral")
            {
                mBtnGeneral = t.gameObject;
            }
            else if (t.name == "BtnGod")
            {
                mBtnGod = t.gameObject;
            }
            else if (t.name == "LabelToken")
            {
                mLableToken = t.GetComponent<UILabel>();
            }
            else if (t.name == "LabelGod280")
            {
                mLableGod1 = t.GetComponent<UILabel>();
            }
            else if (t.name == "LabelGod2680")
            {
                mLableGod2 = t.GetComponent<UILabel>();
            }
            else if (t.name == "SpriteGod1")
            {
                mSpriteGod = t.GetComponent<UISprite>();
            }


            else if (t.name == "SpriteGod2")
            {
                mSpriteGod1 = t.GetComponent<UISprite>();
            }

            else if (t.name == "LabelNum")
            {
                mLabelNum = t.GetComponent<UILabel>();
            }
            else if (t.name == "SpriteGen")
            {
                mSpriteGen = t.GetComponent<UISprite>();
            }
            else if (t.name == "LabelMomentGod")
            {
                mLabelMomentGod = t.GetComponent<UILabel>();
            }
            else if (t.name == "SpriteMomentGod")
            {
                mSpriteMomentGod = t.GetComponent<UISprite>();
            }
        }
        // Needs mLabelMomentGod, which must have been found in the scan above.
        ReFashGOD();
        mGeneralData = HRLogicShop.GetInstance().GetRecruitGeneralData;
        // The token label and back panel start hidden; InitOnce shows the token label for
        // ReuitrType 2, and ShowGvide or CardPostion show the back panel after a delay.
        mLableToken.enabled = false;
        mPanelBack.SetActive(false);
        InItData();
    }

    /// <summary>
    /// Builds either the single-draw view or the ten-card grid depending on IsOnce.
    /// </summary>
    private void InItData()
    {
        if (IsOnce)
        {

            mPanelTen.SetActive(false);

            // Star, art, quality, camp and name widgets are looked up only inside mPanelOnce, so
            // same-named objects in the ten-card panel are not picked up.
            Transform[] mTransformList = mPanelOnce.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in mTransformList)
            {
                if (t.name == "LabelName")
                {
                    mLabelName = t.GetComponent<UILabel>();
                }
                else if (t.name == "TextureRole")
                {
                    mTextureRole = t.GetComponent<UITexture>();
                }
                else if (t.name == "SpriteStar1")
                {
                    mSpriteStars = t.GetComponent<UISprite>();
                }
                else if (t.name == "SpriteStar2")
                {
                    mSpriteStars2 = t.GetComponent<UISprite>();
                }
                else if (t.name == "SpriteStar3")
                {
                    mSpriteStars3 = t.GetComponent<UISprite>();
                }
                else if (t.name == "SpriteStar4")
                {
                    mSpriteStars4 = t.GetComponent<UISprite>();
                }
                else if (t.name == "SpriteStar5")
                {
                    mSpriteStars5 = t.GetComponent<UISprite>();
                }
                else if (t.name == "SpriteQ1")
                {
                    mSpriteQuality = t.GetComponent<UISprite>();
                }
                else if (t.name == "SpriteC1")
                {
                    mSpriteCamp = t.GetComponent<UISprite>();
                }
                else if (t.name == "SpriteGet")
                {
                    mSpriteGet = t.GetComponent<UISprite>();
                }
            }
            // InitOnce fills the widgets found above, then ShowGvide reveals the back panel after
            // a delay.
            InitOnce();
            StartCoroutine(ShowGvide());
        }
        else
        {
            mGeneralIDList = HRLogicShop.GetInstance().GetGodIDList;
            mPanelOnce.SetActive(false);
            mPanelTen.SetActive(true);
            int T = 0;
            mlistGenter.Clear();
            list.Clear();
            // Searches under this scene, including inactive objects, and gives each card the id at
            // the same index; mGeneralIDList must hold at least as many ids as there are cards.
            SelfRecruitGeneral[] mCardArray = this.GetComponentsInChildren<SelfRecruitGeneral>(true);
            foreach (SelfRecruitGeneral card in mCardArray)
            {
                card.GeneraID = mGeneralIDList[T];
                card.InitData();
                T = T + 1;
                // Five-star cards are also collected separately for the second animation stage in
                // AddListData.
                if (card.mGeneralData.Star == 5)
                {
                    list.Add(card.gameObject);
                }
                mlistGenter.Add(card.gameObject);
            }
            // Places cards in two rows of five at x -260 to 260 in steps of 130, the upper row at
            // y 410 and the lower at 235, and shrinks each to 0.001 so CardPostion can pop them in
            // one by one.
            for (int i = 0; i < mlistGenter.Count; i++)
            {
                mlistGenter[0].transform.localPosition = new Vector3(-260, 410, 0);
                mlistGenter[1].transform.localPosition = new Vector3(-130, 410, 0);
                mlistGenter[2].transform.localPosition = new Vector3(0, 410, 0);
                mlistGenter[3].transform.localPosition = new Vector3(130, 410, 0);
                mlistGenter[4].transform.localPosition = new Vector3(260, 410, 0);

                mlistGenter[5].transform.localPosition = new Vector3(-260, 235, 0);
                mlistGenter[6].transform.localPosition = new Vector3(-130, 235, 0);
                mlistGenter[7].transform.localPosition = new Vector3(0, 235, 0);
                mlistGenter[8].transform.localPosition = new Vector3(130, 235, 0);
                mlistGenter[9].transform.localPosition = new Vector3(260, 235, 0);

                mlistGenter[i].transform.localScale = new Vector3(0.001f, 0.001f, 1);
            }
            mSpriteGen.enabled = true;
            // Remaining draws counted against 9; for example with GetGodTimes at 6 the prompt
            // shows 3. When it equals 9 the other prompt, which takes no number, is used.
            int times = 9 - HRLogicShop.GetInstance().GetGodTimes;
            if (HRLogicShop.GetInstance().GetGodTimes != 9)
            {
                mLabelNum.text = PLocalization.Localize("UIShopGodLabelPrompt1").Replace("{0}", times.ToString());
                mSpriteGen.transform.localPosition = new Vector3(171f, -334f, 0f);
            }
            else
            {
                mLabelNum.text = PLocalization.Localize("UIShopGodLabelPrompt2");
                mSpriteGen.transform.localPosition = new Vector3(171f, -334f, 0f);
            }
        }
    }

    /// <summary>
    /// Reveals the back panel and enables the close button after a delay: 1.2 s and the novice
    /// guide 1030 anchored on the close button the first time, 0.2 s without the guide afterwards.
    /// The waiting overlay is dismissed in both branches.
    /// </summary>
    IEnumerator ShowGvide()
    {
        if (mDealNoviceGuideFlag)
        {
            yield return new WaitForSeconds(0.2f);
            mPanelBack.SetActive(true);
            mBtnClose.GetComponent<BoxCollider>().enabled = true;
            HRSceneManager.GetInstance().ShowWaitingScene(false);
        }
        else
        {
            yield return new WaitForSeconds(1.2f);
            mDealNoviceGuideFlag = true;
            mPanelBack.SetActive(true);
            mBtnClose.GetComponent<BoxCollider>().enabled = true;
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1030, mBtnClose.transform, mBtnClose.GetComponent<BoxCollider>().size);
            HRSceneManager.GetInstance().ShowWaitingScene(false);
        }
    }
    /// <summary>
    /// Chooses target positions and scales for the five-star cards by how many there are: 7 to 10
    /// fill two rows of five at scale 0.75, 4 to 6 use two rows at scale 1, 3 a triangle, 2 a pair
    /// at 1.25 and 1 the centre at 1.5. With no five-star card nothing moves; layouts exist only
    /// for counts 1 to 10.
    /// </summary>
    void AddListData()
    {

        // Entries are stored as Vector2, so only the x and y of the Vector3 values added below are
        // kept; the conversion back to Vector3 at the call gives z of 0.
        List<Vector2> lista = new List<Vector2>();
        lista.Clear();
        List<Vector2> listb = new List<Vector2>();
        listb.Clear();
        if (list.Count == 10)
        {

            Vector3 a1 = new Vector3(-257, 121, 0);
            Vector3 a2 = new Vector3(-110, 121, 0);
            Vector3 a3 = new Vector3(41, 121, 0);
            Vector3 a4 = new Vector3(192, 121, 0);
            Vector3 a5 = new Vector3(337, 121, 0);

            Vector3 a6 = new Vector3(-257, -53, 0);
            Vector3 a7 = new Vector3(-110, -53, 0);
            Vector3 a8 = new Vector3(41, -53, 0);
            Vector3 a9 = new Vector3(192, -53, 0);
            Vector3 a10 = new Vector3(337, -53, 0);

            lista.Add(a1);
            lista.Add(a2);
            lista.Add(a3);
            lista.Add(a4);
            lista.Add(a5);
            lista.Add(a6);
            lista.Add(a7);
            lista.Add(a8);
            lista.Add(a9);
            lista.Add(a10);

            Vector3 b1 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b2 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b3 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b4 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b5 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b6 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b7 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b8 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b9 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b10 = new Vector3(0.75f, 0.75f, 0.75f);

            listb.Add(b1);
            listb.Add(b2);
            listb.Add(b3);
            listb.Add(b4);
            listb.Add(b5);
            listb.Add(b6);
            listb.Add(b7);
            listb.Add(b8);
            listb.Add(b9);
            listb.Add(b10);


        }
        else if (list.Count == 9)
        {
            Vector3 a1 = new Vector3(-257, 121, 0);
            Vector3 a2 = new Vector3(-110, 121, 0);
            Vector3 a3 = new Vector3(41, 121, 0);
            Vector3 a4 = new Vector3(192, 121, 0);
            Vector3 a5 = new Vector3(337, 121, 0);

            Vector3 a6 = new Vector3(-257, -53, 0);
            Vector3 a7 = new Vector3(-110, -53, 0);
            Vector3 a8 = new Vector3(41, -53, 0);
            Vector3 a9 = new Vector3(192, -53, 0);


            lista.Add(a1);
            lista.Add(a2);
            lista.Add(a3);
            lista.Add(a4);
            lista.Add(a5);
            lista.Add(a6);
            lista.Add(a7);
            lista.Add(a8);
            lista.Add(a9);


            Vector3 b1 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b2 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b3 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b4 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b5 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b6 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b7 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b8 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b9 = new Vector3(0.75f, 0.75f, 0.75f);

            listb.Add(b1);
            listb.Add(b2);
            listb.Add(b3);
            listb.Add(b4);
            listb.Add(b5);
            listb.Add(b6);
            listb.Add(b7);
            listb.Add(b8);
            listb.Add(b9);
        }
        else if (list.Count == 8)
        {
            Vector3 a1 = new Vector3(-257, 121, 0);
            Vector3 a2 = new Vector3(-110, 121, 0);
            Vector3 a3 = new Vector3(41, 121, 0);
            Vector3 a4 = new Vector3(192, 121, 0);
            Vector3 a5 = new Vector3(337, 121, 0);

            Vector3 a6 = new Vector3(-257, -53, 0);
            Vector3 a7 = new Vector3(-110, -53, 0);
            Vector3 a8 = new Vector3(41, -53, 0);

            lista.Add(a1);
            lista.Add(a2);
            lista.Add(a3);
            lista.Add(a4);
            lista.Add(a5);
            lista.Add(a6);
            lista.Add(a7);
            lista.Add(a8);

            Vector3 b1 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b2 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b3 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b4 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b5 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b6 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b7 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b8 = new Vector3(0.75f, 0.75f, 0.75f);

            listb.Add(b1);
            listb.Add(b2);
            listb.Add(b3);
            listb.Add(b4);
            listb.Add(b5);
            listb.Add(b6);
            listb.Add(b7);
            listb.Add(b8);
        }
        else if (list.Count == 7)
        {
            Vector3 a1 = new Vector3(-257, 121, 0);
            Vector3 a2 = new Vector3(-110, 121, 0);
            Vector3 a3 = new Vector3(41, 121, 0);
            Vector3 a4 = new Vector3(192, 121, 0);
            Vector3 a5 = new Vector3(337, 121, 0);

            Vector3 a6 = new Vector3(-257, -53, 0);
            Vector3 a7 = new Vector3(-110, -53, 0);

            lista.Add(a1);
            lista.Add(a2);
            lista.Add(a3);
            lista.Add(a4);
            lista.Add(a5);
            lista.Add(a6);
            lista.Add(a7);

            Vector3 b1 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b2 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b3 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b4 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b5 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b6 = new Vector3(0.75f, 0.75f, 0.75f);
            Vector3 b7 = new Vector3(0.75f, 0.75f, 0.75f);

            listb.Add(b1);
            listb.Add(b2);
            listb.Add(b3);
            listb.Add(b4);
            listb.Add(b5);
            listb.Add(b6);
            listb.Add(b7);
        }
        else if (list.Count == 6)
        {
            Vector3 a1 = new Vector3(-200, 155, 0);
            Vector3 a2 = new Vector3(0, 155, 0);
            Vector3 a3 = new Vector3(200, 155, 0);

            Vector3 a4 = new Vector3(-200, -100, 0);
            Vector3 a5 = new Vector3(0, -100, 0);
            Vector3 a6 = new Vector3(200, -100, 0);

            lista.Add(a1);
            lista.Add(a2);
            lista.Add(a3);
            lista.Add(a4);
            lista.Add(a5);
            lista.Add(a6);

            Vector3 b1 = new Vector3(1f, 1f, 1);
            Vector3 b2 = new Vector3(1f, 1f, 1);
            Vector3 b3 = new Vector3(1f, 1f, 1);
            Vector3 b4 = new Vector3(1f, 1f, 1);
            Vector3 b5 = new Vector3(1f, 1f, 1);
            Vector3 b6 = new Vector3(1f, 1f, 1);

            listb.Add(b1);
            listb.Add(b2);
            listb.Add(b3);
            listb.Add(b4);
            listb.Add(b5);
            listb.Add(b6);
        }
        else if (list.Count == 5)
        {
            Vector3 a1 = new Vector3(-100, 155, 0);
            Vector3 a2 = new Vector3(100, 155, 0);

            Vector3 a3 = new Vector3(-200, -100, 0);
            Vector3 a4 = new Vector3(0, -100, 0);
            Vector3 a5 = new Vector3(200, -100, 0);
            lista.Add(a1);
            lista.Add(a2);
            lista.Add(a3);
            lista.Add(a4);
            lista.Add(a5);

            Vector3 b1 = new Vector3(1f, 1f, 1);
            Vector3 b2 = new Vector3(1f, 1f, 1);
            Vector3 b3 = new Vector3(1f, 1f, 1);
            Vector3 b4 = new Vector3(1f, 1f, 1);
            Vector3 b5 = new Vector3(1f, 1f, 1);

            listb.Add(b1);
            listb.Add(b2);
            listb.Add(b3);
            listb.Add(b4);
            listb.Add(b5);
        }
        else if (list.Count == 4)
        {
            Vector3 a1 = new Vector3(-100, 155, 0);
            Vector3 a2 = new Vector3(100, 155, 0);

            Vector3 a3 = new Vector3(-100, -100, 0);
            Vector3 a4 = new Vector3(100, -100, 0);
            lista.Add(a1);
            lista.Add(a2);
            lista.Add(a3);
            lista.Add(a4);

            Vector3 b1 = new Vector3(1f, 1f, 1);
            Vector3 b2 = new Vector3(1f, 1f, 1);
            Vector3 b3 = new Vector3(1f, 1f, 1);
            Vector3 b4 = new Vector3(1f, 1f, 1);

            listb.Add(b1);
            listb.Add(b2);
            listb.Add(b3);
            listb.Add(b4);
        }
        else if (list.Count == 3)
        {
            // Three cards form a triangle: one at (0, 50) above two at (-180, -180) and (180,
            // -180).
            Vector3 a1 = new Vector3(0, 50, 0);
            Vector3 a2 = new Vector3(-180, -180, 0);
            Vector3 a3 = new Vector3(180, -180, 0);
            lista.Add(a1);
            lista.Add(a2);
            lista.Add(a3);

            Vector3 b1 = new Vector3(1f, 1f, 1f);
            Vector3 b2 = new Vector3(1f, 1f, 1f);
            Vector3 b3 = new Vector3(1f, 1f, 1f);

            listb.Add(b1);
            listb.Add(b2);
            listb.Add(b3);
        }
        else if (list.Count == 2)
        {
            Vector3 a1 = new Vector3(150, -100, 0);
            Vector3 a2 = new Vector3(-150, -100, 0);
            lista.Add(a1);
            lista.Add(a2);

            Vector3 b1 = new Vector3(1.25f, 1.25f, 1.25f);
            Vector3 b2 = new Vector3(1.25f, 1.25f, 1.25f);

            listb.Add(b1);
            listb.Add(b2);
        }
        else if (list.Count == 1)
        {
            Vector3 a1 = new Vector3(0, 0, 0);
            lista.Add(a1);

            Vector3 b1 = new Vector3(1.5f, 1.5f, 1.5f);
            listb.Add(b1);
        }
        // Starts are staggered by 0.2 s per card, so with three five-star cards the tweens begin
        // at 0, 0.2 and 0.4 s.
        for (int j = 0; j < list.Count; j++)
        {
            StartCoroutine(RotationGameobject(list[j], listb[j], lista[j], 0.2f * j, list.Count));
        }
    }

    /// <summary>
    /// After the delay, moves, spins once round z and rescales obj over 0.5 s. Existing tween
    /// components are reused and only missing ones are added, and each starts from the object's
    /// current position and scale, so repeated draws do not stack tweens.
    /// </summary>
    IEnumerator RotationGameobject(GameObject obj, Vector3 scale, Vector3 pos, float time, int count)
    {
        yield return new WaitForSeconds(time);
        TweenPosition pos1 = obj.GetComponent<TweenPosition>();
        if (pos1 == null)
        {
            pos1 = obj.AddComponent<TweenPosition>();
        }
        pos1.from = obj.transform.localPosition;
        pos1.to = pos;
        pos1.duration = 0.5f;
        pos1.ResetToBeginning();
        pos1.Play(true);

        TweenRotation rotation = obj.GetComponent<TweenRotation>();
        if (rotation == null)
        {
            rotation = obj.AddComponent<TweenRotation>();
        }
        rotation.from = new Vector3(0, 0, 0);
        rotation.to = new Vector3(0, 0, 360);
        rotation.duration = 0.5f;
        rotation.ResetToBeginning();
        rotation.Play(true);

        TweenScale scales = obj.GetComponent<TweenScale>();
        if (scales == null)
        {
            scales = obj.AddComponent<TweenScale>();
        }
        scales.from = obj.transform.localScale;
        scales.to = scale;
        scales.duration = 0.5f;
        scales.ResetToBeginning();
        scales.Play(true);

    }

    /// <summary>
    /// Staged reveal of the ten-card grid: waits 0.5 s, then sets one card to scale 0.75 every 0.1
    /// s, then rearranges the five-star cards, then shows the back panel 1 s later. With ten cards
    /// the back panel appears about 2.5 s after the start.
    /// </summary>
    IEnumerator CardPostion(List<GameObject> list)
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < list.Count; i++)
        {
            yield return new WaitForSeconds(0.1f);
            list[i].transform.localScale = new Vector3(0.75f, 0.75f, 1);
        }
        AddListData();
        yield return new WaitForSeconds(1f);
        mPanelBack.SetActive(true);
        HRSceneManager.GetInstance().ShowWaitingScene(false, false);
    }
    /// <summary>
    /// Writes the player's current Gold into the localized label, replacing its {0} placeholder.
    /// </summary>
    private void ReFashGOD()
    {  

        int mGods = HRLogicRole.GetInstance().GetMainRoleData().Gold;
        mLabelMomentGod.text = PLocalization.Localize("UIDailyTasksLable31").Replace("{0}", mGods.ToString());
        
    }
    void InitOnce()
    {
        // Falls back to the shop's recruit data only when the current value is null and the shop
        // has some.
        if (mGeneralData == null && HRLogicShop.GetInstance().GetRecruitGeneralData != null)
        {
            mGeneralData = HRLogicShop.GetInstance().GetRecruitGeneralData;
        }
        // Layout per ReuitrType: 1 hides the ten-draw button and shows a single cost label, 2
        // hides the cost widgets and shows the token label, 3 lines up all three buttons at y
        // -448. Any other value leaves the layout as the prefab set it.
        if (ReuitrType == 1)
        {
            mBtnGod.SetActive(false);
            mLabelNum.enabled = false;
            mSpriteGen.enabled = false;
            mBtnGeneral.transform.localPosition = new Vector3(160f, -335f, 0f);
            mBtnClose.transform.localPosition = new Vector3(-160f, -335f, 0f);
            mSpriteGod.enabled = false;
            mSpriteGod1.transform.localPosition = new Vector3(116f, -270f, 0f);
            mLableGod1.transform.localPosition = new Vector3(187f, -270f, 0f);
            mLableGod1.text = "80";
            mLableGod2.enabled = false;
            mSpriteMomentGod.transform.localPosition = new Vector3(-147f, -279f, 0f);
            mLabelMomentGod.transform.localPosition = new Vector3(-225f, -279f, 0f);
        }
        else if (ReuitrType == 2)
        {
            mBtnGod.SetActive(false);
            mLabelNum.enabled = false;
            mSpriteGen.enabled = false;
            mBtnGeneral.transform.localPosition = new Vector3(160f, -335f, 0f);
            mBtnClose.transform.localPosition = new Vector3(-160f, -335f, 0f);
            mSpriteGod.enabled = false;
            mSpriteGod1.enabled = false;
            mLableGod1.enabled = false;
            mLableGod2.enabled = false;
            mLableToken.enabled = true;
            mSpriteMomentGod.enabled = false;
            mLabelMomentGod.enabled = false;
        }
        else if (ReuitrType == 3)
        {
            mBtnGod.SetActive(true);
            mBtnGeneral.SetActive(true);
            mBtnClose.SetActive(true);
            mSpriteGen.enabled = true;
            // Same remaining-draw count as in the ten-draw branch of InItData; here the marker
            // sprite moves to x 101 when the count is used up.
            int times = 9 - HRLogicShop.GetInstance().GetGodTimes;
            if (HRLogicShop.GetInstance().GetGodTimes != 9)
            {
                mLabelNum.text = PLocalization.Localize("UIShopGodLabelPrompt1").Replace("{0}", times.ToString());
                mSpriteGen.transform.localPosition = new Vector3(171f, -334f, 0f);
            }
            else
            {
                mLabelNum.text = PLocalization.Localize("UIShopGodLabelPrompt2");
                mSpriteGen.transform.localPosition = new Vector3(101f, -334f, 0f);
            }
            mBtnGod.transform.localPosition = new Vector3(220f, -448f, 0f);
            mBtnGeneral.transform.localPosition = new Vector3(0f, -448f, 0f);
            mBtnClose.transform.localPosition = new Vector3(-220f, -448f, 0f);
        }

        // Stars are enabled cumulatively; a Star value outside 1 to 5 leaves the star sprites as
        // they were.
        switch (mGeneralData.Star)
        {
            case 1:
                mSpriteStars.enabled = true;
                mSpriteStars2.enabled = false;
                mSpriteStars3.enabled = false;
                mSpriteStars4.enabled = false;
                mSpriteStars5.enabled = false;
                break;
            case 2:
                mSpriteStars.enabled = true;
                mSpriteStars2.enabled = true;
                mSpriteStars3.enabled = false;
                mSpriteStars4.enabled = false;
                mSpriteStars5.enabled = false;
                break;
            case 3:
                mSpriteStars.enabled = true;
                mSpriteStars2.enabled = true;
                mSpriteStars3.enabled = true;
                mSpriteStars4.enabled = false;
                mSpriteStars5.enabled = false;
                break;
            case 4:
                mSpriteStars.enabled = true;
                mSpriteStars2.enabled = true;
                mSpriteStars3.enabled = true;
                mSpriteStars4.enabled = true;
                mSpriteStars5.enabled = false;
                break;
            case 5:
                mSpriteStars.enabled = true;
                mSpriteStars2.enabled = true;
                mSpriteStars3.enabled = true;
                mSpriteStars4.enabled = true;
                mSpriteStars5.enabled = true;
                break;
        }

        mLabelName.text = mGeneralData.Name;
        // Stores the general's id in the art's parent name so a TextureRole click in
        // DealClickUIButton can parse it back.
        mTextureRole.transform.parent.name = mGeneralData.GeneralId.ToString();
        HRSceneManager.GetInstance().SetEquipCardPanel(mSpriteQuality, mGeneralData.Quality);
        HRSceneManager.GetInstance().SetPublicCampType(mSpriteCamp, mGeneralData.Camp);
        HRSceneManager.GetInstance().SetPublicCardImage(mTextureRole, mGeneralData.CardImageID);
    }

    /// <summary>
    /// Activates the single-draw panel after a 0.1 s delay and resets its scale to 1, so it appears
    /// after the synchronous rebuild by FindChirndre.
    /// </summary>
    IEnumerator CardShow()
    {
        yield return new WaitForSeconds(0.1f);
        mPanelOnce.SetActive(true);
        mPanelOnce.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Dispatches by the clicked object's name; objects with other names are ignored.
    /// </summary>
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (clickBtn.name.Equals("BtnClose"))
        {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            // mBagtype 0 asks the shop list to refresh and returns to the shop scene; otherwise
            // the get-effect scene, if present, and this scene are destroyed.
            if (mBagtype == 0)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "RefreshList");
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneShop), PANELTYPE.PanelBoxNoEffect, true);
            }
            else
            {
                GTScene mGTScene1 = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneGetEffect));
                if (mGTScene1 != null)
                {
                    GameObject.Destroy(mGTScene1.gameObject);
                }
                GTSceneManager.GetInstance().DestoryScene(this);
            }



        }
        else if (clickBtn.name.Equals("BtnGeneral"))
        {
            // The gold label is refreshed before the request, so it shows the balance from before
            // this draw until the reply rebuilds the scene.
            ReFashGOD();
            // ReuitrType 1 sends recruit kind 2 and ReuitrType 2 sends kind 1, both answered by
            // ReturnMerchantss; anything else sends kind 3, answered by ReturnMerchant.
            if (ReuitrType == 1)
            {
                HRLogicShop.GetInstance().ShopRecruit(2, "ReturnMerchantss");
            }
            else if (ReuitrType == 2)
            {
                HRLogicShop.GetInstance().ShopRecruit(1, "ReturnMerchantss");
            }
            else
            {
                HRLogicShop.GetInstance().ShopRecruit(3, "ReturnMerchant");
            }
            
        }
        else if (clickBtn.name.Equals("BtnGod"))
        {
            ReFashGOD();
            // Ten-draw request; its reply ReturnMerchants switches the scene to the ten-card grid.
            HRLogicShop.GetInstance().SendShopRecruitTen("ReturnMerchants");
        }
        else if (clickBtn.name.Equals("TextureRole"))
        {
            int generalID = 0;
            // Reads back the id stored by InitOnce; if the parent name does not parse, generalID
            // stays 0 and the tips open with that.
            int.TryParse(clickBtn.transform.parent.name, out generalID);
            HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Home, generalID, 1);
        }

    }

}
