/*
 * Plays an intro animation for a themed panel and blinks a highlight sprite. PlayV slides the left
 * and right groups in from opposite offsets, scales the center group in from a set size, and pops
 * the Bao group in after 0.35 s. Each tween's end value is the object's current transform, so
 * PlayV must run while everything sits at its resting layout. Update fires PlayV once whenever the
 * Play flag is set and swaps the highlight sprite every 0.12 s.
 */
using UnityEngine;
using System.Collections.Generic;
public class ThemePlay : MonoBehaviour {
    
    public List<GameObject> listGameObjectLeft = new List<GameObject>();
    public List<GameObject> listGameObjectRigtht = new List<GameObject>();
    public List<GameObject> listGameObjectCenter = new List<GameObject>();
    public List<GameObject> listGameObjectBao = new List<GameObject>();
    public Vector3 scale = new Vector3(1,1,1);
    public Vector3 pos = new Vector3(0, 0, 0); 
    public float time0 = 0.1f;
    public float delay = 0.1f; 
    public float time1 = 0.35f;
    public UISprite guang;
    private int i0 = 0;
    public float mTimeLast;
    public float mTimeNow;
    private float mTimeEach = 0.12f;
    public bool Play = false;

    public void PlayV()
    {
        // If a ChongyinCopyGroup sits on this object, its chongyinOn flag is switched on for the
        // intro.
        ChongyinCopyGroup ccg = GetComponent<ChongyinCopyGroup>();
        if (ccg != null)
        {
            ccg.chongyinOn = true;
        }
        for (int i = 0; i < listGameObjectLeft.Count; i++ )
        {
            if (listGameObjectLeft[i] != null)
            {
                TweenPosition TweenPositionX = listGameObjectLeft[i].GetComponent<TweenPosition>();
                if (TweenPositionX == null)
                {
                    TweenPositionX = listGameObjectLeft[i].AddComponent<TweenPosition>();
                }
                // Starts offset by pos and ends at the current position; with pos (-300, 0, 0), an
                // item at (0, 0) enters from (-300, 0).
                TweenPositionX.from = listGameObjectLeft[i].transform.localPosition + pos;
                TweenPositionX.to = listGameObjectLeft[i].transform.localPosition;
                TweenPositionX.ResetToBeginning();
                // Horizontal slides start together; with any vertical offset the items are
                // staggered 0.1 s apart, so with delay 0.1 the third item (i = 2) starts at 0.3 s.
                if (pos.y == 0)
                {
                    TweenPositionX.delay = delay;    
                }
                else
                {
                    TweenPositionX.delay = delay + i*0.1f;    
                }
                TweenPositionX.duration = time0;
                TweenPositionX.enabled = true;
            }
        }
        for (int i = 0; i < listGameObjectRigtht.Count; i++)
        {
            if (listGameObjectRigtht[i] != null)
            {
                TweenPosition TweenPositionX = listGameObjectRigtht[i].GetComponent<TweenPosition>();
                if (TweenPositionX == null)
                {
                    TweenPositionX = listGameObjectRigtht[i].AddComponent<TweenPosition>();
                }
                // The offset is subtracted here, so the same pos brings the right group in from
                // the mirrored side.
                TweenPositionX.from = listGameObjectRigtht[i].transform.localPosition - pos;
                TweenPositionX.to = listGameObjectRigtht[i].transform.localPosition;
                TweenPositionX.ResetToBeginning();
                TweenPositionX.delay = delay;
                TweenPositionX.duration = time0;
                TweenPositionX.enabled = true;
            }
        }
        for (int i = 0; i < listGameObjectCenter.Count; i++)
        {
            if (listGameObjectCenter[i] != null)
            {
                TweenScale TweenScaleX = listGameObjectCenter[i].GetComponent<TweenScale>();
                if (TweenScaleX == null)
                {
                    TweenScaleX = listGameObjectCenter[i].AddComponent<TweenScale>();
                }
                TweenScaleX.from = scale;
                // The center group grows or shrinks from scale to its current scale over time1
                // and, unlike the other groups, is started through Play with whatever delay the
                // tween already has.
                TweenScaleX.to = listGameObjectCenter[i].transform.localScale;
                TweenScaleX.ResetToBeginning();
                TweenScaleX.duration = time1;
                TweenScaleX.Play(true);
            }
        }

        for (int i = 0; i < listGameObjectBao.Count; i++)
        {
            if (listGameObjectBao[i] != null)
            {
                TweenScale TweenScaleX = listGameObjectBao[i].GetComponent<TweenScale>();
                if (TweenScaleX == null)
                {
                    TweenScaleX = listGameObjectBao[i].AddComponent<TweenScale>();
                }
                TweenScaleX.from = new Vector3(0.01f, 0.01f, 0.01f);
                TweenScaleX.to = new Vector3(1.0f, 1.0f, 1.0f);
                TweenScaleX.ResetToBeginning();
                TweenScaleX.delay = 0.35f;
                TweenScaleX.duration = time0;
                TweenScaleX.enabled = true;

                TweenColor TweenColorX = listGameObjectBao[i].GetComponent<TweenColor>();
                if (TweenColorX == null)
                {
                    TweenColorX = listGameObjectBao[i].AddComponent<TweenColor>();
                }
                // Only the delay is set here; the colors come from the TweenColor's existing from
                // and to values.
                TweenColorX.delay = 0.35f;
                TweenColorX.ResetToBeginning();
                TweenColorX.enabled = true;
            }
        }
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Play)
        {
            // Cleared before the call so the flag acts as a one-shot trigger, for example from the
            // Inspector.
            Play = false;
            PlayV();

        }
        mTimeNow = Time.time;
        // Blink timer in game time; the parity of i0 picks which of the two sprite names is shown
        // next.
        if (mTimeNow - mTimeLast > mTimeEach)
        {
            mTimeLast = Time.time;
            if (guang != null)
            {
                if (i0 % 2 == 0)
                {
                    i0++;
                    guang.spriteName = "label_193_2_2";
                }
                else
                {
                    i0++;
                    guang.spriteName = "label_193_2_1";
                }
            }
        }
	}
}
