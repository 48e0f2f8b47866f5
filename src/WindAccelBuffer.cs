/*
 * Buffer that only reports the wind-acceleration type; its behaviour comes from BufferItem.
 */
using System;
using UnityEngine;
using Protocol;

public class WindAccelBuffer : BufferItem 
{
    public override EBufferType Type
	{
		get
		{
			return EBufferType.EBT_WINDACCEL;
		}
	}
}
