/*
 * Spreads a sickness from a hit. Every active collider owner within sickData.Radius of the target
 * gets a Patient component, added if missing. Each Patient receives this bullet's damage type, its
 * SickData and the DamageBase object as the source.
 */
using UnityEngine;

[System.Serializable]
public class SickData
{
    public GameObject SickEffect;
    public float _LifeTime = 5.0f;   
    public float Radius = 10;
    public float SpeedSick = 2;
    public float HPSick = 5;
}

public class DamageSick : MonoBehaviour
{
    private BulletBase bulletBase;
    public SickData sickData = new SickData();

    void Awake()
    {
        bulletBase = GetComponent<BulletBase>();
    }

	void Update ()
    {
	
	}

    public void Active(GameObject target, GameObject owner)
    {
        Vector3 pos = target.transform.position;
        int nResultNum = CollisionEngine.OverlapTestSphere( ref pos, sickData.Radius, bulletBase.damageBase.MoveSweepGroupMask);

        CollisionEngine.FHitObject[] HitResults = CollisionEngine.QueryResult;
        for (int i = 0; i < nResultNum; i++)
        {
            CollisionEngine.FHitObject hitobj = HitResults[i];
            CollisionBehaviour checktarget = CollisionEngine.GetColliderOwner<CollisionBehaviour>(hitobj.Index);

            if (checktarget == null || !checktarget.CachedGO.active)
            {
                continue;
            }

            Patient p = checktarget.GetComponent<Patient>();
            if (p == null)
            {
                // Added by type name, then fetched again to get a typed reference.
                checktarget.gameObject.AddComponent("Patient");
                p = checktarget.gameObject.GetComponent<Patient>();
            }
            p.bType = bulletBase.damageType;
            p.SetSickData(sickData, bulletBase.damageBase.CachedGO);
        }
    }
}
