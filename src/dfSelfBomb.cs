/*
 * A bomb that on its first Update tests for overlap with enemy mechas, calls UpdateHP with 1000 on
 * each hit that is a dfAwardMecha, and recycles itself in that same frame.
 */
using UnityEngine;


public class dfSelfBomb :  CollisionBehaviour
{
	float COLLISIONDAMAGE = 1000.0f;
    protected override void Update()
    {
        base.Update();
        OverlapTest(0, EColliderGroup.EnemyMecha);
        SyncAllColliders();
		// Recycling straight after the test limits the bomb's effect to a single frame.
		Recycle();
    }

    protected override bool ProcessHit(int Index, CollisionBehaviour hitTarget, ref Vector3 distance, EFace face)
    {
        ProcessHitImpl(hitTarget, ref distance, face);
        return true;
    }
    public void ProcessHitImpl(CollisionBehaviour hitTarget, ref Vector3 distance, EFace face)
    {
        dfAwardMecha mech = hitTarget as dfAwardMecha;

        // Hit targets that are not dfAwardMecha are left untouched.
        if (mech != null)
        {
            mech.UpdateHP(COLLISIONDAMAGE);
        }
    }
}
