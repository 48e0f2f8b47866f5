/*
 * Provides an NPC car that makes one early lane change when it is a set distance ahead of the
 * player vehicle in z, moving toward a side chosen from the player's channel. The check runs
 * before the base update each frame and is skipped while drifting. Reset re-arms it when the car
 * is reused.
 */
using UnityEngine;

public class ssBugNPCVehicle : ssNPCVehicle
{
    bool bHasChangedChannel = false; //蛋后续检测完变道后提前变道的功能
    protected string Myname = null;

    protected override void Start()
    {
        base.Start();
        Myname = name;
    }

    protected override void Update()
    {
        CheckSwapChannel();
        base.Update();
    }

    public override void Reset(GameObject Prefab)
    {
        bHasChangedChannel = false;
        base.Reset(Prefab);
    }

    void Change2Left()
    {
        // Random.Range(0, 2) returns 0 or 1, so TurnLeft and Turn2Channel(-2) are equally likely.
        if (Random.Range(0, 2)%2 == 0)
        {
            TurnLeft();
        }
        else
        {
            Turn2Channel(-2);
        }
    }

    void Change2Right()
    {
        if (Random.Range(0, 2) % 2 == 0)
        {
            TurnRight();
        }
        else
        {
            Turn2Channel(2);
        }
    }

    void CheckSwapChannel()
    {
        if (bHasChangedChannel||DriftStatus)
        {
            return;
        }
        ssPlayerVehicle pv = ssPlayerVehicle.Instance;
        //蛋后续检测完变道后提前变道的功能
        //checkTH上方的 TH 高出该TH是预测变道
        //checkTL 下方的 TL 为最低可预测变道的距离 高出这个TL会导致失败不预测变道
        float checkTH = 85;//普通npccar
        float checkTL = 70;
        // Cars whose name contains NpcCar_Oil_01 use a farther window: 115 to 135 instead of 70 to
        // 85.
        if (Myname.Contains("NpcCar_Oil_01"))
        {
            checkTH = 135;
            checkTL = 115;
        }
        float dz = this.Position.z - pv.Position.z;//监测是否差不多碰撞距离 +_+
        if (dz < checkTH && dz > checkTL)
        {
            // The flag is set first, so the car changes lane only once per life even while it
            // stays inside the window.
            bHasChangedChannel = true;
            // A smaller player channel sends the car left and a larger one sends it right; the
            // same channel picks a side at random.
            int diffC = pv.Channel - this.Channel;
            if (diffC < 0) //去左边
            {
                Change2Left();
            }
            else if (diffC == 0) //同一通道
            {
                if (Random.Range(0, 2) == 0)
                {
                    Change2Left();
                }
                else
                {
                    Change2Right();
                }
 
            }
            else //否则去右边 
            {
                Change2Right();
            }
        }
    }
}
