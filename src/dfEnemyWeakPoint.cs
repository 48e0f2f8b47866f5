/*
 * Passes damgeRatio times each hit to the parent boss's HP while this object is active, and never
 * lowers its own HP. With ratio 0.5, a hit of 40 removes 20 boss HP, and the full 40 is returned.
 */
using UnityEngine;

public class dfEnemyWeakPoint : dfEnemyMecha {

    public dfEnemyBoss parentBoss = null;
    public float damgeRatio = 0.0f;

    public override float ApplyDamage(float damage, GameObject killer, DamageType bType)
    {
        if (!this.CachedGO.active)
        {
            return 0.0f;
        }
        float parentDamage = damgeRatio * damage;

        if (parentBoss != null)
            parentBoss.UpdateHP(parentDamage);

        return damage;
    }
}
