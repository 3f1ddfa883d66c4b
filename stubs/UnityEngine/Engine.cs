// Stand-in for Unity's player loop (scene, messages, coroutines, frames, input queue): plain behaviour for the game's callers, nothing drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float FrameTime = 1f / 30f;
		public static List<string> Log = new List<string>();
		public static Action<string> Output = Console.WriteLine;
		public static Dictionary<string, string> WebHosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public static bool QuitRequested;

		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static bool building, inFixedUpdate;
		internal static double time;
		internal static int frameCount;
		internal static string dataPath;
		internal static string loadedLevelName = "";
		internal static int loadedLevel;
		internal static Touch[] touches = new Touch[0];
		internal static readonly List<KeyCode> keysDown = new List<KeyCode>();
		internal static Vector3 mousePosition;

		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static string pendingLevel;
		static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Queue<Touch> touchQueue = new Queue<Touch>();
		static Vector2 lastQueuedTouch;
		static readonly List<KeyCode> keyQueue = new List<KeyCode>();
		static readonly List<string> queuedPresses = new List<string>(), activePresses = new List<string>();
		static readonly List<KeyValuePair<string, string>> queuedTypes = new List<KeyValuePair<string, string>>(), activeTypes = new List<KeyValuePair<string, string>>();
		static HashSet<long> overlaps = new HashSet<long>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// ---- driver API ----

		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			all.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			pendingLevel = null;
			pendingOps.Clear();
			touchQueue.Clear();
			keyQueue.Clear();
			keysDown.Clear();
			touches = new Touch[0];
			queuedPresses.Clear();
			activePresses.Clear();
			queuedTypes.Clear();
			activeTypes.Clear();
			overlaps = new HashSet<long>();
			building = inFixedUpdate = false;
			time = 0;
			frameCount = 0;
			Time.timeScale = 1f;
			Log.Clear();
			QuitRequested = false;
			loadedLevelName = "";
			loadedLevel = 0;
			dataPath = string.IsNullOrEmpty(persistentDataPath) ? null : Path.GetFullPath(persistentDataPath);
			PlayerPrefs.Load(Application.persistentDataPath);
		}

		public static void RegisterScene(string name, Action build)
		{
			if (!builders.ContainsKey(name)) sceneNames.Add(name);
			builders[name] = build;
		}

		public static void LoadScene(string name)
		{
			Action build;
			if (name == null || !builders.TryGetValue(name, out build))
			{
				Write("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in all.ToArray())
				if (!g.destroyed && g.t.parentT is null && !g.isPrefab && !g.keepOnLoad) DestroyNow(g);
			Prune();
			loadedLevelName = name;
			loadedLevel = sceneNames.IndexOf(name);
			building = true;
			try
			{
				build?.Invoke();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject g in all.ToArray())
				if (g.Live)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb) Wake(mb);
		}

		public static void Tick(int frames = 1)
		{
			for (int n = 0; n < frames; n++) Frame();
		}

		public static void Wait(float seconds)
		{
			double start = time, real = 0;
			do
			{
				Frame();
				real += FrameTime;
			} while (time - start < seconds - 1e-5 && !(Time.timeScale <= 0f && real >= seconds - 1e-5));
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			g.isPrefab = true;
			return g;
		}

		public static IEnumerable<GameObject> Objects
		{
			get { return all.Where(g => !g.destroyed && g.InScene).ToArray(); }
		}

		public static GameObject Find(string nameOrPath)
		{
			return FindObject(nameOrPath, false);
		}

		public static void Touch(TouchPhase phase, Vector2 position)
		{
			Vector2 delta = phase == TouchPhase.Began ? Vector2.zero : position - lastQueuedTouch;
			lastQueuedTouch = position;
			touchQueue.Enqueue(new Touch(phase, position, delta));
		}

		public static void Key(KeyCode key)
		{
			keyQueue.Add(key);
		}

		public static void GuiPress(string text)
		{
			queuedPresses.Add(text);
		}

		public static void GuiType(string shownText, string newText)
		{
			queuedTypes.Add(new KeyValuePair<string, string>(shownText ?? "", newText));
		}

		public static void Write(string line)
		{
			Log.Add(line);
			Output?.Invoke(line);
		}

		// ---- the frame ----

		static void Frame()
		{
			// At most one queued touch is handed out per frame, so several Touch calls play out
			// over as many frames; Unity reports every finger touching the screen in the same
			// frame.
			frameCount++;
			float dt = FrameTime * Time.timeScale;
			time += dt;
			touches = touchQueue.Count > 0 ? new[] { touchQueue.Dequeue() } : new Touch[0];
			if (touches.Length > 0) mousePosition = touches[0].position;
			keysDown.Clear();
			keysDown.AddRange(keyQueue);
			keyQueue.Clear();

			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.started && mb.awoken && mb.enabledField && !mb.destroyed && mb.go.Live)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			// FixedUpdate runs exactly once per frame whenever scaled time moves, unlike Unity,
			// which runs it zero or more times per frame on its own fixed timestep. With timeScale
			// 0 it is skipped here, and so are the trigger messages.
			if (dt > 0f)
			{
				inFixedUpdate = true;
				try { Phase("FixedUpdate"); }
				finally { inFixedUpdate = false; }
				Triggers();
			}
			Phase("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.kind == WaitKind.EndOfFrame) continue;
				if (!OwnerOk(co)) Finish(co);
				else if (Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (GameObject g in all.ToArray())
				if (g.Live)
					foreach (Component c in g.components.ToArray())
						if (c is Animation a && a.enabledField && !a.destroyed) a.Advance(Time.deltaTime);
			Phase("LateUpdate");
			activePresses.AddRange(queuedPresses);
			queuedPresses.Clear();
			activeTypes.AddRange(queuedTypes);
			queuedTypes.Clear();
			// OnGUI gets one call per frame in this stub, unlike Unity, which calls it several
			// times per frame for layout, repaint and each input event. Queued presses and typed
			// text are only visible during this call and are dropped afterwards.
			Phase("OnGUI");
			activePresses.Clear();
			activeTypes.Clear();
			foreach (Coroutine co in coroutines.Where(c => !c.done && c.kind == WaitKind.EndOfFrame).ToArray())
			{
				if (co.done) continue;
				if (OwnerOk(co)) Step(co);
				else Finish(co);
			}
			coroutines.RemoveAll(c => c.done);
			ProcessDestroys();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				AsyncOperation[] ops = pendingOps.ToArray();
				pendingLevel = null;
				pendingOps.Clear();
				LoadScene(level);
				foreach (AsyncOperation op in ops)
				{
					op.isDone = true;
					op.progress = 1f;
				}
			}
			touches = new Touch[0];
			keysDown.Clear();
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in all.ToArray())
				if (g.Live)
					foreach (Component c in g.components)
						if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static void Phase(string message)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.started && mb.enabledField && !mb.destroyed && mb.go.Live) Call(mb, message);
		}

		// ---- lifecycle ----

		// Awake (once) then OnEnable, for a behaviour whose object is live; nothing while a scene builder runs.
		internal static void Wake(MonoBehaviour mb)
		{
			if (building || mb.destroyed || mb.go is null || !mb.go.Live) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed || !mb.go.Live) return;
			}
			if (mb.enabledField && !mb.enabledSent)
			{
				mb.enabledSent = true;
				Call(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.enabledSent)
			{
				mb.enabledSent = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (building || mb.go is null) return;
			if (mb.enabledField) Wake(mb);
			else Sleep(mb);
		}

		// Runs a change to activity or parenting and sends the messages it implies to every object under root.
		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			List<GameObject> list = new List<GameObject>();
			Collect(root.t, list);
			bool[] before = new bool[list.Count];
			for (int i = 0; i < list.Count; i++) before[i] = list[i].Live;
			change();
			if (building) return;
			for (int i = 0; i < list.Count; i++)
			{
				GameObject g = list[i];
				bool now = g.Live;
				if (now == before[i]) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour mb)) continue;
					if (now)
					{
						if (!g.Live) break;
						Wake(mb);
					}
					else
					{
						Sleep(mb);
						StopCoroutines(mb, null);
					}
				}
			}
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.go);
			foreach (Transform c in t.children.ToArray()) Collect(c, list);
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj is null || obj.destroyed || pendingDestroy.Contains(obj)) return;
			pendingDestroy.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			Prune();
		}

		static void Prune()
		{
			all.RemoveAll(g => g.destroyed);
			pendingDestroy.RemoveAll(o => o.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				List<GameObject> list = new List<GameObject>();
				Collect(g.t, list);
				foreach (GameObject x in list)
					foreach (Component c in x.components.ToArray())
						if (c is MonoBehaviour mb) EndBehaviour(mb);
				foreach (GameObject x in list)
				{
					x.destroyed = true;
					foreach (Component c in x.components) c.destroyed = true;
				}
				g.t.parentT?.children.Remove(g.t);
				g.t.parentT = null;
			}
			else if (o is Component c)
			{
				if (c is Transform)
				{
					Write("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					return;
				}
				if (c is MonoBehaviour mb) EndBehaviour(mb);
				c.destroyed = true;
				c.go?.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void EndBehaviour(MonoBehaviour mb)
		{
			Sleep(mb);
			StopCoroutines(mb, null);
			if (mb.awoken) Call(mb, "OnDestroy");
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is null || original.destroyed) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src is null)
			{
				Object o = original.CloneRaw();
				o.name = original.name + "(Clone)";
				o.AfterClone();
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneNode(src, null, map);
			root.name = src.name + "(Clone)";
			root.t.localPosition = position ?? src.t.position;
			root.t.localRotation = rotation ?? src.t.rotation;
			foreach (Object clone in map.Values.ToArray())
				if (clone is Component c && !(c is Transform)) Remap(c, map);
			if (!building)
			{
				List<GameObject> list = new List<GameObject>();
				Collect(root.t, list);
				foreach (GameObject g in list)
					if (g.Live)
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour mb) Wake(mb);
			}
			return map[original];
		}

		static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.activeField = src.activeField;
			map[src] = g;
			map[src.t] = g.t;
			if (!(parent is null))
			{
				g.t.parentT = parent;
				parent.children.Add(g.t);
			}
			g.t.localPosition = src.t.localPosition;
			g.t.localRotation = src.t.localRotation;
			g.t.localScale = src.t.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)c.CloneRaw();
				n.go = g;
				n.AfterClone();
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.t.children.ToArray()) CloneNode(child.go, g.t, map);
			return g;
		}

		// Fields of the game's (and NGUI's) types: references into the source hierarchy point at the clone;
		// arrays and lists are copied so the clone does not share them with the original.
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				object v = f.GetValue(c);
				if (v is Object o)
				{
					Object n;
					if (map.TryGetValue(o, out n)) f.SetValue(c, n);
				}
				else if (v is Array a && a.Rank == 1)
				{
					Array copy = (Array)a.Clone();
					for (int i = 0; i < copy.Length; i++)
					{
						Object n;
						if (copy.GetValue(i) is Object e && map.TryGetValue(e, out n)) copy.SetValue(n, i);
					}
					f.SetValue(c, copy);
				}
				else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
				{
					IList copy = (IList)Activator.CreateInstance(v.GetType(), v);
					for (int i = 0; i < copy.Count; i++)
					{
						Object n;
						if (copy[i] is Object e && map.TryGetValue(e, out n)) copy[i] = n;
					}
					f.SetValue(c, copy);
				}
			}
		}

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] r;
			if (fieldCache.TryGetValue(type, out r)) return r;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return fieldCache[type] = list.ToArray();
		}

		// ---- messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] r;
			if (methodCache.TryGetValue((type, name), out r)) return r;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}

		static MethodInfo Pick(Type type, string name, bool hasArg, object arg)
		{
			MethodInfo[] ms = Methods(type, name);
			if (ms.Length == 0) return null;
			if (hasArg)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
				}
			foreach (MethodInfo m in ms)
				if (m.GetParameters().Length == 0) return m;
			if (hasArg)
				foreach (MethodInfo m in ms)
					if (m.GetParameters().Length == 1) return m;
			return null;
		}

		// Calls a message on one behaviour; an exception is logged and the caller goes on. False when there is no such method.
		internal static bool Call(MonoBehaviour mb, string name, bool hasArg = false, object arg = null)
		{
			MethodInfo m = Pick(mb.GetType(), name, hasArg, arg);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
			try
			{
				object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (r is IEnumerator e) StartCoroutine(mb, e, null);
			}
			catch (Exception ex)
			{
				LogException(ex);
			}
			return true;
		}

		internal static void Send(GameObject go, string name, bool hasArg, object arg, SendMessageOptions options, bool broadcast)
		{
			List<GameObject> targets = new List<GameObject>();
			if (broadcast)
			{
				if (go.activeInHierarchy) Collect(go.t, targets);
				targets.RemoveAll(g => !g.activeInHierarchy);
			}
			else targets.Add(go);
			bool found = false;
			foreach (GameObject g in targets)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && Call(mb, name, hasArg, arg)) found = true;
			if (!found && options == SendMessageOptions.RequireReceiver)
				Write((broadcast ? "BroadcastMessage " : "SendMessage ") + name + " has no receiver!");
		}

		/// <summary>
		/// Only the exception's type, its message and the first stack frame are written, where
		/// Unity's log keeps the whole trace.
		/// </summary>
		internal static void LogException(Exception ex)
		{
			if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
			string line = ex.GetType().Name + ": " + ex.Message;
			string trace = ex.StackTrace;
			if (!string.IsNullOrEmpty(trace))
			{
				string first = trace.Split('\n')[0].Trim();
				int cut = first.IndexOf(") in ", StringComparison.Ordinal);
				if (cut >= 0) first = first.Substring(0, cut + 1);
				line += "\n  " + first;
			}
			Write(line);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.go is null || owner.destroyed || !owner.go.Live)
			{
				Write("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, bool hasArg, object value)
		{
			MethodInfo m = null;
			foreach (MethodInfo x in Methods(owner.GetType(), methodName))
				if (typeof(IEnumerator).IsAssignableFrom(x.ReturnType) && (m == null || x.GetParameters().Length == (hasArg ? 1 : 0))) m = x;
			if (m == null)
			{
				Write("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)m.Invoke(owner, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { value } : null, null);
			}
			catch (Exception ex)
			{
				LogException(ex);
				return null;
			}
			return StartCoroutine(owner, routine, methodName);
		}

		// methodName null: all of the owner's coroutines; otherwise only those started by that name.
		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && ReferenceEquals(co.owner, owner) && (methodName == null || co.methodName == methodName)) Finish(co);
		}

		static bool OwnerOk(Coroutine co)
		{
			return !co.owner.destroyed && co.owner.go.Live;
		}

		static bool Ready(Coroutine co)
		{
			bool nextFrame = frameCount > co.waitFrame;
			switch (co.kind)
			{
				case WaitKind.Seconds: return nextFrame && time >= co.until - 1e-5;
				case WaitKind.Www:
					if (!nextFrame) return false;
					((WWW)co.waitOn).WaitForCompletion();
					return ((WWW)co.waitOn).isDone;
				case WaitKind.Routine: return ((Coroutine)co.waitOn).done;
				case WaitKind.Async: return nextFrame && ((AsyncOperation)co.waitOn).isDone;
				case WaitKind.EndOfFrame: return false;
				default: return nextFrame;
			}
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception ex)
				{
					LogException(ex);
					Finish(co);
					return;
				}
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				co.waitFrame = frameCount;
				co.waitOn = y;
				if (y is WaitForSeconds w)
				{
					co.kind = WaitKind.Seconds;
					co.until = time + w.seconds;
				}
				else if (y is WaitForEndOfFrame) co.kind = WaitKind.EndOfFrame;
				else if (y is WWW) co.kind = WaitKind.Www;
				else if (y is AsyncOperation) co.kind = WaitKind.Async;
				else if (y is Coroutine inner && !inner.done)
				{
					co.kind = WaitKind.Routine;
					(inner.waiters ?? (inner.waiters = new List<Coroutine>())).Add(co);
				}
				else co.kind = WaitKind.NextFrame;
				return;
			}
		}

		// Ends a coroutine; those waiting for it resume at once.
		static void Finish(Coroutine co)
		{
			if (co.done) return;
			co.done = true;
			List<Coroutine> waiters = co.waiters;
			co.waiters = null;
			if (waiters == null) return;
			foreach (Coroutine w in waiters)
				if (!w.done && w.kind == WaitKind.Routine && ReferenceEquals(w.waitOn, co))
				{
					if (OwnerOk(w)) Step(w);
					else Finish(w);
				}
		}

		// ---- physics: trigger messages ----

		static void Triggers()
		{
			// Only enabled BoxColliders take part, as axis-aligned boxes, and neither side needs a
			// Rigidbody. Unity's trigger messages need a Rigidbody on at least one side and also
			// come from other collider shapes.
			List<BoxCollider> cols = new List<BoxCollider>();
			foreach (GameObject g in all.ToArray())
				if (g.Live)
					foreach (Component c in g.components)
						if (c is BoxCollider b && b.enabled) cols.Add(b);
			Bounds[] boxes = new Bounds[cols.Count];
			for (int i = 0; i < cols.Count; i++) boxes[i] = cols[i].bounds;
			int[] order = Enumerable.Range(0, cols.Count).OrderBy(i => boxes[i].min.x).ToArray();
			HashSet<long> now = new HashSet<long>();
			List<(BoxCollider, BoxCollider, bool)> events = new List<(BoxCollider, BoxCollider, bool)>();
			for (int oi = 0; oi < order.Length; oi++)
			{
				int i = order[oi];
				Bounds a = boxes[i];
				for (int oj = oi + 1; oj < order.Length; oj++)
				{
					int j = order[oj];
					Bounds b = boxes[j];
					if (b.min.x > a.max.x) break;
					if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
					if (ReferenceEquals(cols[i].go, cols[j].go)) continue;
					if (b.min.y > a.max.y || a.min.y > b.max.y || b.min.z > a.max.z || a.min.z > b.max.z) continue;
					long key = ((long)Math.Min(cols[i].id, cols[j].id) << 32) | (uint)Math.Max(cols[i].id, cols[j].id);
					now.Add(key);
					events.Add((cols[i], cols[j], !overlaps.Contains(key)));
				}
			}
			// A pair that stops overlapping is simply left out of the new set, so no OnTriggerExit
			// is ever sent here, unlike Unity, which sends one when a trigger contact ends.
			overlaps = now;
			foreach ((BoxCollider a, BoxCollider b, bool enter) in events)
			{
				string message = enter ? "OnTriggerEnter" : "OnTriggerStay";
				if (a.go.Live && b.go.Live) Deliver(a.go, message, b);
				if (a.go.Live && b.go.Live) Deliver(b.go, message, a);
			}
		}

		// Trigger messages reach every behaviour of the object, enabled or not.
		static void Deliver(GameObject go, string message, Collider other)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, message, true, other);
		}

		// ---- lookups and queues used by the static classes ----

		internal static GameObject FindObject(string path, bool activeOnly)
		{
			if (string.IsNullOrEmpty(path)) return null;
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			string last = parts[parts.Length - 1];
			foreach (GameObject g in all)
			{
				if (g.destroyed || g.name != last || !g.InScene || (activeOnly && !g.activeInHierarchy)) continue;
				Transform t = g.t;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentT;
					ok = !(t is null) && t.go.name == parts[i];
				}
				if (ok && rooted && !(t.parentT is null)) ok = false;
				if (ok) return g;
			}
			return null;
		}

		internal static void RequestLevel(string name, AsyncOperation op)
		{
			pendingLevel = name;
			if (op != null) pendingOps.Add(op);
		}

		internal static string SceneName(int index)
		{
			return index >= 0 && index < sceneNames.Count ? sceneNames[index] : null;
		}

		internal static bool HasScene(string name)
		{
			return name != null && builders.ContainsKey(name);
		}

		internal static bool GuiButton(string text)
		{
			int i = activePresses.IndexOf(text);
			if (i < 0) return false;
			activePresses.RemoveAt(i);
			return true;
		}

		internal static string GuiText(string current)
		{
			for (int i = 0; i < activeTypes.Count; i++)
				if (activeTypes[i].Key == (current ?? ""))
				{
					string v = activeTypes[i].Value;
					activeTypes.RemoveAt(i);
					return v;
				}
			return current;
		}
	}
}
