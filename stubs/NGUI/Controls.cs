// Stand-in for NGUI's controls (UIWidgetContainer, UIButtonColor, UIButton, UIToggle, UIPopupList, UIProgressBar, UISlider, UIScrollBar, UIScrollView, UIGrid, UIKeyNavigation, UICamera): they hold their state; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

// NGUI's EventDelegate.Execute: runs, in order, the handlers the scene wired to a control.
internal static class EventDelegate
{
	internal static void Execute(List<Action> handlers)
	{
		foreach (Action a in handlers.ToArray())
			a();
	}
}

// Base of NGUI's controls that hold widgets.
public abstract class UIWidgetContainer : MonoBehaviour
{
}

// Stand-in for NGUI's UIButtonColor: gives the widget of its target (its own object by default) the colour of the
// button's state.
public class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal = 0,
		Disabled = 3,
	}

	internal GameObject tweenTarget;
	internal Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	bool mInitDone;
	Color mDefaultColor = Color.white;
	State mState = State.Normal;
	UIWidget mWidget;

	void Awake()
	{
		Init();
	}

	internal void Init()
	{
		if (mInitDone)
			return;
		mInitDone = true;
		if (tweenTarget == null)
			tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null)
			mDefaultColor = mWidget.color;
		OnInit();
	}

	internal virtual void OnInit()
	{
	}

	internal State state
	{
		get { return mState; }
	}

	// The colour of the Normal state.
	public Color defaultColor
	{
		get
		{
			Init();
			return mDefaultColor;
		}
		set
		{
			Init();
			mDefaultColor = value;
			SetState(mState, false);
		}
	}

	public virtual void SetState(State state, bool instant)
	{
		Init();
		mState = state;
		if (mWidget != null)
			mWidget.color = state == State.Disabled ? disabledColor : mDefaultColor;
	}
}

// Stand-in for NGUI's UIButton: whether it can be clicked (through its collider, as NGUI does) and the sprite its
// target shows in each state.
public class UIButton : UIButtonColor
{
	internal string disabledSprite = "";
	// The handlers wired to the button in the scene, called on a click while it is enabled.
	internal readonly List<Action> onClick = new List<Action>();

	string mNormalSprite = "";
	UISprite mSprite;

	internal override void OnInit()
	{
		mSprite = tweenTarget.GetComponent<UISprite>();
		if (mSprite != null)
			mNormalSprite = mSprite.spriteName;
	}

	// Follows the collider on the same object when there is one, else the component's own enabled flag.
	public bool isEnabled
	{
		get
		{
			if (!enabled)
				return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value)
				return;
			Collider col = GetComponent<Collider>();
			if (col != null)
				col.enabled = value;
			else
				enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	// The sprite shown in the Normal state; shown at once when the button is in that state.
	public string normalSprite
	{
		get
		{
			Init();
			return mNormalSprite;
		}
		set
		{
			Init();
			bool showing = mSprite != null && !string.IsNullOrEmpty(mNormalSprite) && mNormalSprite == mSprite.spriteName;
			mNormalSprite = value;
			if (showing || state == State.Normal)
				SetSprite(value);
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		SetSprite(state == State.Disabled ? disabledSprite : mNormalSprite);
	}

	void SetSprite(string sprite)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sprite) && mSprite.spriteName != sprite)
			mSprite.spriteName = sprite;
	}

	void OnClick()
	{
		if (isEnabled)
			EventDelegate.Execute(onClick);
	}
}

// Stand-in for NGUI's UIToggle: on or off; toggles of the same non-zero group are exclusive.
public class UIToggle : UIWidgetContainer
{
	// The toggle whose change is being handled; the start sets it around a toggle's callback.
	public static UIToggle current;

	internal static readonly List<UIToggle> list = new List<UIToggle>();
	internal int group;
	bool mIsActive;
	// The handlers wired to the toggle in the scene, called with `current` set at each change, on or off.
	internal readonly List<Action> onChange = new List<Action>();

	public bool value
	{
		get { return mIsActive; }
		set { Set(value); }
	}

	internal void Set(bool state, bool notify = true)
	{
		if (mIsActive == state)
			return;
		if (state && group != 0)
		{
			foreach (UIToggle other in list.ToArray())
				if (other != this && other.group == group)
					other.Set(false, notify);
		}
		mIsActive = state;
		if (!notify)
			return;
		UIToggle old = current;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = old;
		}
	}

	// A click turns a toggle of a group on, any other one over.
	void OnClick()
	{
		if (enabled)
			value = group != 0 || !value;
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}

// Stand-in for NGUI's UIPopupList: its items and the chosen one.
public class UIPopupList : UIWidgetContainer
{
	// The popup whose change is being handled; the start sets it around a popup's callback.
	public static UIPopupList current;

	public List<string> items = new List<string>();
	string mSelectedItem;
	// The handlers wired to the popup in the scene, called with `current` set when the choice changes.
	internal readonly List<Action> onChange = new List<Action>();

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
				return;
			mSelectedItem = value;
			UIPopupList old = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = old;
			}
		}
	}

	// As NGUI does, a popup with nothing chosen starts on its first item.
	void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0)
			mSelectedItem = items[0];
	}
}

// Stand-in for NGUI's UIProgressBar: a value from 0 to 1.
public class UIProgressBar : UIWidgetContainer
{
	// The bar whose change is being handled; the start sets it around a bar's callback.
	public static UIProgressBar current;

	public Transform thumb;
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}

	// Redraws the bar for its value; nothing is drawn here.
	public void ForceUpdate()
	{
	}
}

// Stand-in for NGUI's UISlider.
public class UISlider : UIProgressBar
{
}

// Stand-in for NGUI's UIScrollBar.
public class UIScrollBar : UISlider
{
}

// Stand-in for NGUI's UIScrollView: there is no content to lay out or scroll here.
public class UIScrollView : MonoBehaviour
{
	public void UpdatePosition()
	{
	}

	public void UpdateScrollbars()
	{
	}
}

// Stand-in for NGUI's UIGrid: lays its children out in rows of cells.
public class UIGrid : UIWidgetContainer
{
	// 0 (NGUI's None) keeps the children's order; so does Custom, which has no comparison set here.
	public enum Sorting
	{
		Alphabetic = 1,
		Custom = 4,
	}

	internal enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Sorting sorting;
	internal Arrangement arrangement = Arrangement.Horizontal;
	// Cells per row (per column when vertical); 0 puts them all in one line.
	internal int maxPerLine;
	internal float cellWidth = 200f;
	internal float cellHeight = 200f;
	internal bool hideInactive = true;

	// Setting it true repositions the children on the next Update.
	public bool repositionNow
	{
		set
		{
			if (value)
				enabled = true;
		}
	}

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void Update()
	{
		Reposition();
		enabled = false;
	}

	// Places the (active) children in cells from the grid's origin: left to right, then down.
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
			if (!hideInactive || NGUITools.GetActive(child.gameObject))
				list.Add(child);
		if (sorting == Sorting.Alphabetic)
		{
			// A stable insertion sort by name.
			for (int i = 1; i < list.Count; i++)
			{
				Transform t = list[i];
				int j = i - 1;
				while (j >= 0 && string.CompareOrdinal(list[j].name, t.name) > 0)
				{
					list[j + 1] = list[j];
					j--;
				}
				list[j + 1] = t;
			}
		}
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, 0f - cellHeight * y, z)
				: new Vector3(cellWidth * y, 0f - cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

// Stand-in for NGUI's UIKeyNavigation: the object that the right key moves to.
public class UIKeyNavigation : MonoBehaviour
{
	public GameObject onRight;
}

// Stand-in for NGUI's UICamera: its static state of the current touch, hovered and selected objects, kept as plain
// values (the start sets them when it hands input over).
public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		BasedOnDelta = 2,
	}

	public class MouseOrTouch
	{
		public ClickNotification clickNotification;
		public Vector2 pos;

		internal MouseOrTouch()
		{
		}
	}

	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -100;
	public static Vector3 lastWorldPosition;

	static GameObject mHovered;
	static GameObject mSelected;

	public static GameObject hoveredObject
	{
		get { return mHovered; }
		set { mHovered = value; }
	}

	public static GameObject selectedObject
	{
		get { return mSelected; }
		set { mSelected = value; }
	}
}
