/// <summary>
/// Waits for the car to land after a jump and then gives a short window for an upward swipe, which
/// activates the land mini-boost. Any other swipe ends the window.
/// </summary>
public class LandMniboostCheckBuffer : BufferItem
{
	private bool lastJumpStatus = true;

	private bool CanJudgeLandMiniBoost;

	public override void PlayEffects(ssVehicle TheVehicle, UnityEngine.Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
	{
		if (mEnableEffect.Value)
		{
			// Records the jump state at activation, and life is set very long so the buff stays
			// open until the car lands.
			lastJumpStatus = TheVehicle.IsJumping;
			BufferLife = 9999f;
			CanJudgeLandMiniBoost = false;
		}
		else
		{
			return;
		}
		base.PlayEffects(TheVehicle, eventPos, bufferLife, byVehicleSkill);
	}

	protected override void Update ()
	{
		if (BActive)
		{
			// A landing is the change from jumping to not jumping; it shortens life to 1 and opens
			// the swipe check only once.
			if (lastJumpStatus && !Target.IsJumping && !CanJudgeLandMiniBoost)
			{
				BufferLife = 1f;
				CanJudgeLandMiniBoost = true;
			}

			if(!CanJudgeLandMiniBoost){
				return;
			}

			if (UnityEngine.Input.touchCount >= 1)
			{
				for (int i = 0; i < UnityEngine.Input.touchCount; ++i)
				{
					UnityEngine.Touch touch = UnityEngine.Input.GetTouch(i);

					UnityEngine.Vector2 delta = touch.deltaPosition;
					
					if (touch.phase == UnityEngine.TouchPhase.Moved)
					{
						// A moved touch with an upward delta above 15 starts the land mini-boost;
						// a moved touch with a smaller delta ends the check without a boost.
						if (delta.y > 15f)
						{
							ssGameWorld.Instance.BufferMgr.ActiveBuffer(
								EBufferType.EBT_LAND_MINIBOOST,
								ssGameWorld.Instance.PlayerVehicle,
								ssUtil.ZeroVect
								);
							BufferLife = 0f;
							StopEffects();
							break;
						}
						else
						{
							BufferLife = 0f;
							StopEffects();
						}
					}
				}
			}
		}
			
		base.Update ();
	}



	public override EBufferType Type { get { return EBufferType.EBT_CHECK_BOOST; } }
}
