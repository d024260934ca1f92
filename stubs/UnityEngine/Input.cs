// Stand-in for Unity's engine: Input with one finger fed by the host (touch phases and mouse button 0 mirror it).
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// what the host has fed since the last frame
		static bool s_downPending, s_upPending;
		static Vector2 s_fedPos;
		// what this frame shows
		static bool s_active;
		static TouchPhase s_phase;
		static Vector2 s_pos, s_delta;

		public static void FingerDown(Vector2 screenPos)
		{
			s_fedPos = screenPos;
			if (!s_active || s_upPending || s_phase == TouchPhase.Ended) s_downPending = true;
		}

		public static void FingerMove(Vector2 screenPos) { s_fedPos = screenPos; }

		public static void FingerUp()
		{
			if (s_downPending || (s_active && s_phase != TouchPhase.Ended)) s_upPending = true;
		}

		internal static void AdvanceFrame()
		{
			if (s_active && s_phase == TouchPhase.Ended) s_active = false;
			if (s_active)
			{
				s_delta = s_fedPos - s_pos;
				s_pos = s_fedPos;
				if (s_upPending) { s_upPending = false; s_phase = TouchPhase.Ended; }
				else s_phase = s_delta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
			}
			else if (s_downPending)
			{
				s_downPending = false;
				s_active = true;
				s_phase = TouchPhase.Began;
				s_pos = s_fedPos;
				s_delta = Vector2.zero;
			}
		}

		internal static void Clear()
		{
			s_downPending = s_upPending = s_active = false;
			s_fedPos = s_pos = s_delta = Vector2.zero;
			s_phase = TouchPhase.Began;
		}

		public static int touchCount => s_active ? 1 : 0;

		public static Touch GetTouch(int index)
		{
			if (!s_active || index != 0) throw new System.ArgumentException("Index out of bounds.");
			return new Touch { position = s_pos, phase = s_phase };
		}

		public static Vector3 mousePosition => new Vector3(s_pos.x, s_pos.y, 0f);
		public static bool GetMouseButtonDown(int button) => button == 0 && s_active && s_phase == TouchPhase.Began;
		public static bool GetMouseButton(int button) => button == 0 && s_active && s_phase != TouchPhase.Ended;
		public static bool GetMouseButtonUp(int button) => button == 0 && s_active && s_phase == TouchPhase.Ended;
		public static bool GetKeyDown(KeyCode key) => false;
		public static float GetAxis(string axisName) => 0f;
	}
}
