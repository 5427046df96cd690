// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component and
// MonoBehaviour, with destroyed objects equal to null, Instantiate and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Keeps all objects and components in engine-wide lists for finding, cloning and messaging,
	/// with objects marked destroyed comparing equal to null.
	/// </summary>
	public class Object {
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal bool destroyed;

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if(aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// Compares references only, so a destroyed object is == null yet not Equals(null); Unity's
		/// Equals agrees with its == operator.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float seconds) {
			if(obj != null) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + seconds));
		}
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) {
			foreach(Component c in Engine.components)
				if(type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
			return null;
		}

		// Clones the object with its children and components, points references into the
		// original's hierarchy at their clones, and wakes the clone.
		public static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach(KeyValuePair<Object, Object> pair in map)
				if(pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			Engine.Wake(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.name, source.transform.localPosition, source.transform.localRotation, source.transform.localScale, parent);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach(Component c in source.components)
				if(!(c is Transform)) map[c] = go.AddComponentInternal(c.GetType());
			foreach(Transform child in source.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// Copies what the engine would serialize: public fields, and every field of the engine's own types.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
			for(Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if((f.IsPublic || t.Assembly == typeof(Object).Assembly) && !f.IsDefined(typeof(NonSerializedAttribute), false))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			if((object)o != null) return map.ContainsKey(o) ? map[o] : o;
			if(value is Array) {
				Array a = (Array)((Array)value).Clone();
				for(int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if(value is IList && value.GetType().IsGenericType) {
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach(object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			return value;
		}

		public override string ToString() { return name; }
	}

	public class GameObject : Object {
		/// <summary>
		/// Any string is accepted as a tag, while Unity throws when the tag is not defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		internal bool keep;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Vector3.zero, Quaternion.identity, Vector3.one, null) { }
		internal GameObject(string name, Vector3 position, Quaternion rotation, Vector3 scale, Transform parent) {
			this.name = name;
			transform = (Transform)AddComponentInternal(typeof(Transform));
			transform.localPosition = position;
			transform.localRotation = rotation;
			transform.localScale = scale;
			if(parent != null) transform.SetParentLocal(parent);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if(activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if(value && !was && activeInHierarchy) Engine.Wake(this);
			if(!value && was) Engine.Disable(this);
		}

		internal Component AddComponentInternal(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
			return c;
		}

		/// <summary>
		/// Types named by RequireComponent are not added here, unlike Unity.
		/// </summary>
		public T AddComponent<T>() where T : Component {
			T c = (T)AddComponentInternal(typeof(T));
			if(!Engine.loading && activeInHierarchy) Engine.Awake(c);
			return c;
		}

		public Component GetComponent(Type type) {
			foreach(Component c in components)
				if(type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}
		void Collect<T>(List<T> found) where T : Component {
			if(!activeInHierarchy) return;
			foreach(Component c in components)
				if(c is T && !c.destroyed) found.Add((T)c);
			foreach(Transform child in transform.children) child.gameObject.Collect(found);
		}

		/// <summary>
		/// Names are compared whole, so a slash path never matches, unlike Unity's Find.
		/// </summary>
		public static GameObject Find(string name) {
			foreach(GameObject go in Engine.objects)
				if(go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		// Calls the method on every MonoBehaviour of this object, public or private; silent where none has it.
		public void SendMessage(string methodName, object value) {
			if(!activeInHierarchy) return;
			foreach(Component c in components.ToArray())
				if(c is MonoBehaviour && !c.destroyed) Engine.Invoke(c, methodName, value, true);
		}
		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Animation animation { get { return gameObject.animation; } }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field, so switching it calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}
}
