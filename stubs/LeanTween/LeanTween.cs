// Stand-in for the LeanTween tweening library: scale and local-y tweens that advance every frame on scaled time, with easing, ping-pong loops and completion.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutSine }

public class LTDescr
{
	internal GameObject target;
	internal bool isScale;
	internal Vector3 from, to;
	internal float time, passed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal bool pingPong;
	internal int loopCount;     // legs left to run after this one; < 0 runs forever
	internal bool forward = true;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setLoopPingPong() { pingPong = true; if (loopCount == 0) loopCount = -1; return this; }
	public LTDescr setLoopCount(int count) { loopCount = count; return this; }
	public LTDescr setOnComplete(Action action) { onComplete = action; return this; }

	internal Vector3 Current
	{
		get { return isScale ? target.transform.localScale : target.transform.localPosition; }
		set
		{
			if (isScale) target.transform.localScale = value;
			else { Vector3 p = target.transform.localPosition; p.y = value.y; target.transform.localPosition = p; }
		}
	}

	// Advances by dt; returns true when the tween has finished.
	internal bool Advance(float dt)
	{
		passed += dt;
		float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
		float k = ease == LeanTweenType.easeOutSine ? (float)Math.Sin(t * Math.PI / 2) : t;
		Vector3 a = forward ? from : to, b = forward ? to : from;
		Current = a + (b - a) * k;
		if (t < 1f) return false;
		if (loopCount > 0) loopCount--;
		if (loopCount == 0) return true;
		passed = 0f;
		if (pingPong) forward = !forward;
		else Current = from;
		return false;
	}
}

public static class LeanTween
{
	private static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LeanTween()
	{
		EngineLoop.Tick += Update;
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Add(new LTDescr { target = gameObject, isScale = true, from = gameObject.transform.localScale, to = to, time = time });
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Vector3 p = gameObject.transform.localPosition;
		return Add(new LTDescr { target = gameObject, from = p, to = new Vector3(p.x, to, p.z), time = time });
	}

	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(d => d.target == gameObject);
	}

	private static LTDescr Add(LTDescr d)
	{
		tweens.Add(d);
		return d;
	}

	private static void Update()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (!tweens.Contains(d)) continue;   // cancelled by an earlier completion
			if (d.target == null) { tweens.Remove(d); continue; }
			if (d.Advance(Time.deltaTime))
			{
				tweens.Remove(d);
				if (d.onComplete != null) d.onComplete();
			}
		}
	}
}
