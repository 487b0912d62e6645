// Stand-in for NGUI's tweens: each moves its value from `from` to `to` over `duration` seconds while
// it is enabled, and when a one-way run ends it turns itself off and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	bool forward = true;

	public void ResetToBeginning()
	{
		factor = forward ? 0 : 1;
		Sample(factor);
	}

	public void Play(bool forward = true)
	{
		this.forward = forward;
		enabled = true;
	}

	void Update()
	{
		float step = duration > 0 ? Time.deltaTime / duration : 1;
		factor += forward ? step : -step;
		bool ended = forward ? factor >= 1 : factor <= 0;
		if (ended && style == Style.Loop) factor = forward ? factor - 1 : factor + 1;
		else if (ended && style == Style.PingPong)
		{
			forward = !forward;
			factor = Mathf.Clamp01(factor);
		}
		Sample(Mathf.Clamp01(factor));
		if (ended && style == Style.Once)
		{
			factor = Mathf.Clamp01(factor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void Sample(float t);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float t) => transform.localPosition = Vector3.Lerp(from, to, t);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float t) => transform.localScale = Vector3.Lerp(from, to, t);
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void Sample(float t)
	{
		// Only a UIWidget's colour is set; NGUI's TweenColor also drives a material, light or
		// sprite renderer when there is no widget.
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, t);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;
	protected override void Sample(float t)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = Mathf.Lerp(from, to, t);
	}
}

public class TweenOrthoSize : UITweener
{
	public float from = 1, to = 1;
	protected override void Sample(float t) => GetComponent<Camera>().orthographicSize = Mathf.Lerp(from, to, t);
}
