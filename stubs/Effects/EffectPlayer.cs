// Stand-in for the effect-playing component of the game's effect objects (their art and its player are not here):
// receives the "Play" message the interface sends to an effect object, and plays the object's particles and animation.
using UnityEngine;

public class EffectPlayer : MonoBehaviour
{
	void Play()
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.Play();
		if (GetComponent<Animation>() != null) GetComponent<Animation>().Play();
	}
}
