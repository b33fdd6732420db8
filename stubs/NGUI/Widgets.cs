// Stand-in for NGUI's widgets and their data: UIWidget, UIBasicSprite, UISprite, UILabel, UITexture, UIPanel, UIDrawCall, UIAtlas, UISpriteData, UIFont, BMFont. Nothing is drawn; they keep what is set on them and measure themselves.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	[SerializeField] protected Material mMat;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }

	// The nearest widget above this one.
	public UIWidget parent
	{
		get
		{
			Transform up = transform.parent;
			for (Transform t = up; t != null; t = t.parent)
			{
				UIWidget w = NGUITools.Own<UIWidget>(t.gameObject);
				if (w != null) return w;
			}
			return up != null ? up.GetComponent<UIWidget>() : null;
		}
	}
	public virtual Material material { get { return mMat; } set { mMat = value; } }

	public void SetDimensions(int w, int h) { width = w; height = h; }
	/// <summary>
	/// An empty body in this stub; NGUI's UIWidget.MakePixelPerfect rounds the widget's local
	/// position to whole pixels and normalises its scale.
	/// </summary>
	public virtual void MakePixelPerfect() { }

	// The panel that would draw this widget, and its draw call.
	internal UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }
	public UIDrawCall drawCall { get { UIPanel p = panel; return p != null ? p.drawCall : null; } }

	internal static Vector2 PivotOffset(Pivot p)
	{
		int i = (int)p;
		return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
	}

	// Bottom-left, top-left, top-right, bottom-right, in the widget's own space.
	internal Vector3[] localCorners
	{
		get
		{
			Vector2 po = PivotOffset(mPivot);
			float x0 = -po.x * width, y0 = -po.y * height, x1 = x0 + width, y1 = y0 + height;
			return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }
	public enum AdvancedType { Invisible, Sliced, Tiled }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected Flip mFlip = Flip.Nothing;
	[SerializeField] protected float mFillAmount = 1f;
	public AdvancedType centerType = AdvancedType.Sliced;

	public Type type { get { return mType; } set { mType = value; } }
	public Flip flip { get { return mFlip; } set { mFlip = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	// Serialized strings start empty, not null, as in the editor.
	[SerializeField] string mSpriteName = "";
	public bool slicedFilled;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : base.material; } set { base.material = value; } }

	// Sizes the sprite to its picture in the atlas, padding included.
	public override void MakePixelPerfect()
	{
		UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp == null) return;
		if (mType == Type.Simple || mType == Type.Filled)
		{
			width = sp.width + sp.paddingLeft + sp.paddingRight;
			height = sp.height + sp.paddingTop + sp.paddingBottom;
		}
	}

	// The game's pixel-perfect call: the picture's size whatever the sprite type.
	public void PMakePixelPerfect()
	{
		UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp == null) return;
		width = sp.width + sp.paddingLeft + sp.paddingRight;
		height = sp.height + sp.paddingTop + sp.paddingBottom;
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Shader mShader;
	public bool cutSwitch = true;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Shader shader { get { return mShader; } set { mShader = value; } }

	public override void MakePixelPerfect()
	{
		if (mTexture != null) { width = mTexture.width; height = mTexture.height; }
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeHeight, ResizeFreely }
	public enum Crispness { Never, OnDesktop, Always }
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
	public Alignment alignment = Alignment.Automatic;
	public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public int spacingX;
	public int spacingY;
	public int maxLineCount;

	public string text { get { return mText; } set { mText = value ?? ""; Measure(); } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; Measure(); } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; Measure(); } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(value, 1); Measure(); } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; Measure(); } }
	public override Material material { get { return mFont != null ? mFont.material : base.material; } set { base.material = value; } }

	// The size the text takes: lines broken at newlines and, unless the label grows freely, at its width.
	public Vector2 printedSize
	{
		get
		{
			List<float> lines = LineWidths(mOverflow == Overflow.ResizeFreely ? float.MaxValue : width);
			float w = 0f;
			foreach (float l in lines) w = Mathf.Max(w, l);
			int count = lines.Count;
			if (maxLineCount > 0 && count > maxLineCount) count = maxLineCount;
			return new Vector2(w, count * (mFontSize + spacingY) - (count > 0 ? spacingY : 0));
		}
	}

	public override void MakePixelPerfect()
	{
		Vector2 size = printedSize;
		width = Mathf.CeilToInt(size.x);
		height = Mathf.CeilToInt(size.y);
	}

	void Measure()
	{
		if (mOverflow == Overflow.ResizeFreely) MakePixelPerfect();
		else if (mOverflow == Overflow.ResizeHeight) height = Mathf.CeilToInt(printedSize.y);
	}

	float GlyphWidth(char c)
	{
		BMGlyph g = mFont != null ? mFont.bmFont.GetGlyph(c, false) : null;
		if (g != null) return g.advance;
		// Without a glyph from the bitmap font, the width is a guess: half the font size for ASCII
		// and the full size for other characters. NGUI measures every character from the font
		// itself, and it does this for dynamic fonts too.
		return c < 0x80 ? mFontSize * 0.5f : mFontSize;
	}

	List<float> LineWidths(float maxWidth)
	{
		List<float> lines = new List<float>();
		float x = 0f;
		string s = StripSymbols(mText);
		foreach (char c in s)
		{
			if (c == '\n') { lines.Add(x); x = 0f; continue; }
			float gw = GlyphWidth(c);
			if (x > 0f && x + gw > maxWidth) { lines.Add(x); x = 0f; }
			x += gw + spacingX;
		}
		lines.Add(x);
		return lines;
	}

	// Removes the colour and style tags ([ff0000], [-], [b], [/b] ...) that are not printed.
	internal static string StripSymbols(string text)
	{
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '[')
			{
				int end = text.IndexOf(']', i + 1);
				if (end > i && IsTag(text.Substring(i + 1, end - i - 1))) { i = end; continue; }
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsTag(string s)
	{
		switch (s)
		{
			case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s": case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c": case "/url": return true;
		}
		if (s.Length != 6 && s.Length != 8) return false;
		foreach (char c in s) if (!Uri.IsHexDigit(c)) return false;
		return true;
	}
}

// One draw call per panel: its render queue; components that follow it are told when it changes.
public class UIDrawCall
{
	int mRenderQueue;
	readonly List<MonoBehaviour> mFollowers = new List<MonoBehaviour>();

	public int renderQueue
	{
		get { return mRenderQueue; }
		set
		{
			if (mRenderQueue == value) return;
			mRenderQueue = value;
			foreach (MonoBehaviour mb in mFollowers.ToArray())
				if (mb != null) mb.SendMessage("FixRenderQueue", false, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void AddFixParticle(MonoBehaviour follower)
	{
		if (!mFollowers.Contains(follower)) mFollowers.Add(follower);
	}
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] int mStartingRenderQueue = 3000;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, Screen.width, Screen.height);
	[NonSerialized] UIDrawCall mDrawCall;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int startingRenderQueue { get { return mStartingRenderQueue; } set { mStartingRenderQueue = value; if (mDrawCall != null) mDrawCall.renderQueue = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector4 finalClipRegion { get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); } }
	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
	public float height { get { return mClipRange.w; } }

	internal UIDrawCall drawCall
	{
		get
		{
			if (mDrawCall == null) mDrawCall = new UIDrawCall { renderQueue = mStartingRenderQueue };
			return mDrawCall;
		}
	}

	public Vector2 GetViewSize() { return new Vector2(mClipRange.z, mClipRange.w); }

	// Moves the panel (and what it holds) by relative and its clip region back, so the visible area stays where it is.
	internal void Shift(Vector3 relative)
	{
		transform.localPosition += relative;
		mClipOffset.x -= relative.x;
		mClipOffset.y -= relative.y;
	}

	// Corners of the visible area in world space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f, x1 = x0 + cr.z, y1 = y0 + cr.w;
			Transform t = transform;
			return new[] { t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)) };
		}
	}
}

[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public Material spriteMaterial { get { return material; } set { material = value; } }
	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value ?? new List<UISpriteData>(); } }

	internal UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sp in mSprites) if (sp != null && sp.name == name) return sp;
		return null;
	}
}

[Serializable]
public class BMGlyph
{
	public int index, x, y, width, height, offsetX, offsetY, advance, channel;
}

// A bitmap font's description: its glyphs by character code.
[Serializable]
public class BMFont
{
	public int charSize = 16;
	public int baseOffset;
	public int texWidth, texHeight;
	public string spriteName;
	[SerializeField] List<BMGlyph> mSaved = new List<BMGlyph>();

	public BMGlyph GetGlyph(int index, bool createIfMissing)
	{
		foreach (BMGlyph g in mSaved) if (g.index == index) return g;
		if (!createIfMissing) return null;
		BMGlyph glyph = new BMGlyph { index = index };
		mSaved.Add(glyph);
		return glyph;
	}

	public void Clear() { mSaved.Clear(); }
}

public class UIFont : MonoBehaviour
{
	[SerializeField] Material mMat;
	[SerializeField] BMFont mFont = new BMFont();

	public Material material { get { return mMat; } set { mMat = value; } }
	public BMFont bmFont { get { return mFont; } set { mFont = value ?? new BMFont(); } }

	// Labels that use this font measure their text again.
	public void MarkAsChanged()
	{
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (label.bitmapFont == this) label.bitmapFont = this;
	}
}
