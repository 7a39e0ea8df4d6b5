// Stands in for Unity's Input, Screen, Camera and Physics: the host presses the screen for one frame;
// a top-down orthographic camera maps world x/z to the 1080x1920 screen; rays hit axis-aligned BoxColliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
	}

	public static class Input
	{
		static bool s_Pending, s_Pressed;
		static Vector3 s_PendingPos;

		/// <summary>Host API: for the NEXT Engine.Step only, the mouse button 0 goes down there and a touch begins.</summary>
		public static void Press(Vector3 screenPosition) { s_Pending = true; s_PendingPos = screenPosition; }

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) => button == 0 && s_Pressed;

		internal static void BeginFrame()
		{
			s_Pressed = s_Pending;
			if (s_Pending) mousePosition = s_PendingPos;
			s_Pending = false;
		}
		internal static void EndFrame() => s_Pressed = false;
		internal static void Reset() { s_Pending = s_Pressed = false; mousePosition = Vector3.zero; }
	}

	/// <summary>Top-down orthographic camera looking down -Y from its position; orthographicSize is half the visible world Z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		static readonly List<Camera> s_Enabled = new List<Camera>();   // live cameras between OnEnable and OnDisable
		void OnEnable() => s_Enabled.Add(this);
		void OnDisable() => s_Enabled.Remove(this);

		/// <summary>The first active, enabled live Camera (in the order they were enabled).</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in s_Enabled) if (c.isActiveAndEnabled) return c;
				return null;
			}
		}
		public float aspect => (float)Screen.width / Screen.height;

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			float h = 2 * orthographicSize, wd = h * aspect;
			return new Vector3((w.x - c.x) / wd * Screen.width + Screen.width / 2f, (w.z - c.z) / h * Screen.height + Screen.height / 2f, c.y - w.y);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = 2 * orthographicSize, wd = h * aspect;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / Screen.width * wd, c.y - p.z, c.z + (p.y - Screen.height / 2f) / Screen.height * h);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 w = ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
			return new Ray(new Vector3(w.x, transform.position.y, w.z), Vector3.down);
		}
	}

	public struct Ray
	{
		Vector3 m_Direction;
		public Vector3 origin;
		public Vector3 direction => m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
		public override string ToString() => $"Origin: {origin}, Dir: {m_Direction}";
	}

	public struct RaycastHit
	{
		public float distance;
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public class Collider : Component
	{
		internal virtual bool Raycast(Ray ray, float max, out RaycastHit hit) { hit = default; return false; }
	}

	/// <summary>An axis-aligned box: center and size scaled by the lossy scale; rotation is ignored.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Raycast(Ray ray, float max, out RaycastHit hit)
		{
			hit = default;
			Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(s, center);
			Vector3 half = Vector3.Scale(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), size) / 2;
			float tmin = 0, tmax = max;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = c[i] - half[i], hi = c[i] + half[i];
				if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			hit = new RaycastHit { distance = tmin, collider = this };
			return true;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);
		/// <summary>The nearest hit among active BoxColliders (rotation ignored).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			bool any = false;
			foreach (Object o in Engine.FindLive(typeof(Collider), false))
			{
				var col = (Collider)o;
				if (col.Raycast(ray, maxDistance, out RaycastHit h) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
			}
			return any;
		}
	}
}
