using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items of the flight mode: drops of shot-down mechas and bosses, the attack items of a boss
/// battle, and the nuclear bomb. Item prefabs come from ItemRes by item id, bombs from BombRes by
/// bomb index. A picked-up item gives the score of its FlightModePickItem row; a treasure chest
/// also counts as a chest.
/// </summary>
public class dfItemManager : MonoBehaviour
{
    public dfGameObjResources ItemRes = null;
    public dfGameObjResources BombRes = null;
    public float AttackItemSpawnDistance = 60.0f;

    private List<dfAttackBossItem> mAttackBossItems = new List<dfAttackBossItem>();

    /// <summary>
    /// A bomb on the player, hitting with the given damage until its buffer ends it.
    /// </summary>
    public dfNuclearBomb SpawnBomb(int bombIndex, int damage)
    {
        ssObjectPool pool = (BombRes != null) ? BombRes.GenerateGameObjPool(bombIndex) : null;
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        if (pool == null || player == null)
        {
            return null;
        }
        dfNuclearBomb bomb = pool.AllocEx<dfNuclearBomb>(Vector3.zero, Quaternion.identity, Vector3.one, player.CachedTM);
        if (bomb != null)
        {
            bomb.Init(damage);
        }
        return bomb;
    }

    public void PickedupByPlayer(int ItemID)
    {
        SSRes.FlightModePickItem itemCfg = ssPlayerProfile.Instance.GetFlightModePickItemCfg((uint)ItemID);
        if (itemCfg == null)
        {
            return;
        }
        Vector3 pos = (ssPlayerVehicle.Instance != null) ? ssPlayerVehicle.Instance.CachedTM.position : Vector3.zero;
        if (itemCfg.dwScore > 0 && ssScoreMgr.Instance != null)
        {
            ssScoreMgr.Instance.AddScore((int)itemCfg.dwScore, Protocol.ScoreType.EST_GETCOIN, pos);
        }
        if (GameDataStaticMgr.Instance != null)
        {
            GameDataStaticMgr.Instance.AddBossBonusItem(itemCfg.dwScore);
        }
        if (itemCfg.dwTreasureChest > 0)
        {
            GameDataStaticMgr.iBossChestNum++;
            if (MenuComponent<MenuInGame>.HasInstance)
            {
                MenuComponent<MenuInGame>.Instance.ShowPickupChest(GameDataStaticMgr.iBossChestNum);
            }
        }
    }

    /// <summary>
    /// Drops up to num items of one id at a world position, each with probability percent chance.
    /// Award drops are listed in the event manager's AwardItemList until they are picked up.
    /// </summary>
    public void SpawnDropItems(uint itemID, uint num, uint probability, Vector3 worldPos, bool bAward)
    {
        ssObjectPool pool = (itemID > 0 && ItemRes != null) ? ItemRes.GenerateGameObjPool((int)itemID) : null;
        if (pool == null || ssGameWorld.Instance == null)
        {
            return;
        }
        for (int i = 0; i < num; ++i)
        {
            if (Random.Range(0, 100) >= probability)
            {
                continue;
            }
            dfPickupItem item = pool.AllocEx<dfPickupItem>(Vector3.zero, Quaternion.identity, Vector3.one, ssGameWorld.Instance.CompassBossMode);
            if (item == null)
            {
                continue;
            }
            item.CachedTM.position = worldPos;
            dfRanMovePickItem ranItem = item as dfRanMovePickItem;
            if (ranItem != null)
            {
                ranItem.ItemID = (int)itemID;
            }
            item.Init();
            if (bAward)
            {
                ssGameWorld.Instance.EventManager.AwardItemList.Add(item);
            }
        }
    }

    /// <summary>
    /// An attack item of the boss battle, ahead of the player in a random lane, aimed at the boss.
    /// </summary>
    public dfAttackBossItem SpawnAttackBossItem(uint itemID, dfEnemyBoss boss)
    {
        ssObjectPool pool = (ItemRes != null) ? ItemRes.GenerateGameObjPool((int)itemID) : null;
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        if (pool == null || player == null || ssGameWorld.Instance == null)
        {
            return null;
        }
        dfAttackBossItem item = pool.AllocEx<dfAttackBossItem>(Vector3.zero, Quaternion.identity, Vector3.one, ssGameWorld.Instance.CompassBossMode);
        if (item == null)
        {
            return null;
        }
        Vector3 pos = player.CachedTM.position;
        pos.x = Random.Range(-8.0f, 8.0f);
        pos.z += AttackItemSpawnDistance;
        item.CachedTM.position = pos;
        item.ItemID = (int)itemID;
        item.SetTargetBoss(boss);
        item.Init();
        mAttackBossItems.Add(item);
        return item;
    }

    /// <summary>
    /// Attack items of this id still out on the track.
    /// </summary>
    public int GetAttackBossItemCount(uint itemID)
    {
        for (int i = mAttackBossItems.Count - 1; i >= 0; --i)
        {
            if (mAttackBossItems[i] == null || !mAttackBossItems[i].CachedGO.active)
            {
                mAttackBossItems.RemoveAt(i);
            }
        }
        int count = 0;
        for (int i = 0; i < mAttackBossItems.Count; ++i)
        {
            if (mAttackBossItems[i].ItemID == (int)itemID)
            {
                ++count;
            }
        }
        return count;
    }

    public void RecyleAttackBossItem(dfAttackBossItem item)
    {
        mAttackBossItems.Remove(item);
        item.Recycle();
    }
}
