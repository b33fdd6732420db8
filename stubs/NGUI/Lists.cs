// Stand-in for NGUI's lists: UIScrollView, UIScrollBar, UIGrid, UITable, UICenterOnChild.
using System;
using System.Collections.Generic;
using UnityEngine;

// A clipped panel whose content is dragged: moving the panel one way and its clip region the other keeps the view in place.
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits;
	public float momentumAmount = 35f;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public OnDragNotification onDragFinished;
	public OnDragNotification onStoppedMoving;
	[NonSerialized] public Vector3 currentMomentum = Vector3.zero;

	protected UIPanel mPanel;
	protected Transform mTrans;
	[NonSerialized] bool mPressed;

	public UIPanel panel { get { Init(); return mPanel; } }
	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	void Awake() { Init(); }

	void Init()
	{
		if (mTrans == null) mTrans = transform;
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
	}

	bool Bounds(out Vector3 min, out Vector3 max)
	{
		Init();
		return NGUIMath.WidgetBounds(mTrans, mTrans, false, out min, out max);
	}

	public virtual void MoveRelative(Vector3 relative)
	{
		Init();
		mPanel.Shift(relative);
		UpdateScrollbars(false);
	}

	// Puts the view at x (0 left .. 1 right) and y (0 top .. 1 bottom) of the content.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Vector3 min, max;
		if (!Bounds(out min, out max) || mPanel == null) return;
		Vector4 cr = mPanel.finalClipRegion;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		float cx = canMoveHorizontally ? Mathf.Lerp(min.x + hx, max.x - hx, x) : cr.x;
		float cy = canMoveVertically ? Mathf.Lerp(max.y - hy, min.y + hy, y) : cr.y;
		mPanel.Shift(new Vector3(cr.x - cx, cr.y - cy, 0f));
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition()
	{
		Vector2 pv = UIWidget.PivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		UpdateScrollbars(false);
	}

	/// <summary>
	/// recalculateBounds is ignored: bounds are measured again on every call, whereas NGUI reuses
	/// its cached bounds when the argument is false.
	/// </summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		Vector3 min, max;
		if (!Bounds(out min, out max) || mPanel == null) return;
		Vector4 cr = mPanel.finalClipRegion;
		if (horizontalScrollBar != null)
			SetBar(horizontalScrollBar, max.x - min.x, cr.z, (cr.x - cr.z * 0.5f) - min.x);
		if (verticalScrollBar != null)
			SetBar(verticalScrollBar, max.y - min.y, cr.w, max.y - (cr.y + cr.w * 0.5f));
	}

	void SetBar(UIScrollBar bar, float content, float view, float scrolled)
	{
		float over = content - view;
		bar.barSize = content > 0f ? Mathf.Clamp01(view / content) : 1f;
		bar.value = over > 0f ? Mathf.Clamp01(scrolled / over) : 0f;
		bool show = showScrollBars == ShowCondition.Always || (showScrollBars == ShowCondition.OnlyIfNeeded ? over > 0f : mPressed);
		UIWidget w = NGUITools.Own<UIWidget>(bar.gameObject);
		// The bar's alpha jumps straight to 1 or 0 here; NGUI fades scroll bars in and out over
		// several frames instead.
		if (w != null) w.alpha = show ? 1f : 0f;
	}

	// How far the content must move so that the view lies within it (or, if smaller, sits at its top left).
	Vector3 ConstrainOffset()
	{
		Vector3 min, max;
		if (!Bounds(out min, out max) || mPanel == null) return Vector3.zero;
		Vector4 cr = mPanel.finalClipRegion;
		float vx0 = cr.x - cr.z * 0.5f, vx1 = cr.x + cr.z * 0.5f, vy0 = cr.y - cr.w * 0.5f, vy1 = cr.y + cr.w * 0.5f;
		Vector3 d = Vector3.zero;
		if (canMoveHorizontally)
		{
			if (max.x - min.x < cr.z || vx0 < min.x) d.x = vx0 - min.x;
			else if (vx1 > max.x) d.x = vx1 - max.x;
		}
		if (canMoveVertically)
		{
			if (max.y - min.y < cr.w || vy1 > max.y) d.y = vy1 - max.y;
			else if (vy0 < min.y) d.y = vy0 - min.y;
		}
		return d;
	}

	internal void Press(bool pressed)
	{
		Init();
		if (pressed)
		{
			mPressed = true;
			currentMomentum = Vector3.zero;
			SpringPanel sp = NGUITools.Own<SpringPanel>(gameObject);
			if (sp != null) sp.enabled = false;
			UpdateScrollbars(false);
			return;
		}
		if (!mPressed) return;
		mPressed = false;
		bool springing = false;
		if (restrictWithinPanel)
		{
			Vector3 d = ConstrainOffset();
			if (d.sqrMagnitude > 0.01f)
			{
				SpringPanel.Begin(gameObject, mTrans.localPosition + d, 13f).onFinished = Stopped;
				springing = true;
			}
		}
		if (onDragFinished != null) onDragFinished();
		foreach (UICenterOnChild center in GetComponentsInChildren<UICenterOnChild>())
			if (center.enabled) { center.Recenter(); springing = true; }
		foreach (JALTENORWrapContent wrap in GetComponentsInChildren<JALTENORWrapContent>())
			if (wrap.enabled && wrap.centerCallback != null) { wrap.ReCenter(); springing = true; }
		UpdateScrollbars(false);
		if (!springing) Stopped();
	}

	void Stopped() { if (onStoppedMoving != null) onStoppedMoving(); }

	// A finger drag of delta (in the panel's units).
	internal void Drag(Vector2 delta)
	{
		Init();
		if (disableDragIfFits)
		{
			Vector3 min, max;
			Bounds(out min, out max);
			Vector2 view = mPanel.GetViewSize();
			if (max.x - min.x <= view.x && max.y - min.y <= view.y) return;
		}
		Vector3 rel = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
		// currentMomentum is only stored: this stub has no per-frame step that applies it, so
		// content does not keep coasting after release as it does in NGUI.
		currentMomentum = rel * 0.01f * momentumAmount;
		MoveRelative(rel);
	}
}

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	[SerializeField] float mValue;
	[SerializeField] float mSize = 1f;
	public OnDragFinished onDragFinished;

	/// <summary>
	/// Setting value or barSize only stores the clamped number; NGUI's scroll bar also moves its
	/// thumb and notifies its listeners, which this stub never does.
	/// </summary>
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}

// Places its active children in cells, row by row (or column by column), maxPerLine to a line.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	[SerializeField] Arrangement arrangement = Arrangement.Horizontal;
	[SerializeField] int maxPerLine;
	[SerializeField] float cellWidth = 200f;
	[SerializeField] float cellHeight = 200f;

	protected virtual void Start() { Reposition(); }

	public virtual void Reposition()
	{
		int x = 0, y = 0;
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			float depth = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

// Lays its active children side by side by their own sizes, with padding around each, columns to a row (0: one row).
public class UITable : MonoBehaviour
{
	public Vector2 padding = Vector2.zero;
	[SerializeField] int columns;

	protected virtual void Start() { Reposition(); }

	public void Reposition()
	{
		Transform t = transform;
		float x = 0f, y = 0f, rowHeight = 0f;
		int col = 0;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			Vector3 min, max;
			NGUIMath.WidgetBounds(child, child, false, out min, out max);
			Vector3 s = child.localScale;
			min = Vector3.Scale(min, s);
			max = Vector3.Scale(max, s);
			child.localPosition = new Vector3(x + padding.x - min.x, -(y + padding.y) - max.y, child.localPosition.z);
			x += (max.x - min.x) + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, (max.y - min.y) + padding.y * 2f);
			if (columns > 0 && ++col >= columns)
			{
				col = 0;
				x = 0f;
				y += rowHeight;
				rowHeight = 0f;
			}
		}
	}
}

// Springs its scroll view so that the child nearest the middle of the view sits in the middle.
public class UICenterOnChild : MonoBehaviour
{
	[SerializeField] float springStrength = 8f;
	[NonSerialized] GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable() { Recenter(); }

	internal void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null || sv.panel == null) return;
		Vector3[] corners = sv.panel.worldCorners;
		Vector3 center = (corners[2] + corners[0]) * 0.5f;
		Transform closest = null;
		float best = float.MaxValue;
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			float d = (child.position - center).sqrMagnitude;
			if (d < best) { best = d; closest = child; }
		}
		if (closest == null) { mCenteredObject = null; return; }
		mCenteredObject = closest.gameObject;
		Transform pt = sv.panel.cachedTransform;
		Vector3 offset = pt.InverseTransformPoint(closest.position) - pt.InverseTransformPoint(center);
		if (!sv.canMoveHorizontally) offset.x = 0f;
		if (!sv.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		SpringPanel.Begin(pt.gameObject, pt.localPosition - offset, springStrength);
	}
}
