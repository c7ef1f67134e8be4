// Stand-in for the Unity engine's Transform (UnityEngine): parent/child tree, local pose stored, world pose computed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// The parent chain's scales are multiplied component by component. Under a rotated parent
		/// with non-uniform scale, this differs from Unity's lossyScale, which is taken from the
		/// full world matrix.
		/// </summary>
		public Vector3 lossyScale => (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return (object)m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return (object)m_Parent == null ? v : m_Parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = (object)m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(m_LocalRotation) * (v - m_LocalPosition), m_LocalScale);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
		void Turn(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
			else rotation = q * rotation;
		}

		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public Transform root { get { var t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];

		public void SetParent(Transform p) => SetParent(p, true);
		// Keeps the world pose (and lossy scale) unless told otherwise; the object keeps its scene when it becomes a root.
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == m_Parent) return;
			Vector3 pos = position, sc = lossyScale;
			Quaternion rot = rotation;
			var scene = root.m_GameObject.m_Scene;
			if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if ((object)p != null) p.m_Children.Add(this);
			else m_GameObject.m_Scene = scene;
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				m_LocalScale = (object)p == null ? sc : Div(sc, p.lossyScale);
			}
			m_GameObject.UpdateActive();
		}

		// Direct children by name, or an "a/b" path; inactive children included.
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.m_Children)
					if (c.m_GameObject.name == part) { next = c; break; }
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}

		/// <summary>
		/// This walks a copy of the child list, so reparenting or destroying children inside a
		/// foreach still visits each original child once. Unity's enumerator reads the live child
		/// list by index and can skip children in that case.
		/// </summary>
		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
	}
}
