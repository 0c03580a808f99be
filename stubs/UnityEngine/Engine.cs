// Stand-in for the game engine (UnityEngine): the host that runs it here (not part of the real engine): objects, waking,
// messages by name, the fixed-step frame loop, scene loads, cloning and destroying; plus Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Object> DestroyQueue = new List<Object>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static int Frame;
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly List<(string name, bool additive, AsyncOperation op)> _pendingLoads = new List<(string, bool, AsyncOperation)>();
		static List<GameObject> _collect;	// objects made while a scene layout is built: they wake after it

		public static int ScreenWidth = 1136, ScreenHeight = 640;
		public static bool Print = true;
		public static List<string> Log = new List<string>();
		public static event Action<string> SceneLoaded;

		public static IEnumerable<GameObject> AllObjects => Objects.Where(go => !go._prefab && !go._destroyed).ToList();
		public static GameObject Find(string name) => AllObjects.FirstOrDefault(go => go.name == name);

		public static void RegisterScene(string name, Action build) => _scenes[name] = build;

		public static void MakePrefab(GameObject root)
		{
			root._prefab = true;
			foreach (Transform child in root.transform._children) MakePrefab(child.gameObject);
		}

		public static void SetKey(KeyCode key, bool held) => Input.Set(key, held);
		public static void SetMouse(Vector2 screenPoint, bool held) => Input.SetMouse(screenPoint, held);

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }
		public static void RunSeconds(float s) => RunFrames(Mathf.RoundToInt(s / Time.deltaTime));

		// One fixed frame: loads, Start, triggers, WaitForFixedUpdate, Update, null and WaitForSeconds, WaitForEndOfFrame, destroys.
		public static void Step()
		{
			// The step below sends Start and Update by name and has no FixedUpdate or LateUpdate
			// pass of its own, unlike Unity, which runs both every frame.
			Frame++;
			Time.time = Frame * Time.deltaTime;
			Input.NextFrame();
			var loads = _pendingLoads.ToList();
			_pendingLoads.Clear();
			foreach (var (name, additive, op) in loads) { Load(name, additive); op.isDone = true; }
			foreach (Component c in Components().Where(c => c._awoken && !c._started && c.Live)) { c._started = true; Call(c, "Start"); }
			Physics.Step();
			Resume(c => c.Wait is WaitForFixedUpdate && c.Since < Frame);
			foreach (Component c in Components().Where(c => c._started && c.Live)) Call(c, "Update");
			Resume(c => c.Since < Frame && (c.Wait is WaitForSeconds ? Time.time >= c.ResumeAt - 1e-4f
				: c.Wait is AsyncOperation op ? op.isDone : !(c.Wait is WaitForFixedUpdate || c.Wait is WaitForEndOfFrame || c.Wait is Coroutine)));
			Resume(c => c.Wait is WaitForEndOfFrame);
			while (DestroyQueue.Count > 0)
			{
				var list = DestroyQueue.ToList();
				DestroyQueue.Clear();
				list.ForEach(DestroyNow);
			}
			Coroutines.RemoveAll(c => c.Done);
		}

		public static void Reset()
		{
			foreach (GameObject go in Objects.ToList()) DestroyNow(go);
			Objects.Clear();
			DestroyQueue.Clear();
			Coroutines.Clear();
			_pendingLoads.Clear();
			_collect = null;
			Physics.Clear();
			Input.Clear();
			Frame = 0;
			Time.time = 0;
			// Random is reseeded with 1 on every reset in this stub, so each run after a reset
			// draws the same numbers, unlike Unity, whose seed differs between runs by default.
			Random.Source = new System.Random(1);
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			Log.Clear();
		}

		static List<Component> Components() => Objects.SelectMany(go => go._components).ToList();

		#region Waking and messages

		// Awake for the not yet awake components of an active, non-prefab object and its children (later, while a layout is built).
		internal static void Wake(GameObject go)
		{
			if (_collect != null) { if (!_collect.Contains(go)) _collect.Add(go); return; }
			if (go._prefab || go._destroyed || !go.active) return;
			foreach (Component c in go._components.ToList())
				if (!c._awoken && !c._destroyed) { c._awoken = true; Call(c, "Awake"); }
			foreach (Transform child in go.transform._children.ToList()) Wake(child.gameObject);
		}

		// A message to every component of an active object (trigger messages reach disabled behaviours too, as in the engine).
		internal static void Send(GameObject go, string message, params object[] args)
		{
			if (!go || !go.active) return;
			foreach (Component c in go._components.ToList()) if (!c._destroyed) Call(c, message, args);
		}

		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		// Finds the method by name in the class chain, private ones too; an exception is logged, as the engine does.
		internal static void Call(Component c, string name, params object[] args)
		{
			Type type = c.GetType();
			if (!_methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && !x.IsAbstract);
				_methods[(type, name)] = m;
			}
			if (m == null) return;
			try
			{
				object result = m.Invoke(c, args.Take(m.GetParameters().Length).ToArray());
				if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { Owner = owner, Routine = routine };
			Coroutines.Add(co);
			Advance(co);
			return co;
		}

		// Runs to the next yield; a coroutine ends with its object (destroyed or deactivated).
		static void Advance(Coroutine co)
		{
			if (co.Done) return;
			bool more = false;
			if (co.Owner && co.Owner.gameObject.active)
			{
				try { more = co.Routine.MoveNext(); }
				catch (Exception e) { Debug.LogError(e.ToString()); }
			}
			if (!more)
			{
				co.Done = true;
				foreach (Coroutine waiting in Coroutines.Where(w => w.Wait == co && !w.Done).ToList()) Advance(waiting);
				return;
			}
			co.Wait = co.Routine.Current;
			co.Since = Frame;
			if (co.Wait is WaitForSeconds w) co.ResumeAt = Time.time + w.Seconds;
			if (co.Wait is Coroutine inner && inner.Done) Advance(co);	// it ended inside StartCoroutine: go on at once
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine co in Coroutines.Where(c => !c.Done && ready(c)).ToList()) Advance(co);
		}

		#endregion

		#region Scenes

		internal static int SceneIndex(string name) => _scenes.Keys.ToList().IndexOf(name);

		internal static void Load(string name, bool additive)
		{
			if (!_scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' could not be loaded: it is not registered"); return; }
			if (!additive)
			{
				foreach (GameObject go in Objects.ToList()) if (!go._prefab && !Kept(go)) DestroyNow(go);
				Application.loadedLevelName = name;
				Application.loadedLevel = SceneIndex(name);
			}
			List<GameObject> outer = _collect, mine = _collect = new List<GameObject>();
			try { build(); }
			finally { _collect = outer; }
			mine.ForEach(Wake);
			if (!additive)
				foreach (Component c in Components().Where(c => c._awoken && c.gameObject.active && !c.gameObject._prefab)) Call(c, "OnLevelWasLoaded", SceneIndex(name));
			SceneLoaded?.Invoke(name);
		}

		internal static AsyncOperation LoadLater(string name, bool additive)
		{
			var op = new AsyncOperation();
			_pendingLoads.Add((name, additive, op));
			return op;
		}

		static bool Kept(GameObject go) => go._keep || (go.transform.parent != null && Kept(go.transform.parent.gameObject));

		#endregion

		#region Destroying

		internal static void DestroyNow(Object o)
		{
			if (o._destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform._children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go._components.ToList()) if (c._awoken) Call(c, "OnDestroy");
				go._destroyed = true;
				go._components.ForEach(c => c._destroyed = true);
				go.transform._parent?._children.Remove(go.transform);
				Objects.Remove(go);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c._awoken) Call(c, "OnDestroy");
				c._destroyed = true;
				c.gameObject._components.Remove(c);
			}
			Physics.Prune();
		}

		#endregion

		#region Cloning

		// Clones the whole hierarchy of what is passed; references inside it point at the clones; returns the clone of the original.
		internal static Object Clone(Object original, (Vector3 position, Quaternion rotation)? place)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(root, map, true);
			foreach (var (from, to) in map.ToList())
				if (from is Component && !(from is Transform)) CopyFields(from, to, typeof(Component), map);
			copy.transform.localPosition = place?.position ?? root.transform.position;
			copy.transform.localRotation = place?.rotation ?? root.transform.rotation;
			Wake(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, bool isRoot)
		{
			var go = new GameObject(src.name + (isRoot ? "(Clone)" : ""), false) { tag = src.tag, layer = src.layer, _activeSelf = src._activeSelf };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src._components.Where(c => !(c is Transform)))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.transform._children)
			{
				Transform t = CopyTree(child.gameObject, map, false).transform;
				t._parent = go.transform;
				go.transform._children.Add(t);
			}
			return go;
		}

		static void CopyFields(object from, object to, Type stopAt, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != stopAt && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
		}

		// Objects of the hierarchy map to their clones; arrays, lists, dictionaries and [Serializable] plain classes are copied with their
		// elements mapped; other references are kept.
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string) return v;
			if (map.TryGetValue(v, out object m)) return m;
			Type t = v.GetType();
			if (v is Array a)
			{
				var copy = (Array)a.Clone();
				if (a.Rank == 1 && !t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				object copy = Activator.CreateInstance(t);
				if (v is IDictionary d) foreach (DictionaryEntry e in d) ((IDictionary)copy)[Remap(e.Key, map)] = Remap(e.Value, map);
				else foreach (object e in (IList)v) ((IList)copy).Add(Remap(e, map));
				return copy;
			}
			if (t.IsClass && !(v is Object) && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, copy, typeof(object), map);
				return copy;
			}
			return v;
		}

		#endregion
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Every frame in this stub lasts exactly one sixtieth of a second, so RunSeconds(0.5f)
		/// runs Mathf.RoundToInt(30) = 30 frames and Time.time is 1 after frame 60, unlike Unity,
		/// where deltaTime is the measured length of the previous frame and varies.
		/// </summary>
		public static float deltaTime => 1f / 60f;
		public static float maximumDeltaTime = 1f / 3f;
	}

	public static class Debug
	{
		public static void Log(object message) => Write(message);
		/// <summary>
		/// The context object is ignored in this stub, unlike Unity, which uses it to point at that
		/// object in the editor; warnings and errors only get a text prefix and go to Engine.Log,
		/// and to the console while Engine.Print is true.
		/// </summary>
		public static void LogWarning(object message, Object context = null) => Write("Warning: " + message);
		public static void LogError(object message, Object context = null) => Write("Error: " + message);

		static void Write(string line)
		{
			Engine.Log.Add(line);
			if (Engine.Print) Console.WriteLine(line);
		}
		static void Write(object message) => Write(message?.ToString() ?? "Null");
	}
}
