// Stand-in for Unity's engine: Input with one finger fed by the host (touch phases and mouse button 0 mirror it).
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// what the host has fed since the last frame
		private static bool downPending, upPending;
		private static Vector2 fedPosition;
		// what this frame shows
		private static bool active;
		private static TouchPhase phase;
		private static Vector2 position, delta;

		public static void FingerDown(Vector2 screenPosition)
		{
			fedPosition = screenPosition;
			if (!active || upPending || phase == TouchPhase.Ended) downPending = true;
		}

		public static void FingerMove(Vector2 screenPosition)
		{
			fedPosition = screenPosition;
		}

		public static void FingerUp()
		{
			if (downPending || (active && phase != TouchPhase.Ended)) upPending = true;
		}

		internal static void AdvanceFrame()
		{
			if (active && phase == TouchPhase.Ended) active = false;
			if (active)
			{
				delta = fedPosition - position;
				position = fedPosition;
				if (upPending) { upPending = false; phase = TouchPhase.Ended; }
				else phase = delta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
			}
			else if (downPending)
			{
				downPending = false;
				active = true;
				phase = TouchPhase.Began;
				position = fedPosition;
				delta = Vector2.zero;
			}
		}

		internal static void Clear()
		{
			downPending = upPending = active = false;
			fedPosition = position = delta = Vector2.zero;
			phase = TouchPhase.Began;
		}

		public static int touchCount { get { return active ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (!active || index != 0) throw new System.ArgumentException("Index out of bounds.");
			return new Touch { position = position, phase = phase };
		}

		public static Vector3 mousePosition { get { return new Vector3(position.x, position.y, 0f); } }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && active && phase == TouchPhase.Began;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && active && phase != TouchPhase.Ended;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && active && phase == TouchPhase.Ended;
		}

		/// <summary>
		/// GetKeyDown always gives false and GetAxis always 0 in this stub, whatever the key or
		/// axis name, while Unity reports real keyboard and axis input.
		/// </summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}
	}
}
