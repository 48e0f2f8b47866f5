/*
 * Provides an NPC vehicle that, once a hit leaves its HP at 0, scatters banknote objects around
 * itself on its parent tile. BanknoteCfg draws a random total value and splits it across the
 * banknote kinds by their rates. Init, called in Awake, caches the kind count that ThrowBanknote
 * depends on.
 */
using UnityEngine;

public class ssArmoredCar : ssNPCVehicle
{
    [System.Serializable]
    public class Banknote : PrefabCfg
    {
        public int Value;
        public float Rate;

        [System.NonSerialized]
        [HideInInspector]
        public int count;
    }

    [System.Serializable]
    public class BanknoteCfg
    {
        public Banknote[] Banknotes;
        public int minValue;
        public int maxValue;

        private int BanknoteKind;

        public void Init()
        {
            BanknoteKind = Banknotes.Length;
            for (int i = 0; i < BanknoteKind; i++)
            {
                Banknotes[i].Init();
            }
        }

        public void ThrowBanknote(Vector3 carPos,Transform TileTrans)
        {
            if (BanknoteKind <= 0)
                return;

            // The int overload excludes maxValue, so with minValue < maxValue the total lies in
            // minValue..maxValue-1. A total that is not positive throws nothing.
            int totalValue = UnityEngine.Random.Range(minValue, maxValue);

            if (totalValue <= 0)
                return;

            Vector3 pos = carPos;
            pos.z += 5;


            int resultValue = totalValue;
            // Each kind except the last gets its rate share divided by its Value, rounded down.
            // The last kind gets one object per unit still left. Example with two kinds: a total
            // of 250 and a first kind of Value 100, Rate 0.5 give 1 note, leaving 150 objects for
            // the last kind.
            for (int i = 0; i < BanknoteKind - 1 && resultValue>0; i++)
            {
                Banknotes[i].count = (int)(totalValue * Banknotes[i].Rate) /Banknotes[i].Value;
                resultValue -=  Banknotes[i].count *  Banknotes[i].Value;
            }
            Banknotes[BanknoteKind-1].count = resultValue;

            for (int i = 0; i < BanknoteKind; i++)
            {
                for (int j = 0; j < Banknotes[i].count; j++)
                {
                    GameObject obj = ssGameWorld.Clone(Banknotes[i].pool,TileTrans);
                    // Notes land 5 units ahead in z and within 15 in x and 8 in y of the car.
                    pos.x = Random.Range(carPos.x - 15, carPos.x + 15);
                    pos.y = Random.Range(carPos.y - 8, carPos.y + 8);
                    obj.transform.position = pos;
                }
            }
        }
    }

    public BanknoteCfg banknoteCfg;

    protected override void Awake()
    {
        base.Awake();
        banknoteCfg.Init();
    }

    //重写受击缓慢逻辑   装甲车被摧毁后掉金币
    public override void Beharmed(int harm, DestroyType destroyType)
    {
        base.Beharmed(harm, destroyType);
        if (HP == 0)
        {
            banknoteCfg.ThrowBanknote(selfTransform.position,selfTransform.parent);
        }
    }
}
