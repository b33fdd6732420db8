using UnityEngine;

/// <summary>
/// 进度条滚动
/// Moves this object's UISprite fillAmount from its current value to a target over a duration,
/// in real time. The target may pass 1: each whole unit is one full bar (a level gained), and the
/// bar then refills from empty, so 0.3 to 1.45 fills the bar once and stops at 0.45.
/// </summary>
[AddComponentMenu("Custom/PTweenFilled")]
public class PTweenFilled : MonoBehaviour
{
	private float mFrom;
	private float mTo;
	private float mDuration;
	private float mTime;
	private UISprite mSprite;

	public static PTweenFilled Begin(GameObject go, float duration, float amount)
	{
		PTweenFilled tween = go.GetComponent<PTweenFilled>();
		if (tween == null)
		{
			tween = go.AddComponent<PTweenFilled>();
		}
		tween.mSprite = go.GetComponent<UISprite>();
		tween.mFrom = tween.mSprite != null ? tween.mSprite.fillAmount : 0.0f;
		tween.mTo = amount;
		tween.mDuration = duration;
		tween.mTime = 0.0f;
		tween.enabled = true;
		return tween;
	}

	/// <summary>
	/// The amount reached so far, whole bars included, e.g. 1.2 after one full bar and a fifth.
	/// </summary>
	public float GetRealAmount()
	{
		float factor = mDuration > 0.0f ? Mathf.Clamp01(mTime / mDuration) : 1.0f;
		return Mathf.Lerp(mFrom, mTo, factor);
	}

	void Update()
	{
		mTime += RealTime.deltaTime;
		float amount = GetRealAmount();
		if (mSprite != null)
		{
			// Up to 1 the bar shows the amount itself; past 1 only the part of the current bar.
			mSprite.fillAmount = amount > 1.0f ? amount - Mathf.FloorToInt(amount) : amount;
		}
		if (mTime >= mDuration)
		{
			enabled = false;
		}
	}
}
