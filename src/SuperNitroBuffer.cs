/*
 * Big-boost buffer reporting the super nitro type, with AdditionLen set to 100 before the base
 * Start runs.
 */
using System;
using UnityEngine;
using Protocol;

public class SuperNitroBuffer : BigBoostBuffer 
{
    public override EBufferType Type
    {
        get { return EBufferType.EBT_SUPER_NITRO; }
    }
    protected override void Start()
    {
        AdditionLen = 100f;
        base.Start();
    }
}
