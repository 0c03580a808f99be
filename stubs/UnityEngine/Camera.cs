// Stand-in for the game engine (UnityEngine): Camera (orthographic view math, the main camera) and Screen.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, depth;
		public int cullingMask = -1;
		public TransparencySortMode transparencySortMode;

		public float aspect => (float)Engine.ScreenWidth / Engine.ScreenHeight;

		// The enabled camera on an active object tagged MainCamera.
		public static Camera main => Engine.Objects.Where(go => go.tag == "MainCamera").Select(go => go.camera).FirstOrDefault(c => c && c.Live);
		public static Camera mainCamera => main;

		// The view is the orthographic rectangle around the camera (a perspective camera is treated the same).
		public Vector3 ViewportToWorldPoint(Vector3 v) =>
			transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z);

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 d = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Engine.ScreenWidth, s.y / Engine.ScreenHeight, s.z));

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Engine.ScreenWidth, v.y * Engine.ScreenHeight, v.z);
		}
	}

	public static class Screen
	{
		public static int width => Engine.ScreenWidth;
		public static int height => Engine.ScreenHeight;
	}
}
