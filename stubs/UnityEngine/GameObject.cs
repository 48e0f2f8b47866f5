// Stand-in for UnityEngine.GameObject: active state, tag, layer, components, Find, messages by method name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		[NonSerialized] internal Transform m_Transform;
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_InScene;
		[NonSerialized] internal bool m_KeepOnLoad;
		[NonSerialized] internal bool m_Dying;

		/// <summary>
		/// Any string can be set here; Unity throws when the tag assigned has not been defined in
		/// the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is accepted here; Unity only takes layers 0 to 31 and reports an error for other
		/// values.
		/// </summary>
		public int layer;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			m_InScene = inScene;
			if (inScene) Player.AddRoot(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_InScene || m_Destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		/// <summary>Unity 4's old flag: reads activeInHierarchy, writes SetActive.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Player.Refresh(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetFlagDown(m_Transform, state);
			Player.Refresh(this);
		}

		static void SetFlagDown(Transform t, bool state)
		{
			t.m_GameObject.m_ActiveSelf = state;
			foreach (Transform c in t.m_Children.ToArray()) SetFlagDown(c, state);
		}

		/// <summary>
		/// Plain string equality here; Unity also logs an error when the tag asked for is not
		/// defined in the project.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && IsNamed(c.GetType(), type)) return c;
			return null;
		}

		static bool IsNamed(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
				if (t.Name == name) return true;
			return false;
		}

		public T[] GetComponents<T>() where T : Component { return Collect<T>(false, false); }

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = Collect<Component>(type, true, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return Collect<T>(true, false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return Collect<T>(true, includeInactive); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect<Component>(type, true, includeInactive); }

		T[] Collect<T>(bool children, bool includeInactive) where T : Component
		{
			return Collect<T>(typeof(T), children, includeInactive);
		}

		T[] Collect<T>(Type type, bool children, bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			CollectInto(m_Transform, type, children, includeInactive, found);
			return found.ToArray();
		}

		// Unity skips inactive objects in the children searches unless told otherwise; a template (not in a scene) counts by its own flags.
		static void CollectInto<T>(Transform t, Type type, bool children, bool includeInactive, List<T> found) where T : Component
		{
			GameObject go = t.m_GameObject;
			if (children && !includeInactive && !(go.m_InScene ? go.activeInHierarchy : go.m_ActiveSelf)) return;
			foreach (Component c in go.m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add((T)c);
			if (!children) return;
			foreach (Transform child in t.m_Children.ToArray()) CollectInto(child, type, true, includeInactive, found);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type t = Player.FindComponentType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent asking for invalid class name '" + className + "'");
				return null;
			}
			return AddComponent(t);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_Transform;
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Serializer.FillDefaults(c, 0);
			c.m_GameObject = this;
			m_Components.Add(c);
			Player.Refresh(this);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Player.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				string rootName = cut < 0 ? path : path.Substring(0, cut);
				foreach (GameObject root in Player.Roots())
				{
					if (root.m_Name != rootName) continue;
					Transform t = cut < 0 ? root.m_Transform : root.m_Transform.Find(path.Substring(cut + 1));
					if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
				}
				return null;
			}
			foreach (GameObject go in Player.AllSceneObjects())
				if (go.m_Name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Player.AllSceneObjects())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Player.AllSceneObjects())
				if (go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}
}
