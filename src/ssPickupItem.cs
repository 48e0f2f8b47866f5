using UnityEngine;

/// <summary>
/// Something lying on the track that a car picks up by driving into it: coins, a buffer box or
/// both. Only the player gains from it; any pick-up takes it off the track, back to its pool.
/// </summary>
public class ssPickupItem : MonoBehaviour
{
    public int Gold = 0;
    public EBufferType BufferType = EBufferType.EBT_NONE;

    /// <summary>
    /// Id counted in the race statistics of picked items; 0 counts nothing.
    /// </summary>
    public int ItemID = 0;

    public SoundEffectType PickSound = SoundEffectType.NONE;

    /// <summary>
    /// Whether it may still be picked during a friend relay or a ghost rider; the others are
    /// cleared from the track when those start.
    /// </summary>
    public bool CanPickdeUpInFriendRelay = false;

    private bool mPicked = false;

    void OnEnable()
    {
        mPicked = false;
    }

    public virtual void PickedUpBy(ssVehicle vehicle)
    {
        if (mPicked)
        {
            return;
        }
        mPicked = true;

        ssPlayerVehicle player = vehicle as ssPlayerVehicle;
        if (player != null)
        {
            Vector3 pos = transform.position;
            if (Gold > 0 && ssScoreMgr.Instance != null)
            {
                ssScoreMgr.Instance.AddCoins(Gold, pos);
            }
            if (BufferType != EBufferType.EBT_NONE && ssGameWorld.Instance.BufferMgr != null)
            {
                ssGameWorld.Instance.BufferMgr.ActiveBuffer(BufferType, player, pos);
                if (BufferType < EBufferType.EBT_MAX)
                {
                    GameDataStaticMgr.AddPickRandomBox(BufferType);
                }
            }
            if (ItemID > 0)
            {
                GameDataStaticMgr.AddPickUpItem(ItemID);
            }
            if (PickSound != SoundEffectType.NONE)
            {
                ssAudioManager.Instance.playEffect(PickSound, pos);
            }
        }

        Recycle();
    }

    /// <summary>
    /// Takes the item off the track: back to its pool, or destroyed when it has none.
    /// </summary>
    public void Recycle()
    {
        if (ssPickupItemManager.Instance != null)
        {
            ssPickupItemManager.Instance.RemoveItem(this);
        }

        ssObjectPool pool = GetComponent<ssObjectPool>();
        if (pool != null)
        {
            pool.Recycle(-1.0f, true);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
