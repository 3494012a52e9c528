// Part of the stand-in for the Unity engine: UnityEngine.Events and the uGUI components (no renderer).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		internal List<UnityAction> calls = new List<UnityAction>();
		/// <summary>
		/// Unity's RemoveAllListeners leaves persistent listeners. Here only runtime ones exist.
		/// </summary>
		public void RemoveAllListeners() { calls.Clear(); }
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public class Image : Graphic { public Sprite sprite { get; set; } }
	public class RawImage : Graphic { public Texture texture { get; set; } }
	public class Text : Graphic { public virtual string text { get; set; } = ""; }

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class CanvasScaler : MonoBehaviour { public Vector2 referenceResolution { get; set; } }
}
