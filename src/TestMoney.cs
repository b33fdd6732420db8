/*
 * For each child with a TweenPosition, starts a straight drop of 1024 units from its current
 * position, with a randomized delay and a shortened duration.
 */
using UnityEngine;
public class TestMoney : MonoBehaviour {

	void Start () {
        for (int i = 0; i < transform.childCount; i++)
        {
            TweenPosition tween = transform.GetChild(i).GetComponent<TweenPosition>();
            if (tween != null)
            {
                tween.from = new Vector3(tween.transform.localPosition.x, tween.transform.localPosition.y, tween.from.z);
                tween.to = new Vector3(tween.transform.localPosition.x, tween.transform.localPosition.y - 1024, tween.to.z);
                // Delay is 0.2 s plus a random number of tenths, e.g. a roll of 1 gives 0.3 s.
                tween.delay = NGUITools.RandomRange(0, 2) / 10f + 0.2f;
                // Duration is cut by random tenths and by the delay, e.g. an Inspector value of 2
                // s, a roll of 5 and a delay of 0.3 give 1.2 s.
                tween.duration = tween.duration - NGUITools.RandomRange(0, 10) / 10f - tween.delay;
                tween.Play(true);
            }
        }
	}

	void Update () {
	
	}
}
