using UnityEngine;

/// <summary>
/// Player car settings kept on the playerCfgTemplate prefab: sound and animation clips, the
/// effect templates the car clones at start, and the tuning of the friend relay, the start
/// burnout and the item-time-reached clear.
/// </summary>
public class BaseVehicleCfg : MonoBehaviour
{
    // clip names under Sounds/Vehicle/default/, sorted into sound types by their names
    public string[] AndioNames = new string[0];
    public AnimationClip[] Animations = new AnimationClip[0];

    // start of the race
    public float startDelayTime = 0.5f;
    public float startLifeTime = 2.0f;
    public string StartShakingEffectPath = string.Empty;
    public string BurnoutEffectPath = string.Empty;
    public float BurnoutLastTime = 2.0f;

    // combo energy
    public GameObject energyBarTemplate;
    public GameObject protectedEffectTemplate;
    public GameObject protectedEffectBreakTemplate;

    public GameObject bossBattleDestroyEffect;
    public GameObject ghostRider;

    // friend relay
    public float myAccNormal = 0.0f;
    public float myAccBoss = 0.0f;
    public float changeDelayNormal = 1.0f;
    public float changeDelayBoss = 1.0f;
    public float friendAccelerate = 0.0f;
    public GameObject friendRelayEffectNormal;
    public GameObject friendRelayEffectBoss;
    public AudioClip friendRelayAudio;

    // item time reached: clears what lies around the car
    public GameObject ItemTimeReachedEffectTemplate;
    public float ItemTimeReachedClearRadius = 20.0f;

    // station mode: effects of losing nitro or rubies in a crash, by TrafficCollisionEffectType
    public GameObject[] trafficCollisionEffect = new GameObject[0];
}
