using UnityEngine;

/// <summary>
/// 面板透明度渐变
/// Tweens the alpha of the UIPanel on this object, fading a whole panel and everything in it.
/// </summary>
[AddComponentMenu("Custom/PTweenPanelAlpha")]
public class PTweenPanelAlpha : UITweener
{
	public float from = 1.0f;
	public float to = 1.0f;

	private UIPanel mPanel;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (mPanel == null)
		{
			mPanel = GetComponent<UIPanel>();
		}
		if (mPanel != null)
		{
			mPanel.alpha = Mathf.Lerp(from, to, factor);
		}
	}

	/// <summary>
	/// Fades the panel on go from its current alpha to alpha over duration seconds.
	/// </summary>
	public static PTweenPanelAlpha Begin(GameObject go, float duration, float alpha)
	{
		PTweenPanelAlpha tween = UITweener.Begin<PTweenPanelAlpha>(go, duration);
		UIPanel panel = go.GetComponent<UIPanel>();
		tween.from = panel != null ? panel.alpha : 1.0f;
		tween.to = alpha;
		if (duration <= 0.0f)
		{
			tween.Sample(1.0f, true);
			tween.enabled = false;
		}
		return tween;
	}
}
