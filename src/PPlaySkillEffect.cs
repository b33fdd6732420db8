/*
 * Plays UI effects on this object: a sprite animation built from a sorted range of an atlas's
 * sprites, a particle prefab created under this transform, or a role image texture. PlayEffect
 * sets up the sprite and starts DelayLoadTexture, which waits for the atlas and builds the frame
 * list. Update then advances frames every PlayDeltaTime and, after mPlayNum loops, notifies
 * ReceiveObject and destroys the effect object. Each asset load polls GTResourceManager once per
 * frame until the asset is available.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 
using ZalveFen;

/// <summary>
/// 播放UI的技能特效类
/// </summary>
public class PPlaySkillEffect : MonoBehaviour 
{
    public GameObject ReceiveObject; 
    public string ReceiveFunction; 

	private string mEffectName; // 图集名

	/// <summary>
	/// Zero means the animation loops without end; Update compares mPlayCount against it.
	/// </summary>
	private int mPlayNum; // 播放次数

	private GameObject mEffectObject; // 特效自身

	private UISprite mSprite; // ＵＩ的精灵

	/// <summary>
	/// Counts completed passes through mListSpriteName, incremented each time the index wraps to 0.
	/// </summary>
	private int mPlayCount; // 播放次数

	private bool mLoadTextureOverFlag; // 加载图集完成

	private float mPlayTime; // 播放的时间

	public float PlayDeltaTime = 0.1f; // 播放的间隔时间

	private int mPlayIndex; // 播放索引

	private List<string> mListSpriteName = new List<string>(); // 精灵列表

	public PFixParticle FixParticle; 

	/// <summary>
    /// 播放技能特效
	/// </summary>
	/// <param name="effect">Effect.</param>
	/// <param name="startIndex">Start index.</param>
    public float PlayEffect(GameObject effect, int effectId, int playNum, int startIndex, int endIndex, int depth)
	{
        return PlayEffect(effect, effectId.ToString(), playNum, startIndex, endIndex, depth); 
    }

    /// <summary>
    /// 播放技能特效
    /// </summary>
    /// <param name="effect">Effect.</param>
    /// <param name="startIndex">Start index.</param>
    public float PlayEffect(GameObject effect, string effectId, int playNum, int startIndex, int endIndex, int depth)
    {
		mEffectObject = effect; 
		mEffectName = effectId; 
		mPlayNum = playNum; 

		mSprite = gameObject.GetComponent<UISprite>(); 
		if (mSprite == null)
		{
			mSprite = gameObject.AddComponent<UISprite>(); 
		}

		if (mSprite != null)
		{
			mSprite.depth = depth;
			
			StartCoroutine(DelayLoadTexture(startIndex, endIndex)); 
		}

		// Estimate made before any clamping: e.g. PlayDeltaTime 0.1, indices 1 to 10 and playNum 2
		// give 0.1 × 10 × 2 = 2 seconds; playNum 0 or less returns a single pass.
		float ret = PlayDeltaTime * (Mathf.Abs(endIndex - startIndex) + 1); 
		if (playNum > 0)
		{
			ret *= playNum; 
		}

		return ret; 
	}

	void OnDestory()
	{
		StopAllCoroutines(); 
	}

	/// <summary>
	/// 加载纹理
	/// </summary>
	/// <returns>The load texture.</returns>
	/// <param name="startIndex">Start index.</param>
	/// <param name="endIndex">End index.</param>
	private IEnumerator DelayLoadTexture(int startIndex, int endIndex)
	{
		mLoadTextureOverFlag = false; 

		mListSpriteName.Clear(); 
		while (GTResourceManager.GetCombatEffectAtlas(mEffectName) == null)
		{
			yield return 1;
		}

		mSprite.atlas = GTResourceManager.GetCombatEffectAtlas(mEffectName);
		List<string> listTemp = new List<string>(); 
		int max = mSprite.atlas.spriteList.Count; 
		for (int i = 0; i < max; i++)
		{
			UISpriteData data = mSprite.atlas.spriteList[i]; 
			if (data != null)
			{
				listTemp.Add(data.name); 
			}
		}
		// Frame order comes from sorting sprite names, and the indices below are 1-based positions
		// in that sorted list.
		listTemp.Sort(); 

		// Both indices are clamped to 1..count; e.g. with 8 sprites, start 10 and end 3 become 8
		// and 3, giving sprites 8 down to 3 in reverse.
		if (startIndex > listTemp.Count)
		{
			startIndex = listTemp.Count; 
		}
		else if (startIndex < 1)
		{
			startIndex = 1; 
		}
		
		if (endIndex > listTemp.Count)
		{
			endIndex = listTemp.Count; 
		}
		else if (endIndex < 1)
		{
			endIndex = 1; 
		}

		if (startIndex <= endIndex)
		{
			for (int i = startIndex; i <= endIndex; i++)
			{
				int temp = i - 1; 
				if (temp >= 0 && temp < listTemp.Count)
				{
					mListSpriteName.Add(listTemp[temp]); 
				}
			}
		}
		else
		{
			for (int i = startIndex; i >= endIndex; i--)
			{
				int temp = i - 1; 
				if (temp >= 0 && temp < listTemp.Count)
				{
					mListSpriteName.Add(listTemp[temp]); 
				}
			}
		}
		mPlayIndex = 0; 

		mSprite.spriteName = mListSpriteName[mPlayIndex]; 
		mSprite.PMakePixelPerfect(); 

		mLoadTextureOverFlag = true; 
	}

	void Update()
	{
		if (mLoadTextureOverFlag)
		{
			mPlayTime += Time.deltaTime; 
			// Time past the interval is dropped when the timer resets, so frames advance at most
			// once per Update.
			if (mPlayTime > PlayDeltaTime)
			{
				mPlayTime = 0.0f; 
				mPlayIndex++; 
				if (mPlayIndex >= mListSpriteName.Count)
				{
					mPlayIndex = 0; 
					mPlayCount++; 
				}

				// Once the loop count is reached no frame is redrawn; DontRequireReceiver means a
				// missing handler on ReceiveObject is not an error.
				if (mPlayNum != 0 && mPlayCount >= mPlayNum)
				{
				    if (ReceiveObject != null && !string.IsNullOrEmpty(ReceiveFunction))
				    {
				        ReceiveObject.SendMessage(ReceiveFunction, SendMessageOptions.DontRequireReceiver); 
				    }

					if (mEffectObject != null)
					{
						GameObject.Destroy(mEffectObject); 
					}
				}
				else
				{
					mSprite.spriteName = mListSpriteName[mPlayIndex]; 
					mSprite.PMakePixelPerfect(); 

					if (!mSprite.enabled)
					{
						mSprite.enabled = true; 
					}
				}
			}
		}
	}

    public void PlayParticleEffect(GameObject effect, string name, float t)
    {
        StartCoroutine(DelayPlayParticleEffect(effect, name, t)); 
    }

    public IEnumerator DelayPlayParticleEffect(GameObject effect, string name, float t)
    {
		mEffectObject = effect; 

        string path = string.Format("Effect/{0}.prefab", name);
        GTResourceManager.GameObjectHolder holder = new GTResourceManager.GameObjectHolder();
        // The created object is placed under this transform; FixParticle then rescans its own
        // children so new renderers pick up its render queue.
        yield return StartCoroutine(GTResourceManager.CreateUIGameObjectAsync(holder, path, true, transform, false, null));

		if (FixParticle != null)
		{
			FixParticle.ResetRenderQueue(); 
		}

        // Scheduled t seconds after the prefab load completes, not after this call.
        GameObject.Destroy(mEffectObject, t);
    }

    public void PlayRoleImageEffect(string name)
    {
        StartCoroutine(DelayPlayRoleImageEffect(name)); 
    }

    private IEnumerator DelayPlayRoleImageEffect(string name)
    {
        UITexture tex = gameObject.GetComponent<UITexture>();
        if (tex != null)
        {
            while (GTResourceManager.GetCombatRoleImageEffect(name) == null)
            {
                yield return 1;
            }
            tex.mainTexture = GTResourceManager.GetCombatRoleImageEffect(name);
            tex.MakePixelPerfect();
        }
    }
}
