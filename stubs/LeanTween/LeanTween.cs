// Stand-in for the LeanTween tweening library: scale and local-y tweens that advance every frame on scaled time, with easing, ping-pong loops and completion.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only two ease types exist here; LeanTween offers many more, such as easeInQuad or easeOutBounce.
/// </summary>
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
			else { Vector3 position = target.transform.localPosition; position.y = value.y; target.transform.localPosition = position; }
		}
	}

	// Advances by deltaTime; returns true when the tween has finished.
	internal bool Advance(float deltaTime)
	{
		passed += deltaTime;
		float progress = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
		float eased = ease == LeanTweenType.easeOutSine ? (float)Math.Sin(progress * Math.PI / 2) : progress;
		Vector3 start = forward ? from : to, end = forward ? to : from;
		Current = start + (end - start) * eased;
		if (progress < 1f) return false;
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
		Vector3 position = gameObject.transform.localPosition;
		return Add(new LTDescr { target = gameObject, from = position, to = new Vector3(position.x, to, position.z), time = time });
	}

	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(tween => tween.target == gameObject);
	}

	private static LTDescr Add(LTDescr tween)
	{
		tweens.Add(tween);
		return tween;
	}

	private static void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (!tweens.Contains(tween)) continue;   // cancelled by an earlier completion
			if (tween.target == null) { tweens.Remove(tween); continue; }
			if (tween.Advance(Time.deltaTime))
			{
				tweens.Remove(tween);
				if (tween.onComplete != null) tween.onComplete();
			}
		}
	}
}
