/*
 * Drives a player vehicle that appears either as a robot or as a car, each a TransformAnimMode
 * model, plus a shadow model. robotActive records the current form: it starts as robot, TR_RTC
 * turns it into a car and TR_CTR back into a robot, and other animation types play only on the
 * robot model. The overrides turn ssPlayerVehicle events such as landing, jumping, collisions and
 * flight into these animation states, while ActiveTransformMode shows the matching models, effect
 * socket, glow trails and shield collider. Fake models on FakeVehicle play the possession
 * animation.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using System;

//会变形的CAR 可以控制变形动画的
public class ssTransformVehicle : ssPlayerVehicle
{
    public float lastTime;

    /// <summary>
    /// True while the vehicle is out of gas; lets Update send TR_STOP and TR_RUN only once per
    /// change of gas state.
    /// </summary>
    private bool beStopMode = false;

    public TransformAnimMode robotMode;  //机器人
    public TransformAnimMode carMode;    //小汽车
    public TransformAnimMode shadowMode; //阴影

    public GameObject transAntiCollider;
    /// <summary>
    /// True for robot form and false for car form; the vehicle starts as a robot.
    /// </summary>
    private bool robotActive = true;

    /// <summary>
    /// Short lockout after a sideways animation; reverseCharAnimOn clears it 0.1 s later.
    /// </summary>
    bool charAnimOn = false;
    
    public override bool BeRobotCar
    {
        get
        {
            return true;
        }
    }

    public bool _RobotActive
    {
        get
        {
            return robotActive;
        }
    }

    /// <summary>
    /// Models under FakeVehicle, found by child name in PrepareFakeVehicle and used only by the
    /// possession methods.
    /// </summary>
    private TransformAnimMode fakeRobotMode;
    private TransformAnimMode fakeCarMode;  
    private TransformAnimMode fakeShadowMode;

    protected override void Update()
    {
        base.Update();
        if (!HasGas && !beStopMode)
        {
            beStopMode = true;
            SetTransformState(TransformAnimType.TR_STOP);
        }
        else if (HasGas && beStopMode)
        {
            beStopMode = false;
            SetTransformState(TransformAnimType.TR_RUN);
        }

        // The static StartCutTest flag is consumed here in normal control: sideways speed below
        // -0.4 plays the left animation and above 0.4 the right one; between those values nothing
        // plays, but the flag is still cleared.
        if (ssPlayerVehicle.StartCutTest && !charAnimOn && ControlMode == EPlayerVehicleControlMode.PVCM_Normal)
        {
            if (Velocity.x < -0.4f)
            {
                SetTransformState(TransformAnimType.TR_CHARLEFT, false);
            }
            else if (Velocity.x > 0.4f)
            {
                SetTransformState(TransformAnimType.TR_CHARRIGHT, false);
            }
            charAnimOn = !charAnimOn;
            ssPlayerVehicle.StartCutTest = !ssPlayerVehicle.StartCutTest;
            // Ends the lockout after 0.1 s; this string must stay identical to the method's name.
            Invoke("reverseCharAnimOn", 0.1f);
        }
    }

    void reverseCharAnimOn()
    {
        charAnimOn = !charAnimOn;
    }
    
    protected override void Start()
    {
        base.Start();
        // Shows the robot form after base setup, since the vehicle starts as a robot.
        RobotCarAnimInit();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // After 0.3 s, EableCheck shows the models for the current form again.
        Invoke("EableCheck", 0.3f);
    }

    protected override void PrepareFakeVehicle()
    {
        // Does nothing when a fake vehicle already exists or the possess data is not native.
        if (FakeVehicle || !PossessData.Native)
        {
            return;
        }
        base.PrepareFakeVehicle();
        Transform tempTrans = null;
        // The fake vehicle must have children named exactly RC_R, RC_C and FakeShadow(Clone), each
        // carrying a TransformAnimMode; if a child is missing, Transform.Find returns null and
        // GetComponent then throws.
        tempTrans = FakeVehicle.transform.Find("RC_R");
        fakeRobotMode = tempTrans.GetComponent<TransformAnimMode>();
        tempTrans = FakeVehicle.transform.Find("RC_C");
        fakeCarMode = tempTrans.GetComponent<TransformAnimMode>();
        tempTrans = FakeVehicle.transform.Find("FakeShadow(Clone)");
        fakeShadowMode = tempTrans.GetComponent<TransformAnimMode>();
    }

    public override bool TryToPossess(ssNPCVehicle targetVehicle)
    {
        if (base.TryToPossess(targetVehicle))
        {
            // The possession animation plays on the fake model that matches the current form.
            if (robotActive)
            {
                SetCorpState(TransformAnimType.TR_POSSESS_R);
            }
            else
            {
                SetCorpState(TransformAnimType.TR_POSSESS_C);
            }
            return true;
        }
        return false;
    }

    protected override bool ProcessCollision(RaycastHit HitInfo)
    {
        bool ret = base.ProcessCollision(HitInfo);
        if (ret)
        {
            // Only the robot form reacts, and only below a forward speed of 60.
            if (robotActive && Velocity.z < 60f)
            {
                SetTransformState(TransformAnimType.TR_COLLISION);
            }
        }
        return ret;
    }

    void EableCheck()
    {
        if (robotActive)
        {
            ActiveTransformMode(TransformModeState.TRS_ROBOT);
        }
        else
        {
            ActiveTransformMode(TransformModeState.TRS_CAR);
        }
    }

    protected override void HideAntiCollider()
    {
        base.HideAntiCollider();
        // Also hides the robot form's own shield object.
        if (transAntiCollider)
        {
            transAntiCollider.SetActiveRecursively(false);
        }
    }

    public override void ShowShieldNormal(bool active)
    {
        // The robot form uses transAntiCollider and the car form uses AntiCollider; both branches
        // reset the shield to the local origin and stop its fly-off animation.
        if (robotActive)
        {
            if (transAntiCollider)
            {
                Animation antiAnimation = transAntiCollider.GetComponent<Animation>();
                transAntiCollider.SetActiveRecursively(true);
                antiAnimation.Stop("Aniticollider_Fly");
                transAntiCollider.transform.localPosition = ssUtil.ZeroVect;
                transAntiCollider.transform.localEulerAngles = ssUtil.ZeroVect;
                // Cancels any hide still pending from an earlier call, so it cannot hide the
                // shield just shown.
                CancelInvoke("HideAntiCollider");
                // With active false, the shield plays its fly-off animation and is hidden after 1
                // s.
                if (!active)
                {
                    antiAnimation.Play("Aniticollider_Fly");
                    Invoke("HideAntiCollider", 1f);
                }
            }
        }
        else
        {
            if (AntiCollider)
            {
                Animation antiAnimation = AntiCollider.GetComponent<Animation>();
                AntiCollider.SetActiveRecursively(true);
                antiAnimation.Stop("Aniticollider_Fly");
                AntiCollider.transform.localPosition = ssUtil.ZeroVect;
                AntiCollider.transform.localEulerAngles = ssUtil.ZeroVect;
                CancelInvoke("HideAntiCollider");
                if (!active)
                {
                    antiAnimation.Play("Aniticollider_Fly");
                    Invoke("HideAntiCollider", 1f);
                }
            }
        }
    }

    /// <summary>
    /// Replaces the base landing logic entirely instead of calling it.
    /// </summary>
    public override void OnLanded()
    {
        IsJumping = false;
        bInitiativeJumping = false;
        if (!robotActive)
        {
            // The landing animation plays only in car form, and for NPCs only after falling faster
            // than 2 units downward.
            if (Velocity.y < -2 || !IsNPC())
            {
                PlayAnimation("PlayerCar_Landing", 1f, 1f);
            }
        }
        
        Velocity.y = 0;
        PlayVehicleSound(VehicleSoundType.landingSound, false, 1f, true);
        delegateGravity = -1f;
        // A negative jump cooldown selects the high-jump effect, otherwise the normal one;
        // StopJumpEffect ends either effect after 1 s.
        if (JumpCDTimer < 0)
        {
            if (jumpHighInst != null)
                jumpHighInst.SetActiveRecursively(true);
        }
        else
        {
            if (JumpNormal)
                jumpNormalInst.SetActiveRecursively(true);
        }
        Invoke("StopJumpEffect", 1.0f);

        // TR_RUN goes through the default branch of SetTransformState, so only the robot form
        // reacts.
        SetTransformState(TransformAnimType.TR_RUN);
    }

    protected override void PostMove()
    {
        base.PostMove();
        if (robotActive)
        {
            // The robot form keeps a destination pitch of zero after every move.
            DestPitch = 0f;
        }
    }

    /// <summary>
    /// Names of the car's JumpShake clips, collected on the first car-form jump that finds any.
    /// </summary>
    List<object> animJumpName = new List<object>();
    public override void Jump()
    {
        // A jump needs jumping enabled, a cooldown below 0.01, no jump in progress, and fewer than
        // 3 jumps made without gas.
        if (mEnableJump && JumpCDTimer < 0.01f && !bJumping && NoOilJumpCount < 3)
        {
            // Jumps without gas count toward that limit except in No2 or award-level modes; once
            // the count reaches 3, no jump starts while it stays there.
            if (!mGasStatus && !No2Mode && !InAwardLevelStatus)
                ++NoOilJumpCount;

            ++GameDataStaticMgr.totalJumpCount;
            Velocity.y += JumpSpeed;
            IsJumping = true;
            bInitiativeJumping = true;
            InitiativeJumpStartTime = Time.time;
            JumpCDTimer = JumpCD;

            if (!robotActive)
            {
                // If no clip matches, the scan repeats on every car-form jump.
                if (animJumpName.Count <= 0)
                {
                    foreach (AnimationState state in VehicleAnimation)
                    {
                        if (state.clip.name.Contains("JumpShake"))
                            animJumpName.Add(state.clip.name);
                    }
                }

                // Random.Range with int bounds never returns the maximum; with 0 clips no shake
                // animation plays.
                if (animJumpName.Count > 0)
                {
                    int animId = UnityEngine.Random.Range(0, animJumpName.Count);
                    PlayAnimation(animJumpName[animId].ToString(), 1.0f, 1.0f);
                }
            }

            SetTransformState(TransformAnimType.TR_JUMP);
            PlayVehicleSound(VehicleSoundType.jumpSound, false, 1f, true);
        }
    }

    protected override bool ProcessSpecialTrigger(Transform Trigger, ref float MoveDelta)
    {

        // These two trigger names play the drift animation for the matching side before the base
        // class handles the trigger.
        if (Trigger.name == "SpeedUpOutTrigger_Left")
        {
            SetTransformState(TransformAnimType.TR_DRIFT_LEFT);
        }
        else if (Trigger.name == "SpeedUpOutTrigger_Right")
        {
            SetTransformState(TransformAnimType.TR_DRIFT_RIGHT);
        }

        return base.ProcessSpecialTrigger(Trigger, ref MoveDelta);
    }

    public override void OnRootMotionEnd()
    {
        base.OnRootMotionEnd();
        // Root-motion end, flight start and flight end each map to one animation state, and all of
        // them show only in robot form.
        SetTransformState(TransformAnimType.TR_RUN);
    }

    public override void EnterFlyMode(float bufferlife, float flySpeed, bool generateCoin)
    {
        base.EnterFlyMode(bufferlife, flySpeed, generateCoin);
        SetTransformState(TransformAnimType.TR_FLY);
    }

    public override void LeaveFlyMode()
    {
        base.LeaveFlyMode();
        SetTransformState(TransformAnimType.TR_JUMP);
    }

    public void ActiveTransformMode(TransformModeState modeState)
    {
        switch (modeState)
        {
            // Both models show during a transformation.
            case TransformModeState.TRS_BOTH:
                carMode.gameObject.SetActiveRecursively(true);
                // The speed effect socket is first switched off while the models change and then
                // pointed at the current form.
                speedEffect.SwitchSocket(false);
                robotMode.gameObject.SetActiveRecursively(true);
                speedEffect.SwitchSocket(robotActive);
				break;
            case TransformModeState.TRS_CAR:
                carMode.gameObject.SetActiveRecursively(true);
                speedEffect.SwitchSocket(false);
                robotMode.gameObject.SetActiveRecursively(false);
                speedEffect.SwitchSocket(robotActive);
				// Glow trails show only in car form.
				ActiveGlowTrails(!robotActive);
                // In the protected state the shield collider follows the form: the robot's shield
                // when robotActive is true, the car's otherwise.
                if (BeProtectedState)
                {
                    SwitchCollider(robotActive);
                }
                break;
            case TransformModeState.TRS_ROBOT:
                carMode.gameObject.SetActiveRecursively(false);
                speedEffect.SwitchSocket(false);
                robotMode.gameObject.SetActiveRecursively(true);
                speedEffect.SwitchSocket(robotActive);
                if (BeProtectedState)
                {
                    SwitchCollider(robotActive);
                }
                break;
        }
    }

    /// <summary>
    /// Possession counterpart of ActiveTransformMode for the fake models; the shadow shows in every
    /// state except TRS_NONE.
    /// </summary>
    public void ActiveCorpMode(TransformModeState modeState)
    {
        switch (modeState)
        {
            case TransformModeState.TRS_BOTH:
                fakeRobotMode.gameObject.SetActiveRecursively(true);
                fakeCarMode.gameObject.SetActiveRecursively(true);
                fakeShadowMode.gameObject.SetActiveRecursively(true);
                break;
            case TransformModeState.TRS_CAR:
                fakeRobotMode.gameObject.SetActiveRecursively(false);
                fakeCarMode.gameObject.SetActiveRecursively(true);
                fakeShadowMode.gameObject.SetActiveRecursively(true);
                break;
            case TransformModeState.TRS_ROBOT:
                fakeRobotMode.gameObject.SetActiveRecursively(true);
                fakeCarMode.gameObject.SetActiveRecursively(false);
                fakeShadowMode.gameObject.SetActiveRecursively(true);
                break;
            case TransformModeState.TRS_NONE:
                fakeRobotMode.gameObject.SetActiveRecursively(false);
                fakeCarMode.gameObject.SetActiveRecursively(false);
                fakeShadowMode.gameObject.SetActiveRecursively(false);
                break;
        }
    }

    public void SetTransformState(TransformAnimType animType, bool isCrossfade = true)
    {
        switch (animType)
        {
            // Robot to car: both models show while the robot crossfades, or plays directly without
            // crossfade, and the car plays; robotActive turns false at the start.
            case TransformAnimType.TR_RTC:
                ActiveTransformMode(TransformModeState.TRS_BOTH);
                if (isCrossfade)
                {
                    robotMode.CrossfadeAnim(animType);
                    carMode.PlayAnim(animType);
                }
                else
                {
                    robotMode.PlayAnim(animType);
                    carMode.PlayAnim(animType);
                }
                shadowMode.PlayAnim(animType);
                robotActive = false;
                break;
            // Car to robot: robotActive turns true at once and glow trails go off;
            // DelayDeactiveCarMode hides the car model 0.8 s later.
            case TransformAnimType.TR_CTR:
                ActiveTransformMode(TransformModeState.TRS_BOTH);
                if (isCrossfade)
                {
                    robotMode.PlayAnim(animType);
                    carMode.CrossfadeAnim(animType);
                }
                else
                {
                    robotMode.PlayAnim(animType);
                    carMode.PlayAnim(animType);
                }
                shadowMode.PlayAnim(animType);
                robotActive = true;
                speedEffect.SwitchSocket(robotActive);
				ActiveGlowTrails(!robotActive);
                Invoke("DelayDeactiveCarMode", 0.8f);
                break;
            default:
                // Any other type plays only on the robot model and is ignored in car form.
                if (robotActive)
                {
                    if (isCrossfade)
                    {
                        robotMode.CrossfadeAnim(animType);
                    }
                    else
                    {
                        robotMode.PlayAnim(animType);
                    }
                }
                break;
        }
    }

    public void SetCorpState(TransformAnimType animType)
    {
        switch (animType)
        {
            case TransformAnimType.TR_POSSESS_C:
                ActiveCorpMode(TransformModeState.TRS_CAR);
                fakeCarMode.PlayAnim(animType);
                fakeShadowMode.PlayAnim(animType);
                break;
            case TransformAnimType.TR_POSSESS_R:
                ActiveCorpMode(TransformModeState.TRS_ROBOT);
                fakeRobotMode.PlayAnim(animType);
                fakeShadowMode.PlayAnim(animType);
                break;
            // Types other than the two possession animations are ignored.
            default:
                break;
        }
    }

    public void DelayDeactiveCarMode()
    {
        carMode.gameObject.SetActiveRecursively(false);
    }

    public void RobotCarAnimInit()
    {
        //把机器人播一遍  
        //开始还是机器人形态的
        ActiveTransformMode(TransformModeState.TRS_ROBOT);
        // Sets the shadow to the car-to-robot pose, then starts the robot running without a
        // crossfade.
        shadowMode.PlayAnim(TransformAnimType.TR_CTR);
        SetTransformState(TransformAnimType.TR_RUN,false);  
        speedEffect.SwitchSocket(robotActive);
        ActiveGlowTrails(!robotActive);
    }
	
	public void ActiveGlowTrails(bool bActive)
	{
		// Iterates glowTrails from the base class, so that array must be set.
		for (int i = 0; i < glowTrails.Length; i++)
		{
			glowTrails[i].SetActiveRecursively(bActive);
		}
	}

    public void SwitchCollider(bool beRobot)
    {
        // Leaves exactly one of the two shield colliders active; both fields must be set.
        transAntiCollider.SetActiveRecursively(beRobot);
        AntiCollider.SetActiveRecursively(!beRobot);
    }
}
