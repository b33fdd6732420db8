// Stand-in for the NGUI classes this project adds: JALTENORWrapContent, JALTENORImageButton, JALTENORSpriteAnimation, JALTENORDraggableCamera, JALTENORDragCamera.
using System;
using System.Collections.Generic;
using UnityEngine;

// A long list shown with a few rows: a child is the row template, hidden and cloned to fill the view (the rows outlive
// it: a screen may destroy its template right after a Reset and put a fresh copy for the next one). Each row is placed at
// its index along the scroll view's direction, named by its index, routes its clicks to clickCallback and is handed
// to updateItemCallback; scrolling hands rows that leave the view the indexes coming into it. With centerCallback
// set the list is paged: the row in the middle of the view is reported.
public class JALTENORWrapContent : MonoBehaviour
{
	public delegate void Callback(GameObject item, int index);

	public int maxNum;
	public float first;
	public bool wrapContent;
	public Transform groupAfterEnd;
	public Callback updateItemCallback;
	public Callback moveEffectFinishCallback;
	public UIEventListener.VoidDelegate clickCallback;
	public UIEventListener.VoidDelegate centerCallback;

	const float MoveTime = 0.25f, MoveStagger = 0.05f;

	class Moving { public GameObject row; public int slot; public float start; public bool bound; }

	[NonSerialized] GameObject mTemplate;
	[NonSerialized] Vector3 mOrigin, mTplMin, mTplMax;
	[NonSerialized] float mSize = 100f;
	[NonSerialized] bool mHorizontal;
	readonly List<GameObject> mRows = new List<GameObject>();
	readonly HashSet<GameObject> mClones = new HashSet<GameObject>();
	readonly Dictionary<GameObject, int> mSlotOf = new Dictionary<GameObject, int>();
	readonly List<Moving> mMoving = new List<Moving>();

	// The clipping panel above the list (a blank one on a placeholder parent).
	UIPanel Panel
	{
		get
		{
			UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
			Transform up = transform.parent;
			return p != null || up == null ? p : up.GetComponent<UIPanel>();
		}
	}
	Vector3 Axis { get { return mHorizontal ? new Vector3(mSize, 0f, 0f) : new Vector3(0f, -mSize, 0f); } }
	bool Centered { get { return centerCallback != null; } }

	int DataIndex(int slot)
	{
		if (!wrapContent) return slot >= 0 && slot < maxNum ? slot : -1;
		return maxNum > 0 ? ((slot % maxNum) + maxNum) % maxNum : -1;
	}

	// The view's corners in this object's space: bottom-left, top-left, top-right, bottom-right.
	bool View(out Vector3[] corners)
	{
		corners = null;
		UIPanel panel = Panel;
		if (panel == null) return false;
		corners = panel.worldCorners;
		for (int i = 0; i < 4; i++) corners[i] = transform.InverseTransformPoint(corners[i]);
		return true;
	}

	float ViewLength()
	{
		Vector3[] c;
		if (!View(out c)) return Mathf.Max(maxNum, 1) * mSize;
		return mHorizontal ? c[2].x - c[1].x : c[1].y - c[0].y;
	}

	// The (fractional) index of the row at the view's start edge, or at its middle for centred lists.
	float ViewPosition()
	{
		Vector3[] c;
		if (!View(out c)) return 0f;
		if (Centered)
		{
			Vector3 mid = (c[0] + c[2]) * 0.5f - mOrigin - (mTplMin + mTplMax) * 0.5f;
			return mHorizontal ? mid.x / mSize : -mid.y / mSize;
		}
		return mHorizontal ? (c[1].x - mOrigin.x - mTplMin.x) / mSize : (mOrigin.y + mTplMax.y - c[1].y) / mSize;
	}

	// The panel offset that brings row position pos to the view's start (or middle).
	Vector3 OffsetTo(float pos)
	{
		if (!wrapContent && !Centered)
			pos = Mathf.Max(0f, Mathf.Min(pos, maxNum - ViewLength() / mSize));
		float d = (pos - ViewPosition()) * mSize;
		return mHorizontal ? new Vector3(-d, 0f, 0f) : new Vector3(0f, d, 0f);
	}

	int PoolSize()
	{
		int n = Mathf.CeilToInt(ViewLength() / mSize) + 1;
		if (Centered) n += 2;
		return wrapContent ? Mathf.Max(n, 1) : Mathf.Max(Mathf.Min(n, maxNum), 1);
	}

	// The template is the last child that is neither a clone made here nor groupAfterEnd (a screen may put a fresh copy last).
	GameObject FindTemplate()
	{
		mClones.RemoveWhere(c => c == null);
		Transform t = transform;
		GameObject last = null;
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject go = t.GetChild(i).gameObject;
			if (!mClones.Contains(go) && (groupAfterEnd == null || go != groupAfterEnd.gameObject)) last = go;
		}
		return last;
	}

	void Measure()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		mHorizontal = sv != null && sv.movement == UIScrollView.Movement.Horizontal;
		mOrigin = mTemplate.transform.localPosition;
		bool any = NGUIMath.WidgetBounds(mTemplate.transform, mTemplate.transform, true, out mTplMin, out mTplMax);
		mTplMin = Vector3.Scale(mTplMin, mTemplate.transform.localScale);
		mTplMax = Vector3.Scale(mTplMax, mTemplate.transform.localScale);
		float size = mHorizontal ? mTplMax.x - mTplMin.x : mTplMax.y - mTplMin.y;
		mSize = any && size >= 1f ? size : 100f;
	}

	void DestroyClones()
	{
		foreach (GameObject row in mRows)
			if (row != null && row != mTemplate) Destroy(row);
		mRows.Clear();
		mSlotOf.Clear();
		mMoving.Clear();
	}

	public void Reset() { Reset(false, true); }
	public void Reset(bool moveEffect) { Reset(moveEffect, true); }

	// Rebuilds the rows: moveEffect slides them in one after another (then moveEffectFinishCallback), resetPosition
	// scrolls so that row first is at the start of the view (or in its middle for a centred list).
	public void Reset(bool moveEffect, bool resetPosition)
	{
		DestroyClones();
		mTemplate = FindTemplate();
		if (mTemplate == null) return;
		Measure();
		PlaceAfterEnd();
		if (maxNum <= 0 && !wrapContent) { mTemplate.SetActive(false); return; }
		if (resetPosition)
		{
			UIPanel panel = Panel;
			SpringPanel sp = panel != null ? NGUITools.Own<SpringPanel>(panel.gameObject) : null;
			if (sp != null) sp.enabled = false;
			if (panel != null) panel.Shift(OffsetTo(first));
		}
		int count = PoolSize();
		for (int i = 0; i < count; i++)
		{
			GameObject row = NGUITools.AddChild(gameObject, mTemplate);
			row.transform.localScale = mTemplate.transform.localScale;
			mRows.Add(row);
			mClones.Add(row);
		}
		mTemplate.SetActive(false);
		int start = StartSlot();
		for (int j = 0; j < count; j++)
		{
			int slot = start + j;
			GameObject row = mRows[Mod(slot, count)];
			if (!moveEffect) { Bind(row, slot); continue; }
			row.SetActive(false);
			mSlotOf[row] = slot;
			mMoving.Add(new Moving { row = row, slot = slot, start = RealTime.time + j * MoveStagger });
		}
		if (Centered) Center(false);
	}

	static int Mod(int a, int n) { return ((a % n) + n) % n; }

	int StartSlot()
	{
		int start = Mathf.FloorToInt(ViewPosition() + 0.001f) - (Centered ? mRows.Count / 2 : 0);
		if (!wrapContent) start = Mathf.Max(0, Mathf.Min(start, maxNum - mRows.Count));
		return start;
	}

	void Place(GameObject row, int slot)
	{
		row.transform.localPosition = mOrigin + Axis * slot;
	}

	void PlaceAfterEnd()
	{
		if (groupAfterEnd != null && !wrapContent) groupAfterEnd.localPosition = mOrigin + Axis * maxNum;
	}

	// Gives row the index at slot: places it, names it, routes its clicks and lets the screen fill it.
	void Bind(GameObject row, int slot)
	{
		mSlotOf[row] = slot;
		Place(row, slot);
		int index = DataIndex(slot);
		if (index < 0) { row.SetActive(false); return; }
		row.name = index.ToString();
		row.SetActive(true);
		Collider[] cols = row.GetComponentsInChildren<Collider>(true);
		if (cols.Length == 0) UIEventListener.Get(row).onClick = RowClicked;
		foreach (Collider c in cols) UIEventListener.Get(c.gameObject).onClick = RowClicked;
		if (updateItemCallback != null) updateItemCallback(row, index);
	}

	void RowClicked(GameObject go)
	{
		if (clickCallback != null) clickCallback(go);
	}

	void Update()
	{
		if (mRows.Count == 0) return;
		if (mMoving.Count > 0) { UpdateMoves(); return; }
		int start = StartSlot();
		for (int j = 0; j < mRows.Count; j++)
		{
			int slot = start + j;
			GameObject row = mRows[Mod(slot, mRows.Count)];
			int had;
			if (row != null && (!mSlotOf.TryGetValue(row, out had) || had != slot)) Bind(row, slot);
		}
	}

	// Rows of a move effect appear one by one beside their place and slide in.
	void UpdateMoves()
	{
		float now = RealTime.time;
		Vector3 side = mHorizontal ? new Vector3(0f, -mSize, 0f) : new Vector3(mSize * 2f, 0f, 0f);
		foreach (Moving m in mMoving.ToArray())
		{
			if (m.row == null) { mMoving.Remove(m); continue; }
			if (now < m.start) continue;
			if (!m.bound)
			{
				m.bound = true;
				Bind(m.row, m.slot);
				m.start = now;
			}
			float t = Mathf.Clamp01((now - m.start) / MoveTime);
			Vector3 place = mOrigin + Axis * m.slot;
			m.row.transform.localPosition = place + side * (1f - t) * (1f - t);
			if (t < 1f) continue;
			mMoving.Remove(m);
			int index = DataIndex(m.slot);
			if (index >= 0 && m.row.activeSelf && moveEffectFinishCallback != null) moveEffectFinishCallback(m.row, index);
		}
	}

	// Calls updateItemCallback again for every row shown.
	public void RefreshList()
	{
		if (mTemplate == null) { Reset(false, false); return; }
		PlaceAfterEnd();
		foreach (GameObject row in mRows.ToArray())
		{
			int slot;
			if (row != null && mSlotOf.TryGetValue(row, out slot)) Bind(row, slot);
		}
	}

	public float GetCurrentFirst() { return mTemplate == null ? first : Mathf.Max(0f, ViewPosition()); }

	// The index of the row holding item (item may be a row or something inside one), or -1.
	public int GetIndex(GameObject item)
	{
		for (Transform t = item != null ? item.transform : null; t != null; t = t.parent)
		{
			int slot;
			if (mSlotOf.TryGetValue(t.gameObject, out slot)) return DataIndex(slot);
			if (t == transform) break;
		}
		return -1;
	}

	// The list got num more entries at its end.
	public void AppentItem(int num)
	{
		maxNum += num;
		Rebuild();
	}

	// The entry shown by item was removed from the list.
	public void RemoveItem(GameObject item)
	{
		if (GetIndex(item) < 0) return;
		maxNum = Mathf.Max(0, maxNum - 1);
		Rebuild();
	}

	// The entry at index was removed from the list.
	public void RemoveItem(int index)
	{
		if (index < 0 || index >= maxNum) return;
		maxNum--;
		Rebuild();
	}

	void Rebuild()
	{
		first = GetCurrentFirst();
		Reset(false, false);
	}

	// Removes the cloned rows (and the template too if includeTemplate).
	public void DestoryAllItem(bool includeTemplate)
	{
		GameObject tpl = mTemplate;
		DestroyClones();
		mTemplate = null;
		if (includeTemplate && tpl != null) Destroy(tpl);
	}

	// Springs the view so that row index is at its start (or in its middle for a centred list).
	public void SpringList(int index, float strength)
	{
		UIPanel panel = Panel;
		if (panel == null || mTemplate == null) return;
		SpringPanel sp = SpringPanel.Begin(panel.gameObject, panel.transform.localPosition + OffsetTo(index), strength);
		if (Centered) sp.onFinished = CenterReached;
	}

	// Springs the row nearest the middle of the view to the middle and reports it to centerCallback.
	public void ReCenter() { Center(true); }

	void Center(bool spring)
	{
		UIPanel panel = Panel;
		if (panel == null || mTemplate == null) return;
		int slot = Mathf.RoundToInt(ViewPosition());
		if (!wrapContent) slot = Mathf.Clamp(slot, 0, Mathf.Max(0, maxNum - 1));
		Vector3 offset = OffsetTo(slot);
		if (spring && offset.sqrMagnitude > 0.01f)
			SpringPanel.Begin(panel.gameObject, panel.transform.localPosition + offset, 13f).onFinished = CenterReached;
		else
		{
			panel.Shift(offset);
			Update();
			CenterReached();
		}
	}

	void CenterReached()
	{
		int slot = Mathf.RoundToInt(ViewPosition());
		foreach (KeyValuePair<GameObject, int> pair in mSlotOf)
			if (pair.Value == slot && pair.Key != null)
			{
				if (centerCallback != null) centerCallback(pair.Key);
				return;
			}
	}
}

// A button picture with four states; its sprite follows the state and presses.
public class JALTENORImageButton : MonoBehaviour
{
	public enum BTNTYPE { Normal, Downed, Disabled }

	public string normalSprite;
	public string pressedSprite;
	public string disabledSprite;
	public string downedSprite;
	public bool pixelSnap = true;
	[SerializeField] BTNTYPE mType = BTNTYPE.Normal;
	[SerializeField] UISprite mTarget;
	[SerializeField] UILabel mLabel;
	[SerializeField] BoxCollider mCollider;
	[NonSerialized] JALTENORImageButton mLastClick;

	public UISprite target { get { if (mTarget == null) mTarget = GetComponentInChildren<UISprite>(true); return mTarget; } set { mTarget = value; } }
	public UILabel label { get { if (mLabel == null) mLabel = GetComponentInChildren<UILabel>(true); return mLabel; } set { mLabel = value; } }
	public BoxCollider boxCollider { get { if (mCollider == null) mCollider = GetComponent<BoxCollider>(); return mCollider; } set { mCollider = value; } }

	// Disabled also switches the collider off, so touches pass it by.
	public BTNTYPE currentType
	{
		get { return mType; }
		set
		{
			mType = value;
			BoxCollider col = boxCollider;
			if (col != null) col.enabled = value != BTNTYPE.Disabled;
			Show(StateSprite());
		}
	}

	string StateSprite()
	{
		switch (mType)
		{
			case BTNTYPE.Downed: return downedSprite;
			case BTNTYPE.Disabled: return disabledSprite;
			default: return normalSprite;
		}
	}

	void Show(string sprite)
	{
		UISprite t = target;
		if (t == null || string.IsNullOrEmpty(sprite)) return;
		t.spriteName = sprite;
		if (pixelSnap) t.MakePixelPerfect();
	}

	void OnEnable() { Show(StateSprite()); }

	void OnPress(bool pressed)
	{
		if (mType == BTNTYPE.Disabled) return;
		Show(pressed ? pressedSprite : StateSprite());
	}

	void OnClick()
	{
		if (mType == BTNTYPE.Disabled) return;
		JALTENORImageButton head = FirstOfGroup();
		if (head != null) head.mLastClick = this;
	}

	// The first button under the same parent keeps which button of the group was clicked last.
	JALTENORImageButton FirstOfGroup()
	{
		Transform parent = transform.parent;
		if (parent == null) return this;
		for (int i = 0; i < parent.childCount; i++)
		{
			JALTENORImageButton b = NGUITools.Own<JALTENORImageButton>(parent.GetChild(i).gameObject);
			if (b != null) return b;
		}
		return this;
	}

	public JALTENORImageButton GetLastClickButton() { return mLastClick; }
}

// Frame animation over the sprites whose names start with the prefix, looping or back and forth,
// optionally snapping the sprite to each frame's size and taking frames from any loaded atlas.
public class JALTENORSpriteAnimation : UISpriteAnimation
{
	public enum LOOPTYPE { Loop, PingPong }

	public LOOPTYPE LoopType = LOOPTYPE.Loop;
	public bool Snap = true;
	public bool MultiAtlas;

	[NonSerialized] int mStep = 1;
	[NonSerialized] readonly List<UIAtlas> mAtlases = new List<UIAtlas>();

	public int FPS { get { return framesPerSecond; } set { framesPerSecond = value; } }
	public string Prefix { get { return namePrefix; } set { namePrefix = value; } }

	protected override void RebuildSpriteList()
	{
		mAtlases.Clear();
		if (!MultiAtlas) { base.RebuildSpriteList(); return; }
		mSpriteNames.Clear();
		SortedDictionary<string, UIAtlas> frames = new SortedDictionary<string, UIAtlas>(StringComparer.Ordinal);
		foreach (UIAtlas atlas in UnityEngine.Object.FindObjectsOfType<UIAtlas>())
			foreach (UISpriteData sp in atlas.spriteList)
				if (sp != null && sp.name.StartsWith(mPrefix) && !frames.ContainsKey(sp.name)) frames.Add(sp.name, atlas);
		foreach (KeyValuePair<string, UIAtlas> pair in frames) { mSpriteNames.Add(pair.Key); mAtlases.Add(pair.Value); }
		mIndex = 0;
	}

	protected override void Update()
	{
		if (mSpriteNames.Count == 0) RebuildSpriteList();
		if (mSpriteNames.Count < 2 || mFPS <= 0) return;
		mDelta += RealTime.deltaTime;
		float rate = 1f / mFPS;
		while (mDelta > rate)
		{
			mDelta -= rate;
			int next = mIndex + mStep;
			if (LoopType == LOOPTYPE.PingPong && (next < 0 || next >= mSpriteNames.Count))
			{
				mStep = -mStep;
				next = mIndex + mStep;
			}
			mIndex = Mod(next, mSpriteNames.Count);
			ShowFrame();
		}
	}

	static int Mod(int a, int n) { return ((a % n) + n) % n; }

	protected override void ShowFrame()
	{
		UISprite sprite = NGUITools.Own<UISprite>(gameObject);
		if (sprite == null) return;
		if (MultiAtlas && mIndex < mAtlases.Count) sprite.atlas = mAtlases[mIndex];
		sprite.spriteName = mSpriteNames[mIndex];
		if (Snap) sprite.MakePixelPerfect();
	}
}

// A camera moved by dragging the objects that carry a JALTENORDragCamera, kept over rootForBounds.
public class JALTENORDraggableCamera : MonoBehaviour
{
	public Transform rootForBounds;
	public Vector2 scale = Vector2.one;
	public UIDragObject.DragEffect dragEffect = UIDragObject.DragEffect.MomentumAndSpring;
	public bool smoothDragStart = true;
	public float momentumAmount = 35f;
	public float outScale;

	[NonSerialized] Vector2 mMomentum;
	[NonSerialized] bool mPressed;

	internal void Press(bool pressed)
	{
		if (!enabled) return;
		mPressed = pressed;
		if (pressed) mMomentum = Vector2.zero;
	}

	internal void Drag(Vector2 delta)
	{
		if (!enabled) return;
		Vector2 move = Vector2.Scale(delta, -scale);
		Move(move);
		if (dragEffect != UIDragObject.DragEffect.None) mMomentum = Vector2.Lerp(mMomentum, move * (momentumAmount * 0.01f), 0.5f);
	}

	void Move(Vector2 move)
	{
		Transform t = transform;
		t.position += new Vector3(move.x, move.y, 0f);
		Constrain(outScale * 100f);
	}

	// Keeps the camera's position within the bounds of rootForBounds' widgets, give or take slack.
	void Constrain(float slack)
	{
		if (rootForBounds == null || rootForBounds.parent == null) return;
		Vector3 min, max;
		if (!NGUIMath.WidgetBounds(rootForBounds.parent, rootForBounds, false, out min, out max)) return;
		Transform space = rootForBounds.parent;
		Vector3 p = space.InverseTransformPoint(transform.position);
		if (scale.x != 0f) p.x = Mathf.Clamp(p.x, min.x - slack, max.x + slack);
		if (scale.y != 0f) p.y = Mathf.Clamp(p.y, min.y - slack, max.y + slack);
		transform.position = space.TransformPoint(p);
	}

	void Update()
	{
		if (mPressed || mMomentum.sqrMagnitude < 0.0001f) return;
		Move(mMomentum);
		mMomentum = Vector2.Lerp(mMomentum, Vector2.zero, NGUIMath.SpringLerp(9f, RealTime.deltaTime));
		if (mMomentum.sqrMagnitude < 0.0001f) Constrain(0f);
	}
}

// Passes presses and drags on its object to a draggable camera.
public class JALTENORDragCamera : MonoBehaviour
{
	public JALTENORDraggableCamera draggableCamera;

	void OnPress(bool pressed) { if (enabled && draggableCamera != null) draggableCamera.Press(pressed); }
	void OnDrag(Vector2 delta) { if (enabled && draggableCamera != null) draggableCamera.Drag(delta); }

	public static JALTENORDragCamera Get(GameObject go)
	{
		JALTENORDragCamera dc = NGUITools.Own<JALTENORDragCamera>(go);
		if (dc == null) dc = go.AddComponent<JALTENORDragCamera>();
		return dc;
	}
}
