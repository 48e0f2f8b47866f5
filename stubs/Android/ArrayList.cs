// Stand-in for java.util.ArrayList as the game reads it through AndroidJNI: get(i) and size().
using System.Collections.Generic;

namespace Android
{
	public class ArrayList : List<object>
	{
		public object get(int index)
		{
			return this[index];
		}

		public int size()
		{
			return Count;
		}
	}
}
