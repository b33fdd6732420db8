/*
 * Gives plain classes a MonoBehaviour to start coroutines on. It creates the host GameObject on
 * the first request and reuses it after that; Unity's null check also treats a destroyed host as
 * missing, so the host is recreated.
 */
using UnityEngine;

public class CoroutineManager : MonoBehaviour {

    private static CoroutineManager mInstance = null;
    public static CoroutineManager GetInstance()
    {
        if (mInstance == null)
        {
            GameObject obj = new GameObject("CoroutineManager");
            mInstance = obj.AddComponent<CoroutineManager>();
        }
        return mInstance;
    }
}
