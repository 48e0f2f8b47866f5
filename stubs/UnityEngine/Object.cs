// Stand-in for UnityEngine.Object: name, life (null once destroyed), Instantiate, Destroy, DontDestroyOnLoad, Find.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;

		[NonSerialized] internal string m_Name = "";
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] int m_Id = System.Threading.Interlocked.Increment(ref s_NextId);

		public string name
		{
			get { Component c = this as Component; return c != null ? (c.m_GameObject != null ? c.m_GameObject.m_Name : "") : m_Name; }
			set { Component c = this as Component; if (c != null) { if (c.m_GameObject != null) c.m_GameObject.m_Name = value; } else m_Name = value; }
		}

		public int GetInstanceID() { return m_Id; }

		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_Id = System.Threading.Interlocked.Increment(ref s_NextId);
			return copy;
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_Destroyed); }

		public override int GetHashCode() { return m_Id; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(b, null)) return !Alive(a);
			if (ReferenceEquals(a, null)) return !Alive(b);
			return false;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original)
		{
			return Player.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Player.Instantiate(original, true, position, rotation);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj) Player.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		/// <summary>
		/// allowDestroyingAssets is ignored, so any live object is destroyed; Unity refuses to
		/// destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (obj) Player.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.m_KeepOnLoad = true;
		}
	}
}
