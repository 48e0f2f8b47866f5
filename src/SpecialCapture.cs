/*
 * Trigger relay for an NPC: when a jumping player vehicle enters, it asks that player to possess
 * the NPC given to Init, ignoring Tester colliders.
 */
using UnityEngine;

public class SpecialCapture : MonoBehaviour 
{
	ssNPCVehicle npc;
	public void Init(ssNPCVehicle npc)
	{
		this.npc = npc;
	}
	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Tester"))
			return;
		
		ssPlayerVehicle player = other.transform.GetComponent<ssPlayerVehicle>();
		if(player && player.IsJumping)
		{
			player.TryToPossess(npc);
		}
	}
}
