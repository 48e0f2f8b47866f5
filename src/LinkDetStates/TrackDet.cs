using UnityEngine;

namespace LinkDetStates
{
	/// <summary>
	/// Waits until the player's car is on the track tile with index iTrackIndex or a later one.
	/// </summary>
	public class TrackDet<T> : DetState<T>
	{
		private int m_iTrackIndex;

		public TrackDet(int iTrackIndex, EventAtom<T> atom0, EventAtom<T> atom1, EventAtom<T> atom2)
			: base(atom0, atom1, atom2)
		{
			m_iTrackIndex = iTrackIndex;
		}

		public override bool IsDetected(T t)
		{
			ssPlayerVehicle player = ssPlayerVehicle.Instance;
			if( player == null || ssTrackManager.Instance == null )
			{
				return false;
			}

			GameObject tile = ssTrackManager.Instance.GetTileByZ(player.Position.z);
			if( tile == null )
			{
				return false;
			}

			ssTrackTilePool trackPool = tile.GetComponent<ssTrackTilePool>();
			return trackPool != null && trackPool.Index >= m_iTrackIndex;
		}
	}
}
