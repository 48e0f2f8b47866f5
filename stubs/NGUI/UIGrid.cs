// Stand-in for NGUI's UIGrid: Reposition lays the children out on the cell size, in one row.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;

	protected void Start()
	{
		Reposition();
	}

	/// <summary>
	/// Places each child (inactive ones are skipped when hideInactive) at its cell: x grows by
	/// cellWidth to the right, in one line. Sorted grids order the children by name first. The children
	/// keep their z and are sent OnOrderChange(their index).
	/// </summary>
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}
		if (sorted)
		{
			list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
		}
		int x = 0;
		int order = 0;
		foreach (Transform child in list)
		{
			// Each row is told its place in the list (the game's rows show it as their rank).
			child.SendMessage("OnOrderChange", order++, SendMessageOptions.DontRequireReceiver);
			float z = child.localPosition.z;
			child.localPosition = new Vector3(cellWidth * x++, 0f, z);
		}
	}
}
