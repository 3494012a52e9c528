// Stand-in for NGUI's tweens: the value moves from `from` to `to` over `duration` seconds of game time, then onFinished runs.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor;
	int mDirection = 1;

	public void PlayForward()
	{
		mDirection = 1;
		enabled = true;
	}

	public void PlayReverse()
	{
		mDirection = -1;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mFactor = mDirection > 0 ? 0f : 1f;
		OnUpdate(mFactor);
	}

	void Update()
	{
		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
		bool done = mDirection > 0 ? mFactor >= 1f : mFactor <= 0f;
		if (done)
			mFactor = mDirection > 0 ? 1f : 0f;
		OnUpdate(mFactor);
		if (done)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void OnUpdate(float factor);

	// Gets or adds the tween on go and starts it from its present value; earlier onFinished entries are dropped.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1;
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}

	// The widget on this very object, if any (GetComponent would add one to scene content).
	protected UIWidget Widget()
	{
		UIWidget w = GetComponentInParent<UIWidget>();
		return w != null && w.gameObject == gameObject ? w : null;
	}

	protected static float Lerp(float a, float b, float t)
	{
		return a + (b - a) * t;
	}
}

// Alpha of the object's widget (kept here when it has none).
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;

	float Alpha
	{
		get
		{
			UIWidget w = Widget();
			return w != null ? w.color.a : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIWidget w = Widget();
			if (w != null)
			{
				Color c = w.color;
				c.a = value;
				w.color = c;
			}
		}
	}

	protected override void OnUpdate(float factor)
	{
		Alpha = Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.Alpha;
		comp.to = alpha;
		return comp;
	}
}

// Color of the object's widget.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = Widget();
		if (w != null)
			w.color = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
	}
}

// The stand-in transform has no angles to turn, so only the timing and onFinished apply.
public class TweenRotation : UITweener
{
	protected override void OnUpdate(float factor)
	{
	}
}

// Local scale of the object.
public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void OnUpdate(float factor)
	{
		transform.localScale = new Vector3(Lerp(from.x, to.x, factor), Lerp(from.y, to.y, factor), Lerp(from.z, to.z, factor));
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return comp;
	}
}
