/*
 * Builds a UI atlas at runtime from a texture and a sprite-data text asset, which are loaded one
 * after the other, and then animates the child widgets of a level-up panel with it. DelayPlay
 * first loads the atlas when mAtlas is null. It then scans every child widget, inactive ones
 * included, and acts by object name: the text gets a rise-and-fade tween, the glow sprite gets a
 * looping frame animation and the firework sprite gets a one-shot frame animation. Both sprite
 * animations draw from the shared mAtlas.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectUpLevel : MonoBehaviour
{
	/// <summary>
	/// Candidate positions for the firework's parent; the list is refilled on every SpriteFlower
	/// match and its first entry is consumed.
	/// </summary>
	private List<Vector3> mListFlowerPlayPos = new List<Vector3>();
	
	/// <summary>
	/// 是否已加载过资源
	/// </summary>
	private bool mLoadResourceOverFlag = false;
	
	private UIAtlas mAtlas = null;
	private UIWidget mTextUpLevel = null;
	private UISprite mSpriteEffect = null;
	private UISprite mSpriteFlower = null;
	private UISpriteAnimation mAnimFlower = null;
	
	public bool TestSwitch = false;
	
	// 判断加载资源是否完成
	public bool GetLoadResourceOverFlag()
	{
		return mLoadResourceOverFlag;
	}

	// 加载特效所需资源
	public void LoadResource()
	{
		// Runs as a coroutine of this component, so it needs an active GameObject; poll
		// GetLoadResourceOverFlag to learn when it has ended.
		StartCoroutine(DelayLoadResource());
	}

	private IEnumerator DelayLoadResource()
	{
		string name = "uplevel";
		ZalveFen.GTResourceManager.ObjectHolder holderTex = new ZalveFen.GTResourceManager.ObjectHolder();
		yield return StartCoroutine(ZalveFen.GTResourceManager.ResourcesLoadAsync(holderTex, 
			string.Format("Effect/{0}.png", name), typeof(Texture)));
		ZalveFen.GTResourceManager.ObjectHolder holderTxt = new ZalveFen.GTResourceManager.ObjectHolder();
		yield return StartCoroutine(ZalveFen.GTResourceManager.ResourcesLoadAsync(holderTxt, 
			string.Format("Effect/{0}.txt", name), typeof(TextAsset)));
		// The atlas is built only when both the texture and the sprite data arrived.
		if (holderTex.obj != null && holderTxt.obj != null)
		{
			GameObject goAtlas = new GameObject("Atlas");
			goAtlas.transform.parent = transform;
			mAtlas = goAtlas.AddComponent<UIAtlas>();
			Material mat = new Material(Shader.Find("Unlit/Transparent Colored"));
			mat.mainTexture = holderTex.obj as Texture;
			mAtlas.spriteMaterial = mat;
			PNGUIJson.LoadSpriteData(mAtlas, holderTxt.obj as TextAsset, null);
		}
		// Holder references are dropped and both bundles are unloaded on success and failure
		// alike.
		holderTex.obj = null;
		ZalveFen.GTResourceManager.UnloadAssetBundle(holderTex.Name, false);
		holderTxt.obj = null;
		ZalveFen.GTResourceManager.UnloadAssetBundle(holderTxt.Name, true);
		// Set even when a load returned null, so true means the attempt ended, not that mAtlas
		// exists.
		mLoadResourceOverFlag = true;
	}
	
	// 播放进度条特效
	public void Play(GameObject go = null, string function = "")
	{
		StartCoroutine(DelayPlay());
	}
	
	private IEnumerator DelayPlay()
	{
		// 未加载资源则加载
		if (mAtlas == null)
		{
			// Waited on so the sprite setup below can assign the built atlas.
			yield return StartCoroutine(DelayLoadResource());
		}
		// 遍历所有ui
		UIWidget[] uiWidhet = gameObject.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in uiWidhet)
		{
			// 升级的文字
			if (widget.gameObject.name.Equals("TextUpLevel"))
			{
				mTextUpLevel = widget;
				// Alpha is zeroed first because tweenCol.from copies this color; the text then
				// rises from y -100 to 0 while fading from alpha 0 to 1, both over 0.5 s.
				mTextUpLevel.color = new Color(mTextUpLevel.color.r, mTextUpLevel.color.g, mTextUpLevel.color.b, 0.0f);
				// Each Play call adds new tweener and animation components rather than reusing
				// earlier ones.
				TweenPosition tweenPos = mTextUpLevel.gameObject.AddComponent<TweenPosition>();
				tweenPos.from = new Vector3(10, -100, 0);
				tweenPos.to = new Vector3(10, 0, 0);
				tweenPos.style = UITweener.Style.Once;
				tweenPos.duration = 0.5f;
				TweenColor tweenCol = mTextUpLevel.gameObject.AddComponent<TweenColor>();
				tweenCol.from = mTextUpLevel.color;
				tweenCol.to = new Color(mTextUpLevel.color.r, mTextUpLevel.color.g, mTextUpLevel.color.b, 1f);
				tweenCol.style = UITweener.Style.Once;
				tweenCol.duration = 0.5f;
			}
			// 光效
			else if (widget.gameObject.name.Equals("SpriteEffect"))
			{
				mSpriteEffect = widget as UISprite;
				if (mSpriteEffect.atlas != mAtlas)
				{
					mSpriteEffect.atlas = mAtlas;
				}
				// Frames are chosen by the "shenji_" name prefix at 10 per second and loop.
				UISpriteAnimation anim = mSpriteEffect.gameObject.AddComponent<UISpriteAnimation>();
				anim.framesPerSecond = 10;
				anim.namePrefix = "shenji_";
				anim.loop = true;
			}
			// 烟花
			else if (widget.gameObject.name.Equals("SpriteFlower"))
			{
				mSpriteFlower = widget as UISprite;
				// The list is refilled with two entries, so the parent lands on the first, (-250,
				// 250, 0), since -40 + 290 = 250.
				InitListFlowerPlayPos();
				if ( mListFlowerPlayPos.Count > 0)
				{
					mSpriteFlower.transform.parent.localPosition = mListFlowerPlayPos[0];
					mListFlowerPlayPos.RemoveAt(0);
				}
				if (mSpriteFlower.atlas != mAtlas)
				{
					mSpriteFlower.atlas = mAtlas;
				}
				// The "yanhua_" frames play once at 10 per second.
				mAnimFlower = mSpriteFlower.gameObject.AddComponent<UISpriteAnimation>();
				mAnimFlower.framesPerSecond = 10;
				mAnimFlower.namePrefix = "yanhua_";
				mAnimFlower.loop = false;
			}
		}
	}
	
	private void InitListFlowerPlayPos()
	{
		// Cleared first so repeated calls keep exactly two entries.
		mListFlowerPlayPos.Clear();
		
		mListFlowerPlayPos.Add(new Vector3(-250, -40 + 290, 0));
		mListFlowerPlayPos.Add(new Vector3(+250, -40 + 290, 0));
	}

	void Update ()
	{
	
	}
}
