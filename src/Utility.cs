using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// File helpers over the game's writable data folder (Application.persistentDataPath): config
/// and picture caches are kept as dir/name below it.
/// </summary>
public class Utility
{
    /// <summary>
    /// The writable folder for files the game and its plugin create (crash logs, share
    /// screenshots, prepared sounds and fonts).
    /// </summary>
    public static string streamingAssetsPath
    {
        get { return Application.persistentDataPath; }
    }

    static string GetPath(string dir, string name)
    {
        string path = Application.persistentDataPath;
        if (!string.IsNullOrEmpty(dir))
        {
            path = Path.Combine(path, dir.Trim('/'));
        }
        return string.IsNullOrEmpty(name) ? path : Path.Combine(path, name);
    }

    public static bool Exist(string dir, string name)
    {
        return File.Exists(GetPath(dir, name));
    }

    /// <summary>
    /// The file's bytes, or null when it is missing or cannot be read.
    /// </summary>
    public static byte[] ReadFile(string dir, string name)
    {
        string path = GetPath(dir, name);
        try
        {
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }
        catch (Exception e)
        {
            Debug.LogError("ReadFile " + path + " failed: " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Writes the bytes, creating the folder; false when nothing was written.
    /// </summary>
    public static bool SaveFile(string dir, string name, byte[] data)
    {
        if (data == null)
        {
            return false;
        }

        string path = GetPath(dir, name);
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("SaveFile " + path + " failed: " + e.Message);
            return false;
        }
    }

    public static void DeleteDirectory(string dir)
    {
        string path = GetPath(dir, null);
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }

    /// <summary>
    /// Time since the file was last written; a missing file is older than any limit.
    /// </summary>
    public static TimeSpan GetFileWriteAge(string dir, string name)
    {
        string path = GetPath(dir, name);
        if (!File.Exists(path))
        {
            return TimeSpan.MaxValue;
        }
        return DateTime.Now - File.GetLastWriteTime(path);
    }

    /// <summary>
    /// Lower-case hex MD5 of the string's UTF-8 bytes; used as cache file names.
    /// </summary>
    public static string MD5(string text)
    {
        byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text == null ? string.Empty : text));
        StringBuilder sb = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// A texture decoded from image bytes (PNG/JPG), or null when they are not an image.
    /// </summary>
    public static Texture2D RetainTexture(ref byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            return null;
        }

        Texture2D tex = new Texture2D(4, 4, TextureFormat.RGB24, false);
        if (!tex.LoadImage(data))
        {
            return null;
        }
        tex.name = "Net Texture";
        return tex;
    }

    /// <summary>
    /// Where Android writes native crash dumps (tomb*.txt).
    /// </summary>
    public static string GetAndroidTombPath()
    {
        return "/data/tombstones";
    }

    /// <summary>
    /// Opens the page in the Java side's web view, over the game; when the user closes it, the Java side
    /// sends CloseWebView to MenuWebView.
    /// </summary>
    public static void LaunchWebView(string url, int width, int height)
    {
        IntPtr clazz = AndroidJNI.FindClass(WGPlatform.kPluginManagerClass);
        IntPtr mid = AndroidJNI.GetStaticMethodID(clazz, "LaunchWebView", "(Ljava/lang/String;II)V");
        jvalue[] jargs = new jvalue[3];
        jargs[0].l = AndroidJNI.NewStringUTF(url);
        jargs[1].i = width;
        jargs[2].i = height;
        AndroidJNI.CallStaticVoidMethod(clazz, mid, jargs);
    }
}
