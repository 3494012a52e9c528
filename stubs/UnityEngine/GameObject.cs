// Part of the stand-in for the Unity engine: GameObject, its components and activation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool self = true, scene;
		readonly Transform mTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			objName = name;
			mTransform = new Transform();
			mTransform.go = this;
			comps.Add(mTransform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !destroyed && (mTransform.mParent == null || mTransform.mParent.go.activeInHierarchy); } }

		public void SetActive(bool value) { Engine.SetActive(this, value); }

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects)
				if (g.objName == name && g.activeInHierarchy) return g;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.Add(this, componentType); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			// On scene objects, a missing non-abstract component is added and returned, where
			// Unity returns null.
			if (scene && !destroyed && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)) return AddComponent(type);
			return null;
		}

		public T GetComponentInParent<T>()
		{
			// Inactive objects are searched too, unlike Unity's default.
			for (Transform t = mTransform; t != null; t = t.mParent)
				foreach (Component c in t.go.comps)
					if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}
	}
}
