// Stand-in for Unity's UnityEngine (Object, Component, Behaviour, GameObject, Transform): plain behaviour for the game's callers, nothing drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value ?? ""; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !(o is null) && !o.destroyed;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Engine.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.go;
			if (go is null) return;
			Transform t = go.t;
			while (!(t.parentT is null)) t = t.parentT;
			t.go.keepOnLoad = true;
		}

		internal Object CloneRaw()
		{
			Object o = (Object)MemberwiseClone();
			o.id = ++lastId;
			o.destroyed = false;
			return o;
		}

		// Fixes engine-side state of a fresh clone (per-instance lists, flags).
		internal virtual void AfterClone() { }
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.t; } }

		public override string name
		{
			get { return go is null ? base.name : go.name; }
			set { if (go is null) base.name = value; else go.name = value; }
		}

		public Collider collider { get { return go?.collider; } }
		public Renderer renderer { get { return go?.renderer; } }
		public Rigidbody rigidbody { get { return go?.rigidbody; } }
		public Camera camera { get { return go?.camera; } }
		public Animation animation { get { return go?.animation; } }
		public ParticleSystem particleSystem { get { return go?.particleSystem; } }

		public T GetComponent<T>() where T : Component { return go?.GetComponent<T>(); }
		public Component GetComponent(string type) { return go?.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return go?.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go?.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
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
				if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly Transform t;
		internal bool activeField = true;
		internal bool isPrefab;     // root made by Engine.Prefab: outside the scene
		internal bool keepOnLoad;   // DontDestroyOnLoad
		string tagField = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			t = new Transform();
			t.go = this;
			components.Add(t);
			Engine.all.Add(this);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string, even one not defined as a tag, is kept here, and null becomes "Untagged";
		/// Unity rejects a tag that is not defined in the project.
		/// </summary>
		public string tag { get { return tagField; } set { tagField = value ?? "Untagged"; } }
		/// <summary>
		/// Any int is stored here, so layers below 0 or above 31 stay set, and raycasts then skip
		/// the object; Unity refuses a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return activeField; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform x = t; !(x is null); x = x.parentT)
					if (!x.go.activeField) return false;
				return true;
			}
		}

		// Inside the scene: the root is not a prefab made by Engine.Prefab.
		internal bool InScene
		{
			get
			{
				Transform x = t;
				while (!(x.parentT is null)) x = x.parentT;
				return !x.go.isPrefab;
			}
		}

		// Gets messages: alive, active in hierarchy and in the scene.
		internal bool Live
		{
			get
			{
				if (destroyed) return false;
				Transform x = t;
				while (true)
				{
					if (!x.go.activeField) return false;
					if (x.parentT is null) return !x.go.isPrefab;
					x = x.parentT;
				}
			}
		}

		public void SetActive(bool value)
		{
			if (activeField == value) return;
			Engine.ChangeHierarchy(this, () => activeField = value);
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T x) return x;
			return null;
		}

		// By the type's name (base types count too), so NGUI types such as "UILabel" resolve.
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				for (Type ty = c.GetType(); ty != null && ty != typeof(Object); ty = ty.BaseType)
					if (ty.Name == type || ty.FullName == type) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T x) list.Add(x);
			return list.ToArray();
		}

		// Self included; objects that are not active in the hierarchy are skipped.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			if (activeInHierarchy) CollectComponents(t, list);
			return list.ToArray();
		}

		static void CollectComponents<T>(Transform node, List<T> list) where T : Component
		{
			if (!node.go.activeField) return;
			foreach (Component c in node.go.components)
				if (c is T x) list.Add(x);
			foreach (Transform child in node.children)
				CollectComponents(child, list);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponentOfType(typeof(T));
		}

		internal Component AddComponentOfType(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.Wake(mb);
			return c;
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, true, value, options, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, false, null, options, false); }
		public void BroadcastMessage(string methodName) { Engine.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object parameter) { Engine.Send(this, methodName, true, parameter, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.Send(this, methodName, true, parameter, options, true); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, false, null, options, true); }

		// Active objects only, by name or "a/b" path.
		public static GameObject Find(string name)
		{
			return Engine.FindObject(name, true);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// An undefined tag only finds nothing here and gives null; Unity throws a
			// UnityException for a tag that is not defined.
			foreach (GameObject g in Engine.all)
				if (g.tagField == tag && g.Live) return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array here; Unity throws a UnityException instead.
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject g in Engine.all)
				if (g.tagField == tag && g.Live) list.Add(g);
			return list.ToArray();
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = Quaternion.Normalized(value); } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position
		{
			get { return parentT is null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT is null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT is null ? localRot : parentT.rotation * localRot; }
			set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPos + localRot * Vector3.Scale(localScl, p);
			return parentT is null ? q : parentT.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentT is null ? p : parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (q - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (!(value is null) && value.destroyed) value = null;
				if (ReferenceEquals(value, parentT)) return;
				for (Transform a = value; !(a is null); a = a.parentT)
					if (ReferenceEquals(a, this)) return;
				Vector3 wp = position;
				Quaternion wr = rotation;
				Vector3 ws = lossyScale;
				Engine.ChangeHierarchy(go, () =>
				{
					parentT?.children.Remove(this);
					parentT = value;
					value?.children.Add(this);
					position = wp;
					rotation = wr;
					Vector3 ps = value is null ? Vector3.one : value.lossyScale;
					localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
				});
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		// A direct child by name, or a slash path of children; null when missing.
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in cur.children)
					if (c.go.name == part) { next = c; break; }
				if (next is null) return null;
				cur = next;
			}
			return cur;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion e = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotation = localRot * e;
			else rotation = e * rotation;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
