// Stand-in for NGUI's UIPopupList: its items and selection; a new selection is sent as OnSelectionChange(string) to its own object.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();

	[SerializeField] string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
			{
				return;
			}
			mSelectedItem = value;
			SendMessage("OnSelectionChange", mSelectedItem, SendMessageOptions.DontRequireReceiver);
		}
	}
}
