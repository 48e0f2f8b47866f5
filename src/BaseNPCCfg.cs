using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Traffic car settings shared by every NPC car (loaded once from PlayerCfg/DefaultNPCCfg):
/// sound and animation clips, destroy effects (0 explosion, 1 fire), the speed of traffic against
/// the player's top speed and the animations a destroyed car plays.
/// </summary>
public class BaseNPCCfg : MonoBehaviour
{
    [Serializable]
    public class DestroyAnimSet
    {
        public DestroyType type = DestroyType.EDT_NORMAL;
        public string[] leftAnims = new string[0];
        public string[] rightAnims = new string[0];
    }

    public string[] AndioNames = new string[0];
    public AnimationClip[] Animations = new AnimationClip[0];
    public PrefabCfg[] destroyEffects = new PrefabCfg[] { new PrefabCfg(), new PrefabCfg() };

    /// <summary>
    /// Player top speed to the factor on a traffic car's own top speed; where the curve gives no
    /// positive factor (an empty curve) traffic keeps its own speed.
    /// </summary>
    public AnimationCurve NPCSpeedCoef;

    /// <summary>
    /// The first set is used for destroy types that have no set of their own.
    /// </summary>
    public DestroyAnimSet[] DestroyAnims = new DestroyAnimSet[0];

    public void Init()
    {
        foreach (PrefabCfg cfg in destroyEffects)
        {
            if (cfg != null)
            {
                cfg.Init();
            }
        }
    }

    public float GetNPCSpeedCoef(float playerMaxSpeed)
    {
        float coef = NPCSpeedCoef != null ? NPCSpeedCoef.Evaluate(playerMaxSpeed) : 0.0f;
        return coef > 0.0f ? coef : 1.0f;
    }

    /// <summary>
    /// A random clip name for a car destroyed on the given side, or null when there is none.
    /// </summary>
    public string GetRandomAnim(bool bLeft, DestroyType type)
    {
        DestroyAnimSet animSet = null;
        foreach (DestroyAnimSet s in DestroyAnims)
        {
            if (s == null)
            {
                continue;
            }
            if (animSet == null || s.type == type)
            {
                animSet = s;
            }
            if (s.type == type)
            {
                break;
            }
        }
        if (animSet == null)
        {
            return null;
        }

        string[] anims = bLeft ? animSet.leftAnims : animSet.rightAnims;
        if (anims == null || anims.Length == 0)
        {
            return null;
        }
        return anims[Random.Range(0, anims.Length)];
    }
}
