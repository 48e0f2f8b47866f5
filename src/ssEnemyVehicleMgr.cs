using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SortNPC
{
    public int tileIndex;
    public ssNPCVehicle npc;
    public SortNPC(ssNPCVehicle _npc)
    {
        tileIndex = -1;
		npc = _npc;
    }
    
}


/// <summary>
/// Orders by tile index first; within a tile by drift behaviour when either is cornering, then by local
/// z.
/// </summary>
public class SortNPCCompare: IComparer<SortNPC>
{
	public int Compare(SortNPC x, SortNPC y)
	{
		int ret = 0;
		
		int indexRet = x.tileIndex - y.tileIndex;
		if (indexRet > 0)
		{
	        ret = 1;
		}
		else if (indexRet < 0)
		{
			ret = -1;
		}
		else
		{
			ssNPCVehicle cNPC_X = x.npc;
			ssNPCVehicle cNPC_Y = y.npc;

            // Both corner states are checked, so swapping the arguments gives the opposite
            // result.
            if (cNPC_X.InCorner || cNPC_Y.InCorner)
			{
				if (cNPC_X.DriftBehavor > cNPC_Y.DriftBehavor)
				{
					ret = 1;
				}
				else if (cNPC_X.DriftBehavor < cNPC_Y.DriftBehavor)
				{
					ret = -1;
				}
				else
				{
					float fRet = cNPC_X.selfTransform.localPosition.z - cNPC_Y.selfTransform.localPosition.z;
					if (fRet < 0)
					{
						ret = -1;
					}
					else if (fRet > 0)
					{
						ret = 1;
					}
					else
					{
						ret = 0;
					}
					
				}
			}
			else
			{
				float fRet = cNPC_X.selfTransform.localPosition.z - cNPC_Y.selfTransform.localPosition.z;
				if (fRet < 0)
				{
					ret = -1;
				}
				else if (fRet > 0)
				{
					ret = 1;
				}
				else
				{
					ret = 0;
				}
			}
		}
		
		return ret;
	}
}
