/****************************************************
    文件：WGTPanel.cs
	功能：滚动面板
*****************************************************/

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A grid list inside an NGUI scroll view, built by cloning one model item. InitPanelData stores
/// the settings, restores the scroll view on repeat calls and rebuilds all clones.
/// UpdateItemsAmount and InitItemsAmount later grow or shrink the list by hiding or showing
/// existing clones and appending new ones. Clones are keyed by index in mDicItems and also kept in
/// mListItems. Subclasses fill each item through OnInitMoveItemData and receive clicks through
/// OnClickPanelButton when no GTScene is given.
/// </summary>
public class WGTPanel : MonoBehaviour 
{
    public bool DebugLogSwitch = false;

	#region 全局变量

	//GTScene
	private GTScene mGTScene = null;
	//Item的实例
	private GameObject mItemModel = null;
	//容器的初始化位置
	private Vector2 mItemOffset = Vector2.zero;
	//每一页的行数
	private int mPageLineItemsCount;
    //旧的Item数目
    private int mOldItemsAmount;
    //ScrollView
    private UIScrollView mPanelMove = null;
    //更新标记
    private bool mResetFlag;
    //克隆完毕标志
    private bool mCloneItemOverFlag;
    //初始化Items数目标志
    private bool mInitItemsAmountFlag;

	//存放父物体Item的List
	private List<GameObject> mListItems = new List<GameObject>();
    //存放父物体item的字典
    private Dictionary<int, GameObject> mDicItems = new Dictionary<int, GameObject>();

    //ScrollView位置
    private Vector3 mUIScrollViewPos = Vector3.zero;
    //Panelclip偏移量
    private Vector2 mPanelClipOffset = Vector2.zero;
    //用于克隆时临时储存位置信息
    private Vector3 mTempItemPos = Vector3.zero;
    #endregion

    #region 接口

    /// <summary>
    /// 获取所属界面
    /// </summary>
    /// <returns></returns>
    public GTScene GetParentGTScene()
    {
        return mGTScene;
    }

    /// <summary>
    /// 获取界面中Item引用
    /// </summary>
    /// <returns></returns>
    public GameObject GetObjectByIndex(int index)
    {
        GameObject obj = null;
        // Returns null for an index that has never been cloned. Hidden clones beyond the current
        // amount are still returned.
        mDicItems.TryGetValue(index, out obj);
        return obj;
    }

    /// <summary>
    /// 获取最后启用的Item
    /// </summary>
    /// <returns></returns>
    public GameObject GetLastActiveObjectFromListItems()
    {
        // mOldItemsAmount is set only by SetItemsActive, which runs only when clones already
        // exist. So after the first build it is still 0, and this returns null until the amount is
        // changed again.
        if (mOldItemsAmount > 0 && mOldItemsAmount <= mListItems.Count)
        {
            return mListItems[mOldItemsAmount-1];
        }
        return null;
    }

    /// <summary>
    /// 获取最后启用的Item
    /// </summary>
    /// <returns></returns>
    public GameObject GetLastActiveObjectFromDicItems()
    {
        if (mDicItems.Count > 0)
        {
            // Keys are added in order from 0 without gaps, so Count-1 is the highest index. That
            // clone may be hidden if the amount shrank.
            return mDicItems[mDicItems.Count-1];
        }
        return null;
    }

    /// <summary>
    /// 获取当前活动列表
    /// </summary>
    /// <returns></returns>
    public List<GameObject> GetListObjects()
    {
        List<GameObject> objs = new List<GameObject>();
        // A new list is built on each call, so changing it does not affect the panel. It includes
        // hidden clones too.
        foreach (var item in mDicItems.Values)
        {
            objs.Add(item);
        }
        return objs;
    }



    /// <summary>
    /// 重置界面
    /// </summary>
    /// <param name="panelMove"></param>
    /// <param name="item"></param>
    private void ResetPanelData(UIScrollView panelMove, GameObject item)
    {
        if (panelMove == null || item == null)
        {
            Debug.LogError("ResetPanelData Error/panelMove == null || item == null");
            return;
        }

        UIPanel panel = panelMove.gameObject.GetComponent<UIPanel>();
        if (panel == null)
        {
            Debug.LogError("ResetPanelData Error/panel == null");
            return;
        }

        // The first call records the scroll view's starting position and clip offset. Later calls
        // stop running coroutines and put both values back, so a rebuilt list starts from the
        // original scroll position.
        if (mResetFlag.Equals(false))
        {
            mResetFlag = true;
            mUIScrollViewPos = panelMove.gameObject.transform.localPosition;
            mPanelClipOffset = panel.clipOffset;
        }
        else
        {
            StopAllCoroutines();
            panel.clipOffset = mPanelClipOffset;
            panelMove.gameObject.transform.localPosition = mUIScrollViewPos;
        }
    }

    /// <summary>
    /// 初始化数据/克隆Item
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="panelMove"></param>
    /// <param name="item"></param>
    /// <param name="basePos"></param>
    /// <param name="offset"></param>
    /// <param name="amount"></param>
    /// <param name="pageLineCount"></param>
    public void InitPanelData(GTScene scene, UIScrollView panelMove, GameObject item, Vector3 basePos, Vector2 offset, int amount, int pageLineCount)
    {
        // This short form uses start index 0, row and page counts 0, and moveEffect false.
        InitPanelData(scene, panelMove, item, basePos, offset, amount, 0, pageLineCount, 0, 0, false);
    }

    /// <summary>
    /// 初始化数据/克隆Item
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="panelMove"></param>
    /// <param name="item">克隆对象</param>
    /// <param name="basePos">克量对象起始坐标</param>
    /// <param name="offset">克量对象间距偏移量</param>
    /// <param name="amount">克量总数</param>
    /// <param name="startIndex">ScrollView中初始显示的Items起始下标</param>
    /// <param name="pageLineCount">从左往右，一行存放的克隆个数</param>
    /// <param name="pageRowCount">可见区域的显示行数</param>
    /// <param name="pageItemsCount">可见区域Item的总数</param>
    /// <param name="moveEffect">UIScrollView移动效果 true:保留 false:不保留(移动时，Items不会一起移动)</param>
    public void InitPanelData(GTScene scene, UIScrollView panelMove, GameObject item, Vector3 basePos, Vector2 offset, int amount, int startIndex, int pageLineCount, int pageRowCount, int pageItemsCount, bool moveEffect)
    {
        mGTScene = scene;
        mItemModel = item;
        mPageLineItemsCount = pageLineCount;
        mPanelMove = panelMove;
        mItemOffset = offset;

        // This must run before the coroutine starts: on repeat calls it stops every coroutine of
        // this component, which would otherwise include the new one.
        ResetPanelData(panelMove, item);
        // StartCoroutine runs the body at once up to its first yield, so old clones are destroyed
        // and new ones created before this method returns.
        StartCoroutine(DelayInitPanelData(scene, panelMove, item, basePos, offset, amount, startIndex, pageLineCount, pageRowCount, pageItemsCount, moveEffect));
    }

    /// <summary>
    /// 是否克隆项目完毕
    /// </summary>
    /// <returns></returns>
    public bool GetCloneItemOverFlag()
    {
        return mCloneItemOverFlag;
    }

    /// <summary>
    /// 设置是否克隆项目完毕
    /// </summary>
    /// <returns></returns>
    public void SetCloneItemOverFlag(bool active)
    {
        mCloneItemOverFlag = active;
    }

    /// <summary>
    /// 更新Item数量
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="amount"></param>
    public void UpdateItemsAmount(GTScene scene, int amount)
    {
        // With the flag false, each newly created clone gets OnInitMoveItemData as it is made.
        // Existing clones that are shown again are not reinitialized.
        mInitItemsAmountFlag = false;
        SetCloneItemOverFlag(false);
        // The clone coroutine has no yield return, so it finishes inside StartCoroutine, and the
        // flag set right after it is already accurate.
        StartCoroutine(CloneItemsForOneTimes(mItemModel, amount, mPageLineItemsCount, mItemOffset));
        SetCloneItemOverFlag(true);
    }


    /// <summary>
    /// 更新Item数量
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="amount"></param>
    public void InitItemsAmount(GTScene scene, int amount)
    {
        // With the flag true, cloning skips per-item setup. The loop below instead runs
        // OnInitMoveItemData for every active clone, old and new.
        mInitItemsAmountFlag = true;
        SetCloneItemOverFlag(false);
        StartCoroutine(CloneItemsForOneTimes(mItemModel, amount, mPageLineItemsCount, mItemOffset));

        foreach (var item in mDicItems)
        {
            if (item.Value.activeSelf.Equals(true))
            {
                OnInitMoveItemData(item.Value, item.Key);
            }
        }

        // The scroll view is reset after the items change so its bounds match the new content.
        if (null != mPanelMove)
            mPanelMove.ResetPosition();
        SetCloneItemOverFlag(true);
    }

    /// <summary>
    /// 初始化数据/克隆Item
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="panelMove"></param>
    /// <param name="item">克隆对象</param>
    /// <param name="basePos">克量对象起始坐标</param>
    /// <param name="offset">克量对象间距偏移量</param>
    /// <param name="amount">克量总数</param>
    /// <param name="startIndex">ScrollView中初始显示的Items起始下标</param>
    /// <param name="pageLineCount">从左往右，一行存放的克隆个数</param>
    /// <param name="pageRowCount">可见区域的显示行数</param>
    /// <param name="pageItemsCount">可见区域Item的总数</param>
    /// <param name="moveEffect">UIScrollView移动效果 true:保留 false:不保留(移动时，Items不会一起移动)</param>
    private IEnumerator DelayInitPanelData(GTScene scene, UIScrollView panelMove, GameObject item, Vector3 basePos, Vector2 offset, int amount, int startIndex, int pageLineCount, int pageRowCount, int pageItemsCount, bool moveEffect)
    {
        pageItemsCount *= 3;

        /// Item模型
        if (null != item && item.activeSelf.Equals(true))
            item.SetActive(false);

        /// 清空已经克隆的Item
        DestroyAllItems();
        // Hiding the model beforehand keeps it out of view, since each clone is activated
        // explicitly. Clearing the flag makes every new clone receive OnInitMoveItemData as it is
        // created.
        mInitItemsAmountFlag = false;
        mTempItemPos = Vector3.zero; //重置以便下次克隆可使用
        StartCoroutine(CloneItemsForOneTimes(item, amount, pageLineCount, offset));

        yield return null;
    }
    #endregion

    #region 克隆

    //克隆Item，并设置位置、序列号和响应
    private IEnumerator CloneItemsForOneTimes(GameObject itemModel, int amount, int lineCount, Vector2 offset)
    {
        //克隆一个item
        if (null == itemModel || amount <= 0 || lineCount <= 0)
            yield break;

        // Existing clones are first shown or hidden to match amount. The loop then creates only
        // the indices from the current count up to amount, so shrinking creates nothing.
        if (mDicItems.Count > 0)
        {
            SetItemsActive(amount);
        }

        Vector3 itemModelPos = itemModel.transform.localPosition;
        // mTempItemPos keeps the last placed position across calls, so clones appended by a later
        // amount change continue the grid where it stopped. Zero means start at the model's
        // position.
        if (mTempItemPos.Equals(Vector3.zero))
        {
            mTempItemPos = itemModelPos;
        }

        int startNum = mDicItems.Count;
        for (int i = startNum; i < amount; i++)
        {
            GameObject obj = Instantiate(itemModel) as GameObject;
            obj.transform.parent = itemModel.transform.parent;
            obj.transform.localScale = Vector3.one;
            obj.transform.localEulerAngles = Vector3.zero;

            //Item位置偏移设置
            if (i != 0 && i % lineCount == 0)
            {
                mTempItemPos.x = itemModelPos.x;
                mTempItemPos.y += offset.y;
            }
            else if (i != 0)
            {
                mTempItemPos.x += offset.x;
            }

            //设置序列号
            obj.name = i.ToString();

            //Item显示设置
            obj.SetActive(true);

            //Item位置设置
            obj.transform.localPosition = mTempItemPos;

            //绑定响应
            BoxCollider[] boxs = obj.GetComponentsInChildren<BoxCollider>(true);
            // Every BoxCollider in the clone, including those on inactive children, gets its click
            // routed to the scene's ClickUIButton when a GTScene was given, otherwise to the
            // virtual OnClickPanelButton. The clone's name is its index.
            foreach (var box in boxs)
            {
                UIEventListener lis = UIEventListener.Get(box.gameObject);
                //如果执行过克隆，则事件响应和GTScene的Button响应统一
                if(null != mGTScene)
                {
                    lis.onClick = mGTScene.ClickUIButton;
                }
                else
                {
                    lis.onClick = OnClickPanelButton;
                }
            }

            if (!mDicItems.ContainsKey(i))
            {
                mDicItems.Add(i, obj);
                mListItems.Add(obj);
            }
            if (mInitItemsAmountFlag.Equals(false))
            {
                OnInitMoveItemData(obj, i);
            }
        }

        //刷新移动列表位置
        if (null != mPanelMove)
            mPanelMove.ResetPosition();
    }

    /// <summary>
    /// 设置Items显示
    /// </summary>
    /// <param name="amount"></param>
    private void SetItemsActive(int amount)
    {
        // Example: with 10 clones, mOldItemsAmount 4 and amount 6, indices 6 to 9 are hidden, then
        // 4 and 5 are shown again. With amount 12, every existing clone is shown and the caller
        // creates 10 and 11.
        if (amount < mDicItems.Count)
        {
            for (int i = amount; i < mDicItems.Count; i++)
            {
                GameObject _obj = mDicItems[i];
                if (_obj == null)
                    continue;
                if (_obj.activeSelf.Equals(true))
                {
                    _obj.SetActive(false);
                }
            }

            if (amount > mOldItemsAmount)
            {
                for (int i = mOldItemsAmount; i < amount; i++)
                {
                    GameObject _obj = mDicItems[i];
                    if (_obj == null)
                        continue;
                    if (_obj.activeSelf.Equals(false))
                        _obj.SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < mDicItems.Count; i++)
            {
                GameObject _obj = mDicItems[i];
                if (_obj == null)
                    continue;
                if (_obj.activeSelf.Equals(false))
                {
                    _obj.SetActive(true);
                }
            }
        }
        // This is remembered as the shown count for the next call and for
        // GetLastActiveObjectFromListItems.
        mOldItemsAmount = amount;
    }

    private void CloneItems(GameObject itemModel, int index, int lineCount, Vector2 offset)
    {
    }

    /// <summary>
    /// 销毁所有克隆的Item
    /// </summary>
    private void DestroyAllItems()
    {
        if (mDicItems.Count < 1)
            return;

        foreach (var item in mDicItems.Values)
        {
            // DestroyImmediate removes the clones at once, unlike Destroy, which waits for the end
            // of the frame. Both collections are then cleared so indices restart at 0.
            DestroyImmediate(item);
        }
        mDicItems.Clear();
        mListItems.Clear();
    }
    #endregion

    #region 层数切换

    /// <summary>
    /// 列表刷新
    /// </summary>
    /// <param name="rowCount"></param>
    /// <param name="offset"></param>
    private void OnRefreshItemsList(int rowCount, Vector2 offset)
    {
        // Moves items from the end of mListItems to the front, one row per pass. Each moved item
        // is placed offset.y from the item in slot j and keeps its own x; only the list order
        // changes, while mDicItems keys stay the same. Example with 2 per row and list A B C D
        // over one row: D gets A's y plus offset.y, then C does the same, and the list becomes D C
        // A B.
        for (int i = 0; i < rowCount; i++)
        {
            for (int j = 0; j < mPageLineItemsCount; j++)
            {
                GameObject _obj = mListItems[j];
                GameObject _lastItem = mListItems[mListItems.Count - 1];
                _lastItem.transform.localPosition = new Vector3(_lastItem.transform.localPosition.x, _obj.transform.localPosition.y + offset.y, _lastItem.transform.localPosition.z);
                mListItems.Remove(_lastItem);
                mListItems.Insert(j, _lastItem);
            }
        }
    }

    #endregion

    #region UI响应入口

    /// <summary>
    /// 初始化移动项目
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    protected virtual void OnInitMoveItemData(GameObject item, int index)
    {

    }

    /// <summary>
    /// UI响应
    /// </summary>
    /// <param name="click"></param>
    protected virtual void OnClickPanelButton(GameObject click)
    {

    }
    #endregion
}
