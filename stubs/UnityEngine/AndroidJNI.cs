// Stand-in for Unity's AndroidJNI bridge and jvalue: Java classes resolve to the C# classes of namespace Android
// (stubs/Android) by simple name; methods by name and argument count; handles are kept in a table (IntPtr -> object).
// UnitySendMessage is the Java side's way back: queued, delivered at the start of the next frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	[StructLayout(LayoutKind.Explicit)]
	public struct jvalue
	{
		[FieldOffset(0)] public bool z;
		[FieldOffset(0)] public byte b;
		[FieldOffset(0)] public char c;
		[FieldOffset(0)] public short s;
		[FieldOffset(0)] public int i;
		[FieldOffset(0)] public long j;
		[FieldOffset(0)] public float f;
		[FieldOffset(0)] public double d;
		[FieldOffset(0)] public IntPtr l;
	}

	public sealed class AndroidJNI
	{
		/// <summary>
		/// Slot 0 holds null, so IntPtr.Zero, JNI's null reference, reads back as null here. Any
		/// other object gets a new slot on each Handle call, except a Type or MemberInfo, which
		/// keeps one slot through s_Interned.
		/// </summary>
		static readonly List<object> s_Handles = new List<object> { null };
		static readonly Dictionary<object, IntPtr> s_Interned = new Dictionary<object, IntPtr>();
		static readonly HashSet<string> s_Warned = new HashSet<string>();
		static readonly ConcurrentQueue<string[]> s_Messages = new ConcurrentQueue<string[]>();
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;

		static IntPtr Handle(object o)
		{
			if (o == null) return IntPtr.Zero;
			lock (s_Handles)
			{
				IntPtr h;
				bool intern = o is Type || o is MemberInfo;
				if (intern && s_Interned.TryGetValue(o, out h)) return h;
				s_Handles.Add(o);
				h = new IntPtr(s_Handles.Count - 1);
				if (intern) s_Interned[o] = h;
				return h;
			}
		}

		static object Get(IntPtr handle)
		{
			long i = handle.ToInt64();
			lock (s_Handles) return i > 0 && i < s_Handles.Count ? s_Handles[(int)i] : null;
		}

		static void Warn(string what)
		{
			lock (s_Warned) if (!s_Warned.Add(what)) return;
			Debug.LogWarning("AndroidJNI: " + what);
		}

		/// <summary>"a/b/Name" (or "a/b/Outer$Name") -> the class Android.Name; IntPtr.Zero and a warning if there is none.</summary>
		public static IntPtr FindClass(string name)
		{
			string simple = name.Substring(Math.Max(name.LastIndexOf('/'), name.LastIndexOf('$')) + 1);
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType("Android." + simple, false);
				if (t != null) return Handle(t);
			}
			Warn("class " + name + " not found");
			return IntPtr.Zero;
		}

		static int ArgCount(string sig)
		{
			int n = 0;
			for (int i = sig.IndexOf('(') + 1; i > 0 && i < sig.Length && sig[i] != ')'; i++, n++)
			{
				while (sig[i] == '[') i++;
				if (sig[i] == 'L') i = sig.IndexOf(';', i);
			}
			return n;
		}

		static IntPtr Method(IntPtr clazz, string name, string sig, BindingFlags kind)
		{
			Type t = Get(clazz) as Type;
			if (t == null) return IntPtr.Zero;
			int n = ArgCount(sig);
			// Parameter types are not checked, so of two overloads with the same argument count
			// the first one GetMethods lists is taken, whereas JNI tells them apart by the full
			// signature.
			foreach (MethodInfo m in t.GetMethods(kind | Any))
				if (m.Name == name && m.GetParameters().Length == n) return Handle(m);
			Warn("method " + t.Name + "." + name + sig + " not found");
			return IntPtr.Zero;
		}

		public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { return Method(clazz, name, sig, BindingFlags.Static); }

		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return Method(clazz, name, sig, BindingFlags.Instance); }

		/// <summary>An instance field or property of that name.</summary>
		public static IntPtr GetFieldID(IntPtr clazz, string name, string sig)
		{
			Type t = Get(clazz) as Type;
			if (t == null) return IntPtr.Zero;
			// The sig argument is not read, while JNI also matches the field's type.
			MemberInfo m = (MemberInfo)t.GetField(name, BindingFlags.Instance | Any) ?? t.GetProperty(name, BindingFlags.Instance | Any);
			if (m == null) Warn("field " + t.Name + "." + name + " not found");
			return Handle(m);
		}

		static object Field(IntPtr obj, IntPtr fieldID)
		{
			object target = Get(obj);
			MemberInfo m = Get(fieldID) as MemberInfo;
			if (target == null || m == null) return null;
			return m is FieldInfo ? ((FieldInfo)m).GetValue(target) : ((PropertyInfo)m).GetValue(target);
		}

		public static int GetIntField(IntPtr obj, IntPtr fieldID) { return Convert.ToInt32(Field(obj, fieldID) ?? 0); }

		public static string GetStringField(IntPtr obj, IntPtr fieldID) { object v = Field(obj, fieldID); return v != null ? v.ToString() : null; }

		public static IntPtr NewStringUTF(string bytes) { return Handle(bytes); }

		/// <summary>Frees the handle; a class's or method's handle stays, as FindClass and Get*MethodID share it.</summary>
		public static void DeleteLocalRef(IntPtr obj)
		{
			object o = Get(obj);
			lock (s_Handles) if (o != null && !s_Interned.ContainsKey(o)) s_Handles[(int)obj.ToInt64()] = null;
		}

		public static IntPtr AllocObject(IntPtr clazz)
		{
			Type t = Get(clazz) as Type;
			return t != null ? Handle(Activator.CreateInstance(t, true)) : IntPtr.Zero;
		}

		static object Arg(Type p, jvalue v)
		{
			if (p == typeof(bool)) return v.z;
			if (p == typeof(byte)) return v.b;
			if (p == typeof(sbyte)) return (sbyte)v.b;
			if (p == typeof(char)) return v.c;
			if (p == typeof(short)) return v.s;
			if (p == typeof(int)) return v.i;
			if (p == typeof(long)) return v.j;
			if (p == typeof(float)) return v.f;
			if (p == typeof(double)) return v.d;
			object o = Get(v.l);
			return p == typeof(string) && o != null ? o.ToString() : o;
		}

		static object Call(IntPtr obj, IntPtr methodID, jvalue[] args, bool isStatic)
		{
			MethodInfo m = Get(methodID) as MethodInfo;
			if (m == null) return null;
			object target = isStatic ? null : Get(obj);
			if (!isStatic && target == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] a = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) a[i] = args != null && i < args.Length ? Arg(ps[i].ParameterType, args[i]) : null;
			try
			{
				return m.Invoke(target, a);
			}
			catch (TargetInvocationException e)
			{
				// A throwing method is logged, and the call then gives null, 0 or false. Under JNI
				// the exception instead stays pending for ExceptionOccurred to report.
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { Call(clazz, methodID, args, true); }
		public static bool CallStaticBooleanMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return Convert.ToBoolean(Call(clazz, methodID, args, true) ?? false); }
		public static int CallStaticIntMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return Convert.ToInt32(Call(clazz, methodID, args, true) ?? 0); }
		public static IntPtr CallStaticObjectMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return Handle(Call(clazz, methodID, args, true)); }
		public static string CallStaticStringMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { object r = Call(clazz, methodID, args, true); return r != null ? r.ToString() : null; }
		public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { Call(obj, methodID, args, false); }
		public static int CallIntMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return Convert.ToInt32(Call(obj, methodID, args, false) ?? 0); }
		public static double CallDoubleMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return Convert.ToDouble(Call(obj, methodID, args, false) ?? 0.0); }
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return Handle(Call(obj, methodID, args, false)); }

		/// <summary>Not Unity API: the Java side's UnitySendMessage. Queued; at the start of the next frame
		/// GameObject.Find(objectName).SendMessage(methodName, message), as the player does on its own thread.</summary>
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			s_Messages.Enqueue(new string[] { objectName, methodName, message ?? "" });
		}

		internal static void DeliverQueued()
		{
			string[] m;
			int n = s_Messages.Count;
			while (n-- > 0 && s_Messages.TryDequeue(out m))
			{
				GameObject go = GameObject.Find(m[0]);
				if (go == null) Debug.LogWarning("UnitySendMessage: object " + m[0] + " not found");
				else if (!Player.Send(go, m[1], m[2])) Debug.LogWarning("UnitySendMessage: " + m[0] + " has no receiver for " + m[1]);
			}
		}
	}
}
