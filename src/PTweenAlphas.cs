using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 整体透明度渐变（隐身）
/// Fades every widget under this object together, e.g. a combat card turning invisible and back.
/// Each widget keeps its own alpha relative to the others. Runs on game time, so it follows the
/// combat speed. When the fade ends, ReceiveFunction is sent to ReceiveTarget (nothing if empty).
/// </summary>
[AddComponentMenu("Custom/PTweenAlphas")]
public class PTweenAlphas : MonoBehaviour
{
	public GameObject ReceiveTarget;
	public string ReceiveFunction;
	public float PlayTime = 0.2f;

	private List<UIWidget> mWidgets;
	private List<float> mBaseAlphas;
	private float mFactor = 1.0f;	// 1 fully shown, 0 invisible
	private float mTarget = 1.0f;

	/// <summary>
	/// true fades back in to full, false fades out to invisible, over PlayTime seconds from
	/// wherever the fade stands now.
	/// </summary>
	public void PlayAlpha(bool show)
	{
		if (mWidgets == null)
		{
			// The alphas found on the first call count as fully shown.
			mWidgets = new List<UIWidget>(GetComponentsInChildren<UIWidget>(true));
			mBaseAlphas = new List<float>();
			for (int i = 0; i < mWidgets.Count; i++)
			{
				mBaseAlphas.Add(mWidgets[i].alpha);
			}
		}
		mTarget = show ? 1.0f : 0.0f;
		enabled = true;
	}

	void Update()
	{
		if (mWidgets == null)
		{
			enabled = false;
			return;
		}
		float step = PlayTime > 0.0f ? Time.deltaTime / PlayTime : 1.0f;
		mFactor = mTarget > mFactor ? Mathf.Min(mFactor + step, mTarget) : Mathf.Max(mFactor - step, mTarget);
		for (int i = 0; i < mWidgets.Count; i++)
		{
			if (mWidgets[i] != null)
			{
				mWidgets[i].alpha = mBaseAlphas[i] * mFactor;
			}
		}
		if (mFactor == mTarget)
		{
			enabled = false;
			if (ReceiveTarget != null && !string.IsNullOrEmpty(ReceiveFunction))
			{
				ReceiveTarget.SendMessage(ReceiveFunction, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
