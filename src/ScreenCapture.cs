using System.IO;
using UnityEngine;

/// <summary>
/// Saves a picture of the capture rectangle of the screen (ScreenCaptureCenterRect) as a PNG file
/// for sharing, then calls back.
/// </summary>
public class ScreenCapture
{
	public delegate void ScreenCaptureSuccessCallBack();

	private static ScreenCapture s_Instance;

	public static ScreenCapture Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new ScreenCapture();
			}
			return s_Instance;
		}
	}

	public void StartScreenShoot(ScreenCaptureSuccessCallBack callback, string path)
	{
		Rect rect = ScreenCaptureCenterRect.GetCaptureRect();
		Texture2D shot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		shot.ReadPixels(rect, 0, 0);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, shot.EncodeToPNG());
		if (callback != null)
		{
			callback();
		}
	}
}
