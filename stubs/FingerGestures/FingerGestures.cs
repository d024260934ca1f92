// Stand-in for the FingerGestures input library: the host's finger becomes OnFingerDown / OnFingerUp (and OnSwipe) messages to the scene's objects.
using System.Collections.Generic;
using UnityEngine;

public class FingerDownEvent
{
	public FingerDownEvent(Vector2 position) { Position = position; }
	public Vector2 Position { get; private set; }
}

/// <summary>
/// Carries no data here; in FingerGestures a finger-up event, like the other finger events, also
/// gives the finger's position.
/// </summary>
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
		Vector2 delta = position - downPosition;
		if (delta.magnitude <= SwipeMinDistance) return;
		SwipeDirection direction = Mathf.Abs(delta.x) >= Mathf.Abs(delta.y)
			? (delta.x > 0 ? SwipeDirection.Right : SwipeDirection.Left)
			: (delta.y > 0 ? SwipeDirection.Up : SwipeDirection.Down);
		Send("OnSwipe", new SwipeGesture(direction));
	}

	// To every active scene object that has a behaviour, each object once.
	private static void Send(string message, object argument)
	{
		HashSet<GameObject> seen = new HashSet<GameObject>();
		foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
			if (behaviour != null && seen.Add(behaviour.gameObject))
				behaviour.gameObject.SendMessage(message, argument);
	}
}
