using UnityEngine;

/// <summary>
/// Starts login one second after this object starts.
/// </summary>
public class StartAnimEnd : MonoBehaviour {
	// Use this for initialization
	void Start () {
		    Invoke("StartLogin", 1f);
	}
	
	void StartLogin()
    {
		ViewSplash.Instance.StartLogin();
    }
	
}
