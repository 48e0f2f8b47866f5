/*
 * Checked by StateMgr.Update on every frame while this state is current; once IsDetected returns
 * true, the state's atoms fire and the script moves to the next state.
 */
using UnityEngine;

namespace LinkDetStates
{
	/// <summary>
	/// Waits until the tutorial car iCarIndex (MenuToturialStart.GetNpcCar) is within fDist of the
	/// player's car.
	/// </summary>
	public class CarDist : DetState<MenuToturialStart>
	{
		private int m_iCarIndex;
		private float m_fDist;

		public CarDist(
			int iCarIndex, float fDist, 
			EventAtom<MenuToturialStart> atom0, 
			EventAtom<MenuToturialStart> atom1, 
			EventAtom<MenuToturialStart> atom2)
			: base(atom0, atom1, atom2)
		{
			m_iCarIndex = iCarIndex;
			m_fDist = fDist;
		}

		public override bool IsDetected(MenuToturialStart t)
		{
			GameObject objCar = t.GetNpcCar(m_iCarIndex);
			ssPlayerVehicle player = ssPlayerVehicle.Instance;
			// If either car is missing, the check fails and the state keeps waiting.
			if( objCar == null || player == null )
			{
				return false;
			}

			// The distance is measured in three dimensions and the limit counts as reached: with
			// fDist 10, cars exactly 10 units apart pass.
			return Vector3.Distance(objCar.transform.position, player.transform.position) <= m_fDist;
		}
	}
}
