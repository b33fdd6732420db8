/*
 * Shows a timed message popup. InitData sets the label text, sizes every child sprite to the label
 * height plus 40 and sets the panel depth. The popup then stays fully visible for mStandTime
 * seconds and fades the panel alpha to zero over mFadeTime before destroying its GameObject. If
 * there is no UIPanel, the object is destroyed at once.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class EffectWarming : MonoBehaviour
{
	private UIPanel mPanel = null;
	public float mStandTime = 2.0f;
	public float mFadeTime = 0.5f;
	private float mPanelAlpha = 1.0f;
	
	// 设置文字
	public void InitData(string text, int depth)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(text);
		
		UILabel label = this.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = sb.ToString();
		}
		
		UISprite[] arrSprite = this.GetComponentsInChildren<UISprite>();
		if (arrSprite != null && arrSprite.Length > 0)
		{
			for (int i = 0,max = arrSprite.Length; i < max; i++)
			{
				UISprite sprite = arrSprite[i];
				if (sprite != null)
				{
					// Adds 40 units of padding: a label 60 high gives sprites 100 high.
					sprite.height = label.height + 40;
				}
			}
		}
		
		if (mPanel == null)
		{
			mPanel = this.GetComponent<UIPanel>();
		}
		if (mPanel != null)
		{
			mPanel.depth = depth;
			mPanel.alpha = mPanelAlpha;
			StartCoroutine(DelayPlayFadeEffect());
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	private IEnumerator DelayPlayFadeEffect()
	{
		yield return new WaitForSeconds(mStandTime);
		while (mPanelAlpha > 0)
		{
			if (mPanel != null)
			{
				mPanel.alpha = mPanelAlpha;
			}
			// Alpha drops by deltaTime / mFadeTime each frame; with 0.5 s it falls 2 per second
			// and reaches zero after about half a second.
			mPanelAlpha -= Time.deltaTime * (1.0f / mFadeTime);
			yield return 1;
		}
		Destroy(this.gameObject);
	}
}
