/*
 * Stores box offsets and extents and a display flag. Its Start and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class FakeColliderDesc
{
    public Vector3 Offset;
    public Vector3 Extent;
}

public class FakeColiderBox : MonoBehaviour
{
    [HideInInspector]
    public bool ShowFakeCollider = true;

    public FakeColliderDesc[] ColliderArray;

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
