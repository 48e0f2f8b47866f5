/*
 * Declares an interface that fills a caller's GameObject list, plus two callback delegate types.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ssIWarmupIngameGoCollector
{
    void GetWarmupGameObjects(ref List<GameObject> _result);
}

public delegate void callback();

public delegate void delegateCheckLand(ssVehicle vehicle, ref float moveY);
