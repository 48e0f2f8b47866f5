using UnityEngine;

public class GameUICharacter : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    /// <summary>
    /// 测试代码，每次增加0.4油量
    /// </summary>
    void OnClick()
    {
        ssPlayerVehicle.Instance.AddGas(0.4f, false);
    }
}
