// Stand-in for NGUI's UIAtlas: the sprites it is asked for, by name; without art every sprite has an empty rectangle.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
		public Rect outer;
	}

	public Texture texture;

	[SerializeField] List<Sprite> sprites = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		foreach (Sprite s in sprites)
		{
			if (s.name == name)
			{
				return s;
			}
		}
		Sprite sp = new Sprite();
		sp.name = name;
		sprites.Add(sp);
		return sp;
	}
}
