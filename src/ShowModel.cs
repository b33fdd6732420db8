/*
 * Holds four callbacks with the signature GTResource.LoadResouce expects. Each one plays the
 * loaded main object as an AudioClip on a new child object, and they differ only in how playback
 * is started. The component disables itself on its first OnGUI call.
 */
using UnityEngine;

public class ShowModel : MonoBehaviour
{

    void OnGUI()
    {
        enabled = false;
    }

    void LoadAssetBack1(ABResource res)
    {
	    Debug.Log(res.MainObj.name);
	    // A direct cast throws when the main object is not an audio clip, so the null check only
	    // covers a missing object.
	    AudioClip bgm = (AudioClip)res.MainObj;
	    if (bgm != null)
	    {
	        GameObject g = new GameObject("TestMusic");
	        g.transform.parent = transform;
	        AudioSource audioSource = g.AddComponent<AudioSource>();
	        audioSource.clip = bgm;
	        audioSource.loop = false;
            // A pan level of zero makes the source fully 2D, so its position has no effect.
            audioSource.panLevel = 0.0f;
            audioSource.spread = 360;
            audioSource.playOnAwake = false;
	        audioSource.Play(10);
	        // The child object is destroyed 20 seconds after creation, whatever the start delay.
	        // The bundle is then unloaded without freeing the clip already taken from it.
	        Destroy(g, 20);
	    }
	    res.Bundle.Unload(false);
	}
    void LoadAssetBack2(ABResource res)
    {
	    Debug.Log(res.MainObj.name);
	    AudioClip bgm = (AudioClip)res.MainObj;
	    if (bgm != null)
	    {
	        GameObject g = new GameObject("TestMusic");
	        g.transform.parent = transform;
	        AudioSource audioSource = g.AddComponent<AudioSource>();
	        audioSource.clip = bgm;
	        audioSource.loop = false;
            audioSource.panLevel = 0.0f;
            audioSource.spread = 360;
            audioSource.playOnAwake = false;
	        // PlayDelayed takes its delay in seconds, so the sound starts 10 seconds in and is cut
	        // off when the object is destroyed at 20.
	        audioSource.PlayDelayed(10);
	        Destroy(g, 20);
	    }
	    res.Bundle.Unload(false);
	}
    void LoadAssetBack3(ABResource res)
    {
	    Debug.Log(res.MainObj.name);
	    AudioClip bgm = (AudioClip)res.MainObj;
	    if (bgm != null)
	    {
	        GameObject g = new GameObject("TestMusic");
	        g.transform.parent = transform;
	        AudioSource audioSource = g.AddComponent<AudioSource>();
	        audioSource.clip = bgm;
	        audioSource.loop = false;
            audioSource.panLevel = 0.0f;
            audioSource.spread = 360;
            audioSource.playOnAwake = false;
	        // PlayScheduled takes an absolute time on the audio DSP clock, not a delay from now.
	        audioSource.PlayScheduled(10);
	        Destroy(g, 20);
	    }
	    res.Bundle.Unload(false);
	}
    void LoadAssetBack4(ABResource res)
    {
	    Debug.Log(res.MainObj.name);
	    AudioClip bgm = (AudioClip)res.MainObj;
	    if (bgm != null)
	    {
	        GameObject g = new GameObject("TestMusic");
	        g.transform.parent = transform;
	        AudioSource audioSource = g.AddComponent<AudioSource>();
	        audioSource.clip = bgm;
	        audioSource.loop = false;
            audioSource.panLevel = 0.0f;
            audioSource.spread = 360;
            audioSource.playOnAwake = false;
	        // The start time is set and then scheduled again with the same value.
	        audioSource.SetScheduledStartTime(10);
	        audioSource.PlayScheduled(10);
	        Destroy(g, 20);
	    }
	    res.Bundle.Unload(false);
	}
}
