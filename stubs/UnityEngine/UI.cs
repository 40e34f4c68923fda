// Stand-in for the Unity engine's UI components (UnityEngine.UI) and events (UnityEngine.Events).
// Each tells what it shows in ToString.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		/// <summary>Calls each listener; what one throws is logged and the others still run.</summary>
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
			{
				try
				{
					call();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text;

		public override string ToString() { return "Text \"" + text + "\""; }
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		public override string ToString() { return "Image " + (sprite == null ? "none" : sprite.name) + " " + color; }
	}

	public class RawImage : Graphic
	{
		public Texture texture;

		public override string ToString() { return "RawImage " + (texture == null ? "none" : texture.ToString()) + " " + color; }
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : MonoBehaviour
	{
		public float value;

		public override string ToString() { return "Slider " + value; }
	}
}
