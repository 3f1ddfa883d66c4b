// Stands in for NGUI 3.0.x (the Tasharen UI library): the widget classes the game's files use.
// State only: nothing is drawn, no draw calls, no atlases or fonts. Every widget is a
// MonoBehaviour, so GetComponent<T>(), GetComponent("UILabel") and Behaviour.enabled work on it.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of widgets and panels: anchors, alpha and the parent rectangle.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	/// <summary>
	/// One side's anchor: the transform it follows and the pixel offset from it. State only:
	/// the offsets are kept, nothing is re-laid out from them.
	/// </summary>
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public int absolute;

		// The rect that owns this anchor. A clone of a widget may share the AnchorPoint
		// object with its original after a field-by-field copy; the owner check makes each
		// widget get its own copy the first time it reads the anchor.
		[NonSerialized] internal UIRect owner;

		internal AnchorPoint For(UIRect rect)
		{
			if (owner == null) { owner = rect; return this; }
			if (owner == rect) return this;
			AnchorPoint copy = new AnchorPoint();
			copy.target = target;
			copy.absolute = absolute;
			copy.owner = rect;
			return copy;
		}
	}

	AnchorPoint mLeft = new AnchorPoint();
	AnchorPoint mRight = new AnchorPoint();
	AnchorPoint mBottom = new AnchorPoint();
	AnchorPoint mTop = new AnchorPoint();

	public AnchorPoint leftAnchor { get { return mLeft = Own(mLeft); } }
	public AnchorPoint rightAnchor { get { return mRight = Own(mRight); } }
	public AnchorPoint bottomAnchor { get { return mBottom = Own(mBottom); } }
	public AnchorPoint topAnchor { get { return mTop = Own(mTop); } }

	AnchorPoint Own(AnchorPoint a)
	{
		return (a == null) ? new AnchorPoint { owner = this } : a.For(this);
	}

	/// <summary>The nearest UIRect on an ancestor object (not this one), or null.</summary>
	public UIRect parent
	{
		get
		{
			Transform t = transform.parent;
			while (t != null)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
				t = t.parent;
			}
			return null;
		}
	}

	public abstract float alpha { get; set; }
}

/// <summary>
/// Base of everything drawn: colour, depth and size in pixels.
/// </summary>
public class UIWidget : UIRect
{
	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;
	int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>Width in pixels, at least 2 as in NGUI.</summary>
	public int width { get { return mWidth; } set { mWidth = Math.Max(value, 2); } }

	/// <summary>Height in pixels, at least 2 as in NGUI.</summary>
	public int height { get { return mHeight; } set { mHeight = Math.Max(value, 2); } }

	/// <summary>Asks for a redraw; nothing is drawn here.</summary>
	public void MarkAsChanged() { }

	/// <summary>Sizes the widget to its art; there is no art here, so the size stays.</summary>
	public virtual void MakePixelPerfect() { }
}

/// <summary>A text widget.</summary>
public class UILabel : UIWidget
{
	string mText = "";
	int mMaxLineCount;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	/// <summary>Most lines shown; 0 means no limit.</summary>
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = Math.Max(value, 0); } }

	/// <summary>
	/// The printed size in units of the font size (the label's scale): half a unit per
	/// character of the longest line across, one unit per line down. An estimate, as nothing
	/// is typeset here.
	/// </summary>
	public Vector2 relativeSize
	{
		get
		{
			if (mText.Length == 0) return new Vector2(0f, 0f);
			string[] lines = mText.Split('\n');
			int count = lines.Length;
			if (mMaxLineCount > 0 && count > mMaxLineCount) count = mMaxLineCount;
			int longest = 0;
			for (int i = 0; i < count; i++) longest = Math.Max(longest, lines[i].Length);
			return new Vector2(longest * 0.5f, count);
		}
	}
}

/// <summary>A sprite from an atlas, named by spriteName.</summary>
public class UISprite : UIWidget
{
	string mSpriteName = "";
	float mFillAmount = 1f;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

	/// <summary>How much of a filled sprite shows, clamped to 0..1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

/// <summary>A widget showing one texture.</summary>
public class UITexture : UIWidget
{
	Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

/// <summary>A panel: the root of a group of widgets, with its own alpha and depth.</summary>
public class UIPanel : UIRect
{
	float mAlpha = 1f;
	int mDepth;

	/// <summary>The panel's alpha, clamped to 0..1.</summary>
	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>Rebuilds every draw call; nothing is drawn here.</summary>
	public void RebuildAllDrawCalls() { }

	/// <summary>The panel's per-frame refresh; public as in NGUI. Nothing to refresh here.</summary>
	public void Update() { }
}

/// <summary>A text input field; host's `type` command writes value.</summary>
public class UIInput : MonoBehaviour
{
	string mValue = "";

	public string value { get { return mValue; } set { mValue = value ?? ""; } }
}

/// <summary>
/// Lays its children out on a grid of cellWidth × cellHeight cells in local space, sorted by
/// name, maxPerLine to a line (0: one line), skipping inactive children.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t != null && t.gameObject.activeSelf) children.Add(t);
		}
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int x = 0;
		int y = 0;
		foreach (Transform t in children)
		{
			float z = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
