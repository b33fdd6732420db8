using UnityEngine;

/// <summary>
/// 聊天列表排列
/// Stacks the active children top to bottom, each as tall as its tallest widget plus spacing, so
/// chat lines of different heights do not overlap (a UIGrid cell has one fixed height).
/// </summary>
[AddComponentMenu("Custom/ChatGrid")]
public class ChatGrid : MonoBehaviour
{
	public float spacing = 10.0f;

	public void Reposition()
	{
		float y = 0.0f;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			// The child's widgets give its extent below and above its own origin.
			float top = 0.0f;
			float bottom = 0.0f;
			UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
			for (int j = 0; j < widgets.Length; j++)
			{
				UIWidget w = widgets[j];
				float wy = 0.0f;
				for (Transform t = w.transform; t != child; t = t.parent)
				{
					wy += t.localPosition.y;
				}
				float pivotY = 1.0f - ((int)w.pivot / 3) * 0.5f;	// 0 bottom, 0.5 middle, 1 top
				top = Mathf.Max(top, wy + (1.0f - pivotY) * w.height);
				bottom = Mathf.Min(bottom, wy - pivotY * w.height);
			}
			child.localPosition = new Vector3(child.localPosition.x, y - top, child.localPosition.z);
			y -= top - bottom + spacing;
		}
	}
}
