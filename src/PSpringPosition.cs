using UnityEngine;

/// <summary>
/// 弹簧移动
/// Springs this object's local position to a target: each frame it covers a share of the
/// remaining way that grows with strength (10 glides in over about half a second, 1000 is near
/// instant), in real time. On arrival it stops and calls onFinished.
/// </summary>
[AddComponentMenu("Custom/PSpringPosition")]
public class PSpringPosition : MonoBehaviour
{
	public delegate void OnFinished(PSpringPosition sp);

	public OnFinished onFinished;

	private Vector3 mTarget;
	private float mStrength = 10.0f;

	/// <summary>
	/// Starts go springing to pos. The callback of an earlier run is cleared, so set onFinished
	/// after this call.
	/// </summary>
	public static PSpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		PSpringPosition sp = go.GetComponent<PSpringPosition>();
		if (sp == null)
		{
			sp = go.AddComponent<PSpringPosition>();
		}
		sp.mTarget = pos;
		sp.mStrength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		// A long frame counts as one second at most, so a hitch cannot overshoot.
		float delta = Mathf.Min(RealTime.deltaTime, 1.0f);
		float share = 1.0f - (float)System.Math.Exp(-mStrength * delta);
		transform.localPosition = Vector3.Lerp(transform.localPosition, mTarget, share);
		if ((transform.localPosition - mTarget).sqrMagnitude < 0.01f)
		{
			transform.localPosition = mTarget;
			enabled = false;
			if (onFinished != null)
			{
				onFinished(this);
			}
		}
	}
}
