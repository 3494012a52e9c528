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
					if (!t.go.scene) return null;
					c = Engine.MakeChild(t.go, part, true).transform;
				}
				t = c;
			}
			return t;
		}

		// No renderer: the facing direction is never read back.
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { }
	}
}
