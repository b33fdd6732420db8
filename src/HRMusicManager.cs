/*
 * Singleton component that plays looping background music and voice clips, all loaded
 * asynchronously by path. Music reuses one child AudioSource. Ordinary voices each get a fresh
 * "Voice" child that is destroyed after the clip ends, while tutorial voices reuse one dedicated
 * source. mDicTempClip caches voice clips by name, and a null value marks a load in progress.
 * DelayLoadTempVoiceAsset preloads names into this cache and DelayPlayVoice waits on them. Volumes
 * are saved to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ZalveFen;

public class HRMusicManager : MonoBehaviour
{
	/// <summary>
	/// Set only by GetInstance, which creates a new GameObject named after the type on first use.
	/// </summary>
	protected static HRMusicManager mInstance;
	private AudioSource mAudioSourceMusic;
	// 教程专用声道
	private AudioSource mNoviceGuideAudio;

	private float mMusicVolume = 1.0f;
	/// <summary>
	/// Starts at 1.0 and takes the saved value only after GetVoiceVolume or SetVoiceVolume runs;
	/// the play methods read this field, not PlayerPrefs.
	/// </summary>
	private float mVoiceVolume = 1.0f;
	
	// 语音缓存
	private Dictionary<string, AudioClip> mDicTempClip = new Dictionary<string, AudioClip>();

	public static HRMusicManager GetInstance()
	{
		if (mInstance == null)
		{
			lock (typeof(HRMusicManager))
			{
				if (mInstance == null)
				{
					GameObject go = new GameObject(typeof(HRMusicManager).Name);
					mInstance = go.AddComponent<HRMusicManager>();
				}
			}
		}
		return mInstance;
	}

	// 获取音乐音量
	public float GetMusicVolume()
	{
		// Reads the saved value, falling back to the current field, and caches it in the field.
		mMusicVolume = PlayerPrefs.GetFloat("MusicVolume", mMusicVolume);
		
		return mMusicVolume;
	}
	
	// 设置音乐音量
	public void SetMusicVolume(float volume)
	{
		// An unchanged value skips the save; a changed one is written through at once and applied
		// to the music source if it exists.
		if (mMusicVolume != volume)
		{
			mMusicVolume = volume;
			
			PlayerPrefs.SetFloat("MusicVolume", mMusicVolume);
			PlayerPrefs.Save();
			
			if (mAudioSourceMusic != null)
			{
				mAudioSourceMusic.volume = mMusicVolume;
			}
		}
	}
	
	public void PlayMusic(MUSICTYPE type)
	{
		StartCoroutine(DelayPlayMusic(type));
	}
	
	protected IEnumerator DelayPlayMusic(MUSICTYPE type)
	{
		// The music source is created once as a looping 2D child (panLevel 0) and reused for later
		// tracks.
		if (mAudioSourceMusic == null)
		{
			GameObject go = new GameObject("Music");
			go.transform.parent = transform;
			mAudioSourceMusic = go.AddComponent<AudioSource>();
			mAudioSourceMusic.loop = true;
			mAudioSourceMusic.volume = mMusicVolume;
			mAudioSourceMusic.panLevel = 0;
			mAudioSourceMusic.spread = 360;
			mAudioSourceMusic.playOnAwake = false;
			mAudioSourceMusic.pitch = 1;
		}
		if (mAudioSourceMusic != null)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Music_");
			sb.Append(type.ToString());
			AudioClip clip = null;
			// The clip name is compared with "Music_" plus the enum name, such as Music_Home; when
			// that clip is already assigned nothing is loaded and playback is not restarted.
			if (mAudioSourceMusic.clip == null || mAudioSourceMusic.clip.name != sb.ToString())
			{
				GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
				yield return StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, 
					string.Format("Audio/Music/{0}.mp3", sb.ToString()), typeof(AudioClip)));
				if (holder.obj != null)
				{
					clip = holder.obj as AudioClip;
					if (clip != null)
					{
						mAudioSourceMusic.clip = clip;
						if (type == MUSICTYPE.Home)
						{
							mAudioSourceMusic.volume = mMusicVolume;
						}
						else
						{
							// Non-Home tracks play at 80%: a music volume of 1.0 gives 0.8.
							mAudioSourceMusic.volume = mMusicVolume * 0.8f;
						}
						mAudioSourceMusic.Play();
					}
					holder.obj = null;
				}
				// The bundle is unloaded whether or not the clip loaded.
				GTResourceManager.UnloadAssetBundle(holder.Name, false);
			}
		}
	}
	
	public void PlayMusic()
	{
		// Has no effect until DelayPlayMusic has created the music source.
		if (mAudioSourceMusic != null)
		{
			mAudioSourceMusic.Play();
		}
	}
	
	public void PauseMusic()
	{
		if (mAudioSourceMusic != null)
		{
			mAudioSourceMusic.Pause();
		}
	}
	
	// 获取语音音量
	public float GetVoiceVolume()
	{
		mVoiceVolume = PlayerPrefs.GetFloat("VoiceVolume", mVoiceVolume);
		return mVoiceVolume;
	}
	
	// 设置语音音量
	public void SetVoiceVolume(float volume)
	{
		if (mVoiceVolume != volume)
		{
			mVoiceVolume = volume;

			PlayerPrefs.SetFloat("VoiceVolume", mVoiceVolume);
			PlayerPrefs.Save();
			
			// Only existing children whose names contain "Voice" are updated, which covers both
			// the per-voice sources and the tutorial source.
			AudioSource[] arrSource = GetComponentsInChildren<AudioSource>();
			foreach (AudioSource source in arrSource)
			{
				if (source.gameObject.name.Contains("Voice"))
				{ 
					source.volume = volume;
				}
			}
		}
	}
	
	/// <summary>
	/// 语音播放，课程教程的专用声道
	/// 防止与其他声道冲突，终止课程语音、停止上一次的课程语音、播放当前课程语音
	/// </summary>
	public void PlayNoviceGuideVoice(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return;
		}
		StopNoviceGuideVoice();
		// The tutorial source is created once and reused, so each new tutorial line replaces the
		// previous clip on the same source.
		if (mNoviceGuideAudio == null)
		{
			GameObject go = new GameObject("Voice");
			go.transform.parent = transform;
			mNoviceGuideAudio = go.AddComponent<AudioSource>();
			mNoviceGuideAudio.loop = false;
			mNoviceGuideAudio.pitch = 1;
			mNoviceGuideAudio.panLevel = 0;
			mNoviceGuideAudio.spread = 360;
			mNoviceGuideAudio.playOnAwake = false;
		}
		StartCoroutine(DelayPlayNoviceGuideVoice(name));
	}
	
	private IEnumerator DelayPlayNoviceGuideVoice(string name)
	{
		AudioClip clip = null;

		// 如果剪辑还未创建，现在创建
		if (!mDicTempClip.ContainsKey(name))
		{
			// A null entry is stored first so concurrent requests see the key and wait in
			// DelayPlayVoice rather than loading a second time. If the load fails, the entry is
			// removed.
			mDicTempClip.Add(name, null);
			
			GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
			yield return StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, 
				string.Format("Audio/Voice/{0}.mp3", name), typeof(AudioClip)));
			// The key may have vanished while loading, for example when UnloadTempVoiceAsset
			// cleared the cache, so it is added again instead of indexed.
			if (mDicTempClip.ContainsKey(name))
			{
				mDicTempClip[name] = holder.obj as AudioClip;
			}
			else
			{
				mDicTempClip.Add(name, (holder.obj as AudioClip));
			}
			if (mDicTempClip.ContainsKey(name) && mDicTempClip[name] == null)
			{
				mDicTempClip.Remove(name);
			}
			holder.obj = null;
			GTResourceManager.UnloadAssetBundle(holder.Name, false);
		}
		
		if (mDicTempClip.ContainsKey(name))
		{
			clip = mDicTempClip[name];
		}
		
		if (mNoviceGuideAudio != null)
		{
			mNoviceGuideAudio.clip = clip;
			// Volume is reapplied on every play, so changes made through SetVoiceVolume take
			// effect on the next line.
			mNoviceGuideAudio.volume = mVoiceVolume;
			mNoviceGuideAudio.Play();
		}
	}
	
	public void StopNoviceGuideVoice()
	{
	}
	
	public void PlayVoice(AudioClip clip)
	{
		if (clip != null && mVoiceVolume > 0.0f)
		{
			GameObject go = new GameObject("Voice");
			go.transform.parent = transform;
			AudioSource audio = go.AddComponent<AudioSource>();
			audio.clip = clip;
			audio.loop = false;
			audio.volume = mVoiceVolume;
			audio.pitch = 1;
			audio.panLevel = 0;
			audio.spread = 360;
			audio.playOnAwake = false;
			audio.Play();
			// The object lives for (clip length + 0.1) × Time.timeScale: a 2 s clip at time scale
			// 1 is removed after 2.1 s.
			Destroy(go, (clip.length + 0.1f) * Time.timeScale);
		}
	}
	
	/// <summary>
	/// 播放宠物语音
	/// </summary>
	public void PlayVoice(int id, float speed)
	{
		// Ids of 0 or below are ignored; the id's decimal text serves as the voice name.
		if (id > 0)
		{
			PlayVoice(id.ToString(), speed);
		}
	}
	
	// 播放语音
	public void PlayVoice(string voiceName)
	{
		PlayVoice(voiceName, 1); 
	}
	
	public void PlayVoice(string voiceName, float speed)
	{
		PlayVoice(voiceName, speed, 0);
	}
	
	public void PlayVoice(string voiceName, float speed, float delay)
	{
		// Voices are skipped at a volume of 0.5 or below; a length of 1000 stands for the whole
		// clip, because it is later clamped to the clip length.
		if (mVoiceVolume > 0.5f)
		{
			StartCoroutine(DelayPlayVoice(voiceName, speed, delay, 0, 1000));
		}
	}
	
	// 音频剪辑
	public void PlayVoice(string voiceName, float speed, float delay, float start, float length)
	{
		if (mVoiceVolume > 0.5f)
		{
			StartCoroutine(DelayPlayVoice(voiceName, speed, delay, start, length));
		}
	}
	
	// 卸载缓存音频数据
	public void UnloadTempVoiceAsset()
	{
		// Clearing while a load is in flight makes waiting DelayPlayVoice calls exit, and the
		// loader re-adds its key when the load ends.
		mDicTempClip.Clear();
	}
	
	// 临时加载音频数据
	public IEnumerator DelayLoadTempVoiceAsset(List<string> list)
	{
		// Names load one at a time in list order; names already cached or loading are skipped, and
		// failed loads leave no entry.
		if (list != null && list.Count > 0)
		{
			for (int i = 0, max = list.Count; i < max; i++)
			{
				string name = list[i];
				
				// 如果剪辑还未创建，现在创建
				if (!mDicTempClip.ContainsKey(name))
				{
					mDicTempClip.Add(name, null);
					
					GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
					yield return StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, 
						string.Format("Audio/Voice/{0}.mp3", name), typeof(AudioClip)));
					if (mDicTempClip.ContainsKey(name))
					{
						mDicTempClip[name] = holder.obj as AudioClip;
					}
					else
					{
						mDicTempClip.Add(name, (holder.obj as AudioClip));
					}
					if (mDicTempClip.ContainsKey(name) && mDicTempClip[name] == null)
					{
						mDicTempClip.Remove(name);
					}
					holder.obj = null;
					GTResourceManager.UnloadAssetBundle(holder.Name, false);
				}
			}
		}
	}

	private IEnumerator DelayPlayVoice(string voiceName, float speed, float delay, float start, float length)
	{
		AudioClip clip = null;
		if (mDicTempClip.ContainsKey(voiceName))
		{
			// Waits for a load that another coroutine has already started. If that load returned
			// null, its entry is removed and this loop stops.
			while (mDicTempClip[voiceName] == null)
			{
				yield return 1;
				
				if (!mDicTempClip.ContainsKey(voiceName))
				{
					yield break;
				}
			}
			clip = mDicTempClip[voiceName];
		}
		else
		{
			// When the name is not cached, the clip is loaded directly and cached on success.
			GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
			yield return StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, 
				string.Format("Audio/Voice/{0}.mp3", voiceName), typeof(AudioClip)));
			if (holder.obj != null)
			{
				clip = holder.obj as AudioClip;
				// Another coroutine may have cached the name while this load was pending.
				if (!mDicTempClip.ContainsKey(voiceName))
				{
					mDicTempClip.Add(voiceName, clip);
				}
				holder.obj = null;
			}
			GTResourceManager.UnloadAssetBundle(holder.Name, false);
		}
		
		if (clip != null)
		{
			GameObject go = new GameObject("Voice");
			go.transform.parent = transform;
			AudioSource audio = go.AddComponent<AudioSource>();
			AudioClip playClip = clip;
			// Negative start or length values are made positive.
			start = Mathf.Abs(start);
			length = Mathf.Abs(length);
			// Trimming happens only when start exceeds 0.01 s; otherwise the whole clip plays, and
			// length only limits how long the object lives.
			if (start > 0.01f)
			{
				float[] oldData = new float[clip.samples * clip.channels]; 
				clip.GetData(oldData, 0);
				// Seconds are converted to sample indices in proportion. With 44100 samples over 1
				// s, start 0.5 gives index 22050. GetData fills interleaved frames, so indices are
				// scaled by the channel count.
				int startIndex = (int)(clip.samples * start / clip.length) * clip.channels;
				int endIndex = (int)(clip.samples * (start + length) / clip.length) * clip.channels;
				if (startIndex < 0)
				{
					startIndex = 0;
				}
				else if (startIndex > oldData.Length)
				{
					startIndex = oldData.Length;
				}
				if (endIndex > oldData.Length)
				{
					endIndex = oldData.Length;
				}
				float[] newData = null;
				// An empty or reversed range, such as a start past the clip's end, falls back to
				// the full sample data.
				if (startIndex < endIndex)
				{
					newData = new float[endIndex - startIndex];
					for (int i = startIndex; i < endIndex; i++)
					{
						float val = oldData[i];
						newData[i - startIndex] = val;
					}
				}
				else
				{
					newData = oldData;
				}
				// The frame count is the interleaved sample count divided by channels; channels
				// and frequency are kept from the source clip.
				playClip = AudioClip.Create(string.Format("{0}_Copy", voiceName), newData.Length / clip.channels,
					clip.channels, clip.frequency, false, false); 
				playClip.SetData(newData, 0);
			}
			audio.clip = playClip;
			audio.loop = false;
			audio.volume = mVoiceVolume;
			audio.pitch = 1;
			audio.panLevel = 0;
			audio.spread = 360;
			audio.playOnAwake = false;
			audio.PlayDelayed(delay);
			// With the default length of 1000 and a 3 s clip, length becomes 3, so the object is
			// destroyed after (delay + 3.1) × Time.timeScale.
			if (length > playClip.length)
			{
				length = playClip.length;
			}
			Destroy(go, (delay + length + 0.1f) * Time.timeScale);
		}
	}
}
