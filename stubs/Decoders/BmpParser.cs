// Stand-in for the third-party BMP parser of downloaded avatars: reads the picture's size, no pixels.
using UnityEngine;

public class BmpParser
{
	/// <summary>
	/// A texture of the bitmap's size, or null for data that is not a BMP.
	/// </summary>
	public static Texture2D ParseBmpDataToTexture2D(byte[] data)
	{
		// "BM", then the info header from byte 14: width at 18 and height at 22, little-endian
		// 32-bit; a negative height is a top-down bitmap.
		if (data == null || data.Length < 26 || data[0] != 'B' || data[1] != 'M')
		{
			return null;
		}
		int width = System.BitConverter.ToInt32(data, 18);
		int height = System.Math.Abs(System.BitConverter.ToInt32(data, 22));
		return new Texture2D(width, height, TextureFormat.RGB24, false);
	}
}
