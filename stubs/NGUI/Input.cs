// Stands in for NGUI 3.0.x (the Tasharen UI library): buttons, toggles, the button-message
// component, dragging, and UICamera's event dispatch, reduced to static Click and Drag calls
// that host's typed commands use in place of touches. State only, nothing is drawn.
using UnityEngine;

/// <summary>Tints a widget with the button's colour for its state.</summary>
public class UIButtonColor : MonoBehaviour
{
	/// <summary>The object whose widget is tinted; null means this object.</summary>
	public GameObject tweenTarget;
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	bool mHasDefault;
	Color mDefaultColor = Color.white;

	UIWidget TargetWidget()
	{
		GameObject go = (tweenTarget != null) ? tweenTarget : gameObject;
		return go.GetComponent<UIWidget>();
	}

	/// <summary>The normal colour; until set, the target widget's own colour.</summary>
	public Color defaultColor
	{
		get
		{
			if (!mHasDefault)
			{
				UIWidget w = TargetWidget();
				if (w != null) mDefaultColor = w.color;
				mHasDefault = true;
			}
			return mDefaultColor;
		}
		set { mDefaultColor = value; mHasDefault = true; }
	}

	/// <summary>
	/// Puts the widget in the normal colour (shouldBeEnabled) or the disabled one. Colours are
	/// set at once either way, as there are no tweens here.
	/// </summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		Color c = shouldBeEnabled ? defaultColor : disabledColor;
		UIWidget w = TargetWidget();
		if (w != null) w.color = c;
	}
}

/// <summary>A button: it can be clicked while enabled and its collider is on.</summary>
public class UIButton : UIButtonColor
{
	/// <summary>
	/// Enabled when the component is enabled and its object's collider is on. Setting it
	/// switches the collider and the colour.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = collider;
			return col != null && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (col != null) col.enabled = value;
			UpdateColor(value, false);
		}
	}
}

/// <summary>A checkbox: a click flips value, and activeSprite shows it (alpha 1 or 0).</summary>
public class UIToggle : MonoBehaviour
{
	public UIWidget activeSprite;
	public bool startsActive = false;

	bool mValue;
	bool mStarted;

	void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			value = startsActive;
		}
	}

	public bool value
	{
		get { return mValue; }
		set
		{
			mStarted = true;
			mValue = value;
			if (activeSprite != null) activeSprite.alpha = value ? 1f : 0f;
		}
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}

/// <summary>
/// Calls a method by name on target (or this object) when this object is clicked, pressed or
/// released: target.SendMessage(functionName, this gameObject), no receiver required.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = (target != null) ? target : gameObject;
		if (includeChildren)
			go.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else
			go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Dragging this object moves target by the drag, scaled per axis by dragMovement.</summary>
public class UIDragObject : MonoBehaviour
{
	public Transform target;
	public Vector3 dragMovement = Vector3.one;

	void OnDrag(Vector2 delta)
	{
		if (!enabled || target == null) return;
		target.position = target.position + new Vector3(delta.x * dragMovement.x, delta.y * dragMovement.y, 0f);
	}
}

/// <summary>
/// A draggable item. When a drag starts it sends "PickedUp" to its own object, and when the
/// drag ends (after the drop) "Dropped": the magnets' DropItem methods, which the game has
/// called by name. No receiver is required.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
	void OnDragStart()
	{
		if (enabled) gameObject.SendMessage("PickedUp", SendMessageOptions.DontRequireReceiver);
	}

	void OnDragEnd()
	{
		if (enabled) gameObject.SendMessage("Dropped", SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// NGUI's event dispatch, driven by host's commands instead of touches: a tap (Click) or a
/// drag from one object onto another (Drag). Both refuse an object that is not active in the
/// hierarchy or whose BoxCollider is disabled, as a touch could not hit it.
/// </summary>
public static class UICamera
{
	static bool CanHit(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		BoxCollider box = go.GetComponent<BoxCollider>();
		return box == null || box.enabled;
	}

	/// <summary>A tap on go: "OnClick" to its components. False (nothing sent) when refused.</summary>
	public static bool Click(GameObject go)
	{
		if (!CanHit(go)) return false;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>
	/// A drag of item onto target: OnPress(true) and OnDragStart to item; item moved to
	/// target's world position; OnDrag(delta) to item; OnDrop(item) to target; OnPress(false)
	/// and OnDragEnd to item. False (nothing sent) when item is refused or target is null.
	/// </summary>
	public static bool Drag(GameObject item, GameObject target)
	{
		if (!CanHit(item) || target == null) return false;
		const SendMessageOptions opt = SendMessageOptions.DontRequireReceiver;

		item.SendMessage("OnPress", true, opt);
		item.SendMessage("OnDragStart", opt);

		Vector3 from = item.transform.position;
		Vector3 to = target.transform.position;
		item.transform.position = to;
		Vector2 delta = new Vector2(to.x - from.x, to.y - from.y);
		item.SendMessage("OnDrag", delta, opt);

		target.SendMessage("OnDrop", item, opt);

		item.SendMessage("OnPress", false, opt);
		item.SendMessage("OnDragEnd", opt);
		return true;
	}
}
