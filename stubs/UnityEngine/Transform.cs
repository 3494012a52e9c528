// Part of the stand-in for the Unity engine: Transform (hierarchy, position, scale, rotation; no renderer).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform mParent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			// Parent rotation and scale are ignored here; Unity applies both.
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		public Transform parent { get { return mParent; } set { SetParent(value); } }
		public void SetParent(Transform parent) { Engine.SetParent(this, parent); }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			while (go.scene && index >= children.Count) Engine.MakeChild(go, "child_" + children.Count, true);
			return children[index];
		}

		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform c = t.children.Find(x => x.go.objName == part);
				if (c == null)
				{
					// Missing parts are made on scene objects; Unity's lookup gives null.
					if (!t.go.scene) return null;
					c = Engine.MakeChild(t.go, part, true).transform;
				}
				t = c;
			}
			return t;
		}

		// Turns forward to the point and up towards worldUp (the basis r, u, f made a rotation).
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 f = Unit(worldPosition - position), r = Unit(Cross(worldUp, f)), u = Cross(f, r);
			float t = r.x + u.y + f.z, s;
			if (t > 0f) { s = (float)System.Math.Sqrt(t + 1f) * 2f; rotation = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4f); }
			else if (r.x > u.y && r.x > f.z) { s = (float)System.Math.Sqrt(1f + r.x - u.y - f.z) * 2f; rotation = new Quaternion(s / 4f, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
			else if (u.y > f.z) { s = (float)System.Math.Sqrt(1f + u.y - r.x - f.z) * 2f; rotation = new Quaternion((u.x + r.y) / s, s / 4f, (f.y + u.z) / s, (f.x - r.z) / s); }
			else { s = (float)System.Math.Sqrt(1f + f.z - r.x - u.y) * 2f; rotation = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4f, (r.y - u.x) / s); }
		}

		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		static Vector3 Unit(Vector3 v) { return v * (1f / (float)System.Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z)); }
	}
}
