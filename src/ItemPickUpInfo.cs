/*
 * Pairs an item ID with a count, reading and writing both through IntCrypto fields behind two
 * properties.
 */
using UnityEngine;

public class ItemPickUpInfo
{
	IntCrypto mID = new IntCrypto(-1);
	IntCrypto mNum = new IntCrypto(0);

	public ItemPickUpInfo(int id, int num)
	{
		ID = id;
		Num = num;
	}

	public int ID { get { return mID.Value; } set { mID.Value = value; } }
	public int Num { get { return mNum.Value; } set { mNum.Value = value; } }
}
