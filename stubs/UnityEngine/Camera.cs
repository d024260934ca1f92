// Stand-in for Unity's engine: orthographic Camera (Camera.main, screen/world conversion) and Screen (1920x1080).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080; Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// First enabled camera tagged MainCamera on an active scene object.
		public static Camera main
		{
			get
			{
				List<Camera> cameras = EngineLoop.cameras;
				for (int i = 0; i < cameras.Count; i++)
				{
					Camera camera = cameras[i];
					if (!camera.destroyed && camera.enabled && camera.owner.tag == "MainCamera" && camera.owner.activeInHierarchy) return camera;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cameraPosition = transform.position;
			float size = orthographicSize;
			// Always maps orthographically; Unity projects through the frustum for perspective
			// cameras.
			return new Vector3(
				cameraPosition.x + (position.x / Screen.width - 0.5f) * 2f * size * aspect,
				cameraPosition.y + (position.y / Screen.height - 0.5f) * 2f * size,
				cameraPosition.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cameraPosition = transform.position;
			float size = orthographicSize;
			return new Vector3(
				((position.x - cameraPosition.x) / (2f * size * aspect) + 0.5f) * Screen.width,
				((position.y - cameraPosition.y) / (2f * size) + 0.5f) * Screen.height,
				position.z - cameraPosition.z);
		}
	}
}
