using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 
/// 水平滑动轮播
/// 主要用于横屏
/// 横竖屏滑轮取决于 根据 ListItemList的大小更改
/// 
/// DragSliderLK  带联动
/// 
/// Attach this script as a parent of a UIPanel to turn it into a horizontally scrollable UI layer, centering on the nearest child.
/// </summary>
public class DragSliderLK : MonoBehaviour
{
    /// <summary>
    /// 触发下一页的阈值
    /// </summary>
    public float nextPageThreshold = 0;

	public float springStrength = 8;
    public SpringPanel.OnFinished onFinished;
    private UIScrollView mScrollView;
    private List<Transform> mItemList = new List<Transform>();

    private GameObject mCenteredObject;
    /// <summary>
    /// 拖动完成回调
    /// </summary>
    public SpringPanel.OnFinished OnDragFinish;

    public GameObject centeredObject { get { return mCenteredObject; } }

    /// <summary>
    /// 设置中心对象
    /// </summary>
    /// <param name="ob"></param>
    public void SetcenteredObject(GameObject ob)
    {
        mCenteredObject = ob;
    }


    /// <summary>
    /// 初始化
    /// </summary>
    void OnEnable() { Recenter(); }


    /// <summary>
    /// 拖动完成 居中对象
    /// </summary>
    void OnDragFinished()
    {
        if (enabled) Recenter();
    }

    /// <summary>
    /// 当前拖动相的类型
    /// </summary>
    public enum Movement
    {
        Horizontal,
        Vertical
    }
    public Movement movement = Movement.Horizontal;

    /// <summary>
    /// 临界点小
    /// </summary>
    public Vector2 MinPosition;

    /// <summary>
    /// 临界点大
    /// </summary>
    public Vector2 MaxPosition;


    /// <summary>
    ///  当前联动拖动条 各个item集合
    /// </summary>
    /// <returns></returns>
    public List<Transform> GetItemList { get { return mItemList; } }

    /// <summary>
    ///  当前联动父物体
    /// </summary>
	public Transform LinkageDrag;

    /// <summary>
    /// 根据1 获取各个联动 对象
    /// </summary>
    protected Dictionary<int, Transform> mDicLinkage = new Dictionary<int, Transform>();


    /// <summary>
    /// 根据1 获取各个联动 对象
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, Transform> GetDicLinkage { get { return mDicLinkage; } }


    public bool IsLinkage; 

    protected Transform mFirstItem;
    protected Transform mLastItem;

	protected bool mUpdateKey;

    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        if (IsLinkage && LinkageDrag != null)
        {
            for (int index = 0; index < LinkageDrag.childCount; ++index)
            {
                Transform tran = LinkageDrag.GetChild(index);
                int key = 0;
                // Linked item names drop underscores before parsing, so "1_2" becomes key 12;
                // names that fail to parse are skipped, and a duplicate key makes Add throw.
                if (int.TryParse(tran.name.Replace("_", string.Empty), out key))
                {
                    mDicLinkage.Add(key, tran);
                    
                }

                // key stays 0 when parsing fails, so an unparsable child is also taken as the
                // first item; the last item is the one whose key equals childCount - 1.
                if (key == 0) mFirstItem = tran;
                else if (key == LinkageDrag.childCount - 1) mLastItem = tran;

            }
        }

        var mTransform = transform;
        for (int i = 0; i < mTransform.childCount; ++i)
        {
            Transform t = mTransform.GetChild(i);
            if (t.name != this.name)
            {
                mItemList.Add(t);
                //排序
                mItemList = mItemList.OrderBy(s => s.localPosition.x).ToList();
            }
        }

        // The linked carousel stays disabled so that it does not recenter itself; DragLinkage
        // turns it back on only when it needs to scroll.
        if (IsLinkage && LinkageDrag != null)
            LinkageDrag.GetComponent<DragSliderLK>().enabled = false;


        mUpdateKey = true;
    }

    /// <summary>
    /// 引擎自动执行
    /// </summary>
    void OnValidate()
    {
        nextPageThreshold = Mathf.Abs(nextPageThreshold);
    }

    /// <summary>
    /// 定位中心点
    /// </summary>
    public void Recenter()
    {
        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);

            
            if (mScrollView == null)
            {
                Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) + " on a parent object in order to work", this);
                enabled = false;
                return;
            }
                // Hooks are attached only on the first lookup, so a scroll view that is swapped in
                // later never calls back into this component.
                mScrollView.onDragFinished = OnDragFinished;

                if (mScrollView.horizontalScrollBar != null)
					mScrollView.horizontalScrollBar.onDragFinished = OnDragFinished;

                if (mScrollView.verticalScrollBar != null)
					mScrollView.verticalScrollBar.onDragFinished = OnDragFinished;
        }

        if (mScrollView.panel == null) return;

        // Calculate the panel's center in world coordinates
        var corners = mScrollView.panel.worldCorners;
        Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;

        // Offset this value by the momentum
        Vector3 pickingPoint = panelCenter - mScrollView.currentMomentum * (mScrollView.momentumAmount * 0.1f);
        // Momentum is cleared so that the scroll view does not keep coasting while the spring
        // runs.
        mScrollView.currentMomentum = Vector3.zero;

        // Find the child closest to the picking point
        float min = float.MaxValue;
        Transform closest = null;
        var mTransform = transform;
        int closestIndex = 0;

        // The search runs over every child transform, not just mItemList, so closestIndex is a raw
        // child index. With no children, closest stays null and nothing is centred.
        for (int i = 0, imax = mTransform.childCount; i < imax; ++i)
        {
            Transform t = mTransform.GetChild(i);
            float sqrDist = Vector3.SqrMagnitude(t.position - pickingPoint);

            if (sqrDist < min)
            {
                min = sqrDist;
                closest = t;
                closestIndex = i;
            }
        }

        if (closest == null) return;

        // If a threshold was specified, see if it was reached
        if (nextPageThreshold > 0f &&
            UICamera.currentTouch != null &&
            mCenteredObject != null &&
            mCenteredObject.transform == mTransform.GetChild(closestIndex))
        {
            float x = UICamera.currentTouch.totalDelta.x;

            if (x > nextPageThreshold)
            {
                if (closestIndex > 0)
                {
                    closest = mTransform.GetChild(closestIndex - 1);
                }
            }
            else if (x < -nextPageThreshold)
            {
                if (closestIndex < mTransform.childCount - 1)
                {
                    closest = mTransform.GetChild(closestIndex + 1);
                }
            }
        }

        // If the chosen child is inactive, the last item in x order is centred instead. This falls
        // through to the last item in the list.
        if (closest.gameObject.activeInHierarchy)
            CenterOn(closest, panelCenter);
        else
            CenterOn(mItemList[mItemList.Count - 1], panelCenter);

    }

    /// <summary>
    /// 将目标对象滑动到中心位置
    /// </summary>
    /// <param name="target"></param>
    /// <param name="panelCenter"></param>
    public void CenterOn(Transform target, Vector3 panelCenter)
    {
        if (target != null && mScrollView != null && mScrollView.panel != null)
        {
            Transform panelTrans = mScrollView.panel.cachedTransform;
            // mCenteredObject is set before the spring starts, so it already names the target
            // while the panel is still moving.
            mCenteredObject = target.gameObject;
            // Figure out the difference between the chosen child and the panel's center in local coordinates
            Vector3 cp = panelTrans.InverseTransformPoint(target.position);
            Vector3 cc = panelTrans.InverseTransformPoint(panelCenter);
            // Example: target at panel-local x 300 and centre at x 100 gives an offset of 200, so
            // the panel springs to its local x minus 200.
            Vector3 localOffset = cp - cc;

            // Offset shouldn't occur if blocked
            if (!mScrollView.canMoveHorizontally) localOffset.x = 0f;
            if (!mScrollView.canMoveVertically) localOffset.y = 0f;
            localOffset.z = 0f;

            // Spring the panel to this calculated position
            SpringPanel.Begin(mScrollView.panel.cachedGameObject,
                panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;


			// 同步联动
			MatchLinkage();
            WhenFinish();
        }
        else mCenteredObject = null;
    }

    /// <summary>
    /// 将目标对象滑动到中心位置
    /// </summary>
    /// <param name="target"></param>
    public void CenterOn(Transform target)
    {
        if (mScrollView != null && mScrollView.panel != null)
        {
            // Calculate the panel's center in world coordinates
            var corners = mScrollView.panel.worldCorners;
            Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;

            CenterOn(target, panelCenter);
        }
    }

    /// <summary>
    /// 滑到到那一页
    /// </summary>
    /// <param name="num"></param>
    public void CenterOn(int num)
    {
        // num indexes mItemList, which is in x order, and must be within 0..Count-1 or the lookup
        // throws.
        Transform target = mItemList[num];

        if (mScrollView != null && mScrollView.panel != null && target != null)
        {
            // Calculate the panel's center in world coordinates
            var corners = mScrollView.panel.worldCorners;
            Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;

            CenterOn(target, panelCenter);
        }
    }

	/// <summary>
	/// 根据该物体的名字 匹配 对应联动的中心物体
	/// </summary>
	private void MatchLinkage()
	{
        if (!IsLinkage) return;

		for (int i = 0; i < mItemList.Count; i++) {
			if (mItemList[i].name == mCenteredObject.name) {
				// The list index i is used as the linkage key, so the linked children must be
				// named 0..n-1 in the same x order. A missing key throws.
				Transform target = mDicLinkage [i];
				DragLinkage (target);
				return;
			}
		}
	}

    /// <summary>
    /// 根据联动中心对象 滚动联动拖动条
    /// </summary>
    /// <param name="tran"></param>
    private void DragLinkage(Transform tran)
    {
        DragSliderLK dh = LinkageDrag.GetComponent<DragSliderLK>();

        Vector2 min = MinPosition;
        Vector2 max = MaxPosition;

        // The linked carousel only scrolls when its target lies outside MinPosition..MaxPosition
        // in world space. It then puts the target on the violated bound rather than on the panel
        // centre.
        if (movement == Movement.Horizontal)
        {
            float x = tran.position.x;
            if (x < min.x)
            {
			    dh.enabled = true;
                Vector3 temp = new Vector3(min.x, tran.position.y, tran.position.z);
                dh.CenterOn(tran, temp);
            }
            else if (x > max.x)
            {
			    dh.enabled = true;
                Vector3 temp = new Vector3(max.x, tran.position.y, tran.position.z);
                dh.CenterOn(tran, temp);
            }
        }
        else if (movement == Movement.Vertical)
        {
            float y = tran.position.y;
            if (y < min.y)
            {
                dh.enabled = true;
                Vector3 temp = new Vector3(tran.position.x, min.y, tran.position.z);
                dh.CenterOn(tran, temp);
            }
            else if (y > max.y)
            {
                dh.enabled = true;
                Vector3 temp = new Vector3(tran.position.x, max.y, tran.position.z);
                dh.CenterOn(tran, temp);
            }
        }
    }

    void Update()
    {
        // This runs only after Start has set up a linked carousel (mUpdateKey) and found a first
        // item. mLastItem may be unset, in which case only the first item is checked.
        if (mUpdateKey)
		if (mFirstItem != null)
        {
            Vector2 min = MinPosition;
            Vector2 max = MaxPosition;

            if (movement == Movement.Horizontal)
            {
                // Once the first item has reached min, or the last item has reached max, the
                // linked carousel is switched off every frame, which stops it from scrolling past
                // its ends.
                if (mFirstItem.position.x >= min.x || (mLastItem != null && mLastItem.position.x <= max.x))
                {
                    if (LinkageDrag != null)
					LinkageDrag.GetComponent<DragSliderLK>().enabled = false;
                }
            }
            else if (movement == Movement.Vertical)
            {
                if (mFirstItem.position.y >= min.y || (mLastItem != null && mLastItem.position.y <= max.y))
                {
                    if (LinkageDrag != null)
					LinkageDrag.GetComponent<DragSliderLK>().enabled = false;
                }
            }

        }
    }
    /// <summary>
    /// 当前滑动物体
    /// </summary>
    public GameObject Target;

    public string WhenDragFinish;

	/// <summary>
	/// 平移结束，通知目标对象
	/// </summary>
	private void WhenFinish()
	{
        if (Target == null) return;
        // RequireReceiver logs an error when no component on Target has a method named
        // WhenDragFinish. This is called on every CenterOn, before the spring finishes.
        Target.SendMessage(WhenDragFinish, SendMessageOptions.RequireReceiver); 
	}

}
