// Stand-in for Unity 4's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): Unity's null rules, the hierarchy and the script messages, run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (a && b) ? ReferenceEquals(a, b) : (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }

		public static void DontDestroyOnLoad(Object o) { (o as GameObject ?? ((Component)o).gameObject).keep = true; }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && go.GetComponent<T>()) return go.GetComponent<T>();
			return null;
		}

		/// <summary>Copies the hierarchy with its public and [SerializeField] fields; references into it point at the copies.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copies = new List<GameObject>();
			GameObject root;
			Engine.hold++;
			try
			{
				root = CloneTree(source, null, map, copies);
				root.name = source.name + "(Clone)";
				foreach (var pair in map)
				{
					if (!(pair.Key is Component) || pair.Key is Transform) continue;
					for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized)
								f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));
				}
			}
			finally { Engine.hold--; }
			Engine.Wake(copies);
			return original is GameObject ? (Object)root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<GameObject> copies)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			copies.Add(go);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = go.AddComponent(c.GetType());
				if (c is Behaviour) ((Behaviour)copy).enabledField = ((Behaviour)c).enabledField;
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, go.transform, map, copies);
			return go;
		}

		static object Copy(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object || value is Delegate)
			{
				Delegate d = value as Delegate;
				if (d == null) return map.TryGetValue(value, out mapped) ? mapped : value;
				// Delegates are copied and pointed at the clones here. Unity does not serialize
				// plain delegate fields, so its Instantiate does not carry them over.
				return d.Target != null && map.TryGetValue(d.Target, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d;
			}
			if (value is IList)
			{
				IList source = (IList)value;
				IList list = value is Array ? Array.CreateInstance(value.GetType().GetElementType(), source.Count) : (IList)Activator.CreateInstance(value.GetType());
				for (int i = 0; i < source.Count; i++)
					if (value is Array) list[i] = Copy(source[i], map); else list.Add(Copy(source[i], map));
				return list;
			}
			if (!value.GetType().IsClass || !value.GetType().IsSerializable) return value;
			object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
			foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				f.SetValue(clone, Copy(f.GetValue(value), map));
			return clone;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep, active = true;
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			if (!Engine.loadingAsset) Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			if (value)
			{
				active = true;
				Engine.Wake(Tree());
				return;
			}
			List<GameObject> wasActive = Tree().FindAll(go => go.activeInHierarchy);
			active = false;
			Engine.Sleep(wasActive);
		}

		internal List<GameObject> Tree()
		{
			var list = new List<GameObject> { this };
			foreach (Transform child in transform.children) list.AddRange(child.gameObject.Tree());
			return list;
		}

		public T GetComponent<T>() where T : Object
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (transform != null) Engine.Wake(new List<GameObject> { this });
			return c;
		}

		public bool CompareTag(string t) { return tag == t; }

		/// <summary>Calls the method on every script of this object that has it.</summary>
		public void SendMessage(string method, object arg = null)
		{
			// A method that no script has is skipped without a word, whereas Unity's default for
			// SendMessage logs an error when nothing receives it.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) ((MonoBehaviour)c).Send(method, arg == null ? new object[0] : new[] { arg });
		}

		public static GameObject Find(string name)
		{
			// The name must match exactly, so a path with "/" finds nothing here, whereas Unity
			// follows the path through the hierarchy.
			return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.Find(go => go.tag == tag && go.activeInHierarchy);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public bool CompareTag(string t) { return gameObject.tag == t; }
		public T GetComponent<T>() where T : Object { return gameObject.GetComponent<T>(); }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				MonoBehaviour m = this as MonoBehaviour;
				if (m == null || !m.awoken || !gameObject.activeInHierarchy) return;
				if (value) m.Wake();
				else if (m.enabledNow) { m.enabledNow = false; m.Send("OnDisable"); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal bool awoken, started, enabledNow;

		internal void Send(string method, params object[] args)
		{
			MethodInfo m = Find(GetType(), method, args.Length);
			if (m == null) return;
			try { m.Invoke(this, args); }
			catch (TargetInvocationException e) { Debug.Log("Exception in " + GetType().Name + "." + method + ": " + e.InnerException); }
		}

		static MethodInfo Find(Type type, string method, int count)
		{
			string key = type.FullName + "." + method + "/" + count;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
					x => x.Name == method && x.GetParameters().Length == count);
			return methods[key] = found;
		}

		internal void Wake()
		{
			if (!awoken) { awoken = true; Send("Awake"); }
			if (enabledField && !enabledNow && !destroyed && gameObject.activeInHierarchy) { enabledNow = true; Send("OnEnable"); }
		}

		/// <summary>The object goes inactive: its coroutines end.</summary>
		internal void Sleep()
		{
			Engine.routines.RemoveAll(r => r.owner == this);
			if (enabledNow) { enabledNow = false; Send("OnDisable"); }
		}

		public void Invoke(string method, float time) { Engine.invokes.Add(new Engine.Timer { owner = this, method = method, time = Time.time + time }); }
		public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == method); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			if (c.Step()) Engine.routines.Add(c);
			return c;
		}

		public void StopCoroutine(IEnumerator routine) { Engine.routines.RemoveAll(r => r.routine == routine); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wakeTime;
		internal int frame;

		internal bool Step()
		{
			try { if (!routine.MoveNext()) return false; }
			catch (Exception e) { Debug.Log("Exception in " + owner.GetType().Name + " coroutine: " + e); return false; }
			frame = Time.frameCount;
			// Only WaitForSeconds sets a wake time; any other yielded value, a Coroutine included,
			// resumes on the next frame, whereas Unity waits for a yielded Coroutine to finish.
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			wakeTime = wait == null ? 0 : Time.time + wait.seconds;
			return true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
