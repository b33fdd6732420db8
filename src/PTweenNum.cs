using UnityEngine;

/// <summary>
/// 数字滚动
/// Counts the number shown on this object's UILabel from where it stands to a target over a
/// duration, in real time, so a settlement screen can roll gold and experience up from 0.
/// </summary>
[AddComponentMenu("Custom/PTweenNum")]
public class PTweenNum : MonoBehaviour
{
	private int mFrom;
	private int mTo;
	private float mDuration;
	private float mTime;
	private UILabel mLabel;

	/// <summary>
	/// Starts counting to num over duration seconds. A count still running goes on from the number
	/// it shows; a new one starts at 0.
	/// </summary>
	public static PTweenNum Begin(GameObject go, float duration, int num)
	{
		PTweenNum tween = go.GetComponent<PTweenNum>();
		if (tween == null)
		{
			tween = go.AddComponent<PTweenNum>();
		}
		tween.mFrom = tween.GetNum();
		tween.mTo = num;
		tween.mDuration = duration;
		tween.mTime = 0.0f;
		tween.enabled = true;
		return tween;
	}

	/// <summary>
	/// The number reached so far, e.g. 50 halfway from 0 to 100.
	/// </summary>
	public int GetNum()
	{
		float factor = mDuration > 0.0f ? Mathf.Clamp01(mTime / mDuration) : 1.0f;
		return Mathf.RoundToInt(Mathf.Lerp(mFrom, mTo, factor));
	}

	void Update()
	{
		mTime += RealTime.deltaTime;
		if (mLabel == null)
		{
			mLabel = GetComponent<UILabel>();
		}
		if (mLabel != null)
		{
			mLabel.text = GetNum().ToString();
		}
		if (mTime >= mDuration)
		{
			enabled = false;
		}
	}
}
