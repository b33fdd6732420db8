/*
 * Shows the shop's preview panel, a scrollable grid of generals that the player can switch between
 * three lists with tab buttons. OnInitScenePath registers two recruit notifications and sets the
 * PanelPreview prefab. OnInitSceneData wires click handlers and calls FindChildrens, which reads
 * preview lists 1, 2 and 3 from HRXmlShop and sorts each by Star, highest first. The warrior list
 * is built first. Every tab click goes through StartCreateItems, which keeps only one CreateItems
 * coroutine alive. CreateItems reuses the cells already under mItems, clones the hidden mItem
 * template when more are needed, and places new cells with CalculateItemPosition. Either recruit
 * reply closes the scene.
 */
using UnityEngine;
using System.Collections;
using ZalveFen;
using System.Collections.Generic;
using System.Linq;
using PublicClass;

public class HRScenePrevie : GTScene
{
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
        // Halts a CreateItems run that has not finished, so it does not keep filling cells after
        // the scene is destroyed.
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
        ButtonEvent(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        // The notification names match ReturnRecruitGodOnce and ReturnRecruitGodTen at the end of
        // the class; both handlers destroy this scene.
        RegisterMessage();
        base.OnInitScenePath();
        SetScenePath("UI/Shop/PanelPreview.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // This panel waits for no reply before showing, so the message stage is flagged as
        // finished at once.
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // Without the includeInactive argument only active colliders are collected, so a
            // button that is inactive at this point gets no click handler.
            BoxCollider[] allBtns = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider btn in allBtns)
            {
                UIEventListener listener = UIEventListener.Get(btn.gameObject);
                listener.onClick = ClickUIButton;
            }
            // Called only when mUI exists, since every lookup in FindChildrens is made relative to
            // mUI.
            FindChildrens();
        }
    }
    #region Message Register

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitGodOnce");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitGodTen");
    }
    #endregion

    #region Data
    protected List<MilitaryGeneralData> mGodGeneralDataList = new List<MilitaryGeneralData>();
    protected List<MilitaryGeneralData> mGeneralDataList = new List<MilitaryGeneralData>();
    protected List<MilitaryGeneralData> mWarriorGeneralDataList = new List<MilitaryGeneralData>();
    protected UIScrollView mPanelMove;
    protected GameObject mItem;
    protected GameObject mItems;
    protected int mType = 1;
    /// <summary>
    /// Handle of the running CreateItems coroutine, kept so that the next tab switch can stop it.
    /// </summary>
    protected Coroutine mCreateItemsRoutine;
    #endregion
    private void StartCreateItems(List<MilitaryGeneralData> list)
    {
        // Stopping the earlier run first keeps two coroutines from writing into the same cells
        // under mItems at once.
        if (mCreateItemsRoutine != null)
        {
            StopCoroutine(mCreateItemsRoutine);
        }
        mCreateItemsRoutine = StartCoroutine(CreateItems(list));
    }
    private void FindChildrens()
    {
        // mItem is the template cell and mItems is the parent that holds the cloned cells; both
        // are found by path under mUI.
        mPanelMove = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove");
        mItem = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelMove/Item").gameObject;
        mItems = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelMove/Items").gameObject;

        mGodGeneralDataList = HRXmlShop.GetInstance().GetShopPreviewListByType(1);
        mGeneralDataList = HRXmlShop.GetInstance().GetShopPreviewListByType(2);
        mWarriorGeneralDataList = HRXmlShop.GetInstance().GetShopPreviewListByType(3);

        // OrderByDescending is a stable sort, so entries with equal Star keep their order from
        // HRXmlShop. For example, stars 3, 5, 3 become 5, 3, 3.
        mGodGeneralDataList = mGodGeneralDataList.OrderByDescending(i => i.Star).ToList();
        mGeneralDataList = mGeneralDataList.OrderByDescending(i => i.Star).ToList();
        mWarriorGeneralDataList = mWarriorGeneralDataList.OrderByDescending(i => i.Star).ToList();

        // The template stays hidden so it never shows up as a grid cell of its own.
        mItem.SetActive(false);
        // The warrior list is what the panel shows before any tab is clicked.
        StartCreateItems(mWarriorGeneralDataList);
    }

    private void ButtonEvent(GameObject button)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + button.name);
        }
        // Both "BtnCloes" and "BtnClose" lead to destroying the scene.
        if (button.name.Equals("BtnCloes"))//点击关闭按钮 关闭当前场景
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (button.name.Equals("BtnGod"))
        {
            // Highlights only the clicked tab. Each tab click stops any CreateItems coroutine that
            // is still running before starting a new one.
            JALTENORImageButton[] allBtns = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
            foreach (JALTENORImageButton btn in allBtns)
            {
                // Buttons are matched by name, so any tab button with the same name as the clicked
                // one is also set to Downed.
                if (btn.name != button.name)
                {
                    btn.currentType = JALTENORImageButton.BTNTYPE.Normal;
                }
                else
                {
                    btn.currentType = JALTENORImageButton.BTNTYPE.Downed;
                }
            }
            StartCreateItems(mGodGeneralDataList);
        }
        else if (button.name.Equals("BtnGenerals"))
        {
            JALTENORImageButton[] allBtns = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
            foreach (JALTENORImageButton btn in allBtns)
            {
                if (btn.name != button.name)
                {
                    btn.currentType = JALTENORImageButton.BTNTYPE.Normal;
                }
                else
                {
                    btn.currentType = JALTENORImageButton.BTNTYPE.Downed;
                }
            }
            StartCreateItems(mGeneralDataList);
        }
        else if (button.name.Equals("BtnWarrior"))
        {
            JALTENORImageButton[] allBtns = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
            foreach (JALTENORImageButton btn in allBtns)
            {
                if (btn.name != button.name)
                {
                    btn.currentType = JALTENORImageButton.BTNTYPE.Normal;
                }
                else
                {
                    btn.currentType = JALTENORImageButton.BTNTYPE.Downed;
                }
            }
            StartCreateItems(mWarriorGeneralDataList);
        }
        else if (button.name.Equals("BtnClose"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    protected IEnumerator CreateItems(List<MilitaryGeneralData> list)
    {
        // Scrolls the view back to its start before the cells are refilled for the new list.
        mPanelMove.ResetPosition();

        // Picks one of three branches by comparing existing cells with list entries: fewer cells
        // means cloning more, more cells means hiding the surplus, and equal counts means
        // refilling every cell.
        if (mItems.transform.childCount < list.Count)
        {
            // Example: 3 existing cells and 8 entries means indices 0 to 2 reuse children and
            // indices 3 to 7 are cloned from mItem.
            for (int i = 0; i < list.Count; i++)
            {
                GameObject obj = null;
                mItem.SetActive(false);
                // Entries with GeneralId of 70000 or more get a hidden cell; their index is
                // skipped, which leaves a gap in the grid at that position.
                if (i >= mItems.transform.childCount)
                {
                    // The template is inactive, so each clone also starts inactive until it is
                    // shown or hidden just below.
                    obj = Instantiate(mItem) as GameObject;
                    obj.name = i.ToString();
                    // Scale and position are assigned after parenting, so they are relative to
                    // mItems.
                    obj.transform.parent = mItems.transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = CalculateItemPosition(i);
                    mItem.SetActive(false);
                }
                else
                {
                    obj = mItems.transform.GetChild(i).gameObject;
                }

                if (list[i].GeneralId >= 70000)
                {
                    obj.SetActive(false);
                    continue;
                }

                obj.SetActive(true);
                UILabel mLabelName = null;
                UISprite mSpriteMain = null;
                UISprite mSpriteQuality = null;
                // Walks every descendant, inactive ones included, to find the label and the two
                // sprites; if a name occurs twice, the last match is used.
                Transform[] mItemChilds = obj.GetComponentsInChildren<Transform>(true);
                foreach (Transform tran in mItemChilds)
                {
                    if (tran.name == "LabelName")
                    {
                        mLabelName = tran.GetComponent<UILabel>();
                    }
                    else if (tran.name == "SpriteMain")
                    {
                        mSpriteMain = tran.GetComponent<UISprite>();
                    }
                    else if (tran.name == "SpriteQuality")
                    {
                        mSpriteQuality = tran.GetComponent<UISprite>();
                    }
                    else if (tran.name == string.Empty)
                    {
                    }
                }

                mLabelName.text = list[i].Name;
                int quality = 0;
                // Caps quality at 4 before it is used for the label colour and icon frame. For
                // example, Quality 6 becomes 4 and Quality 3 stays 3.
                if (list[i].Quality > 4)
                {
                    quality = 4;
                }
                else
                {
                    quality = list[i].Quality;
                }
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, quality);
                HRSceneManager.GetInstance().SetPublicIconImage(list[i].GeneralId, mSpriteMain, list[i].IconImageID, mSpriteQuality, quality, true);
                // Yields one frame at i = 25, 30, 35 and so on, so the first 21 cells are built in
                // a single frame and the rest are spread across frames.
                if (i > 20 && i % 5 == 0)
                {
                    yield return 1;
                }
            }
        }
        else if (mItems.transform.childCount > list.Count)
        {
            // Example: 12 existing cells and 8 entries means cells 0 to 7 are filled and shown,
            // and cells 8 to 11 are hidden.
            for (int i = 0; i < mItems.transform.childCount; i++)
            {
                GameObject obj = mItems.transform.GetChild(i).gameObject;
                if (i < list.Count)
                {
                    obj.SetActive(true);
                    if (i >= mItems.transform.childCount && list[i].GeneralId < 70000)
                    {
                        obj = Instantiate(mItem) as GameObject;
                        obj.name = i.ToString();
                        obj.transform.parent = mItems.transform;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = CalculateItemPosition(i);
                        mItem.SetActive(false);
                    }
                    else if (i < mItems.transform.childCount && list[i].GeneralId < 70000)
                    {
                        obj = mItems.transform.GetChild(i).gameObject;
                    }

                    if (obj == null)
                    {
                        continue;
                    }
                    UILabel mLabelName = null;
                    UISprite mSpriteMain = null;
                    UISprite mSpriteQuality = null;
                    Transform[] mItemChilds = obj.GetComponentsInChildren<Transform>(true);
                    foreach (Transform tran in mItemChilds)
                    {
                        if (tran.name == "LabelName")
                        {
                            mLabelName = tran.GetComponent<UILabel>();
                        }
                        else if (tran.name == "SpriteMain")
                        {
                            mSpriteMain = tran.GetComponent<UISprite>();
                        }
                        else if (tran.name == "SpriteQuality")
                        {
                            mSpriteQuality = tran.GetComponent<UISprite>();
                        }
                        else if (tran.name == string.Empty)
                        {

                        }
                    }
                    int quality = 0;
                    if (list[i].Quality > 4)
                    {
                        quality = 4;
                    }
                    else
                    {
                        quality = list[i].Quality;
                    }
                    mLabelName.text = list[i].Name;
                    HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, quality);
                    HRSceneManager.GetInstance().SetPublicIconImage(list[i].GeneralId, mSpriteMain, list[i].IconImageID, mSpriteQuality, quality, true);
                }
                else
                {
                    obj.SetActive(false);
                }
            }
        }
        else
        {
            // With equal counts, every existing cell is shown and refilled in a single frame, and
            // no entry is skipped for its GeneralId in this branch.
            for (int i = 0; i < mItems.transform.childCount; i++)
            {
                GameObject obj = mItems.transform.GetChild(i).gameObject;
                obj.SetActive(true);
                UILabel mLabelName = null;
                UISprite mSpriteMain = null;
                UISprite mSpriteQuality = null;
                Transform[] mItemChilds = obj.GetComponentsInChildren<Transform>(true); 
                foreach (Transform tran in mItemChilds)
                {
                    if (tran.name == "LabelName")
                    {
                        mLabelName = tran.GetComponent<UILabel>();
                    }
                    else if (tran.name == "SpriteMain")
                    {
                        mSpriteMain = tran.GetComponent<UISprite>();
                    }
                    else if (tran.name == "SpriteQuality")
                    {
                        mSpriteQuality = tran.GetComponent<UISprite>();
                    }
                    else if (tran.name == string.Empty)
                    {

                    }
                }
                mLabelName.text = list[i].Name;
                int quality = 0;
                if (list[i].Quality > 4)
                {
                    quality = 4;
                }
                else
                {
                    quality = list[i].Quality;
                }
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, quality);
                HRSceneManager.GetInstance().SetPublicIconImage(list[i].GeneralId, mSpriteMain, list[i].IconImageID, mSpriteQuality, quality, true);
            }
        }
        // Makes sure the template is still hidden after the cells are built.
        mItem.SetActive(false);
        yield return 1;
    } 

    /// <summary>
    /// Lays cells out in rows of six, starting from the template's local position, 115 units apart
    /// across and 143 units apart downward. For example, count 8 gives row 1 and column 2, which is
    /// first.x + 230 and first.y - 143; count 12 gives first.x and first.y - 286. The Vector2
    /// result sets z to 0 when it is assigned to localPosition.
    /// </summary>
    private Vector2 CalculateItemPosition(int count)
    {
        Vector2 first = mItem.transform.localPosition;
        if (count == 0)
        {
            return first;
        }
        if (count <= 5)
        {
            float x = 0;
            float y = first.y;
            x = first.x + 115 * count;
            return new Vector2(x, y);
        }
        else if (count % 6 == 0)
        {
            float x = first.x;
            float y = 0;
            y = first.y - 143 * (count / 6);
            return new Vector2(x, y);
        }
        else
        {
            float x = 0;
            float y = 0;
            int singel = count / 6;
            x = first.x + (count - 6 * singel) * 115;
            y = first.y - (count / 6) * 143;
            return new Vector2(x, y);
        }
    }
    #region
    private void ReturnRecruitGodOnce(Notification ev)
    {
        // An explicit cast throws if the data is some other type; null passes through the cast and
        // is checked below.
        ResultData result = (ResultData)ev.data;
        if (result != null && result.Result == 0)
        {

        }
        // Runs whatever Result holds, so any reply to a single recruit closes the preview.
        GTSceneManager.GetInstance().DestoryScene(this);
    }

    private void ReturnRecruitGodTen(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        if (result != null && result.Result == 0)
        {

        }
        // As with the single recruit reply, any reply to a ten-time recruit closes the preview,
        // whatever its Result.
        GTSceneManager.GetInstance().DestoryScene(this);
    }
    #endregion
}
