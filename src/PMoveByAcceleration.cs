/*
 * Each frame sets local x and y opposite to device acceleration, scaled by MaxDistance, keeping
 * local z.
 */
using UnityEngine;

/// <summary>
/// 随着重力感应偏移
/// </summary>
[AddComponentMenu("Custom/PMoveByAcceleration(随重力感应偏移)")]
public class PMoveByAcceleration : MonoBehaviour 
{
	public float MaxDistance = 20; // 偏移的最大距离

	void LateUpdate()
	{
		Vector3 pos = new Vector3(-Input.acceleration.x, -Input.acceleration.y, 0.0f);
		pos *= MaxDistance; 
		transform.localPosition = new Vector3(pos.x, pos.y, transform.localPosition.z);
	}
}
