// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): templates, Instantiate, lifecycle calls and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			if(Gone(a) || Gone(b)) return Gone(a) && Gone(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Gone(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj, float t = 0f) {
			if(!Gone(obj)) Host.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
		}

		// Copies a template or a live object with its children; references inside the copied tree
		// point at the copy. Public fields of the game's classes are copied, private ones are not.
		public static Object Instantiate(Object original) {
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach(KeyValuePair<object, object> pair in map.ToList())
				if(pair.Key is Component from) CopyFields(from, pair.Value, map);
			Host.Wake(copy);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map) {
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach(Component comp in source.components.Skip(1)) {
				Component made = (Component)Activator.CreateInstance(comp.GetType(), true);
				made.gameObject = copy;
				copy.components.Add(made);
				map[comp] = made;
			}
			foreach(Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			for(Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if(f.IsNotSerialized || (!engine && !f.IsPublic)) continue;
					f.SetValue(to, MapValue(f.GetValue(from), map));
				}
			}
		}

		static object MapValue(object value, Dictionary<object, object> map) {
			if(value == null || value is string || value.GetType().IsValueType) return value;
			if(map.TryGetValue(value, out object mapped)) return mapped;
			if(value is Object) return value;
			if(value is Array array) {
				Array made = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for(int i = 0; i < array.Length; i++) made.SetValue(MapValue(array.GetValue(i), map), i);
				return made;
			}
			if(value is IList list && value.GetType().IsGenericType) {
				IList made = (IList)Activator.CreateInstance(value.GetType());
				foreach(object item in list) made.Add(MapValue(item, map));
				return made;
			}
			if(!value.GetType().IsSerializable || value is Delegate) return value;
			object nested = Activator.CreateInstance(value.GetType(), true);
			map[value] = nested;
			CopyFields(value, nested, map);
			return nested;
		}
	}

	public sealed class GameObject : Object {
		static int counter;
		[NonSerialized] internal readonly int id = ++counter;
		[NonSerialized] internal readonly bool template;
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;

		public GameObject(string name) : this(name, false) {}

		// A template ("prefab") is never awake, found or updated; Instantiate makes live copies.
		public GameObject(string name, bool template) {
			this.name = name;
			this.template = template;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); } }
		internal bool Live { get { return !destroyed && !transform.root.gameObject.template; } }

		public void SetActive(bool value) {
			if(active == value) return;
			if(!value) Host.Sleep(this);
			active = value;
			if(value) Host.Wake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			foreach(RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
				if(GetComponent(need.type) == null) AddComponent(need.type);
			Component made = (Component)Activator.CreateInstance(type, true);
			made.gameObject = this;
			components.Add(made);
			if(Live && activeInHierarchy) Host.WakeComponent(made);
			return made;
		}

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : Component {
			if(!active) return;
			found.AddRange(components.OfType<T>().Where(c => !c.destroyed));
			foreach(Transform child in transform.children) child.gameObject.Collect(found);
		}

		/// <summary>
		/// The options argument is ignored, so no error comes when nothing receives the message,
		/// unlike Unity with RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			foreach(Component c in components.ToArray())
				if(c is MonoBehaviour && !c.destroyed) Host.Call(c, methodName, value);
		}

		/// <summary>
		/// A tag that no object has gives null here, and an undefined tag does not throw as it does
		/// in Unity.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			return Host.Active.LastOrDefault(g => g.tag == tag);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		/// <summary>
		/// Only the whole name is matched; Unity also treats a name containing '/' as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			return Host.Active.LastOrDefault(g => g.name == name);
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if(isEnabled == value) return;
				isEnabled = value;
				if(gameObject != null && gameObject.Live && gameObject.activeInHierarchy && Host.awake.Contains(this))
					Host.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.Start(this, routine); }
		public void StopAllCoroutines() { Host.routines.ForEach(r => { if(r.owner == this) r.done = true; }); }
		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Pending { owner = this, method = methodName, due = Time.now + time }); }
	}

	public class Transform : Component {
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		/// <summary>
		/// Keeping the world position moves localPosition only; Unity with worldPositionStays also
		/// adjusts local scale and rotation.
		/// </summary>
		public void SetParent(Transform value, bool keepWorldPosition) {
			Vector3 world = position;
			if(parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if(value != null) value.children.Add(this);
			if(keepWorldPosition) position = world;
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position {
			// World position here uses only the parents' positions and scales and ignores
			// localEulerAngles, whereas Unity also rotates by the parents.
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set {
				if(parentTransform == null) { localPosition = value; return; }
				Vector3 scale = parentTransform.lossyScale;
				Vector3 offset = value - parentTransform.position;
				localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}
}
