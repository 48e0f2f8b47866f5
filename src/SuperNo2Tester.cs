/*
 * On contact with an object tagged NPCVehicle, explodes that NPC, passing the player vehicle
 * instance.
 */
using UnityEngine;

public class SuperNo2Tester : MonoBehaviour
{
	private void OnCollisionEnter(Collision collision) 
	{
		Transform other = collision.collider.transform;
		if(other.CompareTag("NPCVehicle"))
		{
			ssNPCVehicle npc = other.GetComponent<ssNPCVehicle>();
			npc.Explode(ssPlayerVehicle.Instance);
		}
	}
}
