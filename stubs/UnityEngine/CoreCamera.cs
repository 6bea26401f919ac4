// Stand-in for the Unity engine (UnityEngine): the orthographic Camera and its screen/viewport/world conversions.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		/// <summary>
		/// Starts orthographic, whereas a camera created in Unity starts in perspective mode.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float fieldOfView = 60f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		private float m_Aspect = -1f;

		public float aspect { get { return m_Aspect > 0f ? m_Aspect : (float)pixelWidth / pixelHeight; } set { m_Aspect = value; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
		public int pixelWidth { get { return (int)(rect.width * Screen.width); } }
		public int pixelHeight { get { return (int)(rect.height * Screen.height); } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>()) if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		public static Camera[] allCameras { get { return Engine.Live<Camera>().ToArray(); } }
		public int GetScreenWidth() { return Screen.width; }
		public int GetScreenHeight() { return Screen.height; }

		/// <summary>
		/// Always maps through the orthographic box, ignoring orthographic and fieldOfView; Unity
		/// projects in perspective when orthographic is false.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Transform t = transform;
			float h = orthographicSize * 2f, w = h * aspect;
			return t.position + t.right * ((v.x - 0.5f) * w) + t.up * ((v.y - 0.5f) * h) + t.forward * v.z;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 d = p - t.position;
			float h = orthographicSize * 2f, w = h * aspect;
			return new Vector3(Vector3.Dot(d, t.right) / w + 0.5f, Vector3.Dot(d, t.up) / h + 0.5f, Vector3.Dot(d, t.forward));
		}
		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			Rect r = pixelRect;
			return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
		}
	}
}
