/*
 * Start, Update and Init, which takes a challenge info, all have empty bodies.
 */
using UnityEngine;
using Protocol;
public class ItemPVP : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	}
    void Init( STFriendChallengeInfo info )
    {
    }
}
