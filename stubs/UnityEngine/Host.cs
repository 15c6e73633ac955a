// A stand-in for Unity's engine (UnityEngine), not Unity: the scene list, the frame loop and the
// host calls (register a level or a prefab, load, step frames, hold input, click, read what the GUI drew).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FixedStep = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<int> pendingAdditive = new List<int>();
		internal static int? pendingLoad;
		internal static bool buildingAsset, quitRequested;
		internal static int frame;
		static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
		static List<Component> awaiting;
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Vector2? click;

		/// <summary>What the GUI drew in the last frame, one line an item.</summary>
		public static List<string> Drawn { get; private set; } = new List<string>();
		internal static List<string> drawing = new List<string>();
		/// <summary>Exceptions that scripts threw (logged and caught, as in Unity).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested => quitRequested;

		public static void RegisterLevel(string name, Action build) => levels.Add((name, build));
		public static void RegisterPrefab(string path, Func<GameObject> build) => Resources.prefabBuilders[path] = build;

		/// <summary>Forgets levels, prefabs, objects, input and time: a fresh engine.</summary>
		public static void Reset()
		{
			objects.Clear(); destroyQueue.Clear(); pendingAdditive.Clear(); levels.Clear(); touching.Clear(); Exceptions.Clear();
			Resources.prefabBuilders.Clear(); Resources.loaded.Clear();
			Input.held.Clear(); Input.heldSince.Clear(); Input.keyFrame.Clear();
			pendingLoad = null; quitRequested = false; frame = 0; click = null;
			Time.timeScale = 1; Time.realtimeSinceStartup = 0; Random.source = new System.Random(1);
			Drawn = new List<string>();
		}

		public static void LoadLevel(int index)
		{
			pendingLoad = index;
			ProcessLoads();
		}

		public static void LoadLevel(string name) => LoadLevel(LevelIndex(name));

		public static void Step()
		{
			frame++;
			// Each Step runs FixedUpdate exactly once with this deltaTime, unlike Unity, which may
			// run FixedUpdate zero or several times a frame and gives fixedDeltaTime inside it.
			Time.deltaTime = FixedStep * Time.timeScale;
			Time.realtimeSinceStartup += FixedStep;
			foreach (Component c in Snapshot())
			{
				if (c is MonoBehaviour b && !b.started && Runs(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			if (Time.timeScale != 0) Each("FixedUpdate");
			TriggerPass();
			Each("Update");
			drawing = new List<string>();
			Each("OnGUI");
			Drawn = drawing;
			click = null;
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			ProcessLoads();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FixedStep) && !quitRequested; i++) Step();
		}

		/// <summary>Holds a button or an axis (value 1 or -1) until Release.</summary>
		public static void Hold(string name, float value = 1f)
		{
			if (!Input.held.ContainsKey(name)) Input.heldSince[name] = frame + 1;
			Input.held[name] = value;
		}

		public static void Release(string name) { Input.held.Remove(name); Input.heldSince.Remove(name); }
		public static void PressKey(KeyCode key) => Input.keyFrame[key] = frame + 1;
		public static void Click(float x, float y) => click = new Vector2(x, y);

		internal static bool TakeClick(Rect rect)
		{
			if (click == null || !rect.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		internal static int LevelIndex(string name)
		{
			int index = levels.FindIndex(l => string.Equals(l.name, name, StringComparison.OrdinalIgnoreCase));
			if (index < 0) Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return index;
		}

		static void ProcessLoads()
		{
			while (pendingLoad != null || pendingAdditive.Count > 0)
			{
				if (pendingLoad is int index)
				{
					pendingLoad = null;
					pendingAdditive.Clear();
					if (index < 0 || index >= levels.Count) continue;
					foreach (GameObject g in objects.ToList()) DestroyNow(g);
					objects.Clear();
					touching.Clear();
					Application.loadedLevel = index;
					Application.loadedLevelName = levels[index].name;
					Build(levels[index].build);
				}
				else
				{
					int additive = pendingAdditive[0];
					pendingAdditive.RemoveAt(0);
					if (additive >= 0 && additive < levels.Count) Build(levels[additive].build);
				}
			}
		}

		static void Build(Action build)
		{
			awaiting = new List<Component>();
			try { build(); }
			finally
			{
				List<Component> toWake = awaiting;
				awaiting = null;
				foreach (Component c in toWake) Wake(c);
			}
		}

		internal static void Register(GameObject g)
		{
			g.isAsset = buildingAsset;
			if (!buildingAsset) objects.Add(g);
		}

		internal static void Added(Component c)
		{
			if (c.gameObject.isAsset) return;
			if (awaiting != null) awaiting.Add(c);
			else Wake(c);
		}

		static void Wake(Component c)
		{
			// Awake runs here even when the object is inactive, unlike Unity, which waits until
			// the object becomes active.
			if (c.awoken || !Object.Alive(c)) return;
			c.awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake");
		}

		internal static Type FindType(string name) =>
			AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);

		// A new component holds what Unity's serializer gives it: empty lists, arrays and strings.
		internal static void ApplySerializerDefaults(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, string.Empty);
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (t == typeof(GUIStyle) || t == typeof(GUIContent)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) yield return f;
				}
			}
		}

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!f.IsInitOnly) yield return f;
				}
			}
		}

		// Instantiate: copies the hierarchy, its components' serialized fields (the engine's own
		// components whole), points references inside the hierarchy at the copies, then wakes them.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> copies = new List<Component>();
			List<Component> previous = awaiting;
			awaiting = copies;
			GameObject copy = CopyObject(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (!(pair.Key is Component from) || from is Transform) continue;
				Component to = (Component)pair.Value;
				IEnumerable<FieldInfo> fields = from is MonoBehaviour ? SerializedFields(from.GetType()) : AllFields(from.GetType());
				foreach (FieldInfo f in fields) f.SetValue(to, Remap(f.GetValue(from), map));
				if (from is Behaviour fromBehaviour) ((Behaviour)to).enabled = fromBehaviour.enabled;
			}
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			copy.name = source.name + "(Clone)";
			awaiting = previous;
			foreach (Component c in copies)
			{
				if (previous != null) previous.Add(c);
				else Wake(c);
			}
			return original is Component ? map[original] : copy;
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component added = (Component)Activator.CreateInstance(c.GetType(), true);
				added.gameObject = copy;
				copy.components.Add(added);
				map[c] = added;
				Added(added);
			}
			foreach (Transform child in source.transform.children) CopyObject(child.gameObject, copy.transform, map);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Material m) return new Material(m);
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Destroying here only marks objects dead and sends no OnDisable or OnDestroy, unlike
		/// Unity, which calls both.
		/// </summary>
		static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in g.components) c.destroyed = true;
				g.transform.parent?.children.Remove(g.transform);
				objects.Remove(g);
			}
			o.destroyed = true;
		}

		static List<Component> Snapshot() => objects.SelectMany(g => g.components).ToList();

		static bool Runs(Behaviour b) => Object.Alive(b) && b.enabled && b.gameObject.active;

		static void Each(string message)
		{
			foreach (Component c in Snapshot())
			{
				if (c is MonoBehaviour b && b.started && Runs(b)) Call(b, message);
			}
		}

		static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			if (methods.TryGetValue((type, name, withArgument), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0));
			}
			return methods[(type, name, withArgument)] = found;
		}

		// Calls a message on one component; true when it has a method of that name.
		static bool Call(Component c, string name, object argument = null, bool hasArgument = false)
		{
			MethodInfo method = FindMethod(c.GetType(), name, hasArgument);
			if (method == null && hasArgument) method = FindMethod(c.GetType(), name, false);
			if (method == null) return false;
			try
			{
				method.Invoke(c, method.GetParameters().Length == 1 ? new[] { argument } : null);
			}
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Debug.Log(e.InnerException);
			}
			return true;
		}

		internal static bool Send(GameObject g, string name, object argument, bool hasArgument, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in g.components.ToList())
			{
				if (Object.Alive(c)) received |= Call(c, name, argument, hasArgument);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + name + " has no receiver!");
			return received;
		}

		internal static void Broadcast(GameObject g, string name, SendMessageOptions options)
		{
			bool received = false;
			Each(g);
			void Each(GameObject o)
			{
				received |= Send(o, name, null, false, SendMessageOptions.DontRequireReceiver);
				foreach (Transform child in o.transform.children.ToList()) Each(child.gameObject);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log("BroadcastMessage " + name + " has no receiver!");
		}

		// Where a trigger and another collider start or stop overlapping, both objects are told.
		static void TriggerPass()
		{
			List<Collider> colliders = objects.Where(g => g.active).SelectMany(g => g.components.OfType<Collider>()).Where(c => Object.Alive(c) && c.enabled).ToList();
			List<(Collider, Collider)> now = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Any pair that includes a trigger counts here, with no Rigidbody needed,
					// unlike Unity, which sends trigger messages only when one of the two objects
					// has a Rigidbody.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b)) now.Add((a, b));
				}
			}
			foreach ((Collider a, Collider b) in now.Where(p => !touching.Contains(p)).ToList())
			{
				Send(a.gameObject, "OnTriggerEnter", b, true, SendMessageOptions.DontRequireReceiver);
				Send(b.gameObject, "OnTriggerEnter", a, true, SendMessageOptions.DontRequireReceiver);
			}
			HashSet<(Collider, Collider)> stillTouching = new HashSet<(Collider, Collider)>(now);
			foreach ((Collider a, Collider b) in touching.Where(p => !stillTouching.Contains(p)).ToList())
			{
				if (!Object.Alive(a) || !Object.Alive(b)) continue;
				Send(a.gameObject, "OnTriggerExit", b, true, SendMessageOptions.DontRequireReceiver);
				Send(b.gameObject, "OnTriggerExit", a, true, SendMessageOptions.DontRequireReceiver);
			}
			touching.Clear();
			touching.UnionWith(stillTouching);
		}
	}
}
