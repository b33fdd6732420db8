/*
 * Times this component from Start and, unless looping, posts the returnString notification once
 * elapsed seconds reach time, then removes itself and calls destroyEnd.
 */
using UnityEngine;

public class ConcealEffect : MonoBehaviour
{
    public float time;
    private float star_time;
    public bool is_loop;

    public ConcealEffectEnd destroyEnd;
    public string returnString;
    // Use this for initialization
    void Start()
    {
        star_time = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (is_loop)
        {
            return;
        }
        float last_time = Time.time - star_time;
        if (last_time >= time)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, returnString, null);
            // Unity defers this destruction to the end of the frame, so the callback below still
            // runs.
            Destroy(this);

            if (destroyEnd != null)
            {
                destroyEnd();
            }
        }
    }
}
