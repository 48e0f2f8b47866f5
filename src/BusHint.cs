/*
 * Reference-counts hint sources for each of five channels, showing a channel's arrow when its
 * count rises from zero and hiding it when the count returns to zero. SendHint objects drive it
 * through AddHint and SubHint. While IsNoJump is set, both calls are ignored and counts and arrows
 * stay as they are.
 */
using UnityEngine;
using Protocol;

public class BusHint : MonoBehaviour
{
    private int[] busNum = new int[5];
    public GameObject[] arrows;
	
	private bool isNoJump = false;
	public bool IsNoJump
	{
		get {return isNoJump;}
		set {isNoJump = value;}
	}
    // Use this for initialization
    void Awake ()
    {
		
    }

    void Start ()
    {
		ClearData();
    }

    public void AddHint(ChannelIndex index)
    {
		if (!isNoJump)
		{
       			if (busNum[(int)index] == 0)
        		{
           			 arrows[(int)index].SetActiveRecursively(true);
       		 	}
        		busNum[(int)index]++;
		}
    }

    public void SubHint(ChannelIndex index)
    {
		if (!isNoJump)
		{
			busNum[(int)index]--;

			// Clamping at zero keeps an unmatched SubHint from driving the count negative, so the
			// next AddHint still sees zero and shows the arrow.
			if (busNum[(int)index] < 0)
				busNum[(int)index] = 0;

			if (busNum[(int)index] == 0)
				if (arrows[(int)index])
					arrows[(int)index].SetActiveRecursively(false);
		}
    }

    public void ClearData()
    {
        foreach(Transform child in transform)
            child.gameObject.SetActiveRecursively(false);
        for (int i = 0; i < busNum.Length; i++ )
            busNum[i] = 0;
    }

}
