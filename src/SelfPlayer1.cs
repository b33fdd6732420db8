/*
 * Pulses the alpha of a black TweenColor on this object in a repeating four-second pattern while
 * mOpen is set. Update adds up real or scaled frame time, and each time the counter passes 4 it
 * starts four coroutines one second apart. All four drive the same TweenColor, so each later one
 * restarts the tween an earlier one was running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SelfPlayer1 : MonoBehaviour {
    public bool mOpen = false;
    public bool IgnoreTimeScale = true;
    /// <summary>
    /// Starts at 4 so the first pattern begins on the first frame mOpen is true, not four seconds
    /// later.
    /// </summary>
    float mLocalTimeCount = 4;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (mOpen)
        {
            float delta = (IgnoreTimeScale == true) ? RealTime.deltaTime : Time.deltaTime;
            mLocalTimeCount += delta;
            if (mLocalTimeCount > 4)
            {
                // Subtracting 4 instead of zeroing keeps the leftover time, so a long frame does
                // not shift later cycles.
                mLocalTimeCount -= 4;
                StartCoroutine(PlayEffect(150,0,0.6f,0));
                StartCoroutine(PlayEffect2(150, 35, 0.4f, 1));
                StartCoroutine(PlayEffect(150, 70, 0.2f, 2));
                StartCoroutine(PlayEffect2(150, 35, 0.4f, 3));
            }
        }

	}

    /// <summary>
    /// One flash: fades alpha from start/255 to end/255 in 0.1 s, holds for time, then fades back
    /// over time; start 150, end 0, time 0.6 takes alpha from about 0.59 to 0 and back over 0.6 s.
    /// </summary>
    IEnumerator PlayEffect(float start,float end,float time,float wait)
    {
        yield return new WaitForSeconds(wait);
        TweenColor tween = transform.GetComponent<TweenColor>();
        if (tween == null)
        {
            tween = transform.gameObject.AddComponent<TweenColor>();
        }
        tween.from = new Color(0, 0, 0, start / 255);
        tween.to = new Color(0, 0, 0, end / 255);
        tween.ResetToBeginning();
        tween.duration = 0.1f;
        tween.Play(true);

        yield return new WaitForSeconds(time);
        if (tween == null)
        {
            tween = transform.gameObject.AddComponent<TweenColor>();
        }
        tween.to = new Color(0, 0, 0, start / 255);
        tween.from = new Color(0, 0, 0, end / 255);
        tween.ResetToBeginning();
        tween.duration = time;
        tween.Play(true);
    }


    /// <summary>
    /// Flicker: after the first 0.1 s fade to end, swings to start·0.4 (60/255 for start 150), back
    /// to end, and up to start at 0.1 s steps, so each 0.2 s tween is cut short by the next.
    /// </summary>
    IEnumerator PlayEffect2(float start, float end, float time, float wait)
    {
        yield return new WaitForSeconds(wait);
        TweenColor tween = transform.GetComponent<TweenColor>();
        if (tween == null)
        {
            tween = transform.gameObject.AddComponent<TweenColor>();
        }
        tween.from = new Color(0, 0, 0, start / 255);
        tween.to = new Color(0, 0, 0, end / 255);
        tween.ResetToBeginning();
        tween.duration = 0.1f;
        tween.Play(true);

        yield return new WaitForSeconds(0.1f);
        if (tween == null)
        {
            tween = transform.gameObject.AddComponent<TweenColor>();
        }
        tween.to = new Color(0, 0, 0, start*0.4f / 255);
        tween.from = new Color(0, 0, 0, end / 255);
        tween.ResetToBeginning();
        tween.duration = 0.2f;
        tween.Play(true);

        yield return new WaitForSeconds(0.1f);
        if (tween == null)
        {
            tween = transform.gameObject.AddComponent<TweenColor>();
        }
        tween.from = new Color(0, 0, 0, start * 0.4f / 255);
        tween.to = new Color(0, 0, 0, end / 255);
        tween.ResetToBeginning();
        tween.duration = 0.2f;
        tween.Play(true);

        yield return new WaitForSeconds(0.1f);
        if (tween == null)
        {
            tween = transform.gameObject.AddComponent<TweenColor>();
        }
        tween.to = new Color(0, 0, 0, start / 255);
        tween.from = new Color(0, 0, 0, end / 255);
        tween.ResetToBeginning();
        tween.duration = 0.2f;
        tween.Play(true);
    }
}
