using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Voice recording for chat. There is no microphone on this host: a recording keeps only its
/// length, its clip data is that much silence (16-bit mono PCM at 8000 Hz), and playing a clip
/// waits for the clip's length before calling back.
/// </summary>
public class MicroPhoneInput : MonoBehaviour
{
    private const int Frequency = 8000;

    private static MicroPhoneInput m_instance = null;

    private bool mRecording = false;
    private float mRecordStart = 0f;
    private float mRecordLength = 0f;
    private Coroutine mPlaying = null;

    public static MicroPhoneInput getInstance()
    {
        if (m_instance == null)
        {
            GameObject obj = new GameObject("MicroPhoneInput");
            m_instance = obj.AddComponent<MicroPhoneInput>();
        }
        return m_instance;
    }

    public void StartRecord()
    {
        mRecording = true;
        mRecordStart = Time.realtimeSinceStartup;
        mRecordLength = 0f;
    }

    public void StopRecord()
    {
        if (!mRecording)
        {
            return;
        }
        mRecording = false;
        mRecordLength = Time.realtimeSinceStartup - mRecordStart;
    }

    /// <summary>
    /// The last finished recording as PCM bytes.
    /// </summary>
    public byte[] GetClipData()
    {
        int samples = (int)(mRecordLength * Frequency);
        return new byte[samples * 2];
    }

    /// <summary>
    /// A new clip replaces one still playing, whose callback is then not called.
    /// </summary>
    public void PlayClipData(byte[] data, Action playBack)
    {
        if (mPlaying != null)
        {
            StopCoroutine(mPlaying);
        }
        float seconds = data == null ? 0f : data.Length / 2f / Frequency;
        mPlaying = StartCoroutine(DelayPlayBack(seconds, playBack));
    }

    private IEnumerator DelayPlayBack(float seconds, Action playBack)
    {
        yield return new WaitForSeconds(seconds);
        mPlaying = null;
        if (playBack != null)
        {
            playBack();
        }
    }
}
