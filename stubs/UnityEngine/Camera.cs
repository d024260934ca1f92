// Stand-in for Unity's engine: orthographic Camera (Camera.main, screen/world conversion) and Screen (1920x1080).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 1920;
		public static int height => 1080;
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public float aspect => (float)Screen.width / Screen.height;

		// First enabled camera tagged MainCamera on an active scene object.
		public static Camera main
		{
			get
			{
				var cams = EngineLoop.s_cameras;
				for (int i = 0; i < cams.Count; i++)
				{
					var c = cams[i];
					if (!c.m_destroyed && c.enabled && c.m_go.tag == "MainCamera" && c.m_go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			float size = orthographicSize;
			return new Vector3(
				p.x + (v.x / Screen.width - 0.5f) * 2f * size * aspect,
				p.y + (v.y / Screen.height - 0.5f) * 2f * size,
				p.z + v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			float size = orthographicSize;
			return new Vector3(
				((w.x - p.x) / (2f * size * aspect) + 0.5f) * Screen.width,
				((w.y - p.y) / (2f * size) + 0.5f) * Screen.height,
				w.z - p.z);
		}
	}
}
