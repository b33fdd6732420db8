/*
 * Moves this object along x toward the camera's position relative to SelfScene, scaled by
 * MoveFactor, and steps only when the target is more than one unit from the last position set.
 */
using UnityEngine;

/// <summary>
/// 跟随摄像机位置的类
/// </summary>
public class PFollowCamera : MonoBehaviour
{
	public float MoveFactor; // 移动因子
	public Camera Cam;  // 摄像机
	public GTScene SelfScene;
	private Vector3 mOldPos = Vector3.zero; // 旧位置

	void LateUpdate()
	{
		if (Cam != null)
		{
		    Vector3 pos = Vector3.zero; 
		    if (SelfScene != null)
		    {
		        pos = SelfScene.transform.localPosition;
		    }
			Vector3 move = (Cam.transform.localPosition - pos) * MoveFactor - mOldPos;
			move = new Vector3(move.x, 0.0f, 0.0f); 
			// E.g. MoveFactor 0.5 and relative x 12 give target 6; from a last x of 5 the gap of 1
			// is not enough, from 4.5 it moves.
			if (move.magnitude > 1.0f)
			{
				Vector3 newPos = (Cam.transform.localPosition - pos) * MoveFactor; 
				transform.localPosition = new Vector3(newPos.x, transform.localPosition.y, transform.localPosition.z); 
				mOldPos = transform.localPosition; 
			}
		}
	}
}
