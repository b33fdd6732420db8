/*
 * Spawns fading afterimage clones of a set of template objects at a fixed interval. Update counts
 * jlTime down and, while chongyinOn is set, calls chongyinCreat. chongyinCreat clones every
 * template under parentObject, optionally combines its scale and rotation with ScaleGameObj, and
 * gives it a colour fade that runs until the clone is destroyed. SetBegin switches spawning on and
 * starts a coroutine that switches it off after waitTime seconds.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

public class ChongyinCopyGroup : MonoBehaviour
{

	public List<GameObject> chongyinObjects;	//残影列表
	public GameObject parentObject;		//残影父体
	public GameObject ScaleGameObj;		//缩放组件对象
	public bool chongyinOn = true;		//是否开启了残影
	public float yanchitime = 0.05f;		//残影延迟间隔
	/// <summary>
	/// Countdown to the next spawn. Start sets it to yanchitime, so the first spawn waits one
	/// interval rather than this initial 1 second.
	/// </summary>
	float jlTime = 1.0f;
	public float destoryTime = 0.25f; 	//消失时间

	public Color32 alphaColor = new Color32(255,255,255,255);
	public float waitTime = 0.5f;

	// Use this for initialization
	void Start ()
	{
	    jlTime = yanchitime;
	}
	
	// Update is called once per frame
	void Update ()
	{	
		//残影粒子
		jlTime -= Time.deltaTime;
		if (jlTime < 0)
		{
			if (chongyinOn)
			{
				chongyinCreat();
			}

			// The timer is reset whether or not spawning is on, so re-enabling spawns within one
			// interval. A long frame (0.1 s against a 0.05 interval) still yields one batch, and
			// the overshoot is dropped.
			jlTime = yanchitime;
		}
			
	}

	//生成残影
	void chongyinCreat()
	{
		for (int i = 0; i < chongyinObjects.Count; i++)
		{
			GameObject newChongyin = (Instantiate(chongyinObjects[i], chongyinObjects[i].transform.position, chongyinObjects[i].transform.rotation) as GameObject);
			newChongyin.transform.parent = parentObject.transform;
			// Unit local scale makes the clone inherit parentObject's scale when no ScaleGameObj
			// is set.
			newChongyin.transform.localScale = new Vector3(1,1,1);
			if (ScaleGameObj!=null)
			{
				// Componentwise product: ScaleGameObj x 2 times template x 0.5 gives 1.
				float x = ScaleGameObj.transform.localScale.x*(chongyinObjects[i].transform.localScale.x);
				float y = ScaleGameObj.transform.localScale.y*(chongyinObjects[i].transform.localScale.y);
				float z = ScaleGameObj.transform.localScale.z*(chongyinObjects[i].transform.localScale.z);
				newChongyin.transform.localScale = new Vector3(x,y,z);
				// Euler angles are summed axis by axis, not composed as rotations.
				float ex = ScaleGameObj.transform.localEulerAngles.x + chongyinObjects[i].transform.localEulerAngles.x;
				float ey = ScaleGameObj.transform.localEulerAngles.y + chongyinObjects[i].transform.localEulerAngles.y;
				float ez = ScaleGameObj.transform.localEulerAngles.z + chongyinObjects[i].transform.localEulerAngles.z;
				newChongyin.transform.localEulerAngles = new Vector3(ex,ey,ez);
			}
			
			
			// The fade duration below uses the same destoryTime, so alpha reaches 0 as the clone
			// is removed.
			Destroy(newChongyin,destoryTime);

			//添加残影消失效果
			TweenColor tween = newChongyin.GetComponent<TweenColor>();
			// Reuses a TweenColor the template already carries, otherwise adds one.
			if(tween == null) tween = newChongyin.AddComponent<TweenColor>();

			tween.from = alphaColor;
			tween.to = new Color(1f, 1f, 1f, 0f);

			tween.ResetToBeginning();
			tween.duration = destoryTime;
			tween.enabled = true;
			tween.Play(true);
			tween.style = UITweener.Style.Once;
		}
		
	}

	IEnumerator CloseEffectByTime()
	{
		yield return new WaitForSeconds(waitTime);
		chongyinOn = false;
	}
	public void SetBegin()
	{
		chongyinOn = true;
		// Every call starts its own coroutine. With waitTime 0.5, calls at t=0 and t=0.3 turn
		// spawning off at t=0.5, when the first coroutine ends.
		StartCoroutine(CloseEffectByTime());
	}
}
