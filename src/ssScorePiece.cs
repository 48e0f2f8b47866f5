using UnityEngine;

/// <summary>
/// A piece thrown off an NPC car destroyed by concentrated fire: it flies out in a random
/// direction, falls under gravity to the ground it started on and goes back to its pool after
/// LifeTime seconds.
/// </summary>
public class ssScorePiece : MonoBehaviour
{
    public float Speed = 12f;
    public float UpSpeed = 8f;
    public float Gravity = 20f;
    public float LifeTime = 1.5f;

    private Vector3 mVelocity = Vector3.zero;
    private float mGround = 0f;
    private float mEndTime = 0f;

    public void Init()
    {
        // Out to either side and forward, never back.
        float side = Random.Range(-1f, 1f);
        mVelocity = new Vector3(side * Speed, UpSpeed, Mathf.Sqrt(1f - side * side) * Speed);
        mGround = transform.position.y;
        mEndTime = Time.time + LifeTime;
    }

    void Update()
    {
        if (Time.time >= mEndTime)
        {
            ssObjectPool pool = GetComponent<ssObjectPool>();
            if (pool != null)
            {
                pool.Recycle();
            }
            else
            {
                Destroy(gameObject);
            }
            return;
        }

        float dt = Time.deltaTime;
        mVelocity.y -= Gravity * dt;
        Vector3 pos = transform.position + mVelocity * dt;
        if (pos.y < mGround)
        {
            pos.y = mGround;
            mVelocity = Vector3.zero;
        }
        transform.position = pos;
    }
}
