using UnityEngine;

/// <summary>
/// 自动旋转
/// Spins this object clockwise about its z axis, one full turn every Vectory seconds of game
/// time. After RoateNum turns it stops and sends ReceiveFunction to ReceiveTarge (nothing if
/// empty); with RoateNum 0 it spins until disabled. Turning it on again starts the count anew.
/// </summary>
[AddComponentMenu("Custom/PAutoRotation")]
public class PAutoRotation : MonoBehaviour
{
	public float Vectory = 1.0f;	// 转一圈的时间（秒）
	public float RoateNum;			// 旋转圈数，0为一直旋转
	public GameObject ReceiveTarge;
	public string ReceiveFunction;

	private float mAngle;

	void OnEnable()
	{
		mAngle = 0.0f;
	}

	/// <summary>
	/// Starts the turns from the beginning.
	/// </summary>
	public void OnPlay()
	{
		mAngle = 0.0f;
		enabled = true;
	}

	void Update()
	{
		float step = 360.0f * Time.deltaTime / Vectory;
		mAngle += step;
		Vector3 euler = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3(euler.x, euler.y, euler.z - step);
		if (RoateNum > 0.0f && mAngle >= RoateNum * 360.0f)
		{
			enabled = false;
			if (ReceiveTarge != null && !string.IsNullOrEmpty(ReceiveFunction))
			{
				ReceiveTarge.SendMessage(ReceiveFunction, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
