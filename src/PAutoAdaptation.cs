using UnityEngine;

/// <summary>
/// 自动适配屏幕
/// Sizes the UIWidget on this object for the screen. The UI is laid out 768 wide and 1024 high;
/// a screen taller than that shape shows more UI height, and the widget takes the extra height on
/// top of baseSize. E.g. a 640x1136 screen shows 768x1363, so a base height of 650 becomes 989.
/// </summary>
[AddComponentMenu("Custom/PAutoAdaptation")]
public class PAutoAdaptation : MonoBehaviour
{
	public Vector2 baseSize = new Vector2(768.0f, 1024.0f);

	private const float DesignWidth = 768.0f;
	private const float DesignHeight = 1024.0f;

	void Start()
	{
		Reset();
	}

	/// <summary>
	/// Applies baseSize again, e.g. after it was changed.
	/// </summary>
	public void Reset()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null)
		{
			return;
		}
		Vector2 screen = HRSceneManager.GetCurrentScreenSize();
		float extraHeight = Mathf.Max(0.0f, screen.y * DesignWidth / screen.x - DesignHeight);
		widget.width = Mathf.RoundToInt(baseSize.x);
		widget.height = Mathf.RoundToInt(baseSize.y + extraHeight);
	}
}
