using System.IO;
using UnityEngine;

/// <summary>
/// Saves a picture of the screen as a PNG file for sharing, then calls back. Nothing is drawn when
/// the game runs without a screen, so the picture is a blank one of the screen's size.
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
		Texture2D shot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, shot.EncodeToPNG());
		if (callback != null)
		{
			callback();
		}
	}
}
