// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): plain C# objects that the Engine class below runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		private string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		public HideFlags hideFlags { get; set; }

		internal static bool IsDead(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o) { return !IsDead(o); }

		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(a, b) || (IsDead(a) && IsDead(b));
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return ReferenceEquals(this, o); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Destruction takes effect at once: the object compares equal to null and leaves the world
		/// during the call, whereas Unity defers it to the end of the frame. A component destroyed
		/// on its own gets no OnDestroy here, unlike in Unity.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (IsDead(o)) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				go.transform.parent = null;
				Engine.roots.Remove(go);
				go.MarkDestroyed();
			}
			else if (o is Component)
			{
				((Component)o).gameObject.components.Remove((Component)o);
			}
			o.destroyed = true;
		}

		/// <summary>
		/// Here the root of the given object's hierarchy is kept across loads; Unity acts only on
		/// root GameObjects and warns for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.dontDestroy = true;
		}

		/// <summary>
		/// Only components are searched, so asking for GameObject gives null, while Unity can find
		/// any kind of object.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			return Engine.LiveComponents(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = Engine.LiveComponents(type).ToList();
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
			return (Object[])array;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool isPrefab;
		[NonSerialized] internal bool dontDestroy;
		private bool _active = true;

		public int layer;

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			components.Add(new Transform { gameObject = this });
			if (!prefab) Engine.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>True while this object is in the running world, not in a prefab or destroyed.</summary>
		internal bool live { get { return !destroyed && !transform.root.gameObject.isPrefab; } }

		/// <summary>
		/// Only Awake is sent on activation. Unity also sends OnEnable and OnDisable, which this
		/// stub never sends, not even when enabled changes.
		/// </summary>
		public void SetActive(bool value)
		{
			if (_active == value) return;
			_active = value;
			if (value) Engine.Wake(this);
		}

		/// <summary>
		/// This matches a plain name only; Unity also accepts a path of names separated by slashes.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		private Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
			}
			if (c is Transform)
			{
				Transform old = transform;
				Transform t = (Transform)c;
				t.localPosition = old.localPosition;
				t.localRotation = old.localRotation;
				t.localScale = old.localScale;
				t._parent = old._parent;
				t.children = old.children;
				foreach (Transform child in t.children) child._parent = t;
				if (t._parent != null) t._parent.children[t._parent.children.IndexOf(old)] = t;
				components[0] = t;
				return t;
			}
			components.Add(c);
			if (activeInHierarchy) Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() { return transform.GetComponent<T>(); }

		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return transform.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { transform.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { transform.SendMessage(methodName, value); }

		internal void MarkDestroyed()
		{
			destroyed = true;
			foreach (Component c in components)
			{
				c.destroyed = true;
				if (c.awoken && c is MonoBehaviour) Engine.Message(c, "OnDestroy");
			}
			foreach (Transform child in transform.children.ToList()) child.gameObject.MarkDestroyed();
		}

		/// <summary>This object and its descendants, depth first.</summary>
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !_active) yield break;
			yield return this;
			foreach (Transform child in transform.children.ToList())
			{
				foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
			}
		}
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return gameObject.components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.Tree(false).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return gameObject.Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public void SendMessage(string methodName) { Send(methodName, new object[0]); }

		public void SendMessage(string methodName, object value) { Send(methodName, new[] { value }); }

		private void Send(string methodName, object[] args)
		{
			if (!gameObject.activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour c in gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = Engine.FindReceiver(c.GetType(), methodName, args.Length);
				if (m == null) continue;
				received = true;
				Engine.Call(c, m, m.GetParameters().Length == 0 ? null : args);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>A copy for Instantiate; engine state starts fresh.</summary>
		internal virtual Component CloneFor(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.awoken = false;
			c.started = false;
			c.destroyed = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				else Engine.roots.Remove(gameObject);
				_parent = value;
				if (value != null) value.children.Add(this);
				else if (!gameObject.isPrefab && !gameObject.destroyed) Engine.roots.Add(gameObject);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Only direct children are matched by plain name; Unity also accepts a slash-separated
		/// path into deeper children.
		/// </summary>
		public Transform Find(string name)
		{
			return children.FirstOrDefault(c => c.name == name);
		}

		internal override Component CloneFor(GameObject owner)
		{
			Transform t = (Transform)base.CloneFor(owner);
			t._parent = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class RectTransform : Transform
	{
	}
}
