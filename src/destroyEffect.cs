using UnityEngine;

/// <summary>
/// 特效播放完后销毁
/// Destroys this object once its effect has played for time seconds, then calls destroyEnd, e.g.
/// to close the screen that showed the effect.
/// </summary>
[AddComponentMenu("Custom/destroyEffect")]
public class destroyEffect : MonoBehaviour
{
	public float time;		// 特效时长（秒）
	public DestroyEffectEnd destroyEnd;

	private float mStartTime;

	void Start()
	{
		mStartTime = Time.time;
	}

	void Update()
	{
		if (Time.time - mStartTime >= time)
		{
			// The callback runs once: the component turns off with its object.
			enabled = false;
			Destroy(gameObject);
			if (destroyEnd != null)
			{
				destroyEnd();
			}
		}
	}
}
