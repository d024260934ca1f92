// Stand-in for the FingerGestures input library: the host's finger becomes OnFingerDown / OnFingerUp (and OnSwipe) messages to the scene's objects.
using System.Collections.Generic;
using UnityEngine;

public class FingerDownEvent
{
	public FingerDownEvent(Vector2 position) { Position = position; }
	public Vector2 Position { get; private set; }
}

public class FingerUpEvent
{
}

public class SwipeGesture
{
	public SwipeGesture(FingerGestures.SwipeDirection direction) { Direction = direction; }
	public FingerGestures.SwipeDirection Direction { get; private set; }
}

public class FingerGestures
{
	public enum SwipeDirection { Right, Left, Up, Down }

	private const float SwipeMinDistance = 200f;
	private static bool fingerDown;
	private static Vector2 downPosition;

	public static void Down(Vector2 position)
	{
		fingerDown = true;
		downPosition = position;
		Send("OnFingerDown", new FingerDownEvent(position));
	}

	public static void Up(Vector2 position)
	{
		Send("OnFingerUp", new FingerUpEvent());
		if (!fingerDown) return;
		fingerDown = false;
		Vector2 d = position - downPosition;
		if (d.magnitude <= SwipeMinDistance) return;
		SwipeDirection dir = Mathf.Abs(d.x) >= Mathf.Abs(d.y)
			? (d.x > 0 ? SwipeDirection.Right : SwipeDirection.Left)
			: (d.y > 0 ? SwipeDirection.Up : SwipeDirection.Down);
		Send("OnSwipe", new SwipeGesture(dir));
	}

	// To every active scene object that has a behaviour, each object once.
	private static void Send(string message, object e)
	{
		var seen = new HashSet<GameObject>();
		foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
			if (b != null && seen.Add(b.gameObject))
				b.gameObject.SendMessage(message, e);
	}
}
