/*
 * Cycles a label through a list of waiting texts, advancing one entry each time more than
 * mDeltaTime seconds have passed and wrapping back to the start. When the list is empty, Start
 * fills it from four localization keys and raises the parent panel's depth to 1000.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectWaiting : MonoBehaviour
{
	public UILabel mLabel;
	public List<string> mListText = new List<string>();
	private float mCountTime = 0;
	public float mDeltaTime = 0.5f;
	private int mIndex = 0;
	
	void Start()
	{
		// 获取关联组件
		if (mLabel == null)
		{
			mLabel = this.GetComponent<UILabel>();
		}
		// Only used when no texts were supplied beforehand.
		if (mListText.Count < 1)
		{
			mListText.Add(PLocalization.Localize("UIPublicLabelWaitingText1"));
			mListText.Add(PLocalization.Localize("UIPublicLabelWaitingText2"));
			mListText.Add(PLocalization.Localize("UIPublicLabelWaitingText3"));
			mListText.Add(PLocalization.Localize("UIPublicLabelWaitingText4"));
		}
		UIPanel panel = transform.parent.gameObject.GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.depth = 1000;
		}
	}
	
	void Update()
	{
		mCountTime += Time.deltaTime;
		// With 0.5 s the text changes about twice a second; time beyond the threshold is dropped
		// when the timer resets to zero.
		if (mCountTime > mDeltaTime)
		{
			mCountTime = 0;
			if (mListText.Count > 0)
			{
				// The index is checked before use, so a list shrunk at runtime wraps to 0 instead
				// of reading out of range.
				if (mIndex >= mListText.Count)
				{
					mIndex = 0;
				}
				else if (mIndex < 0)
				{
					mIndex = 0;
				}
				string text = mListText[mIndex];
				mIndex += 1;
				
				if (mLabel != null)
				{
					mLabel.text = text;
				}
			}
		}
	}
}
