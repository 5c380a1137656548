// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UIPanel, UIAtlas, UISpriteData, UIDrawCall, UIRoot, UISpriteAnimation): they hold their values; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

// Base of everything NGUI places on screen.
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	// The nearest UIRect on a parent object, or null.
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect rect = t.GetComponent<UIRect>();
				if (rect != null)
					return rect;
			}
			return null;
		}
	}
}

// Stand-in for NGUI's UIWidget: colour, alpha, depth, size and pivot of a widget.
public class UIWidget : UIRect
{
	public enum Pivot
	{
		Top = 1,
		Center = 4,
		Bottom = 7,
	}

	public enum AspectRatioSource
	{
		BasedOnWidth = 1,
	}

	// NGUI's smallest widget size.
	const int minSize = 2;

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;
	int mWidth = 100;
	int mHeight = 100;
	int mDepth;
	AspectRatioSource mKeepAspectRatio;
	internal float aspectRatio = 1f;

	// Set by NGUI's panel when it draws the widget; never drawn here, so it stays null.
	public UIDrawCall drawCall;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = Math.Max(value, minSize);
			if (mKeepAspectRatio == AspectRatioSource.BasedOnWidth)
				mHeight = Math.Max((int)Math.Round(mWidth / aspectRatio, MidpointRounding.AwayFromZero), minSize);
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = Math.Max(value, minSize);
			if (mKeepAspectRatio == AspectRatioSource.BasedOnWidth)
				aspectRatio = (float)mWidth / mHeight;
		}
	}

	// With BasedOnWidth, the height follows the width at the width/height ratio the widget had when this was set.
	public AspectRatioSource keepAspectRatio
	{
		get { return mKeepAspectRatio; }
		set
		{
			if (mKeepAspectRatio == value)
				return;
			mKeepAspectRatio = value;
			if (value != 0)
				aspectRatio = (float)mWidth / mHeight;
		}
	}

	// Snaps the position to whole pixels and resets the scale to 1 (keeping its sign), as NGUI does.
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(MathF.Round(pos.x), MathF.Round(pos.y), MathF.Round(pos.z));
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(scale.x < 0f ? -1f : 1f, scale.y < 0f ? -1f : 1f, 1f);
	}

	internal void SetSize(int w, int h)
	{
		mWidth = Math.Max(w, minSize);
		mHeight = Math.Max(h, minSize);
		if (mKeepAspectRatio == AspectRatioSource.BasedOnWidth)
			aspectRatio = (float)mWidth / mHeight;
	}
}

// Stand-in for NGUI's UIBasicSprite: flip and fill amount.
public abstract class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing = 0,
		Horizontally = 1,
	}

	Flip mFlip = Flip.Nothing;
	float mFillAmount = 1f;

	public Flip flip
	{
		get { return mFlip; }
		set { mFlip = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

// Stand-in for NGUI's UISprite: the atlas and the name of the sprite shown.
public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}

	// Also takes the sprite's own size from the atlas, when the atlas knows it.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sprite = mAtlas == null ? null : mAtlas.GetSprite(mSpriteName);
		if (sprite != null && sprite.width > 0 && sprite.height > 0)
			SetSize(sprite.width, sprite.height);
	}
}

// Stand-in for NGUI's UILabel: holds the text.
public class UILabel : UIWidget
{
	string mText = "";
	Color mEffectColor = Color.black;
	int mFontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}
}

// Stand-in for NGUI's UIPanel: holds the alpha of everything under it.
public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

// Stand-in for NGUI's UISpriteData: one sprite of an atlas (placeholder art data: a name and a size).
public class UISpriteData
{
	internal string name;
	internal int width;
	internal int height;

	internal UISpriteData(string name, int width, int height)
	{
		this.name = name;
		this.width = width;
		this.height = height;
	}
}

// Stand-in for NGUI's UIAtlas: the list of sprites it holds, given by the start.
public class UIAtlas : MonoBehaviour
{
	internal List<UISpriteData> spriteList = new List<UISpriteData>();

	// The sprite of that name, or null when the atlas has none.
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
			return null;
		foreach (UISpriteData sprite in spriteList)
			if (sprite.name == name)
				return sprite;
		return null;
	}

	internal UISpriteData AddSprite(string name, int width = 0, int height = 0)
	{
		UISpriteData sprite = GetSprite(name);
		if (sprite == null)
		{
			sprite = new UISpriteData(name, width, height);
			spriteList.Add(sprite);
		}
		return sprite;
	}
}

// Stand-in for NGUI's UIDrawCall: holds its render queue.
public class UIDrawCall : MonoBehaviour
{
	int mRenderQueue = 3000;

	public int renderQueue
	{
		get { return mRenderQueue; }
		set { mRenderQueue = value; }
	}
}

// Stand-in for NGUI's UIRoot: the height of the virtual screen in UI units; as NGUI does, it scales its object so
// that this height spans 2 world units.
public class UIRoot : MonoBehaviour
{
	internal int manualHeight = 720;

	void Awake()
	{
		transform.localScale = Vector3.one * (2f / manualHeight);
	}

	public int activeHeight
	{
		get { return manualHeight; }
	}
}

// Stand-in for NGUI's UISpriteAnimation: steps the sprite on the same object through the atlas sprites whose names
// start with namePrefix (in name order), framesPerSecond times a second.
public class UISpriteAnimation : MonoBehaviour
{
	int mFPS = 30;
	internal string namePrefix = "";
	internal bool loop = true;
	float mDelta;
	int mIndex;

	public int framesPerSecond
	{
		get { return mFPS; }
		set { mFPS = value; }
	}

	void Update()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (mFPS <= 0 || sprite == null || sprite.atlas == null || string.IsNullOrEmpty(namePrefix))
			return;
		List<string> names = new List<string>();
		foreach (UISpriteData data in sprite.atlas.spriteList)
			if (data.name.StartsWith(namePrefix, StringComparison.Ordinal))
				names.Add(data.name);
		if (names.Count == 0)
			return;
		names.Sort(StringComparer.Ordinal);
		mDelta += RealTime.deltaTime;
		float rate = 1f / mFPS;
		while (mDelta >= rate)
		{
			mDelta -= rate;
			if (mIndex + 1 >= names.Count)
			{
				if (!loop)
				{
					enabled = false;
					return;
				}
				mIndex = 0;
			}
			else
			{
				mIndex++;
			}
			sprite.spriteName = names[mIndex];
		}
	}
}
