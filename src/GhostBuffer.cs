/*
 * Turns the player car's animated renderers into a ghost material while the buff runs and puts the
 * original materials back when it stops. The playerCarMesh property fills two lists on first use
 * by walking the mesh tree with GetRenders: the GameObjects and their original materials, kept in
 * the same order. PlayEffects sets ghost state and replaces the materials. It also records the
 * current pass-car count. Update plays GhostEnd once the remaining life drops to 4.0. StopEffects
 * reports the pass-car difference, restores the materials and resets volumes and UI flags. It then
 * clears both lists so the next activation collects them again.
 */
using System.Collections.Generic;

public class GhostBuffer : BufferItem
{
	public UnityEngine.Material ghostMat;

	private List<UnityEngine.GameObject> _playerCarMeshes;

	/// <summary>
	/// Entry i holds the original materials of _playerCarMeshes[i]; StopEffects restores by
	/// matching index, so both lists must be filled and cleared together.
	/// </summary>
	private List<UnityEngine.Material[]> originalMatsArray = new List<UnityEngine.Material[]>();

	/// <summary>
	/// Starts at 99, so the first active frame is treated as coming from above the 4.0 threshold.
	/// </summary>
	private float lastLife = 99f;

	private BufferAdded uiBufferAdded;

	private List<UnityEngine.GameObject> playerCarMesh	// 使用Animation的Game object
	{
		get{
			// The list is collected only while null; StopEffects sets it back to null, so each new
			// activation reads meshWithAnimTrans again.
			if (_playerCarMeshes == null)
			{
				_playerCarMeshes = new List<UnityEngine.GameObject>();
				UnityEngine.Transform mesh = ssPlayerVehicle.Instance.meshWithAnimTrans;
				GetRenders(ref _playerCarMeshes, ref originalMatsArray, mesh);
			}
			return _playerCarMeshes;
		}
		
		set{_playerCarMeshes = value;}
	}

	/// <summary>
	/// Walks the tree depth first and visits every child whether or not its parent qualified. A
	/// node is kept only if it has both a Renderer and an Animation, more than one clip and at
	/// least one material. Its materials are copied element by element into a new array, which is
	/// what StopEffects puts back later.
	/// </summary>
	void GetRenders(ref List<UnityEngine.GameObject> tempObj,ref List<UnityEngine.Material[]> tempMats, UnityEngine.Transform tempTrans)
	{
		if (tempTrans.GetComponent("Renderer") != null && tempTrans.GetComponent("Animation") != null)
		{
			UnityEngine.Animation animation = tempTrans.GetComponent<UnityEngine.Animation>();
			if (animation.GetClipCount() > 1 && tempTrans.renderer.materials.Length > 0)
			{
				tempObj.Add(tempTrans.gameObject);
				UnityEngine.Material[] mats = new UnityEngine.Material[tempTrans.renderer.materials.Length];
				for (int i = 0; i < mats.Length; i++)
				{
					mats[i] = tempTrans.renderer.materials[i];
				}
				tempMats.Add(mats);
			}
		}
		int count = tempTrans.GetChildCount();
		if (count > 0)
		{
			for (int i = 0; i < count; i++)
			{
				GetRenders(ref tempObj, ref tempMats, tempTrans.GetChild(i).transform);
			}
		}
	}

	private BufferAdded UIiBufferAdded
	{
		get{
			if (uiBufferAdded == null)
			{
				uiBufferAdded = ssGameWorld.Instance.uiBufferAdded;
			}
			return uiBufferAdded;
		}
	}
			
	protected override void Update ()
	{
		base.Update ();
		if (BActive)
		{
			// Fires on the frame life crosses from above 4.0 to 4.0 or less; with lastLife 4.02
			// and BufferLife 3.99 it triggers once, and on the next frame lastLife is 3.99 so it
			// does not repeat.
			if (BufferLife <= 4.0f && lastLife > 4.0f)
			{
				OnTriggerTwinkle();
			}
			lastLife = BufferLife;
		}

	}



	public override EBufferType Type { get { return EBufferType.EBT_GHOST; } }

	void OnTriggerTwinkle()
	{
		// Reads the backing field rather than the lazy property, so it acts on the meshes
		// collected by PlayEffects; entries whose object is gone are skipped.
		for (int i = 0; i < _playerCarMeshes.Count; i++)
		{
			if (_playerCarMeshes[i])
			{
				_playerCarMeshes[i].animation.Play("GhostEnd");
				_playerCarMeshes[i].animation["GhostEnd"].speed = 0.85f;
			}	
		}
	}

	protected override void PlaySound(UnityEngine.Vector3 eventPos)
	{
		base.PlaySound(eventPos);

		if (EnableSound)
		{
			// Music and effects drop to 0.6 while ghosted; StopEffects sets both back to 1.0.
			ssAudioManager.BgmVolume = 0.6f;
			ssAudioManager.SfxVolume = 0.6f;
		}
	}

	public override void PlayEffects(ssVehicle TheVehicle, UnityEngine.Vector3 eventPos, FloatCrypto bufferLife = null,bool byVehicleSkill = false)
	{
		base.PlayEffects(TheVehicle, eventPos, bufferLife, byVehicleSkill);
		if (mEnableEffect.Value)
		{
			(TheVehicle as ssPlayerVehicle).EnableCha = true;
			AccumTime = 0.0f;
			if (GameDataStaticMgr.Instance != null)
			{
				// Baseline for the pass-car count; StopEffects subtracts it to get the cars passed
				// during this buff.
				bufferGain.GhostPassCarNum = GameDataStaticMgr.Instance.mGainThisGame.GhostPassCarNum;
			}
			Target.SetGhostState(true);
			// Going through the property makes the first activation collect meshes and save their
			// originals before any material is overwritten.
			foreach (var mesh in playerCarMesh)
			{
				UnityEngine.Material[] newMats = new UnityEngine.Material[mesh.renderer.materials.Length];
				for (int j = 0; j < mesh.renderer.materials.Length; j++)
				{
					newMats[j] = ghostMat;
				}
				mesh.renderer.materials = newMats;
				// Stopping GhostEnd clears a fade-out left from an earlier run when the buff is
				// applied again.
				mesh.animation.Stop("GhostEnd");
			}
		}
		ssLogger.Log("StartGhostEffect");
	}

	public override void StopEffects()
	{
		if (mEnableEffect.Value)
		{
			ssAudioManager.BgmVolume = 1.0f;
			ssAudioManager.SfxVolume = 1.0f;
			if ((GameDataStaticMgr.Instance != null) && BActive)
			{
				GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.GhostPassCarNum - bufferGain.GhostPassCarNum,0);
			}
			if (Target != null)
			{
				Target.SetGhostState(false);
				if (BActive)
				{
					(Target as ssPlayerVehicle).EnableCha = false;
				}
			}
			if (_playerCarMeshes != null)
			{
				for (int i = 0; i < _playerCarMeshes.Count; i++)
				{
					if (_playerCarMeshes[i] != null)
					{
						_playerCarMeshes[i].renderer.materials = originalMatsArray[i];
						_playerCarMeshes[i].animation.Stop("GhostEnd");
					}
				}
			}
			originalMatsArray.Clear();
			_playerCarMeshes = null;

			// The property is evaluated first, so the bare field read after it is already filled;
			// the pass reminder is closed only when ghost UI is on and its reminder flag is off.
			if (UIiBufferAdded != null && !UIiBufferAdded.GhRemindAct && uiBufferAdded.IsGhost)
			{
				MenuInGame.Instance.RemindPassInOut(false);
			}
			if (uiBufferAdded != null)
			{
				UIiBufferAdded.GhRemindAct = false;
				UIiBufferAdded.IsGhost = false;
			}
			
			// Nearby NPC cars are cleared on exit except in station mode.
			if (!ssGameWorld.Instance.IsInStationMode)
			{
				ssPlayerVehicle.Instance.ClearNearNpcCar(1.0f);
			}
			
		}

		base.StopEffects();
		ssLogger.Log("StopGhostEffect");

	}
}
