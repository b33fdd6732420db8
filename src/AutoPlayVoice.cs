/*
 * Plays the sound named by VoiceName through the music manager each time the object is enabled,
 * unless the name is empty.
 */
using UnityEngine;

public class AutoPlayVoice : MonoBehaviour {
	public string VoiceName;

	private bool mIsOnce = true;

	// Use this for initialization
	void Start () {
		if(mIsOnce)
		{
			mIsOnce = false;
		}
	}

	void OnEnable()
	{
		if(VoiceName.Equals(string.Empty))
		{
			return;
		}
		HRMusicManager.GetInstance().PlayVoice(VoiceName);
    }
}
