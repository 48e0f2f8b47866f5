/*
 * Scrolls the object along negative local z every frame, then wraps it back to z 350 once it
 * passes a threshold drawn randomly each frame.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour
{
    private Transform thisTrans;
    public float speed = 0.5f;
    void Start()
    {
        thisTrans = transform;
    }
    void Update()
    {
        // Scaling by deltaTime makes speed units per second.
        thisTrans.localPosition -= new Vector3(0, 0, 1) * speed * Time.deltaTime;
        if (thisTrans.localPosition.z <= Random.Range(-300, -320))
        {
            thisTrans.localPosition = new Vector3(thisTrans.localPosition.x, thisTrans.localPosition.y, 350);
        }
    }
}
