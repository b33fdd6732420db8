using UnityEngine;

/// <summary>
/// 文字交替闪烁
/// Shows text1 and text2 in turn on this object's UILabel, each fading in and out, e.g. the level
/// now and the level after an upgrade. The text changes while the label is fully faded out.
/// </summary>
[AddComponentMenu("Custom/PTweenColorLabel")]
[RequireComponent(typeof(UILabel))]
public class PTweenColorLabel : MonoBehaviour
{
	public string text1 = string.Empty;
	public string text2 = string.Empty;

	private const float FadeTime = 0.6f;	// seconds to fade one way

	private UILabel mLabel;
	private float mBaseAlpha;
	private float mTime;

	void Start()
	{
		mLabel = GetComponent<UILabel>();
		mBaseAlpha = mLabel.alpha;
	}

	void Update()
	{
		mTime += RealTime.deltaTime;
		// Each text takes two fade times: in, then out. Odd turns show text2.
		int turn = Mathf.FloorToInt(mTime / (FadeTime * 2.0f));
		float phase = Mathf.Repeat(mTime, FadeTime * 2.0f) / FadeTime;
		mLabel.text = turn % 2 == 0 ? text1 : text2;
		mLabel.alpha = mBaseAlpha * (1.0f - Mathf.Abs(phase - 1.0f));
	}
}
