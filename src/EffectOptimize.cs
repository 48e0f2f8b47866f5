/*
 * When enabled, deactivates its object and children if the graphics quality level is 3 or higher
 * and the object is on layer 11.
 */
using UnityEngine;public class EffectOptimize : MonoBehaviour {
	void OnEnable()
	{
		if ((int)ssGFXQuality.Instance.CurrentLevel >= 3 && this.gameObject.layer == 11){
			this.gameObject.SetActiveRecursively(false);
		}
	}
}
