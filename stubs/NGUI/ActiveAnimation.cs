// Stand-in for NGUI's ActiveAnimation: starts an Animation's clip (the game only plays forward).
using AnimationOrTween;
using UnityEngine;

public class ActiveAnimation : MonoBehaviour
{
	public static void Play(Animation anim, Direction playDirection)
	{
		if (anim != null)
		{
			anim.Play();
		}
	}
}
