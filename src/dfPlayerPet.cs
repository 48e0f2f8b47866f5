/*
 * Damages any enemy mecha it touches by its own COLLISIONDAMAGE without taking damage in return,
 * and sweeps only against enemy mechas and bullets. Start is overridden empty, so the base
 * start-up is skipped.
 */
using UnityEngine;

public class dfPlayerPet : dfMecha
{
    protected override void Start()
    {
    }
    protected override bool ProcessHit(int Index, CollisionBehaviour hitTarget, ref Vector3 distance, CollisionBehaviour.EFace face)
    {
        dfEnemyMecha mecha = hitTarget as dfEnemyMecha;
        if (mecha != null)
        {
            mecha.UpdateHP(COLLISIONDAMAGE);
        }

        return false;
    }

    protected override CollisionBehaviour.EColliderGroup MoveSweepGroupMask
    {
        get { return (CollisionBehaviour.EColliderGroup.EnemyMecha | CollisionBehaviour.EColliderGroup.EnemyBullet);}
    }
};
