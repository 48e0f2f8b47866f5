using UnityEngine;

namespace LinkDetStates
{
	/// <summary>
	/// The traffic wave: while it runs, a car appears ahead of the player every GEN_INTERVAL
	/// seconds in one of the three tutorial lanes (-1, 0, 1).
	/// </summary>
	public class ManyManyCarUd<T> : AtomUpdater<T>
	{
		private const float GEN_INTERVAL = 0.3f;
		private const float GEN_DIST = 60.0f;

		private float m_fWait = 0.0f;

		public override void OnUpdate(T t)
		{
			m_fWait -= Time.deltaTime;
			if( m_fWait > 0.0f )
			{
				return;
			}

			m_fWait = GEN_INTERVAL;

			GameObject tile = ssTrackManager.Instance.GetTileByZ((ssPlayerVehicle.Instance).Position.z);
			if( tile != null )
			{
				ssNPCVehicleManager.Instance.GenerateSpecNpc(tile, GEN_DIST, Random.Range(-1, 2));
			}
		}
	}
}
