/*
 * Fires player missiles from this object's position at a target, using one object pool per weapon
 * level that is loaded from Resources the first time that level is used.
 */
using UnityEngine;

public class WeaponSystem : MonoBehaviour
{
	const int MaxWeaponCount = 5; //0~4
	protected ssObjectPool[] mWeaponPool; //武器列表

	void Awake()
	{
		mWeaponPool = new ssObjectPool[MaxWeaponCount];
	}

	void Start () {
	
	}
	
	void Update () {
	
	}

    //发射子弹
	public void AttackTarget(Transform t, int level)
	{
		// Levels 0 to 4 map to the five pool slots; any other level is ignored.
		if( level < 0 || level >= MaxWeaponCount )
		{
			return;
		}  

		if( null != mWeaponPool )
		{
			if( null == mWeaponPool[level] )
			{
				// If the prefab or its pool is missing, the slot stays null and loading is retried
				// on the next call.
				GameObject o = Resources.Load("PlayerWeapon/Weapon_" + level) as GameObject; 
				if( null != o )
				{
					mWeaponPool[level] = o.GetComponent<ssObjectPool>().RuntimePool; 
				}

				if( null == mWeaponPool[level] )
				{
					return; 
				} 
			}


			//从对象池里拿出一个导弹
			GameObject weapon = mWeaponPool[level].Alloc(); 
			if( null != weapon )
			{ 
				Missile ms = weapon.GetComponent<Missile>(); 
				StartCoroutine( ms.DelayEffect() ); 
				ms.SetMissileMovingTargetMission(transform.position, t, 200f, 0.5f, true); 
			}
		}
	}
}
