// Stand-in for NGUI's input side: EventDelegate, UIEventListener, UICamera (touch delivery), UIInput, UIToggle, UIButtonScale, UIPlayTween, UIDragObject, UIDragScrollView, UIAnchor.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A callback kept in a list: a delegate, or a target script and the name of one of its methods.
public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (m == null) { Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType()); return false; }
		m.Invoke(mTarget, null);
		return true;
	}

	internal bool Matches(Callback call) { return mCallback != null && mCallback == call; }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) if (del != null) del.Execute();
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		foreach (EventDelegate del in list) if (del != null && del.Matches(callback)) return;
		list.Add(new EventDelegate(callback));
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		list.Add(new EventDelegate(callback));
	}
}

// Forwards the touch messages an object receives to delegates.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = NGUITools.Own<UIEventListener>(go);
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

// The UI camera: delivers touches to the object under them as NGUI does, by sending OnPress, OnDrag and OnClick.
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 totalDelta;
	}

	static readonly List<UICamera> sList = new List<UICamera>();
	public static MouseOrTouch currentTouch;

	[NonSerialized] bool mEventsOff;

	void OnEnable() { sList.Add(this); }
	void OnDisable() { sList.Remove(this); }

	public void SetEventEnable(bool enable) { mEventsOff = !enable; }

	// True when the enabled UI cameras take touches (all of them, if any are switched off none does).
	static bool Listening
	{
		get
		{
			foreach (UICamera cam in sList) if (cam != null && cam.mEventsOff) return false;
			return true;
		}
	}

	// Whether a touch can hit go: active, and its colliders (if it has any) enabled.
	static bool Hittable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider[] cols = go.GetComponents<Collider>();
		if (cols.Length == 0) return true;
		foreach (Collider c in cols) if (c.enabled) return true;
		return false;
	}

	static void Notify(GameObject go, string funcName, object arg)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, arg, SendMessageOptions.DontRequireReceiver);
	}

	// A tap on go: press, release, click. Returns false when the touch could not reach it.
	public static bool Click(GameObject go)
	{
		if (!Listening || !Hittable(go)) return false;
		currentTouch = new MouseOrTouch();
		try
		{
			Notify(go, "OnPress", true);
			Notify(go, "OnPress", false);
			Notify(go, "OnClick", null);
		}
		finally { currentTouch = null; }
		return true;
	}

	// A finger put down on go at screen point from, moved to screen point to in steps (step runs the
	// frames between moves) and lifted over target: press, drags and release go to go, as the touch
	// was pressed there, and the drop to target. Input.mousePosition follows the finger.
	public static bool Drag(GameObject go, Vector3 from, Vector3 to, GameObject target, int steps, Action step)
	{
		if (!Listening || !Hittable(go)) return false;
		currentTouch = new MouseOrTouch();
		try
		{
			Input.SetMousePosition(from);
			Input.SetMouseButton(0, true);
			Notify(go, "OnPress", true);
			step();
			for (int i = 1; i <= steps; i++)
			{
				Vector3 last = Input.mousePosition;
				Input.SetMousePosition(Vector3.Lerp(from, to, (float)i / steps));
				Vector2 delta = Input.mousePosition - last;
				currentTouch.totalDelta += delta;
				Notify(go, "OnDrag", delta);
				step();
			}
			Input.SetMouseButton(0, false);
			Notify(go, "OnPress", false);
			Notify(target, "OnDrop", go);
		}
		finally { currentTouch = null; }
		return true;
	}
}

// A text field: keeps its value, shows it (or the default text) on its label and tells onChange / onSubmit.
public class UIInput : MonoBehaviour
{
	public static UIInput current;

	// The label the view links in the inspector: the input's own child label (none is made where the view has none).
	[SerializeField] UILabel mLabel;
	public UILabel label { get { if (mLabel == null) mLabel = System.Linq.Enumerable.FirstOrDefault(GetComponentsInChildren<UILabel>(true)); return mLabel; } set { mLabel = value; } }
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";

	public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; UpdateLabel(); } }

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (v == mValue) return;
			mValue = v;
			UpdateLabel();
			Fire(onChange);
		}
	}

	// What pressing Enter in the field does.
	public void Submit() { Fire(onSubmit); }

	void Fire(List<EventDelegate> list)
	{
		UIInput before = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = before; }
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}

	// Length with every character outside ASCII counted twice, as wide characters take two columns.
	public static int GetStringLength(string text)
	{
		if (string.IsNullOrEmpty(text)) return 0;
		int length = 0;
		foreach (char c in text) length += c < 0x80 ? 1 : 2;
		return length;
	}
}

// A check box or, with a group number, one of a set of radio buttons.
public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> sList = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mIsActive;

	public bool value { get { return mIsActive; } set { Set(value); } }

	void OnEnable() { sList.Add(this); }
	void OnDisable() { sList.Remove(this); }

	void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		if (!state && !optionCanBeNone && mIsActive && group != 0 && !AnyOtherActive()) return;
		if (mIsActive == state) return;
		mIsActive = state;
		if (state && group != 0)
			foreach (UIToggle other in sList.ToArray())
				if (other != this && other != null && other.group == group && other.mIsActive) other.Set(false);
		UIToggle before = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = before; }
	}

	bool AnyOtherActive()
	{
		foreach (UIToggle other in sList) if (other != this && other != null && other.group == group && other.mIsActive) return true;
		return false;
	}
}

// Scales its object while the pointer hovers over it.
public class UIButtonScale : MonoBehaviour
{
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	[NonSerialized] Vector3 mScale;
	[NonSerialized] bool mHovered;

	void OnHover(bool isOver)
	{
		if (isOver == mHovered) return;
		if (isOver) mScale = transform.localScale;
		transform.localScale = isOver ? Vector3.Scale(mScale, hover) : mScale;
		mHovered = isOver;
	}
}

// Plays the tweens of its object when it is clicked.
public class UIPlayTween : MonoBehaviour
{
	void OnClick()
	{
		foreach (UITweener tw in gameObject.GetComponents<UITweener>())
		{
			tw.ResetToBeginning();
			tw.Play(true);
		}
	}
}

public class UIDragObject : MonoBehaviour
{
	public enum DragEffect { None, Momentum, MomentumAndSpring }
}

// Passes drags on its object to a scroll view.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView Target { get { return scrollView != null ? scrollView : NGUITools.FindInParents<UIScrollView>(gameObject); } }

	void OnPress(bool pressed)
	{
		UIScrollView sv = Target;
		if (enabled && sv != null) sv.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		UIScrollView sv = Target;
		if (enabled && sv != null) sv.Drag(delta);
	}
}

// Which screen edge an object is placed against; the game places anchored objects itself.
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center, CenterTop, CenterBottom, CenterLeft, CenterRight }

	public Side side = Side.Center;
}
