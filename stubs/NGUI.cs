// Stand-in for the NGUI UI library: widgets keep their values, tweens and springs play on the engine's frame loop.
using System;
using UnityEngine;

public static class NGUITools
{
	// Instantiates the prefab as a child of the parent, placed at the parent's origin.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Activating turns the object on, and its children too when none of them is on;
	// deactivating turns off the object only.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null)
			return;
		if (state)
			Activate(go.transform);
		else
			go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.activeSelf)
				return;
		}
		for (int i = 0; i < t.childCount; i++)
			Activate(t.GetChild(i));
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}

// Base of the drawn elements: a colour (with its alpha).
public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// Snaps the widget to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		pos.x = (float)Math.Round(pos.x);
		pos.y = (float)Math.Round(pos.y);
		t.localPosition = pos;
		Vector3 scale = t.localScale;
		scale.x = (float)Math.Round(scale.x);
		scale.y = (float)Math.Round(scale.y);
		t.localScale = scale;
	}
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UIFilledSprite : UISprite
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UITexture : UIWidget
{
	public Material material;
}

// Plays the sprites whose names start with namePrefix (the atlas's frames; there is no atlas here).
public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = string.Empty;
}

// A button that shows a sprite for each state; disabled, its collider takes no touches.
public class UIImageButton : MonoBehaviour
{
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	public bool isEnabled
	{
		get { return GetComponent<BoxCollider>().enabled; }
		set { GetComponent<BoxCollider>().enabled = value; }
	}
}

// A bar filled to sliderValue (0 to 1).
public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIDraggablePanel : MonoBehaviour
{
}

// A button that sends its click on as the message functionName to target (its own object when none is set),
// as the scene's buttons call the dialogs' methods (cuUpcomingPrize, cHudNotEnoughCurrencyDialog, cEventRewardBankDlg).
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

// Sends touch events into the UI; touches that hit nothing go to fallThrough.
public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough;
	public int eventReceiverMask = -1;
}

// Base of the tweens: runs a factor from 0 to 1 (or back) over duration seconds, then
// turns itself off and calls callWhenFinished on eventReceiver.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public string callWhenFinished;

	// A property, not a field: the scene sets it only where a receiver is wanted.
	GameObject mEventReceiver;
	public GameObject eventReceiver
	{
		get { return mEventReceiver; }
		set { mEventReceiver = value; }
	}

	float mFactor = 0f;
	bool mForward = true;

	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	// Goes back to the start of the current direction.
	public void Reset()
	{
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor);
	}

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += mForward ? step : -step;
		bool finished = mForward ? mFactor >= 1f : mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor);

		if (finished)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished);
		}
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

// Rotation in Euler angles.
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}

// Fades the widget on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float factor)
	{
		GetComponent<UIWidget>().alpha = from + (to - from) * factor;
	}
}

// Pulls the object towards target, faster with more strength, and stops there.
public class SpringPosition : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
	public bool worldSpace;
	public bool ignoreTimeScale;

	void Update()
	{
		Transform t = transform;
		Vector3 current = worldSpace ? t.position : t.localPosition;
		float k = 1f - Mathf.Exp(-strength * Time.deltaTime);
		Vector3 next = Vector3.Lerp(current, target, k);
		if (Vector3.Distance(next, target) < 0.01f)
		{
			next = target;
			enabled = false;
		}
		if (worldSpace)
			t.position = next;
		else
			t.localPosition = next;
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null)
			sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
