// Stand-in for NGUI's helpers: NGUITools, NGUIMath's bounds, RealTime, BetterList, ByteReader, Localization.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return UnityEngine.Random.Range(min, max + 1);
	}

	public static string GetHierarchy(GameObject obj)
	{
		if (obj == null) return "";
		string path = obj.name;
		for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "\\" + path;
		return path;
	}

	public static string GetTypeName<T>()
	{
		string s = typeof(T).ToString();
		if (s.StartsWith("UI")) s = s.Substring(2);
		else if (s.StartsWith("UnityEngine.")) s = s.Substring(12);
		return s;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = Own<T>(t.gameObject);
			if (comp != null) return comp;
		}
		return null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		return trans == null ? null : FindInParents<T>(trans.gameObject);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// Components of one type on go, without making blank ones on placeholder objects.
	internal static T Own<T>(GameObject go) where T : class
	{
		if (go == null) return null;
		T[] found = go.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}
}

// Rectangles of widgets measured in another transform's space.
internal static class NGUIMath
{
	internal static bool WidgetBounds(Transform relativeTo, Transform content, bool includeInactive, out Vector3 min, out Vector3 max)
	{
		min = new Vector3(float.MaxValue, float.MaxValue, 0f);
		max = new Vector3(float.MinValue, float.MinValue, 0f);
		bool any = false;
		foreach (UIWidget w in content.gameObject.GetComponentsInChildren<UIWidget>(includeInactive))
		{
			if (!includeInactive && !w.enabled) continue;
			Vector3[] corners = w.localCorners;
			for (int i = 0; i < 4; i += 2)
			{
				Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corners[i]));
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
			any = true;
		}
		if (!any) { min = max = Vector3.zero; }
		return any;
	}

	/// <summary>
	/// A closed-form exponential; NGUI instead steps a lerp once per millisecond of deltaTime,
	/// which gives close but not identical factors.
	/// </summary>
	internal static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		return 1f - MathF.Exp(-strength * deltaTime);
	}
}

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

/// <summary>
/// Holds only size, indexing and Add over a List; NGUI's BetterList is array-backed and exposes its
/// buffer and many more list methods.
/// </summary>
public class BetterList<T>
{
	readonly List<T> mList = new List<T>();

	public int size { get { return mList.Count; } }
	public T this[int i] { get { return mList[i]; } set { mList[i] = value; } }
	public void Add(T item) { mList.Add(item); }
}

public class ByteReader
{
	internal readonly byte[] buffer;

	public ByteReader(byte[] bytes) { buffer = bytes; }
}

// NGUI's own text table; the game reads its texts through PLocalization and only names this type.
public static class Localization
{
}
