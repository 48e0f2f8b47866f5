/*
 * Base MonoBehaviour that caches its GameObject, Transform and ssObjectPool on first access. It
 * also offers empty virtual hooks for Init, PoolReset and the Unity callbacks, so subclasses
 * override them and call the base version first.
 */
using UnityEngine;

/// <summary>
///  For All Game specify MonoBehaviour
/// </summary>
public abstract class BaseBehaviour : MonoBehaviour
{
	// cache any component to avoid call 'GetComponent' multi time
	protected GameObject	_CachedGO = null;
	protected Transform		_CachedTM = null;
	protected ssObjectPool	_CachedPool = null;

	public GameObject	CachedGO
	{ get { if(_CachedGO == null) _CachedGO = gameObject; return _CachedGO; } }
	public Transform	CachedTM
	{ get { if(_CachedTM == null) _CachedTM = transform; return _CachedTM; } }
	public ssObjectPool	CachedPool
	{ get { if(_CachedPool == null) _CachedPool = GetComponent<ssObjectPool>(); return _CachedPool; } }

	/// <summary>
	/// Hands the object back to its ssObjectPool with the given delay; if no pool component is
	/// found, nothing happens.
	/// </summary>
	public virtual void Recycle(float delayTime = -1.0f)
	{
		if(CachedPool)
		{
			CachedPool.Recycle(delayTime, false);
		}
	}
	public virtual void Init()
	{
	}

	public virtual void PoolReset()
	{
	}

	protected virtual void Awake()
	{
	}
	protected virtual void Start()
	{
	}
	protected virtual void Update()
	{
	}
	protected virtual void LateUpdate()
	{
	}
	protected virtual void OnEnable()
	{
	}
	protected virtual void OnDisable()
	{
	}

}
