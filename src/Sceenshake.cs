/*
 * Shakes this object up and down while a combat flag is set, and puts it back when the flag
 * clears. Update reads the flag every frame, starting or stopping the shake. Starting sets up a
 * ping-pong position tween once and saves the position; stopping disables the tween and restores
 * that position.
 */
using UnityEngine;

public class Sceenshake : MonoBehaviour
{
    private TweenPosition Tween;

    public bool Begin;
    /// <summary>
    /// Keeps the tween from being set up again each frame; MoveScreenStop clears it.
    /// </summary>
    private bool begin;

    public float Length = 20f;

    public float DirTime = 0.001f;

    public Vector3 posBegin = Vector3.zero;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Begin = HRLogicCombat.GetInstance().GetmBegin();
        if (Begin)
        {
            MoveScreenStart();
        }
        else
        {
            MoveScreenStop();
        }
    }
    public void MoveScreenStart()
    {
        if (!begin)
        {
            begin = true;
            Tween = this.transform.gameObject.GetComponent<TweenPosition>();
            if (Tween == null)
            {
                Tween = this.transform.gameObject.AddComponent<TweenPosition>();
            }
            if (Tween != null)
            {
                Vector3 rot = transform.localPosition;
                posBegin = rot;
                // With Length 20 and y = 5, the tween swings between y = 15 and y = -5.
                Tween.from = new Vector3(rot.x, rot.y + Length / 2, rot.z);
                Tween.to = new Vector3(rot.x, rot.y - Length / 2, rot.z);
                Tween.duration = DirTime;
                Tween.style = UITweener.Style.PingPong;
                Tween.enabled = true;
            }
        }
    }


    public void MoveScreenStop()
    {
        begin = false;
        Tween = this.transform.gameObject.GetComponent<TweenPosition>();
        if (Tween != null)
        {
            Tween.enabled = false;
            // This runs only if a TweenPosition exists.
            transform.localPosition = posBegin;
        }
    }
}
