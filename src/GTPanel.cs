/*
 * Keeps a long NGUI scroll list cheap by cloning a hidden template item into only a window of data
 * indices, and recycling those clones as the view scrolls. InitPanelData resets the panel and
 * starts DelayInitPanelData. That coroutine measures the clip region, picks the window around the
 * start index, and clones the first visible page before the rest. mDicItems maps each data index
 * to its live clone, and the item with index i sits at mBasePosition + mItemOffset * i. Drag end,
 * scroll stop and the panel springs started here feed JudgeRefreshList, which re-keys clones
 * through DealModifyItemByData. Subclasses bind data in OnInitMoveItemData and react through the
 * other two virtual hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;

/// <summary>
/// Subclasses supply the per-item behaviour: OnInitMoveItemData when a clone is bound or re-bound
/// to a data index, OnMoveFinishItemData once a clone has reached its slot, and OnClickPanelButton
/// for debounced clicks when no GTScene is set.
/// </summary>
[Obsolete("GTPanel will be destory")]
public class GTPanel : MonoBehaviour {
	
	public bool			DebugLogSwitch	= false;	//调试信息开关.
	
	/// <summary>
	/// When set, item clicks go to its ClickUIButton instead of ClickPanelButton.
	/// </summary>
	protected GTScene	mGTScene		= null;			//scene场景对象.
	
	/// <summary>
	/// Delay before each item's slide in DeleteItem's tween; zero by default, so the slide starts
	/// at once.
	/// </summary>
	protected float		mDelayDeleteEffectTime	= 0f;		//列表的时候延迟显示的时间.

	/// <summary>
	/// Template cloned for every item; it is deactivated at init, and its parent becomes the parent
	/// of each clone, marker and bottom button.
	/// </summary>
	private GameObject	mItemModel			= null;			//item模型.
	/// <summary>
	/// Data index placed in the first slot at init; scroll displacements in UpdateRefreshList and
	/// ResetListByStartIndex are counted from it.
	/// </summary>
	private int			mBaseIndex			= 0;			//基础基点下标.
	private UIScrollView mScrollView		= null;			//UIScrollView界面对象.
	/// <summary>
	/// Last data index, one less than the item count, so -1 for an empty list; add and delete
	/// change it through ModifyAllowMaxNum.
	/// </summary>
	private int			mMaxIndex			= 0;			//显示列表的最大下标.
	/// <summary>
	/// Slots that fit in the clip region plus one, set by DelayInitPanelData; the default of 5
	/// stays when there is no scroll view or the movement is neither horizontal nor vertical.
	/// </summary>
	private int			mPerPageNum			= 0;			//数据显示列表的最大长度.
	
	private UISprite	mStartIndexSprite	= null;			//开始下标标识.
	private UISprite	mEndIndexSprite		= null;			//结束下标标识.
	
	private bool 		mResetFlag 			= false;		//是否初始化修改.
	/// <summary>
	/// Set by InitBottomButton; when true, a bottom button takes the end marker's place and follows
	/// the last index whenever the count changes.
	/// </summary>
	private bool		mBottomButtonFlag	= false;		//是否添加按钮.
	private JALTENORImageButton 			mBottomButtom		= null;		//底部按钮.
	
	/// <summary>
	/// Atlases saved by DealModelRelatedResources, keyed by each sprite's position in the
	/// GetComponentsInChildren order, written as a string.
	/// </summary>
	private Dictionary<string, 	UIAtlas>		mDicSpriteData			= new Dictionary<string, 	UIAtlas>		();	//图片缓存数据.
	private Dictionary<string, 	UIFont>			mDicLabelData			= new Dictionary<string, 	UIFont>			();	//文字缓存数据.
	/// <summary>
	/// Maps each data index in the window mStartIndex..mEndIndex to the clone showing it; other
	/// indices have no object.
	/// </summary>
	private Dictionary<int, GameObject>			mDicItems				= new Dictionary<int, GameObject>			();	//缓存的UIItem.

	private Vector3		mBaseScale			= Vector3.one;	//item基础缩放.
	/// <summary>
	/// Local position of data index 0 after init, so index i sits at mBasePosition + mItemOffset *
	/// i; this may lie before the first visible slot when the start index is above 0.
	/// </summary>
	private Vector3 	mBasePosition 		= Vector3.zero;	//基础坐标.
	
	/// <summary>
	/// Step between neighbouring items, taken from InitPanelData's offset with z set to 0.
	/// </summary>
	private Vector3 	mItemOffset 		= Vector3.zero;	//移动偏移量.
	
	protected float mPlayMoveOffsetX = 1000;					//移动偏移量.
	protected float mPlayMoveEffectTime = 0.4f;					//移动持续时间.
	protected float mPlayDeleteEffectTime = 0.2f;				//删除持续时间.

	/// <summary>
	/// The window length is mPerPageNum * mAllowPageNum clones; with 6 slots a page, the window
	/// holds 18 clones once the list is longer than that.
	/// </summary>
	protected float	mAllowPageNum 		= 3;			//允许保存的最大页数.
	
	private bool	mInitOverFlag		= false;		//初始化标识.
	/// <summary>
	/// Cleared only by CloseUpdateRefreshList; while false, init clones every index and
	/// JudgeRefreshList does nothing.
	/// </summary>
	private bool 	mAllowUpdateRefreshListFlag = true;	//允许刷新刷新列表.
	
	private Vector3 mUIScrollViewPos 	= Vector3.zero;	//滚动UI的界面坐标.
	private Vector2	mPanelClipOffset	= Vector2.zero;	//滚动UI的界面偏移量.

	private Vector3 mBottomButtonSize	= Vector3.one;	//底部按钮大小.
	private string	mBottomButtonText	= string.Empty;	//底部按钮文字.

	/// <summary>
	/// Clones made with the move effect, in creation order, so list position k matches the
	/// playIndex k + 1 used to offset them.
	/// </summary>
	private List<GameObject>	mListSpringPosition		= new List<GameObject>();	//弹簧坐标列表.

	/// <summary>
	/// Scroll view position last handled by JudgeRefreshList or AddItem; an unchanged position
	/// skips the refresh.
	/// </summary>
	private Vector3		mOldScrollViewPos	= Vector3.zero;	//弹簧坐标.
	/// <summary>
	/// Scroll view position at init; the view's item index is derived from the displacement from
	/// here.
	/// </summary>
	private Vector3		mBaseScrollViewPos	= Vector3.zero;	//基础坐标.

	/// <summary>
	/// First and last data indices of the window that has clones; both are -1 before an init with
	/// items and after DeleteAllItem.
	/// </summary>
	private int mStartIndex			= -1;			//item开始时下标.
	private int	mEndIndex			= -1;			//item 结束时下标.
	
	/// <summary>
	/// RealTime.time of the last click passed on by ClickPanelButton.
	/// </summary>
	private float mClickBtnTime     = 0;

	/// <summary>
	/// When true, each item collider gets a UIDragScrollView so dragging an item drags the list;
	/// when false, an existing one is removed.
	/// </summary>
	public bool AllowDragItemBox = true;

	public GTPanel () {}
	
	public GTScene GetParentGTScene() {
		return mGTScene;
	}
	
	public float GetPlayMoveOffsetX () {
		return mPlayMoveOffsetX;
	}
	
	/// <summary>
	/// Returns null for indices outside the window, since only those have clones.
	/// </summary>
	public GameObject GetObjectByIndex (int index) {
		if (mDicItems.ContainsKey (index)) {
			return mDicItems[index];
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns a new list, so callers can change it without touching mDicItems; the GameObjects
	/// themselves are the same references.
	/// </summary>
	public List<GameObject>	GetListObjects () {
		List<GameObject> list = new List<GameObject>();
		
		foreach (GameObject go in mDicItems.Values) {
			list.Add (go);
		}
		
		return list;
	}
	
	public int GetMaxIndex () {
		return mMaxIndex;
	}

	//关闭拉动列表刷新功能.(用于需要瞬间移动列表坐标的情况.)
	public void CloseUpdateRefreshList () {
		mAllowUpdateRefreshListFlag = false;
	}
	
	/// <summary>
	/// 销毁.
	/// </summary>
	void OnDestroy () {
		StopAllCoroutines ();
	}
	
	public void StopAllAsync () {
		StopAllCoroutines ();
	}
	
	/// <summary>
    /// init.
    /// </summary>
    public void ResetPanelData (UIScrollView view, GameObject item) {
		// The scroll view is stored first so the parameterless overload records or restores this
		// view's state.
		mScrollView = view;
		
		ResetPanelData ();
	}
	
	/// <summary>
    /// init.
    /// </summary>
    public void ResetPanelData () {
	    // The scroll view position and clip offset are recorded only on the first call. Later
	    // calls restore them, so repeated inits start from the same scroll state. A panel
	    // initialised without a scroll view (InitPanelData(scene)) has none to record.
	    if (mScrollView == null) {
			StopAllCoroutines ();
	    }
	    else if (!mResetFlag) {
			mResetFlag = true;
			
			mUIScrollViewPos = mScrollView.gameObject.transform.localPosition;
			mPanelClipOffset = mScrollView.panel.clipOffset;
	    }
		else {
			StopAllCoroutines ();
			mScrollView.panel.clipOffset = mPanelClipOffset;
			mScrollView.gameObject.transform.localPosition = mUIScrollViewPos;
		}
		
		if (mStartIndexSprite != null) {
			GameObject.Destroy (mStartIndexSprite.gameObject);
		}
		
		if (mEndIndexSprite != null) {
			GameObject.Destroy (mEndIndexSprite.gameObject);
		}
		
		if (mBottomButtom != null) {
			GameObject.Destroy (mBottomButtom.gameObject);
		}
    }
	
	/// <summary>
    /// 添加view底部按钮.
    /// </summary>
    public void InitBottomButton (Vector3 size, string text) {
		// An empty or null text leaves the button off; the call must come before InitPanelData for
		// the button to be built there.
		if (!string.IsNullOrEmpty(text)) {
			mBottomButtonFlag 	= true;
			mBottomButtonSize 	= size;
			mBottomButtonText		= text;
		}
	}
	
	/// <summary>
    /// init panel data.
    /// </summary>
    public void InitPanelData (GTScene scene) {
		// Passes no scroll view, so the init only destroys old clones, stores the scene and marks
		// itself done, without cloning.
		InitPanelData(scene, null, null, Vector3.zero, Vector2.zero, 0, false);
	}
	
	/// <summary>
    /// init panel data.
    /// </summary>
    public void InitPanelData (GTScene scene, UIScrollView panelMove, GameObject item, Vector3 basePos, Vector2 offset, int num, bool moveEffect) {
		InitPanelData (scene, panelMove, item, basePos, offset, num, moveEffect, 0);
	}
	
	/// <summary>
    /// init panel data.
    /// </summary>
    public void InitPanelData (GTScene scene, UIScrollView panelMove, GameObject item, Vector3 basePos, Vector2 offset, int num, bool moveEffect, int startIndex) {
		InitPanelData (scene, panelMove, item, basePos, offset, num, moveEffect, startIndex, 5);
	}
	
	/// <summary>
    /// init panel data.
    /// 初始化有需要从左边进入的显示时,先init这个函数,然后调用 ResetListByStartIndex(0, true, 100) 设置到左侧坐标.
    /// scene为场景界面类,调用GTScene相关函数.
    /// item为列表中显示的基础对象模版,复制改变数据坐标.
    /// basePos为第一个对象显示的坐标(右侧），相对于UILable("label_0000001_false")的大小.（只有x,y）.
    /// offset为item相对于basePos的显示偏移量,对于已有item执行移动,对于剩余的item执行复制(UILable("label_0000001_false")遮罩范围的大小).
    /// num为需要显示列表的最大长度.
    /// moveEffect为移动是否需要移动效果.
    /// 
    /// num从panel的大小得出，如panel的长是varLen，view的长是offset, num=varLen/offset，例如ScrollViewShopJX，300=120*2+60*2
    /// 
    /// </summary>
    public void InitPanelData (GTScene scene, UIScrollView panelMove, GameObject item, Vector3 basePos, Vector2 offset, int num, bool moveEffect, int startIndex, int perNum) {
		InitPanelData (scene, panelMove, item, basePos, offset, num, moveEffect, startIndex, true);
	}
	
	/// <summary>
    /// init panel.
    /// </summary>
    public void InitPanelData (GTScene scene, UIScrollView panelMove, GameObject item, Vector3 basePos, Vector2 offset, int num, bool moveEffect, int startIndex, bool haveStartEnd) {
		// ResetPanelData runs first because it may stop coroutines, which would also stop this
		// init if it had already started. StartCoroutine runs DelayInitPanelData at once up to its
		// first yield, so without the move effect the first page already exists when this returns.
		ResetPanelData (panelMove, item);
		StartCoroutine(DelayInitPanelData(scene, panelMove, item, basePos, offset, num, moveEffect, startIndex, haveStartEnd));
	}
	
	/// <summary>
    /// init panel.
    /// </summary>
    private IEnumerator DelayInitPanelData (GTScene scene, UIScrollView panelMove, GameObject item, Vector3 basePos, Vector2 offset, int num, bool moveEffect, int startIndex, bool haveStartEnd) {
		haveStartEnd = false;
		// Clones of a previous init are destroyed and forgotten before any new ones are keyed.
		foreach (GameObject oldGo in mDicItems.Values) {
			if (oldGo != null) {
				GameObject.Destroy (oldGo);
			}
		}
		mDicItems.Clear ();

		mGTScene		= scene;
		mScrollView		= panelMove;
		if (mScrollView != null) {
			// Keeps the list draggable even when all items fit inside the view.
			mScrollView.disableDragIfFits = false;

			mOldScrollViewPos	= mScrollView.transform.localPosition;
			mBaseScrollViewPos	= mOldScrollViewPos;
		}

		mBaseIndex 		= startIndex;
		mPerPageNum		= 5;
		mItemOffset 	= new Vector3(offset.x, offset.y, 0);
		
		// Without both a scroll view and a template, nothing is cloned or wired and the panel just
		// becomes ready.
		if (mScrollView != null && item != null) {
			mBaseScale 		= item.transform.localScale;
			mItemModel		= item;
			mItemModel.SetActive (false);
			mBasePosition 	= basePos;
			
			if (mScrollView.movement == UIScrollView.Movement.Horizontal) {
				// The first slot is centred half a step in from the clip region's left edge. For a
				// 600-wide region and offset.x 120, x = -300 + 60 = -240, and mPerPageNum = 600 /
				// 120 + 1 = 6.
				float xxx = -mScrollView.panel.baseClipRegion.z/2 + offset.x/2;
				mBasePosition = new Vector3(xxx, mBasePosition.y, mBasePosition.z);
				
				mPerPageNum = (int)(mScrollView.panel.baseClipRegion.z/Mathf.Abs(offset.x))+1;
			}
			else if (mScrollView.movement == UIScrollView.Movement.Vertical) {
				// Vertically, the first slot is half a step from the top. For a 400-high region
				// and offset.y -100, y = 200 - 50 = 150, and mPerPageNum = 400 / 100 + 1 = 5.
				float yyy = mScrollView.panel.baseClipRegion.w/2 + offset.y/2;
				mBasePosition = new Vector3(mBasePosition.x, yyy, mBasePosition.z);
				
				mPerPageNum = (int)(mScrollView.panel.baseClipRegion.w/Mathf.Abs(offset.y))+1;
			}

			// Shifts the origin back by startIndex steps so the start index, not index 0, lands in
			// the first slot. With offset.x 120 and start 3, x goes from -240 to -600, and item 3
			// sits at -600 + 360 = -240.
			mBasePosition += new Vector3(-offset.x * mBaseIndex, -offset.y * mBaseIndex, 0);
			
			mMaxIndex = num - 1;
			
			if (num > 0) {
				mStartIndex = 0;
				mEndIndex = num - 1;
				// When the list is longer than this, only a window of mAllowMaxNum indices gets
				// clones; otherwise all num indices do.
				int mAllowMaxNum = (int)(mPerPageNum * mAllowPageNum);
				
				if (mAllowUpdateRefreshListFlag && mAllowMaxNum <= mMaxIndex) {
					// deltaNum puts the start index about a page inside the window; with 6 slots a
					// page it is (18 - 6 * 1) / 2 = 6. For 50 items and start 3, the window -3..14
					// is moved to 0..17; for start 45 it is 39..56, clamped to 32..49.
					int deltaNum = (mAllowMaxNum - mPerPageNum * (int)(mAllowPageNum/2)) / 2;
					mStartIndex = mBaseIndex - deltaNum;
					mEndIndex = mStartIndex + mAllowMaxNum - 1;
					
					if (mStartIndex < 0) {
						mStartIndex = 0;
						mEndIndex = mStartIndex + mAllowMaxNum - 1;
					}
					else if (mEndIndex > mMaxIndex) {
						mEndIndex = mMaxIndex;
						mStartIndex = mEndIndex - mAllowMaxNum + 1;
					}
				}
				
				if (haveStartEnd) {
					// 设置列表的开始标识.
					if (mStartIndexSprite == null) {
						GameObject go = new GameObject("Start");
						go.transform.parent = mItemModel.transform.parent;
						go.transform.localEulerAngles = Vector3.zero;
						go.transform.localScale = Vector3.one;
						mStartIndexSprite = go.AddComponent<UISprite>();
						HRSceneManager.GetInstance().SetUISpriteName(mStartIndexSprite, "label_210");
					}
					
					if (mStartIndexSprite != null) {
						mStartIndexSprite.color = new Color(0, 0, 0, 0.003921569f);
						mStartIndexSprite.transform.localPosition = mBasePosition;
					}
				}
				
				if (!mBottomButtonFlag) {
					// 设置列表的结束标识,附加一个结束的额外显示.
					if (haveStartEnd) {
						if (mEndIndexSprite == null) {
							GameObject go = new GameObject("End");
							go.transform.parent = mItemModel.transform.parent;
							go.transform.localEulerAngles = Vector3.zero;
							go.transform.localScale = Vector3.one;
							mEndIndexSprite = go.AddComponent<UISprite>();
							HRSceneManager.GetInstance().SetUISpriteName(mEndIndexSprite, "label_210");
						}
						
						if (mEndIndexSprite != null) {
							mEndIndexSprite.color = new Color(0, 0, 0, 0.003921569f);
							mEndIndexSprite.transform.localPosition = mBasePosition + mItemOffset * mMaxIndex;
						}
					}
				}
				else {
					if (mBottomButtom == null) {
						mBottomButtom = CreateBottomButton ();
					}

					if (mBottomButtom != null) {
						// The button sits half a step past the last item and half its height
						// lower. With base y 150, offset.y -100, 10 items and height 60, its y is
						// 150 - 900 - 50 - 30 = -830.
						mBottomButtom.transform.localPosition = mBasePosition + mItemOffset * mMaxIndex + mItemOffset/2 + new Vector3(0, -mBottomButtonSize.y, 0)/2;
					}
				}

				// 范围内首次复制.
				int from = mBaseIndex;
				// The first page runs from the start index for one page, cut to the window; these
				// clones are made before the rest so the first slots fill first.
				int to = mBaseIndex + mPerPageNum - 1;

				if (from < mStartIndex) {
					from = mStartIndex;
				}
				if (to > mEndIndex) {
					to = mEndIndex;
				}

				int playIndex = 0;
				mListSpringPosition.Clear();
				
				// With the move effect, each clone is awaited, placed playIndex clip widths to the
				// right, and waited on for its texture. Without it, the clone coroutine has no
				// yield, so each one runs to completion inside StartCoroutine.
				for (int ii=from; ii<=to; ii++) {
					if (moveEffect) {
						playIndex ++;
						yield return StartCoroutine (CloneItemAndInit (ii, moveEffect, true, playIndex));
					}
					else {
						StartCoroutine (CloneItemAndInit (ii, false, false, 0));
					}
				}
				
				// mStartIndex-from.
				for (int ii=mStartIndex; ii<from; ii++) {
					// The remaining window indices, before and after the first page, are cloned
					// one per frame, since each clone waits a frame before it activates.
					yield return StartCoroutine (CloneItemAndInit (ii, false, true, 0));
				}
				
				// to-mEndIndex.
				for (int ii=to+1; ii<=mEndIndex; ii++) {
					yield return StartCoroutine (CloneItemAndInit (ii, false, true, 0));
				}
				
				// Each slid-in clone springs left by (k + 1) clip widths, which undoes the offset
				// given at playIndex k + 1 and lands it in its slot; MoveFinishItemData then runs
				// the finish hook.
				if (mListSpringPosition.Count > 0) {
					int tempIndex = 0;
					int max = mListSpringPosition.Count;
					
					while (tempIndex < max) {
						GameObject tempObj = mListSpringPosition [tempIndex];
						Vector3 pos = tempObj.transform.localPosition - new Vector3 (mScrollView.panel.finalClipRegion.z * (tempIndex+1), 0, 0);
						PSpringPosition sp = PSpringPosition.Begin (tempObj, pos, 10f);
						sp.onFinished = MoveFinishItemData;
						tempIndex ++;
					}
				}
			}
			else if (mBottomButtonFlag) {
				// An empty list still places the button, half a step before index 0, since
				// mMaxIndex is -1.
				if (mBottomButtom == null) {
					mBottomButtom = CreateBottomButton ();
				}
				
				if (mBottomButtom != null) {
					mBottomButtom.transform.localPosition = mBasePosition + mItemOffset * mMaxIndex + mItemOffset/2 + new Vector3(0, -mBottomButtonSize.y, 0)/2;
				}
			}
			
			// Both drag end and scroll stop go through JudgeRefreshList to recycle clones for the
			// new position.
			mScrollView.onDragFinished 		= MovePressUpEvent;
			mScrollView.onStoppedMoving 	= MoveFinishEvent;
		}

		// The ready flag is raised a frame after the last clone has been started, and
		// GetInitOverFlag reports true from then on.
		yield return 1;
		mInitOverFlag = true;
	}
	
	/// <summary>
    /// 创建底部的按钮.
    /// </summary>
    private JALTENORImageButton CreateBottomButton () {
		// Builds a collider, a sliced background sprite and a label under the template's parent,
		// so the button shares the items' parent and moves with them.
		GameObject goRoot = new GameObject("_BtnBottom");
		goRoot.transform.parent = mItemModel.transform.parent;
		goRoot.transform.localEulerAngles = Vector3.zero;
		goRoot.transform.localScale = Vector3.one;
		
		// The collider matches mBottomButtonSize, so the clickable area equals the background's
		// size.
		BoxCollider box = goRoot.AddComponent<BoxCollider>();
		box.size = mBottomButtonSize;
		
		JALTENORImageButton btn = goRoot.AddComponent<JALTENORImageButton>();
		
		GameObject goBackground = new GameObject("Background");
		goBackground.transform.parent = btn.transform;
		goBackground.transform.localEulerAngles = Vector3.zero;
		goBackground.transform.localScale = Vector3.one;
		goBackground.transform.localPosition = Vector3.zero;
		
		UISprite sprite = goBackground.AddComponent<UISprite>();
		sprite.type = UIBasicSprite.Type.Sliced;
		HRSceneManager.GetInstance().SetUISpriteName(sprite, "btn_210_n");
		sprite.width = (int)mBottomButtonSize.x;
		sprite.height = (int)mBottomButtonSize.y;
		sprite.depth = 0;

		btn.target = sprite;
		btn.normalSprite = "btn_210_n";
		btn.pressedSprite = "btn_210_h";
		btn.disabledSprite = "btn_210_d";
		btn.downedSprite = "btn_210_w";
		btn.pixelSnap = false;

		GameObject goLabel = new GameObject("Label");
		goLabel.transform.parent = btn.transform;
		goLabel.transform.localEulerAngles = Vector3.zero;
		goLabel.transform.localScale = Vector3.one;
		goLabel.transform.localPosition = Vector3.zero;
		
		UILabel label = goLabel.AddComponent<UILabel>();
		label.trueTypeFont = GTResourceManager.GetDynamicFontTTF ();
		label.fontSize = 30;
		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		label.text = mBottomButtonText;
		// The label draws one depth above the background, so the text shows on top.
		label.depth = sprite.depth + 1;
		
		// Wired like an item: its click reaches the scene or OnClickPanelButton, and dragging it
		// drags the list when AllowDragItemBox is set.
		DelegateBoxColliderEvent (box);
		
		return btn;
	}
	
	/// <summary>
	/// With enable false, records every child sprite's atlas and label's bitmap font, then clears
	/// them; with enable true, puts them back. Entries are keyed by position in the
	/// GetComponentsInChildren order, so a restore matches only if the children are the same and in
	/// the same order. Saving clears both caches first, so only the object saved last can be
	/// restored.
	/// </summary>
	private void DealModelRelatedResources(GameObject go, bool enable) {
		if (go == null) {
			Debug.LogError(string.Format("go is null/enable={0}", enable.ToString()));
			return;
		}

		if (!enable) {
			mDicSpriteData.Clear();
			mDicLabelData.Clear();
		}

		// Inactive children are included, so hidden parts are saved and restored too.
		UISprite[] sprites = go.GetComponentsInChildren<UISprite>(true);
		for (int ii=0; ii<sprites.Length; ii++) {
			UISprite spriteTemp = sprites[ii];

			if (spriteTemp != null) {
				string key = ii.ToString();
				
				if (!enable) {
					SaveSpriteData(spriteTemp, go, key);
					spriteTemp.atlas = null;
				}
				else {
					if (mDicSpriteData.ContainsKey(key)) {
						spriteTemp.atlas = mDicSpriteData[key];
					}
					else {
						Debug.LogError(string.Format("mDicSpriteData not exist sprite={0}", key));
					}
				}
			}
		}

		UILabel[] labels = go.GetComponentsInChildren<UILabel>(true);
		for (int ii=0; ii<labels.Length; ii++) {
			UILabel labelTemp = labels[ii];

			if (labelTemp != null) {
				string key = ii.ToString();

				if (!enable) {
					SaveLabelData(labelTemp, go, key);
					labelTemp.bitmapFont = null;
				}
				else {
					if (mDicLabelData.ContainsKey(key)) {
						labelTemp.bitmapFont = mDicLabelData[key];
					}
					else {
						Debug.LogError(string.Format("mDicSpriteData not exist sprite={0}", key));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A key seen twice is logged and the first atlas kept.
	/// </summary>
	private void SaveSpriteData(UISprite sprite, GameObject baseObj, string key) {
		if (sprite != null && baseObj != null) {
			if (!mDicSpriteData.ContainsKey(key)) {
				mDicSpriteData.Add(key, sprite.atlas);
			}
			else {
				Debug.LogError(string.Format("SaveSpriteData/mDicSpriteData exist/key={0}", key));
			}
		}
		else {
			Debug.LogError(string.Format("SaveSpriteData/sprite is null/key={0}", key));
		}
	}
	
	private void SaveLabelData(UILabel label, GameObject baseObj, string key) {
		if (label != null && baseObj != null) {
			if (!mDicLabelData.ContainsKey(key)) {
				mDicLabelData.Add(key, label.bitmapFont);
			}
			else {
				Debug.LogError(string.Format("SaveSpriteData/mDicLabelData exist/key={0}", key));
			}
		}
		else {
			Debug.LogError(string.Format("SaveLabelData/label is null"));
		}
	}
	
	public bool GetInitOverFlag () {
		return mInitOverFlag;
	}
	
	/// <summary>
    /// 瞬间移动到起始下标.
    /// </summary>
    public void ResetListByStartIndex (int startIndex, bool moveEffect, float strength) {
		// Scrolls so startIndex lands in the first slot. With offset.x 120, base index 0 and start
		// 5, the target x is 600 left of the init position.
		Vector2 moveV2 = mItemOffset * (startIndex - mBaseIndex);
		Vector3 newPos = mBaseScrollViewPos - new Vector3(moveV2.x, moveV2.y);
		
		SpringPanel sp = SpringPanel.Begin (mScrollView.gameObject, newPos, strength);
		if (sp != null) {
			// When the spring stops, JudgeRefreshList re-keys clones for the new window.
			sp.onFinished = OnSpringPanelFisishBack;
		}
	}
	
	private void OnSpringPanelFisishBack () {
		JudgeRefreshList ();
	}
	
	/// <summary>
    /// 刷新列表内容.
    /// </summary>
    public void RefreshList () {
		// Re-runs the bind hook for every live clone with its current key, without moving or
		// re-keying any.
		foreach (int key in mDicItems.Keys) {
			InitMoveItemData (mDicItems[key], key);
		}
	}
	
	/// <summary>
    /// 删除列表item.
    /// </summary>
	public void DeleteAllItem () {
		// Stops pending clone coroutines first, so none adds an object after the clear.
		StopAllAsync ();
		
		foreach (GameObject go in mDicItems.Values) {
			if (go != null) {
				GameObject.Destroy (go);
			}
		}
		
		mDicItems.Clear ();
		// The last index is set to -1, the same as an init with no entries. The end marker or the
		// button is put back before slot 0.
		mMaxIndex = -1;
		mStartIndex = -1;
		mEndIndex = -1;
		
		if (!mBottomButtonFlag) {
			if (mEndIndexSprite != null) {
				mEndIndexSprite.transform.localPosition = mBasePosition + mItemOffset * mMaxIndex;
			}
		}
		else {
			if (mBottomButtom != null) {
				mBottomButtom.transform.localPosition = mBasePosition + mItemOffset * mMaxIndex + mItemOffset/2 + new Vector3(0, -mBottomButtonSize.y, 0)/2;
			}
		}
	}
	
	/// <summary>
    /// 删除列表item.
    /// </summary>
	public void DeleteItem (GameObject item, bool moveEffect, bool needInitMoveItem) {
		if (item != null && mDicItems.ContainsValue (item)) {
			// Returns right after the delete, because the delete changes mDicItems and continuing
			// this enumeration would throw.
			foreach (int key in mDicItems.Keys) {
				if (mDicItems[key].Equals(item)) {
					DeleteItem (key, moveEffect, needInitMoveItem);
					return;
				}
			}
		}
	}
	
	/// <summary>
    /// 删除列表item.
    /// </summary>
	public void DeleteItem (int index, bool moveEffect, bool needInitMoveItem) {
		if (index < 0 || index > mMaxIndex) {
			Debug.LogError(string.Format("DeleteItem index out range/index={0}/MaxIndex={1}", index.ToString(), mMaxIndex.ToString()));
			return;
		}

		// A valid index with no clone only shrinks the count and moves the marker or button; live
		// clones keep their keys.
		if (index < mStartIndex || index > mEndIndex) {
			ModifyAllowMaxNum (-1);
			return;
		}

		GameObject go = null;

		// An index in the window that has no clone leaves everything unchanged, count included.
		if (mDicItems.ContainsKey(index)) {
			go = mDicItems[index];
			mDicItems.Remove(index);
		}
		else {
			return;
		}

		int mAllowMaxNum = (int)(mPerPageNum * mAllowPageNum);
		int start = mStartIndex;
		int end = mEndIndex;

		if (go != null) {
			// 已显示的数据小于允许显示的数据.
			if (mAllowMaxNum > mMaxIndex) {
				// When the whole list has clones, the removed one is destroyed, the items after it
				// move up one slot, and the window shrinks by one.
				GameObject.Destroy (go);
				start = index + 1;
				end = mEndIndex;
				mEndIndex = mEndIndex - 1;
			}
			else {
				// Otherwise the clone is recycled to keep the window full. With window 0..17 and
				// index 5 deleted, it is parked at key 18, then keys 6..18 shift to 5..17, so the
				// recycled clone ends in slot 17.
				start = index + 1;
				end = mEndIndex + 1;
				int lastKey = mEndIndex + 1;

				// item位于底部.
				if (mEndIndex == mMaxIndex) {
					// At the bottom there is no next item, so the clone goes before the window
					// instead. It is bound to mStartIndex - 1, the window moves back one index,
					// and the items after the deleted one shift up.
					start = index + 1;
					end = mEndIndex;
					lastKey = mStartIndex - 1;
					go.transform.localPosition = mBasePosition + mItemOffset * lastKey;
					InitMoveItemData (go, lastKey);
					mStartIndex = mStartIndex - 1;
					mEndIndex = mEndIndex - 1;
				}
				else {
					// item移动到尾部.
					go.transform.localPosition = mBasePosition + mItemOffset * lastKey;
				}
				
				if (!mDicItems.ContainsKey (lastKey)) {
					mDicItems.Add (lastKey, go);
				}
				else {
					Debug.LogError(string.Format("DeleteItem1/Dic Exist key={0}", lastKey.ToString()));
				}
			}

			if (mDicItems.ContainsKey (index)) {
				mDicItems.Remove(index);
			}
		}

		// The count shrinks before the shift, so the marker or button already sits at the new end.
		ModifyAllowMaxNum (-1);
		
		// 移动改变item数据.
		for (int ii=start; ii<=end; ii++) {
			// Keys are shifted in ascending order, so each move to ii - 1 targets the key freed
			// just before it, starting with the deleted one.
			int oldKey = ii - 1;
			
			if (mDicItems.ContainsKey(ii)) {
				GameObject go1 = mDicItems [ii];
				mDicItems.Remove(ii);
				
				if (!mDicItems.ContainsKey(oldKey)) {
					if (go1 != null) {
						// 修改item数据.
						if (needInitMoveItem) {
							// Without needInitMoveItem, a shifted clone keeps its old data and
							// only changes key and position.
							InitMoveItemData(go1, oldKey);
						}
						
						if (moveEffect) {
							// Any running tween is replaced, so the slide starts from the current
							// position toward the new slot.
							TweenPosition tp = go1.GetComponent<TweenPosition>();
							if (tp != null) {
								GameObject.Destroy(tp);
							}

							tp	= go1.AddComponent<TweenPosition>();
							if (tp == null) {
								go1.transform.localPosition = mBasePosition + mItemOffset * oldKey;
							}
							else {
								tp.style	= UITweener.Style.Once;
								tp.from		= go1.transform.localPosition;
								tp.to		= mBasePosition + mItemOffset * oldKey;
								tp.duration	= mPlayDeleteEffectTime;
								tp.delay	= mDelayDeleteEffectTime;
								tp.enabled	= true;
								tp.PlayForward ();
							}
						}
						else {
							go1.transform.localPosition = mBasePosition + mItemOffset * oldKey;
						}
						
						mDicItems.Add(oldKey, go1);
					}
					else {
						Debug.LogError(string.Format("DeleteItem2/go is null={0}", ii.ToString()));
					}
				}
				else {
					Debug.LogError(string.Format("DeleteItem2/Dic Exist key={0}", oldKey.ToString()));
				}
			}
		}
	}
	
	public void AddItem () {
		// The count grows first, so the checks below see the new last index.
		ModifyAllowMaxNum (1);

		int optionDo = 0;
		int mAllowMaxNum = (int)(mPerPageNum * mAllowPageNum);

		// 已显示的数据小于允许显示的数据.
		if (mAllowMaxNum > mMaxIndex) {
			// If the list still fits, the new index is cloned at once (the clone has no yield
			// here) and the window grows to include it.
			optionDo = 1;
		}
		else if (mEndIndex == mMaxIndex-1) {
			// item位于底部.
			optionDo = 2;
		}
		
		if (optionDo == 1) {
			StartCoroutine (CloneItemAndInit (mMaxIndex, false, false, 0));
			mEndIndex = mMaxIndex;
		}
		else if (optionDo == 2) {
			// If the window reached the old last index, it is recomputed for the current view,
			// which can bring the new index into it; otherwise the new item gets a clone only once
			// it is scrolled into the window.
			mOldScrollViewPos = mScrollView.transform.localPosition;
			UpdateRefreshList (mOldScrollViewPos);
		}
	}
	
	/// <summary>
    /// 调整列表坐标.
    /// </summary>
    public void ResetPosition (float strength) {
		if (mScrollView != null) {
			// Other pivots spring back to the init position. For a Bottom pivot with content
			// taller than the view, using offset.y -100, 10 items, base index 0 and view height
			// 400: moveV2.y = -900 + 300 = -600, and the target is 600 above the init position.
			Vector3 newPos = mBaseScrollViewPos;
			
			switch (mScrollView.contentPivot) {
				case UIWidget.Pivot.Bottom: {
					if (-1 * mItemOffset.y * (mMaxIndex+1) > mScrollView.panel.GetViewSize().y) {
						Vector2 moveV2 = mItemOffset * (mMaxIndex - mBaseIndex);
						
						moveV2 += new Vector2(0, mScrollView.panel.GetViewSize().y + mItemOffset.y);
						newPos = mBaseScrollViewPos - new Vector3(moveV2.x, moveV2.y, 0);
					}
				}
				break;
			}
			
			SpringPanel sp = SpringPanel.Begin (mScrollView.gameObject, newPos, strength);
			
			if (sp != null) {
				sp.onFinished = OnSpringPanelFisishBack;
			}
		}
	}

	/// <summary>
	/// 修改最大值,修改末尾item的显示下标.
	/// </summary>
	private void ModifyAllowMaxNum (int deltaNum) {
		// Moves the end marker or bottom button to follow the new last index; a negative delta
		// shrinks the list.
		mMaxIndex += deltaNum;
		
		if (!mBottomButtonFlag) {
			if (mEndIndexSprite != null) {
				mEndIndexSprite.transform.localPosition = mBasePosition + mItemOffset * mMaxIndex;
			}
		}
		else {
			if (mBottomButtom != null) {
				mBottomButtom.transform.localPosition = mBasePosition + mItemOffset * mMaxIndex + mItemOffset/2 + new Vector3(0, -mBottomButtonSize.y, 0)/2;
			}
		}
	}
	
	/// <summary>
    /// 判断如何刷新列表item.
    /// 鼠标按键弹起或者scrollview停止移动的时候执行.
    /// </summary>
    private void JudgeRefreshList () {
		// Only a position that differs from the last handled one triggers a refresh, so repeated
		// callbacks for one stop do no work.
		if (mScrollView != null && mAllowUpdateRefreshListFlag && mScrollView.transform.localPosition != mOldScrollViewPos) {
			mOldScrollViewPos = mScrollView.transform.localPosition;
			UpdateRefreshList(mOldScrollViewPos);
		}
	}
	
	/// <summary>
    /// 刷新列表item.
    /// </summary>
    public void UpdateRefreshList (Vector3 viewPos) {
		int mAllowMaxNum = (int)(mPerPageNum * mAllowPageNum);

		// There is nothing to recycle when every item has a clone.
		if (mAllowMaxNum > mMaxIndex) {
			return;
		}

		Vector3 deltaV3 = viewPos - mBaseScrollViewPos;
		
		int viewBaseIndex = 0;
		
		// The vertical step is used when its size is above 1, else the horizontal one. With
		// offset.y -100 and the view moved 350 up, 350 / 100 truncates to 3, and the view index is
		// the base index plus 3.
		if (Mathf.Abs(mItemOffset.y) > 1) {
			viewBaseIndex = mBaseIndex + (int)(deltaV3.y / -mItemOffset.y);
		}
		else if (Mathf.Abs(mItemOffset.x) > 1) {
			// Horizontally, a move of 500 left with offset.x 120 gives 500 / 120, truncated to 4.
			viewBaseIndex = mBaseIndex + (int)((-1 * deltaV3.x) / mItemOffset.x);
		}

		if (viewBaseIndex < 0 || viewBaseIndex > mMaxIndex) {
			if (viewBaseIndex < 0) {
				viewBaseIndex = 0;
			}
			else if (viewBaseIndex > mMaxIndex) {
				viewBaseIndex = mMaxIndex;
			}
		}

		int newStartIndex = 0;
		int newEndIndex = mMaxIndex;
		
		// Same window rule as at init: about a page before the view index, then clamped to
		// 0..mMaxIndex.
		int deltaNum = (mAllowMaxNum - mPerPageNum * (int)(mAllowPageNum/2)) / 2;
		newStartIndex = viewBaseIndex - deltaNum;
		newEndIndex = newStartIndex + mAllowMaxNum - 1;

		if (newStartIndex < 0) {
			newStartIndex = 0;
			newEndIndex = newStartIndex + mAllowMaxNum - 1;
		}
		else if (newEndIndex > mMaxIndex) {
			newEndIndex = mMaxIndex;
			newStartIndex = newEndIndex - mAllowMaxNum + 1;
		}

		// Only clones leaving the window are moved to indices entering it, so slots that stay keep
		// their objects.
		if (mStartIndex != newStartIndex || mEndIndex != newEndIndex) {
			// 0-(1-6)-7
			// 0-(3-8)-9
			if (mStartIndex < newStartIndex) {
				// Moving forward with overlap, each index before the new start moves one window
				// length ahead, just past the old end when the old window holds mAllowMaxNum
				// slots. With 18 slots, going from 0..17 to 4..21 moves keys 0..3 to 18..21.
				if (mEndIndex >= newStartIndex) {
					for (int ii=mStartIndex; ii<newStartIndex; ii++) {
						DealModifyItemByData(ii, ii+mAllowMaxNum);
					}
				}
				else {
					// Without overlap, every clone jumps by the same distance and keeps its place
					// in the window.
					int delta = newStartIndex - mStartIndex;

					for (int ii=mStartIndex; ii<=mEndIndex; ii++) {
						DealModifyItemByData(ii, ii+delta);
					}
				}
			}
			// 5-(1-6)-7
			// 4-(3-8)-9
			else if (mStartIndex < newEndIndex) {
				// Moving backward with overlap, indices past the new end move one window length
				// back, just before the old start.
				for (int ii=newEndIndex+1; ii<=mEndIndex; ii++) {
					DealModifyItemByData(ii, ii-mAllowMaxNum);
				}
			}
			else {
				// Moving backward without overlap, every clone moves back by the same distance.
				int delta = mStartIndex - newStartIndex;

				for (int ii=mStartIndex; ii<=mEndIndex; ii++) {
					DealModifyItemByData(ii, ii-delta);
				}
			}
			
			mStartIndex = newStartIndex;
			mEndIndex = newEndIndex;
		}
	}
	
	/// <summary>
	/// Moves, renames and rebinds the clone at oldIndex to newIndex, then drops the old key; an old
	/// key holding null is just removed.
	/// </summary>
	private void DealModifyItemByData (int oldIndex, int newIndex) {
		if (mDicItems.ContainsKey(oldIndex)) {
			GameObject go = mDicItems[oldIndex];
			
			if (go != null) {
				Vector3 pos = mBasePosition + mItemOffset * newIndex;
				go.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
				go.name = newIndex.ToString();
				
				InitMoveItemData(go, newIndex);
				
				if (!mDicItems.ContainsKey (newIndex)) {
					mDicItems.Add (newIndex, go);
				}
				else {
					mDicItems[newIndex] = go;
				}
			}
			
			mDicItems.Remove(oldIndex);
		}
	}
	
	/// <summary>
    /// 复制一个item并添加进列表中.
    /// </summary>
    private IEnumerator CloneItemAndInit (int index, bool moveEffect, bool isYield, int playIndex) {
		// Without a template nothing is cloned, as after an init without an item.
		if (mItemModel == null) {
			yield break;
		}
		
		// The template is inactive, so the clone starts inactive and is switched on only after
		// positioning, and after a frame when isYield is set.
		GameObject go = GameObject.Instantiate(mItemModel) as GameObject;
		go.name = mItemModel.name;
		go.name = index.ToString();
		go.transform.parent = mItemModel.transform.parent;
		go.transform.localEulerAngles = mItemModel.transform.localEulerAngles;
		go.transform.localScale = mBaseScale;
		
		Vector3 pos = mBasePosition + mItemOffset * index;
		
		if (!moveEffect) {
			go.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
		}
		else {
			// Slide-in clones start playIndex clip widths to the right of their slot; the spring
			// in DelayInitPanelData brings them back.
			go.transform.localPosition = new Vector3(pos.x + mScrollView.panel.finalClipRegion.z * playIndex, pos.y, pos.z);
		}
		
		if (isYield) {
			yield return 1;
		}
		
		if (!go.activeSelf) {
			go.SetActive(true);
		}
		
		InitMoveItemData (go, index);
		
		if (mScrollView != null) {
			// Every collider the helper finds in the clone gets the click and drag wiring.
			List<BoxCollider> boxs = PublicFunction.GetComponentsAll<BoxCollider> (go, true);
			
			for (int ii=0; ii<boxs.Count; ii++) {
				DelegateBoxColliderEvent(boxs[ii]);
			}
		}
		
		// A duplicate index is logged, and the new clone stays in the scene without a key.
		if (!mDicItems.ContainsKey(index)) {
			mDicItems.Add(index, go);
		}
		else {
			Debug.LogError(string.Format("Add Error/ContainsKey={0}", index.ToString()));
		}
		
		// Without the slide, the finish hook runs now. With it, the clone first waits for an
		// enabled PAutoUITexture to finish loading, then joins the spring list.
		if (!moveEffect) {
			OnMoveFinishItemData (go, index);
		}
		else {
			PAutoUITexture autoTexture = go.GetComponentInChildren<PAutoUITexture>();
			if (autoTexture != null && autoTexture.enabled) {
				while(!autoTexture.LoadOverFlag) {
					yield return 1;
				}
			}
			
			mListSpringPosition.Add (go);
		}
	}
	
	/// <summary>
    /// 添加BoxCollider子物体的回调函数和UIDragScrollView组件.
    /// </summary>
    private void DelegateBoxColliderEvent (BoxCollider box) {
		// Clicks go to the scene when one is set, else through the debounce in ClickPanelButton.
		UIEventListener listener = UIEventListener.Get (box.gameObject);
		if (mGTScene != null) {
			listener.onClick 		= mGTScene.ClickUIButton;
		}
		else {
			listener.onClick 		= ClickPanelButton;
		}

		UIDragScrollView uiDragScrollView = box.GetComponent<UIDragScrollView>();

		if (AllowDragItemBox) {
			if (uiDragScrollView == null) {
				uiDragScrollView = box.gameObject.AddComponent<UIDragScrollView>();
			}
			uiDragScrollView.scrollView = mScrollView;

			// 子级滚动.
			UIScrollView parentScroll = NGUITools.FindInParents<UIScrollView> (box.gameObject);
			// For a collider inside a nested scroll view, a second UIDragScrollView drives that
			// inner view too, so one drag reaches both views.
			if (parentScroll != mScrollView) {
				UIDragScrollView uiDragChildScrollView = box.gameObject.AddComponent<UIDragScrollView>();
				uiDragChildScrollView.scrollView = parentScroll;
			}

		}
		else if (uiDragScrollView != null) {
			GameObject.Destroy(uiDragScrollView);
		}
	}
	
	/// <summary>
    /// 重置item数据位置等.
    /// </summary>
    private void InitMoveItemData (GameObject item, int index) {
		OnInitMoveItemData (item, index);
	}
	
	/// <summary>
    /// 移动item结束.
    /// </summary>
    private void MoveFinishItemData (PSpringPosition sp) {
		// Finds the clone's key by a linear search and returns at the first match; a clone not in
		// mDicItems gets no hook call.
		GameObject item = sp.gameObject;
		
		if (item != null) {
			GameObject root = item.gameObject;
			
			foreach (int key in mDicItems.Keys) {
				if (mDicItems[key].Equals(root)) {
					OnMoveFinishItemData (root, key);
					return;
				}
			}
		}
	}

	/// <summary>
    /// panel button.
    /// </summary>
	private void ClickPanelButton(GameObject click) {
		// Clicks within 0.35 s of the last accepted one are dropped without resetting the timer:
		// with a click accepted at 10.0, one at 10.2 is ignored and one at 10.4 passes.
		if (RealTime.time - mClickBtnTime < 0.35f) {
			return;
		}
		
		mClickBtnTime = RealTime.time;
		
		OnClickPanelButton (click);
	}
	
	/// <summary>
    /// virtual函数.
    /// </summary>
    protected virtual void OnInitMoveItemData (GameObject item, int index) {
		// Bind hook, called with a clone and the data index it now shows: at creation, on
		// recycling, from RefreshList, and on delete shifts when asked.
		return;
	}
	
	/// <summary>
    /// virtual函数.
    /// </summary>
    protected virtual void OnMoveFinishItemData (GameObject item, int index) {
		// Called once a clone is in its slot: right after creation without the slide, or when its
		// spring ends.
		return;
	}
	
	/// <summary>
    /// virtual函数.
    /// </summary>
    protected virtual void OnClickPanelButton (GameObject click) {
		// Receives item and bottom-button clicks only when no GTScene is set.
		return;
	}

	
	private void MovePressUpEvent () {
		JudgeRefreshList ();
    }
    
    private void MoveFinishEvent() {
		JudgeRefreshList ();
    }
}
