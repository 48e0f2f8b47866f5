// Stand-in for the third-party GIF decoder of downloaded avatars: reads the picture's size, no pixels.
using UnityEngine;

public class GIFDecoder
{
	/// <summary>
	/// A texture of the GIF's logical screen size, or null for data that is not a GIF.
	/// </summary>
	public static Texture2D Decode(byte[] data)
	{
		// "GIF87a" or "GIF89a", then width and height as little-endian 16-bit words.
		if (data == null || data.Length < 10 || data[0] != 'G' || data[1] != 'I' || data[2] != 'F')
		{
			return null;
		}
		int width = data[6] | (data[7] << 8);
		int height = data[8] | (data[9] << 8);
		return new Texture2D(width, height, TextureFormat.ARGB32, false);
	}
}
