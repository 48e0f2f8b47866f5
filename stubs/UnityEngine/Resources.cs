// Stand-in for UnityEngine.Resources over the folder Assets/Resources: prefab files give GameObject templates,
// text/bytes files give TextAssets, missing art gives a blank placeholder of the asked type, a missing prefab gives null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly string[] TextExtensions = { ".bytes", ".txt", ".xml", ".json", ".csv", ".html", ".htm", ".yaml", ".fnt" };
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static string s_Folder;

		/// <summary>Assets/Resources beside the running assembly, or else the first one found walking up from the current directory.</summary>
		internal static string Folder
		{
			get
			{
				if (s_Folder != null) return s_Folder;
				string here = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
				if (Directory.Exists(here)) return s_Folder = here;
				for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
				{
					string p = Path.Combine(d.FullName, "Assets", "Resources");
					if (Directory.Exists(p)) return s_Folder = p;
				}
				return s_Folder = here;
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			lock (s_Cache)
			{
				Object found = LoadFile(path);
				if (found != null)
				{
					if (systemTypeInstance.IsInstanceOfType(found)) return found;
					GameObject go = found as GameObject;
					if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
					return null;
				}
				return Placeholder(path, systemTypeInstance);
			}
		}

		/// <summary>Every asset in the folder (and below), prefabs and text assets.</summary>
		public static Object[] LoadAll(string path)
		{
			List<Object> all = new List<Object>();
			string dir = FindPath(path);
			if (dir == null || !Directory.Exists(dir)) return all.ToArray();
			lock (s_Cache)
			{
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
				{
					string rel = Path.GetRelativePath(Folder, file).Replace('\\', '/');
					Object o = LoadFile(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
					if (o != null && !all.Contains(o)) all.Add(o);
				}
			}
			return all.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Done = true;
			return op;
		}

		internal static void ClearCache()
		{
			lock (s_Cache) s_Cache.Clear();
			s_Folder = null;
		}

		static Object LoadFile(string path)
		{
			bool prefab = true;
			string file = FindPath(path + ".prefab");
			for (int i = 0; file == null && i < TextExtensions.Length; i++)
			{
				file = FindPath(path + TextExtensions[i]);
				prefab = false;
			}
			if (file == null) return null;
			Object o;
			if (!s_Cache.TryGetValue(file, out o))
			{
				o = prefab ? (Object)PrefabFile.BuildPrefab(file) : new TextAsset(File.ReadAllBytes(file));
				o.m_Name = Path.GetFileNameWithoutExtension(file);
				s_Cache[file] = o;
			}
			return o;
		}

		/// <summary>Art that is not there: a blank object of the asked type (not for prefabs, components or text).</summary>
		static Object Placeholder(string path, Type type)
		{
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset) || type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
			string key = path + "|" + type.FullName;
			Object o;
			if (!s_Cache.TryGetValue(key, out o))
			{
				o = (Object)Activator.CreateInstance(type, true);
				o.m_Name = Path.GetFileName(path);
				s_Cache[key] = o;
			}
			return o;
		}

		/// <summary>The file or folder under Assets/Resources, matching names without regard to case as Unity does; null if none.</summary>
		static string FindPath(string relative)
		{
			string exact = Path.Combine(Folder, relative);
			if (File.Exists(exact) || Directory.Exists(exact)) return exact;
			string cur = Folder;
			foreach (string part in relative.Split('/'))
			{
				if (part.Length == 0 || !Directory.Exists(cur)) return null;
				string next = null;
				foreach (string e in Directory.GetFileSystemEntries(cur))
					if (string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase)) { next = e; break; }
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}
	}
}
