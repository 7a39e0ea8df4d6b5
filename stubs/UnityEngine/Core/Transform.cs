// Stands in for UnityEngine.Transform and RectTransform: a hierarchy with local position, Euler angles and
// scale. World position = parent position + parent lossy scale * local position; rotation does not move children
// (there is no Quaternion: the game only uses Euler angles).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
		[NonSerialized] internal Vector3 m_LocalPosition, m_LocalEuler, m_LocalScale = Vector3.one;

		/// <summary>Copies the placement (not the hierarchy).</summary>
		internal virtual void CopyFrom(Transform o)
		{
			m_LocalPosition = o.m_LocalPosition; m_LocalEuler = o.m_LocalEuler; m_LocalScale = o.m_LocalScale;
		}

		// ---- hierarchy ----
		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			for (Transform t = p; t != null; t = t.m_Parent)
				if (t == this) throw new InvalidOperationException($"SetParent: {p.name} is inside {name}");
			Vector3 pos = position, euler = eulerAngles, scale = lossyScale;
			string scene = root.gameObject.m_SceneName;
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this); else gameObject.m_SceneName = scene;
			if (worldPositionStays)
			{
				position = pos; eulerAngles = euler;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			gameObject.RefreshActive();
		}
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_Children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		// ---- placement ----
		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Vector3 position
		{
			get => m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
			set
			{
				if (m_Parent == null) { m_LocalPosition = value; return; }
				Vector3 d = value - m_Parent.position, s = m_Parent.lossyScale;
				m_LocalPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
		public Vector3 localEulerAngles { get => m_LocalEuler; set => m_LocalEuler = value; }
		/// <summary>World Euler angles: the sum of the local ones up the hierarchy (rotation does not compose further).</summary>
		public Vector3 eulerAngles
		{
			get => m_Parent == null ? m_LocalEuler : Wrap(m_Parent.eulerAngles + m_LocalEuler);
			set => m_LocalEuler = Wrap(m_Parent == null ? value : value - m_Parent.eulerAngles);
		}
		/// <summary>Facing from the world Euler y angle: (sin y, 0, cos y).</summary>
		public Vector3 forward
		{
			get { float y = eulerAngles.y * Mathf.Deg2Rad; return new Vector3(MathF.Sin(y), 0, MathF.Cos(y)); }
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		static Vector3 Wrap(Vector3 e) => new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
		static float Wrap(float d) { d %= 360; return d < 0 ? d + 360 : d; }
	}

	/// <summary>anchoredPosition is the x/y of localPosition (anchors at the parent's pivot); rect is sized by sizeDelta, centred.</summary>
	public class RectTransform : Transform
	{
		[NonSerialized] public Vector2 sizeDelta;

		internal override void CopyFrom(Transform o)
		{
			base.CopyFrom(o);
			if (o is RectTransform r) sizeDelta = r.sizeDelta;
		}

		public Vector2 anchoredPosition
		{
			get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
			set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
		}
		public Rect rect => new Rect(-0.5f * sizeDelta.x, -0.5f * sizeDelta.y, sizeDelta.x, sizeDelta.y);
	}
}
